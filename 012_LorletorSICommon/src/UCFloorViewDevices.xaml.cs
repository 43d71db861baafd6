/*
 * Lets the user pick a panel and loop from the parent floor view's site settings, lists the panel
 * and loop devices whose cache entry is not yet in use, and places the chosen one on the current
 * floor element. LoadFor or LoadRefresh fills the panel combo box, a panel change refills the loop
 * combo box, and a loop change rebuilds the device grid from the parent's DeviceCache. Adding
 * works by button, double-click, Enter or Space: it creates a floor device, marks its cache entry
 * in use, drops it from the list and animates both elements.
 */
using Lorletor.Utils.XML;
using Lorletor.WPF.Gfx;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Lorletor.SI.Common
{
	public partial class UCFloorViewDevices : UserControl
	{
		UCFloorView								mParent				= null;
		UCFloorViewElement						mViewElement		= null;
		bool									mLoaded				= false;
		ObservableCollection<PanelDeviceItem>	mDevices			= new ObservableCollection<PanelDeviceItem>();

		#region Properties

		public SI.Config.SISettings.Panel Panel
		{
			get { return ((ComboBox)cboPanel.SettingElement).SelectedItem as SI.Config.SISettings.Panel; }
			set { ((ComboBox)cboPanel.SettingElement).SelectedItem = value; }
		}

		public SI.Config.SISettings.Loop Loop
		{
			get { return ((ComboBox)cboLoop.SettingElement).SelectedItem as SI.Config.SISettings.Loop; }
			set { ((ComboBox)cboLoop.SettingElement).SelectedItem = value; }
		}

		public ISettingsIdentifiable Selected
		{
			// Returns the settings object behind the selected grid row, or null when no row is
			// selected.
			get { return ( gDevices.SelectedItem != null ) ? ((PanelDeviceItem)gDevices.SelectedItem).Settings.Settings : null; }
			set
			{
				if ( value == null )
				{
					gDevices.SelectedItem = null;
					return;
				}

				// Matches by IsSameID rather than by reference, so a selection saved before a
				// reload can be found again; with no match the grid selection becomes null.
				gDevices.SelectedItem = mDevices.FirstOrDefault(r => r.Settings.Settings.IsSameID(value));
			}
		}

		#endregion Properties

		public UCFloorViewDevices()
		{
			InitializeComponent();
			gDevices.ItemsSource	= mDevices;
		}

		public void LoadRefresh()
		{
			mLoaded					= false;
			xLoadIfReq();
		}

		public void LoadFor(UCFloorView parent, UCFloorViewElement viewElement, bool forceLoad)
		{
			// Clearing mLoaded makes xLoadIfReq rebuild even if it loaded before.
			if ( forceLoad )	mLoaded = false;

			mParent					= parent;
			mViewElement			= viewElement;
			xLoadIfReq();
		}

		private void xLoadIfReq()
		{
			// Nothing can load until LoadFor has supplied a parent, since the panels come from its
			// SiteSettings.
			if ( mLoaded || mParent == null ) return;

			SI.Config.SISettings.Panel		oldPanel	= Panel;
			SI.Config.SISettings.Loop		oldLoop		= Loop;
			ISettingsIdentifiable			oldDevice	= Selected;

			List<SI.Config.SISettings.Panel> panels	= mParent.SiteSettings.EnumeratePanels(true).ToList();
			((ComboBox)cboPanel.SettingElement).ItemsSource		= panels;

			// Clearing first makes the following assignment a real selection change, so the loop
			// list is rebuilt from the new panel list even when the old panel is set again.
			Panel = null;
			if ( oldPanel == null )	Panel = panels.FirstOrDefault();
			else
			{
				// The panel change resets Loop and the device selection to their first entries, so
				// the old loop and device are restored afterwards, in that order.
				Panel	= oldPanel;
				Loop	= oldLoop;
				Selected= oldDevice;
			}

			mLoaded						= true;
			((ComboBox)cboPanel.SettingElement).IsEnabled = ( Panel != null );
		}

		private void cboPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SI.Config.SISettings.Panel oldPanel		= Panel;
			SI.Config.SISettings.Loop oldLoop		= Loop;

			if ( Panel == null )
			{
				((ComboBox)cboLoop.SettingElement).ItemsSource	= null;
				Loop								= null;
			}
			else
			{
				List<SI.Config.SISettings.Loop> loops	= Panel.EnumerateLoops(true).ToList();
				((ComboBox)cboLoop.SettingElement).ItemsSource	= loops;

				Loop								= loops.FirstOrDefault();
			}
			// An unchanged loop selection raises no change of its own, so the device list is
			// rebuilt directly here.
			if ( oldLoop == Loop ) cboLoop_SelectionChanged(null, null);

			((ComboBox)cboLoop.SettingElement).IsEnabled		= ( Loop != null );
		}

		private void cboLoop_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SI.Config.SISettings.Panel panel		= Panel;
			SI.Config.SISettings.Loop loop			= Loop;

			mDevices.Clear();
			if ( panel == null )	return;

			UCFloorView.PanelDeviceSettings settings;
			// The panel itself is cached under loop 0, address 0 and is listed first if it is not
			// yet placed.
			if ( mParent.DeviceCache.TryGet(panel.Address, 0, 0, out settings) && ( settings.InUse == false ) )
			{
				Panels.Common.Panel panelType	= mParent.PDTypeCache.GetPanel(panel.GetPanelBaseType(), panel.TypeID);
				mDevices.Add(new PanelDeviceItem(mParent, settings, panelType));
			}
			if ( loop != null )
			{
				foreach ( var device in loop.EnumerateDevices(true) )
				{
					if ( mParent.DeviceCache.TryGet(panel.Address, loop.Number, device.Address, out settings) && ( settings.InUse == false ) )
					{
						Panels.Common.Panel panelType = mParent.PDTypeCache.GetPanel(panel.GetPanelBaseType(), panel.TypeID);
						Devices.Common.Device deviceType = mParent.PDTypeCache.GetDevice(panelType, device.TypeID);
						mDevices.Add(new PanelDeviceItem(mParent, settings, deviceType));
					}
				}
			}

			// Preselects the first row; an empty list leaves nothing selected and disables the
			// grid.
			Selected							= ( mDevices.Count > 0 ) ? mDevices[0].Settings.Settings : null;
			gDevices.IsEnabled					= ( Selected != null );
		}

		private void gDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			btAdd.IsEnabled		= ( Selected != null );
		}

		private void btAdd_Click(object sender, RoutedEventArgs e)
		{
			// Needs both a selected row and a target floor element.
			if ( Selected == null || mViewElement == null )			return;
			SI.Config.SISettings.Device device		= Selected as SI.Config.SISettings.Device;
			SI.Config.SISettings.Panel panel		= Selected as SI.Config.SISettings.Panel;
			if ( device == null && panel == null )					return;

			// For a device this is its address on the loop; for a panel it is the panel address.
			int loopAddress		= (device == null) ? panel.Address : device.Address;
			SI.Config.SISettings.IFloorDevices floorPanel	 = mViewElement.Element as SI.Config.SISettings.IFloorDevices;
			if ( floorPanel == null )								return;

			SI.Config.SISettings.FloorViewDevice floorDevice = floorPanel.AddDevice();
			if ( floorDevice == null )								return;
			floorDevice.ScaleSub	= 0.5d;
			// Devices are located by the currently selected panel and loop with sub-address 0,
			// panels by their address with zeros elsewhere.
			if ( device != null )
				floorDevice.Location = new SI.Config.SISettings.AllocatedEntry(Panel.Address, Loop.Number, 0, loopAddress);
			else
				floorDevice.Location = new SI.Config.SISettings.AllocatedEntry(panel.Address, 0, 0, 0);
			mParent.Settings.BuildParentTree();

			UCFloorViewElement newDevice	= mParent.AddElement(floorDevice, true, true);

			UCFloorView.PanelDeviceSettings settings;
			if ( device != null )
			{
				// Marking the entry in use keeps it out of the list the next time the loop is
				// loaded.
				if ( mParent.DeviceCache.TryGet(Panel.Address, Loop.Number, loopAddress, out settings) )
					settings.InUse	= true;
			}
			else
			{
				if ( mParent.DeviceCache.TryGet(panel.Address, 0, 0, out settings) )
					settings.InUse	= true;
			}

			// The row is found by reference to the selected settings object.
			mDevices.Remove(mDevices.FirstOrDefault(r => r.Settings.Settings == Selected));
			Selected						= null;

			// The current primary element animates back to its primary state while the new device
			// animates to its sub state, both over 0.25.
			UCFloorViewElement oldViewElem	= mParent.FindViewElement(mParent.PrimaryElement);
			if ( oldViewElem != null )	oldViewElem.AnimateToPrimary(0.0d, 0.25d);

			newDevice.AnimateToSub(0.0d, 0.25d);
		}

		private void gDevices_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			btAdd_Click(this, e);
		}

		private void gDevices_KeyDown(object sender, KeyEventArgs e)
		{
			switch ( e.Key )
			{
			case Key.Enter:
			case Key.Space:
				btAdd_Click(this, e);
				break;
			}
		}


		#region PanelDeviceItem

		/// <summary>
		/// Wraps a DeviceCache entry for the grid together with either a device type or a panel
		/// type, depending on which constructor was used.
		/// </summary>
		protected class PanelDeviceItem
		{
			private readonly UCFloorView	mParent;

			#region Properties

			public UCFloorView.PanelDeviceSettings	Settings		{ get; set; }
			public Devices.Common.Device			DeviceType		{ get; set; }
			public Panels.Common.Panel				PanelType		{ get; set; }

			public ImageSource						Image
			{
				get
				{
					// Falls back to the bundled no-entry bitmap when neither type is set.
					if ( DeviceType != null )			return mParent.TryLoadImage(DeviceType);
					else if ( PanelType != null )		return mParent.TryLoadImage(PanelType);

					return Common.Properties.Resources.noentry32.ToBitmapImage();
				}
			}

			public string							Address
			{
				get
				{
					// Device settings take precedence over panel settings; with neither, the
					// address shows as empty.
					if ( Settings.DeviceSettings != null )	return Settings.DeviceSettings.Address.ToString();
					else if ( Settings.PanelSettings != null )	return Settings.PanelSettings.Address.ToString();
					return string.Empty;
				}
			}

			#endregion Properties

			public PanelDeviceItem(UCFloorView parent, UCFloorView.PanelDeviceSettings settings, Devices.Common.Device deviceType)
			{
				mParent			= parent;
				Settings		= settings;
				DeviceType		= deviceType;
			}

			public PanelDeviceItem(UCFloorView parent, UCFloorView.PanelDeviceSettings settings, Panels.Common.Panel panelType)
			{
				mParent			= parent;
				Settings		= settings;
				PanelType		= panelType;
			}
		}

		#endregion PanelDeviceItem

	}
}
