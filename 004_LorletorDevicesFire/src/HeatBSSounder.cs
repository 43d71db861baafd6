/*
 * Non-RF HeatBS sounder with TYPEID 35; its name, images, State and input and output counts all
 * come from HeatBSSounderBase and DetectorSounderBase.
 */
namespace Lorletor.Devices.Fire
{
    public class HeatBSSounder : HeatBSSounderBase
    {
        /// <summary>
        /// No constructor here reads this constant; a typeID argument is passed on as given.
        /// </summary>
        public const int TYPEID = 35;

        public HeatBSSounder()
            : base()
        {
        }

        public HeatBSSounder(int address)
            : base(address)
        {
        }

        public HeatBSSounder(int address, int typeID)
            : base(address, typeID)
        {
        }

        public HeatBSSounder(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
