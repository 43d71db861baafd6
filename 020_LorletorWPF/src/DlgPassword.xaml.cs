/*
 * Password dialog with two modes: a plain request for one password, and an update request with
 * current, new and confirm fields. The static helpers sAuthenticate and sUpdatePassword loop,
 * building a fresh dialog for each try and passing in the previous entries so the next dialog is
 * prefilled and shows an invalid-password message. The loops end when the caller's check or the
 * known current password matches, or when the user does not confirm with OK. Inside one dialog,
 * every PasswordBox change copies all four boxes into properties and reruns xAssesErrorAndOK,
 * which sets IsOKAllowed and ErrorMessage. mChangeMade decides when error text may appear, and
 * mIgnoreChanges hides programmatic box writes from the change handler.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Lorletor.Utils.Threads;
using Lorletor.WPF.Annotations;
using Lorletor.WPF.Properties;

namespace Lorletor.WPF
{
    public partial class DlgPassword : INotifyPropertyChanged
    {
        /// <summary>
        /// Default captions, used when a caller gives no text; request mode uses the same resource
        /// for both title and subtitle.
        /// </summary>
        public static readonly string DEFAULT_PASSREQ_TITLE = Properties.Resources.PasswordRequired;
        public static readonly string DEFAULT_PASSREQ_SUBTITLE = Properties.Resources.PasswordRequired;
        public static readonly string DEFAULT_PASSREQ_MESSAGE = string.Empty;

        public static readonly string DEFAULT_PASSUPDATE_TITLE = Properties.Resources.ChangePassword;
        public static readonly string DEFAULT_PASSUPDATE_SUBTITLE = Properties.Resources.NewPassword;
        public static readonly string DEFAULT_PASSUPDATE_MESSAGE = Properties.Resources.UpdatePasswordMessage;

        private string mPassword;
        public string Password
        {
            get { return mPassword; }
            set
            {
                if (value == mPassword)
                {
                    return;
                }
                mPassword = value;
                OnPropertyChanged("Password");
            }
        }

        private string mCurrentPassword;
        public string CurrentPassword
        {
            get { return mCurrentPassword; }
            set
            {
                if (value == mCurrentPassword)
                {
                    return;
                }
                mCurrentPassword = value;
                OnPropertyChanged("CurrentPassword");
            }
        }

        private string mNewPassword;
        public string NewPassword
        {
            get { return mNewPassword; }
            set
            {
                if (value == mNewPassword)
                {
                    return;
                }
                mNewPassword = value;
                OnPropertyChanged("NewPassword");
            }
        }

        private string mConfirmPassword;
        public string ConfirmPassword
        {
            get { return mConfirmPassword; }
            set
            {
                if (value == mConfirmPassword)
                {
                    return;
                }
                mConfirmPassword = value;
                OnPropertyChanged("ConfirmPassword");
            }
        }

        private bool mIsUpdatePasswordRequest;
        public bool IsUpdatePasswordRequest
        {
            get { return mIsUpdatePasswordRequest; }
            set
            {
                if (value == mIsUpdatePasswordRequest)
                {
                    return;
                }
                mIsUpdatePasswordRequest = value;
                OnPropertyChanged("IsUpdatePasswordRequest");
                // IsPasswordRequest is computed from this flag, so bindings on it are told to
                // refresh as well.
                OnPropertyChanged("IsPasswordRequest");
            }
        }

        public bool IsPasswordRequest
        {
            get { return !IsUpdatePasswordRequest; }
        } 

        private bool mAllowEmptyPassword;
        public bool AllowEmptyPassword
        {
            get { return mAllowEmptyPassword; }
            set
            {
                if (value == mAllowEmptyPassword)
                {
                    return;
                }
                mAllowEmptyPassword = value;
                OnPropertyChanged("AllowEmptyPassword");
            }
        }

        private bool mHasCurrentPassword;
        public bool HasCurrentPassword
        {
            get { return mHasCurrentPassword; }
            set
            {
                if (value == mHasCurrentPassword)
                {
                    return;
                }
                mHasCurrentPassword = value;
                OnPropertyChanged("HasCurrentPassword");
            }
        }

        private string mErrorMessage;
        public string ErrorMessage
        {
            get { return mErrorMessage; }
            set
            {
                // While mChangeMade is false, new error text is dropped, so a fresh dialog with no
                // previous attempt shows no error until the user types.
                if (!mChangeMade || value == mErrorMessage)
                {
                    return;
                }
                mErrorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        private bool mIsOkAllowed;
        public bool IsOKAllowed
        {
            get { return mIsOkAllowed; }
            set
            {
                if (value == mIsOkAllowed)
                {
                    return;
                }
                mIsOkAllowed = value;
                OnPropertyChanged("IsOKAllowed");
            }
        }

        private string mSubTitle;
        public string SubTitle
        {
            get { return mSubTitle; }
            set
            {
                if (value == mSubTitle)
                {
                    return;
                }
                mSubTitle = value;
                OnPropertyChanged("SubTitle");
            }
        }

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
                // HasMessage is derived from Message, hence the second notification.
                OnPropertyChanged("HasMessage");
            }
        }

        public bool HasMessage
        {
            get { return !string.IsNullOrEmpty(Message); }
        }

        public static bool sAuthenticate(Window parent, Func<string, bool> verifyPassword)
        {
            // Null captions keep the defaults set by the constructor.
            return sAuthenticate(parent, verifyPassword, null, null, null);
        }

        public static bool sAuthenticate(Window parent, Func<string, bool> verifyPassword, string title, string subTitle, string message)
        {
            int attempts = 0;
            string prevPasswordAttempt = null;
            // verifyPassword is first called with an empty string, so no dialog appears at all if
            // the empty password is accepted. After that it receives each entered password.
            while (!verifyPassword(prevPasswordAttempt ?? string.Empty))
            {
                // Delays grow with failures. Try 1 has none; tries 2 to 5 pass 1000 to
                // ThreadWatchdog.sSleep, tries 6 to 50 pass 5000, and later tries pass 20000. For
                // example, the fifth rejected entry makes attempts 6 and so waits with 5000.
                attempts++;
                if (attempts > 50)
                {
                    ThreadWatchdog.sSleep(20000);
                }
                else if (attempts > 5)
                {
                    ThreadWatchdog.sSleep(5000);
                }
                else if (attempts > 1)
                {
                    ThreadWatchdog.sSleep(1000);
                }

                // Each dialog is built in request mode with empty passwords allowed and the
                // previous entry prefilled. From the second dialog on, that non-null entry makes
                // the dialog show the invalid-password message right away.
                var dlg = new DlgPassword(false, true, true, prevPasswordAttempt, null);
                if (title != null)
                {
                    dlg.Title = title;
                }
                if (subTitle != null)
                {
                    dlg.SubTitle = subTitle;
                }
                if (message != null)
                {
                    dlg.Message = message;
                }
                var result = WindowEx.ShowDialog(dlg, parent);
                // Cancel, or any close without OK, gives up at once and returns false.
                if (result != true)
                {
                    return false;
                }
                // A null Password becomes empty so the next dialog still receives a non-null prior
                // attempt and shows the invalid message.
                prevPasswordAttempt = dlg.Password ?? string.Empty;
            }
            return true;
        }

        public static bool sUpdatePassword(Window parent, string currentPassword, bool allowEmptyPassword, out string newPassword)
        {
            return sUpdatePassword(parent, currentPassword, allowEmptyPassword, out newPassword, null, null, null);
        }

        public static bool sUpdatePassword(Window parent, string currentPassword, bool allowEmptyPassword, out string newPassword, string title, string subTitle, string message)
        {
            // A null current password is treated as empty so the loop comparison and the
            // hasCurrentPassword argument agree.
            if (currentPassword == null)
            {
                currentPassword = string.Empty;
            }

            string prevCurrentPassAttempt = null;
            string prevNewPassAttempt = null;
            int attempts = 0;
            do
            {
                // The delay ladder matches sAuthenticate's. The count starts at the first dialog
                // here, so the first display has no wait and the first retry passes 1000.
                attempts++;
                if (attempts > 50)
                {
                    ThreadWatchdog.sSleep(20000);
                }
                else if (attempts > 5)
                {
                    ThreadWatchdog.sSleep(5000);
                }
                else if (attempts > 1)
                {
                    ThreadWatchdog.sSleep(1000);
                }

                // hasCurrentPassword is false for an empty current password; an empty
                // CurrentPassword from the dialog then matches, and the loop ends after one OK.
                var dlg = new DlgPassword(true, allowEmptyPassword, !string.IsNullOrEmpty(currentPassword), prevCurrentPassAttempt, prevNewPassAttempt);
                if (title != null)
                {
                    dlg.Title = title;
                }
                if (subTitle != null)
                {
                    dlg.SubTitle = subTitle;
                }
                if (message != null)
                {
                    dlg.Message = message;
                }
                var result = WindowEx.ShowDialog(dlg, parent);
                if (result != true)
                {
                    newPassword = null;
                    return false;
                }
                // Both entries are carried into the next dialog, so after a wrong current password
                // the new password is already filled in.
                prevCurrentPassAttempt = dlg.CurrentPassword;
                prevNewPassAttempt = dlg.NewPassword;
            } while (!object.Equals(prevCurrentPassAttempt ?? string.Empty, currentPassword));

            // This is reached only once the entered current password, with null counted as empty,
            // equals the known one. The last NewPassword from the dialog is returned.
            newPassword = prevNewPassAttempt;
            return true;
        }

        /// <summary>
        /// Non-null only when this dialog follows a rejected try; xAssesErrorAndOK uses it to
        /// choose the PasswordInvalid text.
        /// </summary>
        private readonly string mPrevCurrentPassAttempt;
        public DlgPassword(bool isUpdatePasswordRequest, bool allowEmptyPassword, bool hasCurrentPassword, string prevCurrentPassAttempt, string prevNewPassAttempt)
        {
            InitializeComponent();
            mPrevCurrentPassAttempt = prevCurrentPassAttempt;
            // A previous attempt counts as a change, so the ErrorMessage setter accepts text
            // immediately.
            mChangeMade = prevCurrentPassAttempt != null || prevNewPassAttempt != null;
            // Writing PasswordBox.Password raises PasswordChanged. The flag makes
            // xPB_OnPasswordChanged ignore these prefill writes, so they do not set mChangeMade or
            // overwrite the properties.
            mIgnoreChanges = true;
            Password = prevCurrentPassAttempt ?? string.Empty;
            // The same prefill fills both Password and CurrentPassword, so either mode shows the
            // previous entry.
            CurrentPassword = Password;
            NewPassword = prevNewPassAttempt ?? string.Empty;
            ConfirmPassword = NewPassword;
            ((PasswordBox)pbPassword.SettingElement).Password = Password;
            ((PasswordBox)pbCurrentPassword.SettingElement).Password = CurrentPassword;
            ((PasswordBox)pbNewPassword.SettingElement).Password = NewPassword;
            ((PasswordBox)pbConfirmPassword.SettingElement).Password = ConfirmPassword;
            mIgnoreChanges = false;
            IsUpdatePasswordRequest = isUpdatePasswordRequest;
            AllowEmptyPassword = allowEmptyPassword;
            HasCurrentPassword = hasCurrentPassword;
            // These are default captions; the eight-argument constructor and the static helpers
            // may overwrite them afterwards.
            if (IsUpdatePasswordRequest)
            {
                Title = DEFAULT_PASSUPDATE_TITLE;
                SubTitle = DEFAULT_PASSUPDATE_SUBTITLE;
                Message = DEFAULT_PASSUPDATE_MESSAGE;
            }
            else
            {
                Title = DEFAULT_PASSREQ_TITLE;
                SubTitle = DEFAULT_PASSREQ_SUBTITLE;
                Message = DEFAULT_PASSREQ_MESSAGE;
            }
            // This runs once so IsOKAllowed and ErrorMessage are correct before any typing. It
            // must follow the mode and flag assignments above because it reads them.
            xAssesErrorAndOK();
            DataContext = this;
        }

        public DlgPassword(bool isUpdatePasswordRequest, bool allowEmptyPassword, bool hasCurrentPassword, string prevCurrentPassAttempt, string prevNewPassAttempt, string title, string subTitle, string message) : this(isUpdatePasswordRequest, allowEmptyPassword, hasCurrentPassword, prevCurrentPassAttempt, prevNewPassAttempt)
        {
            // Assigns even null values, unlike the static helpers, which keep the defaults when
            // given null.
            Title = title;
            SubTitle = subTitle;
            Message = message;
        }

        #region message
        private void UCOKCancel_ClickOK(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void UCOKCancel_OnClickCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        #endregion message

        /// <summary>
        /// True once the user has edited any box or a previous attempt was passed in; it gates the
        /// ErrorMessage setter.
        /// </summary>
        private bool mChangeMade;
        #region password

        private bool mIgnoreChanges;
        /// <summary>
        /// One handler serves all four boxes. It rereads every box rather than only the sender, so
        /// all properties stay in step whichever box changed.
        /// </summary>
        private void xPB_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (mIgnoreChanges)
            {
                return;
            }
            mChangeMade = true;
            Password = ((PasswordBox)pbPassword.SettingElement).Password ?? string.Empty;
            NewPassword = ((PasswordBox)pbNewPassword.SettingElement).Password ?? string.Empty;
            ConfirmPassword = ((PasswordBox)pbConfirmPassword.SettingElement).Password ?? string.Empty;
            CurrentPassword = ((PasswordBox)pbCurrentPassword.SettingElement).Password ?? string.Empty;
            xAssesErrorAndOK();
        }

        /// <summary>
        /// Checks run in order and the first failure wins. For example, in update mode, new "a"
        /// with confirm "ab" gives PasswordMismatch with OK disabled, while matching empty values
        /// with AllowEmptyPassword false give PasswordInvalidNew.
        /// </summary>
        private void xAssesErrorAndOK()
        {
            if (IsUpdatePasswordRequest)
            {
                if (!object.Equals(NewPassword, ConfirmPassword))
                {
                    IsOKAllowed = false;
                    ErrorMessage = Properties.Resources.PasswordMismatch;
                    return;
                }

                if (!AllowEmptyPassword && string.IsNullOrEmpty(NewPassword))
                {
                    IsOKAllowed = false;
                    ErrorMessage = Properties.Resources.PasswordInvalidNew;
                    return;
                }
                //No current password was defined
                if (mPrevCurrentPassAttempt == null && !HasCurrentPassword && string.IsNullOrEmpty(NewPassword))
                {
                    // With no previous try, no known current password and an empty new one, OK
                    // stays disabled without error text, even when empty passwords are allowed.
                    IsOKAllowed = false;
                    ErrorMessage = null;
                    return;
                }
            }
            else
            {
                // Request mode checks only for emptiness, and only when empty passwords are not
                // allowed; sAuthenticate always allows them.
                if (!AllowEmptyPassword && string.IsNullOrEmpty(Password))
                {
                    IsOKAllowed = false;
                    ErrorMessage = Properties.Resources.PleaseProvidePassword;
                    return;
                }
            }

            // Passing every check enables OK. After a rejected try, PasswordInvalid stays shown
            // while the checks pass.
            if (mPrevCurrentPassAttempt != null)
            {
                IsOKAllowed = true;
                ErrorMessage = Properties.Resources.PasswordInvalid;
            }
            else
            {
                IsOKAllowed = true;
                ErrorMessage = null;
            }

        }
        #endregion password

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

        private void DlgPassword_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the first field the mode needs: the current password when one exists,
            // otherwise the new password, or the single password field in request mode.
            if (IsUpdatePasswordRequest && HasCurrentPassword)
            {
                pbCurrentPassword.SettingElement.Focus();
            }
            else if (IsUpdatePasswordRequest)
            {
                pbNewPassword.SettingElement.Focus();
            }
            else
            {
                pbPassword.SettingElement.Focus();
            }
        }
    }
}
