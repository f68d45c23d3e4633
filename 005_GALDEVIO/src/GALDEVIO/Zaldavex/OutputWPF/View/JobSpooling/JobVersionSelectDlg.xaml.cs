/*
 * Code-behind for the modal version dialog, whose OK and Cancel handlers set the result that
 * ShowDialog returns to the caller.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.JobSpooling
{
    public partial class JobVersionSelectDlg : ModernDialog
    {
        public JobVersionSelectDlg()
            : base()
        {
            InitializeComponent();
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window, so no explicit Close call is needed.
            this.DialogResult = true;
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
