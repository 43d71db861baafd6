using System;
using System.Windows.Forms;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Fire
{
	/// <summary>
	/// The properties page of one fire device under the loop grid: its name, its zone and, for a
	/// sounder, its volume. Each change is written to the device settings at once and the device's
	/// cell is redrawn.
	/// </summary>
	public partial class UCFireDeviceProps : UserControl
	{
		private readonly SISettings.FireDevice mSettings;
		private readonly SISettings.FireLoop mLoopSettings;
		private readonly Devices.Fire.FireDevice mDevice;
		private readonly Panels.FireAll.FirePanel mPanel;
		private readonly UCLoop mLoopPanel;
		private readonly LoopDeviceCell mCell;
		private bool mIgnore;

		public UCFireDeviceProps(SISettings.FireDevice settings, SISettings.FireLoop loopSettings, Devices.Fire.FireDevice device, Panels.FireAll.FirePanel panel, UCLoop loopPanel, LoopDeviceCell cell)
		{
			mSettings = settings;
			mLoopSettings = loopSettings;
			mDevice = device;
			mPanel = panel;
			mLoopPanel = loopPanel;
			mCell = cell;

			InitializeComponent();

			SISettings.FireSite site = mLoopPanel.SiteSettings as SISettings.FireSite;
			SISettings.FirePanel panelSettings = mLoopPanel.PanelSettings as SISettings.FirePanel;

			pbDevice.Image = mDevice.DeviceImage64;
			lblDescription.Text = string.Format(Properties.Resources.TextSlashText, string.Format(Properties.Resources.AddressNumber, mSettings.Address), mDevice.DeviceTypeName);

			try
			{
				// Filling the controls raises their change handlers; nothing is written back until
				// all of them show the stored values.
				mIgnore = true;

				txtText.MaxLength = mPanel.MaxDeviceTextLength;
				txtText.Text = mSettings.Text;

				foreach (SISettings.FireLoopZone lz in mLoopSettings.EnumerateFireLoopZone(true))
				{
					SISettings.FireZone zone = panelSettings.FindZone(lz.Number);
					int index = cboZone.Items.Add(new Option(lz.Number, string.Format(Properties.Resources.ZoneNumberText, panelSettings.CalculateZone(lz.Number), zone == null ? string.Empty : zone.Text)));
					if (lz.Number == mSettings.ZoneNumber)
						cboZone.SelectedIndex = index;
				}

				lblVolume.Visible = cboVolume.Visible = mSettings.Sounder != null;
				if (mSettings.Sounder != null)
				{
					foreach (SISettings.FireSounder.VOLUME volume in Enum.GetValues(typeof(SISettings.FireSounder.VOLUME)))
					{
						int index = cboVolume.Items.Add(new Option((int)volume, SISettings.FireSounder.sToString(volume)));
						if ((int)volume == mSettings.Sounder.Volume)
							cboVolume.SelectedIndex = index;
					}
				}
			}
			finally
			{
				mIgnore = false;
			}

			// A device an input set places on its zone keeps that zone while the grid map is on,
			// as the loop grid does not let it move either.
			bool managed = site.GridMap.Enabled && site.InputSets.FindSetForDevice(panelSettings.Address, mLoopSettings.Number, mSettings.Address) != null;
			cboZone.Enabled = !managed;
			lblManaged.Visible = managed;
			lblManaged.Text = Properties.Resources.GridMapManagedSetting;
		}

		private void setting_Changed(object sender, EventArgs e)
		{
			if (mIgnore) return;

			mSettings.Text = txtText.Text;
			if (cboZone.SelectedItem != null)
				mSettings.ZoneNumber = (int)((Option)cboZone.SelectedItem).Value;
			if (mSettings.Sounder != null && cboVolume.SelectedItem != null)
				mSettings.Sounder.Volume = (int)((Option)cboVolume.SelectedItem).Value;

			mLoopPanel.RefreshCell(mCell, false);
		}
	}
}
