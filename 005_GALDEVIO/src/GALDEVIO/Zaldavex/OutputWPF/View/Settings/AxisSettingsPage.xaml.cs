/*
 * Axis settings page that binds to the main window's device settings view model and brackets each
 * visit. Arriving reads the axis parameters, and after the page is left, the view model is told
 * the parameters are closed.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Navigation;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
	public partial class AxisSettingsPage : UserControl, GALDEVIO.ModernUI.Windows.IContent
	{
		public AxisSettingsPage()
		{
			this.InitializeComponent();

			var l_MainWindow = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
			this.DataContext = l_MainWindow.GetDeviceSettingsVM();
		}

		#region IContent Members

		public void OnFragmentNavigation(GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
		{
		}

		public void OnNavigatedFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
		{
			var l_MainWindow = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
			if (l_MainWindow != null)
			{
				// This runs after navigation has completed, so unlike a NavigatingFrom handler it
				// cannot stop the page from being left.
				l_MainWindow.GetDeviceSettingsVM().AxisParametersClosed();
			}
		}

		public void OnNavigatedTo(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
		{
			var l_MainWindow = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
			if (l_MainWindow != null)
			{
				l_MainWindow.GetDeviceSettingsVM().ReadAxisParameters();
			}
		}

		public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
		{
		}

		#endregion

	}
}
