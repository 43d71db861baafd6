using System.Drawing;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Class to represent a MCIM
    /// </summary>
    public class MCIMInput : EnumeratingFireDevice, IInputDevice, ICallPointType
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 27;
        #endregion //const

        #region IDevice Members -----------------------------------------------
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get
            {
                return Properties.Resources.MCIMInput;
            }
        }
        
        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return Properties.Resources.mcim_boxed50;
            }
        }

        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override Image DeviceImage16
        {
            get
            {
                return Properties.Resources.mcim16;
            }
        }

        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override Image DeviceImage32
        {
            get
            {
                return Properties.Resources.mcim32;
            }
        }

        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override Image DeviceImage64
        {
            get
            {
                return Properties.Resources.mcim64;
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

        /// <summary>
        /// Gets the default value of Device.IsOpenProtocol 
        /// i.e. when a new device is plotted/added to a panel
        /// </summary>
        public override bool IsOpenProtocol
        {
            get
            {
                // New MCIM inputs placed on a panel start with IsOpenProtocol true.
                return true;
            }
        }

        #endregion
        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public MCIMInput()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public MCIMInput(int address) : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public MCIMInput(int address, int typeID) : base(address, typeID)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        /// <param name="av0"></param>
        /// <param name="av1"></param>
        public MCIMInput(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
            
        }
        #endregion //ctor
        #region Implementation Member Functions -------------------------------------
        /// <summary>
        /// This fills the States table from Ans4 codes. Only OK and FAULT get a state from this
        /// method.
        /// </summary>
        protected override void xLoadStates()
        {
            this.States[(int)Ans4.OK] = DeviceState.OK;
            // Ans4.FAULT is shown as the ALARM state for this input, matching the non-fire and
            // supervisor inputs.
            this.States[(int)Ans4.FAULT] = DeviceState.Alarm;
        }
        #endregion // ifn
    }
}
