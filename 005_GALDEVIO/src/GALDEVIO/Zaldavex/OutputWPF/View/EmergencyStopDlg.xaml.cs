/*
 * Shows a dialog with a red title area; its OK handler sets DialogResult to true, which reports
 * the user's confirmation back to the code that opened it.
 */
using System.Windows;
using System.Windows.Media;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for EmergencyStopDlg.xaml
    /// </summary>
    public partial class EmergencyStopDlg : ModernDialog
    {
        public EmergencyStopDlg()
            : base()
        {
            this.TitleBlobBrush = Brushes.Red;
            InitializeComponent();
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
