namespace Lorletor.SI.Fire
{
    partial class UCLoopDetail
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCLoopDetail));
            this.grpLoop = new System.Windows.Forms.GroupBox();
            this.lblDevices = new System.Windows.Forms.Label();
            this.lblDevicesCount = new System.Windows.Forms.Label();
            this.lvDevices = new System.Windows.Forms.ListView();
            this.colDevice = new System.Windows.Forms.ColumnHeader();
            this.colCount = new System.Windows.Forms.ColumnHeader();
            this.lblZones = new System.Windows.Forms.Label();
            this.lblZonesCount = new System.Windows.Forms.Label();
            this.lvZones = new System.Windows.Forms.ListView();
            this.colZone = new System.Windows.Forms.ColumnHeader();
            this.colZoneText = new System.Windows.Forms.ColumnHeader();
            this.ilDevices = new System.Windows.Forms.ImageList(this.components);
            this.grpLoop.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLoop
            // 
            resources.ApplyResources(this.grpLoop, "grpLoop");
            this.grpLoop.Controls.Add(this.lblDevices);
            this.grpLoop.Controls.Add(this.lblDevicesCount);
            this.grpLoop.Controls.Add(this.lvDevices);
            this.grpLoop.Controls.Add(this.lblZones);
            this.grpLoop.Controls.Add(this.lblZonesCount);
            this.grpLoop.Controls.Add(this.lvZones);
            this.grpLoop.Name = "grpLoop";
            this.grpLoop.TabStop = false;
            // 
            // lblDevices
            // 
            resources.ApplyResources(this.lblDevices, "lblDevices");
            this.lblDevices.Name = "lblDevices";
            // 
            // lblDevicesCount
            // 
            resources.ApplyResources(this.lblDevicesCount, "lblDevicesCount");
            this.lblDevicesCount.Name = "lblDevicesCount";
            // 
            // lvDevices
            // 
            resources.ApplyResources(this.lvDevices, "lvDevices");
            this.lvDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDevice,
            this.colCount});
            this.lvDevices.Name = "lvDevices";
            this.lvDevices.FullRowSelect = true;
            this.lvDevices.HideSelection = false;
            this.lvDevices.UseCompatibleStateImageBehavior = false;
            this.lvDevices.View = System.Windows.Forms.View.Details;
            this.lvDevices.SmallImageList = this.ilDevices;
            // 
            // colDevice
            // 
            resources.ApplyResources(this.colDevice, "colDevice");
            // 
            // colCount
            // 
            resources.ApplyResources(this.colCount, "colCount");
            // 
            // lblZones
            // 
            resources.ApplyResources(this.lblZones, "lblZones");
            this.lblZones.Name = "lblZones";
            // 
            // lblZonesCount
            // 
            resources.ApplyResources(this.lblZonesCount, "lblZonesCount");
            this.lblZonesCount.Name = "lblZonesCount";
            // 
            // lvZones
            // 
            resources.ApplyResources(this.lvZones, "lvZones");
            this.lvZones.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colZone,
            this.colZoneText});
            this.lvZones.Name = "lvZones";
            this.lvZones.FullRowSelect = true;
            this.lvZones.HideSelection = false;
            this.lvZones.UseCompatibleStateImageBehavior = false;
            this.lvZones.View = System.Windows.Forms.View.Details;
            // 
            // colZone
            // 
            resources.ApplyResources(this.colZone, "colZone");
            // 
            // colZoneText
            // 
            resources.ApplyResources(this.colZoneText, "colZoneText");
            // 
            // ilDevices
            // 
            this.ilDevices.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilDevices.ImageSize = new System.Drawing.Size(16, 16);
            this.ilDevices.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // UCLoopDetail
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpLoop);
            this.Name = "UCLoopDetail";
            this.Resize += new System.EventHandler(this.UCLoopDetail_Resize);
            this.grpLoop.ResumeLayout(false);
            this.grpLoop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox grpLoop;
        private System.Windows.Forms.Label lblDevices;
        private System.Windows.Forms.Label lblDevicesCount;
        private System.Windows.Forms.ListView lvDevices;
        private System.Windows.Forms.ColumnHeader colDevice;
        private System.Windows.Forms.ColumnHeader colCount;
        private System.Windows.Forms.Label lblZones;
        private System.Windows.Forms.Label lblZonesCount;
        private System.Windows.Forms.ListView lvZones;
        private System.Windows.Forms.ColumnHeader colZone;
        private System.Windows.Forms.ColumnHeader colZoneText;
        private System.Windows.Forms.ImageList ilDevices;
    }
}
