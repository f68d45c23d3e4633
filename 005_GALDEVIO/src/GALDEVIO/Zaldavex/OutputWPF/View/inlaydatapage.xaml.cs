/*
 * Page that edits inlay data through the main window's shared ArrangerVM, which is also its
 * DataContext. As the user selects text, it copies the text box selection into the VM's
 * InlayParameter. It enables inlay object manipulation on the VM when the page is navigated to and
 * turns it off as navigation away begins, so manipulation is on only while this page is shown.
 */
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using GALDEVIO.ModernUI.Windows.Controls;

using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for InlayDataPage.xaml
    /// </summary>
    public partial class InlayDataPage : UserControl, IContent
    {
        private ArrangerVM m_ArrangerVM;

        public InlayDataPage()
        {
            InitializeComponent();
            // The main window must be an OutputWPFDlg. Otherwise dlg is null and the next line
            // throws.
            OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;
            this.m_ArrangerVM = dlg.GetArrangerVM();

            this.DataContext = this.m_ArrangerVM;

            // Sicherstellen, daß alle alle Elemente die Validierung bei Gültigkeitsfehlern anzeigen
            // -------------------------------------------------------------------------------------
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }
        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // With no inlay parameter loaded the selection is not recorded. Otherwise start and
            // length are copied on every selection or caret change.
            if (this.m_ArrangerVM.InlayParameter != null)
            {
                // Die Positionen in das InlayObject sichern
                // -----------------------------------------
                this.m_ArrangerVM.InlayParameter.TextSelectionStart = this.InlayText_TextBox.SelectionStart;
                this.m_ArrangerVM.InlayParameter.TextSelectionLength = this.InlayText_TextBox.SelectionLength;
            }
        }

        #region IContent Members
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// The null check keeps a navigation callback from failing when no ArrangerVM was obtained.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            if (this.m_ArrangerVM != null)
            {
                this.m_ArrangerVM.IsInlayObjectManipulationEnabled = true;
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            if (this.m_ArrangerVM != null)
            {
                this.m_ArrangerVM.IsInlayObjectManipulationEnabled = false;
            }
        }
        #endregion
    }
}
