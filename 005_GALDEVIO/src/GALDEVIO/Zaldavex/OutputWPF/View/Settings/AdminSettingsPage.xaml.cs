/*
 * Admin settings page that binds to the main window's device settings view model and asks it to
 * read the admin parameters each time the page is navigated to; the other navigation callbacks do
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Navigation;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
	/// <summary>
	/// Interaction logic for AdminSettingsPage.xaml
	/// </summary>
	public partial class AdminSettingsPage : UserControl, GALDEVIO.ModernUI.Windows.IContent
	{
		public AdminSettingsPage()
		{
			this.InitializeComponent();

			// Insert code required on object creation below this point.
			var l_MainWindow = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
			this.DataContext = l_MainWindow.GetDeviceSettingsVM();
			BasicCLRLib.TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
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
			var l_MainWindow = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
			if (l_MainWindow != null)
			{
				// Reading on every arrival, not once in the constructor, means a revisited page
				// shows the parameters as read at that time.
				l_MainWindow.GetDeviceSettingsVM().ReadAdminParameters();
			}
		}

		public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
		{
		}

		#endregion

	}
}
