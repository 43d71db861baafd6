/*
 * Implements the recovery prompt for zip-backed settings. A temporary settings instance lists
 * other unsaved documents, and DlgRecoveredFiles lets the user pick one. Save asks for a path and
 * retries until the save succeeds or the dialog is cancelled, then opens the result. Discard marks
 * every recovered item for cleanup. Afterwards every recovered instance is reset and disposed,
 * whatever the choice.
 */
using Lorletor.Utils.XML;
using Lorletor.WPF.Tasks;
using Microsoft.Win32;
using System;
using System.Linq;

namespace Lorletor.WPF.DocumentWindow {
  public abstract class DocumentWindowZip<SETTINGS> : DocumentWindow<SETTINGS> where SETTINGS : Settings, ISettingsZip {
    /// <summary>
    /// The temporary instance is used only for FindOtherUnsaved and is disposed before the dialog
    /// opens.
    /// </summary>
    protected override void xProcessRecoverable() {
      SETTINGS? newSettings = null;
      DlgRecoveredFiles.Recovered[] recovered;
      try {
        newSettings = xCreateNewSettings();
        recovered = newSettings.FindOtherUnsaved().Select(r => new DlgRecoveredFiles.Recovered(r.DisplayTitle, r.LastSaveTime,r)).ToArray();
      } finally {
        newSettings?.Dispose();
      }
      if (recovered.Length == 0) {
        return;
      }

      var dlg = new DlgRecoveredFiles(recovered);
      try {
        WindowEx.ShowDialog(dlg, this);
        switch (dlg.Result) {
          case DlgRecoveredFiles.RESULT.Save: {
              // No need to throw exception, since when called on startup, and this is not legit. Just blow off the restoration if not able to restore.
              if (dlg.Selected == null || !xTryClearSettings()) {
                return;
              }

              string? path = null;
              while (path == null) {
                var saveDlg = new SaveFileDialog();
                // Proposed name comes from the RecoveredText format with double and single quotes
                // removed.
                saveDlg.FileName = string.Format(Properties.Resources.RecoveredText, dlg.Selected.Title).Replace("\"", "").Replace("'", "");
                saveDlg.Filter = xGetSaveFileFilter();
                if ((bool)!saveDlg.ShowDialog(this)!) {
                  return; // Just blow off the restoration if cancelled. No harm done.
                }
                path = saveDlg.FileName;
                if (path != null) {
                  try {
                    var settings = (ISettingsZip)dlg.Selected.OrigSettings;
                    if (UseAsyncLoadSave) {
                      DlgMiniTasks.sSaveZip(this, mImageLoader!, mSaveIcon!, SHOW_ASYNCWIN_AFTER_SECS, settings, path);
                    } else {
                      settings.Save(path, null);
                    }
                    xLoad(path);
                    // Marked for cleanup only after both the save and xLoad have run without
                    // throwing.
                    settings.IsCleanupResponsible = true;
                  } catch (Exception ex) {
                    xPrintError(ex);
                    // Resetting path makes the loop ask for another location after a failed save.
                    path = null;
                  }
                }
              }
              break;
            }
          case DlgRecoveredFiles.RESULT.Discard: {
              foreach (var r in recovered) {
                try {
                  ((ISettingsZip)r.OrigSettings).IsCleanupResponsible = true;
                } catch { }
              }

              break;
            }
        }
      } finally {
        // Runs for every recovered item on every outcome, including cancel; errors per item are
        // ignored so the rest are still released.
        foreach (var r in recovered) {
          try {
            var settings = (ISettingsZip)r.OrigSettings;
            settings.Reset();
            settings.Dispose();
          } catch { }
        }
      }
    }
  }
}
