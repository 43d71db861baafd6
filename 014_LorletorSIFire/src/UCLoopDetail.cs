using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Devices.Common;
using Lorletor.SI.Config;

namespace Lorletor.SI.Fire
{
	/// <summary>
	/// One loop's column on the panel's Loop details tab: how many devices of each type the loop
	/// holds, and its zones with their names.
	/// </summary>
	public partial class UCLoopDetail : UserControl
	{
		private readonly SISettings.FirePanel mPanelSettings;
		private readonly SISettings.FireLoop mSettings;
		private readonly Dictionary<int, Device> mSupportedDevices;

		public UCLoopDetail(SISettings.FirePanel panelSettings, SISettings.FireLoop settings, Dictionary<int, Device> supportedDevices)
		{
			mPanelSettings = panelSettings;
			mSettings = settings;
			mSupportedDevices = supportedDevices;

			InitializeComponent();

			grpLoop.Text = string.Format(Properties.Resources.LoopNumber, mSettings.Number);
			xLoadDevices();
			xLoadZones();
			UCLoopDetail_Resize(null, null);
		}

		/// <summary>
		/// One row per device type on the loop, in type ID order, with the number of such devices.
		/// A type the panel does not support is shown by its ID.
		/// </summary>
		private void xLoadDevices()
		{
			lvDevices.Items.Clear();
			int total = 0;
			foreach (var type in mSettings.EnumerateFireDevices(true).GroupBy(r => r.TypeID).OrderBy(r => r.Key))
			{
				Device device;
				string name = type.Key.ToString();
				int image = -1;
				if (mSupportedDevices.TryGetValue(type.Key, out device))
				{
					name = device.DeviceTypeName;
					ilDevices.Images.Add(device.DeviceImage16);
					image = ilDevices.Images.Count - 1;
				}
				ListViewItem item = new ListViewItem(new string[] { name, type.Count().ToString() }, image);
				item.Tag = type.Key;
				lvDevices.Items.Add(item);
				total += type.Count();
			}
			lblDevicesCount.Text = total.ToString();
		}

		/// <summary>
		/// The loop's zones as the site numbers them, with the panel zone's name.
		/// </summary>
		private void xLoadZones()
		{
			lvZones.Items.Clear();
			foreach (SISettings.FireLoopZone lz in mSettings.EnumerateFireLoopZone(true))
			{
				SISettings.FireZone zone = mPanelSettings.FindZone(lz.Number);
				ListViewItem item = new ListViewItem(new string[] { mPanelSettings.CalculateZone(lz.Number).ToString(), zone == null ? string.Empty : zone.Text });
				item.Tag = lz.Number;
				lvZones.Items.Add(item);
			}
			lblZonesCount.Text = lvZones.Items.Count.ToString();
		}

		/// <summary>
		/// The two lists share the height below their headings equally.
		/// </summary>
		private void UCLoopDetail_Resize(object sender, EventArgs e)
		{
			int top = lvDevices.Top;
			int gap = lvZones.Top - lvDevices.Bottom;
			int height = Math.Max((grpLoop.ClientSize.Height - top - gap - 6) / 2, 20);
			lvDevices.Height = height;
			lblZones.Top = lblZonesCount.Top = lvDevices.Bottom + 4;
			lvZones.Top = lvDevices.Bottom + gap;
			lvZones.Height = height;
		}
	}
}
