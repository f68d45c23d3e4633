using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using CAMInterOpLib;
using RegistryModuleLib;
using TextMgrLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// This class represents exactly one and only one unique object, with the
    /// following properties:
    /// - File object
    /// - Marking object (crosses)
    /// - Text object
    /// The order of the objects must be the same as the one in the module ArrangerInfo
    /// to ensure that the objects can be mapped uniquely back into the module.
    /// </summary>
    public class SelectedFileTemplateInfo : INotifyPropertyChanged
    {
        private  SelectJobFilesPageVM m_Parent;             // I: Parent VM 
        private int m_inSelectedSeparation = -1;            // I: Index of selected separation	 
        private int m_inCurrentTemplateInfo;                // I: Number of this template info
        private uint m_uiArrangerInfoObjNr;                 // I: Nr of the corresponding ArrangerInfoObjNr in the Arranger ObjMgr
        private tagRECT m_rcBitmap;                         // I: Rectangle of the Screen (Bitmap)
        private int m_inObjectNr;                           // I: Nr of the arrangerinfo object
        private string m_strObjectTypeIcon;                 // I: Object Type Icon
        private string m_strFileName;                       // I: Filename of the input file
        private string m_strFixedFileSeparation;            // I: Fixed internal file separation name
        private string m_strFixedFilePath;                  // I: Fixed internal file path
        private int m_inPDFPage;                            // I: PDF Page of the input file
        private bool m_IsFocused;                           // I: Object has the keyboard focus	
        private bool m_boHasSeparations;                    // I: True if the screen has separations
        private bool m_boIsScreenSelectableObject;          // I: True, if it is a screen selectable object (all types besides text)	
        private String m_strInlayText;                      // I: Text object Inlay
        private String m_strText;                           // I: Text object Text
        private bool m_boInvertText;                        // I: Text object Inverted	
        private _StructInlayObjectParams m_InlayObjParams;  // I: Current Inlay Object Params	
        private _MarkingObjectParamStruct m_MarkingObjParams; // I: Current Marking Object Params
        private bool m_boIsPicoBindingPossible;             // I: True, if a pico can be bind at all	
        private ObservableCollection<SeparationInfo> m_AllSeparationInfos; // I: All separations of the current file, if any has been selected
        private RelayCommand m_BrowseFileCommand;           // I: Browse file command
        
        /// <summary>
        /// Constructor
        /// </summary>
        public SelectedFileTemplateInfo(SelectJobFilesPageVM u_Parent, int u_inNr, TemplateInfo.SingleArrangerInfo u_ArrangerInfo)
        {
            m_Parent = u_Parent;
            m_uiArrangerInfoObjNr = u_ArrangerInfo.ArrangerInfoObjNr;
            m_rcBitmap.left = u_ArrangerInfo.BitmapRect.Left;
            m_rcBitmap.top = u_ArrangerInfo.BitmapRect.Top;
            m_rcBitmap.right = u_ArrangerInfo.BitmapRect.Right;
            m_rcBitmap.bottom = u_ArrangerInfo.BitmapRect.Bottom;
            IsTextObject = u_ArrangerInfo.TextObject_IsValid;
            IsMarkingObject = u_ArrangerInfo.MarkingObj_IsValid;
            // File objects are exactly those that are neither text nor marking. Text and marking
            // can both be true if both are valid in the arranger info.
            IsFileSelectableObject = !u_ArrangerInfo.TextObject_IsValid && !u_ArrangerInfo.MarkingObj_IsValid;
            TextObjText = u_ArrangerInfo.TextObj_Text;
            InvertText = u_ArrangerInfo.TextObj_InvertText;
            InlayText = u_ArrangerInfo.InlayText;
            m_InlayObjParams = u_ArrangerInfo.InlayObjParams;

            // This relies on m_Parent being assigned above, because IsSmartGUI reads through the
            // parent. Don't move this block before that assignment.
            if (IsSmartGUI && IsMarkingObject)
            {
                // Autopositioning in Smart GUI is always true
                m_InlayObjParams.boAutoPositioning = Convert.ToSByte(true);
            }

            m_MarkingObjParams = u_ArrangerInfo.MarkingObjParams;

            // The frame flag is cleared on load for hair-cross marks.
            if (m_MarkingObjParams.eMarkingUse == _EEngravableMarkingUse.EngravableMarkingUse_HairCross)
            {
                m_MarkingObjParams.boRegisterMarkFrame = 0;
            }

            IsPicoBindingPossible = false;
            // This goes through the setter. For a marking object whose loaded params hold a
            // nonzero mode, it switches the object to unbound and calls the parent's
            // OnPicoBindingParamsChanged during construction. Every object starts unbound.
            PicoBindingMode = (int)_EEngravableMarkingMode.EngravableMarkingMode_Edit;
            m_inCurrentTemplateInfo = u_inNr;
            // FileObjectNr is 1-based, while u_inNr is the 0-based template position. For example,
            // position 0 shows as 1.
            FileObjectNr = u_inNr + 1;


            if (IsFileSelectableObject)
            {
                ObjectTypeIcon = "/OutputWPF;component/Resources/ImageFile.png";
            }
            else if (IsMarkingObject)
            {
                ObjectTypeIcon = "/OutputWPF;component/Resources/RegisterMark.png";
            }

            // This is a separate if rather than else-if, so a text object gets the text icon even
            // when another flag is set.
            if (IsTextObject)
            {
                ObjectTypeIcon = "/OutputWPF;component/Resources/Text.png";
            }

            m_AllSeparationInfos = new ObservableCollection<SeparationInfo>();
            // The fixed separation name is kept only together with a fixed path. Without a path,
            // no separation is preselected.
            if (!String.IsNullOrEmpty(u_ArrangerInfo.FixedFilePath))
            {
                m_strFixedFileSeparation = u_ArrangerInfo.FixedScreenName;
                m_strFixedFilePath = u_ArrangerInfo.FixedFilePath;
            }
        }

        /// <summary>
        /// Resets the internal Bitmap Rectangle (necessary after Zoom in/out)
        /// </summary>
        /// <param name="u_rcBitmap"></param>
        public void SetBitmapRect(tagRECT u_rcBitmap)
        {
            // This raises no PropertyChanged, so bindings to X, Y, Width and Height are not
            // refreshed by this call itself.
            m_rcBitmap = u_rcBitmap;
        }

        #region Image Information

        /// <summary>
        /// Gets a boolean if SmartGUI is active
        /// </summary>
        public bool IsSmartGUI
        {
            get
            {
                return m_Parent.IsSmartGUI;
            }
        }

        /// <summary>
        /// The x position of the marking frame (left border)
        /// </summary>
        public int X
        {
            get
            {
                return m_rcBitmap.left;
            }
        }

        /// <summary>
        /// The y position of the marking frame (top border)
        /// </summary>
        public int Y
        {
            get
            {
                return m_rcBitmap.top;
            }
        }

        /// <summary>
        /// The width of the marking frame
        /// </summary>
        public double Width
        {
            get
            {
                // The rectangle is inclusive, so for example left 10 and right 19 give a width of
                // 10.
                return m_rcBitmap.right - m_rcBitmap.left + 1;
            }
        }

        /// <summary>
        /// The height of the marking frame
        /// </summary>
        public double Height
        {
            get
            {
                return m_rcBitmap.bottom - m_rcBitmap.top + 1;
            }
        }

        /// <summary>
        /// The number of the file object (begins with 1)
        /// </summary>
        public int FileObjectNr
        {
            get
            {
                return m_inObjectNr;
            }
            set
            {
                m_inObjectNr = value;
            }
        }

        /// <summary>
        /// The object type icon
        /// </summary>
        public string ObjectTypeIcon
        {
            get
            {
                return m_strObjectTypeIcon;
            }
            set
            {
                m_strObjectTypeIcon = value;
            }
        }

        /// <summary>
        /// PDF Filename 
        /// </summary>
        public string FileName
        {
            get
            {
                return m_strFileName;
            }
            set
            {
                m_strFileName = value;
                try
                {
                    // This reads the current m_inPDFPage, so changing the file and the page causes
                    // two separation reads, one per setter.
                    InitSeparationInfo(m_strFileName, m_inPDFPage);
                }
                catch (Exception ex)
                {
                    m_strFileName = null;
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
                OnPropertyChanged("FileName");
                OnPropertyChanged("AllSeparationInfos");
                // The parent is always notified, even after a failure. In that case the file name
                // passed is null, because the catch block cleared it.
                m_Parent.OnFileNameChanged(m_uiArrangerInfoObjNr, m_inCurrentTemplateInfo, m_strFileName);
            }
        }

        /// <summary>
        /// PDF Page
        /// </summary>
        public int PDFPage
        {
            get
            {
                return m_inPDFPage;
            }
            set
            {
                m_inPDFPage = value;
                try
                {
                    InitSeparationInfo(m_strFileName, m_inPDFPage);
                }
                catch (Exception ex)
                {
                    m_strFileName = null;
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
                OnPropertyChanged("PDFPage");
            }
        }

        /// <summary>
        /// Thumbnail object has the focus
        /// </summary>
        public bool HasFocus
        {
            get
            {
                return m_IsFocused;
            }
            set
            {
                var hasChanged = false;
                // Notification is raised only when the focus state actually flips.
                if (m_IsFocused != value)
                {
                    hasChanged = true;
                }
                m_IsFocused = value;
                if (hasChanged)
                {
                    OnPropertyChanged("HasFocus");
                }
            }
        }
        #endregion

        #region Separations
        /// <summary>
        /// True if the Image has separations
        /// </summary>
        public bool SeparationsAvailable
        {
            get
            {
                return m_boHasSeparations;
            }
            set
            {
                m_boHasSeparations = value;
                OnPropertyChanged("SeparationsAvailable");
            }
        }

        /// <summary>
        /// If the separations are available, the index of the separations. 
        /// For zero based count, this index is given with -1. 
        /// Therefore, actually the PrintSeqNr is used here.
        /// </summary>
        public int SelectedSeparation
        {
            get
            {
                return m_inSelectedSeparation;
            }
            set
            {
                // This always notifies, even for an unchanged value. The parent also hears about
                // every assignment.
                m_inSelectedSeparation = value;
                OnPropertyChanged("SelectedSeparation");
                m_Parent.OnSelectedSeparationChanged(m_uiArrangerInfoObjNr, m_inCurrentTemplateInfo, m_inSelectedSeparation);
            }
        }
        #endregion

        #region Inlays
        /// <summary>
        /// If it is a text object, sets or gets the type of the object.
        /// This property is set in the initialisation phase and cannot be changed by the user.
        /// </summary>
        public Boolean IsTextObject
        {
            get;
            set;

        }

        /// <summary>
        /// If it is a marking object, sets or gets the type of the object.
        /// This property is set in the initialisation phase and cannot be changed by the user.
        /// </summary>
        public Boolean IsMarkingObject
        {
            get;
            set;

        }

        /// <summary>
        /// If it is a file selectable object, sets or gets the type of the object.
        /// This property is set in the initialisation phase and cannot be changed by the user.
        /// </summary>
        public Boolean IsFileSelectableObject
        {
            get;
            set;

        }

        /// <summary>
        /// Returns true if the file is a screen selectable object, otherwise false
        /// Inlays and Text objects are always NOT screen selectable!
        /// </summary>
        public Boolean IsScreenSelectableObject
        {
            get
            {
                return m_boIsScreenSelectableObject;
            }
            set
            {
                m_boIsScreenSelectableObject = value;
                OnPropertyChanged("IsScreenSelectableObject");
            }
        }

        /// <summary>
        /// Gets or sets the file inlay text
        /// </summary>
        public String InlayText
        {
            get
            {
                if (m_strInlayText != null)
                {
                    return m_strInlayText;
                }
                // A null text reads as an empty string, so bindings never receive null.
                return "";
            }
            set
            {
                m_strInlayText = value;
                OnPropertyChanged("InlayText");
            }
        }

        /// <summary>
        /// Gets or sets the text inlay
        /// </summary>
        public String TextObjText
        {
            get
            {
                if (m_strText != null)
                {
                    return m_strText;
                }
                return "";
            }

            set
            {
                m_strText = value;
                OnPropertyChanged("TextObjText");
            }
        }

        /// <summary>
        /// Gets or sets the invert text flag
        /// </summary>
        public bool InvertText
        {
            get
            {
                return m_boInvertText;
            }
            set
            {
                m_boInvertText = value;
                OnPropertyChanged("InvertText");
            }
        }
        #endregion

        #region Marking Objects

        /// <summary>
        /// Returns true, if the image object can select the screen number. This is the
        /// case if the image file has this option and the marking object is not pico-binded
        /// </summary>
        public Boolean IsPrintSeqPosChangeable
        {
            get
            {
                // Only free marking objects let the user pick the print sequence position.
                return IsMarkingObject && IsPicoUnbinded;
            }
            // The assigned value is ignored. Setting this only refreshes bindings, since the
            // getter derives the result from the object type and binding mode.
            set
            {
                OnPropertyChanged("IsPrintSeqPosChangeable");
            }
        }

        /// <summary>
        /// Gets or sets the inlay object params (Inlay Text Auto position option)
        /// </summary>
        public _StructInlayObjectParams InlayObjParams
        {
            get
            {
                return m_InlayObjParams;
            }
            set
            {
                m_InlayObjParams = value;
                // This raises the name of the one property derived from these params, not the name
                // of this property.
                OnPropertyChanged("InlayTextAutoPosition");
            }
        }

        /// <summary>
        /// Gets or sets the full marking object params structure
        ///  - All stuff of Marking Objects (marking type, use, possibility to select screen nr etc...)
        /// </summary>
        public _MarkingObjectParamStruct MarkingObjParams
        {
            get
            {
                return m_MarkingObjParams;
            }
            set
            {
                m_MarkingObjParams = value;
                // Replacing the whole struct refreshes every property derived from it. The parent
                // is not notified.
                OnPropertyChanged("MarkingType");
                OnPropertyChanged("MarkingUse");
                OnPropertyChanged("InvertMarkingObj");
                OnPropertyChanged("IsRegisterMarkObject");
                OnPropertyChanged("RegisterMarkFrame");
                OnPropertyChanged("PicoBindingMode");
                OnPropertyChanged("PicoBindingPrintSeqPos");
                OnPropertyChanged("PicoMaxPrintSeqPos");
            }

        }

        /// <summary>
        /// Gets or sets the marking object type
        /// </summary>
        public int MarkingType
        {
            get
            {
                return (int)m_MarkingObjParams.eMarkingType;
            }

            set
            {
                m_MarkingObjParams.eMarkingType = (_EEngravableMarkingType)value;
                OnPropertyChanged("MarkingType");
            }
        }

        /// <summary>
        /// Gets or sets the marking object use
        /// </summary>
        public int MarkingUse
        {
            get
            {
                return (int)m_MarkingObjParams.eMarkingUse;
            }

            set
            {
                m_MarkingObjParams.eMarkingUse = (_EEngravableMarkingUse)value;
                OnPropertyChanged("MarkingUse");
            }
        }

        /// <summary>
        /// Gets or sets the invert marking flag
        /// </summary>
        public bool InvertMarkingObj
        {
            get
            {
                // The native flags are sbyte, so any nonzero value reads as true and writes store
                // 1 or 0.
                return m_MarkingObjParams.boInvertMarking != 0;
            }

            set
            {
                m_MarkingObjParams.boInvertMarking = Convert.ToSByte(value);
                OnPropertyChanged("InvertMarkingObj");
            }
        }

        /// <summary>
        /// Returns true, if the selected marking object is a register mark object
        /// </summary>
        public Boolean IsRegisterMarkObject
        {
            get
            {
                return m_MarkingObjParams.eMarkingUse == _EEngravableMarkingUse.EngravableMarkingUse_HairCross;
            }
        }


        /// <summary>
        /// Gets or sets the register mark frame flag
        /// </summary>
        public bool RegisterMarkFrame
        {
            get
            {
                return m_MarkingObjParams.boRegisterMarkFrame != 0;
            }

            set
            {
                m_MarkingObjParams.boRegisterMarkFrame = Convert.ToSByte(value);
                OnPropertyChanged("RegisterMarkFrame");
            }
        }

        /// <summary>
        /// Gets or sets if the marking object is free or pico bound
        /// </summary>
        public int PicoBindingMode
        {
            get
            {
                return (int)m_MarkingObjParams.eMarkingMode;
            }
            set
            {
                var oldVal = (int)m_MarkingObjParams.eMarkingMode;
                // Only marking objects change mode, and only on a real change. Setting the same
                // mode raises nothing and leaves the parent untold.
                if ((IsMarkingObject && oldVal != value))
                {
                    m_MarkingObjParams.eMarkingMode = (_EEngravableMarkingMode)value;
                    OnPropertyChanged("PicoBindingMode");
                    // For a bound mark, the position and maximum are pulled from the file at
                    // inBindingIndex. Those setters notify the parent themselves when the values
                    // change.
                    if (!IsPicoUnbinded)
                    {
                        PicoBindingPrintSeqPos = m_Parent.GetSelectedSeparation(m_MarkingObjParams.inBindingIndex);
                        PicoMaxPrintSeqPos = m_Parent.GetMaxSeparations(m_MarkingObjParams.inBindingIndex);
                    }
                    else
                    {
                        // On unbinding, the parent receives the new mode value 0, together with
                        // the current limits.
                        m_Parent.OnPicoBindingParamsChanged(m_uiArrangerInfoObjNr, m_inCurrentTemplateInfo, PicoBindingMode, PicoBindingPrintSeqPos, PicoMaxPrintSeqPos);
                    }
                    OnPropertyChanged("IsPrintSeqPosChangeable");
                }
            }

        }

        /// <summary>
        /// Gets or sets the print sequence position of the marking object
        /// </summary>
        public int PicoBindingPrintSeqPos
        {
            get
            {
                return m_MarkingObjParams.inSeqNumber;
            }
            set
            {
                if (IsMarkingObject)
                {
                    var oldVal = m_MarkingObjParams.inSeqNumber;
                    // Free mode (0) caps the position at the current maximum. For example, a
                    // maximum of 12 and a value of 15 stores 12. Bound mode takes the value as
                    // given.
                    if (m_MarkingObjParams.eMarkingMode == _EEngravableMarkingMode.EngravableMarkingMode_Edit)
                    {
                        m_MarkingObjParams.inSeqNumber = Math.Min(value, m_MarkingObjParams.inNrOfScreens);
                    }
                    else
                    {
                        m_MarkingObjParams.inSeqNumber = value;
                    }
                    if (oldVal != m_MarkingObjParams.inSeqNumber)
                    {
                        OnPropertyChanged("PicoBindingPrintSeqPos");
                        m_Parent.OnPicoBindingParamsChanged(m_uiArrangerInfoObjNr, m_inCurrentTemplateInfo,
                                                            PicoBindingMode, PicoBindingPrintSeqPos, PicoMaxPrintSeqPos);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum print sequence position of the marking object (1 to 64)
        /// </summary>
        public int PicoMaxPrintSeqPos
        {
            get
            {
                return m_MarkingObjParams.inNrOfScreens;
            }
            set
            {
                if (IsMarkingObject)
                {
                    var oldVal = m_MarkingObjParams.inNrOfScreens;
                    // The maximum is clamped to 1..64. For example, 0 becomes 1 and 100 becomes
                    // 64.
                    m_MarkingObjParams.inNrOfScreens = Math.Max(Math.Min(value, 64), 1);
                    // In free mode a position above the new maximum is lowered to it. The maximum
                    // is already stored at this point, so the parent receives that position change
                    // first, then a second call for the maximum below.
                    if (PicoBindingPrintSeqPos > m_MarkingObjParams.inNrOfScreens && PicoBindingMode == (int)_EEngravableMarkingMode.EngravableMarkingMode_Edit)
                    {
                        PicoBindingPrintSeqPos = PicoMaxPrintSeqPos;
                    }

                    // The comparison uses the clamped value, so a request that clamps back to the
                    // old maximum raises nothing.
                    if (oldVal != m_MarkingObjParams.inNrOfScreens)
                    {
                        OnPropertyChanged("PicoMaxPrintSeqPos");
                        m_Parent.OnPicoBindingParamsChanged(m_uiArrangerInfoObjNr, m_inCurrentTemplateInfo,
                                                            PicoBindingMode, PicoBindingPrintSeqPos, PicoMaxPrintSeqPos);
                    }
                }
            }
        }

        #endregion

        #region Dynamic text fields
        /// <summary>
        /// Gets or sets the inlay text auto positioning flag
        /// </summary>
        public bool InlayTextAutoPosition
        {
            get
            {
                return m_InlayObjParams.boAutoPositioning != 0;
            }
            set
            {
                m_InlayObjParams.boAutoPositioning = Convert.ToSByte(value);
                OnPropertyChanged("InlayTextAutoPosition");
            }
        }
        #endregion

        #region Pico binding

        /// <summary>
        /// Returns true, if the marking object is not bound to a separation
        /// </summary>
        public bool IsPicoUnbinded
        {
            get
            {
                // Mode 0 is free; any other mode counts as bound to a file's separation.
                return PicoBindingMode == (int)_EEngravableMarkingMode.EngravableMarkingMode_Edit;
            }
        }

        /// <summary>
        /// returns TRUE, if there is a file with ScreenSelectable obj. in the template and an ENgravableMarkingObj that is Unbinded
        /// </summary>
        public bool IsPicoBindingPossible
        {
            get
            {
                return m_boIsPicoBindingPossible;
            }
            set
            {
                m_boIsPicoBindingPossible = value;
                OnPropertyChanged("IsPicoBindingPossible");
                OnPropertyChanged("IsPrintSeqPosChangeable");
            }
        }

        #endregion
        
        #region AllSeparationInfos
        public ObservableCollection<SeparationInfo> AllSeparationInfos { get { return m_AllSeparationInfos; } }

        /// <summary>
        /// Gets BrowseFileCommand
        /// </summary>
        public ICommand BrowseFileCommand
        {
            get
            {
                // The command is created once, on first access, and reused.
                if (m_BrowseFileCommand == null)
                {
                    // Initialize the command.
                    m_BrowseFileCommand = new RelayCommand(() => BrowseFile(), () => CanBrowseFile);
                }
                return m_BrowseFileCommand;
            }
        }

        /// <summary>
        /// Browse File Command implementation
        /// </summary>

        private void BrowseFile()
        {
            if (CanBrowseFile)
            {
                string fileFilters;
                _EPDFLicenseMode pdfLicenseMode;
                m_Parent.GetJobWizardVM().GetCAMOutputModule().GetFileSelectFilter(_EFileSelectFilter.FileSelectFilter_JobWizard, out fileFilters, out pdfLicenseMode);

                IGeneralSettings pZaldavexRegSettings = null;
                ArionGlobals.DllGetArionRegistry(ref pZaldavexRegSettings, false);

                // The registry interface is released when this block is left, including when an
                // exception is thrown.
                using (new COMPtrReleaser<IGeneralSettings>(pZaldavexRegSettings, 2))
                {  
                    var strPatternDir = @"";
                    var filterIndex = 1;
                    pZaldavexRegSettings.GetPatternDir(out strPatternDir);

                    pZaldavexRegSettings.GetJobWizardFileFilterIndex(out filterIndex);
                    // The module returns all filters in one string, separated by '#'.
                    var filters = fileFilters.Split(new[] {'#'});
                    // The dialog starts in the pattern directory only in Smart GUI. Otherwise no
                    // start folder is passed.
                    var browser = new SelectFileDialog(IsSmartGUI ? strPatternDir : null, 
                        filters, true, false, false, false, false, filterIndex, pdfLicenseMode, FileSelectOptions.IgnoreProfilePDFX, true, false);
                    var result = browser.ShowDialog();
                    if (result == true)
                    {
                        sbyte pboJobFileValid = 0;
                        sbyte pboMultiFileIsNotEqual = 0;
                        sbyte pboSeparationNamesAreInvalid = 0;

                        try
                        {
                            // Check if the input file is valid
                            m_Parent.GetJobWizardVM().GetCAMOutputModule().IsJobFileValid(browser.SelectedFile, out pboJobFileValid, out pboMultiFileIsNotEqual, out pboSeparationNamesAreInvalid);

                            // If the input file is valid continue with separation check.
                            // Otherwise
                            // Display a message, that says the file is not valid and the user should select another file
                            pZaldavexRegSettings.SetJobWizardFileFilterIndex(browser.SelectedFilterIdx);
                            // The filter index was saved just before this check, so it persists
                            // even when the chosen file is rejected.
                            if (pboJobFileValid != 0)
                            {
                                // FileName is set before PDFPage, so the separations are first
                                // read with the previous page number and then read again for the
                                // chosen page. The parent's file-name notification therefore fires
                                // before the page is known.
                                FileName = browser.SelectedFile;
                                PDFPage = browser.OpenParams.PDFPage;
                            }
                            else
                            {
                                var titleText = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Error);
                                // If the file's parts are not unequal, the message is the
                                // no-separation warning. If they are unequal, invalid separation
                                // names give the same warning and anything else gives the
                                // invalid-format text.
                                var messageText = !Convert.ToBoolean(pboMultiFileIsNotEqual) ? ZaldavexTextMgr.GetWarningText(EWarningNr.WarningNr_FileContainsNoSeparation) : (Convert.ToBoolean(pboSeparationNamesAreInvalid) ? ZaldavexTextMgr.GetWarningText(EWarningNr.WarningNr_FileContainsNoSeparation) : ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_InvalidFileOrFileFormat));
                                var selectAnotherFileText = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_SelectAnotherFile);
                                messageText += "\n";
                                messageText += selectAnotherFileText;
                                var iconType = 16;
                                ZaldavexTextMgr.ShowCustomDialog(titleText, messageText, iconType);
                            }                            
                        }
                        catch (Exception ex)
                        {
                            m_strFileName = null;
                            ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Browse File command checker
        /// </summary>
        private bool CanBrowseFile
        {
            get 
            { 
                // This always returns true, so the command is always enabled and the guard in
                // BrowseFile always passes.
                return true; 
            }
        }

        /// <summary>
        /// Initializes the separation information
        /// </summary>
        /// <param name="u_strFileName">Input file name</param>
        /// <param name="u_inPDFPage">PDF Page</param>
        private void InitSeparationInfo(string u_strFileName, int u_inPDFPage)
        {
            // This is provisional, being true for any non-null name. The screen count below
            // overwrites it once the call succeeds.
            SeparationsAvailable = (u_strFileName != null);
            ushort wNrOfScreens = 0;
            try
            {
                uint[] upaScreenNr;
                uint[] upaNrOfShades;
                uint[] upaModelNr;
                uint[] upaPrintSequenceNr;
                string[] pastrScreenName;
                uint[] upaBaseColor;
                m_Parent.GetJobWizardVM().GetCAMOutputModule().GetSeparationPropertiesOfPattern(u_strFileName, 0, u_inPDFPage, out wNrOfScreens, out upaScreenNr, out upaNrOfShades, out upaModelNr, out upaPrintSequenceNr, out pastrScreenName, out upaBaseColor);
                SeparationsAvailable = (wNrOfScreens != 0);
                IsScreenSelectableObject = wNrOfScreens != 0;
                // The list is cleared only after the separation query succeeds. On failure the
                // catch block clears it instead.
                m_AllSeparationInfos.Clear();
                var separationIdx = -1;
                // The returned arrays are indexed up to wNrOfScreens. Each one must be at least
                // that long.
                for (ushort i = 0; i < wNrOfScreens; i++)
                {
                    var separationInfo = new SeparationInfo();
                    separationInfo.NrOfScreens = wNrOfScreens;
                    separationInfo.ScreenNr = (int)upaScreenNr[i];
                    separationInfo.NrOfShades = (int)upaNrOfShades[i];
                    separationInfo.ModelNr = upaModelNr[i];
                    separationInfo.PrintSequenceNr = upaPrintSequenceNr[i];
                    separationInfo.ScreenName = pastrScreenName[i];
                    // This matches the fixed separation name from the template. If several screens
                    // share the name, the last one wins.
                    if (!String.IsNullOrEmpty(m_strFixedFileSeparation) && separationInfo.ScreenName == m_strFixedFileSeparation)
                    {
                        separationIdx = i;
                    }

                    // Set the alpha channel to fully opaque and format the color as #AARRGGBB
                    upaBaseColor[i] = upaBaseColor[i] | 0xFF000000;
                    separationInfo.BaseColor = "#" + String.Format("{0:X08}", upaBaseColor[i]);
                    m_AllSeparationInfos.Add(separationInfo);
                }

                if (SeparationsAvailable)
                {
                    // This selects the list position of the fixed separation, or 0 when no name
                    // matched (-1). The setter notifies the parent.
                    SelectedSeparation = separationIdx > 0 ? separationIdx : 0;
                }
            }
            catch (Exception ex)
            {
                // The state is reset to "no separations" before the exception goes up to the
                // calling setter, which shows the error dialog.
                SeparationsAvailable = false;
                IsScreenSelectableObject = false;
                m_AllSeparationInfos.Clear();
                throw ex;
            }
        }
        #endregion  
        
        #region DisposeHandling
        /// <summary>
        /// Dispose all resources
        /// </summary>
        public void ReleaseAllResources()
        {
            AllSeparationInfos.Clear();
        }
        #endregion

        #region Pico Binding Functions
        /// <summary>
        /// Called, when the binding file name has changed
        /// </summary>
        /// <param name="u_uiArrangerIndexNr">The index nr in the file arranger</param>
        /// <param name="u_boTemplateHasFileWithSelectableScreenNr">The current template must have a file with selectable screen nr. For binding, the template must include this object</param>
        /// <param name="u_boSetDefaultBinding">Set default binding automatically, if the template is valid for binding</param>
        public void BindingFileNameChanged(uint u_uiArrangerIndexNr, bool u_boTemplateHasFileWithSelectableScreenNr, bool u_boSetDefaultBinding)
        {
            if (IsMarkingObject)
            {
                // Only marks bound to the file that changed react. Other marks keep their state.
                if (m_MarkingObjParams.inBindingIndex == u_uiArrangerIndexNr)
                {
                    IsPicoBindingPossible = u_boTemplateHasFileWithSelectableScreenNr;
                    if (IsPicoBindingPossible && u_boSetDefaultBinding && IsPicoUnbinded)
                    {
                        // The mode setter already pulls the bound file's position and maximum. The
                        // two assignments below repeat this and only reach the parent if the
                        // values differ.
                        PicoBindingMode = (int)_EEngravableMarkingMode.EngravableMarkingMode_Binding;
                        PicoBindingPrintSeqPos = m_Parent.GetSelectedSeparation(m_MarkingObjParams.inBindingIndex);
                        PicoMaxPrintSeqPos = m_Parent.GetMaxSeparations(m_MarkingObjParams.inBindingIndex);
                    }
                    else if (!IsPicoUnbinded)
                    {
                        // The binding is dropped when no default binding is requested or the
                        // template has no file with selectable screens. The mode is cleared first,
                        // so the position of 1 goes through the free-mode cap against the old
                        // maximum before the maximum becomes 12.
                        if (!u_boSetDefaultBinding || !u_boTemplateHasFileWithSelectableScreenNr)
                        {
                            PicoBindingMode = (int)_EEngravableMarkingMode.EngravableMarkingMode_Edit;
                            PicoBindingPrintSeqPos = 1;
                            PicoMaxPrintSeqPos = 12;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called, when the binding screen nr has changed
        /// </summary>
        /// <param name="u_uiArrangerIndexNr"></param>
        /// <param name="u_inNewPrintSeqPos"></param>
        public void BindingScreenNrChanged(uint u_uiArrangerIndexNr, int u_inNewPrintSeqPos)
        {
            // Only bound marks follow the separation chosen in their file, and only for the file
            // at their binding index.
            if (IsMarkingObject && !IsPicoUnbinded)
            {
                if (m_MarkingObjParams.inBindingIndex == u_uiArrangerIndexNr)
                {
                    PicoBindingPrintSeqPos = u_inNewPrintSeqPos;
                }
            }
        }
        #endregion
        #region Misc
        /// <summary>
        /// Gets the internal arranger info object index
        /// </summary>
        /// <returns>Index</returns>
        public uint GetArrangerInfoObjNr()
        {
            return m_uiArrangerInfoObjNr;
        }

        /// <summary>
        /// The fixed path goes through the FileName setter, so separations are loaded and the fixed
        /// separation name picks the initial selection.
        /// </summary>
        public void InitFixedFileObject()
        {
            if (!String.IsNullOrEmpty(m_strFixedFilePath))
            {
                FileName = m_strFixedFilePath;
            }
        }
        #endregion
        #region INotifyPropertyChangedInterface
            /// <summary>
            /// Occurs when a property value changes.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises the PropertyChanged event.
            /// </summary>
            /// <param name="propertyName">The name of the changed property.</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                // The handler is copied to a local so an unsubscribe between the null check and
                // the call cannot cause a null invocation.
                var handler = PropertyChanged;
                if (handler != null)
                {
                    PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                    handler(this, e);
                }
            }

            /// <summary>
            /// Warns the developer if this object does not have
            /// a public property with the specified name.
            /// </summary>
            [Conditional("DEBUG")]
            [DebuggerStepThrough]
            public void VerifyPropertyName(string propertyName)
            {
                // Verify that the property name matches a real,  
                // public, instance property on this object.
                if (TypeDescriptor.GetProperties(this)[propertyName] == null)
                {
                    string msg = "Invalid property name: " + propertyName;

                    // The setter is private, so this stays false unless a subclass overrides the
                    // getter. Calls to this method are compiled only in DEBUG builds.
                    if (this.ThrowOnInvalidPropertyName)
                        throw new Exception(msg);
                    else
                        Debug.Fail(msg);
                }
            }

            /// <summary>
            /// Returns whether an exception is thrown, or if a Debug.Fail() is used
            /// when an invalid property name is passed to the VerifyPropertyName method.
            /// The default value is false, but subclasses used by unit tests might
            /// override this property's getter to return true.
            /// </summary>
            protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion
    }
}
