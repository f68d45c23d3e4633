/*
 * Page for editing laser power settings, bound to the device settings view model. Navigation into
 * the page can arrive before the page has loaded. For that reason, reading the parameters and
 * starting the laser status timer are deferred to the Loaded handler, which two flags coordinate
 * with the navigation hooks. Leaving the page stops the timer and writes the parameters back. Two
 * commands step the channel field within its bounds.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    public partial class LaserPowerSettingsPage : UserControl, GALDEVIO.ModernUI.Windows.IContent
    {
        #region Private_Data

        /// <summary>
        /// Set by the navigation hooks and cleared in Loaded; together they decide whether a load
        /// should read the parameters.
        /// </summary>
        private bool m_boWasNavigatedTo = false;
        private bool m_boWasNavigatedFrom = false;

        private RelayCommand m_IncreaseChannelNrCommand;
        private RelayCommand m_DecreaseChannelNrCommand;

        #endregion Private_Data

        public LaserPowerSettingsPage()
        {
            InitializeComponent();

            OutputWPFDlg pMainApp = (Application.Current.MainWindow as OutputWPFDlg);
            this.DataContext = pMainApp.GetDeviceSettingsVM();

            // Copied once at construction; this auto-property raises no change notification.
            IsServiceAccess = pMainApp.GetDeviceSettingsVM().IsServiceAccess;

            // These two buttons get the page itself as data context, so their bindings resolve
            // against this page's command properties instead of the view model.
            Button_ChannelSpinnerIncrease.DataContext = this;
            Button_ChannelSpinnerDecrease.DataContext = this;

            // Is called after OnNavigatedTo
            this.Loaded += LaserPowerSettingsPage_Loaded;

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        void LaserPowerSettingsPage_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            bool isInDesignMode =
               System.ComponentModel.DesignerProperties.GetIsInDesignMode(this);
            // The designer has no OutputWPFDlg main window, so the handler stops before doing any
            // device work.
            if (isInDesignMode)
            {
                return;
            }

            // OnNavigatedTo is called before page loaded event -> 
            // page usually has to be loaded before reading params
            if (m_boWasNavigatedTo || !m_boWasNavigatedFrom)
            {
                // Trace of the flag cases: on a first load both flags are false, so the page
                // reads; after OnNavigatedTo the "to" flag is true, so it reads. A reload after
                // OnNavigatedFrom with no new OnNavigatedTo has "to" false and "from" true, so the
                // read is skipped.
                OutputWPFDlg pMainApp = (Application.Current.MainWindow as OutputWPFDlg);
                if (pMainApp != null)
                {
                    pMainApp.GetDeviceSettingsVM().ReadLaserPowerParameters();
                    pMainApp.GetDeviceSettingsVM().StartLaserStatusSPSTimer();
                }
            }
            // Cleared so that a later Loaded needs a fresh navigation, or a cleared "from" flag,
            // before it reads again.
            m_boWasNavigatedTo = false;

            // Once this load has seen the "from" state, clearing it lets the next load read again.
            if (m_boWasNavigatedFrom)
            {
                m_boWasNavigatedFrom = false;
            }
        }

        public bool IsServiceAccess
        {
            get;
            set;
        }

        public ICommand IncreaseChannelNrCommand
        {
            get
            {
                // Created lazily on first access; every later get returns the same instance.
                if (m_IncreaseChannelNrCommand == null)
                {
                    m_IncreaseChannelNrCommand =
                       new RelayCommand(IncreaseChannelNr);
                }
                return m_IncreaseChannelNrCommand;
            }
        }

        private void IncreaseChannelNr()
        {
            // Clamped to the field's Max; for example, Value 8 with Max 8 stays 8.
            IntField_ChannelNr.Value =
               Math.Min(IntField_ChannelNr.Value + 1, IntField_ChannelNr.Max);
        }

        public ICommand DecreaseChannelNrCommand
        {
            get
            {
                if (m_DecreaseChannelNrCommand == null)
                {
                    m_DecreaseChannelNrCommand =
                       new RelayCommand(DecreaseChannelNr);
                }
                return m_DecreaseChannelNrCommand;
            }
        }

        private void DecreaseChannelNr()
        {
            // The lower bound is a fixed 1, not a minimum taken from the field; Value 1 stays 1.
            IntField_ChannelNr.Value =
               Math.Max(IntField_ChannelNr.Value - 1, 1);
        }

        public void OnFragmentNavigation(GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
        }

        /// <summary>
        /// Stops the status timer started in Loaded, so it runs only while this page is shown, and
        /// writes the page's values (it has no apply of its own).
        /// </summary>
        public void OnNavigatedFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            // Set first, so that a Loaded event arriving without a new OnNavigatedTo skips the
            // read.
            m_boWasNavigatedFrom = true;

            OutputWPFDlg pMainApp = (Application.Current.MainWindow as OutputWPFDlg);
            if (pMainApp != null)
            {
                pMainApp.GetDeviceSettingsVM().StopLaserStatusSPSTimer();
                pMainApp.GetDeviceSettingsVM().WriteLaserPowerParameters();
            }
        }

        public void OnNavigatedTo(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            // OnNavigatedTo of new page is called before OnNavigatedFrom of old page !
            m_boWasNavigatedTo = true;
            // Clearing the "from" flag means the next Loaded always reads after a return to this
            // page, even if the page had been left before.
            m_boWasNavigatedFrom = false;
        }

        public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }
    }
}
