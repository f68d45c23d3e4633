using System.Windows;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for AutoPowerOn.xaml
    /// </summary>
    public partial class AutoPowerOn : ModernDialog
    {
        public AutoPowerOn() : base((MessageBoxButton?)null)
        {
            InitializeComponent();

            // Application.Current.MainWindow must be an OutputWPFDlg, or the next line throws.
            OutputWPFDlg wpfDlg = (Application.Current.MainWindow as OutputWPFDlg);
            this.DataContext = wpfDlg.GetArrangerVM();
            // The device values are read before the bindings are refreshed, so validation runs on
            // them.
            wpfDlg.GetArrangerVM().ReadAutoPowerOnOffPropertiesFromDevice();
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        /// <summary>
        /// Gets whether the user has enabled the auto power-on/off mode.
        /// </summary>
        /// <returns></returns>
        public bool? IsAutoPowerOnActivated()
        {
            return CheckBox_AutoPowerOn.IsChecked;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a dialog shown with ShowDialog.
            this.DialogResult = true;
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
