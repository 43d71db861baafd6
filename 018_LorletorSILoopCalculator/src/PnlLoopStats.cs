namespace Lorletor.SI.LoopCalculator
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Lorletor.Utils;
    using System.Drawing;

    /// <summary>
    /// A User Control that will output the statistics in a nice way of a loop within a panel.
    /// </summary>
    public partial class PnlLoopStats : UserControl, IExpandable
    {
        /// <summary>
        /// Calculated figures are rounded to this many places before display, for example 0.12346 A
        /// shows as 0.123.
        /// </summary>
        public const int DECIMAL_PLACES = 3;
        /// <summary>
        /// Gets or Sets if this control is expanded or not.
        /// </summary>
        public bool Expanded
        {
            get { return mIsExpanded; }
            set
            {
                // The panel is only redrawn when the value really changes, so setting the same
                // value twice causes no layout pass or height event.
                bool old = mIsExpanded;
                mIsExpanded = value;

                if (mIsExpanded != old)
                    /* We care about an exapnsion change, and not just the possibility that it has gone from warning to warning.*/
                    UpdateState(mState, null);
            }
        }

        /// <summary>
        /// Gets or Sets the label that is used to identify this loop.
        /// </summary>
        public string Title
        {
            get { return mTitle; }
            set
            {
                mTitle = value;
                // This reads grpTitle, so Title can only be set after InitializeComponent has run.
                xUpdateTitleAndColor();
            }
        }

        //Holds the title of this control.  i.e. Loop 1
        private string mTitle = "";

        /// <summary>
        /// Gets the number of devices this control is analysing for conflicts/problems.
        /// </summary>
        public int DeviceCount
        {
            // The figure lives only in the label text and is parsed back on each read, so any
            // non-numeric text makes this getter throw.
            get { return Convert.ToInt32(txtDevices.Text); }
            set { txtDevices.Text = value.ToString(); }
        }

        /// <summary>
        /// Gets or Sets how many sounders are on this panel.
        /// </summary>
        public int SounderDeviceCount
        {
            get { return mSounderDevices; }
            set { mSounderDevices = value; }
        }

        /// <summary>
        /// Gets or Sets how many switch monitors are on this panel.
        /// </summary>
        public int IODeviceCount
        {
            get { return mIODevices; }
            set { mIODevices = value; }
        }

        /// <summary>
        /// Gets or Sets how many ZMU devices are on this panel.
        /// </summary>
        public int ZMUDeviceCount
        {
            get { return mZMUDevices; }
            set { mZMUDevices = value; }
        }

        public static readonly decimal DEFAULT_SPUR_END_CURRENT = 0.0015M;

        /// <summary>
        /// Gets or Sets how long the loop is in the panel.
        /// </summary>
        public int CableLength
        {
            get { return Convert.ToInt32(txtCableLength.Text); }
            set { txtCableLength.Text = value.ToString(); }
        }

        /// <summary>
        /// Gets or Sets the voltage drop of the loop.
        /// </summary>
        public decimal VoltageDropNormal
        {
            // The decimal is stored as label text with ToString and parsed back with ToDecimal,
            // both using the current culture, so the round trip keeps its value. Calculate reads
            // these back to test the limits, which means it tests the rounded figures.
            get { return Convert.ToDecimal(txtVoltDropNormal.Text); }
            set { txtVoltDropNormal.Text = value.ToString(); }
        }


        #region Set Values

        /// <summary>
        /// Gets or Sets the voltage drop of the loop.
        /// </summary>
        public decimal VoltageDropAlarm
        {
            get { return Convert.ToDecimal(txtVoltDropAlarm.Text); }
            set { txtVoltDropAlarm.Text = value.ToString(); }
        }

        /// <summary>
        /// Gets or Sets the voltage drop of the loop.
        /// </summary>
        public decimal VoltageDropMax
        {
            get { return Convert.ToDecimal(txtVoltDropMax.Text); }
            set { txtVoltDropMax.Text = value.ToString(); }
        }

        /// <summary>
        /// Gets or Sets the current of the loop.
        /// </summary>
        public decimal CurrentNormal
        {
            get { return Convert.ToDecimal(txtCurrentNormal.Text); }
            set { txtCurrentNormal.Text = value.ToString(); }
        }

        /// <summary>
        /// Gets or Sets the current of the loop.
        /// </summary>
        public decimal CurrentAlarm
        {
            get { return Convert.ToDecimal(txtCurrentAlarm.Text); }
            set { txtCurrentAlarm.Text = value.ToString(); }
        }

        #endregion

        /// <summary>
        /// Gets what status the loop is currently in.
        /// </summary>
        public string Message { get { return lblStatus.Text; } }

        /// <summary>
        /// Gets or Sets whether or not this control is currently highlighted as active.
        /// </summary>
        public bool IsActive
        {
            get { return mIsActive; }
            set
            {
                mIsActive = value;
                xUpdateTitleAndColor();
            }
        }

        //Holds if this control is the currently selected one.
        private bool mIsActive;

        public Panel PanelSettings { get { return mPanel; } }
        public Loop LoopSettings { get { return mLoop; } }
        public Color StateColor { get { return lblStatus.BackColor; } }
        public STATE State { get { return mState; } }

        #region Bar Warnings
        
        public string IdlePercentTitle { get { return pbCurrentNormal.CustomText; } }
        public string IdlePercentText { get { return pbCurrentNormal.CurrentText; } }
        /// <summary>
        /// Calculate only ever gives the bars SolidBrush colours, so this cast holds for the
        /// colours it sets.
        /// </summary>
        public Color IdlePercentColor { get { return ((SolidBrush)pbCurrentNormal.CurrentBrush).Color; } }

        public string AlarmPercentTitle { get { return pbCurrentAlarm.CustomText; } }
        public string AlarmPercentText { get { return pbCurrentAlarm.CurrentText;} }
        public Color AlarmPercentColor { get { return ((SolidBrush)pbCurrentAlarm.CurrentBrush).Color; } }

        public string DevicesPercentTitle { get { return pbAddresses.CustomText; } }
        public string DevicesPercentText { get { return pbAddresses.CurrentText; } }
        public Color DevicesPercentColor { get { return ((SolidBrush)pbAddresses.CurrentBrush).Color; } }

        #endregion

        #region Variables

        /// <summary>
        /// The size of this control when fully expanded.
        /// </summary>
        private readonly int mFullSize;

        /// <summary>
        /// Holds a reference to the panel in which this loop resides.  This holds all our constraints.
        /// </summary>
        private Panel mPanel;

        /// <summary>
        /// A reference in the generic panel to what loop we are representing.
        /// </summary>
        private Loop mLoop;

        /// <summary>
        /// Holds if we are expanded or not.
        /// </summary>
        private bool mIsExpanded = true;

        /// <summary>
        /// Holds the current state of the loop.  Will ensure the calculation of the loop is up to date.
        /// </summary>
        private STATE mState;

        /// <summary>
        /// Holds how many sounders are on this loop.
        /// </summary>
        private int mSounderDevices;
        
        /// <summary>
        /// Holds how many Switch Monitors are on this loop.
        /// </summary>
        private int mIODevices;

        /// <summary>
        /// Holds how many ZMU devices are on this loop.
        /// </summary>
        private int mZMUDevices;
        #endregion

        #region Events

        /// <summary>
        /// Describes a method that will handle the change by changing its height.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="height"></param>
        public delegate void Change(object sender, int height);

        /// <summary>
        /// Fired when the user changes the height of this control on the window.
        /// </summary>
        public event Change OnHeightChange;

        #endregion

        /// <summary>
        /// Initialises this control for the given loop of the given panel.
        /// </summary>
        /// <param name="allowExpand"></param>
        /// <param name="p"></param>
        /// <param name="l"></param>
        public PnlLoopStats(bool allowExpand, Panel p, Loop l)
        {
            mPanel = p;
            mLoop = l;
            /* Initialise the component and add this module to the collection for generic updates.*/
            InitializeComponent();
            
            btOpenClose.Visible = allowExpand;

            // The title must be set after InitializeComponent because its setter writes to
            // grpTitle.
            Title = string.Format(Properties.Resources.LoopNumber, l.Number);

            /*By default, this id 0 configuration*/
            DeviceCount         = 0;
            CableLength         = 0;
            VoltageDropNormal         = 0;
            VoltageDropAlarm    = 0;
            CurrentNormal       = 0;
            CurrentAlarm        = 0;
            VoltageDropMax      = 0;

            /*Reset all the bars*/
            foreach (ProgressBarText pbt in xGetBars(false))
            {
                // Zero maximum, minimum and value give every bar an empty start until Calculate
                // runs. mFullSize must be captured below before the first UpdateState call,
                // because UpdateState sizes the control from it.
                pbt.Maximum =                  
                    pbt.Minimum = 
                    pbt.Value = 0;
                pbt.Font = this.Font;
            }

            /*Record the full height of this user control*/
            mFullSize = Height;

            //We are OK upon starting up.
            UpdateState(STATE.OK, string.Empty);
        }

        #region Management

        /// <summary>
        /// Calculates the loop statistics and returns the currents per device.
        /// </summary>
        public List<DeviceResult> Calculate()
        {
            /*Step 1: Calculate the Idle and Alarm Current.*/
            int deviceCount = 0;
            int cableLength = mLoop.LengthToFirst;
            decimal currentIdle = 0;
            decimal currentAlarm = 0;
            decimal maxDropPerItem = 0;
            int aux_spurDevices0, aux_spurDevices1, ledsMaxIlluminated = 0;
            decimal ledIdle, ledMax, ledExtra;
            List<DeviceResult> ret = new List<DeviceResult>();
            // Index 0 is the cable from the panel to the first device and index x + 1 is the cable
            // after device x. That gives one more segment than there are devices, so the loop can
            // close back to the panel.
            decimal[] lineLengths = new decimal[mLoop.Devices.Count + 1];
            lineLengths[0] = mLoop.LengthToFirst;
            // startVoltages ends up holding the idle voltage at each device and endVoltages the
            // alarm voltage. Both start at the loop supply voltage.
            decimal[] startVoltages = new decimal[mLoop.Devices.Count], endVoltages = new decimal[mLoop.Devices.Count];
            decimal[] deviceIdleCurrents = new decimal[mLoop.Devices.Count], deviceAlarmCurrents = new decimal[mLoop.Devices.Count];
            List<KeyValuePair<int, decimal>> spurDevicesLedCurrent = new List<KeyValuePair<int, decimal>>();
            List<int> spurDevicesLedResult = new List<int>();
            int[] firstResults = new int[mLoop.Devices.Count];
            int ioCount = 0, sndrCount = 0, zmuCount = 0;
            for (int x = 0; x < mLoop.Devices.Count; x++)
            {
                startVoltages[x] = mLoop.Voltage;
                endVoltages[x] = mLoop.Voltage;
                deviceIdleCurrents[x] = 0;
                deviceAlarmCurrents[x] = 0;
                lineLengths[x + 1] = mLoop.Devices[x].LengthToNext;
                firstResults[x] = ret.Count;
                // A Device entry with Count greater than one stands for that many identical
                // devices. Each repeat adds its currents to the totals and to that entry's
                // per-device slot, and adds its own DeviceResult.
                for (int y = 0; y < mLoop.Devices[x].Count; y++)
                {
                    Device d = mLoop.Devices[x];
                    deviceCount++;
                    xGetCurrent(d, out ledIdle, out ledMax, out ledExtra, out aux_spurDevices0, out aux_spurDevices1);
                    // Only devices of type 14 feed ledsMaxIlluminated, which is later tested
                    // against MaxZMUDevices.
                    if (d.Type == 14)
                    {
                        /*Holds the last element this will be on, for line calc purposes.*/
                        ledsMaxIlluminated = Math.Max(ledsMaxIlluminated, aux_spurDevices0);
                        ledsMaxIlluminated = Math.Max(ledsMaxIlluminated, aux_spurDevices1);
                    }
                    // The extra LED current is left out of the alarm sum here. It is added below
                    // for only as many spurs as the loop has LEDs illuminated.
                    if (ledExtra > 0) 
                    {
                        spurDevicesLedCurrent.Add(new KeyValuePair<int, decimal>(x, ledExtra));
                        spurDevicesLedResult.Add(ret.Count);
                    }
                    currentIdle         += ledIdle;
                    currentAlarm        += ledMax;
                    maxDropPerItem      = Math.Max(maxDropPerItem, d.VoltageLow);
                    // The total length grows by LengthToNext once per repeat of the entry, while
                    // lineLengths holds that length once per entry.
                    cableLength         += d.LengthToNext;

                    //Record for line impedance
                    deviceIdleCurrents[x] += ledIdle;
                    deviceAlarmCurrents[x] += ledMax;

                    #region Profile

                    if (d.IsSounder)
                        sndrCount++;

                    if (d.IsIO)
                        ioCount++;

                    if (d.IsZMU)
                        zmuCount++;

                    #endregion

                    /*Save the results*/
                    DeviceResult result = new DeviceResult(mLoop.Devices[x], ledIdle, ledMax);
                    mLoop.Devices[x].Results = result;
                    ret.Add(result);
                }
            }
            
            /*Add the panel currents if available.*/
            if (deviceCount > 0)
            {
                // An empty loop shows zero current, because the panel's loop signal current is
                // only added when at least one device is present.
                currentIdle += LoopSettings.LoopSignalCurrent;
                currentAlarm += LoopSettings.LoopSignalCurrent;
            }

            #region Spur Voltage Calculations
            /*Spur Voltages first.  Note that the loop devices need to be self-sufficient in their drawn current, but must count towards the per-device currents on the cables.*/
            decimal spurSplit;
            int j;
            
            // The 'loop signal' current gets split across all the items on the line, rather than added to one device.
            // Left as an array to minimise effort required in updating all the maths
            if (deviceIdleCurrents.Length > 0)
            {
                // The signal current is spread evenly over the device entries for the cable-drop
                // maths. For example, 0.02 A over 4 entries adds 0.005 A to each. The length check
                // avoids dividing by zero on an empty loop.
                spurSplit = mLoop.LoopSignalCurrent / deviceIdleCurrents.Length;
                for (j = 0; j < deviceIdleCurrents.Length; j++)
                {
                    deviceAlarmCurrents[j] += spurSplit;
                    deviceIdleCurrents[j] += spurSplit;
                }
            }
            
            if (mLoop.LEDsIlluminated > 0 && spurDevicesLedCurrent.Count > 0)
            {
                // This is the step between spurs whose LED current is counted, with a minimum of
                // 1. For example, 6 LED spurs and 3 illuminated LEDs give a step of 2, so entries
                // 0, 2 and 4 are counted. The outer check avoids dividing by zero LEDs.
                decimal spurSplitLED = (decimal)spurDevicesLedCurrent.Count / mLoop.LEDsIlluminated;
                if (spurSplitLED <= 1) { spurSplitLED = 1; /*Minimum of 1*/ }
                decimal linePoint = 0;
                // linePoint is truncated to pick an entry. A step of 1.5 picks 0, 1, 3 and 4. The
                // loop stops at LEDsIlluminated picks or at the end of the list, whichever comes
                // first.
                for (int n = 0; n < mLoop.LEDsIlluminated && (int)linePoint < spurDevicesLedCurrent.Count; n++)
                {
                    int p = (int)linePoint;
                    deviceAlarmCurrents[spurDevicesLedCurrent[p].Key] += spurDevicesLedCurrent[p].Value;
                    currentAlarm += spurDevicesLedCurrent[p].Value;
                    ret[spurDevicesLedResult[p]].CurrentAlarm += spurDevicesLedCurrent[p].Value;
                    linePoint += spurSplitLED;
                }
            }
            #endregion

            // Two loops of voltage drops
            xCalculateVoltDropsNew(true, mLoop.Voltage, mLoop.CableType.Impedance, (decimal)cableLength, lineLengths, deviceIdleCurrents, ref startVoltages);
            // The same cable model runs twice, once in idle mode and once in alarm mode. Each
            // fills its own array in place with the voltage seen at each device.
            xCalculateVoltDropsNew(false, mLoop.Voltage, mLoop.CableType.Impedance, (decimal)cableLength, lineLengths, deviceAlarmCurrents, ref endVoltages);
            
            /*Calculate the spur drops*/
            decimal spurVoltageIdle = 0M;
            decimal spurVoltageAlarm = 0M;
            for (int x = 0 ; x < mLoop.Devices.Count; x++)
            {
                Device d = mLoop.Devices[x];
                /*Prep the outgoing values as negatives.*/
                decimal spurDropIdle = -1;
                decimal spurDropAlarm = -1;
                if (d.SpurDevices.Count > 0)
                {
                    //Find separate lines.
                    Device[] spurDevices0 = d.SpurDevices.Where(r => r.SpurCableIndex == Device.SPUR_CABLE_0).ToArray();
                    Device[] spurDevices1 = d.SpurDevices.Where(r => r.SpurCableIndex == Device.SPUR_CABLE_1).ToArray();

                    decimal[] voltages_spurIdle = new decimal[] { -1, -1 };
                    decimal[] voltages_spurAlarm = new decimal[] { -1, -1 };

                    if (spurDevices0.Length > 0 && d.SpurCableLength0 > 0)
                    {
                        // The spur drop is measured from the loop supply voltage and starts from
                        // this device's loop voltage. It therefore includes the loop cable drop up
                        // to the host device.
                        voltages_spurIdle[0] = mLoop.Voltage - xCalcLastSpurDeviceVoltage(startVoltages[x], mLoop.CableType.Impedance, spurDevices0, d.SpurCableLength0, d.SpurEndNodeCurrent, false, d.SpurDevicesInAlarm0);
                        voltages_spurAlarm[0] = mLoop.Voltage - xCalcLastSpurDeviceVoltage(endVoltages[x], mLoop.CableType.Impedance, spurDevices0, d.SpurCableLength0, d.SpurEndNodeCurrent, true, d.SpurDevicesInAlarm0);
                    }
                    if (spurDevices1.Length > 0 && d.SpurCableLength1 > 0)
                    {
                        voltages_spurIdle[1] = mLoop.Voltage - xCalcLastSpurDeviceVoltage(startVoltages[x], mLoop.CableType.Impedance, spurDevices1, d.SpurCableLength1, d.SpurEndNodeCurrent, false, d.SpurDevicesInAlarm1);
                        voltages_spurAlarm[1] = mLoop.Voltage - xCalcLastSpurDeviceVoltage(endVoltages[x], mLoop.CableType.Impedance, spurDevices1, d.SpurCableLength1, d.SpurEndNodeCurrent, true, d.SpurDevicesInAlarm1);
                    }

                    for (int y = 0; y < voltages_spurIdle.Length; y++)
                    {
                        // Only measured spur cables take part, and the larger of the two cables is
                        // kept for the device.
                        if (voltages_spurIdle[y] > -1)
                            spurDropIdle = Math.Max(voltages_spurIdle[y], spurDropIdle);
                        if (voltages_spurAlarm[y] > -1)
                            spurDropAlarm = Math.Max(voltages_spurAlarm[y], spurDropAlarm);
                    }
                    if (spurDropIdle > spurVoltageIdle)
                    {
                        spurVoltageIdle = spurDropIdle;
                    }
                    if (spurDropAlarm > spurVoltageAlarm)
                    {
                        spurVoltageAlarm = spurDropAlarm;
                    }
                }
                // Each repeat of the entry has its own result, and all get the entry's spur drops.
                for (int k = 0; k < d.Count; k++)
                {
                    ret[firstResults[x] + k].SpurVoltageDropIdle = spurDropIdle;
                    ret[firstResults[x] + k].SpurVoltageDropAlarm = spurDropAlarm;
                }
            }
            // These track the lowest device voltage in each state. With no devices they stay at
            // the supply voltage, giving a loop drop of 0.
            decimal voltageIdle = mLoop.Voltage, voltageAlarm = mLoop.Voltage;

            for(int w = 0; w < startVoltages.Length; w ++)
            {
                for (int k = 0; k < mLoop.Devices[w].Count; k++)
                    ret[firstResults[w] + k].VoltageDropIdle = mLoop.Voltage - startVoltages[w];
                voltageIdle = Math.Min(voltageIdle, startVoltages[w]);
            }
            
            for (int w = 0; w < endVoltages.Length; w ++)
            {
                for (int k = 0; k < mLoop.Devices[w].Count; k++)
                    ret[firstResults[w] + k].VoltageDropAlarm = mLoop.Voltage - endVoltages[w];
                voltageAlarm = Math.Min(voltageAlarm, endVoltages[w]);
            }

            /*Update the numbers on the panels*/
            DeviceCount = deviceCount;
            SounderDeviceCount = sndrCount;
            IODeviceCount = ioCount;
            ZMUDeviceCount = zmuCount;
            CableLength = cableLength;
            // The reported drop is the worse of the deepest spur end and the lowest loop device.
            // It is rounded before it is compared with VoltageDropMax.
            VoltageDropNormal = Math.Round(Math.Max(spurVoltageIdle, mLoop.Voltage - voltageIdle), DECIMAL_PLACES);
            VoltageDropAlarm = Math.Round(Math.Max(spurVoltageAlarm, mLoop.Voltage - voltageAlarm), DECIMAL_PLACES);
            VoltageDropMax = LoopSettings.MaxVoltDrop;
            CurrentNormal = Math.Round(currentIdle, DECIMAL_PLACES);
            CurrentAlarm = Math.Round(currentAlarm, DECIMAL_PLACES);

            // Each colour threshold is raised by this amount, so a bar exactly at a warning
            // fraction keeps the lower colour. Fractions run from 0 to 1, where 1 means 100%.
            float smallestBarPossible = 0.001f;

            /*Display the loading bars.*/
            foreach (ProgressBarText pbt in xGetBars(false))
            {
                pbt.ResetBarColors();
                /*Green from zero*/
                pbt.AddBarColor(0, Brushes.LightGreen);
                /*Yellow from the low warning, orange from the high warning*/
                pbt.AddBarColor((float)mLoop.LowWarningPercent + smallestBarPossible, Brushes.Yellow);
                pbt.AddBarColor((float)mLoop.HighWarningPercent + smallestBarPossible, Brushes.Orange);
                /*Red over 100%*/
                pbt.AddBarColor((float)1 + smallestBarPossible, Brushes.Red);
            }
            
            //Current Bars override the right to 100% so it shows no overage.
            pbCurrentNormal.SetMaximumSafe((int)(mPanel.MaxCurrentPerLoop * 1000));
            pbCurrentNormal.SetValueSafe((int)(currentIdle * 1000));
            pbCurrentAlarm.SetMaximumSafe((int)(mPanel.MaxCurrentPerLoop * 1000));
            pbCurrentAlarm.SetValueSafe((int)(currentAlarm * 1000));
            // The address bar fills by device count, counting each repeat of an entry.
            pbAddresses.SetMaximumSafe(mLoop.MaxDevices);
            pbAddresses.SetValueSafe(deviceCount);

            /*Determine if we are OK or not from the bars.*/
            STATE s = STATE.OK;
            // reason stays null while s is OK. The bar state is used only when no hard limit below
            // fails. Those limits are tested in order, and only the first one that fails gives the
            // message. The ZMU limit is tested against ledsMaxIlluminated.
            string reason = null;
            // Only the two current bars decide the bar state. The address bar is coloured but
            // cannot raise the state here.
            foreach (ProgressBarText pbt in xGetBars(true))
            {
                // Each bar can only raise the state, never lower it, which relies on the STATE
                // ordering from OK up to Fail. The small allowance above 1 lets a bar at exactly
                // 100% count as a warning rather than a failure.
                float per = pbt.PercentFactor;
                //Allow for floating point imprecision around 100%.
                if (per >= 1.000001)
                {
                    if (s < STATE.Fail)
                    {
                        s = STATE.Fail;
                        reason = Properties.Resources.Overloaded;
                    } 
                } 
                else if (per > ((double)mLoop.HighWarningPercent).sLowerInAcc())
                {
                    if (s < STATE.Warning)
                    {
                        s = STATE.Warning;
                        reason = Properties.Resources.Warning;
                    }
                }
                else if (per > ((double)mLoop.LowWarningPercent).sLowerInAcc())
                {
                    if (s < STATE.Caution)
                    {
                        s = STATE.Caution;
                        reason = Properties.Resources.Caution;
                    }
                }
            }
            
            /*So be overriden by everything else that is technically different.*/
            if (CableLength > mPanel.MaxLoopLength)
                UpdateState(STATE.Fail, Properties.Resources.LoopTooLong);
            else if (CurrentAlarm > mPanel.MaxCurrentPerLoop)
                UpdateState(STATE.Fail, Properties.Resources.AlarmCurrentTooHigh);
            else if (CurrentNormal > mPanel.MaxCurrentPerLoop)
                UpdateState(STATE.Fail, Properties.Resources.CurrentTooHigh);
            else if (VoltageDropNormal > VoltageDropMax)
                UpdateState(STATE.Fail, Properties.Resources.VoltageDropTooHigh);
            else if (VoltageDropAlarm > VoltageDropMax)
                UpdateState(STATE.Fail, Properties.Resources.VoltageDropTooHigh);
            else if (sndrCount > mLoop.MaxSounders)
                UpdateState(STATE.Fail, Properties.Resources.TooManySounders);
            else if (ioCount > mLoop.MaxIOs)
                UpdateState(STATE.Fail, Properties.Resources.TooManyIOs);
            else if (sndrCount + ioCount > mLoop.MaxSounderIOs)
                UpdateState(STATE.Fail, Properties.Resources.TooManySounderIOs);
            else if (deviceCount > mLoop.MaxDevices)
                UpdateState(STATE.Fail, Properties.Resources.TooManyDevices);
            else if (ledsMaxIlluminated > mLoop.MaxZMUDevices)
                UpdateState(STATE.Fail, Properties.Resources.TooManyZMUDevices);
            else
                UpdateState(s, reason);

            return ret;
        }

        /// <summary>
        /// Sets the status of this control to a particular colour and/or status, and collapses the details into a status message if appropriate for anything other than OK.
        /// </summary>
        public void UpdateState(STATE state, string notOKReason)
        {
            // When collapsed, every detail in the group is hidden except the mini status swatch.
            foreach (Control c in grpTitle.Controls)
                if (c != lblMiniStatus)
                    c.Visible = mIsExpanded;
            
            mState = state;
            int oldHeight = Height;

            if (mIsExpanded)
            {
                // The expanded height comes from the size captured in the constructor. The
                // collapsed height is a fixed 31.
                Height = mFullSize;
                lblMiniStatus.Visible = false;
                btOpenClose.Text = "-";
            }
            else
            {
                Height = 31;
                lblMiniStatus.Visible = true;
                btOpenClose.Text = "+";
            }
            
            switch (mState)
            {
                case STATE.Caution:
                    lblMiniStatus.BackColor = lblStatus.BackColor = Color.Yellow;
                    lblStatus.ForeColor = Color.Black;
                    lblStatus.Text = Properties.Resources.Caution;
                    lblStatus.Font = new Font("Microsoft Sans Serif", 18, FontStyle.Bold);
                    break;
                case STATE.Warning:
                    lblMiniStatus.BackColor = lblStatus.BackColor = Color.Orange;
                    lblStatus.ForeColor = Color.Black;
                    lblStatus.Text = Properties.Resources.Warning;
                    lblStatus.Font = new Font("Microsoft Sans Serif", 18, FontStyle.Bold);
                    break;
                case STATE.Fail:
                    lblMiniStatus.BackColor = lblStatus.BackColor = Color.Red;
                    lblStatus.ForeColor = Color.Black;
                    // A null reason keeps the label's existing text. This is why the Expanded
                    // setter can pass null without wiping a failure message.
                    if (notOKReason != null)
                        lblStatus.Text = notOKReason;
                    lblStatus.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
                    break;
                default:
                    lblMiniStatus.BackColor = lblStatus.BackColor = Color.LightGreen;
                    lblStatus.ForeColor = Color.Black;
                    lblStatus.Text = Properties.Resources.OK;
                    lblStatus.Font = new Font("Microsoft Sans Serif", 18, FontStyle.Bold);
                    break;
            }

            // The argument is the old height minus the new height, so it is positive when
            // shrinking. For example, going from 200 to 31 reports 169.
            if (OnHeightChange != null && oldHeight != Height)
                OnHeightChange(this, (oldHeight - Height));

        }

        #endregion

        #region Support
        
        /// <summary>
        /// Returns an array of all of the progress bars on this control.
        /// </summary>
        /// <returns></returns>
        private ProgressBarText[] xGetBars(bool justCurrents)
        {
            // Only the current bars are returned when the state is being judged. All three are
            // returned for colouring and resetting.
            if (justCurrents)
                return new ProgressBarText[] { pbCurrentNormal, pbCurrentAlarm };
            else
                return new ProgressBarText[] { pbCurrentNormal, pbCurrentAlarm, pbAddresses };
        }

        /// <summary>
        /// Calculates and returns the voltage drop required to drive the desired current down 
        /// the described cable in terms of resistance.  Is negative if wired the wrong way.
        /// </summary>
        /// <param name="current"></param>
        /// <param name="resistance"></param>
        /// <returns></returns>
        private decimal xCalcVoltageDrop(decimal current, decimal resistance)
        {            
            // This is Ohm's law, V = I × R. For example, 0.2 A through 5 Ω gives 1 V.
            return (current * resistance);
        }

        /// <summary>
        /// Returns the summed current of this device and any sub devices it contains.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="idle">Idle Current on return.</param>
        /// <param name="alarm">Alarm current on return</param>
        /// <param name="ledExtra">The extra LED current of the device on return.</param>
        /// <param name="spurDevices0">The amount of LEDs illuminated on the first subcable.</param>
        /// <param name="spurDevices1">The amount of LEDs illuminated on the second subcable.</param>
        private void xGetCurrent(Device device, out decimal idle, out decimal alarm, out decimal ledExtra, out int spurDevices0, out int spurDevices1)
        {
            //Configure
            idle = device.IdleCurrent * LoopSettings.CurrentMarkUp;
            alarm = device.AlarmCurrent * LoopSettings.CurrentMarkUp;
            // Only this device's own LED extra is returned. Devices hung off its spurs do not add
            // theirs.
            ledExtra = device.LEDExtraCurrent;
            spurDevices0 = spurDevices1 = 0;

            decimal subIdle, subAlarm;
            // Each spur cable is summed on its own, and spur devices can carry spurs of their own.
            // Those nested currents arrive already multiplied by CurrentMarkUp through the
            // recursive xGetCurrent call.
            Device[] subDevices = device.SpurDevices.Where(r => r.SpurCableIndex == Device.SPUR_CABLE_0).ToArray();
            int subSpurDevices0, subSpurDevices1;

            if (subDevices.Length > 0)
            {
                xGetSpurCurrents(device, subDevices, device.SpurDevicesInAlarm0, true, out subIdle, out subAlarm, out subSpurDevices0, out subSpurDevices1);
                idle += subIdle;
                alarm += subAlarm;

                spurDevices0 += subSpurDevices0;
                spurDevices1 += subSpurDevices1;
            }

            subDevices = device.SpurDevices.Where(r => r.SpurCableIndex == Device.SPUR_CABLE_1).ToArray();
            if (subDevices.Length > 0)
            {
                xGetSpurCurrents(device, subDevices, device.SpurDevicesInAlarm1, false, out subIdle, out subAlarm, out subSpurDevices0, out subSpurDevices1);
                idle += subIdle;
                alarm += subAlarm;

                spurDevices0 += subSpurDevices0;
                spurDevices1 += subSpurDevices1;
            }
        }

        /// <summary>
        /// Calculates the idle and alarm current of the spur of the device.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="subDevices"></param>
        /// <param name="devicesInAlarm"></param>
        /// <param name="spurDevices0"></param>
        /// <param name="spurDevices1"></param>
        private void xGetSpurCurrents(Device device, Device[] subDevices, int devicesInAlarm, bool isSpur0, out decimal idle, out decimal alarm, out int spurDevices0, out int spurDevices1)
        {
            // All outputs start at zero, so an empty spur adds nothing.
            idle = alarm = spurDevices0 = spurDevices1 = 0;
            if (subDevices.Length == 0)
                return;

            int i = 0, totalToProcess = subDevices.Sum(r => r.Count);
            for (int x = 0; x < subDevices.Length; x++)
            {
                decimal subIdle, subAlarm, subLedAlarm;
                int subSpurDevices0, subSpurDevices1;
                xGetCurrent(subDevices[x], out subIdle, out subAlarm, out subLedAlarm, out subSpurDevices0, out subSpurDevices1);

                for(int j = 0 ; j < subDevices[x].Count; j ++)
                {
                    // The last devicesInAlarm devices along the spur draw alarm current and the
                    // rest stay at idle. For example, with 5 devices and 2 in alarm, positions 3
                    // and 4 are alarmed. A count of 0 leaves all devices idle, and a count at or
                    // above the total puts all of them in alarm.
                    bool isAlarmed = i >= totalToProcess - devicesInAlarm;
                    idle += subIdle;
                    alarm += isAlarmed ? subAlarm : subIdle;
                    /*Add our currents for LEDs*/
                    spurDevices0 += subSpurDevices0;
                    spurDevices1 += subSpurDevices1;
                    // The spur counts are attributed to the cable this spur hangs from, while
                    // nested counts are added to the index under which they were returned.
                    if (isSpur0)
                        spurDevices0++;
                    else
                        spurDevices1++;
                    i++;
                }
            }
        }

        /// <summary>
        /// Divides the currentTotal into two values, being the split on each side of a spur.
        /// </summary>
        /// <param name="currentTotal"></param>
        /// <param name="currentA"></param>
        /// <param name="currentB"></param>
        private void xDivideCurrent(decimal currentTotal, decimal cableResistance, decimal lengthA, decimal lengthB, out decimal currentA, out decimal currentB)
        {
            // Lengths are divided by 1000 before being multiplied by cableResistance, so the
            // resistance figure is taken per 1000 length units.
            decimal resistanceA = ((lengthA / 1000) * cableResistance);
            decimal resistanceB = ((lengthB / 1000) * cableResistance);
            decimal resistanceCombined = resistanceA + resistanceB;

            // Two zero-length legs would divide by zero, so the current is split evenly between
            // them instead.
            if (resistanceCombined == 0)
            {
                currentA = currentB = currentTotal / 2;
                return;
            }

            /* The reverse direction current is proportionate to the opposite leg.  Half the resistance, double the current say. */
            currentA = resistanceB / resistanceCombined * currentTotal;
            // Each leg carries a share in proportion to the other leg's resistance. For example,
            // 0.1 A with legs of 100 and 300 gives 0.075 A on A and 0.025 A on B.
            currentB = resistanceA / resistanceCombined * currentTotal;
        }

        /// <summary>
        /// Given a set of idle or alarm currents (summed per device), then calculates voltage drops across a loop.
        /// </summary>
        /// <param name="idleMode"></param>
        /// <param name="currents"></param>
        /// <param name="voltages"></param>
        private void xCalculateVoltDropsNew(bool idleMode, decimal startVoltage, decimal cableResistance, decimal totalCableLength, decimal[] lengths, decimal[] currents, ref decimal[] voltages)
        {
            /* Firstly, split the currents into each split based on how much resistance there */
            decimal[] currentsForward = new decimal[lengths.Length];
            // Each array holds one current per cable segment, matching lengths, which has one more
            // entry than there are devices.
            decimal[] currentsReverse = new decimal[lengths.Length];
            decimal currentTotal = 0;
            decimal lengthTotal = 0;
            decimal remainingLength = totalCableLength;
            
            for (int i = 0; i < currents.Length; i++)
            {
                currentTotal += currents[i];
                lengthTotal += lengths[i];
                // After device i, lengthTotal is the cable out from the panel to it, and
                // remainingLength is the cable from it back round to the panel.
                remainingLength -= lengths[i];
                decimal forward, backward;
                xDivideCurrent(currents[i], cableResistance, lengthTotal, remainingLength, out forward, out backward);

                if (idleMode)
                {
                    // Assume all forward currents down any broken line.  They don't know...
                    for (int x = 0; x < lengths.Length; x++)
                    {
                        // In idle mode the whole device current is charged to the outgoing
                        // segments, up to and including segment i, on the first conductor. The
                        // second conductor carries the forward share up to segment i and the
                        // backward share beyond it.
                        currentsForward[x] += x <= i ? forward + backward : 0;
                        currentsReverse[x] += x <= i ? forward : backward;
                    }
                }
                else
                {
                    // Take into account the reverse and forward resistance
                    for (int x = 0; x < lengths.Length; x++)
                    {
                        // In alarm mode both conductors carry the forward share up to segment i
                        // and the backward share on the segments beyond it.
                        currentsForward[x] += x <= i ? forward : backward;
                        currentsReverse[x] += x <= i ? forward : backward;
                    }
                }
            }
            /* Then, find the drops across the cables for each piece and update accordingly */
            decimal[] dropsForward = new decimal[currentsForward.Length];
            decimal[] dropsForwardTotal = new decimal[currentsForward.Length];
            decimal[] dropsReverseTotal = new decimal[currentsForward.Length];
            decimal[] dropsReverse = new decimal[currentsForward.Length];
            decimal dropForward = 0, dropReverse = 0;

            // The running sums give the drop from the panel through segment i on each conductor.
            for (int i = 0; i < currentsForward.Length; i++)
            {
                /* Do the current drop down each bit of forward wiring */
                dropForward += xCalcVoltageDropFromCableNew(currentsForward[i], lengths[i]);
                dropReverse += xCalcVoltageDropFromCableNew(currentsReverse[i], lengths[i]);
                dropsForwardTotal[i] = dropForward;
                dropsReverseTotal[i] = dropReverse;
            }
            dropForward = 0;
            dropReverse = 0;
            // Running from the far end gives the drop from each segment back to the panel's return
            // side.
            for (int i = currentsForward.Length - 1; i >= 0; i--)
            {
                /* Do the current drop down each bit of forward wiring */
                dropForward += xCalcVoltageDropFromCableNew(currentsForward[i], lengths[i]);
                dropReverse += xCalcVoltageDropFromCableNew(currentsReverse[i], lengths[i]);
                dropsForward[i] = dropForward;
                dropsReverse[i] = dropReverse;
            }
            // Reading index i + 1 is always in range because the segment arrays have one more
            // entry than voltages.
            for (int i = 0; i < voltages.Length; i++)
            {
                /* Simple simple now */
                decimal forwardVoltage = startVoltage - dropsForwardTotal[i] - dropsReverseTotal[i];
                decimal reverseVoltage;
                /* Take this device as the device is on the reverse part of the pair.  */
                if (idleMode)
                    reverseVoltage = startVoltage - dropsForwardTotal[i] - dropsReverse[i + 1];
                else
                    reverseVoltage = startVoltage - dropsForward[i + 1] - dropsReverse[i + 1];

                // Each device is taken to be fed from whichever side of the loop leaves it the
                // higher voltage.
                voltages[i] = Math.Max(forwardVoltage, reverseVoltage);
            }
        }

        /// <summary>
        /// Returns the voltage drop of this device pair.
        /// </summary>
        /// <param name="current"></param>
        /// <param name="cableLength"></param>
        /// <returns></returns>
        private decimal xCalcVoltageDropFromCableNew(decimal current, decimal cableLength)
        {
            // The loop conductors are counted separately by the callers, so the length is not
            // doubled here.
            decimal cableResistance = mLoop.CableType.Impedance * (cableLength / 1000);
            return xCalcVoltageDrop(current, cableResistance);
        }

        /// <summary>
        /// Returns the voltage at the far end of a spur.
        /// </summary>
        /// <param name="startVoltage"></param>
        /// <param name="spurDevices"></param>
        /// <param name="spurLength"></param>
        /// <param name="spurEndNodeCurrent"></param>
        /// <param name="devicesInAlarm"></param>
        /// <returns></returns>
        private decimal xCalcLastSpurDeviceVoltage(decimal startVoltage, decimal cableResistance, Device[] spurDevices, double spurLength, decimal spurEndNodeCurrent, bool isAlarm, int devicesInAlarm)
        {
            //Calculate Total Devices, and spacing
            int totalDevices = 0;
            // Spur devices are assumed to be evenly spaced along the spur. For example, 90 m with
            // 3 devices gives 30 m between each. With no devices the spacing stays 0 and the start
            // voltage is returned unchanged.
            foreach (Device d in spurDevices)
                totalDevices += d.Count;
            decimal spacing = 0;
            if (totalDevices > 0)
                spacing = (decimal)spurLength / totalDevices;

            //Build current dataset for the spur itself in an idle state.
            int deviceIndex = 0;
            decimal[] currentData = new decimal[totalDevices];
            for (int d0 = 0; d0 < spurDevices.Length; d0++)
            {
                Device spurDevice = spurDevices[d0];
                bool thisIsAlarmed = isAlarm;
                // The alarm flag is decided once per Device entry, at the index of its first
                // repeat, so all repeats of an entry share it. Idle runs never alarm any device.
                if (deviceIndex < totalDevices - devicesInAlarm) thisIsAlarmed = false;

                decimal deviceCurrent = (thisIsAlarmed ? spurDevice.AlarmCurrent : spurDevice.IdleCurrent) * LoopSettings.CurrentMarkUp;
                for (int x = 0; x < spurDevice.Count; x++)
                {
                    currentData[deviceIndex] = deviceCurrent;
                    deviceIndex++;
                }
            }

            //Include the end node current in the calculation.
            decimal currentSum = spurEndNodeCurrent;
            //Calculate the currents we have for all of this
            decimal[] currentData2 = new decimal[totalDevices];
            // Each spur segment carries the current of every device beyond it, plus the end node
            // current.
            for (int x = totalDevices - 1; x >= 0; x--)
            {
                currentSum += currentData[x];
                currentData2[x] = currentSum;
            }


            //Run the voltage drops in parallel to the ends.
            decimal voltage = startVoltage;
            // The voltage left at the last device is the start voltage minus the drop on every
            // segment.
            for (int x = 0; x < totalDevices; x++)
            {
                voltage -= xCalcVoltageDropFromSpurCable(currentData2[x], spacing);
            }
            return voltage;
        }

        /// <summary>
        /// Returns the voltage drop of this device pair.
        /// </summary>
        /// <param name="current"></param>
        /// <param name="cableLength"></param>
        /// <returns></returns>
        private decimal xCalcVoltageDropFromSpurCable(decimal current, decimal cableLength)
        {
            decimal cableResistance = mLoop.CableType.Impedance * (cableLength / 1000);
            // The resistance is doubled because the spur current flows out and back over two
            // conductors.
            return xCalcVoltageDrop(current, (cableResistance * 2));
        }
        #endregion

        #region Design
        /// <summary>
        /// Redesigns the title box to appear in selected or not colours.
        /// </summary>
        private void xUpdateTitleAndColor()
        {
            if (mIsActive)
            {
                grpTitle.Text = string.Format(Properties.Resources.LoopActive, mTitle);
                // An active loop gets a pale blue background and the LoopActive title format. An
                // inactive one goes back to transparent.
                BackColor = Color.FromArgb(220, 220, 255);
            }
            else
            {
                grpTitle.Text = mTitle;
                BackColor = Color.Transparent;
            }
        }

        #endregion

        #region Overrides

        private void btOpenClose_Click(object sender, EventArgs e)
        {
            Expanded = !mIsExpanded;
        }

        #endregion


        /// <summary>
        /// A set of possible states that this control could be in.  Each has a different colour 
        /// associated with it.
        /// </summary>
        public enum STATE
        {
            /// <summary>
            /// Keep this order from least to most severe, because Calculate compares states with
            /// &lt; to escalate them.
            /// </summary>
            OK,
            Caution,
            Warning,
            Fail
        }
    }
}
