namespace Lorletor.SI.LoopCalculator
{
    partial class PnlPanelStats
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PnlPanelStats));
            this.grpTitle = new System.Windows.Forms.GroupBox();
            this.txtAuxBoardCurrentAlarm = new System.Windows.Forms.Label();
            this.lblAuxBoardCurrentAlarm = new System.Windows.Forms.Label();
            this.txtAuxBoardCurrentIdle = new System.Windows.Forms.Label();
            this.lblAuxBoardCurrentIdle = new System.Windows.Forms.Label();
            this.txtLoopsCurrentAlarm = new System.Windows.Forms.Label();
            this.lblLoopsCurrentAlarm = new System.Windows.Forms.Label();
            this.txtLoopsCurrentIdle = new System.Windows.Forms.Label();
            this.lblLoopsCurrentIdle = new System.Windows.Forms.Label();
            this.txtPanelCurrentAlarm = new System.Windows.Forms.Label();
            this.lblPanelCurrentAlarm = new System.Windows.Forms.Label();
            this.txtPanelCurrentIdle = new System.Windows.Forms.Label();
            this.lblPanelCurrentIdle = new System.Windows.Forms.Label();
            this.txtTotalCurrentAlarm = new System.Windows.Forms.Label();
            this.lblTotalCurrentAlarm = new System.Windows.Forms.Label();
            this.txtTotalCurrentIdle = new System.Windows.Forms.Label();
            this.lblTotalCurrentIdle = new System.Windows.Forms.Label();
            this.txtConvSounderCurrent = new System.Windows.Forms.Label();
            this.lblConvSounderCurrent = new System.Windows.Forms.Label();
            this.txtBatteryMax = new System.Windows.Forms.Label();
            this.lblBatteryFitted = new System.Windows.Forms.Label();
            this.txtBatteryPower = new System.Windows.Forms.Label();
            this.lblBatteryPower = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btOpenClose = new System.Windows.Forms.Button();
            this.lblMiniStatus = new System.Windows.Forms.Label();
            this.grpTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTitle
            // 
            resources.ApplyResources(this.grpTitle, "grpTitle");
            this.grpTitle.Controls.Add(this.lblMiniStatus);
            this.grpTitle.Controls.Add(this.txtAuxBoardCurrentAlarm);
            this.grpTitle.Controls.Add(this.lblAuxBoardCurrentAlarm);
            this.grpTitle.Controls.Add(this.txtAuxBoardCurrentIdle);
            this.grpTitle.Controls.Add(this.lblAuxBoardCurrentIdle);
            this.grpTitle.Controls.Add(this.txtLoopsCurrentAlarm);
            this.grpTitle.Controls.Add(this.lblLoopsCurrentAlarm);
            this.grpTitle.Controls.Add(this.txtLoopsCurrentIdle);
            this.grpTitle.Controls.Add(this.lblLoopsCurrentIdle);
            this.grpTitle.Controls.Add(this.txtPanelCurrentAlarm);
            this.grpTitle.Controls.Add(this.lblPanelCurrentAlarm);
            this.grpTitle.Controls.Add(this.txtPanelCurrentIdle);
            this.grpTitle.Controls.Add(this.lblPanelCurrentIdle);
            this.grpTitle.Controls.Add(this.txtTotalCurrentAlarm);
            this.grpTitle.Controls.Add(this.lblTotalCurrentAlarm);
            this.grpTitle.Controls.Add(this.txtTotalCurrentIdle);
            this.grpTitle.Controls.Add(this.lblTotalCurrentIdle);
            this.grpTitle.Controls.Add(this.txtConvSounderCurrent);
            this.grpTitle.Controls.Add(this.lblConvSounderCurrent);
            this.grpTitle.Controls.Add(this.txtBatteryMax);
            this.grpTitle.Controls.Add(this.lblBatteryFitted);
            this.grpTitle.Controls.Add(this.txtBatteryPower);
            this.grpTitle.Controls.Add(this.lblBatteryPower);
            this.grpTitle.Controls.Add(this.lblStatus);
            this.grpTitle.Name = "grpTitle";
            this.grpTitle.TabStop = false;
            // 
            // txtAuxBoardCurrentAlarm
            // 
            resources.ApplyResources(this.txtAuxBoardCurrentAlarm, "txtAuxBoardCurrentAlarm");
            this.txtAuxBoardCurrentAlarm.Name = "txtAuxBoardCurrentAlarm";
            // 
            // lblAuxBoardCurrentAlarm
            // 
            resources.ApplyResources(this.lblAuxBoardCurrentAlarm, "lblAuxBoardCurrentAlarm");
            this.lblAuxBoardCurrentAlarm.Name = "lblAuxBoardCurrentAlarm";
            // 
            // txtAuxBoardCurrentIdle
            // 
            resources.ApplyResources(this.txtAuxBoardCurrentIdle, "txtAuxBoardCurrentIdle");
            this.txtAuxBoardCurrentIdle.Name = "txtAuxBoardCurrentIdle";
            // 
            // lblAuxBoardCurrentIdle
            // 
            resources.ApplyResources(this.lblAuxBoardCurrentIdle, "lblAuxBoardCurrentIdle");
            this.lblAuxBoardCurrentIdle.Name = "lblAuxBoardCurrentIdle";
            // 
            // txtLoopsCurrentAlarm
            // 
            resources.ApplyResources(this.txtLoopsCurrentAlarm, "txtLoopsCurrentAlarm");
            this.txtLoopsCurrentAlarm.Name = "txtLoopsCurrentAlarm";
            // 
            // lblLoopsCurrentAlarm
            // 
            resources.ApplyResources(this.lblLoopsCurrentAlarm, "lblLoopsCurrentAlarm");
            this.lblLoopsCurrentAlarm.Name = "lblLoopsCurrentAlarm";
            // 
            // txtLoopsCurrentIdle
            // 
            resources.ApplyResources(this.txtLoopsCurrentIdle, "txtLoopsCurrentIdle");
            this.txtLoopsCurrentIdle.Name = "txtLoopsCurrentIdle";
            // 
            // lblLoopsCurrentIdle
            // 
            resources.ApplyResources(this.lblLoopsCurrentIdle, "lblLoopsCurrentIdle");
            this.lblLoopsCurrentIdle.Name = "lblLoopsCurrentIdle";
            // 
            // txtPanelCurrentAlarm
            // 
            resources.ApplyResources(this.txtPanelCurrentAlarm, "txtPanelCurrentAlarm");
            this.txtPanelCurrentAlarm.Name = "txtPanelCurrentAlarm";
            // 
            // lblPanelCurrentAlarm
            // 
            resources.ApplyResources(this.lblPanelCurrentAlarm, "lblPanelCurrentAlarm");
            this.lblPanelCurrentAlarm.Name = "lblPanelCurrentAlarm";
            // 
            // txtPanelCurrentIdle
            // 
            resources.ApplyResources(this.txtPanelCurrentIdle, "txtPanelCurrentIdle");
            this.txtPanelCurrentIdle.Name = "txtPanelCurrentIdle";
            // 
            // lblPanelCurrentIdle
            // 
            resources.ApplyResources(this.lblPanelCurrentIdle, "lblPanelCurrentIdle");
            this.lblPanelCurrentIdle.Name = "lblPanelCurrentIdle";
            // 
            // txtTotalCurrentAlarm
            // 
            resources.ApplyResources(this.txtTotalCurrentAlarm, "txtTotalCurrentAlarm");
            this.txtTotalCurrentAlarm.Name = "txtTotalCurrentAlarm";
            // 
            // lblTotalCurrentAlarm
            // 
            resources.ApplyResources(this.lblTotalCurrentAlarm, "lblTotalCurrentAlarm");
            this.lblTotalCurrentAlarm.Name = "lblTotalCurrentAlarm";
            // 
            // txtTotalCurrentIdle
            // 
            resources.ApplyResources(this.txtTotalCurrentIdle, "txtTotalCurrentIdle");
            this.txtTotalCurrentIdle.Name = "txtTotalCurrentIdle";
            // 
            // lblTotalCurrentIdle
            // 
            resources.ApplyResources(this.lblTotalCurrentIdle, "lblTotalCurrentIdle");
            this.lblTotalCurrentIdle.Name = "lblTotalCurrentIdle";
            // 
            // txtConvSounderCurrent
            // 
            resources.ApplyResources(this.txtConvSounderCurrent, "txtConvSounderCurrent");
            this.txtConvSounderCurrent.Name = "txtConvSounderCurrent";
            // 
            // lblConvSounderCurrent
            // 
            resources.ApplyResources(this.lblConvSounderCurrent, "lblConvSounderCurrent");
            this.lblConvSounderCurrent.Name = "lblConvSounderCurrent";
            // 
            // txtBatteryMax
            // 
            resources.ApplyResources(this.txtBatteryMax, "txtBatteryMax");
            this.txtBatteryMax.Name = "txtBatteryMax";
            // 
            // lblBatteryFitted
            // 
            resources.ApplyResources(this.lblBatteryFitted, "lblBatteryFitted");
            this.lblBatteryFitted.Name = "lblBatteryFitted";
            // 
            // txtBatteryPower
            // 
            resources.ApplyResources(this.txtBatteryPower, "txtBatteryPower");
            this.txtBatteryPower.Name = "txtBatteryPower";
            // 
            // lblBatteryPower
            // 
            resources.ApplyResources(this.lblBatteryPower, "lblBatteryPower");
            this.lblBatteryPower.Name = "lblBatteryPower";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.BackColor = System.Drawing.Color.Lime;
            this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStatus.ForeColor = System.Drawing.Color.Black;
            this.lblStatus.Name = "lblStatus";
            // 
            // btOpenClose
            // 
            resources.ApplyResources(this.btOpenClose, "btOpenClose");
            this.btOpenClose.Name = "btOpenClose";
            this.btOpenClose.UseVisualStyleBackColor = true;
            this.btOpenClose.Click += new System.EventHandler(this.btOpenClose_Click);
            // 
            // lblMiniStatus
            // 
            resources.ApplyResources(this.lblMiniStatus, "lblMiniStatus");
            this.lblMiniStatus.BackColor = System.Drawing.Color.Lime;
            this.lblMiniStatus.Name = "lblMiniStatus";
            // 
            // PnlPanelStats
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btOpenClose);
            this.Controls.Add(this.grpTitle);
            this.Name = "PnlPanelStats";
            this.grpTitle.ResumeLayout(false);
            this.grpTitle.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpTitle;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label txtBatteryPower;
        private System.Windows.Forms.Label lblBatteryPower;
        private System.Windows.Forms.Label txtBatteryMax;
        private System.Windows.Forms.Label lblBatteryFitted;
        private System.Windows.Forms.Label txtConvSounderCurrent;
        private System.Windows.Forms.Label lblConvSounderCurrent;
        private System.Windows.Forms.Label txtTotalCurrentAlarm;
        private System.Windows.Forms.Label lblTotalCurrentAlarm;
        private System.Windows.Forms.Label txtTotalCurrentIdle;
        private System.Windows.Forms.Label lblTotalCurrentIdle;
        private System.Windows.Forms.Label txtLoopsCurrentAlarm;
        private System.Windows.Forms.Label lblLoopsCurrentAlarm;
        private System.Windows.Forms.Label txtLoopsCurrentIdle;
        private System.Windows.Forms.Label lblLoopsCurrentIdle;
        private System.Windows.Forms.Label txtPanelCurrentAlarm;
        private System.Windows.Forms.Label lblPanelCurrentAlarm;
        private System.Windows.Forms.Label txtPanelCurrentIdle;
        private System.Windows.Forms.Label lblPanelCurrentIdle;
        private System.Windows.Forms.Label txtAuxBoardCurrentIdle;
        private System.Windows.Forms.Label lblAuxBoardCurrentIdle;
        private System.Windows.Forms.Label txtAuxBoardCurrentAlarm;
        private System.Windows.Forms.Label lblAuxBoardCurrentAlarm;
        private System.Windows.Forms.Button btOpenClose;
        private System.Windows.Forms.Label lblMiniStatus;
    }
}
