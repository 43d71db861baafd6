namespace Lorletor.LoopDevices.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Images {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Images() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lorletor.LoopDevices.Properties.Images", typeof(Images).Assembly);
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
        
        internal static global::System.Drawing.Bitmap Access {
            get {
                object obj = ResourceManager.GetObject("Access", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Antenna {
            get {
                object obj = ResourceManager.GetObject("Antenna", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap aro50 {
            get {
                object obj = ResourceManager.GetObject("aro50", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap aroslave50 {
            get {
                object obj = ResourceManager.GetObject("aroslave50", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Associated {
            get {
                object obj = ResourceManager.GetObject("Associated", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Beam {
            get {
                object obj = ResourceManager.GetObject("Beam", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap chineeseoutput_high {
            get {
                object obj = ResourceManager.GetObject("chineeseoutput_high", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap chineeseoutput_low {
            get {
                object obj = ResourceManager.GetObject("chineeseoutput_low", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap chineeseoutput_medium {
            get {
                object obj = ResourceManager.GetObject("chineeseoutput_medium", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ChineseOutput {
            get {
                object obj = ResourceManager.GetObject("ChineseOutput", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap CO2 {
            get {
                object obj = ResourceManager.GetObject("CO2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ec140 {
            get {
                object obj = ResourceManager.GetObject("ec140", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ec141 {
            get {
                object obj = ResourceManager.GetObject("ec141", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap heat_a1r_sounder_high {
            get {
                object obj = ResourceManager.GetObject("heat_a1r_sounder_high", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap heat_a1r_sounder_low {
            get {
                object obj = ResourceManager.GetObject("heat_a1r_sounder_low", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap heat_a1r_sounder_medium {
            get {
                object obj = ResourceManager.GetObject("heat_a1r_sounder_medium", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap heat_bs_sounder_high {
            get {
                object obj = ResourceManager.GetObject("heat_bs_sounder_high", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap heat_bs_sounder_low {
            get {
                object obj = ResourceManager.GetObject("heat_bs_sounder_low", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap heat_bs_sounder_medium {
            get {
                object obj = ResourceManager.GetObject("heat_bs_sounder_medium", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HeatA1R {
            get {
                object obj = ResourceManager.GetObject("HeatA1R", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HeatA1R_Sounder {
            get {
                object obj = ResourceManager.GetObject("HeatA1R_Sounder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HeatBS {
            get {
                object obj = ResourceManager.GetObject("HeatBS", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HeatBS_Sounder {
            get {
                object obj = ResourceManager.GetObject("HeatBS_Sounder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HeatCS {
            get {
                object obj = ResourceManager.GetObject("HeatCS", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap i420ma {
            get {
                object obj = ResourceManager.GetObject("i420ma", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Input {
            get {
                object obj = ResourceManager.GetObject("Input", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap IO3Channel {
            get {
                object obj = ResourceManager.GetObject("IO3Channel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Ion {
            get {
                object obj = ResourceManager.GetObject("Ion", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap iSP40S {
            get {
                object obj = ResourceManager.GetObject("iSP40S", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap LeadAcid12v {
            get {
                object obj = ResourceManager.GetObject("LeadAcid12v", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap LeadAcid6v {
            get {
                object obj = ResourceManager.GetObject("LeadAcid6v", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap LED {
            get {
                object obj = ResourceManager.GetObject("LED", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap MCIM {
            get {
                object obj = ResourceManager.GetObject("MCIM", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap mco {
            get {
                object obj = ResourceManager.GetObject("mco", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap MCP {
            get {
                object obj = ResourceManager.GetObject("MCP", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap NonFire {
            get {
                object obj = ResourceManager.GetObject("NonFire", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Opto {
            get {
                object obj = ResourceManager.GetObject("Opto", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Opto_Sounder {
            get {
                object obj = ResourceManager.GetObject("Opto_Sounder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap opto_sounder_high {
            get {
                object obj = ResourceManager.GetObject("opto_sounder_high", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap opto_sounder_low {
            get {
                object obj = ResourceManager.GetObject("opto_sounder_low", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap opto_sounder_medium {
            get {
                object obj = ResourceManager.GetObject("opto_sounder_medium", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap OptoHeat {
            get {
                object obj = ResourceManager.GetObject("OptoHeat", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap OptoHeat_Sounder {
            get {
                object obj = ResourceManager.GetObject("OptoHeat_Sounder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap optoheat_sounder_high {
            get {
                object obj = ResourceManager.GetObject("optoheat_sounder_high", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap optoheat_sounder_low {
            get {
                object obj = ResourceManager.GetObject("optoheat_sounder_low", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap optoheat_sounder_medium {
            get {
                object obj = ResourceManager.GetObject("optoheat_sounder_medium", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Repeater {
            get {
                object obj = ResourceManager.GetObject("Repeater", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap repeater_led {
            get {
                object obj = ResourceManager.GetObject("repeater_led", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap repeater_mimic {
            get {
                object obj = ResourceManager.GetObject("repeater_mimic", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap repeater_panel {
            get {
                object obj = ResourceManager.GetObject("repeater_panel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap repeater_unknown {
            get {
                object obj = ResourceManager.GetObject("repeater_unknown", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Reserved {
            get {
                object obj = ResourceManager.GetObject("Reserved", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap rfhybrid_addr {
            get {
                object obj = ResourceManager.GetObject("rfhybrid_addr", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap rfhybrid_conv {
            get {
                object obj = ResourceManager.GetObject("rfhybrid_conv", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap SCAEL {
            get {
                object obj = ResourceManager.GetObject("SCAEL", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap SCU {
            get {
                object obj = ResourceManager.GetObject("SCU", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap scu_high {
            get {
                object obj = ResourceManager.GetObject("scu_high", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap scu_low {
            get {
                object obj = ResourceManager.GetObject("scu_low", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap scu_medium {
            get {
                object obj = ResourceManager.GetObject("scu_medium", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Sounder {
            get {
                object obj = ResourceManager.GetObject("Sounder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap sounder_high {
            get {
                object obj = ResourceManager.GetObject("sounder_high", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap sounder_low {
            get {
                object obj = ResourceManager.GetObject("sounder_low", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap sounder_medium {
            get {
                object obj = ResourceManager.GetObject("sounder_medium", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap SupervisorInterface {
            get {
                object obj = ResourceManager.GetObject("SupervisorInterface", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap svealmaintained {
            get {
                object obj = ResourceManager.GetObject("svealmaintained", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap svealnonmaintained {
            get {
                object obj = ResourceManager.GetObject("svealnonmaintained", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Timer {
            get {
                object obj = ResourceManager.GetObject("Timer", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Voice {
            get {
                object obj = ResourceManager.GetObject("Voice", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap xpixps {
            get {
                object obj = ResourceManager.GetObject("xpixps", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ZMU {
            get {
                object obj = ResourceManager.GetObject("ZMU", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
