using Lorletor.Panels.Common.Properties;
using Lorletor.Utils.XML;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Lorletor.Panels.Common.XML
{
    /// <summary>
    /// Represent the status of a network.
    /// </summary>
    public class NetworkStatus : NetworkItem
    {
        /// <summary>Represents the different states a network item can have.</summary>
        public enum STATE
        {
            /// <summary>The lowest significance. Nothing special has occured.</summary>
            OK = 0,

            /// <summary>Indicates the item is in a Selected or Special state. Higher therefore OK, but lower therefore anything more significant.</summary>
            Selected = 100,

            /// <summary>Indicates that the item is been disabled or Isolated. Higher therefore Selected, but lower therefore anything more significant.</summary>
            Disabled = 200,

            /// <summary>Indicates the item is been Activated but not yet a Pre Alarm etc</summary>
            Activated = 300,

            /// <summary>Indicates the item is in a Test mode or similar. Higher therefore Disabled, but lower therefore anything more significant.</summary>
            Test = 400,

            /// <summary>Indicates the item has faulted. Higher therefore Test, but lower therefore anything more significant.</summary>
            Fault = 500,

            /// <summary>Indicates the item is in Pre Alarm state. Higher therefore Fault, but lower therefore Alarms.</summary>
            PreAlarm = 600,

            /// <summary>Indicates the item is in Alarm state. Higher therefore anything else excepted.</summary>
            Alarm = 700,
        }

        /// <summary>
        /// Records the changes for an item.
        /// </summary>
        public class ChangedItem
        {
            /// <summary>
            /// Get the item in question.
            /// </summary>
            public NetworkStateItem Item { get; }

            /// <summary>
            /// Get the significant state before the items status was updated.
            /// </summary>
            public ActiveState PrevSigState { get; }

            /// <summary>
            /// Get the significant combined state before the items status was updated.
            /// </summary>
            public ActiveState PrevCombinedSigState { get; }

            /// <summary>
            /// Instantiates the <see cref="ChangedItem"/>. This takes a snapshot of the before state.
            /// </summary>
            /// <param name="item"></param>
            public ChangedItem(NetworkStateItem item)
            {
                // Snapshot is taken here, before any state change, so the previous states reflect
                // the item as it was when first noted in this update.
                Item = item;
                PrevSigState = item.SignificantState;
                PrevCombinedSigState = item.CombinedSignificantState;
            }
        }

        /// <summary>
        /// Get or set the networks.
        /// </summary>
        public SettingsList<Network> Networks { get; set; }

        /// <summary>
        /// Keyed by FlexLocation.UniqueID. Built lazily on first find, and rebuilt only when set to
        /// null; items added later are invisible to finds until CompileFindOnly is called. The root
        /// status itself sits under key -1.
        /// </summary>
        Dictionary<long, NetworkItem> mItemMap;

        /// <summary>
        /// Null while compiling, so AddChangingItem records nothing then. Holds one entry per item,
        /// created on the first change in an update, so the before state is the earliest one.
        /// </summary>
        Dictionary<NetworkStateItem, ChangedItem> mItemsChanged;

        /// <summary>
        /// Convert a <see cref="STATE"/> value to a resource string.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static string sToString(STATE state)
        {
            switch (state)
            {
                case STATE.Selected: return Resources.Selected;
                case STATE.Disabled: return Resources.Disabled;
                case STATE.Fault: return Resources.Fault;
                case STATE.Activated: return Resources.Activated;
                case STATE.Alarm: return Resources.Alarm;
                case STATE.PreAlarm: return Resources.PreAlarm;
                case STATE.Test: return Resources.Test;
                // OK and any value not listed here both map to the OK text.
                default: return Resources.OK;
            }
        }

        /// <summary>
        /// Convert a <see cref="STATE"/> value to a background colour.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static Color sToColor(STATE state)
        {
            switch (state)
            {
                case STATE.Selected: return StatusColours.sSelectedBG;
                case STATE.Disabled: return StatusColours.sDisableBG;
                case STATE.PreAlarm: return StatusColours.sPreAlarmBG;
                case STATE.Test: return StatusColours.sTestBG;
                case STATE.Fault: return StatusColours.sFaultBG;
                case STATE.Activated: return StatusColours.sActivatedBG;
                case STATE.Alarm: return StatusColours.sAlarmBG;
                // OK and any value not listed here both map to the normal background.
                default: return StatusColours.sNormalBG;
            }
        }

        /// <summary>
        /// Determine the most significant state.
        /// </summary>
        /// <param name="lhsOrDefault"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static STATE sDetermineMostSignificant(STATE lhsOrDefault, STATE rhs)
        {
            // Significance is the enum's numeric order, so inserting a new state needs a value
            // that places it correctly among the hundreds. On a tie the first argument is
            // returned.
            if (lhsOrDefault > rhs) return lhsOrDefault;
            if (rhs > lhsOrDefault) return rhs;
            return lhsOrDefault;
        }

        /// <summary>
        /// Determine the most significant state.
        /// </summary>
        /// <param name="states"></param>
        /// <returns>Retruns <see cref="STATE.OK"/> if there are no states, otherwise returns the most significiant state.</returns>
        public static STATE sDetermineMostSignificant(params STATE[] states)
        {
            // Max throws on an empty sequence, so the empty case must return OK first. A null
            // array throws here.
            if (states.Length == 0) return STATE.OK;
            return states.Max<STATE>();
        }

        /// <summary>
        /// Instantiate a new instance of the <see cref="NetworkStatus"/> class.
        /// </summary>
        public NetworkStatus()
        {
            Networks = new SettingsList<Network>();
        }

        /// <summary>
        /// Filter a set of changed items to ones whose combined significant state has changed.
        /// </summary>
        /// <param name="changes"></param>
        /// <returns></returns>
        public IEnumerable<ChangedItem> FilterItemsToChangedCombinedStatus(IEnumerable<ChangedItem> changes)
        {
            // Compares only the State values, so a change of time or event with the same state is
            // filtered out. A null combined state on either side counts as a value, so null to OK
            // is a change. A null input gives an empty result.
            return changes?.Where(r => !Equals(r.Item.CombinedSignificantState?.State, r.PrevCombinedSigState?.State)) ?? new ChangedItem[0];
        }

        /// <summary>
        /// Finds the network item with specified numbers. This operation is fast.
        /// </summary>
        /// <param name="network">The network address.</param>
        /// <returns>The network item or null if not found.</returns>
        public Network FindNetworkItem(int network)
        {
            // Each Find builds a location of the matching type so its UniqueID hits the same key
            // the item was mapped under. A mismatched type, or an item of another class, gives
            // null.
            return FindItem(new FlexLocation(new FlexLocationType.Network()) { NetworkAddress = network }) as Network;
        }

        /// <summary>
        /// Finds the panel item with specified numbers. This operation is fast.
        /// </summary>
        /// <param name="network">The network address.</param>
        /// <param name="panel">The panel address.</param>
        /// <returns>The panel item or null if not found.</returns>
        public Panel FindPanelItem(int network, int panel)
        {
            return FindItem(new FlexLocation(new FlexLocationType.NetworkPanel()) { NetworkAddress = network, PanelAddress = panel }) as Panel;
        }

        /// <summary>
        /// Finds the zone item with specified numbers. This operation is fast.
        /// </summary>
        /// <param name="network">The network address.</param>
        /// <param name="zone">The zone.</param>
        /// <returns>The panel zone item or null if not found.</returns>
        public Zone FindZoneItem(int network, int zone)
        {
            return FindItem(new FlexLocation(new FlexLocationType.NetworkZone()) { NetworkAddress = network, ZoneNumber = zone }) as Zone;
        }

        /// <summary>
        /// Finds the loop item with specified numbers. This operation is fast.
        /// </summary>
        /// <param name="network">The network address.</param>
        /// <param name="panel">The panel address.</param>
        /// <param name="loop">The loop number.</param>
        /// <returns>The loop item or null if not found.</returns>
        public Loop FindLoopItem(int network, int panel, int loop)
        {
            return FindItem(new FlexLocation(new FlexLocationType.NetworkPanelLoop()) { NetworkAddress = network, PanelAddress = panel, LoopNumber = loop }) as Loop;
        }

        /// <summary>
        /// Finds the panel zone item with specified numbers. This operation is fast.
        /// </summary>
        /// <param name="network">The network address.</param>
        /// <param name="panel">The panel address.</param>
        /// <param name="zone">The zone number.</param>
        /// <returns>The panel zone item or null if not found.</returns>
        public Zone FindPanelZoneItem(int network, int panel, int zone)
        {
            return FindItem(new FlexLocation(new FlexLocationType.NetworkPanelZone()) { NetworkAddress = network, PanelAddress = panel, ZoneNumber = zone }) as Zone;
        }

        /// <summary>
        /// Finds the panel za item with specified numbers. This operation is fast.
        /// </summary>
        /// <param name="network">The network address.</param>
        /// <param name="panel">The panel address.</param>
        /// <param name="za">The zone number.</param>
        /// <returns>The panel zone item or null if not found.</returns>
        public UGAZA FindPanelUGAZAItem(int network, int panel, int za)
        {
            return FindItem(new FlexLocation(new FlexLocationType.NetworkPanelZA()) { NetworkAddress = network, PanelAddress = panel, ZANumber = za }) as UGAZA;
        }

        /// <summary>
        /// Finds the panel zs item with specified numbers. This operation is fast.
        /// </summary>
        /// <param name="network">The network address.</param>
        /// <param name="panel">The panel address.</param>
        /// <param name="board">The board address.</param>
        /// <param name="zs">The zone number.</param>
        /// <returns>The panel zone item or null if not found.</returns>
        public CMSIZS FindPanelCMSIZSItem(int network, int panel, int board, int zs)
        {
            return FindItem(new FlexLocation(new FlexLocationType.NetworkPanelBoardZS()) { NetworkAddress = network, PanelAddress = panel, Board = board, ZSNumber = zs }) as CMSIZS;
        }

        /// <summary>
        /// Finds the panel board address item with specified numbers. This operation is fast.
        /// </summary>
        /// <param name="network">The network address.</param>
        /// <param name="panel">The panel address.</param>
        /// <param name="board">The board address.</param>
        /// <returns>The panel board item or null if not found.</returns>
        public NetworkItem FindPanelBoardItem(int network, int panel, int board)
        {
            // Returns the plain NetworkItem because a board can be of more than one class.
            return FindItem(new FlexLocation(new FlexLocationType.NetworkPanelBoard()) { NetworkAddress = network, PanelAddress = panel, Board = board });
        }

        /// <summary>
        /// Finds the panel line item with specified numbers. This operation is fast.
        /// </summary>
        /// <param name="network">The network address.</param>
        /// <param name="panel">The panel address.</param>
        /// <param name="board">The board address.</param>
        /// <param name="line">The line number.</param>
        /// <returns>The panel line item or null if not found.</returns>
        public UGALine FindPanelUGALineItem(int network, int panel, int board, int line)
        {
            return FindItem(new FlexLocation(new FlexLocationType.NetworkPanelBoardLine()) { NetworkAddress = network, PanelAddress = panel, Board = board, LineNumber = line }) as UGALine;
        }

        /// <summary>
        /// Finds the panel line item with specified numbers.
        /// </summary>
        /// <param name="network"></param>
        /// <param name="panel"></param>
        /// <param name="board"></param>
        /// <param name="line"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        public UGASounder FindPanelUGASounderItem(int network, int panel, int board, int line, int address)
        {
            return FindItem(new FlexLocation(new FlexLocationType.NetworkPanelBoardLineDevice()) { NetworkAddress = network, PanelAddress = panel, Board = board, LineNumber = line, DeviceAddress = address }) as UGASounder;
        }

        /// <summary>
        /// Finds all devices of a zone. This operation is quick on the basis it only looks on a panel.
        /// </summary>
        /// <param name="network"></param>
        /// <param name="panel"></param>
        /// <param name="zone"></param>
        /// <returns></returns>
        public IEnumerable<Device> FindPanelZoneDevices(int network, int panel, int zone)
        {
            // Zone membership is tested by network and zone number only, so a zone shared between
            // panels yields just this panel's devices.
            var p = FindPanelItem(network, panel);

            if (p != null)
                foreach (var l in p.Loops)
                    foreach (var d in l.Devices.Where(r => r.Location.IsOnZone(network, zone)))
                        yield return d;
        }

        /// <summary>
        /// Finds all devices of a zone.
        /// </summary>
        /// <param name="network">The Global noetwork address.</param>
        /// <param name="zone">The zone.</param>
        /// <returns>The devices or empty. Never null.</returns>
        public IEnumerable<Device> FindZoneDevices(int network, int zone)
        {
            var n = FindNetworkItem(network);

            if (n == null) yield break;

            // Scans every loop of every panel, so cost grows with device count, unlike the map
            // lookups.
            foreach (var p in n.Panels)
                foreach (var l in p.Loops)
                    foreach (var d in l.Devices.Where(r => r.Location.IsOnZone(network, zone)))
                        yield return d;
        }

        /// <summary>
        /// Finds all zone sensors of a zs. This operation is quick on the basis it only looks on a panel.
        /// </summary>
        /// <param name="network"></param>
        /// <param name="panel"></param>
        /// <param name="zs"></param>
        /// <returns></returns>
        public IEnumerable<CMSIZS> FindCMSIZSs(int network, int panel, int zs)
        {
            var p = FindPanelItem(network, panel);

            if (p == null) yield break;

            // Same panel-only scan as FindPanelZoneDevices, over each CMSI's ZSs.
            foreach (var i in p.CMSIs)
                foreach (var zsitem in i.ZSs.Where(r => r.Location.IsOnZS(network, zs)))
                    yield return zsitem;
        }

        /// <summary>
        /// Finds all SensorZone of a zs.
        /// </summary>
        /// <param name="network">The Global noetwork address.</param>
        /// <param name="zs">The zs.</param>
        /// <returns>The UGASensor or empty. Never null.</returns>
        public IEnumerable<CMSIZS> FindCMSIZSs(int network, int zs)
        {
            var n = FindNetworkItem(network);

            if (n == null) yield break;

            foreach (var p in n.Panels)
                foreach (var i in p.CMSIs)
                    foreach (var zsName in i.ZSs.Where(r => r.Location.IsOnZS(network, zs)))
                        yield return zsName;
        }

        /// <summary>
        /// Finds the device item with specified numbers. This operation is fast.
        /// </summary>
        /// <param name="network">The network address.</param>
        /// <param name="panel">The panel address.</param>
        /// <param name="loop">The loop number.</param>
        /// <param name="address">The device address.</param>
        /// <returns>The device item or null if not found.</returns>
        public Device FindDeviceItem(int network, int panel, int loop, int address)
        {
            return FindItem(new FlexLocation(new FlexLocationType.NetworkPanelLoopDevice()) { NetworkAddress = network, PanelAddress = panel, LoopNumber = loop, DeviceAddress = address }) as Device;
        }

        /// <summary>
        /// Finds a loaded network item using the deprecated Flex location.
        /// </summary>
        /// <param name="location">The deprecated Flex location.</param>
        /// <returns>The item if found or null of nothing is found.</returns>
        public NetworkItem FindItem(FlexLocation location)
        {
            // The map is built on the first call if absent, so a find before loading finishes
            // leaves a partial map until CompileFindOnly rebuilds it.
            xGenerateItemMapIfReq();

            NetworkItem tmp;
            mItemMap.TryGetValue(location.UniqueID, out tmp);
            return tmp;
        }

        /// <summary>
        /// Finds all loaded state ctl items status matching the indicated state.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public IEnumerable<NetworkStateItem> FindItemWithState(STATE state)
        {
            // Walks the networks, not the map, so items not yet mapped are still found.
            return Networks.SelectMany(n => n.FindItemsWithStates(state));
        }

        /// <summary>
        /// Get all items that have been compiled, OR are running off a previous compile.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NetworkItem> GetAllItems()
        {
            xGenerateItemMapIfReq();
            // Includes this status object itself, under key -1.
            return mItemMap.Values;
        }

        /// <summary>
        /// Get all devices
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Device> GetAllDevices()
        {
            foreach (var n in Networks)
                foreach (var p in n.Panels)
                    foreach (var l in p.Loops)
                        foreach (var d in l.Devices)
                            yield return d;
        }

        /// <summary>
        /// Reset the list of changed items, which happens when an update occurs.
        /// </summary>
        public void ResetChangedItems()
        {
            mItemsChanged = new Dictionary<NetworkStateItem, ChangedItem>();
        }

        /// <summary>
        /// Note an item is about the chance changes.
        /// </summary>
        /// <param name="item"></param>
        public void AddChangingItem(NetworkStateItem item)
        {
            ChangedItem tmp;
            // Ignored while the dictionary is null, as during compile. Only the first call per
            // item per update stores a snapshot, keeping the earliest state.
            if (null != mItemsChanged && !mItemsChanged.TryGetValue(item, out tmp)) mItemsChanged[item] = new ChangedItem(item);
        }

        /// <summary>
        /// Get the changes from the last update.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ChangedItem> GetItemsChangedInLastUpdate()
        {
            if (null == mItemsChanged) return new ChangedItem[0];
            return mItemsChanged.Values;
        }

        /// <summary>
        /// Updates the status items based on the log. This resets the <see cref="GetItemsChangedInLastUpdate"/> collection.
        /// </summary>
        /// <param name="log"></param>
        public void UpdateFrom(NetworkLog log)
        {
            // Reset comes first so the changes collection holds only this update.
            ResetChangedItems();
            xUpdateFrom(log);
        }

        /// <summary>
        /// Updates the status items based on the log entry. This resets the <see cref="GetItemsChangedInLastUpdate"/> collection.
        /// </summary>
        /// <param name="logsOldToNew"></param>
        public void UpdateFrom(IEnumerable<NetworkLogEvent> logsOldToNew)
        {
            ResetChangedItems();
            xUpdateFrom(logsOldToNew);
        }

        /// <summary>
        /// Rebuilds the item map used for finding items.
        /// </summary>
        /// <remarks>Call this once all loading has finished.</remarks>
        public virtual void CompileFindOnly()
        {
            // Clearing forces a full rebuild, dropping entries for items that no longer exist.
            mItemMap = null;
            xGenerateItemMapIfReq();
        }

        /// <summary>
        /// Add an item to the item map.
        /// </summary>
        /// <param name="item"></param>
        public virtual void CompileFindOnly(NetworkItem item)
        {
            xGenerateItemMapIfReq();
            xAddToItemMap(item);
        }

        public override object Clone()
        {
            var n = (NetworkStatus)base.Clone();
            // Compile rebuilds the clone's zones, change tracking and item map, which are not
            // carried over by the copy.
            n.Compile();
            return n;
        }

        /// <summary>
        /// Compiles the senttings to ensure all internal state is as expected.
        /// </summary>
        /// <remarks>Call this once all loading has finished.</remarks>
        /// <param name="isToplevel">Use the default (true) for general operation.</param>
        protected override void xCompile(bool isToplevel)
        {
            // Set to null so the zone copies and parent-tree building below are not recorded as
            // state changes.
            mItemsChanged = null; // Prevent building this.
            foreach (var n in Networks)
            {
                // Each network-wide zone gets a per-panel copy on every panel lacking it, retyped
                // as a panel zone with that panel's address.
                foreach (var zone in n.Zones)
                    foreach (var panel in n.Panels)
                        if (!panel.Zones.Any(r => r.Location.IsPanelZone(panel.Location.NetworkAddress, panel.Location.PanelAddress, zone.Location.ZoneNumber)))
                        {
                            var z = zone.Clone() as Zone;
                            z.Location.Set(new FlexLocationType.NetworkPanelZone());

                            z.Location.PanelAddress = panel.Location.PanelAddress;

                            panel.Zones.Add(z);

                            // Parent links are wired only when the panel is already in a tree.
                            if (null != panel.SettingsParent) panel.BuildParentTree(z);
                        }

                // The reverse: each panel zone missing at network level gets a network zone copy,
                // so both views hold the same zone numbers after compile.
                foreach (var panel in n.Panels)
                    foreach (var zone in panel.Zones)
                    {
                        if (!n.Zones.Any(r => r.Location.IsZone(panel.Location.NetworkAddress, zone.Location.ZoneNumber)))
                        {
                            var z = zone.Clone() as Zone;
                            z.Location.Set(new FlexLocationType.NetworkZone());
                            n.Zones.Add(z);

                            if (null != n.SettingsParent) n.BuildParentTree(z);
                        }
                    }
            }

            base.xCompile(isToplevel);
            mItemsChanged = new Dictionary<NetworkStateItem, ChangedItem>();
            // Runs after base compile so the map sees the zones added above.
            CompileFindOnly();
        }

        protected override ISettings xNew()
        {
            return new NetworkStatus();
        }

        protected override void xCopyFrom(Utils.XML.Settings obj)
        {
            base.xCopyFrom(obj);

            var o = obj as NetworkStatus;
            // Copying from any other type throws instead of silently keeping old networks.
            if (null == o) throw new InvalidCastException();

            Networks = sSafeCopy(o.Networks);
        }

        protected override bool xEquals(Utils.XML.Settings obj)
        {
            if (!base.xEquals(obj)) return false;
            var o = obj as NetworkStatus;
            if (null == o) return xRetNotEqual();
            return Collections.AllEquals(Networks, o.Networks) || xRetNotEqual();
        }

        protected override int xHashCode()
        {
            return base.xHashCode() ^ Collections.GetHashCode(Networks);
        }

        protected override IEnumerable<ISettings> xEnumerateSubSettings()
        {
            foreach (var o in base.xEnumerateSubSettings()) yield return o;
            foreach (var n in sSafeEnumerate(Networks)) yield return n;
        }

        protected override StateDescription xGetDescription(NetworkStatus status, bool isParent, int maxChildren)
        {
            var o = base.xGetDescription(status, isParent, maxChildren);
            o.LocationLong = Resources.Global;
            return o;
        }

        void xGenerateItemMapIfReq()
        {
            // A non-null map is kept as is, even if items were added since.
            if (null != mItemMap) return;

            mItemMap = new Dictionary<long, NetworkItem>()
            {
                [-1] = this
            };

            foreach (var r in GetAllSubSettings().OfType<NetworkItem>())
                xAddToItemMap(r);
        }

        void xAddToItemMap(NetworkItem item)
        {
            // Items with no location type are left out of the map.
            if (item.Location.LocType is FlexLocationType.None) return;
            mItemMap[item.Location.UniqueID] = item;
        }

        void xUpdateFrom(NetworkLog log)
        {
            // Everything is reset to OK at the time of the oldest event, or the default occurrence
            // when there are none, before the replay.
            var lastTime = log.Events.Oldest;
            if (null != lastTime) ResetToOK(lastTime.Time, true);
            else ResetToOK(ActiveState.DEFAULT_OCCURENCE, true);

            foreach (var n in Networks)
            {
                // Events are reversed here because replay runs oldest to newest, so later events
                // override earlier ones.
                var logs = log.Events.GetReleventLogs(n.Location.NetworkAddress).Reverse().ToArray();
                xUpdateFrom(logs);
            }
        }

        void xUpdateFrom(IEnumerable<NetworkLogEvent> logsOldToNew)
        {
            foreach (var l in logsOldToNew)
                xUpdateFrom(l);
        }

        void xUpdateFrom(NetworkLogEvent log)
        {
            foreach (var l in log.LocationStates)
                xUpdateFrom(log, l);
            // The per-location states are applied first, then the event's own location with a null
            // location state.
            xUpdateFrom(log, null);
        }

        void xUpdateFrom(NetworkLogEvent log, NetworkLog.LocationState locState)
        {
            NetworkLog.EVENTTYPE type;
            FlexLocation location;
            if (null == locState)
            {
                type = log.EventType;
                location = log.Location;
            }
            else
            {
                type = locState.EventType;
                location = locState.Location;
            }

            // A Reset event resets the whole network to OK at the event time and applies nothing
            // else.
            if (0 < (NetworkLog.EVENTTYPE.Reset & type))
            {
                var n = FindNetworkItem(location.NetworkAddress);
                n?.ResetToOK(log.Time, true);
                return;
            }

            // Checks run from the most specific location to the least. The first item found takes
            // the event; if none, it falls through to the wider item, ending at the network.
            if (location.IsOnADevice)
            {
                var device = FindDeviceItem(location.NetworkAddress, location.PanelAddress, location.LoopNumber, location.DeviceAddress);
                if (null != device)
                {
                    device.AdjustState(log, locState);
                    return;
                }
            }

            if (location.IsOnALoop)
            {
                var loop = FindLoopItem(location.NetworkAddress, location.PanelAddress, location.LoopNumber);
                if (null != loop)
                {
                    loop.AdjustState(log, locState);
                    return;
                }
            }

            if (location.IsOnAPanelBoardLineDevice)
            {
                var sounder = FindPanelUGASounderItem(location.NetworkAddress, location.PanelAddress, location.Board, location.LineNumber, location.DeviceAddress);
                if (null != sounder)
                {
                    sounder.AdjustState(log, locState);
                    return;
                }
            }

            if (location.IsOnAPanelBoardLine)
            {
                var line = FindPanelUGALineItem(location.NetworkAddress, location.PanelAddress, location.Board, location.LineNumber);
                if (null != line)
                {
                    line.AdjustState(log, locState);
                    return;
                }
            }

            if (location.IsOnAPanelBoardZS)
            {
                var line = FindPanelCMSIZSItem(location.NetworkAddress, location.PanelAddress, location.Board, location.ZSNumber);
                if (null != line)
                {
                    line.AdjustState(log, locState);
                    return;
                }
            }

            if (location.IsOnAPanelBoard)
            {
                var line = FindPanelBoardItem(location.NetworkAddress, location.PanelAddress, location.Board);
                if (null != line)
                {
                    line.AdjustState(log, locState);
                    return;
                }
            }

            if (location.IsOnAZA)
            {
                var za = FindPanelUGAZAItem(location.NetworkAddress, location.PanelAddress, location.ZANumber);
                if (null != za)
                {
                    za.AdjustState(log, locState);
                    return;
                }
            }

            // Every matching ZS on the panel is updated, not just the first.
            if (location.IsOnAZS && location.IsOnAPanel)
            {
                var zones = FindCMSIZSs(location.NetworkAddress, location.PanelAddress, location.ZSNumber).ToArray();
                if (0 != zones.Length)
                {
                    foreach (var z in zones)
                        z.AdjustState(log, locState);
                    return;
                }
            }

            if (location.IsOnAPanelZone)
            {
                var zone = FindPanelZoneItem(location.NetworkAddress, location.PanelAddress, location.ZoneNumber);
                if (null != zone)
                {
                    zone.AdjustState(log, locState);
                    return;
                }
            }

            if (location.IsOnAPanel)
            {
                var panel = FindPanelItem(location.NetworkAddress, location.PanelAddress);
                if (null != panel)
                {
                    panel.AdjustState(log, locState);
                    return;
                }
            }

            {
                var network = FindNetworkItem(location.NetworkAddress);
                if (null != network)
                {
                    network.AdjustState(log, locState);
                    return;
                }
            }
        }
    }
}
