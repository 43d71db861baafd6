/*
 * RF HeatA1R sounder with TYPEID 30; it shares HeatA1RSounderBase's name and images and changes
 * only AllowAdd.
 */
namespace Lorletor.Devices.Fire
{
    public class HeatA1RSounderRF : HeatA1RSounderBase
    {
        public const int TYPEID = 30;
        
        /// <summary>
        /// Fixed at false for every instance, while HeatA1RSounder keeps the inherited AllowAdd
        /// unchanged; the two types differ in nothing else.
        /// </summary>
        public override bool AllowAdd
        {
            get
            {
                return false;
            }
        }

        public HeatA1RSounderRF()
            : base()
        {
        }

        public HeatA1RSounderRF(int address)
            : base(address)
        {
        }

        public HeatA1RSounderRF(int address, int typeID)
            : base(address, typeID)
        {
        }

        public HeatA1RSounderRF(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
