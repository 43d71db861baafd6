using System;
using System.Drawing;
using System.Collections.Generic;
using Lorletor.Devices.Common;
using CP = Lorletor.Utils.Cultures;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Class to represent a conv anaologue input
    /// </summary>
    public class ThirdParty_SP40S : FireDevice, IInputDevice, IOutputDevice, IIOType
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 20;

        /// <summary>Bits of AnalogueValue0.</summary>
        public const int FAULTONE = 0x01;
        public const int FAULTTWO = 0x02;
        public const int FAULTTHREE = 0x04;
        public const int ALARMONE = 0x10;
        public const int ALARMTWO = 0x20;
        public const int ALARMTHREE = 0x40;
        #endregion
        #region IDevice Members -----------------------------------------------
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get
            {
                return Properties.Resources.ThirdParty_SP40S;
            }
        }

        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override System.Drawing.Image DeviceImageBoxed50
        {
            get
            {
                return Properties.Resources.sp40s_boxed50;
            }
        }

        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage16
        {
            get
            {
                return Properties.Resources.sp40s16;
            }
        }

        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage32
        {
            get
            {
                return Properties.Resources.sp40s32;
            }
        }

        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage64
        {
            get
            {
                return Properties.Resources.sp40s64;
            }
        }

        /// <summary>
        /// Property to determine what state device is in
        /// </summary>
        public override Device.DeviceState State
        {
            get
            {
                // Zero means no flags, which is OK here, unlike the zone monitor where zero is a
                // fault. Alarm bits are tested before everything else, so a reading with both
                // alarm and fault bits reports ALARM. Any other non-zero value, including unknown
                // bits, reports FAULT.
                if (this.AnalogueValue0 == 0)
                    return DeviceState.OK;
                else if (((this.AnalogueValue0 & (ALARMONE | ALARMTWO | ALARMTHREE)) > 0))
                    return DeviceState.Alarm;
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
                // This is the same zero test as State, so the OK text and the OK state always
                // coincide.
                if (this.AnalogueValue0 == 0)
                    return Properties.Resources.DevStateOK;


                // The Flags heading comes first, then channel faults, then channel alarms, each
                // numbered 1 to 3. For example, FAULTTWO and ALARMONE set gives the heading, the
                // channel 2 fault text and the channel 1 alarm text.
                List<string> status = new List<string>();
                status.Add(Properties.Resources.Flags);

                if ((this.AnalogueValue0 & FAULTONE) > 0)
                    status.Add(string.Format(Properties.Resources.ChannelNFault, 1));
                if ((this.AnalogueValue0 & FAULTTWO) > 0)
                    status.Add(string.Format(Properties.Resources.ChannelNFault, 2));
                if ((this.AnalogueValue0 & FAULTTHREE) > 0)
                    status.Add(string.Format(Properties.Resources.ChannelNFault, 3));

                if ((this.AnalogueValue0 & ALARMONE) > 0)
                    status.Add(string.Format(Properties.Resources.ChannelNAlarm, 1));
                if ((this.AnalogueValue0 & ALARMTWO) > 0)
                    status.Add(string.Format(Properties.Resources.ChannelNAlarm, 2));
                if ((this.AnalogueValue0 & ALARMTHREE) > 0)
                    status.Add(string.Format(Properties.Resources.ChannelNAlarm, 3));

                // A non-zero value with none of the six bits set returns only the Flags heading,
                // while State reports FAULT for it.
                return string.Join(" ", status.ToArray());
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
            // One input and one output, although three channels are reported in the status.
            get { return 1; }
        }
        #endregion //eddef
        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public ThirdParty_SP40S()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public ThirdParty_SP40S(int address)
            : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public ThirdParty_SP40S(int address, int typeID)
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
        public ThirdParty_SP40S(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {

        }
        #endregion
    }
}
