/*
 * Summarises the commissioned devices in the shared settings as seven counters, shown in labels:
 * devices, boosters, inputs, outputs, fires, faults and disablements. Each device is turned into a
 * typed Device object so that its interfaces and category can be tested. The counting happens
 * under a lock on the settings, and the labels are written after the lock is released.
 */
using System;
using System.Windows.Forms;

using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.SI.Config;

namespace Lorletor.SI.Hybrid
{
    public partial class PanelState : UserControl
    {
        public SISettings.HybridSettings Settings;

        #region Methods
        public PanelState()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Devices that are not commissioned are skipped entirely. One device can add to several
        /// counters: a type that implements both IInputDevice and IOutputDevice counts as one
        /// device, one input and one output.
        /// </summary>
        public void UpdateStatus()
        {
            if (this.Settings == null)
                return;
            int devices = 0, boosters = 0, inputs = 0, outputs = 0, fires = 0, faults = 0, disables = 0;
            lock (this.Settings)
            {
                foreach (SISettings.DeviceState ds in this.Settings.Devices)
                {
                    if (ds.IsCommissioned)
                    {
                        devices++;
                        // The category decides how the two raw status values are read as alarm or
                        // fault.
                        Device d = ds.CreateDeviceType(Device.FAILACTION.UNKNOWN);
                        RFDevices.DEVITECATEGORY cat = RFDevices.sGetCategory(d);
                        if (d is IBoosterType)
                            boosters++;
                        if (d is IInputDevice)
                            inputs++;
                        if (d is IOutputDevice)
                            outputs++;
                        if (RFDevices.sIsInAlarm(cat, ds.Status1, ds.Status2))
                            fires++;
                        if (RFDevices.sIsFault(cat, ds.Status1, ds.Status2))
                            faults++;
                        // Any disable state other than AddressEnabled counts as a disablement.
                        if (ds.DisableState != SISettings.DeviceState.DISABLESTATE.AddressEnabled)
                            disables++;
                    }
                }
            }
            this.txtBoosters.Text = boosters.ToString();
            this.txtDevices.Text = devices.ToString();
            this.txtDisablements.Text = disables.ToString();
            this.txtFaults.Text = faults.ToString();
            this.txtFires.Text = fires.ToString();
            this.txtInputs.Text = inputs.ToString();
            this.txtOutputs.Text = outputs.ToString();
        }

        #endregion

        private void PanelState_Load(object sender, EventArgs e)
        {
            UpdateStatus();
        }
    }
}
