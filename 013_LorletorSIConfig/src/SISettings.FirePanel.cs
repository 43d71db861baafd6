/*
 * Holds the settings of one fire panel: list sections for loops, zones, outputs, inputs, misc
 * data, log filters and three product lists, plus scalar fields, each tagged with a Field or
 * FieldTree attribute and given a default by the constructor. Devices and zones carry raw zone
 * numbers. sCalculateZone adds ZoneBaseAddress to get the combined number and sCalculateRawZone
 * reverses it. SortAndRemoveDuplicates and NormalizeZones keep the panel zone list in step with
 * what loops and devices reference. CopyConfigFrom rebuilds outputs and inputs from a FireAll
 * panel definition through CreateMissingOutputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Lorletor.Panels.FireAll;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Config {
    public partial class SISettings {
        public partial class FirePanel : Panel {
            #region Sections
            /// <summary>
            /// Each list section is kept in a private field with two FieldTree paths, the container
            /// and its item element. The public setter passes the new list to
            /// xAssignAndRegCollection instead of assigning the field directly, so the constructor
            /// and any later replacement of the list both go through that call. The same pattern
            /// repeats for every list below.
            /// </summary>
            [FieldTree("@Loops")]
            [FieldTree("@Loops/Loop")]
            private SettingsList<FireLoop> mLoops;
            public SettingsList<FireLoop> Loops {
                get { return mLoops; }
                set { xAssignAndRegCollection(ref mLoops, value); }
            }

            [FieldTree("@Zones")]
            [FieldTree("@Zones/Zone")]
            private SettingsList<FireZone> mZones;
            public SettingsList<FireZone> Zones {
                get { return mZones; }
                set { xAssignAndRegCollection(ref mZones, value); }
            }

            [FieldTree("@Outputs")]
            [FieldTree("@Outputs/Output")]
            private SettingsList<FirePanelOutput> mOutputs;
            public SettingsList<FirePanelOutput> Outputs {
                get { return mOutputs; }
                set { xAssignAndRegCollection(ref mOutputs, value); }
            }

            [FieldTree("@Inputs")]
            [FieldTree("@Inputs/Input")]
            private SettingsList<FirePanelInput> mInputs;
            public SettingsList<FirePanelInput> Inputs {
                get { return mInputs; }
                set { xAssignAndRegCollection(ref mInputs, value); }
            }

            /// <summary>
            /// ZoneBaseAddress is the offset used by sCalculateZone and sCalculateRawZone. Its
            /// default of 1 makes combined and raw zone numbers equal.
            /// </summary>
            [Field("ID", 1, 1024)]
            public int ZoneBaseAddress { get; set; }

            [Field("DM", 0, 2)]
            public int DataMode { get; set; }

            [Field("RF_Serial", 0, 0xffffff)]
            public int RFSerial { get; set; }

            [Field("RF_SysFreq", 0, 1)]
            public int RFSystemFreq { get; set; }

            [Field("RF_SysID", 0, 0xff)]
            public int RFSystemID { get; set; }

            [Field("RF_OSRssi", 0, 127)]
            public int RFOffsetCalibrationRSSI { get; set; }

            [Field("RF_OSFreq", 0, 200)]
            public int RFOffsetCalibrationFreq { get; set; }

            [FieldTree("@ZoneGroups")]
            public FireZoneGroups ZoneGroups { get; set; }

            [Field("DayStart", typeof(TimeTranslator))]
            public TimeSpan DayStart { get; set; }

            [Field("NightStart", typeof(TimeTranslator))]
            public TimeSpan NightStart { get; set; }

            [FieldTree("@MiscData")]
            [FieldTree("@MiscData/Data")]
            private SettingsList<FirePanelData> mData;
            public SettingsList<FirePanelData> Data {
                get { return mData; }
                set { xAssignAndRegCollection(ref mData, value); }
            }

            [FieldTree("@LogFilter")]
            [FieldTree("@LogFilter/Log")]
            private SettingsList<FirePanelLog> mLogs;
            public SettingsList<FirePanelLog> Logs {
                get { return mLogs; }
                set { xAssignAndRegCollection(ref mLogs, value); }
            }

            [Field("PCCD", "")]
            public string LCProductCode { get; set; }

            [Field("LCHB", 0, 254)]
            public int LCBatteryIdleTime { get; set; }

            [Field("LCAB", 0, 254)]
            public int LCBatteryAlarmTime { get; set; }

            [Field("LCBC", 0, 254)]
            public int LCBatteryCap { get; set; }

            [Field("LCCM", 0, 2)]
            public int LCCalculationMode { get; set; }

            // all of these should be of type public int[]; but xDeserialising a value type requires major changes,
            // as strings need to converted to byte[] as a special case, as does value types
            [FieldTree("@LCConventionalSounderProducts")]
            [FieldTree("@LCConventionalSounderProducts/Product")]
            private SettingsList<FireLCAddable> mLcConvSounderProds;
            public SettingsList<FireLCAddable> LCConvSounderProds {
                get { return mLcConvSounderProds; }
                set { xAssignAndRegCollection(ref mLcConvSounderProds, value); }
            }

            [FieldTree("@LCAuxBoardProducts")]
            [FieldTree("@LCAuxBoardProducts/Product")]
            private SettingsList<FireLCAddable> mLcAuxBoardProds;
            public SettingsList<FireLCAddable> LCAuxBoardProds {
                get { return mLcAuxBoardProds; }
                set { xAssignAndRegCollection(ref mLcAuxBoardProds, value); }
            }

            [FieldTree("@LCAccessoryProducts")]
            [FieldTree("@LCAccessoryProducts/Product")]
            private SettingsList<FireLCAddable> mLcAccessoryProds;
            public SettingsList<FireLCAddable> LCAccessoryProds {
                get { return mLcAccessoryProds; }
                set { xAssignAndRegCollection(ref mLcAccessoryProds, value); }
            }

            /// <summary>
            /// The constructor gives these three fields false, 1 and 200.
            /// </summary>
            [Field("EnableAG", false)]
            public bool EnableAutomaticZoneGroups { get; set; }

            [Field("AGStart", 1, 255)]
            public int AutomaticZoneGroupsStart { get; set; }

            [Field("AGEnd", 1, 255)]
            public int AutomaticZoneGroupsEnd { get; set; }
            #endregion Sections

            #region Single fields
            /// <summary>
            /// Unlike the persisted properties it has no Field attribute and is marked XmlIgnore,
            /// so it lives only in memory; the constructor sets it to null.
            /// </summary>
            [XmlIgnore]
            public string LastBuildAutoAGError { get; set; }
            #endregion Single fields

            #region Ctor
            /// <summary>
            /// Every list starts empty and is assigned through its property, so each one goes
            /// through xAssignAndRegCollection. The scalar defaults include ZoneBaseAddress 1 and
            /// battery values 24, 30 and 80. Day and night start are both a zero TimeSpan.
            /// </summary>
            public FirePanel() {
                Loops = new SettingsList<FireLoop>();
                Zones = new SettingsList<FireZone>();
                Outputs = new SettingsList<FirePanelOutput>();
                Inputs = new SettingsList<FirePanelInput>();
                ZoneBaseAddress = 1;
                DataMode = 0;
                RFSerial = 0;
                RFSystemFreq = 0;
                RFSystemID = 0;
                RFOffsetCalibrationRSSI = 0;
                RFOffsetCalibrationFreq = 0;
                ZoneGroups = new FireZoneGroups();
                DayStart = new TimeSpan(0, 0, 0);
                NightStart = new TimeSpan(0, 0, 0);
                Data = new SettingsList<FirePanelData>();
                Logs = new SettingsList<FirePanelLog>();
                LCProductCode = String.Empty;
                LCBatteryIdleTime = 24;
                LCBatteryAlarmTime = 30;
                LCBatteryCap = 80;
                LCCalculationMode = 0;
                LCConvSounderProds = new SettingsList<FireLCAddable>();
                LCAuxBoardProds = new SettingsList<FireLCAddable>();
                LCAccessoryProds = new SettingsList<FireLCAddable>();
                EnableAutomaticZoneGroups = false;
                AutomaticZoneGroupsStart = 1;
                AutomaticZoneGroupsEnd = 200;
                LastBuildAutoAGError = null;
            }
            #endregion Ctor

            #region Public Methods
            public const int ZoneGroupFirst = 1;
            public const int ZoneGroupLast = 250;

            /// <summary>
            /// Maps a DATAMODE value to its translated resource text; any value outside the three
            /// handled cases yields an empty string.
            /// </summary>
            public static string sToString(DATAMODE mode) {
                switch (mode) {
                    case DATAMODE.AlwaysNever: return Utils.Translations.Format(Properties.Resources.SendModeNever);
                    case DATAMODE.AlwaysSend: return Utils.Translations.Format(Properties.Resources.SendModeAlways);
                    case DATAMODE.Ask: return Utils.Translations.Format(Properties.Resources.SendModeAsk);
                }
                return String.Empty;
            }

            /// <summary>
            /// Converts a raw zone number to the combined number: base 101 with zone 5 gives 101 +
            /// 5 - 1 = 105, and base 1 leaves every number unchanged. No range check is made.
            /// </summary>
            public static int sCalculateZone(int zoneBaseAddress, int zoneNumber) {
                return zoneBaseAddress + zoneNumber - 1;
            }

            /// <summary>
            /// Inverse of sCalculateZone: combined 105 with base 101 gives 105 - 101 + 1 = 5. A
            /// combined number below the base gives zero or less; for example, 50 with base 101
            /// gives -50.
            /// </summary>
            public static int sCalculateRawZone(int zoneBaseAddress, int combinedZoneNumber) {
                return combinedZoneNumber - zoneBaseAddress + 1;
            }

            /// <summary>
            /// Each loop tidies itself first; the order of the Loops list itself is not changed
            /// here.
            /// </summary>
            public override void SortAndRemoveDuplicates() {

                foreach (var loop in Loops) {
                    loop.SortAndRemoveDuplicates();
                }

                // now resolve zones, ensuring there's only 1 per number
                var zoneLookup = new System.Collections.Generic.SortedList<int, FireZone>();
                // The SortedList both drops later duplicates and orders by Number: zones numbered
                // 3, 1, 3 become 1, 3, keeping the first 3.
                foreach (var zone in Zones) {
                    if (!zoneLookup.ContainsKey(zone.Number)) {
                        // first one wins
                        zoneLookup.Add(zone.Number, zone);
                    }
                }

                // The list is cleared and refilled rather than rebuilt, so the surviving zones are
                // the same instances, now in ascending order.
                Zones.Clear();
                Zones.AddRange(zoneLookup.Values);
            }

            /// <summary>
            /// Linear search returning the first zone with this raw number, or null; with
            /// duplicates, only the earliest is found.
            /// </summary>
            public FireZone FindZone(int number) {
                foreach (var zone in Zones) {
                    if (zone.Number == number) {
                        return zone;
                    }
                }
                return null;
            }

            public FireLoop FindLoop(int number) {
                foreach (var loop in Loops) {
                    if (loop.Number == number) {
                        return loop;
                    }
                }
                return null;
            }

            /// <summary>
            /// Returns null when either the loop or the device is absent; the device lookup is left
            /// to the loop.
            /// </summary>
            public FireDevice FindDevice(int loopNumber, int deviceAddress) {
                var loop = FindLoop(loopNumber);
                if (loop != null) {
                    return loop.FindDevice(deviceAddress);
                }
                return null;
            }

            /// <summary>
            /// Lazy iterator that reads the loops and devices, both with the sort flag set, only
            /// when the caller enumerates. It matches on the raw zone number, not the combined one.
            /// </summary>
            public IEnumerable<FireDevice> FindDevicesOnZone(int zone) {
                foreach (var loop in EnumerateFireLoops(true)) {
                    foreach (var device in loop.EnumerateFireDevices(true)) {
                        if (device.ZoneNumber == zone) {
                            yield return device;
                        }
                    }
                }
            }

            /// <summary>
            /// Same walk and filter as FindDevicesOnZone, but each hit is wrapped with its loop and
            /// this panel so the caller can place the device without another search.
            /// </summary>
            public IEnumerable<SetFireDevice> FindDeviceSetsOnZone(int zone) {
                foreach (var loop in EnumerateFireLoops(true)) {
                    foreach (var device in loop.EnumerateFireDevices(true)) {
                        if (device.ZoneNumber == zone) {
                            yield return new SetFireDevice() {
                                Device = device,
                                Loop = loop,
                                Panel = this
                            };
                        }
                    }
                }
            }

            /// <summary>
            /// Ensures all zones that are used by the attached devices have valid configuration, and no unused 
            /// zones exist.
            /// </summary>
            public void NormalizeZones() {
                // this will be equal to all the 'real' zones
                var usedZones = new Dictionary<int, FireZone>();

                // this will be equal to the difference which needs to be removed
                var olds = new List<FireZone>();

                // The first pass marks every zone number referenced by a device or by a loop zone
                // with a null placeholder; repeated numbers just overwrite the same key.
                foreach (var loop in Loops) {
                    foreach (var device in loop.Devices) {
                        usedZones[device.ZoneNumber] = null;
                    }
                    foreach (var zone in loop.Zones) {
                        usedZones[zone.Number] = null;
                    }
                }

                // Panel zones whose number is referenced replace their placeholder, and the rest
                // are queued in olds. When two panel zones share a used number, the later one
                // becomes the value and neither is queued.
                foreach (var zone in Zones.ToArray()) {
                    if (usedZones.ContainsKey(zone.Number)) {
                        usedZones[zone.Number] = zone;
                    } else {
                        olds.Add(zone);
                    }
                }

                // A number still holding null has no panel zone, so a new one is created, labelled
                // from the ZoneNumber resource with CalculateZone of the raw key.
                foreach (var zg in usedZones) {
                    if (zg.Value == null) {
                        var add = new FireZone();
                        add.Number = zg.Key;
                        add.Text = String.Format(Properties.Resources.ZoneNumber, CalculateZone(zg.Key));
                        Zones.Add(add);
                    }
                }

                // Loop zones are then added for each device zone the loop lacks. Loop zones with
                // no devices stay in place and still counted as used above.
                foreach (var loop in Loops) {

                    foreach (var device in loop.Devices) {
                        if (loop.FindZone(device.ZoneNumber) == null) {
                            var lz = new FireLoopZone();
                            lz.Number = device.ZoneNumber;
                            loop.Zones.Add(lz);
                        }
                    }
                }

                // Unreferenced panel zones are removed last and by reference, so another zone
                // object with the same number is untouched.
                foreach (var old in olds) {
                    Zones.RemoveByRef(old);
                }
            }

            /// <summary>
            /// Does nothing unless the argument is a FireAll FirePanel. Each output it defines
            /// becomes a FirePanelOutput carrying its config, its type as int and its ULNumber. The
            /// output is added only when no existing one reports IsSameOutput, so existing entries
            /// are kept.
            /// </summary>
            public void CreateMissingOutputs(Lorletor.Panels.Common.Panel panel) {
                var firePanel = panel as Lorletor.Panels.FireAll.FirePanel;
                if (firePanel == null) {
                    return;
                }
                foreach (var itor in firePanel.Outputs) {
                    var output = new FirePanelOutput();
                    output.CopyConfigFrom(itor);
                    output.Type = (int)itor.Type;
                    output.ULNumber = itor.ULNumber;
                    if (!Outputs.Any(r => r.IsSameOutput(output))) {
                        Outputs.Add(output);
                    }
                }
            }

            public override void CopyConfigFrom(Lorletor.Panels.Common.Panel panel) {
                base.CopyConfigFrom(panel);

                // Clearing before CreateMissingOutputs means the sameness check compares only
                // against outputs added in this call, so the list is rebuilt from the definition.
                // For a non-fire panel, both lists are left empty.
                Outputs.Clear();
                Inputs.Clear();

                CreateMissingOutputs(panel);

                var firePanel = panel as Lorletor.Panels.FireAll.FirePanel;
                if (firePanel == null) {
                    return;
                }

                // insert default inputs
                foreach (var itor in firePanel.Inputs) {
                    // Each definition input yields one input with its trigger preset to 0xff and
                    // its type copied; unlike outputs, there is no duplicate check.
                    var input = new FirePanelInput();
                    input.Trigger = 0xff;
                    input.Type = (int)itor.Type;
                    Inputs.Add(input);
                }
            }
            #endregion Public Methods

            #region Misc

            /// <summary>
            /// Combined zone number of the device, from its raw ZoneNumber and this panel's
            /// ZoneBaseAddress.
            /// </summary>
            public int CalculateZone(FireDevice device) {
                return sCalculateZone(ZoneBaseAddress, device.ZoneNumber);
            }

            #endregion Misc
        }
    }
}
