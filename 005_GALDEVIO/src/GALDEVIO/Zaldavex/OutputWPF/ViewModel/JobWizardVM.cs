/*
 * Runs a four-page job-creation wizard and then serves as the callback object that supplies the
 * collected settings for the arranger's job parameters. The constructor stores the machine limits
 * and COM interfaces, builds the printing form, layout, job file and specials pages in that order,
 * and opens the first page. Navigation always goes through CurrentPage, which toggles each page's
 * IsCurrentPage so pages get their open and close hooks, and a page can be entered only if the
 * page before it is valid. Next on the last valid page sets the result flag and raises
 * RequestClose; Cancel raises it without a result. Disposal disposes the pages and releases the
 * COM objects only when this object owns them.
 */
using Newtonsoft.Json.Converters;
using GALDEVIO.Zaldavex.OutputWPF.TemplateInfo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public class JobWizardVM : GALDEVIO.Zaldavex.BasicCLRLib.ViewModelBase, CAMInterOpLib.IGetInfoFromJobWizardCB
    {
        #region Fields

        private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_cancelCommand;
        private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_moveNextCommand;
        private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_movePreviousCommand;
        /// <summary>
        /// Fixed order from CreatePages: printing form 0, layout 1, job files 2, specials 3; the
        /// pages' own page numbers must match these positions.
        /// </summary>
        private ReadOnlyCollection<JobWizardPageBaseVM> m_pages;
        private JobWizardPageBaseVM m_currentPage;

        /// <summary>
        /// When false, DisposeUnmanagedResources leaves the output module and arranger untouched
        /// and their lifetime stays with the caller.
        /// </summary>
        private readonly bool m_boOwnerOfCOMObjects;
        private readonly bool m_boIsServiceAccess;
        private CAMInterOpLib.ICAMOutputModule m_pOutputModule;
        private CAMInterOpLib.IArranger m_pArranger;

        /// <summary>
        /// Edited by the pages through the base-class forwarding properties; the limits below are
        /// fixed at construction.
        /// </summary>
        private double m_dbCircumferenceMM;
        private double m_dbScreenLengthMM;
        
        private double m_dbMinScreenLengthMM;
        private double m_dbMaxScreenLengthMM;
        private double m_dbMinCircumferenceMM;
        private double m_dbMaxCircumferenceMM;
        private double m_dbLeftScreenOffsetMM;
        private double m_dbRightScreenOffsetMM;
        private CAMInterOpLib._EGUIMode m_eGUIMode;

        private bool m_boIsEndless = true;
        private bool m_boScreenTypesAvailable = true;
        private bool m_boPowerAdjustable = true;
        private bool m_boIndustry4_0_Support;

        /// <summary>
        /// Set only by MoveToNextPage on the last page; once true it also keeps Next disabled, and
        /// GetResult returns it.
        /// </summary>
        private bool m_boResultOK = false;
        private bool m_boIsDarkTheme = false;

        private PrintingFormPageVM m_PrintingFormVM;
        private JobLayoutPageVM m_LayoutPageVM;
        private SelectJobFilesPageVM m_SelectJobFilesPageVM;
        private JobSpecialsPageVM m_SpecialsPageVM;

        /// <summary>
        /// Filled field by field by SetI40Parameter and exposed through I40Parameter.
        /// </summary>
        private CAMInterOpLib._JobI40Params m_I40Parameter;
        #endregion Fields

        #region Constructors
        public JobWizardVM(CAMInterOpLib._EGUIMode u_eGUIMode, bool u_boScreenTypesAvailable, bool u_boIsDarkTheme, 
            double u_dbCircumference, double u_dbMinCircumference, double u_dbMaxCircumference, 
            double u_dbScreenLength, double u_dbMinScreenLength, double u_dbMaxScreenLength, 
            double u_dbLeftScreenOffset, double u_dbRightScreenOffset, CAMInterOpLib.ICAMOutputModule u_pOutputModule, CAMInterOpLib.IArranger u_pArranger,
            bool u_boOwnerOfCOMObjects, bool u_boIsServiceAccess, bool u_boIsEndless, bool u_boPowerAdjustable, bool u_Industry4_0_Support)
        {
            m_eGUIMode = u_eGUIMode;
            m_boScreenTypesAvailable = u_boScreenTypesAvailable;
            m_boIsDarkTheme = u_boIsDarkTheme;

            m_boPowerAdjustable = u_boPowerAdjustable;
            m_boIndustry4_0_Support = u_Industry4_0_Support;

            m_dbCircumferenceMM = u_dbCircumference;
            m_dbMinCircumferenceMM = u_dbMinCircumference;
            m_dbMaxCircumferenceMM = u_dbMaxCircumference;

            m_dbScreenLengthMM = u_dbScreenLength;
            m_dbMinScreenLengthMM = u_dbMinScreenLength;
            m_dbMaxScreenLengthMM = u_dbMaxScreenLength;

            m_dbLeftScreenOffsetMM = u_dbLeftScreenOffset;
            m_dbRightScreenOffsetMM = u_dbRightScreenOffset;

            m_pOutputModule = u_pOutputModule;
            m_pArranger = u_pArranger;

            m_boOwnerOfCOMObjects = u_boOwnerOfCOMObjects;

            m_boIsServiceAccess = u_boIsServiceAccess;

            m_boIsEndless = u_boIsEndless;

            // The can-execute delegates re-evaluate page state on every query, so the buttons
            // follow the current page's validity without extra bookkeeping.
            m_movePreviousCommand = new BasicCLRLib.RelayCommand(() => this.MoveToPreviousPage(), () => this.CanMoveToPreviousPage);

            m_moveNextCommand = new BasicCLRLib.RelayCommand(() => this.MoveToNextPage(), () => this.CanMoveToNextPage);

            m_cancelCommand = new BasicCLRLib.RelayCommand(() => this.CancelOrder());

            // Pages must exist before the first page is selected; setting CurrentPage here also
            // runs PageOpened on the printing form page.
            CreatePages();

            CurrentPage = Pages[0];
        }
        #endregion Constructors

        #region MoveCancelCommands

        public ICommand CancelCommand
        {
            get { return m_cancelCommand; }
        }

        private void CancelOrder()
        {
            OnRequestClose();
        }

        public ICommand MovePreviousCommand
        {
            get { return m_movePreviousCommand; }
        }

        private bool CanMoveToPreviousPage
        {
            // With no current page the index is -1, so Previous is disabled.
            get { return 0 < CurrentPageIndex; }
        }

        private void MoveToPreviousPage()
        {
            if (CanMoveToPreviousPage == true)
            {
                // Going back does not check any page's validity.
                CurrentPage = Pages[CurrentPageIndex - 1];
            }
        }

        public ICommand MoveNextCommand
        {
            get { return m_moveNextCommand; }
        }

        private bool CanMoveToNextPage
        {
            // The Next command is enabled only while the current page validates; on the last page
            // the same check decides whether the wizard ends with a result, and once it has ended
            // with one, Next stays disabled so the job is created only once.
            get { return (m_boResultOK == false && CurrentPage != null && CurrentPage.IsValid() == true); }
        }

        private void MoveToNextPage()
        {
            if (CanMoveToNextPage == true)
            {
                // With four pages, Next from index 2 moves to index 3; from index 3 the else
                // branch ends the wizard.
                if (CurrentPageIndex < (Pages.Count - 1))
                {
                    CurrentPage = Pages[CurrentPageIndex + 1];
                }
                else
                {
                    if (IsOnLastPage == true)
                    {
                        if (CurrentPage.IsValid() == true)
                        {
                            // Only a valid last page produces a positive result; the flag is set
                            // before RequestClose so a handler that reads GetResult already sees
                            // it.
                            m_boResultOK = true;
                        }
                    }
                    OnRequestClose();
                }
            }
        }  
        #endregion MoveCancelCommands

        #region Properties

        public bool IsSmartGUI { get { return (m_eGUIMode == CAMInterOpLib._EGUIMode.GUIMode_smart); } }
        public bool IsNotSmartGUI { get { return (m_eGUIMode != CAMInterOpLib._EGUIMode.GUIMode_smart); } }

        public bool IsServiceAccess { get { return m_boIsServiceAccess; } }

        public bool IsEndless
        {
            get { return m_boIsEndless; }
        }

        public double CircumferenceMM 
        { 
            get { return m_dbCircumferenceMM; }
            // Stores without notification; the base page raises the change for its own binding.
            set {  m_dbCircumferenceMM = value; }
            
        }
        public double ScreenLengthMM 
        {
            get { return m_dbScreenLengthMM; }
            set
            {
                // The layout page's job width follows the screen length, but only on an actual
                // change and only once the layout page exists.
                if (m_dbScreenLengthMM != value)
                {
                    m_dbScreenLengthMM = value;
                    if (m_LayoutPageVM != null)
                    {
                        m_LayoutPageVM.JobWidthMM = m_dbScreenLengthMM;
                    }
                }
            }
        }

        // read only
        public double MinCircumferenceMM { get { return m_dbMinCircumferenceMM; } }
        public double MaxCircumferenceMM { get { return m_dbMaxCircumferenceMM; } }

        public double MinScreenLengthMM { get { return m_dbMinScreenLengthMM; } }
        public double MaxScreenLengthMM { get { return m_dbMaxScreenLengthMM; } }

        public double LeftScreenOffsetMM { get { return m_dbLeftScreenOffsetMM; } }
        public double RightScreenOffsetMM { get { return m_dbRightScreenOffsetMM; } }

        public bool AreScreenTypesAvailable { get { return m_boScreenTypesAvailable; } }

        public JobWizardPageBaseVM CurrentPage
        {
            get { return m_currentPage; }
            private set
            {
                // Re-selecting the same page does nothing, so no hooks or notifications fire.
                if (value == m_currentPage)
                {
                    return;
                }

                JobWizardPageBaseVM oldCurrentPage = m_currentPage;
                try
                {
                    // Order matters: the old page is closed before the new one is opened, so at
                    // most one page has IsCurrentPage set at any time.
                    if (m_currentPage != null)
                    {
                        m_currentPage.IsCurrentPage = false;
                    }

                    m_currentPage = value;
                    if (m_currentPage != null)
                    {
                        m_currentPage.IsCurrentPage = true;
                    }
                }
                catch (Exception e)
                {
                    // If a hook throws, the new page is closed again and the old page reopened,
                    // then the exception is rethrown and no change notifications are raised.
                    if (m_currentPage != null)
                    {
                        m_currentPage.IsCurrentPage = false;
                    }

                    m_currentPage = oldCurrentPage;
                    if (m_currentPage != null)
                    {
                        m_currentPage.IsCurrentPage = true;
                    }

                    throw e;
                }
                
                OnPropertyChanged("CurrentPage");
                // IsOnLastPage is derived from the current page, so it is announced together with
                // it.
                OnPropertyChanged("IsOnLastPage");
            }
        }

        public bool IsOnLastPage
        {
            get
            {
                // Pages is null after disposal.
                if (Pages == null)
                {
                    return false;
                }

                // With four pages this is true only at index 3; a missing current page gives -1
                // and therefore false.
                return (CurrentPageIndex == (Pages.Count - 1));
            }
        }

        public ReadOnlyCollection<JobWizardPageBaseVM> Pages
        {
            get { return m_pages; }
        }

        public bool IsAnyTemplateLoaded
        {
            get 
            {
                if (m_LayoutPageVM == null)
                {
                    return false;
                }
                // Counts the layout page's template list; false before the layout page exists.
                return (m_LayoutPageVM.TemplateInfoList.Count > 0); 
            }
        }

        public CAMInterOpLib._JobI40Params I40Parameter { get { return m_I40Parameter; } }

        #endregion Properties

        #region RequestCLose Event

        public event EventHandler RequestClose;
        #endregion RequestCLose Event

        #region Methods

        public void SelectedLayoutChanged()
        {
            // Broadcast to every page, including the page that reported the change.
            foreach (JobWizardPageBaseVM pageVM in m_pages)
            {
                pageVM.SelectedLayoutChanged();
            }
        }
        #endregion Methods

        #region INTERFACE IGetInfoFromJobWizardCB
        public double GetNewCircumference()
        {
            // Reads the printing form page's values, not the wizard's own stored circumference.
            return m_PrintingFormVM.CircumferenceMM;
        }

        public double GetNewScreenLength()
        {
            return m_PrintingFormVM.ScreenLengthMM;
        }
        #endregion INTERFACE IGetInfoFromJobWizardCB

        public void SetI40Parameter(string u_strOrderNumber, string u_strProductCode, string u_strReceipeName, uint u_uiQuantityToProduce)
        {
            m_I40Parameter.bstrOrderNumber = u_strOrderNumber;
            m_I40Parameter.bstrProductCode = u_strProductCode;
            m_I40Parameter.bstrRecipeName = u_strReceipeName;
            m_I40Parameter.uiQuantityToProduce = u_uiQuantityToProduce;
        }

        #region Methods 

        public bool CreateJobFromTemplateAndOpen(CAMInterOpLib.IArranger u_pArranger, CAMInterOpLib.IArrangerInfoCB u_pArrangerInfoCB, CAMInterOpLib.IArrangerInconsistencyCB u_pArrangerInconsistencyCB )
        {
            // Uses the template selected on the layout page and the arranger passed in, not the
            // stored one; true goes over as sbyte 1 and any nonzero value returned in
            // boProgressMaskOn converts back to true.
            string bstrTemplateFilePath = m_LayoutPageVM.GetSelectedLayoutTemplate().TemplateFileName;
            sbyte boProgressMaskOn;
            u_pArranger.CreateJobFromTemplateAndOpen(bstrTemplateFilePath, u_pArrangerInfoCB, u_pArrangerInconsistencyCB, this, Convert.ToSByte(true), out boProgressMaskOn);

            return Convert.ToBoolean(boProgressMaskOn);
        }

        public CAMInterOpLib.ICAMOutputModule GetCAMOutputModule()
        {
            return m_pOutputModule;
        }

        public CAMInterOpLib.IArranger GetArranger()
        {
            return m_pArranger;
        }

        public void PropertiesForCanMoveToPageChanged()
        {
            // Lets each page's MoveToCommand binding re-read CanMoveToPage after some page's
            // validity changed.
            foreach (JobWizardPageBaseVM pageVM in m_pages)
            {
                pageVM.PropertyForCanMoveToPageChanged();
            }
        }

        public void MoveToPage(int u_inPageIndex)
        {
            // A disallowed move is ignored without any error; the index is expected to lie between
            // 0 and Pages.Count - 1.
            if (CanMoveToPage(u_inPageIndex) == true)
            {
                CurrentPage = Pages[u_inPageIndex];
            }
        }

        public bool CanMoveToPage(int u_inPageIndex)
        {
            // Only the immediately preceding page is checked: index 3 needs Pages[2] to be valid,
            // and index 0 is allowed whenever the pages exist.
            return (m_pages != null && (u_inPageIndex <= 0 || Pages[u_inPageIndex - 1].IsValid() == true));
        }
        #endregion Methods


        public void GetDataFromJobWizard(uint u_uiArrangerInfoObjNr, out CAMInterOpLib._SimpleCreateJobParamsToArranger u_JobStruct)
        {
            // Builds the arranger's job struct from the printing form, layout, specials and job
            // file pages; the entry from the job file list is the one whose arranger info object
            // number matches the argument.
            double dbCircumferenceMM = CircumferenceMM;
            double dbScreenLengthMM = ScreenLengthMM;

            // No selected mesh gives -1 for both mesh and screen type; otherwise the mesh text is
            // parsed with int.Parse, which throws on non-numeric text.
            int inMesh = string.IsNullOrEmpty(m_PrintingFormVM.SelectedMesh) ? -1 : int.Parse(m_PrintingFormVM.SelectedMesh);
            int inScreenType = string.IsNullOrEmpty(m_PrintingFormVM.SelectedMesh) ? -1: m_PrintingFormVM.SelectedScreenType;
            string bstrCustomer = m_PrintingFormVM.SelectedDataSet.Customer;
            string bstrCalibration = m_PrintingFormVM.SelectedDataSet.Calibration;
          
            string bstrTemplatePath = m_LayoutPageVM.GetSelectedLayoutTemplate().TemplateFileName;

            u_JobStruct.dbNewCircumferenceMM = dbCircumferenceMM;
            u_JobStruct.dbNewScreenLengthMM = dbScreenLengthMM;
            u_JobStruct.inNewMesh = inMesh;
            u_JobStruct.inScreenType = inScreenType;
            u_JobStruct.bstrDataSetCustomer = bstrCustomer;
            u_JobStruct.bstrDataSetCalibration = bstrCalibration;
            // Positioning 0 stays 0 and any other value maps to 1; with 0 the job starts at the
            // left screen offset, otherwise at the layout page's JobStartXMM, so positioning 2
            // gives enum 1 and the layout start.
            u_JobStruct.eJobPositioning = (CAMInterOpLib._EJobPositioning)((m_LayoutPageVM.SelectedJobPositioning == 0) ? 0 : 1);
            u_JobStruct.dbJobWidthMM = m_LayoutPageVM.JobWidthMM;
            u_JobStruct.dbJobStartXMM = ((m_LayoutPageVM.SelectedJobPositioning == 0) ? LeftScreenOffsetMM : m_LayoutPageVM.JobStartXMM);

            u_JobStruct.StructModifyDataParams.uiEngravingSteps = m_SpecialsPageVM.MultiPassOutput;
            u_JobStruct.StructModifyDataParams.dbOutputSpeedMPS = m_SpecialsPageVM.OuputSpeedMPS;
            u_JobStruct.StructModifyDataParams.uiNrOfRepeats = m_SpecialsPageVM.RepeatsInCircumference;
            u_JobStruct.StructModifyDataParams.dbOutputPower = m_SpecialsPageVM.OuputPower;
            // Inverted: a test output sends 0, meaning no reference run before output.
            u_JobStruct.StructModifyDataParams.boReferenceBeforeOutput = Convert.ToSByte(!m_SpecialsPageVM.TestOutput);
            u_JobStruct.StructModifyDataParams.boBlowUpScreen = Convert.ToSByte(m_SpecialsPageVM.InflatePrintForm);

            u_JobStruct.boNoFillingBetweenObjects = Convert.ToSByte(m_SpecialsPageVM.NoFillingBetweenObjects);

            // UInt32.MaxValue marks no match, and it is never a valid list index.
            uint uiPageNr = UInt32.MaxValue;
            uint uiCounter;
            for (uiCounter = 0; uiCounter < m_SelectJobFilesPageVM.TemplateFileList.Count; uiCounter++)
            {
                if (m_SelectJobFilesPageVM.TemplateFileList[(int)uiCounter].GetArrangerInfoObjNr() == u_uiArrangerInfoObjNr)
                {
                    uiPageNr = uiCounter;
                    break;
                }
            }

            if (uiPageNr == UInt32.MaxValue)
            {
                // No file entry for the requested object number is reported as a code-logic hard
                // error.
                throw BasicCLRLib.ZaldavexExceptions.CreateException(BasicCLRLib.EErrorCode.ErrorCode_CodeLogic,
                                                                         BasicCLRLib.EErrorLevel.ErrorLevel_HardError,
                                                                         BasicCLRLib.EErrorTaskSlot.ErrorTaskSlot_1);
            }


            u_JobStruct.bstrFileName = m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].FileName;
            u_JobStruct.inPDFPage = m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].PDFPage;
            u_JobStruct.bstrInlayText = m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].InlayText;

            // screen
            if (m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].IsFileSelectableObject == true)
            {
                // Screen data comes from the separation chosen by SelectedSeparation, and only
                // when the entry is both file- and screen-selectable; otherwise it has 0 screens,
                // -1 numbers and a null name.
                if (m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].IsScreenSelectableObject == true)
                {
                    u_JobStruct.inNrOfScreens = m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].AllSeparationInfos[m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].SelectedSeparation].NrOfScreens;
                    u_JobStruct.inScreenNr = m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].AllSeparationInfos[m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].SelectedSeparation].ScreenNr;
                    u_JobStruct.inModelNr = (int)m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].AllSeparationInfos[m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].SelectedSeparation].ModelNr;
                    u_JobStruct.bstrScreenName = m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].AllSeparationInfos[m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].SelectedSeparation].ScreenName;
                }
                else
                {
                    u_JobStruct.inNrOfScreens = 0;
                    u_JobStruct.inScreenNr = -1;
                    u_JobStruct.inModelNr = -1;
                    u_JobStruct.bstrScreenName = null;
                }
            }
            else
            {
                u_JobStruct.inNrOfScreens = 0;
                u_JobStruct.inScreenNr = -1;
                u_JobStruct.inModelNr = -1;
                u_JobStruct.bstrScreenName = null;
            }

            // text
            if (m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].IsTextObject == true)
            {                
                u_JobStruct.boInvertTextOfTextObj = Convert.ToSByte(m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].InvertText);
                u_JobStruct.bstrTextObjText = m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].TextObjText;
            }
            else
            {
                u_JobStruct.boInvertTextOfTextObj = 0;
                u_JobStruct.bstrTextObjText = null;
            }

            // marking
            if (m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].IsMarkingObject == true)
            {
                u_JobStruct.StructMarkingParams = m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].MarkingObjParams;
                u_JobStruct.StructInlayObjParams = m_SelectJobFilesPageVM.TemplateFileList[(int)uiPageNr].InlayObjParams;
            }
            else
            {
                // marking param init
                CAMInterOpLib._MarkingObjectParamStruct markingObjparams;

                markingObjparams.eMarkingType = CAMInterOpLib._EEngravableMarkingType.EngravableMarkingType_Round;
                markingObjparams.eMarkingUse = CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_Pico;
                markingObjparams.eMarkingMode = CAMInterOpLib._EEngravableMarkingMode.EngravableMarkingMode_Edit;
                markingObjparams.eOrientationMode = CAMInterOpLib._EOrientationMode.OrientationMode_0;
                markingObjparams.boAutoOrderOffset = 0;
                markingObjparams.boAdditionalRegisterMark = 0;
                markingObjparams.boRegisterMarkFrame = 0;
                markingObjparams.boInvertMarking = 0;
                markingObjparams.inBindingIndex = -1;
                markingObjparams.inSeqNumber = 1;
                markingObjparams.inNrOfScreens = 1;
                markingObjparams.dbOffsetY = 0.0;
                markingObjparams.dbStrokeWidth = 0.0;
                markingObjparams.bstrInlayText = null;

                u_JobStruct.StructMarkingParams = markingObjparams;


                // inlay param

                CAMInterOpLib._StructInlayObjectParams inlayObjparams;
                inlayObjparams.eMode = CAMInterOpLib._EInlayObjectDisplayMode.InlayObjectDisplayMode_Normal;
                inlayObjparams.ePrintingMode= CAMInterOpLib._EInlayObjectPrintingMode.InlayObjectPrintingMode_Normal;
                inlayObjparams.bstrInlayLogoName = null;
                inlayObjparams.dbDepthPercent = 0;
                inlayObjparams.dbGapWidth = 0;
                inlayObjparams.dbStartX =  0;
                inlayObjparams.dbStartY =  0;
                inlayObjparams.dbWidth = 0;
                inlayObjparams.dbHeight = 0;
                inlayObjparams.boAutoPositioning = 0;
                inlayObjparams.eFlipMode = CAMInterOpLib._EFlipMode.FlipMode_None;
                inlayObjparams.eType = CAMInterOpLib._EInlayObjectType.InlayObjectType_Text;

                u_JobStruct.StructInlayObjParams = inlayObjparams;
            }
        }

        private void CreatePages()
        {
            string bstrOutputDevice;
            // The device name is needed by the printing form page's constructor, so it is fetched
            // first.
            m_pOutputModule.GetDeviceName(out bstrOutputDevice);
            m_PrintingFormVM = new PrintingFormPageVM(this, m_eGUIMode, m_boScreenTypesAvailable, m_boIsDarkTheme, bstrOutputDevice);      
            m_LayoutPageVM = new JobLayoutPageVM(this, m_eGUIMode, m_boScreenTypesAvailable, m_boIsDarkTheme);
            m_SelectJobFilesPageVM = new SelectJobFilesPageVM(this, m_eGUIMode, m_boScreenTypesAvailable, m_boIsDarkTheme);
            m_SpecialsPageVM = new JobSpecialsPageVM(this, m_eGUIMode, m_boScreenTypesAvailable, m_boIsDarkTheme, m_boPowerAdjustable, m_boIndustry4_0_Support);

            // Adding order sets the indices used for navigation and CanMoveToPage; PageSequence
            // marks the first and last page for the views.
            List<JobWizardPageBaseVM> pageList = new List<JobWizardPageBaseVM>();
            pageList.Add(m_PrintingFormVM);
            m_PrintingFormVM.PageSequence = EPageSequenceType.First;

            pageList.Add(m_LayoutPageVM);
            m_LayoutPageVM.PageSequence = EPageSequenceType.Middle;

            pageList.Add(m_SelectJobFilesPageVM);
            m_SelectJobFilesPageVM.PageSequence = EPageSequenceType.Middle;

            pageList.Add(m_SpecialsPageVM);
            m_SpecialsPageVM.PageSequence = EPageSequenceType.Last;


            m_pages = new ReadOnlyCollection<JobWizardPageBaseVM>(pageList);

            // Init runs only after m_pages is built, so a page's initialisation can already reach
            // the wizard's full page list.
            m_PrintingFormVM.Init(true);
            m_LayoutPageVM.Init();
            m_SelectJobFilesPageVM.Init();
            m_SpecialsPageVM.Init();
        }

        private int CurrentPageIndex
        {
            get
            {
                // Returns -1 when no page is selected; IndexOf also gives -1 for a page not in the
                // list.
                if (CurrentPage == null)
                {
                    return -1;
                }
                else
                {
                    return Pages.IndexOf(CurrentPage);
                }
            }
        }

        private void OnRequestClose()
        {
            // The handler is copied to a local before the null check, so a subscriber removed
            // between check and call cannot cause a null invocation.
            EventHandler handler = this.RequestClose;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void PreClose()
        {
            // Cancels the layout page's smart template loading before the wizard closes.
            m_LayoutPageVM.LoadSmartTemplates_Cancel();
        }

        public bool GetResult()
        {
            return m_boResultOK;
        }

        protected override void DisposeManagedResources()
        {
            // Commands are cleared and announced so bindings drop them before the pages are
            // disposed.
            m_movePreviousCommand = null;
            m_moveNextCommand = null;
            m_cancelCommand = null;

            OnPropertyChanged("MovePreviousCommand");
            OnPropertyChanged("MoveNextCommand");
            OnPropertyChanged("CancelCommand");

            for (int i = 0; i < m_pages.Count; i++)
            {
                m_pages[i].Dispose();
            }

            // Afterwards Pages returns null, so IsOnLastPage reports false and CanMoveToPage
            // refuses every index.
            m_pages = null;
        }

        protected override void DisposeUnmanagedResources()
        {
            // Only an owning wizard releases the COM references; in that case both fields are
            // cleared even when they were already null.
            if (m_boOwnerOfCOMObjects == true)
            {
                if (m_pOutputModule != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_pOutputModule);
                }
                m_pOutputModule = null;

                if (m_pArranger != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_pArranger);
                }
                m_pArranger = null;

            }
        }
    }
}
