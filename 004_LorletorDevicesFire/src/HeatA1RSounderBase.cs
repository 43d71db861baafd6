/*
 * Holds the display data shared by HeatA1RSounder and HeatA1RSounderRF, which differ only in
 * TYPEID and AllowAdd. Each getter returns a fixed entry from the Properties Resources class: the
 * HeatA1RSounder type name and images at boxed 50, 16, 32 and 64 sizes. Nothing is computed or
 * cached here, so every read goes straight to Resources.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;

    using Lorletor.Devices.Fire.Properties;

    public abstract class HeatA1RSounderBase : DetectorSounderBase
    {
        public override string DeviceTypeName
        {
            get
            {
                return Resources.HeatA1RSounder;
            }
        }

        /// <summary>
        /// All four image getters use resources named rfheata1r, so the RF subclass shows the same
        /// pictures as the non-RF one.
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.rfheata1r_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.rfheata1r16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.rfheata1r32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.rfheata1r64;
            }
        }

        public HeatA1RSounderBase()
            : base()
        {
        }

        public HeatA1RSounderBase(int address)
            : base(address)
        {
        }

        public HeatA1RSounderBase(int address, int typeID)
            : base(address, typeID)
        {
        }

        public HeatA1RSounderBase(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
