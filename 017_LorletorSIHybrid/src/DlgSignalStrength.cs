/*
 * Runs a signal-strength retrieval task for either a global scope or a single address, and shows
 * each device's readings in a grid beside a graph. The constructor hooks the start/stop control's
 * callbacks: xCreateTask asks where to log results, resets mData and then returns the task.
 * xNewResults feeds each result into mData and the grid, and OnPostStop closes the log file. Grid
 * rows are keyed by address index in mAddressIndexToRow, and mSettings is locked whenever device
 * RSSI state is read. The radio buttons switch every row between device-side and hybrid-side
 * values, and mData is disposed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static Lorletor.SI.Config.SISettings;
using Lorletor.Utils;

namespace Lorletor.SI.Hybrid
{
	public partial class DlgSignalStrength : Form
	{
		public DlgSignalStrength(DlgMain main, HybridSettings settings, HybridCom com, HybridTask.RetrSignalStrength.MODE mode, int addressIndex)
		{
			mSettings = settings;
			mCom = com;
			mMode = mode;

			// The graph and the grid handlers share this one RSSIOverTime instance, so resets,
			// imports and new entries show up in both.
			mData = new RSSIOverTime(settings);

			InitializeComponent();
			DlgMain.sApplyStyle(main, this);

			ucSignalGraph = new UCSignalGraph();
			ucSignalGraph.Dock = DockStyle.Fill;
			ucSignalGraph.Settings = settings;
			ucSignalGraph.Data = mData;
			ucSignalGraph.PanelDataMode = radHybrid.Checked;
			// In Address mode the index is passed as a byte (addressIndex 5 passes 5); in Global
			// mode null is passed.
			ucSignalGraph.LoadDevices(mode == HybridTask.RetrSignalStrength.MODE.Address ? (byte)addressIndex : (byte?)null);
			scMain.Panel2.Controls.Add(ucSignalGraph);

            Height = 600;

			ucGlobalOrAddress.Settings = settings;
			// The designer defaults the selector to global, so only Address mode has to change it.
			if (mMode == HybridTask.RetrSignalStrength.MODE.Global) ucGlobalOrAddress.IsGlobal = true;
			else
			{
				ucGlobalOrAddress.IsAddress = true;
				ucGlobalOrAddress.AddressIndex = addressIndex;
			}

			// The start/stop control drives the dialog through these: GetTask supplies the task to
			// run, OnNewResults delivers results, and OnUpdateDisables re-evaluates which controls
			// are enabled.
			ucStartStop.OnCancel += xCancelClick;
			ucStartStop.GetTask += xCreateTask;
			ucStartStop.OnUpdateDisables += xDoDisables;
			ucStartStop.OnNewResults += xNewResults;

			// Rows start out with any RSSI values already held in the settings, before any task
			// has run.
			xRefreshRows();
			xDoDisables();
		}

		/// <summary>
		/// Called at construction and whenever the start/stop control reports a change; the
		/// not-busy flag also goes to Windows.EnableCross for the whole form.
		/// </summary>
		private void xDoDisables()
		{
			ucGlobalOrAddress.Enabled = !ucStartStop.IsBusy;
			Windows.EnableCross(this, !ucStartStop.IsBusy);
		}

		/// <summary>
		/// Yes picks a log file, No runs without one, and Cancel at any prompt, a cancelled file
		/// dialog or an exception returns null so no task starts.
		/// </summary>
		private object xCreateTask()
		{
			try
			{
				DialogResult result = MessageBox.Show(this, Properties.Resources.MonitorGraphicFileMsg, Properties.Resources.LogResults, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{
					String filePath;
					using (SaveFileDialog dialog = new SaveFileDialog())
					{
						dialog.Filter = Properties.Resources.FileDialogFilterTxt;
						dialog.FileName = "";
						// The overwrite prompt is off because an existing file is handled by the
						// custom three-way question below.
						dialog.OverwritePrompt = false;

						if (dialog.ShowDialog(this) != DialogResult.OK) return null;
						else filePath = dialog.FileName;
					}

					if (System.IO.File.Exists(filePath))
					{
						result = MessageBox.Show(this, Properties.Resources.LiveRecordFileExistsMsg, Properties.Resources.FileAlreadyExists, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
						if (result == DialogResult.Yes)
						{
							mData.Reset();
							mData.SetFile(filePath, false);
						}
						else if (result == DialogResult.No)
						{
							// For an existing file, answering No first imports its contents into
							// the reset mData and then opens it with the second SetFile argument
							// set to true.
							mData.Reset();
							mData.Import(filePath);
							mData.SetFile(filePath, true);
						}
						else return null;
					}
					else
					{
						mData.Reset();
						mData.SetFile(filePath, false);
					}
				}
				else if (result == DialogResult.No)
				{
					mData.Reset();
					mData.SetFile(null, false);
				}
				else return null;
			}
			catch (Exception ex)
			{
				DlgMain.sPrintMsg(this, ex.Message);
				return null;
			}

			// Reached only after mData has been reset and given its file, so the grid and graph
			// show the fresh state before the task begins.
			xRefreshRows();
			ucSignalGraph.RefreshGraph();

			// In Address mode the graph is also pointed at the chosen address and the index is
			// cast to byte for the task; Global mode passes 0 as the address.
			if (ucGlobalOrAddress.IsAddress)
			{
				ucSignalGraph.SelectAddressIndex(ucGlobalOrAddress.AddressIndex);
				return new HybridTask.RetrSignalStrength(mCom, mSettings, HybridTask.RetrSignalStrength.MODE.Address, (byte)ucGlobalOrAddress.AddressIndex);
			}
			else return new HybridTask.RetrSignalStrength(mCom, mSettings, HybridTask.RetrSignalStrength.MODE.Global, 0);
		}

		private void xCancelClick()
		{
			// Setting DialogResult closes the dialog when it is shown modally.
			this.DialogResult = DialogResult.OK;
		}

		private void xNewResults(Object[] results)
		{
			// Items that are not RESULT become null through 'as' and are skipped; the graph is
			// redrawn once per batch and not at all for an empty one.
			foreach (Object result in results) xAddResult(result as HybridTask.RetrSignalStrength.RESULT);
			if (results.Length > 0) ucSignalGraph.RefreshGraph();
		}

		private void xAddResult(HybridTask.RetrSignalStrength.RESULT result)
		{
			if (result == null) return;

			mData.AddEntry(result, false);

			DataGridViewRow row;
			// An address with no row, for example one that was not commissioned when rows were
			// last rebuilt, gets a new row labelled with the Unknown text.
			if (!mAddressIndexToRow.TryGetValue(result.AddressIndex, out row)) row = xAddRow(result.AddressIndex, Properties.Resources.Unknown);

			// The shown values come from the device state in mSettings, not from the result
			// object; the lock is held while those RSSI fields are read.
			lock (mSettings)
			{
				DeviceState device = mSettings.Devices[result.AddressIndex];
				if (device.GotRSSI) xUpdateRow(row, device.CurrentRSSI, device.MinRSSI, device.MaxRSSI, device.AverageSumRSSI, device.AverageCountRSSI);
				else xUpdateRow(row, null, null, null, null, 0);
			}
		}

		private DataGridViewRow xAddRow(int addressIndex, String deviceName)
		{
			// The first three cells hold the raw index, a one-based address label (index 0 shows
			// as address 1) and the device name; the dictionary entry is added or replaced.
			int idx = dgvResults.Rows.Add(addressIndex.ToString(), String.Format(Properties.Resources.AddressNumber, addressIndex + 1), deviceName);
			DataGridViewRow row = dgvResults.Rows[idx];
			return mAddressIndexToRow[addressIndex] = row;
		}

		/// <summary>
		/// Each group of four columns is tinted from the graph colour of the same series, adjusted
		/// by a factor of 4f.
		/// </summary>
		private void xUpdateRowColors(DataGridViewRow row)
		{
			Color c;

			c = Utils.Gfx.Drawing.sAdjustColorBrightness(UCSignalGraph.COLOR_BG, 4f);
			row.Cells[this.colCurrentBG.Index].Style.BackColor = c;
			row.Cells[this.colMinBG.Index].Style.BackColor = c;
			row.Cells[this.colMaxBG.Index].Style.BackColor = c;
			row.Cells[this.colAverageBG.Index].Style.BackColor = c;

			c = Utils.Gfx.Drawing.sAdjustColorBrightness(UCSignalGraph.COLOR_RX, 4f);
			row.Cells[this.colCurrentRX.Index].Style.BackColor = c;
			row.Cells[this.colMinRX.Index].Style.BackColor = c;
			row.Cells[this.colMaxRX.Index].Style.BackColor = c;
			row.Cells[this.colAverageRX.Index].Style.BackColor = c;

			c = Utils.Gfx.Drawing.sAdjustColorBrightness(UCSignalGraph.COLOR_STR, 4f);
			row.Cells[this.colCurrentStr.Index].Style.BackColor = c;
			row.Cells[this.colMinStr.Index].Style.BackColor = c;
			row.Cells[this.colMaxStr.Index].Style.BackColor = c;
			row.Cells[this.colAverageStr.Index].Style.BackColor = c;
		}

		private void xUpdateRow(DataGridViewRow row, DeviceState.RSSIInt32 current, DeviceState.RSSIInt32 min, DeviceState.RSSIInt32 max, DeviceState.RSSIInt64 sum, long count)
		{
            // The average is built only when a sum exists; a null sum, as passed for devices
            // without RSSI, leaves all four average cells empty.
            DeviceState.RSSIInt64 average = null;
            if (sum != null)
            {
                average = new DeviceState.RSSIInt64();
                average.UpdateAverage(sum, count);
            }

			// The radio button chooses whether the Device or the Hybrid fields fill all twelve
			// value cells; a null input yields an empty cell.
			if (radDevice.Checked)
			{
				row.Cells[this.colCurrentBG.Index].Value = (current == null ? (int?)null : current.BgDevice);
				row.Cells[this.colMinBG.Index].Value = (min == null ? (int?)null : min.BgDevice);
				row.Cells[this.colMaxBG.Index].Value = (max == null ? (int?)null : max.BgDevice);
				row.Cells[this.colAverageBG.Index].Value = (average == null ? (long?)null : average.BgDevice);

				row.Cells[this.colCurrentRX.Index].Value = (current == null ? (int?)null : current.RecvDevice);
				row.Cells[this.colMinRX.Index].Value = (min == null ? (int?)null : min.RecvDevice);
				row.Cells[this.colMaxRX.Index].Value = (max == null ? (int?)null : max.RecvDevice);
				row.Cells[this.colAverageRX.Index].Value = (average == null ? (long?)null : average.RecvDevice);

				row.Cells[this.colCurrentStr.Index].Value = (current == null ? (int?)null : current.StrengthDevice);
				row.Cells[this.colMinStr.Index].Value = (min == null ? (int?)null : min.StrengthDevice);
				row.Cells[this.colMaxStr.Index].Value = (max == null ? (int?)null : max.StrengthDevice);
				row.Cells[this.colAverageStr.Index].Value = (average == null ? (long?)null : average.StrengthDevice);
			}
			else
			{
				row.Cells[this.colCurrentBG.Index].Value = (current == null ? (int?)null : current.BgHybrid);
				row.Cells[this.colMinBG.Index].Value = (min == null ? (int?)null : min.BgHybrid);
				row.Cells[this.colMaxBG.Index].Value = (max == null ? (int?)null : max.BgHybrid);
				row.Cells[this.colAverageBG.Index].Value = (average == null ? (long?)null : average.BgHybrid);

				row.Cells[this.colCurrentRX.Index].Value = (current == null ? (int?)null : current.RecvHybrid);
				row.Cells[this.colMinRX.Index].Value = (min == null ? (int?)null : min.RecvHybrid);
				row.Cells[this.colMaxRX.Index].Value = (max == null ? (int?)null : max.RecvHybrid);
				row.Cells[this.colAverageRX.Index].Value = (average == null ? (long?)null : average.RecvHybrid);

				row.Cells[this.colCurrentStr.Index].Value = (current == null ? (int?)null : current.StrengthHybrid);
				row.Cells[this.colMinStr.Index].Value = (min == null ? (int?)null : min.StrengthHybrid);
				row.Cells[this.colMaxStr.Index].Value = (max == null ? (int?)null : max.StrengthHybrid);
				row.Cells[this.colAverageStr.Index].Value = (average == null ? (long?)null : average.StrengthHybrid);
			}
		}

		private void xRefreshRows()
		{
			// Rows are rebuilt from scratch and the map is cleared so that stale rows are never
			// reused; only commissioned devices among addresses 0 to 31 get a row.
			dgvResults.Rows.Clear();
			mAddressIndexToRow.Clear();

			lock (mSettings)
			{
                for (int i = 0; i < 32; i++)
                {
                    DeviceState device = mSettings.Devices[i];
                    if (device.IsCommissioned)
                    {
                        DataGridViewRow row = xAddRow(i, device.CreateDeviceType(Lorletor.Devices.Common.Device.FAILACTION.UNKNOWN).DeviceTypeName);
                        xUpdateRowColors(row);

                        if (device.GotRSSI) xUpdateRow(row, device.CurrentRSSI, device.MinRSSI, device.MaxRSSI, device.AverageSumRSSI, device.AverageCountRSSI);
                        else xUpdateRow(row, null, null, null, null, 0);
                    }
                }
			}
		}

		private void DlgFreqError_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is refused while a task is running.
			if (ucStartStop.IsBusy) e.Cancel = true;
		}

		/// <summary>
		/// Both radio buttons share this handler, so one switch runs it twice; each run rewrites
		/// every existing row and updates the graph's panel mode.
		/// </summary>
		private void radDevice_CheckedChanged(object sender, EventArgs e)
		{
			lock (mSettings)
			{
                for (int i = 0; i < 32; i++)
                {
                    DataGridViewRow row;
                    if (mAddressIndexToRow.TryGetValue(i, out row))
                    {
                        DeviceState device = mSettings.Devices[i];
                        if (device.GotRSSI) xUpdateRow(row, device.CurrentRSSI, device.MinRSSI, device.MaxRSSI, device.AverageSumRSSI, device.AverageCountRSSI);
                        else xUpdateRow(row, null, null, null, null, 0);
                    }
                }
			}
			ucSignalGraph.PanelDataMode = radHybrid.Checked;
		}

		/// <summary>
		/// The import goes into mData without a reset, and the graph and grid are refreshed in
		/// finally even when the import throws.
		/// </summary>
		private void ucStartStop_OnImport()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Multiselect = false;
				dialog.Filter = Properties.Resources.FileDialogFilterTxt;
				dialog.FileName = "";

				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					try
					{
						mData.Import(dialog.FileName);
					}
					catch (Exception ex)
					{
						DlgMain.sPrintMsg(this, ex.Message);
					}
					finally
					{
						ucSignalGraph.RefreshGraph();
						xRefreshRows();
					}
				}
			}
		}

		private void DlgSignalStrength_FormClosed(object sender, FormClosedEventArgs e)
		{
			mData.Dispose();
		}

		private void ucStartStop_OnPostStop()
		{
			// The log file is closed once a task has stopped, whichever file choice was made at
			// start.
			mData.CloseFile();
		}

		private HybridSettings mSettings;
		private HybridCom mCom;
		private HybridTask.RetrSignalStrength.MODE mMode;
		private readonly RSSIOverTime mData;
		/// <summary>
		/// Kept in step with the grid: xAddRow adds entries and xRefreshRows clears them together
		/// with the rows.
		/// </summary>
		private Dictionary<int, DataGridViewRow> mAddressIndexToRow = new Dictionary<int, DataGridViewRow>();

		private UCSignalGraph ucSignalGraph;
	}
}
