using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.Devices.EasiCheck;
using Lorletor.Panels.Common;
using Lorletor.Panels.FireAll;
using Lorletor.Panels;
using Lorletor.Utils.XML;
using Lorletor.Utils;

#pragma warning disable 108, 109

namespace Lorletor.SI.Config
{
    partial class SISettings
    {       
        /// <history>
        /// v1.03.0031
        /// Added Hybrid settings object to FireDevice and updated
        /// equality and copy from.
        /// </history>
        public partial class FireDevice : Device
        {
            /// <summary>
            /// Copy the outputs from the right settings into the left settings.
            /// </summary>
            /// <param name="rhs">Copy right.</param>
            /// <param name="maintainNumber">If true we only copy the number of items already in the destination settings list, otherwise we 
            /// create whatever amount is in the source settings.</param>
            /// <param name="copyID">If true then we end up copying the entire ID of the setting, otherwise we generate a new ID in the new setting.</param>
            public void CopyOutputsFrom(FireDevice rhs, bool maintainNumber, bool copyID)
            {
                var lhs = Outputs;
                var right = rhs.Outputs;
                // Outputs are passed by ref because xCopyList may replace the destination list
                // with a new one or set it to null, so the result is written back to the property
                // afterwards.
                xCopyList<FireOutput>(ref lhs, ref right, maintainNumber, copyID);
                Outputs = lhs;
                rhs.Outputs = right;
            }

            /// <summary>
            /// Copy the sounder settings from the right device into the left device.
            /// </summary>
            /// <param name="rhs">Copy right.</param>
            /// <param name="copyID">Setting copies the ID of the source setting. if not true
            /// we generate a new ID in the destination setting.</param>
            public void CopySounderFrom(FireDevice rhs, bool copyID)
            {
                // The sounder is replaced as a whole. A null source sounder leaves this device
                // with no sounder.
                Sounder = Settings.sSafeCopy<FireSounder>(rhs.Sounder);
                // New IDs are only needed when a copy exists and the caller did not ask to keep
                // the source IDs.
                if (Sounder != null && !copyID)
                {
                    Sounder.GenerateAllNewIDs();
                }
            }

            /// <summary>
            /// Copy the items of the right list into the left list.
            /// </summary>
            /// <param name="lhs">Destination list.</param>
            /// <param name="rhs">Source list.</param>
            /// <param name="maintainNumber">If true only the number of items already in the destination list is copied.</param>
            /// <param name="copyID">If false new IDs are generated for the copied items.</param>
            protected void xCopyList<T>(ref SettingsList<T> lhs, ref SettingsList<T> rhs, bool maintainNumber, bool copyID)
                where T : SettingsIdentifiable, new()
            {
                // With maintainNumber the destination length decides the count, otherwise the
                // source length does. A null list counts as 0.
                int count;
                if (maintainNumber)
                    count = lhs == null ? 0 : lhs.Count;
                else
                    count = rhs == null ? 0 : rhs.Count;

                if (rhs != null)
                {
                    // A fresh list is built unless the existing destination entries must be kept.
                    // With maintainNumber and a null destination, count is 0 and the result is an
                    // empty list.
                    if (lhs == null || !maintainNumber)
                        lhs = new SettingsList<T>();
                    for (int index = 0; index < count; index++)
                    {
                        // Under maintainNumber the destination can be longer than the source.
                        // Slots past the end of the source are left unchanged. Example:
                        // destination 4 items, source 2 gives slots 0 and 1 replaced and slots 2
                        // and 3 kept.
                        if (index < rhs.Count)
                        {
                            // Each item is deep copied, so the two devices never share an output
                            // object.
                            T item = Settings.sSafeCopy<T>(rhs[index]);
                            // Without copyID the copy gets fresh IDs, so two settings with the
                            // same ID do not end up in one configuration.
                            if (!copyID)
                                item.GenerateAllNewIDs();
                            // Appends when the list is new or shorter than the source, and
                            // overwrites in place otherwise, so positions match the source index.
                            if (index >= lhs.Count)
                                lhs.Add(item);
                            else
                                lhs[index] = item;
                        }
                    }
                    if (lhs.Count > count)
                        lhs.RemoveRange(count, count - lhs.Count);
                }
                else if (!maintainNumber)
                {
                    lhs = null;
                }
            }

