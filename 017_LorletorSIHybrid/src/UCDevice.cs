/*
 * Shows one device as a tile: its address, status text, image, LED, beacon and sounder icons, and
 * a background colour for its state. Assigning Settings, or calling UpdateDevice, runs xUpdate,
 * which fills the controls and picks the highlight colour. Only an alarm state stores flash
 * colours, which the caller steps through with PerformFlashIfReq. A click selects the tile, raises
 * OnSelectionChanged, and marks any registered booster children so their source label is
 * highlighted. Deselecting is left to the caller through SetUnselected.
 */
using Lorletor.SI.Config;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.SI.Hybrid.Properties;
using Lorletor.SI.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lorletor.SI.Hybrid
{
  public partial class UCDevice : UserControl
  {
    #region fields
    /// <summary>
    /// Highlight colours for the tile's states. Selection shows in COLOR_BORDER_SELECTED, and
    /// COLOR_BOOSTER_ADDRESS matches the designer's back colour for lblSource.
    /// </summary>
    public static readonly Color COLOR_DISABLED = Color.Gray;
    public static readonly Color COLOR_ALARM_1 = Color.Red;
    public static readonly Color COLOR_ALARM_2 = Color.White;
    public static readonly Color COLOR_FAULT = Color.Yellow;
    public static readonly Color COLOR_HEALTHY = Color.Green;
    public static readonly Color COLOR_BORDER_SELECTED = Color.DarkOrange;
    public static readonly Color COLOR_BOOSTER_ADDRESS = Color.Gainsboro;
    public static readonly Color COLOR_ADDRESS = Color.White;
    /// <summary>
    /// Raised only by a click, and only as a change from unselected to selected, so selected is
    /// true whenever it fires.
    /// </summary>
    public delegate void SelectionChanged( UCDevice sender, bool selected );

    private SISettings.DeviceState mSettings;
    private bool mSelected;
    /// <summary>
    /// Set when the booster parent of this device is selected. It changes only lblSource and is
    /// kept apart from mSelected.
    /// </summary>
    private bool mBoosterSelected;
    #endregion
    #region properties and methods
    public SISettings.DeviceState Settings
    {
      get { return this.mSettings; }
      set { this.mSettings = value; xUpdate(); }
    }

    public bool NeedsDisplaying { get; set; }
    public bool Selected { get { return this.mSelected; } }
    public event SelectionChanged OnSelectionChanged;
    public bool Selectable = true;

    /// <summary>
    /// Colours that PerformFlashIfReq steps through. It is empty unless the last update found an
    /// alarm, and then it holds red and white.
    /// </summary>
    private List<Color> mFlashColors = new List<Color>();
    /// <summary>
    /// Devices whose source label follows this tile's selection. The list is cleared and refilled
    /// from outside, and it is not checked for duplicates.
    /// </summary>
    private List<UCDevice> mBoosterChildren = new List<UCDevice>();
    
    public UCDevice()
    {
      this.InitializeComponent();

      // Wires the context menu and click handling two levels deep, because the labels and pictures
      // sit inside pnlHighlight rather than on the control itself.
      foreach ( Control control in this.Controls )
      {
        control.ContextMenu = this.ContextMenu;
        control.MouseUp += UCDevice_MouseUp;

        foreach ( Control subcontrol in control.Controls )
        {
          subcontrol.ContextMenu = this.ContextMenu;
          subcontrol.MouseUp += UCDevice_MouseUp;
        }
      }

      this.SetUnselected();
      this.SetBoosterParentUnselected();
    }

    public void ResetBoosterChildren()
    {
      this.mBoosterChildren.Clear();
    }

    public void AddBoosterChild( UCDevice child )
    {
      this.mBoosterChildren.Add( child );
    }
    
    public void UpdateDevice()
    {
      this.xUpdate();
    }

    /// <summary>
    /// Index is a step in the flash cycle. With the alarm list, 0 shows red and 1 shows white, and
    /// an index past the end leaves the colour as it is, which covers every non-alarm device.
    /// </summary>
    public void PerformFlashIfReq( int index )
    {
      if ( this.mFlashColors == null || index >= this.mFlashColors.Count ) { return; }

      this.pnlHighlight.BackColor = this.mFlashColors[ index ];

      // While the tile is selected its background keeps the selection colour, so only the inner
      // panel flashes.
      if ( !this.mSelected )
      {
        this.BackColor = this.pnlHighlight.BackColor;
      }
    }

    public void SetUnselected()
    {
      if ( !this.mSelected ) { return; }

      this.mSelected = false;

      // Restores the background to match the current state colour, which xUpdate kept in
      // pnlHighlight while the tile was selected.
      this.BackColor = this.pnlHighlight.BackColor;

      this.lblAddress.BackColor = COLOR_ADDRESS;

      foreach ( UCDevice child in this.mBoosterChildren )
      {
        child.SetBoosterParentUnselected();
      }
    }

    public void SetSelected()
    {
      if ( this.mSelected ) { return; }

      this.mSelected = true;

      this.BackColor = COLOR_BORDER_SELECTED;
      this.lblAddress.BackColor = COLOR_BORDER_SELECTED;

      foreach ( UCDevice child in this.mBoosterChildren )
      {
        child.SetBoosterParentSelected();
      }
    }

    public void SetBoosterParentSelected()
    {
      if ( this.mBoosterSelected ) { return; }

      mBoosterSelected = true;
      this.lblSource.BackColor = COLOR_BORDER_SELECTED;
    }

    public void SetBoosterParentUnselected()
    {
      if ( !this.mBoosterSelected ) { return; }

      this.mBoosterSelected = false;
      this.lblSource.BackColor = COLOR_BOOSTER_ADDRESS;
    }
    #endregion
    #region privates
    /// <summary>
    /// Does nothing until Settings is assigned. Every path ends by copying the highlight colour to
    /// the background, unless the tile is selected.
    /// </summary>
    private void xUpdate()
    {
      if ( this.mSettings == null ) { return; }

      this.lblAddress.Text = this.mSettings.Address.ToString();

      // An uncommissioned address shows dashes in gray. Clearing the flash colours stops any
      // flashing left from an earlier alarm.
      if ( !mSettings.IsCommissioned )
      {
        this.NeedsDisplaying = false;
        this.mFlashColors.Clear();
        this.lblEnabledFire.Text = "-";
        this.lblStatus.Text = "-";
        this.lblTitle.Text = "-";
        this.lblSource.Visible = false;
        this.pbDevice.Image = null;
        this.pnlHighlight.BackColor = COLOR_DISABLED;

        if ( !mSelected )
        {
          this.BackColor = this.pnlHighlight.BackColor;
        }
        return;
      }
      
      this.NeedsDisplaying = true;

      Device device = this.mSettings.CreateDeviceType( Device.FAILACTION.UNKNOWN );

      RFDevices.DEVITECATEGORY category = RFDevices.sGetCategory( device );

      // The fire text comes from sIsInAlarm whatever the disable state, so a disabled device in
      // alarm still reads as fire detected while its colour stays gray.
      this.lblEnabledFire.Text = string.Format( Resources.TextColonText, 
          SISettings.DeviceState.sGenDes( this.mSettings.DisableState ), 
          RFDevices.sIsInAlarm( category, this.mSettings.Status1, this.mSettings.Status2 ) ? Resources.FireDetected : Resources.NoFire );
      this.lblStatus.Text = RFDevices.sGenStatusDesc( category, this.mSettings.Status1, this.mSettings.Status2 );
      this.lblTitle.Text = string.Format( Resources.TextDashTextDashText, this.mSettings.Serial, device.DeviceTypeName, mSettings.PathDescription);
      this.pbDevice.Image = device.DeviceImageBoxed50;
      
      if ( this.mSettings.IsOnBooster )
      {
        this.lblSource.Visible = true;
        this.lblSource.Text = this.mSettings.Source.ToString();
      }
      else
      {
        this.lblSource.Visible = false;
      }

      // These two only apply to sounders and detectors with a sounder
      if ( category == RFDevices.DEVITECATEGORY.Sounder 
        || category == RFDevices.DEVITECATEGORY.DetectorAV )
      {
        if ( RFDevices.sIsBeaconActive( category, this.mSettings.Status1, this.mSettings.Status2 ) )
        {
          this.pbIsBeacon.Image = Resources.beaconon_24;
        }
        else
        {
          this.pbIsBeacon.Image = Resources.beaconoff_24;
        }

        if ( RFDevices.sIsSounderActive( category, this.mSettings.Status1, this.mSettings.Status2 ) )
        {
          pbIsSounder.Image = Resources.sounder_24;
        }
        else
        {
          pbIsSounder.Image = Resources.sounder_off_24;
        }

        this.pbIsBeacon.Visible = true;
        this.pbIsSounder.Visible = true;
      }
      else
      {
        this.pbIsBeacon.Visible = false;
        this.pbIsSounder.Visible = false;
      }

      // All device types can show an LED
      if ( RFDevices.sIsLEDActive( category, this.mSettings.Status1, this.mSettings.Status2 ) )
      {
        this.pbLED.Image = Resources.ledred_24;
      }
      else
      {
        this.pbLED.Image = Resources.ledoff_24;
      }

      pbLED.Visible = true;

      // The flash list is cleared first so that a device leaving alarm stops flashing on the next
      // flash step.
      this.mFlashColors.Clear();
      // Colour priority is address disabled, then alarm, then fault, then any other state that is
      // not enabled, then healthy. A device whose address is disabled and which is in alarm shows
      // gray and does not flash.
      if (mSettings.DisableState == SISettings.DeviceState.DISABLESTATE.AddressDisabled)
      {
        this.pnlHighlight.BackColor = COLOR_DISABLED;
      }
      else if ( RFDevices.sIsInAlarm( category, mSettings.Status1, mSettings.Status2 ) )
      {
        this.mFlashColors.Add( COLOR_ALARM_1 );
        this.mFlashColors.Add( COLOR_ALARM_2 );
        this.pnlHighlight.BackColor = COLOR_ALARM_1;
      }
      else if ( RFDevices.sIsFault( category, mSettings.Status1, mSettings.Status2 ) )
      {
        this.pnlHighlight.BackColor = COLOR_FAULT;
      }
      else if ( this.mSettings.DisableState != SISettings.DeviceState.DISABLESTATE.AddressEnabled)
      {
        this.pnlHighlight.BackColor = COLOR_DISABLED;
      }
      else
      {
        this.pnlHighlight.BackColor = COLOR_HEALTHY;
      }

      if ( !mSelected )
      {
        this.BackColor = this.pnlHighlight.BackColor;
      }
    }

    /// <summary>
    /// Shared by the control and its children. Clicking an already selected tile changes nothing,
    /// and the event fires only after SetSelected has updated the colours.
    /// </summary>
    private void UCDevice_MouseUp( object sender, MouseEventArgs e )
    {
      if ( !this.Selectable ) { return; }
      
      if ( !this.mSelected )
      {
        this.SetSelected();

        if ( this.OnSelectionChanged != null )
        {
          this.OnSelectionChanged( this, this.mSelected );
        }
      }
    }
    #endregion
  }
}
