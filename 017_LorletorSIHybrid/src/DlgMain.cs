/*
 * Main window for a hybrid unit reached over a serial port: it connects, retrieves and sends
 * settings, runs commands and tests, and shows the unit and its devices in tabbed panels. One
 * settings object is created or taken in the constructor and shared with the connection, the
 * panels and each task, and this class locks it around its reads and writes. Commands sent to the
 * unit go through xRun, which stops background polling, shows the task or dialog modally, updates
 * the hard-reset warning and restarts polling. After each command, the handler calls xUpdateAll to
 * refresh the status bar, the panels and the enabled state of every command. A one-second timer
 * redraws status and devices between commands and drives the flashing.
 */
using System;
using System.Windows.Forms;
using System.IO;

using Lorletor.Utils.Gfx;
using Lorletor.Utils;
using static Lorletor.Utils.TaskControl;
using Lorletor.SI.Config;
using Lorletor.SI.Common;
using static Lorletor.SI.Common.Defines;
using Lorletor.Utils.XML;
using System.Drawing;

namespace Lorletor.SI.Hybrid
{
    public partial class DlgMain : Form
    {
        #region Variables		
        /// <summary>
        /// Public flag that becomes true once a connection succeeds on a port picked through the
        /// settings dialog during Connect; nothing here clears it again.
        /// </summary>
        public bool ShouldSavePort;
        /// <summary>
        /// When true, the constructor hides the window icon and taskbar entry.
        /// </summary>
        private readonly bool mSIMode;
        /// <summary>
        /// Shared with the connection, the three panels and every task; this class takes a lock on
        /// it before touching its fields.
        /// </summary>
        private readonly SISettings.HybridSettings mSettings;
        /// <summary>
        /// Read only in xUpdateDisables, where it decides whether the three enable/disable
        /// separators and the enable/disable buttons and menu items are visible at all.
        /// </summary>
        private readonly bool mTechMode;		// Show technition/commissioning level access
        /// <summary>
        /// Disposed and set to null in FormClosed; every other method assumes it is still set.
        /// </summary>
        private HybridCom mCom;
        /// <summary>
        /// Background poll task; null whenever polling is stopped, including after a disconnect
        /// until the next xRun restarts it.
        /// </summary>
        private HybridTask.DoPollLogEvent mPoll;
        /// <summary>
        /// Last DeviceUpdatesCount seen from the poll task, so the timer redraws devices only when
        /// that count has grown.
        /// </summary>
        private int mPollDeviceUpdateCount;
        /// <summary>
        /// Alternates 0 and 1 on each timer tick to pick the flash phase.
        /// </summary>
        private int mFlashIndex;
        /// <summary>
        /// Log file path; when not null, File.CreateText creates or overwrites that file for the
        /// connection to write to.
        /// </summary>
        private string mLog;
        private readonly string mCompanyTitle;
        /// <summary>
        /// The hard-reset warning label switches between these two colours on alternate ticks.
        /// </summary>
        private Color mHardResetColor1 = Color.Black;
        private Color mHardResetColor2 = Color.Silver;
        #endregion

        #region Construction
        /// <summary>
        /// Order matters here: the connection must exist before InitializeComponent, and the panels
        /// need their Settings before xUpdateAll runs at the end.
        /// </summary>
        public DlgMain (bool siMode, bool techMode, SISettings.HybridSettings settings, string log, Image logo, Image dropBack, Image statusBack, Image topRightBack, Image buttonBack, string companyTitle)
        {   //Init
            mCompanyTitle = companyTitle;
            mSIMode = siMode;
            mTechMode = techMode;
            mLog = log;
            // A null settings argument gives a fresh default settings object, so mSettings is
            // never null afterwards.
            mSettings = settings == null ? new SISettings.HybridSettings() : settings;
            mCom = new HybridCom(mSettings);
            mCom.Log = mLog == null ? null : File.CreateText(mLog);
            //UI
            InitializeComponent();
            // In SI mode the window stays out of the taskbar and shows no icon; standalone mode
            // shows both.
            if (mSIMode)
            {   //Remote SI mode
                ShowIcon = false;
                ShowInTaskbar = false;
            }
            else
            {   //Standalone mode
                ShowIcon = true;
                ShowInTaskbar = true;
            }
            //RTL mods
            tlpTop.RightToLeft = RightToLeft.No;
            mnuMain.RightToLeft = this.RightToLeft;
            tsMain.RightToLeft = this.RightToLeft;
            //Styling
            mnuMain.Renderer = new Utils.MenuStrip(mnuMain.Items);
            tsMain.Renderer = new Utils.BordlessToolStrip();
            //Panels
            pnlDevices.Settings = mSettings;
            pnlDevices.DevicePopupMenu = cmsDevice;
            pnlHybrid.Settings = mSettings;
            pnlStatus.Settings = mSettings;
            // A change of device selection re-runs xUpdateDisables, because several commands
            // depend on a device being selected.
            pnlDevices.OnSelectionChanged += new PanelDevices.SelectionChanged(xSelectionChanged);
            //Tabs
            tabMain.ImageList = ilTabs;
            // Images are added under string keys, and each tab picks its icon by the matching
            // ImageKey.
            ilTabs.Images.Add("welcome", Properties.Resources.hybrid_24);
            tabWelcome.ImageKey = "welcome";
            ilTabs.Images.Add("hybrid", Properties.Resources.hybridprops_24);
            tabHybrid.ImageKey = "hybrid";
            ilTabs.Images.Add("devices", Properties.Resources.devices_24);
            tabDevices.ImageKey = "devices";
            // The welcome title copies the form caption set from resources, and the version label
            // fills the product version into a resource format string.
            lblTitle.Text = this.Text;
            lblVersion.Text = String.Format(Properties.Resources.VersionNumber, Application.ProductVersion.ToString());
            xUpdateAll(true);
			xUpdateStatus();
            // Branding is applied last; it draws onto the passed top-right image, so that image
            // must be a Bitmap.
            xUpdateBranding(logo,dropBack,statusBack,topRightBack,buttonBack);
        }
		#endregion

