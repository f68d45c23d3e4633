/*
 * Binds the appearance settings page to the appearance view model that the main window hands out.
 * Each navigation to the page asks that model to refresh its current font size, so the page shows
 * the current value whenever it is reopened. The other navigation callbacks do nothing.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public partial class AppearanceSettingsPage : UserControl, IContent
    {
        public AppearanceSettingsPage()
        {
            InitializeComponent();

            OutputWPFDlg appWin = Application.Current.MainWindow as OutputWPFDlg;
            DataContext = appWin.GetAppearanceVM();
        }

        #region IContent Interface
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {}

        public void OnNavigatedFrom(NavigationEventArgs e)
        { }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            OutputWPF.OutputWPFDlg appWin = Application.Current.MainWindow as OutputWPF.OutputWPFDlg;
            if (appWin != null)
            {
                // Runs on every navigation to the page. It only runs when the main window is an
                // OutputWPFDlg.
                appWin.GetAppearanceVM().UpdateCurrentFontSize();
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        { }
        #endregion

    }
}
