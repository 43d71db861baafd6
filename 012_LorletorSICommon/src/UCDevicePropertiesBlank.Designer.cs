namespace Lorletor.SI.Common
{
    partial class UCDevicePropertiesBlank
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCDevicePropertiesBlank));
            this.lblNoProps = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblNoProps
            // 
            resources.ApplyResources(this.lblNoProps, "lblNoProps");
            this.lblNoProps.Name = "lblNoProps";
            // 
            // UCDevicePropertiesBlank
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblNoProps);
            this.Name = "UCDevicePropertiesBlank";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblNoProps;
    }
}