		#region Dialog Statics
		/// <summary>
		/// Shows only the exception's Message in a warning box owned by the given form.
		/// </summary>
		public static void sPrintMsg(Form dlg, Exception ex)
		{	//Message
			sPrintMsg(dlg, ex.Message);
		}
		public static void sPrintMsg(Form dlg, string msg)
		{	//Message
			MessageBox.Show(dlg, msg, Properties.Resources.GeneralError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
        public static void sApplyStyle(DlgMain main,Form form)
        {
        }

        public static void sApplyStyle(DlgMain main, Control.ControlCollection controls)
        {
        }

        public static void sApplyStyle(DlgMain main, Control ctrl)
        {
        }
		#endregion
		
		#region Private (message)
		private void xPrintMsg(string msg)
		{	//Message
            sPrintMsg(this, msg);
		}
		private void xPrintMsg(Exception ex)
		{	//Message
			xPrintMsg(ex.Message);
		}
		#endregion

		#region Private (tasking)
        /// <summary>
        /// Runs a communication task in a modal progress dialog and returns true only when the task
        /// produced a SuccessResult; returns false on Cancel.
        /// </summary>
        private bool xRun(HybridTask task,bool hardResetReq)
		{	//Run dialog
			try
			{	//Prep
				// Polling is stopped first so that the task and the poll task are never both using
				// the connection.
				xEndPolling();				
                // The last hard-reset time is kept so the code can tell afterwards whether the
                // task performed a hard reset.
                DateTime oldReset = mCom.LastHardReset;
                using (DlgThreadTask dlg = new DlgThreadTask(Properties.Resources.CommunicatingHybrid, Properties.Resources.rfserial_64,task, Defines.AppConfig.DebugMode))
				{	//Process
					if (dlg.ShowDialog(this) == DialogResult.Cancel)
					{	//Cancel
						// On Cancel the hard-reset label is not updated, but the finally block
						// still restarts polling.
						return false;
					}
				}
                // Shows the warning if it was already showing or this run asks for one, unless a
                // hard reset happened meanwhile: with the warning visible, a run that changes
                // LastHardReset hides it, while a run that leaves the time unchanged keeps it
                // visible.
                lblHardResetReq.Visible = (lblHardResetReq.Visible | hardResetReq) && oldReset == mCom.LastHardReset; //If hard reset required and we didnt do one....
				return task.Result.SuccessResult != null;
			}
			finally
			{	//Return to polling
				// Polling restarts on every exit path, including Cancel and exceptions.
				xStartPolling();
			}
		}
		/// <summary>
		/// Same polling and hard-reset handling as the task overload, for dialogs that run their
		/// own tasks; it returns nothing.
		/// </summary>
		private void xRun(Form dlg,bool hardResetReq)
		{	//Run dialog
			try
			{	//Prep
				xEndPolling();
                DateTime oldReset = mCom.LastHardReset;
                if (dlg.ShowDialog(this) == DialogResult.Cancel)
				{	//Cancel
					return;
				}
                lblHardResetReq.Visible = (lblHardResetReq.Visible | hardResetReq) && oldReset == mCom.LastHardReset; //If hard reset required and we didnt do one....
			}
			finally
			{	//Return to polling
				xStartPolling();
			}
		}
		#endregion

        #region Private (update)
        /// <summary>
        /// Places the logo 16 pixels in from the right edge and 3 pixels down: a 400-pixel-wide
        /// background with a 100-pixel logo puts it at x = 284.
        /// </summary>
        private void xUpdateBranding(Image logo, Image dropBack, Image statusBack, Image topRightBack, Image buttonBack)
        {
            //Create top right logo with overlay
            Bitmap b = topRightBack as Bitmap;
            using (Graphics g = Graphics.FromImage(b))
            {
                Lorletor.Utils.Gfx.Drawing.sDrawImage(g, logo, (float)(b.Width - logo.Width - 16), 3f);
            }
            pbTopRightLogo.Image = b;
            //Status bacground
            statusStrip1.BackgroundImage = statusBack;
            tsMain.BackgroundImage = buttonBack;
            mnuMain.BackgroundImage = dropBack;
        }

		/// <summary>
		/// Reads mode and status text under the lock, then updates the labels outside it; the
		/// connect button and the welcome button swap text and image together.
		/// </summary>
		private void xUpdateStatus()
		{	//Update status
            if (mCom.IsConnected)
			{	//Connected
                string mode, status;
                lock (mSettings)
                {
                    mode = mSettings.Hybrid.ModeDescription;
                    status = mSettings.Hybrid.StatusDescription;
                }
                lblStatus.Text = Properties.Resources.Connected;
                lblHybridMode.Text = mode;
                lblHybridStatus.Text = status;
                // The first splitter is shown only when there is status text to separate.
                lblSplit1.Visible = status.Length > 0;
                toolStripButtonConnect.Text = btConnect.Text = Properties.Resources.Disconnect;
                toolStripButtonConnect.Image = btConnect.Image = Properties.Resources.disconnect_32;
			}
			else
			{	//Disconnected
                lblStatus.Text = Properties.Resources.NotConnected;
                lblHybridMode.Text = string.Empty;
                lblHybridStatus.Text = string.Empty;
                lblSplit1.Visible = false;
                toolStripButtonConnect.Text = btConnect.Text = Properties.Resources.Connect;
                toolStripButtonConnect.Image = btConnect.Image = Properties.Resources.serial_32;
			}
            // Ends by re-evaluating enables, so each timer tick also refreshes which commands are
            // available.
            pnlStatus.UpdateStatus();
            xUpdateDisables();
		}
		private void xUpdateDevices(bool fullRefresh)
		{	//Update
            // A full refresh rebuilds the device view; otherwise only existing entries are
            // updated.
            if (fullRefresh) pnlDevices.UpdateDevicesFullRefresh();
            else pnlDevices.UpdateDevices();
        }
        private void xUpdateHybrid()
        {	//Hybrid props panel
            pnlHybrid.UpdateHybrid();
        }
        /// <summary>
        /// Status first, then the hybrid panel, then devices; fullRefresh applies only to the
        /// device panel.
        /// </summary>
        private void xUpdateAll(bool fullRefresh)
        {	//Update all
            xUpdateStatus();
            xUpdateHybrid();
            xUpdateDevices(fullRefresh);
        }
        #endregion

        #region Private (Polling)
        private void xStartPolling()
        {
            // Any running poll is stopped first, so there is never more than one poll task.
            xEndPolling();
            //Create the task (but dont start)
            try
            {
                mPoll = new HybridTask.DoPollLogEvent(mCom, mSettings);
                // The baseline count is taken before Start, so the timer reacts only to updates
                // made by this poll run.
                mPollDeviceUpdateCount = mPoll.DeviceUpdatesCount;
                mPoll.Start();
            }
            catch (Exception ex)
            {
                // A failure to create or start polling is shown as a message and does not stop the
                // command that triggered it.
                xPrintMsg(ex);
            }
        }
        private void xEndPolling()
        {
            // Does nothing when polling is already stopped; otherwise it stops with Cancel,
            // disposes the task and clears the field.
            if (mPoll == null) return;
            mPoll.Stop(Lorletor.Utils.TaskControl.STOPREASON.Cancel);
            mPoll.Dispose();
            mPoll = null;
        }
		#endregion

		#region Private (update)
		/// <summary>
		/// Takes one snapshot of the settings flags under the lock, then sets every enabled state
		/// from it. A device counts as selected only while the Devices tab is showing.
		/// </summary>
		private void xUpdateDisables()
		{	//Disables
            //Read
            bool connected = mCom.IsConnected;
            bool allRetr, hybRetr, devSel, hasBoosters, hasSounders, hasData, anyCommissioned;
            lock (mSettings)
            {
                allRetr = mSettings.AllRetrieved;
                hybRetr = mSettings.Hybrid.IsRetrieved;
                devSel = tabMain.SelectedTab == tabDevices && pnlDevices.SelectedDevice != null;
                hasBoosters = mSettings.HasAnyBoosters;
                hasSounders = mSettings.HasAnySounders;
                hasData = mSettings.HasAnyData;
                anyCommissioned = mSettings.AnyDeviceCommissioned;
            }

            //Visible
            toolStripButtonFreqError.Visible = false;
            puFrequencyErrorToolStripMenuItem.Visible = false;
            frequencyErrorToolStripMenuItem.Visible = false;

            //Enable
            exportToolStripMenuItem.Enabled = hasData; //Send to file only available if we have some data
            // Send and Refresh need a connection and all settings retrieved; Retrieve, including
            // the welcome button, needs only a connection.
            toolStripButtonSend.Enabled = sendToHybridToolStripMenuItem.Enabled = toolStripButtonRefresh.Enabled = refreshToolStripMenuItem.Enabled = connected && allRetr;
            toolStripButtonRetrieve.Enabled = retrieveFromHybridToolStripMenuItem.Enabled = btRetr.Enabled = connected;
            toolStripButtonReset.Enabled = resetToolStripMenuItem.Enabled = connected;
            toolStripButtonHardReset.Enabled = hardResetToolStripMenuItem.Enabled = connected;
            toolStripButtonEvac.Enabled = evacuateToolStripMenuItem.Enabled = connected;
            toolStripButtonSilence.Enabled = silenceToolStripMenuItem.Enabled = connected;
            // Per-address enable and disable also need a device selected on the Devices tab.
            toolStripButtonEnableAddress.Enabled = enableAddressToolStripMenuItem.Enabled = connected && devSel;
            toolStripButtonDisableAddress.Enabled = disableAddressToolStripMenuItem.Enabled = connected && devSel;
            // Sounder commands need at least one sounder and booster commissioning needs at least
            // one booster, besides a connection.
            toolStripButtonEnableSounders.Enabled = enableSoundersToolStripMenuItem.Enabled = connected && hasSounders;
            toolStripButtonDisableSounders.Enabled = disableSoundersToolStripMenuItem.Enabled = connected && hasSounders;
            toolStripButtonEnableAll.Enabled = enableAllToolStripMenuItem.Enabled = connected;
            toolStripButtonDisableAll.Enabled = disableAllToolStripMenuItem.Enabled = connected;
            addToHybridToolStripMenuItem.Enabled = connected;
            addToBoosterToolStripMenuItem.Enabled = connected && hasBoosters;
            systemRescanToolStripMenuItem.Enabled = connected;
            deleteAddressToolStripMenuItem.Enabled = connected && devSel;
            clearAddressToolStripMenuItem.Enabled = connected && devSel;
            deleteAllToolStripMenuItem.Enabled = connected;
            clearAllToolStripMenuItem.Enabled = connected;
            wirelessSyncronisationToolStripMenuItem.Enabled = connected;
            // Unit settings can open only after the unit's own settings have been retrieved.
            hybridSettingsToolStripMenuItem.Enabled = connected && hybRetr;
            toolStripButtonLEDOn.Enabled = lEDOnToolStripMenuItem.Enabled = puTestLEDToolStripMenuItem.Enabled = connected;
            // Signal strength also needs at least one commissioned device.
            toolStripButtonSignalStrength.Enabled = signalStrengthToolStripMenuItem.Enabled = puSignalStrengthToolStripMenuItem.Enabled = connected && anyCommissioned;
            toolStripButtonFirmwareVersion.Enabled = firmwareVersionToolStripMenuItem.Enabled = puFirmwareVersionToolStripMenuItem.Enabled = connected;
            toolStripButtonPEC.Enabled = packetErrorCountToolStripMenuItem.Enabled = puPacketErrorCountToolStripMenuItem.Enabled = connected;
            toolStripButtonFreqError.Enabled = frequencyErrorToolStripMenuItem.Enabled = puFrequencyErrorToolStripMenuItem.Enabled = connected;
            // Popup-menu items for the selected device check only the connection; their handlers
            // check the selection themselves.
            puClearToolStripMenuItem.Enabled = connected;
            puDeleteToolStripMenuItem.Enabled = connected;
            puDisableToolStripMenuItem.Enabled = connected;
            puEnableToolStripMenuItem.Enabled = connected;

            //Visible
            tssEnableDisable.Visible = mTechMode;
            tssEnableDisable2.Visible = mTechMode;
            tssEnableDisable3.Visible = mTechMode;
            toolStripButtonEnableAddress.Visible = mTechMode;
            toolStripButtonDisableAddress.Visible = mTechMode;
            toolStripButtonEnableSounders.Visible = mTechMode;
            toolStripButtonDisableSounders.Visible = mTechMode;
            toolStripButtonEnableAll.Visible = mTechMode;
            toolStripButtonDisableAll.Visible = mTechMode;
            enableAddressToolStripMenuItem.Visible = mTechMode;
            disableAddressToolStripMenuItem.Visible = mTechMode;
            enableSoundersToolStripMenuItem.Visible = mTechMode;
            disableSoundersToolStripMenuItem.Visible = mTechMode;
            enableAllToolStripMenuItem.Visible = mTechMode;
            disableAllToolStripMenuItem.Visible = mTechMode;
            puEnableToolStripMenuItem.Visible = mTechMode;
            puDisableToolStripMenuItem.Visible = mTechMode;
        }
		#endregion
		
        #region Private (event)
		/// <summary>
		/// Builds the prompt from the sender's text, since a tool strip item's ToString returns its
		/// Text.
		/// </summary>
		private bool xPleaseConfirm(object sender)
		{	//Confirm clicked on
			return (xPleaseConfirm(string.Format(Properties.Resources.PleaseConfirmAction, sender.ToString())));
		}
		private bool xPleaseConfirm(string msg)
		{
			// Any result other than Cancel counts as confirmed.
			if (MessageBox.Show(this, msg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) return false;
			return true;
		}
		#endregion
		
		#region Form events
		private void DlgMain_Load(object sender, EventArgs e)
		{	//Show		
		}		
		private void DlgMain_FormClosed(object sender, FormClosedEventArgs e)
		{	//Shut
            // Polling is stopped before the connection is disposed, so the poll task is not left
            // using a disposed connection.
            xEndPolling();
            if (mCom != null)
            {
                mCom.Dispose();
                mCom = null;
            }
		}
        private void toolStripButtonConnect_Click(object sender, EventArgs e)
        {   //Con/discon
            // Stays false on the disconnect path and on failed connects, so the retrieve prompt at
            // the end appears only after a successful connect to a unit with no data.
            bool empty = false; 
            if (mCom.IsConnected) //Disconnect
            {   //Disconnect
                // Disconnecting stops polling without restarting it.
                xEndPolling();
                mCom.Disconnect();
            }
            else
            {   //Connect
                //Check port setup
                string port, origPort;
                lock (mSettings)
                {
                    origPort = port = mSettings.Port;
                }
                bool goingToChange = false;
                // With no valid port, the settings dialog opens; the port is then read again, and
                // the connect attempt is dropped if it is still invalid.
                if (!DlgSettings.sIsValidPort(port))
                {   //No port has been set
                    settingsToolStripMenuItem_Click(sender, e);
                    //Check
                    lock (mSettings)
                    {
                        port = mSettings.Port;
                    }
                    if (!DlgSettings.sIsValidPort(port))
                    {   //Still no there
                        xPrintMsg(Properties.Resources.NoSerialPortMsg);
                        return;
                    }
                    // Records that the port came from the dialog during this connect, so it can be
                    // saved on success or restored on failure.
                    goingToChange = true;
                }
                //Connect
                xRun(new HybridTask.Connect(mCom, mSettings), false);
                if (mCom.IsConnected)
                {   //OK connected go onto hybrid tab
                    lock (mSettings)
                    {
                        empty = !mSettings.HasAnyData;
                    }
                    // The OR keeps the flag set once any such connect has succeeded.
                    ShouldSavePort |= goingToChange;
                    tabMain.SelectedTab = tabHybrid;
                }
                else if (goingToChange)
                {
                    //Restore original port
                    lock (mSettings)
                    {
                        // After a failed connect, the port picked in the dialog is replaced with
                        // the one there before.
                        mSettings.Port = origPort;
                    }

                }
            }
            //Reconfig
            xUpdateAll(true);
            //Default UI option
            if (empty && MessageBox.Show(this, Properties.Resources.RetrReqMsg, Properties.Resources.NoData, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {   //As we have no data we want to retrieve
                // Optional retrieve straight after connecting; the devices are then updated
                // without a full rebuild.
                xRun(new HybridTask.RetrieveSettings(mCom, mSettings), false); //We dont care of success or not
                xUpdateAll(false);
            }
        }
		private void toolStripButtonRetrieve_Click(object sender, EventArgs e)
		{	//Retrieve
			// Needs confirmation, and rebuilds the device view fully afterwards because retrieving
			// replaces the settings.
			if (!xPleaseConfirm(sender)) return;	//Check
            xRun(new HybridTask.RetrieveSettings(mCom, mSettings), false);
			//Update
            xUpdateAll(true);
		}
        private void tmrPulse_Tick(object sender, EventArgs e)
        {   //Status pulse
            // The device panel is redrawn only when the poll count has grown: with a stored 5 and
            // a current 7, devices update and 7 is stored.
            if (mPoll != null)
            {
                int devCount = mPoll.DeviceUpdatesCount;
                if (mPollDeviceUpdateCount < devCount)
                {
                    mPollDeviceUpdateCount = devCount;
                    xUpdateDevices(false);
                }
            }
            // Status is refreshed on every tick, which also re-evaluates all enabled states.
            xUpdateStatus(); //Does its own checks
            pnlDevices.PerformFlashIfReq(mFlashIndex); //Flash fire status
            //Hard reset req flash
            if (lblHardResetReq.Visible)
            {
                if (mFlashIndex == 0) lblHardResetReq.ForeColor = mHardResetColor1;
                else lblHardResetReq.ForeColor = mHardResetColor2;
            }
            // The phase flips each tick, so with the designer's 1000 ms interval the flash colours
            // swap once a second.
            mFlashIndex = (mFlashIndex + 1) % 2;
        }
        private void toolStripButtonReset_Click(object sender, EventArgs e)
        {   //Reset
            if (!xPleaseConfirm(sender)) return;
            // Soft reset, evacuate, silence and hard reset all follow the same confirm, run,
            // update steps; none of them asks for the hard-reset warning itself.
            xRun(new HybridTask.DoSoftReset(mCom, mSettings), false);
            xUpdateAll(false);
        }
        private void toolStripButtonEvac_Click(object sender, EventArgs e)
        {   //Evac
            if (!xPleaseConfirm(sender)) return;
            xRun(new HybridTask.DoEvacuate(mCom, mSettings), false);
            xUpdateAll(false);
        }
        private void toolStripButtonSilence_Click(object sender, EventArgs e)
        {   //Silence
            if (!xPleaseConfirm(sender)) return;
            xRun(new HybridTask.DoSilence(mCom, mSettings), false);
            xUpdateAll(false);
        }
        private void hardResetToolStripMenuItem_Click(object sender, EventArgs e)
        {   //Hard reset
            if (!xPleaseConfirm(sender)) return;
            // A hard reset that changes LastHardReset makes xRun hide the hard-reset warning.
            xRun(new HybridTask.DoHardReset(mCom, mSettings), false);
            xUpdateAll(false);
        }
        /// <summary>
        /// Also called from Connect when no valid port is set; on OK the panels refresh without a
        /// full rebuild.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {   //Settings
            using (DlgSettings dlg = new DlgSettings(this, mSettings))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    xUpdateAll(false);
                }
            }
        }
        private void hybridSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {   //Hybrid props
            bool allRetr;
            lock (mSettings)
            {
                allRetr = mSettings.AllRetrieved;
            }
            // Every setting must be known before the dialog opens, so it is refused until a
            // retrieve has completed.
            if (!allRetr)
            {   //Ensure we know all settings before we enter commissioning
                xPrintMsg(Properties.Resources.RetrieveReqMsg);
                return;
            }
            using (DlgHybrid dlg = new DlgHybrid(this, mSettings))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    lock (mSettings)
                    {
                        // The dialog edits its own copy, so Cancel leaves mSettings unchanged; on
                        // OK the copy is merged back under the lock.
                        mSettings.CopyFrom(dlg.Settings);//Reconfigure from modified copy - as we support abort()
                    }
                    // The dialog's changed addresses go with the send, and its hard-reset flag
                    // decides whether xRun raises the warning.
                    xRun(new HybridTask.SendSettings(mCom, mSettings, true, dlg.AddressesChanged), dlg.HardResetRequired); //We dont really care if it succeeds
                    xUpdateAll(false);
                }
            }
        }
        private void toolStripButtonSend_Click(object sender, EventArgs e)
        {   //Send modified settings to device
            if (!xPleaseConfirm(sender)) return;	//Check
            // Sends the current settings with no address list.
            xRun(new HybridTask.SendSettings(mCom, mSettings, true, null), false); //We dont care about the result...
            //Update
            xUpdateAll(false);
        }
        private void toolStripButtonEnableAddress_Click(object sender, EventArgs e)
        {   //Enable
            // Returns silently when no device is selected; otherwise it sends an address-targeted
            // enable with the device's index.
            if (pnlDevices.SelectedDevice == null) return;
            if (!xPleaseConfirm(sender)) return;	
            xRun(new HybridTask.DoEnableDisable(mCom, mSettings, true, HybridTask.DoEnableDisable.TARGET.Address, pnlDevices.SelectedDevice.Index), false);
            xUpdateAll(false);
        }
        private void toolStripButtonDisableAddress_Click(object sender, EventArgs e)
        {   //Disable
            // Both the Devices tab and a selected device are required here before confirming.
            if (tabMain.SelectedTab != tabDevices || pnlDevices.SelectedDevice == null) return;
            if (!xPleaseConfirm(sender)) return;	
            xRun(new HybridTask.DoEnableDisable(mCom, mSettings, false,HybridTask.DoEnableDisable.TARGET.Address, pnlDevices.SelectedDevice.Index), false);
            xUpdateAll(false);
        }
        private void toolStripButtonEnableSounders_Click(object sender, EventArgs e)
        {   //Enable
            if (!xPleaseConfirm(sender)) return;
            // Sounder and All targets pass 0 as the index.
            xRun(new HybridTask.DoEnableDisable(mCom, mSettings, true, HybridTask.DoEnableDisable.TARGET.Sounders, 0), false);
            xUpdateAll(false);
        }
        private void toolStripButtonDisableSounders_Click(object sender, EventArgs e)
        {   //Disable
            if (!xPleaseConfirm(sender)) return;
            xRun(new HybridTask.DoEnableDisable(mCom, mSettings, false, HybridTask.DoEnableDisable.TARGET.Sounders, 0), false);
            xUpdateAll(false);
        }
        private void toolStripButtonEnableAll_Click(object sender, EventArgs e)
        {   //Enable
            if (!xPleaseConfirm(sender)) return;
            xRun(new HybridTask.DoEnableDisable(mCom, mSettings, true, HybridTask.DoEnableDisable.TARGET.All, 0), false);
            xUpdateAll(false);
        }
        private void toolStripButtonDisableAll_Click(object sender, EventArgs e)
        {   //Disable
            if (!xPleaseConfirm(sender)) return;
            xRun(new HybridTask.DoEnableDisable(mCom, mSettings, false, HybridTask.DoEnableDisable.TARGET.All, 0), false);
            xUpdateAll(false);
        }
        private void xSelectionChanged(SISettings.DeviceState device)
        {   //Selection change
            xUpdateDisables();
        }
        private void addToHybridToolStripMenuItem_Click(object sender, EventArgs e)
        {   //Add to hybrid
            // Commissioning dialogs get the connection and run their own work; the index is -1 for
            // hybrid, booster and rescan modes.
            using (DlgCommission dlg = new DlgCommission(this, mSettings, mCom, HybridTask.DoCommission.MODE.Hybrid, -1))
            {
                xRun(dlg, false);
                xUpdateAll(false);
            }
        }
        private void addToBoosterToolStripMenuItem_Click(object sender, EventArgs e)
        {   //Add to booster
            bool hasBoosters;
            lock (mSettings)
            {
                hasBoosters = mSettings.HasAnyBoosters;
            }
            // Checks for boosters again under the lock, because a menu item's enabled state may be
            // out of date.
            if (!hasBoosters) return;
            using (DlgCommission dlg = new DlgCommission(this, mSettings, mCom, HybridTask.DoCommission.MODE.Booster, -1))
            {
                xRun(dlg, false);
                xUpdateAll(false);
            }
        }
        private void systemRescanToolStripMenuItem_Click(object sender, EventArgs e)
        {   //System rescan
            using (DlgCommission dlg = new DlgCommission(this, mSettings, mCom, HybridTask.DoCommission.MODE.Rescan, -1))
            {
                xRun(dlg, false);
                xUpdateAll(false);
            }
        }
        private void wirelessSyncronisationToolStripMenuItem_Click(object sender, EventArgs e)
        {   //Wireless Sync
            if (!xPleaseConfirm(sender)) return;	//Check
            // The result decides whether the new sync values are reported; they are read under the
            // lock after the panels update.
            bool success = xRun(new HybridTask.WirelessSync(mCom, mSettings), false);
            xUpdateAll(false);
            if (success)
            {
                byte id, freq;
                lock (mSettings)
                {
                    id = mSettings.Hybrid.SyncID;
                    freq = mSettings.Hybrid.SyncFreq;
                }
                MessageBox.Show(this, String.Format(Properties.Resources.WirelessSyncChangedMsg, id, freq), Properties.Resources.WirelessSync, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        private void deleteAddressToolStripMenuItem_Click(object sender, EventArgs e)
        {   //Delete
            // Delete and clear both decommission the selected device or booster and differ only in
            // the boolean passed: false here, true for clear.
            if (tabMain.SelectedTab != tabDevices || pnlDevices.SelectedDevice == null) return;
            if (!xPleaseConfirm(sender)) return;
            xRun(new HybridTask.Decommission(mCom, mSettings, HybridTask.Decommission.MODE.DeviceOrBooster,false,pnlDevices.SelectedDevice.Index), false);
            //Update
            xUpdateAll(false);
        }
        private void clearAddressToolStripMenuItem_Click(object sender, EventArgs e)
        {   //Clear
            if (tabMain.SelectedTab != tabDevices || pnlDevices.SelectedDevice == null) return;
            if (!xPleaseConfirm(sender)) return;
            xRun(new HybridTask.Decommission(mCom, mSettings, HybridTask.Decommission.MODE.DeviceOrBooster, true, pnlDevices.SelectedDevice.Index), false);
            //Update
            xUpdateAll(false);
        }
        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {   //Delete all
            if (!xPleaseConfirm(sender)) return;
            // The All mode passes 0 as the index; the boolean again separates delete (false) from
            // clear (true).
            xRun(new HybridTask.Decommission(mCom, mSettings, HybridTask.Decommission.MODE.All, false, 0), false);
            //Update
            xUpdateAll(false);
        }
        private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
        {   //Clear
            if (!xPleaseConfirm(sender)) return;
            xRun(new HybridTask.Decommission(mCom, mSettings, HybridTask.Decommission.MODE.All, true, 0), false);
            //Update
            xUpdateAll(false);
        }
        private void toolStripButtonLEDOn_Click(object sender, EventArgs e)
        {   //LED Test
            // Runs globally unless the Devices tab shows a selected device, in which case only
            // that address is tested; the firmware, packet-error, frequency-error and
            // signal-strength handlers below choose their mode in the same way.
            if (tabMain.SelectedTab != tabDevices || pnlDevices.SelectedDevice == null)
            {   //All
                using (DlgTestLED dlg = new DlgTestLED(this, mSettings, mCom, HybridTask.LEDOn.MODE.Global,-1))
                {
                    xRun(dlg, false);
                }
            }
            else
            {   //This device
                using (DlgTestLED dlg = new DlgTestLED(this, mSettings, mCom, HybridTask.LEDOn.MODE.Address, pnlDevices.SelectedDevice.Index))
                {
                    xRun(dlg, false);
                }
            }
            //Update
            xUpdateAll(false);
        }
        private void toolStripButtonFirmwareVersion_Click(object sender, EventArgs e)
        {   //Firm version
            if (tabMain.SelectedTab != tabDevices || pnlDevices.SelectedDevice == null)
            {   //All
                using (DlgDeviceVersion dlg = new DlgDeviceVersion(this, mSettings, mCom, HybridTask.RetrFirmware.MODE.Global,-1))
                {
                    xRun(dlg, false);
                }
            }
            else
            {   //This device
                using (DlgDeviceVersion dlg = new DlgDeviceVersion(this, mSettings, mCom, HybridTask.RetrFirmware.MODE.Address, pnlDevices.SelectedDevice.Index))
                {
                    xRun(dlg, false);
                }
            }
            //Update
            xUpdateAll(false);
        }
        private void toolStripButtonPEC_Click(object sender, EventArgs e)
        {   //Packet error
            if (tabMain.SelectedTab != tabDevices || pnlDevices.SelectedDevice == null)
            {   //All
                using (DlgPacketError dlg = new DlgPacketError(this, mSettings, mCom, HybridTask.RetrPEC.MODE.Global,-1))
                {
                    xRun(dlg, false);
                }
            }
            else
            {   //This device
                using (DlgPacketError dlg = new DlgPacketError(this, mSettings, mCom, HybridTask.RetrPEC.MODE.Address, pnlDevices.SelectedDevice.Index))
                {
                    xRun(dlg, false);
                }
            }
            //Update
            xUpdateAll(false);
        }
        private void toolStripButtonFreqError_Click(object sender, EventArgs e)
        {   //Freq error
            if (tabMain.SelectedTab != tabDevices || pnlDevices.SelectedDevice == null)
            {   //All
                using (DlgFreqError dlg = new DlgFreqError(this, mSettings, mCom, HybridTask.RetrFreqError.MODE.Global,-1))
                {
                    xRun(dlg, false);
                }
            }
            else
            {   //This device
                using (DlgFreqError dlg = new DlgFreqError(this, mSettings, mCom, HybridTask.RetrFreqError.MODE.Address, pnlDevices.SelectedDevice.Index))
                {
                    xRun(dlg, false);
                }
            }
            //Update
            xUpdateAll(false);
        }
        private void toolStripButtonSignalStrength_Click(object sender, EventArgs e)
        {   //Signal strength
            if (tabMain.SelectedTab != tabDevices || pnlDevices.SelectedDevice == null)
            {   //All
                using (DlgSignalStrength dlg = new DlgSignalStrength(this, mSettings, mCom, HybridTask.RetrSignalStrength.MODE.Global, -1))
                {
                    xRun(dlg, false);
                }
            }
            else
            {   //This device
                using (DlgSignalStrength dlg = new DlgSignalStrength(this, mSettings, mCom, HybridTask.RetrSignalStrength.MODE.Address, pnlDevices.SelectedDevice.Index))
                {
                    xRun(dlg, false);
                }
            }
            //Update
            xUpdateAll(false);
        }
        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The file is chosen first and the dialog is disposed before loading starts.
                string p;
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Multiselect = false;
                    dlg.Filter = string.Format(Properties.Resources.FileDialogFilterCompany, mCompanyTitle);
                    dlg.FileName = "";
                    if (dlg.ShowDialog(this) != DialogResult.OK) return;
                    p = dlg.FileName;
                }
                // The load, new IDs and full UI refresh all happen while the settings lock is
                // held.
                lock (mSettings)
                {
                    SISettings.HybridSettings.sLoad(mSettings, p, true);
                    //When importing existing files always generate new ids
                    mSettings.GenerateAllNewIDs();
                    //Update
                    xUpdateAll(true);
                }
            }
            catch (Exception ex)
            {
                // After a failed import the UI is still fully refreshed, so it shows whatever
                // state the settings are left in.
                xPrintMsg(ex);
                //Update
                xUpdateAll(true);
            }
        }
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {//Send to propietary file format
                // Export needs no connection, only data, and saves under the lock so the settings
                // do not change mid-write.
                string p = null;
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.FileName = "";
                    dlg.Filter = string.Format(Properties.Resources.FileDialogFilterCompany, mCompanyTitle);
                    if (dlg.ShowDialog(this) != DialogResult.OK) return;
                    p = dlg.FileName;
                }
                lock (mSettings)
                {
                    SISettings.HybridSettings.sSave(mSettings, p);//Save to file
                }
            }
            catch (Exception ex)
            {
                xPrintMsg(ex);
            }
        }
		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{	//Exit
			Close();
		}
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {   //Changed tab
            // Switching tabs changes whether a device counts as selected, so the enabled states
            // are worked out again.
            xUpdateDisables();
        }
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {   //Full refresh
            // Refresh runs without a confirmation prompt, unlike the other commands.
            xRun(new HybridTask.Refresh(mCom, mSettings), false);
            xUpdateAll(false);
        }
		#endregion
    }
}
