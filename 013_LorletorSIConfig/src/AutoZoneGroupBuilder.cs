/*
 * Rebuilds the panel's automatic zone groups from the allocation lists of each sub-setting that
 * implements IRequireAutoZGBuild and uses automatic mode. xBuildUnpackedItems expands each item's
 * list from group numbers into zones. xBuildZoneGroups packs those zones into groups of at most 32
 * entries, sharing a group where an item's zones cover it. xApply writes the groups into the
 * automatic range and replaces each item's list with their numbers. ResetAndUnpack reverses this
 * by putting zones back into the items and resetting the range.
 */
using Lorletor.SI.Config.Properties;
using System;

namespace Lorletor.SI.Config
{
    using Lorletor.Utils;
    using Lorletor.Utils.XML;
    using System.Collections.Generic;
    using System.Linq;

    //Utility class to build zone groups for auto mode
    internal class AutoZoneGroupBuilder
    {
        private readonly SISettings.FireSite mSiteSettings;
        private readonly SISettings.FirePanel mPanelSettings;

        public AutoZoneGroupBuilder(SISettings.FireSite site, SISettings.FirePanel settings)
        {
            mSiteSettings = site;
            mPanelSettings = settings;
        }
        
        /// <summary>
        /// Returns each item to its unpacked state, with zones instead of group numbers in
        /// Allocated, and resets the automatic range so BuildIfReq can repack it. With
        /// allowManualUpgradeIfReq, manual items pointing into the range are included and switched
        /// to automatic mode.
        /// </summary>
        public void ResetAndUnpack(Panels.Common.Panel panel, bool allowManualUpgradeIfReq)
        {
            //exit if not using autozg mode
            if (!mPanelSettings.IsAutomaticZoneGroupMode(mSiteSettings, panel))
                return;

            foreach (var unpackedItem in xBuildUnpackedItems(true, allowManualUpgradeIfReq))
            {
                // Replacing rather than appending drops the group numbers, whose groups are reset
                // below.
                unpackedItem.Item.Allocated.Clear();
                unpackedItem.Item.Allocated.AddRange(unpackedItem.UnpackedZones);
                unpackedItem.Item.AreAutomaticZoneGroupsUnpacked = true;
                unpackedItem.Item.HasUserChosenAutoZGMode = true;
                unpackedItem.Item.IsUsingAutomaticZoneGroups = true;
                unpackedItem.Item.LastChosenZGWasAutoZGMode = true;
            }
            for (int groupNumber = mPanelSettings.AutomaticZoneGroupsStart; groupNumber <= mPanelSettings.AutomaticZoneGroupsEnd; ++groupNumber)
                mPanelSettings.ZoneGroups.FindGroup(groupNumber).ResetToDefault(true);
        }

        /// <summary>
        /// Repacks only when some item holds unpacked zones, or always when force is set; a null
        /// list from xBuildUnpackedItems means there is nothing to do.
        /// </summary>
        public void BuildIfReq(Panels.Common.Panel panel, bool force)
        {
            //exit if not using autozg mode
            if (!mPanelSettings.IsAutomaticZoneGroupMode(mSiteSettings, panel))
                return;

            //build unpacked item list and check if need building, exit if not
            var items = xBuildUnpackedItems(force, false);
            if (items == null)
                return;
            mPanelSettings.BuildParentTree();
            
            //merge as many items as we can into as few zone groups as possible
            var zoneGroups = xBuildZoneGroups(items);

            //clear and write new groups back to panel settings
            xApply(items, zoneGroups);
        }

        public bool AreAnyUnpacked()
        {
            return xBuildUnpackedItems(false, false) != null;
        }

