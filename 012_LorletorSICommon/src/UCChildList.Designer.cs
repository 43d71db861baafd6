namespace Lorletor.SI.Common
{
    partial class UCChildList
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCChildList));
            this.grpMain = new System.Windows.Forms.GroupBox();
            this.pnlSplit = new System.Windows.Forms.Panel();
            this.pbUnit = new System.Windows.Forms.PictureBox();
            this.tsButtons = new System.Windows.Forms.ToolStrip();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.lvChilds = new System.Windows.Forms.ListView();
            this.grpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbUnit)).BeginInit();
            this.tsButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMain
            // 
            this.grpMain.Controls.Add(this.pnlSplit);
            this.grpMain.Controls.Add(this.pbUnit);
            this.grpMain.Controls.Add(this.tsButtons);
            this.grpMain.Controls.Add(this.lvChilds);
            resources.ApplyResources(this.grpMain, "grpMain");
            this.grpMain.Name = "grpMain";
            this.grpMain.TabStop = false;
            // 
            // pnlSplit
            // 
            this.pnlSplit.BackColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.pnlSplit, "pnlSplit");
            this.pnlSplit.Name = "pnlSplit";
            // 
            // pbUnit
            // 
            resources.ApplyResources(this.pbUnit, "pbUnit");
            this.pbUnit.Name = "pbUnit";
            this.pbUnit.TabStop = false;
            // 
            // tsButtons
            // 
            resources.ApplyResources(this.tsButtons, "tsButtons");
            this.tsButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsButtons.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbDelete});
            this.tsButtons.Name = "tsButtons";
            this.tsButtons.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // tsbAdd
            // 
            this.tsbAdd.Image = global::Lorletor.SI.Common.Properties.Resources.add32;
            resources.ApplyResources(this.tsbAdd, "tsbAdd");
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.Image = global::Lorletor.SI.Common.Properties.Resources.trash32;
            resources.ApplyResources(this.tsbDelete, "tsbDelete");
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // lvChilds
            // 
            resources.ApplyResources(this.lvChilds, "lvChilds");
            this.lvChilds.Name = "lvChilds";
            this.lvChilds.UseCompatibleStateImageBehavior = false;
            this.lvChilds.SelectedIndexChanged += new System.EventHandler(this.lvChilds_SelectedIndexChanged);
            this.lvChilds.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvChilds_KeyUp);
            this.lvChilds.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvChilds_MouseDoubleClick);
            this.lvChilds.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvChilds_MouseDown);
            // 
            // UCChildList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpMain);
            this.Name = "UCChildList";
            this.grpMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbUnit)).EndInit();
            this.tsButtons.ResumeLayout(false);
            this.tsButtons.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpMain;
        private System.Windows.Forms.ListView lvChilds;
        private System.Windows.Forms.ToolStrip tsButtons;
        private System.Windows.Forms.ToolStripButton tsbAdd;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.PictureBox pbUnit;
        private System.Windows.Forms.Panel pnlSplit;
    }
}
