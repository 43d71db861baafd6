using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.SI.LoopCalculator;

namespace LoopCalculator
{
    /// <summary>
    /// The Devices tab: every product of the active set in catalogue order, grouped under its
    /// categories, with one quantity column per panel and per loop of the quote, a column for
    /// products not on any loop, and the total. Addressable devices are counted per loop,
    /// panel-powered products (conventional sounders, aux boards) per panel; panels themselves are
    /// added on the Panels/Loops tab (double-click a panel row to go there).
    /// </summary>
    public partial class UCProducts : UserControl
    {
        private const string COL_ID = "colID";
        private const string COL_NAME = "colName";
        private const string COL_UNLOOPED = "colUnlooped";
        private const string COL_TOTAL = "colTotal";

        private QuoteSettings mSettings;

        /// <summary>
        /// While true, cell and width events are the control's own doing and are not written back.
        /// </summary>
        private bool mIgnoreChanges;

        public event DlgMain.SettingsEvent OnCalculationRequired;
        public event DlgMain.SettingsEvent OnStructureChange;
        public event DlgMain.SettingsEventLoop OnLoopStructureChange;
        public event DlgMain.SettingsEventParam OnAddPanel;

        /// <summary>
        /// The quote to show; setting it rebuilds the grid.
        /// </summary>
        public QuoteSettings Settings
        {
            set
            {
                mSettings = value;
                xRebuild();
            }
        }

        public UCProducts()
        {
            InitializeComponent();
            xRebuild();
        }

        /// <summary>
        /// Shows the quantities again after a calculation (the generated loop devices may have
        /// changed with it).
        /// </summary>
        public void RefreshCalcuations()
        {
            xRefreshQuantities(null, null);
        }

        /// <summary>
        /// Shows the quantities of the changed products at one location again; a location that has
        /// no column yet rebuilds the grid.
        /// </summary>
        public void RefreshLoop(QuoteSettings.PanelLoopLocation location, OrderProduct[] changedProds)
        {
            if (location != null && !dgvProducts.Columns.Cast<DataGridViewColumn>().Any(r => location.Equals(r.Tag)))
            {
                xRebuild();
                return;
            }

            xRefreshQuantities(location, changedProds);
        }

        #region Grid building

        private void xRebuild()
        {
            try
            {
                mIgnoreChanges = true;
                dgvProducts.Rows.Clear();
                dgvProducts.Columns.Clear();

                Enabled = mSettings != null && Program.Products != null;
                if (!Enabled)
                    return;

                xAddColumn(COL_ID, Properties.Resources.ColProduct, mSettings.IDWidth, null, true);
                xAddColumn(COL_NAME, Properties.Resources.ColName, mSettings.NameWidth, null, true).Visible = mSettings.ShowNameCol;
                xAddColumn(COL_UNLOOPED, Properties.Resources.ColUnlooped, mSettings.UnpoweredWidth, null, false);
                foreach (QuoteSettings.PanelLoopWidth location in mSettings.GenAllLocationWidths())
                    xAddColumn("col" + location.CombinedValue, location.ToString(), location.Width,
                        new QuoteSettings.PanelLoopLocation(location), false);
                xAddColumn(COL_TOTAL, Properties.Resources.ColTotal, mSettings.TotalWidth, null, true).Visible = mSettings.ShowTotalCol;

                // Products under a closed category stay hidden until it is opened again.
                bool categoryExpanded = true;
                foreach (OrderProduct prod in Program.Products.Products)
                {
                    int i = dgvProducts.Rows.Add();
                    DataGridViewRow row = dgvProducts.Rows[i];
                    row.Tag = prod;
                    if (prod.Type == OrderProduct.TYPE.Category)
                    {
                        categoryExpanded = mSettings.FindOrCreateCatSettings(prod.TrueID).Expanded;
                        row.ReadOnly = true;
                        row.DefaultCellStyle.BackColor = SystemColors.ControlLight;
                        row.DefaultCellStyle.Font = new Font(dgvProducts.Font, FontStyle.Bold);
                        row.Cells[COL_ID].Value = xCategoryText(prod);
                        continue;
                    }

                    row.Cells[COL_ID].Value = prod.ProductID;
                    row.Cells[COL_NAME].Value = prod.Name;
                    row.Cells[COL_ID].ToolTipText = prod.FullDescription;
                    foreach (DataGridViewColumn col in dgvProducts.Columns)
                    {
                        if (!xIsEditable(prod, col))
                        {
                            row.Cells[col.Index].ReadOnly = true;
                            row.Cells[col.Index].Style.BackColor = SystemColors.Control;
                        }
                    }
                    row.Visible = categoryExpanded;
                }

                xRefreshQuantities(null, null);
            }
            finally
            {
                mIgnoreChanges = false;
            }
        }

