namespace Lorletor.SI.Common
{
    partial class UCAllocationList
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
            this.tlpMains = new System.Windows.Forms.TableLayoutPanel();
            this.lvSource = new System.Windows.Forms.ListView();
            this.colSource = new System.Windows.Forms.ColumnHeader();
            this.lvAllocated = new System.Windows.Forms.ListView();
            this.colAllocated = new System.Windows.Forms.ColumnHeader();
            this.btAdd = new System.Windows.Forms.Button();
            this.btAddAll = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.btRemoveAll = new System.Windows.Forms.Button();
            this.tlpMains.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMains
            // 
            this.tlpMains.ColumnCount = 3;
            this.tlpMains.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMains.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tlpMains.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMains.Controls.Add(this.lvSource, 0, 0);
            this.tlpMains.Controls.Add(this.lvAllocated, 2, 0);
            this.tlpMains.Controls.Add(this.btAdd, 1, 0);
            this.tlpMains.Controls.Add(this.btAddAll, 1, 1);
            this.tlpMains.Controls.Add(this.btRemove, 1, 3);
            this.tlpMains.Controls.Add(this.btRemoveAll, 1, 4);
            this.tlpMains.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMains.Location = new System.Drawing.Point(0, 0);
            this.tlpMains.Name = "tlpMains";
            this.tlpMains.RowCount = 5;
            this.tlpMains.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMains.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMains.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMains.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMains.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMains.Size = new System.Drawing.Size(690, 489);
            this.tlpMains.TabIndex = 1;
            // 
            // lvSource
            // 
            this.lvSource.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSource});
            this.lvSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSource.FullRowSelect = true;
            this.lvSource.HideSelection = false;
            this.lvSource.Location = new System.Drawing.Point(3, 3);
            this.lvSource.Name = "lvSource";
            this.tlpMains.SetRowSpan(this.lvSource, 5);
            this.lvSource.Size = new System.Drawing.Size(307, 483);
            this.lvSource.TabIndex = 0;
            this.lvSource.UseCompatibleStateImageBehavior = false;
            this.lvSource.View = System.Windows.Forms.View.Details;
            // 
            // colSource
            // 
            this.colSource.Text = "";
            this.colSource.Width = 175;
            // 
            // lvAllocated
            // 
            this.lvAllocated.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colAllocated});
            this.lvAllocated.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvAllocated.FullRowSelect = true;
            this.lvAllocated.HideSelection = false;
            this.lvAllocated.Location = new System.Drawing.Point(380, 3);
            this.lvAllocated.Name = "lvAllocated";
            this.tlpMains.SetRowSpan(this.lvAllocated, 5);
            this.lvAllocated.Size = new System.Drawing.Size(307, 483);
            this.lvAllocated.TabIndex = 1;
            this.lvAllocated.UseCompatibleStateImageBehavior = false;
            this.lvAllocated.View = System.Windows.Forms.View.Details;
            // 
            // colAllocated
            // 
            this.colAllocated.Text = "";
            // 
            // btAdd
            // 
            this.btAdd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btAdd.Image = global::Lorletor.SI.Common.Properties.Resources.arrowsingleright32;
            this.btAdd.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btAdd.Location = new System.Drawing.Point(316, 3);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new System.Drawing.Size(58, 111);
            this.btAdd.TabIndex = 2;
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btAddAll
            // 
            this.btAddAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btAddAll.Image = global::Lorletor.SI.Common.Properties.Resources.arrowdoubleright32;
            this.btAddAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btAddAll.Location = new System.Drawing.Point(316, 120);
            this.btAddAll.Name = "btAddAll";
            this.btAddAll.Size = new System.Drawing.Size(58, 111);
            this.btAddAll.TabIndex = 3;
            this.btAddAll.UseVisualStyleBackColor = true;
            this.btAddAll.Click += new System.EventHandler(this.btAddAll_Click);
            // 
            // btRemove
            // 
            this.btRemove.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btRemove.Image = global::Lorletor.SI.Common.Properties.Resources.arrowsingleleft32;
            this.btRemove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btRemove.Location = new System.Drawing.Point(316, 257);
            this.btRemove.Name = "btRemove";
            this.btRemove.Size = new System.Drawing.Size(58, 111);
            this.btRemove.TabIndex = 4;
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // btRemoveAll
            // 
            this.btRemoveAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btRemoveAll.Image = global::Lorletor.SI.Common.Properties.Resources.arrowdoubleleft32;
            this.btRemoveAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btRemoveAll.Location = new System.Drawing.Point(316, 374);
            this.btRemoveAll.Name = "btRemoveAll";
            this.btRemoveAll.Size = new System.Drawing.Size(58, 112);
            this.btRemoveAll.TabIndex = 5;
            this.btRemoveAll.UseVisualStyleBackColor = true;
            this.btRemoveAll.Click += new System.EventHandler(this.btRemoveAll_Click);
            // 
            // UCAllocationList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMains);
            this.Name = "UCAllocationList";
            this.Size = new System.Drawing.Size(690, 489);
            this.ClientSizeChanged += new System.EventHandler(this.UCAllocationList_ClientSizeChanged);
            this.SizeChanged += new System.EventHandler(this.UCAllocationList_SizeChanged);
            this.tlpMains.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMains;
        private System.Windows.Forms.ListView lvSource;
        private System.Windows.Forms.ColumnHeader colSource;
        private System.Windows.Forms.ListView lvAllocated;
        private System.Windows.Forms.ColumnHeader colAllocated;
        private System.Windows.Forms.Button btAdd;
        private System.Windows.Forms.Button btAddAll;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.Button btRemoveAll;
    }
}
