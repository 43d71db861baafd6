using Lorletor.Utils;

namespace Lorletor.SI.Hybrid
{
	partial class DlgSignalStrength
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgSignalStrength));
			this.scMain = new System.Windows.Forms.SplitContainer();
			this.dgvResults = new System.Windows.Forms.DataGridView();
			this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCurrentBG = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMinBG = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMaxBG = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAverageBG = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCurrentRX = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMinRX = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMaxRX = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAverageRX = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCurrentStr = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMinStr = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMaxStr = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAverageStr = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.grpResults = new System.Windows.Forms.GroupBox();
			this.lblView = new System.Windows.Forms.Label();
			this.radDevice = new System.Windows.Forms.RadioButton();
			this.radHybrid = new System.Windows.Forms.RadioButton();
			this.ucStartStop = new Lorletor.SI.Hybrid.UCStartStop();
			this.ucGlobalOrAddress = new Lorletor.SI.Hybrid.UCGlobalOrAddress();
			this.grpViewMode = new System.Windows.Forms.GroupBox();
			this.scMain.Panel1.SuspendLayout();
			this.scMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
			this.grpResults.SuspendLayout();
			this.grpViewMode.SuspendLayout();
			this.SuspendLayout();
			// 
			// scMain
			// 
			resources.ApplyResources(this.scMain, "scMain");
			this.scMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.scMain.Name = "scMain";
			// 
			// scMain.Panel1
			// 
			this.scMain.Panel1.Controls.Add(this.dgvResults);
			resources.ApplyResources(this.scMain.Panel1, "scMain.Panel1");
			// 
			// scMain.Panel2
			// 
			resources.ApplyResources(this.scMain.Panel2, "scMain.Panel2");
			// 
			// dgvResults
			// 
			this.dgvResults.AllowUserToAddRows = false;
			this.dgvResults.AllowUserToDeleteRows = false;
			this.dgvResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndex,
            this.colName,
            this.colType,
            this.colCurrentBG,
            this.colMinBG,
            this.colMaxBG,
            this.colAverageBG,
            this.colCurrentRX,
            this.colMinRX,
            this.colMaxRX,
            this.colAverageRX,
            this.colCurrentStr,
            this.colMinStr,
            this.colMaxStr,
            this.colAverageStr});
			resources.ApplyResources(this.dgvResults, "dgvResults");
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
			// colCurrentBG
			// 
			this.colCurrentBG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colCurrentBG.FillWeight = 75F;
			resources.ApplyResources(this.colCurrentBG, "colCurrentBG");
			this.colCurrentBG.Name = "colCurrentBG";
			this.colCurrentBG.ReadOnly = true;
			// 
			// colMinBG
			// 
			this.colMinBG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colMinBG.FillWeight = 50F;
			resources.ApplyResources(this.colMinBG, "colMinBG");
			this.colMinBG.Name = "colMinBG";
			this.colMinBG.ReadOnly = true;
			// 
			// colMaxBG
			// 
			this.colMaxBG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colMaxBG.FillWeight = 50F;
			resources.ApplyResources(this.colMaxBG, "colMaxBG");
			this.colMaxBG.Name = "colMaxBG";
			this.colMaxBG.ReadOnly = true;
			// 
			// colAverageBG
			// 
			this.colAverageBG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colAverageBG.FillWeight = 50F;
			resources.ApplyResources(this.colAverageBG, "colAverageBG");
			this.colAverageBG.Name = "colAverageBG";
			this.colAverageBG.ReadOnly = true;
			// 
			// colCurrentRX
			// 
			this.colCurrentRX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colCurrentRX.FillWeight = 75F;
			resources.ApplyResources(this.colCurrentRX, "colCurrentRX");
			this.colCurrentRX.Name = "colCurrentRX";
			this.colCurrentRX.ReadOnly = true;
			// 
			// colMinRX
			// 
			this.colMinRX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colMinRX.FillWeight = 50F;
			resources.ApplyResources(this.colMinRX, "colMinRX");
			this.colMinRX.Name = "colMinRX";
			this.colMinRX.ReadOnly = true;
			// 
			// colMaxRX
			// 
			this.colMaxRX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colMaxRX.FillWeight = 50F;
			resources.ApplyResources(this.colMaxRX, "colMaxRX");
			this.colMaxRX.Name = "colMaxRX";
			this.colMaxRX.ReadOnly = true;
			// 
			// colAverageRX
			// 
			this.colAverageRX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colAverageRX.FillWeight = 50F;
			resources.ApplyResources(this.colAverageRX, "colAverageRX");
			this.colAverageRX.Name = "colAverageRX";
			this.colAverageRX.ReadOnly = true;
			// 
			// colCurrentStr
			// 
			this.colCurrentStr.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colCurrentStr.FillWeight = 75F;
			resources.ApplyResources(this.colCurrentStr, "colCurrentStr");
			this.colCurrentStr.Name = "colCurrentStr";
			this.colCurrentStr.ReadOnly = true;
			// 
			// colMinStr
			// 
			this.colMinStr.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colMinStr.FillWeight = 50F;
			resources.ApplyResources(this.colMinStr, "colMinStr");
			this.colMinStr.Name = "colMinStr";
			this.colMinStr.ReadOnly = true;
			// 
			// colMaxStr
			// 
			this.colMaxStr.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colMaxStr.FillWeight = 50F;
			resources.ApplyResources(this.colMaxStr, "colMaxStr");
			this.colMaxStr.Name = "colMaxStr";
			this.colMaxStr.ReadOnly = true;
			// 
			// colAverageStr
			// 
			this.colAverageStr.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colAverageStr.FillWeight = 50F;
			resources.ApplyResources(this.colAverageStr, "colAverageStr");
			this.colAverageStr.Name = "colAverageStr";
			this.colAverageStr.ReadOnly = true;
			// 
			// grpResults
			// 
			resources.ApplyResources(this.grpResults, "grpResults");
			this.grpResults.Controls.Add(this.scMain);
			this.grpResults.Name = "grpResults";
			this.grpResults.TabStop = false;
			// 
			// lblView
			// 
			resources.ApplyResources(this.lblView, "lblView");
			this.lblView.Name = "lblView";
			// 
			// radDevice
			// 
			resources.ApplyResources(this.radDevice, "radDevice");
			this.radDevice.Checked = true;
			this.radDevice.Name = "radDevice";
			this.radDevice.TabStop = true;
			this.radDevice.UseVisualStyleBackColor = true;
			this.radDevice.CheckedChanged += new System.EventHandler(this.radDevice_CheckedChanged);
			// 
			// radHybrid
			// 
			resources.ApplyResources(this.radHybrid, "radHybrid");
			this.radHybrid.Name = "radHybrid";
			this.radHybrid.TabStop = true;
			this.radHybrid.UseVisualStyleBackColor = true;
			this.radHybrid.CheckedChanged += new System.EventHandler(this.radDevice_CheckedChanged);
			// 
			// ucStartStop
			// 
			resources.ApplyResources(this.ucStartStop, "ucStartStop");
			this.ucStartStop.Name = "ucStartStop";
			this.ucStartStop.ShowImport = true;
			this.ucStartStop.OnPostStop += new Lorletor.SI.Hybrid.UCStartStop.Action(this.ucStartStop_OnPostStop);
			this.ucStartStop.OnImport += new Lorletor.SI.Hybrid.UCStartStop.Action(this.ucStartStop_OnImport);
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
			// grpViewMode
			// 
			resources.ApplyResources(this.grpViewMode, "grpViewMode");
			this.grpViewMode.Controls.Add(this.lblView);
			this.grpViewMode.Controls.Add(this.radHybrid);
			this.grpViewMode.Controls.Add(this.radDevice);
			this.grpViewMode.Name = "grpViewMode";
			this.grpViewMode.TabStop = false;
			// 
			// DlgSignalStrength
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpViewMode);
			this.Controls.Add(this.grpResults);
			this.Controls.Add(this.ucStartStop);
			this.Controls.Add(this.ucGlobalOrAddress);
			this.MinimizeBox = false;
			this.Name = "DlgSignalStrength";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgSignalStrength_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgFreqError_FormClosing);
			this.scMain.Panel1.ResumeLayout(false);
			this.scMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
			this.grpResults.ResumeLayout(false);
			this.grpViewMode.ResumeLayout(false);
			this.grpViewMode.PerformLayout();
			this.ResumeLayout(false);

		}

		private UCGlobalOrAddress ucGlobalOrAddress;
		private UCStartStop ucStartStop;
		private System.Windows.Forms.GroupBox grpResults;
		private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.DataGridView dgvResults;
		private System.Windows.Forms.DataGridViewTextBoxColumn colIndex;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colType;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCurrentBG;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMinBG;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMaxBG;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAverageBG;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCurrentRX;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMinRX;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMaxRX;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAverageRX;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCurrentStr;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMinStr;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMaxStr;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAverageStr;
		private System.Windows.Forms.GroupBox grpViewMode;
		private System.Windows.Forms.Label lblView;
		private System.Windows.Forms.RadioButton radHybrid;
		private System.Windows.Forms.RadioButton radDevice;
	}
}
