/*
 * Shows and edits the settings of one retainer through the main window's device-settings view
 * model. It reads them from the device when the page is loaded and writes them back when the user
 * navigates away. The two flags decide whether a Loaded event should reread: a load after
 * OnNavigatedTo, or a first load with no navigation at all, reads from the device. A load that
 * follows leaving the page without a new arrival keeps the values just written. The next load then
 * reads again, because both flags are cleared after each load.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;
using System.ComponentModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
	/// <summary>
	/// Interaktionslogik für "RetainerSettingsPage.xaml"
	/// </summary>
	public partial class RetainerSettingsPage : UserControl, ModernUI.Windows.IContent
	{
        bool m_boWasNavigatedTo = false;
        bool m_boWasNavigatedFrom = false;

		public RetainerSettingsPage()
		{
			InitializeComponent();
			OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;

			this.DataContext = parentDlg.GetDeviceSettingsVM();
            IsServiceAccess = parentDlg.GetDeviceSettingsVM().IsServiceAccess;

            // The spinner buttons bind to this page, because ChangeRetainerNrCommand lives here
            // and not on the view model that the rest of the page binds to.
            Button_RetainerNrSpinnerIncrease.DataContext = this;
            Button_RetainerNrSpinnerDecrease.DataContext = this;

            this.Loaded += RetainerSettingsPage_Loaded;


            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        private void RetainerSettingsPage_Loaded(object sender, EventArgs e)
        {
            // In the designer there is no device or main window to read from.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Example: OnNavigatedFrom sets From, and a later Loaded with no OnNavigatedTo skips
            // the read because To is false and From is true.
            if (m_boWasNavigatedTo || !m_boWasNavigatedFrom)
            {
                OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
                if (parentDlg != null)
                {
                    parentDlg.GetDeviceSettingsVM().ReadRetainerSettingsFromDevice(true, false);
                }
            }
            m_boWasNavigatedTo = false;

            if (m_boWasNavigatedFrom)
            {
                m_boWasNavigatedFrom = false;
            }
        }

        public bool IsServiceAccess { get; set; }

		public System.Windows.Input.ICommand ChangeRetainerNrCommand
		{
			get
			{
				if (m_ChangeRetainerNrCommand == null)
				{
					m_ChangeRetainerNrCommand = new RelayCommand<string>(ChangeRetainerNr);
				}
				return m_ChangeRetainerNrCommand;
			}
		}
		private RelayCommand<string> m_ChangeRetainerNrCommand;

        private void ChangeRetainerNr(string u_strValue)
        {
            int nValue = 0;
            Int32.TryParse(u_strValue, out nValue);

            // Adds the signed step taken from the button's parameter and clamps the result to the
            // field's Min and Max. A step that does not parse adds 0.
            IntField_RetainerNr.Value = Math.Min(Math.Max(IntField_RetainerNr.Value + nValue, IntField_RetainerNr.Min), IntField_RetainerNr.Max);
        }


		public void OnFragmentNavigation(ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
		{
		}

        /// <summary>
        /// The page has no apply of its own: leaving it writes the shown retainer's values.
        /// </summary>
        public void OnNavigatedFrom(ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            // Marks the departure so that a Loaded event arriving without a new OnNavigatedTo does
            // not overwrite the written values with a reread.
            m_boWasNavigatedFrom = true;

            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            if (parentDlg != null)
            {
                parentDlg.GetDeviceSettingsVM().WriteRetainerSettingsToDevice();
            }
        }

		public void OnNavigatedTo(ModernUI.Windows.Navigation.NavigationEventArgs e)
		{
            m_boWasNavigatedTo = true;
            m_boWasNavigatedFrom = false; //otherwise multiple reads from hardware if page->enabled->page
        }

		public void OnNavigatingFrom(ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
		{
		}
	}
}
