/*
 * Adds a single key handler to a page: pressing Return in the service-access control sets its
 * toggle off and then on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Navigation;

namespace LORVEVIK.CAMServiceToolWPF.Views {
    /// <summary>
    /// Interaction logic for General.xaml
    /// </summary>
    public partial class General : Page {
        public General() {
            this.InitializeComponent();
        }

        private void ServiceAccess_KeyDown(object sender, KeyEventArgs e) {
            // Other keys pass through untouched; after this sequence the toggle is checked,
            // whatever its state was before.
            if(e.Key == Key.Return) {
                //Der Command muß zweimal ausgeführt werden
                Toggle_ServiceAccess.IsChecked = false;
                Toggle_ServiceAccess.IsChecked = true;
            }
        }
    }
}
