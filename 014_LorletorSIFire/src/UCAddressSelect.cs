/*
 * Shows a panel, loop and device-address picker, plus an enable check box, bound to either the
 * target or the confirm fields of one FireLoopFCChannel. InitSettings stores the site and channel,
 * then xSetSettings builds a panel→loop→device tree from the site and fills the three combos from
 * it. When the user picks a panel, the loop and address lists are refilled; when they pick a loop,
 * the address list is refilled. Every change is written back into the channel by setting_Changed,
 * which then raises OnSettingsChanged. The mIgnore flag stops the handlers from writing back while
 * the code itself is filling the combos.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorletor.SI.Fire
{
  public partial class UCAddressSelect : UserControl
  {
    /// <summary>
    /// One node of the selection tree, keyed by its number in the parent's Subs. The root holds
    /// panels, each panel holds loops, and each loop holds devices.
    /// </summary>
    public class Selectable
    {
      public readonly int Number;
      public readonly string Display;
      public readonly SortedList<int, Selectable> Subs = new SortedList<int, Selectable>();

      public Selectable(int number, string display)
      {
        Number = number;
        Display = display;
      }
    };

    /// <summary>
    /// Called with the channel after each change the user makes, once the new values have been
    /// written into it.
    /// </summary>
    public DlgFanController.SETTINGEVENT OnSettingsChanged;

    private Config.SISettings.FireSite mSiteSettings;
    private Config.SISettings.FireLoopFCChannel mSettings;
    /// <summary>
    /// When true, the control reads and writes the Target* fields; when false, it uses the Confirm*
    /// fields.
    /// </summary>
    private bool mTargetMode;
    /// <summary>
    /// Root of the selection tree. Its own number and text are not shown anywhere.
    /// </summary>
    private Selectable mPanels = new Selectable(0, String.Empty);
    /// <summary>
    /// Set while the combos are being filled in code, so the change handlers return at once.
    /// </summary>
    private bool mIgnore = false;

    public string CheckName { get { return chkEnabled.Text; } set { chkEnabled.Text = value; } }
    public Config.SISettings.FireLoopFCChannel Settings { get { return mSettings; } }
    public Config.SISettings.FireSite SiteSettings { get { return mSiteSettings; } }

    public UCAddressSelect()
    {
      InitializeComponent();
      lblPanel.Text = Utils.Translations.Format(lblPanel.Text);
    }

    /// <summary>
    /// Must be called before the control is used, because the handlers dereference mSettings and
    /// mSiteSettings.
    /// </summary>
    public void InitSettings(bool targetMode, Config.SISettings.FireSite site, Config.SISettings.FireLoopFCChannel settings, DlgFanController.SETTINGEVENT onSettingsChanged)
    {
      mTargetMode = targetMode;
      mSiteSettings = site;
      mSettings = settings;
      OnSettingsChanged = onSettingsChanged;

      xSetSettings();
    }

    private void xSetSettings()
    {
      try
      {
        // The flag is cleared in finally, so the handlers work again even if filling throws.
        mIgnore = true;

        cboPanel.Items.Clear();
        cboLoop.Items.Clear();
        cboAddress.Items.Clear();

        int panel;
        int loop;
        int address;

        if (mTargetMode)
        {
          chkEnabled.Checked = mSettings.UseTarget;
          panel = mSettings.TargetPanel;
          loop = mSettings.TargetLoop;
          address = mSettings.TargetAddress;
        }
        else
        {
          chkEnabled.Checked = mSettings.UseConfirm;
          panel = mSettings.ConfirmPanel;
          loop = mSettings.ConfirmLoop;
          address = mSettings.ConfirmAddress;
        }

        foreach (Config.SISettings.FirePanel p in mSiteSettings.EnumerateFirePanels(true))
        {
          foreach (Config.SISettings.FireLoop l in p.EnumerateFireLoops(true))
          {
            foreach (Config.SISettings.FireDevice d in l.EnumerateFireDevices(true))
            {
              // In target mode a device is listed only if it has outputs, or if its TypeID is 21.
              // In confirm mode it is listed only if it has inputs.
              if (mTargetMode && d.Outputs.Count == 0 && d.TypeID != 21)
                continue;
              else if (!mTargetMode && d.Inputs.Count == 0)
                continue;

              Selectable selPanel;
              // A panel or loop node is made only on its first device that passes the filter, so
              // panels and loops with no usable device never appear.
              if (!mPanels.Subs.TryGetValue(p.Address, out selPanel))
              {
                selPanel = new Selectable(p.Address, String.Format(Properties.Resources.TextColonText, p.Address, p.Text));
                mPanels.Subs.Add(p.Address, selPanel);
              }

              Selectable selLoop;
              if (!selPanel.Subs.TryGetValue(l.Number, out selLoop))
              {
                selLoop = new Selectable(l.Number, String.Format(Properties.Resources.LoopNumber, l.Number));
                selPanel.Subs.Add(l.Number, selLoop);
              }

              // Assigns by indexer instead of calling Add, so a repeated device address replaces
              // the earlier entry instead of throwing.
              selLoop.Subs[d.Address] = new Selectable(d.Address, String.Format(Properties.Resources.TextColonText, d.Address, d.Text));
            }
          }
        }

        foreach (Selectable p in mPanels.Subs.Values)
        {
          int pIndex = cboPanel.Items.Add(new Utils.XML.Option(p.Number, p.Display));
          // Selects the stored value if it is present. If it is not, nothing is selected, and the
          // loop and address lists below stay empty.
          if (p.Number == panel)
            cboPanel.SelectedIndex = pIndex;
        }

        if (cboPanel.SelectedItem != null)
        {
          Selectable selPanel = mPanels.Subs[(int)((Utils.XML.Option)cboPanel.SelectedItem).Value];

          foreach (Selectable l in selPanel.Subs.Values)
          {
            int lIndex = cboLoop.Items.Add(new Utils.XML.Option(l.Number, l.Display));
            if (l.Number == loop)
              cboLoop.SelectedIndex = lIndex;
          }

          if (cboLoop.SelectedItem != null)
          {
            // Looks the loop up under the panel picked above. For example, stored panel 2 and loop
            // 3 list the devices of mPanels.Subs[2].Subs[3].
            foreach (Selectable d in selPanel.Subs[(int)((Utils.XML.Option)cboLoop.SelectedItem).Value].Subs.Values)
            {
              int dIndex = cboAddress.Items.Add(new Utils.XML.Option(d.Number, d.Display));
              if (d.Number == address)
                cboAddress.SelectedIndex = dIndex;
            }
          }
        }
      }
      finally
      {
        mIgnore = false;
      }

      // Run after mIgnore is cleared, so the enabled state matches the check box that was just
      // loaded.
      xDoDisables();
    }

    /// <summary>
    /// All six panel, loop and address labels and combos follow the check box.
    /// </summary>
    private void xDoDisables()
    {
      lblPanel.Enabled = chkEnabled.Checked;
      cboPanel.Enabled = chkEnabled.Checked;
      lblLoop.Enabled = chkEnabled.Checked;
      cboLoop.Enabled = chkEnabled.Checked;
      lblAddress.Enabled = chkEnabled.Checked;
      cboAddress.Enabled = chkEnabled.Checked;
    }

    private void setting_Changed(object sender, EventArgs e)
    {
      if (mIgnore)
        return;

      if (mTargetMode)
      {
        mSettings.UseTarget = chkEnabled.Checked;
        // A combo with no selection is stored as 0. For example, a new panel with no loop chosen
        // yet gives loop 0 and address 0.
        mSettings.TargetPanel = cboPanel.SelectedItem == null ? 0 : (int)((Utils.XML.Option)cboPanel.SelectedItem).Value;
        mSettings.TargetLoop = cboLoop.SelectedItem == null ? 0 : (int)((Utils.XML.Option)cboLoop.SelectedItem).Value;
        mSettings.TargetAddress = cboAddress.SelectedItem == null ? 0 : (int)((Utils.XML.Option)cboAddress.SelectedItem).Value;
      }
      else
      {
        mSettings.UseConfirm = chkEnabled.Checked;
        mSettings.ConfirmPanel = cboPanel.SelectedItem == null ? 0 : (int)((Utils.XML.Option)cboPanel.SelectedItem).Value;
        mSettings.ConfirmLoop = cboLoop.SelectedItem == null ? 0 : (int)((Utils.XML.Option)cboLoop.SelectedItem).Value;
        mSettings.ConfirmAddress = cboAddress.SelectedItem == null ? 0 : (int)((Utils.XML.Option)cboAddress.SelectedItem).Value;
      }

      if (OnSettingsChanged != null)
        OnSettingsChanged.Invoke(mSettings);

      xDoDisables();
    }

    /// <summary>
    /// Refills only the loop list, leaving it with no selection. The address list is emptied until
    /// a loop is picked.
    /// </summary>
    private void cboPanel_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (mIgnore)
        return;

      cboLoop.Items.Clear();
      cboAddress.Items.Clear();

      if (cboPanel.SelectedItem != null)
      {
        Selectable selPanel = mPanels.Subs[(int)((Utils.XML.Option)cboPanel.SelectedItem).Value];

        foreach (Selectable l in selPanel.Subs.Values)
          cboLoop.Items.Add(new Utils.XML.Option(l.Number, l.Display));
      }

      // Writes the new panel into the settings at once, with loop and address stored as 0.
      setting_Changed(null, null);
    }

    private void cboLoop_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (mIgnore)
        return;

      cboAddress.Items.Clear();

      // Both combos are checked because the panel list can be left with no selection by
      // xSetSettings.
      if (cboPanel.SelectedItem != null && cboLoop.SelectedItem != null)
      {
        Selectable panel = mPanels.Subs[(int)((Utils.XML.Option)cboPanel.SelectedItem).Value];
        Selectable loop = panel.Subs[(int)((Utils.XML.Option)cboLoop.SelectedItem).Value];

        foreach (Selectable d in loop.Subs.Values)
          cboAddress.Items.Add(new Utils.XML.Option(d.Number, d.Display));
      }

      setting_Changed(null, null);
    }
  }
}
