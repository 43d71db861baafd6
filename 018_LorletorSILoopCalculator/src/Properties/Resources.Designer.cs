//------------------------------------------------------------------------------
// Strongly typed access to the resources in Resources.resx.
//------------------------------------------------------------------------------

namespace Lorletor.SI.LoopCalculator.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Lorletor.SI.LoopCalculator.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AlarmCurrentTooHigh {
            get { return ResourceManager.GetString("AlarmCurrentTooHigh", resourceCulture); }
        }

        internal static string BatteryPowerTooHigh {
            get { return ResourceManager.GetString("BatteryPowerTooHigh", resourceCulture); }
        }

        internal static string CableCustomOhms {
            get { return ResourceManager.GetString("CableCustomOhms", resourceCulture); }
        }

        internal static string CableDesc {
            get { return ResourceManager.GetString("CableDesc", resourceCulture); }
        }

        internal static string Caution {
            get { return ResourceManager.GetString("Caution", resourceCulture); }
        }

        internal static string CurrentTooHigh {
            get { return ResourceManager.GetString("CurrentTooHigh", resourceCulture); }
        }

        internal static string CustomCableDesc {
            get { return ResourceManager.GetString("CustomCableDesc", resourceCulture); }
        }

        internal static string GeneralError {
            get { return ResourceManager.GetString("GeneralError", resourceCulture); }
        }

        internal static string Hours {
            get { return ResourceManager.GetString("Hours", resourceCulture); }
        }

        internal static string LoopActive {
            get { return ResourceManager.GetString("LoopActive", resourceCulture); }
        }

        internal static string LoopNumber {
            get { return ResourceManager.GetString("LoopNumber", resourceCulture); }
        }

        internal static string LoopNumberDevices {
            get { return ResourceManager.GetString("LoopNumberDevices", resourceCulture); }
        }

        internal static string LoopTooLong {
            get { return ResourceManager.GetString("LoopTooLong", resourceCulture); }
        }

        internal static string Minutes {
            get { return ResourceManager.GetString("Minutes", resourceCulture); }
        }

        internal static string NoProduct {
            get { return ResourceManager.GetString("NoProduct", resourceCulture); }
        }

        internal static string OK {
            get { return ResourceManager.GetString("OK", resourceCulture); }
        }

        internal static string Overloaded {
            get { return ResourceManager.GetString("Overloaded", resourceCulture); }
        }

        internal static string PercentNumber {
            get { return ResourceManager.GetString("PercentNumber", resourceCulture); }
        }

        internal static string PricePounds {
            get { return ResourceManager.GetString("PricePounds", resourceCulture); }
        }

        internal static string SoundersCurrentTooHigh {
            get { return ResourceManager.GetString("SoundersCurrentTooHigh", resourceCulture); }
        }

        internal static string ToFirstDevice {
            get { return ResourceManager.GetString("ToFirstDevice", resourceCulture); }
        }

        internal static string TooManyDevices {
            get { return ResourceManager.GetString("TooManyDevices", resourceCulture); }
        }

        internal static string TooManyIOs {
            get { return ResourceManager.GetString("TooManyIOs", resourceCulture); }
        }

        internal static string TooManySounderIOs {
            get { return ResourceManager.GetString("TooManySounderIOs", resourceCulture); }
        }

        internal static string TooManySounders {
            get { return ResourceManager.GetString("TooManySounders", resourceCulture); }
        }

        internal static string TooManyZMUDevices {
            get { return ResourceManager.GetString("TooManyZMUDevices", resourceCulture); }
        }

        internal static string TranslationNotExist {
            get { return ResourceManager.GetString("TranslationNotExist", resourceCulture); }
        }

        internal static string VoltageDropTooHigh {
            get { return ResourceManager.GetString("VoltageDropTooHigh", resourceCulture); }
        }

        internal static string Warning {
            get { return ResourceManager.GetString("Warning", resourceCulture); }
        }
    }
}
