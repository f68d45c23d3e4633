/*
 * Binds the page's regions to the device, device settings and job status view models held by the
 * main window, and reads focus test pattern data when the page loads. Two flags, set by the
 * navigation callbacks, tell the Loaded handler whether this load follows a navigation to the
 * page. Leaving is refused while a job is active; otherwise the device view model is told the
 * wizard closed.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Focus Wizard Helper
    /// </summary>
    public partial class FocusWizardPage : Page, IContent
    {
        private DeviceVM m_OutputDeviceVM;
        private bool m_boWasNavigatedTo;
        private bool m_boWasNavigatedFrom;

        public FocusWizardPage() 
        {
            var dlg = Application.Current.MainWindow as OutputWPFDlg;
            this.m_OutputDeviceVM = dlg.GetDeviceVM();

            InitializeComponent();

            this.Grid_DummyForDeviceSettingsVM.DataContext = dlg.GetDeviceSettingsVM();
            this.Page_FocusWizard.DataContext = this.m_OutputDeviceVM;

            this.Panel_Job_Status.DataContext = dlg.GetJobStatusVM();

            this.Loaded += FocusWizardPage_Loaded;
        }

        private void FocusWizardPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Reads on the first load, when both flags are false, and after any OnNavigatedTo; the
            // read is skipped when a navigating-from was recorded with no later navigated-to.
            if (this.m_boWasNavigatedTo || !m_boWasNavigatedFrom)
            {
                var dlg = Application.Current.MainWindow as OutputWPFDlg;
                dlg?.GetDeviceVM().ReadFocusTestPatternData(boAll: true, boOnlyEngravingMode: true, boJobRelatedOnly: false);
            }
            // Both flags are cleared so the next load is judged only by navigation that happens
            // after it.
            this.m_boWasNavigatedTo = false;
            if (this.m_boWasNavigatedFrom)
                this.m_boWasNavigatedFrom = false;
        }

        private void FocusWizard_EngravingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marking the routed event handled stops this selection change from bubbling up to
            // enclosing selector controls.
            e.Handled = true;
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {}

        public void OnNavigatedFrom(NavigationEventArgs e)
        {}

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            this.m_boWasNavigatedTo = true;
            this.m_boWasNavigatedFrom = false;
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            this.m_boWasNavigatedFrom = true;
            bool boJobActive = false;

            var dlg = Application.Current.MainWindow as OutputWPFDlg;

            JobStatusVM jobStatusVM = dlg?.GetJobStatusVM();
            jobStatusVM?.IsJobActive(out boJobActive);
            // Cancelling keeps the page open while a job runs; if no job status view model is
            // found, the flag stays false and navigation proceeds.
            e.Cancel = boJobActive;

            if (!boJobActive)
            {
                dlg?.GetDeviceVM().FocusWizardClosed();
            }
        }
    }
}
