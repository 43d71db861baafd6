using System.Drawing;
using Lorletor.Devices.Common;
using CP = Lorletor.Utils.Cultures;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Class to represent a Beam Detector
    /// </summary>
    public class BeamDetector : EnumeratingFireDevice, IInputDevice
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 15;

        /// <summary>Codes of AnalogueValue0.</summary>
        public enum BeamStates : int
        {
            SETTLEFAIL = 4,
            BEAMOBSCURED = 5,
            AGCEXCEEDED = 6,
            AGCDEC = 19,
            NORMAL = 20,
            AGCINC = 21,
            PREALARM = 55,
            ALARM = 60,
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
                return Properties.Resources.BeamDetector;
            }
        }

        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override System.Drawing.Image DeviceImageBoxed50
        {
            get 
            {
                return Properties.Resources.beam_boxed50;
            }
        }

        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage16
        {
            get 
            {
                return Properties.Resources.beam16;
            }
        }

        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage32
        {
            get 
            {
                return Properties.Resources.beam32;
            }
        }

        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage64
        {
            get
            {
                return Properties.Resources.beam64;
            }
        }

        /// <summary>
        /// Property to return a string describing the current status
        /// </summary>
        public override string StatusText
        {
            get
            {
                // The raw value is matched exactly against each BeamStates code. The trailing
                // numbers note each code's value.
                switch (this.AnalogueValue0)
                {
                    case (int)BeamStates.SETTLEFAIL: //4
                        return Properties.Resources.BeamSettleFail;
                    case (int)BeamStates.BEAMOBSCURED://5
                        return Properties.Resources.BeamObscured;
                    case (int)BeamStates.AGCEXCEEDED: //6
                        return Properties.Resources.AgcExceeded;
                    // Both AGC adjustments, decrease and increase, sit either side of NORMAL and
                    // read as working states, not faults.
                    case (int)BeamStates.AGCDEC: //19
                        return Properties.Resources.AgcDecrease;
                    case (int)BeamStates.NORMAL: //20
                        return Properties.Resources.DevStateOK;
                    case (int)BeamStates.AGCINC: //21
                        return Properties.Resources.AgcIncrease;
                    case (int)BeamStates.PREALARM: //55
                        return Properties.Resources.DevStatePreAlarm;
                    case (int)BeamStates.ALARM: //60
                        return Properties.Resources.DevStateAlarm;
                    // Every unlisted value, including 0, 1, 2, negatives and anything above 126,
                    // shows as fault text.
                    default: //3,7-54, 56-59, 61-126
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
        /// Gets the default value of Device.IsOpenProtocol 
        /// i.e. when a new device is plotted/added to a panel
        /// </summary>
        public override bool IsOpenProtocol
        {
            get
            {
                return true;
            }
        }
        #endregion //ipdevdef

        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public BeamDetector()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public BeamDetector(int address) : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public BeamDetector(int address, int typeID) : base(address, typeID)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        /// <param name="av0"></param>
        /// <param name="av1"></param>
        public BeamDetector(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {

        }
        #endregion
        #region Implementation Member Functions -------------------------------------
        /// <summary>
        /// This fills the States table indexed by BeamStates values. Keep it in step with the
        /// StatusText switch: every code given a text there should get a state here.
        /// </summary>
        protected override void xLoadStates()
        {
            // Settle failure, obscured beam and exceeded AGC are the three fault codes.
            this.States[(int)BeamStates.SETTLEFAIL] = DeviceState.Fault;
            this.States[(int)BeamStates.BEAMOBSCURED] = DeviceState.Fault;
            this.States[(int)BeamStates.AGCEXCEEDED] = DeviceState.Fault;

            // AGC decrease and increase map to OK, the same as NORMAL, matching their non-fault
            // text.
            this.States[(int)BeamStates.AGCDEC] = DeviceState.OK;
            this.States[(int)BeamStates.NORMAL] = DeviceState.OK;
            this.States[(int)BeamStates.AGCINC] = DeviceState.OK;

            // Pre-alarm keeps its own state rather than being folded into ALARM.
            this.States[(int)BeamStates.PREALARM] = DeviceState.PreAlarm;
            this.States[(int)BeamStates.ALARM] = DeviceState.Alarm;
        }
        #endregion
    }
}
