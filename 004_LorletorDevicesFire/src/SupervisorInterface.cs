using System.Drawing;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Class to represent a monitored input
    /// </summary>
    public class SupervisorInterface : EnumeratingFireDevice, IInputDevice
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 25;
        #endregion //const

        #region IDevice Members -----------------------------------------------
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get
            {
                return Properties.Resources.SupervisorInterface;
            }
        }
        
        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return Properties.Resources.supervisorio_boxed50;
            }
        }
        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override Image DeviceImage16
        {
            get
            {
                return Properties.Resources.supervisorio16;
            }
        }
        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override Image DeviceImage32
        {
            get
            {
                return Properties.Resources.supervisorio32;
            }
        }
        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override Image DeviceImage64
        {
            get
            {
                return Properties.Resources.supervisorio64;
            }
        }
        /// <summary>
        /// Gets the max number of inputs
        /// </summary>
        public int MaxInputs
        {
            // A single input. Unlike the non-fire input, this class is not an ICallPointType.
            get { return 1; }
        }
        #endregion
        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public SupervisorInterface()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public SupervisorInterface(int address) : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public SupervisorInterface(int address, int typeID) : base(address, typeID)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        /// <param name="av0"></param>
        /// <param name="av1"></param>
        public SupervisorInterface(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
            
        }
        #endregion //ctor

        #region Implementation Member Functions -------------------------------------
        /// <summary>
        /// This fills the States table from Ans4 codes. Only the two codes below receive a state
        /// from this method.
        /// </summary>
        protected override void xLoadStates()
        {
            this.States[(int)Ans4.OK] = DeviceState.OK;
            // Ans4.FAULT maps to the ALARM state here, the same mapping the non-fire and MCIM
            // inputs use.
            this.States[(int)Ans4.FAULT] = DeviceState.Alarm;
        }
        #endregion // ifn
    }
}
