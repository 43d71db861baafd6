/*
 * Lists every fire device whose computed zone equals the combined zone number passed in, and
 * writes grid edits straight into those devices' settings objects. xFillDevices builds the rows
 * and tags each one with an Entry. Each edit then runs through CellBeginEdit, which saves the old
 * value, and CellEndEdit, which validates and stores the value or puts the old one back. A
 * rejected cell is added to mErrorCells and blinks through tmrError_Tick. mIgnore is raised while
 * rows or cells are filled from code, so the handlers do not treat those changes as user input.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Lorletor.Devices.Common;
using Lorletor.Panels.Common;
using Lorletor.Utils.XML;
using Lorletor.Utils;
using Lorletor.SI.Config;
using Panel = Lorletor.Panels.Common.Panel;

namespace Lorletor.SI.Fire
{
    public partial class UCZoneAddresses : UserControl
    {
        /// <summary>
        /// Background for editable cells. The constructor applies it to every non-read-only column,
        /// and xClearError puts it back after a blink.
        /// </summary>
        public static readonly Color COLOR_EDITABLE = ColorTranslator.FromHtml("#fbffd0");
        public static readonly Color COLOR_ERROR = Color.Red;

        /// <summary>
        /// Links one grid row, through its Tag, to the device type and the panel, loop and device
        /// settings it came from. Edits change these settings objects directly.
        /// </summary>
        public class Entry
        {
            public Device DeviceType;
            public SISettings.FireDevice DeviceSettings;
            public SISettings.FireLoop Loop;
            public SISettings.FirePanel Panel;

            public Entry(Device type, SISettings.FireDevice settings, SISettings.FireLoop loop, SISettings.FirePanel panel)
            {
                DeviceType = type;
                DeviceSettings = settings;
                Loop = loop;
                Panel = panel;
            }
        }

        private readonly FireSiteUnit mSiteUnit;
        private readonly FireZoneAddressesUnit mUnit;
        private readonly int mCombinedZoneNo;
        /// <summary>
        /// Value of the cell captured when editing began; CellEndEdit restores it when the new
        /// value is rejected.
        /// </summary>
        private object mOrigData;
        /// <summary>
        /// Blink phase that alternates between 0 and 1. An odd value paints error cells red on the
        /// next tick.
        /// </summary>
        private int mErrorState;
        /// <summary>
        /// True while the grid or the name box is filled from code, so the edit and text-change
        /// handlers return early.
        /// </summary>
        private bool mIgnore;
        /// <summary>
        /// Device types and panels keyed by type ID, so each is created once per fill. A null
        /// result is stored as well and is returned later without another attempt.
        /// </summary>
        private Dictionary<int, Device> mDeviceCache = new Dictionary<int,Device>();
        private Dictionary<int, Panel> mPanelCache = new Dictionary<int,Panel>();
        /// <summary>
        /// Maps each rejected cell to the number of blink ticks it has used so far.
        /// </summary>
        private Dictionary<DataGridViewCell, int> mErrorCells = new Dictionary<DataGridViewCell,int>();

        /// <summary>
        /// InitializeComponent must run before the column loop. In the designer only colZoneAddress
        /// and colText are not read-only, so only they get the editable colour. colText keeps the
        /// grid's default alignment.
        /// </summary>
        public UCZoneAddresses(FireZoneAddressesUnit unit, FireSiteUnit siteUnit, int combinedZoneNo)
        {
            mUnit = unit;
            mSiteUnit = siteUnit;
            mCombinedZoneNo = combinedZoneNo;
            InitializeComponent();

            foreach(DataGridViewColumn column in dgvDevices.Columns)
            {
                if(!column.ReadOnly)
                {
                    column.CellTemplate.Style.BackColor = COLOR_EDITABLE;
                }

                column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                if(column != colText)
                {
                    column.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
            }

            xFillDevices();
            colPanel.HeaderText = Translations.Format(colPanel.HeaderText);
        }

        /// <summary>
        /// The cache key is only the device type ID, so the device type of the first panel that
        /// needs an ID decides the result for every later panel.
        /// </summary>
        private Device xCreateDevice(Panel panel, int typeID)
        {
            Device type;

            if (mDeviceCache.TryGetValue(typeID, out type))
            {
                return type;
            }

            type = Device.sCreate(panel.DeviceType, typeID, Device.FAILACTION.NULL);
            mDeviceCache[typeID] = type;
            return type;
        }

        private Panel xCreatePanel(int typeID)
        {
            Panel type;

            if (mPanelCache.TryGetValue(typeID, out type))
            {
                return type;
            }

            type = Panel.sLoadPanel(typeof(Panels.FireAll.FirePanel), typeID, Device.FAILACTION.NULL);
            mPanelCache[typeID] = type;
            return type;
        }

        /// <summary>
        /// Devices are skipped when their panel or device type cannot be resolved. The text length
        /// limits become the smallest limits of the panels behind the included devices, and stay
        /// int.MaxValue when no device is included.
        /// </summary>
        private void xFillDevices()
        {
            try
            {
                mIgnore = true;
                dgvDevices.Rows.Clear();
                int maxDeviceTextLength = int.MaxValue;
                int maxZoneTextLength = int.MaxValue;
                List<Entry> lstDevices = new List<Entry>();

                foreach(SISettings.FirePanel fp in mSiteUnit.Settings.EnumerateFirePanels(true))
                {
                    foreach(SISettings.FireLoop fl in fp.EnumerateFireLoops(true))
                    {
                        foreach(SISettings.FireDevice fd in fl.EnumerateFireDevices(true))
                        {
                            if(mCombinedZoneNo == fp.CalculateZone(fd))
                            {
                                Panel panel = xCreatePanel(fp.TypeID);

                                if(panel != null)
                                {
                                    Device type = xCreateDevice(panel, fd.TypeID);

                                    if(type != null)
                                    {
                                        lstDevices.Add(new Entry(type, fd, fl, fp));
                                        maxDeviceTextLength = Math.Min(maxDeviceTextLength, panel.MaxDeviceTextLength);
                                        maxZoneTextLength = Math.Min(maxZoneTextLength, panel.MaxZoneTextLength);
                                    }
                                }
                            }
                        }
                    }
                }

                // Rows are ordered by zone address, then panel address, loop number and device
                // address. Unassigned devices with zone address 0 come before zone 1.
                lstDevices.Sort(delegate(Entry lhs, Entry rhs)
                {
                    int result = lhs.DeviceSettings.ZoneAddress.CompareTo(rhs.DeviceSettings.ZoneAddress);

                    if (result != 0)
                    {
                        return result;
                    }

                    result = lhs.Panel.Address.CompareTo(rhs.Panel.Address);

                    if (result != 0)
                    {
                        return result;
                    }

                    result = lhs.Loop.Number.CompareTo(rhs.Loop.Number);

                    if (result != 0)
                    {
                        return result;
                    }

                    result = lhs.DeviceSettings.Address.CompareTo(rhs.DeviceSettings.Address);

                    if (result != 0)
                    {
                        return result;
                    }

                    return 0;
                });

                foreach (Entry entry in lstDevices)
                {
                    Image image = entry.DeviceType.DeviceImage32;

                    // The panel cell is built from the panel's address and text through the
                    // TextColonText resource format. A zone address of 0 or less is shown as an
                    // empty cell.
                    int rowIndex = dgvDevices.Rows.Add
                    (
                        image,
                        entry.DeviceType.DeviceTypeName,
                        string.Format(Properties.Resources.TextColonText, entry.Panel.Address, entry.Panel.Text),
                        entry.Loop.Number.ToString(),
                        entry.DeviceSettings.Address.ToString(),
                        entry.DeviceSettings.ZoneAddress > 0 ? entry.DeviceSettings.ZoneAddress.ToString() : string.Empty,
                        entry.DeviceSettings.Text
                    );

                    // A row is at least as tall as its device image, and never less than 1.
                    dgvDevices.Rows[rowIndex].MinimumHeight = Math.Max(image.Height, 1);
                    dgvDevices.Rows[rowIndex].Tag = entry;
                }

                colText.MaxInputLength = maxDeviceTextLength;
                txtName.MaxLength = maxZoneTextLength;
                // The name box shows the text of the first related zone. When there is none, the
                // box keeps its current text.
                List<SISettings.FireZone> zones = mSiteUnit.Settings.FindRelatedZones(mCombinedZoneNo);
                
                if (zones.Count > 0)
                {
                    txtName.Text = zones[0].Text;
                }

                txtNumber.Text = mCombinedZoneNo.ToString();
            }
            finally
            {
                mIgnore = false;
            }
        }

        /// <summary>
        /// A new error cell starts at 0 ticks. If it is the only one, the timer restarts and a tick
        /// runs at once with phase 1, so the cell turns red immediately. If other cells are already
        /// blinking, it joins their cycle.
        /// </summary>
        private void xMakeError(DataGridViewCell cell)
        {
            mErrorCells[cell] = 0;

            if (mErrorCells.Count == 1)
            {
                tmrError.Stop();
                mErrorState = 1;
                tmrError_Tick(null, null);
                tmrError.Start();
            }
        }

        private void xClearError(DataGridViewCell cell)
        {
            cell.Style.BackColor = COLOR_EDITABLE;
            mErrorCells.Remove(cell);
        }

        private bool xIsError(DataGridViewCell cell)
        {
            return mErrorCells.ContainsKey(cell);
        }

        /// <summary>
        /// Device text is stored as typed. A zone address must convert to an int from 1 to 999. An
        /// empty value or "1000" throws, and the catch beeps, restores mOrigData and starts the
        /// error blink.
        /// </summary>
        private void dgvDevices_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (mIgnore)
            {
                return;
            }

            DataGridViewCell cell = dgvDevices.Rows[e.RowIndex].Cells[e.ColumnIndex];
            DataGridViewColumn column = dgvDevices.Columns[e.ColumnIndex];
            Entry entry = (Entry)dgvDevices.Rows[e.RowIndex].Tag;

            try
            {
                if (column == colText)
                {
                    string text = Convert.ToString(cell.Value);
                    entry.DeviceSettings.Text = text;
                }
                else if (column == colZoneAddress)
                {
                    int zone = Convert.ToInt32(cell.Value);

                    if (zone < 1 || zone > 999)
                    {
                        throw new Exception();
                    }

                    entry.DeviceSettings.ZoneAddress = zone;
                }
                else
                {
                    // An edit in any other column counts as a failed edit and is reverted.
                    throw new InvalidOperationException();
                }

                xClearError(cell);
            }
            catch
            {
                System.Media.SystemSounds.Beep.Play();
                cell.Value = mOrigData;
                xMakeError(cell);
            }
        }

        private void dgvDevices_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (mIgnore)
            {
                return;
            }

            mOrigData = dgvDevices.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
        }

        private void tmrError_Tick(object sender, EventArgs e)
        {
            // The keys are copied because this loop changes the dictionary's values and
            // xClearError removes entries. With a 500 ms interval, each cell alternates colour for
            // 10 ticks, about five seconds, and is cleared on the 11th.
            foreach (DataGridViewCell cell in new List<DataGridViewCell>(mErrorCells.Keys))
            {
                if (mErrorCells[cell] < 10)
                {
                    cell.Style.BackColor = mErrorState % 2 > 0 ? COLOR_ERROR : COLOR_EDITABLE;
                    mErrorCells[cell]++;
                }
                else
                {
                    xClearError(cell);
                }
            }

            mErrorState = (mErrorState + 1) % 2;
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            if (mIgnore)
            {
                return;
            }

            // Every zone related to the combined number gets the same name. The related loop zones
            // and this unit are then refreshed together.
            foreach (SISettings.FireZone zone in mSiteUnit.Settings.FindRelatedZones(mCombinedZoneNo))
            {
                zone.Text = txtName.Text;
            }

            List<ISettingsIdentifiable> ids = new List<ISettingsIdentifiable>(mSiteUnit.Settings.FindRelatedLoopZones(mCombinedZoneNo).ToArray());
            ids.Add(mUnit.ID);
            mUnit.RefreshUnits(ids.ToArray());
        }

        /// <summary>
        /// Numbers the rows 1, 2, 3 and so on in their current display order, which may be a column
        /// sort the user chose. Three rows get 1, 2 and 3 whatever they held before.
        /// </summary>
        private void btAutoAssign_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, Properties.Resources.ZoneAddressAllChangeMsg, Properties.Resources.PleaseConfirm,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                return;
            }

            try
            {
                mIgnore = true;
                int zoneIndex = 1;

                foreach (DataGridViewRow row in dgvDevices.Rows)
                {
                    Entry entry = (Entry)row.Tag;
                    entry.DeviceSettings.ZoneAddress = zoneIndex++;
                    row.Cells[colZoneAddress.Index].Value = entry.DeviceSettings.ZoneAddress.ToString();
                }
            }
            finally
            {
                mIgnore = false;
            }
        }

        /// <summary>
        /// Sets every listed device's zone address to 0, then rebuilds the grid. The zone column
        /// then shows empty cells and the rows are sorted again.
        /// </summary>
        private void btClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, Properties.Resources.ZoneAddressAllChangeMsg, Properties.Resources.PleaseConfirm,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                return;
            }

            foreach (DataGridViewRow row in dgvDevices.Rows)
            {
                Entry entry = (Entry)row.Tag;
                entry.DeviceSettings.ZoneAddress = 0;
            }

            xFillDevices();
        }

        /// <summary>
        /// Compares the zone column as numbers, so "9" sorts before "10". Empty or non-numeric
        /// values count as 0 and come first. Other columns keep the grid's default comparison.
        /// </summary>
        private void dgvDevices_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            if(e.Column == colZoneAddress)
            {
                int zone1 = 0;
                int zone2 = 0;

                try
                {
                    zone1 = Convert.ToInt32(e.CellValue1);
                }
                catch
                {
                }

                try
                {
                    zone2 = Convert.ToInt32(e.CellValue2);
                }
                catch
                {
                }

                e.SortResult = zone1.CompareTo(zone2);
                e.Handled = true;
            }
        }
    }
}
