/*
 * Reads firmware versions from either all devices or one address, letting UCStartStop run a
 * HybridTask.RetrFirmware task. The constructor connects UCStartStop's callbacks. GetTask builds
 * the task from the current ucGlobalOrAddress choice, OnNewResults passes result objects to the
 * grid, OnUpdateDisables reapplies the enabled state, and OnCancel closes the dialog. The grid is
 * filled in advance with commissioned devices, and mAddressIndexToRowMap lets later results update
 * those rows. Closing is refused while UCStartStop is busy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorletor.Devices.Fire;
using Lorletor.Devices.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;

namespace Lorletor.SI.Hybrid
{
    /// <summary>
    /// Dialog to control retreiving of devce versions.
    /// </summary>
    public partial class DlgDeviceVersion
        : Form
    {

        #region Vars.

        SISettings.HybridSettings mSettings;
        HybridCom mCom;

        HybridTask.RetrFirmware.MODE mMode;

        #endregion


        #region Init.

        /// <summary>
        /// Any mode other than Global selects address mode with addressIndex. This only sets the
        /// initial choice, which the user can change.
        /// </summary>
        public DlgDeviceVersion(DlgMain main, SISettings.HybridSettings settings, HybridCom com, HybridTask.RetrFirmware.MODE mode, int addressIndex)
        {
            mSettings = settings;
            mCom = com;
            this.mMode = mode;

            InitializeComponent();
            DlgMain.sApplyStyle(main, this);

            this.ucGlobalOrAddress.Settings = settings;
            if (mMode == HybridTask.RetrFirmware.MODE.Global)
                this.ucGlobalOrAddress.IsGlobal = true;
            else
            {
                this.ucGlobalOrAddress.IsAddress = true;
                this.ucGlobalOrAddress.AddressIndex = addressIndex;
            }

            this.ucStartStop.OnCancel += new UCStartStop.Action(xCancelClick);
            this.ucStartStop.GetTask += new UCStartStop.Get(xCreateTask);
            this.ucStartStop.OnUpdateDisables += new UCStartStop.Action(xDoDisables);
            this.ucStartStop.OnNewResults += new UCStartStop.ResultHandler(xNewResults);

            //Set all known devices... just in case we don't get anything but the first transmission.
            //  Don't want a blank or incorrect screen.
            lock (mSettings)
            {
                // Checks indices 0 to 31 of the device list. Version cells stay blank unless
                // firmware status was already received.
                for (int i = 0; i < 32; i++)
                    if (mSettings.Devices[i].IsCommissioned)
                        xAddRow(i, mSettings.Devices[i].CreateDeviceType(Device.FAILACTION.UNKNOWN).DeviceTypeName,
                            (mSettings.Devices[i].GotFirmwareStatus) ? mSettings.Devices[i].HostSoftwareVersion : null,
                            (mSettings.Devices[i].GotFirmwareStatus) ? mSettings.Devices[i].RFVersion : null);
            }

            xDoDisables();
        }

        #endregion


        #region Control event handlers.

        #endregion


        #region Event handlers.

        void xDoDisables()
        {
            // The target selector and the close box are usable only while no task is running.
            ucGlobalOrAddress.Enabled = (!ucStartStop.IsBusy);
            Lorletor.Utils.Windows.EnableCross(this, (!ucStartStop.IsBusy));
        }

        object xCreateTask()
        {
            // The task follows the selector at the moment Start is pressed, not the mode passed to
            // the constructor. The address index is narrowed to byte.
            if (ucGlobalOrAddress.IsAddress)
                return (new HybridTask.RetrFirmware(mCom, mSettings, HybridTask.RetrFirmware.MODE.Address, (byte)ucGlobalOrAddress.AddressIndex));
            else
                return (new HybridTask.RetrFirmware(mCom, mSettings, HybridTask.RetrFirmware.MODE.Global, 0));
        }

        void xCancelClick()
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Objects that are not RESULT become null through the as cast, and xAddResult skips them.
        /// </summary>
        void xNewResults(object[] results)
        {
            foreach (object obj in results)
                xAddResult(obj as HybridTask.RetrFirmware.RESULT);
        }

        #endregion


        #region Results.

        /// <summary>
        /// Maps a device's address index to its grid row, so later results update that row in
        /// place. The row itself is kept, as sorting can move it.
        /// </summary>
        Dictionary<int, DataGridViewRow> mAddressIndexToRowMap = new Dictionary<int, DataGridViewRow>();

        void xAddResult(HybridTask.RetrFirmware.RESULT result)
        {
            if (result == null)
                return;

            // A known device only has its version cells overwritten, and its name and type stay as
            // filled in. Missing versions become empty strings.
            if (mAddressIndexToRowMap.ContainsKey(result.AddressIndex))
            {
                DataGridViewRow row = mAddressIndexToRowMap[result.AddressIndex];
                row.Cells[colHostVer.Index].Value = (result.HostVersion != null) ? result.HostVersion.ToString() : string.Empty;
                row.Cells[colRFVersion.Index].Value = (result.RFVersion != null) ? result.RFVersion.ToString() : string.Empty;
            }
            else
                //If it doesn't exist, create a new one.
                //We may have missed the transmitted message from the device.
                xAddRow(result.AddressIndex, Properties.Resources.Unknown, result.HostVersion, result.RFVersion);
        }

        /// <summary>
        /// The first column holds the zero-based index, and the second shows it one-based, so index
        /// 0 is displayed as address 1. The indexer assignment replaces any earlier mapping for the
        /// same index.
        /// </summary>
        void xAddRow(int addressIndex, string deviceName, System.Version host, System.Version rf)
        {
            mAddressIndexToRowMap[addressIndex] = dgvResults.Rows[dgvResults.Rows.Add(
                new object[] { addressIndex.ToString(), String.Format(Properties.Resources.AddressNumber, addressIndex + 1),
                    deviceName,
                    (host != null) ? host.ToString() : string.Empty,
                    (rf != null) ? rf.ToString() : string.Empty
                })];

        }

        #endregion

        private void DlgDeviceVersion_FormClosing(object sender, FormClosingEventArgs e)
        {
            //Prevent cancelling while busy.
            if (ucStartStop.IsBusy)
                e.Cancel = true;
        }
    }
}
