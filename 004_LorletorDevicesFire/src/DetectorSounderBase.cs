/*
 * Abstract base for the detector-sounder combinations. It pins State at OK and reports a single
 * input and a single output, while each subclass below supplies the type name and images. All four
 * constructors pass address, type ID and the two analogue values to BinaryFireDevice without
 * change.
 */
namespace Lorletor.Devices.Fire
{
    using Lorletor.Devices.Common;
    public abstract class DetectorSounderBase : BinaryFireDevice, IInputDevice, IOutputDevice, ISounderType
    {
        /// <summary>
        /// Always OK; analogue values never affect it here, unlike the booster and bridge.
        /// </summary>
        public override Device.DeviceState State
        {
            get { return Device.DeviceState.OK; }
        }

        /// <summary>
        /// Always 1, whatever address or type ID the device was built with; MaxInputs below is the
        /// same.
        /// </summary>
        public int MaxOutputs
        {
            get { return 1; }
        }

        public int MaxInputs
        {
            get { return 1; }
        }

        public DetectorSounderBase()
            : base()
        {
        }

        public DetectorSounderBase(int address)
            : base(address)
        {
        }

        public DetectorSounderBase(int address, int typeID)
            : base(address, typeID)
        {
        }

        public DetectorSounderBase(int address, int typeID, int av0, int av1) :
            base(address, typeID, av0, av1)
        {
        }
    }
}
