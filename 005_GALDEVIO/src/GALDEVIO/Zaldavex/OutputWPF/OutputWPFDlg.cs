/*
 * Hosts the main output window for a native caller and builds its navigation menu from a resource
 * collection of link groups, filtered by device, retainer, policy and job-editor state read from
 * four view models. The constructor sets up application globals, applies the theme, font and
 * accent color stored in the registry, and fills the menu with empty copies of the resource
 * groups. SetViewModels then wires events between the view models and to this window, stores them,
 * and runs the first menu build. Any view model that raises RebuildMenuEvent triggers a later
 * rebuild. ShowOutputWPFDlg reads the arranger view model, so SetViewModels must run before it;
 * closing lets each view model veto and saves the appearance back to the registry.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.BasicCLRLib.RegistryWPF;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using GALDEVIO.Zaldavex.OutputWPF.View;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using CAMInterOpLib;
using CAMDeviceLib;
using _EPrintformMeasurementMode = CAMInterOpLib._EPrintformMeasurementMode;
using _EOutputTechnologyType = CAMDeviceLib._EOutputTechnologyType;
using _EDeviceTypeID = CAMDeviceLib._EDeviceTypeID;
using ArionInterOpTypesLib;
using Presentation = GALDEVIO.ModernUI.Presentation;

namespace GALDEVIO.Zaldavex.OutputWPF
{
    /// <summary>
    /// Interaction logic for OutputWPFDlg.xaml
    /// </summary>
    public partial class OutputWPFDlg : ModernWindow, INotifyPropertyChanged
    {
        #region Data Mambers

        /// <summary>
        /// Set to this window by SetAvailableLinkGroup, which the constructor calls, and again by
        /// UpdateVisibleMenuLinks and IsPageAvailable. SelectPage, SelectTitlePage and the
        /// job-active handler read it without setting it.
        /// </summary>
        private ModernWindow m_MainWindow;
        /// <summary>
        /// Copied from DeviceVM in SetViewModels. It feeds the Pending page rule and makes
        /// DetailsPageAsDefaultAfterOpen return false.
        /// </summary>
        private bool m_boIsSmartDevice;
        /// <summary>
        /// Raw value stored by the DetailsPageAsDefaultAfterOpen setter; the getter also folds in
        /// job-editor and smart-device state.
        /// </summary>
        private bool m_boUseDetailsPageAsDefaultAfterOpen;
        /// <summary>
        /// Parent window rectangle in device pixels, filled only when ShowOutputWPFDlg receives a
        /// non-zero parent handle. Otherwise it stays all zero, and OnSourceInitialized then clamps
        /// Left and Top to 0.
        /// </summary>
        private Rect m_ParentRect;
        /// <summary>
        /// Set only in Window_Closed and read by IsClosed and IsDlgClosed.
        /// </summary>
        private bool m_boIsclosed;
        /// <summary>
        /// Set by CloseOutputWPFDlg so that Window_Closing skips the user confirmation; the view
        /// model vetoes still apply.
        /// </summary>
        private bool m_boForceClosing;

        /// <summary>
        /// These view models are null until SetViewModels stores them, so code that reads them must
        /// run after that call.
        /// </summary>
        DeviceVM m_DeviceVM;
        DeviceSettingsVM m_DeviceSettingsVM;
        ArrangerVM m_ArrangerVM;
        JobStatusVM m_JobStatusVM;
        SettingsAppearanceViewModel m_AppearanceVM;

        /// <summary>
        /// Gate for UpdateVisibleMenuLinks. Until it is true, rebuild requests do nothing because
        /// the view models are not yet stored.
        /// </summary>
        private bool m_boViewModelsAreSet;
        /// <summary>
        /// Flags passed to SetViewModels. They feed the StartMessage, TestPrint and Analyze3D
        /// visibility rules.
        /// </summary>
        private bool m_boIsAutoRelCalAllowed;
        private bool m_boIs3DAnalyseAllowed;
        /// <summary>
        /// The full set of groups and links from the "AvailableLinkGroup" resource, in resource
        /// order. Menu groups are copies that hold only a display name and a main page, while the
        /// links inserted into them are the instances from this collection.
        /// </summary>
        private LinkGroupCollection m_AvailableLinkGroupOfView;
        /// <summary>
        /// Together with m_boPreventStateChange, this restores the last window state when the
        /// window becomes visible again; see the ModernWindow_* handlers.
        /// </summary>
        private WindowState m_eLastWindowState;
        private bool m_boPreventStateChange;

        #endregion

        #region Initialization

        // output wpf dialog 
        public OutputWPFDlg(bool u_boIsSmartGUI)
        {
            // Any failure during construction is rethrown through ZaldavexExceptions as its SPA
            // exception form.
            try
            {
                // Needs Application.Current to exist; this window becomes the application's main
                // window.
                Application.Current.MainWindow = this;
                // Relative resource URIs resolve against Application.ResourceAssembly, so this
                // assembly is supplied when none is set.
                if (Application.ResourceAssembly == null)
                {
                    Application.ResourceAssembly = typeof(OutputWPFDlg).Assembly;
                }
                // Without a synchronization context, async continuations would not return to the
                // dispatcher thread. This installs one that posts to the application dispatcher.
                if (System.Threading.SynchronizationContext.Current == null)
                {
                    System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext(Application.Current.Dispatcher));
                }

                // set theme, font and accent color
                m_AppearanceVM = new SettingsAppearanceViewModel();
                // Reads the stored appearance before the XAML controls are created by
                // InitializeComponent.
                GetThemeFontAndAccents(u_boIsSmartGUI);

                // init UI components
                this.InitializeComponent();

                // link group list
                this.SetAvailableLinkGroup(this.FindResource("AvailableLinkGroup") as LinkGroupCollection);
            }
            
            catch (Exception e)
            {
                // The window is not usable after this point; callers receive the converted
                // exception.
                ZaldavexExceptions.ThrowExceptionAsSPAException(e);
            }
        }

        /// <summary>
        /// Select a page using MainPage and SubPage
        /// </summary>
        /// <param name="u_boSetLastPage">If True the last (activated) after resume the first page will be selected</param>
        /// <param name="u_eMainPageDefault">If u_boSetLastPage was set to False this MainPage will be selected after resume</param>
        /// <param name="u_eSubPageDefault">If u_boSetLastPage was set to False this SubPage will be selected after resume</param>
        public void SelectPage(bool u_boSetLastPage, Presentation.EMainPage u_eMainPageDefault, Presentation.ESubPage u_eSubPageDefault)
        {
            // The last-page path navigates the ContentFrame from the window template back one
            // step. If that frame is not found, the flag is cleared and the default main and sub
            // page search below runs instead.
            if (u_boSetLastPage)
            {
                var contentFrame = m_MainWindow.Template.FindName("ContentFrame", m_MainWindow) as ModernFrame; 
                if (contentFrame != null)
                {
                    contentFrame.BrowseBack();
                    return;
                }
                u_boSetLastPage = false;
            }
            if(u_boSetLastPage == false)
            {
                // Searches menu groups, then links, and navigates to the first link matching both
                // pages. If no visible link matches, for example because the page was filtered
                // out, the content source is left unchanged.
                foreach (Presentation.LinkGroup linkGroup in m_MainWindow.MenuLinkGroups)
                {
                    foreach (Presentation.Link aLink in linkGroup.Links)
                    {
                        if (aLink.MainPage == u_eMainPageDefault && aLink.SubPage == u_eSubPageDefault)
                        {
                            m_MainWindow.ContentSource = aLink.Source;
                            return;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Select a title page using the SubPage
        /// </summary>
        /// <param name="u_eTitlePage">SubPage</param>
        public void SelectTitlePage(Presentation.ESubPage u_eTitlePage)
        {
            // Only the SubPage is compared. The first matching title link wins, and the content
            // stays unchanged when none matches.
            foreach (Presentation.Link aTitleLink in m_MainWindow.TitleLinks)
            {
                if (aTitleLink.SubPage == u_eTitlePage)
                {
                    m_MainWindow.ContentSource = aTitleLink.Source;
                    return;
                }
            }
        }

        /// <summary>
        /// Update visible menu entrys using conditions given by launcher plugin
        /// </summary>
        private void UpdateVisibleMenuLinks()
        {
            m_MainWindow = this;
            // Returns early until SetViewModels has stored the view models, so rebuild events
            // raised during wiring are ignored.
            if (m_MainWindow == null || !m_boViewModelsAreSet)
            {
                return;
            }

            // Visibility flags indexed by the ESubPage value cast to int, so every sub page value
            // used in the menu must be below 30. Every entry starts true, so a sub page without a
            // rule below stays visible.
            bool[] Visible = new bool[30];
            for (int i = 0; i < Visible.Length; i++)
            {
                Visible[i] = true;
            }

            bool boCancelAnalysis = false;
            // The retainer number is 0 without a valid retainer. Retainer settings are read only
            // for a valid, non-zero retainer; otherwise the defaults None and false apply.
            int nRetainerNr = GetArrangerVM().ValidRetainer ? GetArrangerVM().CurrentRetainerNr : 0;
            _EPrintformMeasurementMode eMeasurementPrintFormMode = GetArrangerVM().ValidRetainer && nRetainerNr != 0 ? m_DeviceSettingsVM.GetRetainerSettings(nRetainerNr).MeasurementPrintFormMode : _EPrintformMeasurementMode.PrintformMeasurementMode_None;
            bool boSupportsStripping = GetArrangerVM().ValidRetainer && nRetainerNr != 0 ? m_DeviceSettingsVM.GetRetainerSettings(nRetainerNr).SupportsStripping : false;
            // StartMessage is only considered for a valid retainer on a device with
            // SupportsAnalog. It appears when auto rel cal is not allowed or the retainer has no
            // measurement mode.
            if (GetArrangerVM().ValidRetainer && m_DeviceSettingsVM.SupportsAnalog)
            {
                boCancelAnalysis = !m_boIsAutoRelCalAllowed || eMeasurementPrintFormMode == _EPrintformMeasurementMode.PrintformMeasurementMode_None;
            }

            // In job editor mode, the Job page and most device and settings pages below are
            // hidden.
            Visible[(int)Presentation.ESubPage.ESubPage_Job] = !GetArrangerVM().IsJobEditor;
            Visible[(int)Presentation.ESubPage.ESubPage_Folder] = GetArrangerVM().OptionDialogNeccessary;
            // Archive needs a textile-industry endless device, and either job creation not
            // forbidden or no policies defined.
            Visible[(int)Presentation.ESubPage.ESubPage_Archive] = (!m_DeviceSettingsVM.GetPolicySettings.NoCreateJob || !m_DeviceSettingsVM.GetPolicySettings.PoliciesDefined) && GetDeviceVM().IsTextileIndustry && GetDeviceVM().IsEndless;
            // && binds tighter than ||, so this reads (not smart and job creation allowed) or job
            // editor or not load-only-from-pending or no policies. For example, a smart device
            // with policies defined and LoadOnlyFromPendingList set shows Pending only in job
            // editor mode.
            Visible[(int)Presentation.ESubPage.ESubPage_Pending] = (!m_boIsSmartDevice && !m_DeviceSettingsVM.GetPolicySettings.NoCreateJob || GetArrangerVM().IsJobEditor || !m_DeviceSettingsVM.GetPolicySettings.LoadOnlyFromPendingList || !m_DeviceSettingsVM.GetPolicySettings.PoliciesDefined);
            // SaveJob needs at least one object in EngrObjList, and either saving not forbidden by
            // policy or job editor mode. EditJob needs only the objects.
            Visible[(int)Presentation.ESubPage.ESubPage_SaveJob] = (GetArrangerVM().EngrObjList.Count > 0) && (!m_DeviceSettingsVM.GetPolicySettings.NoSaveJob || GetArrangerVM().IsJobEditor);
            Visible[(int)Presentation.ESubPage.ESubPage_EditJob] = (GetArrangerVM().EngrObjList.Count > 0);
            Visible[(int)Presentation.ESubPage.ESubPage_AnalyzePDF] = (GetArrangerVM().ValidRetainer);

            Visible[(int)Presentation.ESubPage.ESubPage_LoadPrintformFromPC] = !GetArrangerVM().IsJobEditor;

            Visible[(int)Presentation.ESubPage.ESubPage_AxisZ] = GetDeviceVM().AxisZAvailable && !GetArrangerVM().IsJobEditor;
            // The advanced Z page also needs AxisZ_Type equal to 3 and service access.
            Visible[(int)Presentation.ESubPage.ESubPage_AxisZAdvanced] = GetDeviceVM().AxisZAvailable && m_DeviceSettingsVM.GetConfiguration.AxisZ_Type == 3 && !GetArrangerVM().IsJobEditor && m_DeviceVM.IsServiceAccess;


            // ImageCut needs a valid retainer, no job editor and privileged access, plus either 2
            // to 6 channels or parallel channels. For OutputTechnologyType_LEX or _DLX it also
            // needs service access. For example, 4 non-parallel channels on DLX show the page only
            // with service access; 1 non-parallel channel never shows it.
            Visible[(int)Presentation.ESubPage.ESubPage_ImageCut] = GetArrangerVM().ValidRetainer &&
                !GetArrangerVM().IsJobEditor &&
                m_DeviceVM.IsPrivilegedUserAccess &&
                (((m_DeviceSettingsVM.GetChannelParameters.NrOfChannels > 1) && 
                 (m_DeviceSettingsVM.GetChannelParameters.NrOfChannels <= 6)) ||
                 m_DeviceSettingsVM.GetChannelParameters.IsParallel) &&
                ((m_DeviceSettingsVM.OutputTechnology == _EOutputTechnologyType.OutputTechnologyType_LEX || m_DeviceSettingsVM.OutputTechnology == _EOutputTechnologyType.OutputTechnologyType_DLX) ? m_DeviceVM.IsServiceAccess : true);
            
            // UVLampTest is limited to DLX output technology. Without VariLEX it always shows
            // outside job editor mode; with VariLEX it also needs HasOnflyUVExposer and service
            // access.
            Visible[(int)Presentation.ESubPage.ESubPage_UVLampTest] = !GetArrangerVM().IsJobEditor && (m_DeviceSettingsVM.OutputTechnology == _EOutputTechnologyType.OutputTechnologyType_DLX) && ((m_DeviceSettingsVM.IsVariLEX == false) || (m_DeviceSettingsVM.IsVariLEX == true && m_DeviceSettingsVM.GetConfiguration.HasOnflyUVExposer && m_DeviceVM.IsServiceAccess));
            Visible[(int)Presentation.ESubPage.ESubPage_FocusWizard] = GetArrangerVM().ValidRetainer && GetDeviceVM().FocusWizardSupported && !GetArrangerVM().IsJobEditor;
            // ClampingForceTest needs an endless device whose current retainer supports stripping.
            Visible[(int)Presentation.ESubPage.ESubPage_ClampingForceTest] = GetArrangerVM().ValidRetainer && GetDeviceVM().IsEndless && boSupportsStripping && !GetArrangerVM().IsJobEditor;
            Visible[(int)Presentation.ESubPage.ESubPage_StartMessage] = boCancelAnalysis && !GetArrangerVM().IsJobEditor;

            // Outside job editor mode, exactly one of SettingsDevice and SettingsUnit is visible,
            // chosen by service access.
            Visible[(int)Presentation.ESubPage.ESubPage_SettingsDevice] = GetDeviceVM().IsServiceAccess && !GetArrangerVM().IsJobEditor;
            Visible[(int)Presentation.ESubPage.ESubPage_SettingsUnit] = (!GetDeviceVM().IsServiceAccess && !GetArrangerVM().IsJobEditor);

            Visible[(int)Presentation.ESubPage.ESubPage_SettingsIRDryingCalibration] = m_DeviceSettingsVM.GetConfiguration.SupportsSuction && !GetArrangerVM().IsJobEditor;
            Visible[(int)Presentation.ESubPage.ESubPage_SettingsUserDefinedSettings] = GetDeviceVM().IsServiceAccess && !GetArrangerVM().IsJobEditor;
            Visible[(int)Presentation.ESubPage.ESubPage_SettingsDeviceGraph] = m_DeviceSettingsVM.GetConfiguration.SupportsDeviceGraph && !GetArrangerVM().IsJobEditor;
            Visible[(int)Presentation.ESubPage.ESubPage_SettingsAppearance] = m_DeviceSettingsVM.GetConfiguration.HasMillingHead && !GetArrangerVM().IsJobEditor;


            // The Analyze pages share these: fixed circumference comes from the current retainer,
            // the Agrios check compares the device type ID, and the Z-axis sensor comes from the
            // configuration.
            bool boIsFixedCircumference = GetArrangerVM().ValidRetainer && nRetainerNr != 0 ? m_DeviceSettingsVM.GetRetainerSettings(nRetainerNr).IsFixedCircumference : false;
            bool boIsAgrios = (m_DeviceSettingsVM.DeviceTypeID == _EDeviceTypeID.DeviceTypeID_Agrios52XX);
            bool boIsAxisZ = m_DeviceSettingsVM.GetConfiguration.AxisZ_SupportsSensor;

            // Analyze excludes fixed-circumference retainers and needs a measurement mode other
            // than None.
            Visible[(int)Presentation.ESubPage.ESubPage_Analyze] = (GetArrangerVM().ValidRetainer && !boIsFixedCircumference) && boIsAxisZ && (eMeasurementPrintFormMode != _EPrintformMeasurementMode.PrintformMeasurementMode_None);

            // Analyze3D needs Auto measurement mode, and either 3D analysis allowed by
            // SetViewModels or an Agrios52XX device.
            Visible[(int)Presentation.ESubPage.ESubPage_Analyze3D] = GetArrangerVM().ValidRetainer && boIsAxisZ && eMeasurementPrintFormMode == _EPrintformMeasurementMode.PrintformMeasurementMode_Auto && (m_boIs3DAnalyseAllowed || boIsAgrios);

            // BowAdmission also needs a valid analyzed printform from DeviceVM. Its result is
            // copied to ArrangerVM.Analyzed3DPrintformValid below.
            Visible[(int)Presentation.ESubPage.ESubPage_SettingsBowAdmission] = GetArrangerVM().ValidRetainer && boIsAxisZ && m_DeviceVM.AnalyzedPrintformValid &&
                eMeasurementPrintFormMode == _EPrintformMeasurementMode.PrintformMeasurementMode_Auto;

            Visible[(int)Presentation.ESubPage.ESubPage_SettingsTestPrint] = GetArrangerVM().ValidRetainer && boIsAxisZ &&
                eMeasurementPrintFormMode != _EPrintformMeasurementMode.PrintformMeasurementMode_None && m_boIsAutoRelCalAllowed;

            // update menu entrys on aktual settings
            GetArrangerVM().Analyzed3DPrintformValid = Visible[(int)Presentation.ESubPage.ESubPage_SettingsBowAdmission];
            // The removal pass drops the Analyze group as a whole when sensor, retainer or
            // measurement mode is missing, or in job editor mode. It drops the Pending group in
            // job editor mode. Every other group loses its hidden links.
            for (int i = 0; i < m_MainWindow.MenuLinkGroups.Count; i++)
            {
                if ((m_MainWindow.MenuLinkGroups[i].MainPage == Presentation.EMainPage.EMainPage_Analyze && (!(m_DeviceSettingsVM.GetConfiguration.AxisZ_SupportsSensor ) || !GetArrangerVM().ValidRetainer || eMeasurementPrintFormMode == _EPrintformMeasurementMode.PrintformMeasurementMode_None || GetArrangerVM().IsJobEditor)) ||
                m_MainWindow.MenuLinkGroups[i].MainPage == Presentation.EMainPage.EMainPage_Pending && GetArrangerVM().IsJobEditor)
                {
                    m_MainWindow.MenuLinkGroups.RemoveAt(i);
                    // Steps the index back after RemoveAt, so the element that shifted into this
                    // slot is not skipped.
                    i--;
                }
                else
                {
                    for (int j = 0; j < m_MainWindow.MenuLinkGroups[i].Links.Count; j++)
                    {
                        if (Visible[(int)m_MainWindow.MenuLinkGroups[i].Links[j].SubPage] == false)
                        {
                            m_MainWindow.MenuLinkGroups[i].Links.RemoveAt(j);
                            // Same step-back, for the link list of the current group.
                            j--;
                        }
                    }
                }
            }

            // Records which of the two removable groups survived the removal pass, so they can be
            // re-added when their conditions hold again.
            bool boHasAnalysisPage = false;
            bool boHasPendingPage = false;
            for (int i = 0; i < m_MainWindow.MenuLinkGroups.Count; i++)
            {
                if (m_MainWindow.MenuLinkGroups[i].MainPage == Presentation.EMainPage.EMainPage_Pending)
                {
                    boHasPendingPage = true;
                }
                if (m_MainWindow.MenuLinkGroups[i].MainPage == Presentation.EMainPage.EMainPage_Analyze)
                {
                    boHasAnalysisPage = true;
                }
            }

            // Re-adds an empty Pending group outside job editor mode. It is appended at the end of
            // the menu, not at its resource position, and its links come from the insert pass
            // below.
            if (!boHasPendingPage && !GetArrangerVM().IsJobEditor)
            {
                for (int i = 0; i < m_AvailableLinkGroupOfView.Count; i++)
                {
                    if (m_AvailableLinkGroupOfView[i].MainPage == Presentation.EMainPage.EMainPage_Pending)
                    {
                        m_MainWindow.MenuLinkGroups.Add(new Presentation.LinkGroup
                        {
                            DisplayName = m_AvailableLinkGroupOfView[i].DisplayName,
                            MainPage = m_AvailableLinkGroupOfView[i].MainPage
                        });
                    }
                }
            }

            if (!boHasAnalysisPage)
            {
                // Uses the same conditions under which the removal pass keeps the Analyze group,
                // so the group returns once sensor, retainer and measurement mode allow it.
                if (boIsAxisZ && GetArrangerVM().ValidRetainer && eMeasurementPrintFormMode != _EPrintformMeasurementMode.PrintformMeasurementMode_None && !GetArrangerVM().IsJobEditor)
                {
                    for (int i = 0; i < m_AvailableLinkGroupOfView.Count; i++)
                    {
                        if (m_AvailableLinkGroupOfView[i].MainPage == Presentation.EMainPage.EMainPage_Analyze)
                        {
                            m_MainWindow.MenuLinkGroups.Add(new Presentation.LinkGroup
                            {
                                DisplayName = m_AvailableLinkGroupOfView[i].DisplayName,
                                MainPage = m_AvailableLinkGroupOfView[i].MainPage
                            });
                        }
                    }
                }
            }

            // Insert pass. Links are inserted at the count of visible available links before them,
            // which keeps the resource order. Example: available A, B, C are all visible and the
            // menu holds A, C. At B the counter is 1, so B goes to index 1, giving A, B, C. The
            // lookup runs only while the menu holds any group.
            for (int i = 0; i < m_AvailableLinkGroupOfView.Count; i++)
            {
                // The counter and target index are reset for each resource group. The counter
                // counts only visible resource links of this group.
                int nIndexCounter = 0;
                int nIndex = -1;
                if (m_MainWindow.MenuLinkGroups.Count > 0)
                {
                    // find index of group with same mainpage
                    for (int j = 0; j < m_MainWindow.MenuLinkGroups.Count; j++)
                    {
                        if (m_MainWindow.MenuLinkGroups[j].MainPage == m_AvailableLinkGroupOfView[i].MainPage)
                        {
                            nIndex = j;
                            break;
                        }
                    }
                }
                // Resource groups missing from the menu are skipped, so links of a removed group
                // are not inserted anywhere.
                if (nIndex != -1)
                {
                    // fill empty Link groups with available Links (sorted)
                    for (int j = 0; j < m_AvailableLinkGroupOfView[i].Links.Count; j++)
                    {
                        // Hidden links are neither inserted nor counted, so they do not shift the
                        // insert position of later links.
                        if (Visible[(int)m_AvailableLinkGroupOfView[i].Links[j].SubPage])
                        {
                            // A link already in the menu is counted but not inserted again, so
                            // repeated rebuilds leave existing links in place.
                            if (!IsPageAvailable(m_AvailableLinkGroupOfView[i].MainPage, m_AvailableLinkGroupOfView[i].Links[j].SubPage))
                            {
                                m_MainWindow.MenuLinkGroups[nIndex].Links.Insert(nIndexCounter, m_AvailableLinkGroupOfView[i].Links[j]);
                            }
                            nIndexCounter++;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Check if the page is a valid page
        /// </summary>
        /// <param name="u_eMainPage">The main page</param>
        /// <param name="u_eSubPage">The sub page</param>
        /// <returns></returns>
        private bool IsPageAvailable(Presentation.EMainPage u_eMainPage, Presentation.ESubPage u_eSubPage)
        {
            m_MainWindow = this;
            if (m_MainWindow != null)
            {
                // Linear scan over all menu groups and links; the result is true only when both
                // the main page and the sub page match.
                foreach (Presentation.LinkGroup linkGroup in m_MainWindow.MenuLinkGroups)
                {
                    foreach (Presentation.Link aLink in linkGroup.Links)
                    {
                        if (aLink.MainPage == u_eMainPage && aLink.SubPage == u_eSubPage)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Sets the available link groups
        /// </summary>
        /// <param name="u_AvailableLinkGroupOfView"></param>
        private void SetAvailableLinkGroup(LinkGroupCollection u_AvailableLinkGroupOfView)
        {
            m_MainWindow = this;
            if (m_MainWindow == null)
            {
                return;
            }
            // The menu is replaced by a new collection of copied groups with no links. Links
            // appear only after UpdateVisibleMenuLinks runs its insert pass.
            m_AvailableLinkGroupOfView = u_AvailableLinkGroupOfView;
            m_MainWindow.MenuLinkGroups = new LinkGroupCollection();
            for (int i = 0; i < m_AvailableLinkGroupOfView.Count; i++)
            {
                m_MainWindow.MenuLinkGroups.Add(new Presentation.LinkGroup
                {
                    DisplayName = m_AvailableLinkGroupOfView[i].DisplayName,
                    MainPage = m_AvailableLinkGroupOfView[i].MainPage
                });
            }
        }

        #endregion Initialization

        /// <summary>
        /// These accessors return null until SetViewModels has run.
        /// </summary>
        public ArrangerVM GetArrangerVM()
        {
            return m_ArrangerVM;
        }

        public JobStatusVM GetJobStatusVM()
        {
            return m_JobStatusVM;
        }

        public DeviceVM GetDeviceVM()
        {
            return m_DeviceVM;
        }

        public DeviceSettingsVM GetDeviceSettingsVM()
        {
            return m_DeviceSettingsVM;
        }

        public SettingsAppearanceViewModel GetAppearanceVM()
        {
            return m_AppearanceVM;
        }

        /// <summary>
        /// Restart the timer for energy saving
        /// </summary>
        private void RestartTimerForEnergySaving()
        {
            // Does nothing until the device view model is set. The preview input handlers call
            // this on every key, mouse or touch press.
            if (m_DeviceVM != null)
            {
                m_DeviceVM.RestartTimerForEnergySaving();
            }
        }
        #region materials definitions
        /// <summary>
        /// Loads the dialog theme, font and accent color from registry
        /// </summary>
        public void GetThemeFontAndAccents(bool u_boIsSmartGUI)
        {
            // Each value is applied only when the registry read gives a non-empty string; a
            // missing value leaves the current appearance as it is.
            ModifyRegistry reg = new ModifyRegistry();
            string sTheme = reg.Read("Theme");
            string sAccentColor = reg.Read("AccentColor");
            string sFont = reg.Read("FontSize");

            if (!string.IsNullOrEmpty(sTheme))
            {
                AppearanceManager.Current.ThemeSource = new Uri(sTheme, UriKind.Relative);
            }
            if (!string.IsNullOrEmpty(sAccentColor))
            {
                // Parses the string written by SetThemeFontAndAccents, which comes from
                // Color.ToString in #AARRGGBB form.
                AppearanceManager.Current.AccentColor = (Color)ColorConverter.ConvertFromString(sAccentColor);
            }
            if (!string.IsNullOrEmpty(sFont))
            {
                // "XLarge" maps to Huge on a smart GUI and to Large otherwise. "Large" maps to
                // Large and "Small" to Small; any other text gives Normal.
                AppearanceManager.Current.FontSize = sFont == "XLarge" & u_boIsSmartGUI ? Presentation.FontSize.Huge : sFont == "Large" || sFont == "XLarge" ? Presentation.FontSize.Large : sFont == "Small" ? Presentation.FontSize.Small : Presentation.FontSize.Normal;
            }
        }


        /// <summary>
        /// Saves the dialog theme, font and accent color
        /// </summary>
        public void SetThemeFontAndAccents(bool u_boIsSmartGUI)
        {
            ModifyRegistry reg = new ModifyRegistry();
            reg.Write("Theme", AppearanceManager.Current.ThemeSource.OriginalString);
            reg.Write("AccentColor", AppearanceManager.Current.AccentColor.ToString());
            // The reverse mapping: Huge on a smart GUI is saved as "XLarge", while Huge on any
            // other GUI and Large are saved as "Large". So a Huge font saved without smart GUI
            // loads back as Large.
            reg.Write("FontSize", AppearanceManager.Current.FontSize == Presentation.FontSize.Huge & u_boIsSmartGUI ? "XLarge" : AppearanceManager.Current.FontSize == Presentation.FontSize.Large || AppearanceManager.Current.FontSize == Presentation.FontSize.Huge ? "Large" : AppearanceManager.Current.FontSize == Presentation.FontSize.Small ? "Small" : "Normal");
        }

        #endregion
        // from C++ only dialog show method 
        public void ShowOutputWPFDlg(bool u_boIsProfessionalGUI, long u_hParentWnd, tagRECT u_rRect)
        {
            try
            {
                // With a parent handle, the RECT edges are turned into position and size. For
                // example, left 100 and right 1380 give X 100 and Width 1280. The window is then
                // hidden from the taskbar and owned by the native window.
                if (u_hParentWnd != 0)
                {
                    m_ParentRect.X = u_rRect.left;
                    m_ParentRect.Width = u_rRect.right - u_rRect.left;
                    m_ParentRect.Y = u_rRect.top;
                    m_ParentRect.Height = u_rRect.bottom - u_rRect.top;
                    WindowState = WindowState.Maximized;
                    ShowInTaskbar = false;

                    System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(this);
                    // Setting Owner on the interop helper makes the native parent window the owner
                    // of this window.
                    wih.Owner = (IntPtr)u_hParentWnd;
                }
                else
                {
                    ShowInTaskbar = true;
                    WindowState = WindowState.Maximized;
                }
                // Records the starting state for the restore logic in the state and visibility
                // handlers.
                m_eLastWindowState = WindowState;
                // Show creates the window handle and raises OnSourceInitialized, which positions
                // the window and attaches the close handlers.
                Show();

                // show start page (application has started)
                SelectPage(false, Presentation.EMainPage.EMainPage_Job,
                    GetArrangerVM().IsJobEditor ? Presentation.ESubPage.ESubPage_EditJob : Presentation.ESubPage.ESubPage_Job);
            }
            catch (Exception e)
            { 
                ZaldavexExceptions.ThrowExceptionAsSPAException(e);
            }
        }

        // closes the output dialog
        public void CloseOutputWPFDlg()
        {
            // Set before Close so Window_Closing skips the abort confirmation; the view models can
            // still cancel.
            m_boForceClosing = true;
            this.Close();
        }

        // returns if the output dialog is closed
        public bool IsClosed()
        {
            return m_boIsclosed;
        }

        /// <summary>
        /// Sets the viewmodells for the dialog, all UI is bound to these models
        /// </summary>
        public void SetViewModels(JobStatusVM u_rJobStatusVM, ArrangerVM u_rArrangerVM, DeviceVM u_rDeviceVM, DeviceSettingsVM u_rDeviceSettingsVM, 
            bool u_boIsAutoRelCalSupported, bool u_boIsPrintASupported)
        {
            // Any failure while wiring is rethrown through ZaldavexExceptions as its SPA exception
            // form.
            try
            {
                // store settings of ViewModel State
                m_boIsAutoRelCalAllowed = u_boIsAutoRelCalSupported;
                m_boIs3DAnalyseAllowed = u_boIsPrintASupported;

                // bind ViewModels

                // JobStatusVM events
                u_rJobStatusVM.JobActiveEvent += new JobStatusVM.UpdateJobActiveHandler(u_rArrangerVM.UpdateJobActiveEventHandler);
                u_rJobStatusVM.MachineActionEvent += new JobStatusVM.UpdateMachineActionActiveHandler(u_rArrangerVM.UpdateMachineActionActiveEventHandler);

                u_rJobStatusVM.JobActiveEvent += new JobStatusVM.UpdateJobActiveHandler(u_rDeviceVM.UpdateJobActiveEventHandler);
                u_rJobStatusVM.MachineActionEvent += new JobStatusVM.UpdateMachineActionActiveHandler(u_rDeviceVM.UpdateMachineActionActiveEventHandler);
                u_rJobStatusVM.JobStartAllowedEvent += new JobStatusVM.UpdateJobStartAllowedHandler(u_rDeviceVM.UpdateJobStartAllowedEventHandler);
                u_rJobStatusVM.JobDonePercentEvent += new JobStatusVM.UpdateJobDonePercentHandler(u_rDeviceVM.UpdateJobDonePercentEventHandler);

                // DeviceVM events
                u_rDeviceVM.HeadPosChangedEvent += new DeviceVM.HeadPosChangedHandler(u_rArrangerVM.HeadPosChangedEventHandler);
                u_rDeviceVM.PrintformMeasurementChangedEvent += new DeviceVM.PrintformMeasurementChangedHandler(u_rArrangerVM.UpdatePrintformMeasurementActiveEventHandler);
                u_rDeviceVM.ServiceAccessChangedEvent += new DeviceVM.ServiceAccessChangedHandler(u_rDeviceSettingsVM.ServiceAccessChangedEventHandler);
                u_rDeviceVM.CoolingTempLabelsChangedEvent += new DeviceVM.CoolingTempLabelsChangedHandler(u_rDeviceSettingsVM.CoolingTempLabelsChangedEventHandler);

                u_rDeviceVM.JobEditorChangedEvent += new DeviceVM.JobEditorChangedHandler(u_rDeviceSettingsVM.IsJobEditorChangedEventHandler);

                // DeviceSettingsVM events
                u_rDeviceSettingsVM.PolicyChangedActionEvent += new DeviceSettingsVM.PolicyChangedActionHandler(u_rArrangerVM.PolicyChangedEventHandler);
                u_rDeviceSettingsVM.ApplicationBusyChangedEvent += new DeviceSettingsVM.ApplicationBusyChangedHandler(u_rDeviceVM.ApplicationBusyChangedEventHandler);

                // Rebuild Menu Handler
                u_rDeviceVM.RebuildMenuEvent += new DeviceVM.RebuildMenuHandler(RebuildMenuEventHandler);
                u_rArrangerVM.RebuildMenuEvent += new ArrangerVM.RebuildMenuHandler(RebuildMenuEventHandler);
                u_rDeviceSettingsVM.RebuildMenuEvent += new DeviceSettingsVM.RebuildMenuHandler(RebuildMenuEventHandler);

                // The window itself listens for job activity to enable or disable navigation.
                u_rJobStatusVM.JobActiveEvent += new JobStatusVM.UpdateJobActiveHandler(UpdateJobActiveEventHandler);
                u_rDeviceSettingsVM.AccessLevelChangedEvent += new DeviceSettingsVM.AccessLevelChangedHandler(u_rDeviceVM.AccessLevelChangedEventHandler);

                u_rDeviceSettingsVM.AccessLevelChangedEvent += new DeviceSettingsVM.AccessLevelChangedHandler(u_rArrangerVM.AccessLevelChangedEventHandler);


                // other bindings
                Binding binding1 = new Binding("MachineActionActive")
                {
                    Source = u_rArrangerVM,
                    Converter = new BoolNegateConverter(),
                    Mode = BindingMode.OneWay
                };

                Binding binding2 = new Binding("JobValidFromArranger");
                binding1.Source = u_rArrangerVM;
                binding1.Mode = BindingMode.OneWay;

                // Set ViewModels
                m_DeviceVM = u_rDeviceVM;
                m_ArrangerVM = u_rArrangerVM;
                m_JobStatusVM = u_rJobStatusVM;
                m_DeviceSettingsVM = u_rDeviceSettingsVM;

                // Copied once here; later changes on the settings view model are not pushed by
                // this method.
                m_DeviceVM.IsSafetyPLCPresent = m_DeviceSettingsVM.IsSafetyPLCPresent;

                u_rArrangerVM.OutputDlgWindow = this;

                // Gives each view model references to its peers; ArrangerVM also received this
                // window just above.
                m_ArrangerVM.SetViewModels(u_rDeviceVM, u_rDeviceSettingsVM);
                m_DeviceVM.SetViewModels(u_rDeviceSettingsVM);
                m_DeviceSettingsVM.SetViewModels(u_rDeviceVM, u_rArrangerVM);

                // XAML bindings without an explicit source resolve against the device view model.
                DataContext = u_rDeviceVM;
                m_boIsSmartDevice = m_DeviceVM.IsSmartDevice;

                // Must be set before UpdateVisibleMenuLinks, which otherwise returns without
                // building the menu.
                m_boViewModelsAreSet = true;

                // update UI aktuating menu
                UpdateVisibleMenuLinks();

                if (m_AppearanceVM != null)
                {
                    // The dark-theme flag is taken from the appearance view model after the
                    // registry theme was applied in the constructor.
                    m_DeviceVM.IsDarkTheme = m_AppearanceVM.IsDarkTheme();
                }
            }
            catch (Exception e)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(e);
            }
        }

        public void GetWindowHandle(out long u_HWND)
        {
            // The handle is zero until the window's native window exists, which first happens
            // during Show.
            System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(this);
            u_HWND = (long)wih.Handle;
        }

        public void ShowPolicyPage()
        {
            // Navigates to the title link whose sub page is PolicyMessage; nothing happens if no
            // title link has it.
            this.SelectTitlePage(Presentation.ESubPage.ESubPage_PolicyMessage);
        }

        public bool IsDlgClosed
        {
            get { return m_boIsclosed; }
        }

        /// <summary>
        /// Returns or sets whether a the details page should be displayed after opening the dialog
        /// </summary>
        public bool DetailsPageAsDefaultAfterOpen
        {
            // A smart device always gives false. Otherwise the getter is true when the stored flag
            // or job editor mode is set.
            get { return (m_boUseDetailsPageAsDefaultAfterOpen || GetArrangerVM().IsJobEditor) && !m_boIsSmartDevice; }
            // In job editor mode the stored value becomes true regardless of the argument, and so
            // it stays true after the editor ends.
            set { m_boUseDetailsPageAsDefaultAfterOpen = GetArrangerVM().IsJobEditor ? true : value; }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // Centers the window over the parent rectangle after converting it from device pixels
            // to device-independent pixels, and clamps to 0. For example, at 100% scaling a parent
            // at X 0 and 1920 wide and a 1000 wide window give Left (1920 - 1000) / 2 = 460.
            int nParentRectX = (int)m_ParentRect.X;
            int nParentRectWidth = (int)m_ParentRect.Width;
            int nParentRectY = (int)m_ParentRect.Y;
            int nParentRectHeight = (int)m_ParentRect.Height;

            System.Windows.Interop.WindowInteropHelper windowInteroperator = new System.Windows.Interop.WindowInteropHelper(this);
            System.Windows.Interop.HwndSource hwndSource = System.Windows.Interop.HwndSource.FromHwnd(windowInteroperator.Handle);
            // Without an HwndSource the method returns before the base call and before the Closing
            // and Closed handlers are attached.
            if (hwndSource == null)
            {
                return ;
            }

            //  transform from device pixels to Device Independent Pixels
            Matrix matrix = hwndSource.CompositionTarget.TransformFromDevice;
            Point ptParentRectSize = matrix.Transform(new Point(nParentRectWidth, nParentRectHeight));
            Point ptParentRectPos = matrix.Transform(new Point(nParentRectX, nParentRectY));

            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Left = Math.Max(ptParentRectPos.X + ((ptParentRectSize.X - ActualWidth) / 2), 0);
            this.Top = Math.Max(ptParentRectPos.Y + ((ptParentRectSize.Y - ActualHeight) / 2), 0);

            base.OnSourceInitialized(e);

            // The close handlers are attached only here, so they exist only once the window source
            // has been initialized.
            this.Closing += Window_Closing;
            this.Closed += Window_Closed;
        }

        /// <summary>
        /// Do things after closing
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            // Marks the window closed first, then lets each view model react, and finally saves
            // the appearance using the settings view model's smart GUI flag.
            m_boIsclosed = true;
            m_ArrangerVM.OnPluginDlgClosed();
            m_DeviceVM.OnPluginDlgClosed();
            m_DeviceSettingsVM.OnPluginDlgClosed();

            SetThemeFontAndAccents(m_DeviceSettingsVM.IsSmartGUI);
        }

        /// <summary>
        /// Do things before closing
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // All three view models are always asked, because the settings view model is called
            // first in the condition below. Any false answer cancels the close.
            bool boArrangerIsReady = m_ArrangerVM.OnPluginDlgClosing();
            bool boDeviceIsReady = m_DeviceVM.OnPluginDlgClosing();

            if (m_DeviceSettingsVM.OnPluginDlgClosing() == false || boDeviceIsReady == false || boArrangerIsReady == false)
            {
                e.Cancel = true;
                return;
            }

            // The abort prompt appears only for a close that is not forced while the arranger
            // still holds objects.
            if (m_boForceClosing == false && m_ArrangerVM != null && m_ArrangerVM.EngrObjList.Count > 0)
            {
                string sMessage = Strings.IDS_ABORTOUTPUT;
                string sInfo = Strings.IDS_ABORTINFO;
                ZaldavexTextMgr.ShowCustomDialog(sMessage, sInfo, (int)(EMessageBoxIcon.MessageboxIconInformation | EMessageBoxIcon.MessageboxButtonsYesNo));
                // Any answer other than Yes cancels the close.
                if (ZaldavexTextMgr.GetResult() != (int)EMessageBoxIcon.MessageboxResultYes)
                {
                    e.Cancel = true;
                    return;
                }
            }

            ((IJobSpooler)m_DeviceVM.GetCAMOutputModule()).EnablePendingListUpdates(0);
            // Reached only after every veto and prompt passed; pending-list updates have just been
            // switched off through IJobSpooler.
            e.Cancel = false;
        }

        /// <summary>
        /// Handle rebuild menu event, fired by view models
        /// </summary>
        /// <param name="sender">The eventsender</param>
        private void RebuildMenuEventHandler(object sender)
        {
            // Errors are shown in an error dialog instead of propagating, so the view model that
            // raised the event keeps running.
            try
            {
                this.UpdateVisibleMenuLinks();
            }
            catch (Exception e)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e));
            }
        }

        /// <summary>
        /// Event handler for update job Active event
        /// Fires when Job is Spooled from launcher or after events from the machine or from ArionView
        /// </summary>
        /// <param name="u_strJobName">Active job name</param>
        /// <param name="u_boJobActive">If true the job is active</param>
        /// <param name="u_boJobAborted">If true the job is aborted</param>
        public void UpdateJobActiveEventHandler(/*[in,out]*/ object sender, /*[in]*/ string u_strJobName, /*[in]*/ bool u_boJobActive, /*[in]*/ bool u_boJobAborted)
        {
            try
            {
                // An active job disables all menu groups, all resource links (which are the same
                // instances shown in the menu) and all title links; an inactive job enables them
                // again.
                foreach (LinkGroup group in m_MainWindow.MenuLinkGroups)
                {
                    group.ItemEnabled = !u_boJobActive;
                }

                foreach (LinkGroup group in m_AvailableLinkGroupOfView)
                {
                    foreach (Link link in group.Links)
                    {
                        link.ItemEnabled = !u_boJobActive;
                    }
                }

                foreach (Link link in m_MainWindow.TitleLinks)
                {
                    link.ItemEnabled = !u_boJobActive;
                }

            }
            catch (Exception e)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e));
            }
        }


        private void ModernWindow_StateChanged(object sender, EventArgs e)
        {
            // A state change that follows showing a maximized window is undone once. For example,
            // if the window becomes visible again and its state changes to Normal, it is set back
            // to Maximized. The current state is then recorded.
            if (m_boPreventStateChange)
            {
                m_boPreventStateChange = false;
                this.WindowState = m_eLastWindowState;
            }
            m_eLastWindowState = WindowState;
        }

        private void ModernWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Any size change clears a pending restore, so only a state change before the first
            // resize is undone.
            m_boPreventStateChange = false;
        }

        private void ModernWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Arms the restore when the window becomes visible and its last recorded state was
            // Maximized.
            if (e.NewValue != e.OldValue && (bool)e.NewValue && m_eLastWindowState == WindowState.Maximized)
            {
                m_boPreventStateChange = true;
            }
        }

        /// <summary>
        /// The preview key, mouse and touch events see input before child controls do, so any
        /// interaction in the window restarts the energy-saving timer.
        /// </summary>
        private void ModernWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            RestartTimerForEnergySaving();
        }

        private void ModernWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            RestartTimerForEnergySaving();
        }

        private void ModernWindow_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            RestartTimerForEnergySaving();
        }
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the handler to a local first, so a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }


        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from builds without DEBUG.
        /// TypeDescriptor looks up the name among the object's properties.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // Throws only when ThrowOnInvalidPropertyName returns true; otherwise an unknown
                // name is ignored.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// The private setter means only this class can change the value, and derived classes can
        /// override the getter.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion // INotifyPropertyChanged
    }
}
