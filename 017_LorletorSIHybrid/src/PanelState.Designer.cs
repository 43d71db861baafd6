namespace Lorletor.SI.Hybrid
{
    partial class PanelState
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelState));
            this.txtDevices = new System.Windows.Forms.Label();
            this.lblDevices = new System.Windows.Forms.Label();
            this.txtBoosters = new System.Windows.Forms.Label();
            this.lblBoosters = new System.Windows.Forms.Label();
            this.txtInputs = new System.Windows.Forms.Label();
            this.lblInputs = new System.Windows.Forms.Label();
            this.txtOutputs = new System.Windows.Forms.Label();
            this.lblOutputs = new System.Windows.Forms.Label();
            this.txtFires = new System.Windows.Forms.Label();
            this.lblFires = new System.Windows.Forms.Label();
            this.txtFaults = new System.Windows.Forms.Label();
            this.lblFaults = new System.Windows.Forms.Label();
            this.txtDisablements = new System.Windows.Forms.Label();
            this.lblDisablements = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtDevices
            // 
            resources.ApplyResources(this.txtDevices, "txtDevices");
            this.txtDevices.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtDevices.Name = "txtDevices";
            // 
            // lblDevices
            // 
            resources.ApplyResources(this.lblDevices, "lblDevices");
            this.lblDevices.Name = "lblDevices";
            // 
            // txtBoosters
            // 
            resources.ApplyResources(this.txtBoosters, "txtBoosters");
            this.txtBoosters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtBoosters.Name = "txtBoosters";
            // 
            // lblBoosters
            // 
            resources.ApplyResources(this.lblBoosters, "lblBoosters");
            this.lblBoosters.Name = "lblBoosters";
            // 
            // txtInputs
            // 
            resources.ApplyResources(this.txtInputs, "txtInputs");
            this.txtInputs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtInputs.Name = "txtInputs";
            // 
            // lblInputs
            // 
            resources.ApplyResources(this.lblInputs, "lblInputs");
            this.lblInputs.Name = "lblInputs";
            // 
            // txtOutputs
            // 
            resources.ApplyResources(this.txtOutputs, "txtOutputs");
            this.txtOutputs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtOutputs.Name = "txtOutputs";
            // 
            // lblOutputs
            // 
            resources.ApplyResources(this.lblOutputs, "lblOutputs");
            this.lblOutputs.Name = "lblOutputs";
            // 
            // txtFires
            // 
            resources.ApplyResources(this.txtFires, "txtFires");
            this.txtFires.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtFires.Name = "txtFires";
            // 
            // lblFires
            // 
            resources.ApplyResources(this.lblFires, "lblFires");
            this.lblFires.Name = "lblFires";
            // 
            // txtFaults
            // 
            resources.ApplyResources(this.txtFaults, "txtFaults");
            this.txtFaults.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtFaults.Name = "txtFaults";
            // 
            // lblFaults
            // 
            resources.ApplyResources(this.lblFaults, "lblFaults");
            this.lblFaults.Name = "lblFaults";
            // 
            // txtDisablements
            // 
            resources.ApplyResources(this.txtDisablements, "txtDisablements");
            this.txtDisablements.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtDisablements.Name = "txtDisablements";
            // 
            // lblDisablements
            // 
            resources.ApplyResources(this.lblDisablements, "lblDisablements");
            this.lblDisablements.Name = "lblDisablements";
            // 
            // PanelState
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtDisablements);
            this.Controls.Add(this.lblDisablements);
            this.Controls.Add(this.txtFaults);
            this.Controls.Add(this.lblFaults);
            this.Controls.Add(this.txtFires);
            this.Controls.Add(this.lblFires);
            this.Controls.Add(this.txtOutputs);
            this.Controls.Add(this.lblOutputs);
            this.Controls.Add(this.txtInputs);
            this.Controls.Add(this.lblInputs);
            this.Controls.Add(this.txtBoosters);
            this.Controls.Add(this.lblBoosters);
            this.Controls.Add(this.txtDevices);
            this.Controls.Add(this.lblDevices);
            this.Name = "PanelState";
            this.Load += new System.EventHandler(this.PanelState_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label txtDevices;
        private System.Windows.Forms.Label lblDevices;
        private System.Windows.Forms.Label txtBoosters;
        private System.Windows.Forms.Label lblBoosters;
        private System.Windows.Forms.Label txtInputs;
        private System.Windows.Forms.Label lblInputs;
        private System.Windows.Forms.Label txtOutputs;
        private System.Windows.Forms.Label lblOutputs;
        private System.Windows.Forms.Label txtFires;
        private System.Windows.Forms.Label lblFires;
        private System.Windows.Forms.Label txtFaults;
        private System.Windows.Forms.Label lblFaults;
        private System.Windows.Forms.Label txtDisablements;
        private System.Windows.Forms.Label lblDisablements;
    }
}
