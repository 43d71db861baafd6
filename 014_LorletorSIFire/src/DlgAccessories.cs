using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Panels.Common;
using Lorletor.SI.Config;
using Lorletor.SI.LoopCalculator;
using Panel = Lorletor.Panels.Common.Panel;

namespace Lorletor.SI.Fire
{
	/// <summary>
	/// Edits the panel's accessory list in place, as DlgAuxBoards does for auxiliary boards. Each
	/// grid row's Tag is the same FireLCAddable held in LCAccessoryProds, so Add and Delete change
	/// the settings list together with the grid.
	/// </summary>
	public partial class DlgAccessories : Form
	{
		private readonly SISettings.FirePanel mSettings;
		private readonly Panel mPanel;
		private readonly List<OrderProduct> mProductsCache = new List<OrderProduct>();

		public DlgAccessories(Panel panel, SISettings.FirePanel settings)
		{
			mPanel = panel;
			mSettings = settings;
			InitializeComponent();

			sGetProducts(mPanel, mProductsCache);
			foreach (OrderProduct prod in mProductsCache)
				colDevice.Items.Add(prod.ProductID + ": " + prod.Name);

			foreach (SISettings.FireLCAddable p in mSettings.LCAccessoryProds)
				xAdd(p);
		}

		/// <summary>
		/// The row shows the last product whose ID matches ProductCode, ignoring case, or the first
		/// product when none matches.
		/// </summary>
		private void xAdd(SISettings.FireLCAddable p)
		{
			int iRow = dgvProducts.Rows.Add();
			dgvProducts.Rows[iRow].Tag = p;

			DataGridViewComboBoxCell cellDevice = (DataGridViewComboBoxCell)dgvProducts.Rows[iRow].Cells[colDevice.Name];
			cellDevice.ValueType = typeof(string);
			for (int i = 0; i < mProductsCache.Count; i++)
			{
				if (mProductsCache[i].ID.Equals(p.ProductCode, StringComparison.InvariantCultureIgnoreCase))
					cellDevice.Value = cellDevice.Items[i];
			}
			if (cellDevice.Value == null && cellDevice.Items.Count > 0)
				cellDevice.Value = cellDevice.Items[0];

			dgvProducts.Rows[iRow].Cells[colQty.Name].Value = p.Amount.ToString();
		}

		private void btAdd_Click(object sender, EventArgs e)
		{
			SISettings.FireLCAddable p = new SISettings.FireLCAddable();
			// Index 0 always exists because sGetProducts adds a placeholder when no product
			// matches.
			p.ProductCode = mProductsCache[0].ID;
			p.Amount = 1;
			mSettings.LCAccessoryProds.Add(p);
			xAdd(p);
		}

		private void btDelete_Click(object sender, EventArgs e)
		{
			if (dgvProducts.SelectedCells.Count > 0)
			{
				int iRow = dgvProducts.SelectedCells[0].RowIndex;
				mSettings.LCAccessoryProds.Remove(dgvProducts.Rows[iRow].Tag as SISettings.FireLCAddable);
				dgvProducts.Rows.RemoveAt(iRow);
			}
		}

		private void dgvProducts_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			SISettings.FireLCAddable p = dgvProducts.Rows[e.RowIndex].Tag as SISettings.FireLCAddable;
			string sDevice = dgvProducts.Rows[e.RowIndex].Cells[colDevice.Name].Value as string;
			int iQty;
			// Text that is not a whole number, or is negative, becomes 0 and is written back to
			// the cell.
			if (!Int32.TryParse(dgvProducts.Rows[e.RowIndex].Cells[colQty.Name].Value as string, out iQty) || iQty < 0)
				dgvProducts.Rows[e.RowIndex].Cells[colQty.Name].Value = (iQty = 0).ToString();
			// The code stored is the ID of the product whose text is shown in the cell.
			int index = sDevice == null ? -1 : colDevice.Items.IndexOf(sDevice);
			sDevice = index < 0 ? "" : mProductsCache[index].ID;
			p.ProductCode = sDevice;
			p.Amount = iQty;
		}

		/// <summary>
		/// The catalogue has no accessory kind of its own: rows of a kind it does not know are read
		/// as Category, and those that carry a product code (unlike headings) are the accessories.
		/// Never leaves the list empty; with no accessory a single placeholder entry is added.
		/// </summary>
		static public void sGetProducts(Panel panel, List<OrderProduct> products)
		{
			products.Clear();
			products.AddRange(from r in FireDefines.AllProducts.Products
							  where r.Type == OrderProduct.TYPE.Category && !string.IsNullOrEmpty(r.ID)
							  select r);

			if (products.Count == 0)
				products.Add(OrderProduct.sCreateNoProducts(OrderProduct.TYPE.Category, null));
		}
	}
}
