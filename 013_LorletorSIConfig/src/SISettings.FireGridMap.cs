using System;

using System.Xml.Serialization;

using System.Linq;

using System.Collections.Generic;

using XML = Lorletor.Utils.XML;

namespace Lorletor.SI.Config
{
    public partial class SISettings : XML.SettingsIdentifiable
    {
        #region FireOutputSet
        //============================================================
        //============================================================
        public partial class FireOutputSet: XML.SettingsIdentifiable
        {
            #region Privates
            #endregion
            #region Properties
            public FireOutputStage OutputStageMode { get; set; }
            #endregion
            #region Methods
            //======================
            public FireOutputSet()
            {
                // -1 marks a set that has not been given a number yet.
                Number = -1;
                Name = string.Empty;

                Devices = new XML.SettingsList<AllocatedEntry>();
                OutputMode = new FireOutput();
                // A stage count of zero means the template output has no stages.
                OutputMode.StageCount = 0;   // No Stages.
                OutputStageMode = new FireOutputStage();
            }

            //======================
            public bool DoesApplyToPanel(int address)
            {
                // True if any device of the set sits on the given panel address, regardless of
                // loop.
                return Devices.Any(r => r.Panel == address);
            }

            #endregion
            #region Virtual Methods.
            //======================
            protected override XML.ISettings xNew()
            {
                return new FireOutputSet();
            }

            //======================
            protected override void xCopyFrom(XML.Settings obj)
            {
                // The base copies only the identifier, so every field of this set is copied here.
                base.xCopyFrom(obj);   // Settings.Identifier only.

                FireOutputSet set = obj as FireOutputSet;
                if (set == null) { throw new InvalidCastException(); }

                this.Number = set.Number;
                this.Name = set.Name;
                // Uses sSafeCopy so the new set does not share nested settings objects with the
                // source.
                this.OutputMode = XML.Settings.sSafeCopy(set.OutputMode);
                this.OutputStageMode = XML.Settings.sSafeCopy(set.OutputStageMode);
                this.Devices = XML.Settings.sSafeCopy(set.Devices);
            }

            //======================
            protected override Boolean xEquals(XML.Settings obj)
            {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }

                FireOutputSet set = obj as FireOutputSet;
                if (set == null) { return xRetNotEqual(); }

                if (!this.Number.Equals(set.Number) ||
                    !object.Equals(this.Name, set.Name) ||
                    !object.Equals(this.OutputMode, set.OutputMode) ||
                    !object.Equals(this.OutputStageMode, set.OutputStageMode) )
                {
                    return xRetNotEqual();
                }
                // Devices are compared by content through AllEquals, not by list reference.
                return (XML.Collections.AllEquals(this.Devices, set.Devices) ||
                        xRetNotEqual()
                       );
            }

            //======================
            protected override int xHashCode()
            {
                // Uses the same fields as xEquals, so equal sets hash alike.
                return base.xHashCode()
                     ^ this.Number.GetHashCode()
                     ^ XML.Settings.sSafeHash(this.Name)
                     ^ XML.Collections.GetHashCode(this.Devices)
                     ^ XML.Settings.sSafeHash(this.OutputMode)
                     ^ XML.Settings.sSafeHash(this.OutputStageMode);
            }

            //======================
            protected override IEnumerable<XML.ISettings> xEnumerateSubSettings()
            {
                foreach (XML.ISettings item in base.xEnumerateSubSettings()) 
                { yield return item; }
                // Null sub-settings are skipped rather than yielded.
                if (this.OutputMode != null) { yield return this.OutputMode; }
                if  (this.OutputStageMode != null) { yield return this.OutputStageMode; }
                foreach (XML.ISettings item in XML.Settings.sSafeEnumerate(this.Devices)) 
                { yield return item; }
            }

            //======================
            #endregion
        }
        #endregion

        #region FireGridMap
        //============================================================
        //============================================================
        public partial class FireGridMap: XML.SettingsIdentifiable
        {
            #region Privates
            private XML.SettingsList<FireGridMapLink> mLinks;
            #endregion

            #region Properties
            public Boolean Enabled { get; set; }

            public XML.SettingsList<FireGridMapLink> Links 
            { 
                get { return mLinks; }
                set { xAssignAndRegCollection(ref mLinks, value); }
            }

            /// <summary>
            /// Not serialized; exists only while the site is loaded.
            /// </summary>
            [XmlIgnore()]
            public string BuildErrorMsg { get; set; }

