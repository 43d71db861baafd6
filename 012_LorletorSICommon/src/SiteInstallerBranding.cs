/*
 * Pairs brand bases from Utils.ProductBranding with SiteInstallerProduct instances: each nested
 * class passes a product to its base constructor and, where needed, overrides the mutation lists.
 * Panel overrides return a single PanelMutation keyed by number (7 for the Jaltetia and Aras
 * variants, 10 for RadioPlus), replacing the base list rather than adding to it. The two repeater
 * overrides build a four-entry list from resource strings, and return the base list instead if
 * building it throws. No nested class keeps fields, so instances differ only through the product
 * and overrides chosen here.
 */
using System;
using Lorletor.SI.Config;
using Lorletor.Utils;

namespace Lorletor.SI.Common
{
    public static class SiteInstallerBranding
    {
        /// <summary>
        /// Dallatia here resolves to the nested class below, not Utils.ProductBranding.Dallatia.
        /// Default therefore gets its product built from the Dallatia company title.
        /// </summary>
        public class Default : Dallatia
        {
            /// <summary>
            /// Adds nothing beyond the nested Dallatia constructor, so Default and Dallatia brand
            /// identically.
            /// </summary>
            public Default()
                : base()
            {
                
            }
        }

        /// <summary>
        /// This dallatia branding assigns the AECU product.
        /// </summary>
        public class DallatiaAECU : Utils.ProductBranding.Dallatia
        {
            /// <summary>
            /// Only the product differs from the base brand, and no mutation list is overridden
            /// here.
            /// </summary>
            public DallatiaAECU()
                : base(new SiteInstallerProduct.AECU())
            {
                
            }
        }

        public class DallatiaJaltetia : Utils.ProductBranding.JaltetiaDallatia
        {
            /// <summary>
            /// Pairs the JaltetiaDallatia brand base with a Jaltetia product.
            /// </summary>
            public DallatiaJaltetia()
                : base(new SiteInstallerProduct.Jaltetia())
            {
                
            }

            /// <summary>
            /// Returns one panel mutation in place of the base list. DallatiaAras uses the same key
            /// 7 with its own model name.
            /// </summary>
            public override Mutation[] CreatePanelMutations()
            {
                // Key 7 is renamed to the COP3000 model constant taken from the JaltetiaDallatia
                // base.
                return new Mutation[]
                {
                    new Panels.Common.PanelMutation(7, Utils.ProductBranding.JaltetiaDallatia.COP3000),
                };
            }

            public override Mutation[] CreateRepeaterMutations()
            {
                // The array is built in full before it is returned, so a throw from any resource
                // lookup yields the base list and never a partial one.
                try
                {
                    // Keys 2 and 4 both take the mimic name, so both show the same text. This list
                    // matches DallatiaAras, so keep the two in step.
                    return new Mutation[]
                    {
                        new Devices.Fire.RepeaterMutation(1, Properties.Resources.AS_LEDREPEATER),

                        new Devices.Fire.RepeaterMutation(2, Properties.Resources.AS_MIMIC),
                        new Devices.Fire.RepeaterMutation(4, Properties.Resources.AS_MIMIC),

                        new Devices.Fire.RepeaterMutation(3, Properties.Resources.AS_PANELREPEATER),
                    };
                }
                catch (Exception)
                {
                    return base.CreateRepeaterMutations();
                }
            }
        }

        public class DallatiaAras : Utils.ProductBranding.ArasDallatia
        {
            public DallatiaAras()
                : base(new SiteInstallerProduct.Aras())
            {
                
            }

            public override Mutation[] CreatePanelMutations()
            {
                // Key 7 here takes the FIRAS2000 constant from ArasDallatia, the Aras counterpart
                // of COP3000 in DallatiaJaltetia.
                return new Mutation[]
                {
                    new Panels.Common.PanelMutation(7, Utils.ProductBranding.ArasDallatia.FIRAS2000),
                };
            }

            public override Utils.Mutation[] CreateRepeaterMutations()
            {
                // Same fallback as DallatiaJaltetia: any failure here returns the base repeater
                // mutations.
                try
                {
                    return new Mutation[]
                    {
                        new Devices.Fire.RepeaterMutation(1, Properties.Resources.AS_LEDREPEATER),

                        new Devices.Fire.RepeaterMutation(2, Properties.Resources.AS_MIMIC),
                        new Devices.Fire.RepeaterMutation(4, Properties.Resources.AS_MIMIC),

                        new Devices.Fire.RepeaterMutation(3, Properties.Resources.AS_PANELREPEATER),
                    };
                }
                catch (Exception)
                {
                    return base.CreateRepeaterMutations();
                }
            }
        }

        public class Dallatia : Utils.ProductBranding.Dallatia
        {
            /// <summary>
            /// The product is a generic Default built from the brand's company title rather than a
            /// named product class.
            /// </summary>
            public Dallatia()
                : base(new SiteInstallerProduct.Default(Utils.ProductBranding.Dallatia.COMPANYTITLE))
            {

            }
        }

        public class Lorletor : Utils.ProductBranding.Lorletor
        {
            /// <summary>
            /// Mirrors the nested Dallatia: a Default product carrying
            /// Utils.ProductBranding.Lorletor.COMPANYTITLE, with no mutation overrides.
            /// </summary>
            public Lorletor()
                : base(new SiteInstallerProduct.Default(Utils.ProductBranding.Lorletor.COMPANYTITLE))
            {

            }
        }

        public class EasiCheckLorletor : Utils.ProductBranding.Lorletor
        {
            /// <summary>
            /// Uses the same EasiCheck product as the EasiCheck class below, but on the Lorletor
            /// brand base instead of Dallatia.
            /// </summary>
            public EasiCheckLorletor()
                : base(new SiteInstallerProduct.EasiCheck())
            {

            }
        }

        public class EasiCheck : Utils.ProductBranding.Dallatia
        {
            /// <summary>
            /// Derives from Utils.ProductBranding.Dallatia directly, not from the nested Dallatia,
            /// so it skips the Default product and supplies its own.
            /// </summary>
            public EasiCheck()
                : base(new SiteInstallerProduct.EasiCheck())
            {

            }
        }

        public class SylezaRadioPlus : Utils.ProductBranding.SylezaDallatia
        {
            public SylezaRadioPlus()
                : base(new SiteInstallerProduct.RadioPlus())
            {

            }

            /// <summary>
            /// Identical to SylezaRadioPlusLorletor; the two differ only in their brand base.
            /// </summary>
            public override Mutation[] CreatePanelMutations()
            {
                // Key 10 is renamed to the RadioPlusName resource, and this single entry replaces
                // the base list.
                return new Mutation[]
                {
                    new Panels.Common.PanelMutation(10, Properties.Resources.RadioPlusName),
                };
            }
        }

        public class SylezaRadioPlusLorletor : Utils.ProductBranding.SylezaLorletor
        {
            /// <summary>
            /// Builds its own RadioPlus instance, so this brand and SylezaRadioPlus never share one
            /// product object.
            /// </summary>
            public SylezaRadioPlusLorletor()
                : base(new SiteInstallerProduct.RadioPlus())
            {

            }

            public override Mutation[] CreatePanelMutations()
            {
                return new Mutation[]
                {
                    new Panels.Common.PanelMutation(10, Properties.Resources.RadioPlusName),
                };
            }
        }
    }
}
