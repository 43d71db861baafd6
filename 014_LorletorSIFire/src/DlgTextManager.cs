/*
 * Shows the fire site's devices in a grid and writes each accepted cell edit straight into the
 * settings objects. Editable values are device, panel and zone texts, zone numbers, zone
 * addresses, dates and comments. xFill walks panels, loops and devices from Settings in the order
 * chosen in cboSorting. xAddItem drops rows the area filter rejects and tags each kept row with an
 * Entry pointing at its panel, loop and device. CellBeginEdit saves the old value so CellEndEdit
 * can restore it when validation throws, and the rejected cell then flashes under tmrError. The
 * mIgnore flag silences the edit and refill handlers while the code itself changes the combo box
 * or zone filter.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.Devices.Common;
using Device = Lorletor.Devices.Common.Device;
using Panel = Lorletor.Panels.Common.Panel;
using Media = System.Media;
using Lorletor.Panels.Common;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Reporting;
using Lorletor.SI.Fire.Properties;

#endregion

namespace Lorletor.SI.Fire
{
    public class DlgTextManager : Form
    {
        /// <summary>
        /// Maps each cell currently marked as an error to the number of flash ticks it has had;
        /// tmrError_Tick clears a cell once its count reaches 10.
        /// </summary>
        private readonly Dictionary<DataGridViewCell, Int32> mErrorCells = new Dictionary<DataGridViewCell, Int32>();
        public readonly SISettings.FireSite Settings;
        public readonly Unit Unit;
        private IContainer components = null;
        /// <summary>
        /// Alternates between 1 and 0 on each tick; an odd value paints the error colour and an
        /// even value paints the editable colour.
        /// </summary>
        private Int32 mErrorState;
        /// <summary>
        /// Set while the code changes controls itself, so CellBeginEdit, CellEndEdit and
        /// sorting_Changed return at once instead of reacting.
        /// </summary>
        private Boolean mIgnore;
        /// <summary>
        /// Value the cell held when editing began; CellEndEdit puts it back when the new value is
        /// rejected.
        /// </summary>
        private Object mOrigData;

        /// <summary>
        /// The optional panel, loop and combined-zone numbers are handed to the area filter to
        /// preselect them.
        /// </summary>
        public DlgTextManager(Unit unit, SISettings.FireSite site, Int32? selectPanel, Int32? selectLoop, Int32? selectCombinedZone = null)
        {
            this.Unit = unit;
            this.Settings = site;
            this.InitializeComponent();
            this.ucAreaFilter.Init(site, selectPanel, selectLoop, selectCombinedZone);

            // Only columns the user may edit get the pale background, the same colour xClearError
            // restores after an error flash.
            foreach (DataGridViewColumn col in this.dgvDevices.Columns)
                if (!col.ReadOnly)
                    col.CellTemplate.Style.BackColor = COLOR_EDITABLE;

            foreach (DataGridViewColumn column in this.dgvDevices.Columns)
            {
                column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                // The free-text columns keep their default alignment; every other column is
                // centred.
                if (column != colDeviceText && column != colPanelText && column != colZoneText &&
                    column != colDateFirstUse && column != colDateLastInt && column != colComment)
                {
                    column.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
            }
            

            try
            {
                // Adding items and setting SelectedIndex would raise SelectedIndexChanged and run
                // sorting_Changed; mIgnore blocks that, and xFill runs once explicitly below
                // instead.
                this.mIgnore = true;
                this.cboSorting.Items.Add(SO_PANELLOOPADDRESS);
                this.cboSorting.Items.Add(SO_ZONEPANELLOOPADDRESS);
                // Items.Add returns the new index, so in German mode the zone / zone-address order
                // (index 2) becomes the default and its column is shown.
                if (Defines.AppConfig.GermanMode)
                {
                    this.cboSorting.SelectedIndex = this.cboSorting.Items.Add(SO_ZONEZONEADDRESS);
                    this.colZoneAddress.Visible = true;
                }
                else
                {
                    this.cboSorting.SelectedIndex = 0;
                    this.colZoneAddress.Visible = false;
                }
            }
            finally
            {
                this.mIgnore = false;
            }

            this.xFill();
            this.colPanel.HeaderText = Translations.Format(this.colPanel.HeaderText);
            this.colPanelText.HeaderText = Translations.Format(this.colPanelText.HeaderText);
            
        }

        /// <summary>
        /// Rebuilds every row. The branch tests compare SelectedItem by reference against the
        /// static Option fields, which works because the combo box holds those same instances. Any
        /// other selection throws NotImplementedException.
        /// </summary>
        private void xFill()
        {
            this.dgvDevices.Rows.Clear();
            this.ucAreaFilter.PrioritiseZoneTextForSelectedPanel();

            if (this.cboSorting.SelectedItem == SO_PANELLOOPADDRESS)
            {
                foreach (SISettings.FirePanel panel in this.Settings.EnumerateFirePanels(true))
                    foreach (SISettings.FireLoop loop in panel.EnumerateFireLoops(true))
                        foreach (SISettings.FireDevice device in loop.EnumerateFireDevices(true))
                        {
                            this.xAddItem(new Entry(panel, loop, device));
                        }
            }

            else if (this.cboSorting.SelectedItem == SO_ZONEPANELLOOPADDRESS)
            {
                // Groups entries by calculated zone in a SortedDictionary so zones come out
                // ascending. Within a zone, entries keep the panel, loop and device enumeration
                // order. For example, a device in zone 5 read before one in zone 2 still appears
                // after it.
                var composite = new SortedDictionary<Int32, List<Entry>>();
                foreach (SISettings.FirePanel panel in this.Settings.EnumerateFirePanels(true))
                    foreach (SISettings.FireLoop loop in panel.EnumerateFireLoops(true))
                        foreach (SISettings.FireDevice device in loop.EnumerateFireDevices(true))
                        {
                            var zone = panel.CalculateZone(device);
                            if (!composite.TryGetValue(zone, out var zoneList))
                                composite[zone] = zoneList = new List<Entry>();
                            zoneList.Add(new Entry(panel, loop, device));
                        }

                // Sort entries

                foreach (KeyValuePair<Int32, List<Entry>> pair in composite)
                    foreach (Entry entry in pair.Value)
                        this.xAddItem(entry);
            }

            else if (this.cboSorting.SelectedItem == SO_ZONEZONEADDRESS)
            {
                // Two-level grouping, first by calculated zone and then by the device's
                // ZoneAddress, both ascending. Devices sharing zone and zone address keep
                // enumeration order.
                var composite = new SortedDictionary<Int32, SortedDictionary<Int32, List<Entry>>>();
                foreach (SISettings.FirePanel panel in this.Settings.EnumerateFirePanels(true))
                    foreach (SISettings.FireLoop loop in panel.EnumerateFireLoops(true))
                        foreach (SISettings.FireDevice device in loop.EnumerateFireDevices(true))
                        {
                            var zone = panel.CalculateZone(device);
                            if (!composite.TryGetValue(zone, out var zoneList))
                                composite[zone] = zoneList = new SortedDictionary<Int32, List<Entry>>();
                            if (!zoneList.TryGetValue(device.ZoneAddress, out var deviceList))
                                zoneList[device.ZoneAddress] = deviceList = new List<Entry>();
                            deviceList.Add(new Entry(panel, loop, device));
                        }

                // Sort entries
                foreach (KeyValuePair<Int32, SortedDictionary<Int32, List<Entry>>> pair in composite)
                    foreach (KeyValuePair<Int32, List<Entry>> pair2 in pair.Value)
                        foreach (Entry entry in pair2.Value)
                            this.xAddItem(entry);
            }

            else
                throw new NotImplementedException();
        }


        /// <summary>
        /// Each filter flag named Any* means no restriction on that field; otherwise the entry must
        /// match the selected value or no row is added. The object array follows the column order
        /// set in InitializeComponent, so the two must change together.
        /// </summary>
        private void xAddItem(Entry entry)
        {
            var zone = entry.Panel.CalculateZone(entry.Device);
            if (!this.ucAreaFilter.AnyPanel && this.ucAreaFilter.SelectedPanel != entry.Panel.Address)
                return;
            if (!this.ucAreaFilter.AnyLoop && this.ucAreaFilter.SelectedLoop != entry.Loop.Number)
                return;
            if (!this.ucAreaFilter.AnyZone && this.ucAreaFilter.SelectedZone != zone)
                return;
            if (!this.ucAreaFilter.AnyDeviceType && this.ucAreaFilter.SelectedDeviceType != entry.Device.TypeID)
                return;

            Device device = this.ucAreaFilter.GetDeviceSafe(entry.Device.TypeID);
            String zoneText = this.ucAreaFilter.GetZoneTextSafe(zone);
            // Rows.Add returns the index of the new row; the Entry stored in its Tag lets the edit
            // handlers reach the settings objects whatever the row's position after sorting.
            Int32 addr = this.dgvDevices.Rows.Add(new Object[]
                                                  {
                                                      device.DeviceTypeName,
                                                      entry.Panel.Address.ToString(),
                                                      entry.Panel.Text,
                                                      entry.Loop.Number.ToString(),
                                                      entry.Device.Address.ToString(),
                                                      zone.ToString(),
                                                      entry.Device.ZoneAddress < 1
                                                          ? String.Empty
                                                          : entry.Device.ZoneAddress.ToString(),
                                                      zoneText,
                                                      entry.Device.Text,
                                                      entry.Device.DateOfFirstUse,
                                                      entry.Device.DateOfLastIntervention,
                                                      entry.Device.Comment
                                                  });
            this.dgvDevices.Rows[addr].Tag = entry;
        }

        /// <summary>
        /// Registers the cell with a fresh count of 0. When it is the only error cell, the timer
        /// restarts and one tick runs at once with state 1, so the cell turns red immediately.
        /// Otherwise it waits up to the 500 ms interval. Further cells join the running cycle.
        /// </summary>
        private void xMakeError(DataGridViewCell cell)
        {
            this.mErrorCells[cell] = 0;
            if (this.mErrorCells.Count == 1)
            {
                this.tmrError.Stop();
                this.mErrorState = 1;
                this.tmrError_Tick(null, null);
                this.tmrError.Start();
            }
        }

        /// <summary>
        /// Restores the editable colour. The error message is cleared only when no error cells
        /// remain.
        /// </summary>
        private void xClearError(DataGridViewCell cell)
        {
            cell.Style.BackColor = COLOR_EDITABLE;
            this.mErrorCells.Remove(cell);
            if (this.mErrorCells.Count == 0)
                this.lblErrorMsg.Text = string.Empty;
        }

        private Boolean xIsError(DataGridViewCell cell)
        {
            return this.mErrorCells.ContainsKey(cell);
        }

        private void dgvDevices_CellBeginEdit(Object sender, DataGridViewCellCancelEventArgs e)
        {
            if (this.mIgnore)
                return;
            this.mOrigData = this.dgvDevices.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
        }

        /// <summary>
        /// Dispatches on the edited column and writes the value into the row's Entry objects. Text
        /// is passed through Formatters.CapString with the panel type's length limit. Any
        /// exception, including NotImplementedException for an unexpected column, lands in the
        /// catch. There the handler beeps, restores mOrigData, shows the message and starts the
        /// flash.
        /// </summary>
        private void dgvDevices_CellEndEdit(Object sender, DataGridViewCellEventArgs e)
        {
            if (this.mIgnore)
                return;

            DataGridViewCell cell = this.dgvDevices.Rows[e.RowIndex].Cells[e.ColumnIndex];
            DataGridViewColumn column = this.dgvDevices.Columns[e.ColumnIndex];

            var entry = (Entry) this.dgvDevices.Rows[e.RowIndex].Tag;
            Device device = this.ucAreaFilter.GetDeviceSafe(entry.Device.TypeID);
            // The panel type supplies the text length limits and MaxZones used below.
            Panel panel = this.ucAreaFilter.GetPanelSafe(entry.Panel.TypeID);

            try
            {
                if (column == this.colDeviceText)
                {
                    var text = Formatters.CapString(Convert.ToString(cell.Value), panel.MaxDeviceTextLength);
                    entry.Device.Text = text;
                }
                else if (column == this.colDateFirstUse)
                {
                    var text = Formatters.CapString(Convert.ToString(cell.Value), panel.MaxExtraInfoSize);
                    entry.Device.DateOfFirstUse = text;
                }
                else if (column == this.colDateLastInt)
                {
                    var text = Formatters.CapString(Convert.ToString(cell.Value), panel.MaxExtraInfoSize);
                    entry.Device.DateOfLastIntervention = text;
                }
                else if (column == this.colComment)
                {
                    var text = Formatters.CapString(Convert.ToString(cell.Value), panel.MaxExtraInfoSize);
                    entry.Device.Comment = text;
                }
                else if (column == this.colZoneText)
                {
                    var text = Formatters.CapString(Convert.ToString(cell.Value), panel.MaxZoneTextLength);
                    var rawZone = entry.Panel.CalculateZone(entry.Device);

                    // With the grid map enabled, a zone named by an input set with SetZoneName, or
                    // used by any output set, is rejected before anything is changed.
                    if (Settings.GridMap.Enabled)
                    {
                        var fromInputSet = Settings.InputSets.FindSetForZone(rawZone);
                        var fromOutputSet = Settings.OutputSets.FindSetForZone(rawZone);

                        if ((fromInputSet != null && fromInputSet.SetZoneName)
                            || fromOutputSet != null)
                            throw new Exception(Resources.GridMapManagedSetting);
                    }

                    // Writes the text to every zone FindRelatedZones returns, then to the filter's
                    // cached zone texts.
                    foreach (SISettings.FireZone zone in Settings.FindRelatedZones(rawZone))
                        zone.Text = text;
                    this.ucAreaFilter.UpdateZoneText(rawZone, text);

                    // Refreshing the zone filter may raise OnFilterChanged, which leads to
                    // sorting_Changed. mIgnore stops that from clearing and refilling the grid in
                    // the middle of this handler.
                    try
                    {
                        this.mIgnore = true;
                        this.ucAreaFilter.RefreshZoneFilter();
                    }
                    finally
                    {
                        this.mIgnore = false;
                    }

                    // Every visible row in the same calculated zone gets the new text so the grid
                    // stays consistent.
                    foreach (DataGridViewRow row in this.dgvDevices.Rows)
                    {
                        var rowEntry = (Entry) row.Tag;
                        if (rowEntry.Panel.CalculateZone(rowEntry.Device) == rawZone)
                            row.Cells[column.Index].Value = text;
                    }
                }
                else if (column == this.colPanelText)
                {
                    var text = Formatters.CapString(Convert.ToString(cell.Value), panel.MaxPanelTextLength);

                    entry.Panel.Text = text;
                    this.ucAreaFilter.UpdatePanelText(entry.Panel.Address, text);

                    // All rows of the same panel address show the new panel text.
                    foreach (DataGridViewRow row in this.dgvDevices.Rows)
                        if (((Entry) row.Tag).Panel.Address == entry.Panel.Address)
                            row.Cells[column.Index].Value = text;
                }
                else if (column == this.colZoneNumber)
                {
                    // The typed zone must lie between the panel's ZoneBaseAddress and the zone
                    // sCalculateZone gives for MaxZones. A value Convert.ToInt32 cannot parse
                    // throws and is reverted the same way.
                    var val = Convert.ToInt32(cell.Value);
                    if (val < entry.Panel.ZoneBaseAddress ||
                        val > SISettings.FirePanel.sCalculateZone(entry.Panel.ZoneBaseAddress, panel.MaxZones))
                        throw new Exception(Resources.InvalidValue);

                    // With the grid map enabled, a device belonging to any input or output set
                    // keeps its zone.
                    if (Settings.GridMap.Enabled)
                        if (Settings.InputSets.FindSetForDevice(entry.Panel.Address, entry.Loop.Number, entry.Device.Address) != null || 
                            Settings.OutputSets.FindSetForDevice(entry.Panel.Address, entry.Loop.Number, entry.Device.Address) != null)
                            throw new Exception(Resources.GridMapManagedSetting);
                    // The device stores the value converted by sCalculateRawZone, not the number
                    // typed; NormalizeZones runs on the panel after the change.
                    entry.Device.ZoneNumber = SISettings.FirePanel.sCalculateRawZone(entry.Panel.ZoneBaseAddress, val);
                    entry.Panel.NormalizeZones();

                    String text;
                    // If the filter has no cached text for the new zone, the text is read from the
                    // panel's zone and cached; otherwise the cached text is used.
                    if (!this.ucAreaFilter.HasZoneText(val))
                    {
                        text = entry.Panel.FindZone(entry.Device.ZoneNumber).Text;
                        this.ucAreaFilter.UpdateZoneText(val, text);
                    }
                    else
                        text = this.ucAreaFilter.GetZoneTextSafe(val);

                    try
                    {
                        this.mIgnore = true;
                        this.ucAreaFilter.RefreshZoneFilter();
                    }
                    finally
                    {
                        this.mIgnore = false;
                    }

                    // Only rows in the new zone are updated. Rows still in the device's former
                    // zone are left as they were.
                    foreach (DataGridViewRow row in this.dgvDevices.Rows)
                    {
                        var rowEntry = (Entry) row.Tag;
                        if (rowEntry.Panel.CalculateZone(rowEntry.Device) == val)
                        {
                            row.Cells[this.colZoneText.Index].Value = text;
                        }
                    }
                }
                else if (column == this.colZoneAddress)
                {
                    // Zone addresses are accepted from 1 to 999 inclusive.
                    var val = Convert.ToInt32(cell.Value);
                    if (val < 1 || val > 999)
                        throw new Exception(Resources.InvalidValue);
                    entry.Device.ZoneAddress = val;
                }
                else
                    throw new NotImplementedException();

                // A successful edit also stops any earlier error flash on this cell.
                this.xClearError(cell);
            }
            catch (Exception ex)
            {
                Media.SystemSounds.Beep.Play();
                cell.Value = this.mOrigData;
                this.lblErrorMsg.Text = ex.Message;
                this.xMakeError(cell);
            }
        }

        /// <summary>
        /// Edits are written to the settings as each cell is committed, so this handler only sets
        /// the result.
        /// </summary>
        private void btnOK_Click(Object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Also reached through filter changes. Toggling SortMode on the sorted column drops the
        /// grid's column sort, so the rebuilt rows keep xFill's grouping order.
        /// </summary>
        private void sorting_Changed(Object sender, EventArgs e)
        {
            if (this.mIgnore)
                return;

            this.dgvDevices.Rows.Clear();
            if (this.dgvDevices.SortedColumn != null)
            {
                DataGridViewColumn column = this.dgvDevices.SortedColumn;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.SortMode = DataGridViewColumnSortMode.Automatic;
            }

            this.xFill();
        }

        /// <summary>
        /// The keys are copied first because xClearError removes entries during the loop. Each cell
        /// toggles and counts until it has had 10 ticks, about five seconds at the 500 ms interval.
        /// The eleventh tick then clears it. With no error cells the loop does nothing.
        /// </summary>
        private void tmrError_Tick(Object sender, EventArgs e)
        {
            foreach (DataGridViewCell c in new List<DataGridViewCell>(this.mErrorCells.Keys))
                if (this.mErrorCells[c] < 10)
                {
                    c.Style.BackColor = (this.mErrorState % 2) > 0 ? COLOR_ERROR : COLOR_EDITABLE;
                    this.mErrorCells[c] += 1;
                }
                else
                {
                    this.xClearError(c);
                }

            this.mErrorState = (this.mErrorState + 1) % 2;
        }

        /// <summary>
        /// Numeric columns compare as integers so "10" sorts after "9". A value that fails
        /// conversion counts as 0, so an empty zone address sorts before 1. Other columns fall back
        /// to the grid's default comparison.
        /// </summary>
        private void dgvDevices_SortCompare(Object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.Column == this.colZoneAddress ||
                e.Column == this.colAddress ||
                e.Column == this.colLoop ||
                e.Column == this.colPanel ||
                e.Column == this.colZoneNumber)
            {
                Int32 v1 = 0, v2 = 0;
                try { v1 = Convert.ToInt32(e.CellValue1); } catch { }
                try { v2 = Convert.ToInt32(e.CellValue2); } catch { }
                e.SortResult = v1.CompareTo(v2);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Standard event to create and save a new report.
        /// </summary>
        /// <param name="pSender"></param>
        /// <param name="pEventArgs"></param>
        private void btReport_Click(Object pSender, EventArgs pEventArgs)
        {
            // The site is attached to the report data, which supplies the suggested file name.
            var data = new TextReportData { Site = this.Settings };

            var fileName = "";
            using (var saveFileDialog = new SaveFileDialog())
            {
                // Configure the save dialog box
                saveFileDialog.FileName = data.ReportName;
                saveFileDialog.Filter = Resources.FileDialogFilterHTML;

                // Show save file dialog box
                var result = saveFileDialog.ShowDialog(this);

                // Process save file dialog box results
                if (result == DialogResult.OK)
                {
                    fileName = saveFileDialog.FileName;
                }
                else return;
            }

            // Every column is exported by header text, including the zone address column when it
            // is hidden.
            foreach (DataGridViewColumn col in this.dgvDevices.Columns)
                data.Columns.Add(col.HeaderText);

            // Only rows currently in the grid are exported, so the report follows the active
            // filter and current row order.
            foreach (DataGridViewRow row in this.dgvDevices.Rows)
            {
                var tRow = new TextReportData.Strings();

                foreach (DataGridViewCell cell in row.Cells)
                    tRow.Add(Convert.ToString(cell.Value));

                data.Contents.Add(tRow);
            }

            try
            {
                // Generation uses the "textmanager" template path from FireReport and the unit's
                // large company logo.
                var generator = new ReportGenerator(FireReport.sGenXLSTPath("textmanager"));
                generator.Generate(data, new ReportParams(), this.Unit.CompanyLogoBig, fileName);

                // Opens the written file with its associated program. Close releases the process
                // handle without stopping the viewer, and the null check covers a null return from
                // Process.Start. Generation or open failures are shown in a warning box.
                using (var process = System.Diagnostics.Process.Start(fileName))
                {
                    process?.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Resources.GeneralError, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Static instances whose reference identity xFill's branch tests rely on. The first two
        /// captions go through Translations.Format; the third does not.
        /// </summary>
        private static readonly Lorletor.Utils.XML.Option SO_PANELLOOPADDRESS =
            new Lorletor.Utils.XML.Option(1, Translations.Format(Resources.SortOrder_PanelLoopAddr));

        private static readonly Lorletor.Utils.XML.Option SO_ZONEPANELLOOPADDRESS =
            new Lorletor.Utils.XML.Option(2, Translations.Format(Resources.SortOrder_ZonePanelLoopAddr));

        private static readonly Lorletor.Utils.XML.Option SO_ZONEZONEADDRESS = new Lorletor.Utils.XML.Option(3, Resources.SortOrder_ZoneZoneAddress);

        public static readonly Color COLOR_EDITABLE = ColorTranslator.FromHtml("#fbffd0");
        public static readonly Color COLOR_ERROR = Color.Red;

        /// <summary>
        /// A filter change triggers the same clear-and-refill as a sort change and is suppressed by
        /// mIgnore in the same way.
        /// </summary>
        private void ucAreaFilter_OnFilterChanged(object sender, EventArgs e)
        {
            this.sorting_Changed(sender, e);
        }

        private void btPaste_Click(object sender, EventArgs e)
        {
            // Pastes clipboard content into the grid through the shared helper.
            Lorletor.Utils.Windows.PasteClipBoardTo(this.dgvDevices);
        }

        private void dgvDevices_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+V is checked on key release and triggers the same paste as the button.
            if ((e.Modifiers & Keys.Control) == Keys.Control && e.KeyCode == Keys.V)
                this.btPaste_Click(sender, e);
        }

        /// <summary>
        /// Event to respond to a click event on the copy button.
        /// </summary>
        /// <param name="pSender"></param>
        /// <param name="pE"></param>
        private void btCopy_Click(object pSender, EventArgs pE)
        {
            // Nothing is copied without a selection. Clipboard failures are swallowed so the
            // dialog stays open.
            if (this.dgvDevices.SelectedCells.Count <= 0) return;
            // Copy to clipboard
            try
            {
                Clipboard.SetDataObject(this.dgvDevices.GetClipboardContent());
            }
            catch
            {
                // ignored
            }
        }

        #region Dispose & Stuff

        /// <summary>
        /// The components container owns tmrError, so disposing it also stops and releases the
        /// flash timer.
        /// </summary>
        protected override void Dispose(bool pDisposing)
        {
            if (pDisposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(pDisposing);
        }

        /// <summary>
        /// Builds the controls and wires the handlers. The column order in AddRange fixes the cell
        /// order that xAddItem fills and the report exports. The flash timer is enabled from the
        /// start with a 500 ms interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgTextManager));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpDevices = new System.Windows.Forms.GroupBox();
            this.lblErrorMsg = new System.Windows.Forms.Label();
            this.btCopy = new System.Windows.Forms.Button();
            this.btPaste = new System.Windows.Forms.Button();
            this.dgvDevices = new System.Windows.Forms.DataGridView();
            this.colDeviceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPanel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPanelText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLoop = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colZoneNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colZoneAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colZoneText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDeviceText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDateFirstUse = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDateLastInt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label3 = new System.Windows.Forms.Label();
            this.cboSorting = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tmrError = new System.Windows.Forms.Timer(this.components);
            this.btReport = new System.Windows.Forms.Button();
            this.ucAreaFilter = new Lorletor.SI.Fire.UCAreaFilter();
            this.grpDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Image = global::Lorletor.SI.Fire.Properties.Resources.yes;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::Lorletor.SI.Fire.Properties.Resources.no;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpDevices
            // 
            resources.ApplyResources(this.grpDevices, "grpDevices");
            this.grpDevices.Controls.Add(this.lblErrorMsg);
            this.grpDevices.Controls.Add(this.btCopy);
            this.grpDevices.Controls.Add(this.btPaste);
            this.grpDevices.Controls.Add(this.dgvDevices);
            this.grpDevices.Name = "grpDevices";
            this.grpDevices.TabStop = false;
            // 
            // lblErrorMsg
            // 
            resources.ApplyResources(this.lblErrorMsg, "lblErrorMsg");
            this.lblErrorMsg.ForeColor = System.Drawing.Color.Red;
            this.lblErrorMsg.Name = "lblErrorMsg";
            // 
            // btCopy
            // 
            resources.ApplyResources(this.btCopy, "btCopy");
            this.btCopy.Name = "btCopy";
            this.btCopy.UseVisualStyleBackColor = true;
            this.btCopy.Click += new System.EventHandler(this.btCopy_Click);
            // 
            // btPaste
            // 
            resources.ApplyResources(this.btPaste, "btPaste");
            this.btPaste.Name = "btPaste";
            this.btPaste.UseVisualStyleBackColor = true;
            this.btPaste.Click += new System.EventHandler(this.btPaste_Click);
            // 
            // dgvDevices
            // 
            this.dgvDevices.AllowUserToAddRows = false;
            this.dgvDevices.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dgvDevices, "dgvDevices");
            this.dgvDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDeviceType,
            this.colPanel,
            this.colPanelText,
            this.colLoop,
            this.colAddress,
            this.colZoneNumber,
            this.colZoneAddress,
            this.colZoneText,
            this.colDeviceText,
            this.colDateFirstUse,
            this.colDateLastInt,
            this.colComment});
            this.dgvDevices.Name = "dgvDevices";
            this.dgvDevices.RowHeadersVisible = false;
            this.dgvDevices.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvDevices_CellBeginEdit);
            this.dgvDevices.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDevices_CellEndEdit);
            this.dgvDevices.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dgvDevices_SortCompare);
            this.dgvDevices.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvDevices_KeyUp);
            // 
            // colDeviceType
            // 
            resources.ApplyResources(this.colDeviceType, "colDeviceType");
            this.colDeviceType.Name = "colDeviceType";
            this.colDeviceType.ReadOnly = true;
            // 
            // colPanel
            // 
            this.colPanel.FillWeight = 20F;
            resources.ApplyResources(this.colPanel, "colPanel");
            this.colPanel.Name = "colPanel";
            this.colPanel.ReadOnly = true;
            // 
            // colPanelText
            // 
            this.colPanelText.FillWeight = 30F;
            resources.ApplyResources(this.colPanelText, "colPanelText");
            this.colPanelText.Name = "colPanelText";
            // 
            // colLoop
            // 
            this.colLoop.FillWeight = 20F;
            resources.ApplyResources(this.colLoop, "colLoop");
            this.colLoop.Name = "colLoop";
            this.colLoop.ReadOnly = true;
            // 
            // colAddress
            // 
            this.colAddress.FillWeight = 20F;
            resources.ApplyResources(this.colAddress, "colAddress");
            this.colAddress.Name = "colAddress";
            this.colAddress.ReadOnly = true;
            // 
            // colZoneNumber
            // 
            this.colZoneNumber.FillWeight = 30F;
            resources.ApplyResources(this.colZoneNumber, "colZoneNumber");
            this.colZoneNumber.Name = "colZoneNumber";
            // 
            // colZoneAddress
            // 
            this.colZoneAddress.FillWeight = 30F;
            resources.ApplyResources(this.colZoneAddress, "colZoneAddress");
            this.colZoneAddress.Name = "colZoneAddress";
            // 
            // colZoneText
            // 
            this.colZoneText.FillWeight = 30F;
            resources.ApplyResources(this.colZoneText, "colZoneText");
            this.colZoneText.Name = "colZoneText";
            // 
            // colDeviceText
            // 
            this.colDeviceText.FillWeight = 30F;
            resources.ApplyResources(this.colDeviceText, "colDeviceText");
            this.colDeviceText.Name = "colDeviceText";
            // 
            // colDateFirstUse
            // 
            this.colDateFirstUse.FillWeight = 30F;
            resources.ApplyResources(this.colDateFirstUse, "colDateFirstUse");
            this.colDateFirstUse.Name = "colDateFirstUse";
            // 
            // colDateLastInt
            // 
            this.colDateLastInt.FillWeight = 30F;
            resources.ApplyResources(this.colDateLastInt, "colDateLastInt");
            this.colDateLastInt.Name = "colDateLastInt";
            // 
            // colComment
            // 
            this.colComment.FillWeight = 30F;
            resources.ApplyResources(this.colComment, "colComment");
            this.colComment.Name = "colComment";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cboSorting
            // 
            resources.ApplyResources(this.cboSorting, "cboSorting");
            this.cboSorting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSorting.FormattingEnabled = true;
            this.cboSorting.Name = "cboSorting";
            this.cboSorting.SelectedIndexChanged += new System.EventHandler(this.sorting_Changed);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::Lorletor.SI.Fire.Properties.Resources.pencelpaper64;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tmrError
            // 
            this.tmrError.Enabled = true;
            this.tmrError.Interval = 500;
            this.tmrError.Tick += new System.EventHandler(this.tmrError_Tick);
            // 
            // btReport
            // 
            resources.ApplyResources(this.btReport, "btReport");
            this.btReport.Image = global::Lorletor.SI.Fire.Properties.Resources.newreport24;
            this.btReport.Name = "btReport";
            this.btReport.UseVisualStyleBackColor = true;
            this.btReport.Click += new System.EventHandler(this.btReport_Click);
            // 
            // ucAreaFilter
            // 
            resources.ApplyResources(this.ucAreaFilter, "ucAreaFilter");
            this.ucAreaFilter.EnableOnlyPanel = false;
            this.ucAreaFilter.Name = "ucAreaFilter";
            this.ucAreaFilter.OnFilterChanged += new System.EventHandler(this.ucAreaFilter_OnFilterChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucAreaFilter);
            this.Controls.Add(this.btReport);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cboSorting);
            this.Controls.Add(this.grpDevices);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "DlgTextManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grpDevices.ResumeLayout(false);
            this.grpDevices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpDevices;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cboSorting;
        private System.Windows.Forms.DataGridView dgvDevices;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer tmrError;
        private System.Windows.Forms.Button btReport;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDeviceType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPanel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPanelText;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLoop;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn colZoneNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colZoneAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn colZoneText;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDeviceText;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDateFirstUse;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDateLastInt;
        private System.Windows.Forms.DataGridViewTextBoxColumn colComment;
        private UCAreaFilter ucAreaFilter;
        private System.Windows.Forms.Button btPaste;
        private System.Windows.Forms.Button btCopy;
        private System.Windows.Forms.Label lblErrorMsg;
        #endregion Dispose & Stuff

        #region Nested Type: Entry

        /// <summary>
        /// Row tag linking a grid row to the panel, loop and device it shows; edits go through
        /// these references into the site settings.
        /// </summary>
        private class Entry
        {
            public readonly SISettings.FirePanel Panel;
            public readonly SISettings.FireLoop Loop;
            public readonly SISettings.FireDevice Device;

            public Entry(SISettings.FirePanel panel, SISettings.FireLoop loop, SISettings.FireDevice device)
            {
                this.Panel = panel;
                this.Loop = loop;
                this.Device = device;
            }
        }

        #endregion
    }
}