            [XmlIgnore()]
            public bool HasBuildError
            {
                // Setting false clears the message to null; setting true keeps an existing
                // message and only turns null into an empty string.
                get { return !string.IsNullOrEmpty(this.BuildErrorMsg); }
                set { if (!value) { this.BuildErrorMsg = null; } 
                      else if (BuildErrorMsg == null) { this.BuildErrorMsg = string.Empty; }
                    }
            }
            #endregion

            #region Methods
            //======================
            public FireGridMapLink FindLink(int input, int output)
            {
                return Links.FirstOrDefault(r => r.InputNumber == input && r.OutputNumber == output);
            }

            //======================
            public void CleanupLinks(FireInputSets inputs, FireOutputSets outputs)
            {
                // Iterates over a snapshot because links are removed from the live list inside the
                // loop.
                FireGridMapLink[] links = this.Links.ToArray();
                for (int i=0; i < links.Length; i++)
                {
                    FireGridMapLink link = links[i];
                    // A link is dropped when either end names a set number that no longer exists.
                    if (!inputs.Sets.Any(r => r.Number.Equals(link.InputNumber)) ||
                        !outputs.Sets.Any(r => r.Number.Equals(link.OutputNumber)))
                    {
                        this.Links.RemoveByRef(link);
                    }
                }
            }

            //======================
            public void AddLinkToAllInputs(FireInputSets inputs, FireOutputSet output, FireGridMapLink link)
            {
                // Existing links to this output are removed first, so the output ends up linked to
                // every input exactly once, with settings copied from the given link.
                this.DeleteLinksToAllInputs(output);

                foreach (var input in inputs.Sets)
                {
                    // Each input gets its own copy; sharing one link object would let a later edit
                    // to one link change them all.
                    FireGridMapLink copy = XML.Settings.sSafeCopy(link);
                    copy.InputNumber = input.Number;
                    copy.OutputNumber = output.Number;
                    this.Links.Add(copy);
                }
            }

            //======================
            public void DeleteLinksToAllInputs(FireOutputSet output)
            {
                // Snapshot taken because removal happens during the walk.
                foreach (var link in this.Links.ToArray())
                {
                    if (link.OutputNumber == output.Number)
                    {
                        this.Links.RemoveByRef(link);
                    }
                }
            }

            //======================
            public IEnumerable<FireGridMapLink> GetLinksToOutput(FireOutputSet output)
            {
                // Materialized with ToArray so callers can change Links while enumerating the
                // result.
                return this.Links.Where(r => r.OutputNumber == output.Number).ToArray();
            }

            //======================            
            public IEnumerable<FireGridMapLink> GetLinksToInput(FireInputSet input)
            {
                return this.Links.Where(r => r.InputNumber == input.Number).ToArray();
            }

            #endregion
            #region Events
            #endregion
            #region Methods.
            //======================
            public FireGridMap()
            {
                this.Enabled = false;
                this.Links = new XML.SettingsList<FireGridMapLink>();
            }



            public static bool sApplyMapIfPos(FireSite site)
            {
                try
                {
                    sApplyMap(site);
                    return true;
                }
                catch
                {
                    // Any failure is reduced to false; the reason is kept in GridMap.BuildErrorMsg
                    // by sApplyMap.
                    return false;
                }
            }






            // throw error.
            public static void sApplyMap(FireSite site)
            {
                // A disabled map leaves the site and BuildErrorMsg as they are, so an earlier
                // error message survives.
                if (!site.GridMap.Enabled) { return; }
                try
                {
                    // The whole build runs on a deep copy, so any exception part way through
                    // leaves the caller's site untouched; only a fully successful build is copied
                    // back at 257.
                    FireSite siteCp = XML.Settings.sSafeCopy(site);

                    FirePanel[] effectedPanels = siteCp.GetPanelsEffectedByGridMap().ToArray();

                    Dictionary<int, Queue<int>> availableZGs = null;

                    // Order matters: zones must exist on the panels before zone groups refer to
                    // them, and the zone group queues built at 254 are consumed by the
                    // cause-and-effect step.
                    xsApplyZones(siteCp, effectedPanels);
                    xsApplyInputs(siteCp, effectedPanels);
                    bool zgMode = xsApplyZoneGroups(siteCp, effectedPanels, out availableZGs);
                    xsCauseAndEffectZones(siteCp, effectedPanels, availableZGs, zgMode);

                    site.CopyFrom(siteCp);
                    // Setting HasBuildError to false clears any earlier message after a successful
                    // build.
                    site.GridMap.HasBuildError = false;
                }
                catch (Exception ex)
                {
                    site.GridMap.BuildErrorMsg = ex.Message;
                    // The message is recorded on the map before rethrowing, so callers that only
                    // catch (such as sApplyMapIfPos) can still show why the build failed.
                    throw;
                }
            }

