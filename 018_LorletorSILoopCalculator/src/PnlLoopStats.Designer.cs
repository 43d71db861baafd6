namespace Lorletor.SI.LoopCalculator
{
    partial class PnlLoopStats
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PnlLoopStats));
            this.grpTitle = new System.Windows.Forms.GroupBox();
            this.lblMiniStatus = new System.Windows.Forms.Label();
            this.lvlVoltDropMax = new System.Windows.Forms.Label();
            this.txtVoltDropAlarm = new System.Windows.Forms.Label();
            this.lblVoltDropAlarm = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.txtCurrentAlarm = new System.Windows.Forms.Label();
            this.txtCurrentNormal = new System.Windows.Forms.Label();
            this.txtCableLength = new System.Windows.Forms.Label();
            this.txtVoltDropNormal = new System.Windows.Forms.Label();
            this.txtDevices = new System.Windows.Forms.Label();
            this.lblCurrentAlarm = new System.Windows.Forms.Label();
            this.lblCurrentNormal = new System.Windows.Forms.Label();
            this.lblCableLength = new System.Windows.Forms.Label();
            this.lvlVoltDropNormal = new System.Windows.Forms.Label();
            this.lblDeviceCount = new System.Windows.Forms.Label();
            this.txtVoltDropMax = new System.Windows.Forms.Label();
            this.btOpenClose = new System.Windows.Forms.Button();
            this.pbCurrentNormal = new Lorletor.Utils.ProgressBarText();
            this.pbCurrentAlarm = new Lorletor.Utils.ProgressBarText();
            this.pbAddresses = new Lorletor.Utils.ProgressBarText();
            this.grpTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTitle
            // 
            resources.ApplyResources(this.grpTitle, "grpTitle");
            this.grpTitle.Controls.Add(this.pbCurrentNormal);
            this.grpTitle.Controls.Add(this.pbCurrentAlarm);
            this.grpTitle.Controls.Add(this.pbAddresses);
            this.grpTitle.Controls.Add(this.lblMiniStatus);
            this.grpTitle.Controls.Add(this.lvlVoltDropMax);
            this.grpTitle.Controls.Add(this.txtVoltDropAlarm);
            this.grpTitle.Controls.Add(this.lblVoltDropAlarm);
            this.grpTitle.Controls.Add(this.lblStatus);
            this.grpTitle.Controls.Add(this.txtCurrentAlarm);
            this.grpTitle.Controls.Add(this.txtCurrentNormal);
            this.grpTitle.Controls.Add(this.txtCableLength);
            this.grpTitle.Controls.Add(this.txtVoltDropNormal);
            this.grpTitle.Controls.Add(this.txtDevices);
            this.grpTitle.Controls.Add(this.lblCurrentAlarm);
            this.grpTitle.Controls.Add(this.lblCurrentNormal);
            this.grpTitle.Controls.Add(this.lblCableLength);
            this.grpTitle.Controls.Add(this.lvlVoltDropNormal);
            this.grpTitle.Controls.Add(this.lblDeviceCount);
            this.grpTitle.Controls.Add(this.txtVoltDropMax);
            this.grpTitle.Name = "grpTitle";
            this.grpTitle.TabStop = false;
            // 
            // lblMiniStatus
            // 
            resources.ApplyResources(this.lblMiniStatus, "lblMiniStatus");
            this.lblMiniStatus.BackColor = System.Drawing.Color.Lime;
            this.lblMiniStatus.Name = "lblMiniStatus";
            // 
            // lvlVoltDropMax
            // 
            resources.ApplyResources(this.lvlVoltDropMax, "lvlVoltDropMax");
            this.lvlVoltDropMax.Name = "lvlVoltDropMax";
            // 
            // txtVoltDropAlarm
            // 
            resources.ApplyResources(this.txtVoltDropAlarm, "txtVoltDropAlarm");
            this.txtVoltDropAlarm.Name = "txtVoltDropAlarm";
            // 
            // lblVoltDropAlarm
            // 
            resources.ApplyResources(this.lblVoltDropAlarm, "lblVoltDropAlarm");
            this.lblVoltDropAlarm.Name = "lblVoltDropAlarm";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.BackColor = System.Drawing.Color.Lime;
            this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStatus.ForeColor = System.Drawing.Color.Black;
            this.lblStatus.Name = "lblStatus";
            // 
            // txtCurrentAlarm
            // 
            resources.ApplyResources(this.txtCurrentAlarm, "txtCurrentAlarm");
            this.txtCurrentAlarm.Name = "txtCurrentAlarm";
            // 
            // txtCurrentNormal
            // 
            resources.ApplyResources(this.txtCurrentNormal, "txtCurrentNormal");
            this.txtCurrentNormal.Name = "txtCurrentNormal";
            // 
            // txtCableLength
            // 
            resources.ApplyResources(this.txtCableLength, "txtCableLength");
            this.txtCableLength.Name = "txtCableLength";
            // 
            // txtVoltDropNormal
            // 
            resources.ApplyResources(this.txtVoltDropNormal, "txtVoltDropNormal");
            this.txtVoltDropNormal.Name = "txtVoltDropNormal";
            // 
            // txtDevices
            // 
            resources.ApplyResources(this.txtDevices, "txtDevices");
            this.txtDevices.Name = "txtDevices";
            // 
            // lblCurrentAlarm
            // 
            resources.ApplyResources(this.lblCurrentAlarm, "lblCurrentAlarm");
            this.lblCurrentAlarm.Name = "lblCurrentAlarm";
            // 
            // lblCurrentNormal
            // 
            resources.ApplyResources(this.lblCurrentNormal, "lblCurrentNormal");
            this.lblCurrentNormal.Name = "lblCurrentNormal";
            // 
            // lblCableLength
            // 
            resources.ApplyResources(this.lblCableLength, "lblCableLength");
            this.lblCableLength.Name = "lblCableLength";
            // 
            // lvlVoltDropNormal
            // 
            resources.ApplyResources(this.lvlVoltDropNormal, "lvlVoltDropNormal");
            this.lvlVoltDropNormal.Name = "lvlVoltDropNormal";
            // 
            // lblDeviceCount
            // 
            resources.ApplyResources(this.lblDeviceCount, "lblDeviceCount");
            this.lblDeviceCount.Name = "lblDeviceCount";
            // 
            // txtVoltDropMax
            // 
            resources.ApplyResources(this.txtVoltDropMax, "txtVoltDropMax");
            this.txtVoltDropMax.Name = "txtVoltDropMax";
            // 
            // btOpenClose
            // 
            resources.ApplyResources(this.btOpenClose, "btOpenClose");
            this.btOpenClose.Name = "btOpenClose";
            this.btOpenClose.UseVisualStyleBackColor = true;
            this.btOpenClose.Click += new System.EventHandler(this.btOpenClose_Click);
            // 
            // pbCurrentNormal
            // 
            resources.ApplyResources(this.pbCurrentNormal, "pbCurrentNormal");
            this.pbCurrentNormal.CustomText = "Quiescent Current";
            this.pbCurrentNormal.DisplayPercent = true;
            this.pbCurrentNormal.Name = "pbCurrentNormal";
            // 
            // pbCurrentAlarm
            // 
            resources.ApplyResources(this.pbCurrentAlarm, "pbCurrentAlarm");
            this.pbCurrentAlarm.CustomText = "Alarm Current";
            this.pbCurrentAlarm.DisplayPercent = true;
            this.pbCurrentAlarm.Name = "pbCurrentAlarm";
            // 
            // pbAddresses
            // 
            resources.ApplyResources(this.pbAddresses, "pbAddresses");
            this.pbAddresses.CustomText = "Addresses Used";
            this.pbAddresses.DisplayPercent = true;
            this.pbAddresses.Name = "pbAddresses";
            // 
            // PnlLoopStats
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btOpenClose);
            this.Controls.Add(this.grpTitle);
            this.Name = "PnlLoopStats";
            this.grpTitle.ResumeLayout(false);
            this.grpTitle.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpTitle;
        private System.Windows.Forms.Label txtCurrentAlarm;
        private System.Windows.Forms.Label txtCurrentNormal;
        private System.Windows.Forms.Label txtCableLength;
        private System.Windows.Forms.Label txtVoltDropNormal;
        private System.Windows.Forms.Label txtDevices;
        private System.Windows.Forms.Label lblCurrentAlarm;
        private System.Windows.Forms.Label lblCurrentNormal;
        private System.Windows.Forms.Label lblCableLength;
        private System.Windows.Forms.Label lvlVoltDropNormal;
        private System.Windows.Forms.Label lblDeviceCount;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label txtVoltDropAlarm;
        private System.Windows.Forms.Label lblVoltDropAlarm;
        private System.Windows.Forms.Label txtVoltDropMax;
        private System.Windows.Forms.Label lvlVoltDropMax;
        private System.Windows.Forms.Button btOpenClose;
        private Lorletor.Utils.ProgressBarText pbAddresses;
        private Lorletor.Utils.ProgressBarText pbCurrentNormal;
        private Lorletor.Utils.ProgressBarText pbCurrentAlarm;
        private System.Windows.Forms.Label lblMiniStatus;
    }
}
