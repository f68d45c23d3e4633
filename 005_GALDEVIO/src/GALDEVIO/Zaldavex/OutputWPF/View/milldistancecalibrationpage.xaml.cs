/*
 * Page for milling distance calibration that binds to the main window's DeviceVM, with one inner
 * grid bound to its DeviceSettingsVM instead. On Loaded it asks the DeviceVM to read milling
 * calibration data. Two flags set by the navigation callbacks let it skip that read when Loaded
 * fires again after navigation away began. Leaving is refused while the JobStatusVM reports an
 * active job; otherwise the DeviceVM is told that calibration closed.
 */
using System;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for MillDistanceCalibrationPage.xaml
    /// </summary>
    public partial class MillDistanceCalibrationPage : Page, IContent
    {
        private GALDEVIO.Zaldavex.OutputWPF.ViewModel.DeviceVM m_OutputDeviceVM;
        /// <summary>
        /// Set by OnNavigatedTo and cleared again at the end of every Loaded.
        /// </summary>
        private bool m_boWasNavigatedTo;
        private bool m_boWasNavigatedFrom;

        public MillDistanceCalibrationPage()
        {
            OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;
            this.m_OutputDeviceVM = dlg.GetDeviceVM();

            // The named grid and page elements exist only after InitializeComponent, so their
            // DataContexts are set afterwards.
            InitializeComponent();

            // Set DataContext für das dummy Grid
            this.Grid_DummyForDeviceSettingsVM.DataContext = dlg.GetDeviceSettingsVM();

            // Set the DataContext depending on this ViewMode
            this.Page_MillDistanceCalibration.DataContext = this.m_OutputDeviceVM;

            this.Loaded += new RoutedEventHandler(MillCalibPage_Loaded);
        }

        private void MillCalibPage_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer no device data is read.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Example: on a first load with no navigation, both flags are false and the data is
            // read. If OnNavigatingFrom then set the second flag to true and Loaded fires again
            // without OnNavigatedTo, the read is skipped. A later OnNavigatedTo sets the first
            // flag to true, so the next Loaded reads again.
            if ((this.m_boWasNavigatedTo == true) ||
                (this.m_boWasNavigatedFrom == false))
            {
                OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;
                if (dlg != null)
                {
                    dlg.GetDeviceVM().ReadMillingCalibData();
                }
            }
            // After every Loaded both flags are false again, back to the initial state.
            this.m_boWasNavigatedTo = false;
            if (this.m_boWasNavigatedFrom == true)
                this.m_boWasNavigatedFrom = false;
        }

        #region IContent Members

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            this.m_boWasNavigatedTo = true;
            this.m_boWasNavigatedFrom = false;
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            this.m_boWasNavigatedFrom = true;

            Boolean boJobIsActive = false;

            OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;
            GALDEVIO.Zaldavex.OutputWPF.ViewModel.JobStatusVM jobStatusVM = dlg != null ? dlg.GetJobStatusVM() : null;
            if (jobStatusVM != null)
            {
                jobStatusVM.IsJobActive(out boJobIsActive);
            }

            // A missing main window or JobStatusVM leaves boJobIsActive false, so navigation
            // proceeds. MillingCalibClosed then runs only if dlg exists.
            e.Cancel = boJobIsActive;
            if (boJobIsActive == false)
            {
                if (dlg != null)
                {
                    dlg.GetDeviceVM().MillingCalibClosed();
                }
            }
        }
        #endregion
    }
}