        /// <summary>
        /// Packed lists are expanded through UnpackZoneGroupsToZones, while lists already unpacked
        /// are copied as they stand. Returns null when no item was unpacked and force is false,
        /// which AreAnyUnpacked and BuildIfReq use as their signal.
        /// </summary>
        protected List<UnpackedAutoZGItem> xBuildUnpackedItems(bool force, bool includeManualUsingAutoRange)
        {
            List<UnpackedAutoZGItem> items = new List<UnpackedAutoZGItem>();
            bool isUnpacked = false;

            foreach (ISettings item in mPanelSettings.GetAllSubSettings())
            {
                SISettings.IRequireAutoZGBuild autoZGBuildItem = item as SISettings.IRequireAutoZGBuild;
                if (autoZGBuildItem == null)
                    continue;
                // Skips manual items, except, with includeManualUsingAutoRange, those having an
                // entry whose Zone lies between AutomaticZoneGroupsStart and
                // AutomaticZoneGroupsEnd inclusive.
                if (!autoZGBuildItem.IsUsingAutomaticZoneGroups && 
                    !(includeManualUsingAutoRange && 
                    autoZGBuildItem.Allocated.Any(r => r.Zone >= mPanelSettings.AutomaticZoneGroupsStart && r.Zone <= mPanelSettings.AutomaticZoneGroupsEnd)))
                    continue;

                IEnumerable<SISettings.AllocatedEntry> unpacked;
                if (!autoZGBuildItem.AreAutomaticZoneGroupsUnpacked)
                    unpacked = mPanelSettings.UnpackZoneGroupsToZones(autoZGBuildItem.Allocated);
                else
                {
                    isUnpacked = true;
                    unpacked = autoZGBuildItem.Allocated.ToArray();
                }
                
                items.Add(new UnpackedAutoZGItem(autoZGBuildItem, unpacked));
            }

            if (!isUnpacked && !force)
                return null;
            return items;
        }

        /// <summary>
        /// Items are handled smallest first, so a larger item can reuse groups already cut for
        /// smaller items with the same zones. An item of 70 zones that matches no existing group
        /// gets groups of 32, 32 and 6. Items left with more groups than MaxAllocation have their
        /// two smallest groups merged until they fit.
        /// </summary>
        protected List<SuggestedZoneGroup> xBuildZoneGroups(IEnumerable<UnpackedAutoZGItem> items)
        {
            List<SuggestedZoneGroup> zoneGroups = new List<SuggestedZoneGroup>();

            // Restores each item's full zone list and drops old group links, so a repeated run
            // starts from the same state.
            foreach (var unpackedItem in items)
                unpackedItem.ResetToOrig();

            // The sort keys are read when enumeration starts, after the reset, so they are the
            // full zone counts.
            foreach (var unpackedItem in items.OrderBy(r => r.UnpackedZones.Count))
            {
                foreach (var zg in zoneGroups)
                {
                    // A group is reused only if all its zones are still in this item's remaining
                    // list; connecting removes them so they are not packed twice.
                    if (xZGHasAllIn(zg, unpackedItem))
                        xConnect(zg, unpackedItem, true);
                }

                while (unpackedItem.UnpackedZones.Count > 0)
                {
                    SuggestedZoneGroup zg = new SuggestedZoneGroup();

                    // Takes up to 32 remaining zones and drops duplicates; only as many leading
                    // entries as survive the deduplication are removed from the item.
                    zg.UnpackedZones.AddRange(unpackedItem.UnpackedZones.Take(32));
                    zg.RemoveRepeatedUnpackedZones();
                    unpackedItem.UnpackedZones.RemoveRange(0, zg.UnpackedZones.Count);

                    xConnect(zg, unpackedItem, false);
                    zoneGroups.Add(zg);
                }
            }

            // Example: with MaxAllocation 2 and groups of 32, 10 and 5 entries, the 5 and 10 are
            // merged into one of at most 15, leaving two.
            foreach (var unpackedItem in items.Where(r => (r.ZoneGroups.Count > r.Item.MaxAllocation)))
            {
                while (unpackedItem.ZoneGroups.Count > unpackedItem.Item.MaxAllocation)
                {
                    var failZgs = unpackedItem.ZoneGroups.OrderBy(r => r.UnpackedZones.Count).ToArray();
                    if (failZgs.Length < 2)
                        throw new Exception(string.Format(Resources.AllocationListTooLarge, xGenerateName(unpackedItem.Item)));

                    SuggestedZoneGroup newZg = new SuggestedZoneGroup();

                    newZg.UnpackedZones.AddRange(SettingsCollection.sCopyRange<SISettings.AllocatedEntry>(failZgs[0].UnpackedZones));
                    newZg.UnpackedZones.AddRange(SettingsCollection.sCopyRange<SISettings.AllocatedEntry>(failZgs[1].UnpackedZones));
                    newZg.RemoveRepeatedUnpackedZones();
                    xDisconnect(failZgs[0], unpackedItem);
                    xDisconnect(failZgs[1], unpackedItem);
                    xConnect(newZg, unpackedItem, false);
                    zoneGroups.Add(newZg);
                    // An old group stays while another item still uses it and is dropped once
                    // nothing is connected.
                    if (failZgs[0].AssociatedItems.Count == 0)
                        zoneGroups.Remove(failZgs[0]);
                    if (failZgs[1].AssociatedItems.Count == 0)
                        zoneGroups.Remove(failZgs[1]);

                    // A merged group over 32 entries cannot be used, so the build fails naming the
                    // item.
                    if (newZg.UnpackedZones.Count > 32)
                        throw new Exception(string.Format(Resources.AllocationListTooLarge, xGenerateName(unpackedItem.Item)));
                }
            }

            return zoneGroups;
        }