        private DataGridViewColumn xAddColumn(string name, string header, int width, QuoteSettings.PanelLoopLocation location, bool readOnly)
        {
            var col = new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = header,
                Width = Math.Max(20, width),
                ReadOnly = readOnly,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                Tag = location
            };
            if (name != COL_ID && name != COL_NAME)
                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgvProducts.Columns.Add(col);
            return col;
        }

        private string xCategoryText(OrderProduct category)
        {
            return (mSettings.FindOrCreateCatSettings(category.TrueID).Expanded ? "- " : "+ ") + category.Name;
        }

        /// <summary>
        /// Addressable devices are counted per loop, panel-powered products per panel; any product
        /// but a panel may be counted as not on a loop. Panels are counted by the Panels/Loops tab.
        /// </summary>
        private static bool xIsEditable(OrderProduct prod, DataGridViewColumn col)
        {
            if (col.ReadOnly || prod.Type == OrderProduct.TYPE.Panel || prod.Type == OrderProduct.TYPE.Category)
                return false;

            var location = col.Tag as QuoteSettings.PanelLoopLocation;
            if (location == null)
                return col.Name == COL_UNLOOPED;
            if (location.IsLoop)
                return OrderProduct.sIsLoopPresence(prod.Type);
            return OrderProduct.sIsPanelPowered(prod.Type);
        }

        #endregion

        #region Quantities

        private QuoteSettings.Product xFindProduct(OrderProduct prod)
        {
            return mSettings.Products.FirstOrDefault(r => r.TrueID == prod.TrueID);
        }

        /// <summary>
        /// Fills the quantity cells: all of them, or those of one location and of some products.
        /// </summary>
        private void xRefreshQuantities(QuoteSettings.PanelLoopLocation location, OrderProduct[] prods)
        {
            if (mSettings == null)
                return;

            bool wasIgnoring = mIgnoreChanges;
            try
            {
                mIgnoreChanges = true;
                foreach (DataGridViewRow row in dgvProducts.Rows)
                {
                    var prod = row.Tag as OrderProduct;
                    if (prod == null || prod.Type == OrderProduct.TYPE.Category)
                        continue;
                    if (prods != null && prods.Length > 0 && !prods.Any(r => r != null && r.TrueID == prod.TrueID))
                        continue;

                    QuoteSettings.Product qp = xFindProduct(prod);
                    foreach (DataGridViewColumn col in dgvProducts.Columns)
                    {
                        var colLocation = col.Tag as QuoteSettings.PanelLoopLocation;
                        if (colLocation != null && (location == null || location.Equals(colLocation)))
                            row.Cells[col.Index].Value = xText(qp?.GetQuantityVolumes(colLocation).Total ?? 0);
                    }
                    row.Cells[COL_UNLOOPED].Value = xText(qp?.UnloopedQuantity ?? 0);
                    row.Cells[COL_TOTAL].Value = xText(qp?.TotalQuantity ?? 0);
                }
            }
            finally
            {
                mIgnoreChanges = wasIgnoring;
            }
        }

        private static string xText(int quantity)
        {
            return quantity > 0 ? quantity.ToString() : string.Empty;
        }

        /// <summary>
        /// Brings a location's count to the value typed. A larger count is added as not tied to a
        /// volume; a smaller one is taken from the untyped count first, then Low, Medium and High.
        /// </summary>
        public static void sSetQuantity(QuoteSettings.Product product, QuoteSettings.PanelLoopLocation location, int quantity)
        {
            QuoteSettings.VolumeQuantity qty = product.GetQuantityVolumes(location).Clone() as QuoteSettings.VolumeQuantity;
            int diff = quantity - qty.Total;
            if (diff > 0)
                qty.AdjustValue(null, diff);
            foreach (QuoteSettings.VOLUME? vol in new QuoteSettings.VOLUME?[] { null, QuoteSettings.VOLUME.Low, QuoteSettings.VOLUME.Medium, QuoteSettings.VOLUME.High })
            {
                if (diff >= 0)
                    break;
                int take = Math.Min(-diff, qty.GetCount(vol));
                qty.AdjustValue(vol, -take);
                diff += take;
            }

            if (qty.Total > 0)
                product.SetQuantityVolumes(location, qty);
            else
                product.RemoveQuantity(location);
        }

