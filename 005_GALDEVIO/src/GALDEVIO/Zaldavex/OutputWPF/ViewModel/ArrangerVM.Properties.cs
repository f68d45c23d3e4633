using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

using CAMInterOpLib;

using ArionInterOpTypesLib;

using GALDEVIO.ModernUI;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;

using UnitMgrLib;

using Newtonsoft.Json.Linq;


namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// ViewModel class representing the Arranger module.
    /// </summary>
    public partial class ArrangerVM : ViewModelBase, IArrangerVM, IArrangerPreviewCB,
                                                     IArrangerInconsistencyCB, IUnitSinkObj
    {
        #region Public methods

        /// <summary>
        /// Update the visible Links of Details page.
        /// </summary>
        public void UpdateVisibleDetailsLinks()
        {
            // Nothing is filtered until the full link list exists; VisibleDetailsLinks and the
            // details-page callback stay as they were.
            if (m_AvailableLinksOfView == null)
            {
                return;
            }

            // Relief links are only offered when the device supports analog output, with or
            // without a selected object.
            bool boRelief3DVisible = GetDeviceSettingsVM.SupportsAnalog;

            //1. Single Selection: Show only the Links, which are valid with the individual raster type!
            System.Func<Link, bool> predicateSingleSelection = link =>
            {
                switch (link.SubPage)
                {
                    // The production tab only fits raster-based pre-processing (Raster or
                    // RasterRelief2D). With nothing selected it is shown so the page set is
                    // complete.
                    case ESubPage.SubPage_Production:

                        if (IsSmartGUI)
                        {
                            return false;
                        }

                        //If raster type is not a relief type, you will see the raster tab for the relief side by side:
                        if (null == CurSelObject)
                        {
                            return true;
                        }

                        return (CurSelObject.GetOutputParameter.ProductionPreProcessing ==
                            (int)_EProductionPreProcessing.ProductionPreProcessing_Rasterize) || (CurSelObject.GetOutputParameter.ProductionPreProcessing ==
                                 (int)_EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate);

                    // The tab title comes from the printing method: Screen gives the screen title,
                    // Gravure the gravure title, and anything else or no selection gives the
                    // relief title. It is set even when the link is hidden later.
                    case ESubPage.SubPage_RasterRelief2D3D:

                        if (IsSmartGUI)
                        {
                            return false;
                        }

                        link.DisplayName = ((CurSelObject != null) ? (CurSelObject.GetOutputParameter.PrintingMethod == (int)_EPrintingMethod.PrintingMethod_Screen) ? Resources.Strings.IDS_TAB_SCREEN :
                                                                          ((CurSelObject.GetOutputParameter.PrintingMethod == (int)_EPrintingMethod.PrintingMethod_Gravure) ? Resources.Strings.IDS_TAB_GRAVURE : Resources.Strings.IDS_TAB_RELIEF) :
                                                                          Resources.Strings.IDS_TAB_RELIEF);

                        if (null != CurSelObject)
                        {
                            // RasterRelief2D counts for both the production tab and this tab, so
                            // both show side by side for that mode.
                            return ((CurSelObject.GetOutputParameter.ProductionPreProcessing ==
                            (int)_EProductionPreProcessing.ProductionPreProcessing_DotGenerate) || (CurSelObject.GetOutputParameter.ProductionPreProcessing ==
                                 (int)_EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate)) && boRelief3DVisible;
                        }
                        else
                        {
                            return boRelief3DVisible;
                        }

                    // This branch ignores smart GUI and selection; only multi-selection hides it.
                    case ESubPage.SubPage_InlayObject:

                        if (IsObjListIdxMultiSelected)
                        {
                            //Because of the main use case: The same inlay object needs to be selected on all elements --> No adaption of the parameters here possilbe (normal behaviour)!
                            return false;
                            //Note: This is also true in the methods, e.g. SelectedSeparation()
                        }

                        return true;

                    // Order data needs exactly one selected non-text object and is never shown in
                    // the smart GUI.
                    case ESubPage.SubPage_OrderData:

                        if (IsSmartGUI || (null == CurSelObject))
                        {
                            return false;
                        }

                        //Text object -> no inlay possible
                        if (CurSelObject.IsTextObject)
                        {
                            return false;
                        }

                        if (IsObjListIdxMultiSelected)
                        {
                            return false;
                        }

                        //Object shall be in the area where the machine allows to add inlay objects
                        return CurSelObject.IsInlayObjectAvailable || m_DeviceSettingsVM.GetPolicySettings.UseInlayObjects;

                    // Every other link is shown in the normal GUI and hidden in the smart GUI.
                    default:

                        //Do not show the links with the other raster types...
                        if (IsSmartGUI)
                        {
                            return false;
                        }

                        //Other links - screen etc.
                        return true;
                }
            };

            var LinkQuery = from link in m_AvailableLinksOfView.AsQueryable<Link>().Where(predicateSingleSelection)
                            select link;

            // A new collection is assigned instead of filling the old one, so bindings see one
            // change and no half-filled list.
            VisibleDetailsLinks = new LinkCollection(LinkQuery);

            // The callback reads CurSelObject, so it runs only when a job is loaded and an index
            // is selected. CurSelObject is still null when that index is out of range.
            if (false == IsSmartGUI && JobPresent && (CurSelObjListIdx != -1) && null != CurSelObject && null != m_DetailsPageSelectorCB)
            {
                m_DetailsPageSelectorCB.Invoke((_EProductionPreProcessing)CurSelObject.GetOutputParameter.ProductionPreProcessing, 
                                                CurSelObject.IsTextObject, CurSelObject.IsInlayObjectAvailable, IsObjListIdxMultiSelected);
            }
        }

        #endregion

        #region Public properties 

        /// <summary>
        /// Gets the module's available material list
        /// </summary>
        public ObservableCollection<CMaterialListStruct> AvailableMaterialList
        {
            get
            {
                return m_AvailableMaterialList;
            }
        }

        /// <summary>
        /// Gets the module's available undercut curve list
        /// </summary>
        public ObservableCollection<string> AvailableUndercutCurveList
        {
            get
            {
                return m_AvailableUndercutCurveList;
            }
        }

        /// <summary>
        /// Gets the module's available undercut curve list
        /// </summary>
        public ObservableCollection<string> DisplayedAvailableUndercutCurveList
        {
            get
            {
                return m_DisplayedAvailableUndercutCurveList;
            }
        }

        /// <summary>
        /// Gets the flag, if current undercut curve should be saved
        /// </summary>
        public bool UndercutSaveNeccessary
        {
            get
            {
                return m_boSaveUndercutCurve;
            }
        }

        /// <summary>
        /// False for null or empty names, so a missing selection never counts as a custom curve.
        /// </summary>
        public bool SelectedUndercutCurveNameNotDefault
        {
            get
            {
                if (string.IsNullOrEmpty(SelectedUndercutCurve))
                {
                    return false;
                }
                return (SelectedUndercutCurve != GetDefaultUndercutCurve());
            }
        }

        /// <summary>
        /// Gets if more valid undercut curves besides the default ones are available
        /// </summary>
        public bool ValidUndercutCurvesAvailable
        {
            get
            {
                // More than one entry is needed because the list always holds at least the default
                // curve.
                return (AvailableUndercutCurveList.Count > 1);
            }
        }

        /// <summary>
        /// Gets or sets the module's current undercut curve
        /// </summary>
        public string CurrentUndercutCurveName
        {
            get
            {
                return m_strCurrentUndercutCurveName;
            }
            set
            {
                // The selection sync below runs even when the name is unchanged, so setting the
                // same name again re-checks it against the current curve list.
                if (m_strCurrentUndercutCurveName != value)
                {
                    m_strCurrentUndercutCurveName = value;
                    OnPropertyChanged("CurrentUndercutCurveName");
                }

                // A name not in the available list clears the selection rather than selecting an
                // unknown curve.
                if (AvailableUndercutCurveList.Any(x => x == m_strCurrentUndercutCurveName))
                {
                    SelectedUndercutCurve = m_strCurrentUndercutCurveName;
                }
                else
                {
                    // Setting null can trigger the save question in SelectedUndercutCurve when
                    // unsaved edits exist.
                    SelectedUndercutCurve = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the module's selected undercut curve
        /// </summary>
        public string SelectedUndercutCurve
        {
            get
            {
                return m_strSelectedUndercutCurve;
            }
            set
            {
                // The save question comes before the field is overwritten, so SaveUndercutCurve
                // still saves the curve being left.
                if (m_strSelectedUndercutCurve != value)
                {
                    // If there is any pending modification an unsaved,
                    // currently selected undercut curve then ask user 
                    // if it should be saved.
                    if (UndercutSaveNeccessary)
                    {
                        ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_UndercutSave);

                        if (ZaldavexTextMgr.GetResult() == (int)EMessageBoxResult.Yes)
                        {
                            SaveUndercutCurve();
                        }
                    }

                    m_strSelectedUndercutCurve = value;

                    // Only non-default names are copied back. Its setter calls this setter again,
                    // but the equality check stops the loop because the field is already set.
                    if(!string.IsNullOrEmpty(SelectedUndercutCurve) && SelectedUndercutCurveNameNotDefault)
                    {
                        CurrentUndercutCurveName = SelectedUndercutCurve;
                    }

                    OnPropertyChanged("SelectedUndercutCurve");
                    OnPropertyChanged("SelectedUndercutCurveNameNotDefault");

                    // The curve is loaded after the change notifications, then the save flag is
                    // raised again because loading can reset it.
                    LoadUndercutCurve(m_strSelectedUndercutCurve);
                    OnPropertyChanged("UndercutSaveNeccessary");
                }
            }
        }

        /// <summary>
        /// Gets or sets the module's undercut curve data (chart request info object).
        /// </summary>
        public ObservableCollection<ChartRequestInfo> UndercutCurveData
        {
            get
            {
                return m_UndercutCurveData;
            }
            set
            {
                bool boValueEqual;

                // The new collection is always stored. Only a change in the first series' values
                // marks the curve as needing a save.
                m_UndercutCurveData = value;

                // An empty collection is stored without notification, and the save flag is left as
                // it was.
                if (m_UndercutCurveData.Count > 0)
                {
                    // The values count as equal only when the counts match and every point differs
                    // by at most 1e-5. For example, 0.300004 and 0.3 are equal, while 0.30002 and
                    // 0.3 are not.
                    boValueEqual = (m_UndercutCurveData[0].Data.Count == m_adbUndercutCurveDataValues.Count);

                    if (boValueEqual)
                    {
                        for (int index = 0; index < m_UndercutCurveData[0].Data.Count; index++)
                        {
                            if (Math.Abs(m_UndercutCurveData[0].Data[index] - m_adbUndercutCurveDataValues[index]) > 0.00001)
                            {
                                boValueEqual = false;
                                break;
                            }
                        }
                    }

                    if (!boValueEqual)
                    {
                        // The values are copied one by one so later comparisons are not affected
                        // when the chart changes its own list.
                        m_adbUndercutCurveDataValues.Clear();
                        for (int index = 0; index < m_UndercutCurveData[0].Data.Count; index++)
                        {
                            m_adbUndercutCurveDataValues.Add(m_UndercutCurveData[0].Data[index]);
                        }

                        m_boSaveUndercutCurve = true;
                        OnPropertyChanged("UndercutCurveData");
                        OnPropertyChanged("UndercutSaveNeccessary");
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the module allows service access to service pages
        /// </summary>
        public bool IsServiceAccessAvailable
        {
            get
            {
                return ((m_eAccessLevel == _EAccessLevel.AccessLevel_Service) ? true : false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the module allows privileged access to service related pages
        /// </summary>
        public bool IsPrivilegedUserAccessAvailable
        {
            get
            {
                // Any level other than none counts as privileged, so service access is privileged
                // too.
                return ((m_eAccessLevel != _EAccessLevel.AccessLevel_Standard) ? true : false);
            }
        }

        /// <summary>
        /// Gets or sets the module's current access permissions
        /// </summary>
        public virtual _EAccessLevel AccessLevel
        {
            get
            {
                return m_eAccessLevel;
            }
            set
            {
                if (m_eAccessLevel != value)
                {
                    m_eAccessLevel = value;
                    OnPropertyChanged("AccessLevel");
                    OnPropertyChanged("IsServiceAccessAvailable");
                    OnPropertyChanged("IsPrivilegedUserAccessAvailable");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the module is in possession of a valid license
        /// </summary>
        public bool IsValidLicense
        {
            get
            {
                return m_boIsValidLicense;
            }
            set
            {
                if (m_boIsValidLicense != value)
                {
                    m_boIsValidLicense = value;
                    OnPropertyChanged("IsValidLicense");
                }
            }
        }

        /// <summary>
        /// Get the name of the current Arion user.
        /// </summary>
        public string CurrentUser { get; private set; }

        public BindingList<MissingEngravableObjectViewRecord> MissingObjList
        {
            get
            {
                return m_MissingObjList;
            }
        }

        /// <summary>
        /// Gets the module's available engravable object view records
        /// </summary>
        public ObservableCollection<EngravableObjectViewRecord> EngrObjList
        {
            get
            {
                return m_EngrObjList;
            }
        }

        /// <summary>
        /// Gets the number of available canvas objects
        /// </summary>
        public UInt32 NrOfCanvasObjects
        {
            get
            {
                return (UInt32)m_EngrObjList.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether current objects are place holders or if object already exist
        /// </summary>
        public bool PlaceHoldersAvailable
        {
            get
            {
                // An entry hidden from the list is treated as a placeholder. An empty list returns
                // false.
                foreach (EngravableObjectViewRecord viewRec in m_EngrObjList)
                {
                    if (false == viewRec.IsVisibleInList)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a region check (Motiv area) is allowed
        /// </summary>
        public bool PlaceHoldersCreateable
        {
            get
            {
                //Arion at same files already exist --> Do not check region --> Automatic placement only in not invers mode and Input Raster is disabled
                if (CanvasRegionsValid)
                {
                    //There exist already arranger entries in Arion, probably there will be more the loaded ones
                    return false;
                }

                // Creation needs every object in inverse output mode; one non-inverse object
                // blocks it. An empty list with no regions returns true.
                foreach (EngravableObjectViewRecord viewRec in m_EngrObjList)
                {
                    if (false == viewRec.IsOutputModeInvers())
                    {
                        //Input Raster disabled, all inverse borders are not creatable
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Gets if the selected binary file object is a placeholder
        /// </summary>
        public bool IsPlaceHolder
        {
            get
            {
                // Placeholder is the fallback: no objects, no selection, or an out-of-range index
                // all count as a placeholder.
                return (m_EngrObjList.Count <= 0) || (CurSelObjListIdx < 0) || (CurSelObjListIdx >= m_EngrObjList.Count) || (!m_EngrObjList[CurSelObjListIdx].IsVisibleInList);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this base object info corresponds to a binary file object
        /// </summary>
        public bool IsFileObject
        {
            get
            {
                
                return (m_EngrObjList.Count > 0)  
                        && 
                       (CurSelObjListIdx >= 0) 
                        && 
                       (CurSelObjListIdx < m_EngrObjList.Count) 
                        &&  
                       m_EngrObjList[CurSelObjListIdx].IsVisibleInList 
                        && 
                       m_EngrObjList[CurSelObjListIdx].IsFileObject ? true : false;
            }
        }

        public bool IsAnyFileObject
        {
            get
            {
                if (m_EngrObjList.Count > 0)
                {
                    for (int index = 0; index < m_EngrObjList.Count; index++)
                    {
                        if (m_EngrObjList[index].IsVisibleInList && m_EngrObjList[index].IsFileObject)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public bool IsAnyNonFileObject
        {
            get
            {
                if (m_EngrObjList.Count > 0)
                {
                    for (int index = 0; index < m_EngrObjList.Count; index++)
                    {
                        if (m_EngrObjList[index].IsVisibleInList && !m_EngrObjList[index].IsFileObject)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this base object info corresponds to a marking object
        /// </summary>
        public bool IsMarkingObject
        {
            get
            {
                return (m_EngrObjList.Count > 0) 
                        && 
                       (CurSelObjListIdx >= 0) 
                        && 
                       (CurSelObjListIdx < m_EngrObjList.Count) 
                        && 
                       m_EngrObjList[CurSelObjListIdx].IsVisibleInList 
                        && 
                       m_EngrObjList[CurSelObjListIdx].IsMarkingObject ? true : false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this base object info corresponds to a text object
        /// </summary>
        public bool IsTextObject
        {
            get
            {
                return (m_EngrObjList.Count > 0) 
                        && 
                       (CurSelObjListIdx >= 0) 
                        && 
                       (CurSelObjListIdx < m_EngrObjList.Count) 
                        && 
                       m_EngrObjList[CurSelObjListIdx].IsVisibleInList 
                        && 
                       m_EngrObjList[CurSelObjListIdx].IsTextObject ? true : false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this base object info corresponds to a template object
        /// </summary>
        public bool IsTemplateObject
        {
            get
            {
                return (m_EngrObjList.Count > 0) 
                        && 
                       (CurSelObjListIdx >= 0) 
                        && 
                       (CurSelObjListIdx < m_EngrObjList.Count) 
                        && 
                       m_EngrObjList[CurSelObjListIdx].IsVisibleInList 
                        && 
                       m_EngrObjList[CurSelObjListIdx].IsTemplateObject ? true : false;
            }
        }

        /// <summary>
        /// Gets or sets the engravable object view's output separation index
        /// </summary>
        public int SelectedSeparation
        {
            get
            {
                // -1 means no selection. The setter ignores -1, so clearing the combo box never
                // changes the object.
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count)) ? m_EngrObjList[CurSelObjListIdx].SelectedSeparation : -1;
            }
            set
            {
                try
                {
                    if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                        (m_EngrObjList[CurSelObjListIdx].SelectedSeparation != value) && (value != -1))
                    {
                        // The preview is stopped and blocked during the change so it does not
                        // render with half-applied parameters. The finally block always releases
                        // the block.
                        AbortOutputPreviewBitmap();

                        m_boOutputPreviewCalculationAllowed = false;
                        // The separation is written before the dialog, so the message and the
                        // screen lookup below already use the new screen, even on Cancel.
                        m_EngrObjList[CurSelObjListIdx].SetSeparationToObjectAndArranger(value);

                        bool boFileObjectBinded = false;
                        // An object that a marking object is bound to gets the two-button (smart)
                        // dialog, just like the smart GUI.
                        foreach (EngravableObjectViewRecord viewRec in m_EngrObjList)
                        {
                            if ((-1 != viewRec.FileObj_BindingIndex) && (viewRec.FileObj_BindingIndex == m_EngrObjList[CurSelObjListIdx].ArrangerIdx))
                            {
                                boFileObjectBinded = true;
                                break;
                            }
                        }

                        string strQuestion = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_Question);
                        ESetMode esMode = ESetMode.SetMode_ChangeScreenOnly;
                        EMessageBoxResult eResult;

                        // Non-short-circuit OR: both operands are always evaluated, which gives
                        // the same result here because both are plain booleans.
                        if (IsSmartGUI | boFileObjectBinded)
                        {
                            string strMessage = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_LyrPositionObjScreenNrChangedForSmart);
                            // The text resources use C-style %s, so it is changed to a .NET
                            // placeholder before String.Format.
                            strMessage = strMessage.Replace("%s", "{0}");
                            strMessage = String.Format(strMessage, m_EngrObjList[CurSelObjListIdx].AllSeparationInfos[m_EngrObjList[CurSelObjListIdx].SelectedSeparation].ScreenName);

                            ModernDlg.Instance.ShowMessageDialog_TextNr2Buttons(strMessage, strQuestion, 478, 479, out eResult);

                            // Get Default-Settings of the selected screen
                            _SimpleOutputParameterStruct outputMain;
                            _SimpleRasterParameterStruct rasterMain;
                            _SimpleRelief3DParameterStruct relief3DMain;
                            string strPrintmode;  //Is not queried here: Material will never be updated!
                            string strMaterialName;

                            // The defaults are indexed by the requested value. This getter uses
                            // the current selection, which was already switched above.
                            m_pOutputModule.GetOutputStructOfSeparation(m_EngrObjList[CurSelObjListIdx].ArrangerIdx, (ushort)AllSeparationInfos[value].ScreenNr,
                                                                            out strMaterialName, out strPrintmode, out outputMain,
                                                                            out rasterMain, out relief3DMain);

                            // In the two-button dialog, Yes keeps the position; any other answer
                            // changes only the screen.
                            if (eResult == EMessageBoxResult.Yes)
                            {
                                // Default-Settings of the selected screen, Angle adapted to value for whole template

                                esMode = ESetMode.SetMode_KeepPosOnly;

                                SetOutputParamsToObject(m_EngrObjList[CurSelObjListIdx].ArrangerIdx,
                                                            ref outputMain, ref rasterMain, ref relief3DMain,
                                                            strMaterialName, strPrintmode, ESetMode.SetMode_KeepPosOnly);
                            }
                            else
                            {
                                // Screen only will be changed, keep other parameters

                                esMode = ESetMode.SetMode_ChangeScreenOnly;

                                SetOutputParamsToObject(m_EngrObjList[CurSelObjListIdx].ArrangerIdx,
                                                            ref outputMain, ref rasterMain, ref relief3DMain,
                                                            strMaterialName, strPrintmode, ESetMode.SetMode_ChangeScreenOnly);
                            }
                        }
                        else
                        {
                            string strMessage = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_LyrPositionObjScreenNrChanged);
                            strMessage = strMessage.Replace("%s", "{0}");
                            strMessage = String.Format(strMessage, m_EngrObjList[CurSelObjListIdx].AllSeparationInfos[m_EngrObjList[CurSelObjListIdx].SelectedSeparation].ScreenName);

                            ModernDlg.Instance.ShowMessageDialog_TextNr3Buttons(strMessage, strQuestion, 477, 478, 479, out eResult);

                            // Get Default-Settings of the selected screen
                            _SimpleOutputParameterStruct outputMain;
                            _SimpleRasterParameterStruct rasterMain;
                            _SimpleRelief3DParameterStruct relief3DMain;
                            string strPrintmode;  //Is not queried here: Material will never be updated!
                            string strMaterialName;

                            m_pOutputModule.GetOutputStructOfSeparation(m_EngrObjList[CurSelObjListIdx].ArrangerIdx, (ushort)AllSeparationInfos[value].ScreenNr,
                                                                            out strMaterialName, out strPrintmode, out outputMain,
                                                                            out rasterMain, out relief3DMain);

                            // In the three-button dialog, Yes resets all defaults including the
                            // angle, No keeps the position, and Cancel or any other answer still
                            // changes the screen but keeps the other parameters.
                            if (eResult == EMessageBoxResult.Yes)
                            {
                                // Default-Settings of the selected screen, Angle starts again at 0°/90°, adapted to value

                                esMode = ESetMode.SetMode_SetNew;

                                SetOutputParamsToObject(m_EngrObjList[CurSelObjListIdx].ArrangerIdx,
                                                        ref outputMain, ref rasterMain, ref relief3DMain,
                                                        strMaterialName, strPrintmode, ESetMode.SetMode_SetNew);
                            }
                            else
                                if (eResult == EMessageBoxResult.No)
                            {
                                // Default-Settings of the selected screen, Angle adapted to value

                                esMode = ESetMode.SetMode_KeepPosOnly;

                                SetOutputParamsToObject(m_EngrObjList[CurSelObjListIdx].ArrangerIdx,
                                                        ref outputMain, ref rasterMain, ref relief3DMain,
                                                        strMaterialName, strPrintmode, ESetMode.SetMode_KeepPosOnly);
                            }
                            else
                            {
                                // Screen only will be changed, keep other parameters

                                esMode = ESetMode.SetMode_ChangeScreenOnly;

                                SetOutputParamsToObject(m_EngrObjList[CurSelObjListIdx].ArrangerIdx,
                                                            ref outputMain, ref rasterMain, ref relief3DMain,
                                                            strMaterialName, strPrintmode, ESetMode.SetMode_ChangeScreenOnly);
                            }
                        }

                        // Object overview and parameters are refreshed before the linked objects
                        // are updated with the same mode, so the linked objects copy the final
                        // values.
                        UpdateObjectOverview(m_EngrObjList[CurSelObjListIdx].ArrangerIdx);
                        m_EngrObjList[CurSelObjListIdx].UpdateObjectParams(false, true);

                        OnPropertyChanged("SelectedSeparation");

                        UpdatePrintFormOpenArea(false);
                        UpdateLinkObjects(m_EngrObjList[CurSelObjListIdx].ArrangerIdx, esMode);

                        //for safety reason we want to check after it all and after setting the parameters!
                        //Smart GUI: Nobody needs InvalidJobOptions, we do not show this error...

                        if (IsSmartGUI && (eResult == EMessageBoxResult.Yes) || (!IsSmartGUI && eResult != EMessageBoxResult.Cancel))
                        {
                            CheckAndSetForInconsistencies(-1);
                            SetArrangerDataToJobOptions();
                        }

                        // The I40 check runs for every separation change, whatever the dialog
                        // answer.
                        if (!CheckForI40(true))
                        {
                            SetI40ParameterInvalid();
                        }

                        OnPropertyChanged("RasterParameter");
                        OnPropertyChanged("Relief3DParameter");
                        OnPropertyChanged("OutputParameter");
                        OnPropertyChanged("InlayParameter");

                        // The production pre-processing may have changed, so the visible detail
                        // tabs are recomputed.
                        UpdateVisibleDetailsLinks();

                        m_boOutputPreviewCalculationAllowed = true;
                        if (OutputPreviewActive)
                        {
                            UpdateOutputPreviewBitmap(EPreviewZoomMode.Zoom_Selection, EPanDirection.Pan_None);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Errors are shown to the user and not rethrown, so a binding setter never
                    // throws into WPF.
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
                finally
                {
                    m_boOutputPreviewCalculationAllowed = true;
                }
            }
        }

        /// <summary>
        /// Gets the currently selected separation info object.            
        /// </summary>
        public SeparationInfo SelectedSeparationInfo
        {
            get
            {
                // A new empty info is returned instead of null so bindings on its members do not
                // fail.
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count)) ? m_EngrObjList[CurSelObjListIdx].SelectedSeparationInfo : new SeparationInfo();
            }
        }

        /// <summary>
        /// Gets or sets if separations are available for printing the engravble object view
        /// </summary>
        public bool SeparationsAvailable
        {
            get
            {
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count)) ? m_EngrObjList[CurSelObjListIdx].SeparationsAvailable : false;
            }
            set
            {
                if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count))
                {
                    m_EngrObjList[CurSelObjListIdx].SeparationsAvailable = value;
                }
                OnPropertyChanged("SeparationsAvailable");
            }
        }

        /// <summary>
        /// Gets all the module's available separation info objects. that could be printed.
        /// </summary>
        public ObservableCollection<SeparationInfo> AllSeparationInfos
        {
            get
            {
                // An empty new collection is returned when nothing is selected. Its contents are
                // not kept.
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count)) ? m_EngrObjList[CurSelObjListIdx].AllSeparationInfos : new ObservableCollection<SeparationInfo>();
            }
        }

        /// <summary>
        /// Gets or sets the module's text object's text
        /// </summary>
        public string TextObj_Text
        {
            get
            {
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                        m_EngrObjList[CurSelObjListIdx].IsTextObject) ? m_EngrObjList[CurSelObjListIdx].TextObj_Text : "";
            }
            set
            {
                if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                    m_EngrObjList[CurSelObjListIdx].IsTextObject)
                {
                    m_EngrObjList[CurSelObjListIdx].TextObj_Text = value;
                }
                // The change is raised even when nothing was written, so the view falls back to
                // the getter default.
                OnPropertyChanged("TextObj_Text");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the module's text object's horizontal flip is active
        /// </summary>
        public bool TextObj_Flip
        {
            get
            {
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                        m_EngrObjList[CurSelObjListIdx].IsTextObject && m_EngrObjList[CurSelObjListIdx].TextObj_Flip) ? true : false;
            }
            set
            {
                if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                    m_EngrObjList[CurSelObjListIdx].IsTextObject)
                {
                    m_EngrObjList[CurSelObjListIdx].TextObj_Flip = value;
                }
                OnPropertyChanged("TextObj_Flip");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating, whether the text input of a text object is active. Do not allow picking of another object until input is finished...
        /// </summary>
        public bool TextInputActive
        {
            get
            {
                return m_boTextInputActive;
            }
            set
            {
                if (m_boTextInputActive != value)
                {
                    m_boTextInputActive = value;
                    OnPropertyChanged("TextInputActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets the module's marking object's current marking type
        /// </summary>
        public int MarkingObj_Type
        {
            get
            {
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                        m_EngrObjList[CurSelObjListIdx].IsMarkingObject) ? m_EngrObjList[CurSelObjListIdx].MarkingObj_Type : 0;
            }
            set
            {
                if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                    m_EngrObjList[CurSelObjListIdx].IsMarkingObject)
                {
                    m_EngrObjList[CurSelObjListIdx].MarkingObj_Type = value;
                }
                OnPropertyChanged("MarkingObj_Type");
            }
        }

        /// <summary>
        /// Gets the module's marking object's mark seems to be a register mark
        /// </summary>
        public bool MarkingObj_IsRegisterMark
        {
            get { return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) && m_EngrObjList[CurSelObjListIdx].IsMarkingObject && m_EngrObjList[CurSelObjListIdx].MarkingObj_IsRegisterMark); }
        }

        /// <summary>
        /// Gets the module's marking object's mark is integrated in an engravable object
        /// </summary>
        public bool MarkingObj_IsBinded
        {
            get { return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) && m_EngrObjList[CurSelObjListIdx].IsMarkingObject && m_EngrObjList[CurSelObjListIdx].MarkingObj_IsBinded); }
        }

        /// <summary>
        /// Gets or sets the module's marking object's printing sequence position
        /// </summary>
        public int MarkingObj_PrintSeqPos
        {
            get
            {
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                        m_EngrObjList[CurSelObjListIdx].IsMarkingObject) ? m_EngrObjList[CurSelObjListIdx].MarkingObj_PrintSeqPos : -1;
            }
            set
            {
                if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                    m_EngrObjList[CurSelObjListIdx].IsMarkingObject)
                {
                    m_EngrObjList[CurSelObjListIdx].MarkingObj_PrintSeqPos = value;
                }

                // The position is also given to every free marking object (not a register mark,
                // not bound), even when the selected object is not a marking object.
                foreach (EngravableObjectViewRecord viewRec in m_EngrObjList)
                {
                    if ((viewRec.IsMarkingObject) && (false == viewRec.MarkingObj_IsRegisterMark) && (false == viewRec.MarkingObj_IsBinded))
                    {
                        viewRec.MarkingObj_PrintSeqPos = value;
                    }
                }
                OnPropertyChanged("MarkingObj_PrintSeqPos");
            }
        }

        /// <summary>
        /// Gets the module's marking object's maximal printing sequence position
        /// </summary>
        public int MarkingObj_PrintSeqPosMax
        {
            get
            {
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                        m_EngrObjList[CurSelObjListIdx].IsMarkingObject) ? m_EngrObjList[CurSelObjListIdx].MarkingObj_PrintSeqPosMax : -1;
            }
        }

        /// <summary>
        /// Gets or sets the inlay text of marking object
        /// </summary>
        public string MarkingObj_InlayText
        {
            get
            {
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                        m_EngrObjList[CurSelObjListIdx].IsMarkingObject) ? m_EngrObjList[CurSelObjListIdx].MarkingObj_InlayText : "";
            }
            set
            {
                if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                    m_EngrObjList[CurSelObjListIdx].IsMarkingObject)
                {
                    m_EngrObjList[CurSelObjListIdx].MarkingObj_InlayText = value;
                }
                OnPropertyChanged("MarkingObj_InlayText");
            }
        }

        /// <summary>
        ///  Gets a value indicating whether the engravable object has an assignment to a marking object.
        /// </summary>
        public bool FileObj_IsBinded
        {
            get
            {
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) &&
                        m_EngrObjList[CurSelObjListIdx].IsFileObject) ? m_EngrObjList[CurSelObjListIdx].FileObj_IsBinded : false;
            }
        }

        /// <summary>
        /// Gets the currently selected engravable object view.
        /// </summary>
        public EngravableObjectViewRecord CurSelObject
        {
            get
            {
                return ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count)) ? m_EngrObjList[CurSelObjListIdx] : null;
            }
        }

        /// <summary>
        /// Gets or sets the raster parameters of the currently selected engravable object view
        /// </summary>
        public CRasterParameterProperties RasterParameter
        {
            get
            {
                if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count))
                {
                    return m_EngrObjList[CurSelObjListIdx].GetRasterParameter;
                }
                return null;
            }
            set
            {
                try
                {
                    if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) && (m_EngrObjList[CurSelObjListIdx].GetRasterParameter != value))
                    {
                        m_EngrObjList[CurSelObjListIdx].GetRasterParameter = value;
                        OnPropertyChanged("RasterParameter");
                    }
                }
                catch (System.Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        /// <summary>
        /// Gets or sets the 3D relief parameters of the currently selected engravable object view
        /// </summary>
        public CRelief3DParameterProperties Relief3DParameter
        {
            get
            {
                if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count))
                {
                    return m_EngrObjList[CurSelObjListIdx].GetRelief3DParameter;
                }
                return null;
            }
            set
            {
                try
                {
                    if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) && (m_EngrObjList[CurSelObjListIdx].GetRelief3DParameter != value))
                    {
                        m_EngrObjList[CurSelObjListIdx].GetRelief3DParameter = value;
                        OnPropertyChanged("Relief3DParameter");
                    }
                }
                catch (System.Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        /// <summary>
        /// Gets or sets the currently selected engravable object view's relief 3D view.
        /// </summary>
        public bool ShowRelief3D
        {
            get
            {
                return m_boShowRelief3D;
            }
            set
            {
                if (m_boShowRelief3D != value)
                {
                    m_boShowRelief3D = value;

                    OnPropertyChanged("ShowRelief3D");

                    if (m_boShowRelief3D && (-1 != CurSelObjListIdx) && null != CurSelObject)
                    {
                        double dbNewRasterSize = CurSelObject.Size3D;

                        //In ContoneRaster mode we want to avoid the rounding diff via contone margins -> 48lpi fixed
                        double dbRasterLinesLPI = ((CurSelObject.GetRasterParameter.RasterMode == (int)ERasterMode.RasterMode_ContoneRaster) || (CurSelObject.GetRasterParameter.RasterMode == (int)ERasterMode.RasterMode_HalftoneContoneRaster)) ? 48 : CurSelObject.GetRasterParameter.Lines;
                        
                        // Setting Size3D redraws the view itself, so the view is refreshed
                        // directly only when the size is unchanged.
                        if (dbNewRasterSize != dbRasterLinesLPI)
                        {
                            CurSelObject.Size3D = dbRasterLinesLPI;
                        }
                        else
                        {
                            CurSelObject.UpdateRelief3DView();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set a callback for an Arionfunction for apending a relief depth value for the Trackball function of the CAM library.
        /// </summary>
        /// <param name="u_Function"></param>
        public void SetTrackballChangedFunction(ScaleValueForTrackballChangedCB u_Function)
        {
            m_ScaleValueForTrackballChangedCB = u_Function;
        }

        /// <summary>
        /// Apends a relief depth value for the Trackball function of the CAM library.
        /// </summary>
        /// <param name="u_dbScaleValue"></param>
        public void AppendScaleValueToTrackball(double u_dbScaleValue)
        {
            if(null != m_ScaleValueForTrackballChangedCB)
            {
                m_ScaleValueForTrackballChangedCB.Invoke(u_dbScaleValue);
            }
        }

        /// <summary>
        /// Gets or sets the output parameters of the currently selected engravable object view
        /// </summary>
        public COutputParameterProperties OutputParameter
        {
            get
            {
                if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count))
                {
                    return m_EngrObjList[CurSelObjListIdx].GetOutputParameter;
                }
                return null;
            }
            set
            {
                try
                {
                    if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) && (m_EngrObjList[CurSelObjListIdx].GetOutputParameter != value))
                    {
                        m_EngrObjList[CurSelObjListIdx].GetOutputParameter = value;
                        OnPropertyChanged("OutputParameter");
                    }
                }
                catch (System.Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        /// <summary>
        /// Gets or sets the inlay object parameters of the currently selected engravable object view
        /// </summary>
        public CInlayObjectParameterProperties InlayParameter
        {
            get
            {
                if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count))
                {
                    return m_EngrObjList[CurSelObjListIdx].GetCurrentInlayParameter;
                }
                return null;
            }
            set
            {
                try
                {
                    if ((m_EngrObjList.Count > 0) && (CurSelObjListIdx >= 0) && (CurSelObjListIdx < m_EngrObjList.Count) && (m_EngrObjList[CurSelObjListIdx].GetCurrentInlayParameter != value))
                    {
                        m_EngrObjList[CurSelObjListIdx].GetCurrentInlayParameter = value;
                        OnPropertyChanged("InlayParameter");
                    }
                }
                catch (System.Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        public void OnCurrentInlayParameterChanged()
        {
            // The inlay notification is skipped without a selection. The tracker toggle always
            // runs so that watchers of UpdateObjectTracker refresh.
            if (CurSelObjListIdx != -1)
            {
                OnPropertyChanged("InlayParameter");
            }
            UpdateObjectTracker = !UpdateObjectTracker;
        }

        /// <summary>
        /// Gets the global machine/module inconsistencies (list of textnrs)
        /// </summary>
        public BindingList<InconsistencyInfoEntry> MachineInconsistencyList
        {
            get
            {
                return m_MachineInconsistencyList;
            }
        }

        public bool MachineInconsistenciesAvailable
        {
            get
            {
                return (m_MachineInconsistencyList.Count > 0);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the local engravable objects are valid or have inconsistencies (extent / material /...)
        /// </summary>
        public bool DataInconsistenciesAvailable
        {
            get
            {
                foreach (EngravableObjectViewRecord viewRec in m_EngrObjList)
                {
                    if (viewRec.ObjectDataInconsistent)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion
    }
}
