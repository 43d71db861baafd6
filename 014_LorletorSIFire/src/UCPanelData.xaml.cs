/*
 * Builds a tabbed view of a panel's settings. The constructor loads a SetFireAddiData copy from
 * the panel settings, then adds one tab for each tab control whose sApplicable check passes on
 * that copy. When no tab qualifies, the tab control and warning label are hidden and the no-tabs
 * label is shown instead.
 */
using System.Windows;
using System.Windows.Controls;
using Lorletor.SI.Config;
using Lorletor.Utils;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Hold tabs for UCPanelData UserControls.
    /// </summary>
    public partial class UCPanelData : UserControl
    {
        public Panels.Common.Panel Panel { get; private set; }
        public SISettings.FireSite SiteSettings { get; private set; }
        public SISettings.FirePanel PanelSettings { get; private set; }
        public SISettings.SetFireAddiData Settings { get; private set; }

        public UCPanelData(Panels.Common.Panel panel, SISettings.FireSite site, SISettings.FirePanel settings)
        {
            Panel = panel;
            SiteSettings = site;
            PanelSettings = settings;
            Settings = new SISettings.SetFireAddiData();
            Settings.LoadFrom(settings);

            InitializeComponent();

            // Tabs are built after InitializeComponent because xLoadTab adds to tabMain, and after
            // Settings is loaded because each sApplicable check reads it.
            xLoadTabs();

            try
            {
                lblNoTabs.Content = Translations.Format(Properties.Resources.NoPanelAddiData);
                lblWarning.Content = Translations.Format(Properties.Resources.ReadonlyPanelAddiDataMsg);
            }
            catch { }
        }

        private void xLoadTabs()
        {
            if (UCPanelAddiInputsSounders.sApplicable(Settings))
                xLoadTab(new UCPanelAddiInputsSounders(this));
            if (UCPanelAddiT1T2.sApplicable(Settings))
                xLoadTab(new UCPanelAddiT1T2(this));
            if (UCPanelAddiHMOAVF.sApplicable(Settings))
                xLoadTab(new UCPanelAddiHMOAVF(this));
            if (UCPanelAddiNetwork.sApplicable(Settings))
                xLoadTab(new UCPanelAddiNetwork(this));
            if (UCPanelAddiModes.sApplicable(Settings))
                xLoadTab(new UCPanelAddiModes(this));

            // tabMain and lblWarning share one visibility and lblNoTabs gets the opposite; with
            // zero tabs, for example, only the no-tabs label shows.
            tabMain.Visibility = lblWarning.Visibility = tabMain.Items.Count == 0 ? Visibility.Hidden : Visibility.Visible;
            lblNoTabs.Visibility = tabMain.Items.Count == 0 ? Visibility.Visible : Visibility.Hidden;
        }

        private void xLoadTab(UCPanelDataTab uc)
        {
            var tab = new TabItem();
            tab.Header = uc.Title;
            tab.Content = uc;
            tabMain.Items.Add(tab);
        }
    }
}
