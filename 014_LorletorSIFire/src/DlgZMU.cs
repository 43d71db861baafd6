/*
 * Edits the extra products and spur cable length for one fire device, writing each change straight
 * into the settings objects passed to the constructor. The constructor fills the product combo
 * column from a filtered product cache. It then loads rows from the estimated-device settings when
 * they are present, and otherwise from the loop-device settings. Each handler repeats the same
 * null check to choose its target. Every grid row keeps its settings entry in Tag, so adding,
 * deleting and cell edits all act on that same object.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Lorletor.SI.LoopCalculator;
using Lorletor.SI.Config;
using System.Linq;

namespace Lorletor.SI.Fire
{
    public partial class DlgZMU : Form
    {
        private SISettings.FirePanel mSettings;
        private SISettings.FireLoop mLoopSettings;
        private SISettings.FireLCEstDevice mEstDeviceSettings;
        private SISettings.FireDevice mLoopDeviceSettings;
        private Panels.Common.Panel mPanel;
        /// <summary>
        /// Entry i of this cache matches colDevice.Items[i], because the items are added in cache
        /// order; xAdd depends on that index match.
        /// </summary>
        private List<OrderProduct> mProductsCache = new List<OrderProduct>();
        public DlgZMU(Panels.Common.Panel panel, SISettings.FirePanel settings, SISettings.FireLoop loopSettings,
            SISettings.FireDevice loopDeviceSettings, SISettings.FireLCEstDevice estDeviceSettings)
        {
            mPanel = panel;
            mSettings = settings;
            mLoopSettings = loopSettings;
            mLoopDeviceSettings = loopDeviceSettings;
            mEstDeviceSettings = estDeviceSettings;

            InitializeComponent();

            sGetProducts(mPanel, mProductsCache);
            foreach (OrderProduct p in mProductsCache)
            {
                colDevice.Items.Add(p.ProductID + ": " + p.Name);
            }

            if (mEstDeviceSettings != null)
            {
                foreach (var fa in mEstDeviceSettings.ExtraProds)
                {
                    xAdd(fa);
                }
                // Setting Value raises numLenTotal_ValueChanged, which writes the same length
                // back. A stored length outside the control's range makes this assignment throw.
                numLenTotal.Value = mEstDeviceSettings.SpurLength;
            }
            else
            {
                foreach (var fa in mLoopDeviceSettings.LCExtraProds)
                {
                    xAdd(fa);
                }
                numLenTotal.Value = mLoopDeviceSettings.LCSpurLength;
            }
        }

        /// <summary>
        /// Appends a grid row and links it to fa through Tag. It selects the combo item at the
        /// index of the cache entry whose ID equals fa.ProductCode, ignoring case. For example,
        /// code "ab" matching cache[2] with ID "AB" selects Items[2].
        /// </summary>
        private void xAdd(SISettings.FireLCAddable fa)
        {
            int rIn = this.dgvProducts.Rows.Add();
            this.dgvProducts.Rows[rIn].Tag = fa;
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)this.dgvProducts.Rows[rIn].Cells[colDevice.Name];
            cell.ValueType = typeof(string);
            for (int i = 0; i < mProductsCache.Count; ++i)
            {
                // If more than one cache entry matches, the last match wins; with no match, the
                // first item is used below.
                if (mProductsCache[i].ID.Equals(fa.ProductCode, StringComparison.InvariantCultureIgnoreCase))
                {
                    cell.Value = cell.Items[i];
                }
            }
            if (cell.Value == null && cell.Items.Count > 0) cell.Value = cell.Items[0];

            this.dgvProducts.Rows[rIn].Cells[colQty.Name].Value = fa.Amount.ToString();
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            SISettings.FireLCAddable fa = new SISettings.FireLCAddable();
            // Index 0 always exists, because sGetProducts adds a placeholder entry when no product
            // qualifies.
            fa.ProductCode = mProductsCache[0].ID;
            fa.Amount = 0;
            if (mEstDeviceSettings != null)
            {
                mEstDeviceSettings.ExtraProds.Add(fa);
            }
            else
            {
                mLoopDeviceSettings.LCExtraProds.Add(fa);
            }
            xAdd(fa);
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            if (this.dgvProducts.SelectedCells.Count > 0)
            {
                // MultiSelect is off, so only the row of the first selected cell is removed from
                // both the settings list and the grid.
                int rIn = this.dgvProducts.SelectedCells[0].RowIndex;
                SISettings.FireLCAddable fa = this.dgvProducts.Rows[rIn].Tag as SISettings.FireLCAddable;
                if (mEstDeviceSettings != null)
                {
                    mEstDeviceSettings.ExtraProds.Remove(fa);
                }
                else
                {
                    mLoopDeviceSettings.LCExtraProds.Remove(fa);
                }
                this.dgvProducts.Rows.RemoveAt(rIn);
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {

        }

        private void dgvProducts_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            SISettings.FireLCAddable fa = this.dgvProducts.Rows[e.RowIndex].Tag as SISettings.FireLCAddable;
            string prod = this.dgvProducts.Rows[e.RowIndex].Cells[colDevice.Name].Value as string;
            int amp;
            // A non-numeric or negative quantity resets the cell to "0" and stores 0. For example,
            // "-3" becomes 0, while "12" is kept as 12.
            if (!int.TryParse(this.dgvProducts.Rows[e.RowIndex].Cells[colQty.Name].Value as string, out amp) || amp < 0)
            {
                this.dgvProducts.Rows[e.RowIndex].Cells[colQty.Name].Value = ((amp = 0)).ToString();
            }
            if (prod != null)
            {
                // The combo text, built as "ProductID: Name", is mapped back to a product code
                // using the item list and the cache. An empty cell stores an empty code instead.
                prod = FireDefines.sProductCode(prod, colDevice.Items, mProductsCache);
            }
            else prod = "";
            fa.ProductCode = prod;
            fa.Amount = amp;
        }

        private void numLenTotal_ValueChanged(object sender, EventArgs e)
        {
            if (mEstDeviceSettings != null)
            {
                // The cast drops any fraction toward zero, so 12.7 is stored as 12.
                mEstDeviceSettings.SpurLength = (int)numLenTotal.Value;
            }
            else
            {
                mLoopDeviceSettings.LCSpurLength = (int)numLenTotal.Value;
            }
        }

        /// <summary>
        /// Clears and refills the caller's list in place, keeping only conventional detectors. When
        /// none exist, a single placeholder entry keeps the list from being empty.
        /// </summary>
        public static void sGetProducts(Panels.Common.Panel panel, List<OrderProduct> products)
        {
            products.Clear();
            // Only conventional detector products are offered.
            products.AddRange(FireDefines.AllProducts.Products.Where(r => r.Type == OrderProduct.TYPE.ConventionalDetector));
            if (products.Count == 0)
            {
                products.Add(OrderProduct.sCreateNoProducts(OrderProduct.TYPE.ConventionalDetector, null));
            }
        }
    }
}