            //================
            private static void xsApplyZones(FireSite site, FirePanel[] effectedPanels)
            {
                // Get the combined zone list, which represents how new zones are to be created, etc.
                // by the grid map editor.
                var modeledZoneMapping = site.GenerateCombinedRelatedZones(false);

                // Also get the range of overlapping zones (zones that apply to all panels involved.
                int minOverlappedZone = 0;
                int maxOverlappedZone = 0;
                // Input set zone numbers must fall inside the combined zone range shared by all
                // panels; without such a range no input set can be placed.
                if (!site.FindOverlappingZoneRange(ref minOverlappedZone, ref maxOverlappedZone))
                {
                    throw new Exception(Properties.Resources.ZoneOverlapInvalidMsg);
                }

                // Go through each input set.  Each of these has a combined zone # that we need to add on
                // each effected panel.
                foreach (var inputSet in site.InputSets.Sets)
                {
                    // Make sure a zone number is specified and that we have a valid range.
                    if (inputSet.ZoneNumber < minOverlappedZone ||
                        inputSet.ZoneNumber > maxOverlappedZone ||
                        inputSet.ZoneNumber == 0)
                    {
                        throw new Exception( string.Format(Properties.Resources.InputSetInvalid, inputSet.Name) );
                    }

                    // If we're to override the name, we need to find the combined zones associated with the
                    // single zone number.  If we find some, we set the Text on each one, immediately.
                    //
                    // This doesn't create them on panels, just updates the meta data.
                    //
                    if (inputSet.SetZoneName)
                    {
                        List<FireZone> zones = null;
                        if (modeledZoneMapping.TryGetValue(inputSet.ZoneNumber, out zones))
                        {
                            foreach (FireZone z in zones) { z.Text = inputSet.Name; }
                        }
                    }

                    // Go through the allocateds on this input set, matching up key value pair panel/address.
                    // We need the corresponding FirePanel and FireDevice.
                    //
                    // Then, we need to create the zone as necessary.  First, we need to determine the starting
                    // zone number.  The user has just selected the starting combined zone.  If the user selects
                    // combined zone 8, we only have to pay attention to the panels, not the devices.  The devices
                    // are built independently of panel and combined zone selection.
                    //
                    // Only the starting zones for each panel are combined into the combined list until after they
                    // are built back on panels.  So, if we have combined zone 8, for panel #12, we need point to
                    // zone 108, number wise.  The FireSite.GenerateCombinedRelatedZones() function internally
                    // returns a list of zones for a given combined zone.
                    //
                    // Then we extract the 'Text' from the first one, and transfer the zoneNum and text onto
                    // the panel we are effecting.  BAck in the allocation loop, we then take the resulting
                    // zone number and apply it to the device we are effecting.
                    foreach (var devKVP in inputSet.Devices)
                    {
                        FirePanel panel = site.FindPanel(devKVP.Panel);
                        if (panel != null)
                        {
                            FireDevice device = panel.FindDevice(devKVP.Loop, devKVP.Address);
                            if (device != null)
                            {
                                // Converts the combined zone number into this panel's own zone
                                // number using the panel's zone base address.
                                int rawZone = FirePanel.sCalculateRawZone(panel.ZoneBaseAddress, inputSet.ZoneNumber);

                                // The device is updated before the check, but a non-positive zone
                                // throws and the working copy is then discarded.
                                device.ZoneNumber = rawZone;
                                if (rawZone <= 0) 
                                { 
                                    throw new Exception( string.Format(Properties.Resources.InputSetInvalid, inputSet.Name));
                                }

                                FireZone zone = panel.FindZone(rawZone);
                                // A zone is created only when missing, so devices from several
                                // input sets on the same zone share one FireZone.
                                if (zone == null)
                                {
                                    zone   = new FireZone();
                                    zone.Number = rawZone;

                                    if (inputSet.SetZoneName) { zone.Text = inputSet.Name; }
                                    else 
                                    {
                                        // Get the text from the combined zone based on view.
                                        List<FireZone> combinedZones = null;
                                        modeledZoneMapping.TryGetValue(inputSet.ZoneNumber, out combinedZones);
                                        // When the name is not overridden, the first modeled
                                        // zone's text is used; with none, a default "zone N" style
                                        // text is built from the combined number.
                                        if (combinedZones != null && combinedZones.Count > 0) { zone.Text = combinedZones[0].Text; }
                                        else
                                        {
                                            zone.Text = string.Format(Properties.Resources.ZoneNumber, inputSet.ZoneNumber);
                                        }
                                    }

                                    panel.Zones.Add(zone);
                                }

                                // look for the zone on the loop/panel.  If its not there, put it there.
                                FireLoop loop = panel.FindLoop(devKVP.Loop);
                                // The loop also needs its own zone entry; a device whose loop is
                                // not found still gets the panel zone.
                                if (loop != null && loop.FindZone(rawZone) == null)
                                {
                                    FireLoopZone loopZone = new FireLoopZone();
                                    loopZone.Number = rawZone;
                                    loop.Zones.Add(loopZone);
                                }
                            }
                        }
                    }
                }
            }

