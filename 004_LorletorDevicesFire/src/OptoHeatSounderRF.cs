/*
 * RF opto-heat sounder with TYPEID 29; it reuses OptoHeatSounderBase's name and images and
 * overrides only AllowAdd.
 */
namespace Lorletor.Devices.Fire
{
    public class OptoHeatSounderRF : OptoHeatSounderBase
    {
        public const int TYPEID = 29;

        /// <summary>
        /// Fixed at false for every instance, while OptoHeatSounder keeps the inherited AllowAdd;
        /// nothing else differs between them.
        /// </summary>
        public override bool AllowAdd
        {
            get
            {
                return false;
            }
        }

        public OptoHeatSounderRF()
            : base()
        {
        }

        public OptoHeatSounderRF(int address)
            : base(address)
        {
        }

        public OptoHeatSounderRF(int address, int typeID)
            : base(address, typeID)
        {
        }

        public OptoHeatSounderRF(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
