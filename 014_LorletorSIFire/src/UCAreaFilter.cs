/*
 * Provides panel, loop, zone and device-type filter combos over a fire site, each headed by an
 * "any" entry. Init clears and refills all four combos, loads a panel description once per panel
 * type, and fills a device cache from every FireDevice implementor. A sorted combined-zone→text
 * map feeds the zone combo; it can be added to, reprioritised per panel, and redrawn with
 * RefreshZoneFilter. Users' selection changes are forwarded as OnFilterChanged, except while Init
 * fills the combos.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static Lorletor.SI.Config.SISettings;
using Lorletor.SI.Config;
using Lorletor.SI.Fire.Properties;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Device = Lorletor.Devices.Common.Device;
using Panel = Lorletor.Panels.Common.Panel;

namespace Lorletor.SI.Fire
{
  public partial class UCAreaFilter : UserControl
  {
    /// <summary>
    /// Each "any" entry has value 0. The Any* properties compare by reference, so these exact
    /// instances must be the ones placed in the combos.
    /// </summary>
    public static readonly Option ANY_PANEL = new Option(0, Translations.Format(Resources.AnyPanel));
    public static readonly Option ANY_LOOP = new Option(0, Resources.AnyLoop);
    public static readonly Option ANY_ZONE = new Option(0, Resources.AnyZone);
    public static readonly Option ANY_DEVICE = new Option(0, Resources.AnyDevice);

    private bool mIgnore;
    private Dictionary<int, Device> mDeviceCache = new Dictionary<int, Device>();
    private Dictionary<int, Panel> mPanelCache = new Dictionary<int, Panel>();
    private Config.SISettings.FireSite mSettings;
    private SortedDictionary<int, string> mZoneText = new SortedDictionary<int, string>();
    private bool mEnableOnlyPanel = false;

    public event EventHandler OnFilterChanged;

    public Config.SISettings.FireSite Settings { get { return mSettings; } }

    /// <summary>
    /// These casts need a selected item. Init selects index 0 in each combo unless the site is
    /// null.
    /// </summary>
    public int SelectedPanel { get { return (int)((Option)cboPanel.SelectedItem).Value; } }
    public int SelectedLoop { get { return (int)((Option)cboLoop.SelectedItem).Value; } }
    public int SelectedZone { get { return (int)((Option)cboZone.SelectedItem).Value; } }
    public int SelectedDeviceType { get { return (int)((Option)cboDeviceType.SelectedItem).Value; } }

    public bool AnyPanel { get { return cboPanel.SelectedItem == ANY_PANEL; } }
    public bool AnyLoop { get { return cboLoop.SelectedItem == ANY_LOOP; } }
    public bool AnyZone { get { return cboZone.SelectedItem == ANY_ZONE; } }
    public bool AnyDeviceType { get { return cboDeviceType.SelectedItem == ANY_DEVICE; } }

    /// <summary>
    /// Changing this updates the enabled state at once. In panel-only mode the panel combo is the
    /// only one enabled.
    /// </summary>
    public bool EnableOnlyPanel { get { return mEnableOnlyPanel; } set { mEnableOnlyPanel = value; xDoDisables(); } }

    #region Initialisation

    public UCAreaFilter()
    {
      InitializeComponent();
      xDoDisables();
      lblPanel.Text = Translations.Format(lblPanel.Text);
    }

    #endregion

    #region Methods

    public void Init(Config.SISettings.FireSite site, int? selectPanel, int? selectLoop, int? selectCombinedZone)
    {
      mSettings = site;

      try
      {
        mIgnore = true;

        cboPanel.Items.Clear();
        cboLoop.Items.Clear();
        cboDeviceType.Items.Clear();
        cboZone.Items.Clear();
        mZoneText.Clear();

        // With a null site all combos are left empty. The finally block still clears mIgnore.
        if (mSettings == null)
          return;

        cboPanel.Items.Add(ANY_PANEL);
        cboPanel.SelectedIndex = 0;

        Int32 maxLoopNum = 0;
        foreach (FirePanel p in this.Settings.EnumerateFirePanels(true))
        {
          int x = cboPanel.Items.Add(new Option(p.Address, String.Format(Resources.TextColonText, p.Address, p.Text)));
          // The "any" entry stays selected unless a panel with the requested address is found.
          if (selectPanel.HasValue && selectPanel.Value == p.Address)
            cboPanel.SelectedIndex = x;

          // The loop list is shared across panels and runs to the largest loop count. For example,
          // panels with 2 and 4 loops give Loop 1 to Loop 4.
          maxLoopNum = Math.Max(maxLoopNum, p.Loops.Count);
          // Overwrite is false here, so when two panels give the same combined zone, the text from
          // the first panel enumerated wins.
          xObtainZoneText(p, false);

          // Panel descriptions are cached by TypeID, so each panel type is loaded only once, even
          // across repeated Init calls.
          if (xGetPanel(p.TypeID) == null)
            mPanelCache[p.TypeID] = Panel.sLoadPanel(typeof(Lorletor.Panels.FireAll.FirePanel), p.TypeID, Device.FAILACTION.THROW);
        }
        
        cboLoop.Items.Add(ANY_LOOP);
        cboLoop.SelectedIndex = 0;
        for (int loop = 1; loop <= maxLoopNum; loop++)
        {
          int x = cboLoop.Items.Add(new Option(loop, String.Format(Resources.LoopNumber, loop)));
          if (selectLoop != null && selectLoop == loop)
            cboLoop.SelectedIndex = x;
        }

        xFillZoneFilter(selectCombinedZone);

        cboDeviceType.Items.Add(ANY_DEVICE);
        cboDeviceType.SelectedIndex = 0;

        // If two device classes share a TypeID, the cache keeps the last one, but both still
        // appear in the combo.
        foreach (Device d in Device.sCreateFromDeviceType(Reflection.ImplementorsOf(new Type[] { typeof(Lorletor.Devices.Fire.FireDevice) })))
        {
          mDeviceCache[d.TypeID] = d;
          cboDeviceType.Items.Add(new Option(d.TypeID, d.DeviceTypeName));
        }
      }
      finally
      {
        mIgnore = false;
      }
    }

    public String GetZoneTextSafe(int combinedZone)
    {
      String text;
      if (mZoneText.TryGetValue(combinedZone, out text))
        return text;
      else
        return String.Empty;
    }

    public Boolean HasZoneText(int combinedZone)
    {
      return mZoneText.ContainsKey(combinedZone);
    }

    /// <summary>
    /// Fixes the zone texts only. The zone combo keeps its old text until RefreshZoneFilter is
    /// called.
    /// </summary>
    public void PrioritiseZoneTextForSelectedPanel()
    {
      if (cboPanel.SelectedItem != ANY_PANEL)
      {
        FirePanel p = this.Settings.FindPanel((int)((Option)cboPanel.SelectedItem).Value);
        if (p != null)
          xObtainZoneText(p, true);
      }
      else
      {
        // With "any panel" the map is rebuilt from scratch, with first-panel-wins order, which
        // drops any text that was overwritten earlier.
        mZoneText.Clear();
        foreach (FirePanel p in Settings.EnumerateFirePanels(true))
          xObtainZoneText(p, false);
      }
    }

    /// <summary>
    /// Unknown type IDs get a new placeholder device on each call; it is not cached.
    /// </summary>
    public Device GetDeviceSafe(int id)
    {
      Device d = xGetDevice(id);
      if (d == null)
        d = new Lorletor.Devices.Common.Unknown(0, id);
      return d;
    }

    public Panel GetPanelSafe(int id)
    {
      Panel p = xGetPanel(id);
      if (p == null)
        p = new Lorletor.Panels.Common.Unknown(id);
      return p;
    }

    /// <summary>
    /// Adds or replaces the text in the map only; the combo shows it after RefreshZoneFilter.
    /// </summary>
    public void UpdateZoneText(int combinedZone, String text)
    {
      mZoneText[combinedZone] = text;
    }

    /// <summary>
    /// Keeps the current zone if its key still exists. mIgnore is not set here, so a change in
    /// selection can raise OnFilterChanged.
    /// </summary>
    public void RefreshZoneFilter()
    {
      xFillZoneFilter(null);
    }
    
    public void UpdatePanelText(int address, string text)
    {
      // Replaces every entry whose value equals the address with a freshly formatted Option.
      for (int i = 0; i < cboPanel.Items.Count; i++)
        if ((int)((Option)cboPanel.Items[i]).Value == address)
          cboPanel.Items[i] = new Option(address, String.Format(Resources.TextColonText, address, text));
    }

    #endregion

    #region Private Methods

    private void xObtainZoneText(FirePanel panel, bool overwrite)
    {
      if (overwrite)
      {
        foreach (FireZone z in panel.EnumerateFireZones(true))
          mZoneText[panel.CalculateZone(z)] = z.Text;
      }
      else
      {
        foreach (FireZone z in panel.EnumerateFireZones(true))
        {
          int combinedZone = panel.CalculateZone(z);
          if (!mZoneText.ContainsKey(combinedZone))
            mZoneText.Add(combinedZone, z.Text);
        }
      }
    }

    private void xFillZoneFilter(int? selectedCombinedZone)
    {
      // The old selection is read before Clear, so it can be found again by value among the new
      // entries.
      Option selected = (Option)cboZone.SelectedItem;
      int selectedIndex = -1;

      cboZone.Items.Clear();
      cboZone.Items.Add(ANY_ZONE);

      // SortedDictionary lists zones in ascending combined-zone order.
      foreach (KeyValuePair<int, String> kv in mZoneText)
      {
        int i = cboZone.Items.Add(new Option(kv.Key, String.Format(Resources.TextColonText, kv.Key, kv.Value)));

        // An explicit zone takes precedence over the previous selection. If neither is found, the
        // "any" entry at index 0 is selected.
        if (selectedCombinedZone.HasValue)
        {
          if (selectedCombinedZone.Value == kv.Key)
            selectedIndex = i;
        }
        else if (selected != null && (int)selected.Value == kv.Key)
          selectedIndex = i;
      }

      if (selectedIndex > -1)
        cboZone.SelectedIndex = selectedIndex;
      else
        cboZone.SelectedIndex = 0;
    }

    private Device xGetDevice(int typeID)
    {
      Device d;
      if (mDeviceCache.TryGetValue(typeID, out d))
        return d;
      else
        return null;
    }

    private Panel xGetPanel(int typeID)
    {
      Panel p;
      if (mPanelCache.TryGetValue(typeID, out p))
        return p;
      else
        return null;
    }

    private void xDoDisables()
    {
      if (mEnableOnlyPanel)
      {
        cboDeviceType.Enabled = false;
        cboLoop.Enabled = false;
        cboPanel.Enabled = true;
        cboZone.Enabled = false;
      }
      else
      {
        cboDeviceType.Enabled = true;
        cboLoop.Enabled = true;
        cboPanel.Enabled = true;
        cboZone.Enabled = true;
      }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Forwards the arguments of the combo's event unchanged, with this control as the sender.
    /// </summary>
    private void filter_Changed(object sender, EventArgs e)
    {
      if (mIgnore)
        return;

      if (OnFilterChanged != null)
        OnFilterChanged(this, e);
    }

    #endregion
  }
}
