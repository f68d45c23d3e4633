/*
 * Drives the job save page. After a navigation to it, Loaded checks whether saving is allowed,
 * then fills the file selector with the job-save filters, a start directory and a suggested file
 * name taken from registry settings and the arranger. The two save commands map the selected
 * filter to a save mode and call SaveJob, which normalizes the typed name, hands the full path to
 * the arranger view model and returns to the arranger. Flags set in the IContent callbacks gate
 * Loaded and Unloaded, so they act only after real navigations, and Unloaded writes the directory
 * and save options back to the registry.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.BasicCLRLib.RegistryWPF;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Navigation;
using PresentationGraphics = System.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TextMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public partial class SavePage : Page, INotifyPropertyChanged, IContent
    {
        #region Class Members And Properties

        private string m_strSelectedFile = "";
        private string m_strCurrentPath = "";
        private bool m_boCreateCompleteJob;
        private bool m_boEmbedFonts;
        private ArrangerVM m_ArrangerVM;

        /// <summary>
        /// Set by OnNavigatedTo and cleared at the end of SavePage_Loaded, so the page is prepared
        /// once per navigation to it.
        /// </summary>
        private bool m_boWasNavigatedTo = false;
        /// <summary>
        /// Set by OnNavigatingFrom and cleared at the end of SavePage_Unloaded, which writes
        /// settings only while it is set.
        /// </summary>
        private bool m_boWasNavigatedFrom = false;
        /// <summary>
        /// True only while the save grid is shown. When Loaded bails out and returns to the
        /// arranger, it stays false and Unloaded skips the registry writes.
        /// </summary>
        private bool m_boWasSavePageDisplayed = false;

        private BackgroundWorker SaveFileOrJobBgWorker;

        public string SelectedFile
        {
            get
            {
                return m_strSelectedFile;
            }
            set
            {
                if (value != m_strSelectedFile)
                {
                    // A null value is stored as an empty string, so the getter never returns null.
                    if (value != null)
                        m_strSelectedFile = value;
                    else
                        m_strSelectedFile = string.Empty;
                    OnPropertyChanged("SelectedFile");
                }
            }
        }

        public string CurrentPath
        {
            get
            {
                return m_strCurrentPath;
            }
            set
            {
                if (m_strCurrentPath != value)
                {
                    m_strCurrentPath = value;
                    OnPropertyChanged("CurrentPath");
                }
            }
        }

        public bool CreateCompleteJob
        {
            get { return m_boCreateCompleteJob; }
            set
            {
                if (m_boCreateCompleteJob != value)
                {
                    m_boCreateCompleteJob = value;
                    OnPropertyChanged("CreateCompleteJob");
                    // Also pushed to the file selector, whose CreateJobFolder flag SaveJob reads
                    // when checking whether the target already exists.
                    FileSelection.CreateJobFolder = value;
                }
            }
        }

        public bool EmbedFonts
        {
            get { return m_boEmbedFonts; }
            set
            {
                if (m_boEmbedFonts != value)
                {
                    m_boEmbedFonts = value;
                    OnPropertyChanged("EmbedFonts");
                }
            }
        }

        public ArrangerVM GetArrangerVM
        {
            get { return m_ArrangerVM; }
        }

        private RelayCommand<string> m_SaveJobCommand;
        public ICommand SaveJobCommand
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always get the same
                // command instance.
                if (m_SaveJobCommand == null)
                    m_SaveJobCommand = new RelayCommand<string>(SaveJobFromOpenPage);
                return m_SaveJobCommand;
            }
        }

        private void SaveJobFromOpenPage(string u_strFileName)
        {
            CAMInterOpLib._EEngravingJobSaveMode saveMode;

            // Maps the selector's filter index to a save mode: 0 complete, 1 archive, 2 template,
            // 3 smart template. Any other index falls back to complete.
            switch (FileSelection.SelectedFilterIdx)
            {
                case 0:
                    saveMode = CAMInterOpLib._EEngravingJobSaveMode.JobSaveMode_Complete;
                    break;

                case 1:
                    saveMode = CAMInterOpLib._EEngravingJobSaveMode.JobSaveMode_Archive;
                    break;

                case 2:
                    saveMode = CAMInterOpLib._EEngravingJobSaveMode.JobSaveMode_Template;
                    break;

                case 3:
                    saveMode = CAMInterOpLib._EEngravingJobSaveMode.JobSaveMode_SmartTemplate;
                    break;

                default:
                    saveMode = CAMInterOpLib._EEngravingJobSaveMode.JobSaveMode_Complete;
                    break;
            }

            // The overwrite flag comes from the file selector, and SaveJob may clear it when it
            // alters the typed name.
            SaveJob(u_strFileName, saveMode, FileSelection.OverwriteGranted);
        }

        private RelayCommand<string> m_SaveJobOnlyCommand;
        public ICommand SaveJobOnlyCommand
        {
            get
            {
                if (m_SaveJobOnlyCommand == null)
                    m_SaveJobOnlyCommand = new RelayCommand<string>(SaveJobOnlyFromOpenPage);
                return m_SaveJobOnlyCommand;
            }
        }

        private void SaveJobOnlyFromOpenPage(string u_strFileName)
        {
            CAMInterOpLib._EEngravingJobSaveMode saveMode;

            // There is no archive case here, so index 1 and any unknown index save the job file
            // only.
            switch (FileSelection.SelectedFilterIdx)
            {
                case 0:
                    saveMode = CAMInterOpLib._EEngravingJobSaveMode.JobSaveMode_JobFileOnly;
                    break;

                case 2:
                    saveMode = CAMInterOpLib._EEngravingJobSaveMode.JobSaveMode_Template;
                    break;

                case 3:
                    saveMode = CAMInterOpLib._EEngravingJobSaveMode.JobSaveMode_SmartTemplate;
                    break;

                default:
                    saveMode = CAMInterOpLib._EEngravingJobSaveMode.JobSaveMode_JobFileOnly;
                    break;
            }

            SaveJob(u_strFileName, saveMode, FileSelection.OverwriteGranted);
        }

        #endregion Commands

        #region Life Cycle

        public SavePage()
        {
            OutputWPFDlg appWin = Application.Current.MainWindow as OutputWPFDlg;
            // All checks and saving below go through this arranger view model taken from the main
            // window.
            m_ArrangerVM = appWin.GetArrangerVM();

            InitializeComponent();
            Loaded += SavePage_Loaded;
            Unloaded += SavePage_Unloaded;
            // The page binds to itself, exposing SelectedFile, CurrentPath, the option flags and
            // the commands.
            DataContext = this;
        }

        private void SavePage_Unloaded(object sender, RoutedEventArgs e)
        {
            // This did not occur as UI EntryPoint with compile
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Settings are written only after a navigation away from a page that was actually
            // shown.
            if (!m_boWasNavigatedFrom)
                return;
            if (!m_boWasSavePageDisplayed)
                return;

            // The path is read before ParentClosed and ClearTreeStruct close and clear the
            // selector.
            string currentPath = FileSelection.SelectedPath;

            FileSelection.ParentClosed(false);
            FileSelection.ClearTreeStruct();

            //Save paths, options back to registry
            RegistryModuleLib.IGeneralSettings registry = null;

            try
            {
                ArionGlobals.DllGetArionRegistry(ref registry, false);

                // The directory goes to the same store SavePage_Loaded reads it from. That is the
                // shared last-used directory when the policy uses one directory for open and save,
                // otherwise the separate LastFileSaveDir value.
                if (m_ArrangerVM.GetDeviceSettingsVM.GetPolicySettings.UseSameOpenAndSaveDir)
                {
                    registry.SetLastUsedDir(currentPath);
                }
                else
                {
                    ModifyRegistry reg = new ModifyRegistry();

                    reg.Write("LastFileSaveDir", currentPath);
                }                

                // Stores the complete-job option as an SByte (0 or 1) together with the selected
                // filter index. GetEJBSaveSettings reads both back on the next Loaded.
                registry.SetEJBSaveSettings(Convert.ToSByte(m_boCreateCompleteJob), (uint)FileSelection.SelectedFilterIdx);
            }
            finally
            {
                // The COM registry object is released even if a write throws.
                Marshal.ReleaseComObject(registry);
            }

            // Reset, so a later Unloaded without a new navigation away writes nothing.
            m_boWasNavigatedFrom = false;
        }

        /// <summary>
        /// Returns to the arranger without saving. It opens item details when details is the
        /// default after open or the job editor is active, otherwise the toolbox.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            ((OutputWPFDlg)(Application.Current.MainWindow)).SelectPage(true, EMainPage.MainPage_Arranger,
                                                                         (((OutputWPFDlg)(Application.Current.MainWindow)).DetailsPageAsDefaultAfterOpen || m_ArrangerVM.IsJobEditor
                                                                              ? ESubPage.SubPage_ItemDetails
                                                                              : ESubPage.SubPage_ArrangerToolbox));
        }

        private void SavePage_Loaded(object sender, RoutedEventArgs e)
        {
            // This did not occur as UI EntryPoint with compile
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Loaded can fire without a navigation. The page is prepared only when OnNavigatedTo
            // has set the flag.
            if (!m_boWasNavigatedTo)
                return;

            m_ArrangerVM.OutputPreviewActive = false;

            // When CheckForI40 fails, the save grid is hidden and the page goes back to the
            // arranger. BeginInvoke queues that navigation on the dispatcher, so it runs after
            // this handler returns.
            if (!m_ArrangerVM.CheckForI40(false))
            {
                Grid_Save.Visibility = System.Windows.Visibility.Collapsed;
                m_boWasSavePageDisplayed = false;

                Dispatcher.CurrentDispatcher.BeginInvoke(new OpenLastPageDelegateForSave(OpenLastPage));
                m_boWasNavigatedTo = false;
                return;
            }

            // Saving is refused when any object is rasterizing with low-resolution output. The
            // user gets an information dialog, and the page returns to the arranger the same
            // queued way.
            foreach (EngravableObjectViewRecord obj in m_ArrangerVM.EngrObjList)
            {
                if (obj.GetRasterParameter.LowResolutionOutput && obj.IsRasterizing)
                {
                    Grid_Save.Visibility = System.Windows.Visibility.Collapsed;
                    m_boWasSavePageDisplayed = false;

                    string strCaption = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Information);
                    string strMessage = OutputWPF.Resources.Strings.String_NoSaveLowOutputResolution;
                    ZaldavexTextMgr.ShowCustomDialog(strCaption, strMessage, (int)ArionInterOpTypesLib.EMessageBoxIcon.MessageboxIconInformation);

                    Dispatcher.CurrentDispatcher.BeginInvoke(new OpenLastPageDelegateForSave(OpenLastPage));
                    m_boWasNavigatedTo = false;

                    return;
                }
            }

            Grid_Save.Visibility = System.Windows.Visibility.Visible;
            m_boWasSavePageDisplayed = true;

            string strFilter;
            CAMInterOpLib._EPDFLicenseMode isPDFLicenseDemo;
            m_ArrangerVM.CAMOutputModule.GetFileSelectFilter(CAMInterOpLib._EFileSelectFilter.FileSelectFilter_OnlyJobSave, out strFilter, out isPDFLicenseDemo);

            // The filter string is split at '#' and the parts are passed unchanged to the file
            // selector.
            string[] astrFilters = strFilter.Split('#');

            string strCurrentDir = string.Empty;
            uint selectedIdx = 0;
            RegistryModuleLib.IGeneralSettings registry = null;

            try
            {
                ArionGlobals.DllGetArionRegistry(ref registry, false);

                // The start directory is the shared last-used directory when open and save share
                // one, otherwise LastFileSaveDir. If that is empty, the last-used directory is
                // tried, and the pattern directory is used when that is still empty, hidden, or of
                // unknown hidden state (null).
                if (m_ArrangerVM.GetDeviceSettingsVM.GetPolicySettings.UseSameOpenAndSaveDir)
                {
                    if (registry != null)
                    {
                        registry.GetLastUsedDir(out strCurrentDir);
                    }
                }
                else
                {
                    ModifyRegistry reg = new ModifyRegistry();

                    strCurrentDir = reg.Read("LastFileSaveDir");
                }

                if (String.IsNullOrEmpty(strCurrentDir) && (registry != null))
                {
                    registry.GetLastUsedDir(out strCurrentDir);

                    if (String.IsNullOrEmpty(strCurrentDir))
                    {
                        registry.GetPatternDir(out strCurrentDir);
                    }
                    else
                    {
                        bool? boIsHidden = InfoHelper.IsHiddenDir(strCurrentDir);

                        if (boIsHidden == null || boIsHidden == true)
                        {
                            registry.GetPatternDir(out strCurrentDir);
                        }
                    }
                }

                SByte boCreateCompleteJob;
                // Restores the options SavePage_Unloaded stored. The field is assigned directly,
                // so the setter's push to FileSelection.CreateJobFolder does not run here, and the
                // change notification is raised after the finally block.
                registry.GetEJBSaveSettings(out boCreateCompleteJob, out selectedIdx);
                m_boCreateCompleteJob = Convert.ToBoolean(boCreateCompleteJob);
            }
            finally
            {
                if (registry != null)
                {
                    Marshal.ReleaseComObject(registry);
                }
            }

            OnPropertyChanged("CreateCompleteJob");
            // The restored index selects the filter. SelectedFilterIdx is read below to pick the
            // suggested extension.
            FileSelection.SetFilters(astrFilters, (int)selectedIdx);

            // Take selected file name over from the current job, clear up problem characters
            string currentLoadedJobFile = m_ArrangerVM.CurrentLoadedJobPath;

            // Without a loaded job path, the name of the first canvas object whose last path
            // segment has none of \ / : * ? " < > is used. For example, C:\logos\a?b is skipped
            // because its segment a?b contains '?'.
            if (String.IsNullOrEmpty(currentLoadedJobFile))
            {
                ushort objType;
                double dWP, dLength, dAngle, dDiameter;
                for (uint i = 0; i < m_ArrangerVM.NrOfCanvasObjects; i++)
                {
                    // Only the first out value, the object's name, is used here. Both type outputs
                    // land in the same variable.
                    m_ArrangerVM.ArrangerItf.GetObjectValues(i, out currentLoadedJobFile, out objType, out objType, out dWP, out dLength, out dAngle, out dDiameter);

                    if (!string.IsNullOrEmpty(currentLoadedJobFile))
                    {
                        int idx = currentLoadedJobFile.LastIndexOf('\\');

                        // Without a backslash, the whole string is checked against the forbidden
                        // characters.
                        if (idx == -1)
                        {
                            if (currentLoadedJobFile.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>' }) != -1)
                                currentLoadedJobFile = string.Empty;
                        }
                        else if (currentLoadedJobFile.Substring(idx + 1, currentLoadedJobFile.Length - idx - 1).IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>' }) != -1)
                            currentLoadedJobFile = string.Empty;
                    }

                    if (!String.IsNullOrEmpty(currentLoadedJobFile))
                        break;
                }
            }

            if (!string.IsNullOrEmpty(currentLoadedJobFile))
            {
                string fileName = System.IO.Path.GetFileNameWithoutExtension(currentLoadedJobFile);
                string filterName = null;

                // The first entry of the selected filter row acts as the extension. It stays null
                // when the index is out of range, and then the bare name is checked.
                if (FileSelection.FilterArray != null && FileSelection.SelectedFilterIdx < FileSelection.FilterArray.Length)
                {
                    filterName = FileSelection.FilterArray[FileSelection.SelectedFilterIdx][0];
                }

                string filePath = fileName + filterName;
                // If a file with the suggested name already exists in the start directory, _1 is
                // appended, so job becomes job_1. Only this one suffix is tried.
                if (File.Exists(strCurrentDir + "\\" + filePath))
                {
                    FileSelection.SelectedFiles = fileName + "_1";
                }
                else
                {
                    FileSelection.SelectedFiles = fileName;
                }
            }

            FileSelection.MultiSeparationSelectionAllowed = true;

            // The tree is built from the resolved start directory before the suggested name is
            // fully selected.
            FileSelection.RebuildTreeStruct(strCurrentDir, true);
            FileSelection.FullSelectFileName();

            // Cleared last, so a later Loaded without navigation leaves the page as it is.
            m_boWasNavigatedTo = false;
        }

        private delegate void OpenLastPageDelegateForSave();

        /// <summary>
        /// Unlike the cancel button, this ignores DetailsPageAsDefaultAfterOpen and opens item
        /// details only in the job editor.
        /// </summary>
        private void OpenLastPage()
        {
            ((OutputWPFDlg)(Application.Current.MainWindow)).SelectPage(true, EMainPage.MainPage_Arranger, (m_ArrangerVM.IsJobEditor ? ESubPage.SubPage_ItemDetails : ESubPage.SubPage_ArrangerToolbox));
        }

        private void SaveJob(string u_strFileName, CAMInterOpLib._EEngravingJobSaveMode u_eSaveMode, bool u_boOverwrite)
        {
            // A blank name saves nothing and leaves the page open.
            if (string.IsNullOrEmpty(u_strFileName) || string.IsNullOrWhiteSpace(u_strFileName))
                return;

            // The selector's own file name is checked for forbidden characters. If one is found,
            // an error dialog is shown and nothing is saved.
            if (FileSelection.SelectedFileName.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>' }) != -1)
            {
                string strCaption = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Error);
                ModernDialog.ShowErrorMessage(ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_IllegalFileName), strCaption, MessageBoxButton.OK);
                return;
            }
            
            bool containsTypeExtension = false;

            // Searches only the last four characters for an entry of the selected filter row. For
            // job.ejf (length 7) with an entry .ejf, the search starts at 3, finds it at 3 and
            // sets the flag. Names of four characters or fewer never count as having an extension.
            if (u_strFileName.Length > 4)
            {
                foreach (string filterPart in FileSelection.FilterArray[FileSelection.SelectedFilterIdx])
                {
                    if (u_strFileName.IndexOf(filterPart, u_strFileName.Length - 4) > 0)
                    {
                        containsTypeExtension = true;
                    }
                }
            }
            
            // An existing extension is split off, so the trimming below applies to the base name
            // only.
            string fileName = containsTypeExtension ? System.IO.Path.GetFileNameWithoutExtension(u_strFileName) : System.IO.Path.GetFileName(u_strFileName);

            // delete last point because it cannot be new (after filename because of .ejf or .evt)
            string fullFileName = fileName;

            fullFileName = fullFileName.Trim();
            // After trimming, one trailing dot is removed, so " job. " becomes job. changedName
            // then records that the typed name was altered, by spaces or the dot.
            if (fullFileName.Length > 0 && fullFileName[fullFileName.Length - 1] == '.')
            {
                fullFileName = fullFileName.Remove(fullFileName.Length - 1, 1);
            }

            bool changedName = (fullFileName != fileName);

            // Rebuilds the name with its directory part and its extension, if it had one. For a
            // bare name, GetDirectoryName returns an empty string and Combine yields just the
            // name.
            u_strFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(u_strFileName), fullFileName + (containsTypeExtension ? System.IO.Path.GetExtension(u_strFileName) : ""));

            string strSelectedFilePath = u_strFileName;

            // A name without an extension gets the selected filter's first entry appended.
            if (!containsTypeExtension)
            {
                strSelectedFilePath += FileSelection.FilterArray[FileSelection.SelectedFilterIdx][0];
            }

            // Without a current directory, nothing is saved.
            if (string.IsNullOrEmpty(CurrentPath) || string.IsNullOrWhiteSpace(CurrentPath))
                return;

            // If strSelectedFilePath is itself rooted, Combine returns it unchanged.
            string strJobFilePath = System.IO.Path.Combine(CurrentPath, strSelectedFilePath);

            CAMInterOpLib._EEngravingJobSaveMode saveMode = u_eSaveMode;

            // Check if job already exists, but only if the filename is changed by Filename-Testing, because then the overwriteFlag is not correct anymore
            if (changedName)
            {
                // The overwrite permission was given for the typed name, so it is cleared when the
                // altered target already exists. That means a file when no job folder is created,
                // or a directory named after the job when one is.
                if ((!string.IsNullOrEmpty(strJobFilePath) && File.Exists(strJobFilePath) && !FileSelection.CreateJobFolder)
                    || (!string.IsNullOrEmpty(strJobFilePath) && Directory.Exists(System.IO.Path.GetFileNameWithoutExtension(strJobFilePath)) && FileSelection.CreateJobFolder))
                    u_boOverwrite = false;
            }

            // A smart template is saved only after its layout was confirmed in the template dialog.
            if (saveMode == CAMInterOpLib._EEngravingJobSaveMode.JobSaveMode_SmartTemplate)
            {
                DeviceVM deviceVM = m_ArrangerVM.GetDeviceVM;
                // Industry sectors are bit flags: textile 1, graphical 2, both 3, neither 0.
                uint uiIndustrySectors = (deviceVM.IsTextileIndustry ? 1u : 0u) | (deviceVM.IsGraphicalIndustry ? 2u : 0u);
                SmartTemplateSaveVM smartTemplateVM = new SmartTemplateSaveVM(m_ArrangerVM.GetDeviceSettingsVM.ActiveDeviceName, m_ArrangerVM.IsEndless, uiIndustrySectors, "*",
                                                                              m_ArrangerVM.JobStartingAt, 0, m_ArrangerVM.JobTotalWidth, m_ArrangerVM.Circumference, m_ArrangerVM);
                // Cancelling the dialog aborts the save.
                if (new SmartTemplateSaveDlg(smartTemplateVM).ShowDialog() != true)
                    return;
                // The description is the job's remarks, which the wizard reads as the template's description.
                m_ArrangerVM.ArrangerItf.SetJobRemarks(smartTemplateVM.DescriptionText);
            }

            // Saves with the page's complete-job and embed-fonts options and the possibly cleared
            // overwrite flag.
            m_ArrangerVM.SaveJob(strJobFilePath, CreateCompleteJob, EmbedFonts, saveMode, u_boOverwrite, null);

            // Back to the arranger, as the completion of the never created save worker would do.
            OutputWPFDlg appWin = Application.Current.MainWindow as OutputWPFDlg;
            appWin.SelectPage(true, EMainPage.MainPage_Arranger, (appWin.DetailsPageAsDefaultAfterOpen || m_ArrangerVM.IsJobEditor) ? ESubPage.SubPage_ItemDetails : ESubPage.SubPage_ArrangerToolbox);
        }

        private void SaveFileOrJobBgWorker_DoWork(object sender,
                                              DoWorkEventArgs e)
        {
            try
            {
                // Waits, checking every 100 ms, until cancellation is requested, then reports
                // true. An exception reports false and shows an error dialog.
                while (!SaveFileOrJobBgWorker.CancellationPending)
                {
                    Thread.Sleep(100);
                }

                e.Result = true;
            }
            catch (Exception ex)
            {
                e.Result = false;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        private void SaveFileOrJobBgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Restores the cursor, re-enables the main window and returns to the arranger before
            // showing any error the worker raised.
            Mouse.OverrideCursor = null;
            OutputWPFDlg appWin = Application.Current.MainWindow as OutputWPFDlg;
            appWin.IsEnabled = true;
            appWin.SelectPage(true, EMainPage.MainPage_Arranger, (appWin.DetailsPageAsDefaultAfterOpen || m_ArrangerVM.IsJobEditor) ? ESubPage.SubPage_ItemDetails : ESubPage.SubPage_ArrangerToolbox);
            if (e.Error != null)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e.Error));
            }
        }

        #endregion Life Cycle

        #region IContent Interface

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {}

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // Only records the navigation; SavePage_Loaded does the actual setup.
            m_boWasNavigatedTo = true;
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // Marks a navigation away, so SavePage_Unloaded persists the settings.
            m_boWasNavigatedFrom = true;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Because of the Conditional attribute, calls take effect only when DEBUG is defined. An
        /// unknown name throws only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Its private setter is not used here, so it is false unless a derived class overrides it.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the null check, so a handler removed in
            // between does not lead to a null call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion
    }

}
