/*
 * Displays only a label whose text the caller passes to the constructor.
 */
using System.Windows.Forms;

namespace Lorletor.SI.Common
{
    public partial class UCDevicePropertiesBlank : UserControl
    {
        public UCDevicePropertiesBlank(string text)
        {
            InitializeComponent();
            lblNoProps.Text = text; 
        }

    }
}