            //================
            private static void xsApplyInputs(FireSite site, FirePanel[] effectedPanels)
            {
                foreach (var inputSet in site.InputSets.Sets)
                {
                    var inputs = xsGetInputsFor(site, inputSet);
                    // Input sets whose devices resolve to no inputs are skipped.
                    if (inputs.Count == 0) { continue; }

                    foreach (var ip in inputs)
                    {
                        ip.Input.DayNight = inputSet.InputMode.DayNight;
                        ip.Input.NonLatching = inputSet.InputMode.NonLatching;
                        ip.Input.Trigger = inputSet.InputMode.Trigger;
                    }
                }
            }

            //================
            private static bool xsApplyZoneGroups(FireSite site, FirePanel[] effectedPanels, out Dictionary<int, Queue<int>> availableZGs)
            {
                // Zone groups are required when any affected panel has a zone base address other
                // than 1, or when any output has more than 16 links, since a stage holds at most
                // 16 allocations (checked at 752).
                bool zgMode;

                // Always reset all zone groups to default.  If they don't have zone groups, this being set
                // does nothing.
                foreach (var p in effectedPanels) { p.ZoneGroups.ResetAllToDefault(true); }

                // We start with Zone Groups first to see if we need to use them.
                // This first code determines if we NEED zone groups, otherwise, just use Zones.
                // That is, if the FirePanelAddress != 1, then we need zone groups.
                zgMode = false;
                foreach (var p in effectedPanels)
                {
                    // It effects a panel that is not number 1.
                    if (p.ZoneBaseAddress != 1) { zgMode = true; break; }
                }

                // If we have an output that has more than 16 links (i.e., more than 16 inputs going to it)
                // then we need to also go into zg mode.  Regardless of wether N1 is in there.
                if (site.OutputSets.Sets.Any(output => site.GridMap.Links.Count(r => r.OutputNumber == output.Number) > 16))
                {
                    zgMode = true;
                }

                // If we need zone groups..
                if (zgMode)
                {
                    // Ensure all of the panels support zone groups.  if not, we should throw an error here,
                    // telling the user what panels dont support.
                    foreach (var p in effectedPanels)
                    {
                        // Support is checked on the panel type definition loaded by TypeID, not on
                        // the site's panel instance.
                        Lorletor.Panels.FireAll.FirePanel devPanel = Lorletor.Panels.Common.Panel.sLoadPanel(typeof(Lorletor.Panels.FireAll.FirePanel), p.TypeID, Lorletor.Devices.Common.Device.FAILACTION.NULL) as Lorletor.Panels.FireAll.FirePanel;
                        if (devPanel == null || !devPanel.MaySupportZoneGroups)
                        {
                            throw new Exception(string.Format( Utils.Translations.Format(Properties.Resources.MapRequiresZoneGroupSupport), p.Address, p.Text));
                        }
                    }

                    // Create a list containing the list of available zone groups. We have to aggregate these across all panels.
                    // we will assign the arrays later, when we know how many are needed.
                    availableZGs = new Dictionary<int, Queue<int>>();
                    foreach (var p in effectedPanels.OrderBy(r => r.Address))
                    {
                        Queue<int> q = new Queue<int>();
                        availableZGs[p.Address] = q;
                        // Every panel starts with zone groups 1 to 250 available; groups are
                        // dequeued in this order, so the lowest free numbers are used first.
                        for (int i = 1; i <= 250; i++)
                        {
                            q.Enqueue(i);
                        }
                    }

                }
                else 
                {
                    // We dont need them, no panel is > 1 (i.e. panel 1 is the only one), and not effected by
                    // first output > 16 condition.
                    availableZGs = null;
                }
                return zgMode;
            }

