/*
 * RF HeatBS sounder with TYPEID 31; it keeps HeatBSSounderBase's name and images and overrides
 * only AllowAdd.
 */
namespace Lorletor.Devices.Fire
{
    public class HeatBSSounderRF : HeatBSSounderBase
    {
        public const int TYPEID = 31;
        
        /// <summary>
        /// Always false here, whereas HeatBSSounder inherits AllowAdd unchanged; no other member
        /// separates the two types.
        /// </summary>
        public override bool AllowAdd
        {
            get
            {
                return false;
            }
        }

        public HeatBSSounderRF()
            : base()
        {
        }

        public HeatBSSounderRF(int address)
            : base(address)
        {
        }

        public HeatBSSounderRF(int address, int typeID)
            : base(address, typeID)
        {
        }

        public HeatBSSounderRF(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
