/*
 * Abstract device base that only forwards its raw byte array to the DeviceI constructor.
 */
using Lorletor.LoopDevices.Properties;

namespace Lorletor
{
    public abstract class FireDevice : DeviceI
    {
        protected FireDevice(byte[] bs)
            : base(bs)
        { }
    }
}