            /// <summary>
            /// Every field that takes part in xEquals and xHashCode must also be copied here, or a
            /// copy would not compare equal to its source.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireDevice rhs = obj as FireDevice;
                // Copying between different settings types is not supported, and the mismatch is
                // reported as a cast failure.
                if (rhs == null) throw new System.InvalidCastException();
                ZoneAddress = rhs.ZoneAddress;
                DateOfFirstUse = rhs.DateOfFirstUse;
                DateOfLastIntervention = rhs.DateOfLastIntervention;
                Comment = rhs.Comment;
                LCCableLengthToNext = rhs.LCCableLengthToNext;
                LCProductCode = rhs.LCProductCode;
                LCSpurLength = rhs.LCSpurLength;
                LCSpurDevicesInAlarm = rhs.LCSpurDevicesInAlarm;

                // Child settings are deep copied, so later edits to one device do not show up in
                // the other.
                Sounder = Settings.sSafeCopy<FireSounder>(rhs.Sounder);
                FanController = Settings.sSafeCopy(rhs.FanController);
                Repeater = Settings.sSafeCopy(rhs.Repeater);
                ARO = Settings.sSafeCopy(rhs.ARO);
                Hybrid = Settings.sSafeCopy<HybridSettings>(rhs.Hybrid);
                Inputs = Settings.sSafeCopy<FireInput>(rhs.Inputs);
                Outputs = Settings.sSafeCopy<FireOutput>(rhs.Outputs);
                LCExtraProds = Settings.sSafeCopy(rhs.LCExtraProds);
            }

            /// <summary>
            /// The field list here must stay in step with xHashCode, so that equal objects always
            /// give equal hashes.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return xRetNotEqual();
                FireDevice rhs = obj as FireDevice;
                if (rhs == null) return xRetNotEqual();
                // Value-type fields use Equals directly. Reference fields go through
                // Object.Equals, so two nulls compare equal.
                if (!ZoneAddress.Equals(rhs.ZoneAddress)) return xRetNotEqual();
                if (!Object.Equals(Sounder, rhs.Sounder)) return xRetNotEqual();
                if (!Object.Equals(FanController, rhs.FanController)) return xRetNotEqual();
                if (!Object.Equals(Repeater, rhs.Repeater)) return xRetNotEqual();
                if (!Object.Equals(ARO, rhs.ARO)) return xRetNotEqual();
                if (!Object.Equals(Hybrid, rhs.Hybrid)) return xRetNotEqual();
                // Lists are compared item by item through Collections.AllEquals, in list order.
                if (!Collections.AllEquals<FireInput>(Inputs, rhs.Inputs)) return xRetNotEqual();
                if (!Collections.AllEquals<FireOutput>(Outputs, rhs.Outputs)) return xRetNotEqual();
                if (!Object.Equals(DateOfFirstUse, rhs.DateOfFirstUse)) return xRetNotEqual();
                if (!Object.Equals(DateOfLastIntervention, rhs.DateOfLastIntervention)) return xRetNotEqual();
                if (!Object.Equals(Comment, rhs.Comment)) return xRetNotEqual();
                if (!LCCableLengthToNext.Equals(rhs.LCCableLengthToNext)) return xRetNotEqual();
                if (!Object.Equals(LCProductCode, rhs.LCProductCode)) return xRetNotEqual();
                if (!LCSpurLength.Equals(rhs.LCSpurLength)) return xRetNotEqual();
                if (!LCSpurDevicesInAlarm.Equals(rhs.LCSpurDevicesInAlarm)) return xRetNotEqual();
                if (!Collections.AllEquals(LCExtraProds, rhs.LCExtraProds)) return xRetNotEqual();
                return true;
            }

            /// <summary>
            /// Hashes are combined with XOR. Because XOR ignores order, two fields that swap equal
            /// values hash the same, which is acceptable since Equals still tells them apart.
            /// </summary>
            protected override int xHashCode()
            {
                return base.xHashCode() ^
                    ZoneAddress.GetHashCode() ^
                    Settings.sSafeHash(Sounder) ^
                    Settings.sSafeHash(FanController) ^
                    Settings.sSafeHash(Repeater) ^
                    Settings.sSafeHash(ARO) ^
                    Settings.sSafeHash(Hybrid) ^
                    Collections.GetHashCode<FireInput>(Inputs) ^
                    Collections.GetHashCode<FireOutput>(Outputs) ^
                    Settings.sSafeHash(DateOfFirstUse) ^
                    Settings.sSafeHash(DateOfLastIntervention) ^
                    Settings.sSafeHash(Comment) ^
                    LCCableLengthToNext.GetHashCode() ^
                    Settings.sSafeHash(LCProductCode) ^
                    LCSpurLength.GetHashCode() ^
                    LCSpurDevicesInAlarm.GetHashCode() ^
                    Collections.GetHashCode(LCExtraProds);
            }