        /// <summary>
        /// Throws before changing anything when there are more groups than slots. Groups take
        /// consecutive numbers from AutomaticZoneGroupsStart in list order; unused numbers up to
        /// the end are reset and marked not used.
        /// </summary>
        protected void xApply(IEnumerable<UnpackedAutoZGItem> items, List<SuggestedZoneGroup> zoneGroups)
        {
            // Clamped at zero so an end below the start gives no slots rather than a negative
            // count.
            int availableGroups = Math.Max(0, mPanelSettings.AutomaticZoneGroupsEnd - mPanelSettings.AutomaticZoneGroupsStart + 1);
            if (zoneGroups.Count > availableGroups)
                throw new Exception(string.Format(Resources.NotEnoughZoneGroupsForAutomatic, zoneGroups.Count, availableGroups));

            if (mPanelSettings.ZoneGroups == null)
            {
                mPanelSettings.ZoneGroups = new SISettings.FireZoneGroups();
                mPanelSettings.ZoneGroups.CreateMissingGroups();
            }

            // Cleared first because an item connected to several groups gets one entry added per
            // group below.
            foreach (var item in items)
                item.Item.Allocated.Clear();

            int groupNumber = mPanelSettings.AutomaticZoneGroupsStart;
            foreach (SuggestedZoneGroup unpackedZg in zoneGroups)
            {
                var packedZg = mPanelSettings.ZoneGroups.FindGroup(groupNumber);
                packedZg.Allocated.Clear();
                packedZg.Allocated.AddRange(unpackedZg.UnpackedZones);
                // Lists the names of all items sharing the group, each in brackets, separated by
                // spaces.
                packedZg.Comment = string.Format(Resources.AutoZoneGroupCommentMsg, string.Join(" ", unpackedZg.AssociatedItems.Select(r => string.Format(Resources.SquareBrackets, xGenerateName(r.Item))).ToArray()));

                foreach (var connected in unpackedZg.AssociatedItems)
                {
                    // The item now refers to the group by number and is marked packed, so a later
                    // xBuildUnpackedItems expands it again.
                    connected.Item.Allocated.Add(new SISettings.AllocatedEntry() {  Zone = groupNumber });
                    connected.Item.AreAutomaticZoneGroupsUnpacked = false;
                }

                ++groupNumber;
            }

            for (; groupNumber <= mPanelSettings.AutomaticZoneGroupsEnd; ++groupNumber)
            {
                var packedZg = mPanelSettings.ZoneGroups.FindGroup(groupNumber);
                packedZg.ResetToDefault(false);
                packedZg.Comment = Resources.AutoZoneGroupCommentNotUsed;
            }
        }

        /// <summary>
        /// Pairs an item with the zones it still needs packed and the groups it is connected to.
        /// </summary>
        protected class UnpackedAutoZGItem
        {
            public SISettings.IRequireAutoZGBuild Item { get; private set; }
            public SettingsList<SISettings.AllocatedEntry> UnpackedZones { get; private set; }
            public List<SuggestedZoneGroup> ZoneGroups { get; private set; }

            /// <summary>
            /// Lets ResetToOrig restore the full list after packing has removed entries from
            /// UnpackedZones.
            /// </summary>
            private readonly SISettings.AllocatedEntry[] mOrigUnpackedZones;

            public UnpackedAutoZGItem(SISettings.IRequireAutoZGBuild item, IEnumerable<SISettings.AllocatedEntry> unpackedZones)
            {
                Item = item;
                mOrigUnpackedZones = unpackedZones.ToArray();
                UnpackedZones = new SettingsList<SISettings.AllocatedEntry>(mOrigUnpackedZones);
                ZoneGroups = new List<SuggestedZoneGroup>();
            }

