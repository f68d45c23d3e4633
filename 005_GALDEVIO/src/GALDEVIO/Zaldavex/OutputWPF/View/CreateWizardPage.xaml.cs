/*
 * Hosts the job-creation wizard as a navigable page and builds a JobWizardVM from the shared
 * arranger, device and settings view models. The constructor and OnNavigatedTo both do the same
 * setup: record the arranger's object count, open the wizard on the arranger and create the view
 * model. The m_boVMDisposed flag makes sure this setup runs once per visit. When the view model
 * raises RequestClose with an accepted result, the page tries to create the job from the chosen
 * template and then navigates to the arranger view. Leaving the page always closes and disposes
 * the view model and sets the flag, so the next visit builds a new one.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for CreateWizardPage.xaml
    /// </summary>
    public partial class CreateWizardPage : Page, GALDEVIO.ModernUI.Windows.IContent
    {
        private ArrangerVM m_ArrangerVM;
        private DeviceVM m_DeviceVM = null;
        private DeviceSettingsVM m_DeviceSettingsVM = null;
        private JobWizardVM m_JobWizardViewModel = null;
        /// <summary>
        /// True while no live wizard view model is held. It starts true, but the constructor clears
        /// it, so the first OnNavigatedTo after construction does not build a second view model.
        /// </summary>
        private bool m_boVMDisposed = true;
        /// <summary>
        /// Arranger object count taken just before the wizard opens. It is passed to
        /// OpenJobWizardFinished when template creation reports no job.
        /// </summary>
        private uint m_uiNrObjectsBefore;


        public CreateWizardPage()
        {
            OutputWPFDlg dlg = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
            m_ArrangerVM = dlg.GetArrangerVM();
            m_DeviceVM = dlg.GetDeviceVM();
            m_DeviceSettingsVM = dlg.GetDeviceSettingsVM();

            m_ArrangerVM.ArrangerItf.GetNrOfObjects(out m_uiNrObjectsBefore);

            m_ArrangerVM.OpenJobWizard();

            // Seeds the wizard with the arranger's current circumference and length, plus the
            // device's minimum and maximum values and left and right screen offsets in
            // millimetres.
            m_JobWizardViewModel = new JobWizardVM(m_DeviceVM.GUIMode, m_ArrangerVM.Options_AreScreenTypesAvailable, m_DeviceVM.IsDarkTheme,
                                                   (m_ArrangerVM.Circumference),
                                                   (m_DeviceVM.MinCircumferenceMM), (m_DeviceVM.MaxCircumferenceMM),
                                                   (m_ArrangerVM.Length), (m_DeviceVM.MinScreenLengthMM), (m_DeviceVM.MaxScreenLengthMM),
                                                   (m_DeviceVM.LeftScreenOffsetMM),(m_DeviceVM.RightScreenOffsetMM),
                                                    m_ArrangerVM.CAMOutputModule, m_ArrangerVM.ArrangerItf, false,
                                                    m_DeviceVM.IsServiceAccess, m_ArrangerVM.IsEndless, m_DeviceSettingsVM.IsPowerAdjustable,
                                                    m_ArrangerVM.GetDeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support);
            m_boVMDisposed = false;
            // Subscribed on every creation, because each new view model needs the handler that
            // acts on its result.
            m_JobWizardViewModel.RequestClose += OnViewModelRequestClose;

            InitializeComponent();

            this.DataContext = m_JobWizardViewModel;
        }

        /// <summary>
        /// Does nothing unless GetResult reports acceptance. An accepted wizard always ends with
        /// navigation, whether or not a job was created.
        /// </summary>
        private void OnViewModelRequestClose(object sender, EventArgs e)
        {
            // create job from available template if GUI was accpeted
            if (m_JobWizardViewModel.GetResult())
            {
                bool jobCreated = m_JobWizardViewModel.CreateJobFromTemplateAndOpen(m_ArrangerVM.ArrangerItf, (CAMInterOpLib.IArrangerInfoCB)m_ArrangerVM.CAMOutputModule, m_ArrangerVM);
                if (!jobCreated)
                {
                    // When the template path reports no job, the arranger is finished with the
                    // wizard's circumference, its screen length and the object count taken before
                    // the wizard opened.
                    m_ArrangerVM.OpenJobWizardFinished(m_JobWizardViewModel.CircumferenceMM, m_JobWizardViewModel.ScreenLengthMM, m_uiNrObjectsBefore, jobCreated);

                    // The wizard's I40 parameter is sent only when the device settings report
                    // Industry 4.0 support.
                    if (m_DeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support)
                    {
                        sbyte I40_accepted;
                        m_ArrangerVM.SetI40Parameter(m_JobWizardViewModel.I40Parameter, 0, out I40_accepted);
                    }
                }

                // navigate to the arranger page that shows the created job, as after opening a job
                OutputWPFDlg dlg = System.Windows.Application.Current.MainWindow as OutputWPFDlg;
                // Opens the arranger sub-page when the dialog prefers details after open or the
                // arranger is a job editor; otherwise it opens the default sub-page.
                dlg.SelectPage(false, GALDEVIO.ModernUI.Presentation.EMainPage.eDefaultMainPage, (dlg.DetailsPageAsDefaultAfterOpen || m_ArrangerVM.IsJobEditor) ? GALDEVIO.ModernUI.Presentation.ESubPage.eArrangerPage : GALDEVIO.ModernUI.Presentation.ESubPage.eDefaultSubPage);
            }
        }

        #region IContent implementation

        public void OnFragmentNavigation(GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            // Output preview is switched off on every arrival, including the first one after
            // construction.
            m_ArrangerVM.OutputPreviewActive = false;
            
            // Rebuilds only after OnNavigatingFrom has disposed the previous view model; the first
            // visit keeps the one made in the constructor.
            if (m_boVMDisposed)
            {
                // As in the constructor: this wizard run's job replaces the objects counted now.
                m_ArrangerVM.ArrangerItf.GetNrOfObjects(out m_uiNrObjectsBefore);

                m_ArrangerVM.OpenJobWizard();

                m_JobWizardViewModel = new JobWizardVM(m_DeviceVM.GUIMode, m_ArrangerVM.Options_AreScreenTypesAvailable, m_DeviceVM.IsDarkTheme,
                                                   (m_ArrangerVM.Circumference),
                                                   (m_DeviceVM.MinCircumferenceMM), (m_DeviceVM.MaxCircumferenceMM),
                                                   (m_ArrangerVM.Length), (m_DeviceVM.MinScreenLengthMM), (m_DeviceVM.MaxScreenLengthMM),
                                                   (m_DeviceVM.LeftScreenOffsetMM),(m_DeviceVM.RightScreenOffsetMM),
                                                    m_ArrangerVM.CAMOutputModule, m_ArrangerVM.ArrangerItf, false,
                                                    m_DeviceVM.IsServiceAccess, m_ArrangerVM.IsEndless, m_DeviceSettingsVM.IsPowerAdjustable,
                                                    m_ArrangerVM.GetDeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support);
                m_boVMDisposed = false;
                m_JobWizardViewModel.RequestClose += OnViewModelRequestClose;

                InitializeComponent();

                this.DataContext = m_JobWizardViewModel;
            }
        }

        public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // PreClose runs before Dispose. Both run on every navigation away, and the flag tells
            // the next OnNavigatedTo to build a new view model.
            m_JobWizardViewModel.PreClose();
            m_JobWizardViewModel.Dispose();
            m_boVMDisposed = true;

            // check for new circumference list and new screen length list
            m_DeviceVM.CheckForAvailableCircumferencesAndScreenLengths();
        }

        #endregion
    }
}
