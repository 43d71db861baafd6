/*
 * A modes tab that applies only when all five settings blocks it reads are non-null. The
 * constructor builds the XAML layout and then sets a translated label.
 */
using Lorletor.Utils;
using System.Windows;
using System.Windows.Controls;

namespace Lorletor.SI.Fire
{
    public partial class UCPanelAddiModes : UCPanelDataTab
    {
        public override string Title
        {
            get { return Properties.Resources.Modes; }
        }

        public static bool sApplicable(Lorletor.SI.Config.SISettings.SetFireAddiData set)
        {
            return set.AuxBoards != null && set.DayNight != null && set.FeatureLock != null && set.MiscFlags != null && set.Standards != null;
        }

        public UCPanelAddiModes(UCPanelData parent) : base(parent)
        {
            InitializeComponent();
            // InitializeComponent runs first so that lblPanelModes exists. Any translation error
            // is swallowed, and the label keeps its XAML content.
            try
            {
                lblPanelModes.Content = Translations.Format(Lorletor.SI.Fire.Properties.Resources.PanelModesColon);
            }
            catch
            {
            }
        }
    }
}
