namespace Lorletor.SI.Hybrid
{
    partial class PanelDevices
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelDevices));
            this.flpMain = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flpMain
            // 
            resources.ApplyResources(this.flpMain, "flpMain");
            this.flpMain.Name = "flpMain";
            this.flpMain.Click += new System.EventHandler(this.flpMain_Click);
            // 
            // PanelDevices
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flpMain);
            this.Name = "PanelDevices";
            this.Load += new System.EventHandler(this.PanelDevices_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flpMain;
    }
}
