using System.Windows;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// The service reminder window DeviceVM.ShowServiceReminderDlg opens; it shows the
    /// ServiceWarningDlgVM's ReminderText with an OK button.
    /// </summary>
    public partial class ServiceWarningDlg : ModernDialog
    {
        public ServiceWarningDlg()
            : base(MessageBoxButton.OK)
        {
            InitializeComponent();
        }
    }
}
