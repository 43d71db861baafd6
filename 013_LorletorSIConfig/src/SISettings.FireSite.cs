/*
 * Holds the settings of a site made of fire panels, plus a grid map and input and output sets
 * whose entries are matched by panel address, loop number and device address. Query methods walk
 * the panels in address order and group or look up zones by combined zone number, converting with
 * each panel's ZoneBaseAddress. The device and panel edit overrides call the base first, then
 * remove or renumber the matching set entries so the sets follow the edit. The XML overrides copy,
 * compare, hash and enumerate the four sections. Post-load processing fills any absent section
 * before cleaning links and applying the grid map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lorletor.Panels.Common;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Config {
    public partial class SISettings {
        public class FireSite : Site {
            #region Sections
            /// <summary>
            /// Panels uses the same private field and xAssignAndRegCollection setter pattern. The
            /// other three sections are single objects that can be null after loading until
            /// xPostLoadProcessing replaces them.
            /// </summary>
            [FieldTree("@Panels")]
            [FieldTree("@Panels/Panel")]
            private SettingsList<FirePanel> mPanels;
            public SettingsList<FirePanel> Panels {
                get { return mPanels; }
                set { xAssignAndRegCollection(ref mPanels, value); }
            }

            [FieldTree("@GridMap")]
            public FireGridMap GridMap { get; set; }

            [FieldTree("@Inputs")]
            public FireInputSets InputSets { get; set; }

            [FieldTree("@Outputs")]
            public FireOutputSets OutputSets { get; set; }
            #endregion Sections

            #region Ctor
            public FireSite() {
                Panels = new SettingsList<FirePanel>();
                GridMap = new FireGridMap();
                InputSets = new FireInputSets();
                OutputSets = new FireOutputSets();
            }
            #endregion Ctor

            #region Public Methods
            /// <summary>
            /// Only delegates to each panel; the order of the Panels list is not changed.
            /// </summary>
            public override void SortAndRemoveDuplicates() {
                foreach (var panel in Panels) {
                    panel.SortAndRemoveDuplicates();
                }
            }

            /// <summary>
            /// Groups the zones of all panels by combined number in a SortedList, so the keys come
            /// out in ascending order.
            /// </summary>
            public System.Collections.Generic.SortedList<int, List<FireZone>>
                GenerateCombinedRelatedZones(bool onlyWithDevices, int? favourPanelAddress = null) {
                var result = new System.Collections.Generic.SortedList<int, List<FireZone>>();

                // prefer to add based on raw number, this is because it will be closer to other panels if multiple
                // raw's are on one combined
                for (int prefer = 0; prefer < 2; prefer++) {
                    // Without a favoured address, a single pass covers every panel. With one, pass
                    // 0 takes only that panel and pass 1 takes every other panel, so the favoured
                    // panel's zones come first in each list. Example: panels 1, 2 and 3 each map a
                    // zone to combined 10 and panel 2 is favoured, giving the list order 2, 1, 3.
                    if (!favourPanelAddress.HasValue && prefer == 1) {
                        break;
                    }
                    foreach (var panel in EnumerateFirePanels(true)) {
                        if (favourPanelAddress.HasValue
                            && ((prefer == 0 && favourPanelAddress.Value != panel.Address)
                                || (prefer == 1 && favourPanelAddress.Value == panel.Address))) {
                            continue;
                        }
                        foreach (var zone in panel.EnumerateFireZones(true)) {
                            // When onlyWithDevices is set, a zone with no device on its raw number
                            // is skipped; the lazy device walk is copied into a list only to count
                            // it.
                            if (onlyWithDevices
                                && (new List<FireDevice>(panel.FindDevicesOnZone(zone.Number))).Count == 0) {
                                continue;
                            }
                            int comb = panel.CalculateZone(zone);
                            List<FireZone> relZones;
                            // A list is created the first time a combined number is seen and
                            // reused after that.
                            if (!result.TryGetValue(comb, out relZones)) {
                                relZones = new List<FireZone>();
                                result.Add(comb, relZones);
                            }
                            relZones.Add(zone);
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Walks panels in address order, zone by zone; an empty list means no panel maps a
            /// zone to that combined number.
            /// </summary>
            public List<FireZone> FindRelatedZones(int combinedZoneNumber) {
                var results = new List<FireZone>();
                foreach (var panel in EnumerateFirePanels(true)) {
                    foreach (var zone in panel.EnumerateFireZones(true)) {
                        if (combinedZoneNumber == panel.CalculateZone(zone)) {
                            results.Add(zone);
                        }
                    }
                }
                return results;
            }

            /// <summary>
            /// Converts back to a raw number for each panel because the bases differ: combined 105
            /// is raw 5 on a panel based at 101 but raw 105 on one based at 1. Lazy, in panel
            /// address order.
            /// </summary>
            public IEnumerable<FireDevice> FindDevicesOnCombZone(int combinedZoneNumber) {
                foreach (var panel in EnumerateFirePanels(true)) {
                    int rawZone = FirePanel.sCalculateRawZone(panel.ZoneBaseAddress, combinedZoneNumber);
                    foreach (var device in panel.FindDevicesOnZone(rawZone)) {
                        yield return device;
                    }
                }
            }
            
            /// <summary>
            /// Same as FindRelatedZones but for loop zones, walked panel, then loop, then zone, all
            /// with sorting on.
            /// </summary>
            public List<FireLoopZone> FindRelatedLoopZones(int combinedZoneNumber) {
                var results = new List<FireLoopZone>();

                foreach (var panel in EnumerateFirePanels(true)) {
                    foreach (var loop in panel.EnumerateFireLoops(true)) {
                        foreach (var zone in loop.EnumerateFireLoopZone(true)) {
                            if (combinedZoneNumber == panel.CalculateZone(zone)) {
                                results.Add(zone);
                            }
                        }
                    }
                }

                return results;
            }

            /// <summary>
            /// First panel in list order with this address, or null.
            /// </summary>
            public FirePanel FindPanel(int address) {
                foreach (var panel in Panels) {
                    if (panel.Address == address) {
                        return panel;
                    }
                }
                return null;
            }

            public override IEnumerable<Panel> EnumeratePanels(bool sort) {
                return EnumerateFirePanels(sort);
            }

            /// <summary>
            /// OrderBy is stable, so panels sharing an address keep their list order. Both branches
            /// are lazy and read Panels only when enumerated.
            /// </summary>
            public IEnumerable<FirePanel> EnumerateFirePanels(bool sort) {
                if (sort) {
                    foreach (var panel in Panels.OrderBy(r => r.Address)) {
                        yield return panel;
                    }
                } else {
                    foreach (var panel in Panels) {
                        yield return panel;
                    }
                }
            }

            /// <summary>
            /// A count above 1 means several panels share the address.
            /// </summary>
            public int CountPanelAddresses(int panelAddress) {
                int count = 0;
                foreach (var panel in Panels) {
                    if (panel.Address.Equals(panelAddress)) {
                        count++;
                    }
                }
                return count;
            }

            /// <summary>
            /// After the base removal, matching entries are dropped from every input and output
            /// set. An entry matches when it is on this panel address and loop number and its
            /// address is listed. Iterating a ToArray snapshot lets entries be removed from
            /// set.Devices inside the loop.
            /// </summary>
            public override void DeleteDevices(Panel panel, Loop loop, List<int> addresses) {
                base.DeleteDevices(panel, loop, addresses);

                // remove the device from any input sets
                if (InputSets != null && InputSets.Sets != null ) {
                    foreach (var set in InputSets.Sets) {
                        foreach(var entry in set.Devices.ToArray()) {
                            if(entry.IsSameLoop(panel.Address, loop.Number) 
                                && addresses.Contains(entry.Address)) {
                                set.Devices.RemoveByRef(entry);
                            }
                        }
                    }
                }

                // remove the device from any output sets
                if (OutputSets != null && OutputSets.Sets != null) {
                    foreach (var set in OutputSets.Sets) {
                        foreach (var entry in set.Devices.ToArray()) {
                            if (entry.IsSameLoop(panel.Address, loop.Number) 
                                && addresses.Contains(entry.Address)) {
                                set.Devices.RemoveByRef(entry);
                            }
                        }
                    }
                }
            }

            public override void RemoveAddresses(Panel panel, Loop loop, List<int> addresses) {
                base.RemoveAddresses(panel, loop, addresses);

                // The highest removed address decides which survivors shift down. With an empty
                // list it stays -1 and the shift is 0, so nothing changes.
                int maxAddress = -1;
                foreach (int address in addresses) {
                    maxAddress = Math.Max(address, maxAddress);
                }

                // remove the device from any input sets
                if (InputSets != null && InputSets.Sets != null) {
                    foreach (var set in InputSets.Sets) {
                        // Only entries on this panel and loop are touched. Removing 3 and 5
                        // deletes those entries, moves 7 to 7 - 2 = 5, and leaves 4 as it is,
                        // since 4 is not above 5.
                        foreach (var entry in set.Devices.Where(r => r.IsSameLoop(panel.Address, loop.Number)).ToArray()) {
                            if (addresses.Contains(entry.Address)) {
                                set.Devices.RemoveByRef(entry);
                            } else if (entry.Address > maxAddress) {
                                entry.Address -= addresses.Count;
                            }
                        }
                    }
                }

                // remove the device from any output sets
                if (OutputSets != null && OutputSets.Sets != null) {
                    foreach (var set in OutputSets.Sets) {
                        // The output sets get the same removal and shift as the input sets.
                        foreach (var entry in set.Devices.Where(r => r.IsSameLoop(panel.Address, loop.Number)).ToArray()) {
                            if (addresses.Contains(entry.Address)) {
                                set.Devices.RemoveByRef(entry);
                            } else if (entry.Address > maxAddress) {
                                entry.Address -= addresses.Count;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Entries on this panel and loop at or after the insert point move up by count, and
            /// any that then exceed maxAddress are dropped. The check uses the moved value:
            /// inserting 3 at 10 with maxAddress 250 turns 249 into 252 and removes it, while 9
            /// stays.
            /// </summary>
            public override void InsertDevices(Panel panel, Loop loop, int address, int maxAddress, int count) {
                base.InsertDevices(panel, loop, address, maxAddress, count);

                // update the device in any input sets
                if (InputSets != null && InputSets.Sets != null) {
                    foreach (var set in InputSets.Sets) {
                        foreach (var entry in set.Devices.Where(r => r.IsSameLoop(panel.Address, loop.Number)).ToArray()) {
                            if (entry.Address >= address) {
                                entry.Address += count;
                            }
                            if (entry.Address > maxAddress) {
                                set.Devices.RemoveByRef(entry);
                            }
                        }
                    }
                }

                // update the device in any output sets
                if (OutputSets != null && OutputSets.Sets != null) {
                    // The output sets get the same shift and trim.
                    foreach (var set in OutputSets.Sets) {
                        foreach (var entry in set.Devices.Where(r => r.IsSameLoop(panel.Address, loop.Number)).ToArray()) {
                            if (entry.Address >= address) {
                                entry.Address += count;
                            }
                            if (entry.Address > maxAddress) {
                                set.Devices.RemoveByRef(entry);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Arguments that are not a FirePanel of this settings model are ignored. The panel is
            /// removed by reference, then set entries are matched only by its address, so entries
            /// of any other panel with the same address go too.
            /// </summary>
            public override void DeletePanel(Panel panel) {
                var firePanel = panel as FirePanel;
                if (firePanel == null) {
                    return;
                }
                Panels.RemoveByRef(firePanel);

                // remove the device from any input sets
                if (InputSets != null && InputSets.Sets != null) {
                    foreach (var set in InputSets.Sets) {
                        foreach (var entry in set.Devices.ToArray()) {
                            if (entry.IsSamePanel(firePanel.Address)) {
                                set.Devices.RemoveByRef(entry);
                            }
                        }
                    }
                }

                // remove the device from any output sets
                if (OutputSets != null && OutputSets.Sets != null) {
                    foreach (var set in OutputSets.Sets) {
                        foreach (var entry in set.Devices.ToArray()) {
                            if (entry.IsSamePanel(firePanel.Address)) {
                                set.Devices.RemoveByRef(entry);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Intersects the zone ranges of qualifying panels. Each panel type is loaded from its
            /// TypeID, and only types that are not IsNetPresenceOnly and are
            /// IsEditableBySiteInstaller add the range from base to base + MaxZones - 1. Example:
            /// base 1 with 200 zones gives 1 to 200 and base 101 with 200 zones gives 101 to 300,
            /// so the result is 101 to 200. The ref arguments are left alone when false is
            /// returned. When no panel qualifies, they receive Int32.MinValue and Int32.MaxValue.
            /// </summary>
            public virtual bool FindOverlappingZoneRange(ref int firstCombinedZone, ref int lastCombinedZone) {
                int maxStart = Int32.MinValue;
                int minEnd = Int32.MaxValue;

                foreach (var firePanel in Panels) {
                    var panel = Lorletor.Panels.Common.Panel.sLoadPanel(typeof(Lorletor.Panels.FireAll.FirePanel)
                        , firePanel.TypeID, Lorletor.Devices.Common.Device.FAILACTION.UNKNOWN);
                    if (!panel.IsNetPresenceOnly && panel.IsEditableBySiteInstaller) {
                        maxStart = Math.Max(maxStart, firePanel.ZoneBaseAddress);
                        minEnd = Math.Min(minEnd, firePanel.ZoneBaseAddress + panel.MaxZones - 1);
                    }
                }

                if (maxStart > minEnd) {
                    // no valid overlap!
                    return false;
                }

                // found some valid numbers. any of them should be useable as AG's mapped to input zones. note that 
                // all panels could be ignored on network only, which isn't caught here
                firstCombinedZone = maxStart;
                lastCombinedZone = minEnd;

                return true;
            }

            /// <summary>
            /// Lazy; it yields nothing when the grid map is disabled, otherwise the panels in
            /// address order to which the input sets or output sets apply. It needs GridMap,
            /// InputSets and OutputSets to be non-null, as the constructor and xPostLoadProcessing
            /// set them.
            /// </summary>
            public IEnumerable<FirePanel> GetPanelsEffectedByGridMap() {
                // the other checks are done in the mass linker, saves the code needing to be run over several panels

                if (!GridMap.Enabled) {
                    // nothing effected
                    yield break;
                }

                foreach (var panel in EnumerateFirePanels(true)) {
                    if (InputSets.DoesApplyToPanel(panel.Address) || OutputSets.DoesApplyToPanel(panel.Address)) {
                        yield return panel;
                    }
                }
            }
            #endregion Public Methods

            #region Base class implementation
            /// <summary>
            /// Formatted with the site name, or an empty string when it is null, and the number of
            /// panels.
            /// </summary>
            public override string GenerateDescription() {
                return String.Format(Utils.Translations.Format(
                    Properties.Resources.FireSiteDesc), Name ?? String.Empty, Panels.Count);
            }

            /// <summary>
            /// Builds a FirePanel with the given text, address and type id and appends it. The
            /// address is not checked against existing panels; CountPanelAddresses reports how many
            /// share one.
            /// </summary>
            public override Panel AddPanel(int address, string text, Panels.Common.Panel panel, int panelTypeID) {
                var firePanel = new FirePanel();
                firePanel.Text = text;
                firePanel.Address = address;
                firePanel.TypeID = panelTypeID;

                Panels.Add(firePanel);
                return firePanel;
            }
            #endregion Base class implementation

            #region XML Implementation
            protected override ISettings xNew() {
                return new FireSite();
            }

            /// <summary>
            /// Anything other than a FireSite throws InvalidCastException after the base copy. Each
            /// section is then replaced through sSafeCopy, with Panels going through its
            /// registering setter.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);

                var site = obj as FireSite;
                if (site == null) { throw new InvalidCastException(); }

                Panels = sSafeCopy(site.Panels);
                GridMap = sSafeCopy(site.GridMap);
                InputSets = sSafeCopy(site.InputSets);
                OutputSets = sSafeCopy(site.OutputSets);
            }

            /// <summary>
            /// Because &amp;&amp; binds tighter than ||, the last line is (all three sections
            /// equal) || xRetNotEqual(): it is true only when all three match and otherwise returns
            /// whatever xRetNotEqual gives.
            /// </summary>
            protected override bool xEquals(Settings obj) {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }

                var site = obj as FireSite;
                if (site == null) { return xRetNotEqual(); }

                if (!Collections.AllEquals(Panels, site.Panels)) { return xRetNotEqual(); }
                return GridMap.Equals(site.GridMap) && InputSets.Equals(site.InputSets)
                    && OutputSets.Equals(site.OutputSets) || xRetNotEqual();
            }

            /// <summary>
            /// XOR of the base hash, the panel collection hash and the sSafeHash of each section.
            /// </summary>
            protected override int xHashCode() {
                return base.xHashCode() ^ Collections.GetHashCode(Panels)
                    ^ sSafeHash(GridMap) ^ sSafeHash(InputSets) ^ sSafeHash(OutputSets);
            }
            #endregion XML Implementation

            #region IFieldReflector Implementation
            /// <summary>
            /// Yields the base children first, then each panel, then whichever of the three
            /// sections is not null.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings() {
                foreach (var v in base.xEnumerateSubSettings()) {
                    yield return v;
                }
                foreach (var v in sSafeEnumerate(Panels)) {
                    yield return v;
                }
                if (GridMap != null) {
                    yield return GridMap;
                }
                if (InputSets != null) {
                    yield return InputSets;
                }
                if (OutputSets != null) {
                    yield return OutputSets;
                }
            }
            #endregion XMLFieldReflector Implementation

            #region Post load processing
            protected override void xPostLoadProcessing() {
                base.xPostLoadProcessing();

                // Absent sections are created here so the calls below, and methods such as
                // GetPanelsEffectedByGridMap, can dereference them.
                if (GridMap == null) {
                    GridMap = new FireGridMap();
                }

                if (InputSets == null) {
                    InputSets = new FireInputSets();
                }

                if (OutputSets == null) {
                    OutputSets = new FireOutputSets();
                }

                // ensure over references are cleaned up before they're used
                GridMap.CleanupLinks(InputSets, OutputSets);

                // creates any inputs and outputs that didn't already exist. clearly any modification here should
                // make the settings dirty
                FireGridMap.sApplyMapIfPos(this);
            }

            #endregion Post load processing
        }
    }
}
