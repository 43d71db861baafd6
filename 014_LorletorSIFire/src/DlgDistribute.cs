/*
 * Spreads the estimated devices of one loop across all the loops the panel can use, and lets the
 * user adjust the per-loop counts. xFill builds one column per usable loop, recorded in mLoopIDs,
 * and one row per device whose type can be created. Each starting cell value comes from dividing
 * the device amount over those loops. On OK, every cell is checked first, and only then are the
 * device lists of all those loops replaced with per-loop copies. Optionally, the source loop's
 * cable and LED settings are copied to the other loops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Devices.Common;
using Lorletor.Panels.Common;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using static Lorletor.SI.Config.SISettings;
using Panel = Lorletor.Panels.Common.Panel;
using Device = Lorletor.Devices.Common.Device;
using Lorletor.SI.LoopCalculator;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Fire
{
	public class DlgDistribute : System.Windows.Forms.Form
	{
		private readonly Panel mPanel;
		private readonly OrderProduct mPanelProduct;
		private readonly SISettings.FirePanel mSettings;
		private readonly SISettings.FireLoop mLoopSettings;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox grpDevices;
		private System.Windows.Forms.DataGridView dgvDevices;
		private System.Windows.Forms.CheckBox chkCopyAll;
		private System.Windows.Forms.Label lblDesc;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Maps a loop number to its grid column. The OK handler walks these keys to know which
		/// loops to rewrite.
		/// </summary>
		private Dictionary<int, DataGridViewColumn> mLoopIDs = new Dictionary<int, DataGridViewColumn>();

		public DlgDistribute(Panel panel, OrderProduct panelProduct, SISettings.FireLoop loopSettings, SISettings.FirePanel settings)
        {
			mPanel = panel;
			mPanelProduct = panelProduct;
		    mSettings = settings;
			mLoopSettings = loopSettings;
			InitializeComponent();
            xFill();
		    // The title is built from the designer text and the panel product's ID and full name.
		    this.Text = string.Format(Properties.Resources.TextBracketText, Text, mPanelProduct.ProductIDAndFullName);
		}

		private void xFill()
		{
            // The number of usable loops is the smaller of the panel product's loop count and the
            // number of enumerated fire loops. For example, a 4-loop product with 6 loops
            // configured gives 4.
            int iLoopsInUse = Math.Min(mPanelProduct.Loops, mSettings.EnumerateFireLoops(true).Count());
            dgvDevices.Rows.Clear();
            // Removes every column except the name column. i-- is needed because RemoveAt shifts
            // the later columns left.
            for (int i = 0; i < dgvDevices.Columns.Count; i++)
            {
                if (dgvDevices.Columns[i] != colName)
                {
                    dgvDevices.Columns.RemoveAt(i);
                    i--;
                }
            }
            foreach (FireLoop l in mSettings.EnumerateFireLoops(true))
            {
                //make sure this is a valid loop, there may be 1-32 loops configured but if we have enough card info only put one valid set of headers on the list
                if (l.Number <= iLoopsInUse)
                {
                    // The new column reuses the name column's cell template. Its cells, unlike the
                    // name column, are not set read-only, so they can be edited.
                    DataGridViewColumn colNew = new DataGridViewColumn(colName.CellTemplate);
                    colNew.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    colNew.FillWeight = 100; //match the style of existing columns
                    colNew.MinimumWidth = 50;
                    colNew.Tag = l;
                    colNew.HeaderText = string.Format(Properties.Resources.LoopNumber, l.Number);
                    dgvDevices.Columns.Add(colNew);
                    mLoopIDs[l.Number] = colNew;
                }
            }
			foreach (SISettings.FireLCEstDevice device in mLoopSettings.LCEstDevices)
			{
                // With FAILACTION.NULL, a device type that cannot be created returns null, and the
                // device gets no row. Its entry is then absent from the rebuilt loop lists on OK.
                Device vDevice = Device.sCreate(mPanel.DeviceType, device.DeviceTypeID, Device.FAILACTION.NULL);
				if (vDevice != null)
				{
					int iRow = dgvDevices.Rows.Add();
					dgvDevices.Rows[iRow].Tag = device;
					dgvDevices.Rows[iRow].Cells[colName.Index].Value = string.Format(Properties.Resources.TextBracketText, vDevice.DeviceTypeName, device.ProductCode);
					// Counts from Maths.sIntDivide are handed out in the order mLoopIDs yields its
					// keys. Loops beyond the end of the returned list get 0.
					List<int> iCounts = Maths.sIntDivide(device.Amount, iLoopsInUse);
					int iIndex = 0;
					foreach (int iLoopID in mLoopIDs.Keys)
					{
						int iLoopCount = (iIndex < iCounts.Count) ? iCounts[iIndex++] : 0;
						DataGridViewColumn allColumn = mLoopIDs[iLoopID];
                        dgvDevices.Rows[iRow].Cells[allColumn.Index].Style.BackColor = Color.LightYellow;
						dgvDevices.Rows[iRow].Cells[allColumn.Index].Value = iLoopCount;
					}
				}
			}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
            // btnOK has no DialogResult, so returning here or on a bad cell leaves the dialog
            // open.
            if (MessageBox.Show(this, Properties.Resources.DistributeConfirmMsg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

		    // Collects all results before any loop is changed, so an invalid cell aborts the whole
		    // update and changes nothing.
		    List<KeyValuePair<int, SISettings.FireLCEstDevice>> pending = new List<KeyValuePair<int, SISettings.FireLCEstDevice>>();
			foreach (DataGridViewRow row in dgvDevices.Rows)
			{
				foreach (int i in mLoopIDs.Keys)
				{
					// Clones the row's device for each loop, so every loop gets its own entry
					// object with its own Amount.
					SISettings.FireLCEstDevice device = ((Settings) row.Tag).Clone() as SISettings.FireLCEstDevice;
					try
					{
						// Convert.ToInt32 accepts both the int placed by xFill and text typed by
						// the user. The result is limited by Maths.sCap with bounds 0 and 2000.
						device.Amount = Maths.sCap(Convert.ToInt32(row.Cells[mLoopIDs[i].Index].Value), 0, 2000);
					}
					catch
					{
						try
						{
							string sProdID = Convert.ToString(row.Cells[mLoopIDs[i].Index].Value);
                            MessageBox.Show(this, string.Format(Properties.Resources.InvalidFormat, sProdID));
						}
						catch
						{
						}
						// The first bad cell shows its value in the message and stops the handler.
						// Settings stay unchanged because pending has not been applied.
						return;
					}
					pending.Add(new KeyValuePair<int, SISettings.FireLCEstDevice>(i, device));
				}
			}
		    // Clears the lists of all distributed loops, including the source loop if it is among
		    // them, before adding the pending clones.
		    foreach (int i in mLoopIDs.Keys)
			    mSettings.FindLoop(i).LCEstDevices.Clear();
			foreach (KeyValuePair<int, SISettings.FireLCEstDevice> entry in pending)
				mSettings.FindLoop(entry.Key).LCEstDevices.Add(entry.Value);
            if (chkCopyAll.Checked)
            {
                foreach (int loopID in mLoopIDs.Keys)
                {
                    FireLoop toLoop = mSettings.FindLoop(loopID);
                    // The source loop is skipped, so only the other loops receive its cable type,
                    // impedance, lengths and LED setting.
                    if (toLoop.Number != mLoopSettings.Number)
                    {
                        toLoop.LCCableType = mLoopSettings.LCCableType;
                        toLoop.LCCableImpedance = mLoopSettings.LCCableImpedance;
                        toLoop.LCEstCableLengthToFirst = mLoopSettings.LCEstCableLengthToFirst;
                        toLoop.LCEstCableLengthFromLast = mLoopSettings.LCEstCableLengthFromLast;
                        toLoop.LCEstCableLengthTotal = mLoopSettings.LCEstCableLengthTotal;
                        toLoop.LCLEDsIlluminatedInAlarm = mLoopSettings.LCLEDsIlluminatedInAlarm;
                    }
                }
            }
			DialogResult = DialogResult.OK;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgDistribute));
			this.grpDevices = new System.Windows.Forms.GroupBox();
			this.chkCopyAll = new System.Windows.Forms.CheckBox();
			this.dgvDevices = new System.Windows.Forms.DataGridView();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblDesc = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpDevices.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvDevices)).BeginInit();
			this.SuspendLayout();
			// 
			// grpDevices
			// 
			resources.ApplyResources(this.grpDevices, "grpDevices");
			this.grpDevices.Controls.Add(this.chkCopyAll);
			this.grpDevices.Controls.Add(this.dgvDevices);
			this.grpDevices.Name = "grpDevices";
			this.grpDevices.TabStop = false;
			// 
			// chkCopyAll
			// 
			resources.ApplyResources(this.chkCopyAll, "chkCopyAll");
			this.chkCopyAll.Name = "chkCopyAll";
			this.chkCopyAll.UseVisualStyleBackColor = true;
			// 
			// dgvDevices
			// 
			this.dgvDevices.AllowUserToAddRows = false;
			this.dgvDevices.AllowUserToDeleteRows = false;
			this.dgvDevices.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dgvDevices, "dgvDevices");
			this.dgvDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colName});
			this.dgvDevices.MultiSelect = false;
			this.dgvDevices.Name = "dgvDevices";
			this.dgvDevices.RowHeadersVisible = false;
			// 
			// colName
			// 
			this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colName.FillWeight = 261.1675F;
			resources.ApplyResources(this.colName, "colName");
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			// 
			// lblDesc
			// 
			resources.ApplyResources(this.lblDesc, "lblDesc");
			this.lblDesc.Name = "lblDesc";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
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
			// DlgDistribute
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblDesc);
			this.Controls.Add(this.grpDevices);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgDistribute";
			this.ShowIcon = false;
			this.grpDevices.ResumeLayout(false);
			this.grpDevices.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvDevices)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
