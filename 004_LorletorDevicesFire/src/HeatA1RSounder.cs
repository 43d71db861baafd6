/*
 * Non-RF HeatA1R sounder with TYPEID 34; its name, images, State and input and output counts all
 * come from HeatA1RSounderBase and DetectorSounderBase.
 */
namespace Lorletor.Devices.Fire
{
    public class HeatA1RSounder : HeatA1RSounderBase
    {
        /// <summary>
        /// No constructor here reads this constant; a typeID argument is passed on exactly as
        /// given.
        /// </summary>
        public const int TYPEID = 34;

        public HeatA1RSounder()
            : base()
        {
        }

        public HeatA1RSounder(int address)
            : base(address)
        {
        }

        public HeatA1RSounder(int address, int typeID)
            : base(address, typeID)
        {
        }

        public HeatA1RSounder(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
