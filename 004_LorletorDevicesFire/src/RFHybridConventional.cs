using System.Drawing;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Class to represent a RF Hybrid device
    /// </summary>
    public class RFHybridConventional : BinaryFireDevice, IInputDevice, IOutputDevice, IIOType, IRFHybridType
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 17;
        #endregion
        #region IDevice Members -----------------------------------------------
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get { return Properties.Resources.RFHybridConventional; }
        }

        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override System.Drawing.Image DeviceImageBoxed50
        {
            get
            {
                return Properties.Resources.rfhybridconv_boxed50;
            }
        }
        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage16
        {
            get
            {
                return Properties.Resources.rfhybridconv16;
            }
        }

        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage32
        {
            get
            {
                return Properties.Resources.rfhybridconv32;
            }
        }
        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage64
        {
            get
            {
                return Properties.Resources.rfhybridconv64;
            }
        }

        /// <summary>
        /// State in colour
        /// </summary>
        public override Device.DeviceState State
        {
            get
            {
                // Only the low three bits are tested (mask 7 = 1 | 2 | 4). Any of them set means
                // FAULT, and higher bits are ignored. For example, 8 reports OK and 9 reports
                // FAULT. This getter never returns ALARM.
                if ((this.AnalogueValue0 & 7) > 0)
                    return DeviceState.Fault;
                else
                    return DeviceState.OK;

            }
        }
        /// <summary>
        /// Gets the max number of inputs
        /// </summary>
        public int MaxInputs
        {
            // Two inputs and one output.
            get { return 2; }
        }

        /// <summary>
        /// Gets the maximum number of outputs
        /// </summary>
        public int MaxOutputs
        {
            get { return 1; }
        }
        #endregion //eddef
        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public RFHybridConventional()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public RFHybridConventional(int address)
            : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public RFHybridConventional(int address, int typeID)
            : base(address, typeID)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        /// <param name="av0"></param>
        /// <param name="av1"></param>
        public RFHybridConventional(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {

        }
        #endregion
    }
}
//namespace Lorletor.Devices.Fire
