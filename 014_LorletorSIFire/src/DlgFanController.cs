/*
 * Edits the slave list of a fan controller directly on the device settings object passed in. The
 * constructor makes sure FanController exists, sets the input limits and model choices, then lists
 * the slaves by address and selects the first. Each selection change runs xDisplaySlave, which
 * loads that slave into the edit fields and rebuilds one tab per channel. slave_Changed writes
 * field edits back to the selected slave and refreshes its row. Channel controls edit their
 * channel objects themselves and report back through xChannelChanged, which updates the tab
 * titles.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.SI.Config;

namespace Lorletor.SI.Fire
{
	/// <summary>
	/// Edits a loop fan controller: its slave controllers (address, model, name and passwords) and,
	/// for the selected slave, each channel on its own tab with UCFanControllerChn. Settings is
	/// edited in place; the caller passes a clone and copies it back after OK.
	/// </summary>
	public partial class DlgFanController : Form
	{
		/// <summary>
		/// Raised by the channel controls when a channel's settings change.
		/// </summary>
		public delegate void SETTINGEVENT(SISettings.FireLoopFCChannel settings);

		public readonly SISettings.FireDevice Settings;
		public readonly Device Device;
		private readonly SISettings.FireSite SiteSettings;
		private readonly SISettings.FirePanel PanelSettings;
		private readonly SISettings.FireLoop LoopSettings;
		private readonly Panels.Common.Panel Panel;

		/// <summary>
		/// Set only while xDisplaySlave loads a slave into the fields. Without it, a slave_Changed
		/// raised mid-load would copy half-loaded values, such as the previous slave's name still
		/// in txtName, into the newly selected slave.
		/// </summary>
		private bool mIgnoreChanges;

		public DlgFanController(SISettings.FireSite siteSettings, SISettings.FirePanel panelSettings, SISettings.FireLoop loopSettings, SISettings.FireDevice settings, Device device, Panels.Common.Panel panel)
		{
			SiteSettings = siteSettings;
			PanelSettings = panelSettings;
			LoopSettings = loopSettings;
			Settings = settings;
			Device = device;
			Panel = panel;
			// Created here so every later Settings.FanController access has an object.
			if (Settings.FanController == null)
				Settings.FanController = new SISettings.FireLoopFC();

			InitializeComponent();

			pbDevice.Image = Device.DeviceImage64;
			lblText.Text = Settings.Text;
			lblDescription.Text = string.Format(Properties.Resources.TextSlashText, string.Format(Properties.Resources.AddressNumber, Settings.Address), Device.DeviceTypeName);

			// These limits are set before xDisplaySlaves runs, so the clamping in xDisplaySlave
			// measures against the real maximum.
			numAddress.Maximum = FanController.MAX_ADDRESS;
			txtName.MaxLength = FanController.MAX_TEXT_LEN;
			txtPassword1.MaxLength = FanController.MAX_PASS_LEN;
			txtPassword2.MaxLength = FanController.MAX_PASS_LEN;
			foreach (FanController.FCTYPE type in Enum.GetValues(typeof(FanController.FCTYPE)))
				cboType.Items.Add(new Utils.XML.Option((int)type, FanController.sToString(type)));

			xDisplaySlaves();
		}

		#region Display

		private void xDisplaySlaves()
		{
			lvSlaves.Items.Clear();
			// Only the displayed order is sorted; the Slaves collection keeps its own order. Each
			// row's Tag holds the slave object itself, so edits land in Settings.
			foreach (SISettings.FireLoopFCSlave slave in Settings.FanController.Slaves.OrderBy(r => r.Address))
				xAddSlaveItem(slave);
			// With no slaves nothing is selected, and xDisplaySlave then disables grpSlave.
			if (lvSlaves.Items.Count > 0)
				lvSlaves.Items[0].Selected = true;
			xDisplaySlave();
		}

		private ListViewItem xAddSlaveItem(SISettings.FireLoopFCSlave slave)
		{
			// Three empty subitems exist so xUpdateSlaveItem can fill columns 0 to 2 by index.
			ListViewItem item = new ListViewItem(new string[] { string.Empty, string.Empty, string.Empty });
			item.Tag = slave;
			xUpdateSlaveItem(item);
			lvSlaves.Items.Add(item);
			return item;
		}

		private static void xUpdateSlaveItem(ListViewItem item)
		{
			SISettings.FireLoopFCSlave slave = (SISettings.FireLoopFCSlave)item.Tag;
			item.SubItems[0].Text = slave.Address.ToString();
			item.SubItems[1].Text = FanController.sToString((FanController.FCTYPE)slave.TypeID);
			item.SubItems[2].Text = slave.Text;
		}

		private SISettings.FireLoopFCSlave xSelectedSlave()
		{
			// Returns null when nothing is selected or the row's Tag is not a slave.
			return lvSlaves.SelectedItems.Count == 0 ? null : lvSlaves.SelectedItems[0].Tag as SISettings.FireLoopFCSlave;
		}

		/// <summary>
		/// Shows the selected slave's settings and builds a tab per channel.
		/// </summary>
		private void xDisplaySlave()
		{
			SISettings.FireLoopFCSlave slave = xSelectedSlave();

			tabChannels.SuspendLayout();
			try
			{
				mIgnoreChanges = true;

				// The tabs are copied to an array first so the collection is not changed while it
				// is being enumerated. Disposing each tab also disposes the channel control it
				// holds.
				foreach (TabPage tab in tabChannels.TabPages.Cast<TabPage>().ToArray())
				{
					tabChannels.TabPages.Remove(tab);
					tab.Dispose();
				}

				grpSlave.Enabled = slave != null;
				// The return inside try still runs finally, so the flag is cleared and layout
				// resumes.
				if (slave == null)
					return;

				// Values outside the controls' ranges are shown at the nearest limit.
				numAddress.Value = Math.Max(numAddress.Minimum, Math.Min(numAddress.Maximum, slave.Address));
				// FindIndex gives -1 when no model matches TypeID, which leaves the combo empty.
				// slave_Changed then keeps the old TypeID because SelectedItem is null.
				cboType.SelectedIndex = cboType.Items.Cast<Utils.XML.Option>().ToList().FindIndex(r => (int)r.Value == slave.TypeID);
				txtName.Text = slave.Text;
				txtPassword1.Text = slave.Password1;
				txtPassword2.Text = slave.Password2;

				foreach (SISettings.FireLoopFCChannel chn in slave.Channels.OrderBy(r => r.Number))
				{
					var uc = new UCFanControllerChn(SiteSettings, PanelSettings, LoopSettings, chn, Device, Panel, xChannelChanged) { Dock = DockStyle.Fill };
					var tab = new TabPage(xChannelTitle(chn)) { Tag = chn, UseVisualStyleBackColor = true };
					tab.Controls.Add(uc);
					tabChannels.TabPages.Add(tab);
				}
			}
			finally
			{
				mIgnoreChanges = false;
				tabChannels.ResumeLayout();
			}
		}

		/// <summary>
		/// "Channel n", followed by the channel's name when it has one.
		/// </summary>
		private static string xChannelTitle(SISettings.FireLoopFCChannel chn)
		{
			string title = string.Format(Properties.Resources.ChannelNumber, chn.Number);
			return string.IsNullOrEmpty(chn.Text) ? title : string.Format(Properties.Resources.TextColonText, title, chn.Text);
		}

		#endregion

		#region Event Handlers

		private void xChannelChanged(SISettings.FireLoopFCChannel chn)
		{
			foreach (TabPage tab in tabChannels.TabPages)
			{
				// The tab is found by comparing its Tag reference to the changed channel object.
				if (tab.Tag == chn)
					tab.Text = xChannelTitle(chn);
			}
		}

		private void lvSlaves_SelectedIndexChanged(object sender, EventArgs e)
		{
			xDisplaySlave();
		}

		private void slave_Changed(object sender, EventArgs e)
		{
			if (mIgnoreChanges) return;
			SISettings.FireLoopFCSlave slave = xSelectedSlave();
			if (slave == null) return;

			// Only this row is refreshed; the list is re-sorted by address only when
			// xDisplaySlaves rebuilds it.
			slave.Address = (int)numAddress.Value;
			if (cboType.SelectedItem != null)
				slave.TypeID = (int)((Utils.XML.Option)cboType.SelectedItem).Value;
			slave.Text = txtName.Text;
			slave.Password1 = txtPassword1.Text;
			slave.Password2 = txtPassword2.Text;
			xUpdateSlaveItem(lvSlaves.SelectedItems[0]);
		}

		/// <summary>
		/// A new slave takes the lowest address no other slave uses, the first model and channels
		/// 1 to 6.
		/// </summary>
		private void btAdd_Click(object sender, EventArgs e)
		{
			// Takes the first free address, e.g. with slaves at 0, 1 and 3 the new one gets 2.
			// When every address from 0 to MAX_ADDRESS is taken, FirstOrDefault yields 0.
			int address = Enumerable.Range(0, FanController.MAX_ADDRESS + 1).FirstOrDefault(a => !Settings.FanController.Slaves.Any(r => r.Address == a));
			SISettings.FireLoopFCSlave slave = new SISettings.FireLoopFCSlave();
			slave.Address = address;
			slave.TypeID = (int)FanController.FCTYPE.DF6001;
			slave.CreateMissingChannels();
			Settings.FanController.Slaves.Add(slave);

			// Clearing the selection first leaves the new row as the only selected one.
			lvSlaves.SelectedItems.Clear();
			xAddSlaveItem(slave).Selected = true;
		}

		private void btDelete_Click(object sender, EventArgs e)
		{
			SISettings.FireLoopFCSlave slave = xSelectedSlave();
			if (slave == null) return;

			Settings.FanController.Slaves.Remove(slave);
			// The row is removed by hand because the list is not rebuilt here.
			lvSlaves.Items.Remove(lvSlaves.SelectedItems[0]);
			if (lvSlaves.Items.Count > 0)
				lvSlaves.Items[0].Selected = true;
			xDisplaySlave();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes the modal form with OK, leaving the edited Settings for
			// the caller.
			DialogResult = DialogResult.OK;
		}

		#endregion
	}
}
