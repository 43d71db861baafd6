/*
 * Edits one loop's cable, impedance, lengths, lit LEDs and sounder volume through a user control.
 * InitSettings binds the control to a panel's loop and keeps a clone as a baseline.
 * RefreshSettings copies the loop into the controls, and data_Changed copies the controls back
 * into the loop. Both set mIgnoreChanges so that values set by code do not re-enter data_Changed.
 * data_Changed then resets device generation for the loop's location and raises
 * OnLoopStructureChange and OnCalculationRequired.
 */
using Lorletor.SI.LoopCalculator;
using System;
using System.Linq;
using System.Windows.Forms;

namespace LoopCalculator
{
  public partial class UCLoopProps : UserControl, IEditableProperties
  {
    private QuoteSettings.Panel mPanelSettings = null;
    private QuoteSettings.Loop mSettings = null;
    /// <summary>
    /// Baseline for the volume comparison in data_Changed; it is replaced by a fresh clone after
    /// every handled change.
    /// </summary>
    private QuoteSettings.Loop mSettingsOrig = null;
    private QuoteSettings mSettingsAll = null;
    /// <summary>
    /// Panel and loop numbers, passed to Program.DeviceGen.Reset and used to find products placed
    /// on this loop.
    /// </summary>
    private QuoteSettings.PanelLoopLocation mLocation = null;

    public event DlgMain.SettingsEvent OnCalculationRequired;
    public event DlgMain.SettingsEventLoop OnLoopStructureChange;

    public UCLoopProps()
    {
      InitializeComponent();

      cboCableType.Items.AddRange(Cable.sGetAllCables().ToArray());

      // Eleven options, for 0 to 10 lit LEDs.
      for (int i = 0; i <= 10; ++i)
      {
        cboLEDsIlluminated.Items.Add(new LEDsIlluminated(i));
      }

      foreach (QuoteSettings.VOLUME volOption in Enum.GetValues(typeof(QuoteSettings.VOLUME)))
      {
        cboSounderVolume.Items.Add(new SounderVolume(volOption));
      }

      // No loop is bound yet, so this takes the branch that loads default values and disables the
      // control.
      RefreshSettings();
    }

    /// <summary>
    /// Takes the first CUSTOM cable from a new sGetAllCables call and copies the source's values
    /// onto it. First throws if that list has no CUSTOM cable.
    /// </summary>
    private Cable xOwnCustomCable(Cable source)
    {
      Cable own = Cable.sGetAllCables().First(c => c.Type == Cable.TYPE.CUSTOM);
      own.CopyValuesOnlyFrom(source);
      return own;
    }

    private void xDoDisables()
    {
      Cable cable = cboCableType.SelectedItem as Cable;
      // Impedance can be edited only for a custom cable, and is disabled when nothing is selected.
      numImpedance.Enabled = (cable != null && cable.Type == Cable.TYPE.CUSTOM);
    }

    #region IEditableProperties Members

    /// <summary>
    /// Set while code writes control values, because those writes raise the ValueChanged and
    /// SelectedIndexChanged events wired to data_Changed.
    /// </summary>
    private bool mIgnoreChanges = false;

    public void InitSettings(QuoteSettings settings, QuoteSettings.Panel panel, QuoteSettings.Loop loop)
    {
      mSettingsAll = settings;
      mSettings = loop;
      mSettingsOrig = loop.Clone() as QuoteSettings.Loop;
      mPanelSettings = panel;
      mLocation = new QuoteSettings.PanelLoopLocation(mPanelSettings.Number, mSettings.Number);

      RefreshSettings();
    }

    public void RefreshSettings()
    {
      // With no loop bound, index 0 is selected in each combo, so each combo must hold at least
      // one item or the setter throws.
      if (mSettings == null)
      {
        try
        {
          mIgnoreChanges = true;

          Enabled = false;

          cboCableType.SelectedIndex = 0;
          numImpedance.Value = (decimal)0;
          numLenFirst.Value = (decimal)0;
          numLenLast.Value = (decimal)0;
          numLenTotal.Value = (decimal)0;

          cboLEDsIlluminated.SelectedIndex = 0;
          cboSounderVolume.SelectedIndex = 0;
        }
        finally
        {
          mIgnoreChanges = false;
        }

        xDoDisables();

        return;
      }

      try
      {
        mIgnoreChanges = true;

        Enabled = true;

        Cable custCableOption = null;
        Cable cableSelection = null;
        // Finds the item equal to the loop's cable and also keeps the CUSTOM item; if there are
        // several CUSTOM items, the last one is kept.
        foreach (Cable cable in cboCableType.Items)
        {
          if (cable.Equals(mSettings.Cable))
            cableSelection = cable;
          if (cable.Type == Cable.TYPE.CUSTOM)
            custCableOption = cable;
        }
        // A cable matching no preset is shown as the custom item, loaded with the loop's values.
        // For example, a loop cable with impedance 12.5 selects the custom item, and that item
        // then reads 12.5.
        if (cableSelection == null)
          cableSelection = custCableOption;
        if (cableSelection == custCableOption)
          custCableOption.CopyValuesOnlyFrom(mSettings.Cable);

        if (cableSelection != null)
        {
          cboCableType.SelectedItem = cableSelection;
          // A custom cable is held by the loop as its own instance, so impedance edits change only
          // this loop; the copy above reloads the list item for display.
          mSettings.Cable = cableSelection == custCableOption ? xOwnCustomCable(cableSelection) : cableSelection;
        }
        else if (cboCableType.Items.Count > 0)
        {
          cboCableType.SelectedIndex = 0;
          mSettings.Cable = cboCableType.SelectedItem as Cable;
        }

        // NumericUpDown.Value throws outside Minimum..Maximum. Each of these controls has a
        // Maximum of 10000 and the default Minimum of 0.
        numImpedance.Value = mSettings.Cable.Impedance;
        numLenFirst.Value = mSettings.LengthToStart;
        numLenLast.Value = mSettings.LengthToEnd;
        numLenTotal.Value = mSettings.LengthTotal;

        // If LEDsOn is outside 0 to 10, no option matches and the previous selection stays.
        foreach (LEDsIlluminated option in cboLEDsIlluminated.Items)
        {
          if (option.Count == mSettings.LEDsOn)
          {
            cboLEDsIlluminated.SelectedItem = option;
            break;
          }
        }

        foreach (SounderVolume option in cboSounderVolume.Items)
        {
          if (option.Volume == mSettings.Volume)
          {
            cboSounderVolume.SelectedItem = option;
            break;
          }
        }
      }
      finally
      {
        mIgnoreChanges = false;
      }

      xDoDisables();
    }

