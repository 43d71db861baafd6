/*
 * Defines the second EasiCheck family. EasiCheck2Device converts AnalogueValue0 to Voltage with a
 * divisor chosen by TypeID and AnalogueValue1 to Current with one linear formula, and it reports
 * State as Unknown. EasiCheck2DeviceBitStates keeps those readings but tests single bits of
 * AnalogueValue0 to give a Fault state and relay, isolator and test text. The remaining classes
 * are concrete types that add a TYPEID, Resources images and a display name. Their voltage divisor
 * follows from how their TYPEID compares with the constants tested in sConvertToVoltage, several
 * of which belong to EasiCheck1Device subclasses.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Lorletor.Devices.Common;
using Lorletor.Devices.EasiCheck.Properties;

namespace Lorletor.Devices.EasiCheck
{
    /// <summary>
    /// Base of the second family. Its public static sConvertToCurrent is also called by
    /// EasiCheck1Device.Current for type IDs 101–104, so changing it changes current readings in
    /// both families.
    /// </summary>
    [DeviceTypeScope]
    public abstract class EasiCheck2Device : EasiCheckDevice
    {
        #region Device properties

        /// <summary>
        /// sConvertToCurrent gives the same linear scale whatever the TypeID, so every subclass
        /// shares it.
        /// </summary>
        public override float Current
        {
            get
            {
                return sConvertToCurrent(this.AnalogueValue1, this.TypeID);
            }
        }

        public override float Voltage
        {
            get
            {
                return sConvertToVoltage(this.AnalogueValue0, this.TypeID);
            }
        }

        /// <summary>
        /// Fixed at Unknown. EasiCheck2DeviceBitStates is the subclass here that derives a state
        /// from the readings.
        /// </summary>
        public override Device.DeviceState State
        {
            get
            {
                return Device.DeviceState.Unknown;
            }
        }



        #endregion // Device properties

        #region Conversion methods

        /// <summary>
        /// Picks a divisor by exact match on type, comparing against constants from both families:
        /// 23 for 1 or 101, 14.1 for 2, 3, 102 or 103, and 25.45 otherwise. SCAEL shares 1 with
        /// XPIXPS, LeadAcid6v shares 2 with MCO and LeadAcid12v shares 3 with SVAELMaintained, so
        /// those second-family types get the divisors of the first-family types they match.
        /// </summary>
        public static float sConvertToVoltage(int val, int type)
        {
            // For example, a reading of 230 gives 10.0 for type 1 or 101.
            if (type == XPIXPS.TYPEID || type == EC1SelfConSCAEL.TYPEID)
                return val/23f;
            // For example, 141 gives 10.0 and 282 gives 20.0.
            if (type == MCO.TYPEID
                || type == SVAELMaintained.TYPEID
                || type == EC1SelfConLeadAcid6v.TYPEID
                || type == EC1SelfConLeadAcid12v.TYPEID)
                return val/14.1f;
            // This fallback is reached by LED (4), SCAELRELAY (5), SCAELPHOTOCELL (6),
            // EC2SelfConLED (104) and any unmatched ID, so 255 gives about 10.02.
            return val/25.45f;
        }

        /// <summary>
        /// A linear map with 115 as zero and 80 counts per unit. The band check forces exactly 0
        /// for 114–116, so a step of one either side of 115 does not show as ±0.0125.
        /// </summary>
        public static float sConvertToCurrent(int val, int type)
        {
            // 114/115/116 = No external load
            // 117 onwards
            if (val >= 114 && val <= 116)
                return 0f;
            // For example, 117 gives 0.025, 195 gives 1.0 and 275 gives 2.0. Readings below 114
            // come out negative, so 100 gives -0.1875.
            return (val - 115f)/80f;
        }
        #endregion

        #region Constructors

        protected EasiCheck2Device()
        {
        }

        protected EasiCheck2Device(int address) : base(address)
        {
        }

        protected EasiCheck2Device(int address, int typeID) : base(address, typeID)
        {
        }

        protected EasiCheck2Device(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1)
        {
        }

        #endregion
    }
    
    /// <summary>
    /// Subclass of EasiCheck2Device that keeps its voltage and current conversions but reads
    /// AnalogueValue0 as a set of flags for State and for the status text.
    /// </summary>
    public abstract class EasiCheck2DeviceBitStates : EasiCheck2Device
    {
        #region Device properties

        /// <summary>
        /// This replaces the fixed Unknown of EasiCheck2Device. For example, an AnalogueValue0 of
        /// 80 (64 + 16) gives Fault.
        /// </summary>
        public override Device.DeviceState State
        {
            get
            {
                // Only bit 64 is examined. Set gives Fault, and any other value gives Unknown,
                // never another state.
                return (this.AnalogueValue0 & 64) > 0 ? Device.DeviceState.Fault : Device.DeviceState.Unknown;
            }
        }

        #endregion // Device properties

        #region Constructors

        protected EasiCheck2DeviceBitStates()
        {
        }

        protected EasiCheck2DeviceBitStates(int address) : base(address)
        {
        }

        protected EasiCheck2DeviceBitStates(int address, int typeID) : base(address, typeID)
        {
        }

        protected EasiCheck2DeviceBitStates(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1)
        {
        }

        #endregion
       
        /// <summary>
        /// Replaces the voltage/current text of EasiCheckDevice.CreateStatusText. The output
        /// depends only on includeAVs, and when it is false the result is an empty string.
        /// </summary>
        public override string CreateStatusText(bool includeState, bool includeAVs)
        {
            List<string> list = new List<string>();

            // Entries are appended in a fixed order: current, relay, isolator, then the test entry
            // only when bit 128 is set. For AnalogueValue0 = 48 the list is current, RelayOn,
            // IsoClosed.
            if (includeAVs)
            {
                // Current is formatted with LightingAFormat. No voltage entry is added here,
                // unlike the base version.
                list.Add(string.Format(Resources.LightingAFormat, this.Current));

                // Relay
                if ((this.AnalogueValue0 & 16) > 0)
                    list.Add(Resources.RelayOn);
                else
                    list.Add(Resources.RelayOff);
                // Isolator
                if ((this.AnalogueValue0 & 32) > 0)
                    list.Add(Resources.IsoClosed);
                else
                    list.Add(Resources.IsoOpen);
                // Test switch
                if ((this.AnalogueValue0 & 128) > 0)
                    list.Add(Resources.InTest);
            }

            // Entries are joined with a comma and a space. When includeAVs is true there are
            // always at least three entries.
            return string.Join(", ", list.ToArray());
        }
    }

    /// <summary>
    /// Concrete second-family type with TYPEID 1. When TypeID is 1, voltage divides by 23 because
    /// that value matches XPIXPS.TYPEID in sConvertToVoltage. It implements IScaelType and uses the
    /// same scael images as SCAELRELAY, SCAELPHOTOCELL and EC2SelfConSCAEL.
    /// </summary>
    public class SCAEL : EasiCheck2Device, IScaelType
    {
        public const int TYPEID = 1;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.scael_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.scael16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.scael32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.scael64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameSCAEL; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The overloads forward their arguments unchanged, so TypeID is whatever the caller
        /// passes, not TYPEID.
        /// </summary>
        public SCAEL() { }
        public SCAEL(int address) : base(address) { }
        public SCAEL(int address, int typeID) : base(address, typeID) { }
        public SCAEL(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }

    /// <summary>
    /// Concrete type with TYPEID 2. That value matches MCO.TYPEID in sConvertToVoltage, so voltage
    /// divides by 14.1. It shares the lead6v images with EC2SelfConLeadAcid6v and
    /// EC1SelfConLeadAcid6v but has its own name resource.
    /// </summary>
    public class LeadAcid6v : EasiCheck2Device
    {
        public const int TYPEID = 2;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.lead6v_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.lead6v_16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.lead6v_32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.lead6v_64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameLeadAcid6v; }
        }

        #endregion

        #region Constructors

        public LeadAcid6v() { }
        public LeadAcid6v(int address) : base(address) { }
        public LeadAcid6v(int address, int typeID) : base(address, typeID) { }
        public LeadAcid6v(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }

    /// <summary>
    /// TYPEID 3 matches SVAELMaintained.TYPEID in sConvertToVoltage, so voltage divides by 14.1 and
    /// 141 gives 10.0. The images are shared with the other lead12v types, while the name resource
    /// is its own.
    /// </summary>
    public class LeadAcid12v : EasiCheck2Device
    {
        public const int TYPEID = 3;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.lead12v_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.lead12v_16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.lead12v_32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.lead12v_64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameLeadAcid12v; }
        }

        #endregion

        #region Constructors

        public LeadAcid12v() { }
        public LeadAcid12v(int address) : base(address) { }
        public LeadAcid12v(int address, int typeID) : base(address, typeID) { }
        public LeadAcid12v(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }

    /// <summary>
    /// TYPEID 4 is not tested in sConvertToVoltage, so voltage takes the 25.45 fallback. The images
    /// are the led set also used by EC2SelfConLED and EC1SelfConLED.
    /// </summary>
    public class LED : EasiCheck2Device
    {
        public const int TYPEID = 4;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.led_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.led16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.led32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.led64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameLED; }
        }

        #endregion

        #region Constructors

        public LED() { }
        public LED(int address) : base(address) { }
        public LED(int address, int typeID) : base(address, typeID) { }
        public LED(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }

    /// <summary>
    /// Differs from SCAEL only in TYPEID 5 and its name resource. Because 5 is not tested in
    /// sConvertToVoltage, voltage divides by 25.45 rather than SCAEL's 23, so 230 gives about 9.04.
    /// </summary>
    public class SCAELRELAY : EasiCheck2Device, IScaelType
    {
        public const int TYPEID = 5;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.scael_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.scael16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.scael32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.scael64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameSCAELRelay; }
        }

        #endregion

        #region Constructors

        public SCAELRELAY() { }
        public SCAELRELAY(int address) : base(address) { }
        public SCAELRELAY(int address, int typeID) : base(address, typeID) { }
        public SCAELRELAY(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }

    /// <summary>
    /// Same as SCAELRELAY apart from TYPEID 6 and its name resource, and it also falls back to the
    /// 25.45 voltage divisor.
    /// </summary>
    public class SCAELPHOTOCELL : EasiCheck2Device, IScaelType
    {
        public const int TYPEID = 6;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.scael_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.scael16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.scael32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.scael64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameSCAELPhotoCell; }
        }

        #endregion

        #region Constructors

        public SCAELPHOTOCELL() { }
        public SCAELPHOTOCELL(int address) : base(address) { }
        public SCAELPHOTOCELL(int address, int typeID) : base(address, typeID) { }
        public SCAELPHOTOCELL(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }

    /// <summary>
    /// TYPEID 101 is also EC1SelfConSCAEL.TYPEID, which sConvertToVoltage tests, so voltage divides
    /// by 23. It reuses EC1SelfConSCAEL's name resource NameSCAELSC and implements IScaelType.
    /// </summary>
    public class EC2SelfConSCAEL : EasiCheck2Device, IScaelType
    {
        public const int TYPEID = 101;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.scael_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.scael16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.scael32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.scael64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameSCAELSC; }
        }

        #endregion

        #region Constructors

        public EC2SelfConSCAEL() { }
        public EC2SelfConSCAEL(int address) : base(address) { }
        public EC2SelfConSCAEL(int address, int typeID) : base(address, typeID) { }
        public EC2SelfConSCAEL(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }

    /// <summary>
    /// TYPEID 102 equals EC1SelfConLeadAcid6v.TYPEID, so voltage divides by 14.1. Its images and
    /// NameLeadAcid6vSC match that class, and its current uses the same linear conversion
    /// EC1SelfConLeadAcid6v reaches for 102.
    /// </summary>
    public class EC2SelfConLeadAcid6v : EasiCheck2Device
    {
        public const int TYPEID = 102;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.lead6v_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.lead6v_16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.lead6v_32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.lead6v_64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameLeadAcid6vSC; }
        }

        #endregion

        #region Constructors

        public EC2SelfConLeadAcid6v() { }
        public EC2SelfConLeadAcid6v(int address) : base(address) { }
        public EC2SelfConLeadAcid6v(int address, int typeID) : base(address, typeID) { }
        public EC2SelfConLeadAcid6v(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }

    /// <summary>
    /// TYPEID 103 equals EC1SelfConLeadAcid12v.TYPEID, so voltage divides by 14.1 and current uses
    /// the same linear conversion that class reaches for 103. The images and NameLeadAcid12vSC are
    /// shared with it.
    /// </summary>
    public class EC2SelfConLeadAcid12v : EasiCheck2Device
    {
        public const int TYPEID = 103;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.lead12v_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.lead12v_16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.lead12v_32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.lead12v_64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameLeadAcid12vSC; }
        }

        #endregion

        #region Constructors

        public EC2SelfConLeadAcid12v() { }
        public EC2SelfConLeadAcid12v(int address) : base(address) { }
        public EC2SelfConLeadAcid12v(int address, int typeID) : base(address, typeID) { }
        public EC2SelfConLeadAcid12v(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }

    /// <summary>
    /// TYPEID 104 is not among the values tested, so voltage divides by 25.45, the same result
    /// EC1SelfConLED gets. The images and NameLEDSC are shared with it.
    /// </summary>
    public class EC2SelfConLED : EasiCheck2Device
    {
        public const int TYPEID = 104;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.led_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.led16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.led32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.led64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameLEDSC; }
        }

        #endregion

        #region Constructors

        public EC2SelfConLED() { }
        public EC2SelfConLED(int address) : base(address) { }
        public EC2SelfConLED(int address, int typeID) : base(address, typeID) { }
        public EC2SelfConLED(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }
}
