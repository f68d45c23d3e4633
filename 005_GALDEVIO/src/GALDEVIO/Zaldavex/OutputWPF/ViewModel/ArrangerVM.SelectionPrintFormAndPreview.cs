/*
 * Handles the arranger's object selection (single and multi), status flags derived from the
 * engravable object records, the print form canvas size (length and circumference), open and
 * printed area figures, and the output preview bitmap. A selection change stores the index in
 * m_inSelObjListIdx and m_MultiSelectedObjListIdx, raises change notifications for the properties
 * of the selected object's kind, then recomputes detail links, open area and job dimension and
 * tells every record. The canvas setters store the new size and call ReArrangeAfterCanvasChanging.
 * On success they switch the preview off, refresh every record and queue an inconsistency check on
 * the dispatcher. For the preview, UpdateOutputPreviewBitmap starts a render thread in the output
 * module, whose finished callback is moved onto the dispatcher thread, copied into a
 * System.Drawing bitmap and exposed to WPF through OutputPreview.
 */
#region using

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.Zaldavex.BasicCLRLib;
using ArionInterOpTypesLib;

#endregion

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    // Class exported to CAM --------------------------------------------------
    public partial class ArrangerVM : CAMInterOpLib.IArrangerVM, CAMInterOpLib.IArrangerPreviewCB, CAMInterOpLib.IArrangerInconsistencyCB, UnitMgrLib.IUnitSinkObj
    {
        /// <summary>
        /// True as soon as any record in m_EngrObjList reports one or more conflicts; the scan
        /// stops at the first hit, and an empty list yields false.
        /// </summary>
        public bool DataConflictsAvailable
        {
            get
            {
                foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                {
                    if (EngrObjRecord.GetNrOfConflicts > 0)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Only the entry count is checked, not what the entries hold.
        /// </summary>
        public bool MissingObjectsAvailable
        {
            get { return m_MissingObjList.Count > 0; }
        }

        /// <summary>
        /// Three sources are checked in this order: a per-object inconsistency flag, machine
        /// inconsistencies, then missing objects. The first true one returns at once, so later
        /// checks are skipped; all false, or an empty list with nothing else pending, gives false.
        /// </summary>
        public bool WarningsErrorsRestrictionsAvailable
        {
            get
            {
                foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                {
                    if (EngrObjRecord.ObjectDataInconsistent == true)
                        return true;
                }

                if (MachineInconsistenciesAvailable == true)
                    return true;

                if (MissingObjectsAvailable == true)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// True when any record has its maximum speed below its minimum speed; an empty list gives
        /// false.
        /// </summary>
        public bool MaxSpeedLowerThanMinSpeed
        {
            get
            {
                foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                {
                    if (EngrObjRecord.MaxSpeedLowerThanMinSpeed == true)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// GetMaxDescriptionLength has no backing field and is computed on each read, so raising
        /// its notification here is what makes bindings read it again.
        /// </summary>
        public void UpdateMaxDescriptionLength()
        {
            OnPropertyChanged("GetMaxDescriptionLength");
        }

        /// <summary>
        /// Largest description length among the inconsistency entries of records whose list is
        /// expanded; collapsed records add nothing, and no entries at all gives 0.0. Example: an
        /// expanded record with entries of length 120 and 80 and a collapsed one with 300 gives
        /// 120.
        /// </summary>
        public double GetMaxDescriptionLength
        {
            get
            {
                var flMaxLength = 0.0;
                foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                {
                    foreach (OutputWPF.ViewModel.InconsistencyInfoEntry InfoEntry in EngrObjRecord.InconsistencyList)
                    {
                        // The expansion test sits inside the inner loop, so entries of a collapsed
                        // record are still walked but never counted.
                        if (EngrObjRecord.IsInconsistencyListExpanded)
                            flMaxLength = Math.Max(InfoEntry.GetDescriptionLength(), flMaxLength);
                    }
                }
                return (flMaxLength);
            }
        }
      
        /// <summary>
        /// Window hosting the output dialog; it is assigned from outside and only stored here.
        /// </summary>
        public Window OutputDlgWindow { get; set; }

        // CAM -> OUTPUT ##########################################################

        public int CurSelObjListIdx
        {
            // Main selection index into m_EngrObjList; -1 means nothing is selected.
            get
            {
                return (m_inSelObjListIdx);
            }
            set
            {
              
                // While changing is locked, every write is dropped without notification, including
                // -1.
                if (m_boSelObjListIdxChangingAllowed == false)
                    return;

                // In link-object mode the value is not taken as the selection but names the object
                // to bind. A valid index ends the mode only if BindLinkObject succeeds, -1 cancels
                // the mode, and m_inSelObjListIdx stays as it was in both cases.
                if (DuringSelectLinkObject == true)
                {
                    var inSelObjListIdx = value;
                    if (inSelObjListIdx != -1)
                    {
                        if (BindLinkObject(inSelObjListIdx) == true)
                            DuringSelectLinkObject = false;
                    }
                    else
                        DuringSelectLinkObject = false;

                    // Raised in both branches so the bound UI can leave or keep its link-object
                    // state.
                    OnPropertyChanged("DuringSelectLinkObject");
                }
                else if (m_inSelObjListIdx != value)
                {
                    // Writing the current value skips everything below, so repeated assignment
                    // triggers no refresh.
                    m_inSelObjListIdx = value;

                    // A plain selection replaces any multi-selection with just the new index; -1
                    // leaves the set empty, which makes IsObjListIdxMultiSelected false.
                    m_MultiSelectedObjListIdx.Clear();
                    if (m_inSelObjListIdx >= 0)
                        m_MultiSelectedObjListIdx.Add(value);

                    OnPropertyChanged("CurSelObjListIdx");
                    OnPropertyChanged("IsObjListIdxMultiSelected");
                    OnPropertyChanged("IsFileObject");
                    OnPropertyChanged("IsMarkingObject");
                    OnPropertyChanged("IsTextObject");
                    OnPropertyChanged("IsTemplateObject");
                    OnPropertyChanged("IsPlaceHolder");
                    // Only the property group matching the new object's kind is notified again;
                    // bindings of the other kinds are not refreshed by this change.
                    if (m_inSelObjListIdx >= 0)
                    {
                        if (IsFileObject)
                        {
                            OnPropertyChanged("SeparationsAvailable");
                            OnPropertyChanged("AllSeparationInfos");
                            OnPropertyChanged("SelectedSeparation");
                            OnPropertyChanged("SelectedSeparationInfo");
                            OnPropertyChanged(("FileObj_IsBinded"));
                        }
                        else if (IsTextObject)
                        {
                            OnPropertyChanged("TextObj_Text");
                            OnPropertyChanged("TextObj_Flip");
                        }
                        else if (IsMarkingObject)
                        {
                            OnPropertyChanged("MarkingObj_Type");
                            OnPropertyChanged("MarkingObj_IsRegisterMark");
                            OnPropertyChanged("MarkingObj_IsBinded");
                            OnPropertyChanged("MarkingObj_PrintSeqPos");
                            OnPropertyChanged("MarkingObj_PrintSeqPosMax");
                            OnPropertyChanged("MarkingObj_InlayText");
                        }
                    }
                
                    // The parameter sets and CurSelObject are notified whatever the object kind,
                    // also when the index is -1.
                    OnPropertyChanged("RasterParameter");
                    OnPropertyChanged("Relief3DParameter");
                    OnPropertyChanged("OutputParameter");
                    OnPropertyChanged("InlayParameter");

                    OnPropertyChanged("CurSelObject");

                    UpdateVisibleDetailsLinks();

                    // UpdatePrintFormOpenArea reads m_inSelObjListIdx, so it has to run after the
                    // field was set above.
                    UpdatePrintFormOpenArea();
                    CalcSelectedJobDimension();

                    // Any text input in progress is ended by a selection change.
                    TextInputActive = false;

                    // Each record refreshes its selection-dependent state last, after the
                    // selection sets and figures above are up to date.
                    foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                        EngrObjRecord.OnObjectSelectionChanged();
                }
            }
        }

        /// <summary>
        /// Extends a selection: the main index moves to the given one and is added to the
        /// multi-selection without clearing it, so earlier indexes stay selected. It raises the
        /// same notifications as CurSelObjListIdx but ignores link-object mode. Passing -1 sets the
        /// main index to -1 and leaves the set unchanged.
        /// </summary>
        public void SetMultiCurSelObjListIdx(int u_inSelObjListIdx)
        {
            if (m_boSelObjListIdxChangingAllowed == false)
                return;

            if (m_inSelObjListIdx != u_inSelObjListIdx)
            {
                m_inSelObjListIdx = u_inSelObjListIdx;

                if (m_inSelObjListIdx >= 0)
                {
                    // Guards against duplicates, since the set is a list and
                    // IsObjListIdxMultiSelected counts its entries.
                    if (!m_MultiSelectedObjListIdx.Contains(u_inSelObjListIdx))
                        m_MultiSelectedObjListIdx.Add(u_inSelObjListIdx);
                }

                OnPropertyChanged("CurSelObjListIdx");
                OnPropertyChanged("IsObjListIdxMultiSelected");
                OnPropertyChanged("IsFileObject");
                OnPropertyChanged("IsMarkingObject");
                OnPropertyChanged("IsTextObject");
                OnPropertyChanged("IsTemplateObject");
                OnPropertyChanged("IsPlaceHolder");
                if (m_inSelObjListIdx >= 0)
                {
                    if (IsFileObject)
                    {
                        OnPropertyChanged("SeparationsAvailable");
                        OnPropertyChanged("AllSeparationInfos");
                        OnPropertyChanged("SelectedSeparation");
                        OnPropertyChanged("SelectedSeparationInfo");
                        OnPropertyChanged(("FileObj_IsBinded"));
                    }
                    else if (IsTextObject)
                    {
                        OnPropertyChanged("TextObj_Text");
                        OnPropertyChanged("TextObj_Flip");
                    }
                    else if (IsMarkingObject)
                    {
                        OnPropertyChanged("MarkingObj_Type");
                        OnPropertyChanged("MarkingObj_IsRegisterMark");
                        OnPropertyChanged("MarkingObj_IsBinded");
                        OnPropertyChanged("MarkingObj_PrintSeqPos");
                        OnPropertyChanged("MarkingObj_PrintSeqPosMax");
                        OnPropertyChanged("MarkingObj_InlayText");
                    }
                }
                OnPropertyChanged("RasterParameter");
                OnPropertyChanged("Relief3DParameter");
                OnPropertyChanged("OutputParameter");
                OnPropertyChanged("InlayParameter");

                OnPropertyChanged("CurSelObject");

                UpdateVisibleDetailsLinks();

                UpdatePrintFormOpenArea();
                CalcSelectedJobDimension();

                TextInputActive = false;

                foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                    EngrObjRecord.OnObjectSelectionChanged();
            }
        }

        /// <summary>
        /// Toggles an index in the multi-selection and returns which index should be the main
        /// selection afterwards. m_inSelObjListIdx itself is not changed, so the caller has to
        /// apply the result. Example: set {3, 5} with main 3, toggle 3 gives set {5} and returns 5;
        /// set {3} with main 3, toggle 3 keeps {3} and returns 3.
        /// </summary>
        public int AddRemoveMultiSelectedObjListIdx(int u_inIndex, bool u_boRemoveAllowed = true, bool u_boUpdate = true)
        {
            int inRetMainSelIdx = m_inSelObjListIdx;

            if (m_MultiSelectedObjListIdx.Contains(u_inIndex))
            {
                // Removal needs more than one entry and permission, so the last selected index
                // can't be toggled off here.
                if ((m_MultiSelectedObjListIdx.Count > 1) & (u_boRemoveAllowed))
                    m_MultiSelectedObjListIdx.Remove(u_inIndex);

                // The replacement is the first entry in insertion order, read after any removal.
                if (u_inIndex == m_inSelObjListIdx)
                    inRetMainSelIdx = m_MultiSelectedObjListIdx[0];
            }
            else
                m_MultiSelectedObjListIdx.Add(u_inIndex);

            // Passing false lets a caller toggle several indexes and refresh once afterwards.
            if (u_boUpdate)
            {
                OnPropertyChanged("IsObjListIdxMultiSelected");

                CalcSelectedJobDimension();
                UpdateVisibleDetailsLinks();

                foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                    EngrObjRecord.OnObjectSelectionChanged();
            }

            return (inRetMainSelIdx);
        }

        /// <summary>
        /// Selects every record currently visible in the list by its ListIdx; hidden records are
        /// left out and the main index is not changed. If nothing is visible the set ends up empty.
        /// </summary>
        public void AddAllMultiSelectedObjListIdx()
        {
            m_MultiSelectedObjListIdx.Clear();

            foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                if (EngrObjRecord.IsVisibleInList)
                    m_MultiSelectedObjListIdx.Add(EngrObjRecord.ListIdx);

            OnPropertyChanged("IsObjListIdxMultiSelected");

            CalcSelectedJobDimension();
            UpdateVisibleDetailsLinks();

            foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                EngrObjRecord.OnObjectSelectionChanged();
        }

        /// <summary>
        /// Shrinks the multi-selection back to the main index only, then runs the same refresh as
        /// the other selection methods.
        /// </summary>
        public void RemoveAllMultiSelectedObjListIdx()
        {
            m_MultiSelectedObjListIdx.Clear();
            m_MultiSelectedObjListIdx.Add(m_inSelObjListIdx);

            OnPropertyChanged("IsObjListIdxMultiSelected");

            CalcSelectedJobDimension();
            UpdateVisibleDetailsLinks();

            foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                EngrObjRecord.OnObjectSelectionChanged();
        }


        /// <summary>
        /// True for the main index even when it is not in the set, and for every index in the set.
        /// </summary>
        public bool IsObjListIdxSelected(int u_inIndex)
        {
            if ((m_MultiSelectedObjListIdx.Contains(u_inIndex) == true) | (m_inSelObjListIdx == u_inIndex))
                return(true);

            return(false);
        }

        /// <summary>
        /// A single selected index counts as not multi-selected; only two or more entries give
        /// true.
        /// </summary>
        public bool IsObjListIdxMultiSelected
        {
            get
            {
                if (m_MultiSelectedObjListIdx.Count > 1)
                    return (true);
                return (false);
            }
        }

        public string CurrentLoadedJobPath
        {
            get { return m_strCurrentLoadedJobPath; }
        }

        public string CurrentLoadedJobTempPath
        {
            get { return m_strCurrentLoadedJobTempPath; }
        }

        /// <summary>
        /// Conflict flag as reported by the arranger.
        /// </summary>
        public bool JobNoConflictFromArranger
        {
            get
            {
                return (m_boNoJobConflict);
            }
            set
            {
                if (m_boNoJobConflict != value)
                {
                    m_boNoJobConflict = value;

                    OnPropertyChanged("JobNoConflictFromArranger");
                }
                // Every write of false switches the preview off, even when the flag was already
                // false.
                if (m_boNoJobConflict == false)
                    OutputPreviewActive = false;
            }
        }

        /// <summary>
        /// Job validity as reported by the arranger.
        /// </summary>
        public bool JobValidFromArranger
        {
            get
            {
                return (m_boJobValid);
            }
            set
            {
                if (m_boJobValid != value)
                {
                    m_boJobValid = value;

                    OnPropertyChanged("JobValidFromArranger");

                    // Arranger data is copied into the job options only on a change to true;
                    // writing true again does nothing.
                    if (m_boJobValid == true)
                        SetArrangerDataToJobOptions();
                }
            }
        }

        /// <summary>
        /// True when no record is a template; a null or empty list also gives true.
        /// </summary>
        public bool NoTemplateObjects
        {
            get
            {
                if ((m_EngrObjList != null) && (m_EngrObjList.Count > 0))
                {
                    foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                    {
                        if (EngrObjRecord.IsTemplateObject == true)
                            return (false);
                    }
                }

                return (true);
            }
        }

        /// <summary>
        /// True when every record is a template. A null or empty list also gives true, so with no
        /// objects both NoTemplateObjects and OnlyTemplateObjects are true.
        /// </summary>
        public bool OnlyTemplateObjects
        {
            get
            {
                if ((m_EngrObjList != null) && (m_EngrObjList.Count > 0))
                {
                    foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                    {
                        if (EngrObjRecord.IsTemplateObject == false)
                            return (false);
                    }
                }

                return (true);
            }
        }

        /// <summary>
        /// Print form length. Without an arranger the setter throws, but the exception is caught
        /// below and shown as an error dialog, so no exception leaves the setter.
        /// </summary>
        public double Length
        {
            get
            {
                return (m_dbLength);
            }
            set
            {
                try
                {
                    if (m_pArranger == null)
                        throw ZaldavexExceptions.CreateException(EComponents.Component_Output, (int)EOUTPUT_ERROR.OUTPUT_ERROR_INITIALIZE_FAILED, 1);

                    // Exact floating-point comparison; any difference, however small, starts a
                    // rearrangement.
                    if (value != m_dbLength)
                    {
                        // The field keeps the new value whatever the rearrangement returns; only
                        // the notification, preview reset and record updates depend on its result.
                        m_dbLength = value;
                        EditCanvasLengthInsidePosCtrlAllowed = false;

                        // Length passes (false, false, true), while VariableRetainerLength passes
                        // (false, true, false) for the same kind of change.
                        if (ReArrangeAfterCanvasChanging(false, false, true) == true)
                        {
                            OutputPreviewActive = false;

                            OnPropertyChanged("Length");
                            UpdatePrintFormOpenArea();

                            foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                            {
                                EngrObjRecord.UpdateObjectParams(false, true);
                            }

                            // The check is queued with BeginInvoke, so it runs after this setter
                            // has returned. It runs only for a valid job in the job editor.
                            if (JobValidFromArranger == true && IsJobEditor == true)
                                m_dispatcher.BeginInvoke(new CheckAndSetForInconsistenciesDelegate(this.CheckAndSetForInconsistenciesDel));
                        }

                        // m_dbOldLength follows each accepted value, whether or not the
                        // rearrangement succeeded.
                        m_dbOldLength = m_dbLength;
                        // Any accepted length change marks the device's analyzed print form as no
                        // longer valid.
                        if (m_DeviceVM != null)
                            m_DeviceVM.AnalyzedPrintformValid = false;
                    }
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        /// <summary>
        /// Write-only variant of Length. It passes other flags to ReArrangeAfterCanvasChanging and
        /// queues the inconsistency check for any valid job, not just in the job editor.
        /// </summary>
        public double VariableRetainerLength
        {
            set
            {
                try
                {
                    if (m_pArranger == null)
                        throw ZaldavexExceptions.CreateException(EComponents.Component_Output, (int)EOUTPUT_ERROR.OUTPUT_ERROR_INITIALIZE_FAILED, 1);

                    if (value != m_dbLength)
                    {
                        m_dbLength = value;
                        EditCanvasLengthInsidePosCtrlAllowed = false;
                        
                        if (ReArrangeAfterCanvasChanging(false, true, false) == true)
                        {
                            OutputPreviewActive = false;

                            OnPropertyChanged("Length");
                            UpdatePrintFormOpenArea();

                            foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                            {
                                EngrObjRecord.UpdateObjectParams(false, true);
                            }

                            if (JobValidFromArranger == true)
                                m_dispatcher.BeginInvoke(new CheckAndSetForInconsistenciesDelegate(this.CheckAndSetForInconsistenciesDel));
                        }

                        m_dbOldLength = m_dbLength;
                        if (m_DeviceVM != null)
                            m_DeviceVM.AnalyzedPrintformValid = false;
                    }
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        /// <summary>
        /// Print form circumference. When the output module has a circumference list, the new value
        /// is snapped to the nearest valid entry before it is compared and stored.
        /// </summary>
        public double Circumference
        {
            get
            {
                return (m_dbCircum);
            }
            set
            {
                try
                {
                    if (m_pArranger == null)
                        throw ZaldavexExceptions.CreateException(EComponents.Component_Output, (int)EOUTPUT_ERROR.OUTPUT_ERROR_INITIALIZE_FAILED, 1);

                    double flCorrectCircum = value;

                    // modify circum if needed
                    uint unCircumCount;
                    sbyte bNoCircumList;
                    // The interop call reports through an sbyte; Convert.ToBoolean treats any
                    // nonzero value as true, which here means there is no list.
                    m_pOutputModule.GetOutputCircumListSize(out unCircumCount, out bNoCircumList);
                    if (!Convert.ToBoolean(bNoCircumList))
                    {
                        double flCircum;
                        sbyte bCircumValid;
                        BindingList<double> lstCircum = new BindingList<double>();
                        // Entries flagged invalid are skipped and take no part in the
                        // nearest-value search.
                        for (uint i = 0; i < unCircumCount; i++)
                        {
                            m_pOutputModule.GetOutputCircumByNr(i, out flCircum, out bCircumValid);
                            if (Convert.ToBoolean(bCircumValid))
                            {
                                lstCircum.Add(flCircum);
                            }
                        }

                        // Nearest search by absolute distance. Example: valid entries 600, 650 and
                        // 700 with input 640 give distances 40, 10 and 60, so 650 is chosen. Ties
                        // keep the earlier entry because of the strict comparison, and with no
                        // valid entries the input stays unchanged.
                        double flNearest = Double.MaxValue;
                        double flNearestValue = flCorrectCircum;
                        foreach (var circum in lstCircum)
                        {
                            if (Math.Abs(circum - flCorrectCircum) < flNearest)
                            {
                                flNearest = Math.Abs(circum - flCorrectCircum);
                                flNearestValue = circum;
                            }
                        }
                        flCorrectCircum = flNearestValue;
                    }

                    // The comparison uses the snapped value, so an input of 655 while 650 is
                    // stored changes nothing.
                    if (flCorrectCircum != m_dbCircum)
                    {
                        m_dbCircum = flCorrectCircum;
                        EditCanvasCircumferenceInsidePosCtrlAllowed = false;

                        if (ReArrangeAfterCanvasChanging(true, false, true) == true)
                        {
                            OutputPreviewActive = false;

                            OnPropertyChanged("Circumference");
                            UpdatePrintFormOpenArea();

                            foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                            {
                                // Each record hears about the circumference first and only then
                                // updates its parameters.
                                EngrObjRecord.OnCircumferenceChanged(true);
                                EngrObjRecord.UpdateObjectParams(false, true);
                            }

                            if (JobValidFromArranger == true && IsJobEditor == true)
                                m_dispatcher.BeginInvoke(new CheckAndSetForInconsistenciesDelegate(this.CheckAndSetForInconsistenciesDel));
                        }

                        // m_dbOldCircum follows each accepted value, whether or not the
                        // rearrangement succeeded.
                        m_dbOldCircum = m_dbCircum;
                        if (m_DeviceVM != null)
                            m_DeviceVM.AnalyzedPrintformValid = false;
                    }
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        /// <summary>
        /// Write-only variant of Circumference. It applies no snapping to the circumference list,
        /// passes (true, false, false), and queues the check for any valid job, not just in the job
        /// editor.
        /// </summary>
        public double VariableRetainerCircumference
        {
            set
            {
                try
                {
                    if (m_pArranger == null)
                        throw ZaldavexExceptions.CreateException(EComponents.Component_Output, (int)EOUTPUT_ERROR.OUTPUT_ERROR_INITIALIZE_FAILED, 1);

                    if (value != m_dbCircum)
                    {
                        m_dbCircum = value;
                        EditCanvasCircumferenceInsidePosCtrlAllowed = false;
                        
                        if (ReArrangeAfterCanvasChanging(true, false, false) == true)
                        {
                            OutputPreviewActive = false;

                            OnPropertyChanged("Circumference");
                            UpdatePrintFormOpenArea();

                            foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                            {
                                EngrObjRecord.OnCircumferenceChanged(true);
                                EngrObjRecord.UpdateObjectParams(false, true);
                            }

                            if (JobValidFromArranger == true)
                                m_dispatcher.BeginInvoke(new CheckAndSetForInconsistenciesDelegate(this.CheckAndSetForInconsistenciesDel));
                        }

                        m_dbOldCircum = m_dbCircum;
                        if (m_DeviceVM != null)
                            m_DeviceVM.AnalyzedPrintformValid = false;
                    }
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        /// <summary>
        /// Read-only here; m_boIsEndless is not set in this file.
        /// </summary>
        public bool IsEndless
        {
            get
            {
                return (m_boIsEndless);
            }

        }

        /// <summary>
        /// Turning fill display on clears UseFixBorder, while turning it off leaves UseFixBorder
        /// alone. The auto-fill consistency check runs on every change either way.
        /// </summary>
        public bool ShowFillObject
        {
            get
            {
                return (m_boShowFillObject);
            }
            set
            {
                if (m_boShowFillObject != value)
                {
                    m_boShowFillObject = value;

                    OnPropertyChanged("ShowFillObject");

                    if (value == true)
                        UseFixBorder = false;

                    CheckConsistenciesAutoFill();
                }
            }
        }

        /// <summary>
        /// Each change is passed on to the arranger as 0 or 1; writing the same value again makes
        /// no call.
        /// </summary>
        public bool SetFiniteFillObjectToArranger
        {
            get
            {
                return (m_boSetFiniteFillObjectToArranger);
            }
            set
            {
                if (m_boSetFiniteFillObjectToArranger != value)
                {
                    m_boSetFiniteFillObjectToArranger = value;
                    m_pArranger.SetFillModeForFinite(Convert.ToSByte(m_boSetFiniteFillObjectToArranger));
                }
            }
        }

        /// <summary>
        /// Replacing the collection compares references and also notifies CanvasRegionsValid. Items
        /// added to or removed from the same collection don't raise CanvasRegionsValid here.
        /// </summary>
        public ObservableCollection<OutputWPF.View.EngravingRegionItem> CanvasRegions
        {
            get
            {
                return (m_CanvasRegions);
            }
            set
            {
                if (m_CanvasRegions != value)
                {
                    m_CanvasRegions = value;

                    OnPropertyChanged("CanvasRegions");
                    OnPropertyChanged("CanvasRegionsValid");
                }
            }
        }

        /// <summary>
        /// True while the region collection holds at least one item.
        /// </summary>
        public bool CanvasRegionsValid
        {
            get
            {
                if (m_CanvasRegions.Count > 0)
                    return (true);

                return (false);
            }
        }

        /// <summary>
        /// Computes three cached figures: the open area of the main selected object (0 when nothing
        /// is selected or it is hidden), the printed area percent of the whole form between the
        /// screen offsets, and that area scaled by the form size. Each is notified only when it
        /// changes. With u_boUpdateAblated set, it also adds the ablated volume to the filter
        /// counters.
        /// </summary>
        void UpdatePrintFormOpenArea(bool u_boUpdateAblated = false)
        {
            double flOpenArea = 0.0;

            if (m_inSelObjListIdx >= 0)
            {
                foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                {
                    // The first record matching both the index and visibility supplies the value;
                    // the loop stops there.
                    if (EngrObjRecord.ListIdx == m_inSelObjListIdx && EngrObjRecord.IsVisibleInList)
                    {
                        m_pArranger.GetOpenAreaInPercent(EngrObjRecord.ArrangerIdx, out flOpenArea);
                        break;
                    }
                }
            }

            if (flOpenArea != m_dbPrintFormOpenArea)
            {
                m_dbPrintFormOpenArea = flOpenArea;

                OnPropertyChanged("PrintFormOpenArea");
            }

            double flPrintedAreaWhole, flPrintedAreaSquare;
            flPrintedAreaWhole = 0.0;
            flPrintedAreaSquare = 0.0;
            // Without device settings both printed figures stay 0.0 and no arranger call is made.
            if (m_DeviceSettingsVM != null)
            {
               
                m_pArranger.GetPrintFormOpenAreaInPercent(out flPrintedAreaWhole, ScreenOffset_Left, ScreenOffset_Right);
                // Example: Length 1000, offsets 50 and 50, circumference 600 give 900 × 600 =
                // 540000; with 25 percent this becomes 540000 × 25 / 10000 = 1350.
                flPrintedAreaSquare = (Length - ScreenOffset_Left - ScreenOffset_Right) * Circumference;
                flPrintedAreaSquare = (flPrintedAreaSquare * flPrintedAreaWhole)/ 10000.0;
            }

            if (flPrintedAreaWhole != m_dbPrintFormPrintedAreaPercent)
            {
                m_dbPrintFormPrintedAreaPercent = flPrintedAreaWhole;

                OnPropertyChanged("PrintFormPrintedAreaWholePercent");
            }

            if (flPrintedAreaSquare != m_dbPrintFormPrintedAreaSquare)
            {
                m_dbPrintFormPrintedAreaSquare = flPrintedAreaSquare;

                OnPropertyChanged("PrintFormPrintedAreaWholeSquare");
            }

            //------------ ABLATED------------

            if (u_boUpdateAblated && m_DeviceSettingsVM != null)
            {
                // Every call in this file uses the default false, so this part runs only when a
                // caller passes true.
                double flEngrArea, flTempAblated;
                flEngrArea = 0.0;
                flTempAblated = 0.0;

                bool bIsAblatedActiveCarbonUsed = m_DeviceSettingsVM.GetCounterParameters.Filter_SupportAblatedActiveCarbon;
                bool bIsAblatedParticleUsed = m_DeviceSettingsVM.GetCounterParameters.Filter_SupportAblatedParticle;

                // No record details are read unless at least one filter counter is in use.
                if (bIsAblatedActiveCarbonUsed || bIsAblatedParticleUsed)
                {
                    // All records are summed, whether visible, selected or not.
                    for (uint i = 0; i < m_EngrObjList.Count; i++)
                    {
                        CAMInterOpLib._SimpleOutputParameterStruct oEngrParamOut = new CAMInterOpLib._SimpleOutputParameterStruct();
                        CAMInterOpLib._SimpleRasterParameterStruct oEngrParamIn = new CAMInterOpLib._SimpleRasterParameterStruct();
                        CAMInterOpLib._SimpleRelief3DParameterStruct oRelief = new CAMInterOpLib._SimpleRelief3DParameterStruct();
                        string strDetails1 = null;
                        string strDetails2 = null;
                        m_pArranger.GetObjectDetails(m_EngrObjList[(int)i].ArrangerIdx, ref oEngrParamOut, ref oEngrParamIn, ref oRelief, ref strDetails1, ref strDetails2);

                        // flPrintedAreaWhole is reused for each object's open area percent; the
                        // whole-form value was already copied into its field above, so the reuse
                        // does not change the notified figures.
                        m_pArranger.GetOpenAreaInPercent(m_EngrObjList[(int)i].ArrangerIdx, out flPrintedAreaWhole);
                        // Relief takes the closed part of the object area, gravure the open part,
                        // and other methods count 0. Example: a 100 × 50 object with 30 percent
                        // open gives 3500 for relief and 1500 for gravure; with depth 20 these add
                        // 0.07 and 0.03.
                        if (oEngrParamOut.ePrintingMethod == CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief)
                            flEngrArea = oEngrParamOut.dbWidth * oEngrParamOut.dbHeight * (100.0 - flPrintedAreaWhole) / 100.0;
                        else if (oEngrParamOut.ePrintingMethod == CAMInterOpLib._EPrintingMethod.PrintingMethod_Gravure)
                            flEngrArea = oEngrParamOut.dbWidth * oEngrParamOut.dbHeight * flPrintedAreaWhole / 100.0;
                        else
                            flEngrArea = 0.0;

                        flTempAblated += flEngrArea * oEngrParamOut.dbEngravingDepth/1000000.0;
                    }

                    //add new ablated to filters ablated
                    if (bIsAblatedActiveCarbonUsed)
                    {
                        // The same total is added to each counter in use, so with both filters
                        // active both counters grow by the full amount.
                        double flAblatedFilter = m_DeviceSettingsVM.GetCounterParameters.Filter_AblatedActiveCarbon;
                        flAblatedFilter += flTempAblated;
                        m_DeviceSettingsVM.GetCounterParameters.Filter_AblatedActiveCarbon = flAblatedFilter;
                    }
                    if (bIsAblatedParticleUsed)
                    {
                        double flAblatedFilter = m_DeviceSettingsVM.GetCounterParameters.Filter_AblatedParticle;
                        flAblatedFilter += flTempAblated;
                        m_DeviceSettingsVM.GetCounterParameters.Filter_AblatedParticle = flAblatedFilter;
                    }

                    // The updated counters are written to the device once, after both have been
                    // changed.
                    m_DeviceSettingsVM.WriteAblatedCubageToDevice();
                }
            }
        }

        /// <summary>
        /// Cached by UpdatePrintFormOpenArea; reading it computes nothing.
        /// </summary>
        public double PrintFormOpenArea
        {
            get
            {
                return (m_dbPrintFormOpenArea);
            }
        }

        /// <summary>
        /// Cached whole-form printed percent from the last UpdatePrintFormOpenArea.
        /// </summary>
        public double PrintFormPrintedAreaWholePercent
        {
            get
            {
                return (m_dbPrintFormPrintedAreaPercent);
            }
        }

        /// <summary>
        /// Cached printed area from the last UpdatePrintFormOpenArea; it is 0.0 when there are no
        /// device settings.
        /// </summary>
        public double PrintFormPrintedAreaWholeSquare
        {
            get
            {
                return (m_dbPrintFormPrintedAreaSquare);
            }
        }

        /// <summary>
        /// Selection rectangle in file coordinates. A write does one of three things: re-renders
        /// the preview (or resets it when the rectangle is empty) while the preview is active, adds
        /// a text or mark object at the rectangle while a fetch is pending, or otherwise just
        /// stores it.
        /// </summary>
        public Rect OutputPreviewSelectionRect
        {
            get
            {
                return (m_rcOutPrevSelInFile);
            }
            set
            {
                if (value != m_rcOutPrevSelInFile)
                {
                    try
                    {
                        m_rcOutPrevSelInFile = value;

                        if (OutputPreviewActive == true)
                        {
                            if (m_rcOutPrevSelInFile.IsEmpty)
                                ResetOutputPreviewBitmap();
                            else
                                UpdateOutputPreviewBitmap();
                        }
                        else if ((FetchTextObject == true) || (FetchMarkingObject == true))
                        {
                            if (!m_rcOutPrevSelInFile.IsEmpty)
                            {
                                if (FetchTextObject == true)
                                {
                                    // The new object is passed the arranger index of the current
                                    // selection, or -1 when nothing is selected.
                                    m_pArranger.AddEngraveableObject(CAMInterOpLib._EEngravableObjectType.EngravableObjectType_Text,
                                        m_rcOutPrevSelInFile.Left, m_rcOutPrevSelInFile.Top, m_rcOutPrevSelInFile.Width, m_rcOutPrevSelInFile.Height,
                                        m_pOutputModule as CAMInterOpLib.IArrangerInfoCB, (CurSelObjListIdx != -1) ? (int)m_EngrObjList[CurSelObjListIdx].ArrangerIdx : -1);
                                }
                                else
                                {
                                    m_pArranger.AddEngraveableObject(CAMInterOpLib._EEngravableObjectType.EngravableObjectType_Mark,
                                        m_rcOutPrevSelInFile.Left, m_rcOutPrevSelInFile.Top, m_rcOutPrevSelInFile.Width, m_rcOutPrevSelInFile.Height,
                                        m_pOutputModule as CAMInterOpLib.IArrangerInfoCB, (CurSelObjListIdx != -1) ? (int)m_EngrObjList[CurSelObjListIdx].ArrangerIdx : -1);
                                }
                                // Both fetch flags are cleared, so each fetch adds exactly one
                                // object.
                                FetchTextObject = false;
                                FetchMarkingObject = false;

                                UpdateVisibleListObjIdxList();
                                // Selects the visible record with the largest ArrangerIdx.
                                // Example: visible records with ArrangerIdx 0, 2 and 5 select the
                                // ListIdx of the one with 5.
                                var inNewSelObjIdx = -1;
                                var inLastArIdx = -1;
                                foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                                {
                                    if ((EngrObjRecord.ArrangerIdx > inLastArIdx) && (EngrObjRecord.IsVisibleInList == true))
                                    {
                                        inLastArIdx = (int)EngrObjRecord.ArrangerIdx;
                                        inNewSelObjIdx = EngrObjRecord.ListIdx;
                                    }
                                }

                                if (inNewSelObjIdx != -1)
                                {
                                    // Resetting the field first stops the setter's same-value
                                    // check from skipping the refresh when the new index equals
                                    // the old one.
                                    m_inSelObjListIdx = -1;
                                    CurSelObjListIdx = inNewSelObjIdx;
                                }

                                CalcJobDimension();

                                OnPropertyChanged("JobPresent");
                                OnPropertyChanged("PrintFormOpenArea");

                                // On a change to true this also copies the arranger data into the
                                // job options.
                                JobValidFromArranger = true;

                                // Runs after the selection and dimension updates above, so the
                                // checks see the list including the new object.
                                CheckForInconsistenciesAfterLoading();
                                RemoveUnusedObjects();

                                foreach (OutputWPF.ViewModel.EngravableObjectViewRecord EngrObjRecord in m_EngrObjList)
                                    EngrObjRecord.OnObjectDataInconsistentPropertiesChanged();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                    }
                }
            }
        }

        /// <summary>
        /// Index into m_EngrObjList of the object shown in the preview; -1 means none, and
        /// UpdateOutputPreviewBitmap renders only while the index is in range.
        /// </summary>
        public int OutputPreviewSelObj
        {
            get
            {
                return (m_inOutputPreviewSelObj);
            }
            set
            {
                if (m_inOutputPreviewSelObj != value)
                {
                    m_inOutputPreviewSelObj = value;

                    OnPropertyChanged("OutputPreviewSelObj");
                }
            }
        }

        /// <summary>
        /// Stops the module's preview thread before the bitmap is disposed, so a running render is
        /// not left for a bitmap that is gone. Unlike ResetOutputPreviewBitmap, it keeps
        /// OutputPreviewSelObj.
        /// </summary>
        public void AbortOutputPreviewBitmap()
        {
            m_pOutputModule.AbortOutputPreviewThread();

            if (m_OutputPreviewBitmap != null)
            {
                m_OutputPreviewBitmap.Dispose();
                m_OutputPreviewBitmap = null;
            }

            this.PreviewBitmapValid = false;
            this.PreviewBitmapRendering = false;

            OnPropertyChanged("PreviewBitmapRendering");
            OnPropertyChanged("PreviewBitmapValid");
            OnPropertyChanged("OutputPreview");
        }

        /// <summary>
        /// Same as AbortOutputPreviewBitmap, plus OutputPreviewSelObj is set back to -1.
        /// </summary>
        public void ResetOutputPreviewBitmap()
        {
            m_pOutputModule.AbortOutputPreviewThread();

            if (m_OutputPreviewBitmap != null)
            {
                m_OutputPreviewBitmap.Dispose();
                m_OutputPreviewBitmap = null;
            }

            this.PreviewBitmapValid = false;
            this.PreviewBitmapRendering = false;

            OutputPreviewSelObj = -1;

            OnPropertyChanged("PreviewBitmapRendering");
            OnPropertyChanged("PreviewBitmapValid");
            OnPropertyChanged("OutputPreview");
        }

        /// <summary>
        /// Starts an asynchronous render of the selection; the result arrives through
        /// OutputPreviewRenderingFinished. Nothing happens unless the preview is active, the
        /// rectangle is not empty, the job is valid and calculation is allowed.
        /// </summary>
        public void UpdateOutputPreviewBitmap(EPreviewZoomMode u_eZoomMode = EPreviewZoomMode.Zoom_Selection, EPanDirection u_ePanDirection = EPanDirection.Pan_None)
        {
            if (!OutputPreviewActive || OutputPreviewSelectionRect.IsEmpty || !JobValidFromArranger ||
                !m_boOutputPreviewCalculationAllowed)
                return;

            this.PreviewBitmapValid = false;
            this.PreviewBitmapRendering = true;

            OnPropertyChanged("PreviewBitmapValid");
            OnPropertyChanged("PreviewBitmapRendering");

            if (m_pOutputModule == null)
                throw new ArgumentNullException("m_pOutputModule");

            if ((OutputPreviewSelObj >= 0) && (OutputPreviewSelObj < m_EngrObjList.Count))
            {
                if ((m_rcOutPrevSelInFile.IsEmpty) || (m_rcOutPrevSelInFile.Width <= 0) || (m_rcOutPrevSelInFile.Height <= 0))
                    return;

                // The preview and the selection are forced square. Example: a 40 × 30 selection
                // becomes 30 × 30, and the rectangle is changed in place.
                OutputPreviewWidth = OutputPreviewHeight;

                m_rcOutPrevSelInFile.Width = Math.Min(m_rcOutPrevSelInFile.Width, m_rcOutPrevSelInFile.Height);
                m_rcOutPrevSelInFile.Height = m_rcOutPrevSelInFile.Width;

                var oEngrObjView = m_EngrObjList[OutputPreviewSelObj];
                var output_PreviewScaleFactor = 1.0;

                if (u_eZoomMode == EPreviewZoomMode.Zoom_Selection)
                {
                    // Zoom_Selection fits the selection to the preview width. Example: preview
                    // width 600, selection width 30 and OutputResX 10 give 600 / 300 = 2. Zoom_In
                    // doubles that fit up to a cap of 32, giving 4, and Zoom_Out halves it down to
                    // a floor of 1/32, giving 1.
                    output_PreviewScaleFactor = m_dbOutputPreviewWidth / (m_rcOutPrevSelInFile.Width * oEngrObjView.OutputResX);
                }
                else if (u_eZoomMode == EPreviewZoomMode.Zoom_In)
                {
                    output_PreviewScaleFactor = Math.Min(m_dbOutputPreviewWidth / (m_rcOutPrevSelInFile.Width * oEngrObjView.OutputResX) * 2, 32.0);
                }
                else if (u_eZoomMode == EPreviewZoomMode.Zoom_Out)
                {
                    output_PreviewScaleFactor = Math.Max(m_dbOutputPreviewWidth / (m_rcOutPrevSelInFile.Width * oEngrObjView.OutputResX) / 2, 1.0 / 32.0);
                }

                // Panning moves the stored rectangle by half its size, so later calls start from
                // the new position. Example: X 100 with width 30 and Pan_Right gives X 115.
                switch (u_ePanDirection)
                {
                    case EPanDirection.Pan_Left:
                        m_rcOutPrevSelInFile.X -= m_rcOutPrevSelInFile.Width / 2;
                        break;
                    case EPanDirection.Pan_Right:
                        m_rcOutPrevSelInFile.X += m_rcOutPrevSelInFile.Width / 2;
                        break;
                    case EPanDirection.Pan_Up:
                        m_rcOutPrevSelInFile.Y -= m_rcOutPrevSelInFile.Height / 2;
                        break;
                    case EPanDirection.Pan_Down:
                        m_rcOutPrevSelInFile.Y += m_rcOutPrevSelInFile.Height / 2;
                        break;
                }

                // The module gets PartNrForGUI minus one as the part number, together with the
                // rectangle, the preview size in pixels and the scale factor.
                m_pOutputModule.StartOutputPreviewThread(oEngrObjView.PartNrForGUI - 1, m_rcOutPrevSelInFile.X, m_rcOutPrevSelInFile.Y,
                                                            m_rcOutPrevSelInFile.Width, m_rcOutPrevSelInFile.Height,
                                                            (uint)m_dbOutputPreviewWidth, (uint)m_dbOutputPreviewHeight,
                                                            output_PreviewScaleFactor);
            }
        }

        private void OutputPreviewRenderingFinishedHandler(Byte[] u_pBitmap, UInt32 u_uiBitmapWidth, UInt32 u_uiBitmapHeight)
        {
            try
            {
                // The host's picture (32bpp BGRA, rows top-down) replaces the preview bitmap and
                // ends the rendering.
                AbortOutputPreviewBitmapOnly();
                // Marshal.Copy copies the whole byte array. It relies on the array holding width ×
                // height × 4 bytes, which equals one 32bpp row stride times the height; for
                // example 300 × 300 takes 360000 bytes.
                m_OutputPreviewBitmap = new System.Drawing.Bitmap((int)u_uiBitmapWidth, (int)u_uiBitmapHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                System.Drawing.Imaging.BitmapData bits = m_OutputPreviewBitmap.LockBits(new System.Drawing.Rectangle(0, 0, (int)u_uiBitmapWidth, (int)u_uiBitmapHeight),
                                                                                        System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                System.Runtime.InteropServices.Marshal.Copy(u_pBitmap, 0, bits.Scan0, u_pBitmap.Length);
                m_OutputPreviewBitmap.UnlockBits(bits);

                // Validity and rendering state are set only after the pixels are in place, so
                // bindings never read a half-filled bitmap.
                this.PreviewBitmapValid = true;
                this.PreviewBitmapRendering = false;

                OnPropertyChanged("PreviewBitmapRendering");
                OnPropertyChanged("PreviewBitmapValid");
                OnPropertyChanged("OutputPreview");
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        /// BeginInvoke returns at once, so the preview thread is not held up while the bitmap is
        /// built.
        /// </summary>
        public void OutputPreviewRenderingFinished(byte[] u_pBitmap, uint u_uiBitmapWidth, uint u_uiBitmapHeight)
        {
            // Called by the host's preview thread: the bitmap is built on the dispatcher's thread.
            m_dispatcher.BeginInvoke(new OutputPreviewRenderingFinishedDelegate(this.OutputPreviewRenderingFinishedHandler), u_pBitmap, u_uiBitmapWidth, u_uiBitmapHeight);
        }

        /// <summary>
        /// The rendered output preview (null while there is none).
        /// </summary>
        public System.Windows.Media.ImageSource OutputPreview
        {
            // Creates a new BitmapSource on each read from the locked pixels. Bgra32 matches the
            // byte order of Format32bppArgb in memory, and the lock is released in finally even if
            // the creation throws.
            get
            {
                if (m_OutputPreviewBitmap == null)
                    return null;

                System.Drawing.Imaging.BitmapData bits = m_OutputPreviewBitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, m_OutputPreviewBitmap.Size),
                                                                                        System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                try
                {
                    return System.Windows.Media.Imaging.BitmapSource.Create(bits.Width, bits.Height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null,
                                                                            bits.Scan0, bits.Height * bits.Stride, bits.Stride);
                }
                finally
                {
                    m_OutputPreviewBitmap.UnlockBits(bits);
                }
            }
        }

        /// <summary>
        /// Switching the preview on or off also toggles the modal state of the main frame.
        /// </summary>
        public bool OutputPreviewActive
        {
            get
            {
                return (m_boOutputPreviewActive);
            }
            set
            {
                if (value != m_boOutputPreviewActive)
                {
                    // On switching off, the rectangle is cleared through the field rather than the
                    // property, so no re-render is started, and the bitmap is reset before the
                    // flag changes.
                    if (!value)
                    {
                        m_rcOutPrevSelInFile = Rect.Empty;
                        ResetOutputPreviewBitmap();
                    }

                    m_boOutputPreviewActive = value;

                    OnPropertyChanged("OutputPreviewActive");
                    OnPropertyChanged("FetchingEnabled");

                    // On switching on, any old bitmap is dropped and a multi-selection shrinks to
                    // the main index, since the preview works on a single object.
                    if (value== true)
                    {
                        ResetOutputPreviewBitmap();
                        if (IsObjListIdxMultiSelected == true)
                            RemoveAllMultiSelectedObjListIdx();
                    }

                    if (m_pOutputModule != null)
                        m_pOutputModule.SetModalStateOfMainFrame(Convert.ToSByte(m_boOutputPreviewActive));

                    // The layer selection is cleared when the output is not multi-layer or the
                    // preview has just been switched off.
                    if ((!IsMultiLayerOutput) || (!m_boOutputPreviewActive))
                        SelOutputPreviewLayerIdx = -1;
                }
            }
        }
    }
}
