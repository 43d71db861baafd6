using System.Drawing;
using Lorletor.Devices.Common;
using CP = Lorletor.Utils.Cultures;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Class to represent a conv anaologue input
    /// </summary>
    public class ThirdParty_4to20ma : EnumeratingFireDevice, IInputDevice, IOutputDevice, IIOType
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 19;

        /// <summary>Codes of AnalogueValue0, one bit each.</summary>
        public enum Ans_4to20ma : int
        {
            OK = 0x01,
            ALARM1 = 0x02,
            ALARM2 = 0x04,
            ALARM3 = 0x08,
        }
        #endregion
        #region IDevice Members -----------------------------------------------
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get
            {
                return Properties.Resources.ThirdParty_4to20ma;
            }
        }

        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override System.Drawing.Image DeviceImageBoxed50
        {
            get
            {
                return Properties.Resources.i420mA_boxed50;
            }
        }

        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage16
        {
            get
            {
                return Properties.Resources.i420mA16;
            }
        }

        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage32
        {
            get
            {
                return Properties.Resources.i420mA32;
            }
        }

        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage64
        {
            get
            {
                return Properties.Resources.i420mA64;
            }
        }
        /// <summary>
        /// Property to return a string describing the current status
        /// </summary>
        public override string StatusText
        {
            get
            {
                // The match is exact, not bitwise. Combined bits such as 3 (1 | 2), or 0, fall to
                // the default fault text.
                switch (this.AnalogueValue0)
                {
                    case (1): // OK State
                        return Properties.Resources.DevStateOK;
                    case (2):// Alarm1 State
                        // The first two alarm stages both show as numbered pre-alarms. Only the
                        // third stage reads as a full alarm.
                        return string.Format(Properties.Resources.DevStatePreAlarmN, 1);
                    case (4):// Alarm2 State
                        return string.Format(Properties.Resources.DevStatePreAlarmN, 2);
                    case (8):// Alarm3 State
                        return Properties.Resources.DevStateAlarm;
                    default:// Fault
                        return Properties.Resources.DevStateFault;
                }
            }
        }
        /// <summary>
        /// Gets the max number of inputs
        /// </summary>
        public int MaxInputs
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets the maximum number of outputs
        /// </summary>
        public int MaxOutputs
        {
            // One input feeds up to three outputs, one per alarm stage count.
            get { return 3; }
        }
        #endregion //eddef
        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public ThirdParty_4to20ma()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public ThirdParty_4to20ma(int address)
            : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public ThirdParty_4to20ma(int address, int typeID)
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
        public ThirdParty_4to20ma(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {

        }
        #endregion
        #region Implementation Member Functions -------------------------------------
        /// <summary>
        /// The text switch uses the literals 1, 2, 4 and 8, while this table uses Ans_4to20ma
        /// members. Both must refer to the same codes, or the state and the text will disagree.
        /// </summary>
        protected override void xLoadStates()
        {
            this.States[(int)Ans_4to20ma.OK] = DeviceState.OK;
            // Alarm1 and Alarm2 map to PREALARM and only Alarm3 maps to ALARM, matching the status
            // text.
            this.States[(int)Ans_4to20ma.ALARM1] = DeviceState.PreAlarm;
            this.States[(int)Ans_4to20ma.ALARM2] = DeviceState.PreAlarm;
            this.States[(int)Ans_4to20ma.ALARM3] = DeviceState.Alarm;
        }
        #endregion
    }
}
