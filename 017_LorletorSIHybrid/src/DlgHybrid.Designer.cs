namespace Lorletor.SI.Hybrid {
	partial class DlgHybrid {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgHybrid));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpRF = new System.Windows.Forms.GroupBox();
			this.lblSystemChannel = new System.Windows.Forms.Label();
			this.cboSystemChannel = new System.Windows.Forms.ComboBox();
			this.numSystemID = new System.Windows.Forms.NumericUpDown();
			this.lblSystemID = new System.Windows.Forms.Label();
			this.grpSounderSettings = new System.Windows.Forms.GroupBox();
			this.lblVolume = new System.Windows.Forms.Label();
			this.cboVolume = new System.Windows.Forms.ComboBox();
			this.cboGlobalTone = new System.Windows.Forms.ComboBox();
			this.cboMode = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.lblMode = new System.Windows.Forms.Label();
			this.lblAddress = new System.Windows.Forms.Label();
			this.lvAddress = new System.Windows.Forms.ListView();
			this.colAddress = new System.Windows.Forms.ColumnHeader();
			this.colType = new System.Windows.Forms.ColumnHeader();
			this.grpLatching = new System.Windows.Forms.GroupBox();
			this.radNonLatchingFaults = new System.Windows.Forms.RadioButton();
			this.radLatchingFaults = new System.Windows.Forms.RadioButton();
			this.grpRF.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSystemID)).BeginInit();
			this.grpSounderSettings.SuspendLayout();
			this.grpLatching.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Image = global::Lorletor.SI.Hybrid.Properties.Resources.yes;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = global::Lorletor.SI.Hybrid.Properties.Resources.no;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// grpRF
			// 
			resources.ApplyResources(this.grpRF, "grpRF");
			this.grpRF.Controls.Add(this.lblSystemChannel);
			this.grpRF.Controls.Add(this.cboSystemChannel);
			this.grpRF.Controls.Add(this.numSystemID);
			this.grpRF.Controls.Add(this.lblSystemID);
			this.grpRF.Name = "grpRF";
			this.grpRF.TabStop = false;
			// 
			// lblSystemChannel
			// 
			resources.ApplyResources(this.lblSystemChannel, "lblSystemChannel");
			this.lblSystemChannel.Name = "lblSystemChannel";
			// 
			// cboSystemChannel
			// 
			resources.ApplyResources(this.cboSystemChannel, "cboSystemChannel");
			this.cboSystemChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSystemChannel.FormattingEnabled = true;
			this.cboSystemChannel.Name = "cboSystemChannel";
			this.cboSystemChannel.SelectedIndexChanged += new System.EventHandler(this.settingChangedHRReq);
			// 
			// numSystemID
			// 
			resources.ApplyResources(this.numSystemID, "numSystemID");
			this.numSystemID.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numSystemID.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numSystemID.Name = "numSystemID";
			this.numSystemID.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numSystemID.ValueChanged += new System.EventHandler(this.settingChangedHRReq);
			// 
			// lblSystemID
			// 
			resources.ApplyResources(this.lblSystemID, "lblSystemID");
			this.lblSystemID.Name = "lblSystemID";
			// 
			// grpSounderSettings
			// 
			resources.ApplyResources(this.grpSounderSettings, "grpSounderSettings");
			this.grpSounderSettings.Controls.Add(this.lblVolume);
			this.grpSounderSettings.Controls.Add(this.cboVolume);
			this.grpSounderSettings.Controls.Add(this.cboGlobalTone);
			this.grpSounderSettings.Controls.Add(this.cboMode);
			this.grpSounderSettings.Controls.Add(this.label3);
			this.grpSounderSettings.Controls.Add(this.lblMode);
			this.grpSounderSettings.Controls.Add(this.lblAddress);
			this.grpSounderSettings.Controls.Add(this.lvAddress);
			this.grpSounderSettings.Name = "grpSounderSettings";
			this.grpSounderSettings.TabStop = false;
			// 
			// lblVolume
			// 
			resources.ApplyResources(this.lblVolume, "lblVolume");
			this.lblVolume.Name = "lblVolume";
			// 
			// cboVolume
			// 
			resources.ApplyResources(this.cboVolume, "cboVolume");
			this.cboVolume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboVolume.FormattingEnabled = true;
			this.cboVolume.Name = "cboVolume";
			this.cboVolume.SelectedIndexChanged += new System.EventHandler(this.cboVolume_SelectedIndexChanged);
			// 
			// cboGlobalTone
			// 
			resources.ApplyResources(this.cboGlobalTone, "cboGlobalTone");
			this.cboGlobalTone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboGlobalTone.FormattingEnabled = true;
			this.cboGlobalTone.Name = "cboGlobalTone";
			this.cboGlobalTone.SelectedIndexChanged += new System.EventHandler(this.settingChangedHRReq);
			// 
			// cboMode
			// 
			resources.ApplyResources(this.cboMode, "cboMode");
			this.cboMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMode.FormattingEnabled = true;
			this.cboMode.Name = "cboMode";
			this.cboMode.SelectedIndexChanged += new System.EventHandler(this.cboMode_SelectedIndexChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// lblMode
			// 
			resources.ApplyResources(this.lblMode, "lblMode");
			this.lblMode.Name = "lblMode";
			// 
			// lblAddress
			// 
			resources.ApplyResources(this.lblAddress, "lblAddress");
			this.lblAddress.Name = "lblAddress";
			// 
			// lvAddress
			// 
			resources.ApplyResources(this.lvAddress, "lvAddress");
			this.lvAddress.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colAddress,
			this.colType});
			this.lvAddress.FullRowSelect = true;
			this.lvAddress.HideSelection = false;
			this.lvAddress.MultiSelect = false;
			this.lvAddress.Name = "lvAddress";
			this.lvAddress.UseCompatibleStateImageBehavior = false;
			this.lvAddress.View = System.Windows.Forms.View.Details;
			this.lvAddress.SelectedIndexChanged += new System.EventHandler(this.lvAddress_SelectedIndexChanged);
			this.lvAddress.SizeChanged += new System.EventHandler(this.lvAddress_SizeChanged);
			// 
			// colAddress
			// 
			resources.ApplyResources(this.colAddress, "colAddress");
			// 
			// colType
			// 
			resources.ApplyResources(this.colType, "colType");
			// 
			// grpLatching
			// 
			resources.ApplyResources(this.grpLatching, "grpLatching");
			this.grpLatching.Controls.Add(this.radNonLatchingFaults);
			this.grpLatching.Controls.Add(this.radLatchingFaults);
			this.grpLatching.Name = "grpLatching";
			this.grpLatching.TabStop = false;
			// 
			// radNonLatchingFaults
			// 
			resources.ApplyResources(this.radNonLatchingFaults, "radNonLatchingFaults");
			this.radNonLatchingFaults.Name = "radNonLatchingFaults";
			this.radNonLatchingFaults.TabStop = true;
			this.radNonLatchingFaults.UseVisualStyleBackColor = true;
			this.radNonLatchingFaults.CheckedChanged += new System.EventHandler(this.settingChangedHRReq);
			// 
			// radLatchingFaults
			// 
			resources.ApplyResources(this.radLatchingFaults, "radLatchingFaults");
			this.radLatchingFaults.Name = "radLatchingFaults";
			this.radLatchingFaults.TabStop = true;
			this.radLatchingFaults.UseVisualStyleBackColor = true;
			this.radLatchingFaults.CheckedChanged += new System.EventHandler(this.settingChangedHRReq);
			// 
			// DlgHybrid
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpLatching);
			this.Controls.Add(this.grpSounderSettings);
			this.Controls.Add(this.grpRF);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.MinimizeBox = false;
			this.Name = "DlgHybrid";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.grpRF.ResumeLayout(false);
			this.grpRF.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSystemID)).EndInit();
			this.grpSounderSettings.ResumeLayout(false);
			this.grpSounderSettings.PerformLayout();
			this.grpLatching.ResumeLayout(false);
			this.grpLatching.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox grpRF;
		private System.Windows.Forms.GroupBox grpSounderSettings;
		private System.Windows.Forms.GroupBox grpLatching;
		private System.Windows.Forms.Label lblMode;
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.ListView lvAddress;
		private System.Windows.Forms.RadioButton radNonLatchingFaults;
		private System.Windows.Forms.RadioButton radLatchingFaults;
		private System.Windows.Forms.ComboBox cboVolume;
		private System.Windows.Forms.ComboBox cboGlobalTone;
		private System.Windows.Forms.ComboBox cboMode;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblSystemChannel;
		private System.Windows.Forms.ComboBox cboSystemChannel;
		private System.Windows.Forms.NumericUpDown numSystemID;
		private System.Windows.Forms.Label lblSystemID;
		private System.Windows.Forms.ColumnHeader colAddress;
		private System.Windows.Forms.Label lblVolume;
		private System.Windows.Forms.ColumnHeader colType;
	}
}
