/*
 * RF opto sounder with TYPEID 28; it shares OptoSounderBase's name and images and changes only
 * AllowAdd.
 */
namespace Lorletor.Devices.Fire
{
    public class OptoSounderRF : OptoSounderBase
    {
        public const int TYPEID = 28;

        /// <summary>
        /// Always false, whereas OptoSounder inherits AllowAdd unchanged; the two types differ in
        /// nothing else.
        /// </summary>
        public override bool AllowAdd
        {
            get
            {
                return false;
            }
        }

        public OptoSounderRF()
            : base()
        {
        }

        public OptoSounderRF(int address)
            : base(address)
        {
        }

        public OptoSounderRF(int address, int typeID)
            : base(address, typeID)
        {
        }

        public OptoSounderRF(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
