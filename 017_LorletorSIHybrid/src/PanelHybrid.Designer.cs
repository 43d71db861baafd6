namespace Lorletor.SI.Hybrid
{
    partial class PanelHybrid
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelHybrid));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtSyncChannel = new System.Windows.Forms.Label();
            this.lblSyncChn = new System.Windows.Forms.Label();
            this.txtSyncID = new System.Windows.Forms.Label();
            this.lblSyncID = new System.Windows.Forms.Label();
            this.txtSysChannel = new System.Windows.Forms.Label();
            this.lblSysChn = new System.Windows.Forms.Label();
            this.txtSysID = new System.Windows.Forms.Label();
            this.lblSysID = new System.Windows.Forms.Label();
            this.txtSerialNo = new System.Windows.Forms.Label();
            this.lblSN = new System.Windows.Forms.Label();
            this.txtRFVer = new System.Windows.Forms.Label();
            this.lblRFVer = new System.Windows.Forms.Label();
            this.txtLoopVer = new System.Windows.Forms.Label();
            this.lblLoopVer = new System.Windows.Forms.Label();
            this.txtDisplayVer = new System.Windows.Forms.Label();
            this.lblDVer = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtSyncChannel);
            this.groupBox1.Controls.Add(this.lblSyncChn);
            this.groupBox1.Controls.Add(this.txtSyncID);
            this.groupBox1.Controls.Add(this.lblSyncID);
            this.groupBox1.Controls.Add(this.txtSysChannel);
            this.groupBox1.Controls.Add(this.lblSysChn);
            this.groupBox1.Controls.Add(this.txtSysID);
            this.groupBox1.Controls.Add(this.lblSysID);
            this.groupBox1.Controls.Add(this.txtSerialNo);
            this.groupBox1.Controls.Add(this.lblSN);
            this.groupBox1.Controls.Add(this.txtRFVer);
            this.groupBox1.Controls.Add(this.lblRFVer);
            this.groupBox1.Controls.Add(this.txtLoopVer);
            this.groupBox1.Controls.Add(this.lblLoopVer);
            this.groupBox1.Controls.Add(this.txtDisplayVer);
            this.groupBox1.Controls.Add(this.lblDVer);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtSyncChannel
            // 
            resources.ApplyResources(this.txtSyncChannel, "txtSyncChannel");
            this.txtSyncChannel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtSyncChannel.Name = "txtSyncChannel";
            // 
            // lblSyncChn
            // 
            resources.ApplyResources(this.lblSyncChn, "lblSyncChn");
            this.lblSyncChn.Name = "lblSyncChn";
            // 
            // txtSyncID
            // 
            resources.ApplyResources(this.txtSyncID, "txtSyncID");
            this.txtSyncID.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtSyncID.Name = "txtSyncID";
            // 
            // lblSyncID
            // 
            resources.ApplyResources(this.lblSyncID, "lblSyncID");
            this.lblSyncID.Name = "lblSyncID";
            // 
            // txtSysChannel
            // 
            resources.ApplyResources(this.txtSysChannel, "txtSysChannel");
            this.txtSysChannel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtSysChannel.Name = "txtSysChannel";
            // 
            // lblSysChn
            // 
            resources.ApplyResources(this.lblSysChn, "lblSysChn");
            this.lblSysChn.Name = "lblSysChn";
            // 
            // txtSysID
            // 
            resources.ApplyResources(this.txtSysID, "txtSysID");
            this.txtSysID.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtSysID.Name = "txtSysID";
            // 
            // lblSysID
            // 
            resources.ApplyResources(this.lblSysID, "lblSysID");
            this.lblSysID.Name = "lblSysID";
            // 
            // txtSerialNo
            // 
            resources.ApplyResources(this.txtSerialNo, "txtSerialNo");
            this.txtSerialNo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtSerialNo.Name = "txtSerialNo";
            // 
            // lblSN
            // 
            resources.ApplyResources(this.lblSN, "lblSN");
            this.lblSN.Name = "lblSN";
            // 
            // txtRFVer
            // 
            resources.ApplyResources(this.txtRFVer, "txtRFVer");
            this.txtRFVer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtRFVer.Name = "txtRFVer";
            // 
            // lblRFVer
            // 
            resources.ApplyResources(this.lblRFVer, "lblRFVer");
            this.lblRFVer.Name = "lblRFVer";
            // 
            // txtLoopVer
            // 
            resources.ApplyResources(this.txtLoopVer, "txtLoopVer");
            this.txtLoopVer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtLoopVer.Name = "txtLoopVer";
            // 
            // lblLoopVer
            // 
            resources.ApplyResources(this.lblLoopVer, "lblLoopVer");
            this.lblLoopVer.Name = "lblLoopVer";
            // 
            // txtDisplayVer
            // 
            resources.ApplyResources(this.txtDisplayVer, "txtDisplayVer");
            this.txtDisplayVer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtDisplayVer.Name = "txtDisplayVer";
            // 
            // lblDVer
            // 
            resources.ApplyResources(this.lblDVer, "lblDVer");
            this.lblDVer.Name = "lblDVer";
            // 
            // PanelHybrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "PanelHybrid";
            this.Load += new System.EventHandler(this.PanelHybrid_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label txtLoopVer;
        private System.Windows.Forms.Label lblLoopVer;
        private System.Windows.Forms.Label txtDisplayVer;
        private System.Windows.Forms.Label lblDVer;
        private System.Windows.Forms.Label txtSerialNo;
        private System.Windows.Forms.Label lblSN;
        private System.Windows.Forms.Label txtRFVer;
        private System.Windows.Forms.Label lblRFVer;
        private System.Windows.Forms.Label txtSysID;
        private System.Windows.Forms.Label lblSysID;
        private System.Windows.Forms.Label txtSyncChannel;
        private System.Windows.Forms.Label lblSyncChn;
        private System.Windows.Forms.Label txtSyncID;
        private System.Windows.Forms.Label lblSyncID;
        private System.Windows.Forms.Label txtSysChannel;
        private System.Windows.Forms.Label lblSysChn;
    }
}
