/*
 * Settings page bound to the main window's device settings view model that drives the AOM
 * calibration wizard through navigation. Arriving on the page opens the wizard. Leaving it closes
 * the wizard, unless calibration is still busy, in which case navigation is cancelled. Two button
 * handlers step the channel number field up or down by one.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Navigation;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
	public partial class AOMCalibrationSettingsPage : UserControl, GALDEVIO.ModernUI.Windows.IContent
	{
		public AOMCalibrationSettingsPage()
		{
			this.InitializeComponent();

			// Insert code required on object creation below this point.
			var l_MainWindow = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
			this.DataContext = l_MainWindow.GetDeviceSettingsVM();
			BasicCLRLib.TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
		}

		#region Event Handler

		private void IncreaseChannelNr(object sender, RoutedEventArgs e)
		{
			// The stepped value is passed through Clip with the field's own Min and Max, so the
			// bounds come from the control rather than from this code.
			this.ChannelNr_IntField.Value = BasicCLRLib.MathUtils.Clip(this.ChannelNr_IntField.Value + 1, this.ChannelNr_IntField.Min, this.ChannelNr_IntField.Max);
		}

		private void DecreaseChannelNr(object sender, RoutedEventArgs e)
		{
			this.ChannelNr_IntField.Value = BasicCLRLib.MathUtils.Clip(this.ChannelNr_IntField.Value - 1, this.ChannelNr_IntField.Min, this.ChannelNr_IntField.Max);
		}

		#endregion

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
				l_MainWindow.GetDeviceSettingsVM().OpenAOMCalibrationWizard();
			}
		}

		public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
		{
			var l_MainWindow = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
			if (l_MainWindow != null)
			{
				// The busy check comes before closing, so a cancelled navigation returns here and
				// leaves both the page and the wizard open.
				if (l_MainWindow.GetDeviceSettingsVM().IsAOMCalibrationBusy())
				{
					e.Cancel = true;
					return;
				}
				l_MainWindow.GetDeviceSettingsVM().CloseAOMCalibrationWizard();
			}
		}

		#endregion

	}
}
