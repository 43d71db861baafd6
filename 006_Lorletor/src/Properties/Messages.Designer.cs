namespace Lorletor.LoopDevices.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Messages() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lorletor.LoopDevices.Properties.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AgcDecrease {
            get {
                return ResourceManager.GetString("AgcDecrease", resourceCulture);
            }
        }
        
        internal static string AgcExceeded {
            get {
                return ResourceManager.GetString("AgcExceeded", resourceCulture);
            }
        }
        
        internal static string AgcIncrease {
            get {
                return ResourceManager.GetString("AgcIncrease", resourceCulture);
            }
        }
        
        internal static string BatteryFault {
            get {
                return ResourceManager.GetString("BatteryFault", resourceCulture);
            }
        }
        
        internal static string BeamObscured {
            get {
                return ResourceManager.GetString("BeamObscured", resourceCulture);
            }
        }
        
        internal static string BeamSettleFail {
            get {
                return ResourceManager.GetString("BeamSettleFail", resourceCulture);
            }
        }
        
        internal static string BlockedAddress {
            get {
                return ResourceManager.GetString("BlockedAddress", resourceCulture);
            }
        }
        
        internal static string ChannelN {
            get {
                return ResourceManager.GetString("ChannelN", resourceCulture);
            }
        }
        
        internal static string ChannelNAlarm {
            get {
                return ResourceManager.GetString("ChannelNAlarm", resourceCulture);
            }
        }
        
        internal static string ChannelNFault {
            get {
                return ResourceManager.GetString("ChannelNFault", resourceCulture);
            }
        }
        
        internal static string ChargerFault {
            get {
                return ResourceManager.GetString("ChargerFault", resourceCulture);
            }
        }
        
        internal static string ChecksumError {
            get {
                return ResourceManager.GetString("ChecksumError", resourceCulture);
            }
        }
        
        internal static string DetectorAlarm {
            get {
                return ResourceManager.GetString("DetectorAlarm", resourceCulture);
            }
        }
        
        internal static string DetectorFault {
            get {
                return ResourceManager.GetString("DetectorFault", resourceCulture);
            }
        }
        
        internal static string DevStateAlarm {
            get {
                return ResourceManager.GetString("DevStateAlarm", resourceCulture);
            }
        }
        
        internal static string DevStateContinuous {
            get {
                return ResourceManager.GetString("DevStateContinuous", resourceCulture);
            }
        }
        
        internal static string DevStateFault {
            get {
                return ResourceManager.GetString("DevStateFault", resourceCulture);
            }
        }
        
        internal static string DevStateOK {
            get {
                return ResourceManager.GetString("DevStateOK", resourceCulture);
            }
        }
        
        internal static string DevStatePreAlarm {
            get {
                return ResourceManager.GetString("DevStatePreAlarm", resourceCulture);
            }
        }
        
        internal static string DevStatePreAlarmN {
            get {
                return ResourceManager.GetString("DevStatePreAlarmN", resourceCulture);
            }
        }
        
        internal static string DevStatePulsing {
            get {
                return ResourceManager.GetString("DevStatePulsing", resourceCulture);
            }
        }
        
        internal static string Evacuate {
            get {
                return ResourceManager.GetString("Evacuate", resourceCulture);
            }
        }
        
        internal static string FaultsIn {
            get {
                return ResourceManager.GetString("FaultsIn", resourceCulture);
            }
        }
        
        internal static string Flags {
            get {
                return ResourceManager.GetString("Flags", resourceCulture);
            }
        }
        
        internal static string GlobalAlarm {
            get {
                return ResourceManager.GetString("GlobalAlarm", resourceCulture);
            }
        }
        
        internal static string GlobalFault {
            get {
                return ResourceManager.GetString("GlobalFault", resourceCulture);
            }
        }
        
        internal static string InTest {
            get {
                return ResourceManager.GetString("InTest", resourceCulture);
            }
        }
        
        internal static string IsoClosed {
            get {
                return ResourceManager.GetString("IsoClosed", resourceCulture);
            }
        }
        
        internal static string IsoOpen {
            get {
                return ResourceManager.GetString("IsoOpen", resourceCulture);
            }
        }
        
        internal static string LightingAFormat {
            get {
                return ResourceManager.GetString("LightingAFormat", resourceCulture);
            }
        }
        
        internal static string LightingVaFormat {
            get {
                return ResourceManager.GetString("LightingVaFormat", resourceCulture);
            }
        }
        
        internal static string LightingVFormat {
            get {
                return ResourceManager.GetString("LightingVFormat", resourceCulture);
            }
        }
        
        internal static string MainsFault {
            get {
                return ResourceManager.GetString("MainsFault", resourceCulture);
            }
        }
        
        internal static string McpAlarm {
            get {
                return ResourceManager.GetString("McpAlarm", resourceCulture);
            }
        }
        
        internal static string McpFault {
            get {
                return ResourceManager.GetString("McpFault", resourceCulture);
            }
        }
        
        internal static string PanelNumber {
            get {
                return ResourceManager.GetString("PanelNumber", resourceCulture);
            }
        }
        
        internal static string RelayOff {
            get {
                return ResourceManager.GetString("RelayOff", resourceCulture);
            }
        }
        
        internal static string RelayOn {
            get {
                return ResourceManager.GetString("RelayOn", resourceCulture);
            }
        }
        
        internal static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        internal static string Silence {
            get {
                return ResourceManager.GetString("Silence", resourceCulture);
            }
        }
        
        internal static string SounderFault {
            get {
                return ResourceManager.GetString("SounderFault", resourceCulture);
            }
        }
        
        internal static string TranslationNotExist {
            get {
                return ResourceManager.GetString("TranslationNotExist", resourceCulture);
            }
        }
        
        internal static string WatchDogReset {
            get {
                return ResourceManager.GetString("WatchDogReset", resourceCulture);
            }
        }
    }
}
