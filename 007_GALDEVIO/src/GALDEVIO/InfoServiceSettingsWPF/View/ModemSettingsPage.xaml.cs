/*
 * Code-behind for the modem settings page. It implements the IContent navigation callbacks with
 * empty bodies, so navigating to, from or within the page does no extra work.
 */
using System.Windows.Controls;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

namespace GALDEVIO.InfoServiceSettingsWPF.View
{
	public partial class ModemSettingsPage : Page, IContent
	{
		#region constructor

		public ModemSettingsPage()
		{
			InitializeComponent();
		}

		#endregion

		public void OnFragmentNavigation(FragmentNavigationEventArgs e)
		{

		}

		public void OnNavigatedFrom(NavigationEventArgs e)
		{

		}

		public void OnNavigatedTo(NavigationEventArgs e)
		{
		}

		public void OnNavigatingFrom(NavigatingCancelEventArgs e)
		{

		}

	}
}
