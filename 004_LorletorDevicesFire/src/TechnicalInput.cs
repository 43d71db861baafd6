using System;
using System.Drawing;
using System.Collections.Generic;
using Lorletor.Devices.Common;
using CP = Lorletor.Utils.Cultures;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Technical Input
    /// </summary>
    public class TechnicalInput : FireDevice, IInputDevice
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. It must differ from the other device classes' TYPEID values.
        /// </summary>
        public const int TYPEID = 22;
        #endregion
        #region IDevice Members -----------------------------------------------
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get { return Properties.Resources.TechnicalInput; }
        }

        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override System.Drawing.Image DeviceImageBoxed50
        {
            get
            {
                return Properties.Resources.techin_boxed50;
            }
        }
        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage16
        {
            get
            {
                return Properties.Resources.techin16;
            }
        }

        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage32
        {
            get
            {
                return Properties.Resources.techin32;
            }
        }
        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage64
        {
            get
            {
                return Properties.Resources.techin64;
            }
        }
        /// <summary>
        /// Property to determine what state device is in
        /// </summary>
        public override Device.DeviceState State
        {
            get
            {
                // Zero is a fault outright. It would also fail the OK test below, which needs both
                // global bits set.
                if (this.AnalogueValue0 == 0)
                    return DeviceState.Fault;
                //Check for faults
                if (((this.AnalogueValue0 & (MCPFAULTFLAG | DETECTORFAULTFLAG | SOUNDERFAULTFLAG | MAINSFAULTFLAG)) > 0))
                {
                    // Fault bits are checked first, so a reading with both fault and alarm bits
                    // reports FAULT. Mains failure is grouped with the faults.
                    return DeviceState.Fault;
                }
                else if (((this.AnalogueValue0 & (MCPALARMFLAG | DETECTORALARMFLAG)) > 0))
                {
                    return DeviceState.Alarm;
                }
                else if (this.AnalogueValue0 == (GLOBALALARM | GLOBALFAULT))
                {
                    // OK only on the exact value with both active-low global bits set and no
                    // others. Every other combination, including a clear GLOBALALARM bit alone,
                    // reports FAULT.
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
                // This matches the OK test in State, so the OK text appears only when State is OK.
                if (this.AnalogueValue0 == (GLOBALALARM | GLOBALFAULT))
                    return Properties.Resources.DevStateOK;

                // The Flags heading is always first. Flags follow in a fixed order: MCP, detector
                // and sounder faults, global fault, then MCP and detector alarms, mains fault and
                // global alarm. The global entries appear when their bit is clear.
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

                // Entries are joined with single spaces into one line.
                return string.Join(" ", status.ToArray());

            }

        }
        /// <summary>
        /// Gets the max number of inputs
        /// </summary>
        public int MaxInputs
        {
            // Input only. This class does not implement IOutputDevice, so it has no output count.
            get { return 1; }
        }
        #endregion //eddef
        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public TechnicalInput()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public TechnicalInput(int address) : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public TechnicalInput(int address, int typeID) : base(address, typeID)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        /// <param name="av0"></param>
        /// <param name="av1"></param>
        public TechnicalInput(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {

        }
        #endregion

    }
}
//namespace Lorletor.Devices.Fire