    private void data_Changed(object sender, EventArgs e)
    {
      if (mSettings == null || mIgnoreChanges)
        return;

      Program.DeviceGen.Reset(mLocation);

      try
      {
        mIgnoreChanges = true;

        Cable cableSelected = (Cable)cboCableType.SelectedItem;
        // The loop's cable is replaced unless both the selected cable and the loop's current cable
        // are custom. This keeps the loop's own custom cable, so a typed impedance lands on it
        // rather than on the list item.
        if (cableSelected.Type != Cable.TYPE.CUSTOM || mSettings.Cable == null || mSettings.Cable.Type != Cable.TYPE.CUSTOM)
          mSettings.Cable = cableSelected.Type == Cable.TYPE.CUSTOM ? xOwnCustomCable(cableSelected) : cableSelected;
        if (mSettings.Cable.Type != Cable.TYPE.CUSTOM)
          numImpedance.Value = mSettings.Cable.Impedance;   //Make sure UI matches preset type
        else
          mSettings.Cable.Impedance = numImpedance.Value;

        // The casts drop any fraction, but these spinners show no decimal places.
        mSettings.LengthToEnd = (int)numLenLast.Value;
        mSettings.LengthToStart = (int)numLenFirst.Value;
        mSettings.LengthTotal = (int)numLenTotal.Value;
        mSettings.LEDsOn = ((LEDsIlluminated)cboLEDsIlluminated.SelectedItem).Count;

        mSettings.Volume = ((SounderVolume)cboSounderVolume.SelectedItem).Volume;
        bool anyHasCustomVolume = mSettings.Volume != mSettingsOrig.Volume;

        mSettingsOrig = mSettings?.Clone() as QuoteSettings.Loop;

        if (OnLoopStructureChange != null)
        {
          var opsInv = new System.Collections.Generic.List<OrderProduct>();
          // After a volume change, every product that has quantities at this location is reported.
          // Otherwise only the loop's distinct device IDs are reported. Any ID that is missing
          // from ProductsByID is skipped.
          if (anyHasCustomVolume)
          {
            foreach (var prodQS in mSettingsAll.Products.Where(r => r.HasQuantitiesInLocation(mLocation)))
            {
              OrderProduct prodSounder;
              if (Program.ProductsByID.TryGetValue(prodQS.TrueID, out prodSounder))
              {
                opsInv.Add(prodSounder);
              }
            }
          }
          else
          {
            foreach (string deviceCode in mSettings.Devices.Select(r => r.ID).Distinct())
            {
              OrderProduct prodSounder;
              if (Program.ProductsByID.TryGetValue(deviceCode, out prodSounder))
              {
                opsInv.Add(prodSounder);
              }
            }
          }
          OnLoopStructureChange(this, new QuoteSettings.PanelLoopLocation(mPanelSettings.Number, mSettings.Number), opsInv.ToArray());
        }

        if (OnCalculationRequired != null)
          OnCalculationRequired(this);
      }
      finally
      {
        mIgnoreChanges = false;
      }

      xDoDisables();
    }

    /// <summary>
    /// Removes only OnCalculationRequired subscribers; OnLoopStructureChange handlers stay
    /// attached.
    /// </summary>
    public void ClearEvents()
    {
      OnCalculationRequired = null;
    }
    #endregion IEditableProperties Members

    /// <summary>
    /// Combo item whose displayed text comes from ToString, which fills the resource format string
    /// with Count.
    /// </summary>
    protected class LEDsIlluminated
    {
      public readonly int Count;

      public LEDsIlluminated(int count)
      {
        Count = count;
      }

      public override string ToString()
      {
        return string.Format(Properties.Resources.LEDsIlluminated, Count);
      }
    }

    /// <summary>
    /// Combo item for one VOLUME value, shown with the text from QuoteSettings.sToString.
    /// </summary>
    public class SounderVolume
    {
      public readonly QuoteSettings.VOLUME Volume;

      public SounderVolume(QuoteSettings.VOLUME volume)
      {
        Volume = volume;
      }

      public override string ToString()
      {
        return QuoteSettings.sToString(Volume);
      }
    }
  }
}
