/*
 * A tab page for UCPanelData, titled from the InputsAndSounders resource. UCPanelData adds it only
 * when sApplicable finds both Sounders and Inputs non-null.
 */
using System.Windows;
using System.Windows.Controls;
using Lorletor.SI.Config;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Interaction logic for UCPanelAddiInputsSounders.xaml
    /// </summary>
    public partial class UCPanelAddiInputsSounders : UCPanelDataTab
    {
        public override string Title => Properties.Resources.InputsAndSounders;

        public static bool sApplicable(SISettings.SetFireAddiData set)
        {
            return set.Sounders != null && set.Inputs != null;
        }

        public UCPanelAddiInputsSounders(UCPanelData parent) : base(parent)
        {
            InitializeComponent();
        }
    }
}
