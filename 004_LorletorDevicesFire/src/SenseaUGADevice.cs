/*
 * Defines two abstract device bases and a family of concrete output types built on the first. Both
 * bases report an Active state and offer a static method that builds a resource manager over the
 * assembly's resources. SenseaRepeaterDevice turns one flat address into one of three repeater
 * kinds by subtracting the start of that kind's range, and leaves CreateText to its subclasses.
 * Each concrete SenseaUGADevice subclass only fixes a TYPEID constant, a display name and four
 * icon sizes taken from Resources, and passes its constructor arguments to the base unchanged.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;
    using System.Resources;

    using Common;

    using Properties;

    /// <summary>
    /// Abstract base for the output types in this file; it adds no fields, only a fixed Active
    /// state, the LINETYPE enum and constructors that pass their arguments through.
    /// </summary>
    [DeviceTypeScope]
    public abstract class SenseaUGADevice : Device
    {
        /// <summary>
        /// Builds a new ResourceManager on every call, rooted at the Properties.Resources base name
        /// inside the assembly that holds the Resources class, so callers that read many entries
        /// can keep the returned instance instead of calling again.
        /// </summary>
        static public ResourceManager sLoadResources()
        {

            return new ResourceManager("Lorletor.Devices.Fire.Properties.Resources", typeof(Resources).Assembly);
        }

        /// <summary>
        /// No type in this file reads this enum; Unknown comes first, so it has the value 0 and is
        /// the default of any field of this type that was never set.
        /// </summary>
        public enum LINETYPE
        {
              Unknown
            , Diff
            , Aux
        }

        #region DeviceState

        /// <summary>
        /// The state is fixed: none of the subclasses in this file overrides it, so each of them
        /// reports Active whatever its address or type ID.
        /// </summary>
        public override DeviceState State => DeviceState.Active;

        #endregion DeviceState

        #region DeviceConstructor

        /// <summary>
        /// The parameterless constructors of every concrete subclass below chain here implicitly,
        /// and this one in turn relies on Device's parameterless constructor.
        /// </summary>
        protected SenseaUGADevice()
        {
            return;
        }

        /// <summary>
        /// Passes the address on as given; no range check happens at this level.
        /// </summary>
        protected SenseaUGADevice(int address)
            : base(address)
        {
            return;
        }

        /// <summary>
        /// Passes address and typeID on unchanged; typeID is not compared with any TYPEID constant
        /// here.
        /// </summary>
        protected SenseaUGADevice(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        /// <summary>
        /// av0 and av1 reach Device as given; nothing in this class reads or checks them.
        /// </summary>
        protected SenseaUGADevice(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// Abstract base for repeaters; besides the fixed Active state it adds a static address
    /// factory, the intermediate check and an abstract CreateText that each concrete repeater has
    /// to supply.
    /// </summary>
    [DeviceTypeScope]
    public abstract class SenseaRepeaterDevice : Device
    {
        /// <summary>
        /// Same as SenseaUGADevice.sLoadResources: a fresh manager over the same base name and the
        /// same assembly on each call.
        /// </summary>
        static public ResourceManager sLoadResources()
        {

            return new ResourceManager("Lorletor.Devices.Fire.Properties.Resources", typeof(Resources).Assembly);
        }

        #region DeviceState

        /// <summary>
        /// Repeaters also report Active unless a subclass overrides State.
        /// </summary>
        public override DeviceState State => DeviceState.Active;

        #endregion DeviceState

        #region Public-Member-Functions

        /// <summary>
        /// The base gives no default, so each concrete repeater has to produce its own text for the
        /// address it is given.
        /// </summary>
        public abstract string CreateText(int address);

        /// <summary>
        /// Maps one flat address space onto three repeater kinds, each numbered from zero within
        /// its own range: 0–7 give an LED repeater at the same address, 8–15 an LCD repeater at
        /// address minus 8, and 16–31 a TR3000 repeater at address minus 16. For example, 10 yields
        /// an LCD repeater at 2 and 20 a TR3000 repeater at 4.
        /// </summary>
        public static SenseaRepeaterDevice sCreateForDianneAddress(
            int address)
        {
            // Bounds are inclusive and the ranges neither overlap nor leave gaps between 0 and 31,
            // so the order of the checks does not change the result.
            if (address >= 0 && address <= 7)
            {
                return (new SenseaRepeaterLED(address));
            }
            if (address >= 8 && address <= 15)
            {
                // Subtracting 8 gives the LCD repeaters local addresses 0–7, the same span as the
                // LED range.
                return (new SenseaRepeaterLCD(address - 8));
            }
            if (address >= 16 && address <= 31)
            {
                // This range is twice as wide, so TR3000 local addresses run 0–15; 31 gives 15.
                return (new SenseaRepeaterTR3000(address - 16));
            }

            // Reached only for an address below 0 or above 31, so callers have to handle a null
            // result.
            return null;

        }

        // returns true if \a address is the intermediate repeater
        public static bool sIsIntermediate(
            int address)
        {
            // Only the exact value 0 returns true; no range is checked, so a negative or very
            // large address simply returns false.
            return (address == 0);
        }

        #endregion Public-Member-Functions

        #region DeviceConstructor

        /// <summary>
        /// Repeater constructors mirror the SenseaUGADevice ones and do no work of their own.
        /// </summary>
        protected SenseaRepeaterDevice()
        {
            return;
        }

        /// <summary>
        /// Receives whatever address a concrete repeater passes on; nothing limits it to a range
        /// here.
        /// </summary>
        protected SenseaRepeaterDevice(int address)
            : base(address)
        {
            return;
        }

        /// <summary>
        /// Passes address and typeID on as given.
        /// </summary>
        protected SenseaRepeaterDevice(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        /// <summary>
        /// av0 and av1 are passed on without being read here.
        /// </summary>
        protected SenseaRepeaterDevice(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    #region Supplementary

    /// <summary>
    /// Concrete type with TYPEID 7002; like every concrete output type below, it only supplies
    /// constants, a name and images, and takes State and all behavior from SenseaUGADevice.
    /// </summary>
    public class SenseaOutputOther : SenseaUGADevice
    {
        #region DeviceDefines

        /// <summary>
        /// Declared const, so its value is copied into every assembly that refers to it at compile
        /// time, and changing it means rebuilding those callers; no two classes in this file share
        /// a TYPEID.
        /// </summary>
        public const int TYPEID = 7002;

        #endregion DeviceDefines

        #region DeviceCategory

        /// <summary>
        /// The number in the name resource matches the number in the image names (D2 with t2),
        /// which keeps the text and the icons of one type together.
        /// </summary>
        public override string DeviceTypeName => Resources.SenseaDifD2;

        #endregion DeviceCategory

        #region DeviceImages

        /// <summary>
        /// Four sizes of one icon; each getter goes through the Resources property on every access,
        /// and nothing is cached in this class.
        /// </summary>
        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t2_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t2_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t2_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t2_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Chains implicitly to SenseaUGADevice's parameterless constructor.
        /// </summary>
        public SenseaOutputOther()
        {
            return;
        }

        public SenseaOutputOther(int address)
            : base(address)
        {
            return;
        }

        /// <summary>
        /// typeID is passed on as given and is not compared with TYPEID, so a caller may pass a
        /// different value.
        /// </summary>
        public SenseaOutputOther(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        /// <summary>
        /// av0 and av1 go to the base untouched.
        /// </summary>
        public SenseaOutputOther(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// Holds 7001, the lowest type ID in the file, although it is declared after the 7002 type.
    /// </summary>
    public class SenseaOutputGeneral : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7001;

        #endregion DeviceDefines

        #region DeviceCategory

        /// <summary>
        /// In the Dif group the resource number equals TYPEID minus 7000: 7001 uses SenseaDifD1 and
        /// the t1 images.
        /// </summary>
        public override string DeviceTypeName => Resources.SenseaDifD1;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t1_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t1_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t1_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t1_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors forward to SenseaUGADevice with no work of their own.
        /// </summary>
        public SenseaOutputGeneral()
        {
            return;
        }

        public SenseaOutputGeneral(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputGeneral(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputGeneral(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7003, so by the Dif rule it uses number 3: SenseaDifD3 and the t3 images.
    /// </summary>
    public class SenseaOutputDSME : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7003;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaDifD3;

        #endregion DeviceCategory

        #region DeviceImages

        /// <summary>
        /// Same icon naming pattern as the other Dif types; only the t-number changes.
        /// </summary>
        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t3_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t3_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t3_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t3_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// All four constructors pass their arguments through unchanged.
        /// </summary>
        public SenseaOutputDSME()
        {
            return;
        }

        public SenseaOutputDSME(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputDSME(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputDSME(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7004, paired with SenseaDifD4 and the t4 images.
    /// </summary>
    public class SenseaOutputSounder105 : SenseaUGADevice
    {
        #region DeviceDefines

        /// <summary>
        /// The ID is stated here and also hinted at by the 4 in the resource names, so both have to
        /// change together.
        /// </summary>
        public const int TYPEID = 7004;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaDifD4;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t4_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t4_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t4_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t4_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors forward to the base unchanged.
        /// </summary>
        public SenseaOutputSounder105()
        {
            return;
        }

        public SenseaOutputSounder105(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputSounder105(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputSounder105(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7005 gives Dif number 5 for both the name and the icons.
    /// </summary>
    public class SenseaOutputSounder105Flash : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7005;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaDifD5;

        #endregion DeviceCategory

        #region DeviceImages

        /// <summary>
        /// Icons t5 in four sizes, read from Resources on each access.
        /// </summary>
        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t5_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t5_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t5_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t5_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Same pass-through constructors as the other output types.
        /// </summary>
        public SenseaOutputSounder105Flash()
        {
            return;
        }

        public SenseaOutputSounder105Flash(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputSounder105Flash(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputSounder105Flash(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7006 pairs with SenseaDifD6 and the t6 images.
    /// </summary>
    public class SenseaOutputSounder105ATEX : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7006;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaDifD6;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t6_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t6_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t6_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t6_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors do no work beyond calling the base.
        /// </summary>
        public SenseaOutputSounder105ATEX()
        {
            return;
        }

        public SenseaOutputSounder105ATEX(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputSounder105ATEX(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputSounder105ATEX(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7007, so its resources carry the number 7.
    /// </summary>
    public class SenseaOutputSounder120 : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7007;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaDifD7;

        #endregion DeviceCategory

        #region DeviceImages

        /// <summary>
        /// The t7 icon set in four sizes.
        /// </summary>
        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t7_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t7_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t7_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t7_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors forward to SenseaUGADevice.
        /// </summary>
        public SenseaOutputSounder120()
        {
            return;
        }

        public SenseaOutputSounder120(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputSounder120(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputSounder120(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7008 gives SenseaDifD8 and the t8 images.
    /// </summary>
    public class SenseaOutputSounder90 : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7008;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaDifD8;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t8_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t8_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t8_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t8_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Pass-through constructors; av0 and av1 are not read here.
        /// </summary>
        public SenseaOutputSounder90()
        {
            return;
        }

        public SenseaOutputSounder90(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputSounder90(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputSounder90(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7009 maps to Dif number 9.
    /// </summary>
    public class SenseaOutputSounder90Flash : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7009;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaDifD9;

        #endregion DeviceCategory

        #region DeviceImages

        /// <summary>
        /// Icons t9, each size fetched through Resources.
        /// </summary>
        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t9_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t9_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t9_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t9_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors only forward their arguments.
        /// </summary>
        public SenseaOutputSounder90Flash()
        {
            return;
        }

        public SenseaOutputSounder90Flash(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputSounder90Flash(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputSounder90Flash(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7010 maps to Dif number 10: 7010 minus 7000.
    /// </summary>
    public class SenseaOutputSounder90ATEX : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7010;

        #endregion DeviceDefines

        #region DeviceCategory

        /// <summary>
        /// The first two-digit Dif number; the name and image resources both end in 10.
        /// </summary>
        public override string DeviceTypeName => Resources.SenseaDifD10;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t10_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t10_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t10_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t10_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Same forwarding constructors as the other output types.
        /// </summary>
        public SenseaOutputSounder90ATEX()
        {
            return;
        }

        public SenseaOutputSounder90ATEX(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputSounder90ATEX(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputSounder90ATEX(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7011 uses SenseaDifD11 and the t11 images.
    /// </summary>
    public class SenseaOutputFlash : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7011;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaDifD11;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t11_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t11_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t11_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t11_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors forward to the base unchanged.
        /// </summary>
        public SenseaOutputFlash()
        {
            return;
        }

        public SenseaOutputFlash(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputFlash(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputFlash(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7012 is the last type that uses the Dif resources; the Aux group begins at 7013.
    /// </summary>
    public class SenseaOutputSecurity : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7012;

        #endregion DeviceDefines

        #region DeviceCategory

        /// <summary>
        /// 7012 minus 7000 gives 12, hence SenseaDifD12 and the t12 images.
        /// </summary>
        public override string DeviceTypeName => Resources.SenseaDifD12;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_dif_t12_50;

        public override Image DeviceImage16 => Resources.sensea_uga_dif_t12_16;

        public override Image DeviceImage32 => Resources.sensea_uga_dif_t12_32;

        public override Image DeviceImage64 => Resources.sensea_uga_dif_t12_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Pass-through constructors.
        /// </summary>
        public SenseaOutputSecurity()
        {
            return;
        }

        public SenseaOutputSecurity(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputSecurity(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputSecurity(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// First Aux type: TYPEID 7013 maps to SenseaAuxD1 and the aux t1 images, so the Dif rule of
    /// TYPEID minus 7000 does not apply here.
    /// </summary>
    public class SenseaOutputAPC : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7013;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaAuxD1;

        #endregion DeviceCategory

        #region DeviceImages

        /// <summary>
        /// Aux icons follow the sensea_uga_aux_tN pattern in place of the dif pattern.
        /// </summary>
        public override Image DeviceImageBoxed50 => Resources.sensea_uga_aux_t1_50;

        public override Image DeviceImage16 => Resources.sensea_uga_aux_t1_16;

        public override Image DeviceImage32 => Resources.sensea_uga_aux_t1_32;

        public override Image DeviceImage64 => Resources.sensea_uga_aux_t1_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors forward to SenseaUGADevice.
        /// </summary>
        public SenseaOutputAPC()
        {
            return;
        }

        public SenseaOutputAPC(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputAPC(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputAPC(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// From this type on, the Aux number is TYPEID minus 7011: 7014 gives SenseaAuxD3 and the t3
    /// images.
    /// </summary>
    public class SenseaOutputBAASSA : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7014;

        #endregion DeviceDefines

        #region DeviceCategory

        /// <summary>
        /// Aux number 3, following the TYPEID minus 7011 rule.
        /// </summary>
        public override string DeviceTypeName => Resources.SenseaAuxD3;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_aux_t3_50;

        public override Image DeviceImage16 => Resources.sensea_uga_aux_t3_16;

        public override Image DeviceImage32 => Resources.sensea_uga_aux_t3_32;

        public override Image DeviceImage64 => Resources.sensea_uga_aux_t3_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors pass their arguments through unchanged.
        /// </summary>
        public SenseaOutputBAASSA()
        {
            return;
        }

        public SenseaOutputBAASSA(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputBAASSA(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputBAASSA(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7015 gives Aux number 4 (7015 minus 7011).
    /// </summary>
    public class SenseaOutputBAASSAFlash : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7015;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaAuxD4;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_aux_t4_50;

        public override Image DeviceImage16 => Resources.sensea_uga_aux_t4_16;

        public override Image DeviceImage32 => Resources.sensea_uga_aux_t4_32;

        public override Image DeviceImage64 => Resources.sensea_uga_aux_t4_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Same pass-through constructors as above.
        /// </summary>
        public SenseaOutputBAASSAFlash()
        {
            return;
        }

        public SenseaOutputBAASSAFlash(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputBAASSAFlash(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputBAASSAFlash(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7016 gives Aux number 5 for the name and the icons.
    /// </summary>
    public class SenseaOutputBAASSAMeWS : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7016;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaAuxD5;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_aux_t5_50;

        public override Image DeviceImage16 => Resources.sensea_uga_aux_t5_16;

        public override Image DeviceImage32 => Resources.sensea_uga_aux_t5_32;

        public override Image DeviceImage64 => Resources.sensea_uga_aux_t5_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors forward to the base.
        /// </summary>
        public SenseaOutputBAASSAMeWS()
        {
            return;
        }

        public SenseaOutputBAASSAMeWS(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputBAASSAMeWS(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputBAASSAMeWS(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7017 gives Aux number 6.
    /// </summary>
    public class SenseaOutputBAASSAMeWOS : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7017;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaAuxD6;

        #endregion DeviceCategory

        #region DeviceImages

        /// <summary>
        /// Aux t6 icons in four sizes.
        /// </summary>
        public override Image DeviceImageBoxed50 => Resources.sensea_uga_aux_t6_50;

        public override Image DeviceImage16 => Resources.sensea_uga_aux_t6_16;

        public override Image DeviceImage32 => Resources.sensea_uga_aux_t6_32;

        public override Image DeviceImage64 => Resources.sensea_uga_aux_t6_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors forward without checks.
        /// </summary>
        public SenseaOutputBAASSAMeWOS()
        {
            return;
        }

        public SenseaOutputBAASSAMeWOS(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputBAASSAMeWOS(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputBAASSAMeWOS(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7018 gives Aux number 7 (7018 minus 7011).
    /// </summary>
    public class SenseaOutputBAASSAMeFlashWS : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7018;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaAuxD7;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_aux_t7_50;

        public override Image DeviceImage16 => Resources.sensea_uga_aux_t7_16;

        public override Image DeviceImage32 => Resources.sensea_uga_aux_t7_32;

        public override Image DeviceImage64 => Resources.sensea_uga_aux_t7_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Pass-through constructors.
        /// </summary>
        public SenseaOutputBAASSAMeFlashWS()
        {
            return;
        }

        public SenseaOutputBAASSAMeFlashWS(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputBAASSAMeFlashWS(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputBAASSAMeFlashWS(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7019 gives Aux number 8.
    /// </summary>
    public class SenseaOutputBAASSAMeFlashWOS : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7019;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaAuxD8;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_aux_t8_50;

        public override Image DeviceImage16 => Resources.sensea_uga_aux_t8_16;

        public override Image DeviceImage32 => Resources.sensea_uga_aux_t8_32;

        public override Image DeviceImage64 => Resources.sensea_uga_aux_t8_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors forward to SenseaUGADevice unchanged.
        /// </summary>
        public SenseaOutputBAASSAMeFlashWOS()
        {
            return;
        }

        public SenseaOutputBAASSAMeFlashWOS(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputBAASSAMeFlashWOS(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputBAASSAMeFlashWOS(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7020 gives Aux number 9: SenseaAuxD9 and the t9 images.
    /// </summary>
    public class SenseaOutputSecurityLight : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7020;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaAuxD9;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_aux_t9_50;

        public override Image DeviceImage16 => Resources.sensea_uga_aux_t9_16;

        public override Image DeviceImage32 => Resources.sensea_uga_aux_t9_32;

        public override Image DeviceImage64 => Resources.sensea_uga_aux_t9_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors do no work of their own.
        /// </summary>
        public SenseaOutputSecurityLight()
        {
            return;
        }

        public SenseaOutputSecurityLight(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputSecurityLight(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputSecurityLight(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7021 gives Aux number 10 (7021 minus 7011).
    /// </summary>
    public class SenseaOutputEmergencyExit : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7021;

        #endregion DeviceDefines

        #region DeviceCategory

        public override string DeviceTypeName => Resources.SenseaAuxD10;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_aux_t10_50;

        public override Image DeviceImage16 => Resources.sensea_uga_aux_t10_16;

        public override Image DeviceImage32 => Resources.sensea_uga_aux_t10_32;

        public override Image DeviceImage64 => Resources.sensea_uga_aux_t10_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Constructors forward their arguments as given.
        /// </summary>
        public SenseaOutputEmergencyExit()
        {
            return;
        }

        public SenseaOutputEmergencyExit(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputEmergencyExit(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputEmergencyExit(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }

    /// <summary>
    /// TYPEID 7022 is the highest in the file and gives Aux number 11.
    /// </summary>
    public class SenseaOutputLight : SenseaUGADevice
    {
        #region DeviceDefines

        public const int TYPEID = 7022;

        #endregion DeviceDefines

        #region DeviceCategory

        /// <summary>
        /// 7022 minus 7011 gives 11, hence SenseaAuxD11 and the t11 images.
        /// </summary>
        public override string DeviceTypeName => Resources.SenseaAuxD11;

        #endregion DeviceCategory

        #region DeviceImages

        public override Image DeviceImageBoxed50 => Resources.sensea_uga_aux_t11_50;

        public override Image DeviceImage16 => Resources.sensea_uga_aux_t11_16;

        public override Image DeviceImage32 => Resources.sensea_uga_aux_t11_32;

        public override Image DeviceImage64 => Resources.sensea_uga_aux_t11_64;
        #endregion DeviceImages

        #region DeviceConstructor

        /// <summary>
        /// Same pass-through constructors as every other output type here; typeID, av0 and av1
        /// reach Device unchanged.
        /// </summary>
        public SenseaOutputLight()
        {
            return;
        }

        public SenseaOutputLight(int address)
            : base(address)
        {
            return;
        }

        public SenseaOutputLight(
              int address
            , int typeID)
            : base(address, typeID)
        {
            return;
        }


        public SenseaOutputLight(
              int address
            , int typeID
            , int av0
            , int av1)
            : base(address, typeID, av0, av1)
        {
            return;
        }

        #endregion
    }
    #endregion
}
