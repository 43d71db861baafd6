/*
 * Holds the display data shared by OptoSounder and OptoSounderRF, which differ only in TYPEID and
 * AllowAdd. Each getter returns a fixed Resources entry: the OptoSounder type name and images at
 * boxed 50, 16, 32 and 64 sizes. Nothing is cached, so each read goes straight to Resources.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;

    using Lorletor.Devices.Fire.Properties;

    public abstract class OptoSounderBase : DetectorSounderBase
    {
        public override string DeviceTypeName
        {
            get
            {
                return Resources.OptoSounder;
            }
        }

        /// <summary>
        /// All four image getters use resources named rfopto, so the RF and non-RF types show the
        /// same pictures.
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.rfopto_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.rfopto16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.rfopto32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.rfopto64;
            }
        }

        public OptoSounderBase()
            : base()
        {
        }

        public OptoSounderBase(int address)
            : base(address)
        {
        }

        public OptoSounderBase(int address, int typeID)
            : base(address, typeID)
        {
        }

        public OptoSounderBase(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
