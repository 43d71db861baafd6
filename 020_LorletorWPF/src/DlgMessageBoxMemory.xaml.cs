/*
 * Message box that adds a "show this again" choice. The constructor maps the requested
 * MessageBoxButton set onto the three buttons of ucOKCancel (OK, Apply and Cancel) and sets their
 * captions. Each click handler translates its button back into a MessageBoxResult for the same
 * set, stores it in Result and closes the window. ShowMessage shows the window over a parent,
 * hands the final ShowThisAgain value to the caller's callback and returns Result. DataContext is
 * the window itself, so the properties raise PropertyChanged for the bindings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Lorletor.WPF.Annotations;
using Lorletor.WPF.Properties;

namespace Lorletor.WPF
{
    public partial class DlgMessageBoxMemory : INotifyPropertyChanged
    {
        private string mMessage;
        public string Message
        {
            get { return mMessage; }
            set
            {
                if (value == mMessage)
                {
                    return;
                }
                mMessage = value;
                OnPropertyChanged("Message");
            }
        }

        private bool mShowThisAgain;
        public bool ShowThisAgain
        {
            get { return mShowThisAgain; }
            set
            {
                if (value == mShowThisAgain)
                {
                    return;
                }
                mShowThisAgain = value;
                OnPropertyChanged("ShowThisAgain");
            }
        }

        /// <summary>
        /// Result starts as None, and within this class only the three click handlers change it, so
        /// a close by other means leaves None for ShowMessage to return.
        /// </summary>
        private MessageBoxResult mResult;
        public MessageBoxResult Result
        {
            get { return mResult; }
            set
            {
                if (value == mResult)
                {
                    return;
                }
                mResult = value;
                OnPropertyChanged("Result");
            }
        }

        /// <summary>
        /// The button set is kept so the click handlers map clicks back to results with the same
        /// set the constructor used for the captions.
        /// </summary>
        private readonly MessageBoxButton mButtons;

        public DlgMessageBoxMemory(string title, string msg, MessageBoxButton buttons)
        {
            InitializeComponent();
            Title = title;
                Message = msg;
            ShowThisAgain = true;
            Result = MessageBoxResult.None;
            mButtons = buttons;
            // The Apply button stands in for "No". For example, YesNoCancel shows Yes, No and
            // Cancel on the OK, Apply and Cancel buttons.
            switch (mButtons)
            {
                case MessageBoxButton.OK:
                    {
                        // OK alone hides Apply and Cancel and blanks their captions.
                        ucOKCancel.HasApplyButton = false;
                        ucOKCancel.HasCancelButton = false;
                        ucOKCancel.OKText = Properties.Resources.OK;
                        ucOKCancel.ApplyText = string.Empty;
                        ucOKCancel.CancelText = String.Empty;
                        break;
                    }
                case MessageBoxButton.YesNoCancel:
                    {
                        ucOKCancel.HasApplyButton = true;
                        ucOKCancel.HasCancelButton = true;
                        ucOKCancel.OKText = Properties.Resources.Yes;
                        ucOKCancel.ApplyText = Properties.Resources.No;
                        ucOKCancel.CancelText = Properties.Resources.Cancel;
                        break;
                    }
                // YesNo gets the same three visible buttons and captions as YesNoCancel, including
                // the Cancel button.
                case MessageBoxButton.YesNo:
                    {
                        ucOKCancel.HasApplyButton = true;
                        ucOKCancel.HasCancelButton = true;
                        ucOKCancel.OKText = Properties.Resources.Yes;
                        ucOKCancel.ApplyText = Properties.Resources.No;
                        ucOKCancel.CancelText = Properties.Resources.Cancel;
                        break;
                    }
                // Any other set, such as OKCancel, shows OK and Cancel, with Apply hidden.
                default:
                    {
                        ucOKCancel.HasApplyButton = false;
                        ucOKCancel.HasCancelButton = true;
                        ucOKCancel.OKText = Properties.Resources.OK;
                        ucOKCancel.ApplyText = string.Empty;
                        ucOKCancel.CancelText = Properties.Resources.Cancel;
                        break;
                    }
            }
            // DataContext is set after every property has its start value, so bindings read the
            // final title, message and flag.
            DataContext = this;
        }

        private void UCOKCancel_ClickOK(object sender, RoutedEventArgs e)
        {
            // The OK button means Yes in both Yes sets and OK otherwise; DialogResult is true in
            // every case.
            switch (mButtons)
            {

                case MessageBoxButton.OK:
                    {
                        Result = MessageBoxResult.OK;
                        break;
                    }
                case MessageBoxButton.YesNoCancel:
                    {
                        Result = MessageBoxResult.Yes;
                        break;
                    }
                case MessageBoxButton.YesNo:
                    {
                        Result = MessageBoxResult.Yes;
                        break;
                    }
                default:
                    {
                        Result = MessageBoxResult.OK;
                        break;
                    }
            }
            DialogResult = true;
            Close();
        }

        private void UCOKCancel_OnClickCancel(object sender, RoutedEventArgs e)
        {
            // Cancel yields No for YesNo, Cancel for YesNoCancel and the default sets, and OK for
            // the OK set; DialogResult is false in every case.
            switch (mButtons)
            {
                case MessageBoxButton.OK:
                    {
                        Result = MessageBoxResult.OK;
                        break;
                    }
                case MessageBoxButton.YesNoCancel:
                    {
                        Result = MessageBoxResult.Cancel;
                        break;
                    }
                case MessageBoxButton.YesNo:
                    {
                        Result = MessageBoxResult.No;
                        break;
                    }
                default:
                    {
                        Result = MessageBoxResult.Cancel;
                        break;
                    }
            }
            DialogResult = false;
            Close();
        }

        private void UCOKCancel_OnClickApply(object sender, RoutedEventArgs e)
        {
            // Apply, captioned No in the Yes sets, yields No there and OK in the other sets;
            // DialogResult is true.
            switch (mButtons)
            {
                case MessageBoxButton.OK:
                    {
                        Result = MessageBoxResult.OK;
                        break;
                    }
                case MessageBoxButton.YesNoCancel:
                    {
                        Result = MessageBoxResult.No;
                        break;
                    }
                case MessageBoxButton.YesNo:
                    {
                        Result = MessageBoxResult.No;
                        break;
                    }
                default:
                    {
                        Result = MessageBoxResult.OK;
                        break;
                    }
            }
            DialogResult = true;
            Close();
        }

        public MessageBoxResult ShowMessage(Window parent, Action<bool> showThisAgain)
        {
            WindowEx.ShowDialog(this, parent);
            // A null callback is skipped, and Result is returned either way. The callback receives
            // the checkbox state left when the dialog call returns.
            if (showThisAgain != null)
            {
                showThisAgain(ShowThisAgain);
            }
            return Result;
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
