/*
 * Lets the user edit the auxiliary-board products and quantities stored in the fire panel
 * settings. The constructor loads the aux-board products from the catalogue into a cache and into
 * the combo column. It then shows one grid row per entry in LCAuxBoardProds. Each row's Tag holds
 * its settings entry, so adding, deleting and editing cells change that list straight away rather
 * than when OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Panels.Common;
using Lorletor.SI.Config;
using static Lorletor.SI.Config.SISettings;
using Panel = Lorletor.Panels.Common.Panel;
using Lorletor.SI.LoopCalculator;


namespace Lorletor.SI.Fire
{
	public class DlgAuxBoards : System.Windows.Forms.Form
	{
		private readonly SISettings.FirePanel mSettings;
		private readonly Panel mPanel;
		/// <summary>
		/// Holds the aux-board products in the same order as colDevice.Items, so index i in this
		/// list and in the combo items is the same product.
		/// </summary>
		private readonly List<OrderProduct> mProductsCache = new List<OrderProduct>();

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.GroupBox grpProducts;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.DataGridView dgvProducts;
		private System.Windows.Forms.DataGridViewComboBoxColumn colDevice;
		private System.Windows.Forms.DataGridViewTextBoxColumn colQty;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		
		public DlgAuxBoards(Panel panel, SISettings.FirePanel settings)
		{
			mPanel = panel;
			mSettings = settings;
			InitializeComponent();

			sGetProducts(mPanel, mProductsCache);
			foreach (OrderProduct prod in mProductsCache)
				colDevice.Items.Add(prod.ProductID + ": " + prod.Name);

			foreach (SISettings.FireLCAddable p in mSettings.LCAuxBoardProds)
				xAdd(p);
		}

		private void xAdd(SISettings.FireLCAddable p)
		{
			int iRow = dgvProducts.Rows.Add();
			dgvProducts.Rows[iRow].Tag = p;

			DataGridViewComboBoxCell cellDevice = (DataGridViewComboBoxCell)dgvProducts.Rows[iRow].Cells[colDevice.Name];
			cellDevice.ValueType = typeof(string);
			// Selects the combo item whose product ID matches the entry, ignoring case. The loop
			// does not stop at the first match, so with duplicate IDs the last one wins.
			for (int i = 0; i < mProductsCache.Count; i++)
			{
				if (mProductsCache[i].ID.Equals(p.ProductCode, StringComparison.InvariantCultureIgnoreCase))
					cellDevice.Value = cellDevice.Items[i];
			}            
            // An unknown code falls back to the first item only on screen. The entry's ProductCode
            // stays unchanged until the row is edited.
            if (cellDevice.Value == null && cellDevice.Items.Count > 0)
                cellDevice.Value = cellDevice.Items[0];

			dgvProducts.Rows[iRow].Cells[colQty.Name].Value = p.Amount.ToString();
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			SISettings.FireLCAddable p = new SISettings.FireLCAddable();
			// Index 0 always exists because sGetProducts adds a placeholder when the catalogue has
			// no aux boards.
			p.ProductCode = mProductsCache[0].ID;
			p.Amount = 0;
			mSettings.LCAuxBoardProds.Add(p);
			xAdd(p);
		}

        private void btDelete_Click(object sender, System.EventArgs e)
		{
			if (dgvProducts.SelectedCells.Count > 0)
			{
				// MultiSelect is off, so the first selected cell gives the only selected row. The
				// entry is removed from the settings by reference through the row Tag.
				int iRow = dgvProducts.SelectedCells[0].RowIndex;
				mSettings.LCAuxBoardProds.Remove(dgvProducts.Rows[iRow].Tag as SISettings.FireLCAddable);
				dgvProducts.Rows.RemoveAt(iRow);
			}
		}

        private void cmdOK_Click(object sender, System.EventArgs e)
        {

        }


		private void dgvProducts_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			SISettings.FireLCAddable p = dgvProducts.Rows[e.RowIndex].Tag as SISettings.FireLCAddable;
			string sDevice = dgvProducts.Rows[e.RowIndex].Cells[colDevice.Name].Value as string;
			int iQty;
			// The quantity is stored as a string. A blank, non-numeric or negative value is
			// written back as 0, so "-3" becomes "0".
			if (!Int32.TryParse(dgvProducts.Rows[e.RowIndex].Cells[colQty.Name].Value as string, out iQty) || iQty < 0)
				dgvProducts.Rows[e.RowIndex].Cells[colQty.Name].Value = (iQty = 0).ToString();
			if (sDevice != null)
			{
				sDevice = FireDefines.sProductCode(sDevice, colDevice.Items, mProductsCache);
			}
			else
			{
				sDevice = "";
			}
			p.ProductCode = sDevice;
			p.Amount = iQty;
		}
        
        static public void sGetProducts(Panel panel, List<OrderProduct> products)
        {
            products.Clear();
            products.AddRange(from r in FireDefines.AllProducts.Products
                              where r.Type == OrderProduct.TYPE.AuxBoard
                              select r);

            // Keeps the list non-empty, which xAdd's fallback and btAdd_Click rely on.
            if (products.Count == 0)
                products.Add(OrderProduct.sCreateNoProducts(OrderProduct.TYPE.AuxBoard, null));
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgAuxBoards));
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
			this.btnOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = global::Lorletor.SI.Fire.Properties.Resources.no;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// DlgAuxBoards
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.grpProducts);
			this.Controls.Add(this.btnCancel);
			this.Name = "DlgAuxBoards";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.grpProducts.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvProducts)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
