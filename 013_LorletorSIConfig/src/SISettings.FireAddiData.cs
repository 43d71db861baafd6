/*
 * Builds the typed configuration objects for a fire panel: the input-to-output grid links and a
 * set of classes that decode raw byte blocks stored on a panel into named settings. The decoders
 * share one pattern: LoadFrom looks up a block by two numbers through panel.FindData, returns
 * false if it is missing or too short, and otherwise unpacks bytes, bit flags, bitmaps and
 * fixed-length strings into properties. FireGridMap and FireGridMapLink plug into the Settings
 * base through the xNew, xCopyFrom, xEquals, xHashCode and xEnumerateSubSettings overrides, which
 * must stay consistent with one another. Grid links carry two output stages whose flags also feed
 * a short text summary.
 */
using Lorletor.Utils.XML;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Lorletor.SI.Config
{
    public partial class SISettings
    {
        public partial class FireGridMap : SettingsIdentifiable
        {
            /// <summary>
            /// Resolves each allocated entry of the input set to its panel, then to a device by
            /// loop and address, and pairs every input of that device with the panel. Entries whose
            /// panel or device cannot be found are skipped without error, so the result may be
            /// empty. Duplicates are not removed: a device allocated twice contributes its inputs
            /// twice.
            /// </summary>
            private static List<InputOnPanel> xsGetInputsFor(FireSite site, FireInputSet input)
            {
                List<InputOnPanel> ts = new List<InputOnPanel>();

                foreach (AllocatedEntry ae in input.Devices)
                {
                    FirePanel p = site.FindPanel(ae.Panel);
                    if (p != null)
                    {
                        FireDevice fd = p.FindDevice(ae.Loop, ae.Address);
                        if (fd != null)
                        {
                            foreach (FireInput fi in fd.Inputs)
                            {
                                ts.Add(new InputOnPanel() { Input = fi, Panel = p });
                            }
                        }
                    }
                }
                return ts;
            }

            /// <summary>
            /// Gives the base class a fresh, empty instance of this exact type, which it can then
            /// fill through xCopyFrom.
            /// </summary>
            protected override ISettings xNew()
            {
                return new FireGridMap();
            }
            /// <summary>
            /// The base part is copied first so that its own fields are set even when the cast
            /// below then fails. An object of another type throws InvalidCastException rather than
            /// being partly copied. Links is copied through sSafeCopy, not assigned, so the two
            /// maps do not share one list.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireGridMap fom = obj as FireGridMap;
                if (fom == null)
                {
                    throw new InvalidCastException();
                }
                this.Enabled = fom.Enabled;
                this.Links = sSafeCopy(fom.Links);
            }

            /// <summary>
            /// Checks the base fields before the type, then Enabled and every link through
            /// Collections.AllEquals; any mismatch reports not equal through xRetNotEqual. These
            /// fields must match those hashed in xHashCode, or equal maps could hash differently.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                {
                    return xRetNotEqual();
                }

                FireGridMap fom = obj as FireGridMap;
                if (fom == null)
                {
                    return xRetNotEqual();
                }

                if (!this.Enabled.Equals(fom.Enabled) ||
                    !Collections.AllEquals(this.Links, fom.Links))
                {
                    return xRetNotEqual();
                }
                return true;
            }

            /// <summary>
            /// XORs the base hash with the hashes of Enabled and the link list, the same fields
            /// xEquals compares.
            /// </summary>
            protected override int xHashCode()
            {
                return base.xHashCode() ^ Enabled.GetHashCode() ^
                    Collections.GetHashCode(Links);
            }

            /// <summary>
            /// Yields the base class's children first, then each link; sSafeEnumerate is used so
            /// that a null Links yields nothing here rather than failing.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings s in base.xEnumerateSubSettings())
                    yield return s;
                foreach (ISettings s in sSafeEnumerate(Links))
                    yield return s;
            }

            /// <summary>
            /// Pairs a panel output with the panel that owns it, so that callers keep track of
            /// which panel an output came from.
            /// </summary>
            private class OutputOnPanel
            {
                public FirePanel Panel
                {
                    get;
                    set;
                }
                public FireOutput Output
                {
                    get;
                    set;
                }
            }

            /// <summary>
            /// Pairs a panel input with its owning panel; xsGetInputsFor fills one of these per
            /// input it finds.
            /// </summary>
            private class InputOnPanel
            {
                public FirePanel Panel
                {
                    get;
                    set;
                }
                public FireInput Input
                {
                    get;
                    set;
                }
            }

            /// <summary>
            /// Groups links around a first link: Link keeps the link the group was built from, and
            /// Links collects it together with any others added later.
            /// </summary>
            private class MatchingLinks
            {
                public FireGridMapLink Link
                {
                    get;
                    set;
                }
                public SettingsList<FireGridMapLink> Links
                {
                    get;
                    set;
                }

                /// <summary>
                /// The starting link is added to Links at once, so a new group always has exactly
                /// one member, the link itself.
                /// </summary>
                public MatchingLinks(FireGridMapLink link)
                {
                    this.Link = link;
                    this.Links = new SettingsList<FireGridMapLink>();
                    this.Links.Add(link);
                }
            }
        }

        /// <summary>
        /// One cell of the grid: an input number linked to an output number, with the activation
        /// stage for that link and a second stage, StageRF, of the same type.
        /// </summary>
        public class FireGridMapLink : Settings
        {
            public int InputNumber
            {
                get;
                set;
            }
            public int OutputNumber
            {
                get;
                set;
            }
            /// <summary>
            /// Stage supplies most of the flags summarized in GridDescription; only its Continuous,
            /// DoubleKnock, DependencyTypeC and MCPOverride flags are read there.
            /// </summary>
            public FireOutputStage Stage
            {
                get;
                set;
            }
            public FireOutputStage StageRF
            {
                get;
                set;
            }

            /// <summary>
            /// Excluded from XML serialization because it is built on every read from the two
            /// stages. Each flag that applies adds one resource label and the labels are joined by
            /// commas in a fixed order: DK, TypeC, Puls when Stage is not continuous, MCPO, then
            /// SounderBeacon when StageRF is not continuous. Example: a double-knock,
            /// non-continuous Stage with a continuous StageRF gives the DK and Puls labels joined
            /// as "DK,Puls" in their resource text.
            /// </summary>
            [XmlIgnore]
            public string GridDescription
            {
                get
                {
                    List<string> l = new List<string>();
                    if (Stage.DoubleKnock)
                    {
                        l.Add(Properties.Resources.DK);
                    }
                    if (Stage.DependencyTypeC)
                    {
                        l.Add(Properties.Resources.TypeC);
                    }
                    if (!Stage.Continuous)
                    {
                        l.Add(Properties.Resources.Puls);
                    }
                    if (Stage.MCPOverride)
                    {
                        l.Add(Properties.Resources.MCPO);
                    }
                    if (!StageRF.Continuous)
                    {
                        l.Add(Properties.Resources.SounderBeacon);
                    }
                    // When no flag adds a label, the summary falls back to the single Set label,
                    // so the text is never empty.
                    if (l.Count == 0)
                    {
                        l.Add(Properties.Resources.Set);
                    }

                    return string.Join(",", l);
                }
            }

            /// <summary>
            /// Both numbers start at -1 and both stages are created here, so a new link always has
            /// non-null stages to read in GridDescription and HasSameStage.
            /// </summary>
            public FireGridMapLink()
            {
                InputNumber = -1;
                OutputNumber = -1;
                Stage = new FireOutputStage();
                StageRF = new FireOutputStage();
            }

            /// <summary>
            /// Compares only the two stages and ignores the input and output numbers, so two links
            /// at different grid positions can still match here. Returns false for null or an
            /// object of another type.
            /// </summary>
            public virtual bool HasSameStage(Settings obj)
            {
                FireGridMapLink fgmo = obj as FireGridMapLink;
                if (fgmo == null)
                {
                    return false;
                }

                if (!this.Stage.Equals(fgmo.Stage) ||
                    !this.StageRF.Equals(fgmo.StageRF))
                {
                    return false;
                }

                return true;
            }

            protected override ISettings xNew()
            {
                return new FireGridMapLink();
            }
            /// <summary>
            /// Copies the base fields first, then both numbers and deep copies of both stages
            /// through sSafeCopy, so the copy does not share stage objects with the source. A
            /// source of another type throws InvalidCastException.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireGridMapLink fgml = obj as FireGridMapLink;
                if (fgml == null)
                {
                    throw new InvalidCastException();
                }
                this.InputNumber = fgml.InputNumber;
                this.OutputNumber = fgml.OutputNumber;
                this.Stage = sSafeCopy(fgml.Stage);
                this.StageRF = sSafeCopy(fgml.StageRF);
            }

            /// <summary>
            /// Unlike HasSameStage, this compares the input and output numbers as well as both
            /// stages.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                {
                    return xRetNotEqual();
                }

                FireGridMapLink fgml = obj as FireGridMapLink;
                if (fgml == null)
                {
                    return xRetNotEqual();
                }

                // object.Equals is used for the stages so that two null stages count as equal and
                // a null on one side counts as different, without calling a method on null.
                if (!this.InputNumber.Equals(fgml.InputNumber) ||
                    !this.OutputNumber.Equals(fgml.OutputNumber) ||
                    !object.Equals(this.Stage, fgml.Stage) ||
                    !object.Equals(this.StageRF, fgml.StageRF))
                {
                    return xRetNotEqual();
                }
                return true;
            }

            /// <summary>
            /// sSafeHash is used for the stages so that a null stage can still be hashed; the
            /// fields match those compared in xEquals.
            /// </summary>
            protected override int xHashCode()
            {
                return base.xHashCode() ^ InputNumber.GetHashCode() ^ OutputNumber.GetHashCode() ^
                    sSafeHash(Stage) ^ sSafeHash(StageRF);
            }

            /// <summary>
            /// Yields the base children, then each stage that is not null, so a copy that left a
            /// stage null adds no null entry.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings s in base.xEnumerateSubSettings())
                    yield return s;
                if (Stage != null)
                {
                    yield return Stage;
                }
                if (StageRF != null)
                {
                    yield return StageRF;
                }
            }
        }

        /// <summary>
        /// Base for the decoders of raw panel data blocks. Each subclass reads one or more blocks
        /// from a FirePanel into plain properties; nothing here writes back to the panel.
        /// </summary>
        public abstract class FireAddiData
        {
            /// <summary>
            /// Returns true only when every block the subclass needs was found and was long enough.
            /// On false, properties already set by an earlier call are left unchanged.
            /// </summary>
            public abstract bool LoadFrom(FirePanel panel);

            /// <summary>
            /// Cuts a string at its first NUL character and keeps what comes before it. Example:
            /// "1234" followed by four NULs gives "1234"; a string with no NUL is returned whole; a
            /// leading NUL gives an empty string.
            /// </summary>
            protected string xCapToNull(string orig)
            {
                int i = orig.IndexOf('\0');
                if (i >= 0)
                {
                    return orig.Substring(0, i);
                }
                return orig;
            }
        }
        /// <summary>
        /// Decodes block 7,1: the T1 and T2 times, five output flags, four option flags and two
        /// times of day held as hour and minute bytes.
        /// </summary>
        public class FireAddiDataT1T2 : FireAddiData
        {
            public int T1Secs
            {
                get;
                set;
            }
            public int T2Secs
            {
                get;
                set;
            }

            //Misc flags
            public bool FRE
            {
                get;
                set;
            }
            public bool FPE
            {
                get;
                set;
            }
            public bool AuxRelay
            {
                get;
                set;
            }
            public bool Sounder1
            {
                get;
                set;
            }
            public bool Sounder2
            {
                get;
                set;
            }
            public bool T1T2MCPOverride
            {
                get;
                set;
            }
            public bool T1T2Level1AckButton
            {
                get;
                set;
            }
            public bool AutoDisableDelays
            {
                get;
                set;
            }
            public bool AutoEnableDelays
            {
                get;
                set;
            }

            public TimeSpan AutoDisable
            {
                get;
                set;
            }
            public TimeSpan AutoEnable
            {
                get;
                set;
            }

            public int ItalianT1Secs
            {
                get;
                set;
            }
            public int ItalianT2Secs
            {
                get;
                set;
            }

            public override bool LoadFrom(FirePanel panel)
            {
                // Ten bytes are needed because the highest index read below is 9.
                FirePanelData fpd = panel.FindData(7, 1);
                if (fpd == null || fpd.Data == null || fpd.Data.Count < 10)
                {
                    return false;
                }

                SettingsStructList<byte> l = fpd.Data;

                this.T1Secs = l[0];
                // The T2 byte counts tens of seconds, while T1 is whole seconds. Example: a byte
                // value of 6 gives T2Secs = 60; the largest byte, 255, gives 2550.
                this.T2Secs = l[1] * 10;

                // Byte 2 holds one flag per bit, bits 0 to 4; the upper three bits are not read.
                this.FRE = (l[2] & 0x1) > 0;
                this.FPE = (l[2] & 0x2) > 0;
                this.AuxRelay = (l[2] & 0x4) > 0;
                this.Sounder1 = (l[2] & 0x8) > 0;
                this.Sounder2 = (l[2] & 0x10) > 0;

                // Byte 3 holds four option flags in bits 0 to 3.
                this.T1T2MCPOverride = (l[3] & 0x1) > 0;
                this.T1T2Level1AckButton = (l[3] & 0x2) > 0;
                this.AutoDisableDelays = (l[3] & 0x4) > 0;
                this.AutoEnableDelays = (l[3] & 0x8) > 0;
                // TimeSpan(int, int, int) takes hours, minutes and seconds, so byte 4 is the hour
                // and byte 5 the minute. Example: bytes 22 and 30 give 22:30:00. Bytes 8 and 9 are
                // read the same way for AutoEnable.
                this.AutoDisable = new TimeSpan(l[4], l[5], 0);
                this.ItalianT1Secs = l[6];
                this.ItalianT2Secs = l[7];
                this.AutoEnable = new TimeSpan(l[8], l[9], 0);

                return true;
            }
        }
        /// <summary>
        /// Decodes block 7,2: volume, tone number and a bell-tone flag.
        /// </summary>
        public class FireAddiDataSounder : FireAddiData
        {
            public int VolumePercent
            {
                get;
                set;
            }
            public int ToneID
            {
                get;
                set;
            }
            public bool UseBellTone
            {
                get;
                set;
            }

            /// <summary>
            /// Converts ToneID to the FireSounder.TONE enum and formats it through
            /// FireSounder.sToString; it is left out of XML output.
            /// </summary>
            [XmlIgnore]
            public string ToneDescription
            {
                get
                {
                    return FireSounder.sToString((FireSounder.TONE)ToneID);
                }
                // Assigning this property does nothing; the value shown always comes from ToneID.
                set
                {

                }
            }

            public override bool LoadFrom(FirePanel panel)
            {
                // Three bytes are needed: volume at index 0, tone at 1 and the bell-tone flag in
                // bit 0 of byte 2.
                FirePanelData fpd = panel.FindData(7, 2);
                if (fpd == null || fpd.Data == null || fpd.Data.Count < 3)
                {
                    return false;
                }

                SettingsStructList<byte> l = fpd.Data;
                this.VolumePercent = l[0];
                this.ToneID = l[1];
                this.UseBellTone = (l[2] & 0x1) > 0;

                return true;
            }
        }

        /// <summary>
        /// Decodes blocks 7,3 and 7,4: HMO and AVF reset timeouts and enable flags, plus the list
        /// of the panel's zones whose bit in the 7,4 bitmap is clear.
        /// </summary>
        public class FireAddiDataHMOAVF : FireAddiData
        {
            public int HMOResetTimeoutSecs
            {
                get;
                set;
            }

            /// <summary>
            /// A timeout of zero or less is shown as the Off resource text, any other value as its
            /// number of seconds; assigning this property does nothing.
            /// </summary>
            [XmlIgnore]
            public string HMOResetTimeoutSecsDescription
            {
                get
                {
                    if (HMOResetTimeoutSecs <= 0)
                    {
                        return Properties.Resources.Off;
                    }
                    return HMOResetTimeoutSecs.ToString();
                }
                set
                {

                }
            }

            public bool UseHMOClassChange
            {
                get;
                set;
            }
            public int AVFResetTimeoutSecs
            {
                get;
                set;
            }
            public bool EnableAVF
            {
                get;
                set;
            }
            public List<int> Zones
            {
                get;
                set;
            }

            public override bool LoadFrom(FirePanel panel)
            {
                // Both blocks are checked before any property is set, so a false return leaves
                // every property as it was.
                FirePanelData fpd = panel.FindData(7, 3);
                if (fpd == null || fpd.Data == null || fpd.Data.Count < 3)
                {
                    return false;
                }

                FirePanelData fpd2 = panel.FindData(7, 4);
                if (fpd2 == null || fpd2.Data == null || fpd2.Data.Count < 35)
                {
                    return false;
                }

                SettingsStructList<byte> l = fpd.Data;
                // The timeout is a 16-bit little-endian value, low byte first. Example: bytes 0x2C
                // and 0x01 give 44 + 256 = 300 seconds. AVFResetTimeoutSecs is built the same way
                // from block 7,4.
                this.HMOResetTimeoutSecs = l[0] + (l[1] << 8);
                this.UseHMOClassChange = (l[2] & 0x01) > 0;
                l = fpd2.Data;
                this.AVFResetTimeoutSecs = l[0] + (l[1] << 8);
                this.EnableAVF = (l[2] & 0x01) > 0;

                // A new list replaces the old one, so zones from an earlier load do not build up.
                this.Zones = new List<int>();
                foreach (int iz in panel.Zones.Select(r => r.Number))
                {
                    // Bytes 3 to 34 of block 7,4 form a bitmap with one bit per zone, zone 1 in
                    // bit 0 of byte 3. A zone is listed when its bit is clear. Example: zone 10
                    // reads bit 1 of byte 4. Zone numbers above 250 are never listed, so the check
                    // never reads past byte 34, which is why 35 bytes are required.
                    if (iz <= 250 &&
                        ((l[3 + (iz - 1) / 8] & (1 << ((iz - 1) % 8)))) == 0)
                    {
                        this.Zones.Add(iz);
                    }
                }

                return true;
            }

            /// <summary>
            /// Zones starts as an empty list, so it is never null even when LoadFrom fails or is
            /// not called.
            /// </summary>
            public FireAddiDataHMOAVF()
                : base()
            {
                Zones = new List<int>();
            }
        }

        /// <summary>
        /// Decodes block 7,5: optical sensitivity, five double-knock override flags and, in longer
        /// blocks, RF integration steps and the optical thresholds.
        /// </summary>
        public class FireAddiDataInputs : FireAddiData
        {
            public int OpticalDetectorSensitivity
            {
                get;
                set;
            }
            public bool DKOverridesSmokes
            {
                get;
                set;
            }
            public bool DKOverridesHeats
            {
                get;
                set;
            }
            public bool DKOverridesOptoHeats
            {
                get;
                set;
            }
            public bool DKOverridesMCP
            {
                get;
                set;
            }
            public bool DKOverridesIOs
            {
                get;
                set;
            }

            public int RFAlarmIntegSteps
            {
                get;
                set;
            }
            public int OpticalDetectFaultThreshold
            {
                get;
                set;
            }
            public int OpticalDetectFireThreshold
            {
                get;
                set;
            }
            public int RFDeviceMissingIntegSteps
            {
                get;
                set;
            }

            /// <summary>
            /// The stored fire threshold is the raw byte plus 52, so a raw 0 gives 52 and is shown
            /// as the Off resource text. Example: raw 10 gives 62, shown as "62". Assigning this
            /// property does nothing.
            /// </summary>
            [XmlIgnore]
            public string OpticalDetectFireThresholdDescription
            {
                get
                {
                    if (OpticalDetectFireThreshold <= 52)
                    {
                        return Properties.Resources.Off;
                    }
                    return OpticalDetectFireThreshold.ToString();
                }
                set
                {

                }
            }

            /// <summary>
            /// A fault threshold of zero or less is shown as the Off resource text, any other value
            /// as its number; assigning this property does nothing.
            /// </summary>
            [XmlIgnore]
            public string OpticalDetectFaultThresholdDescription
            {
                get
                {
                    if (OpticalDetectFaultThreshold <= 0)
                    {
                        return Properties.Resources.Off;
                    }
                    return OpticalDetectFaultThreshold.ToString();
                }
                set
                {

                }
            }

            public override bool LoadFrom(FirePanel panel)
            {
                FirePanelData fpd = panel.FindData(7, 5);
                // Only two bytes are needed; the four later fields are read just when the block is
                // long enough.
                if (fpd == null || fpd.Data == null || fpd.Data.Count < 2)
                {
                    return false;
                }

                SettingsStructList<byte> l = fpd.Data;
                this.OpticalDetectorSensitivity = l[0];
                this.DKOverridesSmokes = (l[1] & 0x01) > 0;
                this.DKOverridesHeats = (l[1] & 0x02) > 0;
                this.DKOverridesOptoHeats = (l[1] & 0x04) > 0;
                this.DKOverridesMCP = (l[1] & 0x08) > 0;
                this.DKOverridesIOs = (l[1] & 0x10) > 0;

                // A block of two to five bytes loads the first two bytes and still returns true,
                // leaving the four later properties unchanged, which is 0 on a new object.
                if (l.Count < 6)
                {
                    return true;
                }

                this.RFAlarmIntegSteps = l[2];
                this.OpticalDetectFaultThreshold = l[3];
                // The raw byte is offset by 52, so the stored threshold is always at least 52
                // after a full load.
                this.OpticalDetectFireThreshold = l[4] + 52;
                this.RFDeviceMissingIntegSteps = l[5];

                return true;
            }
        }

        /// <summary>
        /// Decodes blocks 8,1 to 8,3: the network protocol version, six flags for ignored network
        /// events, and two 128-panel bitmaps of panels whose status or commands are ignored.
        /// </summary>
        public class FireAddiDataNetwork : FireAddiData
        {
            public int ProtocolVersion
            {
                get;
                set;
            }

            public bool IgnoreReset
            {
                get;
                set;
            }
            public bool IgnoreEvac
            {
                get;
                set;
            }
            public bool IgnoreSilence
            {
                get;
                set;
            }
            public bool IgnoreFire
            {
                get;
                set;
            }
            public bool IgnoreFault
            {
                get;
                set;
            }
            public bool IgnorePreAlarm
            {
                get;
                set;
            }
            public List<int> IgnoreStatusPanels
            {
                get;
                set;
            }
            public List<int> IgnoreCommandsPanels
            {
                get;
                set;
            }

            public override bool LoadFrom(FirePanel panel)
            {
                // All three blocks are checked before any property is set, so a false return
                // leaves the object as it was.
                FirePanelData fpd = panel.FindData(8, 1);
                if (fpd == null || fpd.Data == null || fpd.Data.Count < 1)
                {
                    return false;
                }

                FirePanelData fpd2 = panel.FindData(8, 2);
                if (fpd2 == null || fpd2.Data == null || fpd2.Data.Count < 2)
                {
                    return false;
                }

                FirePanelData fpd3 = panel.FindData(8, 3);
                if (fpd3 == null || fpd3.Data == null || fpd3.Data.Count < 32)
                {
                    return false;
                }

                SettingsStructList<byte> l = fpd.Data;
                this.ProtocolVersion = l[0];

                l = fpd2.Data;
                // Byte 0 of block 8,2 holds the six ignore flags in bits 0 to 5; the second byte
                // required by the length check is not read.
                this.IgnoreReset = (l[0] & 0x01) > 0;
                this.IgnoreEvac = (l[0] & 0x02) > 0;
                this.IgnoreSilence = (l[0] & 0x04) > 0;
                this.IgnoreFire = (l[0] & 0x08) > 0;
                this.IgnoreFault = (l[0] & 0x10) > 0;
                this.IgnorePreAlarm = (l[0] & 0x20) > 0;

                l = fpd3.Data;
                this.IgnoreStatusPanels = new List<int>();
                // Bytes 0 to 15 of block 8,3 give one bit per panel, 16 bytes × 8 bits = 128
                // panels, panel 1 in bit 0 of byte 0 and panel 128 in bit 7 of byte 15. A set bit
                // lists the panel. Both lists are rebuilt, so earlier entries are dropped.
                for (int i = 1; i <= 128; i++)
                {
                    if ((l[(i - 1) / 8] & (1 << ((i - 1) % 8))) > 0)
                    {
                        this.IgnoreStatusPanels.Add(i);
                    }
                }

                this.IgnoreCommandsPanels = new List<int>();
                for (int i = 1; i <= 128; i++)
                {
                    // A panel is listed here when its bit in the second bitmap (bytes 16-31) is
                    // set, whatever its bit in the status bitmap (bytes 0-15). Example: panel 9
                    // reads bit 0 of byte 17; value 1 puts it in the list.
                    bool c = (l[16 + (i - 1) / 8] & (1 << ((i - 1) % 8))) > 0;
                    if (c)
                    {
                        this.IgnoreCommandsPanels.Add(i);
                    }
                }

                return true;
            }

            /// <summary>
            /// Both lists start empty, so neither is null before a successful LoadFrom.
            /// </summary>
            public FireAddiDataNetwork()
            {
                this.IgnoreStatusPanels = new List<int>();
                this.IgnoreCommandsPanels = new List<int>();
            }
        }

        /// <summary>
        /// Decodes block 9,1: two passcodes of up to eight ASCII characters each.
        /// </summary>
        public class FireAddiDataPasscodes : FireAddiData
        {
            public string Level2Passcode
            {
                get;
                set;
            }
            public string Level3Passcode
            {
                get;
                set;
            }

            public override bool LoadFrom(FirePanel panel)
            {
                FirePanelData fpd = panel.FindData(9, 1);
                // Sixteen bytes are needed: bytes 0 to 7 hold the level 2 passcode and bytes 8 to
                // 15 the level 3 passcode.
                if (fpd == null || fpd.Data == null || fpd.Data.Count < 16)
                {
                    return false;
                }

                SettingsStructList<byte> l = fpd.Data;

                // Each 8-byte field is decoded as ASCII, where bytes above 127 become '?', then
                // cut at its first NUL by xCapToNull. A field of eight non-NUL bytes keeps all
                // eight characters.
                this.Level2Passcode = xCapToNull(System.Text.Encoding.ASCII.GetString(l.ToArray(), 0, 8));
                this.Level3Passcode = xCapToNull(System.Text.Encoding.ASCII.GetString(l.ToArray(), 8, 8));
                return true;
            }

            /// <summary>
            /// Both passcodes start as empty strings, so they are never null before LoadFrom
            /// succeeds.
            /// </summary>
            public FireAddiDataPasscodes()
            {
                this.Level2Passcode = string.Empty;
                this.Level3Passcode = string.Empty;
            }
        }
        /// <summary>
        /// Decodes block 9,2: three feature locks in bits 0 to 2 of its first byte.
        /// </summary>
        public class FireAddiDataFeatureLock : FireAddiData
        {
            public bool LockEvac
            {
                get;
                set;
            }
            public bool LockAutoLearn
            {
                get;
                set;
            }
            public bool LockRF
            {
                get;
                set;
            }

            public override bool LoadFrom(FirePanel panel)
            {
                FirePanelData fpd = panel.FindData(9, 2);
                if (fpd == null || fpd.Data == null || fpd.Data.Count < 1)
                {
                    return false;
                }

                SettingsStructList<byte> l = fpd.Data;
                this.LockEvac = (l[0] & 0x01) > 0;
                this.LockAutoLearn = (l[0] & 0x02) > 0;
                this.LockRF = (l[0] & 0x04) > 0;

                return true;
            }
        }
        /// <summary>
        /// Decodes block 9,3: two standards flags in bits 0 and 1 of its first byte; both may be
        /// set at once, since nothing here excludes it.
        /// </summary>
        public class FireAddiDataStandards : FireAddiData
        {
            public bool IsUL
            {
                get;
                set;
            }
            public bool IsBS
            {
                get;
                set;
            }

            public override bool LoadFrom(FirePanel panel)
            {
                FirePanelData fpd = panel.FindData(9, 3);
                if (fpd == null || fpd.Data == null || fpd.Data.Count < 1)
                {
                    return false;
                }

                SettingsStructList<byte> l = fpd.Data;
                this.IsUL = (l[0] & 0x01) > 0;
                this.IsBS = (l[0] & 0x02) > 0;

                return true;
            }
        }
        /// <summary>
        /// Decodes block 9,4: three board flags from its first byte.
        /// </summary>
        public class FireAddiDataAuxBoards : FireAddiData
        {
            public bool HasAuxBoards
            {
                get;
                set;
            }
            public bool HasExtBoards
            {
                get;
                set;
            }
            public bool HasFREBoards
            {
                get;
                set;
            }

            public override bool LoadFrom(FirePanel panel)
            {
                FirePanelData fpd = panel.FindData(9, 4);
                if (fpd == null || fpd.Data == null || fpd.Data.Count < 1)
                {
                    return false;
                }

                SettingsStructList<byte> l = fpd.Data;
                // Bit 0 is read inverted: HasAuxBoards is true when the bit is clear. Bits 1 and 2
                // read the usual way, true when set.
                this.HasAuxBoards = (l[0] & 0x01) == 0;
                this.HasExtBoards = (l[0] & 0x02) > 0;
                this.HasFREBoards = (l[0] & 0x04) > 0;

                return true;
            }
        }
        /// <summary>
        /// Decodes block 9,5: mode, display, evacuation and network flags spread over bytes 0 to 3.
        /// </summary>
        public class FireAddiDataMiscFlags : FireAddiData
        {
            public bool EnableOZMode
            {
                get;
                set;
            }
            public bool EnableSwedishMode
            {
                get;
                set;
            }
            public bool EnableItalianMode
            {
                get;
                set;
            }
            public bool EnablePrintAuto
            {
                get;
                set;
            }
            public bool EnableScreenCover
            {
                get;
                set;
            }
            public bool EnableBuzzer
            {
                get;
                set;
            }
            public bool EnableLocalZones
            {
                get;
                set;
            }
            public bool EnableClassChangeNormalInSwedish
            {
                get;
                set;
            }
            public bool EnableOZFBFAddressView
            {
                get;
                set;
            }
            public bool EnableAlwaysBacklit
            {
                get;
                set;
            }
            public bool EnableNonlatchingFaults
            {
                get;
                set;
            }
            public bool EnableAutoDaylightSavingTime
            {
                get;
                set;
            }
            public bool EvacActivateSounders
            {
                get;
                set;
            }
            public bool EvacActivateFRE
            {
                get;
                set;
            }
            public bool EvacActivateFPELoopIO
            {
                get;
                set;
            }
            public bool EvacActivateAuxRelay
            {
                get;
                set;
            }
            public bool EnableNetMonitoring
            {
                get;
                set;
            }
            public bool ActivateConvSoundersOnLocalFiresOnly
            {
                get;
                set;
            }
            public bool IsPanelRFSyncMaster
            {
                get;
                set;
            }
            public bool ActiveNetworkSoundersOnTest
            {
                get;
                set;
            }
            public bool EnableFastAutomatics
            {
                get;
                set;
            }
            public bool EnableAbnormalLoopComms
            {
                get;
                set;
            }
            public bool EnableBuzzerPulseOnDisable
            {
                get;
                set;
            }

            public override bool LoadFrom(FirePanel panel)
            {
                FirePanelData fpd = panel.FindData(9, 5);
                // The length check asks for seven bytes, but only bytes 0 to 3 are decoded below.
                if (fpd == null || fpd.Data == null || fpd.Data.Count < 7)
                {
                    return false;
                }

                SettingsStructList<byte> l = fpd.Data;
                this.EnableOZMode = (l[0] & 0x01) > 0;
                this.EnableSwedishMode = (l[0] & 0x02) > 0;
                this.EnableItalianMode = (l[0] & 0x04) > 0;
                this.EnablePrintAuto = (l[0] & 0x08) > 0;
                this.EnableScreenCover = (l[0] & 0x10) > 0;
                // Bit 5 is read inverted: the buzzer is enabled when the bit is clear. Every other
                // flag in byte 0 is true when its bit is set.
                this.EnableBuzzer = (l[0] & 0x20) == 0;
                this.EnableLocalZones = (l[0] & 0x40) > 0;
                this.EnableClassChangeNormalInSwedish = (l[0] & 0x80) > 0;

                this.EnableOZFBFAddressView = (l[1] & 0x01) > 0;
                this.EnableAlwaysBacklit = (l[1] & 0x02) > 0;
                this.EnableNonlatchingFaults = (l[1] & 0x04) > 0;
                this.EnableAutoDaylightSavingTime = (l[1] & 0x08) > 0;

                this.EvacActivateSounders = (l[2] & 0x01) > 0;
                this.EvacActivateFRE = (l[2] & 0x02) > 0;
                this.EvacActivateFPELoopIO = (l[2] & 0x04) > 0;
                this.EvacActivateAuxRelay = (l[2] & 0x08) > 0;

                // Bit 0 of byte 3 is inverted: network monitoring is enabled when the bit is
                // clear. Bits 1 to 5 read the usual way.
                this.EnableNetMonitoring = (l[3] & 0x01) == 0;
                this.ActivateConvSoundersOnLocalFiresOnly = (l[3] & 0x02) > 0;
                this.IsPanelRFSyncMaster = (l[3] & 0x04) > 0;
                this.ActiveNetworkSoundersOnTest = (l[3] & 0x08) > 0;
                this.EnableFastAutomatics = (l[3] & 0x10) > 0;
                this.EnableAbnormalLoopComms = (l[3] & 0x20) > 0;
                // Bit 6 of byte 3 is also inverted: the pulse on disable is enabled when the bit
                // is clear.
                this.EnableBuzzerPulseOnDisable = (l[3] & 0x40) == 0;

                return true;
            }
        }

        public partial class FireAddiDataDayNight : FireAddiData
        {
            public int DelaySecs
            {
                get;
                set;
            }
        }
    }
}
