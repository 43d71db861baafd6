/*
 * Holds the display data shared by HeatBSSounder and HeatBSSounderRF, which differ only in TYPEID
 * and AllowAdd. Each getter returns a fixed Resources entry: the HeatBSSounder type name and
 * images at boxed 50, 16, 32 and 64 sizes. Nothing is computed or cached here, so each read goes
 * straight to Resources.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;

    using Lorletor.Devices.Fire.Properties;
    public abstract class HeatBSSounderBase : DetectorSounderBase
    {
        public override string DeviceTypeName
        {
            get
            {
                return Resources.HeatBSSounder;
            }
        }

        /// <summary>
        /// All four image getters use resources named rfheatbs, so the RF and non-RF subclasses
        /// show the same pictures.
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.rfheatbs_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.rfheatbs16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.rfheatbs32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.rfheatbs64;
            }
        }

        public HeatBSSounderBase()
            : base()
        {
        }

        public HeatBSSounderBase(int address)
            : base(address)
        {
        }

        public HeatBSSounderBase(int address, int typeID)
            : base(address, typeID)
        {
        }

        public HeatBSSounderBase(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
