using System;
using System.Drawing;
using System.Collections.Generic;
using Lorletor.Devices.Common;
using CP = Lorletor.Utils.Cultures;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Technical Timer
    /// </summary>
    public class TechnicalTimer : FireDevice, IInputDevice, IOutputDevice, IIOType
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 23;
        #endregion
        #region IDevice Members -----------------------------------------------
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get { return Properties.Resources.TechnicalTimer; }
        }

        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override System.Drawing.Image DeviceImageBoxed50
        {
            get
            {
                return Properties.Resources.techtimer_boxed50;
            }
        }
        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage16
        {
            get
            {
                return Properties.Resources.techtimer16;
            }
        }

        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage32
        {
            get
            {
                return Properties.Resources.techtimer32;
            }
        }
        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage64
        {
            get
            {
                return Properties.Resources.techtimer64;
            }
        }
        /// <summary>
        /// Property to determine what state device is in
        /// </summary>
        public override Device.DeviceState State
        {
            get
            {
                // Zero is a fault outright. It would also fail the OK test, which needs both
                // global bits set.
                if (this.AnalogueValue0 == 0)
                    return DeviceState.Fault;
                //Check for faults
                if (((this.AnalogueValue0 & (MCPFAULTFLAG | DETECTORFAULTFLAG | SOUNDERFAULTFLAG | MAINSFAULTFLAG)) > 0))
                {
                    // Fault bits take precedence, so any fault bit alongside an alarm bit reports
                    // FAULT. Mains failure counts as a fault here.
                    return DeviceState.Fault;
                }
                else if (((this.AnalogueValue0 & (MCPALARMFLAG | DETECTORALARMFLAG)) > 0))
                {
                    return DeviceState.Alarm;
                }
                else if (this.AnalogueValue0 == (GLOBALALARM | GLOBALFAULT))
                {
                    // OK only for the exact value with both global bits set and nothing else. Any
                    // other value, such as one with only GLOBALALARM clear, reports FAULT.
                    return DeviceState.OK;
                }
                else
                    return DeviceState.Fault;
            }
        }

        /// <summary>
        /// Property to return a string describing the current status
        /// </summary>
        public override string StatusText
        {
            get
            {
                // The same exact-match test as State keeps the OK text and the OK state together.
                if (this.AnalogueValue0 == (GLOBALALARM | GLOBALFAULT))
                    return Properties.Resources.DevStateOK;

                // The output always starts with the Flags heading. Global fault and global alarm
                // are added when their bit is clear, because those two bits are active-low. For
                // example, GLOBALFAULT set with GLOBALALARM clear gives the Flags heading and the
                // GlobalAlarm text.
                List<string> status = new List<string>();
                status.Add(Properties.Resources.Flags);

                if ((this.AnalogueValue0 & MCPFAULTFLAG) > 0)
                    status.Add(Properties.Resources.McpFault);
                if ((this.AnalogueValue0 & DETECTORFAULTFLAG) > 0)
                    status.Add(Properties.Resources.DetectorFault);
                if ((this.AnalogueValue0 & SOUNDERFAULTFLAG) > 0)
                    status.Add(Properties.Resources.SounderFault);
                if ((this.AnalogueValue0 & GLOBALFAULT) == 0) // note NOT bit set is a fault
                    status.Add(Properties.Resources.GlobalFault);

                if ((this.AnalogueValue0 & MCPALARMFLAG) > 0)
                    status.Add(Properties.Resources.McpAlarm);
                if ((this.AnalogueValue0 & DETECTORALARMFLAG) > 0)
                    status.Add(Properties.Resources.DetectorAlarm);
                if ((this.AnalogueValue0 & MAINSFAULTFLAG) > 0)
                    status.Add(Properties.Resources.MainsFault);
                if ((this.AnalogueValue0 & GLOBALALARM) == 0) // note NOT bit set is an alarm
                    status.Add(Properties.Resources.GlobalAlarm);

                // Entries are joined with single spaces.
                return string.Join(" ", status.ToArray());

            }

        }
        /// <summary>
        /// Gets the max number of inputs
        /// </summary>
        public int MaxInputs
        {
            // Up to three inputs and three outputs. Because FixedIOQty is false, these are limits
            // rather than a fixed count.
            get { return 3; }
        }

        /// <summary>
        /// Gets the maximum number of outputs
        /// </summary>
        public int MaxOutputs
        {
            get { return 3; }
        }

        /// <summary>
        /// Gets a boolean value indicating whether this
        /// device has a fixed IO quantity
        /// </summary>
        public override bool FixedIOQty
        {
            get
            {
                // False marks the IO quantity as variable for this device, within the maxima
                // above.
                return false;
            }
        }
        #endregion //eddef

        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public TechnicalTimer()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public TechnicalTimer(int address)
            : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public TechnicalTimer(int address, int typeID)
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
        public TechnicalTimer(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {

        }
        #endregion

    }
}
//namespace Lorletor.Devices.Fire
