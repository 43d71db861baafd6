/*
 * Shows packet error counts per hybrid address in a grid and lets the user retrieve or clear them.
 * Rows are first filled from the shared settings for commissioned addresses. After that, a RetrPEC
 * task, built when the start/stop control asks for one, streams results that update or add rows by
 * address index. Clearing runs a ClearPEC task modally and then re-reads the settings into the
 * rows. While a task is busy the address selector and Clear are disabled and the form refuses to
 * close.
 */
using Lorletor.Devices.Common;
using Lorletor.SI.Config;
using Lorletor.SI.Hybrid.Properties;
using Lorletor.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorletor.SI.Hybrid {

  /// <summary>
  /// Dialog to retrieve (and clear) the packet error counts, laid out as DlgFreqError.
  /// </summary>
  public class DlgPacketError : Form {

    /// <summary>
    /// Maps a device's address index to its grid row. The row itself is kept, as sorting can move
    /// it.
    /// </summary>
    Dictionary<int, DataGridViewRow> mAddressIndexToRowMap = new Dictionary<int, DataGridViewRow>();
    SISettings.HybridSettings mSettings;
    HybridCom mCom;
    /// <summary>
    /// Only sets the selector's starting state; a started task takes its mode from the selector
    /// instead.
    /// </summary>
    HybridTask.RetrPEC.MODE mMode;
    private UCStartStop ucStartStop;
    private GroupBox grpResults;
    private DataGridView dgvResults;
    private UCGlobalOrAddress ucGlobalOrAddress;
    private Button btClear;
    private DataGridViewTextBoxColumn colIndex;
    private DataGridViewTextBoxColumn colName;
    private DataGridViewTextBoxColumn colType;
    private DataGridViewTextBoxColumn colAtHybrid;
    private DataGridViewTextBoxColumn colAtDevice;
    #region Constructor
    /// <summary>
    /// addressIndex is used only when mode is Address. InitializeComponent must run first, as it
    /// creates the controls set below, and the constructor overrides its designer default of
    /// Global.
    /// </summary>
    public DlgPacketError(DlgMain main, SISettings.HybridSettings settings, HybridCom com, HybridTask.RetrPEC.MODE mode, int addressIndex) {
      mSettings = settings;
      mCom = com;
      mMode = mode;
      InitializeComponent();
      DlgMain.sApplyStyle(main, this);
      ucGlobalOrAddress.Settings = settings;
      if (mMode == HybridTask.RetrPEC.MODE.Global) {
        ucGlobalOrAddress.IsGlobal = true;
      } else {
        ucGlobalOrAddress.IsAddress = true;
        ucGlobalOrAddress.AddressIndex = addressIndex;
      }
      this.ucStartStop.OnCancel += new UCStartStop.Action(this.xCancelClick);
      this.ucStartStop.GetTask += new UCStartStop.Get(this.xCreateTask);
      this.ucStartStop.OnUpdateDisables += new UCStartStop.Action(this.xDoDisables);
      this.ucStartStop.OnNewResults += new UCStartStop.ResultHandler(this.xNewResults);
      // Rows are filled before any result can arrive, so results for commissioned addresses update
      // these rows rather than adding new ones.
      xFillRows();
      this.xDoDisables();
    }
    #endregion

    #region GUI methods
    void xFillRows() {
      lock (mSettings) {
        // The loop index is the row key that each result's AddressIndex is matched against.
        for (int i = 0; i < 32; ++i) {
          if (mSettings.Devices[i].IsCommissioned) {
            string deviceName = mSettings.Devices[i].CreateDeviceType(Device.FAILACTION.UNKNOWN).DeviceTypeName;
            // Both count columns stay blank until the device reports its packet errors.
            int? hybrid = mSettings.Devices[i].GotPacketErrorCount ? (int?)mSettings.Devices[i].HybridPacketErrors : null;
            int? device = mSettings.Devices[i].GotPacketErrorCount ? (int?)mSettings.Devices[i].DevicePacketErrors : null;
            this.xSetRow(i, deviceName, hybrid, device);
          }
        }
      }
    }

    /// <summary>
    /// Runs at construction and whenever the start/stop control raises OnUpdateDisables, so
    /// controls that start or change a task are off while one runs.
    /// </summary>
    void xDoDisables() {
      ucGlobalOrAddress.Enabled = !ucStartStop.IsBusy;
      btClear.Enabled = !ucStartStop.IsBusy;
      Windows.EnableCross(this, !ucStartStop.IsBusy);
    }

    /// <summary>
    /// The start/stop control calls this to get its task; in Global mode the address argument is 0.
    /// </summary>
    object xCreateTask() {
      if (ucGlobalOrAddress.IsAddress) {
        return new HybridTask.RetrPEC(mCom, mSettings, HybridTask.RetrPEC.MODE.Address, (byte)ucGlobalOrAddress.AddressIndex);
      } else {
        return new HybridTask.RetrPEC(mCom, mSettings, HybridTask.RetrPEC.MODE.Global, 0);
      }
    }

    void xCancelClick() {
      // Cancel on the start/stop control closes the dialog with OK as its result.
      DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    /// <summary>
    /// Clears the counts of the chosen address (or all) at the hybrid; the task zeroes the
    /// matching counts in the settings, which the rows then show.
    /// </summary>
    void btClear_Click(object sender, EventArgs e) {
      HybridTask.ClearPEC task = ucGlobalOrAddress.IsAddress
        ? new HybridTask.ClearPEC(mCom, mSettings, HybridTask.ClearPEC.MODE.Address, (byte)ucGlobalOrAddress.AddressIndex)
        : new HybridTask.ClearPEC(mCom, mSettings, HybridTask.ClearPEC.MODE.Global, 0);
      // ShowDialog blocks until the task dialog closes, so the rows are refreshed only after
      // clearing has ended.
      using (DlgThreadTask dlg = new DlgThreadTask(Resources.CommunicatingHybrid, Resources.rfserial_64, task, false)) {
        dlg.ShowDialog(this);
      }
      xFillRows();
    }

    void xNewResults(object[] results) {
      foreach (object o in results) {
        // Any object that is not a RetrPEC.RESULT becomes null here and xAddResult skips it.
        this.xAddResult(o as HybridTask.RetrPEC.RESULT);
      }
    }

    void xAddResult(HybridTask.RetrPEC.RESULT result) {
      if (result == null) { return; }
      // A known address passes a null name so its type cell stays; an address with no row, such as
      // one not commissioned when the rows were filled, gets a new row typed Unknown.
      string name = mAddressIndexToRowMap.ContainsKey(result.AddressIndex) ? null : Resources.Unknown;
      this.xSetRow(result.AddressIndex, name, result.HybridCount, result.DeviceCount);
    }

    /// <summary>
    /// An address with a row has its counts updated (a null name keeps the row's); one without gets
    /// a new row, mapped at once.
    /// </summary>
    void xSetRow(int addressIndex, string deviceName, int? hybrid, int? device) {
      if (mAddressIndexToRowMap.ContainsKey(addressIndex)) {
        var r = mAddressIndexToRowMap[addressIndex];
        if (deviceName != null) r.Cells[colType.Index].Value = deviceName;
        r.Cells[colAtHybrid.Index].Value = hybrid;
        r.Cells[colAtDevice.Index].Value = device;
      } else {
        // Rows.Add returns the new row's index, and that row is what gets mapped. Address index 4
        // gives a hidden index cell of 4 and a name formatted from AddressNumber with 5.
        mAddressIndexToRowMap[addressIndex] = dgvResults.Rows[dgvResults.Rows.Add(addressIndex.ToString(), string.Format(Resources.AddressNumber, addressIndex + 1), deviceName, hybrid, device)];
      }
    }
    #endregion

    private void DlgPacketError_FormClosing(object sender, FormClosingEventArgs e) {
      // Closing is refused while a task runs, so the user must stop it first.
      if (ucStartStop.IsBusy) { e.Cancel = true; }
    }

    #region Windows Form Designer generated code
    private void InitializeComponent() {
      this.grpResults = new System.Windows.Forms.GroupBox();
      this.dgvResults = new System.Windows.Forms.DataGridView();
      this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colAtHybrid = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colAtDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ucStartStop = new Lorletor.SI.Hybrid.UCStartStop();
      this.ucGlobalOrAddress = new Lorletor.SI.Hybrid.UCGlobalOrAddress();
      this.btClear = new System.Windows.Forms.Button();
      this.grpResults.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
      this.SuspendLayout();
      // 
      // grpResults
      // 
      this.grpResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.grpResults.Controls.Add(this.dgvResults);
      this.grpResults.Location = new System.Drawing.Point(8, 72);
      this.grpResults.Size = new System.Drawing.Size(568, 262);
      this.grpResults.Name = "grpResults";
      this.grpResults.TabStop = false;
      this.grpResults.Text = "Results";
      // 
      // dgvResults
      // 
      this.dgvResults.AllowUserToAddRows = false;
      this.dgvResults.AllowUserToDeleteRows = false;
      this.dgvResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.dgvResults.Location = new System.Drawing.Point(6, 18);
      this.dgvResults.Size = new System.Drawing.Size(556, 236);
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
      this.colIndex.Name = "colIndex";
      this.colIndex.ReadOnly = true;
      this.colIndex.Visible = false;
      this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colName.HeaderText = "Address";
      this.colName.Name = "colName";
      this.colName.ReadOnly = true;
      this.colType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colType.HeaderText = "Device";
      this.colType.Name = "colType";
      this.colType.ReadOnly = true;
      this.colAtHybrid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colAtHybrid.HeaderText = "Errors at hybrid";
      this.colAtHybrid.Name = "colAtHybrid";
      this.colAtHybrid.ReadOnly = true;
      this.colAtDevice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colAtDevice.HeaderText = "Errors at device";
      this.colAtDevice.Name = "colAtDevice";
      this.colAtDevice.ReadOnly = true;
      // 
      // ucStartStop
      // 
      this.ucStartStop.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.ucStartStop.Location = new System.Drawing.Point(8, 340);
      this.ucStartStop.Size = new System.Drawing.Size(568, 56);
      this.ucStartStop.Name = "ucStartStop";
      this.ucStartStop.ShowImport = false;
      // 
      // ucGlobalOrAddress
      // 
      this.ucGlobalOrAddress.AddressIndex = -1;
      this.ucGlobalOrAddress.Location = new System.Drawing.Point(8, 8);
      this.ucGlobalOrAddress.Size = new System.Drawing.Size(440, 60);
      this.ucGlobalOrAddress.IsAddress = false;
      this.ucGlobalOrAddress.IsGlobal = true;
      this.ucGlobalOrAddress.Name = "ucGlobalOrAddress";
      this.ucGlobalOrAddress.Settings = null;
      // 
      // btClear
      // 
      this.btClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.btClear.Location = new System.Drawing.Point(456, 24);
      this.btClear.Size = new System.Drawing.Size(120, 28);
      this.btClear.Name = "btClear";
      this.btClear.Text = "Clear Counts";
      this.btClear.Click += new System.EventHandler(this.btClear_Click);
      // 
      // DlgPacketError
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(584, 404);
      this.Controls.Add(this.ucStartStop);
      this.Controls.Add(this.grpResults);
      this.Controls.Add(this.ucGlobalOrAddress);
      this.Controls.Add(this.btClear);
      this.MinimizeBox = false;
      this.Name = "DlgPacketError";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Packet Error Count";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgPacketError_FormClosing);
      this.grpResults.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion
  }

}