        private void dgvProducts_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (mIgnoreChanges || mSettings == null || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            var prod = dgvProducts.Rows[e.RowIndex].Tag as OrderProduct;
            DataGridViewColumn col = dgvProducts.Columns[e.ColumnIndex];
            if (prod == null || !xIsEditable(prod, col))
                return;

            int quantity;
            if (!int.TryParse(Convert.ToString(dgvProducts.Rows[e.RowIndex].Cells[e.ColumnIndex].Value), out quantity) || quantity < 0)
                quantity = 0;

            QuoteSettings.Product qp = xFindProduct(prod);
            if (qp == null)
            {
                if (quantity == 0)
                {
                    xRefreshQuantities(null, new[] { prod });
                    return;
                }
                qp = new QuoteSettings.Product { ID = prod.TrueID, ProductID = prod.ProductID, Description = prod.Name };
                mSettings.Products.Add(qp);
            }

            var location = col.Tag as QuoteSettings.PanelLoopLocation;
            if (location == null)
                qp.UnloopedQuantity = quantity;
            else
                sSetQuantity(qp, location, quantity);

            // A product no longer used anywhere leaves the quote, as it does when a quote loads.
            bool removed = qp.TotalQuantity <= 0 && mSettings.Products.Remove(qp);

            // The main window shows the new counts again as it handles the event (RefreshLoop or
            // RefreshCalcuations).
            if (location != null && location.IsLoop)
            {
                Program.DeviceGen.Reset(location);
                OnLoopStructureChange?.Invoke(this, location, new[] { prod });
            }
            else
                OnCalculationRequired?.Invoke(this);

            if (removed && OnStructureChange != null)
                BeginInvoke(new Action(() => OnStructureChange?.Invoke(this)));
        }

        #endregion

        #region Other events

        private void dgvProducts_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || mSettings == null)
                return;

            var prod = dgvProducts.Rows[e.RowIndex].Tag as OrderProduct;
            if (prod == null || prod.Type != OrderProduct.TYPE.Category)
                return;

            // Opens or closes a category: its products are the rows up to the next category.
            bool expand = !mSettings.FindOrCreateCatSettings(prod.TrueID).Expanded;
            mSettings.RememberCatExpansion(prod.TrueID, expand);
            dgvProducts.Rows[e.RowIndex].Cells[COL_ID].Value = xCategoryText(prod);
            dgvProducts.CurrentCell = null;
            for (int i = e.RowIndex + 1; i < dgvProducts.Rows.Count; ++i)
            {
                var next = dgvProducts.Rows[i].Tag as OrderProduct;
                if (next == null || next.Type == OrderProduct.TYPE.Category)
                    break;
                dgvProducts.Rows[i].Visible = expand;
            }
        }

        private void dgvProducts_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            var prod = dgvProducts.Rows[e.RowIndex].Tag as OrderProduct;
            if (prod != null && prod.Type == OrderProduct.TYPE.Panel)
                OnAddPanel?.Invoke(this, prod);
        }

        private void dgvProducts_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (mIgnoreChanges || mSettings == null)
                return;

            // The widths are kept in the quote, so it opens with the columns as they were left.
            int width = e.Column.Width;
            var location = e.Column.Tag as QuoteSettings.PanelLoopLocation;
            if (location != null)
            {
                QuoteSettings.Panel panel = mSettings.FindPanel(location.PanelNumber);
                if (panel == null)
                    return;
                if (location.IsPanel)
                    panel.ColumnWidth = width;
                else if (panel.FindLoop(location.LoopNumber) != null)
                    panel.FindLoop(location.LoopNumber).ColumnWidth = width;
                return;
            }

            switch (e.Column.Name)
            {
                case COL_ID: mSettings.IDWidth = width; break;
                case COL_NAME: mSettings.NameWidth = width; break;
                case COL_UNLOOPED: mSettings.UnpoweredWidth = width; break;
                case COL_TOTAL: mSettings.TotalWidth = width; break;
            }
        }

        #endregion
    }
}
