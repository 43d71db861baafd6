//------------------------------------------------------------------------------
// Strongly-typed resource class for Resources.resx (written in the form ResGen /str gives).
//------------------------------------------------------------------------------
namespace Lorletor.SI.Hybrid.Properties {
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>Returns the cached ResourceManager instance used by this class.</summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lorletor.SI.Hybrid.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>Overrides the current thread's CurrentUICulture property for all resource lookups.</summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Looks up a localized string similar to Address {0}.</summary>
        internal static string AddressNumber {
            get { return ResourceManager.GetString("AddressNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap addtobooster_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("addtobooster_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap addtohybrid_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("addtohybrid_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap ariel_160 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ariel_160", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap arielcross_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("arielcross_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap arielcross_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("arielcross_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to at device.</summary>
        internal static string AtDevice {
            get { return ResourceManager.GetString("AtDevice", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to at hybrid.</summary>
        internal static string AtHybrid {
            get { return ResourceManager.GetString("AtHybrid", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Background level.</summary>
        internal static string BackgroundLevel {
            get { return ResourceManager.GetString("BackgroundLevel", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap bargraph_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bargraph_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap bargraph_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bargraph_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap beaconoff_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("beaconoff_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap beaconon_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("beaconon_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Beacon only.</summary>
        internal static string BeaconOnly {
            get { return ResourceManager.GetString("BeaconOnly", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Bell tone.</summary>
        internal static string BellTone {
            get { return ResourceManager.GetString("BellTone", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Booster at address {0}.</summary>
        internal static string BoosterAddressNumber {
            get { return ResourceManager.GetString("BoosterAddressNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap button {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("button", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap button_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("button_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Channel {0}.</summary>
        internal static string ChannelNumber {
            get { return ResourceManager.GetString("ChannelNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to The reply from the hybrid had a bad checksum..</summary>
        internal static string CheckSumError {
            get { return ResourceManager.GetString("CheckSumError", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap chip_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("chip_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap chip_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("chip_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap clearaddress_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("clearaddress_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Clear all.</summary>
        internal static string ClearAll {
            get { return ResourceManager.GetString("ClearAll", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap clearall_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("clearall_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Clear booster.</summary>
        internal static string ClearBooster {
            get { return ResourceManager.GetString("ClearBooster", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Clear device.</summary>
        internal static string ClearDevice {
            get { return ResourceManager.GetString("ClearDevice", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Clear packet error counts.</summary>
        internal static string ClearPEC {
            get { return ResourceManager.GetString("ClearPEC", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Click Start to begin..</summary>
        internal static string ClickStart {
            get { return ResourceManager.GetString("ClickStart", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Commissioning complete.</summary>
        internal static string CommissionComplete {
            get { return ResourceManager.GetString("CommissionComplete", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Commission to hybrid.</summary>
        internal static string CommissionedToHybrid {
            get { return ResourceManager.GetString("CommissionedToHybrid", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Commission to booster.</summary>
        internal static string CommissionToBooster {
            get { return ResourceManager.GetString("CommissionToBooster", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Commission to hybrid.</summary>
        internal static string CommissionToHybrid {
            get { return ResourceManager.GetString("CommissionToHybrid", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Communicating with the hybrid.</summary>
        internal static string CommunicatingHybrid {
            get { return ResourceManager.GetString("CommunicatingHybrid", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Connect.</summary>
        internal static string Connect {
            get { return ResourceManager.GetString("Connect", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Connected.</summary>
        internal static string Connected {
            get { return ResourceManager.GetString("Connected", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Continuous.</summary>
        internal static string Continuous {
            get { return ResourceManager.GetString("Continuous", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap cross__16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("cross__16", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Custom.</summary>
        internal static string Custom {
            get { return ResourceManager.GetString("Custom", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Decommission all.</summary>
        internal static string DecommissionAll {
            get { return ResourceManager.GetString("DecommissionAll", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Decommission booster.</summary>
        internal static string DecommissionBooster {
            get { return ResourceManager.GetString("DecommissionBooster", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Decommission device.</summary>
        internal static string DecommissionDevice {
            get { return ResourceManager.GetString("DecommissionDevice", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap deleteaddress_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("deleteaddress_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap deleteall_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("deleteall_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Device LED going off, please wait.</summary>
        internal static string DeviceLEDOffPleaseWait {
            get { return ResourceManager.GetString("DeviceLEDOffPleaseWait", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Device LED on.</summary>
        internal static string DeviceLEDOn {
            get { return ResourceManager.GetString("DeviceLEDOn", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Device LED going on, please wait.</summary>
        internal static string DeviceLEDOnPleaseWait {
            get { return ResourceManager.GetString("DeviceLEDOnPleaseWait", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Devices.</summary>
        internal static string Devices {
            get { return ResourceManager.GetString("Devices", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap devices_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("devices_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to DIN tone.</summary>
        internal static string DINTone {
            get { return ResourceManager.GetString("DINTone", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap disableaddress {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("disableaddress", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap disableaddress_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("disableaddress_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Disable all.</summary>
        internal static string DisableAll {
            get { return ResourceManager.GetString("DisableAll", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap disableall_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("disableall_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap disableall_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("disableall_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Disable device.</summary>
        internal static string DisableDevice {
            get { return ResourceManager.GetString("DisableDevice", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Disable sounders.</summary>
        internal static string DisableSounders {
            get { return ResourceManager.GetString("DisableSounders", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap disablesounders_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("disablesounders_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap disablesounders_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("disablesounders_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Disconnect.</summary>
        internal static string Disconnect {
            get { return ResourceManager.GetString("Disconnect", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap disconnect_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("disconnect_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap downarrow {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("downarrow", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap downarrow_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("downarrow_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap enableaddress {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("enableaddress", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap enableaddress_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("enableaddress_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Enable all.</summary>
        internal static string EnableAll {
            get { return ResourceManager.GetString("EnableAll", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap enableall_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("enableall_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap enableall_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("enableall_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Enable device.</summary>
        internal static string EnableDevice {
            get { return ResourceManager.GetString("EnableDevice", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Enable sounders.</summary>
        internal static string EnableSounders {
            get { return ResourceManager.GetString("EnableSounders", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap enablesounders_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("enablesounders_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Error in line {0}..</summary>
        internal static string ErrorInLineNumber {
            get { return ResourceManager.GetString("ErrorInLineNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap evac {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("evac", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap evac_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("evac_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Evacuate.</summary>
        internal static string Evacuate {
            get { return ResourceManager.GetString("Evacuate", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Failed.</summary>
        internal static string Failed {
            get { return ResourceManager.GetString("Failed", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to File Already Exists.</summary>
        internal static string FileAlreadyExists {
            get { return ResourceManager.GetString("FileAlreadyExists", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} hybrid files (*.hyb)|*.hyb|All files (*.*)|*.*.</summary>
        internal static string FileDialogFilterCompany {
            get { return ResourceManager.GetString("FileDialogFilterCompany", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Text files (*.txt)|*.txt|All files (*.*)|*.*.</summary>
        internal static string FileDialogFilterTxt {
            get { return ResourceManager.GetString("FileDialogFilterTxt", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Finished.</summary>
        internal static string Finished {
            get { return ResourceManager.GetString("Finished", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Finishing: {0}.</summary>
        internal static string FinishingText {
            get { return ResourceManager.GetString("FinishingText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Fire detected.</summary>
        internal static string FireDetected {
            get { return ResourceManager.GetString("FireDetected", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Found device.</summary>
        internal static string FoundDevice {
            get { return ResourceManager.GetString("FoundDevice", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} device(s) found.</summary>
        internal static string FoundDeviceCount {
            get { return ResourceManager.GetString("FoundDeviceCount", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Found devices ({0}).</summary>
        internal static string FoundDevicesBracketNumber {
            get { return ResourceManager.GetString("FoundDevicesBracketNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Error.</summary>
        internal static string GeneralError {
            get { return ResourceManager.GetString("GeneralError", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Global.</summary>
        internal static string Global {
            get { return ResourceManager.GetString("Global", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Hard reset.</summary>
        internal static string HardReset {
            get { return ResourceManager.GetString("HardReset", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap hardreset_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("hardreset_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap hardreset_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("hardreset_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap hybrid_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("hybrid_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to The hybrid is busy: {0}..</summary>
        internal static string HybridIsBusyText {
            get { return ResourceManager.GetString("HybridIsBusyText", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap hybridprops_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("hybridprops_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to The hybrid ended commissioning.</summary>
        internal static string HybridTerminatedCommission {
            get { return ResourceManager.GetString("HybridTerminatedCommission", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to The hybrid ended the rescan.</summary>
        internal static string HybridTerminatedRescan {
            get { return ResourceManager.GetString("HybridTerminatedRescan", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to The hybrid gave an unexpected reply..</summary>
        internal static string IncorrectResponse {
            get { return ResourceManager.GetString("IncorrectResponse", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Last 24 hours.</summary>
        internal static string Last24Hours {
            get { return ResourceManager.GetString("Last24Hours", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Last 30 minutes.</summary>
        internal static string Last30Mins {
            get { return ResourceManager.GetString("Last30Mins", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Last 5 minutes.</summary>
        internal static string Last5Mins {
            get { return ResourceManager.GetString("Last5Mins", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Last 60 minutes.</summary>
        internal static string Last60Mins {
            get { return ResourceManager.GetString("Last60Mins", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Last 7 days.</summary>
        internal static string Last7Days {
            get { return ResourceManager.GetString("Last7Days", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap led_red {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("led_red", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap led_red_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("led_red_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap ledoff_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ledoff_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap ledred_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ledred_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to The file already exists. Yes starts it over; No adds its readings first and then carries on writing to it..</summary>
        internal static string LiveRecordFileExistsMsg {
            get { return ResourceManager.GetString("LiveRecordFileExistsMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Log Results.</summary>
        internal static string LogResults {
            get { return ResourceManager.GetString("LogResults", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Write the readings to a file while monitoring?.</summary>
        internal static string MonitorGraphicFileMsg {
            get { return ResourceManager.GetString("MonitorGraphicFileMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap monitorstart_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("monitorstart_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap monitorstop_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("monitorstop_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap mutesounderbeacon {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("mutesounderbeacon", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap mutesounderbeacon_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("mutesounderbeacon_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap no {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("no", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to No Data.</summary>
        internal static string NoData {
            get { return ResourceManager.GetString("NoData", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to No fire.</summary>
        internal static string NoFire {
            get { return ResourceManager.GetString("NoFire", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to No response from the hybrid..</summary>
        internal static string NoResponse {
            get { return ResourceManager.GetString("NoResponse", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to No serial port is set. Choose one in Settings..</summary>
        internal static string NoSerialPortMsg {
            get { return ResourceManager.GetString("NoSerialPortMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Not connected.</summary>
        internal static string NotConnected {
            get { return ResourceManager.GetString("NotConnected", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} Hz.</summary>
        internal static string NumberHz {
            get { return ResourceManager.GetString("NumberHz", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Obtaining confirmation.</summary>
        internal static string ObtainingConfirmation {
            get { return ResourceManager.GetString("ObtainingConfirmation", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to 1 Hz sweep.</summary>
        internal static string OneHzSweep {
            get { return ResourceManager.GetString("OneHzSweep", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap openmonitorlog_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("openmonitorlog_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap papercross_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("papercross_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap papercross_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("papercross_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Please Confirm.</summary>
        internal static string PleaseConfirm {
            get { return ResourceManager.GetString("PleaseConfirm", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Please confirm: {0}?.</summary>
        internal static string PleaseConfirmAction {
            get { return ResourceManager.GetString("PleaseConfirmAction", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Pulsed beep.</summary>
        internal static string PulsedBeep {
            get { return ResourceManager.GetString("PulsedBeep", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Receive level.</summary>
        internal static string ReceiveLevel {
            get { return ResourceManager.GetString("ReceiveLevel", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Receiving new devices.</summary>
        internal static string ReceivingNewDevices {
            get { return ResourceManager.GetString("ReceivingNewDevices", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Receiving results.</summary>
        internal static string ReceivingResults {
            get { return ResourceManager.GetString("ReceivingResults", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap refresh_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("refresh_16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap refresh_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("refresh_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Request version.</summary>
        internal static string RequestVersion {
            get { return ResourceManager.GetString("RequestVersion", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Rescan complete.</summary>
        internal static string RescanComplete {
            get { return ResourceManager.GetString("RescanComplete", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Rescanning for devices.</summary>
        internal static string RescanningNewDevices {
            get { return ResourceManager.GetString("RescanningNewDevices", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Retrieved all devices.</summary>
        internal static string RetrievedAllDevices {
            get { return ResourceManager.GetString("RetrievedAllDevices", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Retrieve device.</summary>
        internal static string RetrieveDevice {
            get { return ResourceManager.GetString("RetrieveDevice", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Retrieve device status.</summary>
        internal static string RetrieveDeviceStatus {
            get { return ResourceManager.GetString("RetrieveDeviceStatus", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Retrieve frequency errors.</summary>
        internal static string RetrieveFE {
            get { return ResourceManager.GetString("RetrieveFE", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Frequency errors retrieved.</summary>
        internal static string RetrieveFECComplete {
            get { return ResourceManager.GetString("RetrieveFECComplete", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Retrieve firmware versions.</summary>
        internal static string RetrieveFirmware {
            get { return ResourceManager.GetString("RetrieveFirmware", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Firmware versions retrieved.</summary>
        internal static string RetrieveFirmwareComplete {
            get { return ResourceManager.GetString("RetrieveFirmwareComplete", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Retrieve packet error counts.</summary>
        internal static string RetrievePEC {
            get { return ResourceManager.GetString("RetrievePEC", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Packet error counts retrieved.</summary>
        internal static string RetrievePECComplete {
            get { return ResourceManager.GetString("RetrievePECComplete", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Retrieve the settings from the hybrid first..</summary>
        internal static string RetrieveReqMsg {
            get { return ResourceManager.GetString("RetrieveReqMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Retrieve settings.</summary>
        internal static string RetrieveSettings {
            get { return ResourceManager.GetString("RetrieveSettings", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Retrieve signal strength.</summary>
        internal static string RetrieveSignalStrength {
            get { return ResourceManager.GetString("RetrieveSignalStrength", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Signal strength retrieved.</summary>
        internal static string RetrieveSignalStrengthComplete {
            get { return ResourceManager.GetString("RetrieveSignalStrengthComplete", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Retrieve system parameters.</summary>
        internal static string RetrieveSysParams {
            get { return ResourceManager.GetString("RetrieveSysParams", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to No settings have been retrieved from the hybrid yet. Retrieve them now?.</summary>
        internal static string RetrReqMsg {
            get { return ResourceManager.GetString("RetrReqMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap rfserial_64 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("rfserial_64", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to RSSI.</summary>
        internal static string RSSI {
            get { return ResourceManager.GetString("RSSI", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap save_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("save_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap scandevice_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("scandevice_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Send device.</summary>
        internal static string SendDevice {
            get { return ResourceManager.GetString("SendDevice", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Send settings.</summary>
        internal static string SendSettings {
            get { return ResourceManager.GetString("SendSettings", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Send system parameters.</summary>
        internal static string SendSysParams {
            get { return ResourceManager.GetString("SendSysParams", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap serial_32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("serial_32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap settings_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("settings_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Show all.</summary>
        internal static string ShowAll {
            get { return ResourceManager.GetString("ShowAll", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Signal strength.</summary>
        internal static string SignalStrength {
            get { return ResourceManager.GetString("SignalStrength", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Silence.</summary>
        internal static string Silence {
            get { return ResourceManager.GetString("Silence", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Slow whoop.</summary>
        internal static string SlowWhoop {
            get { return ResourceManager.GetString("SlowWhoop", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Soft reset.</summary>
        internal static string SoftReset {
            get { return ResourceManager.GetString("SoftReset", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap sounder_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("sounder_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap sounder_off_24 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("sounder_off_24", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Sounder and beacon.</summary>
        internal static string SounderAndBeacon {
            get { return ResourceManager.GetString("SounderAndBeacon", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Sounder only.</summary>
        internal static string SounderOnly {
            get { return ResourceManager.GetString("SounderOnly", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to 100 dB.</summary>
        internal static string SounderVolume100dB {
            get { return ResourceManager.GetString("SounderVolume100dB", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to 70 dB.</summary>
        internal static string SounderVolume70dB {
            get { return ResourceManager.GetString("SounderVolume70dB", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to 80 dB.</summary>
        internal static string SounderVolume80dB {
            get { return ResourceManager.GetString("SounderVolume80dB", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to 90 dB.</summary>
        internal static string SounderVolume90dB {
            get { return ResourceManager.GetString("SounderVolume90dB", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Starting: {0}.</summary>
        internal static string StartingText {
            get { return ResourceManager.GetString("StartingText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Success.</summary>
        internal static string Success {
            get { return ResourceManager.GetString("Success", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap sync {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("sync", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap sync_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("sync_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to System LEDs going off, please wait.</summary>
        internal static string SystemLEDsOffPleaseWait {
            get { return ResourceManager.GetString("SystemLEDsOffPleaseWait", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to System LEDs on.</summary>
        internal static string SystemLEDsOn {
            get { return ResourceManager.GetString("SystemLEDsOn", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to System LEDs going on, please wait.</summary>
        internal static string SystemLEDsOnPleaseWait {
            get { return ResourceManager.GetString("SystemLEDsOnPleaseWait", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to System rescan.</summary>
        internal static string SystemRescan {
            get { return ResourceManager.GetString("SystemRescan", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Temporal.</summary>
        internal static string Temporal {
            get { return ResourceManager.GetString("Temporal", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Terminating: {0}.</summary>
        internal static string TerminatingText {
            get { return ResourceManager.GetString("TerminatingText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Test LED.</summary>
        internal static string TestLED {
            get { return ResourceManager.GetString("TestLED", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} ({1}).</summary>
        internal static string TextBracketsText {
            get { return ResourceManager.GetString("TextBracketsText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0}: {1}.</summary>
        internal static string TextColonText {
            get { return ResourceManager.GetString("TextColonText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} - {1}.</summary>
        internal static string TextDashText {
            get { return ResourceManager.GetString("TextDashText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} - {1} - {2}.</summary>
        internal static string TextDashTextDashText {
            get { return ResourceManager.GetString("TextDashTextDashText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} in progress.</summary>
        internal static string TextInProgress {
            get { return ResourceManager.GetString("TextInProgress", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} {1}.</summary>
        internal static string TextPair {
            get { return ResourceManager.GetString("TextPair", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Time.</summary>
        internal static string Time {
            get { return ResourceManager.GetString("Time", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Two tone.</summary>
        internal static string TwoTone {
            get { return ResourceManager.GetString("TwoTone", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Unknown.</summary>
        internal static string Unknown {
            get { return ResourceManager.GetString("Unknown", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap uparrow {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("uparrow", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap uparrow_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("uparrow_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Send these settings to the hybrid?.</summary>
        internal static string UploadSaveConfirmMsg {
            get { return ResourceManager.GetString("UploadSaveConfirmMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Version {0}.</summary>
        internal static string VersionNumber {
            get { return ResourceManager.GetString("VersionNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Wireless Sync.</summary>
        internal static string WirelessSync {
            get { return ResourceManager.GetString("WirelessSync", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to The wireless sync changed: system ID {0}, frequency {1}..</summary>
        internal static string WirelessSyncChangedMsg {
            get { return ResourceManager.GetString("WirelessSyncChangedMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        internal static System.Drawing.Bitmap yes {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("yes", resourceCulture))); }
        }
    }
}
