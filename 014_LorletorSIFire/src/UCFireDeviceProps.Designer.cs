namespace Lorletor.SI.Fire
{
    partial class UCFireDeviceProps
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCFireDeviceProps));
            this.pbDevice = new System.Windows.Forms.PictureBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.txtText = new System.Windows.Forms.TextBox();
            this.lblZone = new System.Windows.Forms.Label();
            this.cboZone = new System.Windows.Forms.ComboBox();
            this.lblManaged = new System.Windows.Forms.Label();
            this.lblVolume = new System.Windows.Forms.Label();
            this.cboVolume = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevice)).BeginInit();
            this.SuspendLayout();
            // 
            // pbDevice
            // 
            resources.ApplyResources(this.pbDevice, "pbDevice");
            this.pbDevice.Name = "pbDevice";
            this.pbDevice.TabStop = false;
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // txtText
            // 
            resources.ApplyResources(this.txtText, "txtText");
            this.txtText.Name = "txtText";
            this.txtText.TextChanged += new System.EventHandler(this.setting_Changed);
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
            this.cboZone.SelectedIndexChanged += new System.EventHandler(this.setting_Changed);
            // 
            // lblManaged
            // 
            resources.ApplyResources(this.lblManaged, "lblManaged");
            this.lblManaged.Name = "lblManaged";
            // 
            // lblVolume
            // 
            resources.ApplyResources(this.lblVolume, "lblVolume");
            this.lblVolume.Name = "lblVolume";
            // 
            // cboVolume
            // 
            resources.ApplyResources(this.cboVolume, "cboVolume");
            this.cboVolume.Name = "cboVolume";
            this.cboVolume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVolume.SelectedIndexChanged += new System.EventHandler(this.setting_Changed);
            // 
            // UCFireDeviceProps
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbDevice);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblZone);
            this.Controls.Add(this.cboZone);
            this.Controls.Add(this.lblManaged);
            this.Controls.Add(this.lblVolume);
            this.Controls.Add(this.cboVolume);
            this.Name = "UCFireDeviceProps";
            ((System.ComponentModel.ISupportInitialize)(this.pbDevice)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pbDevice;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.TextBox txtText;
        private System.Windows.Forms.Label lblZone;
        private System.Windows.Forms.ComboBox cboZone;
        private System.Windows.Forms.Label lblManaged;
        private System.Windows.Forms.Label lblVolume;
        private System.Windows.Forms.ComboBox cboVolume;
    }
}
