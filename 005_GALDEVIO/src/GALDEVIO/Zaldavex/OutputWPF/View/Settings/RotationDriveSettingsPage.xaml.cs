/*
 * Code-behind for a settings page bound to the device settings view model, except for the rotation
 * speed test group box, which is bound to the device view model. The rotation drive parameters and
 * the inverter parameters and limits are read through the settings view model. The read happens
 * when the page is navigated to, or in Loaded when no navigation callback came before it. Two
 * flags shared by the Loaded handler and the navigation handlers decide which of them reads.
 * Leaving the page clears the drum stop test flag on the device view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using FragmentNavigationEventArgs = GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs;
using NavigationEventArgs = GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs;
using NavigatingCancelEventArgs = GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
    {
    /// <summary>
    /// Interaktionslogik für RotationDriveSettingsPage.xaml
    /// </summary>
    public partial class RotationDriveSettingsPage : UserControl, IContent
        {
        #region Attributes
        /// <summary>
        /// Set by OnNavigatedTo, which already reads the parameters, so the next Loaded skips the
        /// same read; Loaded clears it again.
        /// </summary>
        private bool m_boWasNavigatedTo = false;
        /// <summary>
        /// Set by OnNavigatedFrom so the first Loaded after leaving does not read; cleared by
        /// Loaded and by OnNavigatedTo.
        /// </summary>
        private bool m_boWasNavigatedFrom = false;
        #endregion

        #region Construction
        public RotationDriveSettingsPage()
            {
            this.InitializeComponent();

            // Precondition: the application's main window is an OutputWPFDlg by the time this page
            // is created.
            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext = zTheMainWindow.GetDeviceSettingsVM();
            this.GroupBox_RotationSpeedTest.DataContext = zTheMainWindow.GetDeviceVM();

            this.Loaded += new RoutedEventHandler(this.RotationDriveSettingsPage_Loaded);

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
            }

        private void RotationDriveSettingsPage_Loaded(object sender, RoutedEventArgs e)
            {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                return;
                }

            // Example: a Loaded with no navigation event before it finds both flags false and
            // reads; after OnNavigatedTo the flags are true and false, so the read is skipped.
            if (!m_boWasNavigatedTo && !m_boWasNavigatedFrom)
                {
                OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
                if (zTheMainWindow != null)
                    {
                    zTheMainWindow.GetDeviceSettingsVM().ReadRotationDriveParameters();
                    zTheMainWindow.GetDeviceSettingsVM().ReadInverterParameterAndLimits();
                    }
                }
            m_boWasNavigatedTo = false;
            if (m_boWasNavigatedFrom)
                {
                m_boWasNavigatedFrom = false;
                }
            }

        #endregion Construction

        #region Operation

        #region IContent Members

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
            { }

        public void OnNavigatedFrom(NavigationEventArgs e)
            {
            m_boWasNavigatedFrom = true;
            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            if (zTheMainWindow != null)
                {
                zTheMainWindow.GetDeviceVM().DrumStopTestActive = false; // drum stop ramp down
                }
            }

        public void OnNavigatedTo(NavigationEventArgs e)
            {
            m_boWasNavigatedTo = true;
            m_boWasNavigatedFrom = false;
            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            if (zTheMainWindow != null)
                {
                zTheMainWindow.GetDeviceSettingsVM().ReadRotationDriveParameters();
                zTheMainWindow.GetDeviceSettingsVM().ReadInverterParameterAndLimits();
                }
            }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
            { }
        #endregion

        #endregion Operation

        }
    }
