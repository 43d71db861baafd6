/*
 * Holds the fields shared by the NAC output control's constructor and its change handler.
 */
using System.Windows.Forms;
using Lorletor.SI.Config;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Fire
{
    public partial class UCPanelNAC : UserControl
    {
        private bool mIgnore;
        private readonly SISettings.FirePanelOutput mSettings;
    }
}
