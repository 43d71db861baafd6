/*
 * Checks one fire panel's configuration against size limits and consistency rules and yields each
 * problem as a FoundError, flagged as either an error or a warning. Fire holds the site and the
 * per-loop and zone-group limits given to its constructor. Its panel-level PerformSanityCheck
 * checks the site grid map, panel outputs, loop population, zone texts and zone groups, and passes
 * on every result of the loop-level overload for each loop. Both overloads are iterators, so the
 * checks run lazily as the caller enumerates and run again on each new enumeration. forUpload
 * turns on checks that only apply before an upload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorletor.Panels.Common;
using Lorletor.Panels.FireAll;

namespace Lorletor.SI.Config
{
    /// <summary>
    /// Base for the sanity checks; the nested FoundError is the record yielded by every check, and
    /// Fire is the fire-panel check.
    /// </summary>
    public abstract class SanityTests
    {
        /// <summary>
        /// One finding from a check; Device is null for panel-, loop-, zone- and zone-group-level
        /// findings, and Location may be an empty string when the finding concerns the panel as a
        /// whole.
        /// </summary>
        public class FoundError
        {
            /// <summary>
            /// True for warnings (the constructor taken with isWarning true) and false for errors.
            /// </summary>
            public bool IsWarning { get; private set; }
            public SISettings.FirePanel Panel { get; private set; }
            public SISettings.FireDevice Device { get; private set; }
            public string Location { get; private set; }
            public string Error { get; private set; }

            /// <summary>
            /// Builds an error; the overload below takes isWarning so the same finding shape can be
            /// a warning.
            /// </summary>
            public FoundError(SISettings.FirePanel panel, SISettings.FireDevice device, string location, string error)
            {
                Panel = panel;
                Location = location;
                Device = device;
                Error = error;
                IsWarning = false;
            }

            public FoundError(SISettings.FirePanel panel, SISettings.FireDevice device, string location, string error, bool isWarning)
            {
                Panel = panel;
                Location = location;
                Device = device;
                Error = error;
                IsWarning = isWarning;
            }
        }
        /// <summary>
        /// Fire-panel check; the limits are fixed per instance and are compared against per-loop
        /// counts, except ZoneGroupLimit, which bounds each zone group's allocation list.
        /// </summary>
        public class Fire : SanityTests
        {
            /// <summary>
            /// Word passed into the too-many-sounders message, so that message can name the device
            /// kind the caller chooses.
            /// </summary>
            private readonly string mSounderWord;
            public SISettings.FireSite Site { get; private set; }
            public int SounderLimit { get; private set; }
            public int IOLimit { get; private set; }
            public int SounderIOCombinedLimit { get; private set; }
            public int ZoneGroupLimit { get; private set; }

            /// <summary>
            /// Stores the limits as given; none are range-checked here, so a limit of 0 makes any
            /// matching device or any non-empty zone group a finding.
            /// </summary>
            public Fire(SISettings.FireSite site, int sounderLimit, int ioLimit, int sounderIOCombinedLimit, int zoneGroupLimit,string sounderWord)
            {
                Site = site;
                SounderLimit = sounderLimit;
                IOLimit = ioLimit;
                SounderIOCombinedLimit = sounderIOCombinedLimit;
                ZoneGroupLimit = zoneGroupLimit;
                this.mSounderWord = sounderWord;
            }
            /// <summary>
            /// Yields panel-level findings first, then each loop's findings in enumeration order,
            /// then loop-gap, zone-text and zone-group findings, in that order.
            /// </summary>
            public IEnumerable<FoundError> PerformSanityCheck(Panel panelType, SISettings.FirePanel panel, bool forUpload)
            {
                // The grid map belongs to the site, so its build error is yielded again for every
                // panel checked on that site.
                if (Site.GridMap.Enabled && Site.GridMap.HasBuildError)
                {
                    yield return new FoundError(panel, null, Properties.Resources.GridMap, Site.GridMap.BuildErrorMsg);
                }

                // A non-null stored message from the last automatic zone-group build is reported
                // as an error under the zone-groups heading.
                if (panel.LastBuildAutoAGError != null)
                {
                    yield return new FoundError(panel, null, Properties.Resources.ZoneGroups, panel.LastBuildAutoAGError);
                }

                // Names longer than 25 characters are errors; zones and devices below use the same
                // 25-character cap.
                if (panel.Text.Length > 25)
                {
                    yield return new FoundError(panel, null, string.Empty, Properties.Resources.TextTooLong);
                }

                foreach (SISettings.FirePanelOutput output in panel.Outputs)
                {
                    // outputInfo may be null; then only the delay and double-knock arms of the
                    // next condition can select the output.
                    FirePanel.PanelOutputInfo outputInfo = FirePanel.sGetInfo(output.Type);

                    // Only outputs that are delayed, double-knock on the AnyZoneGroup2Devices
                    // trigger, or single-knock with dependency type C on an output type that
                    // supports it get the allocation checks below.
                    if (output.Delay > 0 || (output.DoubleKnock && output.Trigger == (int)SISettings.FirePanelOutput.TRIGGERTYPE.AnyZoneGroup2Devices) || (!output.DoubleKnock && output.DependencyTypeC && outputInfo != null && outputInfo.SupportsDependencyTypeC))
                    {
                        // A dependency-type-C output with no allocated sources is a warning, not
                        // an error.
                        if (output.DependencyTypeC && output.Allocated.Count == 0)
                        {
                            yield return new FoundError(panel, null, FirePanel.sToString((FirePanel.OUTPUTTYPE)output.Type), Properties.Resources.TypeCEmpty, true);
                        }

                        // Packed allocation lists over 8 entries are errors; an unpacked list is
                        // exempt from this cap but is caught by the upload check below.
                        if (!output.AreAutomaticZoneGroupsUnpacked && output.Allocated.Count > 8)
                        {
                            yield return new FoundError(panel, null, FirePanel.sToString((FirePanel.OUTPUTTYPE)output.Type), Properties.Resources.SourceListSize);
                        }
                         
                        // Outputs whose automatic zone groups are unpacked are errors only when
                        // checking for upload.
                        if (forUpload && output.AreAutomaticZoneGroupsUnpacked)
                        {
                            yield return new FoundError(panel, null, FirePanel.sToString((FirePanel.OUTPUTTYPE)output.Type), Properties.Resources.AutoZGsItemUnpacked);
                        }


                        // In automatic zone-group mode, a manual allocation list that touches the
                        // automatic range gets a warning.
                        if (panel.IsAutomaticZoneGroupMode(Site, panelType) && !output.IsUsingAutomaticZoneGroups && panel.AreAnyZGsInAutoZGRange(output.Allocated) )
                        {
                            yield return new FoundError(panel, null, FirePanel.sToString((FirePanel.OUTPUTTYPE)output.Type), Properties.Resources.AllocationListIsRefAutoZG, true);
                        }

                        // A delay above 10 is allowed but yielded as a warning; the panel-output
                        // and device-stage checks both use this same threshold.
                        if (output.Delay > 10)
                        {
                            yield return new FoundError(panel, null, FirePanel.sToString((FirePanel.OUTPUTTYPE)output.Type), Properties.Resources.DelayMeansNonCompliantEN54_2, true);
                        }
                    }
                }

                // Loops with no devices are not counted; lastLoop keeps the highest loop number
                // that has devices.
                int populatedLoops = 0;
                int lastLoop = 0;

                 foreach (SISettings.FireLoop loop in panel.EnumerateFireLoops(true))
                {
                    if (loop.Devices.Count > 0)
                    {
                        ++populatedLoops;
                        lastLoop = Math.Max(lastLoop, loop.Number);
                    }

                    // The loop-level overload runs for every enumerated loop, including loops with
                    // no devices.
                    foreach (FoundError foundError in PerformSanityCheck(panelType, panel, loop, forUpload))
                    {
                        yield return foundError;
                    }
                }

                // Example: devices only on loops 1 and 3 give populatedLoops 2 and lastLoop 3, so
                // 3 > 2 reports a gap of unused loops.
                if (lastLoop > populatedLoops)
                {
                    yield return new FoundError(panel, null, string.Empty, Properties.Resources.EmptyLoops);
                }

                foreach (SISettings.FireZone zone in panel.EnumerateFireZones(true))
                {
                    if (zone.Text.Length > 25)
                    {
                        // The location shows the number returned by panel.CalculateZone, not the
                        // raw zone.Number.
                        yield return new FoundError(panel, null, String.Format(Properties.Resources.ZoneNumber, panel.CalculateZone(zone.Number)), Properties.Resources.TextTooLong);
                    }
                }

                // A null ZoneGroups skips the zone-group check entirely.
                if (panel.ZoneGroups != null)
                {
                    foreach (SISettings.FireZoneGroup zoneGroup in panel.ZoneGroups.Groups)
                    {
                        // Panels whose TypeID is 10 skip the zone-group size check.
                        if(panel.TypeID!=10)
                        {
                            // Empty groups and groups larger than ZoneGroupLimit yield the same
                            // error message; with a limit of 16, sizes 0 and 17 are both reported.
                            if (zoneGroup.Allocated.Count == 0 || zoneGroup.Allocated.Count > ZoneGroupLimit)
                            {
                                yield return new FoundError(panel, null, String.Format(Properties.Resources.ZoneGroupNumber, zoneGroup.Number), string.Format(Properties.Resources.ZoneGroupsLimitNumber, zoneGroup.Number, ZoneGroupLimit));
                            }
                        }


                    }
                }
            }

            /// <summary>
            /// Counts sounder and IO devices over the loop while checking each device's text,
            /// inputs and outputs, then compares the counts with the limits after all devices are
            /// seen.
            /// </summary>
            public IEnumerable<FoundError> PerformSanityCheck(Panel panelType, SISettings.FirePanel panel, SISettings.FireLoop loop, bool forUpload)
            {
                int sounders = 0;
                int ios = 0;

                foreach (SISettings.FireDevice device in loop.EnumerateFireDevices(true))
                {
                    // Every device of a sounder type (it carries sounder settings) counts toward
                    // the sounder limit, including the indicator and beacon types, not only plain
                    // sounders.
                    if (device.Sounder != null)
                    {
                        sounders += 1;
                    }

                    // Only devices whose TypeID equals the IO unit type id count toward IOLimit.
                    if (device.TypeID == Lorletor.Devices.Fire.IoUnit.TYPEID)
                    {
                        ios += 1;
                    }

                    if (device.Text.Length > 25)
                    {
                        yield return new FoundError(panel, device, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), Properties.Resources.TextTooLong);
                    }


                    if (device.Inputs != null)
                    {
                        foreach (SISettings.FireInput input in device.Inputs)
                        {
                            // An isolate-addresses input that lists the device's own address is an
                            // error; the match is on Address alone.
                            if (input.Trigger == (int)SISettings.FireInput.TRIGGERTYPE.IsolateAddresses)
                            {
                                if (input.Allocated.Exists((SISettings.AllocatedEntry lhs) => { return lhs.Address == device.Address; }))
                                {
                                    yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.InputNumber, input.Number)), Properties.Resources.DeviceIsolatesItself);
                                }
                            }


                            // Isolate lists, by address or by zone, must hold 1 to 8 entries; the
                            // message tells an empty list apart from an oversized one.
                            if ((SISettings.FireInput.TRIGGERTYPE)input.Trigger == SISettings.FireInput.TRIGGERTYPE.IsolateAddresses
                                || (SISettings.FireInput.TRIGGERTYPE)input.Trigger == SISettings.FireInput.TRIGGERTYPE.IsolateZones
                                )
                            {
                                if (input.Allocated.Count <= 0 || input.Allocated.Count > 8)
                                {
                                    yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.InputNumber, input.Number)), input.Allocated.Count <= 0 ? Properties.Resources.IsolateListEmpty : Properties.Resources.IsolateListTooBig);
                                }
                            }

                            // The cascade list allows 1 to 7 entries and must not name this
                            // device.
                            if ((SISettings.FireInput.TRIGGERTYPE)input.Trigger == SISettings.FireInput.TRIGGERTYPE.Cascade)
                            {
                                // Both cascade-size failures are errors, and a self-reference is
                                // reported separately, so one input can yield two findings.
                                if (input.Allocated.Count > 7)
                                {
                                    yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.InputNumber, input.Number)), Properties.Resources.CascadeListTooBig);
                                }

                                if (input.Allocated.Count == 0)
                                {
                                    yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.InputNumber, input.Number)), Properties.Resources.CascadeListIsEmpty);
                                }
                                
                                if (input.Allocated.Any(r => r.Address == device.Address))
                                {
                                    yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.InputNumber, input.Number)), Properties.Resources.DeviceCascadesItself);
                                }
                            }
                        }
                    }

                    if (device.Outputs != null)
                    {
                        foreach (SISettings.FireOutput output in device.Outputs)
                        {
                            // Global-trigger stages gathered in the first pass over the stages,
                            // used by the second pass to compare against the other stages.
                            List<SISettings.FireOutputStage> globals = new List<SISettings.FireOutputStage>();

                            foreach (SISettings.FireOutputStage stage in output.Stages)
                            {
                                // Stages numbered above StageCount are ignored by both passes;
                                // with StageCount 2, stage 3 is never checked.
                                if (stage.Number <= output.StageCount)
                                {
                                    int unpackedCount;

                                    // For packed Zones and AnyZoneGroup2Devices stages,
                                    // unpackedCount is the count of what UnpackZoneGroupsToZones
                                    // returns for the allocation list, not the list's own length;
                                    // other stages use the list length.
                                    if (!stage.AreAutomaticZoneGroupsUnpacked && (stage.Trigger == (int)SISettings.FireOutputStage.TRIGGER.Zones || stage.Trigger == (int)SISettings.FireOutputStage.TRIGGER.AnyZoneGroup2Devices))
                                    {
                                        unpackedCount = panel.UnpackZoneGroupsToZones(stage.Allocated).Count();
                                    }
                                    else
                                    {
                                        unpackedCount = stage.Allocated.Count;
                                    }

                                    // Double knock with one source is a warning, and only for the
                                    // Zones and Devices triggers.
                                    if (stage.DoubleKnock && unpackedCount == 1)
                                    {
                                        if (stage.Trigger == (int)SISettings.FireOutputStage.TRIGGER.Zones ||
                                            stage.Trigger == (int)SISettings.FireOutputStage.TRIGGER.Devices)
                                        {
                                            yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.OutputNumber, output.Number)), Properties.Resources.DoubleKnockSources, true);
                                        }
                                    }

                                    // Global and AnyZoneGroup2Devices stages may have no sources;
                                    // any other stage with unpackedCount 0 gets a warning.
                                    if (stage.Trigger != (int)SISettings.FireOutputStage.TRIGGER.Global &&
                                        stage.Trigger != (int)SISettings.FireOutputStage.TRIGGER.AnyZoneGroup2Devices &&
                                        unpackedCount < 1
                                        )
                                    {
                                        yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.OutputNumber, output.Number)), Properties.Resources.OutputTriggerSources, true);
                                    }

                                    // Stage lists allow 16 packed entries, twice the panel-output
                                    // cap of 8.
                                    if (!stage.AreAutomaticZoneGroupsUnpacked && stage.Allocated.Count > 16)
                                    {
                                        yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.OutputNumber, output.Number)), Properties.Resources.SourceListSize);
                                    }

                                    if (forUpload && stage.AreAutomaticZoneGroupsUnpacked)
                                    {
                                        yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.OutputNumber, output.Number)), Properties.Resources.AutoZGsItemUnpacked);
                                    }


                                    // Same automatic-range warning as for panel outputs, but only
                                    // for Zones and AnyZoneGroup2Devices stages.
                                    if (panel.IsAutomaticZoneGroupMode(Site, panelType) && !stage.IsUsingAutomaticZoneGroups)
                                    {
                                        if (stage.Trigger == (int)SISettings.FireOutputStage.TRIGGER.Zones || stage.Trigger == (int)SISettings.FireOutputStage.TRIGGER.AnyZoneGroup2Devices)
                                        {
                                            if (panel.AreAnyZGsInAutoZGRange(stage.Allocated))
                                            {
                                                yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.OutputNumber, output.Number)), Properties.Resources.AllocationListIsRefAutoZG, true);
                                            }
                                        }
                                    }

                                    if (stage.Delay > 10)
                                    {
                                        yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.OutputNumber, output.Number)), Properties.Resources.DelayMeansNonCompliantEN54_2, true);
                                    }

                                    if (stage.Trigger == (int)SISettings.FireOutputStage.TRIGGER.Global)
                                    {
                                        globals.Add(stage);
                                    }
                                }
                            }

                            // Second pass: a stage is flagged when some other global stage has a
                            // delay no greater than its own, is not double-knock unless this stage
                            // is, and is continuous unless this stage is not.
                            foreach (SISettings.FireOutputStage stage in output.Stages)
                            {
                                if (stage.Number <= output.StageCount)
                                {
                                    bool foundGlobal = false;
                                    foreach (SISettings.FireOutputStage global in globals)
                                    {
                                        // Reference comparison, so a global stage is never matched
                                        // with itself but can still be matched with another global
                                        // stage.
                                        if (stage != global)
                                        {
                                            if (global.Delay <= stage.Delay)
                                            {
                                                if (!global.DoubleKnock || stage.DoubleKnock)
                                                {
                                                    if (global.Continuous || !stage.Continuous)
                                                    {
                                                        // Example: a global stage with delay 0, single knock
                                                        // and continuous set matches every other stage,
                                                        // since all three tests pass whatever that stage's
                                                        // settings.
                                                        yield return new FoundError(panel, device, String.Format(Properties.Resources.TextSlashText, String.Format(Properties.Resources.LoopNumberAddressNumber, loop.Number, device.Address), String.Format(Properties.Resources.OutputNumber, output.Number)), Properties.Resources.OutputHasGlobalAndNonGlobal, true);
                                                        foundGlobal = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The break leaves the stage loop at the first match, so each
                                    // output yields at most one global-and-non-global warning.
                                    if (foundGlobal)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Sounder and IO counts are per loop, so each loop is compared with the limits on
                // its own.
                if (sounders > SounderLimit)
                {
                    yield return new FoundError(panel, null, String.Format(Properties.Resources.LoopNumber, loop.Number), String.Format(Properties.Resources.TooManyTextNumber, mSounderWord, SounderLimit));
                }

                if (ios > IOLimit)
                {
                    yield return new FoundError(panel, null, String.Format(Properties.Resources.LoopNumber, loop.Number), String.Format(Properties.Resources.TooManyIoUnits, IOLimit));
                }

                // The combined limit is reported only when neither single limit is exceeded; with
                // limits 32, 10 and 35, 30 sounders plus 8 IOs reports the combined error, while
                // 33 sounders plus 8 reports only the sounder error.
                if (ios + sounders > SounderIOCombinedLimit && sounders <= SounderLimit && ios <= IOLimit)
                {
                    yield return new FoundError(panel, null, String.Format(Properties.Resources.LoopNumber, loop.Number), String.Format(Properties.Resources.TooManySoundersAndIOsNumber, SounderIOCombinedLimit));
                }
            }
        }
    }
}
