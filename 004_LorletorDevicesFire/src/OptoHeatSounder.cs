/*
 * Non-RF opto-heat sounder with TYPEID 33; name, images, State and input and output counts are all
 * inherited from OptoHeatSounderBase and DetectorSounderBase.
 */
namespace Lorletor.Devices.Fire
{
    public class OptoHeatSounder : OptoHeatSounderBase
    {
        /// <summary>
        /// The constructors never read this value; a typeID argument is passed on unchanged.
        /// </summary>
        public const int TYPEID = 33;

        public OptoHeatSounder()
            : base()
        {
        }

        public OptoHeatSounder(int address)
            : base(address)
        {
        }

        public OptoHeatSounder(int address, int typeID)
            : base(address, typeID)
        {
        }

        public OptoHeatSounder(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
