/*
 * Fields shared by the output control's constructor, handlers and enablement logic.
 */
using System.Windows.Forms;
using Lorletor.Panels.Common;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.SI.Fire.Properties;
using Lorletor.Utils;

namespace Lorletor.SI.Fire
{
    public partial class UCPanelOutput : UserControl
    {
        /// <summary>
        /// True while the constructor loads controls, so setting_Changed ignores the events that
        /// loading raises.
        /// </summary>
        private bool mIgnore;

        private readonly SISettings.FirePanelOutput mSettings;
        private readonly FirePanel.PanelOutputInfo mTypeInfo;

        private readonly FirePanelUnit mUnit;
        private readonly Form mParent;
        private readonly Lorletor.Panels.Common.Panel mPanel;
        private string mDelayText;
    }
}
