using System;
using System.Drawing;
using System.Collections.Generic;
using Lorletor.Devices.Common;
using CP=Lorletor.Utils.Cultures;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Zone Monitor Unit
    /// </summary>
    public class ZoneMonitorUnit : BinaryFireDevice, IInputDevice, IOutputDevice, IIOType, IZMUType
    {
        #region Constants -----------------------------------------------------
        /// <summary>
        /// Type number for this class. The other device classes here use 15, 17 and 19 to 27, so
        /// keep it distinct from those.
        /// </summary>
        public const int TYPEID = 14;
        #endregion
        #region IDevice Members -----------------------------------------------
        /// <summary>
        /// Device's Name
        /// </summary>
        public override string DeviceTypeName
        {
            get { return Properties.Resources.ZoneMonitorUnit; }
        }

        /// <summary>
        /// Gets the big image size 50x50
        /// </summary>
        public override System.Drawing.Image DeviceImageBoxed50
        {
            get
            {

                // The French icon set is used only when the current culture's compare name equals
                // the French one. Every other culture gets the default set. Each image getter
                // below repeats this test, so a new image size has to copy it.
                if (CP.GetCurrentCulture.CompareInfo.Name == CP.GetFrenchFR.CompareInfo.Name)
                {
                    return Properties.Resources.ZMUfr_boxed50;
                }
                else
                {
                    return Properties.Resources.zmu_boxed50;
                }
            }
        }

        /// <summary>
        /// Gets a 16x16 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage16
        {
            get
            {
                if (CP.GetCurrentCulture.CompareInfo.Name == CP.GetFrenchFR.CompareInfo.Name)
                {
                    return Properties.Resources.ZMUfr16;
                }
                else
                {
                    return Properties.Resources.zmu16;
                }
            }
        }

        /// <summary>
        /// Gets a 32x32 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage32
        {
            get
            {
                if (CP.GetCurrentCulture.CompareInfo.Name == CP.GetFrenchFR.CompareInfo.Name)
                {
                    return Properties.Resources.ZMUfr32;
                }
                else
                {
                    return Properties.Resources.zmu32;
                }
            }
        }

        /// <summary>
        /// Gets a 64x64 device image
        /// </summary>
        public override System.Drawing.Image DeviceImage64
        {
            get
            {
                if (CP.GetCurrentCulture.CompareInfo.Name == CP.GetFrenchFR.CompareInfo.Name)
                {
                    return Properties.Resources.ZMUfr64;
                }
                else
                {
                    return Properties.Resources.zmu64;
                }
            }
        }

        /// <summary>
        /// Property to determine what state device is in
        /// </summary>
        public override Device.DeviceState State
        {
            get
            {
                // A zero reading is a fault straight away. It would reach the final FAULT branch
                // anyway, because OK needs both global bits set.
                if (this.AnalogueValue0 == 0)
                    return DeviceState.Fault;
                //Check for faults
                if (((this.AnalogueValue0 & (MCPFAULTFLAG | DETECTORFAULTFLAG | SOUNDERFAULTFLAG | MAINSFAULTFLAG)) > 0))
                {
                    // Fault bits are tested before alarm bits, so a reading carrying both reports
                    // FAULT, never ALARM. The mains flag counts as a fault here even though the
                    // status text lists it after the alarms.
                    return DeviceState.Fault;
                }
                else if (((this.AnalogueValue0 & (MCPALARMFLAG | DETECTORALARMFLAG)) > 0))
                {
                    return DeviceState.Alarm;
                }
                else if (this.AnalogueValue0 == (GLOBALALARM | GLOBALFAULT))
                {
                    // OK needs an exact match: both global bits set and nothing else. Any extra
                    // bit, or either global bit clear, falls through to FAULT. That includes a
                    // clear GLOBALALARM bit with no other flags.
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
                // This is the same exact-match test as the OK branch of State, so the text and the
                // state agree on what counts as OK.
                if (this.AnalogueValue0 == (GLOBALALARM | GLOBALFAULT))
                    return Properties.Resources.DevStateOK;

                // The list always starts with the Flags heading, then one entry per set or
                // active-low flag, in a fixed order. For example, MCPFAULTFLAG and GLOBALALARM set
                // with GLOBALFAULT clear gives the Flags, McpFault and GlobalFault texts in that
                // order.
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

                // Entries are joined with single spaces. A resource text that contains spaces is
                // not set apart any further.
                return string.Join(" ", status.ToArray());
            }
        }

        /// <summary>
        /// Gets the max number of inputs
        /// </summary>
        public int MaxInputs
        {
            // Two inputs and one output. Callers that size IO for this unit read these fixed
            // counts.
            get { return 2; }
        }

        /// <summary>
        /// Gets the maximum number of outputs
        /// </summary>
        public int MaxOutputs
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
                // New units placed on a panel start with IsOpenProtocol true.
                return true;
            }
        }

        #endregion //ipdevdef
        #region Constructors -----------------------------------------------------
        /// <summary>
        /// initializes the object
        /// </summary>
        public ZoneMonitorUnit()
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        public ZoneMonitorUnit(int address) : base(address)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        public ZoneMonitorUnit(int address, int typeID) : base(address, typeID)
        {
        }

        /// <summary>
        /// initializes the object
        /// </summary>
        /// <param name="address"></param>
        /// <param name="typeID"></param>
        /// <param name="av0"></param>
        /// <param name="av1"></param>
        public ZoneMonitorUnit(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {

        }
        #endregion

    }
}
//namespace Lorletor.Devices.Fire
