/*
 * Code-behind for a navigation page that shows remarks. It binds its Grid_Remarks panel to the
 * ArrangerVM taken from the application's main window. The four IContent navigation handlers are
 * left empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Data.SqlClient;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;


namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// RemarksPage.xaml 的交互逻辑
    /// </summary>
    public partial class RemarksPage : Page, GALDEVIO.ModernUI.Windows.IContent
    {
        ArrangerVM m_ArrangerVM;

        public RemarksPage()
        {
            // This assumes the main window is an OutputWPFDlg; if it isn't, mw is null and the
            // next line throws a NullReferenceException.
            OutputWPFDlg mw = System.Windows.Application.Current.MainWindow as OutputWPFDlg;
            m_ArrangerVM = mw.GetArrangerVM();

            InitializeComponent();

            // Has to follow InitializeComponent, because Grid_Remarks exists only once the XAML
            // has loaded.
            Grid_Remarks.DataContext = m_ArrangerVM;
        }

        #region IContent Members

        public void OnFragmentNavigation(GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }

        #endregion
    }
}
