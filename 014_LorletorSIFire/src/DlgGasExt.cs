/*
 * Edits the gas-release settings held in Settings.ARO for one device: the automatics mode with its
 * zone or address list, the delay, duration and interlock timings, the ACF activation and
 * isolate-button options, and a list of slave units with address and type. The constructor makes
 * sure ARO exists, builds a cache of known slave types and loads the controls. Every control
 * handler writes straight into Settings.ARO as the change happens, not when OK is pressed.
 * mIgnoreChanges stops those handlers from firing while the display code is setting the controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using static Lorletor.SI.Common.Defines;
using Lorletor.Devices.Fire;
using Lorletor.Devices.Common;
using Lorletor.Utils;
using SlaveDevice = Lorletor.Devices.Fire.GasReleasePanel.SlaveDevice;

namespace Lorletor.SI.Fire
{
	public partial class DlgGasExt : Form
	{
		#region Constants

		/// <summary>
		/// Upper bound handed to the allocation dialog for both the zone list and the address list.
		/// </summary>
		public const int MAX_ALLOCATION = 32;

		#endregion  // Constants

		/// <summary>
		/// Edited in place; the caller reads the results back from this same object.
		/// </summary>
		public readonly SISettings.FireDevice Settings;
		public readonly Device Device;
		private readonly SISettings.FireSite SiteSettings;
		private readonly SISettings.FirePanel PanelSettings;
		/// <summary>
		/// Supplies the candidate devices when automatics are allocated by address.
		/// </summary>
		private readonly SISettings.FireLoop LoopSettings;

		/// <summary>
		/// True while code is loading the controls, so their Changed handlers return at once
		/// instead of writing back half-loaded values or clearing AddressZones.
		/// </summary>
		private bool mIgnoreChanges;
		/// <summary>
		/// Known slave types keyed by TypeID, filled once in the constructor; a later type with the
		/// same TypeID replaces an earlier one.
		/// </summary>
		private  Dictionary<int, SlaveDevice> mSlaveCache = new Dictionary<int, SlaveDevice>();

		//+--------------------------------------------------------------------------------------------------------------
		public DlgGasExt(SISettings.FireSite siteSettings, SISettings.FirePanel panelSettings, SISettings.FireLoop loopSettings, SISettings.FireDevice settings, Device device)
		{
			SiteSettings = siteSettings;
			PanelSettings = panelSettings;
			LoopSettings = loopSettings;
			Settings = settings;
			Device = device;
			// Created here so that every later use of Settings.ARO can skip a null check.
			if (Settings.ARO == null)
				Settings.ARO = new SISettings.FireARO();

			InitializeComponent();

			pbDevice.Image = Device.DeviceImage64;
			lblText.Text = Settings.Text;
			lblDescription.Text = string.Format(Properties.Resources.TextSlashText, string.Format(Properties.Resources.AddressNumber, Settings.Address), Device.DeviceTypeName);

			// Must be filled before xDisplaySlaves, which looks up each stored TypeID here.
			foreach (SlaveDevice slave in GasReleasePanel.sCreateSlaveDevices())
				mSlaveCache[slave.TypeID] = slave;

			xDisplayARO();
			xDisplaySlaves();

			// Called directly so the list columns are sized for the first layout before any real
			// resize happens.
			DlgGasExt_Resize(null, null);
		}

		#region Display

		//+----------------------------------------------------------------------------------------------------------
		private void xDisplayARO()
		{
			try
			{
				// Each Checked or Value assignment below raises its Changed event; without the
				// flag, automatics_Changed would wipe AddressZones while the form is merely being
				// loaded.
				mIgnoreChanges = true;

				// Exactly one radio is checked for modes 0 to 5, so mode 3 checks only
				// radFFByAddress; any value outside that range leaves all six unchecked.
				radDKByZone.Checked = Settings.ARO.AutomaticsMode == 0;
				radDKByAddress.Checked = 1 == Settings.ARO.AutomaticsMode;
				radFFByZone.Checked = 2 == Settings.ARO.AutomaticsMode;
				radFFByAddress.Checked = 3 == Settings.ARO.AutomaticsMode;
				radTKByZone.Checked = 4 == Settings.ARO.AutomaticsMode;
				radTKByAddress.Checked = 5 == Settings.ARO.AutomaticsMode;

				Windows.SetValue(numAutomaticsDelay, Settings.ARO.AutomaticsDelaySecs);
				Windows.SetValue(numManualDelay, Settings.ARO.ManualDelaySecs);
				Windows.SetValue(numDuration, Settings.ARO.DurationSecs);
				Windows.SetValue(numInterlockTimeout, Settings.ARO.InterlockTimeoutSecs);

				radAtStage2.Checked = Settings.ARO.ACFActivationMode == 0;
				radAtStage1And2.Checked = 1 == Settings.ARO.ACFActivationMode;
				radAtReleaseOutput.Checked = 2 == Settings.ARO.ACFActivationMode;

				radIsolateToggle.Checked = Settings.ARO.IsolateBtnMode == 0;
				radIsolatePressAndHold.Checked = 1 == Settings.ARO.IsolateBtnMode;

				chkSignsLatch.Checked = Settings.ARO.SignOutputLatch;
				chkIsolateResets.Checked = Settings.ARO.IsolateBtnResetsDelay;
			}
			finally
			{
				// Reset in finally so that an exception during loading cannot leave every handler
				// switched off.
				mIgnoreChanges = false;
			}

			xDoDisables();
		}

		//+----------------------------------------------------------------------------------------------------------
		private void xDisplaySlaves()
		{
			lvSlaves.Items.Clear();

			try
			{
				mIgnoreChanges = true;

				// Rows are shown sorted by address; a TypeID that is not in the cache still gets a
				// row, with the placeholder slave from xGetSlave.
				foreach (SISettings.FireAROSlave slave in Settings.ARO.Slaves.OrderBy(r => r.Address))
					xAddSlave(slave.Address, xGetSlave(slave.TypeID));
			}
			finally
			{
				mIgnoreChanges = false;
			}

			xDoDisables();
		}

		//+----------------------------------------------------------------------------------------------------------
		private void xDoDisables()
		{
            btAllocation.Enabled = true;
			// Add and Delete appear only in debug mode; otherwise the label is stretched to the
			// full width of the list.
			btAdd.Visible = btDelete.Visible = AppConfig.DebugMode;
			if (!AppConfig.DebugMode)
				lblNotUploaded.Width = lvSlaves.Width;
		}

		//+----------------------------------------------------------------------------------------------------------
		private SlaveDevice xGetSlave(int id)
		{
			SlaveDevice slave;

			if (mSlaveCache.TryGetValue(id, out slave))
				return slave;

			// Unknown IDs get a placeholder created on each call; it is not added to the cache.
			return GasReleasePanel.sCreateUnknownSlave(id);
		}

		//+----------------------------------------------------------------------------------------------------------
		private void xSaveSlaves()
		{
			// Rebuilds the whole slave list from the list rows: the address is parsed back from
			// the first column's text and the type comes from the row's Tag, so both must be set
			// as xAddSlave sets them.
			Settings.ARO.Slaves.Clear();
			List<SISettings.FireAROSlave> slaves = new List<SISettings.FireAROSlave>();

			foreach (ListViewItem item in lvSlaves.Items)
			{
				SISettings.FireAROSlave slave = new SISettings.FireAROSlave();
				slave.Address = Convert.ToInt32(item.SubItems[0].Text);
				slave.TypeID = ((SlaveDevice)item.Tag).TypeID;
				slaves.Add(slave);
			}

			// Stored sorted by address; rows with the same address are all kept.
			Settings.ARO.Slaves.AddRange(slaves.OrderBy(r => r.Address));
		}

		//+----------------------------------------------------------------------------------------------------------
		private void xAddSlave(int address, SlaveDevice device)
		{
			// Column 0 must stay the plain address number, because xSaveSlaves parses it back with
			// Convert.ToInt32.
			ListViewItem item = new ListViewItem(new string[] {address.ToString() ,device.DeviceTypeName});
			item.Tag = device;
			lvSlaves.Items.Add(item);
		}

		//+----------------------------------------------------------------------------------------------------------
		private void automatics_Changed(object sender, EventArgs e)
		{
			// Clear all automatic addresses and zone.
			if (mIgnoreChanges) return;
			// AddressZones holds zones or addresses depending on the mode, so changing the mode
			// throws away the old entries. The handler fires for both the radio being unchecked
			// and the one being checked, so the list is cleared twice.
			Settings.ARO.AddressZones.Clear();
			setting_Changed(sender, e);
		}

		//+----------------------------------------------------------------------------------------------------------
		private void setting_Changed(object sender, EventArgs e)
		{
			// Copies every control back, not only the sender, so all values stay in step after any
			// single change.
			if (mIgnoreChanges) return;

			// If no radio is checked, the previous mode is kept.
			if (radDKByZone.Checked) Settings.ARO.AutomaticsMode = 0;
			if (radDKByAddress.Checked) Settings.ARO.AutomaticsMode = 1;
			if (radFFByZone.Checked) Settings.ARO.AutomaticsMode = 2;
			if (radFFByAddress.Checked) Settings.ARO.AutomaticsMode = 3;
			if (radTKByZone.Checked) Settings.ARO.AutomaticsMode = 4;
			if (radTKByAddress.Checked) Settings.ARO.AutomaticsMode = 5;

			if (radAtStage2.Checked) Settings.ARO.ACFActivationMode = 0;
			if (radAtStage1And2.Checked) Settings.ARO.ACFActivationMode = 1;
			if (radAtReleaseOutput.Checked) Settings.ARO.ACFActivationMode = 2;

			if (radIsolateToggle.Checked) Settings.ARO.IsolateBtnMode = 0;
			if (radIsolatePressAndHold.Checked) Settings.ARO.IsolateBtnMode = 1;

			Settings.ARO.AutomaticsDelaySecs = (int)numAutomaticsDelay.Value;
			Settings.ARO.ManualDelaySecs = (int)numManualDelay.Value;
			Settings.ARO.DurationSecs = (int)numDuration.Value;
			Settings.ARO.SignOutputLatch = chkSignsLatch.Checked;
			Settings.ARO.IsolateBtnResetsDelay = chkIsolateResets.Checked;
			Settings.ARO.InterlockTimeoutSecs = (int)numInterlockTimeout.Value;

			xDoDisables();
		}

		//+----------------------------------------------------------------------------------------------------------
		private void btAllocation_Click(object sender, EventArgs e)
		{
			using (DlgAllocationList dlg = new DlgAllocationList())
			{
				List<SISettings.AllocatedEntry> current = new List<SISettings.AllocatedEntry>();

				// In the zone modes the stored integers are treated as zone numbers, offered in
				// the range 1 to 250; if the dialog is cancelled, AddressZones is left unchanged.
				if (radFFByZone.Checked || radDKByZone.Checked || radTKByZone.Checked)
				{
					foreach (int z in Settings.ARO.AddressZones)
					{
						SISettings.AllocatedEntry ae = new SISettings.AllocatedEntry();
						ae.Zone = z;
						current.Add(ae);
					}

					dlg.FillByZoneGroups(MAX_ALLOCATION, 1, 250, current, false);

					if (dlg.ShowDialog(this) == DialogResult.Cancel)
						return;

					Settings.ARO.AddressZones.Clear();

					foreach (SISettings.AllocatedEntry ae in dlg.Allocated)
						Settings.ARO.AddressZones.Add(ae.Zone);
				}
				else if (radFFByAddress.Checked || radTKByAddress.Checked || radDKByAddress.Checked)
				{
					// In the address modes the same list is read as device addresses, chosen from
					// the loop's devices.
					foreach (int a in Settings.ARO.AddressZones)
					{
						SISettings.AllocatedEntry ae = new SISettings.AllocatedEntry();
						ae.Address = a;
						current.Add(ae);
					}

					dlg.FillByAddress(MAX_ALLOCATION, LoopSettings.EnumerateDevices(true), current, false);

					if (dlg.ShowDialog(this) == DialogResult.Cancel)
						return;

					Settings.ARO.AddressZones.Clear();

					foreach (SISettings.AllocatedEntry ae in dlg.Allocated)
						Settings.ARO.AddressZones.Add(ae.Address);
				}
			}
		}

		//+----------------------------------------------------------------------------------------------------------
		private void DlgGasExt_Resize(object sender, EventArgs e)
		{
			// The guard keeps each column at least one pixel wide; with a width of 301, integer
			// division gives 100 and 200.
			if (lvSlaves.ClientSize.Width > 3)
			{
				colAddress.Width = lvSlaves.ClientSize.Width / 3;
				colType.Width = lvSlaves.ClientSize.Width / 3 * 2;
			}
		}
		#endregion

		#region Event Handlers

		//+----------------------------------------------------------------------------------------------------------
		private void btDelete_Click(object sender, EventArgs e)
		{
			if (lvSlaves.SelectedItems.Count == 0) return;

			// The selection is copied first, because removing rows while looping over
			// SelectedItems would change that collection in the middle of the loop.
			List<ListViewItem> items = new List<ListViewItem>();

			foreach (ListViewItem item in lvSlaves.SelectedItems)
				items.Add(item);

			foreach (ListViewItem item in items)
				lvSlaves.Items.Remove(item);

			xSaveSlaves();
		}

		//+----------------------------------------------------------------------------------------------------------
		private void btAdd_Click(object sender, EventArgs e)
		{
			using (DlgAddGasSlave dlg = new DlgAddGasSlave(mSlaveCache.Values))
			{
				// Nothing is added if the dialog is cancelled or no type was picked; the address
				// is not checked against existing rows.
				if (dlg.ShowDialog(this) == DialogResult.Cancel || dlg.Device == null) return;
				xAddSlave(dlg.Address, dlg.Device);
				xSaveSlaves();
			}
		}

		//+----------------------------------------------------------------------------------------------------------
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Only closes the form, since every setting has already been written as it changed.
			DialogResult = DialogResult.OK;
		}

		//+----------------------------------------------------------------------------------------------------------
		private void numInterlockTimeout_ValueChanged(object sender, EventArgs e)
		{
			// Rounds a typed value down to a multiple of 5: 23 becomes 20. Setting Value raises
			// this handler again with 20, so setting_Changed runs twice. The minimum of 10 keeps
			// the result at 10 or more.
			var cur = (int)numInterlockTimeout.Value;
			var mod = cur % 5;
			if (mod > 0)
				numInterlockTimeout.Value = cur - mod;
			setting_Changed(sender, e);
		}
        #endregion
    }
}
