/*
 * Registers the fire site type with the application. Generate describes the settings type and unit
 * class for the site, and switches the unit class, name, description and icons when
 * AdaptiveEvacMode is set. ProgramLoad reads the product list from the Products folder beside the
 * entry executable into FireDefines.AllProducts, then strips disabled products and translates
 * them. xObtainDefaultUnit builds a single default site inside a new zip-backed settings tree and
 * caches it, so later calls return that same unit.
 */
using System;
using System.Windows.Forms;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;

namespace Lorletor.SI.Fire
{
    public class FireSupportedSiteGenerator :SiteUnit.SupportedSiteGenerator
    {
        #region Fields
        
        private SISettingsZip mZipSettings;
        private RootUnit mRootUnit;
        private FireSiteUnit mSiteUnit;
        #endregion
        
        #region Properties
        public override int GetOrderIndex { get { return 1; } }
        #endregion

        #region Methods

        public override Lorletor.SI.Common.RootUnit.SupportedSite Generate()
        {
            // Both branches register the same FireSite settings type and differ only in unit
            // class, label, description and icons. The AECU description fills the company title
            // and the AECU name into its format string, while the other branch passes the format
            // resource through Translations.Format before inserting the company title.
            if (Defines.AppConfig.AdaptiveEvacMode)
                return new RootUnit.SupportedSite(typeof(Config.SISettings.FireSite), typeof(FireSiteUnitAECU),
                    Lorletor.SI.Fire.Properties.Resources.AECU,
                    string.Format(Lorletor.SI.Fire.Properties.Resources.SinglePanelSiteDescriptionCompany, 
                        Defines.Branding.CompanyTitle, 
                        Lorletor.SI.Fire.Properties.Resources.AECU),
                    FireSiteUnitAECU.ICON16, FireSiteUnitAECU.ICON32, FireSiteUnitAECU.ICON64);
            else
                return new RootUnit.SupportedSite(typeof(Config.SISettings.FireSite), typeof(FireSiteUnit),
                    Lorletor.SI.Fire.Properties.Resources.Fire,
                    string.Format(Translations.Format(Lorletor.SI.Fire.Properties.Resources.SiteDescriptionCompany), Defines.Branding.CompanyTitle),
                    Lorletor.SI.Fire.Properties.Resources.network16, Lorletor.SI.Fire.Properties.Resources.network32, Lorletor.SI.Fire.Properties.Resources.network64);
        }


        public override void ProgramLoad(System.Windows.Forms.Control parentForm)
        {
            xLoadProducts(parentForm);
        }

        public override FileImport[] GenerateSupportedImports()
        {
            // If building the importer throws, an empty array is returned, so the site offers no
            // imports instead of failing.
            try
            {          
                return new FileImport[] { new FireFileImport.FireImport(Defines.Branding.CompanyTitle, Defines.Branding.Product.ProductTitle) };
            }
            catch
            {
                return new FileImport[] { };
            }        
        }
      
        private void xLoadProducts(Control parentForm)
        {
            // The folder is resolved from the entry assembly's location, not the working
            // directory: an executable in folder X reads X\Products\ followed by the
            // DefaultLoopCalcFile name.
            var entryAssembly = System.Reflection.Assembly.GetEntryAssembly().Location;
            var executingPath = new System.IO.FileInfo(entryAssembly).DirectoryName;
            var productsDir = System.IO.Path.Combine(executingPath, "Products");
            // FireDefines.AllProducts is assigned only if loading succeeds. On failure it keeps
            // its previous value, and the error box is the only result.
            try
            {
                FireDefines.AllProducts = LoopCalculator.OrderProducts.sLoad(System.IO.Path.Combine(productsDir, Defines.AppConfig.DefaultLoopCalcFile));

            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(parentForm, Properties.Resources.DataProductFilesMissing, Properties.Resources.GeneralError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A failure here only warns. The loaded list stays in place, and if translation
            // throws, RemoveDisabled may already have run.
            try
            {
                FireDefines.AllProducts.RemoveDisabled();
                FireDefines.AllProducts.PerformTranslations();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(parentForm, ex.Message, Properties.Resources.TranslationFailed, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }


        protected override Unit xObtainDefaultUnit(ActionHandler handler)
        {
            // Only the first call builds the unit, so only the first call's handler is used and
            // later handlers are ignored.
            if (mSiteUnit != null)
                return mSiteUnit;

            mZipSettings = new SISettingsZip(Defines.AppZipDataDir);
            Config.SISettings.FireSite site = new Config.SISettings.FireSite();
            // The same site object is added to the configuration and handed to the unit, so the
            // unit's settings are the entry held inside mZipSettings.
            mZipSettings.Configuration.FireSites.Add(site);

            mRootUnit = new RootUnit(mZipSettings, handler);
            mSiteUnit = Defines.AppConfig.AdaptiveEvacMode ?
                new FireSiteUnitAECU(mRootUnit, site, defaultMode: true) :
                new FireSiteUnit(mRootUnit, site, defaultMode: true);
            return mSiteUnit;
        }
        #endregion
    }
}
