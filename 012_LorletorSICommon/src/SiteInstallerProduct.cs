/*
 * Supplies the product name, description and logos for several site installer variants. The
 * abstract base returns the same three logo images from resources, and each nested class supplies
 * only its own title and description. Titles either come straight from a resource or fill a shared
 * template with a product name. AECU, Jaltetia and Aras descriptions first pass a shared template
 * through Translations.Format, then insert a panel name. Default must be given a company title
 * when it is constructed.
 */
using Lorletor.Utils;
using Lorletor.SI.Common.Properties;
using System.Drawing;

namespace Lorletor.SI.Common
{
    /// <summary>
    /// The nested variants inherit these logo overrides unchanged, so every variant shows the same
    /// artwork at each size.
    /// </summary>
    public abstract class SiteInstallerProduct : ProductDetails
    {
        #region Logo

        public override Image ProductLogo256
        {
            get { return Resources.si3logo256; }
        }

        public override Image ProductLogo128
        {
            get { return Resources.si3logo128; }
        }

        public override Image ProductLogo64
        {
            get { return Resources.si3logo64; }
        }

        #endregion

        public class Default : SiteInstallerProduct
        {
            /// <summary>
            /// Set once by the constructor and inserted into the AboutDefaultCompany template each
            /// time the description is read.
            /// </summary>
            private readonly string mCompanyTitle;

            public override string ProductTitle
            {
                get { return Resources.SiteInstaller; }
            }

            public override string ProductDescription
            {
                // The text is formatted on every read rather than stored, so it follows the
                // current resource values.
                get { return string.Format(Resources.AboutDefaultCompany, mCompanyTitle); }
            }

            public Default(string companyTitle)
            {
                mCompanyTitle = companyTitle;
            }
        }

        public class EasiCheck : SiteInstallerProduct
        {
            public override string ProductTitle
            {
                // TextSiteInstaller is a template; the product name fills its placeholder.
                // RadioPlus and AECU build their titles the same way.
                get { return string.Format(Resources.TextSiteInstaller, Resources.EasiCheck); }
            }

            public override string ProductDescription
            {
                get { return Resources.AboutEasicheck; }
            }
        }

        public class RadioPlus : SiteInstallerProduct
        {

            #region Constants
            public const int RFPANELTYPE = 10;

            #endregion

            public override string ProductTitle
            {
                get { return string.Format(Resources.TextSiteInstaller, Resources.RadioPlusName); }
            }

            public override string ProductDescription
            {
                get { return Resources.AboutRadioPlus; }
            }
        }

        public class AECU : SiteInstallerProduct
        {
            public override string ProductTitle
            {
                get { return string.Format(Resources.TextSiteInstaller, Resources.AECU); }
            }

            public override string ProductDescription
            {
                // Translations.Format runs on the template before its placeholder is filled, so
                // the AECU name itself is not passed through it.
                get { return string.Format(Translations.Format(Resources.AboutSinglePanelText), Resources.AECU); }
            }
        }

        public class Jaltetia : SiteInstallerProduct
        {
            public override string ProductTitle
            {
                get { return Resources.SiteInstaller; }
            }

            public override string ProductDescription
            {
                // Same two-step formatting as AECU, with the panel name taken from ProductBranding
                // instead of Resources.
                get { return string.Format(Translations.Format(Resources.AboutSinglePanelText), ProductBranding.JaltetiaDallatia.COP3000); }
            }
        }

        public class Aras : SiteInstallerProduct
        {
            public override string ProductTitle
            {
                get { return Resources.SiteInstaller; }
            }

            public override string ProductDescription
            {
                get
                {
                    // Same two-step formatting as AECU and Jaltetia, with the panel name taken from
                    // ProductBranding.
                    return string.Format(Translations.Format(Resources.AboutSinglePanelText),
                        ProductBranding.ArasDallatia.FIRAS2000);
                }
            }
        }
    }
}
