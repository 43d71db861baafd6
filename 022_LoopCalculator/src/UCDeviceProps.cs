/*
 * A user control that edits one device of a panel loop in a quote: its product code, cable length
 * to the next device, sounder volume and, for devices that implement IZMUType, cable lengths,
 * devices-in-alarm counts and a grid of conventional sub-devices with quantities. InitSettings
 * binds it to the quote, panel, loop and device and takes a cloned baseline, and xRefreshSettings
 * copies those values into the controls. Each user edit goes through data_Changed, the grid
 * handlers or the buttons, which write back into the device, move product quantities at this panel
 * and loop location in mSettings.Products, and raise the events. mIgnoreChanges blocks the
 * handlers while the control writes to its own controls, and the baseline is re-cloned after every
 * applied edit so the next comparison starts from the current state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Devices.Common;
using Lorletor.SI.LoopCalculator;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using LoopCalculator.Properties;

namespace LoopCalculator
{
    public partial class UCDeviceProps : UserControl, IEditableProperties
    {
        /// <summary>
        /// Raised at the end of every applied edit, after the structure or settings event.
        /// </summary>
        public event DlgMain.SettingsEvent OnCalculationRequired;
        /// <summary>
        /// Raised with this control's panel and loop location and the catalogue products whose
        /// counts changed; the handlers call it in preference to OnSettingsChanged.
        /// </summary>
        public event DlgMain.SettingsEventLoop OnLoopStructureChange;
        public event DlgMain.SettingsEventParam OnSettingsChanged;

        private QuoteSettings mSettings;
        /// <summary>
        /// mDeviceSettings is the live object held in the loop; mDeviceSettingsOrig is a clone of
        /// it, used to detect changes and to find which product and volume count to take a unit
        /// from.
        /// </summary>
        private QuoteSettings.Device mDeviceSettings, mDeviceSettingsOrig;
        private QuoteSettings.Loop mLoopSettings;
        private QuoteSettings.Panel mPanelSettings;

        /// <summary>
        /// Set while the control writes to its own controls or applies an edit, so that the
        /// ValueChanged and CheckedChanged events this causes return early in data_Changed instead
        /// of applying the edit again.
        /// </summary>
        private bool mIgnoreChanges;
        private Lorletor.Devices.Common.Device mDeviceType;
        /// <summary>
        /// The designer width of lblManualMsg, restored for real devices; devices that are not real
        /// widen the label to match cboCode.
        /// </summary>
        private readonly int mManualWidthSmall;

        private IUCPanelsLoops mUCPanelsLoops;

        /// <summary>
        /// Built in InitSettings from the panel and loop numbers; it keys the per-location product
        /// quantities and the DeviceGen reset.
        /// </summary>
        private QuoteSettings.PanelLoopLocation mLocation;

        /// <summary>
        /// While false the device has not been added to mLoopSettings.Devices by this control;
        /// xBecomeRealIfReq adds it on the first edit that changes the settings.
        /// </summary>
        public bool IsReal { get; set; }

        /// <summary>
        /// Holds conventional detectors and call points in the same order as colDevice.Items, so an
        /// index in one list matches the other; xAdd depends on this order.
        /// </summary>
        private List<OrderProduct> mConvetionalsCache = new List<OrderProduct>();

        public UCDeviceProps(IUCPanelsLoops ucPanelsLoops)
        {
            // InitializeComponent has to run before lblManualMsg.Width is read, or the designer
            // width would not be known.
            mUCPanelsLoops = ucPanelsLoops;
            InitializeComponent();
            mManualWidthSmall = lblManualMsg.Width;

            mConvetionalsCache.AddRange(Program.Products.Products.Where(r => r.Type == OrderProduct.TYPE.ConventionalDetector || r.Type == OrderProduct.TYPE.ConventionalCallPoint));
            foreach (var conv in mConvetionalsCache)
                colDevice.Items.Add(conv.ID + ": " + conv.Name);

            foreach (QuoteSettings.VOLUME volume in Enum.GetValues(typeof(QuoteSettings.VOLUME)))
                cboSounderVolume.Items.Add(new UCLoopProps.SounderVolume(volume));

            // mSettings is still null at this point, so this clears and disables the control until
            // InitSettings is called.
            xRefreshSettings();
        }

        /// <summary>
        /// Sets which controls are enabled and visible. Volume controls appear only for
        /// ISounderType devices and all ZMU controls only for IZMUType devices; does nothing before
        /// a device is bound.
        /// </summary>
        private void xDoDisables()
        {
            if (mDeviceSettings == null)
                return;

            bool deviceIsZMU = mDeviceType is IZMUType;
            bool deviceIsSounderSettable = mDeviceType is ISounderType;

            // Enablement follows the stored flags, not the checkboxes, so it changes only when
            // this method runs again.
            numLen.Enabled = mDeviceSettings.UseLengthToNext;
            cboSounderVolume.Enabled = mDeviceSettings.UseVolume;

            chkUseVolume.Visible = deviceIsSounderSettable;
            cboSounderVolume.Visible = deviceIsSounderSettable;
            lblZMULenDet.Visible = deviceIsZMU;
            numZMULenDet.Visible = deviceIsZMU;
            lblZMULenMCP.Visible = deviceIsZMU;
            numZMULenMCP.Visible = deviceIsZMU;
            lblDevInAlarmDet.Visible = deviceIsZMU;
            numZMUDevInAlarmDet.Visible = deviceIsZMU;
            lblDevInAlarmMCP.Visible = deviceIsZMU;
            numZMUDevInAlarmMCP.Visible = deviceIsZMU;
            lblZMUSubs.Visible = deviceIsZMU;
            dgvProducts.Visible = deviceIsZMU;
            btAdd.Visible = deviceIsZMU;
            btDelete.Visible = deviceIsZMU;

            if (IsReal)
            {
                lblManualMsg.Width = mManualWidthSmall;
                lblManualMsg.TextAlign = ContentAlignment.MiddleLeft;
                lblManualMsg.Text = Resources.ManualDeviceMsg;
                btForget.Visible = true;
            }
            else
            {
                lblManualMsg.Width = cboCode.Width;
                lblManualMsg.TextAlign = ContentAlignment.MiddleCenter;
                lblManualMsg.Text = Resources.AutoDeviceMsg;
                btForget.Visible = false;
            }
        }

        /// <summary>
        /// device must not be null, because it is cloned at once. The clone is the baseline that
        /// data_Changed compares against.
        /// </summary>
        public void InitSettings(QuoteSettings settings, QuoteSettings.Panel panel, QuoteSettings.Loop loop, QuoteSettings.Device device, Lorletor.Devices.Common.Device deviceType, bool isReal)
        {
            mSettings = settings;
            mPanelSettings = panel;
            mLoopSettings = loop;
            mDeviceSettings = device;
            mDeviceSettingsOrig = device.Clone() as QuoteSettings.Device;
            mDeviceType = deviceType;
            mLocation = new QuoteSettings.PanelLoopLocation(mPanelSettings.Number, mLoopSettings.Number);

            IsReal = isReal;

            xRefreshSettings();
        }

        /// <summary>
        /// Copies the bound settings into the controls, or clears and disables them when nothing is
        /// bound. Either way it finishes with xDoDisables after mIgnoreChanges has been released.
        /// </summary>
        private void xRefreshSettings()
        {
            if (mSettings == null)
            {
                try
                {
                    mIgnoreChanges = true;
                    Enabled = false;

                    cboCode.Items.Clear();
                    chkUseLength.Checked = false;
                    Windows.SetValue(numLen, 0);

                    chkUseVolume.Checked = false;
                    // Requires the volume combo to hold at least one entry, which the constructor
                    // adds from the VOLUME enum.
                    cboSounderVolume.SelectedIndex = 0;

                    Windows.SetValue(numZMULenDet, 0);
                    Windows.SetValue(numZMULenMCP, 0);
                    Windows.SetValue(numZMUDevInAlarmDet, 0);
                    Windows.SetValue(numZMUDevInAlarmMCP, 0);
                    dgvProducts.Rows.Clear();
                }
                finally
                {
                    mIgnoreChanges = false;
                }

                xDoDisables();
                return;
            }

            try
            {
                mIgnoreChanges = true;
                Enabled = true;

                cboCode.Items.Clear();
                OrderProduct devType;
                // An ID that is not in the catalogue becomes the only option, so the combo keeps
                // showing the raw ID.
                if (!Program.ProductsByID.TryGetValue(mDeviceSettings.ID, out devType))
                {
                    cboCode.Items.Add(new Option(mDeviceSettings.ID, mDeviceSettings.ID));
                    cboCode.SelectedIndex = 0;
                }
                else
                {
                    int itemIndex = 0;
                    // Lists every enabled addressable device and selects the one whose TrueID
                    // matches. If none matches, itemIndex stays 0 and the first entry is selected.
                    foreach (var dev in Program.Products.Products.Where(r => r.Type == OrderProduct.TYPE.AddressableDevice && r.Enabled))
                    {
                        int cbIndex = cboCode.Items.Add(new Option(dev.TrueID, dev.ProductIDAndFullName));
                        if (dev.TrueID == devType.TrueID)
                            itemIndex = cbIndex;
                    }
                    if (cboCode.Items.Count > 0)
                        cboCode.SelectedIndex = itemIndex;
                }

                chkUseLength.Checked = mDeviceSettings.UseLengthToNext;
                Windows.SetValue(numLen, mDeviceSettings.LengthToNext);

                chkUseVolume.Checked = mDeviceSettings.UseVolume;

                Windows.SetValue(numZMULenDet, mDeviceSettings.ZMUCableLengthDet);
                Windows.SetValue(numZMULenMCP, mDeviceSettings.ZMUCableLengthMCP);
                Windows.SetValue(numZMUDevInAlarmDet, mDeviceSettings.ZMUDevicesInAlarmDet);
                Windows.SetValue(numZMUDevInAlarmMCP, mDeviceSettings.ZMUDevicesInAlarmMCP);

                // If no entry matches the stored volume, the combo keeps its earlier selection.
                foreach (UCLoopProps.SounderVolume vol in cboSounderVolume.Items)
                {
                    if (vol.Volume == mDeviceSettings.Volume)
                    {
                        cboSounderVolume.SelectedItem = vol;
                        break;
                    }
                }

                // Rebuilds the grid from the device's sub-device list; each row is tagged with its
                // SubDevice object.
                dgvProducts.Rows.Clear();
                foreach (var subDev in mDeviceSettings.ZMUDevices)
                    xAdd(subDev);
            }
            finally
            {
                mIgnoreChanges = false;
            }

            xDoDisables();
        }

        /// <summary>
        /// Appends one grid row for a sub-device and adds nothing when there are no conventional
        /// products. The row Tag holds the SubDevice object itself, so later edits and deletes
        /// change the entries in ZMUDevices directly.
        /// </summary>
        private void xAdd(QuoteSettings.SubDevice fa)
        {
            if (mConvetionalsCache.Count == 0)
                return;

            int iNew = dgvProducts.Rows.Add();
            dgvProducts.Rows[iNew].Tag = fa;
            var cell = (DataGridViewComboBoxCell)dgvProducts.Rows[iNew].Cells[colDevice.Name];
            cell.ValueType = typeof(string);
            // Matches IDs case-insensitively against the cache and takes the cell item with the
            // same index. For example, with cache [A, B] and fa.ID "b", the cell shows item 1;
            // with no match it falls back to item 0.
            for (int i = 0; i < mConvetionalsCache.Count; i++)
            {
                if (mConvetionalsCache[i].ID.Equals(fa.ID, StringComparison.InvariantCultureIgnoreCase))
                {
                    cell.Value = cell.Items[i];
                }
            }
            if (cell.Value == null && cell.Items.Count > 0)
                cell.Value = cell.Items[0];
            // The quantity is stored as text; dgvProducts_CellEndEdit parses it back.
            dgvProducts.Rows[iNew].Cells[colQty.Name].Value = fa.Quantity.ToString();
        }

        /// <summary>
        /// Only a first change on a device that is not yet real resets the location's generator and
        /// adds the device to the loop's list. Later changes find IsReal set and do nothing here.
        /// </summary>
        private void xBecomeRealIfReq()
        {
            if (!mDeviceSettings.Equals(mDeviceSettingsOrig))
            {
                if (!IsReal)
                {
                    Program.DeviceGen.Reset(mLocation);
                    mLoopSettings.Devices.Add(mDeviceSettings);
                    IsReal = true;
                }
            }
        }

        /// <summary>
        /// Moves one unit at this location from the baseline product to the current product under
        /// newVolume, after first taking off the quantities of all grid sub-devices. effectedProds
        /// gets the catalogue entries of the old and new products when they are found. For example,
        /// X with volume unused changing to Y at volume V takes 1 from X's no-volume count and adds
        /// 1 to Y's V count.
        /// </summary>
        private void xRemoveOrigAndAddNew(QuoteSettings.VOLUME? newVolume, out List<OrderProduct> effectedProds)
        {
            effectedProds = new List<OrderProduct>();

            if (mDeviceSettings.ZMUDevices != null && mDeviceSettings.ZMUDevices.Count > 0)
            {
                xRemoveZMUDevices(effectedProds);
            }

            var prod = mSettings.Products.FirstOrDefault(r => r.TrueID == mDeviceSettingsOrig.ID);
            OrderProduct oldDev = null;
            if (prod != null)
            {
                Program.ProductsByID.TryGetValue(prod.TrueID, out oldDev);

                var qtyVols = prod.GetQuantityVolumes(mLocation);
                // The unit is taken from the original volume's count, or the no-volume count when
                // volume was unused. If that adjustment reports failure, it comes from the other of
                // the two counts instead.
                QuoteSettings.VOLUME? origVolume = mDeviceSettingsOrig.UseVolume ? mDeviceSettingsOrig.Volume : (QuoteSettings.VOLUME?)null;
                if (!qtyVols.AdjustValue(origVolume, -1))
                {
                    qtyVols.AdjustValue(origVolume.HasValue ? (QuoteSettings.VOLUME?)null : mDeviceSettingsOrig.Volume, -1);
                }

                // A location whose remaining total is below 1 is dropped from the product rather
                // than kept with a zero count.
                if (qtyVols.Total < 1)
                    prod.RemoveQuantity(mLocation);
                else
                    prod.SetQuantityVolumes(mLocation, qtyVols);

                // The product leaves the quote once its total across all locations is zero or
                // less.
                if (prod.TotalQuantity <= 0)
                    mSettings.Products.Remove(prod);
            }

            // New product
            var newProd = mSettings.Products.FirstOrDefault(r => r.TrueID == mDeviceSettings.ID);
            OrderProduct newDev = null;
            if (newProd == null)
            {
                // An ID that is not yet in the quote gets a new product, with the ID used as its
                // ProductID until a catalogue match replaces it.
                newProd = new QuoteSettings.Product() { ID = mDeviceSettings.ID, ProductID = mDeviceSettings.ID };
                mSettings.Products.Add(newProd);
            }

            Program.ProductsByID.TryGetValue(newProd.TrueID, out newDev);
            if (newDev != null)
                newProd.ProductID = newDev.ProductID;

            var allNewQtyVols = newProd.GetQuantityVolumes(mLocation);
            allNewQtyVols.AdjustValue(newVolume, 1);
            newProd.SetQuantityVolumes(mLocation, allNewQtyVols);

            if (oldDev != null)
                effectedProds.Add(oldDev);
            if (newDev != null)
                effectedProds.Add(newDev);
        }

        /// <summary>
        /// Shared handler for every designer control except the grid and buttons. It copies all
        /// control values into the device, where volume is written only for sounder types and the
        /// ZMU fields only for ZMU types. A change of ID, UseVolume or Volume moves product
        /// quantities and raises the structure event; any other change raises only the settings
        /// event.
        /// </summary>
        private void data_Changed(object sender, EventArgs e)
        {
            if (mSettings == null || mIgnoreChanges)
                return;

            Program.DeviceGen.Reset(mLocation);

            try
            {
                mIgnoreChanges = true;

                bool deviceIsZMU = mDeviceType is IZMUType;
                bool deviceIsSounderSettable = mDeviceType is ISounderType;

                // No selection gives an empty ID.
                mDeviceSettings.ID = cboCode.SelectedItem == null ? string.Empty : ((Option)cboCode.SelectedItem).Value as string;
                mDeviceSettings.UseLengthToNext = chkUseLength.Checked;
                mDeviceSettings.LengthToNext = (int)numLen.Value;
                if (deviceIsSounderSettable)
                {
                    mDeviceSettings.UseVolume = chkUseVolume.Checked;
                    mDeviceSettings.Volume = ((UCLoopProps.SounderVolume)cboSounderVolume.SelectedItem).Volume;
                }

                if (deviceIsZMU)
                {
                    mDeviceSettings.ZMUCableLengthDet = (int)numZMULenDet.Value;
                    mDeviceSettings.ZMUCableLengthMCP = (int)numZMULenMCP.Value;
                    mDeviceSettings.ZMUDevicesInAlarmDet = (int)numZMUDevInAlarmDet.Value;
                    mDeviceSettings.ZMUDevicesInAlarmMCP = (int)numZMUDevInAlarmMCP.Value;
                }

                // Has to run before the comparison below, and it sees the device already changed
                // from the baseline.
                xBecomeRealIfReq();

                if (mDeviceSettings.ID != mDeviceSettingsOrig.ID ||
                    mDeviceSettings.UseVolume != mDeviceSettingsOrig.UseVolume ||
                    mDeviceSettings.Volume != mDeviceSettingsOrig.Volume)
                {
                    List<OrderProduct> effectedProds;
                    xRemoveOrigAndAddNew(mDeviceSettings.UseVolume ? mDeviceSettings.Volume : (QuoteSettings.VOLUME?)null, out effectedProds);
                    OnLoopStructureChange?.Invoke(this, mLocation, effectedProds.ToArray());
                }
                else
                {
                    OnSettingsChanged?.Invoke(this, mDeviceSettings);
                }

                OnCalculationRequired?.Invoke(this);

                // Re-cloned so the next edit compares against, and takes quantity from, the values
                // that were just applied.
                mDeviceSettingsOrig = mDeviceSettings.Clone() as QuoteSettings.Device;
            }
            finally
            {
                mIgnoreChanges = false;
            }
        }

        /// <summary>
        /// Adds a sub-device of the first conventional product with quantity 1 and adds one unit of
        /// that product at this location, counted under the device's current volume or under no
        /// volume. EnableSimpleRefreshLoop stays set only for the length of the edit and is cleared
        /// in finally.
        /// </summary>
        private void btAdd_Click(object sender, EventArgs e)
        {
            try
            {
                mIgnoreChanges = true;
                mUCPanelsLoops.EnableSimpleRefreshLoop = true;
                Program.DeviceGen.Reset(mLocation);
                var altDev = new QuoteSettings.SubDevice();
                altDev.ID = mConvetionalsCache[0].ID;
                altDev.Quantity = 1;

                mDeviceSettings.ZMUDevices.Add(altDev);
                xBecomeRealIfReq();

                OrderProduct devType;
                // devType stays null for an ID that is not in the catalogue, and it is passed on
                // in that form in the event array.
                Program.ProductsByID.TryGetValue(altDev.ID, out devType);

                var pll = new QuoteSettings.PanelLoopLocation(mPanelSettings.Number, mLoopSettings.Number);

                var prod = mSettings.Products.FirstOrDefault(r => r.TrueID == altDev.ID);
                if (prod == null)
                {
                    prod = new QuoteSettings.Product();
                    prod.ID = altDev.ID;
                    prod.ProductID = (devType == null) ? altDev.ID : devType.ProductID;
                    mSettings.Products.Add(prod);
                }
                var qtyVols = prod.GetQuantityVolumes(pll);
                qtyVols.AdjustValue(mDeviceSettings.UseVolume ? mDeviceSettings.Volume : (QuoteSettings.VOLUME?)null, 1);
                prod.SetQuantityVolumes(pll, qtyVols);

                xAdd(altDev);

                if (OnLoopStructureChange != null)
                    OnLoopStructureChange(this, pll, new OrderProduct[] { devType });
                else if (OnSettingsChanged != null)
                    OnSettingsChanged(this, mDeviceSettings);

                if (OnCalculationRequired != null)
                    OnCalculationRequired(this);

                mDeviceSettingsOrig = mDeviceSettings.Clone() as QuoteSettings.Device;
            }
            finally
            {
                mUCPanelsLoops.EnableSimpleRefreshLoop = false;
                mIgnoreChanges = false;
            }
            xDoDisables();
        }

        /// <summary>
        /// Removes the sub-device in the row of the first selected cell and takes its whole
        /// quantity off the product at this location; does nothing when no cell is selected.
        /// </summary>
        private void btDelete_Click(object sender, EventArgs e)
        {
            if (dgvProducts.SelectedCells.Count == 0)
                return;

            try
            {
                mIgnoreChanges = true;
                mUCPanelsLoops.EnableSimpleRefreshLoop = true;
                Program.DeviceGen.Reset(mLocation);
                int iSel = dgvProducts.SelectedCells[0].RowIndex;
                var dev = dgvProducts.Rows[iSel].Tag as QuoteSettings.SubDevice;
                mDeviceSettings.ZMUDevices.Remove(dev);
                xBecomeRealIfReq();

                OrderProduct devType;
                Program.ProductsByID.TryGetValue(dev.ID, out devType);

                var pll = new QuoteSettings.PanelLoopLocation(mPanelSettings.Number, mLoopSettings.Number);

                var prod = mSettings.Products.FirstOrDefault(r => r.TrueID == dev.ID);
                if (prod != null)
                {
                    var qtyVols = prod.GetQuantityVolumes(pll);
                    qtyVols.AdjustValue(mDeviceSettings.UseVolume ? mDeviceSettings.Volume : (QuoteSettings.VOLUME?)null, -dev.Quantity);
                    if (qtyVols.Total < 1)
                        prod.RemoveQuantity(pll);
                    else
                        prod.SetQuantityVolumes(pll, qtyVols);

                    if (prod.TotalQuantity <= 0)
                        mSettings.Products.Remove(prod);
                }

                dgvProducts.Rows.RemoveAt(iSel);

                if (OnLoopStructureChange != null)
                    OnLoopStructureChange(this, pll, new OrderProduct[] { devType });
                else
                    OnSettingsChanged?.Invoke(this, mDeviceSettings);

                OnCalculationRequired?.Invoke(this);

                mDeviceSettingsOrig = mDeviceSettings.Clone() as QuoteSettings.Device;
            }
            finally
            {
                mUCPanelsLoops.EnableSimpleRefreshLoop = false;
                mIgnoreChanges = false;
            }
            xDoDisables();
        }

        /// <summary>
        /// Applies a grid edit to the row's SubDevice. Quote product counts are changed only when
        /// OnLoopStructureChange has a subscriber; otherwise only OnSettingsChanged is raised.
        /// Returning on a missing Tag still runs finally, which clears the flags.
        /// </summary>
        private void dgvProducts_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (mIgnoreChanges)
                return;

            try
            {
                mIgnoreChanges = true;
                mUCPanelsLoops.EnableSimpleRefreshLoop = true;

                var fa = dgvProducts.Rows[e.RowIndex].Tag as QuoteSettings.SubDevice;
                if (fa == null)
                    return;

                Program.DeviceGen.Reset(mLocation);
                // Copy taken before the edit, so the old ID and quantity stay known after fa is
                // changed.
                var origFA = new QuoteSettings.SubDevice() { ID = fa.ID, Quantity = fa.Quantity };

                // Extract device ID
                string devID = Convert.ToString(dgvProducts.Rows[e.RowIndex].Cells[colDevice.Name].Value);

                int iQty;
                // Text that is not an integer, or is negative, becomes 0 and is written back into
                // the cell; for example "abc" or "-3" both give 0.
                if (!int.TryParse(dgvProducts.Rows[e.RowIndex].Cells[colQty.Name].Value as string, out iQty) || iQty < 0)
                    dgvProducts.Rows[e.RowIndex].Cells[colQty.Name].Value = (iQty = 0).ToString();

                // The cell shows "ID: Name"; the text is cut at the first colon, so "P1: Heat"
                // gives "P1". A colon at position 0 leaves the text whole.
                int iSpace = devID.IndexOf(':');
                if (iSpace > 0)
                    devID = devID.Substring(0, iSpace);

                OrderProduct newDev;
                Program.ProductsByID.TryGetValue(devID, out newDev);

                fa.ID = devID;
                fa.Quantity = iQty;

                xBecomeRealIfReq();

                if (OnLoopStructureChange != null)
                {
                    var effectedProds = new List<OrderProduct>();

                    var pll = new QuoteSettings.PanelLoopLocation(mPanelSettings.Number, mLoopSettings.Number);
                    // With the ID unchanged only the difference is applied. For example, 2 changed
                    // to 5 adds 3, and 2 changed to 0 takes 2 off, which drops the location once
                    // its total is below 1.
                    if (fa.ID == origFA.ID)
                    {
                        int delta = fa.Quantity - origFA.Quantity;

                        var prod = mSettings.Products.FirstOrDefault(r => r.TrueID == origFA.ID);
                        if (prod != null)
                        {
                            var qtyVols = prod.GetQuantityVolumes(pll);
                            qtyVols.AdjustValue(mDeviceSettings.UseVolume ? mDeviceSettings.Volume : (QuoteSettings.VOLUME?)null, delta);
                            if (qtyVols.Total < 1)
                                prod.RemoveQuantity(pll);
                            else
                                prod.SetQuantityVolumes(pll, qtyVols);

                            if (prod.TotalQuantity <= 0)
                                mSettings.Products.Remove(prod);
                        }
                        else if (delta > 0)
                        {
                            prod = new QuoteSettings.Product();
                            prod.ID = fa.ID;
                            prod.ProductID = (newDev == null) ? fa.ID : newDev.ProductID;
                            mSettings.Products.Add(prod);

                            var qtyVols = new QuoteSettings.VolumeQuantity();
                            qtyVols.AdjustValue(mDeviceSettings.UseVolume ? mDeviceSettings.Volume : (QuoteSettings.VOLUME?)null, delta);
                            prod.SetQuantityVolumes(pll, qtyVols);
                        }

                        if (newDev != null)
                            effectedProds.Add(newDev);
                    }
                    else
                    {
                        // With the ID changed, the whole old quantity comes off the old product
                        // and the whole new quantity is added to the new one.
                        var prod = mSettings.Products.FirstOrDefault(r => r.TrueID == origFA.ID);
                        OrderProduct oldDev = null;
                        if (prod != null)
                        {
                            Program.ProductsByID.TryGetValue(prod.TrueID, out oldDev);

                            var qtyVols = prod.GetQuantityVolumes(pll);
                            qtyVols.AdjustValue(mDeviceSettings.UseVolume ? mDeviceSettings.Volume : (QuoteSettings.VOLUME?)null, -origFA.Quantity);
                            if (qtyVols.Total < 1)
                                prod.RemoveQuantity(pll);
                            else
                                prod.SetQuantityVolumes(pll, qtyVols);

                            if (prod.TotalQuantity <= 0)
                                mSettings.Products.Remove(prod);
                        }

                        // New product
                        var newProd = mSettings.Products.FirstOrDefault(r => r.TrueID == fa.ID);
                        if (newProd == null)
                        {
                            newProd = new QuoteSettings.Product() { ID = fa.ID, ProductID = fa.ID };
                            mSettings.Products.Add(newProd);
                        }

                        Program.ProductsByID.TryGetValue(newProd.TrueID, out newDev);
                        if (newDev != null)
                            newProd.ProductID = newDev.ProductID;

                        var allQtyVols = newProd.GetQuantityVolumes(pll);
                        allQtyVols.AdjustValue(mDeviceSettings.UseVolume ? mDeviceSettings.Volume : (QuoteSettings.VOLUME?)null, fa.Quantity);
                        newProd.SetQuantityVolumes(pll, allQtyVols);

                        if (oldDev != null)
                            effectedProds.Add(oldDev);
                        if (newDev != null)
                            effectedProds.Add(newDev);
                    }

                    // The structure event is skipped when neither product was found in the
                    // catalogue.
                    if (effectedProds.Count > 0)
                        OnLoopStructureChange(this, pll, effectedProds.ToArray());
                }
                else if (OnSettingsChanged != null)
                    OnSettingsChanged(this, mDeviceSettings);

                if (OnCalculationRequired != null)
                    OnCalculationRequired(this);

                mDeviceSettingsOrig = mDeviceSettings.Clone() as QuoteSettings.Device;
            }
            finally
            {
                mUCPanelsLoops.EnableSimpleRefreshLoop = false;
                mIgnoreChanges = false;
            }
            xDoDisables();
        }

        /// <summary>
        /// Takes off the sub-device quantities and one unit of the baseline product, adds one unit
        /// of the current ID with no volume, and then removes the device from the loop's list.
        /// Events are raised only when that removal succeeds; IsReal and the controls are left
        /// unchanged.
        /// </summary>
        private void btForget_Click(object sender, EventArgs e)
        {
            if (mDeviceSettings != null)
            {
                Program.DeviceGen.Reset(mLocation);

                List<OrderProduct> effectedProds;
                xRemoveOrigAndAddNew(null, out effectedProds);

                if (mLoopSettings.Devices.Remove(mDeviceSettings))
                {
                    if (OnLoopStructureChange != null)
                        OnLoopStructureChange(this, new QuoteSettings.PanelLoopLocation(mPanelSettings.Number, mLoopSettings.Number), effectedProds.ToArray());
                    else
                        OnSettingsChanged?.Invoke(this, null);

                    OnCalculationRequired?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Drops all subscribers of the three events, so no handler is called on later edits.
        /// </summary>
        public void ClearEvents()
        {
            OnCalculationRequired = null;
            OnLoopStructureChange = null;
            OnSettingsChanged = null;
        }

        /// <summary>
        /// Walks the grid rows, not the ZMUDevices list, so removing entries from the list during
        /// the loop does not shift the indexes; the rows themselves stay in the grid. Each
        /// sub-device's quantity comes off its product at this location under the device's current
        /// volume setting.
        /// </summary>
        private void xRemoveZMUDevices(List<OrderProduct> effectedProds)
        {
            for (int i = 0; i < dgvProducts.Rows.Count; i++)
            {
                var dev = dgvProducts.Rows[i].Tag as QuoteSettings.SubDevice;

                mDeviceSettings.ZMUDevices.Remove(dev);
                xBecomeRealIfReq();

                OrderProduct altDevType;
                Program.ProductsByID.TryGetValue(dev.ID, out altDevType);

                var pLoc = new QuoteSettings.PanelLoopLocation(mPanelSettings.Number, mLoopSettings.Number);

                var prod = mSettings.Products.FirstOrDefault(r => r.TrueID == dev.ID);
                if (prod != null)
                {
                    effectedProds.Add(altDevType);
                    var qtyVols = prod.GetQuantityVolumes(pLoc);
                    qtyVols.AdjustValue(mDeviceSettings.UseVolume ? mDeviceSettings.Volume : (QuoteSettings.VOLUME?)null, -dev.Quantity);
                    if (qtyVols.Total < 1)
                        prod.RemoveQuantity(pLoc);
                    else
                        prod.SetQuantityVolumes(pLoc, qtyVols);

                    if (prod.TotalQuantity <= 0)
                        mSettings.Products.Remove(prod);
                }
            }
        }
    }
}
