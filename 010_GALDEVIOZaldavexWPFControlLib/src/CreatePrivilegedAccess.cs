/*
 * Implements a password dialog that asks for a new password twice and, when built with true, also
 * for the old one. The constructor wires the OK button to OKCommand and localizes all labels. On
 * OK, OKCommandAction checks NewPassword, which is non-empty only when both new boxes match.
 * Pressing the eye image swaps the masked boxes for plain text boxes until it is released or left.
 * The PasswordChanged handlers decide which of the two eye images is shown, and both are hidden
 * again once all boxes are empty.
 */
namespace GALDEVIO.Zaldavex.WPFControlLib {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using GALDEVIO.Zaldavex.BasicCLRLib;
    using ModernUI.Windows.Controls;

    /// <summary>
    /// Interaction logic for CreatePrivilegedAccess.xaml
    /// </summary>
    public partial class CreatePrivilegedAccess : ModernDialog
    {
        /// <summary>
        /// Fixed at construction; it controls the old-password box, its eye image and
        /// ShowOldPassword.
        /// </summary>
        private bool m_ShowOldPwd;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreatePrivilegedAccess"/> class.
        /// </summary>
        public CreatePrivilegedAccess(bool u_boShowOldPassword) : base(MessageBoxButton.OKCancel)
        {
            m_ShowOldPwd = u_boShowOldPassword;

            // configure built-in Ok button command to close the form with DialogResult=true when executed
            this.CloseTrueCommand = this.OKCommand;

            InitializeComponent();

            // With the dialog as its own data context, any binding without an explicit source
            // resolves against properties such as ShowOldPassword and OKCommand.
            this.DataContext = this;

            // localize text
            this.Title = Zaldavex.BasicCLRLib.ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_NewPassword);
            Passwd_Old.Text = Zaldavex.BasicCLRLib.ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_OldPassword);
            Passwd_Forgot.Text = Zaldavex.BasicCLRLib.ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_ForgotPassword);
            Passwd_New.Text = Zaldavex.BasicCLRLib.ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_CreateNewPassword);
            Passwd_Repeat.Text = Zaldavex.BasicCLRLib.ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_RepeatNewPassword);

            PasswordOld.Focus();
        }

        public string OldPassword
        {
            get
            {
                // Never returns null; an empty box gives string.Empty.
                if( !string.IsNullOrEmpty(PasswordOld.Password) ) {
                    return ( PasswordOld.Password );
                } else {
                    return ( string.Empty );
                }
            }
        }

        public string NewPassword
        {
            get
            {
                // Non-empty only when both boxes hold the same non-empty text: "abc"/"abc" gives
                // "abc", "abc"/"abd" gives "", and ""/"" gives "". OKCommandAction treats "" as
                // failure.
                if (Password1.Password == Password2.Password && !string.IsNullOrEmpty(Password1.Password)) {
                    return ( Password1.Password );
                } else {
                    return ( string.Empty );
                }
            }
        }

        public Visibility ShowOldPassword
        {
            get
            {
                // Collapsed rather than Hidden, so the old-password row takes no layout space.
                if( m_ShowOldPwd) {
                    return ( Visibility.Visible );
                } else {
                    return ( Visibility.Collapsed );
                }
            }
        }

        private RelayCommand m_OKCommand;

        /// <summary>
        /// Gets a command that closes the form with <see cref="MessageBoxResult.OK"/> return value.
        /// </summary>
        public ICommand OKCommand
        {
            get {
                // Created on first access and cached, so the constructor's CloseTrueCommand and
                // later readers get the same instance.
                return this.m_OKCommand ?? ( this.m_OKCommand = new RelayCommand( this.OKCommandAction ) );
            }
        }

        /// <summary>
        /// Has three outcomes: matching passwords set DialogResult to true; empty boxes show a
        /// warning and keep the dialog open; different passwords ask Yes/No.
        /// </summary>
        protected void OKCommandAction()
        {
            string     strPassword      = this.Password1.Password;

            if (this.NewPassword != string.Empty) {
                this.DialogResult = true;
            } else {
                string     WarningMessage   = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_Warning);
                if (string.IsNullOrEmpty(strPassword)) {
                    ModernDialog.ShowWarningMessage(ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_PasswordEmpty), WarningMessage, MessageBoxButton.OK);
                    Password1.Password = Password2.Password = string.Empty;
                    Password1.Focus();
                } else {
                    // Yes keeps the dialog open for another try. Any other answer sets
                    // DialogResult to false, which closes the dialog. In both cases the boxes are
                    // cleared below.
                    if (ModernDialog.ShowWarningMessage(ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_PasswordNotIdent), WarningMessage, MessageBoxButton.YesNo) != MessageBoxResult.Yes) {
                        this.DialogResult = false;
                    }
                    Password1.Password = Password2.Password = string.Empty;
                    Password1.Focus();
                }
            }
        }

        /// <summary>
        /// Plain text is shown only while the mouse button is held on the image. Release or leaving
        /// the image restores the masked boxes.
        /// </summary>
        private void ImgShowHide_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.HidePassword();
        }

        private void ImgShowHide_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ShowPassword();
        }

        private void ImgShowHide_MouseLeave(object sender, MouseEventArgs e)
        {
            this.HidePassword();
        }

        private void txtPasswordbox_PasswordChangedOld(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only one eye image is shown at a time. For example, after typing into the old box
            // first, ImgShowHideOld appears. Later typing in Password1 leaves ImgShowHideNew
            // unchanged, because the old image is already visible.
            if ((PasswordOld.Password.Length > 0 || Password1.Password.Length > 0 || Password2.Password.Length > 0) && ImgShowHideNew.Visibility != Visibility.Visible && m_ShowOldPwd)
            {
                ImgShowHideOld.Visibility = Visibility.Visible;
            }
            else if (PasswordOld.Password.Length == 0 && Password1.Password.Length == 0 && Password2.Password.Length == 0)
            {
                // Resets once all three boxes are empty. The new-box image uses Hidden, so it
                // keeps its layout space.
                ImgShowHideOld.Visibility = Visibility.Collapsed;
                ImgShowHideNew.Visibility = Visibility.Hidden;
            }
        }

        private void txtPasswordbox_PasswordChangedNew(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unlike the old-box handler, this one does not check m_ShowOldPwd, since the new
            // boxes are always present.
            if ((PasswordOld.Password.Length > 0 || Password1.Password.Length > 0 || Password2.Password.Length > 0) && ImgShowHideOld.Visibility != Visibility.Visible)
            {
                ImgShowHideNew.Visibility = Visibility.Visible;
            }
            else if (PasswordOld.Password.Length == 0 && Password1.Password.Length == 0 && Password2.Password.Length == 0)
            {
                ImgShowHideOld.Visibility = Visibility.Collapsed;
                ImgShowHideNew.Visibility = Visibility.Hidden;
            }
        }

        private void txtPasswordbox_PasswordChangedRepeat(object sender, System.Windows.RoutedEventArgs e)
        {
            // The repeat box never shows an image itself; it only takes part in the all-empty
            // reset.
            if (PasswordOld.Password.Length == 0 && Password1.Password.Length == 0 && Password2.Password.Length == 0) {
                ImgShowHideOld.Visibility = Visibility.Collapsed;
                ImgShowHideNew.Visibility = Visibility.Hidden;
            }
        }

        private void ShowPassword()
        {
            if (m_ShowOldPwd) {
                txtVisiblePasswordboxOld.Visibility = Visibility.Visible;
            }
            txtVisiblePasswordbox.Visibility = Visibility.Visible;
            txtVisiblePassword2box.Visibility = Visibility.Visible;

            // When the old box is not used it stays Collapsed rather than Hidden, so no empty row
            // appears.
            PasswordOld.Visibility = m_ShowOldPwd ? Visibility.Hidden : Visibility.Collapsed;
            Password1.Visibility = Visibility.Hidden;
            Password2.Visibility = Visibility.Hidden;

            // The text boxes get a fresh copy of each password every time they are shown.
            txtVisiblePasswordboxOld.Text = PasswordOld.Password;
            txtVisiblePasswordbox.Text = Password1.Password;
            txtVisiblePassword2box.Text = Password2.Password;
        }

        private void HidePassword()
        {
            txtVisiblePasswordboxOld.Visibility = m_ShowOldPwd ? Visibility.Hidden : Visibility.Collapsed;
            txtVisiblePasswordbox.Visibility = Visibility.Hidden;
            txtVisiblePassword2box.Visibility = Visibility.Hidden;
            if (m_ShowOldPwd) {
                PasswordOld.Visibility = Visibility.Visible;
            }
            Password1.Visibility = Visibility.Visible;
            Password2.Visibility = Visibility.Visible;
            // Focus returns to the first new-password box after each reveal.
            Password1.Focus();
        }
    }
}
