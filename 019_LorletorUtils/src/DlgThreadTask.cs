/*
 * Runs a ThreadedTask behind a progress dialog: the task starts when the form is first shown, and
 * a timer (50 ms in the designer) then polls its status. Each poll moves new log entries into the
 * read-only text box, drives the step and stage progress bars, and sets DialogResult once the task
 * is no longer busy. Cancel, OK and closing the form each ask the task to stop with a reason, and
 * the read-only display modes block user closing while the task is busy. When debug output is on,
 * the dialog registers itself as the task's debug logger and unregisters on close.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Lorletor.Utils
{
    public partial class DlgThreadTask: Form, IDebugLog
    {
        /// <summary>
        /// Row 4 of tlpMain holds pnlBottom (see the designer), the panel containing both progress
        /// bars.
        /// </summary>
        private const int EROW_COMPLETE=4;
        /// <summary>
        /// Amount taken off that row's height when the bars are hidden.
        /// </summary>
        private const float MOVE_SIZE=57f;

        private ThreadedTask mTask;
        /// <summary>
        /// Set once OK is clicked so later ticks never show or re-enable the OK button.
        /// </summary>
        private bool mOKClicked;
        /// <summary>
        /// Status from the previous tick; null until the first poll, which is how the reset checks
        /// know to skip.
        /// </summary>
        private TaskControl.CurrentStatus mCurrentStatus;
        /// <summary>
        /// Set by every append and cleared once the text box has been scrolled to the end.
        /// </summary>
        private bool mMoveToEndReq=true;
        /// <summary>
        /// When true, the next tick only clears it, so bars reset to full stay full for one tick.
        /// </summary>
        private bool mFlickering=false;
        private bool mShowDebug;

        public string Title
        {
            get
            {
                return this.Text;
            }
            set
            {
                // Sets both the window caption and the in-form title label.
                this.Text=lblTitle.Text=value;
            }
        }

        public Image TaskIcon
        {
            get
            {
                return imgIcon.Image;
            }
            set
            {
                imgIcon.Image=value;
            }
        }

        public DlgThreadTask(string title,Image icon,ThreadedTask task,bool showDebug)
            : base()
        {
            mTask=task;
            mShowDebug=showDebug;
            if(showDebug)
            {
                task.SetDebugLoggers(new IDebugLog[] { this });
            }

            InitializeComponent();

            this.Title=title;
            this.TaskIcon=icon;
            lblStatus.Text="";

            switch(mTask.DisplayMode)
            {

                case ThreadedTask.DISPLAYMODE.Normal:
                default:
                    btCancel.Enabled=true;
                    break;

                case ThreadedTask.DISPLAYMODE.Readonly:
                    Windows.EnableCross(this,false);  // Cannot close with cross
                    btCancel.Enabled=false;
                    break;

                case ThreadedTask.DISPLAYMODE.Readonly_NoBars:
                    // Hide progress bars, disable cross
                    this.lblStep.Visible=false;
                    this.progStep.Visible=false;
                    this.lblStage.Visible=false;
                    this.progStage.Visible=false;
                    this.tlpMain.RowStyles[EROW_COMPLETE].Height-=MOVE_SIZE;
                    Windows.EnableCross(this,false);  // Cannot close with cross
                    btCancel.Enabled=false;
                    break;
            }

            // Polls once before the form is shown, so status and bars reflect the task's initial
            // state; oldStatus is null here and the timer is not yet enabled, so neither the reset
            // nor the completion path runs.
            tmrUpdate_Tick(null,null);
        }

        /// <summary>
        /// May be called from the task's thread; off the UI thread the append is queued with
        /// BeginInvoke. Scrolling to the new line waits for the next tick's xFinishedAppending.
        /// </summary>
        public void PrintDebugLine(string line)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                    {
                        xAppendLogEntry("*DEBUG* "+line);
                    }));
                return;
            }
            xAppendLogEntry("*DEBUG* "+line);
        }

        private void xUpdateStepStageText()
        {
            // A maximum of 0 takes the "None" text, so xToPercent is never called with a zero
            // divisor.
            if(this.progStep.Maximum==0)
            {
                this.lblStep.Text=Properties.Resources.CurrentRecordPercentNone;
            }
            else
            {
                this.lblStep.Text=String.Format(Properties.Resources.CurrentRecordPercent,
                    xToPercent(this.progStep.Value,this.progStep.Maximum));
            }

            if(this.progStage.Maximum==0)
            {
                this.lblStage.Text=Properties.Resources.TotalRecordsPercentNone;
            }
            else
            {
                this.lblStage.Text=String.Format(Properties.Resources.TotalRecordsPercent,
                    xToPercent(this.progStage.Value,this.progStage.Maximum));
            }
        }

        private void xAppendLogEntry(string line)
        {
            // Only appends; scrolling is deferred so a batch of entries in one tick scrolls once.
            this.txtOutput.AppendText(line+Environment.NewLine);
            mMoveToEndReq=true;
        }

        private void xFinishedAppending()
        {
            if(mMoveToEndReq)
            {
                mMoveToEndReq=false;
                this.txtOutput.SelectionStart=this.txtOutput.Text.Length;
                this.txtOutput.ScrollToCaret();
            }
        }

        /// <summary>
        /// Decimal rounding to even at the midpoint: value 1, max 8 gives 12.5, shown as 12; value
        /// 1, max 3 gives 33.33, shown as 33.
        /// </summary>
        private decimal xToPercent(int value,int max)
        {
            return Math.Round((decimal)value/(decimal)max*100m,0);
        }

        private void DlgThreadTask_Shown(object sender,EventArgs e)
        {
            // The task starts only once the form is visible, and polling starts with it.
            mTask.Start();
            tmrUpdate.Start();
        }

        private void tmrUpdate_Tick(object sender,EventArgs e)
        {
            if(mFlickering)
            {
                mFlickering=false;
                return;
            }

            // Kept so this tick can compare stage ID and stage progress against the previous poll.
            TaskControl.CurrentStatus oldStatus=mCurrentStatus;
            mCurrentStatus=mTask.Status;
            this.lblStatus.Text=mCurrentStatus.ToString();

            try
            {

                // Read logs
                foreach(TaskControl.LogEntry log in mTask.TakeLogs)
                {
                    xAppendLogEntry(log.ToString());
                }

                // In Readonly_NoBars the bars stay hidden; otherwise the step bar follows
                // ShowSteps, and the stage label and bar move between Top 34 and 5 to make or
                // close its space.
                if(mTask.DisplayMode!=ThreadedTask.DISPLAYMODE.Readonly_NoBars)
                {
                    if(progStep.Visible!=mCurrentStatus.ShowSteps)
                    {
                        if(mCurrentStatus.ShowSteps)
                        {
                            // Move stage down by expected amount, and display step
                            lblStage.Top=34;
                            progStage.Top=34;
                            this.lblStep.Visible=true;
                            this.progStep.Visible=true;
                        }
                        else
                        {
                            // Hide step and move stage up by expected amount
                            this.lblStep.Visible=false;
                            this.progStep.Visible=false;
                            lblStage.Top=5;
                            progStage.Top=5;
                        }
                    }
                }

                // If a new stage or a step/stage reset has been found, "flicker" so that the progress bars are OK
                if(oldStatus!=null)
                {
                    // A new stage while the step bar is short of full: the bar is set to 1 of 1 so
                    // it shows complete before the new stage's values appear.
                    if(mCurrentStatus.CurrentStageID!=oldStatus.CurrentStageID&&
                        progStep.Value<progStep.Maximum)
                    {
                        // If we haven't finished its preceding stage, then start from the beginning for the progress bars
                        progStep.Maximum=1;
                        progStep.Value=1;
                        mFlickering=true;
                    }

                    // If we haven't finished its preceding stage, then start from the beginning for the progress bars
                    if(progStage.Value<progStage.Maximum)
                    {
                        // Stage total changed or stage done went backwards: both bars are set
                        // full, treating the earlier progress as finished.
                        if(mCurrentStatus.StageTotal!=progStage.Maximum||
                            mCurrentStatus.StageDone<progStage.Value)
                        {
                            // If we haven't finished its preceding stage, then start from the beginning for the progress bars
                            progStep.Maximum=1;
                            progStep.Value=1;

                            progStage.Maximum=1;
                            progStage.Value=1;
                            mFlickering=true;
                        }
                    }

                    // On a reset the labels show 100% and real values wait two ticks: this one
                    // returns, the next is skipped by mFlickering, the one after applies them.
                    if(mFlickering)
                    {
                        xUpdateStepStageText();
                        return;
                    }
                }

                // Maximum is set before Value so the new value is checked against the new range.
                this.progStep.Maximum=mCurrentStatus.StepTotal;
                this.progStep.Value=mCurrentStatus.StepDone;

                this.progStage.Maximum=mCurrentStatus.StageTotal;
                this.progStage.Value=mCurrentStatus.StageDone;

                xUpdateStepStageText();

                // OK appears when the task reports SuccessfulActive, but never again after it has
                // been clicked.
                if(mCurrentStatus.SuccessfulActive&&!this.btOK.Visible&&!mOKClicked)
                {
                    this.btOK.Visible=true;
                    this.btOK.Enabled=true;
                }

                // Checking Enabled and then stopping the timer makes this completion block run at
                // most once, and never during the constructor's poll.
                if(!mTask.IsBusyTS&&tmrUpdate.Enabled)
                {
                    // Stop control flag timer
                    tmrUpdate.Stop();

                    xAppendLogEntry(Properties.Resources.Complete);
                    // Only a string FailureResult counts as failure; any other value, including
                    // null, gives OK. Setting DialogResult closes the dialog when it is shown
                    // modally.
                    if(mTask.Result.FailureResult is string)
                    {
                        MessageBox.Show(this,mTask.Result.FailureResult as string,Properties.Resources.TransferFailed,
                            MessageBoxButtons.OK,MessageBoxIcon.Warning);
                        this.DialogResult=DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult=DialogResult.OK;
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early flicker return, so appended lines are
                // always scrolled into view.
                xFinishedAppending();
            }
        }

        private void btCancel_Click(object sender,EventArgs e)
        {
            // Try to finish our 'aborting' process...
            if(mTask.IsBusyTS)
            {
                mTask.Stop(TaskControl.STOPREASON.Cancel);
                this.tmrUpdate.Stop();
            }
            this.DialogResult=DialogResult.Cancel;
        }

        private void DlgThreadTask_FormClosed(object sender,FormClosedEventArgs e)
        {
            // A form closed while the task is still busy, for example by the cross in Normal mode,
            // cancels the task.
            if(mTask.IsBusyTS)
            {
                mTask.Stop(TaskControl.STOPREASON.Cancel);
                this.tmrUpdate.Stop();
                this.DialogResult=DialogResult.Cancel;
            }

            if(mShowDebug)
            {
                // Removes this form as the task's debug logger once it has closed.
                mTask.SetDebugLoggers(null);
            }
        }

        private void btOK_Click(object sender,EventArgs e)
        {
            // Disable our OK button once the task has been asked to finish
            this.mTask.StopAsync(TaskControl.STOPREASON.Success);
            mOKClicked=true;
            this.btOK.Enabled=false;
        }

        private void DlgThreadTask_FormClosing(object sender,FormClosingEventArgs e)
        {
            // Only blocks closing while busy in the read-only modes; in Normal mode the close
            // proceeds and FormClosed cancels the task.
            if(mTask.IsBusyTS)
            {
                if(mTask.DisplayMode==ThreadedTask.DISPLAYMODE.Readonly
                    || mTask.DisplayMode==ThreadedTask.DISPLAYMODE.Readonly_NoBars)
                {
                    // Cannot be closed by the user, only by code supplying success or failure at the end of its operation
                    e.Cancel=true;
                }
            }
        }
    }
}
