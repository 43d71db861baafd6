/*
 * Abstract base for titled tabs that read their parent's fire settings; the constructor binds
 * DataContext to those settings once.
 */
using System.Windows.Controls;

namespace Lorletor.SI.Fire
{
    public abstract class UCPanelDataTab : UserControl
    {
        public Config.SISettings.SetFireAddiData Settings => mParent.Settings;
        private readonly UCPanelData mParent;

        public abstract string Title { get; }

        public UCPanelDataTab(UCPanelData parent)
        {
            mParent = parent;
            DataContext = Settings;
        }
    }
}
