using Lorletor.Devices.Common;
using CP = Lorletor.Utils.Cultures;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Class to represent a sounder/csonder base
    /// </summary>
    public class ChineseOutput : EnumeratingFireDevice, IOutputDevice, ISounderType
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 26;

        /// <summary>Codes of AnalogueValue0.</summary>
        public enum Out4140 : int
        {
            OK = 20,
            PULSE = 30,
            CONT = 40,
        }
        #endregion
        #region IDevice Members
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get { return Properties.Resources.ChineseOutput; }
        }

        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override System.Drawing.Image DeviceImageBoxed50
        {
            get
            {
                return Properties.Resources.coutput_boxed50;
            }
        }
        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage16
        {
            get
            {
                return Properties.Resources.coutput16;
            }
        }

        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage32
        {
            get
            {
                return Properties.Resources.coutput32;
            }
        }
        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage64
        {
            get
            {
                return Properties.Resources.coutput64;
            }
        }

        /// <summary>
        /// Property to return a string describing the current status
        /// </summary>
        public override string StatusText
        {
            get
            {
                // The match is exact on 20, 30 and 40. Every other reading, including 0, shows
                // fault text.
                if (this.AnalogueValue0 == 20)
                {
                    return Properties.Resources.DevStateOK;
                }
                else if (this.AnalogueValue0 == 30)
                {
                    // A reading of 30 is pulsing output and 40 is continuous. Both map to ALARM in
                    // the state table.
                    return Properties.Resources.DevStatePulsing;
                }
                else if (this.AnalogueValue0 == 40)
                {
                    return Properties.Resources.DevStateContinuous;
                }
                else
                {
                    return Properties.Resources.DevStateFault;
                }
            }

        }

        /// <summary>
        /// Gets the maximum number of outputs
        /// </summary>
        public int MaxOutputs
        {
            // A single output, with no input interface.
            get { return 1; }
        }
        #endregion //eddef
        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public ChineseOutput()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public ChineseOutput(int address) : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public ChineseOutput(int address, int typeID) : base(address, typeID)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        /// <param name="av0"></param>
        /// <param name="av1"></param>
        public ChineseOutput(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {

        }
        #endregion
        #region Implementation Member Functions -------------------------------------
        /// <summary>
        /// overridable
        /// </summary>
        protected override void xLoadStates()
        {
            // The table uses Out4140 members while the text switch uses literals. Both must name
            // the same codes, or the state and the text will disagree.
            this.States[(int)Out4140.OK] = DeviceState.OK;
            // Pulsing and continuous both report ALARM. Only OK is a quiet state.
            this.States[(int)Out4140.PULSE] = DeviceState.Alarm;
            this.States[(int)Out4140.CONT] = DeviceState.Alarm;
        }
        #endregion
    }
}
