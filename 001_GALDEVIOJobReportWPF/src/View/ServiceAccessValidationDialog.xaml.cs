/*
 * Modal OK/Cancel dialog that reads a service code from a password box and resolves it to an
 * access level. OK runs a command that passes the code to the service access check, keeps the
 * returned level and closes the dialog with a true result. Callers read GetAccessLevel afterwards.
 */
using ArionInterOpTypesLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.BasicCLRLib.ServiceAccess;
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace GALDEVIO.JobReportWPF.View
{
    /// <summary>
    /// Interaction logic for ServiceAccessValidation.xaml
    /// </summary>
    public partial class ServiceAccessValidationDialog : ModernDialog
    {
        private _EAccessLevel m_eAccessLevel;
        public String GetValidationString()
        {
            return CodeField.Password;
        }

        private char[] m_achServiceString = new char[7];
        private RelayCommand m_OKCommand;

        public ServiceAccessValidationDialog()
            : base(MessageBoxButton.OKCancel)
        {
            // Assigned before InitializeComponent; the getter creates the relay command once and
            // then reuses it.
            this.CloseTrueCommand = OKCommand;
            InitializeComponent();
            CodeField.Focus();
        }

        public _EAccessLevel GetAccessLevel
        {
            get { return m_eAccessLevel; }
        }

        #region Commands
        public ICommand OKCommand
        {
            get
            {
                if (m_OKCommand == null)
                    m_OKCommand = new RelayCommand(OKCommandAction);
                return m_OKCommand;
            }
        }
        protected void OKCommandAction()
        {
            // The typed code is checked by the service access check, which sets the level.
            new AccessLevel().GetAccessLevel(GetValidationString(), null, out m_eAccessLevel);
            // Set to true whatever level came back, so callers must check the level and not only
            // the dialog result.
            DialogResult = true;
        }
        #endregion Commands
    }
}
