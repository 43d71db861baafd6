//------------------------------------------------------------------------------
// Strongly-typed resource class for Resources.resx (written in the form ResGen /str /publicClass
// gives; 014 reads movetozone16 from here).
//------------------------------------------------------------------------------
namespace Lorletor.SI.Common.Properties {
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>Returns the cached ResourceManager instance used by this class.</summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lorletor.SI.Common.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>Overrides the current thread's CurrentUICulture property for all resource lookups.</summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Looks up a localized string similar to Site Installer, for setting up fire alarm sites. Made by {0}..</summary>
        public static string AboutDefaultCompany {
            get { return ResourceManager.GetString("AboutDefaultCompany", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Site Installer, for setting up EasiCheck emergency lighting sites..</summary>
        public static string AboutEasicheck {
            get { return ResourceManager.GetString("AboutEasicheck", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Site Installer, for setting up RadioPlus wireless fire sites..</summary>
        public static string AboutRadioPlus {
            get { return ResourceManager.GetString("AboutRadioPlus", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Site Installer, for setting up {0} panels..</summary>
        public static string AboutSinglePanelText {
            get { return ResourceManager.GetString("AboutSinglePanelText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Add.</summary>
        public static string Add {
            get { return ResourceManager.GetString("Add", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap add16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("add16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap add32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("add32", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Panel.</summary>
        public static string AddressablePanelTerm {
            get { return ResourceManager.GetString("AddressablePanelTerm", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Addresses.</summary>
        public static string Addresses {
            get { return ResourceManager.GetString("Addresses", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Address {0}.</summary>
        public static string AddressNumber {
            get { return ResourceManager.GetString("AddressNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Add Site.</summary>
        public static string AddSite {
            get { return ResourceManager.GetString("AddSite", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Add {0}.</summary>
        public static string AddText {
            get { return ResourceManager.GetString("AddText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to AECU.</summary>
        public static string AECU {
            get { return ResourceManager.GetString("AECU", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Allocated {0} ({1}).</summary>
        public static string AllocatedTextNumber {
            get { return ResourceManager.GetString("AllocatedTextNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap arrowdoubleleft32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("arrowdoubleleft32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap arrowdoubleright32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("arrowdoubleright32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap arrowsingleleft32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("arrowsingleleft32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap arrowsingleright32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("arrowsingleright32", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to LED Repeater.</summary>
        public static string AS_LEDREPEATER {
            get { return ResourceManager.GetString("AS_LEDREPEATER", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Mimic.</summary>
        public static string AS_MIMIC {
            get { return ResourceManager.GetString("AS_MIMIC", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Panel Repeater.</summary>
        public static string AS_PANELREPEATER {
            get { return ResourceManager.GetString("AS_PANELREPEATER", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap box16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("box16", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Cancel.</summary>
        public static string Cancel {
            get { return ResourceManager.GetString("Cancel", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Clear the devices at the selected addresses?.</summary>
        public static string ClearDevicesMsg {
            get { return ResourceManager.GetString("ClearDevicesMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap compass16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("compass16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap compass32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("compass32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap compass64 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("compass64", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to CU.</summary>
        public static string CU {
            get { return ResourceManager.GetString("CU", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to (Default).</summary>
        public static string DefaultImage {
            get { return ResourceManager.GetString("DefaultImage", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Delay.</summary>
        public static string Delay {
            get { return ResourceManager.GetString("Delay", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Delete.</summary>
        public static string Delete {
            get { return ResourceManager.GetString("Delete", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to This element holds other elements, which are deleted with it. Delete it?.</summary>
        public static string DeleteFVContainerElementMsg {
            get { return ResourceManager.GetString("DeleteFVContainerElementMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Delete Site.</summary>
        public static string DeleteSite {
            get { return ResourceManager.GetString("DeleteSite", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Delete {0}.</summary>
        public static string DeleteText {
            get { return ResourceManager.GetString("DeleteText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Delete {0}?.</summary>
        public static string DeleteUnitTextMsg {
            get { return ResourceManager.GetString("DeleteUnitTextMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Device missing.</summary>
        public static string DeviceMissing {
            get { return ResourceManager.GetString("DeviceMissing", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap downarrow_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("downarrow_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to EasiCheck.</summary>
        public static string EasiCheck {
            get { return ResourceManager.GetString("EasiCheck", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap empty50 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("empty50", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap floorbuilding256 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("floorbuilding256", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap floorfloor256 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("floorfloor256", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Floor Plans.</summary>
        public static string FloorPlans {
            get { return ResourceManager.GetString("FloorPlans", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap floorsection256 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("floorsection256", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Floor View.</summary>
        public static string FloorView {
            get { return ResourceManager.GetString("FloorView", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Error.</summary>
        public static string GeneralError {
            get { return ResourceManager.GetString("GeneralError", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Hide properties.</summary>
        public static string HideProperties {
            get { return ResourceManager.GetString("HideProperties", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Image files|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All files|*.*.</summary>
        public static string ImageFileFilter {
            get { return ResourceManager.GetString("ImageFileFilter", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Insert empty addresses at the selection? The devices after it move up..</summary>
        public static string InsertDevicesMsg {
            get { return ResourceManager.GetString("InsertDevicesMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap insertobject16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("insertobject16", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Larger.</summary>
        public static string Larger {
            get { return ResourceManager.GetString("Larger", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap loopborderbottom_left {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("loopborderbottom_left", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap loopborderbottom_mid {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("loopborderbottom_mid", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap loopborderbottom_right {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("loopborderbottom_right", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap loopbordertop_left {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("loopbordertop_left", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap loopbordertop_mid {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("loopbordertop_mid", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap loopbordertop_right {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("loopbordertop_right", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Loops.</summary>
        public static string Loops {
            get { return ResourceManager.GetString("Loops", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap loops16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("loops16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap loops32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("loops32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap loops64 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("loops64", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Manage Image Attachments.</summary>
        public static string ManageImageAttachments {
            get { return ResourceManager.GetString("ManageImageAttachments", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to The maximum allocation is reached: not every item was added..</summary>
        public static string MaxAllocationReached {
            get { return ResourceManager.GetString("MaxAllocationReached", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Maximum Reached.</summary>
        public static string MaxReached {
            get { return ResourceManager.GetString("MaxReached", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to (Missing image).</summary>
        public static string MissingImage {
            get { return ResourceManager.GetString("MissingImage", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Move to this zone.</summary>
        public static string MoveToThisZone {
            get { return ResourceManager.GetString("MoveToThisZone", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap movetozone16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("movetozone16", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Several devices are selected..</summary>
        public static string MultipleDevicesSelected {
            get { return ResourceManager.GetString("MultipleDevicesSelected", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Name:.</summary>
        public static string Name {
            get { return ResourceManager.GetString("Name", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap network16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("network16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap network32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("network32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap no {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("no", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to No devices have been added to this zone..</summary>
        public static string NoDevicesAdded {
            get { return ResourceManager.GetString("NoDevicesAdded", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to No devices have been added. Select a {0} to add devices to it..</summary>
        public static string NoDevicesAddedText {
            get { return ResourceManager.GetString("NoDevicesAddedText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to No devices or zones have been added. Add a {0} first, then add devices to it..</summary>
        public static string NoDevicesOrZonesAddedText {
            get { return ResourceManager.GetString("NoDevicesOrZonesAddedText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to No devices selected..</summary>
        public static string NoDevicesSelected {
            get { return ResourceManager.GetString("NoDevicesSelected", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to There are no settings to edit here..</summary>
        public static string NoEditableSettings {
            get { return ResourceManager.GetString("NoEditableSettings", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap noentry16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("noentry16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap noentry32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("noentry32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap noentry64 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("noentry64", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to OK.</summary>
        public static string OK {
            get { return ResourceManager.GetString("OK", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Panel {0}, Loop {1}, Address {2} {3}.</summary>
        public static string PanelLoopAddressText {
            get { return ResourceManager.GetString("PanelLoopAddressText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Panel {0}.</summary>
        public static string PanelNumber {
            get { return ResourceManager.GetString("PanelNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Panel {0} {1}.</summary>
        public static string PanelNumberText {
            get { return ResourceManager.GetString("PanelNumberText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Panels.</summary>
        public static string Panels {
            get { return ResourceManager.GetString("Panels", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} ({1}).</summary>
        public static string PanelTitleNoAddress {
            get { return ResourceManager.GetString("PanelTitleNoAddress", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Panel {0}: {1} ({2}).</summary>
        public static string PanelTitleWithAddress {
            get { return ResourceManager.GetString("PanelTitleWithAddress", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Please Confirm.</summary>
        public static string PleaseConfirm {
            get { return ResourceManager.GetString("PleaseConfirm", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} Properties.</summary>
        public static string PropertiesText {
            get { return ResourceManager.GetString("PropertiesText", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap props_closed {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("props_closed", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap props_closed_hoover {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("props_closed_hoover", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap props_opened {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("props_opened", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap props_opened_hoover {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("props_opened_hoover", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to RadioPlus.</summary>
        public static string RadioPlusName {
            get { return ResourceManager.GetString("RadioPlusName", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap redcrosscircle256 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("redcrosscircle256", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Remove the selected addresses? The devices after them move down..</summary>
        public static string RemoveDevicesMsg {
            get { return ResourceManager.GetString("RemoveDevicesMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Replace the devices at the selected addresses?.</summary>
        public static string ReplaceDeviceMsg {
            get { return ResourceManager.GetString("ReplaceDeviceMsg", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap report16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("report16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap report32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("report32", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Retrieve.</summary>
        public static string Retrieve {
            get { return ResourceManager.GetString("Retrieve", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Send.</summary>
        public static string Send {
            get { return ResourceManager.GetString("Send", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Show properties.</summary>
        public static string ShowProperties {
            get { return ResourceManager.GetString("ShowProperties", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap si3logo128 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("si3logo128", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap si3logo256 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("si3logo256", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap si3logo64 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("si3logo64", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Site.</summary>
        public static string Site {
            get { return ResourceManager.GetString("Site", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Site Installer.</summary>
        public static string SiteInstaller {
            get { return ResourceManager.GetString("SiteInstaller", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Sites.</summary>
        public static string Sites {
            get { return ResourceManager.GetString("Sites", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Smaller.</summary>
        public static string Smaller {
            get { return ResourceManager.GetString("Smaller", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Available {0} ({1}).</summary>
        public static string SourceTextNumber {
            get { return ResourceManager.GetString("SourceTextNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Stop.</summary>
        public static string Stop {
            get { return ResourceManager.GetString("Stop", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} ({1}).</summary>
        public static string TextBracketText {
            get { return ResourceManager.GetString("TextBracketText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} of {1}.</summary>
        public static string TextOfText {
            get { return ResourceManager.GetString("TextOfText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0} Site Installer.</summary>
        public static string TextSiteInstaller {
            get { return ResourceManager.GetString("TextSiteInstaller", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to the selected items.</summary>
        public static string TheSelectedItems {
            get { return ResourceManager.GetString("TheSelectedItems", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap trash16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("trash16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap trash32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("trash32", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Unknown device type {0}..</summary>
        public static string UnknownDeviceText {
            get { return ResourceManager.GetString("UnknownDeviceText", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Unknown {0} found.</summary>
        public static string UnknownTextFound {
            get { return ResourceManager.GetString("UnknownTextFound", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap uparrow_small {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("uparrow_small", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap warning16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("warning16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap warning64 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("warning64", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap white50 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("white50", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap world16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("world16", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap world32 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("world32", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap world64 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("world64", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap yes {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("yes", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Zone.</summary>
        public static string Zone {
            get { return ResourceManager.GetString("Zone", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap zoneflat100 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("zoneflat100", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap zoneflat75 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("zoneflat75", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Zone Group {0}.</summary>
        public static string ZoneGroupNumber {
            get { return ResourceManager.GetString("ZoneGroupNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Zone Groups.</summary>
        public static string ZoneGroups {
            get { return ResourceManager.GetString("ZoneGroups", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Zone {0}.</summary>
        public static string ZoneNumber {
            get { return ResourceManager.GetString("ZoneNumber", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap zoneoverlay50 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("zoneoverlay50", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Zones.</summary>
        public static string Zones {
            get { return ResourceManager.GetString("Zones", resourceCulture); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap zonesolidflat100 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("zonesolidflat100", resourceCulture))); }
        }

        /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
        public static System.Drawing.Bitmap zonesolidflat75 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("zonesolidflat75", resourceCulture))); }
        }

        /// <summary>Looks up a localized string similar to Zoom {0}%.</summary>
        public static string ZoomNumber {
            get { return ResourceManager.GetString("ZoomNumber", resourceCulture); }
        }
    }
}
