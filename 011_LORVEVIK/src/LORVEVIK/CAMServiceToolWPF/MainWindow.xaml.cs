/*
 * Creates the device control server, wraps it in a CAMServiceToolVM that becomes the DataContext,
 * builds the menu from the pages the view model offers, opens the General page and then starts the
 * hardware polling. The menu is rebuilt whenever the view model raises RebuildMenu. Navigation is
 * mapped back from ContentSource to an ESPage through GetPageUri, so the view model always polls
 * for the page on screen. Any failure while starting is shown in an error dialog and leaves the
 * view model null. Closing the window disposes the view model.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// Main window: a menu of the service pages the device offers. Its DataContext is the
    /// CAMServiceToolVM, which the pages reach through GetCAMServiceToolVM() or the window's
    /// DataContext.
    /// </summary>
    public partial class MainWindow : ModernWindow
    {
        /// <summary>
        /// Stays null when the constructor failed before it was assigned; OnPropertyChanged and
        /// ModernWindow_Closed check for that.
        /// </summary>
        private CAMServiceToolVM m_CAMServiceToolVM;

        public MainWindow()
        {
            InitializeComponent();
            try
            {
                // The device control server is its registered COM class, else (no machine software
                // installed) the emulating stand-in (stubs/DeviceCtrlSvr). The emulation mode is the
                // one the machine software keeps in its registry settings.
                DeviceCtrlSvrLib.CAMDeviceControl pCAMDeviceCtrl = (DeviceCtrlSvrLib.CAMDeviceControl)Activator.CreateInstance(Type.GetTypeFromProgID("DeviceCtrlSvr.CAMDeviceControl") ?? typeof(DeviceCtrlSvr.CAMDeviceControlEmulation));
                // Every emulation mode other than EmulationMode_NoEmulation counts as emulation.
                // The view model constructor already reads the hardware info and the device
                // configuration, so AvailablePages is ready for the BuildMenu call below.
                m_CAMServiceToolVM = new CAMServiceToolVM(pCAMDeviceCtrl, GetEmulationMode() != RegistryModuleLib._EEmulationMode.EmulationMode_NoEmulation);
                DataContext = m_CAMServiceToolVM;
                // A later NotifyRebuildMenu reloads the configuration first, so the rebuilt menu
                // follows it, e.g. the Axis page appears once an X or Z axis is enabled.
                m_CAMServiceToolVM.RebuildMenu += (s, e) => BuildMenu();
                BuildMenu();
                // Setting ContentSource runs OnPropertyChanged below, which sets ActivePage and so
                // triggers the view model's one-time configuration load.
                ContentSource = GetPageUri(ESPage.Page_General);
                // Started last and on the UI thread, because the timer posts its ticks to the
                // dispatcher of the calling thread.
                m_CAMServiceToolVM.StartUpdateTimer();
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        public CAMServiceToolVM GetCAMServiceToolVM()
        {
            return m_CAMServiceToolVM;
        }

        /// <summary>
        /// The emulation mode of the registry settings (EmulationMode_NoEmulation: real device).
        /// </summary>
        private static RegistryModuleLib._EEmulationMode GetEmulationMode()
        {
            RegistryModuleLib.IGeneralSettings pIGenSettings = null;
            try
            {
                // The settings object is released in finally even when this or the query throws;
                // the exception reaches the constructor's catch.
                ArionGlobals.DllGetArionRegistry(ref pIGenSettings, false);
                RegistryModuleLib._EEmulationMode eMode;
                (pIGenSettings as RegistryModuleLib.ICAMSettings).GetEmulationMode(out eMode);
                return eMode;
            }
            finally
            {
                if (pIGenSettings != null)
                    Marshal.ReleaseComObject(pIGenSettings);
            }
        }

        /// <summary>
        /// One group for the service pages of the device, one for the logging history.
        /// </summary>
        private void BuildMenu()
        {
            LinkGroup groupSSC = new LinkGroup { DisplayName = "Service" };
            LinkGroup groupLogging = new LinkGroup { DisplayName = "Logging" };
            // Links keep the AvailablePages order; only LoggingHistory goes to the Logging group.
            foreach (ESPage ePage in m_CAMServiceToolVM.AvailablePages)
            {
                Link link = new Link { DisplayName = GetPageName(ePage), Source = GetPageUri(ePage) };
                if (ePage == ESPage.Page_LoggingHistory)
                    groupLogging.Links.Add(link);
                else
                    groupSSC.Links.Add(link);
            }
            // Clearing first makes a rebuild replace the groups instead of appending a second set.
            MenuLinkGroups.Clear();
            MenuLinkGroups.Add(groupSSC);
            MenuLinkGroups.Add(groupLogging);
        }

        private static string GetPageName(ESPage u_ePage)
        {
            switch (u_ePage)
            {
                case ESPage.Page_DrumEVRARIA: return "Drum/EVRARIA";
                case ESPage.Page_DeviceConfig: return "Device config";
                case ESPage.Page_AMUOutput: return "AMU output";
                case ESPage.Page_ScopeMeasurement: return "Scope";
                case ESPage.Page_SafetyPLCIO: return "Safety PLC IO";
                case ESPage.Page_SK550PInfo: return "SK550P";
                case ESPage.Page_LoggingHistory: return "History";
                // Pages not listed show their enum name without the prefix, e.g. Page_UCB gives
                // "UCB".
                default: return u_ePage.ToString().Substring("Page_".Length);
            }
        }

        private static Uri GetPageUri(ESPage u_ePage)
        {
            string strPage;
            switch (u_ePage)
            {
                case ESPage.Page_UCB: strPage = "UCBPage"; break;
                case ESPage.Page_IO: strPage = "IOPage"; break;
                case ESPage.Page_DrumEVRARIA: strPage = "DrumEVRARIAPage"; break;
                case ESPage.Page_Axis: strPage = "AxisPage"; break;
                case ESPage.Page_DeviceConfig: strPage = "DeviceConfigPage"; break;
                case ESPage.Page_AMUOutput: strPage = "AMUOutputPage"; break;
                case ESPage.Page_ScopeMeasurement: strPage = "ScopeMeasurementPage"; break;
                case ESPage.Page_SafetyPLCIO: strPage = "SafetyPLCIOPage"; break;
                case ESPage.Page_SK550PInfo: strPage = "SK550PInfoPage"; break;
                case ESPage.Page_LoggingHistory: strPage = "LoggingHistory"; break;
                // Page_General and every page not listed open General.xaml.
                default: strPage = "General"; break;
            }
            // E.g. Page_Axis gives "/Views/AxisPage.xaml"; OnPropertyChanged compares against
            // these same URIs, so both depend on this one mapping.
            return new Uri("/Views/" + strPage + ".xaml", UriKind.Relative);
        }

        /// <summary>
        /// The page shown follows ContentSource; the view model polls for that page.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ContentSourceProperty && m_CAMServiceToolVM != null && e.NewValue != null)
            {
                // Reverse lookup: the first enum value whose URI equals the new source wins, so
                // for General.xaml it is the first of the values that fall back to it. A source
                // built elsewhere matches nothing and leaves ActivePage unchanged.
                foreach (ESPage ePage in Enum.GetValues(typeof(ESPage)))
                {
                    if (GetPageUri(ePage).Equals(e.NewValue))
                    {
                        m_CAMServiceToolVM.ActivePage = ePage;
                        break;
                    }
                }
            }
        }

        private void ModernWindow_Closed(object sender, EventArgs e)
        {
            // Stops the polling timer and calls OnClosing on each page view model that was
            // created.
            if (m_CAMServiceToolVM != null)
                m_CAMServiceToolVM.Dispose();
        }
    }
}
