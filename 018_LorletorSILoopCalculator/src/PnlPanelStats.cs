/*
 * Shows a panel's power budget: Calculate adds up standby and alarm current from the panel itself,
 * its loop stat controls, its conventional sounders and its aux boards, works out a battery figure
 * from them, and writes every value into the labels. The public number properties keep nothing in
 * fields; they store text in the labels and their getters read it back with Convert.ToDecimal.
 * UpdateState sets the expanded or collapsed layout and the green or red status, and raises
 * OnHeightChange when the height changes so a container can move the controls around it. Calculate
 * reads CurrentNormal and CurrentAlarm from the loop controls, so those need their own values
 * first.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Lorletor.SI.LoopCalculator
{
    public partial class PnlPanelStats : UserControl, Lorletor.Utils.IExpandable
    {
        #region Constructors and Finalisers

        /// <summary>
        /// Height taken in the constructor once InitializeComponent has sized the control;
        /// UpdateState sets it back when expanding.
        /// </summary>
        private readonly int mFullSize;
        /// <summary>
        /// Starts true, so the first UpdateState call in the constructor shows the full layout.
        /// </summary>
        private bool mIsExpanded = true;
        private Panel mPanel;
        /// <summary>
        /// The last state given to UpdateState; State reads it, and the Expanded setter passes it
        /// back in so the colours stay the same.
        /// </summary>
        private bool mOK = true;
        private int mBatteryStandbyTimeHours;
        private int mBatteryAlarmTimeMins;

        

        /// <summary>
        /// The int is the old height minus the new one, so collapsing from 200 to 31 sends 169 and
        /// expanding back sends -169.
        /// </summary>
        public event Change OnHeightChange;

        #endregion

        public delegate void Change(object sender, int height);

        #region public properties

        /// <summary>
        /// Is the panel Expanded.
        /// </summary>
        public bool Expanded
        {
            get { return mIsExpanded; }
            set
            {
                // UpdateState runs only on a real change. The null reason leaves the current
                // status text in place.
                bool orig = mIsExpanded;
                mIsExpanded = value;
                if (mIsExpanded != orig)
                {
                    UpdateState(mOK, null);
                }
            }
        }

        /// <summary>
        /// Title of the loop
        /// </summary>
        public string Title
        {
            get
            {
                return grpTitle.Text;
            }
            set
            {
                grpTitle.Text = value;
            }
        }

        /// <summary>
        /// Power consumed by the Loop in Standby and Alarm
        /// </summary>
        public decimal BatteryPower
        {
            get
            {
                // The value comes back from the label text, so anything that puts non-numeric text
                // there makes this getter throw.
                return Convert.ToDecimal(txtBatteryPower.Text);
            }
            set
            {
                txtBatteryPower.Text = (value).ToString();
            }
        }

        /// <summary>
        /// Power max that the battery can supply in Standby and Alarm
        /// </summary>
        public decimal BatteryMax
        {
            get
            {
                return Convert.ToDecimal(txtBatteryMax.Text);
            }
            set
            {
                txtBatteryMax.Text = (value).ToString();
            }
        }

        /// <summary>
        /// Total Battery fitted Hours
        /// </summary>
        public int BatteryStandbyTimeHours
        {
            get
            {
                // Calculate copies this from the panel; no label shows it.
                return mBatteryStandbyTimeHours;
            }
            set
            {
                mBatteryStandbyTimeHours = value;
            }
        }

        /// <summary>
        /// Total Battery fitted Minutes
        /// </summary>
        public int BatteryAlarmTimeMins
        {
            get
            {
                return mBatteryAlarmTimeMins;
            }
            set
            {
                mBatteryAlarmTimeMins = value;
            }
        }

        /// <summary>
        /// Like the other current properties below, Calculate sets this without rounding.
        /// </summary>
        public decimal CurrentTotalIdle
        {
            get
            {
                return Convert.ToDecimal(txtTotalCurrentIdle.Text);
            }
            set
            {
                txtTotalCurrentIdle.Text = (value).ToString();
            }
        }

        public decimal CurrentPanelIdle
        {
            get
            {
                return Convert.ToDecimal(txtPanelCurrentIdle.Text);
            }
            set
            {
                txtPanelCurrentIdle.Text = (value).ToString();
            }
        }

        public decimal CurrentAuxBoardIdle
        {
            get
            {
                return Convert.ToDecimal(txtAuxBoardCurrentIdle.Text);
            }
            set
            {
                txtAuxBoardCurrentIdle.Text = (value).ToString();
            }
        }

        public decimal CurrentLoopsIdle
        {
            get
            {
                return Convert.ToDecimal(txtLoopsCurrentIdle.Text);
            }
            set
            {
                txtLoopsCurrentIdle.Text = (value).ToString();
            }
        }

        public decimal CurrentTotalAlarm
        {
            get
            {
                return Convert.ToDecimal(txtTotalCurrentAlarm.Text);
            }
            set
            {
                txtTotalCurrentAlarm.Text = (value).ToString();
            }
        }

        public decimal CurrentPanelAlarm
        {
            get
            {
                return Convert.ToDecimal(txtPanelCurrentAlarm.Text);
            }
            set
            {
                txtPanelCurrentAlarm.Text = (value).ToString();
            }
        }

        public decimal CurrentAuxBoardAlarm
        {
            get
            {
                return Convert.ToDecimal(txtAuxBoardCurrentAlarm.Text);
            }
            set
            {
                txtAuxBoardCurrentAlarm.Text = (value).ToString();
            }
        }

        public decimal CurrentLoopsAlarm
        {
            get
            {
                return Convert.ToDecimal(txtLoopsCurrentAlarm.Text);
            }
            set
            {
                txtLoopsCurrentAlarm.Text = (value).ToString();
            }
        }

        /// <summary>
        /// Total consumpion of the panels sounders
        /// </summary>
        public decimal ConvSounderCurrent
        {
            get
            {
                return Convert.ToDecimal(txtConvSounderCurrent.Text);
            }
            set
            {
                txtConvSounderCurrent.Text = (value).ToString();
            }
        }

        /// <summary>
        /// The Status of the Loop Power
        /// </summary>
        public string Message
        {
            get
            {
                // Holds the OK resource text or the reason for the last failure.
                return lblStatus.Text;
            }
        }

        /// <summary>
        /// The Status of the Loop Power
        /// </summary>
        public PnlLoopStats.STATE State
        {
            get
            {
                // Only two states come out: Fail whenever the last UpdateState call had ok false,
                // otherwise OK.
                if (!mOK)
                {
                    return PnlLoopStats.STATE.Fail;
                }

                return PnlLoopStats.STATE.OK;
            }
        }

        /// <summary>
        /// The Color of the Loop Power
        /// </summary>
        public Color StateColor
        {
            get
            {
                // UpdateState sets this to LightGreen or Red. The constructor calls UpdateState,
                // so the designer's Lime is replaced straight away.
                return lblStatus.BackColor;
            }
        }

        public Panel PanelSettings
        {
            get { return mPanel; }
        }
        #endregion

        #region public methods

        public PnlPanelStats(bool allowExpand, Panel p)
        {
            mPanel = p;

            InitializeComponent();
            // When allowExpand is false the button is hidden, so the user cannot toggle Expanded.
            btOpenClose.Visible = allowExpand;

            Title = mPanel.Name;
            BatteryPower = 0;
            BatteryMax = 0;
            ConvSounderCurrent = 0;
            // This has to come after InitializeComponent and before UpdateState, because
            // UpdateState would shrink the control if it were collapsed.
            mFullSize = Height;
            UpdateState(true, "");
            lblPanelCurrentAlarm.Text = Utils.Translations.Format(lblPanelCurrentAlarm.Text);
            lblPanelCurrentIdle.Text = Utils.Translations.Format(lblPanelCurrentIdle.Text);

            
        }

        public void UpdateState(bool ok, string notOKReason)
        {
            // Every child of grpTitle is shown or hidden here, lblMiniStatus too, so its own
            // visibility has to be set after this loop.
            foreach (Control c in grpTitle.Controls)
            {
                c.Visible = mIsExpanded;
            }

            mOK = ok;
            // Kept so the height-change event fires only when the height really changes.
            int lastHeight = Height;

            if (mIsExpanded)
            {
                Height = mFullSize;
                lblMiniStatus.Visible = false;
                btOpenClose.Text = "-";

            }
            else
            {
                // A collapsed control is a fixed 31 pixels tall.
                Height = 31;
                lblMiniStatus.Visible = true;
                btOpenClose.Text = "+";
                
            }

            if (mOK)
            {
                // Both status labels share one colour, so the small collapsed marker shows the
                // same state.
                lblMiniStatus.BackColor = lblStatus.BackColor = Color.LightGreen;
                lblStatus.ForeColor = Color.Black;
                lblStatus.Text = Properties.Resources.OK;
                lblStatus.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold, GraphicsUnit.Point);
            }
            else
            {
                lblMiniStatus.BackColor = lblStatus.BackColor = Color.Red;
                lblStatus.ForeColor = Color.Black;
                // A null reason keeps the text already shown, for example when only Expanded
                // changes.
                if(notOKReason != null)
                    lblStatus.Text = notOKReason;
                lblStatus.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point);
            }

            // The event fires only if someone has subscribed and the height has changed.
            if(OnHeightChange != null && lastHeight != Height)
            {
                OnHeightChange(this, lastHeight - Height);
            }
        }

        /// <summary>
        /// An empty loopCalcs array gives zero loop current. The panel, sounder and aux board terms
        /// are still added.
        /// </summary>
        public void Calculate(PnlLoopStats[] loopCalcs)
        {
            
            decimal idlePanelAmps = mPanel.AmpsRequirementStandby;
            decimal alarmPanelAmps = mPanel.AmpsRequirementAlarm;

            decimal idleLoopAmps = 0;
            decimal alarmLoopAmps = 0;
            foreach (PnlLoopStats loopCalc in loopCalcs)
            {
                idleLoopAmps += loopCalc.CurrentNormal;
                alarmLoopAmps += loopCalc.CurrentAlarm;
            }

            decimal alarmSounderAmps = 0;
            int sounderCount = 0;
            // Each sounder entry adds AlarmCurrent times Count. Sounders add only to the alarm
            // total, never to the idle one.
            foreach (Device sounder in mPanel.ConvSounders)
            {
                sounderCount += sounder.Count;
                alarmSounderAmps += (sounder.AlarmCurrent * sounder.Count);
            }

            decimal auxBoardIdle = 0;
            decimal auxBoardAlarm = 0;
            // Aux boards add IdleCurrent times Count to idle and AlarmCurrent times Count to
            // alarm.
            foreach (Device dev in mPanel.AuxBoards)
            {
                auxBoardIdle += dev.IdleCurrent * dev.Count;
                auxBoardAlarm += dev.AlarmCurrent * dev.Count;
            }

            decimal totalIdle = idlePanelAmps + idleLoopAmps + auxBoardIdle;
            decimal totalAlarm = alarmPanelAmps + alarmLoopAmps + auxBoardAlarm + (alarmSounderAmps);

            // Standby total current times hours, divided by capacity over 100, with the capacity
            // floored at 1. For capacity 80, 0.5 A and 24 h: 1/0.8 × 0.5 × 24 = 15. A capacity of
            // 0 becomes 1, which multiplies the result by 100.
            decimal batteryPowerStandby = (1M / (Math.Max(1M, mPanel.BatteryCapacity) / 100M) * totalIdle * mPanel.BatteryStandbyTimeHours);
            // Alarm current times 1.75 times the alarm time in hours. The cast stops integer
            // division, which would turn 30/60 into 0. For 2 A and 30 min: 1.75 × 2 × 0.5 = 1.75.
            decimal batteryPowerAlarm = (1.75M * totalAlarm * ((decimal)mPanel.BatteryAlarmTimeMins / 60));

            BatteryStandbyTimeHours = mPanel.BatteryStandbyTimeHours;
            BatteryAlarmTimeMins = mPanel.BatteryAlarmTimeMins;

            // Continuing the example, 15 + 1.75 = 16.75, rounded to 3 decimals.
            BatteryPower = Math.Round(batteryPowerStandby + batteryPowerAlarm, 3);
            BatteryMax = Math.Round(mPanel.MaxBatteryPower, 3);
            ConvSounderCurrent = Math.Round(alarmSounderAmps, 3);

            CurrentPanelIdle = idlePanelAmps;
            CurrentAuxBoardIdle = auxBoardIdle;
            CurrentLoopsIdle = idleLoopAmps;
            CurrentTotalIdle = totalIdle;

            CurrentPanelAlarm = alarmPanelAmps;
            CurrentAuxBoardAlarm = auxBoardAlarm;
            CurrentLoopsAlarm = alarmLoopAmps;
            CurrentTotalAlarm = totalAlarm;

            // The sounder check comes first, so when both limits are exceeded only the sounder
            // message shows. The battery check compares the rounded values read back from the
            // labels.
            if (alarmSounderAmps > mPanel.MaxCurrentSounders)
            {
                UpdateState(false, Properties.Resources.SoundersCurrentTooHigh);
            }
            else if (BatteryPower > BatteryMax)
            {
                UpdateState(false, Properties.Resources.BatteryPowerTooHigh);
            }
            else
            {
                UpdateState(true, null);
            }
        }
        #endregion

        #region events
        private void btOpenClose_Click(object sender, EventArgs e)
        {
            // The Expanded setter calls UpdateState, which resizes the control and may raise
            // OnHeightChange.
            Expanded = !mIsExpanded;
        }
        #endregion
    }
}
