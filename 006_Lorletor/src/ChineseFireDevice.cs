/*
 * Common base for the fire device kinds, handing raw bytes to DeviceI.
 */
namespace Lorletor
{
    public abstract class ChineseFireDevice
        : DeviceI
    {
        protected ChineseFireDevice(byte[] bs)
            : base(bs)
        { }
    }
}
