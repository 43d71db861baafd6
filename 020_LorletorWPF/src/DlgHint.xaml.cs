/*
 * Modal hint window that binds to itself. The constructor fills HintMsg, starts both "show again"
 * flags as true and sets DataContext to this, so the XAML bindings read and write these
 * properties. After the dialog closes, the caller can read ShowThisHintAgain and
 * ShowAnyHintsAgain. Each setter returns early on an unchanged value and otherwise raises
 * PropertyChanged with the property name.
 */
using System.ComponentModel;
using System.Windows;
using Lorletor.WPF.Annotations;

namespace Lorletor.WPF
{
    public partial class DlgHint : INotifyPropertyChanged
    {
        private string mHintMsg;
        public string HintMsg
        {
            get { return mHintMsg; }
            set
            {
                if (value == mHintMsg)
                {
                    return;
                }
                mHintMsg = value;
                OnPropertyChanged("HintMsg");
            }
        }

        private bool mShowThisHintAgain;
        public bool ShowThisHintAgain
        {
            get { return mShowThisHintAgain; }
            set
            {
                if (value == mShowThisHintAgain)
                {
                    return;
                }
                mShowThisHintAgain = value;
                OnPropertyChanged("ShowThisHintAgain");
            }
        }

        private bool mShowAnyHintsAgain;
        public bool ShowAnyHintsAgain
        {
            get { return mShowAnyHintsAgain; }
            set
            {
                if (value == mShowAnyHintsAgain)
                {
                    return;
                }
                mShowAnyHintsAgain = value;
                OnPropertyChanged("ShowAnyHintsAgain");
            }
        }

        public DlgHint(string title, string hintMsg)
        {
            InitializeComponent();
            Title = title;
            HintMsg = hintMsg;
            // Both flags start true, so they stay true unless the user changes them in the dialog.
            ShowThisHintAgain = true;
            ShowAnyHintsAgain = true;
            // DataContext is set last, after every property has its start value, so the first
            // binding pass sees final values.
            DataContext = this;
        }

        private void UCOKCancel_ClickOK(object sender, RoutedEventArgs e)
        {
            // Only this path sets DialogResult to true; closing the window any other way makes
            // ShowDialog return false.
            DialogResult = true;
            Close();
        }

        #region property change stuff
        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The event is copied to a local first so a handler removed between the null check and
            // the call cannot cause a call on null.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion property change stuff
    }
}
