/*
 * A tab page titled from a resource string. sApplicable returns true only when the set's HMOAVF
 * data is non-null, and a null set throws.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lorletor.SI.Fire
{
    public partial class UCPanelAddiHMOAVF : UCPanelDataTab
    {
        public override string Title
        {
            get { return Lorletor.SI.Fire.Properties.Resources.HMOAVF; }
        }

        public static bool sApplicable(Lorletor.SI.Config.SISettings.SetFireAddiData set)
        {
            return set.HMOAVF != null;
        }

        public UCPanelAddiHMOAVF(UCPanelData parent) : base(parent)
        {
            InitializeComponent();
        }
    }
}
