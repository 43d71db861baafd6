/*
 * Shows a dialog that lists each device's frequency error, as read at the hybrid and at the
 * device, and lets the user start a retrieval for all addresses or for one. The constructor fills
 * the grid from the commissioned devices in the settings. The start/stop control then asks
 * xCreateTask for a task and passes its results to xNewResults. That method updates the row kept
 * for each address index, or appends a row for an address not seen before. While the control is
 * busy, the inputs are disabled and the form will not close.
 */
using Lorletor.Devices.Common;
using Lorletor.SI.Config;
using Lorletor.SI.Hybrid.Properties;
using Lorletor.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorletor.SI.Hybrid {

  public class DlgFreqError : Form {

    /// <summary>
    /// Maps a device's address index to its grid row. The row itself is kept, as sorting can move
    /// it.
    /// </summary>
    Dictionary<int, DataGridViewRow> mAddressIndexToRowMap = new Dictionary<int, DataGridViewRow>();
    SISettings.HybridSettings mSettings;
    HybridCom mCom;
    /// <summary>
    /// Mode the dialog was opened with. Only the constructor reads it; later tasks take their mode
    /// from ucGlobalOrAddress.
    /// </summary>
    HybridTask.RetrFreqError.MODE mMode;
    private System.ComponentModel.IContainer components;
    private UCStartStop ucStartStop;
    private GroupBox grpResults;
    private DataGridView dgvResults;
    private UCGlobalOrAddress ucGlobalOrAddress;
    private DataGridViewTextBoxColumn colIndex;
    private DataGridViewTextBoxColumn colName;
    private DataGridViewTextBoxColumn colType;
    private DataGridViewTextBoxColumn colAtHybrid;
    private DataGridViewTextBoxColumn colAtDevice;
    #region Constructor
    public DlgFreqError(DlgMain main, SISettings.HybridSettings settings, HybridCom com, HybridTask.RetrFreqError.MODE mode, int addressIndex) {
      mSettings = settings;
      mCom = com;
      mMode = mode;
      InitializeComponent();
      DlgMain.sApplyStyle(main, this);
      ucGlobalOrAddress.Settings = settings;
      if (mMode == HybridTask.RetrFreqError.MODE.Global) {
        ucGlobalOrAddress.IsGlobal = true;
      } else {
        ucGlobalOrAddress.IsAddress = true;
        ucGlobalOrAddress.AddressIndex = addressIndex;
      }
      this.ucStartStop.OnCancel += new UCStartStop.Action(this.xCancelClick);
      this.ucStartStop.GetTask += new UCStartStop.Get(this.xCreateTask);
      this.ucStartStop.OnUpdateDisables += new UCStartStop.Action(this.xDoDisables);
      this.ucStartStop.OnNewResults += new UCStartStop.ResultHandler(this.xNewResults);
      // Holds the settings lock while reading device slots, so other code that locks the same
      // object cannot change them mid-scan. Only the first 32 slots are checked, and only
      // commissioned ones get a row.
      lock (mSettings) {
        for (int i = 0; i < 32; ++i) {
          if (mSettings.Devices[i].IsCommissioned) {
            int deviceIndex = i;
            string deviceName = mSettings.Devices[i].CreateDeviceType(Device.FAILACTION.UNKNOWN).DeviceTypeName;
            // Both readings are null when the device has no stored frequency error, which leaves
            // those cells blank through xHzIt.
            int? hybrid = mSettings.Devices[i].GotFreqError ? (int?)mSettings.Devices[i].HybridFreqError : null;
            int? device = mSettings.Devices[i].GotFreqError ? (int?)mSettings.Devices[i].DeviceFreqError : null;
            this.xAddRow(deviceIndex, deviceName, hybrid, device);
          }
        }
      }
      // Sets the enabled state once at start, before any task has run.
      this.xDoDisables();
    } 
    #endregion

    #region GUI methods
    void xDoDisables() {
      ucGlobalOrAddress.Enabled = !ucStartStop.IsBusy;
      Windows.EnableCross(this, !ucStartStop.IsBusy);
    }

    object xCreateTask() {
      if (ucGlobalOrAddress.IsAddress) {
        // The address index is narrowed to a byte; in global mode the address argument is simply
        // 0.
        return new HybridTask.RetrFreqError(mCom, mSettings, HybridTask.RetrFreqError.MODE.Address, (byte)ucGlobalOrAddress.AddressIndex);
      } else {
        return new HybridTask.RetrFreqError(mCom, mSettings, HybridTask.RetrFreqError.MODE.Global, 0);
      }
    }

    void xCancelClick() {
      // Setting DialogResult closes a modal form, unless FormClosing cancels the close because a
      // task is busy.
      DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    void xNewResults(object[] results) {
      foreach (object o in results) {
        // Items that are not a RESULT turn into null through the as cast, and xAddResult skips
        // them.
        this.xAddResult(o as HybridTask.RetrFreqError.RESULT);
      }
    }

    void xAddResult(HybridTask.RetrFreqError.RESULT result) {
      if (result == null) { return; }
      // Rows are found by address index, not by position, since sorting can reorder the grid; an
      // unknown address gets a new row named with the Unknown resource.
      if (mAddressIndexToRowMap.ContainsKey(result.AddressIndex)) {
        var r = mAddressIndexToRowMap[result.AddressIndex];
        r.Cells[colAtHybrid.Index].Value = xHzIt(result.HybridHz);
        r.Cells[colAtDevice.Index].Value = xHzIt(result.DeviceHz);
      } else {
        this.xAddRow(result.AddressIndex, Resources.Unknown, result.HybridHz, result.DeviceHz);
      }
    }

    void xAddRow(int addressIndex, string deviceName, int? hybrid, int? device) {
      // Cells go in column order: the raw index, the address shown one-based (index 4 is formatted
      // as address 5), the device type name, then the two readings.
      mAddressIndexToRowMap[addressIndex] = dgvResults.Rows[dgvResults.Rows.Add(addressIndex.ToString(), string.Format(Resources.AddressNumber, addressIndex + 1), deviceName, xHzIt(hybrid), xHzIt(device))];
    }

    string xHzIt(int? val) {
      // A missing reading gives a null cell value, shown as an empty cell.
      return val.HasValue ? string.Format(Resources.NumberHz, val.Value) : null;
    }
    #endregion

    private void DlgFreqError_FormClosing(object sender, FormClosingEventArgs e) {
      // Cancelling the close keeps the form open while the task still runs.
      if (ucStartStop.IsBusy) { e.Cancel = true; }
    }

    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    } 
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgFreqError));
      this.grpResults = new System.Windows.Forms.GroupBox();
      this.dgvResults = new System.Windows.Forms.DataGridView();
      this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colAtHybrid = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colAtDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ucStartStop = new Lorletor.SI.Hybrid.UCStartStop();
      this.ucGlobalOrAddress = new Lorletor.SI.Hybrid.UCGlobalOrAddress();
      this.grpResults.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
      this.SuspendLayout();
      // 
      // grpResults
      // 
      resources.ApplyResources(this.grpResults, "grpResults");
      this.grpResults.Controls.Add(this.dgvResults);
      this.grpResults.Name = "grpResults";
      this.grpResults.TabStop = false;
      // 
      // dgvResults
      // 
      this.dgvResults.AllowUserToAddRows = false;
      this.dgvResults.AllowUserToDeleteRows = false;
      resources.ApplyResources(this.dgvResults, "dgvResults");
      this.dgvResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndex,
            this.colName,
            this.colType,
            this.colAtHybrid,
            this.colAtDevice});
      this.dgvResults.MultiSelect = false;
      this.dgvResults.Name = "dgvResults";
      this.dgvResults.ReadOnly = true;
      this.dgvResults.RowHeadersVisible = false;
      // 
      // colIndex
      // 
      this.colIndex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colIndex.HeaderText = "";
      this.colIndex.Name = "colIndex";
      this.colIndex.ReadOnly = true;
      resources.ApplyResources(this.colIndex, "colIndex");
      // 
      // colName
      // 
      this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      resources.ApplyResources(this.colName, "colName");
      this.colName.Name = "colName";
      this.colName.ReadOnly = true;
      // 
      // colType
      // 
      this.colType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      resources.ApplyResources(this.colType, "colType");
      this.colType.Name = "colType";
      this.colType.ReadOnly = true;
      // 
      // colAtHybrid
      // 
      this.colAtHybrid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      resources.ApplyResources(this.colAtHybrid, "colAtHybrid");
      this.colAtHybrid.Name = "colAtHybrid";
      this.colAtHybrid.ReadOnly = true;
      // 
      // colAtDevice
      // 
      this.colAtDevice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      resources.ApplyResources(this.colAtDevice, "colAtDevice");
      this.colAtDevice.Name = "colAtDevice";
      this.colAtDevice.ReadOnly = true;
      // 
      // ucStartStop
      // 
      resources.ApplyResources(this.ucStartStop, "ucStartStop");
      this.ucStartStop.Name = "ucStartStop";
      this.ucStartStop.ShowImport = false;
      // 
      // ucGlobalOrAddress
      // 
      this.ucGlobalOrAddress.AddressIndex = -1;
      resources.ApplyResources(this.ucGlobalOrAddress, "ucGlobalOrAddress");
      this.ucGlobalOrAddress.IsAddress = false;
      this.ucGlobalOrAddress.IsGlobal = true;
      this.ucGlobalOrAddress.Name = "ucGlobalOrAddress";
      this.ucGlobalOrAddress.Settings = null;
      // 
      // DlgFreqError
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ucStartStop);
      this.Controls.Add(this.grpResults);
      this.Controls.Add(this.ucGlobalOrAddress);
      this.MinimizeBox = false;
      this.Name = "DlgFreqError";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgFreqError_FormClosing);
      this.grpResults.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
  }

}
