using System.Drawing;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Class to represent a monitored input
    /// </summary>
    public class NonFireInput : EnumeratingFireDevice, IInputDevice, ICallPointType
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 24;
        #endregion //const

        #region IDevice Members -----------------------------------------------
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get
            {
                return Properties.Resources.NonFireInput;
            }
        }
        
        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return Properties.Resources.nonfire_boxed50;
            }
        }
        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override Image DeviceImage16
        {
            get
            {
                return Properties.Resources.nonfire16;
            }
        }
        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override Image DeviceImage32
        {
            get
            {
                return Properties.Resources.nonfire32;
            }
        }
        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override Image DeviceImage64
        {
            get
            {
                return Properties.Resources.nonfire64;
            }
        }
        /// <summary>
        /// Gets the max number of inputs
        /// </summary>
        public int MaxInputs
        {
            // A single input, with no output interface.
            get { return 1; }
        }
        #endregion
        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public NonFireInput()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public NonFireInput(int address) : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public NonFireInput(int address, int typeID) : base(address, typeID)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        /// <param name="av0"></param>
        /// <param name="av1"></param>
        public NonFireInput(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
            
        }
        #endregion //ctor

        #region Implementation Member Functions -------------------------------------
        /// <summary>
        /// This fills the States table from Ans4 codes. Codes not set here get no state from this
        /// method.
        /// </summary>
        protected override void xLoadStates()
        {
            this.States[(int)Ans4.OK] = DeviceState.OK;
            // The code named Ans4.FAULT is shown as the ALARM state for this input, not FAULT.
            // Changing it alters how an active input appears.
            this.States[(int)Ans4.FAULT] = DeviceState.Alarm;
        }
        #endregion // ifn
    }
}