            //================
            // area where the real magic happens.
            private static void xsCauseAndEffectZones(FireSite site, FirePanel[] effectedPanels, Dictionary<int, Queue<int>> availableZGs, bool zgMode)
            {
                // across all panels, we need to find an empty combined zone.
                // We need to know wether Zone Groups are needed.
                // We also need to know wether the Zone Groups are available or not.

                // We're not using the default zone group.  We need to allocate from group 2 (often referred to as 'Custom Groups' since
                // on actual panels, it would be '1-16' when you hit 'Zone Groups' on a panel (zero based though).

                int blankZone = 0;
                Dictionary<int, int> zgPanelTo1stZG = new Dictionary<int,int>();
                // A panel cannot have over 2000 zone groups assigned to it.  260Max*8Max, is what we are going to limit this to.
                // Though arguably, the maximum is 1000 zone groups total, since zone groups can in theory be applied to any panel.
                // in our case, that doesnt make sense, because we want to apply it to a single panel, and by doing so, our panels
                // are rigidly associated, after we copy the CaE information over.
                    
                // if we have any outputs assigned to zone-panel 1, the OLD way.  This is done separately to keep it simple and straight.
                if (site.OutputSets.Sets.Any(output => output.Devices.Any(entry => entry.Panel == 1)))
                {
                    // If we have any outputs that are mapped to panel 1.  This implies we must use combined zone representations.
                    // Note: The FireSite.cs had already attempted to alter zone-only input locations to panel 1, to assure its own
                    // consistency.  This library does NOT stomp or re-assign devices, it leaves them for the client applications
                    // (i.e. MIE Panels/Layouter to do so).  Specifically, so we can get panel type information to make decisions on zone
                    // ranges, zone groups, address space compression, etc.

                    // Pick the first combined zone in the overlapping range that has no devices on it.
                    int minOverlappedZone = 0;
                    int maxOverlappedZone = 0;
                    if (site.FindOverlappingZoneRange(ref minOverlappedZone, ref maxOverlappedZone))
                    {
                        for (int zone = minOverlappedZone; zone <= maxOverlappedZone; zone++)
                        {
                            // The first combined zone with no devices is taken; blankZone stays 0
                            // when none is free, which throws.
                            if (!site.FindDevicesOnCombZone(zone).Any()) { blankZone = zone; break; }
                        }
                    }
                    
                    // If still not available, we cant make the rest of this work.
                    if (blankZone == 0) { throw new Exception(Properties.Resources.OutputRequiresEmptyZone); }

                    // We have a raw zone already picked out that is free across all involved panels.  We need to associate all of him
                    // that pertain to this combined view.  We set the text so we can see all the zones.  Its only a temporary blank zone.
                    // but must make it so layouter sees them and numbers them.
                    var zones = site.FindRelatedZones(blankZone);
                    // Related zones get placeholder text so they are visible and numbered even
                    // though nothing triggers them.
                    foreach (var z in zones) { z.Text = Lorletor.SI.Config.Properties.Resources.NoTrigger; }

                    // new feature - zone group mode.  pick out a new zone group for each panel involved.  
                    // remember which panel/1st zone group selection is used per panel, because we need consistency
                    // in which output is linked to panel 1 across all panels, and we must honor the design that was fed
                    // into the grid map editor.  Hence, we must remap the panel/zone group associations into the ones we
                    // specified when we grab a couple of zone groups.
                    if (zgMode)
                    {
                        // use the zone 'blankZone'
                        // for each panel, 1st zone group = panel/group.
                        // The rest of zone group map work from here will be constrained to this.

                        foreach (var p in effectedPanels)
                        {
                            // The first zone group taken on each panel holds only the blank zone;
                            // zgPanelTo1stZG records which number that was.
                            Queue<int> zonegrps = availableZGs[p.Address];
                            FireZoneGroup zg = null;
                            if (zonegrps.Count == 0 || (zg = p.ZoneGroups.FindGroup(zonegrps.Dequeue())) == null) 
                            { 
                                throw new Exception(Properties.Resources.OutputRequiresEmptyZone); 
                            }

                            // remember which one we're using.
                            zgPanelTo1stZG[p.Address] = zg.Number;

                            int rawZone = FirePanel.sCalculateRawZone(p.ZoneBaseAddress, blankZone);
                            zg.Allocated.Clear();
                            zg.Allocated.Add(new AllocatedEntry() { Panel = p.Address, Zone = rawZone });
                            zg.Comment = Properties.Resources.GridMapBlankZoneGroupComment;
                        }
                    }
                }

                // create simple lookups for input sets.
                Dictionary<int, FireInputSet> inputSetByNum = new Dictionary<int, FireInputSet>();
                // A duplicate input set number keeps the last set seen.
                foreach (var input in site.InputSets.Sets) { inputSetByNum[input.Number] = input; }
               
                // ======================
                // First step through all the output sets/stages.
                foreach (FireOutputSet output in site.OutputSets.Sets)
                {
                    // Find the links.
                    FireGridMapLink[] outputLinks = site.GridMap.Links.Where(r => r.OutputNumber == output.Number).ToArray();

                    // Step 0.  Determine output locations.  Cannot have zero outputs, but can blank.
                    var outputPanels = xsGetOutputsFor(site, output);
                    
                    // An output with links but no resolvable output device is an error; an
                    // unlinked, deviceless output is allowed.
                    if (outputPanels.Count == 0 && outputLinks.Length != 0) 
                    { 
                        throw new Exception(string.Format(Properties.Resources.OutputSetIsEmpty, output.Name));
                    }

                    // Set up output options.
                    foreach (OutputOnPanel ip in outputPanels)
                    {
                        // Panel type 10 keeps its own ExcludeFromEvac and T1T2Dependent settings.
                        if (ip.Panel.TypeID != 10)
                        {
                            ip.Output.ExcludeFromEvac = output.OutputMode.ExcludeFromEvac;
                            ip.Output.T1T2Dependent = output.OutputMode.T1T2Dependent;
                        }
                    }

                    //  Note: No links, but we have to waste a link to do anything.  But we can have blank outputs.
                    //  May be a mis-feature.  Maybe invalid test should be included to catch no links case.
                    // if its blank, we associate it with blank zone, and we have to make it trigger on-time.
                    if (outputLinks.Length == 0)
                    { 
                        // typical thing done.
                        foreach (OutputOnPanel ip in outputPanels)
                        {
                            // one stage only.
                            ip.Output.StageCount = 1;
                            ip.Output.Stages.Clear();
                            ip.Output.CreateMissingStages();
                            
                            FireOutputStage stage   = ip.Output.Stages[0];
                            stage.Trigger = 1;
                            stage.Delay   = output.OutputStageMode.Delay;

                            // find the blank zone on this panel, and assign it.
                            int  rawZone = FirePanel.sCalculateRawZone(ip.Panel.ZoneBaseAddress, blankZone);
                            if (rawZone <= 0) { throw new Exception(Properties.Resources.OutputRequiresEmptyZone); }
                            
                            stage.Allocated.Add(new AllocatedEntry() { Zone = rawZone } );
                        }
                        // Don't interpret rest of links.
                        continue;
                    }

                    //==================
                    // Step 1. Determine stage count, by merging into stages.
                    // This would be the one that can have between 1 and 3 stages, typically the number of links contained in the grid map, merged
                    // as necessary into the number of stages as specified above.
                    List<MatchingLinks> linkStages = new List<MatchingLinks>();

                    // Merge one stage at a time.
                    foreach (FireGridMapLink link in outputLinks)
                    {
                        // If the link is already the same one as one we have in the linkstage list, put it with it.
                        // Otherwise, add a new link to the stage list.
                        MatchingLinks mlink = linkStages.FirstOrDefault(r => r.Link.Stage.Number == link.Stage.Number);
                        if (mlink == null) { linkStages.Add(new MatchingLinks(link)); }
                        else { mlink.Links.Add(link); }
                    }

                    // Panels allow at most 3 stages per output.
                    if (linkStages.Count > 3)
                    {
                        throw new Exception(string.Format(Properties.Resources.OutputHasTooManyStages, output.Name, linkStages.Count ));
                    }

                    // What do we do if the output is defined more than 3 stages, thanks to the MAP rule?
                    // We have to take the top 3.  Or we could try picking out the ones that have the most
                    // commonality, so it would require less links in to get the same results.  For now, we won't
                    // do that automatically.
                    linkStages = linkStages.OrderBy(r => r.Link.Stage.Number).ToList();
                       
                    // Zone groups built per panel address and stage number, so a stage already
                    // handled on a panel reuses its groups instead of taking new ones.
                    Dictionary<int, Dictionary<int, List<FireZoneGroup>>> storedZoneGroupSelections = new Dictionary<int, Dictionary<int, List<FireZoneGroup>>>();

                    // Step 2. Apply any output/stage settings from owning sets.
                    foreach (OutputOnPanel op in outputPanels)
                    {
                        op.Output.StageCount = linkStages.Count;

                        // Reset the stages/allocations.
                        op.Output.Stages.Clear();
                        op.Output.CreateMissingStages();

                        for (int stageIdx = 0; stageIdx < linkStages.Count; stageIdx++ )
                        {
                            // Stage properties come from the first link of the merged group; other
                            // links in the same stage are assumed to share them.
                            FireGridMapLink gridLink = linkStages[stageIdx].Link;
                            FireOutputStage stage = op.Output.Stages[stageIdx];
        
                            stage.Trigger = 1;

                            // Only first stage has a delay applied.   Others must be zero.
                            if (stageIdx == 0) 
                            {
                                stage.Delay = output.OutputStageMode.Delay;

                                // Ensure the output does not have both type C and delay.
                                if (stage.Delay > 0 && gridLink.Stage.DependencyTypeC)
                                {
                                    throw new Exception(string.Format(Properties.Resources.OutputHasDelayWithTypeC, output.Name));
                                }
                            }

                            // Link associated stage properties from grid map.  N1 is a special case for continuous states.
                            if (op.Panel.TypeID == 10)
                            {
                                stage.Continuous = gridLink.StageRF.Continuous;
                            }
                            else
                            {
                                stage.Continuous = gridLink.Stage.Continuous;
                            }
                            
                            stage.DependencyTypeC = gridLink.Stage.DependencyTypeC;
                            stage.DoubleKnock = gridLink.Stage.DoubleKnock;
                            stage.MCPOverride = gridLink.Stage.MCPOverride;
                    
                            // Step 3.  Apply panel-specific allocations.
                            // Any Type C discharge, gets a combined zone.
                            // any latching stages get a zone group with all the inputs on them that the stage links to.
                            // any double knock latching stages, gets a zone group for each input.

                            // remember that some parts of this is combined already, in zonegroup mode.
                            // we need to include all previously defined panel->zonegroup defs.

                            if (!zgMode)  // not needing zone groups.
                            {
                                foreach (FireGridMapLink link in linkStages[stageIdx].Links)
                                {                        
                                    FireInputSet inputSet;
                                    // Links to an input set number that does not exist are
                                    // ignored.
                                    if (inputSetByNum.TryGetValue(link.InputNumber, out inputSet))
                                    {
                                        if (inputSet.Devices.Count == 0) { throw new Exception(string.Format(Properties.Resources.OutputAssignedEmptyInputSet, output.Name, inputSet.Name)); }

                                        // Without zone groups, each linked input set becomes one
                                        // panel zone entry on the output's panel.
                                        int  rawZone = FirePanel.sCalculateRawZone(op.Panel.ZoneBaseAddress, inputSet.ZoneNumber);                                
                                        stage.Allocated.Add(new AllocatedEntry() { Zone = rawZone });
                                    }
                                } 
                            }
                            else
                            {
                                // go through all links.  any typeC or latching single knock = group them up with others and put on a zone group.
                                // all latching double knock = each one gets put on its own zone group.

                                Dictionary<int, List<FireZoneGroup>> foundZGs = null;
                                List<FireZoneGroup> foundZGsInStage = null;

                                if (!storedZoneGroupSelections.TryGetValue(op.Panel.Address, out foundZGs) || 
                                    !foundZGs.TryGetValue(stage.Number, out foundZGsInStage))
                                {
                                    List<AllocatedEntry> groupedZones = new List<AllocatedEntry>();

                                    for (int linkIdx = 0; linkIdx < linkStages[stageIdx].Links.Count; linkIdx++)
                                    {
                                        FireInputSet inputSet;
                                        if (inputSetByNum.TryGetValue(linkStages[stageIdx].Links[linkIdx].InputNumber, out inputSet))
                                        {
                                            if (inputSet.Devices.Count == 0) { throw new Exception(string.Format(Properties.Resources.OutputAssignedEmptyInputSet, output.Name, inputSet.Name)); }
                                            
                                            // Only panels holding devices of the input set
                                            // contribute zones for that set.
                                            foreach (var srcPanel in effectedPanels.Where(r => inputSet.DoesApplyToPanel(r.Address)))
                                            {
                                                int rawZone = FirePanel.sCalculateRawZone(srcPanel.ZoneBaseAddress, inputSet.ZoneNumber);
                                                groupedZones.Add(new AllocatedEntry() { Panel = srcPanel.Address, Zone = rawZone });
                                            }
                                        }
                                    }

                                    // store it so we can refer back next time.
                                    if (foundZGs == null) { storedZoneGroupSelections[op.Panel.Address] = foundZGs = new Dictionary<int, List<FireZoneGroup>>(); }
                                    if (foundZGsInStage == null) { foundZGs[stage.Number] = foundZGsInStage = new List<FireZoneGroup>(); }

                                    // try to allocate a zone group.
                                    FireZoneGroup curZG = null;
                                    Queue<int> zonegrps = availableZGs[op.Panel.Address];

                                    foreach (var za in groupedZones)
                                    {
                                        // create a new one.
                                        if (curZG == null)
                                        {
                                            // Running out of the 250 groups, or a number the panel
                                            // does not have, ends the build.
                                            if (zonegrps.Count == 0 || (curZG = op.Panel.ZoneGroups.FindGroup(zonegrps.Dequeue())) == null)
                                            {
                                                throw new Exception(Properties.Resources.MapRequiresTooManyZoneGroups);
                                            }
                                            curZG.Allocated.Clear();
                                            foundZGsInStage.Add(curZG);
                                            curZG.Comment = string.Format(Properties.Resources.GridMapZoneGroupComment, output.Name, stage.Number);
                                        }

                                        // max of 32 entries, per zone group.
                                        curZG.Allocated.Add(za);

                                        // A group is closed at 32 entries; for double knock each
                                        // input zone gets its own group, so the two knocks come
                                        // from separate groups.
                                        if (curZG.Allocated.Count >= 32 || gridLink.Stage.DoubleKnock) 
                                        { 
                                            curZG = null; 
                                        }
                                    }
                                }

                                // Now assign this stage to the zone groups in the list.
                                foreach (FireZoneGroup zg in foundZGsInStage)
                                {
                                    // In zone group mode the stage allocation's Zone field holds
                                    // the zone group number, not a zone number.
                                    stage.Allocated.Add(new AllocatedEntry() { Zone = zg.Number });
                                }    
                            }

                            //============
                            // redundant checks before save out of file.  Assert here.
                            if (stage.Allocated.Count > 16) 
                            { 
                                throw new Exception( string.Format(Properties.Resources.OutputHasTooManyAllocated, output.Name, stage.Allocated.Count)); 
                            }

                            if (stage.Allocated.Count == 0) 
                            { 
                                throw new Exception( string.Format(Properties.Resources.OutputHasTooFewAllocated, output.Name));
                            }

                            // Double knock needs at least two allocations to have two separate
                            // triggers.
                            if (stage.DoubleKnock && stage.Allocated.Count < 2) 
                            {
                                throw new Exception(string.Format(Properties.Resources.OutputHasTooFewAllocatedForDK, output.Name));
                            }
                            //============

                        } // for N= stages.
                    } // for each panel.
                } // for each output.
            }

            //================
            private static List<OutputOnPanel> xsGetOutputsFor(FireSite site, FireOutputSet output)
            {
                // Go through each entry, and return a list of panel/output pairs, filtering out stuff that doesnt make sense.
                List<OutputOnPanel> results = new List<OutputOnPanel>();
                foreach (var dev in output.Devices)
                {
                    FirePanel panel = site.FindPanel(dev.Panel);
                    if (panel != null)
                    {                        
                        FireDevice dev2 = panel.FindDevice(dev.Loop, dev.Address);
                        if (dev2 != null)
                        {
                            // Devices, panels or sub-outputs that cannot be found are skipped, so
                            // the result can be shorter than Devices.
                            FireOutput output2 = dev2.FindOutput(dev.AddressSub);
                            if (output2 != null)
                            {
                                results.Add(new OutputOnPanel() { Output = output2, Panel = panel });
                            }
                        }
                    }
                }
                return results;
            }

            #endregion
        }
        #endregion
    }
}
