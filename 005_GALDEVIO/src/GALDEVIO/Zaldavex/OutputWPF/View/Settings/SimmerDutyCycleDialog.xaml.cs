using System;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;

using GALDEVIO.ModernUI.Windows.Controls;


namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
    {
    /// <summary>
    /// Interaction logic for SimmerDutyCycle.xaml
    /// </summary>
    public partial class CSimmerDutyCycleDialog : ModernDialog
        {
        #region Construction
        /// <summary>
        /// Shown with OK and Cancel. The controls edit the shared settings view model directly.
        /// </summary>
        public CSimmerDutyCycleDialog() : base(MessageBoxButton.OKCancel)
            {
            InitializeComponent();

            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            DataContext = zTheMainWindow.GetDeviceSettingsVM();
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
            }
        #endregion Construction

        #region User Interface
        /// <summary>
        /// Only sets DialogResult, which closes the dialog. Persisting is handled on close, as the
        /// comment below says.
        /// </summary>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
            {
            // persisting to ini or db will be done via closing
            // see outputwpfdlg.xaml.cs
            this.DialogResult = true;
            }
        #endregion User Interface

          #region Operation
        /// <summary>
        /// Calls the base implementation, so the Closed event is raised.
        /// </summary>
        protected override void OnClosed(EventArgs e)
            {
                base.OnClosed(e);
            }

        #endregion Operation

        }
    }
