//------------------------------------------------------------------------------
// Strongly typed access to the resources in Resources.resx.
//------------------------------------------------------------------------------

namespace LoopCalculator.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("LoopCalculator.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Add {
            get { return ResourceManager.GetString("Add", resourceCulture); }
        }

        internal static string AddDevice {
            get { return ResourceManager.GetString("AddDevice", resourceCulture); }
        }

        internal static string AddLoop {
            get { return ResourceManager.GetString("AddLoop", resourceCulture); }
        }

        internal static string AddPanel {
            get { return ResourceManager.GetString("AddPanel", resourceCulture); }
        }

        internal static string AddPanelToQuote {
            get { return ResourceManager.GetString("AddPanelToQuote", resourceCulture); }
        }

        internal static string AddressNumberText {
            get { return ResourceManager.GetString("AddressNumberText", resourceCulture); }
        }

        internal static string AddressNumberVolumeText {
            get { return ResourceManager.GetString("AddressNumberVolumeText", resourceCulture); }
        }

        internal static string ApplicationTitle {
            get { return ResourceManager.GetString("ApplicationTitle", resourceCulture); }
        }

        internal static string AutoDeviceMsg {
            get { return ResourceManager.GetString("AutoDeviceMsg", resourceCulture); }
        }

        internal static string AuxBoard {
            get { return ResourceManager.GetString("AuxBoard", resourceCulture); }
        }

        internal static string BatteryAlarmTime {
            get { return ResourceManager.GetString("BatteryAlarmTime", resourceCulture); }
        }

        internal static string BatteryCap {
            get { return ResourceManager.GetString("BatteryCap", resourceCulture); }
        }

        internal static string BatteryStandbyTime {
            get { return ResourceManager.GetString("BatteryStandbyTime", resourceCulture); }
        }

        internal static string ColName {
            get { return ResourceManager.GetString("ColName", resourceCulture); }
        }

        internal static string ColProduct {
            get { return ResourceManager.GetString("ColProduct", resourceCulture); }
        }

        internal static string ColTotal {
            get { return ResourceManager.GetString("ColTotal", resourceCulture); }
        }

        internal static string ColUnlooped {
            get { return ResourceManager.GetString("ColUnlooped", resourceCulture); }
        }

        internal static string Conventional {
            get { return ResourceManager.GetString("Conventional", resourceCulture); }
        }

        internal static string CreatedNew {
            get { return ResourceManager.GetString("CreatedNew", resourceCulture); }
        }

        internal static string Delete {
            get { return ResourceManager.GetString("Delete", resourceCulture); }
        }

        internal static string DeleteDevice {
            get { return ResourceManager.GetString("DeleteDevice", resourceCulture); }
        }

        internal static string DeleteLoop {
            get { return ResourceManager.GetString("DeleteLoop", resourceCulture); }
        }

        internal static string DeletePanel {
            get { return ResourceManager.GetString("DeletePanel", resourceCulture); }
        }

        internal static string FileDialogFilter {
            get { return ResourceManager.GetString("FileDialogFilter", resourceCulture); }
        }

        internal static string GeneralError {
            get { return ResourceManager.GetString("GeneralError", resourceCulture); }
        }

        internal static string GeneratingReport {
            get { return ResourceManager.GetString("GeneratingReport", resourceCulture); }
        }

        internal static string High {
            get { return ResourceManager.GetString("High", resourceCulture); }
        }

        internal static string ImportDone {
            get { return ResourceManager.GetString("ImportDone", resourceCulture); }
        }

        internal static string ImportSetOldMsgTextText {
            get { return ResourceManager.GetString("ImportSetOldMsgTextText", resourceCulture); }
        }

        internal static string ImportSetOldTitle {
            get { return ResourceManager.GetString("ImportSetOldTitle", resourceCulture); }
        }

        internal static string ImportTitle {
            get { return ResourceManager.GetString("ImportTitle", resourceCulture); }
        }

        internal static string InvalidFileFormat {
            get { return ResourceManager.GetString("InvalidFileFormat", resourceCulture); }
        }

        internal static string LEDsIlluminated {
            get { return ResourceManager.GetString("LEDsIlluminated", resourceCulture); }
        }

        internal static string Loading {
            get { return ResourceManager.GetString("Loading", resourceCulture); }
        }

        internal static string LoadReportTitle {
            get { return ResourceManager.GetString("LoadReportTitle", resourceCulture); }
        }

        internal static string LoopCalculator {
            get { return ResourceManager.GetString("LoopCalculator", resourceCulture); }
        }

        internal static string LoopNumber {
            get { return ResourceManager.GetString("LoopNumber", resourceCulture); }
        }

        internal static string LoopOnly {
            get { return ResourceManager.GetString("LoopOnly", resourceCulture); }
        }

        internal static string LoopsInUseDeleteMsg {
            get { return ResourceManager.GetString("LoopsInUseDeleteMsg", resourceCulture); }
        }

        internal static string Low {
            get { return ResourceManager.GetString("Low", resourceCulture); }
        }

        internal static string ManualDeviceMsg {
            get { return ResourceManager.GetString("ManualDeviceMsg", resourceCulture); }
        }

        internal static string Medium {
            get { return ResourceManager.GetString("Medium", resourceCulture); }
        }

        internal static string MissingProductsFound {
            get { return ResourceManager.GetString("MissingProductsFound", resourceCulture); }
        }

        internal static string MissingProductsFoundText {
            get { return ResourceManager.GetString("MissingProductsFoundText", resourceCulture); }
        }

        internal static string NoManualInstalled {
            get { return ResourceManager.GetString("NoManualInstalled", resourceCulture); }
        }

        internal static string Opened {
            get { return ResourceManager.GetString("Opened", resourceCulture); }
        }

        internal static string PanelLoopNumberShort {
            get { return ResourceManager.GetString("PanelLoopNumberShort", resourceCulture); }
        }

        internal static string PanelNumber {
            get { return ResourceManager.GetString("PanelNumber", resourceCulture); }
        }

        internal static string PanelNumberShort {
            get { return ResourceManager.GetString("PanelNumberShort", resourceCulture); }
        }

        internal static string PanelOnly {
            get { return ResourceManager.GetString("PanelOnly", resourceCulture); }
        }

        internal static string PleaseConfirm {
            get { return ResourceManager.GetString("PleaseConfirm", resourceCulture); }
        }

        internal static string ProdDescCalc {
            get { return ResourceManager.GetString("ProdDescCalc", resourceCulture); }
        }

        internal static string Product {
            get { return ResourceManager.GetString("Product", resourceCulture); }
        }

        internal static string ProductFileFilter {
            get { return ResourceManager.GetString("ProductFileFilter", resourceCulture); }
        }

        internal static string ProductImportMsg {
            get { return ResourceManager.GetString("ProductImportMsg", resourceCulture); }
        }

        internal static string ProductReportTitle {
            get { return ResourceManager.GetString("ProductReportTitle", resourceCulture); }
        }

        internal static string ProductSetDeleteMsg {
            get { return ResourceManager.GetString("ProductSetDeleteMsg", resourceCulture); }
        }

        internal static string ProductSetNotFound {
            get { return ResourceManager.GetString("ProductSetNotFound", resourceCulture); }
        }

        internal static string Properties {
            get { return ResourceManager.GetString("Properties", resourceCulture); }
        }

        internal static string PropertiesText {
            get { return ResourceManager.GetString("PropertiesText", resourceCulture); }
        }

        internal static string ReportFileFilter {
            get { return ResourceManager.GetString("ReportFileFilter", resourceCulture); }
        }

        internal static string Saved {
            get { return ResourceManager.GetString("Saved", resourceCulture); }
        }

        internal static string SettingsChangedMsg {
            get { return ResourceManager.GetString("SettingsChangedMsg", resourceCulture); }
        }

        internal static string Site {
            get { return ResourceManager.GetString("Site", resourceCulture); }
        }

        internal static string TargetInUseDeleteMsgNew {
            get { return ResourceManager.GetString("TargetInUseDeleteMsgNew", resourceCulture); }
        }

        internal static string TextPair {
            get { return ResourceManager.GetString("TextPair", resourceCulture); }
        }

        internal static string TruncatedString {
            get { return ResourceManager.GetString("TruncatedString", resourceCulture); }
        }

        internal static string Unsaved {
            get { return ResourceManager.GetString("Unsaved", resourceCulture); }
        }

        internal static string UnsupportedFileVersion {
            get { return ResourceManager.GetString("UnsupportedFileVersion", resourceCulture); }
        }

        internal static string UnsupportedFileVersionTooNew {
            get { return ResourceManager.GetString("UnsupportedFileVersionTooNew", resourceCulture); }
        }

        internal static string Welcome {
            get { return ResourceManager.GetString("Welcome", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap _new {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_new", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap add16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("add16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap cross_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("cross_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap details_24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("details_24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap devices16_trans {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("devices16_trans", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap devices_16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("devices_16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap devices_24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("devices_24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap info_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("info_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap loop_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("loop_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap network_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("network_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap new_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("new_small", resourceCulture))); }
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

        internal static global::System.Drawing.Bitmap panel_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("panel_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap panelloop_24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("panelloop_24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap quotation_128 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("quotation_128", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap quotation_16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("quotation_16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap quotation_64 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("quotation_64", resourceCulture))); }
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

        internal static global::System.Drawing.Bitmap sounder16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("sounder16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap sounder16_trans {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("sounder16_trans", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap sync_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("sync_small", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap trash_small {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("trash_small", resourceCulture))); }
        }
    }
}
