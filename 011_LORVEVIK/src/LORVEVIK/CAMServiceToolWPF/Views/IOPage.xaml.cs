/*
 * Code-behind for the IO page; the constructor only loads the XAML and runs no other code.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Windows.Navigation;

namespace LORVEVIK.CAMServiceToolWPF.Views {
    /// <summary>
    /// Interaktionslogik für IOPage.xaml
    /// </summary>
    public partial class IOPage : Page {
        public IOPage() {
            InitializeComponent(); 
        }
    }
}
