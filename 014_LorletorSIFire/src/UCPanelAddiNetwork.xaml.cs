/*
 * A network tab that applies only when both the Network and MiscFlags data are present. After
 * building the layout, it replaces two column headers and a group-box header with translated text.
 */
using Lorletor.Utils;
using System.Windows.Controls;

namespace Lorletor.SI.Fire
{
    public partial class UCPanelAddiNetwork : UCPanelDataTab
    {
        public override string Title
        {
            get { return Properties.Resources.Network; }
        }

        public static bool sApplicable(Lorletor.SI.Config.SISettings.SetFireAddiData set)
        {
            return set.Network != null && set.MiscFlags != null;
        }

        public UCPanelAddiNetwork(UCPanelData parent) : base(parent)
        {

            InitializeComponent();
            // Any exception is swallowed, so headers set before a failing call stay translated and
            // the rest keep their XAML text.
            try
            {
                gvcBlockCommands.Header = Translations.Format(Lorletor.SI.Fire.Properties.Resources.BlockCommandsfromPanels);
                gvcBlockStatus.Header = Translations.Format(Lorletor.SI.Fire.Properties.Resources.BlockStatusfromPanels);
                gbFilterPanels.Header = Translations.Format(Lorletor.SI.Fire.Properties.Resources.FilterPanels);
            }
            catch
            {
            }
        }   
    }
}
