namespace Lorletor.SI.Fire
{
	partial class DlgAccessories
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgAccessories));
			this.btAdd = new System.Windows.Forms.Button();
			this.grpProducts = new System.Windows.Forms.GroupBox();
			this.btDelete = new System.Windows.Forms.Button();
			this.dgvProducts = new System.Windows.Forms.DataGridView();
			this.colDevice = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.colQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpProducts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvProducts)).BeginInit();
			this.SuspendLayout();
			// 
			// btAdd
			// 
			resources.ApplyResources(this.btAdd, "btAdd");
			this.btAdd.Name = "btAdd";
			this.btAdd.UseVisualStyleBackColor = true;
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// grpProducts
			// 
			resources.ApplyResources(this.grpProducts, "grpProducts");
			this.grpProducts.Controls.Add(this.btAdd);
			this.grpProducts.Controls.Add(this.btDelete);
			this.grpProducts.Controls.Add(this.dgvProducts);
			this.grpProducts.Name = "grpProducts";
			this.grpProducts.TabStop = false;
			// 
			// btDelete
			// 
			resources.ApplyResources(this.btDelete, "btDelete");
			this.btDelete.Name = "btDelete";
			this.btDelete.UseVisualStyleBackColor = true;
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// dgvProducts
			// 
			this.dgvProducts.AllowUserToAddRows = false;
			this.dgvProducts.AllowUserToDeleteRows = false;
			this.dgvProducts.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dgvProducts, "dgvProducts");
			this.dgvProducts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvProducts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colDevice,
			this.colQty});
			this.dgvProducts.MultiSelect = false;
			this.dgvProducts.Name = "dgvProducts";
			this.dgvProducts.RowHeadersVisible = false;
			this.dgvProducts.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProducts_CellEndEdit);
			// 
			// colDevice
			// 
			this.colDevice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colDevice.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
			this.colDevice.FillWeight = 327.5362F;
			resources.ApplyResources(this.colDevice, "colDevice");
			this.colDevice.Name = "colDevice";
			// 
			// colQty
			// 
			this.colQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colQty.FillWeight = 72.46377F;
			resources.ApplyResources(this.colQty, "colQty");
			this.colQty.Name = "colQty";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Image = global::Lorletor.SI.Fire.Properties.Resources.yes;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = global::Lorletor.SI.Fire.Properties.Resources.no;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// DlgAccessories
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.grpProducts);
			this.Controls.Add(this.btnCancel);
			this.Name = "DlgAccessories";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.grpProducts.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvProducts)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.GroupBox grpProducts;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.DataGridView dgvProducts;
		private System.Windows.Forms.DataGridViewComboBoxColumn colDevice;
		private System.Windows.Forms.DataGridViewTextBoxColumn colQty;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
