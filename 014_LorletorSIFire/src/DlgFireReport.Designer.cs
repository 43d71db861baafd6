namespace Lorletor.SI.Fire
{
    partial class DlgFireReport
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgFireReport));
            this.grpType = new System.Windows.Forms.GroupBox();
            this.radOverview = new System.Windows.Forms.RadioButton();
            this.radDevices = new System.Windows.Forms.RadioButton();
            this.radLoopCalc = new System.Windows.Forms.RadioButton();
            this.grpFilter = new System.Windows.Forms.GroupBox();
            this.lblPanel = new System.Windows.Forms.Label();
            this.cboPanel = new System.Windows.Forms.ComboBox();
            this.lblLoop = new System.Windows.Forms.Label();
            this.cboLoop = new System.Windows.Forms.ComboBox();
            this.lblZone = new System.Windows.Forms.Label();
            this.cboZone = new System.Windows.Forms.ComboBox();
            this.lblDeviceType = new System.Windows.Forms.Label();
            this.cboDeviceType = new System.Windows.Forms.ComboBox();
            this.chkLoopDetails = new System.Windows.Forms.CheckBox();
            this.chkZoneGroups = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpType.SuspendLayout();
            this.grpFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpType
            // 
            resources.ApplyResources(this.grpType, "grpType");
            this.grpType.Controls.Add(this.radOverview);
            this.grpType.Controls.Add(this.radDevices);
            this.grpType.Controls.Add(this.radLoopCalc);
            this.grpType.Name = "grpType";
            this.grpType.TabStop = false;
            // 
            // radOverview
            // 
            resources.ApplyResources(this.radOverview, "radOverview");
            this.radOverview.Name = "radOverview";
            this.radOverview.UseVisualStyleBackColor = true;
            this.radOverview.CheckedChanged += new System.EventHandler(this.type_CheckedChanged);
            // 
            // radDevices
            // 
            resources.ApplyResources(this.radDevices, "radDevices");
            this.radDevices.Name = "radDevices";
            this.radDevices.UseVisualStyleBackColor = true;
            this.radDevices.CheckedChanged += new System.EventHandler(this.type_CheckedChanged);
            // 
            // radLoopCalc
            // 
            resources.ApplyResources(this.radLoopCalc, "radLoopCalc");
            this.radLoopCalc.Name = "radLoopCalc";
            this.radLoopCalc.UseVisualStyleBackColor = true;
            this.radLoopCalc.CheckedChanged += new System.EventHandler(this.type_CheckedChanged);
            // 
            // grpFilter
            // 
            resources.ApplyResources(this.grpFilter, "grpFilter");
            this.grpFilter.Controls.Add(this.lblPanel);
            this.grpFilter.Controls.Add(this.cboPanel);
            this.grpFilter.Controls.Add(this.lblLoop);
            this.grpFilter.Controls.Add(this.cboLoop);
            this.grpFilter.Controls.Add(this.lblZone);
            this.grpFilter.Controls.Add(this.cboZone);
            this.grpFilter.Controls.Add(this.lblDeviceType);
            this.grpFilter.Controls.Add(this.cboDeviceType);
            this.grpFilter.Name = "grpFilter";
            this.grpFilter.TabStop = false;
            // 
            // lblPanel
            // 
            resources.ApplyResources(this.lblPanel, "lblPanel");
            this.lblPanel.Name = "lblPanel";
            // 
            // cboPanel
            // 
            resources.ApplyResources(this.cboPanel, "cboPanel");
            this.cboPanel.Name = "cboPanel";
            this.cboPanel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPanel.SelectedIndexChanged += new System.EventHandler(this.cboPanel_SelectedIndexChanged);
            // 
            // lblLoop
            // 
            resources.ApplyResources(this.lblLoop, "lblLoop");
            this.lblLoop.Name = "lblLoop";
            // 
            // cboLoop
            // 
            resources.ApplyResources(this.cboLoop, "cboLoop");
            this.cboLoop.Name = "cboLoop";
            this.cboLoop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLoop.SelectedIndexChanged += new System.EventHandler(this.cboLoop_SelectedIndexChanged);
            // 
            // lblZone
            // 
            resources.ApplyResources(this.lblZone, "lblZone");
            this.lblZone.Name = "lblZone";
            // 
            // cboZone
            // 
            resources.ApplyResources(this.cboZone, "cboZone");
            this.cboZone.Name = "cboZone";
            this.cboZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // lblDeviceType
            // 
            resources.ApplyResources(this.lblDeviceType, "lblDeviceType");
            this.lblDeviceType.Name = "lblDeviceType";
            // 
            // cboDeviceType
            // 
            resources.ApplyResources(this.cboDeviceType, "cboDeviceType");
            this.cboDeviceType.Name = "cboDeviceType";
            this.cboDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // chkLoopDetails
            // 
            resources.ApplyResources(this.chkLoopDetails, "chkLoopDetails");
            this.chkLoopDetails.Name = "chkLoopDetails";
            this.chkLoopDetails.UseVisualStyleBackColor = true;
            // 
            // chkZoneGroups
            // 
            resources.ApplyResources(this.chkZoneGroups, "chkZoneGroups");
            this.chkZoneGroups.Name = "chkZoneGroups";
            this.chkZoneGroups.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Image = global::Lorletor.SI.Fire.Properties.Resources.yes;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::Lorletor.SI.Fire.Properties.Resources.no;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DlgFireReport
            // 
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpType);
            this.Controls.Add(this.grpFilter);
            this.Controls.Add(this.chkLoopDetails);
            this.Controls.Add(this.chkZoneGroups);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgFireReport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grpType.ResumeLayout(false);
            this.grpType.PerformLayout();
            this.grpFilter.ResumeLayout(false);
            this.grpFilter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox grpType;
        private System.Windows.Forms.RadioButton radOverview;
        private System.Windows.Forms.RadioButton radDevices;
        private System.Windows.Forms.RadioButton radLoopCalc;
        private System.Windows.Forms.GroupBox grpFilter;
        private System.Windows.Forms.Label lblPanel;
        private System.Windows.Forms.ComboBox cboPanel;
        private System.Windows.Forms.Label lblLoop;
        private System.Windows.Forms.ComboBox cboLoop;
        private System.Windows.Forms.Label lblZone;
        private System.Windows.Forms.ComboBox cboZone;
        private System.Windows.Forms.Label lblDeviceType;
        private System.Windows.Forms.ComboBox cboDeviceType;
        private System.Windows.Forms.CheckBox chkLoopDetails;
        private System.Windows.Forms.CheckBox chkZoneGroups;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
