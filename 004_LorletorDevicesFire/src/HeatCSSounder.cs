/*
 * Heat CS sounder with TYPEID 36. It derives straight from DetectorSounderBase and defines its own
 * type name and images, instead of sharing a separate base class as the HeatA1R, HeatBS, OptoHeat
 * and Opto sounders do. State, one input and one output come from DetectorSounderBase, and it does
 * not override AllowAdd.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;

    using Lorletor.Devices.Fire.Properties;
    public class HeatCSSounder : DetectorSounderBase
    {
        public const int TYPEID = 36;

        public override string DeviceTypeName
        {
            get
            {
                return Resources.HeatCSSounder;
            }
        }

        /// <summary>
        /// All four images use resources named rfheatcs; nothing is cached, so each read goes to
        /// Resources.
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.rfheatcs_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.rfheatcs16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.rfheatcs32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.rfheatcs64;
            }
        }

        public HeatCSSounder()
            : base()
        {
        }

        public HeatCSSounder(int address)
            : base(address)
        {
        }

        public HeatCSSounder(int address, int typeID)
            : base(address, typeID)
        {
        }

        public HeatCSSounder(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
