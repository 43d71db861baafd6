namespace Lorletor.LoopDevices.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lorletor.LoopDevices.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }
        
        internal static string Alarm {
            get {
                return ResourceManager.GetString("Alarm", resourceCulture);
            }
        }
        
        internal static string BatteryFault {
            get {
                return ResourceManager.GetString("BatteryFault", resourceCulture);
            }
        }
        
        internal static string BeaconOn {
            get {
                return ResourceManager.GetString("BeaconOn", resourceCulture);
            }
        }
        
        internal static string ChamberFault {
            get {
                return ResourceManager.GetString("ChamberFault", resourceCulture);
            }
        }
        
        internal static string ChannelNumberAlarm {
            get {
                return ResourceManager.GetString("ChannelNumberAlarm", resourceCulture);
            }
        }
        
        internal static string ChannelNumberFault {
            get {
                return ResourceManager.GetString("ChannelNumberFault", resourceCulture);
            }
        }
        
        internal static string ChargerFault {
            get {
                return ResourceManager.GetString("ChargerFault", resourceCulture);
            }
        }
        
        internal static string DeviceFault {
            get {
                return ResourceManager.GetString("DeviceFault", resourceCulture);
            }
        }
        
        internal static string DeviceMissing {
            get {
                return ResourceManager.GetString("DeviceMissing", resourceCulture);
            }
        }
        
        internal static string DriftFault {
            get {
                return ResourceManager.GetString("DriftFault", resourceCulture);
            }
        }
        
        internal static string Healthy {
            get {
                return ResourceManager.GetString("Healthy", resourceCulture);
            }
        }
        
        internal static string InputType {
            get {
                return ResourceManager.GetString("InputType", resourceCulture);
            }
        }
        
        internal static string LEDOn {
            get {
                return ResourceManager.GetString("LEDOn", resourceCulture);
            }
        }
        
        internal static string LiveStatusSeperator {
            get {
                return ResourceManager.GetString("LiveStatusSeperator", resourceCulture);
            }
        }
        
        internal static string LowBatteryFault {
            get {
                return ResourceManager.GetString("LowBatteryFault", resourceCulture);
            }
        }
        
        internal static string PulsedSound {
            get {
                return ResourceManager.GetString("PulsedSound", resourceCulture);
            }
        }
        
        internal static string SounderOn {
            get {
                return ResourceManager.GetString("SounderOn", resourceCulture);
            }
        }
        
        internal static string SystemFault {
            get {
                return ResourceManager.GetString("SystemFault", resourceCulture);
            }
        }
        
        internal static string TamperFault {
            get {
                return ResourceManager.GetString("TamperFault", resourceCulture);
            }
        }
    }
}
