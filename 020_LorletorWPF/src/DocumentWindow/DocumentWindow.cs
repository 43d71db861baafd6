/*
 * Provides an abstract WPF main window that holds one SETTINGS document in mSettings and runs New,
 * Open, Save, Save As, the recent-files menu, help, periodic recovery saves and saving of window
 * placement. A derived class calls xInitMainDoc to hand over its menus, buttons and UI settings
 * and to hook Loaded, Closing and Closed. It may also call xInitAsyncLoadSave so that load and
 * save run through DlgMiniTasks. xLoad and xNew both dispose the current document with
 * xCleanupSettings before installing a new one. xUpdateStatus and a one-second timer both call
 * xDoDisables, and that reads SettingsChanged, which may also trigger a recovery save.
 */
using Lorletor.Utils;
using static Lorletor.Utils.TaskControl;
using Lorletor.Utils.XML;
using Lorletor.WPF.Gfx;
using Lorletor.WPF.Tasks;
using Lorletor.WPF.XML;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Lorletor.WPF.DocumentWindow {
  /// <summary>
  /// Derives from window and implements a standard document window. Derived classes need to implement settings and several abstracts (for file operations, license, recovery, etc).
  /// To use async saving/loading through <see cref="DlgMiniTasks"/>, call <see cref="xInitAsyncLoadSave"/>.
  /// </summary>
  /// <exception cref="xCreateNewSettings">Must implement this function to create new a empty settings.</exception>
  /// <exception cref="xUpdateStatus(string, string)">Must implement this to update the status when SETTINGS has changed.</exception>
  /// <exception cref="xGetOpenFileFilter">Must implement this function to get the open file filter, such as "My settings (*.set)|*.set|All files (*.*)|*.*".</exception>
  /// <exception cref="xGetSaveFileFilter">Must implement this function to get the save file filter, such as "My settings (*.set)|*.set|All files (*.*)|*.*".</exception>
  /// <exception cref="xGetProductTitle">Must implement this function to provide the suite/product name</exception>
  /// <exception cref="xGetCompany">Must implement this function to provide the company name</exception>
  /// <exception cref="xProcessLicense">Must implement this function to process the license. Return false to stop loading the window.</exception>
  /// <exception cref="xPreNew">Called before a new is performed. Return false to cancel a new requested by the user.
  ///                            Set saveReq to true to keep the new settings marked as changed.</exception>
  /// <exception cref="xPreSave">Called before a save. Return false to cancel a save requested by the user. Return true if can continue.</exception>
  /// <exception cref="xProcessRecoverable">At first load must implement this to process recoverable files. Can ignore by doing nothing.</exception>
  /// <exception cref="xSaveUISettings">Must override and save the AppDataSettings, typically to XML.</exception>
  /// <exception cref="xSettingsChanged">Must override. Called after the settings have been loaded or created new.</exception>
  /// <exception cref="xSettingsPostLoadProcessing(SETTINGS)">Must override. To perform any settings specific post loading processing. Return false for error (and revert to new). Return true for success.</exception>
  /// <exception cref="xSaveSuccess(string)">Must override. Called with the saved path after a successful save.</exception>
  public abstract class DocumentWindow<SETTINGS> : Window where SETTINGS : Settings, ISettingsZip {
    /// <summary>
    /// Maximum characters of the document name shown in the title and status, applied through
    /// Formatters.TruncateString.
    /// </summary>
    protected const int MAX_TITLE_DISPLAY = 40;

    /// <summary>
    /// Seconds value passed to DlgMiniTasks on every async load and save.
    /// </summary>
    protected const double SHOW_ASYNCWIN_AFTER_SECS = 1.0;

    /// <summary>
    /// Change count recorded at the last reset or successful recovery save; the recovery save is
    /// skipped while GetChangeCount still equals it.
    /// </summary>
    private int mSettingsChangeCount;

    /// <summary>
    /// Minimum interval between two recovery saves.
    /// </summary>
    protected const int AUTO_RECOVERY_SAVE_SECS = 60;

    /// <summary>
    /// The open document; null until the first load or new, and after xCleanupSettings.
    /// </summary>
    protected SETTINGS? mSettings;
    /// <summary>
    /// Path given at startup; DlgMainDoc_Load loads it only if the file exists, otherwise clears
    /// it.
    /// </summary>
    protected string? mAutoLoadFile;
    protected bool mIsFirstInstance;
    protected MenuItem? mRecentMenu;
    protected MenuItem? mCreateNewMenu;
    protected MenuItem? mOpenMenu;
    protected MenuItem? mSaveMenu;
    protected MenuItem? mSaveAsMenu;
    protected MenuItem? mExitMenu;
    protected MenuItem? mHelpMenu;
    protected UCFlatButton? mNewButton;
    protected UCFlatButton? mOpenButton;
    protected UCFlatButton? mSaveButton;
    protected SettingsAppDataDoc? mUISettings;
    protected ImageSource? mRecentIcon32;
    protected DispatcherTimer? mTimer;
    /// <summary>
    /// Disposed in DlgMainDoc_Closed.
    /// </summary>
    protected readonly DelayedDisposer mDisposer = new();
    protected string mLastAction = Properties.Resources.Welcome;
    /// <summary>
    /// MinValue means the first recovery save is never held back by the interval.
    /// </summary>
    protected DateTime mLastRecoverySave = DateTime.MinValue;
    protected ScalingImageUri? mLoadIcon;
    protected ScalingImageUri? mSaveIcon;
    protected ILoadImages? mImageLoader;
    /// <summary>
    /// Assembly holding the recentdocument image used for recent-file icons.
    /// </summary>
    private static readonly Assembly ASS = Assembly.GetAssembly(typeof(UCOKCancel))!;

    public static void sPrintError(Window parent, string msg) {
      _ = MessageBox.Show(parent, msg, Properties.Resources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    public static void sPrintError(string msg) {
      _ = MessageBox.Show(msg, Properties.Resources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    public static void sPrintError(Window parent, Exception ex) {
      sPrintError(parent, ex.Message);
    }

    public static void sPrintError(Exception ex) {
      sPrintError(ex.Message);
    }

    protected abstract SETTINGS xCreateNewSettings();
    protected abstract void xUpdateStatus(string? openedPath, string lastAction);
    protected abstract string xGetOpenFileFilter();
    protected abstract string xGetSaveFileFilter();
    protected abstract string xGetProductTitle();
    protected abstract string xGetCompany();
    protected abstract bool xProcessLicense();
    protected abstract void xProcessRecoverable();
    protected abstract IEnumerable<string> xGetHelpFilenames();
    protected abstract void xSaveUISettings();
    protected abstract void xSettingsChanged();
    protected abstract bool xSettingsPostLoadProcessing(SETTINGS settings);
    protected abstract void xAddedItem(object[] item);
    protected abstract void xSaveSuccess(string path);
    protected abstract bool xPreNew(bool fromClick, SETTINGS newSettings, ref bool saveReq);
    protected abstract bool xPreSave(bool fromClick);

    /// <summary>
    /// Reading this has a side effect: when the document has changes, it may write a recovery save.
    /// Because the timer reads it every second through xDoDisables, recovery saves happen from the
    /// timer.
    /// </summary>
    public bool SettingsChanged {
      get {
        if (mSettings == null || !mSettings.SettingsHasChanged) {
          return false;
        }
        xDoAutoRecoverySaveIfReq();
        return true;
      }
    }

    public bool Saveable {
      get => mSettings != null;
    }

    public bool UseAsyncLoadSave { get; private set; }

    /// <summary>
    /// Exceptions, including ExceptionStopped from a cancelled async task, propagate to xLoad;
    /// xLoad passes mSettings as settings, so both branches target the fresh instance.
    /// </summary>
    protected void xLoadSettings(string filePath, SETTINGS settings) {
      if (UseAsyncLoadSave) {
        DlgMiniTasks.sLoadZip(this, mImageLoader!, mLoadIcon!, SHOW_ASYNCWIN_AFTER_SECS, settings, filePath, false, true);
      } else {
        ((ISettingsZip)mSettings!).Load(filePath, false, true, null);
      }
    }

    /// <summary>
    /// Must run before the window loads, because it hooks Loaded and DlgMainDoc_Load dereferences
    /// mUISettings. Any control passed as null is skipped, and its handler is not attached.
    /// </summary>
    protected void xInitMainDoc(string? loadFile, bool isFirstInstance, SettingsAppDataDoc uiSettings, MenuItem recentMenu, MenuItem? createNew, MenuItem? open,
                                MenuItem? save, MenuItem saveAs, MenuItem? exit, MenuItem help, UCFlatButton newButton,
                                UCFlatButton openButton, UCFlatButton saveButton, ILoadImages imageLoader) {
      mAutoLoadFile = loadFile;
      mIsFirstInstance = isFirstInstance;
      mUISettings = uiSettings;
      mRecentMenu = recentMenu;
      mCreateNewMenu = createNew;
      mOpenMenu = open;
      mSaveMenu = save;
      mSaveAsMenu = saveAs;
      mExitMenu = exit;
      mHelpMenu = help;
      mNewButton = newButton;
      mOpenButton = openButton;
      mSaveButton = saveButton;
      mImageLoader = imageLoader;
      Loaded += DlgMainDoc_Load;
      Closing += DlgMainDoc_Closing;
      Closed += DlgMainDoc_Closed;
      if (mRecentMenu != null) {
        // Shares the cached icon with the recent items, drawn at 16x16.
        mRecentMenu.Icon = new Image { Source = xGetRecentIcon32(), Width = 16, Height = 16 };
      }
      if (mCreateNewMenu != null) {
        // Menu items and toolbar buttons share the same handlers, so both follow the same
        // confirm-then-act path.
        mCreateNewMenu.Click += tsmNew_Click;
      }
      if (mOpenMenu != null) {
        mOpenMenu.Click += tsmOpen_Click;
      }
      if (mSaveMenu != null) {
        mSaveMenu.Click += tsmSave_Click;
      }
      if (mSaveAsMenu != null) {
        mSaveAsMenu.Click += tsmSaveAs_Click;
      }
      if (mExitMenu != null) {
        mExitMenu.Click += tsmExit_Click;
      }
      if (mHelpMenu != null) {
        mHelpMenu.Click += tsmHelp_Click;
      }
      if (mNewButton != null) {
        mNewButton.Click += tsmNew_Click;
      }
      if (mOpenButton != null) {
        mOpenButton.Click += tsmOpen_Click;
      }
      if (mSaveButton != null) {
        mSaveButton.Click += tsmSave_Click;
      }
    }

    /// <summary>
    /// Call before any load or save; the async path dereferences mImageLoader and the chosen icon
    /// with !, so those must be set when enable is true.
    /// </summary>
    protected void xInitAsyncLoadSave(bool enable, ScalingImageUri? loadIcon, ScalingImageUri? saveIcon) {
      UseAsyncLoadSave = enable;
      mLoadIcon = loadIcon;
      mSaveIcon = saveIcon;
    }

    /// <summary>
    /// The old document is disposed before loading, so a failure cannot restore it; instead the
    /// window falls back to a fresh document through xNew(false). Because fromClick is false,
    /// xPreNew cannot veto that fallback. ExceptionStopped is treated as a silent cancel, and other
    /// exceptions are shown.
    /// </summary>
    protected void xLoad(string file) {
      var loaded = false;
      try {
        xCleanupSettings();
        mSettings = xCreateNewSettings();
        xLoadSettings(file, mSettings);
        if (!xSettingsPostLoadProcessing(mSettings)) {
          xNew(false);
          return;
        }
        // Clears change counts so a just-opened file is not reported as Unsaved and Save stays
        // disabled.
        mSettings.ResetAllChangeCounts();
        mSettingsChangeCount = 0;
        loaded = true;
        xSettingsChanged();
        mLastAction = Properties.Resources.Opened;
        mUISettings!.AddOpened(file);
        xRefreshRecentlyOpened();
        xUpdateStatus();
      } catch (ExceptionStopped) {
        // loaded turns true only after post-processing, so an exception from xSettingsChanged or
        // later keeps the loaded document instead of replacing it.
        if (!loaded) {
          xNew(false);
        }
        xUpdateStatus();
      } catch (Exception ex) {
        xPrintError(ex);
        if (!loaded) {
          xNew(false);
        }
        xUpdateStatus();
      }
    }

    protected bool xSave(bool fromClick) {
      return xSave(fromClick, mSettings?.SaveLocation);
    }

    /// <summary>
    /// A false from xPreSave cancels only user-initiated saves; other callers save anyway. A null
    /// file opens a Save dialog, which is how Save As and a first save of an untitled document
    /// work. Returns true only when the save completes.
    /// </summary>
    protected bool xSave(bool fromClick, string? file) {
      if (!xPreSave(fromClick) && fromClick) {
        return false;
      }
      if (file == null) {
        var d = new SaveFileDialog();
        d.FileName = "";
        d.Filter = xGetSaveFileFilter();
        // Returns false when the dialog is not confirmed, leaving the document and its change
        // counts untouched.
        if ((bool)!d.ShowDialog(this)!) {
          return false;
        }
        file = d.FileName;
      }
      try {
        if (UseAsyncLoadSave) {
          DlgMiniTasks.sSaveZip(this, mImageLoader!, mSaveIcon!, SHOW_ASYNCWIN_AFTER_SECS, mSettings!, file);
        } else {
          mSettings!.Save(file, null);
        }
        // After a successful save, counts are reset so the status drops Unsaved and the next timer
        // tick disables Save.
        mSettings!.ResetAllChangeCounts();
        mSettingsChangeCount = 0;
        mLastAction = Properties.Resources.Saved;
        // The recent list and xSaveSuccess use mSettings.SaveLocation as it stands after the save.
        mUISettings!.AddOpened(mSettings.SaveLocation!);
        xRefreshRecentlyOpened();
        xUpdateStatus();
        xSaveSuccess(mSettings.SaveLocation!);
        return true;
      } catch (ExceptionStopped) {
        xUpdateStatus();
        return false;
      } catch (Exception ex) {
        xPrintError(ex.Message);
        xUpdateStatus();
        return false;
      }
    }

    /// <summary>
    /// Builds and initializes a candidate document first, so xPreNew can inspect it. xPreNew can
    /// veto only when fromClick is true, and it can set saveReq to keep the new document marked as
    /// changed. Only then is the old document disposed and swapped out.
    /// </summary>
    protected void xNew(bool fromClick) {
      SETTINGS? newSettings = null;
      try {
        newSettings = xCreateNewSettings();
        newSettings.New();
        bool saveReq = false;
        if (!xPreNew(fromClick, newSettings, ref saveReq) && fromClick) {
          return;
        }
        xCleanupSettings();
        mSettings = newSettings;
        // Hands ownership to mSettings so the finally block does not dispose the active document;
        // in every other path the unused candidate is disposed there.
        newSettings = null;
        if (!saveReq) {
          mSettings!.ResetAllChangeCounts();
          mSettingsChangeCount = 0;
        }
        xSettingsChanged();
        mLastAction = Properties.Resources.CreatedNew;
        xUpdateStatus();
      } finally {
        newSettings?.Dispose();
      }
    }

    protected void xPrintError(string msg) {
      sPrintError(this, msg);
    }

    protected void xPrintError(Exception ex) {
      sPrintError(this, ex);
    }

    /// <summary>
    /// Builds the window title and status line. Example: SaveLocation "C:\docs\plan.set" gives the
    /// name "plan", and the title becomes TextPair(product, "plan"). A document with no location
    /// shows the Unsaved text instead. With no document, only the product title is shown and
    /// openedPath stays empty.
    /// </summary>
    protected void xUpdateStatus() {
      var openedPath = string.Empty;
      string? title = null;
      var lastAction = mLastAction;
      if (mSettings != null) {
        if (string.IsNullOrEmpty(mSettings.SaveLocation)) {
          title = Properties.Resources.Unsaved;
        } else {
          openedPath = mSettings.SaveLocation;
          title = Path.GetFileNameWithoutExtension(mSettings.SaveLocation);
        }
        title = Formatters.TruncateString(title, MAX_TITLE_DISPLAY);
      }
      // When there are pending changes, the last action is replaced by Unsaved, and this read may
      // also trigger a recovery save.
      if (SettingsChanged) {
        lastAction = Properties.Resources.Unsaved;
      }
      if (string.IsNullOrEmpty(title)) {
        Title = xGetProductTitle();
        xUpdateStatus(openedPath, lastAction);
      } else {
        Title = string.Format(Properties.Resources.TextPair, xGetProductTitle(), title);
        xUpdateStatus(openedPath, string.Format(Properties.Resources.TextPair, lastAction, title));
      }
      xDoDisables();
    }

    /// <summary>
    /// Returns true when the current document may be replaced or the window closed. No discards the
    /// changes, and Yes returns the result of a save, which prompts for a path if the document was
    /// never saved. Cancel, or closing the message box, returns false.
    /// </summary>
    protected bool xTryClearSettings() {
      if (!SettingsChanged) {
        return true;
      }
      switch (MessageBox.Show(this, Lorletor.WPF.Properties.Resources.SettingsChangedMsg, Properties.Resources.PleaseConfirm, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk)) {
        case MessageBoxResult.Cancel:
          return false;
        case MessageBoxResult.No:
          return true;
        case MessageBoxResult.Yes:
          return xSave(true, mSettings?.SaveLocation);
      }
      return false;
    }

    /// <summary>
    /// Throttled to one attempt per 60 seconds, and only when the change count moved. Example: an
    /// attempt at 10:00:00 followed by an edit at 10:00:30 waits until the first tick at or after
    /// 10:01:00. The time is stamped before trying, so a failing attempt is retried no sooner than
    /// 60 seconds later. The count is recorded only on success, so the changes stay pending.
    /// </summary>
    protected void xDoAutoRecoverySaveIfReq() {
      var newCount = mSettings!.GetChangeCount();
      var now = DateTime.UtcNow;
      if (mSettings == null || (mLastRecoverySave.AddSeconds(AUTO_RECOVERY_SAVE_SECS) > now) || newCount == mSettingsChangeCount) {
        return;
      }
      mLastRecoverySave = now;
      try {
        mSettings.UpdateUnzippedXML(true);
        mSettingsChangeCount = newCount;
      } catch {
        // do nothing for this since can't do anything later, anyway.
      }
    }

    /// <summary>
    /// Rebuilds the menu from mUISettings.RecentOpened. Each item stores its path in Tag, which
    /// tsmOpen_Click uses to load directly without a dialog. The menu is disabled when the list is
    /// empty.
    /// </summary>
    protected void xRefreshRecentlyOpened() {
      if (mRecentMenu == null) {
        return;
      }

      mRecentMenu.Items.Clear();
      foreach (var path in mUISettings!.RecentOpened) {
        var menu = new MenuItem();
        menu.Header = path;
        menu.Tag = path;
        menu.Icon = new Image { Source = xGetRecentIcon32(), Width = 16, Height = 16 };
        menu.Click += tsmOpen_Click;
        mRecentMenu.Items.Add(menu);
      }
      mRecentMenu.IsEnabled = mRecentMenu.Items.Count > 0;
    }

    protected void xCleanupSettings() {
      if (mSettings != null) {
        mSettings.Dispose();
        mSettings = default;
      }
    }

    /// <summary>
    /// Created once and shared by every recent item; requested at size 64 and shown at 16.
    /// </summary>
    protected ImageSource xGetRecentIcon32() {
      if (mRecentIcon32 == null) {
        mRecentIcon32 = new BitmapImage(UriEx.sToSizedImage(ASS, "recentdocument", 64));
      }
      return mRecentIcon32;
    }

    /// <summary>
    /// Order matters here. Placement is restored first, and failures are ignored. If
    /// xProcessLicense returns false, the method stops before the auto-load, the recovery prompt,
    /// the timer and xWindowLoaded. The recovery prompt runs only for the first instance, and only
    /// once.
    /// </summary>
    protected void DlgMainDoc_Load(object sender, RoutedEventArgs e) {
      try {
        WindowStartupLocation = SettingsAppDataDoc.sConvertToStartupLocation(mUISettings!.WindowState);
        WindowState = SettingsAppDataDoc.sConvertToState(mUISettings.WindowState);
        // Position and size apply only to the Normal state; maximized or minimized windows use
        // just the converted startup location and state.
        if (mUISettings.WindowState == SettingsAppDataDoc.WINSTATE.Normal) {
          Left = mUISettings.WindowLeft;
          Width = mUISettings.WindowWidth;
          Top = mUISettings.WindowTop;
          Height = mUISettings.WindowHeight;
        }
        xRefreshRecentlyOpened();
      } catch {
        // If any issue, just don't load it, no worries.
      }

      if (!xProcessLicense()) {
        return;
      }

      if (mAutoLoadFile != null && File.Exists(mAutoLoadFile)) {
        xLoad(mAutoLoadFile);
      } else {
        // With no auto-load, mSettings stays null, so Saveable is false and Save As remains
        // disabled until New or Open.
        mAutoLoadFile = null;
        xRefreshRecentlyOpened();
      }

      if (mIsFirstInstance) {
        xProcessRecoverable();
        mIsFirstInstance = false;
      }

      mTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1000) };
      mTimer.Tick += xTimerTick;
      mTimer.Start();
      xDoDisables();
      xWindowLoaded();
    }

    /// <summary>
    /// Cancels the close when the user picks Cancel or the save they chose fails.
    /// </summary>
    protected void DlgMainDoc_Closing(object sender, CancelEventArgs e) {
      if (!xTryClearSettings()) {
        e.Cancel = true;
        return;
      }

      xWindowUnloaded();
    }

    /// <summary>
    /// Stops the timer, disposes mDisposer, then persists placement and UI settings. The block is
    /// tried twice, and an error is shown only if the second attempt also fails. Bounds are
    /// captured only in the Normal state, so closing while maximized keeps the last normal bounds.
    /// </summary>
    protected void DlgMainDoc_Closed(object sender, EventArgs e) {
      if (mTimer != null) {
        mTimer.Stop();
        mTimer = null;
      }

      mDisposer.Dispose();
      for (int i = 1; i <= 2; i++) {
        try {
          mUISettings!.WindowState = SettingsAppDataDoc.sConvert(WindowState);
          if (WindowState == WindowState.Normal) {
            mUISettings.WindowLeft = Left;
            mUISettings.WindowWidth = Width;
            mUISettings.WindowTop = Top;
            mUISettings.WindowHeight = Height;
          }
          xSaveUISettings();
          if (mSettings != null) {
            // Inside the retry block, a failure here also causes placement and UI settings to be
            // written again.
            mSettings.Reset();
          }
        } catch (Exception ex) {
          if (i > 1) {
            xPrintError(ex.Message);
          }
          continue;
        }
        break;
      }
    }

    protected void tsmNew_Click(object sender, RoutedEventArgs e) {
      if (!xTryClearSettings()) {
        return;
      }
      xNew(true);
    }

    /// <summary>
    /// Discarding is confirmed before anything else. A MenuItem whose Tag is a string opens that
    /// path directly; any other sender gets a file dialog.
    /// </summary>
    protected void tsmOpen_Click(object sender, RoutedEventArgs e) {
      if (!xTryClearSettings()) {
        return;
      }

      if (sender is MenuItem mcSender && mcSender.Tag is string) {
        xLoad((string)mcSender.Tag);
        return;
      }
      var d = new OpenFileDialog();
      d.Multiselect = false;
      d.Filter = xGetOpenFileFilter();
      d.FileName = "";
      if ((bool)d.ShowDialog(this)!) {
        xLoad(d.FileName!);
      }
    }

    protected void tsmSave_Click(object sender, RoutedEventArgs e) {
      xSave(true);
    }

    /// <summary>
    /// Passing null forces the Save dialog even when the document already has a location.
    /// </summary>
    protected void tsmSaveAs_Click(object sender, RoutedEventArgs e) {
      xSave(true, null);
    }

    protected void tsmExit_Click(object sender, RoutedEventArgs e) {
      Close();
    }

    /// <summary>
    /// Uses the first candidate that exists once resolved to a local path; if none exists, path
    /// stays null and xOpenHelpFile reports that no manual is installed.
    /// </summary>
    protected void tsmHelp_Click(object sender, RoutedEventArgs e) {
      string? path = null;
      foreach (var exFNm in xGetHelpFilenames()) {
        var file = Files.sGenerateLocalPath(exFNm);
        if (File.Exists(file)) {
          path = file;
          break;
        }
      }
      xOpenHelpFile(path, false);
    }

    /// <summary>
    /// When isJustName is true, path is a bare name that is resolved to a local path before the
    /// existence check. Start failures are shown as errors rather than thrown.
    /// </summary>
    protected void xOpenHelpFile(string? path, bool isJustName) {
      if (path != null && isJustName) {
        path = Files.sGenerateLocalPath(path);
      }
      if (string.IsNullOrEmpty(path) || !File.Exists(path)) {
        xPrintError(Properties.Resources.NoManualInstalled);
        return;
      }

      try {
        _ = Process.Start(path);
      } catch (Exception ex) {
        xPrintError(ex.Message);
      }
    }

    protected virtual void xWindowLoaded() {
    }

    protected virtual void xWindowUnloaded() {
    }

    /// <summary>
    /// Save As needs only an open document, while Save and the Save button need pending changes.
    /// This runs after every status update and on each timer tick.
    /// </summary>
    protected virtual void xDoDisables() {
      var settingsChanged = SettingsChanged;
      var saveable = Saveable;
      if (mSaveAsMenu != null)
        mSaveAsMenu.IsEnabled = saveable;
      if (mSaveMenu != null)
        mSaveMenu.IsEnabled = settingsChanged;
      if (mSaveButton != null)
        mSaveButton.IsEnabled = settingsChanged;
      if (mRecentMenu != null) {
        mRecentMenu.IsEnabled = mRecentMenu.Items.Count > 0;
      }
    }

    protected void xTimerTick(object sender, EventArgs e) { xDoDisables(); }
  }
}
