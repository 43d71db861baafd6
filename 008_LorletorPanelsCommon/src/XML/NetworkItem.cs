/*
 * Models a status tree of network items as nested subclasses of one abstract base: networks,
 * panels, loops and devices, plus zones, UGAZA, UGABoard, UGALine, UGASounder, Board, CMSIBoard
 * and CMSIZS nodes. Each subclass holding SettingsList children overrides the same five hooks.
 * These are xNew for a blank instance; xCopyFrom, xEquals and xHashCode, each chained to the base
 * before handling its own lists; and xEnumerateSubSettings, which yields the base's sub-settings
 * before its own children. Device turns numbered and analogue fields of a NetworkLogEvent into
 * labelled values in AdjustState, which GenerateAVStatus and PopulateDeviceAVs later read. Zone
 * links itself to matching items when compiled, and GetDescription renders any node and its
 * highest-state not-OK children into a StateDescription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Panels.Common;
using Lorletor.Panels.Common.Properties;
using DateTimeEx = Lorletor.Utils.DateTimeEx;
namespace Lorletor.Panels.Common.XML
{
    public abstract class NetworkItem : NetworkStateItem
    {
        public class Misc : NetworkItem
        {
            protected override ISettings xNew()
            {
                return new Misc();
            }
        }

        public class Unknown : NetworkItem
        {
            public Unknown()
                : base()
            {                
                // The label comes from the UnknownNetworkStatusDevice resource and replaces the
                // empty Text that the base constructor has just set.
                Text = Resources.UnknownNetworkStatusDevice;
            }

            protected override ISettings xNew()
            {
                return new Misc();
            }
        }

        public class Network : NetworkItem
        {
            public SettingsList<Panel> Panels { get; set; }
            public SettingsList<Zone> Zones { get; set; }
            public Network()
            {
                Panels = new SettingsList<Panel>();
                Zones = new SettingsList<Zone>();
            }

            protected override ISettings xNew()
            {
                return new Network();
            }

            /// <summary>
            /// Base fields are copied first. The as-cast then throws InvalidCastException when the
            /// source is neither a Network nor a subclass of it, so another item type can't be
            /// copied into a Network.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var cast = obj as Network;
                if (cast == null) throw new InvalidCastException();
                // Both lists are copied through sSafeCopy onto this item's own lists.
                Panels = Panels.sSafeCopy(cast.Panels);
                Zones = Zones.sSafeCopy(cast.Zones);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;
                var cast = obj as Network;
                if (cast == null) return xRetNotEqual();
                // && binds tighter than ||, so this returns true only when both lists match;
                // otherwise it returns whatever xRetNotEqual gives.
                return Panels.AllEquals(cast.Panels)
                    && Zones.AllEquals(cast.Zones)
                    || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                int val = base.xHashCode();
                // GetHashCode(ref val) folds each list's hash into the running value started from
                // the base hash.
                Panels.GetHashCode(ref val);
                Zones.GetHashCode(ref val);                
                return val;
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                // Base sub-settings, which end with Location, come first; then panels, then zones.
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
                foreach (var item in Panels.sSafeEnumerate())
                    yield return item;
                foreach (var item in Zones.sSafeEnumerate())
                    yield return item;
            }
        }

        public class Panel : NetworkItem
        {
            public SettingsList<Loop> Loops { get; set; }
            public SettingsList<Zone> Zones { get; set; }
            public SettingsList<UGAZA> UGAZAs { get; set; }
            public SettingsList<Board> Boards { get; set; }
            public SettingsList<CMSIBoard> CMSIs { get; set; }
            /// <summary>
            /// XmlIgnore keeps this runtime-only panel type out of XML serialization; it is also
            /// left out of xEquals and xHashCode.
            /// </summary>
            [XmlIgnore]
            public Common.Panel TempPanelType { get; set; }

            public Panel()
                : base()
            {
                Loops = new SettingsList<Loop>();
                Zones = new SettingsList<Zone>();
                UGAZAs = new SettingsList<UGAZA>();
                Boards = new SettingsList<Board>();
                CMSIs = new SettingsList<CMSIBoard>();
            }

            /// <summary>
            /// This is an iterator, so nothing is scanned until it is enumerated; it then walks
            /// every loop's devices and keeps those whose location IsOnZone for its own
            /// NetworkAddress and zoneNumber. The panel's Zones list is not consulted.
            /// </summary>
            public IEnumerable<NetworkItem.Device> FindDevicesOnZone(int zoneNumber)
            {
                foreach (var loop in Loops)
                    foreach (var device in loop.Devices.Where(r => r.Location.IsOnZone(r.Location.NetworkAddress, zoneNumber)))
                        yield return device;
            }

            protected override ISettings xNew()
            {
                return new Panel();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var cast = obj as Panel;
                // The cast rejects a source that isn't a Panel or a subclass of it.
                if (cast == null) throw new InvalidCastException();
                Loops = Loops.sSafeCopy(cast.Loops);
                Zones = Zones.sSafeCopy(cast.Zones);
                UGAZAs = UGAZAs.sSafeCopy(cast.UGAZAs);
                Boards = Boards.sSafeCopy(cast.Boards);
                CMSIs = CMSIs.sSafeCopy(cast.CMSIs);
                // Null stays null through ?.; otherwise the copy holds what CreateNew returns for
                // the source's panel type.
                TempPanelType = cast.TempPanelType?.CreateNew();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;
                var cast = obj as Panel;
                if (cast == null) return xRetNotEqual();
                // Any one of the five lists differing makes the chain fall through to
                // xRetNotEqual; TempPanelType takes no part.
                return Loops.AllEquals(cast.Loops)
                    && Zones.AllEquals(cast.Zones)
                    && UGAZAs.AllEquals(cast.UGAZAs)
                    && Boards.AllEquals(cast.Boards)
                    && CMSIs.AllEquals(cast.CMSIs)
                    || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                int val = base.xHashCode();
                // The five lists are folded in the same order as in xEquals and xCopyFrom.
                Loops.GetHashCode(ref val);
                Zones.GetHashCode(ref val);
                UGAZAs.GetHashCode(ref val);
                Boards.GetHashCode(ref val);
                CMSIs.GetHashCode(ref val);
                return val;
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
                // Order of visiting: base sub-settings, then loops, zones, UGAZAs, boards and
                // CMSIs.
                foreach (var item in Loops.sSafeEnumerate())
                    yield return item;
                foreach (var item in Zones.sSafeEnumerate())
                    yield return item;
                foreach (var item in UGAZAs.sSafeEnumerate())
                    yield return item;
                foreach (var item in Boards.sSafeEnumerate())
                    yield return item;
                foreach (var item in CMSIs.sSafeEnumerate())
                    yield return item;
            }
        }

        public class Loop : NetworkItem
        {
            /// <summary>
            /// Devices read by FindDevicesOnZone and by a Zone's association step.
            /// </summary>
            public SettingsList<Device> Devices { get; set; }

            public Loop()
                : base()
            {
                Devices = new SettingsList<Device>();
            }

            protected override ISettings xNew()
            {
                return new Loop();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var cast = obj as Loop;
                if (cast == null) throw new InvalidCastException();
                // Devices are copied through sSafeCopy, like the other child lists.
                Devices = Devices.sSafeCopy(cast.Devices);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;
                var cast = obj as Loop;
                if (cast == null) return xRetNotEqual();
                return Devices.AllEquals(cast.Devices)
                    || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                int val = base.xHashCode();
                Devices.GetHashCode(ref val);      
                return val;
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
                foreach (var item in Devices.sSafeEnumerate())
                    yield return item;
            }
        }

        public class Device : NetworkItem
        {
            /// <summary>
            /// Pairs a display label with a parsed value; AdjustState stores an int for numbered
            /// entries and a float for X_CURRENT and X_VOLTAGE.
            /// </summary>
            public class DeviceValue
            {
                public string Display { get; set; }
                public object Value { get; set; }

                public DeviceValue(string display, object value)
                {
                    Display = display; Value = value;
                }
            }

            /// <summary>
            /// Keyed by the names AdjustState reads from the log: the names from sCreateAVName for
            /// indices 1, 2 and upward, and the literal keys X_CURRENT and X_VOLTAGE.
            /// </summary>
            public SettingsDictionary<string, DeviceValue> Values { get; set; }
            [XmlIgnore]
            public Lorletor.Devices.Common.Device TempDeviceType { get; set; }

            public Device()
                : base()
            {
                Values = new SettingsDictionary<string,DeviceValue>();
            }

            /// <summary>
            /// Values are cleared after the base reset, so a device reset to OK shows no readings
            /// until the next AdjustState.
            /// </summary>
            public override void ResetToOK(DateTime now, bool includeChildren)
            {
 	            base.ResetToOK(now, includeChildren);
                Values.Clear();
            }

            public override void AdjustState(NetworkLogEvent log, NetworkLog.LocationState locState)
            {
                base.AdjustState(log, locState);
                // Numbered entries start at index 1. The loop stops at the first index whose name
                // gives null from the log, so a gap ends the scan even if later indices exist.
                int index = 1;
                for (;;)
                {
                    string avName = NetworkLog.ExtraData.sCreateAVName(index);
                    object val = log[avName];
                    if (val == null) break;
                    // Only non-empty strings are parsed; an empty string or a non-string value
                    // leaves any earlier entry for that name in place, and the scan moves on.
                    if (!string.IsNullOrEmpty(val as string))
                        try
                        {
                            // For example, "42" at index 2 stores 42 under the index-2 name,
                            // labelled with AVNumber formatted with 2. "12.5" makes
                            // Convert.ToInt32 throw, so the catch removes that name's entry.
                            Values[avName] = new DeviceValue(string.Format(Resources.AVNumber, index), Convert.ToInt32(val));
                        }
                        catch
                        {
                            Values.Remove(avName);
                        }
                    index++;
                }
                // The two analogue fields are read by fixed key, each paired with its resource
                // label. Unlike the numbered loop, a missing or empty value just skips that key
                // and keeps any earlier entry.
                foreach (var analogue in new [] { new string[] { "X_CURRENT", Resources.Current }, new string[] { "X_VOLTAGE", Resources.Voltage } })
                {
                    object val = log[analogue[0]];
                    if (!string.IsNullOrEmpty(val as string))
                        try
                        {
                            // Parsed as double and narrowed to float; a string that can't be
                            // parsed removes the entry in the catch.
                            Values[analogue[0]] = new DeviceValue(analogue[1], (float)Convert.ToDouble(val));
                        }
                        catch
                        {
                            Values.Remove(analogue[0]);
                        }
                }
            }

            /// <summary>
            /// Copies the index-1 entry into AnalogueValue0 and the index-2 entry into
            /// AnalogueValue1. A missing entry or a non-int value sets that value to 0 and its Has
            /// flag to false, and a null deviceType does nothing.
            /// </summary>
            public void PopulateDeviceAVs(Lorletor.Devices.Common.Device deviceType)
            {
                if (deviceType == null) return;
                // ?. gives null for a missing entry, which then fails the int test below.
                object av1 = TryAndGetValue(NetworkLog.ExtraData.sCreateAVName(1))?.Value;
                object av2 = TryAndGetValue(NetworkLog.ExtraData.sCreateAVName(2))?.Value;
                if (av1 is int)
                {
                    deviceType.AnalogueValue0 = (int)av1;
                    deviceType.HasAnalogueValue0 = true;
                }
                else
                {
                    deviceType.AnalogueValue0 = 0;
                    deviceType.HasAnalogueValue0 = false;
                }
                if (av2 is int)
                {
                    deviceType.AnalogueValue1 = (int)av2;
                    deviceType.HasAnalogueValue1 = true;
                }
                else
                {
                    deviceType.AnalogueValue1 = 0;
                    deviceType.HasAnalogueValue1 = false;
                }
            }

            /// <summary>
            /// Returns the value that TryGetValue leaves in retVal instead of throwing when name
            /// isn't a key.
            /// </summary>
            public DeviceValue TryAndGetValue(string name)
            {
                DeviceValue retVal;
                Values.TryGetValue(name, out retVal);
                return retVal;
            }

            public override string GenerateAVStatus()
            {
                List<string> items = new List<string>();
                // When either analogue key is present, the numbered entries are skipped and only
                // current and voltage are listed.
                bool hasAnalogues = Values.ContainsKey("X_CURRENT") || Values.ContainsKey("X_VOLTAGE");
                foreach (var attrib in Values)
                {
                    // Current and voltage use their own format resources; other entries fall back
                    // to ToString, with empty text for a null value.
                    string value = string.Empty;
                    if (attrib.Key == "X_CURRENT")
                        value = string.Format(Resources.CurrentValue, attrib.Value.Value);
                    else if (attrib.Key == "X_VOLTAGE")
                        value = string.Format(Resources.VoltageValue, attrib.Value.Value);
                    else if (hasAnalogues)
                        continue;
                    else
                        value = attrib.Value.Value?.ToString() ?? string.Empty;
                    // Each kept entry is turned into text through TextEqualsText from its display
                    // label and value; with no entries, the join returns an empty string.
                    items.Add(string.Format(Resources.TextEqualsText, attrib.Value.Display, value)); 
                }
                return string.Join(Resources.AVSeparator, items);
            }            

            protected override ISettings xNew()
            {
                return new Device();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var cast = obj as Device;
                if (cast == null) throw new InvalidCastException();
                // The dictionary is copied through sSafeCopyDictionary; TempDeviceType follows the
                // same null-keeping CreateNew rule as in Panel.
                Values = Values.sSafeCopyDictionary(cast.Values);
                TempDeviceType = cast.TempDeviceType?.CreateNew();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;
                var cast = obj as Device;
                if (cast == null) return xRetNotEqual();
                return Values.AllEquals(cast.Values)
                    || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                // The dictionary hash is XORed onto the base hash; TempDeviceType is left out, as
                // it is in xEquals.
                return base.xHashCode() 
                    ^ Collections.GetHashCode<string, DeviceValue>(Values);
            }
        }

        public class Zone : NetworkItem
        {
            /// <summary>
            /// After the base compile, the zone links itself to matching items; compiling a zone
            /// that has no Network ancestor throws.
            /// </summary>
            protected override void xCompile(bool isTopLevel)
            {
                base.xCompile(isTopLevel);
                xAssociateWithChildren();
            }

            protected void xAssociateWithChildren()
            {
                var devices = new List<NetworkItem>();
                var network = FindParent<Network>();
                var panel = FindParent<Panel>();
                // A missing Network ancestor is an error even when a Panel ancestor exists, and
                // the message suggests the tree hasn't been compiled.
                if (network == null) throw new Exception("Unable to find network for zone in network status - compiled?");
                // Under a panel, every device on every loop of that panel whose location IsOnZone
                // for this zone's ZoneNumber is gathered.
                if (panel != null)
                {
                    foreach (var loop in panel.Loops)
                        devices.AddRange(loop.Devices.Where(r => r.Location.IsOnZone(r.Location.NetworkAddress, Location.ZoneNumber)));
                }
                else
                {
                    // Without a panel, the Zones lists of every panel in the network are searched
                    // instead, so a network-level zone links to matching panel zones rather than
                    // to devices.
                    foreach (var p in network.Panels)
                        devices.AddRange(p.Zones.Where(r => r.Location.IsOnZone(r.Location.NetworkAddress, Location.ZoneNumber)));
                }
                // Each match is linked through AddAssociatedRelationship after the whole list is
                // built.
                foreach (var device in devices)
                    AddAssociatedRelationship(device, false);
            }

            protected override ISettings xNew()
            {
                return new Zone();
            }

            /// <summary>
            /// Adds no fields; the cast only rejects a source that isn't a Zone or a subclass of
            /// it.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var cast = obj as Zone;
                if (cast == null) throw new InvalidCastException();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;
                var cast = obj as Zone;
                if (cast == null) return xRetNotEqual();
                return true
                    || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                return base.xHashCode();
            }
        }

        public class UGAZA : NetworkItem
        {
            /// <summary>
            /// UGAZA holds UGABoard nodes, which hold UGALine nodes, which hold UGASounder leaves.
            /// </summary>
            public SettingsList<UGABoard> Boards { get; set; }

            public UGAZA()
                : base()
            {
                Boards = new SettingsList<UGABoard>();
            }

            protected override ISettings xNew()
            {
                return new UGAZA();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var cast = obj as UGAZA;
                if (cast == null) throw new InvalidCastException();
                // Boards are copied through sSafeCopy after the base fields.
                Boards = Boards.sSafeCopy(cast.Boards);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;
                var cast = obj as UGAZA;
                if (cast == null) return xRetNotEqual();
                return Boards.AllEquals(cast.Boards)
                    || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                int val = base.xHashCode();
                Boards.GetHashCode(ref val);      
                return val;
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
                foreach (var item in Boards.sSafeEnumerate())
                    yield return item;
            }
        }

        public class UGABoard : NetworkItem
        {
            public SettingsList<UGALine> Lines { get; set; }

            public UGABoard()
                : base()
            {
                Lines = new SettingsList<UGALine>();
            }

            protected override ISettings xNew()
            {
                return new UGABoard();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var cast = obj as UGABoard;
                if (cast == null) throw new InvalidCastException();
                // Lines are copied through sSafeCopy after the base fields.
                Lines = Lines.sSafeCopy(cast.Lines);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;
                var cast = obj as UGABoard;
                if (cast == null) return xRetNotEqual();
                return Lines.AllEquals(cast.Lines)
                    || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                int val = base.xHashCode();
                Lines.GetHashCode(ref val);
                return val;
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
                foreach (var item in Lines.sSafeEnumerate())
                    yield return item;
            }
        }

        public class UGALine : NetworkItem
        {
            public SettingsList<UGASounder> Sounders { get; set; }

            public UGALine()
                : base()
            {
                Sounders = new SettingsList<UGASounder>();
            }

            protected override ISettings xNew()
            {
                return new UGALine();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var cast = obj as UGALine;
                if (cast == null) throw new InvalidCastException();
                // Sounders are copied through sSafeCopy after the base fields.
                Sounders = Sounders.sSafeCopy(cast.Sounders);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;
                var cast = obj as UGALine;
                if (cast == null) return xRetNotEqual();
                return Sounders.AllEquals(cast.Sounders)
                    || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                int val = base.xHashCode();
                Sounders.GetHashCode(ref val);
                return val;
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
                foreach (var item in Sounders.sSafeEnumerate())
                    yield return item;
            }
        }

        public class UGASounder : NetworkItem
        {
            public UGASounder()
                : base()
            {
            }

            protected override ISettings xNew()
            {
                return new UGASounder();
            }
        }

        /// <summary>
        /// A leaf with no fields of its own; xNew supplies a blank Board.
        /// </summary>
        public class Board : NetworkItem
        {
            public Board()
                : base()
            {
            }

            protected override ISettings xNew()
            {
                return new Board();
            }
        }

        public class CMSIBoard : NetworkItem
        {
            /// <summary>
            /// CMSIZS leaf nodes belonging to this board.
            /// </summary>
            public SettingsList<CMSIZS> ZSs { get; set; }

            public CMSIBoard()
                : base()
            {
                ZSs = new SettingsList<CMSIZS>();
            }

            protected override ISettings xNew()
            {
                return new CMSIBoard();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var cast = obj as CMSIBoard;
                if (cast == null) throw new InvalidCastException();
                ZSs = ZSs.sSafeCopy(cast.ZSs);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;
                var cast = obj as CMSIBoard;
                if (cast == null) return xRetNotEqual();
                return ZSs.AllEquals(cast.ZSs)
                    || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                int val = base.xHashCode();
                ZSs.GetHashCode(ref val);
                return val;
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
                foreach (var item in ZSs.sSafeEnumerate())
                    yield return item;
            }
        }

        public class CMSIZS : NetworkItem
        {
            public CMSIZS()
                : base()
            {
            }

            protected override ISettings xNew()
            {
                return new CMSIZS();
            }

            /// <summary>
            /// Adds no fields; the cast only rejects a source that isn't a CMSIZS or a subclass of
            /// it.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var cast = obj as CMSIZS;
                if (cast == null) throw new InvalidCastException();
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;
                var cast = obj as CMSIZS;
                if (cast == null) return xRetNotEqual();
                return true
                    || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                return base.xHashCode();
            }
        }

        /// <summary>
        /// Location is included in copy, equality and hash, and it is yielded as a sub-setting.
        /// </summary>
        public FlexLocation Location { get; set; }
        [XmlAttribute]
        public string TypeText { get; set; }
        [XmlAttribute]
        public int TypeID { get; set; }
        [XmlAttribute]
        public string Text { get; set; }
        /// <summary>
        /// Falls back to 0 when Location is null; it is computed, so XmlIgnore keeps it out of
        /// serialization.
        /// </summary>
        [XmlIgnore]
        public int LocationSpecificLevel
        { get { return Location?.LocationSpecificLevel ?? 0; } }

        /// <summary>
        /// Every item starts with an empty FlexLocation, TypeID 0 and empty strings, so Location is
        /// non-null until something assigns null.
        /// </summary>
        protected NetworkItem() 
            : base() 
        {
            Location = new FlexLocation();
            TypeID = 0;
            TypeText = string.Empty;
            Text = string.Empty;
        }    

        /// <summary>
        /// Base items report no values; Device overrides this with its readings.
        /// </summary>
        public virtual string GenerateAVStatus()
        {
            return string.Empty;
        }

        /// <summary>
        /// Describes this item as a parent, so its not-OK associated children are listed, up to
        /// maxChildren of them.
        /// </summary>
        public virtual StateDescription GetDescription(NetworkStatus status, int maxChildren)
        {
            return xGetDescription(status, true, maxChildren);
        }

        protected virtual StateDescription xGetDescription(NetworkStatus status, bool isParent, int maxChildren)
        {
            // LocationLong gets !isParent, so its text can differ between the top item and its
            // listed children. StateTime stays empty while OccurenceTime equals
            // ActiveState.DEFAULT_OCCURENCE. The two state-count texts call GetStateCountTexts
            // with the flags swapped.
            var retVal = new StateDescription(this)
            {
                Text = Text,
                Type = TypeText,
                LocationLong = Location.GenerateLocationText(status, !isParent),
                LocationShort = Location.ToStringShort(),
                State = NetworkStatus.sToString(SignificantState.State),
                StateEvent = SignificantState.EventName,
                StateTime = SignificantState.OccurenceTime != ActiveState.DEFAULT_OCCURENCE ? DateTimeEx.ToStringDateTimeLong(SignificantState.OccurenceTime) : string.Empty,
                Values = GenerateAVStatus(),
                StateCounts = string.Join(Resources.AVSeparator, GetStateCountTexts(true, false)),
                ChildrenStateCounts = string.Join(Resources.AVSeparator, GetStateCountTexts(false, true))
            };
            if (isParent)
            {
                // Children are ordered by SignificantState.State descending, then newest
                // occurrence first. For example, with five not-OK NetworkItem children and
                // maxChildren 3, the first three are described and ExtraChildren goes up by two;
                // with maxChildren 0, every child is only counted.
                foreach (var child in GetAssociatedChildrenNotOK().OrderByDescending(r => r.SignificantState.State).ThenByDescending(r => r.SignificantState.OccurenceTime))
                {
                    // Once Children reaches maxChildren, or for a child that isn't a NetworkItem,
                    // the child is counted in ExtraChildren instead. Child descriptions pass
                    // isParent false and maxChildren 0, so they never list their own children.
                    var asChild = (retVal.Children.Count < maxChildren) ? child as NetworkItem : null;
                    if (asChild != null)
                        retVal.Children.Add(asChild.xGetDescription(status, false, 0));
                    else retVal.ExtraChildren++;
                }
            }
            return retVal;
        }   

        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);
            var cast = obj as NetworkItem;
            if (cast == null) throw new InvalidCastException();
            // Location is copied through sSafeCopy; the strings and TypeID are assigned directly.
            Location = cast.Location.sSafeCopy();
            TypeText = cast.TypeText;
            TypeID = cast.TypeID;
            Text = cast.Text;
        }

        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj)) return false;
            var cast = obj as NetworkItem;
            if (cast == null) return xRetNotEqual();
            // The static object.Equals treats two nulls as equal and one null as unequal, for
            // Location and both strings.
            return object.Equals(Location, cast.Location)
                && object.Equals(TypeText, cast.TypeText)
                && TypeID.Equals(cast.TypeID)
                && object.Equals(Text, cast.Text)
                || xRetNotEqual();
        }

        protected override int xHashCode()
        {
            // sSafeHash is used for the reference members, which setters can make null; all parts
            // are combined with XOR.
            return base.xHashCode() 
                ^ Location.sSafeHash() 
                ^ TypeText.sSafeHash()
                ^ TypeID.GetHashCode()
                ^ Text.sSafeHash();
        }

        protected override IEnumerable<ISettings> xEnumerateSubSettings()
        {
            foreach (var s in base.xEnumerateSubSettings())
                yield return s;
            // Location comes after the base's sub-settings, so in every subclass it is visited
            // before that subclass's own child lists.
            yield return Location;
        }
    }
}
