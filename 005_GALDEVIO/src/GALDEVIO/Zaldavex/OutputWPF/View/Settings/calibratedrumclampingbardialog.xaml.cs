/*
 * OK/Cancel dialog with no logic beyond construction: it takes the main window's device settings
 * view model as DataContext and refreshes all child bindings so exception-based validations take
 * effect.
 */
using System.Windows;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    /// <summary>
    /// Interaction logic for CalibrateDrumClampingBarDialog.xaml
    /// </summary>
    public partial class CalibrateDrumClampingBarDialog : ModernDialog
    {
        public CalibrateDrumClampingBarDialog()
            : base(MessageBoxButton.OKCancel)
        {
            InitializeComponent();

            OutputWPFDlg wpfMain = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext = wpfMain.GetDeviceSettingsVM();
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }
    }
}
