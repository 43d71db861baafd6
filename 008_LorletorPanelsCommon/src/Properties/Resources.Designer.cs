// Strongly typed access to Lorletor.Panels.Common.Properties.Resources (Resources.resx beside this file).
namespace Lorletor.Panels.Common.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {}

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("Lorletor.Panels.Common.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture { get { return resourceCulture; } set { resourceCulture = value; } }

        internal static string AV1 => ResourceManager.GetString("AV1", resourceCulture);
        internal static string AV2 => ResourceManager.GetString("AV2", resourceCulture);
        internal static string AVNumber => ResourceManager.GetString("AVNumber", resourceCulture);
        internal static string AVSeparator => ResourceManager.GetString("AVSeparator", resourceCulture);
        internal static string AcknowledgeByShort => ResourceManager.GetString("AcknowledgeByShort", resourceCulture);
        internal static string Activated => ResourceManager.GetString("Activated", resourceCulture);
        internal static string Address => ResourceManager.GetString("Address", resourceCulture);
        internal static string Alarm => ResourceManager.GetString("Alarm", resourceCulture);
        internal static string AlarmsNumber => ResourceManager.GetString("AlarmsNumber", resourceCulture);
        internal static string All => ResourceManager.GetString("All", resourceCulture);
        internal static string AspectSep => ResourceManager.GetString("AspectSep", resourceCulture);
        internal static string AuxOutputs => ResourceManager.GetString("AuxOutputs", resourceCulture);
        internal static string AuxRelay => ResourceManager.GetString("AuxRelay", resourceCulture);
        internal static string BNumber => ResourceManager.GetString("BNumber", resourceCulture);
        internal static string Board => ResourceManager.GetString("Board", resourceCulture);
        internal static string BoardNumber => ResourceManager.GetString("BoardNumber", resourceCulture);
        internal static string Buzzer => ResourceManager.GetString("Buzzer", resourceCulture);
        internal static string CNumber => ResourceManager.GetString("CNumber", resourceCulture);
        internal static string Card => ResourceManager.GetString("Card", resourceCulture);
        internal static string Channel => ResourceManager.GetString("Channel", resourceCulture);
        internal static string ChannelNo => ResourceManager.GetString("ChannelNo", resourceCulture);
        internal static string ChildLineSep => ResourceManager.GetString("ChildLineSep", resourceCulture);
        internal static string ClassChange => ResourceManager.GetString("ClassChange", resourceCulture);
        internal static string Critical => ResourceManager.GetString("Critical", resourceCulture);
        internal static string Current => ResourceManager.GetString("Current", resourceCulture);
        internal static string CurrentValue => ResourceManager.GetString("CurrentValue", resourceCulture);
        internal static string DNumber => ResourceManager.GetString("DNumber", resourceCulture);
        internal static string Deactivated => ResourceManager.GetString("Deactivated", resourceCulture);
        internal static string Delays => ResourceManager.GetString("Delays", resourceCulture);
        internal static string Device => ResourceManager.GetString("Device", resourceCulture);
        internal static string DeviceNumber => ResourceManager.GetString("DeviceNumber", resourceCulture);
        internal static string Disable => ResourceManager.GetString("Disable", resourceCulture);
        internal static string DisableRequest => ResourceManager.GetString("DisableRequest", resourceCulture);
        internal static string Disabled => ResourceManager.GetString("Disabled", resourceCulture);
        internal static string DisabledNumber => ResourceManager.GetString("DisabledNumber", resourceCulture);
        internal static string Ec0232 => ResourceManager.GetString("Ec0232", resourceCulture);
        internal static string Ec0232Description => ResourceManager.GetString("Ec0232Description", resourceCulture);
        internal static string Enable => ResourceManager.GetString("Enable", resourceCulture);
        internal static string End => ResourceManager.GetString("End", resourceCulture);
        internal static string Evacuate => ResourceManager.GetString("Evacuate", resourceCulture);
        internal static string Event => ResourceManager.GetString("Event", resourceCulture);
        internal static string ExtraStatesMessage => ResourceManager.GetString("ExtraStatesMessage", resourceCulture);
        internal static string FPE => ResourceManager.GetString("FPE", resourceCulture);
        internal static string FRE => ResourceManager.GetString("FRE", resourceCulture);
        internal static string Fault => ResourceManager.GetString("Fault", resourceCulture);
        internal static string FaultRelay => ResourceManager.GetString("FaultRelay", resourceCulture);
        internal static string FaultsFound => ResourceManager.GetString("FaultsFound", resourceCulture);
        internal static string FaultsNumber => ResourceManager.GetString("FaultsNumber", resourceCulture);
        internal static string General => ResourceManager.GetString("General", resourceCulture);
        internal static string Global => ResourceManager.GetString("Global", resourceCulture);
        internal static string Group => ResourceManager.GetString("Group", resourceCulture);
        internal static string IO => ResourceManager.GetString("IO", resourceCulture);
        internal static string Important => ResourceManager.GetString("Important", resourceCulture);
        internal static string Key => ResourceManager.GetString("Key", resourceCulture);
        internal static string LNNumber => ResourceManager.GetString("LNNumber", resourceCulture);
        internal static string LNumber => ResourceManager.GetString("LNumber", resourceCulture);
        internal static string Line => ResourceManager.GetString("Line", resourceCulture);
        internal static string LineNumber => ResourceManager.GetString("LineNumber", resourceCulture);
        internal static string LocationAreaNotFound => ResourceManager.GetString("LocationAreaNotFound", resourceCulture);
        internal static string LocationSep => ResourceManager.GetString("LocationSep", resourceCulture);
        internal static string LocationStateXMLRaw => ResourceManager.GetString("LocationStateXMLRaw", resourceCulture);
        internal static string LogID => ResourceManager.GetString("LogID", resourceCulture);
        internal static string Loop => ResourceManager.GetString("Loop", resourceCulture);
        internal static string LoopNo => ResourceManager.GetString("LoopNo", resourceCulture);
        internal static string LoopPath => ResourceManager.GetString("LoopPath", resourceCulture);
        internal static string LoopPathNoText => ResourceManager.GetString("LoopPathNoText", resourceCulture);
        internal static string Mute => ResourceManager.GetString("Mute", resourceCulture);
        internal static string NNumber => ResourceManager.GetString("NNumber", resourceCulture);
        internal static string Network => ResourceManager.GetString("Network", resourceCulture);
        internal static string NetworkCard => ResourceManager.GetString("NetworkCard", resourceCulture);
        internal static string NetworkLocationNetworkOnly => ResourceManager.GetString("NetworkLocationNetworkOnly", resourceCulture);
        internal static string NetworkNumber => ResourceManager.GetString("NetworkNumber", resourceCulture);
        internal static string None => ResourceManager.GetString("None", resourceCulture);
        internal static string Normal => ResourceManager.GetString("Normal", resourceCulture);
        internal static string Nugelec => ResourceManager.GetString("Nugelec", resourceCulture);
        internal static string OK => ResourceManager.GetString("OK", resourceCulture);
        internal static string Outputs => ResourceManager.GetString("Outputs", resourceCulture);
        internal static string PNumber => ResourceManager.GetString("PNumber", resourceCulture);
        internal static string Panel => ResourceManager.GetString("Panel", resourceCulture);
        internal static string PanelChannelPath => ResourceManager.GetString("PanelChannelPath", resourceCulture);
        internal static string PanelChannelPathNoText => ResourceManager.GetString("PanelChannelPathNoText", resourceCulture);
        internal static string PanelFinishGraphite => ResourceManager.GetString("PanelFinishGraphite", resourceCulture);
        internal static string PanelFinishMetal => ResourceManager.GetString("PanelFinishMetal", resourceCulture);
        internal static string PanelFinishRack => ResourceManager.GetString("PanelFinishRack", resourceCulture);
        internal static string PanelFinishRedMetal => ResourceManager.GetString("PanelFinishRedMetal", resourceCulture);
        internal static string PanelFinishSpecial => ResourceManager.GetString("PanelFinishSpecial", resourceCulture);
        internal static string PanelIOBoardChannelPath => ResourceManager.GetString("PanelIOBoardChannelPath", resourceCulture);
        internal static string PanelIOBoardChannelPathNoText => ResourceManager.GetString("PanelIOBoardChannelPathNoText", resourceCulture);
        internal static string PanelIOBoardLineDevicePath => ResourceManager.GetString("PanelIOBoardLineDevicePath", resourceCulture);
        internal static string PanelIOBoardLineDevicePathNoText => ResourceManager.GetString("PanelIOBoardLineDevicePathNoText", resourceCulture);
        internal static string PanelIOBoardLinePath => ResourceManager.GetString("PanelIOBoardLinePath", resourceCulture);
        internal static string PanelIOBoardLinePathNoText => ResourceManager.GetString("PanelIOBoardLinePathNoText", resourceCulture);
        internal static string PanelIOBoardPath => ResourceManager.GetString("PanelIOBoardPath", resourceCulture);
        internal static string PanelIOBoardPathNoText => ResourceManager.GetString("PanelIOBoardPathNoText", resourceCulture);
        internal static string PanelIOBoardZSPath => ResourceManager.GetString("PanelIOBoardZSPath", resourceCulture);
        internal static string PanelIOBoardZSPathNoText => ResourceManager.GetString("PanelIOBoardZSPathNoText", resourceCulture);
        internal static string PanelNumber => ResourceManager.GetString("PanelNumber", resourceCulture);
        internal static string PanelPath => ResourceManager.GetString("PanelPath", resourceCulture);
        internal static string PanelPathNoText => ResourceManager.GetString("PanelPathNoText", resourceCulture);
        internal static string PanelProduct => ResourceManager.GetString("PanelProduct", resourceCulture);
        internal static string PanelProductEB => ResourceManager.GetString("PanelProductEB", resourceCulture);
        internal static string PanelProductWP => ResourceManager.GetString("PanelProductWP", resourceCulture);
        internal static string PanelProductWPEB => ResourceManager.GetString("PanelProductWPEB", resourceCulture);
        internal static string PanelSepDevicePath => ResourceManager.GetString("PanelSepDevicePath", resourceCulture);
        internal static string PanelSepDevicePathNoText => ResourceManager.GetString("PanelSepDevicePathNoText", resourceCulture);
        internal static string PanelSepZonePath => ResourceManager.GetString("PanelSepZonePath", resourceCulture);
        internal static string PanelSepZonePathNoText => ResourceManager.GetString("PanelSepZonePathNoText", resourceCulture);
        internal static string PanelZAPath => ResourceManager.GetString("PanelZAPath", resourceCulture);
        internal static string PanelZAPathNoText => ResourceManager.GetString("PanelZAPathNoText", resourceCulture);
        internal static string PanelZSPath => ResourceManager.GetString("PanelZSPath", resourceCulture);
        internal static string PanelZSPathNoText => ResourceManager.GetString("PanelZSPathNoText", resourceCulture);
        internal static string Partial => ResourceManager.GetString("Partial", resourceCulture);
        internal static string Passive => ResourceManager.GetString("Passive", resourceCulture);
        internal static string PreAlarm => ResourceManager.GetString("PreAlarm", resourceCulture);
        internal static string PreAlarmsNumber => ResourceManager.GetString("PreAlarmsNumber", resourceCulture);
        internal static string PropertyIsNotValidForLocType => ResourceManager.GetString("PropertyIsNotValidForLocType", resourceCulture);
        internal static string Reset => ResourceManager.GetString("Reset", resourceCulture);
        internal static string Scheduled => ResourceManager.GetString("Scheduled", resourceCulture);
        internal static string Selected => ResourceManager.GetString("Selected", resourceCulture);
        internal static string Sounders => ResourceManager.GetString("Sounders", resourceCulture);
        internal static string Start => ResourceManager.GetString("Start", resourceCulture);
        internal static string StateLineSep => ResourceManager.GetString("StateLineSep", resourceCulture);
        internal static string System => ResourceManager.GetString("System", resourceCulture);
        internal static string Test => ResourceManager.GetString("Test", resourceCulture);
        internal static string TestsNumber => ResourceManager.GetString("TestsNumber", resourceCulture);
        internal static string Text => ResourceManager.GetString("Text", resourceCulture);
        internal static string TextBracketText => ResourceManager.GetString("TextBracketText", resourceCulture);
        internal static string TextDashText => ResourceManager.GetString("TextDashText", resourceCulture);
        internal static string TextEqualsText => ResourceManager.GetString("TextEqualsText", resourceCulture);
        internal static string TextSlashText => ResourceManager.GetString("TextSlashText", resourceCulture);
        internal static string TextSpaceText => ResourceManager.GetString("TextSpaceText", resourceCulture);
        internal static string Time => ResourceManager.GetString("Time", resourceCulture);
        internal static string Type => ResourceManager.GetString("Type", resourceCulture);
        internal static string Unknown => ResourceManager.GetString("Unknown", resourceCulture);
        internal static string UnknownLocationType => ResourceManager.GetString("UnknownLocationType", resourceCulture);
        internal static string UnknownNetworkStatusDevice => ResourceManager.GetString("UnknownNetworkStatusDevice", resourceCulture);
        internal static string UnknownPanel => ResourceManager.GetString("UnknownPanel", resourceCulture);
        internal static string Voltage => ResourceManager.GetString("Voltage", resourceCulture);
        internal static string VoltageValue => ResourceManager.GetString("VoltageValue", resourceCulture);
        internal static string ZA => ResourceManager.GetString("ZA", resourceCulture);
        internal static string ZANumber => ResourceManager.GetString("ZANumber", resourceCulture);
        internal static string ZD => ResourceManager.GetString("ZD", resourceCulture);
        internal static string ZNumber => ResourceManager.GetString("ZNumber", resourceCulture);
        internal static string ZS => ResourceManager.GetString("ZS", resourceCulture);
        internal static string ZSNumber => ResourceManager.GetString("ZSNumber", resourceCulture);
        internal static string Zone => ResourceManager.GetString("Zone", resourceCulture);
        internal static string ZoneGroup => ResourceManager.GetString("ZoneGroup", resourceCulture);
        internal static string ZoneNo => ResourceManager.GetString("ZoneNo", resourceCulture);
        internal static string ZonePath => ResourceManager.GetString("ZonePath", resourceCulture);
        internal static global::System.Drawing.Bitmap eco232_16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("eco232_16", resourceCulture);
        internal static global::System.Drawing.Bitmap eco232_32 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("eco232_32", resourceCulture);
        internal static global::System.Drawing.Bitmap eco232_50 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("eco232_50", resourceCulture);
        internal static global::System.Drawing.Bitmap eco232_64 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("eco232_64", resourceCulture);
        internal static global::System.Drawing.Bitmap noentry16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("noentry16", resourceCulture);
        internal static global::System.Drawing.Bitmap noentry32 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("noentry32", resourceCulture);
        internal static global::System.Drawing.Bitmap noentry64 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("noentry64", resourceCulture);
        internal static global::System.Drawing.Bitmap panel16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("panel16", resourceCulture);
        internal static global::System.Drawing.Bitmap panel32 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("panel32", resourceCulture);
        internal static global::System.Drawing.Bitmap panel50 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("panel50", resourceCulture);
        internal static global::System.Drawing.Bitmap panel64 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("panel64", resourceCulture);
    }
}
