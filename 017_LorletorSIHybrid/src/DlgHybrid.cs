/*
 * Edits a copy of the hybrid settings in a modal form: the constructor fills the combo boxes from
 * enum-to-ValueString dictionaries and lists the commissioned sounder and detector devices from
 * the first 32 device slots, with mIgnoreChanges set so that filling the controls does not count
 * as an edit. Selecting a row loads that device's volume and mode into the two combos. Editing
 * either combo writes straight into the copy and records the device index. System ID, channel,
 * latching and global tone are written only when OK is confirmed. The caller then reads Settings,
 * SettingsChanged, AddressesChanged and HardResetRequired.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Lorletor.Utils.XML;

using Lorletor.SI.Config;
using Lorletor.Devices.Fire;
using Lorletor.Devices.Common;

namespace Lorletor.SI.Hybrid {
	/// <summary>
	/// Dialog to edit Hybrid settings
	/// </summary>
	public partial class DlgHybrid : Form {
		/// <summary>
		/// Holds the object returned by Clone(), so per-device edits and the fields saved on OK
		/// change this copy and not the instance passed in.
		/// </summary>
		private SISettings.HybridSettings				mSettings;									// SI settings

		private bool mChanged;								// settings have been changed
		/// <summary>
		/// Every handled edit sets this, including per-device volume and mode changes, because they
		/// all go through settingChangedHRReq.
		/// </summary>
		private bool mHardResetReq;							// hard reset required

		/// <summary>
		/// Each enum value maps to the ValueString instance that is added to its combo, so a stored
		/// setting can select its entry through SelectedItem; a value missing from a map throws
		/// KeyNotFoundException.
		/// </summary>
		private Dictionary<SISettings.DeviceState.SounderControl, ValueString> mSounderControls = new Dictionary<SISettings.DeviceState.SounderControl, ValueString>();
		private Dictionary<SISettings.HybridState.SounderTone, ValueString> mSounderTones = new Dictionary<SISettings.HybridState.SounderTone, ValueString>();
		private Dictionary<SISettings.HybridState.SounderVolume, ValueString> mSounderVolumes = new Dictionary<SISettings.HybridState.SounderVolume, ValueString>();

		private bool mIgnoreChanges;						// ignore changes to controls
		/// <summary>
		/// Zero-based device indexes whose volume or mode was edited; each is recorded once however
		/// often it is edited.
		/// </summary>
		private List<int> mAddressesChanged = new List<int>();

		public DlgHybrid(DlgMain main, SISettings.HybridSettings settings) {
			mSettings = settings.Clone() as SISettings.HybridSettings;

			InitializeComponent();
			DlgMain.sApplyStyle(main, this);

			// Setting control values below raises ValueChanged and SelectedIndexChanged; this flag
			// stops those events from counting as user edits.
			mIgnoreChanges = true;

			numSystemID.Value = mSettings.Hybrid.SystemID;

			// Adds channels 0 to 14, fifteen entries, and selects the one equal to SystemFreq; a
			// value outside that range leaves nothing selected.
			for (int i = 0; i <= 14; i++) {
				int index = cboSystemChannel.Items.Add(new ValueString(i, String.Format(Properties.Resources.ChannelNumber, i)));
				if (i == mSettings.Hybrid.SystemFreq) {
					cboSystemChannel.SelectedIndex = index;
				}
			}

			// Both radios are set explicitly so exactly one is checked whichever way LatchedFaults
			// is set.
			radLatchingFaults.Checked = mSettings.Hybrid.LatchedFaults;
			radNonLatchingFaults.Checked = !mSettings.Hybrid.LatchedFaults;
	
			mSounderTones[SISettings.HybridState.SounderTone.OneHzSweep] = new ValueString((int)SISettings.HybridState.SounderTone.OneHzSweep,	Properties.Resources.OneHzSweep);
			mSounderTones[SISettings.HybridState.SounderTone.Continuous] = new ValueString((int)SISettings.HybridState.SounderTone.Continuous,	Properties.Resources.Continuous);
			mSounderTones[SISettings.HybridState.SounderTone.PulsedBeep]		 = new ValueString((int)SISettings.HybridState.SounderTone.PulsedBeep,			Properties.Resources.PulsedBeep);
			mSounderTones[SISettings.HybridState.SounderTone.TwoTone]	 = new ValueString((int)SISettings.HybridState.SounderTone.TwoTone,		Properties.Resources.TwoTone);
			mSounderTones[SISettings.HybridState.SounderTone.DINTone]	 = new ValueString((int)SISettings.HybridState.SounderTone.DINTone,		Properties.Resources.DINTone);
			mSounderTones[SISettings.HybridState.SounderTone.SlowWhoop]		 = new ValueString((int)SISettings.HybridState.SounderTone.SlowWhoop,			Properties.Resources.SlowWhoop);
			mSounderTones[SISettings.HybridState.SounderTone.Temporal]	 = new ValueString((int)SISettings.HybridState.SounderTone.Temporal,		Properties.Resources.Temporal);
			mSounderTones[SISettings.HybridState.SounderTone.BellTone]		 = new ValueString((int)SISettings.HybridState.SounderTone.BellTone,			Properties.Resources.BellTone);
			foreach (ValueString v in mSounderTones.Values) {
				cboGlobalTone.Items.Add(v);
			}

			cboGlobalTone.SelectedItem = mSounderTones[mSettings.Hybrid.GlobalTone];

			mSounderControls[SISettings.DeviceState.SounderControl.SounderBeacon]	= new ValueString((int)SISettings.DeviceState.SounderControl.SounderBeacon,	Properties.Resources.SounderAndBeacon);
			mSounderControls[SISettings.DeviceState.SounderControl.SounderOnly]		= new ValueString((int)SISettings.DeviceState.SounderControl.SounderOnly,			Properties.Resources.SounderOnly);
			mSounderControls[SISettings.DeviceState.SounderControl.BeaconOnly]			= new ValueString((int)SISettings.DeviceState.SounderControl.BeaconOnly,			Properties.Resources.BeaconOnly);
			foreach (ValueString v in mSounderControls.Values) {
				cboMode.Items.Add(v);
			}

			mSounderVolumes[SISettings.HybridState.SounderVolume.db70]	= new ValueString((int)SISettings.HybridState.SounderVolume.db70,	Properties.Resources.SounderVolume70dB);
			mSounderVolumes[SISettings.HybridState.SounderVolume.db80]	= new ValueString((int)SISettings.HybridState.SounderVolume.db80,		Properties.Resources.SounderVolume80dB);
			mSounderVolumes[SISettings.HybridState.SounderVolume.db90]	= new ValueString((int)SISettings.HybridState.SounderVolume.db90,		Properties.Resources.SounderVolume90dB);
			mSounderVolumes[SISettings.HybridState.SounderVolume.db100]	= new ValueString((int)SISettings.HybridState.SounderVolume.db100,	Properties.Resources.SounderVolume100dB);
			foreach (ValueString v in mSounderVolumes.Values) {
				cboVolume.Items.Add(v);
			}

			// Becomes true at the first listed device, so only that row starts selected.
			bool first = false;
			// Slot indexes at or past Devices.Count are skipped. Tag keeps the zero-based index
			// while the text shows index + 1, so slot 0 is shown as address 1.
			for (int i = 0; i < 32; i++) {
				if (i < mSettings.Devices.Count && mSettings.Devices[i].IsCommissioned) {
					Device device = mSettings.Devices[i].CreateDeviceType(Device.FAILACTION.UNKNOWN);

					RFDevices.DEVITECATEGORY deviceCatagory = RFDevices.sGetCategory(device);
					if (deviceCatagory == RFDevices.DEVITECATEGORY.Sounder || deviceCatagory == RFDevices.DEVITECATEGORY.DetectorAV) {
						ListViewItem item = new ListViewItem();
						if (!first) { 
							item.Selected = true;
							first = true;
						}
						item.Tag = i;
						item.Text = String.Format(Properties.Resources.AddressNumber, i + 1);
						item.SubItems.Add(device.DeviceTypeName);

						lvAddress.Items.Add(item);
					}
				}
			}

			// Cleared before xDoDisables so that later control events count as edits again.
			mIgnoreChanges = false;

			xDoDisables();

			// Called directly to size the columns once, since the handler ignores its arguments.
			lvAddress_SizeChanged(null, null);
		}

		// options
		public SISettings.HybridSettings	 Settings {
			get { return mSettings; }
		}

		public bool			SettingsChanged {
			get { return mChanged; }
		}

		public List<int> AddressesChanged {
			get { return mAddressesChanged; }
		}

		public bool			HardResetRequired {
			get { return mHardResetReq; }
		}

		// disable controls after something changes
		private void xDoDisables() {
			// OK stays disabled until some edit has been made.
			btnOK.Enabled = mChanged;

			// The RF settings are locked once any device is commissioned.
			grpRF.Enabled = !mSettings.AnyDeviceCommissioned;

			lvAddress.Enabled = lvAddress.Items.Count > 0;
			// Volume and mode apply to one device, so they need a selected row.
			cboVolume.Enabled = lvAddress.SelectedItems.Count > 0;
			cboMode.Enabled = lvAddress.SelectedItems.Count > 0;
		}

		// a setting changed - hard reset required
		private void settingChangedHRReq(object sender, EventArgs e) {
			if (mIgnoreChanges) {
				return;
			}

			// Both flags only ever become true here; nothing in the dialog resets them.
			mChanged = true;
			mHardResetReq = true;
			xDoDisables();
		}

		/// <summary>
		/// address changed - display attribute
		/// </summary>
		private void lvAddress_SelectedIndexChanged(object sender, EventArgs e) {
			// When the selection is cleared, the combos keep showing the previous device's values.
			if (lvAddress.SelectedItems.Count == 0) {
				return;
			}
			int address = (int) lvAddress.SelectedItems[0].Tag;
			if (address >= mSettings.Devices.Count) {
				return;
			}

			// The old value is saved and restored rather than set to false, so a call made while
			// the constructor is filling controls keeps ignoring changes; the finally block
			// restores it even if a map lookup throws.
			bool oldIgnore = mIgnoreChanges;
			try {
				mIgnoreChanges = true;

				cboVolume.SelectedItem = mSounderVolumes[mSettings.Devices[address].Volume];
				cboMode.SelectedItem = mSounderControls[mSettings.Devices[address].DeviceSounderControl];
			} finally {
				mIgnoreChanges = oldIgnore;
			}

			xDoDisables();
		}

		/// <summary>
		/// clicked OK -  write changes to the settings
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e) {
			// Choosing Cancel in the confirmation box leaves the dialog open with nothing saved.
			if (MessageBox.Show(this, Properties.Resources.UploadSaveConfirmMsg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) {
				return;
			}

			// The NumericUpDown limits the value to 1 to 255, so the cast to byte keeps it
			// unchanged.
			mSettings.Hybrid.SystemID = (byte)numSystemID.Value;
			mSettings.Hybrid.SystemFreq = (byte)((ValueString) cboSystemChannel.SelectedItem).Value;
			mSettings.Hybrid.LatchedFaults = radLatchingFaults.Checked;
			mSettings.Hybrid.GlobalTone = (SISettings.HybridState.SounderTone)((ValueString) cboGlobalTone.SelectedItem).Value;

			// Setting DialogResult on a modal form closes it and returns OK to the caller.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// resize columns dynamically
		/// </summary>
		private void lvAddress_SizeChanged(object sender, EventArgs e) {
			// Each column takes half the client width; for example, 301 pixels gives 150 pixels to
			// each column, and the odd pixel is left over.
			colAddress.Width = lvAddress.ClientSize.Width / 2;
			colType.Width = lvAddress.ClientSize.Width / 2;
		}

		/// <summary>
		/// write volume change back to settings
		/// </summary>
		private void cboVolume_SelectedIndexChanged(object sender, EventArgs e) {
			if (mIgnoreChanges) {
				return;
			}

			// Edits made with no row selected are dropped.
			if (lvAddress.SelectedItems.Count == 0) {
				return;
			}
			int address = (int)lvAddress.SelectedItems[0].Tag;
			if (address >= mSettings.Devices.Count) {
				return;
			}

			// won't be in list box if no category
			if (!mAddressesChanged.Contains(address)) {
				// The index is recorded before the value is written, so AddressesChanged always
				// includes it.
				mAddressesChanged.Add(address);
			}

			// Written into the copy at once, not on OK; the caller's own object does not change
			// here.
			mSettings.Devices[address].Volume = (SISettings.HybridState.SounderVolume) ((ValueString) cboVolume.SelectedItem).Value;

 			// Passes the event on so the change and hard-reset flags are set and the OK button is
 			// enabled.
 			settingChangedHRReq(sender, e);
		}

		/// <summary>
		/// write sounder control change back to settings
		/// </summary>
		private void cboMode_SelectedIndexChanged(object sender, EventArgs e) {
			// Uses the same guards as the volume handler: ignored while controls are being filled,
			// when no row is selected, or when the index is outside the device list.
			if (mIgnoreChanges) {
				return;
			}

			if (lvAddress.SelectedItems.Count == 0) {
				return;
			}
			int address = (int)lvAddress.SelectedItems[0].Tag;
			if (address >= mSettings.Devices.Count) {
				return;
			}
			// won't be in list box if no category
			if (!mAddressesChanged.Contains(address)) {
				mAddressesChanged.Add(address);
			}

			// Stores the sounder-and-beacon mode for the selected device in the copy, as the
			// volume handler does for volume.
			mSettings.Devices[address].DeviceSounderControl = (SISettings.DeviceState.SounderControl)((ValueString)cboMode.SelectedItem).Value;

			settingChangedHRReq(sender, e);
		}
	}
}
