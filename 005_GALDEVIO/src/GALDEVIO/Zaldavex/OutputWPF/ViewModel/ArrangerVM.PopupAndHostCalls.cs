/*
 * Part of the arranger view model: binding properties for the object context popup, the fetch,
 * copy and paste state, and the callbacks that the CAM arranger and unit manager COM interfaces
 * call into. PopupClickedObjIndex is the central shared state, with -1 meaning no object was
 * clicked. Most popup flags are derived from it and bounds-checked against EngrObjList, so its
 * setter raises their change notifications. Preview, warning and circumference callbacks that
 * arrive off the UI thread are queued to the dispatcher with BeginInvoke and do not wait for it.
 * The file also covers device changes, unit changes, selection of the variable retainer
 * circumference and end ring, and the visible details-page links.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    using GALDEVIO.Zaldavex.BasicCLRLib;
    using GALDEVIO.Zaldavex.OutputWPF.Resources;
    using GALDEVIO.Zaldavex.OutputWPF.View;
    using GALDEVIO.Zaldavex.OutputWPF.View.Settings;
    using GALDEVIO.ModernUI.Presentation;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using Color = System.Drawing.Color;
    using MessageBox = System.Windows.MessageBox;
    using Orientation = GALDEVIO.ModernUI.Presentation.Orientation;
    using Point = System.Windows.Point;

    public partial class ArrangerVM : ViewModelBase, CAMInterOpLib.IArrangerVM, CAMInterOpLib.IArrangerPreviewCB, CAMInterOpLib.IArrangerInconsistencyCB, UnitMgrLib.IUnitSinkObj
    {
        #region Binding Accessors

        /// <summary>
        /// Turning the mode on shows the "select a linking object" popup text. Turning it off only
        /// clears the flag: the popup is not hidden here and no property change is raised either
        /// way.
        /// </summary>
        public bool DuringSelectLinkObject
        {
            get
            {
                return m_boDuringSelectLinkObject;
            }
            set
            {
                if (m_boDuringSelectLinkObject != value)
                {
                    this.m_boDuringSelectLinkObject = value;
                    if (m_boDuringSelectLinkObject)
                    {
                        this.PopupInfo = Resources.Strings.Splash_SelectALinkingObject;
                        this.ShowPopupInfo = true;
                    }
                }
            }
        }

        public int ObjectToLinkIndex
        {
            get { return m_inObjectToLinkIndex; }
        }

        /// <summary>
        /// The getter combines the stored flag with the device policy, so it reads false while
        /// NoCreateJob is set, even right after true was assigned. The setter only updates the
        /// stored flag.
        /// </summary>
        public bool NewObjectsAllowed
        {
            get
            {
                return this.m_boNewObjectsAllowed && !this.GetDeviceSettingsVM.GetPolicySettings.NoCreateJob;
            }
            set
            {
                if (this.m_boNewObjectsAllowed != value)
                {
                    this.m_boNewObjectsAllowed = value;
                    OnPropertyChanged("NewObjectsAllowed");
                }
            }
        }

        /// <summary>
        /// Every popup flag below is computed from this index, so each of them is re-notified here;
        /// a property that reads the index must be added to this list or its binding goes stale.
        /// </summary>
        public int PopupClickedObjIndex
        {
            get
            {
                return this.m_inPopupClickedObjIndex;
            }
            set
            {
                if (m_inPopupClickedObjIndex != value)
                {
                    m_inPopupClickedObjIndex = value;
                    OnPropertyChanged("PopupClickedObjIndex");
                    OnPropertyChanged("PopupClickedIntoObject");
                    OnPropertyChanged("PopupClickedIntoFileObject");
                    OnPropertyChanged("PopupClickedIntoTemplateObject");
                    OnPropertyChanged("PopupClickedIntoPlaceHolder");
                    OnPropertyChanged("PasteDataPossible");
                    OnPropertyChanged("LinkIndexChangingPossible");
                    OnPropertyChanged("LinkIndexWasSet");
                    OnPropertyChanged("IsExceptedFromMerge");
                    OnPropertyChanged("PlaceHoldersAvailable");
                    OnPropertyChanged("PlaceHoldersCreateable");
                }
            }
        }

        /// <summary>
        /// Only -1 counts as "no object" here; the properties below also treat any index outside
        /// EngrObjList as no object.
        /// </summary>
        public bool PopupClickedIntoObject
        {
            get
            {
                return !((this.m_inPopupClickedObjIndex) == -1);
            }
        }

        public bool PopupClickedIntoFileObject
        {
            get
            {
                if (m_inPopupClickedObjIndex < 0 || m_inPopupClickedObjIndex >= EngrObjList.Count) return false;
                return (this.EngrObjList[m_inPopupClickedObjIndex].IsFileObject);
            }
        }

        public bool PopupClickedIntoTemplateObject
        {
            get
            {
                if (m_inPopupClickedObjIndex < 0 || m_inPopupClickedObjIndex >= EngrObjList.Count) return false;
                return (this.EngrObjList[m_inPopupClickedObjIndex].IsTemplateObject);
            }
        }
        /// <summary>
        /// An object that is not visible in the list is treated as a placeholder.
        /// </summary>
        public bool PopupClickedIntoPlaceHolder
        {
            get
            {
                if (m_inPopupClickedObjIndex < 0 || m_inPopupClickedObjIndex >= EngrObjList.Count) return false;
                return (!EngrObjList[m_inPopupClickedObjIndex].IsVisibleInList);
            }
        }


        /// <summary>
        /// Only marking, text and file objects can have their link index changed; an out-of-range
        /// index gives false.
        /// </summary>
        public bool LinkIndexChangingPossible
        {
            get
            {
                if (m_inPopupClickedObjIndex < 0 || m_inPopupClickedObjIndex >= EngrObjList.Count)
                    return false;

                return (EngrObjList[m_inPopupClickedObjIndex].IsMarkingObject || EngrObjList[m_inPopupClickedObjIndex].IsTextObject || EngrObjList[m_inPopupClickedObjIndex].IsFileObject);
            }
        }

        /// <summary>
        /// A link counts as set only when the object type's binding index is not -1 and its bound
        /// flag is true. Objects of any other type give false.
        /// </summary>
        public bool LinkIndexWasSet
        {
            get
            {
                if (this.m_inPopupClickedObjIndex == -1) return false;

                if (m_EngrObjList[m_inPopupClickedObjIndex].IsMarkingObject)
                    return ((m_EngrObjList[m_inPopupClickedObjIndex].MarkingObj_GetBindingIndex != -1) &&
                        m_EngrObjList[m_inPopupClickedObjIndex].MarkingObj_IsBinded);
                if (m_EngrObjList[m_inPopupClickedObjIndex].IsTextObject)
                    return ((m_EngrObjList[m_inPopupClickedObjIndex].TextObj_BindingIndex != -1) &&
                        m_EngrObjList[m_inPopupClickedObjIndex].TextObj_IsBinded);
                if (m_EngrObjList[m_inPopupClickedObjIndex].IsFileObject)
                    return ((m_EngrObjList[m_inPopupClickedObjIndex].FileObj_BindingIndex != -1) &&
                        m_EngrObjList[m_inPopupClickedObjIndex].FileObj_IsBinded);
                return false;
            }
        }

        /// <summary>
        /// -1 means the click was not to the right of an object, and IsEmptySpaceAllowed depends on
        /// this value.
        /// </summary>
        public int PopupClickedRightOf
        {
            get
            {
                return this.m_inPopupClickedRightOfIndex;
            }
            set
            {
                if (this.m_inPopupClickedRightOfIndex != value)
                {
                    m_inPopupClickedRightOfIndex = value;
                    OnPropertyChanged("PopupClickedRightOf");
                    OnPropertyChanged("IsEmptySpaceAllowed");
                }
            }
        }

        /// <summary>
        /// Empty space can only be offered in endless mode after a click right of an object. A
        /// change of IsEndless alone does not re-notify this property here.
        /// </summary>
        public bool IsEmptySpaceAllowed
        {
            get
            {
                return PopupClickedRightOf != -1 && IsEndless;
            }
        }

        /// <summary>
        /// With no valid clicked object this reports true, so a merge exception is assumed by
        /// default.
        /// </summary>
        public bool IsExceptedFromMerge
        {
            get
            {
                if (m_inPopupClickedObjIndex < 0 || m_inPopupClickedObjIndex >= EngrObjList.Count) return true;
                return EngrObjList[m_inPopupClickedObjIndex].ExceptFromMerge;
            }
        }

        /// <summary>
        /// Text fetching and marking fetching are mutually exclusive. Switching one on clears the
        /// other's backing field, so both properties and the combined fetching flags are
        /// re-notified.
        /// </summary>
        public bool FetchTextObject
        {
            get
            {
                return m_boFetchTextObject;
            }
            set
            {
                if (value != m_boFetchTextObject)
                {
                    // Leaving fetch mode forgets the previous selection rectangle, so the next
                    // fetch starts without one.
                    if (!value)
                    {
                        m_rcOutPrevSelInFile = Rect.Empty;
                    }
                    else
                    {
                        // The other flag is written through its field, not its setter, so that
                        // setter's notifications and rectangle reset do not run; this setter
                        // raises them instead.
                        m_boFetchMarkingObject = false;
                    }
                    this.m_boFetchTextObject = value;
                    OnPropertyChanged("FetchTextObject");
                    OnPropertyChanged("FetchMarkingObject");
                    OnPropertyChanged("FetchingForTextOrMarkingObject");
                    OnPropertyChanged("FetchingEnabled");
                }
            }
        }

        /// <summary>
        /// Mirror of FetchTextObject with the roles of the two flags swapped.
        /// </summary>
        public bool FetchMarkingObject
        {
            get
            {
                return m_boFetchMarkingObject;
            }
            set
            {
                if (value != m_boFetchMarkingObject)
                {
                    if (!value)
                    {
                        m_rcOutPrevSelInFile = Rect.Empty;
                    }
                    else
                    {
                        m_boFetchTextObject = false;
                    }
                    this.m_boFetchMarkingObject = value;
                    OnPropertyChanged("FetchMarkingObject");
                    OnPropertyChanged("FetchTextObject");
                    OnPropertyChanged("FetchingForTextOrMarkingObject");
                    OnPropertyChanged("FetchingEnabled");
                }
            }
        }


        public int CopyObjIndex
        {
            get { return m_inCopyObjIndex; }
            set
            {
                if (m_inCopyObjIndex != value)
                {
                    m_inCopyObjIndex = value;
                    OnPropertyChanged("CopyObjIndex");
                    OnPropertyChanged("PasteDataPossible");
                    OnPropertyChanged("PasteDataToolTipString");
                }
            }
        }
        /// <summary>
        /// Pasting needs a copied object, and that object must not be the clicked one. For example,
        /// copy index 3 with click index 3 gives false, and copy index 3 with click index 5 gives
        /// true.
        /// </summary>
        public bool PasteDataPossible
        {
            get { return m_inCopyObjIndex != -1 && m_inCopyObjIndex != PopupClickedObjIndex; }
        }

        /// <summary>
        /// Names the copy source in the tooltip while the copy index is inside the list; otherwise
        /// the default text is shown.
        /// </summary>
        public string PasteDataToolTipString
        {
            get
            {
                if (CopyObjIndex != -1 && CopyObjIndex < m_EngrObjList.Count)
                {
                    string szObjName = m_EngrObjList[CopyObjIndex].ObjectName;
                    return string.Format(Resources.Strings.PasteDataFromObj, szObjName);
                }
                else
                {
                    return Resources.Strings.PasteDataDefault;
                }
            }
        }

        public bool XMLevelEstablished
        {
            get { return m_boXMLevelEstablished; }
        }

        public bool PrintformAnalyze3DEstablished
        {
            get { return m_boPrintformAnalyze3DEstablished; }
        }

        #endregion Binding Accessors

        #region Methods
        public void UpdateCurrentJobLoaded([In] string u_strJobFile)
        {
            m_strCurrentLoadedJobPath = u_strJobFile;
        }

        /// <summary>
        /// Fills one entry per engravable object, in list order, from that object's output
        /// parameters, so array index i always describes m_EngrObjList[i].
        /// </summary>
        public void GetOutputAreas(out uint u_puiNrOfAreas, out double[] u_ppdbStartX, out double[] u_ppdbStartY, out double[] u_ppdbWidth, out double[] u_ppdbHeight)
        {
            u_puiNrOfAreas = 0;
            u_ppdbStartX = null;
            u_ppdbStartY = null;
            u_ppdbWidth = null;
            u_ppdbHeight = null;
            try
            {
                int inNrOfAreas = m_EngrObjList.Count;
                // With an empty list the count stays 0 and all four arrays stay null, which
                // callers must accept.
                if (inNrOfAreas > 0)
                {
                    u_ppdbStartX = new double[inNrOfAreas];
                    u_ppdbStartY = new double[inNrOfAreas];
                    u_ppdbWidth = new double[inNrOfAreas];
                    u_ppdbHeight = new double[inNrOfAreas];
                    for (int i = 0; i < inNrOfAreas; i++)
                    {
                        EngravableObjectViewRecord obj = m_EngrObjList[i];
                        u_ppdbStartX[i] = obj.GetOutputParameter.StartX;
                        u_ppdbStartY[i] = obj.GetOutputParameter.StartY;
                        u_ppdbWidth[i] = obj.GetOutputParameter.Width;
                        u_ppdbHeight[i] = obj.GetOutputParameter.Height;
                    }
                    // The count is set only after every array has been filled, so an exception
                    // part-way leaves it at 0.
                    u_puiNrOfAreas = (uint)inNrOfAreas;
                }
            }
            catch (Exception e)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(e);
            }
        }

        /// <summary>
        /// The bool is returned as an sbyte for the COM interface: 1 when the fill object is shown,
        /// 0 otherwise.
        /// </summary>
        public void IsAutoFilled(out sbyte u_boIsAutoFilled)
        {
            u_boIsAutoFilled = Convert.ToSByte(ShowFillObject);
        }

        public void CheckConsistenciesAutoFill()
        {
            CheckAndSetForInconsistencies(-1);
        }

        /// <summary>
        /// Nothing is cleaned up after a failed job. After a successful one, objects that are not
        /// visible in the list (placeholders) are removed and the multi-selection is reset.
        /// </summary>
        public void JobFinished(sbyte u_boJobOK)
        {
            if (!Convert.ToBoolean(u_boJobOK))
                return;

            m_MultiSelectedObjListIdx.Clear();
            // Walking from the end keeps the indices still to be visited valid if
            // RemoveObjectByUser takes entries out of m_EngrObjList.
            for (int i = m_EngrObjList.Count - 1; i >= 0; i--)
            {
                if (!m_EngrObjList[i].IsVisibleInList)
                    RemoveObjectByUser(i);
            }
            RemoveAllMultiSelectedObjListIdx();
        }

        /// <summary>
        /// Runs before the device switch and tears down the job, all output regions and the
        /// positioning areas, so that nothing built for the old device remains.
        /// </summary>
        public void OnPreDeviceChanged()
        {
            RemoveJob(false);
            CAMOutputModule.RemoveAllRegions();
            RemoveAllPositioningAreas();
        }

        /// <summary>
        /// Re-reads every device-dependent setting once the new device is active, then raises the
        /// bindings that depend on it.
        /// </summary>
        public void OnDeviceChanged()
        {
            m_pOutputModule.GetDeviceName(out m_strDeviceName);

            sbyte boScreenTypesAvailable = 0;
            m_pOutputModule.AreScreenTypesAvailable(out boScreenTypesAvailable);
            m_boAreScreenTypesAvailable = Convert.ToBoolean(boScreenTypesAvailable);
            OnPropertyChanged("Options_AreScreenTypesAvailable");

            CAMInterOpLib._EGUIMode eGUIMode;
            m_pOutputModule.GetMachineGUIMode(out eGUIMode);

            SetEndlessMode(Convert.ToSByte(m_DeviceVM.IsEndless));
            ReadAvailableCustomers(false);
            ReadAvailableMeshs();
            // Data sets are read with a true argument for every GUI mode except smart.
            ReadAvailableDataSets(eGUIMode != CAMInterOpLib._EGUIMode.GUIMode_smart);
            ReadAvailableMaterials();
            ReadAvailableUndercutCurves();
            ReadJobOptionsFromDevice();
            CheckForPreEngraveBorderPossibility(true);

            // Set only after all the Read calls above have finished, so code that tests this flag
            // sees the new device's values.
            m_boDeviceChangedAndReadNewValues = true;
            OnPropertyChanged("IsSmartGUI");

            sbyte boHeadInfo;
            uint uiHeadInfo1, uiHeadInfo2, uiHeadInfo3;
            double dbHeadDistance;
            // Of the head information only the distance is kept; the flag and the three numbers
            // are discarded.
            m_pOutputModule.GetDeviceHeadInfo(out boHeadInfo, out uiHeadInfo1, out uiHeadInfo2, out uiHeadInfo3, out dbHeadDistance);
            HeadDistance = dbHeadDistance;
            OnPropertyChanged("HeadDistance");
        }

        /// <summary>
        /// Runs on the UI thread through PreviewFinished. It updates the preview of the first
        /// object whose ArrangerIdx matches, or shows the error when the arranger reports one.
        /// </summary>
        private void PreviewFinishedHandler(uint u_uiObjIdx, CAMInterOpLib.IErrorInfo u_pIErrorInfo)
        {
            try
            {
                // Previews that finish while a job or file is loading in the background are
                // ignored.
                if (this.JobLoadingInBackground || this.FileLoadingInBackground) return;
                foreach (EngravableObjectViewRecord obj in m_EngrObjList)
                {
                    if (obj.ArrangerIdx == u_uiObjIdx)
                    {
                        if (u_pIErrorInfo != null)
                        {
                            // The flag stops a second error for the same object from opening
                            // another dialog while the first is still shown. The preview is marked
                            // valid and not rendering, so the view stops waiting for it.
                            if (!obj.ObjectPreviewBitmapInsideException)
                            {
                                obj.ObjectPreviewBitmapInsideException = true;
                                obj.ObjectPreviewBitmapValid = true;
                                obj.IsDuringObjectPreviewRendering = false;
                               
                                TextMgrLib.ITextManager pTextMgr = null;
                                ArionGlobals.DllGetTextMgr(ref pTextMgr);
                                using (COMPtrReleaser<TextMgrLib.ITextManager> releaser = new COMPtrReleaser<TextMgrLib.ITextManager>(pTextMgr))
                                {
                                    pTextMgr.SetErrorDialogExt((TextMgrLib.IErrorInfo)u_pIErrorInfo);
                                }

                                // Cleared again once SetErrorDialogExt returns, so a later failure
                                // can report again.
                                obj.ObjectPreviewBitmapInsideException = false;
                            }
                        }
                        else
                        {
                            sbyte boObjectPreviewUpdated = 0;
                            Int64 lBitmapHandle = 0;
                            // The arranger returns the bitmap as an HBITMAP value in an Int64.
                            // Nothing changes unless the updated flag is set, and a zero handle
                            // clears the preview.
                            m_pArranger.GetObjectOverview(u_uiObjIdx, out boObjectPreviewUpdated, out lBitmapHandle);
                            if (Convert.ToBoolean(boObjectPreviewUpdated))
                            {
                                if (lBitmapHandle != 0)
                                {
                                    obj.ObjectPreview = Imaging.CreateBitmapSourceFromHBitmap(new IntPtr(lBitmapHandle), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                                }
                                else
                                {
                                    obj.ObjectPreview = null;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e));
            }
        }
        /// <summary>
        /// Called by the arranger, possibly off the UI thread. The work is queued to the dispatcher
        /// and this call returns at once.
        /// </summary>
        public void PreviewFinished(uint u_uiObjIdx, CAMInterOpLib.IErrorInfo u_pIErrorInfo)
        {
            m_dispatcher.BeginInvoke(new PreviewFinishedDelegate(this.PreviewFinishedHandler), u_uiObjIdx, u_pIErrorInfo);
        }

        /// <summary>
        /// The WPF Rect constructor throws an ArgumentException for a negative width or height.
        /// </summary>
        public void ShowPreviewRect(double u_dbStartX, double u_dbStartY, double u_dbWidth, double u_dbHeight)
        {
            this.WarningRect = new System.Windows.Rect(u_dbStartX, u_dbStartY, u_dbWidth, u_dbHeight);
            
        }

        /// <summary>
        /// Warnings for objects missing from the view are grouped by arranger index into one record
        /// per object. Calls are ignored while m_boAddingToMissingObjListAllowed is false.
        /// </summary>
        public void AddWarningToMissingObjectList([In]uint u_uiIndex, [MarshalAs(UnmanagedType.BStr), In] string u_strObjName, [In] CAMInterOpLib._SimpleObjectInconsistenceInfo u_Info)
        {
            if (!m_boAddingToMissingObjListAllowed)
                return;
            // On the UI thread MissingObjList is changed directly; from any other thread the same
            // steps are queued to the dispatcher.
            if (System.Windows.Application.Current.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
            {
                bool boAlreadyExists = false;
                foreach (MissingEngravableObjectViewRecord miss in MissingObjList)
                {
                    // The loop does not stop at the first match, so the warning is added to every
                    // record with this index.
                    if (miss.ObjectIdx == u_uiIndex)
                    {
                        boAlreadyExists = true;
                        miss.AddWarningToList(u_Info);
                    }
                }
                if (boAlreadyExists == false)
                {
                    MissingEngravableObjectViewRecord miss = new MissingEngravableObjectViewRecord(u_uiIndex, u_strObjName);
                    miss.AddWarningToList(u_Info);
                    MissingObjList.Add(miss);
                }
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)delegate ()
                {
                    bool boAlreadyExists = false;
                    foreach (MissingEngravableObjectViewRecord miss in MissingObjList)
                    {
                        if (miss.ObjectIdx == u_uiIndex)
                        {
                            boAlreadyExists = true;
                            miss.AddWarningToList(u_Info);
                        }
                    }
                    if (boAlreadyExists == false)
                    {
                        MissingEngravableObjectViewRecord miss = new MissingEngravableObjectViewRecord(u_uiIndex, u_strObjName);
                        miss.AddWarningToList(u_Info);
                        MissingObjList.Add(miss);
                    }
                });
        }
        }

        public void AddWarningToObjectList([In] uint u_uiArrangerIndex, [In] CAMInterOpLib._SimpleObjectInconsistenceInfo u_Info)
        {
            for (int i = 0; i < m_EngrObjList.Count; i++)
            {
                if (m_EngrObjList[i].ArrangerIdx == u_uiArrangerIndex)
                    m_EngrObjList[i].AddWarningToList(u_Info);
            }
        }

        /// <summary>
        /// Machine-level warnings are de-duplicated on description, conflict info and the deletable
        /// flag together. For example, the same text with a different conflict type is still added.
        /// </summary>
        public void AddWarningToList([In] CAMInterOpLib._SimpleObjectInconsistenceInfo u_Info)
        {
            foreach (InconsistencyInfoEntry entry in m_MachineInconsistencyList)
            {
                if (entry.Description == u_Info.m_strDescription &&
                    entry.ConflictInfo == u_Info.m_eConflictInfo &&
                    entry.CanBeDeleted == Convert.ToBoolean(u_Info.m_boInfoCanBeDeleted))
                {
                    return;
                }
            }

            // The duplicate check runs on the calling thread, but the Add is queued to the UI
            // thread when needed.
            if (System.Windows.Application.Current.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
            {
                m_MachineInconsistencyList.Add(new InconsistencyInfoEntry(u_Info));
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)delegate ()
                {
                    m_MachineInconsistencyList.Add(new InconsistencyInfoEntry(u_Info));
                });
            }
        }

        public void SetJobConflict()
        {
            JobNoConflictFromArranger = false;
        }

        public void RemoveAllDeletableWarningFromMissingList()
        {
            foreach (MissingEngravableObjectViewRecord miss in MissingObjList)
            {
                miss.RemoveAllDeletableWarningFromList();
            }
        }

        /// <summary>
        /// An index of -1 clears deletable warnings from every object; any other value only clears
        /// objects with that ArrangerIdx.
        /// </summary>
        public void RemoveAllDeletableWarningFromObjectList(int u_inArrangerIndex = -1)
        {
            foreach (EngravableObjectViewRecord obj in m_EngrObjList)
            {
                if (obj.ArrangerIdx == u_inArrangerIndex || u_inArrangerIndex == -1)
                    obj.RemoveAllDeletableWarningsFromList();
            }
        }

        /// <summary>
        /// Objects that match the index, or all objects when it is -1, lose their deletable
        /// warnings. Every other object loses only its reference-object conflicts.
        /// </summary>
        public void RemoveAllDeletableWarningAndReferenceConflictsFromObjectList(int u_inArrangerIndex = -1)
        {
            foreach (EngravableObjectViewRecord obj in m_EngrObjList)
            {
                if (obj.ArrangerIdx == u_inArrangerIndex || u_inArrangerIndex == -1)
                    obj.RemoveAllDeletableWarningsFromList();
                else
                    obj.RemoveAllReferenceObjConflictsFromList();
            }
        }

        public void RemoveAllDeletableWarningFromList()
        {
            // Walks backwards so that RemoveAt does not shift entries not yet checked.
            for (int i = m_MachineInconsistencyList.Count - 1; i >= 0; i--)
            {
                if (m_MachineInconsistencyList[i].CanBeDeleted)
                    m_MachineInconsistencyList.RemoveAt(i);
            }
        }

        public void RemoveWarningFromObjectList([In] uint u_uiArrangerIndex, [In] CAMInterOpLib._SimpleObjectInconsistenceInfo u_Info)
        {
            for (int i = 0; i < m_EngrObjList.Count; i++)
            {
                if (m_EngrObjList[i].ArrangerIdx == u_uiArrangerIndex)
                    m_EngrObjList[i].RemoveWarningFromList(u_Info);
            }
        }
        /// <summary>
        /// Releases the unit manager COM object and sets the field to null, after which UnitChanged
        /// does nothing.
        /// </summary>
        public void Unbind()
        {
            if (m_UnitMgr != null)
            {
                Marshal.ReleaseComObject(m_UnitMgr);
                m_UnitMgr = null;                
            }
        }

        /// <summary>
        /// Unit-manager callback: refreshes the unit texts and re-notifies every binding that shows
        /// a length or a resolution.
        /// </summary>
        public void UnitChanged()
        {
            if (m_UnitMgr != null)
            {
                m_UnitMgr.GetUnitMode(out m_eUnitMode);
                // Metric mode uses the millimetre text; any other mode uses the inch text.
                if(m_eUnitMode == UnitMgrLib._EUnitMode.UnitMode_Metric)
                    m_UnitMgr.GetLengthUnitText(UnitMgrLib._ELengthUnit.LengthUnit_mm, out m_strLengthUnitExtension, 1);
                else
                    m_UnitMgr.GetLengthUnitText(UnitMgrLib._ELengthUnit.LengthUnit_inch, out m_strLengthUnitExtension, 1);

                m_UnitMgr.GetLpCMUnitText(m_eUnitMode, out m_strLpCMExtension, 1);

                OnPropertyChanged("JobStartingAt");
                OnPropertyChanged("JobStartingAtY");
                OnPropertyChanged("JobTotalWidth");
                OnPropertyChanged("JobTotalHeight");
                OnPropertyChanged("UnitExtension");
                OnPropertyChanged("SelectedJobStartingAt");
                OnPropertyChanged("SelectedJobWidth");
                OnPropertyChanged("LpCMExtension");
                OnPropertyChanged("RasterParameter");
            }
        }
        public bool IsUnitModeMetric()
        {
            return m_eUnitMode == UnitMgrLib._EUnitMode.UnitMode_Metric;
        }

        public DeviceSettingsVM GetDeviceSettingsVM
        {
            get
            {
                return m_DeviceSettingsVM;
            }
        }

        public DeviceVM GetDeviceVM
        {
            get
            {
                return m_DeviceVM;
            }
        }

        #region Variable Retainer Logic

        /// <summary>
        /// Called with a measured circumference, possibly off the UI thread. The rounded value is
        /// applied later on the dispatcher.
        /// </summary>
        public void SetMeasuredCircumference( [In] double u_dbNewCircumference)
        {
            // Rounds to three decimals, with midpoints away from zero. For example, 612.34567
            // becomes 612345.67, then 612346, then 612.346.
            double dbCircum = ((int)Math.Round(u_dbNewCircumference*1000, MidpointRounding.AwayFromZero)/1000.0);
            m_dispatcher.BeginInvoke(new SetNewCircumferenceDelegate(this.SetNewCircumference), dbCircum);
        }

       
       
        /// <summary>
        /// Looks up the indices of the selected circumference and end ring in the device settings.
        /// UInt16.MaxValue is returned for whichever one is not found.
        /// </summary>
        public void GetSelectedVariableRetainerEndringAndCircum(out UInt16 u_pusCircumferenceIndex, out UInt16 u_pusEndRingIndex)
        {
            u_pusCircumferenceIndex = UInt16.MaxValue;
            u_pusEndRingIndex = UInt16.MaxValue;
            string szRetainerName = string.Empty;
            double dbCircum = 0;
            for (ushort us = 0; us < Options_CircumferenceList.Count; us++)
            {
                m_DeviceSettingsVM.GetVariableRetainerCircumferenceByNr(us, out szRetainerName, out dbCircum);
                // A circumference matches only on an exact double value together with the same
                // name.
                if (SelectedCircumferenceItem.Circumference == dbCircum && SelectedCircumferenceItem.Name == szRetainerName)
                {
                    u_pusCircumferenceIndex = us;
                    break;
                }
            }

            string szprintFormName = string.Empty;
            double dbLeftWidth = 0;
            double dbRightWidth = 0;
            double dbLength = 0;
            sbyte boCanBeRotated = 0;
            for (ushort us = 0; us < Options_PrintFormList.Count; us++)
            {
                m_DeviceSettingsVM.GetVariableRetainerEndRingByNr(us, out szprintFormName, out dbLeftWidth, out dbRightWidth, out dbLength, out boCanBeRotated);
                // An end ring matches only when both widths, the length and the name are all
                // exactly equal.
                if (SelectedPrintFormItem.LeftWidth == dbLeftWidth &&
                     SelectedPrintFormItem.RightWidth == dbRightWidth &&
                     SelectedPrintFormItem.PrintLength == dbLength && 
                     SelectedPrintFormItem.Name == szprintFormName)
                {
                    u_pusEndRingIndex = us;
                    break;
                }
            }
        }
        /// <summary>
        /// Selects a circumference by name. It reports no change when nothing is selected, the
        /// end-ring list is empty, or the name is already selected; otherwise the result is true,
        /// even when the name is not in the list.
        /// </summary>
        public void SelectVariableRetainerCircumference([In] string u_strName, out sbyte u_boCircumferenceChanged)
        {
            CircumferenceItem selectedItem = this.SelectedCircumferenceItem;
            if (selectedItem == null
                || this.Options_PrintFormList.Count == 0
                || selectedItem.Name == u_strName)
            {
                u_boCircumferenceChanged = Convert.ToSByte(false);
                return;
            }
            else
            {
                u_boCircumferenceChanged = Convert.ToSByte(true);
            }

            bool bFound = false;
            foreach (var circum in this.Options_CircumferenceList)
            {
                if (circum.Name == u_strName)
                {
                    this.SelectedCircumferenceItem = circum;
                    bFound = true;
                    break;
                }
            }

            // For an unknown name, the circumference closest to the current Circumference is
            // picked instead.
            if (!bFound)
            {
                double dbDiff = Double.MaxValue;
                int iFoundIndex = -1;
                for (int i = 0; i < this.Options_CircumferenceList.Count; i++)
                {
                    // The strict less-than keeps the earliest entry on a tie. For example, with
                    // 500, 640 and 800 and a current value of 700, the differences are 200, 60 and
                    // 100, so 640 is picked.
                    if (Math.Abs(this.Options_CircumferenceList[i].Circumference - this.Circumference) < dbDiff)
                    {
                        dbDiff = Math.Abs(this.Options_CircumferenceList[i].Circumference - this.Circumference);
                        iFoundIndex = i;
                    }
                }
                if (iFoundIndex != -1)
                {
                    this.SelectedCircumferenceItem = this.Options_CircumferenceList[iFoundIndex];
                    return;
                }
                // nothing found, just select the first
                this.SelectedCircumferenceItem = this.Options_CircumferenceList[0];
            }
        }

        /// <summary>
        /// Selects an end ring by name, using the same no-change rules as the circumference
        /// selection.
        /// </summary>
        public void SelectVariableRetainerEndRing([In] string u_strName, out sbyte u_boEndRingChanged)
        {
            RetainerSizeItem selecteditem = this.SelectedPrintFormItem;
            if (selecteditem == null
                || Options_PrintFormList.Count == 0
                || selecteditem.Name == u_strName)
            {
                u_boEndRingChanged = Convert.ToSByte(false);
                return;
            }
            u_boEndRingChanged = Convert.ToSByte(true);

            bool bFound = false;
            foreach (var ring in this.Options_PrintFormList)
            {
                if (ring.Name == u_strName)
                {
                    this.SelectedPrintFormItem = ring;
                    bFound = true;
                    break;
                }
            }

            if (!bFound)
            {
                // For an unknown name the default item is used. Its length is the fixed screen
                // length when the retainer has one; otherwise the current Length is clipped to the
                // min/max screen length. For example, 8000 with limits 10 and 6000 gives 6000.
                this.m_DefaultItem.PrintLength = CurrentRetainerSettings != null ?
                (CurrentRetainerSettings.IsFixedScreenLength ? CurrentRetainerSettings.FixedScreenLength : MathUtils.Clip(this.Length, CurrentRetainerSettings.MinScreenLength, CurrentRetainerSettings.MaxScreenLength)) : 640;
                this.SelectedPrintFormItem = this.m_DefaultItem;
            }
        }
        #endregion Variable Retainer Logic


        public bool ValidRetainer { get; set; }
        public int CurrentRetainerNr { get; set; }
        public bool ManXZeroPosAllowed { get; set; }
        public bool VariableRetainerSizeSupported { get; set; }

        /// <summary>
        /// Without variable retainer support or a valid retainer there is nothing to confirm, so
        /// this reads true. Otherwise the selection must be valid and confirmed.
        /// </summary>
        public bool VariableRetainerConfirmed
        {
            get
            {
                if (!VariableRetainerSizeSupported || !this.ValidRetainer)
                    return true;

                return m_boVariableRetainerSizeSelectionValid && m_boVariableRetainerSizeConfirmed;
            }
        }

        /// <summary>
        /// The getter creates defaults on first read, so callers always get an object.
        /// </summary>
        public DeviceSettingsVM.CRetainerSettings CurrentRetainerSettings
        {
            get
            {
                // Defaults: circumference from 100 to 6000, screen length from 10 to 6000, neither
                // one fixed.
                if (m_CurrentRetainerSettings == null)
                {
                    m_CurrentRetainerSettings = new DeviceSettingsVM.CRetainerSettings();
                    m_CurrentRetainerSettings.MinCircumference = 100;
                    m_CurrentRetainerSettings.MaxCircumference = 6000;
                    m_CurrentRetainerSettings.MinScreenLength = 10;
                    m_CurrentRetainerSettings.MaxScreenLength = 6000;
                    m_CurrentRetainerSettings.IsFixedCircumference = false;
                    m_CurrentRetainerSettings.IsFixedScreenLength = false;
                }
                return m_CurrentRetainerSettings;
            }
            set
            {
                // Compares by reference, so assigning an equal but different object still raises
                // the change.
                if (m_CurrentRetainerSettings != value)
                {
                    m_CurrentRetainerSettings = value;
                    OnPropertyChanged("CurrentRetainerSettings");
                }
            }
        }

        #region Detailed Page Configuration

        ///////////////////////////////////////////////////////////////////////
        // detailed page configuration

        public void SetDetailsLinksByView(LinkCollection u_AvailableLinksOfView, DetailsPageSelectorCB u_PageSelector)
        {
            // Keeps every link the view offers and the page-selector callback, then recomputes the
            // visible subset from them.
            this.m_AvailableLinksOfView = u_AvailableLinksOfView;
            this.m_DetailsPageSelectorCB = u_PageSelector;
            this.UpdateVisibleDetailsLinks();
        }

        public LinkCollection VisibleDetailsLinks
        {
            get
            {
                return this.m_VisibleLinks;
            }
            set
            {
                // Fires only when the list really changes, so an equal rebuilt collection does not
                // refresh the bound menu.
                bool isEqual = true;

                // first see of the contents are equal
                if (this.m_VisibleLinks == null || value == null)
                {
                    isEqual = false;
                }
                else if (this.m_VisibleLinks.Count != value.Count)
                {
                    isEqual = false;
                }
                else
                {
                    // Lists are compared position by position on five properties, so the same
                    // links in a new order count as a change.
                    for (int i = 0; i < this.m_VisibleLinks.Count; i++)
                    {
                        if (
                            this.m_VisibleLinks[i].DisplayName != value[i].DisplayName ||
                            this.m_VisibleLinks[i].MainPage != value[i].MainPage ||
                            this.m_VisibleLinks[i].SubPage != value[i].SubPage ||
                            this.m_VisibleLinks[i].Source != value[i].Source ||
                            this.m_VisibleLinks[i].ItemSelected != value[i].ItemSelected)
                        {

                            isEqual = false;
                            break;
                        }
                    }
                }
                // condition if !isEqual
                if (!isEqual)
                {
                    this.m_VisibleLinks = value;
                    OnPropertyChanged("VisibleDetailsLinks");
                }
            }
        }

        #endregion Detailed Page Configuration
        #endregion Methods
    }

}
