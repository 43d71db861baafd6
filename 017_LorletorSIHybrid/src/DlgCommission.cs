/*
 * Runs one HybridTask.DoCommission task in Hybrid, Booster or Rescan mode and lists the devices it
 * reports while it runs. The constructor arranges the group boxes for the mode. In Booster mode it
 * also fills the booster list from the settings while holding the settings lock. btStart_Click
 * creates and starts the task in mCommission. After that, every timer tick calls xUpdateStatus,
 * which moves new results into flpDevices and, once the task is no longer busy, disposes it and
 * sets mCommission back to null. Whether mCommission is null decides which controls xDoDisables
 * enables, and closing the dialog is refused while a task exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Devices.Fire;
using Lorletor.SI.Config;

namespace Lorletor.SI.Hybrid
{
    public partial class DlgCommission
        : Form
    {

        #region Vars.

        /// <summary>
        /// The same settings object is handed to each task, and this dialog locks it while reading
        /// its device list.
        /// </summary>
        SISettings.HybridSettings mSettings;
        HybridCom mCom;

        /// <summary>
        /// Fixed at construction. It chooses both the layout and the arguments passed to the task.
        /// </summary>
        HybridTask.DoCommission.MODE mMode;
        /// <summary>
        /// Holds the running task, or null when idle. xDoDisables, the buttons and FormClosing all
        /// branch on this being null.
        /// </summary>
        HybridTask.DoCommission mCommission;

        #endregion


        #region Init.


        /// <summary>
        /// boosterIndex is the device index to preselect. If no booster has that index, the first
        /// booster in the list is selected instead.
        /// </summary>
        public DlgCommission(DlgMain main, SISettings.HybridSettings settings, HybridCom com, HybridTask.DoCommission.MODE mode, int boosterIndex)
        {
            mSettings = settings;
            mCom = com;
            mMode = mode;

            InitializeComponent();
            DlgMain.sApplyStyle(main, this);

            if (mMode == HybridTask.DoCommission.MODE.Booster)
            {
                //Fill in the booster list.

                List<ValueString> lst = new List<ValueString>();
                // Stays at -1 unless a booster with the requested index is found.
                int sel = -1;
                lock (mSettings)
                {
                    foreach (SISettings.DeviceState ds in mSettings.Devices)
                    {
                        // Only devices whose type falls in the booster category are listed. Each
                        // entry's value is the device index, which btStart_Click later casts to
                        // byte.
                        if (RFDevices.sGetCategory((int)ds.Type) == RFDevices.DEVITECATEGORY.Booster)
                        {
                            lst.Add(new ValueString(ds.Index, String.Format(Lorletor.SI.Hybrid.Properties.Resources.BoosterAddressNumber, ds.Address)));
                            if (ds.Index == boosterIndex)
                                sel = lst.Count - 1;
                        }
                    }
                }
                cboBoosters.Items.AddRange(lst.ToArray());

                // Booster mode needs at least one booster, so the constructor throws and the
                // dialog is never shown when the settings contain none.
                if (lst.Count < 1)
                    throw new InvalidOperationException();
                if (sel > -1)
                    cboBoosters.SelectedIndex = sel;
                else
                    cboBoosters.SelectedIndex = 0;
            }

            switch (mMode)
            {
                case HybridTask.DoCommission.MODE.Hybrid:
                    this.Text = Lorletor.SI.Hybrid.Properties.Resources.CommissionToHybrid;
                    this.grpRescanLimit.Visible = false; //less would make no sense and more would only be unnecessary.
                    this.grpBooster.Visible = false;
                    // Both other groups are hidden, so the device list moves up into the slot the
                    // booster group occupied.
                    this.grpDevices.Location = new Point(this.grpDevices.Location.X, this.grpBooster.Location.Y);
                    break;

                case HybridTask.DoCommission.MODE.Booster:
                    this.Text = Lorletor.SI.Hybrid.Properties.Resources.CommissionToBooster;
                    this.grpRescanLimit.Visible = false;
                    // The device list starts 4 pixels below the booster group.
                    this.grpDevices.Location = new Point(this.grpDevices.Location.X, this.grpBooster.Location.Y + this.grpBooster.Height + 4);
                    break;

                case HybridTask.DoCommission.MODE.Rescan:
                    this.Text = Lorletor.SI.Hybrid.Properties.Resources.SystemRescan;
                    this.grpBooster.Visible = false;
                    // The rescan group takes over the booster group's slot, and the device list
                    // goes 4 pixels below it.
                    this.grpRescanLimit.Location = this.grpBooster.Location;
                    this.grpDevices.Location = new Point(this.grpDevices.Location.X, this.grpRescanLimit.Location.Y + this.grpRescanLimit.Height + 4);
                    break;

                default:
                    throw new NotImplementedException("Unknown mode.");
            }

            //Fix size.
            this.grpDevices.Height = this.lblStatus.Location.Y - this.grpDevices.Location.Y - 4;


            xResetDevices();

            // With no task yet, Start and Cancel are enabled. xUpdateStatus does nothing while
            // mCommission is null, so the prompt text below is what the user sees first.
            xDoDisables();
                xUpdateStatus();

            lblStatus.Text = Lorletor.SI.Hybrid.Properties.Resources.ClickStart;
        }

        #endregion


        #region Utils.


        /// <summary>
        /// Shows a modal warning box owned by this dialog.
        /// </summary>
        void xPrintMsg(string msg)
        {
            MessageBox.Show(this, msg, Lorletor.SI.Hybrid.Properties.Resources.GeneralError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        void xPrintMsg(Exception ex)
        {
            xPrintMsg(ex.Message);
        }

        #endregion


        #region Fields.

        #endregion


        #region Properties.

        #endregion


        #region Event handlers.  Form control events.

        /// <summary>
        /// Start, Cancel and both option groups are enabled only while no task exists. Stop needs a
        /// task that reports IsStoppable. The close box follows Cancel, and FormClosing also reads
        /// btCancel.Enabled.
        /// </summary>
        void xDoDisables()
        {
            btStart.Enabled = (mCommission == null);
            btStop.Enabled = (mCommission != null && mCommission.IsStoppable);
            btCancel.Enabled = (mCommission == null);
            Lorletor.Utils.Windows.EnableCross(this, btCancel.Enabled);

            grpBooster.Enabled = (mCommission == null);
            grpRescanLimit.Enabled = (mCommission == null);
        }

        void xUpdateStatus()
        {
            //Update status.
            if (mCommission != null)
            {
                // Refreshed on every tick while a task exists.
                lblStatus.Text = mCommission.Status.ToString();

                // The busy state is read before the results, so a finished task's last results are
                // always taken before it is disposed.
                bool busy = mCommission.IsBusyTS;

                //Check for new results.
                SISettings.DeviceState[] newResults = (SISettings.DeviceState[])mCommission.TakeNewResults();
                // A device reported again has its old control removed and a new one added at the
                // end of the flow. Each index therefore appears once, and the count in the caption
                // does not grow.
                foreach (SISettings.DeviceState ds in newResults)
                {
                    UCDevice ucDev = new UCDevice();
                    ucDev.Settings = ds;
                    ucDev.Selectable = false;

                    //Remove old result with same index.
                    foreach (UCDevice ucDev2 in flpDevices.Controls)
                        if (ucDev2.Settings.Index == ds.Index)
                        {
                            flpDevices.Controls.Remove(ucDev2);
                            break;
                        }


                    flpDevices.Controls.Add(ucDev);
                    grpDevices.Text = String.Format(Lorletor.SI.Hybrid.Properties.Resources.FoundDevicesBracketNumber, flpDevices.Controls.Count);
                }

                //Check if finished.
                string failureResult = null;
                // Once the task reports not busy, the dialog stops showing it as active, disposes
                // it and returns to the idle state.
                if (!busy)
                {
                    //Finished.
                    lblStatus.Text = String.Format(Lorletor.SI.Hybrid.Properties.Resources.TextDashText, Lorletor.SI.Hybrid.Properties.Resources.Finished, mCommission.Status.ToString());
                    // The failure text is read before Dispose, because the task is dropped
                    // immediately afterwards.
                    failureResult = mCommission.Result.FailureResult as string;
                    mCommission.Dispose();
                    mCommission = null;
                    ucBusyAni.Online = false;

                    grpDevices.Text = String.Format(Lorletor.SI.Hybrid.Properties.Resources.FoundDevicesBracketNumber, flpDevices.Controls.Count);

                    //Update.
                    xUpdateStatus();
                }

                //Update controls and dis/en-ables after new results added and so on.
                //N.b., HybridCommission moves into a new MonitorTransmit mode with the last items in it's list and focusword put.
                //MonitorTransmit has quite a wait time after then which cancels and moves on.
                //We will not get MonitorTransmitted messages in .TakeNewResults after the last item until MonitorTransmit
                //  has fully finished.  The Status will stay at 'Creating monitor transmit mode.' for quite a while too.
                xDoDisables();

                // The warning is shown after xDoDisables, so the controls are already back in the
                // idle state while the modal box is open. Later timer ticks find mCommission null
                // and change nothing.
                if (failureResult != null)
                    xPrintMsg(failureResult);
            }
        }

        /// <summary>
        /// The controls are copied to an array first, because disposing a child control removes it
        /// from flpDevices.Controls, which would change the collection during the loop.
        /// </summary>
        void xResetDevices()
        {
            Control[] ctrls = new Control[flpDevices.Controls.Count];
            flpDevices.Controls.CopyTo(ctrls, 0);
            foreach (Control ctrl in ctrls)
                ctrl.Dispose();
            flpDevices.Controls.Clear();

            this.grpDevices.Text = Lorletor.SI.Hybrid.Properties.Resources.Devices;
        }

        #endregion


        #region Buttons.

        /// <summary>
        /// Ignored while a task already exists.
        /// </summary>
        private void btStart_Click(object sender, EventArgs e)
        {
            if (mCommission != null)
                return;
            
            //Create.
            switch (mMode)
            {
                case HybridTask.DoCommission.MODE.Rescan:
                    // The control ranges from 1 to 32, and the task receives one less. For
                    // example, 32 is passed as 31 and 1 as 0.
                    mCommission = new HybridTask.DoCommission(mCom, mSettings, HybridTask.DoCommission.MODE.Rescan, (byte)(this.numRescanRange.Value - Decimal.One));
                    break;
                case HybridTask.DoCommission.MODE.Hybrid:
                    mCommission = new HybridTask.DoCommission(mCom, mSettings, HybridTask.DoCommission.MODE.Hybrid, 0);
                    break;
                case HybridTask.DoCommission.MODE.Booster:
                    // The booster's device index, taken from the selected ValueString.
                    mCommission = new HybridTask.DoCommission(mCom, mSettings, HybridTask.DoCommission.MODE.Booster, (byte)((ValueString)this.cboBoosters.SelectedItem).Value);
                    break;
                default:
                    throw new NotImplementedException("Unknown mode.");
            }

            // Old results are cleared before Start. If anything throws, the task is disposed and
            // set to null so Start can be used again, and the error is shown.
            try
            {
                xResetDevices();
                mCommission.Start();
                ucBusyAni.Online = true;
                xDoDisables();
                xUpdateStatus();
            }
            catch (Exception ex)
            {
                mCommission.Dispose();
                mCommission = null;
                ucBusyAni.Online = false;
                xPrintMsg(ex);
            }
        }

        /// <summary>
        /// This only asks the task to stop. It ends later, and xUpdateStatus notices this when the
        /// task reports not busy.
        /// </summary>
        private void btStop_Click(object sender, EventArgs e)
        {
            if (mCommission == null)
                return;

            mCommission.RequestStop();
        }

        /// <summary>
        /// Closes the dialog with OK, but only while no task exists.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            if (mCommission != null)
                return;

            this.DialogResult = DialogResult.OK;
        }

        #endregion


        /// <summary>
        /// btCancel is disabled exactly while a task exists, so closing is refused during
        /// commissioning.
        /// </summary>
        private void DlgCommission_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!btCancel.Enabled)
                e.Cancel = true;
        }

        /// <summary>
        /// The timer is enabled in the designer, so it polls from construction onwards.
        /// </summary>
        private void tmrPulse_Tick(object sender, EventArgs e)
        {
            xUpdateStatus();

        }
    }
}
