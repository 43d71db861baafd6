/*
 * Non-RF opto sounder with TYPEID 32; its name, images, State and input and output counts come
 * from OptoSounderBase and DetectorSounderBase.
 */
namespace Lorletor.Devices.Fire
{
    public class OptoSounder : OptoSounderBase
    {
        /// <summary>
        /// No constructor reads this constant; a typeID argument is passed on as given.
        /// </summary>
        public const int TYPEID = 32;

        public OptoSounder()
            : base()
        {
        }

        public OptoSounder(int address)
            : base(address)
        {
        }

        public OptoSounder(int address, int typeID)
            : base(address, typeID)
        {
        }

        public OptoSounder(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
