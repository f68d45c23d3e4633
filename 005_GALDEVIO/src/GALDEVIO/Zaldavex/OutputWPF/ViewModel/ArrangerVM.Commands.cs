using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using CAMInterOpLib;
using RegistryModuleLib;
using UnitMgrLib;
using vtable = System.IntPtr;
using TextMgrLib;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using System.Windows.Controls;
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class ArrangerVM : ViewModelBase, IArrangerVM, IArrangerPreviewCB, IArrangerInconsistencyCB, IUnitSinkObj
    {
        #region Industry 4.0 Parameter Commands
        /// <summary>
        /// Load Industry 4.0 parameters from file
        /// </summary>
        private void I40_LoadParameter()
        {
            // The guard also requires JobPresent, which I40_LoadParameterInt does not check again;
            // it only re-tests the support flag and !JobActive.
            if (CanI40_LoadParameter)
            {
                I40_LoadParameterInt();
            }
        }

        /// <summary>
        /// Return if Industry 4.0 parameters can be loaded
        /// </summary>
        private bool CanI40_LoadParameter
        {
            get
            {
                // True only when the device's info service settings enable Industry 4.0, a job is
                // loaded and that job is not running.
                return (GetDeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support && JobPresent && !JobActive);
            }
        }

        /// <summary>
        /// Shows a file dialog limited to .i40 files. It returns true whenever the user confirms a
        /// file, even if OpenI40File then fails, because the recipe name OpenI40File returns is
        /// discarded. It returns false when the feature is off, the job is active or the dialog is
        /// cancelled.
        /// </summary>
        private bool I40_LoadParameterInt()
        {
            if (GetDeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support && !JobActive)
            {
                // Starts with an empty initial directory, filter index 0 and no PDF license mode;
                // the extension array holds the dialog's only filter.
                SelectFileDialog dlg = new SelectFileDialog("", new string[] { ".i40" }, true, false, false, false, false, 0, _EPDFLicenseMode.PDFLicenseMode_NoPDF);
                bool? boRes = dlg.ShowDialog();
                // The nullable result is compared with true, so both null and false count as
                // cancel.
                if ((boRes == true))
                {
                    OpenI40File(dlg.SelectedFile);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the Job_Reporting XML into the four I40_ properties and returns the recipe name.
        /// It returns an empty string when the feature is off, the job is active, the version is
        /// below 100 or parsing throws.
        /// </summary>
        private string OpenI40File(string u_strFileName)
        {
            if (GetDeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support && !JobActive)
            {
                try
                {
                    XDocument doc = XDocument.Load(u_strFileName);
                    XElement JobReporting_node = doc.Element("Job_Reporting");
                    // version is seeded with 0 and passed to GetValue as its default argument;
                    // only a value of 100 or more lets the job fields below be read.
                    int version = 0;
                    version = this.GetValue<int>(JobReporting_node, "Version", version);

                    // A file without a Job_Reporting root leaves JobReporting_node null, so this
                    // call throws at the latest, and the catch block then resets all parameters.
                    XElement job_node = JobReporting_node.Element("Job");
                    string loadedRecipeName = string.Empty;
                    if (version >= 100)
                    {
                        // Each current property value is passed as GetValue's default argument.
                        I40_OrderNumber = this.GetValue<string>(job_node, "OrderNumber", I40_OrderNumber);
                        I40_ProductCode = this.GetValue<string>(job_node, "ProductCode", I40_ProductCode);
                        I40_QuantityToProduce = this.GetValue<string>(job_node, "QuantityToProduce", I40_QuantityToProduce);
                        // The chained assignment stores the recipe name in the property and also
                        // keeps it as the method's return value.
                        loadedRecipeName = I40_RecipeName = this.GetValue<string>(job_node, "RecipeName", I40_RecipeName);
                    }

                    // Set after the version branch, so it does not depend on whether job fields
                    // were found.
                    I40_ValidParameters = true;

                    return loadedRecipeName;
                }
                catch (Exception exc)
                {
                    // Any exception (unreadable file, malformed XML, missing nodes) shows an error
                    // dialog. Then it clears the validity flag and all four fields, so no
                    // half-loaded set is left behind.
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));

                    I40_ValidParameters = false;
                    I40_OrderNumber = string.Empty;
                    I40_ProductCode = string.Empty;
                    I40_QuantityToProduce = string.Empty;
                    I40_RecipeName = string.Empty;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Return command for deleting Industry 4.0 parameters
        /// </summary>
        public ICommand I40_DeleteParameterCommand
        {
            // Returns the stored field as it is; unlike the preview and object commands below,
            // this getter does not create the command on first read.
            get { return m_I40_DeleteParameterCommand; }
        }

        /// <summary>
        /// Delete parameter Industry 4.0
        /// </summary>
        private void I40_DeleteParameter()
        {
            // Clears the same five values as the failure path of OpenI40File, so both paths leave
            // the same empty state and should be changed together.
            if (CanI40_DeleteParameter)
            {
                I40_ValidParameters = false;
                I40_OrderNumber = string.Empty;
                I40_ProductCode = string.Empty;
                I40_QuantityToProduce = string.Empty;
                I40_RecipeName = string.Empty;
            }
        }

        /// <summary>
        /// Return if Industry 4.0 parameters can be deleted
        /// </summary>
        private bool CanI40_DeleteParameter
        {
            get
            {
                // Also requires I40_ValidParameters, so deleting is only offered after a load
                // succeeded or at least got past the version branch.
                return (GetDeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support && JobPresent && I40_ValidParameters && !JobActive);
            }
        }
        #endregion Industry 4.0 Parameter Commands

        #region Commands Warnings

        /// <summary>
        /// Return command for accepting inconsistencies
        /// </summary>
        public ICommand Warnings_AcceptInconsistenciesCommand
        {
            // Returns the stored field as it is, with no lazy creation in this getter.
            get { return m_AcceptInconsistenciesCommand; }
        }

        /// <summary>
        /// Accept all inconsistencies
        /// </summary>
        private void AcceptInconsistencies()
        {
            // Accepting clears everything except conflicts: non-conflict machine entries, every
            // missing object and each record's own acceptable inconsistencies. Conflicts remain
            // for SolveConflicts.
            if (CanAcceptInconsistencies)
            {
                //Remove machine inconsistencies but not conflicts
                for (int i = m_MachineInconsistencyList.Count - 1; i >= 0; i--) //loop backwards because list changes
                {
                    if (m_MachineInconsistencyList[i].RestrictionMode != _ERestrictionMode.RestrictionMode_Conflict)
                    {
                        m_MachineInconsistencyList.RemoveAt(i);
                    }
                }

                //Remove all missing objects
                m_MissingObjList.Clear();

                //Remove most data inconsistencies but not conflicts
                foreach (EngravableObjectViewRecord item in m_EngrObjList)
                {
                    // Each record handles its own inconsistency list, so the view model never
                    // touches per-object entries directly.
                    item.AcceptInconsistencies();
                }

                // Raised once after all three collections have been changed, so bound warning
                // panels re-read the derived availability flags.
                OnPropertyChanged("MachineInconsistenciesAvailable");
                OnPropertyChanged("DataInconsistenciesAvailable");
                OnPropertyChanged("MissingObjectsAvailable");
                OnPropertyChanged("DataConflictsAvailable");
                OnPropertyChanged("WarningsErrorsRestrictionsAvailable");
            }
        }

        /// <summary>
        /// Return if inconsistencies can be accepted
        /// </summary>
        public bool CanAcceptInconsistencies
        {
            // Mirrors AcceptInconsistencies and returns true as soon as anything exists that it
            // would remove. A record with 4 visible inconsistencies and 3 conflicts counts (4 - 3
            // = 1). With 3 visible and 3 conflicts it does not (0).
            get
            {
                //check for not conflicts
                for (int i = m_MachineInconsistencyList.Count - 1; i >= 0; i--)
                {
                    if (m_MachineInconsistencyList[i].RestrictionMode != _ERestrictionMode.RestrictionMode_Conflict)
                    {
                        return true;
                    }
                }

                if (m_MissingObjList.Count > 0)
                {
                    return true;
                }

                foreach (EngravableObjectViewRecord item in m_EngrObjList)
                {
                    if (item.GetNrOfVisibleInconsistencies - item.GetNrOfConflicts > 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Return command for solving conflicts
        /// </summary>
        public ICommand Warnings_SolveConflictsCommand
        {
            // Returns the stored field as it is, with no lazy creation in this getter.
            get { return m_SolveConflictsCommand; }
        }

        /// <summary>
        /// Solve conflicts
        /// </summary>
        private void SolveConflicts()
        {
            // The flow is: detect font conflicts, ask for a replacement font if needed, let each
            // record solve its conflicts, re-enable and rerun the checks, then compute
            // JobNoConflictFromArranger and push the data to the job options.
            if (CanSolveConflicts)
            {
                try
                {
                    // The finally block clears the busy flag again even when a step throws.
                    IsApplicationBusy = true;

                    // Both flags stay off while the records are changed one by one, which
                    // suppresses consistency checks and pushes to the job options in the middle of
                    // the change. They are turned on again just before the full recheck.
                    m_boConsistencyCheckAllowed = false;
                    m_boSetArrangerDataToJobOptionsAllowed = false;
                    bool boInvalidFontDetected = false;

                    // Used as is when no record reports a font conflict.
                    string defaultFontName = GetDefaultFontName();

                    foreach (EngravableObjectViewRecord item in m_EngrObjList)
                    {
                        // The |= keeps querying every record, and a single record with a font
                        // conflict is enough to trigger the question.
                        boInvalidFontDetected |= item.HasFontConflicts();
                    }

                    if (boInvalidFontDetected)
                    {
                        string question = Resources.Strings.IDS_JOBWITHINVALIDFONT;
                        string strBetterFont = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Question);
                        int[] custButs = new int[] { 684, 731 };
                        // Shows the question with two custom buttons; the user's choice is read
                        // back through GetResult below.
                        BasicCLRLib.ZaldavexTextMgr.ShowCustomDialogEx(strBetterFont, question, 36, 2u, custButs);
                        // Only the result value 6 opens the font selector; any other answer falls
                        // back to the default font name.
                        if (BasicCLRLib.ZaldavexTextMgr.GetResult() == 6)
                        {
                            FontSelectorDialog dlg = new FontSelectorDialog(true, false);
                            bool? boRes = dlg.ShowDialog();
                            // A cancelled selector leaves defaultFontName at the value fetched
                            // before the loop.
                            if (boRes.HasValue && boRes.Value == true)
                            {
                                defaultFontName = dlg.SelectedFontFamily.Source;
                            }
                        }
                        else
                        {
                            defaultFontName = GetDefaultFontName();
                        }

                        // If no font could be detected, use default font
                        if (string.IsNullOrEmpty(defaultFontName))
                            defaultFontName = GetDefaultFontName();
                    }

                    foreach (EngravableObjectViewRecord item in m_EngrObjList)
                    {
                        // SolveConflicts returns true only for records it changed, and only those
                        // refresh their object overview.
                        bool boChangedObj = item.SolveConflicts(defaultFontName);

                        if (boChangedObj == true) //Update task data
                        {
                            item.UpdateObjectOverview(true, true);
                        }

                        // Dispatcher.Invoke runs synchronously at Background priority, so WPF
                        // requeries every command's CanExecute after each record before the loop
                        // continues.
                        m_dispatcher.Invoke(new Action(CommandManager.InvalidateRequerySuggested), DispatcherPriority.Background);
                    }

                    //Output will check the conflicts it needs for print start
                    for (int i = m_MachineInconsistencyList.Count - 1; i >= 0; i--) //loop backwards because list changes
                    {
                        if (m_MachineInconsistencyList[i].RestrictionMode == _ERestrictionMode.RestrictionMode_Conflict)
                        {
                            if (m_MachineInconsistencyList[i].CanBeDeleted)
                            {
                                switch (m_MachineInconsistencyList[i].ConflictInfo)
                                {
                                    case CAMInterOpLib._EConflictInfo.ConflictInfo_TestOutput_LaserRestartWithinFile:
                                    case CAMInterOpLib._EConflictInfo.ConflictInfo_PreEngrave_LaserRestartWithinFile:
                                        //TestOutput_LaserRestartWithinJob will be checked within output sw on print start
                                        //not possible to detect stitch lines visible on device and no inconsistency will be shown
                                        break;
                                    case CAMInterOpLib._EConflictInfo.ConflictInfo_TestOutput_WidthTooLarge:
                                    case CAMInterOpLib._EConflictInfo.ConflictInfo_TooManyParts:
                                    case CAMInterOpLib._EConflictInfo.ConflictInfo_CircumList:
                                    case CAMInterOpLib._EConflictInfo.ConflictInfo_EndRingList:
                                    case CAMInterOpLib._EConflictInfo.ConflictInfo_CentrifualForceLimitTooHigh:
                                        {
                                            //objects with those conflicts will be fixed. Inconsistency could only disappear with an change to the objects
                                            //no need to do anything
                                        } break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    // Turned back on before CheckForInconsistencies so the fresh results are
                    // applied and can later be pushed to the job options.
                    m_boConsistencyCheckAllowed = true;
                    m_boSetArrangerDataToJobOptionsAllowed = true;

                    for (int i = 0; i < m_EngrObjList.Count; i++)
                    {
                        // The rerun updates each record's conflict count, which the scan below
                        // relies on.
                        m_EngrObjList[i].CheckForInconsistencies();
                    }
                    
                    //any conflicts left?
                   bool boNoConflictLeft = true;

                    // One record with conflicts is enough to report conflicts. The machine list is
                    // only scanned when every record is free of conflicts.
                    foreach (EngravableObjectViewRecord item in m_EngrObjList)
                    {
                        if (item.GetNrOfConflicts > 0)
                        {
                            boNoConflictLeft = false;
                        }
                    }

                    if (boNoConflictLeft)
                    {
                        for (int i = m_MachineInconsistencyList.Count - 1; i >= 0; i--) 
                        {
                            // Any conflict-mode machine entry left in the list, including the
                            // kinds the earlier switch leaves untouched, makes the job count as
                            // conflicted.
                            if (m_MachineInconsistencyList[i].RestrictionMode == _ERestrictionMode.RestrictionMode_Conflict)
                            {
                                boNoConflictLeft = false;
                            }
                        }
                    }

                    // The result is stored before SetArrangerDataToJobOptions runs, which is now
                    // allowed again.
                    JobNoConflictFromArranger = boNoConflictLeft;

                    SetArrangerDataToJobOptions();
                    // Notifies a wider set than AcceptInconsistencies, including separation and
                    // parameter properties, because solving may have changed the objects behind
                    // them.
                    OnPropertyChanged("MachineInconsistenciesAvailable");
                    OnPropertyChanged("DataInconsistenciesAvailable");
                    OnPropertyChanged("MissingObjectsAvailable");
                    OnPropertyChanged("DataConflictsAvailable");
                    OnPropertyChanged("WarningsErrorsRestrictionsAvailable");
                    OnPropertyChanged("SeparationsAvailable");
                    OnPropertyChanged("SelectedSeparation");
                    OnPropertyChanged("SelectedSeparationInfo");
                    OnPropertyChanged("AllSeparationInfos");
                    OnPropertyChanged("RasterParameter");
                    OnPropertyChanged("Relief3DParameter");
                    OnPropertyChanged("OutputParameter");
                    OnPropertyChanged("InlayParameter");
                }
                finally
                {
                    IsApplicationBusy = false;
                }
            }
        }

        /// <summary>
        /// Return if conflicts can be solved
        /// </summary>
        private bool CanSolveConflicts
        {
            get
            {
                // The command is enabled in every state, so the guard in SolveConflicts never
                // blocks.
                return (true);
            }
        }
        #endregion

        #region OutputPreview
        /// <summary>
        /// Return command: Zoom 1
        /// </summary>
        public ICommand OutputPreviewZoom1Command
        {
            get
            {
                // Created on first read and cached. The CanExecute lambda re-reads CanPreviewZoom1
                // each time WPF requeries.
                if (m_outputPreviewZoom1 == null)
                {
                    m_outputPreviewZoom1 = new RelayCommand(() => { OutputPreviewZoom1(); }, () => { return CanPreviewZoom1; });
                }
                return m_outputPreviewZoom1;
            }
        }

        /// <summary>
        /// Zoom to show the preview selection with factor 1
        /// </summary>
        private void OutputPreviewZoom1()
        {
            // CanExecute only checks the selection rectangle, so the active state of the preview
            // is tested here; otherwise the command does nothing.
            if (OutputPreviewActive)
            {
                UpdateOutputPreviewBitmap(EPreviewZoomMode.Zoom_1);
            }
        }

        /// <summary>
        /// Return if zoom can be applied
        /// </summary>
        private bool CanPreviewZoom1
        {
            get
            {
                // Zooming is enabled only for a non-empty selection with positive width and height
                // in file coordinates. A width of 0, for example, disables it.
                if (m_rcOutPrevSelInFile.IsEmpty ||
                    m_rcOutPrevSelInFile.Width <= 0 ||
                    m_rcOutPrevSelInFile.Height <= 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Return command: Zoom in
        /// </summary>
        public ICommand OutputPreviewZoomInCommand
        {
            get
            {
                if (m_outputPreviewZoomIn == null)
                {
                    // Same lazy creation as the Zoom 1 command, with its own cached field.
                    m_outputPreviewZoomIn = new RelayCommand(() => { OutputPreviewZoomIn(); }, () => { return CanPreviewZoomIn; });
                }
                return m_outputPreviewZoomIn;
            }
        }

        /// <summary>
        /// Zoom to in the preview
        /// </summary>
        private void OutputPreviewZoomIn()
        {
            if (OutputPreviewActive)
            {
                // Ignored unless the output preview is active, as for Zoom 1.
                UpdateOutputPreviewBitmap(EPreviewZoomMode.Zoom_In);
            }
        }

        /// <summary>
        /// Return if zoom in can be applied
        /// </summary>
        private bool CanPreviewZoomIn
        {
            get
            {
                // Identical to the other two zoom checks; all three enable or disable together and
                // should be changed together.
                if (m_rcOutPrevSelInFile.IsEmpty ||
                    m_rcOutPrevSelInFile.Width <= 0 ||
                    m_rcOutPrevSelInFile.Height <= 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Return command: Zoom out
        /// </summary>
        public ICommand OutputPreviewZoomOutCommand
        {
            get
            {
                if (m_outputPreviewZoomOut == null)
                {
                    // Same lazy creation as the other zoom commands.
                    m_outputPreviewZoomOut = new RelayCommand(() => { OutputPreviewZoomOut(); }, () => { return CanPreviewZoomOut; });
                }
                return m_outputPreviewZoomOut;
            }
        }

        /// <summary>
        /// Zoom out the preview
        /// </summary>
        private void OutputPreviewZoomOut()
        {
            if (OutputPreviewActive)
            {
                UpdateOutputPreviewBitmap(EPreviewZoomMode.Zoom_Out);
            }
        }

        /// <summary>
        /// Return if zoom out can be applied
        /// </summary>
        private bool CanPreviewZoomOut
        {
            get
            {
                // Same positive-area rule as for zoom in and Zoom 1.
                if (m_rcOutPrevSelInFile.IsEmpty ||
                    m_rcOutPrevSelInFile.Width <= 0 ||
                    m_rcOutPrevSelInFile.Height <= 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Return command: Pan the preview
        /// </summary>
        public ICommand OutputPreviewPanCommand
        {
            get
            {
                if (m_OutputPreviewPan == null)
                {
                    // The command has no CanExecute, so it is always enabled; the pan direction
                    // comes from the command parameter.
                    m_OutputPreviewPan = new RelayCommand<EPanDirection>(OutputPreviewPan);
                }
                return m_OutputPreviewPan;
            }
        }

        /// <summary>
        /// Pan the selected preview in a given direction
        /// </summary>
        /// <param name="u_eDirection"></param>
        private void OutputPreviewPan(EPanDirection u_eDirection)
        {
            if (OutputPreviewActive)
            {
                // Keeps the selection zoom mode and moves it in the given direction, which is why
                // the direction argument is only passed here.
                UpdateOutputPreviewBitmap(EPreviewZoomMode.Zoom_Selection, u_eDirection);
            }
        }
        #endregion OutputPreview

        public ICommand AddObjectCommand
        {
            get
            {
                if (m_AddObjectCommand == null)
                {
                    // The object type comes from the command parameter; the command has no
                    // CanExecute.
                    m_AddObjectCommand = new RelayCommand<EAddObjectType>(AddObject);
                }

                return m_AddObjectCommand;
            }
        }

        /// <summary>
        /// Add a new object of the given type to the job
        /// </summary>
        /// <param name="u_eType"></param>
        private void AddObject(EAddObjectType u_eType)
        {
            // Any add cancels a pending copy source.
            CopyObjIndex = -1;

            switch (u_eType)
            {
                case EAddObjectType.AddObjectType_File:
                    // The file path clears both fetch flags. Text and mark objects in a
                    // non-endless job set their own flag instead and return early.
                    FetchMarkingObject = false;
                    FetchTextObject = false;
                    try
                    {
                        string selectedFile = string.Empty;
                        string[] selectedFiles = null;
                        string strFilter;
                        _EPDFLicenseMode pdfLicenseMode;
                        // The filter arrives as one '#'-separated string; each piece becomes one
                        // dialog filter entry, and filterIndex refers to a position in that array.
                        m_pOutputModule.GetFileSelectFilter(_EFileSelectFilter.FileSelectFilter_OnlyFile, out strFilter, out pdfLicenseMode);
                        string[] filters = strFilter.Split(new char[] { '#' });
                        int filterIndex = 0;
                        string lastUsedDir = null;
                        string jobOpenFilter = null;
                        bool boJobOpenFilterFound = false;
                        LoadFileParams loadParams = null;
                        IGeneralSettings generalSettings = null;

                        try
                        {
                            // The settings object is a COM reference that the finally block
                            // releases, whether the dialog is confirmed, cancelled or throws.
                            ArionGlobals.DllGetArionRegistry(ref generalSettings, false);
                            generalSettings.GetLastUsedDir(out lastUsedDir);
                            // An empty last-used directory, a hidden one, or one whose hidden
                            // state cannot be determined (null) falls back to the pattern
                            // directory.
                            if (string.IsNullOrEmpty(lastUsedDir))
                            {
                                generalSettings.GetPatternDir(out lastUsedDir);
                            }
                            else
                            {
                                bool? boHiddenDir = InfoHelper.IsHiddenDir(lastUsedDir);
                                if (!boHiddenDir.HasValue || boHiddenDir.Value)
                                {
                                    generalSettings.GetPatternDir(out lastUsedDir);
                                }
                            }

                            generalSettings.GetWPFFileFilterIndex(out filterIndex);
                            generalSettings.GetWPFJobOpenFilter(out jobOpenFilter);
                            // The stored job-open filter is searched as a substring of each filter
                            // entry, and the first match overrides the stored index. With ".tif"
                            // stored and "*.tif" at position 2, for example, index 2 is used.
                            if (!string.IsNullOrEmpty(jobOpenFilter))
                            {
                                for (int i = 0; i < filters.Length; i++)
                                {
                                    if (filters[i].IndexOf(jobOpenFilter) != -1)
                                    {
                                        filterIndex = i;
                                        boJobOpenFilterFound = true;
                                        break;
                                    }
                                }
                            }

                            SelectFileDialog dlg = new SelectFileDialog(lastUsedDir, filters, true, false, false, false, false, filterIndex, pdfLicenseMode, FileSelectOptions.All, true, false);
                            // Multi-selection is turned off in the smart GUI, so only one file can
                            // come back there.
                            dlg.MultiSelect = !IsSmartGUI;
                            bool? boRes = dlg.ShowDialog();
                            if (boRes == true)
                            {
                                selectedFile = dlg.SelectedFile;
                                // SelectedFile joins the names with '|', possibly with a trailing
                                // one. Stripping it keeps Split from adding an empty last name:
                                // "a.tif|b.tif|" becomes two entries.
                                if (selectedFile[selectedFile.Length - 1] == '|')
                                {
                                    selectedFile = selectedFile.Remove(selectedFile.Length - 1, 1);
                                }
                                selectedFiles = selectedFile.Split(new char[] { '|' });

                                // The single & evaluates both sides, which gives the same result
                                // here. Choosing the last filter entry stores "*.*"; otherwise the
                                // first file's extension is stored, but in both cases only if a
                                // stored filter had been matched.
                                if (dlg.SelectedFilterIdx == filters.Length - 1 & boJobOpenFilterFound)
                                {
                                    generalSettings.SetWPFJobOpenFilter("*.*");
                                }
                                else if (!string.IsNullOrEmpty(Path.GetExtension(selectedFiles[0])) & boJobOpenFilterFound)
                                {
                                    generalSettings.SetWPFJobOpenFilter(Path.GetExtension(selectedFiles[0]));
                                }

                                generalSettings.SetWPFFileFilterIndex(dlg.SelectedFilterIdx);
                                // The directory of the first selected file becomes the next start
                                // directory.
                                generalSettings.SetLastUsedDir(Path.GetDirectoryName(selectedFiles[0]));
                                loadParams = dlg.OpenParams;
                            }
                            else
                            {
                                // Cancelling leaves before anything is added and skips all of the
                                // post-processing below; the finally block still releases the
                                // settings object.
                                return;
                            }
                        }
                        finally
                        {
                            if (generalSettings != null)
                            {
                                Marshal.ReleaseComObject(generalSettings);
                            }
                        }

                        // The defaults mark the file as valid, so a multi-file selection skips
                        // IsJobFileValid and goes straight to LoadFile.
                        sbyte boFileValid = 1;
                        sbyte boFormatValid = 0;
                        sbyte boNoSeparation = 0;
                        if (selectedFiles != null && selectedFiles.Length == 1)
                        {
                            // Called with the single-file string, which after stripping the
                            // separator equals selectedFiles[0].
                            m_pOutputModule.IsJobFileValid(selectedFile, out boFileValid, out boFormatValid, out boNoSeparation);
                        }

                        // LoadFile receives the whole '|'-joined string, and the early return
                        // skips the selection and consistency steps at the end of this method.
                        if (Convert.ToBoolean(boFileValid))
                        {
                            loadParams.SelectedFiles = selectedFile;
                            LoadFile(loadParams, false, null);
                            return;
                        }

                        string caption = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Error);
                        // An invalid format and a valid format without separation both show the
                        // no-separation warning. Only a valid format that has separations but
                        // failed validation shows the invalid-file text.
                        string message = !Convert.ToBoolean(boFormatValid) ? ZaldavexTextMgr.GetWarningText(EWarningNr.WarningNr_FileContainsNoSeparation)
                                       : Convert.ToBoolean(boNoSeparation) ? ZaldavexTextMgr.GetWarningText(EWarningNr.WarningNr_FileContainsNoSeparation)
                                       : ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_InvalidFileOrFileFormat);
                        string selectAnother = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_SelectAnotherFile);
                        message += "\n";
                        message += selectAnother;
                        // The error dialog is shown with the caption and the message plus the
                        // select-another line; after the break, the common post-processing below
                        // still runs.
                        ZaldavexTextMgr.ShowCustomDialog(caption, message, 16);
                    }
                    catch (Exception exc)
                    {
                        // Any exception from the settings, the dialog or the validation is shown
                        // as an error; the break then falls through to the common post-processing.
                        ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
                    }
                    break;

                case EAddObjectType.AddObjectType_Text:
                    if (IsEndless)
                    {
                        // Endless jobs add the text object at once. The last argument is the
                        // arranger index of the current selection, or -1 when nothing is selected.
                        m_pArranger.AddEngraveableObject(_EEngravableObjectType.EngravableObjectType_Text, -1, -1, -1, -1, m_pOutputModule as IArrangerInfoCB, CurSelObjListIdx != -1 ? (int)m_EngrObjList[CurSelObjListIdx].ArrangerIdx : -1);
                    }
                    else
                    {
                        // Only sets the fetch flag and returns, so none of the post-processing
                        // below runs for this case.
                        FetchTextObject = true;
                        return;
                    }
                    break;

                case EAddObjectType.AddObjectType_Mark:
                    if (IsEndless)
                    {
                        // Same as the text case, for a mark object.
                        m_pArranger.AddEngraveableObject(_EEngravableObjectType.EngravableObjectType_Mark, -1, -1, -1, -1, m_pOutputModule as IArrangerInfoCB, CurSelObjListIdx != -1 ? (int)m_EngrObjList[CurSelObjListIdx].ArrangerIdx : -1);
                    }
                    else
                    {
                        FetchMarkingObject = true;
                        return;
                    }
                    break;
            }

            // The visible list is rebuilt first because the selection scan below only considers
            // records that are visible in the list.
            UpdateVisibleListObjIdxList();

            int nHighestObjIdx = -1;
            int nSelObjListIdx = -1;
            foreach (EngravableObjectViewRecord item in m_EngrObjList)
            {
                // The visible record with the highest arranger index is taken as the newest. For
                // visible indices 0, 1 and 4, for example, the record with index 4 is selected.
                if (item.ArrangerIdx > nHighestObjIdx && item.IsVisibleInList)
                {
                    nHighestObjIdx = (int)item.ArrangerIdx;
                    nSelObjListIdx = item.ListIdx;
                }
            }

            if (nSelObjListIdx != -1) //select new list object as current object
            {
                CurSelObjListIdx = nSelObjListIdx;
            }

            // After the selection, the job dimensions are recomputed and the job-shape properties
            // notified. Then the job is marked valid, inconsistencies are checked, unused objects
            // are removed, and only then does each record refresh its inconsistency properties.
            CalcJobDimension();
            OnPropertyChanged("JobPresent");
            OnPropertyChanged("IsAnyFileObject");
            OnPropertyChanged("PrintFormOpenArea");
            OnPropertyChanged("NoTemplateObjects");
            OnPropertyChanged("OnlyTemplateObjects");
            JobValidFromArranger = true;
            CheckForInconsistenciesAfterLoading();
            RemoveUnusedObjects();

            foreach (EngravableObjectViewRecord item in m_EngrObjList)
            {
                item.OnObjectDataInconsistentPropertiesChanged();
            }
        }

        public ICommand ExchangeFileCommand
        {
            get
            {
                if (m_ExchangeFileCommand == null)
                {
                    // The command has no CanExecute, so it is always enabled; the handler checks
                    // the popup index itself.
                    m_ExchangeFileCommand = new RelayCommand(() => { ExchangeFile(); });
                }
                return m_ExchangeFileCommand;
            }
        }

        /// <summary>
        /// Exchange File Clicked
        /// </summary>
        private void ExchangeFile()
        {
            CopyObjIndex = -1;

            // Runs only for a popup index inside the list.
            if (m_EngrObjList.Count > 0 && PopupClickedObjIndex >= 0 && PopupClickedObjIndex < m_EngrObjList.Count)
            {
                string pFileName;
                UInt16 wPixWidth;
                UInt16 wPixHeight;
                double dMetricX;
                double dMetricY;
                double dXOffset;
                double dYOffset;

                ArrangerItf.GetObjectValues(m_EngrObjList[PopupClickedObjIndex].ArrangerIdx,
                                                out pFileName,
                                                out wPixWidth,
                                                out wPixHeight,
                                                out dMetricX,
                                                out dMetricY,
                                                out dXOffset,
                                                out dYOffset);

                // The handler receives the record's arranger index, not its list index.
                ExchangeFileClicked(m_EngrObjList[PopupClickedObjIndex].ArrangerIdx);
            }
        }

        public ICommand ExchangeFilesCommand
        {
            get
            {
                if (m_ExchangeFilesCommand == null)
                {
                    m_ExchangeFilesCommand = new RelayCommand(() => { ExchangeFiles(); });
                }
                return m_ExchangeFilesCommand;
            }
        }

        /// <summary>
        /// Exchange File Clicked
        /// </summary>
        private void ExchangeFiles()
        {
            CopyObjIndex = -1;

            if (m_EngrObjList.Count > 0)
            {
                // UInt32.MaxValue is passed in place of one object's arranger index whenever the
                // list is not empty.
                ExchangeFileClicked(UInt32.MaxValue);
            }
        }

        public ICommand DuplicateObjectCommand
        {
            get
            {
                if (m_DuplicateObjectCommand == null)
                {
                    m_DuplicateObjectCommand = new RelayCommand(() => { DuplicateObjectFromPopup(); });
                }
                return m_DuplicateObjectCommand;
            }
        }

        /// <summary>
        /// Duplicate the selected object from 3D Popup.
        /// </summary>
        private void DuplicateObjectFromPopup()
        {
            // Clears the pending copy source before the duplicate is made.
            CopyObjIndex = -1;
            // The popup index is a list index; DuplicateObject converts it to an arranger index.
            DuplicateObject(PopupClickedObjIndex);
        }

        /// <summary>
        /// Duplicate a preview by a given list index
        /// </summary>
        /// <param name="u_inObjIndex"></param>
        public void DuplicateObject(int u_inObjIndex)
        {
            if (m_EngrObjList.Count > 0 && u_inObjIndex >= 0 && u_inObjIndex < m_EngrObjList.Count)
            {
                // Converts the list position into the record's arranger index before duplicating.
                DuplicateObjectFromArrangerIndex((int)m_EngrObjList[u_inObjIndex].ArrangerIdx);
            }
        }

        /// <summary>
        /// Duplicate a preview by a given arranger index
        /// </summary>
        /// <param name="u_inArrangerIndex"></param>
        public void DuplicateObjectFromArrangerIndex(int u_inArrangerIndex)
        {
            // The arranger index is only accepted in the range 0 to Count - 1 of the view list;
            // outside it, nothing is duplicated, but the cleanup and selection below still run.
            if (m_EngrObjList.Count > 0 && u_inArrangerIndex >= 0 && u_inArrangerIndex < m_EngrObjList.Count)
            {
                m_pArranger.DuplicateEngraveableObject((uint)u_inArrangerIndex, m_pOutputModule as IArrangerInfoCB);
                m_pArranger.ShowColoredLayers(Convert.ToSByte(m_boShowColoredLayer)); //duplicate objects are not colored .see ARION-74338
                // Inconsistencies are checked again so the new object gets its own entries.
                CheckAndSetForInconsistencies(-1);
            }

            // Runs whether or not a duplicate was made.
            RemoveUnusedObjects(); //IARIONLINK-4288
            UpdateVisibleListObjIdxList();

            // Same newest-object selection as in AddObject: the visible record with the highest
            // arranger index becomes current.
            int nHighestObjIdx = -1;
            int nSelObjListIdx = -1;
            foreach (EngravableObjectViewRecord item in m_EngrObjList)
            {
                if (item.ArrangerIdx > nHighestObjIdx && item.IsVisibleInList)
                {
                    nHighestObjIdx = (int)item.ArrangerIdx;
                    nSelObjListIdx = item.ListIdx;
                }
            }

            if (nSelObjListIdx != -1) //select new list object as current object
            {
                CurSelObjListIdx = nSelObjListIdx;

                if (m_EngrObjList.Count > 0 && nSelObjListIdx >= 0 && nSelObjListIdx < m_EngrObjList.Count)
                {
                    EngravableObjectViewRecord engrObj = m_EngrObjList[nSelObjListIdx];

                    // A duplicate that comes out bound as a marking, text or file link object is
                    // unbound at once, so only the original keeps the binding.
                    if ((engrObj.IsMarkingObject && engrObj.MarkingObj_IsBinded) ||
                        (engrObj.IsTextObject && engrObj.TextObj_IsBinded) ||
                        (engrObj.IsFileObject && engrObj.FileObj_IsBinded))
                    {
                        UnbindLinkObject(nSelObjListIdx);
                    }
                }
            }
        }

        #region Move/Remove from popup
        /// <summary>
        /// Return command: move or align objects (canvas menu)
        /// </summary>
        public ICommand MoveCommand
        {
            get
            {
                if (m_MoveCommand == null)
                {
                    m_MoveCommand = new RelayCommand<EMoveMode>(Move);
                }
                return m_MoveCommand;
            }
        }

        /// <summary>
        /// Left and right move the clicked object to the first or last place of the endless row; in
        /// a finite job right pushes it against its right neighbour. The other modes move or centre
        /// the whole job. All of them keep the selection, so one must exist.
        /// </summary>
        private void Move(EMoveMode u_eMode)
        {
            // Left and right act on the popup-clicked object, while the guard below checks the
            // current selection; both indices are list positions.
            int inObjIdx = PopupClickedObjIndex;
            if ((CurSelObjListIdx < 0) || (CurSelObjListIdx >= m_EngrObjList.Count))
                return;

            switch (u_eMode)
            {
                case EMoveMode.MoveMode_Left:
                    // In an endless job, index 0 is already first, so only later objects move to
                    // the top.
                    if (IsEndless && (inObjIdx > 0))
                        MoveObjectToTop(inObjIdx);
                    break;
                case EMoveMode.MoveMode_Right:
                    // In a finite job the index is passed on without a range check; in an endless
                    // job the last object cannot move further down.
                    if (!IsEndless)
                        MoveRight(inObjIdx);
                    else if ((inObjIdx >= 0) && (inObjIdx < m_EngrObjList.Count - 1))
                        MoveObjectToBottom(inObjIdx);
                    break;
                case EMoveMode.MoveMode_All:
                    // The false and true arguments choose the plain and the vertical variant of
                    // moving the whole job.
                    MoveAllTo(false);
                    break;
                case EMoveMode.MoveMode_AllVert:
                    MoveAllTo(true);
                    break;
                case EMoveMode.MoveMode_CenterX:
                    CenterAll(true, false);
                    break;
                case EMoveMode.MoveMode_CenterY:
                    CenterAll(false, true);
                    break;
                case EMoveMode.MoveMode_CenterAll:
                    CenterAll(true, true);
                    break;
            }
        }

        /// <summary>
        /// Return command: remove the object the popup was opened on
        /// </summary>
        public ICommand RemoveObjectCommand
        {
            get
            {
                if (m_RemoveObjectCommand == null)
                {
                    // The lambda reads PopupClickedObjIndex when it runs, so it removes the object
                    // clicked most recently, not the one from when the command was created.
                    m_RemoveObjectCommand = new RelayCommand(() => { RemoveObjectByUser(PopupClickedObjIndex); });
                }
                return m_RemoveObjectCommand;
            }
        }

        /// <summary>
        /// Return command: edit the empty space left of the object the popup was opened right of
        /// </summary>
        public ICommand EditEmptySpaceCommand
        {
            get
            {
                if (m_EditEmptySpaceCommand == null)
                {
                    // The same IsEmptySpaceAllowed flag serves as CanExecute and is checked again
                    // inside EditEmptySpace.
                    m_EditEmptySpaceCommand = new RelayCommand(EditEmptySpace, () => { return IsEmptySpaceAllowed; });
                }
                return m_EditEmptySpaceCommand;
            }
        }

        /// <summary>
        /// The empty space runs from the end of the nearest object before the clicked-right-of
        /// object (or the left offset) to its start; it may grow by the free space behind the
        /// last object. That object and all starting at or after it move by the change.
        /// </summary>
        private void EditEmptySpace()
        {
            int inRightOfIdx = PopupClickedRightOf;
            if (!IsEmptySpaceAllowed || (inRightOfIdx < 0) || (inRightOfIdx >= m_EngrObjList.Count))
                return;

            // Example: left offset 5, objects at 5-25, 30-50 and 60-80, clicked right of the
            // third. StartX is 60, dbEndBefore becomes 50 (the largest end not past 60), the space
            // is 10 and dbEndOfJob is 80.
            double dbStartX = m_EngrObjList[inRightOfIdx].GetOutputParameter.StartX;
            double dbEndBefore = ScreenOffset_Left;
            double dbEndOfJob = 0;
            foreach (EngravableObjectViewRecord item in m_EngrObjList)
            {
                double dbEndX = item.GetOutputParameter.StartX + item.GetOutputParameter.Width;
                if ((dbEndX <= dbStartX) && (dbEndX > dbEndBefore))
                    dbEndBefore = dbEndX;
                // dbEndOfJob starts at 0 and ends as the right edge of the farthest object.
                dbEndOfJob = Math.Max(dbEndOfJob, dbEndX);
            }
            double dbEmptySpace = dbStartX - dbEndBefore;

            // The dialog's maximum is the current space plus the free room behind the job. With a
            // length of 100 and a right offset of 5: 10 + 100 - 5 - 80 = 25.
            View.EditEmptySpaceDlg dlg = new View.EditEmptySpaceDlg(dbEmptySpace, dbEmptySpace + Length - ScreenOffset_Right - dbEndOfJob);
            if (dlg.ShowDialog() != true)
                return;
            // The input is clamped to 0..max, and the delta is taken against the old space. With
            // an old space of 10, entering 30 gives 25 and a delta of 15; entering -3 gives 0 and
            // a delta of -10, which closes the gap.
            double dbDelta = Math.Min(Math.Max(dlg.EmptySpace, 0), dlg.MaxEmptySpace) - dbEmptySpace;

            // Only objects starting at or right of the clicked object's start shift in X; objects
            // to the left stay, and Y is unchanged.
            OffsetObjects(item => item.GetOutputParameter.StartX >= dbStartX, dbDelta, 0);
        }
        #endregion

        #region Copy/PasteData
        public ICommand CopyDataCommand
        {
            get
            {
                if (m_CopyDataCommand == null)
                {
                    // The copy and paste commands have no CanExecute, so they are always enabled
                    // and check the popup index themselves.
                    m_CopyDataCommand = new RelayCommand(() => { CopyData(); });
                }
                return m_CopyDataCommand;
            }
        }

        public ICommand PasteDataCommand
        {
            get
            {
                if (m_PasteDataCommand == null)
                {
                    m_PasteDataCommand = new RelayCommand(() => { PasteData(); });
                }
                return m_PasteDataCommand;
            }
        }

        private void CopyData()
        {
            // Copying only records the source list index; nothing is copied until paste runs.
            if (m_EngrObjList.Count > 0 && PopupClickedObjIndex >= 0 && PopupClickedObjIndex < m_EngrObjList.Count)
            {
                CopyObjIndex = PopupClickedObjIndex;
            }
        }

        private void PasteData()
        {
            if (m_EngrObjList.Count > 0 && PopupClickedObjIndex >= 0 && PopupClickedObjIndex < m_EngrObjList.Count)
            {
                // CopyObjIndex is passed as it is and may still be -1 when no copy was made or it
                // was reset by an add, exchange or duplicate.
                CopyDataClicked(CopyObjIndex, PopupClickedObjIndex, true);
            }
        }
        #endregion

        #region Select Link handlers

        /// <summary>
        /// Return command: Select link object
        /// </summary>
        public ICommand SelectLinkCommand
        {
            get
            {
                if (m_SelectLinkCommand == null)
                {
                    m_SelectLinkCommand = new RelayCommand<bool>(SelectLink);
                }
                return m_SelectLinkCommand;
            }
        }

        /// <summary>
        /// Unbind exisiting "Select Link Object"
        /// </summary>
        private void SelectLink(bool u_boLinkObjWasSet)
        {
            // The parameter says whether the clicked object already has a link: true unbinds it
            // and shows a splash message, false starts selecting a link object.
            if (m_EngrObjList.Count > 0 && PopupClickedObjIndex >= 0 && PopupClickedObjIndex < m_EngrObjList.Count)
            {
                if (u_boLinkObjWasSet == true)
                {
                    UnbindLinkObject(PopupClickedObjIndex);
                    PopupInfo = Resources.Strings.Splash_UnbindingSuccessful;
                    ShowPopupInfo = true;
                }
                else
                {
                    SelectLinkObject(PopupClickedObjIndex);
                }
            }
        }

        /// <summary>
        /// Check if a subjacent LinkObj is binded recursive to a given object
        /// </summary>
        /// <param name="u_inArrangerIndexLinkObj"></param>
        /// <param name="u_inArrangerIndexObj"></param>
        /// <returns></returns>
        private bool IsLinkObjBindedRecursiveToObj(int u_inArrangerIndexLinkObj, int u_inArrangerIndexObj)
        {
            // Follows the binding chain from the link object and returns true once the chain
            // reaches the given object. Example: 5 is bound to 2, so checking (5, 2) finds the
            // record with index 5, recurses with its binding 2 and returns true. A -1 binding ends
            // the chain.
            if (u_inArrangerIndexLinkObj == -1)
            {
                return false;
            }
            if (u_inArrangerIndexLinkObj == u_inArrangerIndexObj)
            {
                return true;
            }

            // An arranger index with no matching record ends the search with false. So does a
            // record that is neither a file, text nor marking object.
            foreach (EngravableObjectViewRecord item in m_EngrObjList)
            {
                if (item.ArrangerIdx == u_inArrangerIndexLinkObj)
                {
                    if (item.IsFileObject)
                    {
                        return IsLinkObjBindedRecursiveToObj(item.FileObj_GetBindingIndex, u_inArrangerIndexObj);
                    }
                    else if (item.IsTextObject)
                    {
                        return IsLinkObjBindedRecursiveToObj(item.TextObj_GetBindingIndex, u_inArrangerIndexObj);
                    }
                    else if (item.IsMarkingObject)
                    {
                        return IsLinkObjBindedRecursiveToObj(item.MarkingObj_GetBindingIndex, u_inArrangerIndexObj);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Save all files if they were changed
        /// </summary>
        public ICommand SaveAllFilesCommand
        {
            get
            {
                if (m_SaveAllFilesCommand == null)
                {
                    // Always enabled; the handler itself checks that the output module exists.
                    m_SaveAllFilesCommand = new RelayCommand(SaveAllFiles);
                }
                return m_SaveAllFilesCommand;
            }
        }

        /// <summary>
        /// Save all files if they were changed
        /// </summary>
        private void SaveAllFiles()
        {
            if (m_pOutputModule != null)
            {
                // The COM signature takes an sbyte flag, so true is passed as 1 through
                // Convert.ToSByte.
                m_pOutputModule.SaveAllFilesInView(Convert.ToSByte(true));
            }
        }

        #region Structure region
        /// <summary>
        /// Open structure region settings
        /// </summary>
        public ICommand RegionSettingsCommand
        {
            get
            {
                if (m_RegionSettingsCommand == null)
                {
                    // Like the other region commands, it is created on first read, cached and has
                    // no CanExecute, so it is always enabled.
                    m_RegionSettingsCommand = new RelayCommand(OpenRegionSettings);
                }
                return m_RegionSettingsCommand;
            }
        }

        /// <summary>
        /// Load region file for all selected layers in the current job
        /// </summary>
        public ICommand LoadRegionsCommand
        {
            get
            {
                if (m_LoadRegionsCommand == null)
                {
                    m_LoadRegionsCommand = new RelayCommand(LoadRegions);
                }
                return m_LoadRegionsCommand;
            }
        }

        /// <summary>
        /// Remove all defined (computed) structure regions for all layers from output
        /// </summary>
        public ICommand RemoveRegionsCommand
        {
            get
            {
                if (m_RemoveRegionsCommand == null)
                {
                    m_RemoveRegionsCommand = new RelayCommand(RemoveRegions);
                }
                return m_RemoveRegionsCommand;
            }
        }
        #endregion Structure region
        #endregion Select Link handlers
    }
}
