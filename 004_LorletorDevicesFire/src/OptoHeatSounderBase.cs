/*
 * Holds the display data shared by OptoHeatSounder and OptoHeatSounderRF, whose only differences
 * are TYPEID and AllowAdd. Each getter returns a fixed Resources entry: the OptoHeatSounder type
 * name and images at boxed 50, 16, 32 and 64 sizes. There is no caching, so every read goes
 * directly to Resources.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;

    using Lorletor.Devices.Fire.Properties;

    public abstract class OptoHeatSounderBase : DetectorSounderBase
    {
        public override string DeviceTypeName
        {
            get
            {
                return Resources.OptoHeatSounder;
            }
        }

        /// <summary>
        /// All four image getters use resources named rfoptoheat, so both subclasses show the same
        /// pictures.
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.rfoptoheat_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.rfoptoheat16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.rfoptoheat32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.rfoptoheat64;
            }
        }

        public OptoHeatSounderBase()
            : base()
        {
        }

        public OptoHeatSounderBase(int address)
            : base(address)
        {
        }

        public OptoHeatSounderBase(int address, int typeID)
            : base(address, typeID)
        {
        }

        public OptoHeatSounderBase(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
