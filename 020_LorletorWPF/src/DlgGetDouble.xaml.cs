/*
 * Modal dialog that asks for a single number through a DoubleUpDown hosted in
 * ucGeneratedSettingText. The constructor sets the label, an optional description, the range, the
 * step and the start value. OK sets DialogResult to true, and the caller then reads Selected.
 */
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace Lorletor.WPF
{
    public partial class DlgGetDouble
    {
        public double Selected
        {
            // An empty spin box has a null Value, which is reported as 0.
            get { return ((DoubleUpDown)ucGeneratedSettingText.SettingElement).Value ?? 0; }
            set { ((DoubleUpDown)ucGeneratedSettingText.SettingElement).Value = value; }
        }

        public DlgGetDouble(string title, string detail, string msg, double value, double min, double max, double step)
        {
            InitializeComponent();

            Title = title;
            ucGeneratedSettingText.LabelText = detail;
            // A null or empty msg collapses the description so it takes no space.
            if (!string.IsNullOrEmpty(msg))
            {
                txtDescription.Text = msg;
                txtDescription.Visibility = Visibility.Visible;
            }
            else
            {
                txtDescription.Visibility = Visibility.Collapsed;
            }

            var upDown = (DoubleUpDown)ucGeneratedSettingText.SettingElement;
            upDown.Minimum = min;
            upDown.Maximum = max;
            upDown.Increment = step;
            upDown.Value = value;
        }

        private void UCOKCancel_ClickOK(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void WindowModal_Loaded(object sender, RoutedEventArgs e)
        {
            // Keyboard focus goes to the number box as soon as the window has loaded.
            ucGeneratedSettingText.SettingElement.Focus();
        }
    }
}
