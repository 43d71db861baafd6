/*
 * Holds application configuration switches and values, with their defaults, as a Settings
 * subclass. The overridden hooks define equality, hashing, copying and new instances for the
 * Settings base, and each of them handles all fifteen properties. A property added here must also
 * go into the constructor, xEquals, xHashCode and xCopyFrom, or comparing and copying
 * configurations will ignore it.
 */
using Lorletor.Utils.Properties;

namespace Lorletor.Utils.XML
{
    public class AppConfig : Settings
    {
        public string                   Branding                   { get; set; }
        public bool                     UseOnlyPanelTypes          { get; set; }
        public SettingsStructList<int>  OnlyPanelTypes             { get; set; }
        public bool                     UseOnlyOpenProtocol        { get; set; }
        public bool                     AdaptiveEvacMode           { get; set; }
        public bool                     DisableLoopCalc            { get; set; }
        public bool                     RFMode                     { get; set; }
        public bool                     GermanMode                 { get; set; }
        public bool                     DebugMode                  { get; set; }
        public bool                     TechMode                   { get; set; }
        public bool                     DisableSyncWithSI          { get; set; }
        public string                   DefaultLoopCalcFile        { get; set; }
        public bool                     EnableAntiWinformFlicker   { get; set; }
        public bool                     DisableProtection          { get; set; }
        public bool                     EnableCGVisionBridge       { get; set; }

        /// <summary>
        /// Defaults for a new instance: every flag is off except EnableAntiWinformFlicker, Branding
        /// is "Default", the panel type list starts empty, and DefaultLoopCalcFile names a file
        /// with no directory part.
        /// </summary>
        public AppConfig()
        {
            Branding                    = "Default";
            UseOnlyPanelTypes           = false;
            OnlyPanelTypes              = new SettingsStructList<int>();
            UseOnlyOpenProtocol         = false;
            AdaptiveEvacMode            = false;
            RFMode                      = false;
            DisableLoopCalc             = false;
            GermanMode                  = false;
            DebugMode                   = false;
            TechMode                    = false;
            DisableSyncWithSI           = false;
            DefaultLoopCalcFile         = "defaultproducts.xml";
            EnableAntiWinformFlicker    = true;
            DisableProtection           = false;
            EnableCGVisionBridge        = false;
        }

        protected override bool xEquals(Settings obj)
        {
            // Base state is compared first. A mismatch there, or an object that is not an
            // AppConfig, counts as not equal.
            if (!base.xEquals(obj)) { return xRetNotEqual(); }

            var rhs = obj as AppConfig;

            if (rhs == null) { return xRetNotEqual(); }

            // The two strings are compared with object Equals, which treats two nulls as equal.
            // OnlyPanelTypes goes through Collections.AllEquals rather than a reference check, and
            // every other member is a plain boolean comparison.
            if (!Equals(Branding,                rhs.Branding)                  ||
                 UseOnlyPanelTypes                   != rhs.UseOnlyPanelTypes  ||
                !Collections.AllEquals(OnlyPanelTypes, rhs.OnlyPanelTypes)     ||
                 UseOnlyOpenProtocol                 != rhs.UseOnlyOpenProtocol||
                 AdaptiveEvacMode                    != rhs.AdaptiveEvacMode   ||
                 RFMode                              != rhs.RFMode             ||
                 DisableLoopCalc                     != rhs.DisableLoopCalc    ||
                 GermanMode                          != rhs.GermanMode         ||
                 DebugMode                           != rhs.DebugMode          ||
                 TechMode                            != rhs.TechMode           ||
                 DisableSyncWithSI                   != rhs.DisableSyncWithSI  ||
                !Equals(DefaultLoopCalcFile,         rhs.DefaultLoopCalcFile)  ||
                 EnableAntiWinformFlicker            != rhs.EnableAntiWinformFlicker ||
                 DisableProtection                   != rhs.DisableProtection    ||
                 EnableCGVisionBridge                != rhs.EnableCGVisionBridge
               )
            { return xRetNotEqual(); }

            return xRetEqual();
        }
        protected override int xHashCode()
        {
            // The values are combined with XOR. The twelve flags are folded into one value by
            // BoolEx.sGetCombinedHashCode, and the reference-typed members go through sSafeHash
            // and Collections.GetHashCode. The members used are the same ones xEquals compares.
            return base.xHashCode()                                       ^
                   sSafeHash(Branding)                                    ^
                   Collections.GetHashCode(OnlyPanelTypes)                ^
                   sSafeHash(DefaultLoopCalcFile)                         ^
                   BoolEx.sGetCombinedHashCode(UseOnlyPanelTypes,
                                               UseOnlyOpenProtocol, 
                                               AdaptiveEvacMode, 
                                               RFMode, 
                                               DisableLoopCalc, 
                                               GermanMode, 
                                               DebugMode, 
                                               TechMode, 
                                               DisableSyncWithSI, 
                                               EnableAntiWinformFlicker,
                                               DisableProtection,
                                               EnableCGVisionBridge);
        }
        protected override void xCopyFrom(Settings obj)
        {
            // Base state is copied even when obj is not an AppConfig; in that case the properties
            // below keep their current values.
            base.xCopyFrom(obj);

            var rhs = obj as AppConfig;
            if (rhs == null) { return; }

            Branding                    = rhs.Branding;
            UseOnlyPanelTypes           = rhs.UseOnlyPanelTypes;
            // The list goes through sSafeCopy rather than taking the reference from rhs; the other
            // values are strings and booleans and are assigned directly.
            OnlyPanelTypes              = sSafeCopy(rhs.OnlyPanelTypes);
            UseOnlyOpenProtocol         = rhs.UseOnlyOpenProtocol;
            AdaptiveEvacMode            = rhs.AdaptiveEvacMode;
            RFMode                      = rhs.RFMode;
            DisableLoopCalc             = rhs.DisableLoopCalc;
            GermanMode                  = rhs.GermanMode;
            DebugMode                   = rhs.DebugMode;
            TechMode                    = rhs.TechMode;
            DisableSyncWithSI           = rhs.DisableSyncWithSI;
            DefaultLoopCalcFile         = rhs.DefaultLoopCalcFile;
            EnableAntiWinformFlicker    = rhs.EnableAntiWinformFlicker;
            DisableProtection           = rhs.DisableProtection;
            EnableCGVisionBridge        = rhs.EnableCGVisionBridge;
        }
        /// <summary>
        /// Factory for the base class; the new instance carries the constructor defaults.
        /// </summary>
        protected override ISettings xNew()
        { return new AppConfig(); }
    }
}
