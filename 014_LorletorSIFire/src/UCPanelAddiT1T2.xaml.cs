/*
 * A T1T2 tab page that applies when both T1T2 and MiscFlags are non-null on the set. Unlike the
 * modes and network tabs, its constructor only builds the XAML layout and translates nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lorletor.SI.Fire
{
    public partial class UCPanelAddiT1T2 : UCPanelDataTab
    {
        public override string Title
        {
            get { return Properties.Resources.T1T2; }
        }

        public static bool sApplicable(Lorletor.SI.Config.SISettings.SetFireAddiData set)
        {
            return set.T1T2 != null && set.MiscFlags != null;
        }

        public UCPanelAddiT1T2(UCPanelData parent) : base(parent)
        {
            InitializeComponent();
        }
    }
}
