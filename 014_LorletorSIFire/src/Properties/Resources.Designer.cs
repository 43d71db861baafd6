//------------------------------------------------------------------------------
// Strongly typed access to the resources in Resources.resx.
//------------------------------------------------------------------------------

namespace Lorletor.SI.Fire.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Lorletor.SI.Fire.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AECU {
            get { return ResourceManager.GetString("AECU", resourceCulture); }
        }

        internal static string ANDLogic {
            get { return ResourceManager.GetString("ANDLogic", resourceCulture); }
        }

        internal static string AROCancelledTransfer {
            get { return ResourceManager.GetString("AROCancelledTransfer", resourceCulture); }
        }

        internal static string ARODoesNotSupportConfiguration {
            get { return ResourceManager.GetString("ARODoesNotSupportConfiguration", resourceCulture); }
        }

        internal static string Accessory {
            get { return ResourceManager.GetString("Accessory", resourceCulture); }
        }

        internal static string AddBS7273Rule {
            get { return ResourceManager.GetString("AddBS7273Rule", resourceCulture); }
        }

        internal static string AddPanel {
            get { return ResourceManager.GetString("AddPanel", resourceCulture); }
        }

        internal static string AddZone {
            get { return ResourceManager.GetString("AddZone", resourceCulture); }
        }

        internal static string Address {
            get { return ResourceManager.GetString("Address", resourceCulture); }
        }

        internal static string AddressInUse {
            get { return ResourceManager.GetString("AddressInUse", resourceCulture); }
        }

        internal static string AddressNumber {
            get { return ResourceManager.GetString("AddressNumber", resourceCulture); }
        }

        internal static string AddressNumberText {
            get { return ResourceManager.GetString("AddressNumberText", resourceCulture); }
        }

        internal static string Addresses {
            get { return ResourceManager.GetString("Addresses", resourceCulture); }
        }

        internal static string AllDevicesInSite {
            get { return ResourceManager.GetString("AllDevicesInSite", resourceCulture); }
        }

        internal static string Allocated {
            get { return ResourceManager.GetString("Allocated", resourceCulture); }
        }

        internal static string AllocatedText {
            get { return ResourceManager.GetString("AllocatedText", resourceCulture); }
        }

        internal static string AllocationResetIfChangedMsg {
            get { return ResourceManager.GetString("AllocationResetIfChangedMsg", resourceCulture); }
        }

        internal static string AnyAddress {
            get { return ResourceManager.GetString("AnyAddress", resourceCulture); }
        }

        internal static string AnyDevice {
            get { return ResourceManager.GetString("AnyDevice", resourceCulture); }
        }

        internal static string AnyLoop {
            get { return ResourceManager.GetString("AnyLoop", resourceCulture); }
        }

        internal static string AnyPanel {
            get { return ResourceManager.GetString("AnyPanel", resourceCulture); }
        }

        internal static string AnyZone {
            get { return ResourceManager.GetString("AnyZone", resourceCulture); }
        }

        internal static string AnyZoneAddress {
            get { return ResourceManager.GetString("AnyZoneAddress", resourceCulture); }
        }

        internal static string ArchivedLogs {
            get { return ResourceManager.GetString("ArchivedLogs", resourceCulture); }
        }

        internal static string AutoZGManagedSetting {
            get { return ResourceManager.GetString("AutoZGManagedSetting", resourceCulture); }
        }

        internal static string AutoZGRangeModifiedWarningIfChangedMsg {
            get { return ResourceManager.GetString("AutoZGRangeModifiedWarningIfChangedMsg", resourceCulture); }
        }

        internal static string AuxBoard {
            get { return ResourceManager.GetString("AuxBoard", resourceCulture); }
        }

        internal static string AwaitingHandshake {
            get { return ResourceManager.GetString("AwaitingHandshake", resourceCulture); }
        }

        internal static string BS7273Rule {
            get { return ResourceManager.GetString("BS7273Rule", resourceCulture); }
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

        internal static string BeaconOnly {
            get { return ResourceManager.GetString("BeaconOnly", resourceCulture); }
        }

        internal static string BlockCommandsfromPanels {
            get { return ResourceManager.GetString("BlockCommandsfromPanels", resourceCulture); }
        }

        internal static string BlockStatusfromPanels {
            get { return ResourceManager.GetString("BlockStatusfromPanels", resourceCulture); }
        }

        internal static string BuildingData {
            get { return ResourceManager.GetString("BuildingData", resourceCulture); }
        }

        internal static string ByAddress {
            get { return ResourceManager.GetString("ByAddress", resourceCulture); }
        }

        internal static string ByLoop {
            get { return ResourceManager.GetString("ByLoop", resourceCulture); }
        }

        internal static string ByPanel {
            get { return ResourceManager.GetString("ByPanel", resourceCulture); }
        }

        internal static string ByZone {
            get { return ResourceManager.GetString("ByZone", resourceCulture); }
        }

        internal static string CableLengthToFirstDevice {
            get { return ResourceManager.GetString("CableLengthToFirstDevice", resourceCulture); }
        }

        internal static string CableTypeNotFound {
            get { return ResourceManager.GetString("CableTypeNotFound", resourceCulture); }
        }

        internal static string CancelReceived {
            get { return ResourceManager.GetString("CancelReceived", resourceCulture); }
        }

        internal static string CancellingTransfer {
            get { return ResourceManager.GetString("CancellingTransfer", resourceCulture); }
        }

        internal static string ChangeDeviceType {
            get { return ResourceManager.GetString("ChangeDeviceType", resourceCulture); }
        }

        internal static string ChangeZone {
            get { return ResourceManager.GetString("ChangeZone", resourceCulture); }
        }

        internal static string ChannelNumber {
            get { return ResourceManager.GetString("ChannelNumber", resourceCulture); }
        }

        internal static string CheckChangeTypeMsg {
            get { return ResourceManager.GetString("CheckChangeTypeMsg", resourceCulture); }
        }

        internal static string ClearAllRules {
            get { return ResourceManager.GetString("ClearAllRules", resourceCulture); }
        }

        internal static string ClearTheseRules {
            get { return ResourceManager.GetString("ClearTheseRules", resourceCulture); }
        }

        internal static string CommunicationError {
            get { return ResourceManager.GetString("CommunicationError", resourceCulture); }
        }

        internal static string CompletedReceivingDebugLogs {
            get { return ResourceManager.GetString("CompletedReceivingDebugLogs", resourceCulture); }
        }

        internal static string Completing {
            get { return ResourceManager.GetString("Completing", resourceCulture); }
        }

        internal static string Configuration {
            get { return ResourceManager.GetString("Configuration", resourceCulture); }
        }

        internal static string ConfirmResetAllZoneGroups {
            get { return ResourceManager.GetString("ConfirmResetAllZoneGroups", resourceCulture); }
        }

        internal static string ConfirmResetZoneGroup {
            get { return ResourceManager.GetString("ConfirmResetZoneGroup", resourceCulture); }
        }

        internal static string Conventional {
            get { return ResourceManager.GetString("Conventional", resourceCulture); }
        }

        internal static string CopyAllFrom {
            get { return ResourceManager.GetString("CopyAllFrom", resourceCulture); }
        }

        internal static string CopyComplete {
            get { return ResourceManager.GetString("CopyComplete", resourceCulture); }
        }

        internal static string CopyConfigFailConfirmMsg {
            get { return ResourceManager.GetString("CopyConfigFailConfirmMsg", resourceCulture); }
        }

        internal static string CopyConfigFailToManagedMsg {
            get { return ResourceManager.GetString("CopyConfigFailToManagedMsg", resourceCulture); }
        }

        internal static string CopyConfiguration {
            get { return ResourceManager.GetString("CopyConfiguration", resourceCulture); }
        }

        internal static string CopyLoop {
            get { return ResourceManager.GetString("CopyLoop", resourceCulture); }
        }

        internal static string CopyNotPossible {
            get { return ResourceManager.GetString("CopyNotPossible", resourceCulture); }
        }

        internal static string CopyableLoop {
            get { return ResourceManager.GetString("CopyableLoop", resourceCulture); }
        }

        internal static string DataProductFilesMissing {
            get { return ResourceManager.GetString("DataProductFilesMissing", resourceCulture); }
        }

        internal static string DebugLogDefaultComment {
            get { return ResourceManager.GetString("DebugLogDefaultComment", resourceCulture); }
        }

        internal static string DeleteAll {
            get { return ResourceManager.GetString("DeleteAll", resourceCulture); }
        }

        internal static string DeleteAllLogsMsg {
            get { return ResourceManager.GetString("DeleteAllLogsMsg", resourceCulture); }
        }

        internal static string DeleteAllLoopMsg {
            get { return ResourceManager.GetString("DeleteAllLoopMsg", resourceCulture); }
        }

        internal static string DeleteLogMsg {
            get { return ResourceManager.GetString("DeleteLogMsg", resourceCulture); }
        }

        internal static string DeletePanel {
            get { return ResourceManager.GetString("DeletePanel", resourceCulture); }
        }

        internal static string DeleteZone {
            get { return ResourceManager.GetString("DeleteZone", resourceCulture); }
        }

        internal static string Devices {
            get { return ResourceManager.GetString("Devices", resourceCulture); }
        }

        internal static string DevicesReport {
            get { return ResourceManager.GetString("DevicesReport", resourceCulture); }
        }

        internal static string DisabledByAutoZoneGroupPanel {
            get { return ResourceManager.GetString("DisabledByAutoZoneGroupPanel", resourceCulture); }
        }

        internal static string DisabledByGridMapText {
            get { return ResourceManager.GetString("DisabledByGridMapText", resourceCulture); }
        }

        internal static string DistributeConfirmMsg {
            get { return ResourceManager.GetString("DistributeConfirmMsg", resourceCulture); }
        }

        internal static string Dots {
            get { return ResourceManager.GetString("Dots", resourceCulture); }
        }

        internal static string Edit {
            get { return ResourceManager.GetString("Edit", resourceCulture); }
        }

        internal static string EditARO {
            get { return ResourceManager.GetString("EditARO", resourceCulture); }
        }

        internal static string EditDeviceDetails {
            get { return ResourceManager.GetString("EditDeviceDetails", resourceCulture); }
        }

        internal static string EditFanController {
            get { return ResourceManager.GetString("EditFanController", resourceCulture); }
        }

        internal static string EditIO {
            get { return ResourceManager.GetString("EditIO", resourceCulture); }
        }

        internal static string EditRepeater {
            get { return ResourceManager.GetString("EditRepeater", resourceCulture); }
        }

        internal static string EditZone {
            get { return ResourceManager.GetString("EditZone", resourceCulture); }
        }

        internal static string EditZones {
            get { return ResourceManager.GetString("EditZones", resourceCulture); }
        }

        internal static string EmergencyLightingModules {
            get { return ResourceManager.GetString("EmergencyLightingModules", resourceCulture); }
        }

        internal static string Erasing {
            get { return ResourceManager.GetString("Erasing", resourceCulture); }
        }

        internal static string ErrorsInConfig {
            get { return ResourceManager.GetString("ErrorsInConfig", resourceCulture); }
        }

        internal static string EventLogViewer {
            get { return ResourceManager.GetString("EventLogViewer", resourceCulture); }
        }

        internal static string ExchangeVersionNumbers {
            get { return ResourceManager.GetString("ExchangeVersionNumbers", resourceCulture); }
        }

        internal static string ExportEVision {
            get { return ResourceManager.GetString("ExportEVision", resourceCulture); }
        }

        internal static string FileDialogFilterHTML {
            get { return ResourceManager.GetString("FileDialogFilterHTML", resourceCulture); }
        }

        internal static string FilterPanels {
            get { return ResourceManager.GetString("FilterPanels", resourceCulture); }
        }

        internal static string Finishing {
            get { return ResourceManager.GetString("Finishing", resourceCulture); }
        }

        internal static string Fire {
            get { return ResourceManager.GetString("Fire", resourceCulture); }
        }

        internal static string FirmwareFileFilter {
            get { return ResourceManager.GetString("FirmwareFileFilter", resourceCulture); }
        }

        internal static string FirstNLastTooBig {
            get { return ResourceManager.GetString("FirstNLastTooBig", resourceCulture); }
        }

        internal static string GeneralError {
            get { return ResourceManager.GetString("GeneralError", resourceCulture); }
        }

        internal static string GeneralWarning {
            get { return ResourceManager.GetString("GeneralWarning", resourceCulture); }
        }

        internal static string GenericTextValue {
            get { return ResourceManager.GetString("GenericTextValue", resourceCulture); }
        }

        internal static string Global {
            get { return ResourceManager.GetString("Global", resourceCulture); }
        }

        internal static string GridMap {
            get { return ResourceManager.GetString("GridMap", resourceCulture); }
        }

        internal static string GridMapEnabledMsg {
            get { return ResourceManager.GetString("GridMapEnabledMsg", resourceCulture); }
        }

        internal static string GridMapManagedSetting {
            get { return ResourceManager.GetString("GridMapManagedSetting", resourceCulture); }
        }

        internal static string GridMapSomeManagedSettings {
            get { return ResourceManager.GetString("GridMapSomeManagedSettings", resourceCulture); }
        }

        internal static string HMOAVF {
            get { return ResourceManager.GetString("HMOAVF", resourceCulture); }
        }

        internal static string HandshakeReceived {
            get { return ResourceManager.GetString("HandshakeReceived", resourceCulture); }
        }

        internal static string Handshaking {
            get { return ResourceManager.GetString("Handshaking", resourceCulture); }
        }

        internal static string HtmlReportFilter {
            get { return ResourceManager.GetString("HtmlReportFilter", resourceCulture); }
        }

        internal static string HybridOutputChangedMsg {
            get { return ResourceManager.GetString("HybridOutputChangedMsg", resourceCulture); }
        }

        internal static string ImageFileFilter {
            get { return ResourceManager.GetString("ImageFileFilter", resourceCulture); }
        }

        internal static string Input {
            get { return ResourceManager.GetString("Input", resourceCulture); }
        }

        internal static string InputNumber {
            get { return ResourceManager.GetString("InputNumber", resourceCulture); }
        }

        internal static string InputsAndSounders {
            get { return ResourceManager.GetString("InputsAndSounders", resourceCulture); }
        }

        internal static string InvalidFormat {
            get { return ResourceManager.GetString("InvalidFormat", resourceCulture); }
        }

        internal static string InvalidValue {
            get { return ResourceManager.GetString("InvalidValue", resourceCulture); }
        }

        internal static string LEDsIlluminated {
            get { return ResourceManager.GetString("LEDsIlluminated", resourceCulture); }
        }

        internal static string LogDownload {
            get { return ResourceManager.GetString("LogDownload", resourceCulture); }
        }

        internal static string LoopAddressText {
            get { return ResourceManager.GetString("LoopAddressText", resourceCulture); }
        }

        internal static string LoopCalculatorReport {
            get { return ResourceManager.GetString("LoopCalculatorReport", resourceCulture); }
        }

        internal static string LoopNumber {
            get { return ResourceManager.GetString("LoopNumber", resourceCulture); }
        }

        internal static string LoopReport {
            get { return ResourceManager.GetString("LoopReport", resourceCulture); }
        }

        internal static string ManageHybrid {
            get { return ResourceManager.GetString("ManageHybrid", resourceCulture); }
        }

        internal static string ManagedChangesDiscarded {
            get { return ResourceManager.GetString("ManagedChangesDiscarded", resourceCulture); }
        }

        internal static string Manual {
            get { return ResourceManager.GetString("Manual", resourceCulture); }
        }

        internal static string ManualDescription {
            get { return ResourceManager.GetString("ManualDescription", resourceCulture); }
        }

        internal static string Modes {
            get { return ResourceManager.GetString("Modes", resourceCulture); }
        }

        internal static string MoreZonesThanOutputs {
            get { return ResourceManager.GetString("MoreZonesThanOutputs", resourceCulture); }
        }

        internal static string Network {
            get { return ResourceManager.GetString("Network", resourceCulture); }
        }

        internal static string NoEligableLoopMsg {
            get { return ResourceManager.GetString("NoEligableLoopMsg", resourceCulture); }
        }

        internal static string NoHandShake {
            get { return ResourceManager.GetString("NoHandShake", resourceCulture); }
        }

        internal static string NoNameSetMsg {
            get { return ResourceManager.GetString("NoNameSetMsg", resourceCulture); }
        }

        internal static string NoOptions {
            get { return ResourceManager.GetString("NoOptions", resourceCulture); }
        }

        internal static string NoPanelAddiData {
            get { return ResourceManager.GetString("NoPanelAddiData", resourceCulture); }
        }

        internal static string NoProblems {
            get { return ResourceManager.GetString("NoProblems", resourceCulture); }
        }

        internal static string NotEN542 {
            get { return ResourceManager.GetString("NotEN542", resourceCulture); }
        }

        internal static string NotRequired {
            get { return ResourceManager.GetString("NotRequired", resourceCulture); }
        }

        internal static string ORLogic {
            get { return ResourceManager.GetString("ORLogic", resourceCulture); }
        }

        internal static string OpenLog {
            get { return ResourceManager.GetString("OpenLog", resourceCulture); }
        }

        internal static string Output {
            get { return ResourceManager.GetString("Output", resourceCulture); }
        }

        internal static string OutputDevices {
            get { return ResourceManager.GetString("OutputDevices", resourceCulture); }
        }

        internal static string OutputNumber {
            get { return ResourceManager.GetString("OutputNumber", resourceCulture); }
        }

        internal static string OverviewReport {
            get { return ResourceManager.GetString("OverviewReport", resourceCulture); }
        }

        internal static string Panel {
            get { return ResourceManager.GetString("Panel", resourceCulture); }
        }

        internal static string PanelBattery {
            get { return ResourceManager.GetString("PanelBattery", resourceCulture); }
        }

        internal static string PanelLog {
            get { return ResourceManager.GetString("PanelLog", resourceCulture); }
        }

        internal static string PanelLoopAddress {
            get { return ResourceManager.GetString("PanelLoopAddress", resourceCulture); }
        }

        internal static string PanelLoopAddressOutputText {
            get { return ResourceManager.GetString("PanelLoopAddressOutputText", resourceCulture); }
        }

        internal static string PanelLoopAddressText {
            get { return ResourceManager.GetString("PanelLoopAddressText", resourceCulture); }
        }

        internal static string PanelLoopText {
            get { return ResourceManager.GetString("PanelLoopText", resourceCulture); }
        }

        internal static string PanelLoopZoneText {
            get { return ResourceManager.GetString("PanelLoopZoneText", resourceCulture); }
        }

        internal static string PanelModesColon {
            get { return ResourceManager.GetString("PanelModesColon", resourceCulture); }
        }

        internal static string PanelNumber {
            get { return ResourceManager.GetString("PanelNumber", resourceCulture); }
        }

        internal static string PanelNumberText {
            get { return ResourceManager.GetString("PanelNumberText", resourceCulture); }
        }

        internal static string PanelReport {
            get { return ResourceManager.GetString("PanelReport", resourceCulture); }
        }

        internal static string PanelZoneText {
            get { return ResourceManager.GetString("PanelZoneText", resourceCulture); }
        }

        internal static string PleaseConfirm {
            get { return ResourceManager.GetString("PleaseConfirm", resourceCulture); }
        }

        internal static string ReadonlyPanelAddiDataMsg {
            get { return ResourceManager.GetString("ReadonlyPanelAddiDataMsg", resourceCulture); }
        }

        internal static string ReceivedText {
            get { return ResourceManager.GetString("ReceivedText", resourceCulture); }
        }

        internal static string ReceivingObjects {
            get { return ResourceManager.GetString("ReceivingObjects", resourceCulture); }
        }

        internal static string ReceivingRules {
            get { return ResourceManager.GetString("ReceivingRules", resourceCulture); }
        }

        internal static string RecordPanelDebugLog {
            get { return ResourceManager.GetString("RecordPanelDebugLog", resourceCulture); }
        }

        internal static string Rename {
            get { return ResourceManager.GetString("Rename", resourceCulture); }
        }

        internal static string Required {
            get { return ResourceManager.GetString("Required", resourceCulture); }
        }

        internal static string RetrieveEventLog {
            get { return ResourceManager.GetString("RetrieveEventLog", resourceCulture); }
        }

        internal static string RetrieveFromARO {
            get { return ResourceManager.GetString("RetrieveFromARO", resourceCulture); }
        }

        internal static string RetrieveFromPanel {
            get { return ResourceManager.GetString("RetrieveFromPanel", resourceCulture); }
        }

        internal static string RetrievePanelConfig {
            get { return ResourceManager.GetString("RetrievePanelConfig", resourceCulture); }
        }

        internal static string RetrievingFC {
            get { return ResourceManager.GetString("RetrievingFC", resourceCulture); }
        }

        internal static string RetryNumberText {
            get { return ResourceManager.GetString("RetryNumberText", resourceCulture); }
        }

        internal static string SanityCheck {
            get { return ResourceManager.GetString("SanityCheck", resourceCulture); }
        }

        internal static string SanityCheckFailed {
            get { return ResourceManager.GetString("SanityCheckFailed", resourceCulture); }
        }

        internal static string SanityCheckSuccess {
            get { return ResourceManager.GetString("SanityCheckSuccess", resourceCulture); }
        }

        internal static string SaveLogAs {
            get { return ResourceManager.GetString("SaveLogAs", resourceCulture); }
        }

        internal static string SendFailed {
            get { return ResourceManager.GetString("SendFailed", resourceCulture); }
        }

        internal static string SendLogo {
            get { return ResourceManager.GetString("SendLogo", resourceCulture); }
        }

        internal static string SendPanelAddDataMsg {
            get { return ResourceManager.GetString("SendPanelAddDataMsg", resourceCulture); }
        }

        internal static string SendPanelConfigText {
            get { return ResourceManager.GetString("SendPanelConfigText", resourceCulture); }
        }

        internal static string SendPanelFirmware {
            get { return ResourceManager.GetString("SendPanelFirmware", resourceCulture); }
        }

        internal static string SendRepeater {
            get { return ResourceManager.GetString("SendRepeater", resourceCulture); }
        }

        internal static string SendText {
            get { return ResourceManager.GetString("SendText", resourceCulture); }
        }

        internal static string SendToARO {
            get { return ResourceManager.GetString("SendToARO", resourceCulture); }
        }

        internal static string SendToPanel {
            get { return ResourceManager.GetString("SendToPanel", resourceCulture); }
        }

        internal static string SendingData {
            get { return ResourceManager.GetString("SendingData", resourceCulture); }
        }

        internal static string SendingErase {
            get { return ResourceManager.GetString("SendingErase", resourceCulture); }
        }

        internal static string SendingFC {
            get { return ResourceManager.GetString("SendingFC", resourceCulture); }
        }

        internal static string SendingImage {
            get { return ResourceManager.GetString("SendingImage", resourceCulture); }
        }

        internal static string SendingObjects {
            get { return ResourceManager.GetString("SendingObjects", resourceCulture); }
        }

        internal static string SendingPacketSizes {
            get { return ResourceManager.GetString("SendingPacketSizes", resourceCulture); }
        }

        internal static string SendingRules {
            get { return ResourceManager.GetString("SendingRules", resourceCulture); }
        }

        internal static string SendingText {
            get { return ResourceManager.GetString("SendingText", resourceCulture); }
        }

        internal static string SettingsCopiedMsg {
            get { return ResourceManager.GetString("SettingsCopiedMsg", resourceCulture); }
        }

        internal static string SinglePanelSiteDescriptionCompany {
            get { return ResourceManager.GetString("SinglePanelSiteDescriptionCompany", resourceCulture); }
        }

        internal static string SiteDescriptionCompany {
            get { return ResourceManager.GetString("SiteDescriptionCompany", resourceCulture); }
        }

        internal static string SiteReport {
            get { return ResourceManager.GetString("SiteReport", resourceCulture); }
        }

        internal static string SortOrder_PanelLoopAddr {
            get { return ResourceManager.GetString("SortOrder_PanelLoopAddr", resourceCulture); }
        }

        internal static string SortOrder_ZonePanelLoopAddr {
            get { return ResourceManager.GetString("SortOrder_ZonePanelLoopAddr", resourceCulture); }
        }

        internal static string SortOrder_ZoneZoneAddress {
            get { return ResourceManager.GetString("SortOrder_ZoneZoneAddress", resourceCulture); }
        }

        internal static string SounderAndBeacon {
            get { return ResourceManager.GetString("SounderAndBeacon", resourceCulture); }
        }

        internal static string Sounders {
            get { return ResourceManager.GetString("Sounders", resourceCulture); }
        }

        internal static string SourceText {
            get { return ResourceManager.GetString("SourceText", resourceCulture); }
        }

        internal static string StageNumber {
            get { return ResourceManager.GetString("StageNumber", resourceCulture); }
        }

        internal static string StoringData {
            get { return ResourceManager.GetString("StoringData", resourceCulture); }
        }

        internal static string T1T2 {
            get { return ResourceManager.GetString("T1T2", resourceCulture); }
        }

        internal static string TextArrowRightText {
            get { return ResourceManager.GetString("TextArrowRightText", resourceCulture); }
        }

        internal static string TextBracketText {
            get { return ResourceManager.GetString("TextBracketText", resourceCulture); }
        }

        internal static string TextColonText {
            get { return ResourceManager.GetString("TextColonText", resourceCulture); }
        }

        internal static string TextEditor {
            get { return ResourceManager.GetString("TextEditor", resourceCulture); }
        }

        internal static string TextFileFilter {
            get { return ResourceManager.GetString("TextFileFilter", resourceCulture); }
        }

        internal static string TextManaged {
            get { return ResourceManager.GetString("TextManaged", resourceCulture); }
        }

        internal static string TextManagerReport {
            get { return ResourceManager.GetString("TextManagerReport", resourceCulture); }
        }

        internal static string TextSlashText {
            get { return ResourceManager.GetString("TextSlashText", resourceCulture); }
        }

        internal static string TextSlashTextSlashText {
            get { return ResourceManager.GetString("TextSlashTextSlashText", resourceCulture); }
        }

        internal static string TextSpaceText {
            get { return ResourceManager.GetString("TextSpaceText", resourceCulture); }
        }

        internal static string TooManyRules {
            get { return ResourceManager.GetString("TooManyRules", resourceCulture); }
        }

        internal static string TransferRejectedWithText {
            get { return ResourceManager.GetString("TransferRejectedWithText", resourceCulture); }
        }

        internal static string TranslationFailed {
            get { return ResourceManager.GetString("TranslationFailed", resourceCulture); }
        }

        internal static string UnableToGetVerNo {
            get { return ResourceManager.GetString("UnableToGetVerNo", resourceCulture); }
        }

        internal static string UnknownCommandReceivedText {
            get { return ResourceManager.GetString("UnknownCommandReceivedText", resourceCulture); }
        }

        internal static string UpdateLengthsMsg {
            get { return ResourceManager.GetString("UpdateLengthsMsg", resourceCulture); }
        }

        internal static string UpdateZoneGroupGridAddressesMsg {
            get { return ResourceManager.GetString("UpdateZoneGroupGridAddressesMsg", resourceCulture); }
        }

        internal static string VolumeHigh {
            get { return ResourceManager.GetString("VolumeHigh", resourceCulture); }
        }

        internal static string VolumeLow {
            get { return ResourceManager.GetString("VolumeLow", resourceCulture); }
        }

        internal static string VolumeMed {
            get { return ResourceManager.GetString("VolumeMed", resourceCulture); }
        }

        internal static string WarningsInConfig {
            get { return ResourceManager.GetString("WarningsInConfig", resourceCulture); }
        }

        internal static string XmlFileFilter {
            get { return ResourceManager.GetString("XmlFileFilter", resourceCulture); }
        }

        internal static string Zone {
            get { return ResourceManager.GetString("Zone", resourceCulture); }
        }

        internal static string ZoneAddress {
            get { return ResourceManager.GetString("ZoneAddress", resourceCulture); }
        }

        internal static string ZoneAddressAllChangeMsg {
            get { return ResourceManager.GetString("ZoneAddressAllChangeMsg", resourceCulture); }
        }

        internal static string ZoneAddressNumber {
            get { return ResourceManager.GetString("ZoneAddressNumber", resourceCulture); }
        }

        internal static string ZoneDeletionFailMsg {
            get { return ResourceManager.GetString("ZoneDeletionFailMsg", resourceCulture); }
        }

        internal static string ZoneGroupEntryAnyPanelName {
            get { return ResourceManager.GetString("ZoneGroupEntryAnyPanelName", resourceCulture); }
        }

        internal static string ZoneGroupEntryBasic {
            get { return ResourceManager.GetString("ZoneGroupEntryBasic", resourceCulture); }
        }

        internal static string ZoneGroupEntryName {
            get { return ResourceManager.GetString("ZoneGroupEntryName", resourceCulture); }
        }

        internal static string ZoneGroupEntryNameNoZone {
            get { return ResourceManager.GetString("ZoneGroupEntryNameNoZone", resourceCulture); }
        }

        internal static string ZoneGroupNumber {
            get { return ResourceManager.GetString("ZoneGroupNumber", resourceCulture); }
        }

        internal static string ZoneGroups {
            get { return ResourceManager.GetString("ZoneGroups", resourceCulture); }
        }

        internal static string ZoneNumber {
            get { return ResourceManager.GetString("ZoneNumber", resourceCulture); }
        }

        internal static string ZoneNumberText {
            get { return ResourceManager.GetString("ZoneNumberText", resourceCulture); }
        }

        internal static string ZoneReport {
            get { return ResourceManager.GetString("ZoneReport", resourceCulture); }
        }

        internal static string ZoneSettings {
            get { return ResourceManager.GetString("ZoneSettings", resourceCulture); }
        }

        internal static string Zones {
            get { return ResourceManager.GetString("Zones", resourceCulture); }
        }

        internal static System.Drawing.Bitmap aecunetwork16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("aecunetwork16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap aecunetwork32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("aecunetwork32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap aecunetwork64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("aecunetwork64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap aecupanel16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("aecupanel16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap aecupanel32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("aecupanel32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap aecupanel64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("aecupanel64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowdoubleleft16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowdoubleleft16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowdoubleleft32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowdoubleleft32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowdoubleleft64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowdoubleleft64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowdoubleright16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowdoubleright16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowdoubleright32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowdoubleright32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowdoubleright64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowdoubleright64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowsingleleft16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowsingleleft16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowsingleleft32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowsingleleft32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowsingleleft64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowsingleleft64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowsingleright16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowsingleright16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowsingleright24 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowsingleright24", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowsingleright32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowsingleright32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrowsingleright64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrowsingleright64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap calculator16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("calculator16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap calculator32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("calculator32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap calculator64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("calculator64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap check16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("check16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap check32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("check32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap check64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("check64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap copysettings16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("copysettings16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap copysettings32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("copysettings32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap copysettings64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("copysettings64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap doc16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("doc16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap doc32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("doc32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap doc64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("doc64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap downloadio16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("downloadio16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap downloadio32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("downloadio32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap downloadio64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("downloadio64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editio16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editio16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editio32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editio32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editio64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editio64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editioarrows16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editioarrows16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editioarrows32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editioarrows32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editioarrows64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editioarrows64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editzone16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editzone16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editzone32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editzone32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editzone64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editzone64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editzones16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editzones16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editzones32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editzones32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap editzones64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("editzones64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gameboard16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gameboard16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gameboard32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gameboard32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gameboard64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gameboard64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gasext16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gasext16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gasext32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gasext32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gasext64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gasext64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gasextdownload16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gasextdownload16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gasextdownload32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gasextdownload32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gasextdownload64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gasextdownload64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gasextupload16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gasextupload16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gasextupload32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gasextupload32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gasextupload64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gasextupload64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap input16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("input16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap input32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("input32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap input64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("input64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap jack16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("jack16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap jack32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("jack32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap jack64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("jack64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap logdownload16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("logdownload16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap logdownload32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("logdownload32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap logdownload64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("logdownload64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap loop16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("loop16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap loop32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("loop32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap loop64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("loop64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap loops16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("loops16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap loops32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("loops32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap loops64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("loops64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap network16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("network16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap network32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("network32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap network64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("network64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap newreport24 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("newreport24", resourceCulture); }
        }

        internal static System.Drawing.Bitmap no {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("no", resourceCulture); }
        }

        internal static System.Drawing.Bitmap openmonitorlog16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("openmonitorlog16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap openmonitorlog32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("openmonitorlog32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap openmonitorlog64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("openmonitorlog64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap output16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("output16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap output32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("output32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap output64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("output64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap pencelpaper16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("pencelpaper16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap pencelpaper32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("pencelpaper32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap pencelpaper64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("pencelpaper64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap repeateredit16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("repeateredit16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap repeateredit32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("repeateredit32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap repeateredit64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("repeateredit64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap repeaterupload16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("repeaterupload16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap repeaterupload32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("repeaterupload32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap repeaterupload64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("repeaterupload64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap sync16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("sync16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap sync32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("sync32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap sync64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("sync64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap system16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("system16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap system32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("system32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap system64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("system64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap trash16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("trash16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap trash32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("trash32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap trash64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("trash64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap uploadio16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("uploadio16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap uploadio32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("uploadio32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap uploadio64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("uploadio64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap volume_high {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("volume_high", resourceCulture); }
        }

        internal static System.Drawing.Bitmap volume_med {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("volume_med", resourceCulture); }
        }

        internal static System.Drawing.Bitmap volume_small {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("volume_small", resourceCulture); }
        }

        internal static System.Drawing.Bitmap warning16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("warning16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap warning32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("warning32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap warning64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("warning64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap yes {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("yes", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zone16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zone16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zone32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zone32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zone64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zone64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zonecross16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zonecross16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zonecross32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zonecross32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zonecross64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zonecross64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zones16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zones16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zones32 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zones32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zones64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zones64", resourceCulture); }
        }
    }
}