            public void ResetToOrig()
            {
                UnpackedZones = new SettingsList<SISettings.AllocatedEntry>(mOrigUnpackedZones);
                ZoneGroups.Clear();
            }
        }

        protected class SuggestedZoneGroup
        {
            public List<UnpackedAutoZGItem> AssociatedItems { get; private set; }
            public SettingsList<SISettings.AllocatedEntry> UnpackedZones { get; private set; }

            public SuggestedZoneGroup()
            {
                AssociatedItems = new List<UnpackedAutoZGItem>();
                UnpackedZones = new SettingsList<SISettings.AllocatedEntry>();
            }

            public void RemoveRepeatedUnpackedZones()
            {
                UnpackedZones = new SettingsList<SISettings.AllocatedEntry>(UnpackedZones.Distinct());
            }
        }

        /// <summary>
        /// True when each zone of the group is present in the item's remaining list, compared with
        /// AllocatedEntry.Equals.
        /// </summary>
        protected bool xZGHasAllIn(SuggestedZoneGroup zg, UnpackedAutoZGItem item)
        {
            foreach (var entry in zg.UnpackedZones)
            {
                if (!item.UnpackedZones.Any(r => r.Equals(entry)))
                    return false;
            }
            return true;
        }

        protected void xDisconnect(SuggestedZoneGroup zg, UnpackedAutoZGItem item)
        {
            zg.AssociatedItems.Remove(item);
            item.ZoneGroups.Remove(zg);
        }

        /// <summary>
        /// Links group and item both ways. removeItemsUnpacked is set when an existing group is
        /// reused, taking its zones off the item's remaining list; new groups were already cut from
        /// it.
        /// </summary>
        protected void xConnect(SuggestedZoneGroup zg, UnpackedAutoZGItem item, bool removeItemsUnpacked)
        {
            zg.AssociatedItems.Add(item);
            item.ZoneGroups.Add(zg);
            if (removeItemsUnpacked)
            {
                foreach (var entry in zg.UnpackedZones)
                    item.UnpackedZones.Remove(entry);
            }
        }

        /// <summary>
        /// Walks up the SettingsParent chain from the item itself, keeping the nearest object of
        /// each kind. Loop plus device gives loop/address, extended by output and stage or by
        /// input; otherwise a panel output is named, else ToString is used.
        /// </summary>
        protected string xGenerateName(SISettings.IRequireAutoZGBuild item)
        {
            ISettings curSettings = item as ISettings;
            SISettings.FireDevice device = null;
            SISettings.FireOutput output = null;
            SISettings.FireOutputStage outputStage = null;
            SISettings.FireInput input = null;
            SISettings.FireLoop loop = null;
            SISettings.FirePanelOutput panelOutput = null;
            while (curSettings != null)
            {
                if (device == null)
                    device = curSettings as SISettings.FireDevice;
                if (output == null)
                    output = curSettings as SISettings.FireOutput;
                if (outputStage == null)
                    outputStage = curSettings as SISettings.FireOutputStage;
                if (input == null)
                    input = curSettings as SISettings.FireInput;
                if (loop == null)
                    loop = curSettings as SISettings.FireLoop;
                if (panelOutput == null)
                    panelOutput = curSettings as SISettings.FirePanelOutput;
                curSettings = curSettings.SettingsParent;
            }
            if (loop != null && device != null)
            {
                if (output != null && outputStage != null)
                    return string.Format(Resources.TextSlashTextSlashTextSlashText.Replace(" ", string.Empty), string.Format(Resources.LNumber, loop.Number), string.Format(Resources.AdrNumber, device.Address), string.Format(Resources.OptNumber, output.Number), string.Format(Resources.StgNumber, outputStage.Number));
                else if (input != null)
                    return string.Format(Resources.TextSlashTextSlashText.Replace(" ", string.Empty), string.Format(Resources.LNumber, loop.Number), string.Format(Resources.AdrNumber, device.Address), string.Format(Resources.IptNumber, input.Number));
                else
                    return string.Format(Resources.TextSlashText.Replace(" ", string.Empty), string.Format(Resources.LNumber, loop.Number), string.Format(Resources.AdrNumber, device.Address));
            }
            else if (panelOutput != null)
                return string.Format(Resources.POptText, panelOutput.ToString());
            else
                return item.ToString();
        }
    }
}
