/*
 * Asks the user for a code in a modal OK/Cancel dialog and turns it into an access level for the
 * given output module. The OK command is created lazily and set as the dialog's close-true command
 * in the constructor. When run, it passes the entered password and the stored module to an
 * AccessLevel instance through IServiceAccess and keeps the returned level. Callers read that
 * level through GetAccessLevel after the dialog has closed.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ArionInterOpTypesLib;
    using GALDEVIO.Zaldavex.BasicCLRLib;
    using GALDEVIO.Zaldavex.BasicCLRLib.ServiceAccess;
    using GALDEVIO.ModernUI.Windows.Controls;


    /// <summary>
    /// Interaction logic for ServiceAccessValidation.xaml
    /// </summary>
    public partial class ServiceAccessValidationDialog : ModernDialog {
        
        #region Private Fields
        /// <summary>
        /// Only OKCommandAction writes this field, so after Cancel it still holds the enum's
        /// default value; read it only when the dialog returned true.
        /// </summary>
        private _EAccessLevel m_eAccessLevel;
        
        private char[] m_achServiceString = new char[7];
        
        private CAMInterOpLib.ICAMOutputModule m_pOutputModule;
        private RelayCommand m_OKCommand;
        #endregion Private Fields

        #region Public Constructor
        #region ServiceAccessValidationDialog(ICAMOutputModule)
        public ServiceAccessValidationDialog(CAMInterOpLib.ICAMOutputModule u_pOutputModule)
            : base(MessageBoxButton.OKCancel) {
            
            m_pOutputModule = u_pOutputModule;
            
            CloseTrueCommand = OKCommand;
            
            InitializeComponent();
            // CodeField is created by InitializeComponent, so the focus call must come after it.
            CodeField.Focus();
        }
        #endregion ServiceAccessValidationDialog(ICAMOutputModule)
        #endregion Public Constructor

        #region Public Properties
        #region GetAccessLevel
        public _EAccessLevel GetAccessLevel {
            get {
                return m_eAccessLevel;
            }
        }
        #endregion GetAccessLevel
        #region OKCommand
        public ICommand OKCommand {
            get {
                // The command is built on first access and then reused, so the constructor and any
                // bindings share one instance.
                if ((m_OKCommand == null)) {
                    m_OKCommand = new RelayCommand(new Action(this.OKCommandAction));
                }
                return m_OKCommand;
            }
        }
        #endregion OKCommand
        #endregion Public Properties

        #region Protected Methods
        #region OKCommandAction()
        protected void OKCommandAction() {
            AccessLevel accessLevel = new AccessLevel();
            IServiceAccess serviceAccess = accessLevel;
            
            if ((serviceAccess != null)) {
                serviceAccess.GetAccessLevel(CodeField.Password, m_pOutputModule, out m_eAccessLevel);
            }
            // The dialog closes with true whatever level came back, so the caller has to check
            // GetAccessLevel to tell an accepted code from a rejected one.
            DialogResult = true;
        }
        #endregion OKCommandAction()
        #endregion Protected Methods
    }
}
