/*
 * Main window that holds one SISettingsZip configuration, shows it as a tree of Unit objects, and
 * hosts the panel, toolbar buttons, menus and reports that the selected unit supplies. New, open
 * and save go through xNew, xLoad and xSave, which rebuild the root unit, take a clone as the
 * unchanged snapshot and refresh the tree and status. Selecting a tree node sets mSelectedUnit,
 * and xUpdateForSelectedUnit then tears down and re-creates every unit-specific item. Units call
 * back through the ActionHandler delegates to refresh nodes, select items, lock the panel or start
 * serial transfers. A one-second timer polls the status, and the change check it runs also drives
 * periodic recovery saves.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.Gfx;
using Lorletor.Utils.XML;

namespace Lorletor.SI.UI
{
  public partial class DlgMain : Form
  {
    /// <summary>
    /// Maximum length of a title shown in a tree node, the window caption or the status bar; longer
    /// text goes through TruncateString.
    /// </summary>
    private const int MAX_SITENAME_DISPLAY = 40;

    /// <summary>
    /// Minimum number of seconds between two recovery saves in xDoAutoRecoverySaveIfReq.
    /// </summary>
    private const int AUTO_RECOVERY_SAVE_SECS = 60;

    /// <summary>
    /// Collects menu items, images and panel controls that are removed at run time, so they are
    /// disposed later rather than while their events may still be running; it is disposed itself on
    /// close.
    /// </summary>
    protected readonly DelayedDisposer mDisposer = new DelayedDisposer();

    private RootUnit mRoot;

    private SISettingsZip mSettings;

    /// <summary>
    /// Snapshot cloned after each load, new or save; SettingsChanged compares the live settings
    /// against it with Equals.
    /// </summary>
    private SISettingsZip mSettingsOrig;

    /// <summary>
    /// Reset to zero on load, new and save, and set to the settings' change count after each
    /// successful recovery save.
    /// </summary>
    private int mSettingsChangeCount;

    private string mLastAction = Properties.Resources.Welcome;

    private List<ToolStripItem> mExtraMainButtons = new List<ToolStripItem>();

    private List<ToolStripItem> mExtraTreeButtons = new List<ToolStripItem>();

    private List<ToolStripItem> mExtraCommands = new List<ToolStripItem>();

    private List<ToolStripItem> mExtraTools = new List<ToolStripItem>();

    /// <summary>
    /// Maps each unit icon to its key in ilTree, so units that share the same Image object share
    /// one image list entry.
    /// </summary>
    private Dictionary<Image, string> mImageMap = new Dictionary<Image, string>();

    /// <summary>
    /// Next numeric key to hand out for ilTree; it restarts at zero whenever the tree is rebuilt.
    /// </summary>
    private int mTreeImageIDCount;

    private TreeNode mSelectedNode;

    /// <summary>
    /// Sub-item to open in the next panel created for the selected unit; it is passed to
    /// CreatePanel once and then cleared.
    /// </summary>
    private ISettingsIdentifiable mSelectUnitSub;

    private Unit mSelectedUnit;

    /// <summary>
    /// Nearest SiteUnit at or above the selected unit, as found by xCalcParentUnitsOfSelected, or
    /// null if there is none.
    /// </summary>
    private SiteUnit mSelectedUnitSiteUnit;

    /// <summary>
    /// File given to the constructor; DlgMain_Load opens it only if it exists and otherwise starts
    /// a new configuration.
    /// </summary>
    private string mAutoLoadFile;

    /// <summary>
    /// While true, selection changes keep the current right-hand panel instead of disposing and
    /// re-creating it.
    /// </summary>
    private bool mPanelLocked;

    /// <summary>
    /// Only the first instance shows license warnings and offers unsaved recovery files in
    /// DlgMain_Shown.
    /// </summary>
    private bool mIsFirstInstance;

    /// <summary>
    /// Set by xRefreshChildrenReq so that selection changes during a partial tree rebuild do not
    /// rebuild the Tools menu each time.
    /// </summary>
    private bool mIgnoreRebuildToolsMenu;

    /// <summary>
    /// Routes requests from units back to this form; its delegates are assigned in the constructor.
    /// </summary>
    private ActionHandler mHandler = new ActionHandler();

    /// <summary>
    /// Starting at MinValue means the first detected change triggers a recovery save straight away.
    /// </summary>
    private DateTime mLastRecoverySave = DateTime.MinValue;

    /// <summary>
    /// True when there are live settings that differ from the snapshot. If there is no snapshot, it
    /// counts as changed. A detected change also calls xDoAutoRecoverySaveIfReq, so this getter,
    /// polled each second through xUpdateStatus, is what paces recovery saves.
    /// </summary>
    public bool SettingsChanged
    {
      get
      {
        if (mSettings == null)
        {
          return false;
        }
        if (mSettingsOrig == null)
        {
          return true;
        }
        if (mSettings.Equals(mSettingsOrig))
        {
          return false;
        }
        xDoAutoRecoverySaveIfReq();
        return true;
      }
    }

    /// <summary>
    /// Save As is offered whenever a configuration is open, changed or not.
    /// </summary>
    public bool Saveable { get { return mSettings != null; } }

    /// <summary>
    /// Shows msg in a modal error box owned by parent.
    /// </summary>
    public static void sPrintError(Control parent, string msg)
    {
      MessageBox.Show(parent, msg, Properties.Resources.GeneralError,
        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    public static void sPrintError(Control parent, Exception ex)
    {
      sPrintError(parent, ex.Message);
    }

    /// <summary>
    /// Units created later receive mHandler, so every delegate is assigned here before any
    /// configuration is loaded in DlgMain_Load.
    /// </summary>
    public DlgMain(string loadFile, bool isFirstInstance)
    {
      mAutoLoadFile = loadFile;
      mIsFirstInstance = isFirstInstance;
      InitializeComponent();

      // Add, delete, report, retrieve and send reuse the click handlers; xContainsUnit lets them
      // accept a Unit as sender as well as a control.
      mHandler.OnAdd = tsbAdd_Click;
      mHandler.OnDelete = tsbDelete_Click;
      mHandler.OnReport = report_Clicked;
      mHandler.OnRetrieve = tsmRetrieve_Click;
      mHandler.OnSend = tsmSend_Click;
      mHandler.OnDeviceSizeViewChange = xChangeLoopSize;
      mHandler.OnRefreshAllReq = xRefreshAllReq;
      mHandler.OnRefreshChildrenReq = xRefreshChildrenReq;
      mHandler.OnZonesChanged = xZonesChanged;
      mHandler.OnRefreshUnit = xRefreshUnit;
      mHandler.OnRefreshSelectedPanel = xRefreshCurrentPanel;
      mHandler.OnRefreshUnits = xRefreshUnits;
      mHandler.OnTransferSendRequired = xHandleSend;
      mHandler.OnSelectUnit = xSelectTreeItem;
      mHandler.OnGetLogo64 = xGetLogo64;
      mHandler.OnGetLogo128 = xGetLogo128;
      mHandler.OnGetLogo256 = xGetLogo256;
      mHandler.OnGetCompanyLogoBig = xGetCompanyLogoBig;
      mHandler.OnGetCompanyLogoSmall = xGetCompanyLogoSmall;
      mHandler.OnGetButtonMenuBackImg = xGetButtonMenuBackImg;
      mHandler.OnGetDropMenuBackImg = xGetDropMenuBackImg;
      mHandler.OnGetTopRightBackImg = xGetTopRightBackImg;
      mHandler.OnGetStatusBackImg = xGetStatusBackImg;
      mHandler.OnGetSettings = xGetSettings;
      mHandler.OnLockCurrentPanel = xLockPanel;
      mHandler.OnUnlockCurrentPanel = xUnlockPanel;

      // The top table stays left to right, while the menu and toolbar follow the form's
      // RightToLeft setting.
      tlpTop.RightToLeft = RightToLeft.No;
      mnuMain.RightToLeft = RightToLeft;
      tsMain.RightToLeft = RightToLeft;
      mnuMain.Renderer = new Utils.MenuStrip(mnuMain.Items);
      tsMain.Renderer = new BordlessToolStrip();
      tsTree.Renderer = new BordlessToolStrip();
      BackColor = Defines.BACKGROUND;
      tsTree.BackColor = Defines.BACKGROUND;

      // The Import menu item is shown only when at least one registered site generator supports an
      // import.
      bool anyImports =
        DlgImportFile.sAnySupportedImports(Program.sSiteGenerators.ToArray());
      importToolStripMenuItem.Visible = anyImports;

      xUpdateBranding();
      xSettingsChanged();
      xUpdateStatus();
      xRefreshRecentlyOpened();
      tsmSend.Text = tsmSend.Text.Format();
      tsmRetrieve.Text = tsmRetrieve.Text.Format();
    }

    /// <summary>
    /// Rebuilds the extra Tools menu items. If the selection is not a SiteUnit, the items of a site
    /// come first: the selection's own site, else the first site in the configuration, else a
    /// default unit from the first generator. The selected unit's own items follow. Each group gets
    /// its own separator, and only if it has items.
    /// </summary>
    private void xRebuildToolsMenu()
    {
      if (mIgnoreRebuildToolsMenu)
      {
        return;
      }
      // Old items go to the disposer and are removed, so nothing from an earlier selection
      // remains.
      mDisposer.AddAll(mExtraTools);
      foreach (var item in mExtraTools)
      {
        tsmTools.DropDownItems.Remove(item);
      }
      mExtraTools.Clear();
      if (!(mSelectedUnit is SiteUnit))
      {
        Unit forTool = null;
        if (mSelectedUnitSiteUnit != null)
        {
          forTool = mSelectedUnitSiteUnit;
        }
        else
        {
          var firstSite = mSettings.Configuration.EnumerateSites().FirstOrDefault();
          if (firstSite != null)
          {
            forTool = xFindUnit(firstSite);
          }
          if (forTool == null)
          {
            var giveSiteType = Program.sSiteGenerators.FirstOrDefault();
            if (giveSiteType != null)
            {
              forTool = giveSiteType.GetDefaultUnit(mHandler);
            }
          }
        }
        if (forTool != null)
        {
          var siteExtras = forTool.CreateExtraTools(this);
          if (siteExtras.Length > 0)
          {
            var sepSite = new ToolStripSeparator();
            mExtraTools.Add(sepSite);
            tsmTools.DropDownItems.Add(sepSite);
          }
          foreach (var extra in siteExtras)
          {
            mExtraTools.Add(extra);
            tsmTools.DropDownItems.Add(extra);
          }
        }
      }
      if (mSelectedUnit != null)
      {
        var extras = mSelectedUnit.CreateExtraTools(this);
        if (extras.Length > 0)
        {
          var sep = new ToolStripSeparator();
          mExtraTools.Add(sep);
          tsmTools.DropDownItems.Add(sep);
        }
        foreach (var extra in extras)
        {
          mExtraTools.Add(extra);
          tsmTools.DropDownItems.Add(extra);
        }
      }
    }

    /// <summary>
    /// Walks from the selected unit up through Parent; the first SiteUnit met, which may be the
    /// unit itself, is kept, and later ancestors do not replace it.
    /// </summary>
    private void xCalcParentUnitsOfSelected()
    {
      mSelectedUnitSiteUnit = null;
      if (mSelectedUnit != null)
      {
        for (var p = mSelectedUnit; p != null; p = p.Parent)
        {
          if (mSelectedUnitSiteUnit == null)
          {
            mSelectedUnitSiteUnit = p as SiteUnit;
          }
        }
      }
    }

    /// <summary>
    /// Disposes the current settings; callers assign a new object right after.
    /// </summary>
    private void xCleanupSettings()
    {
      if (mSettings != null)
      {
        mSettings.Dispose();
        mSettings = null;
        mSettingsChangeCount = 0;
      }
    }

    /// <summary>
    /// Draws the company logo onto the top-right background image and applies the branding images
    /// to the status strip, toolbar and menu.
    /// </summary>
    private void xUpdateBranding()
    {
      var topRightBackImg = Defines.Branding.TopRightBackImg;
      var logo = Defines.Branding.CompanyLogoTopRight;
      Defines.Branding.RendLogoOntoTopRight(topRightBackImg, logo);
      pbTopRightLogo.Image = topRightBackImg;
      statusStrip1.BackgroundImage = Defines.Branding.StatusBackImg;
      tsMain.BackgroundImage = Defines.Branding.ButtonMenuBackImg;
      mnuMain.BackgroundImage = Defines.Branding.DropMenuBackImg;
    }

    private Image xGetLogo64() { return Defines.Branding.Product.ProductLogo64; }

    private Image xGetLogo128() { return Defines.Branding.Product.ProductLogo128; }

    private Image xGetLogo256() { return Defines.Branding.Product.ProductLogo256; }

    private Image xGetCompanyLogoSmall() { return Defines.Branding.CompanyLogoSmall; }

    private Image xGetCompanyLogoBig() { return Defines.Branding.CompanyLogoBig; }

    private Image xGetButtonMenuBackImg() { return Defines.Branding.ButtonMenuBackImg; }

    private Image xGetDropMenuBackImg() { return Defines.Branding.DropMenuBackImg; }

    private Image xGetStatusBackImg() { return Defines.Branding.StatusBackImg; }

    private Image xGetTopRightBackImg() { return Defines.Branding.TopRightBackImg; }

    /// <summary>
    /// Callers need an open configuration, since mSettings is dereferenced without a check.
    /// </summary>
    private SISettings xGetSettings() { return mSettings.Configuration; }

    /// <summary>
    /// A new RootUnit is bound to the current settings and handler, and every site type in
    /// Program.sSites is registered on it; this runs after each load or new.
    /// </summary>
    private void xCreateRoot()
    {
      mRoot = new RootUnit(mSettings, mHandler);
      foreach (var type in Program.sSites)
      {
        mRoot.RegisterSiteType(type);
      }
    }

    /// <summary>
    /// Reads the file into a fresh settings object first; the current one is cleaned up only once
    /// the load has succeeded, so a failed open keeps the old configuration.
    /// </summary>
    private void xLoad(string file)
    {
      try
      {
        var cfg = new SISettingsZip(Defines.AppZipDataDir);
        cfg.Load(file, false, true, null);
        xCleanupSettings();
        mSettings = cfg;

        xCreateRoot();
        // The clone taken right after loading becomes the baseline, and change counts are reset,
        // so a freshly opened file reads as unchanged.
        mSettingsOrig = mSettings.Clone() as SISettingsZip;
        mSettings.ResetAllChangeCounts();
        mSettingsChangeCount = 0;

        // Selection state is cleared before the tree is rebuilt, because the old units no longer
        // belong to the new settings.
        mSelectedUnit = null;
        xCalcParentUnitsOfSelected();
        mSelectedNode = null;
        mSelectUnitSub = null;
        xSettingsChanged();

        mLastAction = Properties.Resources.Opened;
        lblFile.Text = mSettings.SaveLocation;

        SettingsApp<UIData>.sDefault.AddOpened(file);
        xRefreshRecentlyOpened();

        xRefreshTree();
        xUpdateStatus();
        // Selecting the root raises AfterSelect, which builds the panel and buttons for it.
        xSelectTreeItem(mRoot.ID, null);
        // FirstDisplayChecks runs on every unit in the tree only after the tree and selection
        // exist.
        foreach (var u in xGetAllUnits())
        {
          u.FirstDisplayChecks(this);
        }
      }
      catch (Exception ex)
      {
        // For an .sdf or .mdb extension the error text is replaced with a prompt to use import; an
        // error while reading the extension keeps the original message.
        var msg = ex.Message;
        try
        {
          var fi = new FileInfo(file);
          var ext = fi.Extension;
          if (ext.EqualsI(".sdf") || ext.EqualsI(".mdb"))
          {
            msg = Properties.Resources.PleaseImportMsg;
          }
        }
        catch
        {
        }
        xPrintError(msg);
        xRefreshTree();
        xUpdateStatus();
      }
    }

    /// <summary>
    /// With a null file the user picks a path, and cancelling returns false without saving. After a
    /// successful save a new snapshot is cloned and change counts are reset, so SettingsChanged
    /// becomes false. Failures show the message and return false, which lets xTryClearSettings stop
    /// a close.
    /// </summary>
    private bool xSave(string file)
    {
      if (file == null)
      {
        using (var sfd = new SaveFileDialog())
        {
          sfd.FileName = "";
          sfd.Filter = string.Format(Properties.Resources.FileDialogFilterCompanyProductSave,
            Defines.Branding.CompanyTitle, Defines.Branding.Product.ProductTitle);
          if (sfd.ShowDialog(this) == DialogResult.OK)
          {
            file = sfd.FileName;
          }
          else
          {
            return false;
          }
        }
      }

      try
      {
        mSettings.Save(file);
        mSettingsOrig = mSettings.Clone() as SISettingsZip;
        mSettings.ResetAllChangeCounts();
        mSettingsChangeCount = 0;

        mLastAction = Properties.Resources.Saved;
        lblFile.Text = mSettings.SaveLocation;

        // The saved path, not the argument, goes into the recent list, so a Save As records the
        // new location.
        SettingsApp<UIData>.sDefault.AddOpened(mSettings.SaveLocation);
        xRefreshRecentlyOpened();
        xUpdateStatus();
        return true;
      }
      catch (Exception ex)
      {
        xPrintError(ex.Message);
        xUpdateStatus();
        return false;
      }
    }

    /// <summary>
    /// Follows the same order as a successful xLoad: replace the settings, build the root, take the
    /// snapshot, clear the selection, rebuild the tree and select the root.
    /// </summary>
    private void xNew()
    {
      xCleanupSettings();
      mSettings = new SISettingsZip(Defines.AppZipDataDir);
      mSettings.New();

      xCreateRoot();
      mSettingsOrig = mSettings.Clone() as SISettingsZip;
      mSettings.ResetAllChangeCounts();
      mSettingsChangeCount = 0;

      mSelectedUnit = null;
      xCalcParentUnitsOfSelected();
      mSelectedNode = null;
      mSelectUnitSub = null;
      xSettingsChanged();

      mLastAction = Properties.Resources.CreatedNew;
      lblFile.Text = string.Empty;
      xRefreshTree();
      xUpdateStatus();
      xSelectTreeItem(mRoot.ID, null);
    }

    private void xSettingsChanged() { }

    private void xPrintError(string msg) { sPrintError(this, msg); }

    private void xPrintError(Exception ex) { sPrintError(this, ex); }

    /// <summary>
    /// Controls that implement IRequireCleanup get Cleanup before all panel controls are handed to
    /// the disposer and removed.
    /// </summary>
    private void xDisposePanel()
    {
      foreach (var cIter in scMain.Panel2.Controls)
      {
        var cont = cIter as Control;
        var reqCleanup = cont as IRequireCleanup;
        if (reqCleanup != null)
        {
          reqCleanup.Cleanup();
        }
      }
      mDisposer.AddAll(scMain.Panel2.Controls);
      scMain.Panel2.Controls.Clear();
    }

    /// <summary>
    /// Removes everything that xUpdateForSelectedUnit added, from toolbars, the tree strip, the
    /// Commands and Tools menus and the report submenu. The right-hand panel is left alone while it
    /// is locked.
    /// </summary>
    private void xDisposeDynamics()
    {
      mDisposer.AddAll(mExtraMainButtons);
      foreach (var item in mExtraMainButtons)
      {
        tsMain.Items.Remove(item);
      }
      mExtraMainButtons.Clear();
      mDisposer.AddAll(mExtraTreeButtons);
      foreach (var item in mExtraTreeButtons)
      {
        tsTree.Items.Remove(item);
      }
      mExtraTreeButtons.Clear();
      mDisposer.AddAll(mExtraCommands);
      foreach (var item in mExtraCommands)
      {
        tsmCommands.DropDownItems.Remove(item);
      }
      mExtraCommands.Clear();
      mDisposer.AddAll(mExtraTools);
      foreach (var item in mExtraTools)
      {
        tsmTools.DropDownItems.Remove(item);
      }
      mExtraTools.Clear();
      if (!mPanelLocked)
      {
        xDisposePanel();
      }
      mDisposer.AddAll(tsmGenReport.DropDownItems);
      tsmGenReport.DropDownItems.Clear();
    }

    /// <summary>
    /// Runs on every selection change. Unit-specific items are discarded, the selected unit is
    /// stored in the Tag of the shared add, delete, send and retrieve buttons, and new buttons,
    /// commands, tools, reports and the panel are requested from the unit. Enabled states are
    /// updated at the end.
    /// </summary>
    private void xUpdateForSelectedUnit()
    {
      xDisposeDynamics();
      if (mSelectedUnit != null)
      {
        tsbAdd1.Tag = tsbAdd2.Tag = mSelectedUnit;
        tsbDelete1.Tag = tsbDelete2.Tag = mSelectedUnit;

        tsbRetrieve.Tag = mSelectedUnit;
        tsbSend.Tag = mSelectedUnit;
        tsmRetrieve.Tag = mSelectedUnit;
        tsmSend.Tag = mSelectedUnit;
        var extras = mSelectedUnit.CreateExtraMainButtons(this);
        if (extras.Length > 0)
        {
          var sep = new ToolStripSeparator();
          sep.Alignment = ToolStripItemAlignment.Right;
          mExtraMainButtons.Add(sep);
          tsMain.Items.Add(sep);
        }
        // Right-aligned items are laid out from the right edge in collection order, so the list is
        // reversed to show the unit's buttons left to right in the order they were returned.
        var extrasList = new List<ToolStripItem>(extras);
        extrasList.Reverse();
        foreach (var extra in extrasList)
        {
          extra.DisplayStyle = ToolStripItemDisplayStyle.Image;
          extra.Alignment = ToolStripItemAlignment.Right;
          extra.ImageScaling = ToolStripItemImageScaling.None;
          mExtraMainButtons.Add(extra);
          tsMain.Items.Add(extra);
        }

        var extraTree = mSelectedUnit.CreateExtraTreeButtons(this);
        if (extraTree.Length > 0)
        {
          var sep = new ToolStripSeparator();
          mExtraTreeButtons.Add(sep);
          tsTree.Items.Add(sep);
        }
        foreach (var extra in extraTree)
        {
          mExtraTreeButtons.Add(extra);
          tsTree.Items.Add(extra);
        }

        var extraCmd = mSelectedUnit.CreateExtraCommands(this);
        if (extraCmd.Length > 0)
        {
          var sep = new ToolStripSeparator();
          mExtraCommands.Add(sep);
          tsmCommands.DropDownItems.Add(sep);
        }
        foreach (var extra in extraCmd)
        {
          mExtraCommands.Add(extra);
          tsmCommands.DropDownItems.Add(extra);
        }

        xRebuildToolsMenu();

        tsbAdd1.Text = tsbAdd2.Text = mSelectedUnit.AddText;
        if (mSelectedUnit.DefaultChildIcon32 != null)
        {
          tsbAdd1.Image = tsbAdd2.Image = Drawing.sCreateCommandIcon(
            mSelectedUnit.DefaultChildIcon32,
            Properties.Resources.add32);
        }
        else
        {
          tsbAdd1.Image = tsbAdd2.Image = Properties.Resources.add32;
        }
        // The delete buttons take their text from the parent because the parent performs the
        // deletion; the root keeps its old text, and xDoDisablations hides the buttons for it.
        if (mSelectedUnit.Parent != null)
        {
          tsbDelete1.Text = tsbDelete2.Text = mSelectedUnit.Parent.DeleteText;
          tsbDelete1.Image = tsbDelete2.Image = Drawing.sCreateCommandIcon(
            mSelectedUnit.Icon32, Properties.Resources.trash32);
        }
        // Null entries are skipped. The report menu is made visible only once a report is added,
        // and each item keeps its report in Tag for report_Clicked.
        var reports = mSelectedUnit.CreateSupportedReports(false);
        if (reports != null)
        {
          foreach (var report in reports)
          {
            if (report == null)
            {
              continue;
            }
            var item = new ToolStripMenuItem(report.Name, report.Icon16, report_Clicked);
            item.Tag = report;
            tsmGenReport.Visible = true;
            tsmGenReport.DropDownItems.Add(item);
          }
        }
        if (!mPanelLocked)
        {
          xShowUnitsPanel(null);
        }
      }
      xDoDisablations();
    }

    /// <summary>
    /// Rebuilds the recent-files submenu from the app settings. Each item keeps its path in Tag,
    /// which tsmOpen_Click uses to open it directly, and the submenu is disabled when the list is
    /// empty.
    /// </summary>
    private void xRefreshRecentlyOpened()
    {
      mDisposer.AddAll(recentlyOpenedToolStripMenuItem.DropDownItems);
      recentlyOpenedToolStripMenuItem.DropDownItems.Clear();
      foreach (var file in SettingsApp<UIData>.sDefault.RecentOpened)
      {
        var item = new ToolStripMenuItem(
          file, recentlyOpenedToolStripMenuItem.Image);
        item.Tag = file;
        item.Click += tsmOpen_Click;
        recentlyOpenedToolStripMenuItem.DropDownItems.Add(item);
      }
      recentlyOpenedToolStripMenuItem.Enabled = recentlyOpenedToolStripMenuItem.DropDownItems.Count > 0;
    }

    /// <summary>
    /// Save is enabled only for unsaved changes. Add needs SupportsAdd, and delete needs a parent
    /// that allows deleting this child. The separator between them shows if either is visible.
    /// </summary>
    private void xDoDisablations()
    {
      var changed = SettingsChanged;
      tsmSaveAs.Enabled = Saveable;
      tsmSave.Enabled = tsbSave.Enabled = changed;
      var hasAdd = mSelectedUnit != null && mSelectedUnit.SupportsAdd;
      var hasDel =
        mSelectedUnit != null && mSelectedUnit.Parent != null
        && mSelectedUnit.Parent.CanDeleteChild(mSelectedUnit);
      tsbAdd1.Visible = hasAdd;
      tsbAdd2.Visible = hasAdd;
      tsbDelete1.Visible = hasDel;
      tsbDelete2.Visible = hasDel;
      tsbSepAddDelete.Visible = (hasAdd | hasDel);
      tsmRetrieve.Enabled = tsbRetrieve.Enabled = mSelectedUnit != null
                                                  && mSelectedUnit.SupportsRetrieve;
      tsmSend.Enabled = tsbSend.Enabled = mSelectedUnit != null && mSelectedUnit.SupportsSend;
      tsmGenReport.Enabled = mSelectedUnit != null && tsmGenReport.DropDownItems.Count > 0;
      tsmLicense.Enabled = !DlgLicense.TLicenseSecurity.IsLicenseFree;
    }

    /// <summary>
    /// Window title and status show the product or last action, paired with the file name. For
    /// example a save location ending in Plant.siz shows Plant; an unsaved configuration shows the
    /// Unsaved text; names longer than 40 characters are cut. Unsaved changes replace the last
    /// action with the Unsaved text.
    /// </summary>
    private void xUpdateStatus()
    {
      string siteName = null;
      string lastAction = mLastAction;
      if (mSettings != null)
      {
        if (string.IsNullOrEmpty(mSettings.SaveLocation))
        {
          siteName = Properties.Resources.Unsaved;
        }
        else
        {
          siteName = Path.GetFileNameWithoutExtension(mSettings.SaveLocation);
        }
        siteName = siteName.TruncateString(MAX_SITENAME_DISPLAY);
      }
      if (SettingsChanged)
      {
        lastAction = Properties.Resources.Unsaved;
      }
      if (string.IsNullOrEmpty(siteName))
      {
        Text = Defines.Branding.Product.ProductTitle;
        lblStatus.Text = lastAction;
      }
      else
      {
        Text = string.Format(
          Properties.Resources.TextPair, Defines.Branding.Product.ProductTitle, siteName);
        lblStatus.Text = string.Format(
          Properties.Resources.TextPair, lastAction, siteName);
      }
      xDoDisablations();
    }

    /// <summary>
    /// Clears all nodes and tree images. The image list is detached while it is emptied, and the
    /// map and key counter are reset with it, so keys from the old tree cannot point at new images.
    /// </summary>
    private void xRefreshTree()
    {
      tvTree.Nodes.Clear();

      tvTree.ImageList = null;
      mDisposer.AddAll(ilTree.Images);
      ilTree.Images.Clear();
      mImageMap.Clear();
      tvTree.ImageList = ilTree;
      mTreeImageIDCount = 0;

      if (mRoot == null)
      {
        return;
      }
      tvTree.TopNode = xBuildTreeChild(tvTree.Nodes, mRoot);
      xBuildTreeChildren(tvTree.TopNode, mRoot);
      xUpdateStatus();
    }

    /// <summary>
    /// Builds the subtree depth first from the units that CreateChildren returns. A node is
    /// expanded only after its children are added, and only if the unit asks for AutoExpand.
    /// </summary>
    private void xBuildTreeChildren(TreeNode parentNode, Unit parentUnit)
    {
      var children = parentUnit.CreateChildren();
      foreach (var child in children)
      {
        var cNode = xBuildTreeChild(parentNode.Nodes, child);
        xBuildTreeChildren(cNode, child);
      }
      if (parentUnit.AutoExpand && parentNode.Nodes.Count > 0)
      {
        parentNode.Expand();
      }
    }

    private TreeNode xBuildTreeChild(
      TreeNodeCollection siblings, Unit unit)
    {
      var imageKey = xAddTreeImage(unit);

      var node = new TreeNode();
      node.Text = unit.Title.TruncateString(MAX_SITENAME_DISPLAY);
      node.ImageKey = node.SelectedImageKey = imageKey;
      node.Tag = unit;
      if (unit.BackColor.HasValue)
      {
        node.BackColor = unit.BackColor.Value;
      }
      siblings.Add(node);
      return node;
    }

    private void xUpdateTreeNode(TreeNode node, Unit unit)
    {
      var imageKey = xAddTreeImage(unit);
      node.ImageKey = node.SelectedImageKey = imageKey;
      node.Text = unit.Title.TruncateString(MAX_SITENAME_DISPLAY);
      node.Tag = unit;
    }

    private void xAddTreeImage(string imageKey, Unit unit)
    {
      ilTree.Images.Add(imageKey, unit.Icon16);
      mImageMap[unit.Icon16] = imageKey;
    }

    /// <summary>
    /// Returns the existing key for a known icon, or adds the icon under the next counter value.
    /// For example three units where the first two share one Image get keys 0, 0 and 1.
    /// </summary>
    private string xAddTreeImage(Unit unit)
    {
      string imageKey;
      if (mImageMap.TryGetValue(unit.Icon16, out imageKey))
      {
        return imageKey;
      }
      imageKey = mTreeImageIDCount.ToString();
      mTreeImageIDCount++;

      xAddTreeImage(imageKey, unit);
      return imageKey;
    }

    /// <summary>
    /// Returns true if it is fine to discard the current settings. Yes saves to the current
    /// location; when there is none, xSave asks for a path, and cancelling that dialog also returns
    /// false. No discards, and Cancel or any other result aborts.
    /// </summary>
    private bool xTryClearSettings()
    {
      if (!SettingsChanged)
      {
        return true;
      }
      switch (
        MessageBox.Show(this, Properties.Resources.SettingsChangedMsg,
          Properties.Resources.PleaseConfirm,
          MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk))
      {
          case DialogResult.Cancel:
          return false;
        case DialogResult.No:
          return true;
        case DialogResult.Yes:
          return xSave(mSettings.SaveLocation);
        default:
          return false;
      }
    }

    private object xSelectTreeItem(ISettingsIdentifiable settings, ISettingsIdentifiable sub)
    {
      var node = xFindTreeNode(tvTree.Nodes, settings);
      return xSelectTreeItem(node, sub);
    }

    /// <summary>
    /// Setting SelectedNode raises AfterSelect, which reads mSelectUnitSub, so the sub-item is
    /// stored first. A null target clears both.
    /// </summary>
    private object xSelectTreeItem(TreeNode target, ISettingsIdentifiable sub)
    {
      if (target == null)
      {
        mSelectUnitSub = null;
        tvTree.SelectedNode = null;
        return null;
      }
      mSelectUnitSub = sub;
      tvTree.SelectedNode = target;
      return target.Tag;
    }

    private Unit xFindUnit(ISettingsIdentifiable id)
    {
      Unit u;
      xFindTreeNode(tvTree.Nodes, id, out u);
      return u;
    }

    private TreeNode xFindTreeNode(ISettingsIdentifiable id, out Unit unit)
    {
      return xFindTreeNode(tvTree.Nodes, id, out unit);
    }

    private TreeNode xFindTreeNode(ISettingsIdentifiable id)
    {
      return xFindTreeNode(tvTree.Nodes, id);
    }

    private TreeNode xFindTreeNode(TreeNodeCollection nodes, ISettingsIdentifiable id)
    {
      Unit unit;
      return xFindTreeNode(nodes, id, out unit);
    }

    /// <summary>
    /// Depth-first pre-order search through node Tags, returning the first node whose unit matches
    /// id by IsSameID, or null.
    /// </summary>
    private TreeNode xFindTreeNode(
      TreeNodeCollection nodes, ISettingsIdentifiable id,
      out Unit unit)
    {
      unit = null;
      foreach (TreeNode node in nodes)
      {
        unit = (Unit)node.Tag;
        if (unit.ID.IsSameID(id))
        {
          return node;
        }
        var resultNode = xFindTreeNode(node.Nodes, id, out unit);
        if (resultNode != null)
        {
          return resultNode;
        }
      }
      return null;
    }

    /// <summary>
    /// Collects all units in tree pre-order, each node before its children.
    /// </summary>
    private List<Unit> xGetAllUnits()
    {
      var units = new List<Unit>();
      xGetAllUnits(tvTree.Nodes, units);
      return units;
    }

    private void xGetAllUnits(
      TreeNodeCollection nodes, List<Unit> units)
    {
      foreach (TreeNode node in nodes)
      {
        units.Add((Unit)node.Tag);
        xGetAllUnits(node.Nodes, units);
      }
    }

    /// <summary>
    /// Unlike the collection overload, this one includes the starting node's own unit.
    /// </summary>
    private void xGetAllUnits(TreeNode node, List<Unit> units)
    {
      units.Add((Unit)node.Tag);
      foreach (TreeNode child in node.Nodes)
      {
        xGetAllUnits(child, units);
      }
    }

    /// <summary>
    /// The new device cell size is stored both in Defines and in the app settings, and the panel is
    /// rebuilt so it takes effect.
    /// </summary>
    private void xChangeLoopSize(Unit unit, int size)
    {
      Defines.DeviceCellSize =
      SettingsApp<UIData>.sDefault.DeviceCellSize = size;
      xUpdateForSelectedUnit();
    }

    private void xRefreshAllReq(Unit unit)
    {
      xRefreshTree();
    }

    /// <summary>
    /// Rebuilds only the subtree of one unit, or the whole tree if its node is not found. Tools
    /// menu rebuilds are suppressed while children are removed and re-added, since moving the
    /// selection raises AfterSelect. The previous flag value is restored, and the menu is rebuilt
    /// once at the end.
    /// </summary>
    private void xRefreshChildrenReq(Unit unit)
    {
      var doIgnore = mIgnoreRebuildToolsMenu;
      try
      {
        mIgnoreRebuildToolsMenu = true;
        var node = xFindTreeNode(unit.ID);
        if (node == null)
        {
          xRefreshAllReq(unit);
          return;
        }
        
        xDeleteChildren(node);
        xUpdateTreeNode(node, unit);
        xBuildTreeChildren(node, unit);
      }
      finally
      {
        mIgnoreRebuildToolsMenu = doIgnore;
      }

      xRebuildToolsMenu();
    }

    private void xRefreshUnit(Unit unit)
    {
      var node = xFindTreeNode(unit.ID);
      if (node != null)
      {
        xUpdateTreeNode(node, unit);
      }
    }

    private void xRefreshCurrentPanel(Unit unit)
    {
      xUpdateForSelectedUnit();
    }

    /// <summary>
    /// Updates the text and icon of each node found; ids with no node are ignored.
    /// </summary>
    private void xRefreshUnits(ISettingsIdentifiable[] ids)
    {
      foreach (var id in ids)
      {
        Unit unit;
        var node = xFindTreeNode(id, out unit);
        if (node != null)
        {
          xUpdateTreeNode(node, unit);
        }
      }
    }

    /// <summary>
    /// Clears the subtree and moves the selection to the parent, if any, before removing the node.
    /// </summary>
    private void xDeleteNode(TreeNode node)
    {
      xDeleteNodeContents(node);
      if (node.IsSelected && node.Parent != null)
      {
        mSelectUnitSub = null;
        tvTree.SelectedNode = node.Parent;
      }
      // Remove the node (and with it its children) from the tree...
      if (node.Parent != null)
      {
        node.Parent.Nodes.Remove(node);
      }
      else
      {
        tvTree.Nodes.Remove(node);
      }
    }

    private void xDeleteChildren(TreeNode node)
    {
      foreach (TreeNode child in node.Nodes)
      {
        xDeleteNodeContents(child);
      }
      node.Nodes.Clear();
    }

    /// <summary>
    /// Clears children recursively. If the node is selected, the selection moves to its parent so
    /// it does not rest on a removed node.
    /// </summary>
    private void xDeleteNodeContents(TreeNode node)
    {
      foreach (TreeNode child in node.Nodes)
      {
        xDeleteNodeContents(child);
      }
      node.Nodes.Clear();
      if (node.IsSelected && node.Parent != null)
      {
        mSelectUnitSub = null;
        tvTree.SelectedNode = node.Parent;
      }
    }

    /// <summary>
    /// Asks for a port through the settings dialog until one is set or the dialog is cancelled,
    /// which returns false. The chosen port is applied to the transfer.
    /// </summary>
    private bool xSetCommPort(SerialTransfer transfer)
    {
      if (string.IsNullOrEmpty(SettingsApp<UIData>.sDefault.CommPort))
      {
        using (var setDlg = new DlgSettings())
        {
          while (true)
          {
            if (setDlg.ShowDialog(this) != DialogResult.OK)
            {
              return false;
            }
            if (string.IsNullOrEmpty(SettingsApp<UIData>.sDefault.CommPort))
            {
              MessageBox.Show(
                this, Properties.Resources.CommPortReq, Properties.Resources.GeneralError,
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
              SettingsApp<UIData>.sDefault.ApplyToDefines();
              break;
            }
          }
        }
      }
      transfer.SetPort(SettingsApp<UIData>.sDefault.CommPort);
      return true;
    }

    /// <summary>
    /// Runs the transfer in a modal progress dialog; only a Cancel result counts as failure.
    /// </summary>
    private bool xTransfer(SerialTransfer transfer)
    {
      using (
        var transferDlg = new DlgThreadTask(
          transfer.Title, Properties.Resources.serial64, transfer,
          Defines.AppConfig.DebugMode))
      {
        if (transferDlg.ShowDialog(this) == DialogResult.Cancel)
        {
          return false;
        }
      }
      return true;
    }

    private bool xHandleSend(SerialTransfer transfer)
    {
      if (transfer == null)
      {
        return false;
      }
      if (!xSetCommPort(transfer))
      {
        return false;
      }
      return xTransfer(transfer);
    }

    /// <summary>
    /// After a successful transfer the unit processes the received data, errors from that are
    /// shown, and the id it returns, if any, is selected.
    /// </summary>
    private void xHandleRetr(Unit unit, SerialTransfer transfer)
    {
      if (transfer == null)
      {
        return;
      }
      if (!xSetCommPort(transfer))
      {
        return;
      }
      if (!xTransfer(transfer))
      {
        return;
      }

      ISettingsIdentifiable selType;
      try
      {
        selType = unit.HandleRetrieved(transfer);
      }
      catch (Exception ex)
      {
        xPrintError(ex);
        return;
      }

      if (selType != null)
      {
        xSelectTreeItem(selType, null);
      }
    }

    /// <summary>
    /// Resolves the target unit from the Tag of a control, tool strip item or list item, or takes
    /// the sender itself as a Unit when called through mHandler.
    /// </summary>
    private Unit xContainsUnit(object sender)
    {
      var c = sender as Control;
      if (c != null)
      {
        return c.Tag as Unit;
      }
      var i = sender as ToolStripItem;
      if (i != null)
      {
        return i.Tag as Unit;
      }
      var l = sender as ListViewItem;
      if (l != null)
      {
        return l.Tag as Unit;
      }
      return sender as Unit;
    }

    /// <summary>
    /// Writes recovery data at most once per 60 seconds. With the last save at time t, a call at
    /// t+45 s is skipped and one at t+61 s saves. The timestamp is updated before the attempt and
    /// errors are ignored, so a failed save waits a full interval before the next try.
    /// </summary>
    private void xDoAutoRecoverySaveIfReq()
    {
      var count = mSettings.GetChangeCount();
      var now = DateTime.UtcNow;
      if (mSettings == null || mLastRecoverySave.AddSeconds(AUTO_RECOVERY_SAVE_SECS) > now)
      {
        return;
      }
      mLastRecoverySave = now;
      try
      {
        mSettings.UpdateUnzippedXML(true);
        mSettingsChangeCount = count;
      }
      catch
      {
      }
    }

    private void xLockPanel(ISettingsIdentifiable id) { mPanelLocked = true; }

    /// <summary>
    /// Unlocking either builds a fresh panel or offers the existing one to the unit through
    /// xShowUnitsPanel.
    /// </summary>
    private void xUnlockPanel(ISettingsIdentifiable id)
    {
      mPanelLocked = false;
      if (scMain.Panel2.Controls.Count == 0)
      {
        xShowUnitsPanel(null);
      }
      else
      {
        xShowUnitsPanel(scMain.Panel2.Controls[0]);
      }
    }

    /// <summary>
    /// Shows the selected unit's panel in the right pane. With no unit the pane is emptied. With a
    /// null panel, or one the unit cannot reattach to, a new panel is created. A reattached panel
    /// is kept, and any other single control is removed. A control is added only when the pane is
    /// empty, so a reattached panel already in place is not added twice.
    /// </summary>
    private void xShowUnitsPanel(Control panel)
    {
      if (mSelectedUnit == null)
      {
        xDisposePanel();
        return;
      }
      if (panel == null)
      {
        xDisposePanel();
        panel = mSelectedUnit.CreatePanel(this, mSelectUnitSub);
        mSelectUnitSub = null;
      }
      else if (mSelectedUnit.ReattachToPanel(this, panel))
      {
        if (scMain.Panel2.Controls.Count == 1
            && scMain.Panel2.Controls[0] != panel)
        {
          xDisposePanel();
        }
      }
      else
      {
        xDisposePanel();
        panel = mSelectedUnit.CreatePanel(this, mSelectUnitSub);
        mSelectUnitSub = null;
      }
      if (panel != null && scMain.Panel2.Controls.Count == 0)
      {
        panel.Width = scMain.Panel2.Width;
        panel.Height = scMain.Panel2.Height;
        panel.Dock = DockStyle.Fill;
        panel.BackColor = Defines.BACKGROUND;
        scMain.Panel2.Controls.Add(panel);
      }
    }

    private void xZonesChanged(Unit unit) { xZonesChanged(unit, tvTree.Nodes); }

    /// <summary>
    /// Calls HandleZonesChanged on every unit in tree pre-order; each level is copied with ToArray,
    /// so the loop survives changes to the node collection made by a unit.
    /// </summary>
    private void xZonesChanged(Unit unit, TreeNodeCollection nodes)
    {
      foreach (var node in nodes.OfType<TreeNode>().ToArray())
      {
        unit = node.Tag as Unit;
        if (unit != null)
        {
          unit.HandleZonesChanged();
          xZonesChanged(unit, node.Nodes);
        }
      }
    }

    #region Event Handlers

    /// <summary>
    /// Restores the window state and, only in Normal state, the saved position and size; errors are
    /// ignored. Then opens the start file or creates a new configuration.
    /// </summary>
    private void DlgMain_Load(object sender, EventArgs e)
    {
      try
      {
        WindowState = SettingsApp<UIData>.sDefault.GuiWindowState;
        if (WindowState == FormWindowState.Normal)
        {
          Left = SettingsApp<UIData>.sDefault.GuiLeft;
          Width = SettingsApp<UIData>.sDefault.GuiWidth;
          Top = SettingsApp<UIData>.sDefault.GuiTop;
          Height = SettingsApp<UIData>.sDefault.GuiHeight;
        }
        SettingsApp<UIData>.sDefault.ApplyToDefines();
      }
      catch
      {
      }
      if (mAutoLoadFile != null
          && File.Exists(mAutoLoadFile))
      {
        xLoad(mAutoLoadFile);
      }
      else
      {
        xNew();
      }
    }

    /// <summary>
    /// For the first instance only, license warnings are shown and other unsaved recovery sets are
    /// offered. Yes saves the chosen set to a file the user picks, retrying after errors until
    /// success or cancel, then opens it. No marks every set for cleanup. The finally block resets
    /// and disposes all sets on every path.
    /// </summary>
    private void DlgMain_Shown(object sender, EventArgs e)
    {
      if (mIsFirstInstance)
      {
        if (!DlgLicense.TLicenseSecurity.IsLicenseFree)
        {
          DlgLicense.sProcessLicenseWarnings(this);
        }

        var recList = mSettings.FindOtherUnsaved().OfType<SISettingsZip>().ToList();
        if (recList.Count > 0)
        {
          using (var recDlg = new DlgRecoveredFiles(recList))
          try
          {
            var window = recDlg.ShowDialog(this);
            switch (window)
            {
              case DialogResult.Yes:
                if (recDlg.Selected == null
                    || !xTryClearSettings())
                {
                  return;
                }
                var recSel = recDlg.Selected;
                string saveFile = null;
                while (saveFile == null)
                {
                  using (var sfd = new SaveFileDialog())
                  {
                    sfd.FileName =
                      string.Format(Properties.Resources.RecoveredText,
                        recDlg.Selected.Sites).Replace("\"", "").Replace("'", "");
                    sfd.Filter = string.Format(Properties.Resources.FileDialogFilterCompanyProductSave,
                      Defines.Branding.CompanyTitle, Defines.Branding.Product.ProductTitle);
                    if (sfd.ShowDialog(this) == DialogResult.Cancel)
                    {
                      return;
                    }
                    saveFile = sfd.FileName;
                  }
                  if (saveFile != null)
                  {
                    try
                    {
                      recSel.Settings.Save(saveFile);
                      xLoad(saveFile);
                      // The recovered set is marked for cleanup only after it has been saved and
                      // loaded.
                      recSel.Settings.IsCleanupResponsible = true;
                    }
                    catch (Exception ex)
                    {
                      xPrintError(ex);
                      saveFile = null;
                    }
                  }
                }
                break;
              case DialogResult.No:
                foreach (var rec in recList)
                {
                  try
                  {
                    rec.IsCleanupResponsible = true;
                  }
                  catch
                  {
                  }
                }
                break;
            }
          }
          finally
          {
            foreach (var rec in recList)
            {
              try
              {
                rec.Reset();
                rec.Dispose();
              }
              catch
              {
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Closing is cancelled when the user cancels or the save fails.
    /// </summary>
    private void DlgMain_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (!xTryClearSettings())
      {
        e.Cancel = true;
        return;
      }
    }

    /// <summary>
    /// Disposes dynamic items, then saves the window geometry and app settings. The save is tried
    /// twice, and an error is shown only if the second attempt also fails.
    /// </summary>
    private void DlgMain_FormClosed(object sender, FormClosedEventArgs e)
    {
      xDisposeDynamics();
      mDisposer.Dispose();

      for (var retry = 0; retry < 2; retry++)
      {
        try
        {
          SettingsApp<UIData>.sDefault.GuiWindowState = WindowState;
          if (WindowState == FormWindowState.Normal)
          {
            SettingsApp<UIData>.sDefault.GuiLeft = Left;
            SettingsApp<UIData>.sDefault.GuiWidth = Width;
            SettingsApp<UIData>.sDefault.GuiTop = Top;
            SettingsApp<UIData>.sDefault.GuiHeight = Height;
          }
          SettingsApp<UIData>.sSave();
          mSettings?.Reset();
        }
        catch (Exception ex)
        {
          if (retry > 0)
          {
            xPrintError(ex.Message);
          }
          continue;
        }
        break;
      }
    }

    /// <summary>
    /// Runs once a second, on the timer interval set in InitializeComponent.
    /// </summary>
    private void tmrPulse_Tick(object sender, EventArgs e) { xUpdateStatus(); }

    private void tsmNew_Click(object sender, EventArgs e)
    {
      if (!xTryClearSettings())
      {
        return;
      }
      xNew();
    }

    /// <summary>
    /// Recent-file items carry their path in Tag and open directly; the toolbar button and the menu
    /// item have no string Tag and show a file dialog. Unsaved changes are settled first in both
    /// cases.
    /// </summary>
    private void tsmOpen_Click(object sender, EventArgs e)
    {
      if (!xTryClearSettings())
      {
        return;
      }
      var recLink = sender as ToolStripMenuItem;
      if (recLink != null
          && recLink.Tag is string)
      {
        xLoad(recLink.Tag as string);
        return;
      }

      using (var dlg = new OpenFileDialog())
      {
        dlg.Multiselect = false;
        dlg.Filter = string.Format(Properties.Resources.FileDialogFilterCompanyProductAll,
          Defines.Branding.CompanyTitle, Defines.Branding.Product.ProductTitle);
        dlg.FileName = "";
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          xLoad(dlg.FileName);
        }
      }
    }

    /// <summary>
    /// A null or absent save location makes xSave ask for a path.
    /// </summary>
    private void tsmSave_Click(object sender, EventArgs e)
    {
      xSave(mSettings?.SaveLocation);
    }

    private void tsmSaveAs_Click(object sender, EventArgs e)
    {
      xSave(null);
    }

    private void tsmExit_Click(object sender, EventArgs e) { Close(); }

    /// <summary>
    /// The transfer the unit creates is disposed by using once the retrieve has been handled.
    /// </summary>
    private void tsmRetrieve_Click(object sender, EventArgs e)
    {
      var unit = xContainsUnit(sender);
      if (unit == null)
      {
        return;
      }
      if (!unit.SupportsRetrieve)
      {
        return;
      }
      using (var transfer = unit.CreateRetrieve())
      {
        if (transfer == null)
        {
          return;
        }
        xHandleRetr(unit, transfer);
      }
    }

    private void tsmSend_Click(object sender, EventArgs e)
    {
      var unit = xContainsUnit(sender);
      if (unit == null)
      {
        return;
      }
      if (!unit.SupportsSend)
      {
        return;
      }
      using (var transfer = unit.CreateSend())
      {
        if (transfer == null)
        {
          return;
        }
        xHandleSend(transfer);
      }
    }

    private void tsmSettings_Click(object sender, EventArgs e)
    {
      using (var dlg = new DlgSettings())
      {
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          SettingsApp<UIData>.sDefault.ApplyToDefines();
          xUpdateForSelectedUnit();
        }
      }
    }

    /// <summary>
    /// Opens the first manual found among three candidate files with the shell's default viewer, or
    /// reports that none is installed.
    /// </summary>
    private void tsmHelp_Click(object sender, EventArgs e)
    {
      var files = new[]
      {
                  Files.sGenerateLocalPath("User Manual.pdf"),
                  Files.sGenerateLocalPath("User Manual Fire.pdf"),
                  Files.sGenerateLocalPath("User Manual EasiCheck.pdf")
                    };
      string helpFile = null;
      foreach (var lfile in files)
      {
          if (File.Exists(lfile))
          {
            helpFile = lfile;
            break;
          }
      }

      if (helpFile == null)
      {
        xPrintError(Properties.Resources.NoManualInstalled);
        return;
      }
      try
      {
        Process.Start(helpFile);
      }
      catch (Exception ex)
      {
        xPrintError(ex.Message);
      }
    }

    private void tsmAbout_Click(object sender, EventArgs e)
    {
      using (var dlg = new DlgAbout())
      {
        dlg.ShowDialog(this);
      }
    }

    /// <summary>
    /// The unit runs its own add dialog and returns the id of the new item, which is then selected.
    /// </summary>
    private void tsbAdd_Click(object sender, EventArgs e)
    {
      var unit = xContainsUnit(sender);
      if (unit == null)
      {
        return;
      }
      if (!unit.SupportsAdd)
      {
        return;
      }
      ISettingsIdentifiable selType;
      try
      {
        selType = unit.ProcessAddChild(this);
      }
      catch (Exception ex)
      {
        xPrintError(ex);
        return;
      }

      if (selType != null)
      {
        xSelectTreeItem(selType, null);
      }
    }

    /// <summary>
    /// The delete rule is checked again here, because the handler can also be called through
    /// mHandler rather than from an enabled button.
    /// </summary>
    private void tsbDelete_Click(object sender, EventArgs e)
    {
      var unit = xContainsUnit(sender);
      if (unit == null)
      {
        return;
      }
      if (unit.Parent == null || !unit.Parent.CanDeleteChild(unit))
      {
        return;
      }
      if (!unit.Parent.AskConfirmDeleteYesNo(this, new[] { unit }))
      {
        return;
      }
      ISettingsIdentifiable selType;
      try
      {
        selType = unit.Parent.ProcessDeleteChild(this, unit);
      }
      catch (Exception ex)
      {
        xPrintError(ex);
        return;
      }

      if (selType != null)
      {
        xSelectTreeItem(selType, null);
      }
    }

    /// <summary>
    /// The one place where the selection state is derived from the tree; every programmatic or user
    /// selection ends here.
    /// </summary>
    private void tvTree_AfterSelect(object sender, TreeViewEventArgs e)
    {
      mSelectedNode = tvTree.SelectedNode;
      if (mSelectedNode == null)
      {
        mSelectedUnit = null;
      }
      else
      {
        mSelectedUnit = (Unit)mSelectedNode.Tag;
      }
      xCalcParentUnitsOfSelected();
      xUpdateForSelectedUnit();
    }

    /// <summary>
    /// A right click first selects the clicked node, so the popup menu acts on that unit.
    /// </summary>
    private void tvTree_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        var node = tvTree.GetNodeAt(e.X, e.Y);
        if (node == null)
        {
          return;
        }
        xSelectTreeItem(node, null);
        if (mSelectedUnit != null)
        {
          mSelectedUnit.ShowPopup(this, mSelectedUnit, tvTree, e.Location);
        }
      }
    }

    /// <summary>
    /// PreProcess may stop the report. Otherwise the user picks an HTML file, the report is written
    /// with the large company logo, and the file is opened with the shell; the returned process
    /// handle is closed.
    /// </summary>
    private void report_Clicked(object sender, EventArgs e)
    {
      var report = (UnitReport)((ToolStripItem)sender).Tag;
      if (!report.PreProcess(this))
      {
        return;
      }
      string file;
      using (var sfd = new SaveFileDialog())
      {
        sfd.FileName = report.Name;
        sfd.Filter = Properties.Resources.FileDialogFilterHTML;
        if (sfd.ShowDialog(this) == DialogResult.OK)
        {
          file = sfd.FileName;
        }
        else
        {
          return;
        }
      }
      try
      {
        report.Generate(file, Defines.Branding.CompanyLogoBig);
        using (var proc = Process.Start(file))
        {
          if (proc != null)
          {
            proc.Close();
          }
        }
      }
      catch (Exception ex)
      {
        xPrintError(ex);
      }
    }

    #endregion Event Handlers

    /// <summary>
    /// Adds the imported site to the configuration, runs post-load processing, rebuilds the tree,
    /// selects the site, and runs FirstDisplayChecks only on units of its subtree.
    /// </summary>
    private void importToolStripMenuItem_Click(object sender, EventArgs e)
    {
      using (var impDlg =
        new DlgImportFile(Program.sSiteGenerators.ToArray()))
      {
        if (impDlg.ShowDialog(this) == DialogResult.Cancel)
        {
          return;
        }
        mSettings.Configuration.AddSite(impDlg.ImportedSite);
        mSettings.PostLoadProcessing();
        xRefreshTree();
        xSelectTreeItem(impDlg.ImportedSite, null);
        if (mSelectedNode != null)
        {
          var nodes = new List<Unit>();
          xGetAllUnits(mSelectedNode, nodes);
          foreach (var node in nodes)
          {
            node.FirstDisplayChecks(this);
          }
        }
      }
    }

    /// <summary>
    /// Hands license updating to DlgLicense with this window as owner.
    /// </summary>
    private void tsmLicense_Click(object sender, EventArgs e)
    {
      DlgLicense.sUserUpdateLicense(this);
    }
  }
}
