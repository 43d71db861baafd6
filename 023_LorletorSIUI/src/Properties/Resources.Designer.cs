//------------------------------------------------------------------------------
// Strongly typed access to the resources in Resources.resx.
//------------------------------------------------------------------------------

namespace Lorletor.SI.UI.Properties {
    using System;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Lorletor.SI.UI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CommPortReq {
            get { return ResourceManager.GetString("CommPortReq", resourceCulture); }
        }

        internal static string CreatedNew {
            get { return ResourceManager.GetString("CreatedNew", resourceCulture); }
        }

        internal static string FileDialogFilterCompanyProductAll {
            get { return ResourceManager.GetString("FileDialogFilterCompanyProductAll", resourceCulture); }
        }

        internal static string FileDialogFilterCompanyProductSave {
            get { return ResourceManager.GetString("FileDialogFilterCompanyProductSave", resourceCulture); }
        }

        internal static string FileDialogFilterHTML {
            get { return ResourceManager.GetString("FileDialogFilterHTML", resourceCulture); }
        }

        internal static string GeneralError {
            get { return ResourceManager.GetString("GeneralError", resourceCulture); }
        }

        internal static string KeyExpiryDate {
            get { return ResourceManager.GetString("KeyExpiryDate", resourceCulture); }
        }

        internal static string LicenseExpiring {
            get { return ResourceManager.GetString("LicenseExpiring", resourceCulture); }
        }

        internal static string LicenseExpiringMsgDays {
            get { return ResourceManager.GetString("LicenseExpiringMsgDays", resourceCulture); }
        }

        internal static string LicenseValid {
            get { return ResourceManager.GetString("LicenseValid", resourceCulture); }
        }

        internal static string NoManualInstalled {
            get { return ResourceManager.GetString("NoManualInstalled", resourceCulture); }
        }

        internal static string Opened {
            get { return ResourceManager.GetString("Opened", resourceCulture); }
        }

        internal static string PleaseConfirm {
            get { return ResourceManager.GetString("PleaseConfirm", resourceCulture); }
        }

        internal static string PleaseImportMsg {
            get { return ResourceManager.GetString("PleaseImportMsg", resourceCulture); }
        }

        internal static string RecoveredText {
            get { return ResourceManager.GetString("RecoveredText", resourceCulture); }
        }

        internal static string Saved {
            get { return ResourceManager.GetString("Saved", resourceCulture); }
        }

        internal static string SettingsChangedMsg {
            get { return ResourceManager.GetString("SettingsChangedMsg", resourceCulture); }
        }

        internal static string TextPair {
            get { return ResourceManager.GetString("TextPair", resourceCulture); }
        }

        internal static string Unsaved {
            get { return ResourceManager.GetString("Unsaved", resourceCulture); }
        }

        internal static string UpdateLicense {
            get { return ResourceManager.GetString("UpdateLicense", resourceCulture); }
        }

        internal static string Welcome {
            get { return ResourceManager.GetString("Welcome", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap add32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("add32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap cross_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("cross_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap downarrow {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("downarrow", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap downarrow_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("downarrow_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap goldkeys16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("goldkeys16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap info_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("info_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap license {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("license", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap newfile {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("newfile", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap newfile_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("newfile_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap newreport_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("newreport_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap open {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("open", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap open_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("open_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap recentdocument16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("recentdocument16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap save {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("save", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap save_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("save_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap serial64 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("serial64", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap settings_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("settings_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap si3logo16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("si3logo16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap sync16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("sync16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap trash32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("trash32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap uparrow {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("uparrow", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap uparrow_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("uparrow_small", resourceCulture))); }
        }
    }
}
