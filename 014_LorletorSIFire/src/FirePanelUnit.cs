/*
 * Acts as the tree node for one fire panel in a site. It builds the panel's editing control, its
 * child loop and zone-group nodes, its menu and toolbar entries, its reports, and the serial
 * transfer that sends its configuration. When IsNoneEditable is true, most of these return
 * nothing. Sanity checks go through the static sPerformSanityCheck, which runs the fire test set
 * and then the loop calculation check into one error list. Sending runs that check and may ask the
 * user whether to include data from the PC.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Lorletor.SI.Config;
using static Lorletor.SI.Config.SISettings;
using Lorletor.SI.Common;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using System.Windows.Forms;
using Lorletor.SI.Fire.Properties;

namespace Lorletor.SI.Fire
{
public class FirePanelUnit : PanelUnit
{
  /// <summary>
  /// Owner window for every message box and dialog. It is set by CreatePanel and by each Create...
  /// menu or button builder, whichever ran last, and stays null until one of them runs.
  /// </summary>
  private Form                      mParentForm;
  private readonly FirePanel        mSettings;
  private readonly FireSiteUnit     mSiteUnit;
  /// <summary>
  /// Control returned by the most recent CreatePanel call.
  /// </summary>
  private UCFirePanel               mLastCreatePanel = null;

  public override bool SupportsSend 
  {
    get { return !IsNoneEditable; }
  }

  public override string Title
  {
    get
    {
      return TitleWithAddress;
    }
  }
  public FirePanel Settings { get { return mSettings; } }
  /// <summary>
  /// Any one of the three conditions is enough to make the panel read-only here.
  /// </summary>
  public bool IsNoneEditable { get { return IsNetPresenceOnly || !IsEditableBySiteInstaller || IsUnknownType; } }

  public UCFirePanel LastCreatedPanel
  {
    get
    {
      return mLastCreatePanel;
    }
  }
  new public FireSiteUnit SiteUnit
  {
    get
    {
      return mSiteUnit;
    }
  }
  public override Color? BackColor
  {
    get
    {
      // Flags an address clash: if two panels in the site share address 3, the count is 2, 1 < 2
      // holds, and the node turns red.
      if (1 < mSiteUnit.Settings.CountPanelAddresses(this.mSettings.Address))
        return Color.Red;
      return base.BackColor;
    }
  }
  public static void sPerformSanityCheck(FirePanelUnit unit, List<Config.SanityTests.FoundError> errors, bool forUpload)
  {
    sPerformSanityCheck(unit.Panel, unit.SiteUnit.Settings, unit.Settings, errors, forUpload);
  }
  public static void sPerformSanityCheck(Panels.Common.Panel panel, FireSite siteSettings, FirePanel settings, List<Config.SanityTests.FoundError> errors, bool forUpload)
  {
    // Limits come from Defines. The final label resource depends on AdaptiveEvacMode: emergency
    // lighting modules when it is set, sounders otherwise.
    var Test = new Config.SanityTests.Fire(   siteSettings, 
                                              Defines.SounderLimit, 
                                              Defines.IOLimit, 
                                              Defines.SounderAndIOLimit, 
                                              Defines.ZoneGroupLimit, 
                                              Defines.AppConfig.AdaptiveEvacMode ? Resources.EmergencyLightingModules : Resources.Sounders );
    errors.AddRange(Test.PerformSanityCheck(panel, settings, forUpload));

    // Appends the loop calculation findings to the same list, after the fire test results.
    PnlLoopCalc.sSanityCheck(panel, siteSettings, settings, null, errors);
  }

  public FirePanelUnit(    Unit             parent, 
                           FirePanel        settings, 
                           Panels.Common.Panel         panel) : base(parent, ((FireSiteUnit) parent).Settings.Floors, settings, panel)
  {
    mSettings  = settings;
    // The parent must be a FireSiteUnit; the same cast in the base call throws on any other parent
    // type.
    mSiteUnit  = (FireSiteUnit) parent;
  }
  override public Control CreatePanel(Form parent, ISettingsIdentifiable subID)
  {
    mParentForm = parent;
    return mLastCreatePanel = new UCFirePanel(parent, this, mSettings);
  }

  override public IEnumerable<Unit> CreateChildren()
  {
    // Non-editable panels get no child nodes.
    if (IsNoneEditable)
    {
      return new Unit[] { };
    }
    var Units = new List<Unit>();

    {
      // fp is null when Panel is not a FireAll panel, so no zone groups node is added in that
      // case.
      Panels.FireAll.FirePanel fp = Panel as Panels.FireAll.FirePanel;
      foreach (FireLoop Loop in mSettings.EnumerateFireLoops(true))
      {
        Units.Add(new FireLoopUnit(this, this, Loop));
      }
      if (fp != null && fp.MaySupportZoneGroups)
        Units.Add(new FireZoneGroupsUnit(this, this, mSettings.ZoneGroups));
    }
    return Units.ToArray();
  }
  public override SerialTransfer CreateSend()
  {
    if (IsNoneEditable)
      return null;
    try
    {
      // Any exception from PrepareForSend is swallowed, and sending continues to the sanity check.
      mSettings.PrepareForSend(mSiteUnit.Settings, Panel);
    }
    catch
    {
    }
    // With Defines.IgnoreErrors set, the check is skipped and sending proceeds whatever the
    // configuration holds.
    if (!Defines.IgnoreErrors && !VerifySanityForSend())
    {
      return null;
    }

    bool FromPC = false;
    // In auto-address mode with empty Data, nothing is sent from the PC. Otherwise the user
    // chooses: Yes sends the PC data, No sends without it, and Cancel or closing the box aborts
    // with null. Outside auto-address mode, PC data is sent only in Data mode.
    if (mSettings.DataMode == PanelDataMode.AutoAddress)
    { if(0 == mSettings.Data.Count )
        FromPC = false;
      else
      switch (MessageBox.Show(mParentForm, Translations.Format(Resources.SendPanelAddDataMsg), Resources.PleaseConfirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
      {
        case DialogResult.Yes:
          FromPC = true;
          break;
        case DialogResult.No:
          FromPC = false;
          break;
        default:
          return null;
      }
    }
    else
      FromPC = (mSettings.DataMode == PanelDataMode.Data);

    return new FireTrans.FireConfigTransfer.Send(Defines.AppVersion, string.Format(Translations.Format(Resources.SendPanelConfigText), Title), mSiteUnit.Settings, mSettings, false, FromPC);
  }
  override public ToolStripItem[] CreateExtraPopupMenuItems(Form parent)
  {
    // Base items come first; the sanity check and text editor entries are appended for editable
    // panels.
    var MenuItems = new List<ToolStripItem>(base.CreateExtraPopupMenuItems(parent));
    mParentForm = parent;
    if (!IsNoneEditable)
    {
      MenuItems.Add(new ToolStripMenuItem(Resources.SanityCheck, Properties.Resources.check16, SanityCheck_Click));
      MenuItems.Add(new ToolStripMenuItem(Resources.TextEditor, Properties.Resources.pencelpaper16, TextEditor_Click));
    }
    return MenuItems.ToArray();
  }
  override public ToolStripItem[] CreateExtraCommands(Form parent)
  {
    var Buttons = new List<ToolStripItem>(base.CreateExtraCommands(parent));
    mParentForm = parent;
    if (!IsNoneEditable)
    {
      Buttons.Add(new ToolStripMenuItem(Resources.SanityCheck, Properties.Resources.check16, SanityCheck_Click));
      Buttons.Add(new ToolStripMenuItem(Resources.TextEditor, Properties.Resources.pencelpaper16, TextEditor_Click));
    }
    return Buttons.ToArray();
  }
  override public ToolStripItem[] CreateExtraMainButtons(Form parent)
  {
    // Main buttons add only the sanity check, using the 32-pixel icon.
    var Buttons = new List<ToolStripItem>(base.CreateExtraMainButtons(parent));
    mParentForm = parent;
    if (!IsNoneEditable)
    {
      Buttons.Add(new ToolStripButton(Resources.SanityCheck, Properties.Resources.check32, SanityCheck_Click));
    }
    return Buttons.ToArray();
  }
  override public UnitReport[] CreateSupportedReports(bool thisUnitOnly)
  {
    if(IsNoneEditable)
      return new UnitReport[] { };

    var panelReports = base.CreateSupportedReports(thisUnitOnly);
    // The parent's reports are requested even when thisUnitOnly means they are not used.
    var summaryReports = Parent.CreateSupportedReports(false);
    List<UnitReport> reports = new System.Collections.Generic.List<UnitReport>();

    if (!thisUnitOnly && summaryReports != null)
      reports.AddRange(summaryReports);

    if (panelReports != null)
      reports.AddRange(panelReports);

    // A FireReport for this panel's address is always the last entry.
    reports.Add(new FireReport(mSiteUnit.Settings, mSettings.Address, null, null));

    return reports.ToArray();
  }

  //----------------utility functions-------------------

  public void TextEditor_Click(Object sender, EventArgs e)
  {
    // The dialog edits a clone, so Cancel leaves the site settings untouched. On accept the result
    // is copied back, the site is selected, its children are rebuilt, and this panel is reselected
    // so the tree reflects the new settings.
    using (var Dlg = new DlgTextManager(this, mSiteUnit.Settings.Clone() as FireSite, mSettings.Address, null, null))
    {
      if (Dlg.ShowDialog(mParentForm) == DialogResult.Cancel)
        return;
      mSiteUnit.Settings.CopyFrom(Dlg.Settings);
      mSiteUnit.SelectUnit(mSiteUnit.ID, null);
      mSiteUnit.RefreshChildrenReq();
      mSiteUnit.SelectUnit(ID, null);
    }
  }

  public void SanityCheck_Click(Object sender, EventArgs e)
  {
    var Errors = new List<Config.SanityTests.FoundError>();
    PerformSanityCheck(Errors);
    // Warnings count too: any finding opens the error list instead of the success message.
    if (0 < Errors.Count)
    {
      using (var Form = new DlgErrorChecks(mSiteUnit.Settings.Name, Errors))
      {
        Form.ShowDialog(mParentForm);
      }
    }
    else
      MessageBox.Show(mParentForm, Resources.NoProblems, Resources.SanityCheckSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
  } // SanityCheck_Click

  /// <summary>
  /// Returns true when there are no findings, or only warnings and the user presses OK. If any
  /// error is found, a warning box and then the error list are shown and the method returns false.
  /// Warnings followed by Cancel also show the list and return false.
  /// </summary>
  public bool VerifySanityForSend()
  {
    var Errors = new List<Config.SanityTests.FoundError>();
    FirePanelUnit.sPerformSanityCheck(base.Panel, mSiteUnit.Settings, mSettings, Errors, true);
    if (0 == Errors.Count)
      return true;

    bool HasError = false;
    foreach (Config.SanityTests.FoundError error in Errors)
      if (!error.IsWarning)
      {
        MessageBox.Show(mParentForm, Resources.ErrorsInConfig, Resources.SanityCheckFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        HasError = true;
        break;
      }
    if (!HasError)
      if (MessageBox.Show(mParentForm, Translations.Format(Resources.WarningsInConfig), Resources.SanityCheckFailed, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
        return true;
    using (var Form = new DlgErrorChecks(mSiteUnit.Settings.Name, Errors))
    {
      Form.ShowDialog(mParentForm);
    }
    return false;
  }

  override public void PerformSanityCheck(List<Config.SanityTests.FoundError> errors)
  {
    // Runs with forUpload false, unlike VerifySanityForSend, which passes true.
    FirePanelUnit.sPerformSanityCheck(base.Panel, mSiteUnit.Settings, mSettings, errors, false);
  }

  protected override bool xReattachToPanel(Form parent, Control panel)
  {
    // Only an existing UCFirePanel can be rebound to this unit; any other control returns false.
    var P = panel as UCFirePanel;
    if (null == P)
      return false;
    P.Reattach(parent, this, mSettings);
    return true;

  }

}
}
