/*
 * Shows the hybrid's version, serial, system and sync values from the shared settings as read-only
 * labels. It reads them under a lock on the settings object. Until the settings are marked as
 * retrieved, each of the eight fields shows a dash.
 */
using System;
using System.Windows.Forms;


using Lorletor.SI.Config;

namespace Lorletor.SI.Hybrid
{
    public partial class PanelHybrid : UserControl
    {
        public SISettings.HybridSettings Settings;

        #region Methods

        public PanelHybrid()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Does nothing while Settings is null, so the labels keep whatever text they had.
        /// </summary>
        public void UpdateHybrid()
        {
            if (this.Settings == null)
                return;

            lock (this.Settings)
            {
                // Values that have not been read yet would be meaningless, so dashes replace them.
                // The early return skips the copy below.
                if (!this.Settings.Hybrid.IsRetrieved)
                {
                    this.txtDisplayVer.Text = "-";
                    this.txtLoopVer.Text = "-";
                    this.txtRFVer.Text = "-";
                    this.txtSerialNo.Text = "-";
                    this.txtSyncChannel.Text = "-";
                    this.txtSyncID.Text = "-";
                    this.txtSysChannel.Text = "-";
                    this.txtSysID.Text = "-";
                    return;
                }

                this.txtDisplayVer.Text = this.Settings.Hybrid.DisplayVersion.ToString();
                this.txtLoopVer.Text = this.Settings.Hybrid.LoopVersion.ToString();
                this.txtRFVer.Text = this.Settings.Hybrid.RFVersion.ToString();
                this.txtSerialNo.Text = this.Settings.Hybrid.HybridSerial.ToString();
                this.txtSyncChannel.Text = this.Settings.Hybrid.SyncFreq.ToString();
                this.txtSyncID.Text = this.Settings.Hybrid.SyncID.ToString();
                this.txtSysChannel.Text = this.Settings.Hybrid.SystemFreq.ToString();
                this.txtSysID.Text = this.Settings.Hybrid.SystemID.ToString();
            }
        }
        #endregion

        private void PanelHybrid_Load(object sender, EventArgs e)
        {
            UpdateHybrid();
        }
    }
}
