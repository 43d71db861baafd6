/*
 * A Windows Forms dialog shows each group of related fire zones as one grid row, with the group
 * key as the zone number, and lets the user edit its text. The constructor fills the grid once and
 * stores each group pair in the row's Tag. CellBeginEdit saves the old value so that CellEndEdit
 * can restore it when a change is rejected. Rejected cells are kept in mErrorCells, and the
 * half-second timer blinks them until each has had ten ticks. The copy and paste buttons move cell
 * ranges through the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.SI.Config;
using Lorletor.Panels.Common;
using Lorletor.Panels.FireAll;
using static Lorletor.SI.Config.SISettings;
using Lorletor.Utils;
using Lorletor.SI.Fire.Properties;
using Lorletor.SI.Common;

namespace Lorletor.SI.Fire
{
    public class DlgEditZones : Form
    {
        /// <summary>
        /// Maps each cell in error to the number of blink ticks it has had. A cell stays listed
        /// until its count reaches 10, and then xClearError drops it.
        /// </summary>
        private Dictionary<DataGridViewCell, int> mErrorCells = new Dictionary<DataGridViewCell, int>();// Error State

        public readonly SISettings.FireSite Settings;
        public readonly FireSiteUnit Unit;

        /// <summary>
        /// Holds the value of the cell being edited, captured in CellBeginEdit and written back in
        /// CellEndEdit when the new text is rejected.
        /// </summary>
        private object mOrigData;

        /// <summary>
        /// Blink phase shared by all error cells, switching between 0 and 1 on each tick; 1 paints
        /// the error colour.
        /// </summary>
        private int mErrorState;

        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private PictureBox pictureBox1;
        private GroupBox grpZones;
        private DataGridView dgvDevices;
        private Timer tmrError;
        private DataGridViewTextBoxColumn colZoneNumber;
        private DataGridViewTextBoxColumn colZoneText;
        private Label lblText;
        private PictureBox pbDevice;
        private Button btPaste;
        private Button btCopy;
        private Label lblErrorMsg;

        public DlgEditZones(FireSiteUnit unit, SISettings.FireSite site)
        {
            Settings = site;
            Unit = unit;
            InitializeComponent();

            pbDevice.Image = unit.Icon64;
            lblText.Text = unit.Title;

            // Styles set on a CellTemplate apply to rows added later, so this loop must run before
            // xFill adds rows.
            foreach (DataGridViewColumn col in dgvDevices.Columns)
            {
                if (!col.ReadOnly)
                    col.CellTemplate.Style.BackColor = DlgTextManager.COLOR_EDITABLE;

                col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                // Only the zone text column keeps its default alignment.
                if (col != colZoneText)
                    col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
           
            xFill();
        }

        private void xFill()
        {
            // Clearing first means xFill can be called again without duplicating rows.
            dgvDevices.Rows.Clear();

            foreach (KeyValuePair<int, List<FireZone>> pair in Settings.GenerateCombinedRelatedZones(false))
                xAddItem(pair);
        }

        private void xAddItem(KeyValuePair<int, List<FireZone>> kvp)
        {
            if (kvp.Value.Count == 0) // no zones in this group, ignore it
                return;

            // Only the first zone's text is shown; CellEndEdit writes the same text to every
            // related zone.
            int nRow = dgvDevices.Rows.Add(kvp.Key, kvp.Value[0].Text);                                 // add anew

            // The whole pair is kept so CellEndEdit can read the zone key without parsing the
            // cell.
            dgvDevices.Rows[nRow].Tag = kvp;
        }

        private void xMakeError(DataGridViewCell cell)
        {
            // Adding or re-adding a cell resets its count to 0, restarting its ten ticks.
            mErrorCells[cell] = 0;

            // Only the first error restarts the timer, and later errors join the blink already
            // running. Setting the phase to 1 and calling the handler directly shows the error
            // colour at once instead of after up to 500 ms.
            if (mErrorCells.Count == 1)
            {
                tmrError.Stop();
                mErrorState = 1; //make it look error immidiately
                tmrError_Tick(null, null);
                tmrError.Start();
            }
        }

        private void xClearError(DataGridViewCell cell)
        {
            // The timer may have left the cell in the error colour.
            cell.Style.BackColor = DlgTextManager.COLOR_EDITABLE; // show as edited
            mErrorCells.Remove(cell);

            if (mErrorCells.Count == 0)
                lblErrorMsg.Text = string.Empty;
        }

        private bool xIsError(DataGridViewCell cell)
        {
            return mErrorCells.ContainsKey(cell);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void tmrError_Tick(object sender, EventArgs e)
        {
            // Iterates over a copy of the keys because both the count update and xClearError
            // change the dictionary inside the loop.
            foreach (DataGridViewCell cell in new List<DataGridViewCell>(mErrorCells.Keys))
            {
                // For example, a new cell is painted on counts 0 through 9, switching colours each
                // time, and is cleared on the eleventh tick.
                if (mErrorCells[cell] < 10) //the initialization of the error state is set to 0 at the point of creation
                {
                    cell.Style.BackColor = (mErrorState % 2 > 0 ? DlgTextManager.COLOR_ERROR : DlgTextManager.COLOR_EDITABLE);
                    mErrorCells[cell]++;
                }
                else
                    xClearError(cell);
            }

            // Toggling after all cells are painted keeps every error cell blinking in step.
            mErrorState = (mErrorState + 1) % 2;
        }

        private void dgvDevices_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            mOrigData = dgvDevices.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
        }

        private void dgvDevices_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell cell = dgvDevices.Rows[e.RowIndex].Cells[e.ColumnIndex];
            DataGridViewColumn col = dgvDevices.Columns[e.ColumnIndex];

            KeyValuePair<int, List<FireZone>> kvp = (KeyValuePair<int, List<FireZone>>)dgvDevices.Rows[e.RowIndex].Tag;

            try
            {
                if (col == colZoneText)
                {
                    // The text is cut to the DF6000 maximum zone text length.
                    string s = Formatters.CapString(Convert.ToString(cell.Value), new DF6000().MaxZoneTextLength);

                    // With GridMap on, a zone that its input set names or that any output set uses
                    // cannot be renamed here. The exception leads to the revert path below and
                    // shows the resource message.
                    if (Settings.GridMap.Enabled)
                    {
                        FireInputSet set = Settings.InputSets.FindSetForZone(kvp.Key);

                        if ((set?.SetZoneName == true) || Settings.OutputSets.FindSetForZone(kvp.Key) != null)
                            throw new Exception(Resources.GridMapManagedSetting);
                    }

                    foreach (var zone in Settings.FindRelatedZones(kvp.Key))
                        zone.Text = s;
                }
                else
                    throw new NotImplementedException();

                // A successful edit also clears an earlier error on this cell.
                xClearError(cell);
            }
            catch (Exception ex)
            {
                System.Media.SystemSounds.Beep.Play(); // beep
                // Puts back the grid value saved in CellBeginEdit.
                cell.Value = mOrigData; // revert
                xMakeError(cell);
                lblErrorMsg.Text = ex.Message;
            }
        }

        private void btPaste_Click(object sender, EventArgs e)
        {
            Windows.PasteClipBoardTo(dgvDevices);
        }

        private void dgvDevices_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+V in the grid does the same as the paste button.
            if ((e.Modifiers & Keys.Control) == Keys.Control && e.KeyCode == Keys.V)
                btPaste_Click(sender, e);
        }

        private void btCopy_Click(object sender, EventArgs e)
        {
            if (dgvDevices.SelectedCells.Count > 0)
            {
                try
                {
                    // Clipboard failures are ignored, so the dialog stays as it is.
                    Clipboard.SetDataObject(dgvDevices.GetClipboardContent());
                }
                catch { }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the error timer, so disposing it also disposes the timer.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer is created enabled at 500 ms and ticks even with no errors, doing nothing
        /// then. btnCancel closes the dialog through its DialogResult, while btnOK sets the result
        /// in btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgEditZones));
            btnOK = new Button();
            btnCancel = new Button();
            pictureBox1 = new PictureBox();
            grpZones = new GroupBox();
            lblErrorMsg = new Label();
            btCopy = new Button();
            btPaste = new Button();
            dgvDevices = new DataGridView();
            colZoneNumber = new DataGridViewTextBoxColumn();
            colZoneText = new DataGridViewTextBoxColumn();
            tmrError = new Timer(components);
            lblText = new Label();
            pbDevice = new PictureBox();
            ((ISupportInitialize)pictureBox1).BeginInit();
            grpZones.SuspendLayout();
            ((ISupportInitialize)dgvDevices).BeginInit();
            ((ISupportInitialize)pbDevice).BeginInit();
            SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Image = Resources.yes;
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Image = Resources.no;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Image = Resources.editzone64;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // grpZones
            // 
            resources.ApplyResources(grpZones, "grpZones");
            grpZones.Controls.Add(lblErrorMsg);
            grpZones.Controls.Add(btCopy);
            grpZones.Controls.Add(btPaste);
            grpZones.Controls.Add(dgvDevices);
            grpZones.Name = "grpZones";
            grpZones.TabStop = false;
            // 
            // lblErrorMsg
            // 
            resources.ApplyResources(lblErrorMsg, "lblErrorMsg");
            lblErrorMsg.ForeColor = Color.Red;
            lblErrorMsg.Name = "lblErrorMsg";
            // 
            // btCopy
            // 
            resources.ApplyResources(btCopy, "btCopy");
            btCopy.Name = "btCopy";
            btCopy.UseVisualStyleBackColor = true;
            btCopy.Click += new EventHandler(btCopy_Click);
            // 
            // btPaste
            // 
            resources.ApplyResources(btPaste, "btPaste");
            btPaste.Name = "btPaste";
            btPaste.UseVisualStyleBackColor = true;
            btPaste.Click += new EventHandler(btPaste_Click);
            // 
            // dgvDevices
            // 
            dgvDevices.AllowUserToAddRows = false;
            dgvDevices.AllowUserToDeleteRows = false;
            resources.ApplyResources(dgvDevices, "dgvDevices");
            dgvDevices.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvDevices.Columns.AddRange(new DataGridViewColumn[] { colZoneNumber, colZoneText });
            dgvDevices.Name = "dgvDevices";
            dgvDevices.RowHeadersVisible = false;
            dgvDevices.CellBeginEdit += new DataGridViewCellCancelEventHandler(dgvDevices_CellBeginEdit);
            dgvDevices.CellEndEdit += new DataGridViewCellEventHandler(dgvDevices_CellEndEdit);
            dgvDevices.KeyUp += new KeyEventHandler(dgvDevices_KeyUp);
            // 
            // colZoneNumber
            // 
            colZoneNumber.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colZoneNumber.FillWeight = 30F;
            resources.ApplyResources(colZoneNumber, "colZoneNumber");
            colZoneNumber.Name = "colZoneNumber";
            colZoneNumber.ReadOnly = true;
            // 
            // colZoneText
            // 
            colZoneText.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colZoneText.FillWeight = 90F;
            resources.ApplyResources(colZoneText, "colZoneText");
            colZoneText.Name = "colZoneText";
            // 
            // tmrError
            // 
            tmrError.Enabled = true;
            tmrError.Interval = 500;
            tmrError.Tick += new EventHandler(tmrError_Tick);
            // 
            // lblText
            // 
            resources.ApplyResources(lblText, "lblText");
            lblText.Name = "lblText";
            // 
            // pbDevice
            // 
            resources.ApplyResources(pbDevice, "pbDevice");
            pbDevice.Name = "pbDevice";
            pbDevice.TabStop = false;
            // 
            // DlgEditZones
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pictureBox1);
            Controls.Add(lblText);
            Controls.Add(pbDevice);
            Controls.Add(grpZones);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Name = "DlgEditZones";
            ShowIcon = false;
            ShowInTaskbar = false;
            ((ISupportInitialize)pictureBox1).EndInit();
            grpZones.ResumeLayout(false);
            grpZones.PerformLayout();
            ((ISupportInitialize)dgvDevices).EndInit();
            ((ISupportInitialize)pbDevice).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
