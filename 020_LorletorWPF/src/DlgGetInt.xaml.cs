/*
 * Asks for one whole number through the IntegerUpDown hosted by ucGeneratedSettingText. The
 * constructor sets the title, the label, an optional description and the number's range, step and
 * start value. OK sets DialogResult to true, and the caller then reads Selected.
 */
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace Lorletor.WPF
{
    public partial class DlgGetInt
    {
        /// <summary>
        /// Reads and writes the IntegerUpDown hosted by ucGeneratedSettingText; the XAML must keep an
        /// IntegerUpDown as its SettingElement or the casts throw.
        /// </summary>
        public int Selected
        {
            // A cleared box has a null Value, which reads as 0 whatever the minimum is.
            get { return ((IntegerUpDown)ucGeneratedSettingText.SettingElement).Value ?? 0; }
            set { ((IntegerUpDown)ucGeneratedSettingText.SettingElement).Value = value; }
        }

        public DlgGetInt(string title, string detail, string msg, int value, int min, int max, int step)
        {
            InitializeComponent();

            Title = title;
            ucGeneratedSettingText.LabelText = detail;
            // The description row collapses when there is no message, so no empty space is left
            // for it.
            if (!string.IsNullOrEmpty(msg))
            {
                txtDescription.Text = msg;
                txtDescription.Visibility = Visibility.Visible;
            }
            else
            {
                txtDescription.Visibility = Visibility.Collapsed;
            }

            var upDown = (IntegerUpDown)ucGeneratedSettingText.SettingElement;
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
            // Focus is set once the window has loaded, so typing goes straight into the number
            // box.
            ucGeneratedSettingText.SettingElement.Focus();
        }
    }
}
