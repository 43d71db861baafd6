/*
 * Lets the user pick either global mode or a single commissioned device address. Assigning
 * Settings builds the address list, keyed by device index, and chooses address mode when any
 * address exists and global mode when none does. IsGlobal, IsAddress and AddressIndex read and set
 * that choice. Both radio buttons share one handler, which refreshes which controls are enabled
 * and raises OnChange.
 */
using Lorletor.SI.Hybrid.Properties;
using Lorletor.Utils.XML;
using Lorletor.SI.Config;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorletor.SI.Hybrid
{
  public partial class UCGlobalOrAddress : UserControl
  {
		#region fields

		private SISettings.HybridSettings mSettings;
		public delegate void Action();
		private Dictionary<int, ValueString> mAddresses = new Dictionary<int, ValueString>();

    #endregion
    #region properties and methods

    public bool IsGlobal 
    {
      get { return this.radGlobal.Checked; }
      set
      {
				// With no addresses listed, asking for address mode still selects global.
				if ( value || this.cboAddresses.Items.Count == 0 )
				{
					radGlobal.Checked = true;
				}
				else
				{
					radAddress.Checked = true;
				}
			}
    }

    public bool IsAddress
    {
      get { return !IsGlobal; }
      set { this.IsGlobal = !value; }
    }

    public int AddressIndex 
    {
      // Returns the device index of the chosen entry rather than its position in the list, or -1
      // if nothing is chosen.
      get { return ( this.cboAddresses.SelectedItem != null ) 
        ? ( (ValueString) this.cboAddresses.SelectedItem ).Value
        : -1; }
      set
      {
        // An index that has no commissioned entry is ignored and leaves the current choice in
        // place.
        if ( this.cboAddresses.Items.Count == 0 || value < 0 || !mAddresses.ContainsKey( value ) ) { return; }

        this.cboAddresses.SelectedItem = this.mAddresses[ value ];
      }
    }

		public SISettings.HybridSettings Settings 
    {
      get { return this.mSettings; }
      set
      {
        this.mSettings = value;
        this.mAddresses.Clear();
        this.cboAddresses.Items.Clear();

        if ( this.mSettings != null )
        {
          // Holds the lock on the settings object while its device list is read. Uncommissioned
          // devices are skipped.
          lock( this.mSettings )
          {
						foreach ( SISettings.DeviceState ds in this.mSettings.Devices )
						{
							if ( !ds.IsCommissioned ) { continue; }

							this.mAddresses[ (int) ds.Index ] = new ValueString( (int) ds.Index, string.Format( Resources.AddressNumber, ds.Address ) );
						}
          }

          // Items are added in the dictionary's enumeration order, and the first one is chosen
          // below.
          foreach ( int index in this.mAddresses.Keys )
          {
            this.cboAddresses.Items.Add( this.mAddresses[ index ] );
          }
        }

        if ( this.cboAddresses.Items.Count > 0 )
        {
          this.cboAddresses.SelectedIndex = 0;
          this.radAddress.Checked = true;
        }
        else
        {
          this.radGlobal.Checked = true;
        }
      }
    }

    public event Action OnChange;
    #endregion

    #region constructor and privates
    public UCGlobalOrAddress()
    {
      this.InitializeComponent();
      this.xDoDisables();
    }

    private void xDoDisables()
    {
      this.radAddress.Enabled = this.cboAddresses.Items.Count > 0;
      this.cboAddresses.Enabled = ( this.cboAddresses.Items.Count > 0 ) && this.radAddress.Checked;
    }

    /// <summary>
    /// Switching between the radio buttons unchecks one and checks the other, so this handler and
    /// OnChange run twice for each switch.
    /// </summary>
    private void radGlobal_CheckedChanged( object sender, EventArgs e )
    {
      xDoDisables();

      if ( this.OnChange != null )
      {
        this.OnChange();
      }
    }
    #endregion
  }
}