            /// <summary>
            /// Base children come first, then the single child objects, then list items. Null
            /// children are skipped, so walkers never receive null.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
                if (Sounder != null) yield return Sounder;
                if (FanController != null) yield return FanController;
                if (Repeater != null) yield return Repeater;
                if (ARO != null) yield return ARO;
                if (Hybrid != null) yield return Hybrid;
                foreach (var s in Settings.sSafeEnumerate(Inputs))
                    yield return s;
                foreach (var s in Settings.sSafeEnumerate(Outputs))
                    yield return s;
                foreach (var s in Settings.sSafeEnumerate(LCExtraProds))
                    yield return s;
            }

            protected override ISettings xNew()
            {
                return new FireDevice();
            }

            /// <summary>
            /// Clean up the settings after import from an existing xml file.
            /// </summary>
            protected override void xPostLoadProcessing()
            {
                base.xPostLoadProcessing();
                // The sounder is only dropped when all three conditions hold. Other devices with a
                // TypeID of 9 keep their sounder.
                if (TypeID == 9 && Sounder != null && Outputs != null && Outputs.Count == 4)
                {
                    // This type does not have the built in sounder, so the
                    // sounder settings are dropped.
                    Sounder = null;
                }
            }
        }

        //----------------------------------------------------
        public class FireSounder : SettingsIdentifiable
        {
            /// <summary>
            /// Tone range is 0..2 (enumeration)
            /// </summary>
            public int Tone { get; set; }

            /// <summary>
            /// Volume range is 0..2 (enumeration)
            /// </summary>
            public int Volume { get; set; }

            /// <summary>
            /// Get a human readable string for the tone setting.
            /// </summary>
            public static String sToString(TONE value)
            {
                // Values outside the enum give an empty string rather than throwing, so bad stored
                // data still displays.
                switch (value)
                {
                    case TONE.Continuous: return Properties.Resources.ToneContinuous;
                    case TONE.TwoTone: return Properties.Resources.ToneTwoTone;
                    case TONE.SlowWhoop: return Properties.Resources.ToneSlowWhoop;
                    default: return String.Empty;
                }
            }

            /// <summary>
            /// Get a human readable string for the volume setting.
            /// </summary>
            public static String sToString(VOLUME value)
            {
                switch (value)
                {
                    case VOLUME.Low: return Properties.Resources.VolumeLow;
                    case VOLUME.Medium: return Properties.Resources.VolumeMed;
                    case VOLUME.High: return Properties.Resources.VolumeHigh;
                    default: return String.Empty;
                }
            }

            /// <summary>
            /// The numeric values are what gets stored in Tone, so reordering the members would
            /// change the meaning of saved files.
            /// </summary>
            public enum TONE
            {
                Continuous = 0,
                TwoTone,
                SlowWhoop
            }

            public enum VOLUME
            {
                Low = 0,
                Medium,
                High
            }

            /// <summary>
            /// Defaults are Continuous tone and Low volume, both 0.
            /// </summary>
            public FireSounder()
            {
                Tone = (int)TONE.Continuous;
                Volume = (int)VOLUME.Low;
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireSounder rhs = obj as FireSounder;
                if (rhs == null) throw new System.InvalidCastException();
                Tone = rhs.Tone;
                Volume = rhs.Volume;
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return xRetNotEqual();
                FireSounder rhs = obj as FireSounder;
                if (rhs == null) return xRetNotEqual();
                if (!Tone.Equals(rhs.Tone)) return xRetNotEqual();
                if (!Volume.Equals(rhs.Volume)) return xRetNotEqual();
                return true;
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^
                    Tone.GetHashCode() ^
                    Volume.GetHashCode();
            }

            protected override ISettings xNew()
            {
                return new FireSounder();
            }
        }

        //----------------------------------------------------
        public class FireInput : SettingsIdentifiable
        {
            private SettingsList<AllocatedEntry> mAllocated = null;

            /// <summary>
            /// Trigger holds a TRIGGERTYPE value (enumeration)
            /// </summary>
            public int Trigger { get; set; }

            /// <summary>
            /// NonLatching = false means this input is latching (cannot be reset externally).
            /// </summary>
            public bool NonLatching { get; set; }

            /// <summary>
            /// DayNight = true means this input is expected to be changed by
            /// equipment that is clock controlled to produce day and night
            /// operation modes.
            /// </summary>
            public bool DayNight { get; set; }

            /// <summary>
            /// The setter registers the new list through xAssignAndRegCollection instead of storing
            /// it directly.
            /// </summary>
            public SettingsList<AllocatedEntry> Allocated
            {
                get { return mAllocated; }
                set { xAssignAndRegCollection(ref mAllocated, value); }
            }

            /// <summary>
            /// Number range is 0..2 and represents joint selectable number
            /// of Input 1 and Input 2 numbers on the panel.
            /// </summary>
            public int Number { get; set; }

            /// <summary>
            /// Cascade object represents the setting of inputs and outputs to trigger a
            /// cascade.
            /// v3.00.0016
            /// </summary>
            public FireInputCascade Cascade { get; set; }

            /// <summary>
            /// XmlIgnore keeps this derived, read-only value out of the saved XML.
            /// </summary>
            [XmlIgnore]
            public int MaxAllocation
            {
                get { return MAX_ALLOCATION; }
            }

            #region Constructor

            /// <summary>
            /// Defaults: Fire trigger (0), latching, no day/night, empty allocation, Number 0, and
            /// a cascade with no delay.
            /// </summary>
            public FireInput()
            {
                Trigger = (int)TRIGGERTYPE.Fire;
                NonLatching = false;
                DayNight = false;
                Allocated = new SettingsList<AllocatedEntry>();
                Number = 0;
                Cascade = new FireInputCascade();
            }

            #endregion

            #region Helper Methods

            /// <summary>
            /// Maximum of 8 zones or panels can be copied to.
            /// </summary>
            public const int MAX_ALLOCATION = 8;

            /// <summary>
            /// Provide a human readable string for a given trigger.
            /// </summary>
            public static String sToString(Lorletor.Devices.Common.Device device, TRIGGERTYPE value)
            {
                // The text depends on the device only for PreAlarm. Other triggers ignore the
                // device argument, and unknown values give an empty string.
                switch (value)
                {
                    case TRIGGERTYPE.Evacuate: return Properties.Resources.Evacuate;
                    case TRIGGERTYPE.Fault: return Properties.Resources.Fault;
                    case TRIGGERTYPE.Fire: return Properties.Resources.Fire;
                    case TRIGGERTYPE.FireAndExtActivate: return Properties.Resources.FireExtActive;
                    case TRIGGERTYPE.FREActivate: return Properties.Resources.FREActive;
                    case TRIGGERTYPE.IsolateAddresses: return Properties.Resources.IsolateAddresses;
                    case TRIGGERTYPE.IsolateZones: return Properties.Resources.IsolateZones;
                    case TRIGGERTYPE.NoneFire: return Properties.Resources.NoneFire;
                    case TRIGGERTYPE.PerformanceMode: return Properties.Resources.PerformanceMode;
                    case TRIGGERTYPE.PreAlarm:
                        // With no device the combined form is shown, because the text cannot be
                        // chosen for a specific device type.
                        if (device == null) return String.Format(Properties.Resources.TextSlashText, Properties.Resources.PreAlarm, Properties.Resources.TechnicalInput);
                        if (device is MCIMInput) return Properties.Resources.TechnicalInput;
                        return Properties.Resources.PreAlarm;
                    case TRIGGERTYPE.Reset: return Properties.Resources.Reset;
                    case TRIGGERTYPE.Silence: return Properties.Resources.Silence;
                    case TRIGGERTYPE.NotSet: return Properties.Resources.NotSet;
                    case TRIGGERTYPE.Cascade: return Properties.Resources.Cascade;
                    case TRIGGERTYPE.CustomTrigger: return Properties.Resources.CustomTrigger;
                    case TRIGGERTYPE.FPEFeedback: return Properties.Resources.FPEFeedback;
                    default: return String.Empty;
                }
            }

            #endregion

            /// <summary>
            /// NotSet is 0xFF. Fire restarts the sequence at 0, so Fault=1 and so on up to
            /// FPEFeedback=14. The values are stored in Trigger and must not be renumbered.
            /// </summary>
            public enum TRIGGERTYPE
            {
                NotSet = 0xFF,
                Fire = 0,
                Fault,
                Reset,
                Silence,
                IsolateZones,
                IsolateAddresses,
                PreAlarm,
                Evacuate,
                FireAndExtActivate,
                FREActivate,
                NoneFire,
                PerformanceMode,
                Cascade,
                CustomTrigger,
                FPEFeedback
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireInput rhs = obj as FireInput;
                if (rhs == null) throw new System.InvalidCastException();
                Trigger = rhs.Trigger;
                NonLatching = rhs.NonLatching;
                DayNight = rhs.DayNight;
                Number = rhs.Number;
                // The allocation list and the cascade are deep copied, so the copies can be
                // changed on their own.
                Allocated = Settings.sSafeCopy<AllocatedEntry>(rhs.Allocated);
                Cascade = Settings.sSafeCopy<FireInputCascade>(rhs.Cascade);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return xRetNotEqual();
                FireInput rhs = obj as FireInput;
                if (rhs == null) return xRetNotEqual();
                if (!Trigger.Equals(rhs.Trigger)) return xRetNotEqual();
                if (!NonLatching.Equals(rhs.NonLatching)) return xRetNotEqual();
                if (!DayNight.Equals(rhs.DayNight)) return xRetNotEqual();
                if (!Number.Equals(rhs.Number)) return xRetNotEqual();
                if (!Collections.AllEquals<AllocatedEntry>(Allocated, rhs.Allocated)) return xRetNotEqual();
                // This is Object.Equals, so a null cascade on both sides counts as equal.
                if (!Equals(Cascade, rhs.Cascade)) return xRetNotEqual();
                return true;
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^
                    Trigger.GetHashCode() ^
                    NonLatching.GetHashCode() ^
                    DayNight.GetHashCode() ^
                    Collections.GetHashCode<AllocatedEntry>(Allocated) ^
                    Number.GetHashCode() ^
                    sSafeHash(Cascade);
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
                foreach (var s in Settings.sSafeEnumerate(Allocated))
                    yield return s;
                // Cascade is returned without a null check, unlike the lists. The constructor
                // always creates one, but a copy from a source with a null cascade would yield
                // null here.
                yield return Cascade;
            }

            protected override ISettings xNew()
            {
                return new FireInput();
            }
        }
        /// <summary>
        /// v3.00.0016
        /// </summary>
        public class FireInputCascade : Settings
        {
            #region Stardard Settings Methods

            public int DelaySecs { get; set; }

            // Constructor

            public FireInputCascade()
            {
                DelaySecs = 0;
            }

            protected override ISettings xNew()
            {
                return new FireInputCascade();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);

                var rhs = obj as FireInputCascade;
                if (rhs == null) throw new System.InvalidCastException();

                DelaySecs = rhs.DelaySecs;
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return xRetNotEqual();

                var rhs = obj as FireInputCascade;
                if (rhs == null) return xRetNotEqual();

                // Check settings and content.
                if (DelaySecs != rhs.DelaySecs) return xRetNotEqual();

                return true;
            }

            protected override int xHashCode()
            {
                return
                    base.xHashCode() ^
                    DelaySecs.GetHashCode();
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
            }

            #endregion Stardard Settings Methods

            #region Helper Methods

            /// <summary>
            /// Maximum of 7 zones or panels can be copied to.
            /// </summary>
            public const int MAX_ALLOCATION = 7;

            #endregion
        }
        //----------------------------------------------------

        public class FireOutput : SettingsIdentifiable
        {
            private SettingsList<FireOutputStage> mStages = null;

            /// <summary>
            /// StageCount ranges from 1..3 and represents the number of
            /// stages present in this output.
            /// </summary>
            public int StageCount { get; set; }

            /// <summary>
            /// T1T2Dependent means that if Input 1 or Input 2 are configured as custom
            /// triggers that activating either of the inputs will override
            /// the trigger criteria of this output with the following criteria:
            /// Trigger = Panels;
            /// DoubleKnock = false;
            /// DependencyTypeC = false;
            /// Continuous = true;
            /// AUX1 (output1) to panel number 255 and AUX2 (output2) to any panel number.
            /// </summary>
            public bool T1T2Dependent { get; set; }

            /// <summary>
            /// ExcludeFromEvac is used as an opt-out for CIE based outputs
            /// that would otherwise come on all of the sounders in the system
            /// with the evacuate input activated.
            /// </summary>
            public bool ExcludeFromEvac { get; set; }

            /// <summary>
            /// The setter registers the new list through xAssignAndRegCollection, like Allocated on
            /// inputs.
            /// </summary>
            public SettingsList<FireOutputStage> Stages
            {
                get { return mStages; }
                set { xAssignAndRegCollection(ref mStages, value); }
            }

            /// <summary>
            /// Number Range is 0..3 (0 = N/A, 1..3 = AUX1..AUX3)
            /// </summary>
            public int Number { get; set; }

            #region Constructor

            /// <summary>
            /// A new output starts with StageCount 1 and an empty Stages list. Call
            /// CreateMissingStages to get stage objects 1..3.
            /// </summary>
            public FireOutput()
            {
                StageCount = 1;
                T1T2Dependent = true;
                ExcludeFromEvac = false;
                Stages = new SettingsList<FireOutputStage>();
                Number = 0;
            }

            #endregion

            #region Helper Methods

            /// <summary>
            /// Make sure stages 1..3 are all present and ordered by number.
            /// </summary>
            public virtual void CreateMissingStages()
            {
                // Change the collection to use a sorted list.
                SortedList<int, FireOutputStage> stages =
                    new SortedList<int, FireOutputStage>();
                // Keyed by stage Number, so when two stages share a number only the last one
                // survives. Stages numbered outside 1..3 are kept and sorted with the rest.
                foreach (var s in Stages)
                {
                    stages[s.Number] = s;
                }

                // Now create anything missing (should not be).
                Stages.Clear();
                for (
                    int stageNo = 1;
                    stageNo <= 3;
                    stageNo++
                )
                {
                    // Only missing numbers get a new default stage. Example: stages {3, 1} become
                    // 1, 2 (new), 3.
                    if (!stages.ContainsKey(stageNo))
                    {
                        FireOutputStage newStage = new FireOutputStage();
                        newStage.Number = stageNo;
                        stages[stageNo] = newStage;
                    }
                }

                // Finally replace the settings collection with our new one,
                // which is properly ordered.
                foreach (KeyValuePair<int, FireOutputStage> s in stages)
                {
                    Stages.Add(s.Value);
                }
            }

            /// <summary>
            /// v4.04.0017
            /// </summary>
            /// <param name="number"></param>
            /// <returns></returns>
            public FireOutputStage FindStage(int number)
            {
                // Linear search returns the first stage with that number, or null if none exists.
                // This is fine for at most a few stages.
                foreach (var stage in Stages)
                {
                    if (stage.Number == number)
                        return stage;
                }
                return null;
            }

            #endregion

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireOutput rhs = obj as FireOutput;
                if (rhs == null) throw new System.InvalidCastException();
                StageCount = rhs.StageCount;
                T1T2Dependent = rhs.T1T2Dependent;
                ExcludeFromEvac = rhs.ExcludeFromEvac;
                Number = rhs.Number;
                // Stages are deep copied. StageCount is copied as a separate value and is not
                // recomputed from the list.
                Stages = Settings.sSafeCopy<FireOutputStage>(rhs.Stages);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return xRetNotEqual();
                FireOutput rhs = obj as FireOutput;
                if (rhs == null) return xRetNotEqual();
                if (!StageCount.Equals(rhs.StageCount)) return xRetNotEqual();
                if (!T1T2Dependent.Equals(rhs.T1T2Dependent)) return xRetNotEqual();
                if (!ExcludeFromEvac.Equals(rhs.ExcludeFromEvac)) return xRetNotEqual();
                if (!Number.Equals(rhs.Number)) return xRetNotEqual();
                // Stage lists are compared in order, so the same stages in a different order
                // compare unequal. CreateMissingStages gives a fixed order.
                if (!Collections.AllEquals<FireOutputStage>(Stages, rhs.Stages)) return xRetNotEqual();
                return true;
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^
                    StageCount.GetHashCode() ^
                    T1T2Dependent.GetHashCode() ^
                    ExcludeFromEvac.GetHashCode() ^
                    Collections.GetHashCode<FireOutputStage>(Stages) ^
                    Number.GetHashCode();
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var s in base.xEnumerateSubSettings())
                    yield return s;
                foreach (var s in Settings.sSafeEnumerate(Stages))
                    yield return s;
            }

            protected override ISettings xNew()
            {
                return new FireOutput();
            }
        }

        //----------------------------------------------------

        /// <history>
        /// v1.02.0042
        /// Added DependencyTypeC flag.
        /// </history>
        public partial class FireOutputStage : Settings, IRequireAutoZGBuild
        {
            private SettingsList<AllocatedEntry> mAllocated = null;

            /// <summary>
            /// Trigger ranges from 0..8 (enumeration).
            /// </summary>
            public int Trigger { get; set; }

            /// <summary>
            /// Continuous is false when the output should not remain
            /// operated for the duration of the alarm event and is more
            /// usually set for a stage intended to relay a single stage
            /// pulse to an external device.
            /// </summary>
            public bool Continuous { get; set; }

            /// <summary>
            /// DoubleKnock is true when this output is a work in tandem with
            /// another output to form a double knock alarm siren pulse sequence.
            /// </summary>
            public bool DoubleKnock { get; set; }

            /// <summary>
            /// Delay range is 0..MAX_DELAY and represents the time
            /// for which the 16(?) second pulse stage will be withheld
            /// before being triggered.
            /// </summary>
            public int Delay { get; set; }

            /// <summary>
            /// MCPOverride represents a condition in which the output
            /// does not trigger if the condition occurs and the MCP
            /// has not yet been reset or if the MCP delay is still running.
            /// </summary>
            public bool MCPOverride { get; set; }

            public bool DependencyTypeC { get; set; }

            /// <summary>
            /// The setter registers the new list through xAssignAndRegCollection instead of storing
            /// it directly.
            /// </summary>
            public SettingsList<AllocatedEntry> Allocated
            {
                get { return mAllocated; }
                set { xAssignAndRegCollection(ref mAllocated, value); }
            }

            /// <summary>
            /// Stage Number range is 1..3
            /// </summary>
            public int Number { get; set; }

            /// <summary>
            /// PulsingOffDuration range is 0..3 (enum): Off, 250ms, 500ms, 1500ms
            /// </summary>
            public int PulsingOffDuration { get; set; }
            public int PulsingOnDuration { get; set; }
            /// <summary>
            /// Derived view for binding, not saved. Setting it true clears both DoubleKnock and
            /// DependencyTypeC. Setting it false changes nothing, since it does not say which of
            /// the two to enable.
            /// </summary>
            [XmlIgnore]
            public bool IsNotDKOrTypeC
            {
                get { return !DoubleKnock && !DependencyTypeC; }
                set
                {
                    if (value)
                        DoubleKnock = DependencyTypeC = false;
                }
            }

            /// <summary>
            /// XmlIgnore keeps this derived, read-only value out of the saved XML.
            /// </summary>
            [XmlIgnore]
            public int MaxAllocation
            {
                get { return MAX_ALLOCATION; }
            }

            /// <summary>
            /// Maximum of 16 zones or panels can be copied to.
            /// </summary>
            public const int MAX_ALLOCATION = 16;

            /// <history>
            /// v3.00.0021
            /// This setting used to indicate if when the user has last picked the mode manually
            /// because they would prefer to manage zone 50s manually to keep the group objects correct.
            /// </history>
            public bool HasUserChosenAutoZGMode { get; set; }
            /// <history>
            /// v3.00.0021
            /// This setting used to indicate if when the selction of zone was last made the
            /// user was in Auto ZG mode.
            /// </history>
            public bool LastChosenZGWasAutoZGMode { get; set; }
            /// <summary>
            /// Auto Zone Group are enabled.
            /// In this mode the Misc inputs determine the available zone groups.
            /// </summary>
            public bool IsUsingAutomaticZoneGroups { get; set; }
            public bool AreAutomaticZoneGroupsUnpacked { get; set; }

            #region Helper Methods

            /// <summary>
            /// Provide a human readable string for the output stage trigger type.
            /// </summary>
            public static String sToString(TRIGGER trigger)
            {
                switch (trigger)
                {
                    case TRIGGER.AnyZoneGroup2Devices: return Properties.Resources.AnyZoneGroup2Devices;
                    case TRIGGER.Devices: return Properties.Resources.ByAddress;
                    case TRIGGER.Global: return Properties.Resources.Global;
                    case TRIGGER.Panels: return Translations.Format(Properties.Resources.ByPanel);
                    case TRIGGER.Zones: return Properties.Resources.ByZoneGroup;
                    default: return String.Empty;
                }
            }

            #endregion

            /// <summary>
            /// Number 0 is outside the documented 1..3 stage range, so callers such as
            /// CreateMissingStages must set it.
            /// </summary>
            public FireOutputStage()
            {
                Trigger = 8;
                Continuous = true;
                DoubleKnock = false;
                Delay = 0;
                MCPOverride = false;
                DependencyTypeC = false;
                Allocated = new SettingsList<AllocatedEntry>();
                Number = 0;
                PulsingOffDuration = 0;
                PulsingOnDuration = 0;
                HasUserChosenAutoZGMode = false;
                LastChosenZGWasAutoZGMode = false;
                IsUsingAutomaticZoneGroups = false;
                AreAutomaticZoneGroupsUnpacked = false;
            }

            /// <summary>
            /// Every stored field is copied, including the auto zone group flags, so a copied stage
            /// keeps the same zone group mode.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireOutputStage rhs = obj as FireOutputStage;
                if (rhs == null) throw new System.InvalidCastException();
                Trigger = rhs.Trigger;
                Continuous = rhs.Continuous;
                DoubleKnock = rhs.DoubleKnock;
                Delay = rhs.Delay;
                MCPOverride = rhs.MCPOverride;
                DependencyTypeC = rhs.DependencyTypeC;
                Number = rhs.Number;
                PulsingOffDuration = rhs.PulsingOffDuration;
                PulsingOnDuration = rhs.PulsingOnDuration;
                // The allocation list is deep copied, so the two stages never share entries.
                Allocated = Settings.sSafeCopy<AllocatedEntry>(rhs.Allocated);
                HasUserChosenAutoZGMode = rhs.HasUserChosenAutoZGMode;
                LastChosenZGWasAutoZGMode = rhs.LastChosenZGWasAutoZGMode;
                IsUsingAutomaticZoneGroups = rhs.IsUsingAutomaticZoneGroups;
                AreAutomaticZoneGroupsUnpacked = rhs.AreAutomaticZoneGroupsUnpacked;
            }

            /// <summary>
            /// The auto zone group flags take part in equality, so a change of mode alone marks the
            /// stage as changed.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return xRetNotEqual();
                FireOutputStage rhs = obj as FireOutputStage;
                if (rhs == null) return xRetNotEqual();
                if (!Trigger.Equals(rhs.Trigger)) return xRetNotEqual();
                if (!Continuous.Equals(rhs.Continuous)) return xRetNotEqual();
                if (!DoubleKnock.Equals(rhs.DoubleKnock)) return xRetNotEqual();
                if (!Delay.Equals(rhs.Delay)) return xRetNotEqual();
                if (!MCPOverride.Equals(rhs.MCPOverride)) return xRetNotEqual();
                if (!DependencyTypeC.Equals(rhs.DependencyTypeC)) return xRetNotEqual();
                if (!Number.Equals(rhs.Number)) return xRetNotEqual();
                if (!PulsingOffDuration.Equals(rhs.PulsingOffDuration)) return xRetNotEqual();
                if (!PulsingOnDuration.Equals(rhs.PulsingOnDuration)) return xRetNotEqual();
                if (!Collections.AllEquals<AllocatedEntry>(Allocated, rhs.Allocated)) return xRetNotEqual();
                if (!HasUserChosenAutoZGMode.Equals(rhs.HasUserChosenAutoZGMode)) return xRetNotEqual();
                if (!LastChosenZGWasAutoZGMode.Equals(rhs.LastChosenZGWasAutoZGMode)) return xRetNotEqual();
                if (!IsUsingAutomaticZoneGroups.Equals(rhs.IsUsingAutomaticZoneGroups)) return xRetNotEqual();
                if (!AreAutomaticZoneGroupsUnpacked.Equals(rhs.AreAutomaticZoneGroupsUnpacked)) return xRetNotEqual();
                return true;
            }

            protected override ISettings xNew()
            {
                return new FireOutputStage();
            }
        }
    }
}
