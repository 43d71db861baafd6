using System.Drawing;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Class to represent a Fan Controller
    /// </summary>
    public class FanController : FireDevice
    {
        #region Types ---------------------------------------------------------
        /// <summary>
        /// Controller models. sToString must gain a case for any member added here.
        /// </summary>
        public enum FCTYPE
        {
            DF6001, //FCTYPEonedfans
            DF6002  //FCTYPEtwodfans
        }//eof enum

        #endregion //type
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Size and count limits for this controller type.
        /// </summary>
        public const int MAX_CHANNELS = 6;
        public const int MAX_TEXT_LEN = 25;
        public const int MAX_PASS_LEN = 25;
        public const int MAX_ADDRESS	= 40;
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 21;
        #endregion //const
        #region IDevice Members -----------------------------------------------
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get
            {
                return Properties.Resources.AssociatedController;
            }
        }
        
        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override System.Drawing.Image DeviceImageBoxed50
        {
            get
            {
                return Properties.Resources.fancontroller_boxed50;
            }
        }

        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage16
        {
            get
            {
                return Properties.Resources.fancontroller16;
            }
        }

        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage32
        {
            get
            {
                return Properties.Resources.fancontroller32;
            }
        }

        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage64
        {
            get
            {
                return Properties.Resources.fancontroller64;
            }
        }

        /// <summary>
        /// Property to determine what state device is in
        /// </summary>
        public override Device.DeviceState State
        {
            get
            {
                // Zero is the only fault reading. Every other value, negatives included, reports
                // OK.
                if (AnalogueValue0 == 0)
                {
                    return DeviceState.Fault;
                }
                else
                {
                    return DeviceState.OK;
                }
            }
        }
        /// <summary>
        /// Property to return a string describing the current status
        /// </summary>
        public override string StatusText
        {
            get
            {
                // The raw reading is shown as a panel number. For example, a reading of 3 formats
                // the PanelNumber text with 3. A zero reading shows panel 0 while State reports
                // Fault.
                return string.Format(Properties.Resources.PanelNumber, AnalogueValue0);
            }
        }
        /// <summary>
        /// Indicates whether cause and effects are to be uploaded with this
        /// device if they exist
        /// </summary>
        public override bool UploadCauseAndEffect
        {
            get
            {
                // Cause and effect entries for this device are not uploaded, even if they exist.
                return false;
            }
        }

        /// <summary>
        /// Indicates whether cause and effects can be edited
        /// in the Dallatia.Devices.FireManager
        /// </summary>
        public override bool AllowEditCauseAndEffect
        {
            get
            {
                // Cause and effect entries for this device cannot be edited.
                return false;
            }
        }
        #endregion //eddef
        #region Implementation Static -----------------------------------------------------
            /// <summary>
            /// Returns the model text. Any FCTYPE value outside the two named members returns an
            /// empty string rather than throwing.
            /// </summary>
            public static string sToString(FCTYPE type)	
            {
                switch (type)
                {
                    case FCTYPE.DF6001: return "DF6001";
                    case FCTYPE.DF6002: return "DF6002";
                }//eo-siwtch

                return string.Empty;
	        }//eof func

        #endregion 

        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public FanController()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public FanController(int address) : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public FanController(int address, int typeID) : base(address, typeID)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        /// <param name="av0"></param>
        /// <param name="av1"></param>
        public FanController(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
            
        }
        #endregion //ctor
    }
}
