/*
 * Repositions engravable objects in the arranger, working in coordinates scaled by the axis
 * factors and rounded to whole numbers. X uses AxisX_SpindleAscentSteps and Y uses
 * AxisZ_SpindleAscentSteps. Each move follows one sequence: remove each affected object from the
 * output module's area, write its new start through SetStartXOnly or SetStartYOnly, and check it
 * against canvas regions when those are valid. It then marks the object changed and adds it back
 * to the area, and afterwards the inconsistency check and visible-list refresh run.
 * MoveObjectToTop and MoveObjectToBottom treat list order as position order. MoveAllTo only
 * measures the group and asks a dialog for the target before calling its three-argument overload.
 */
using System;
using System.Linq;
using System.Timers;
using System.Windows;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using UnitMgrLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.OutputWPF.View;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class ArrangerVM : ViewModelBase, IArrangerVM, IArrangerPreviewCB, IArrangerInconsistencyCB, IUnitSinkObj
    {
        #region Private - Functions
        #region Automatically On/off

        #region move

        /// <summary>
        /// Slides the object at list index u_inObjIdx right until its right edge touches the
        /// nearest object starting at or after its current end. When there is no such object, it
        /// stops so that it ends at Length minus Offset_Right. The moved object itself becomes
        /// selected afterwards, because its own ArrangerIdx is the one remembered.
        /// </summary>
        private void MoveRight(Int32 u_inObjIdx)
        {
            // Out-of-range indices, including -1, leave everything unchanged.
            if (u_inObjIdx >= m_EngrObjList.Count || u_inObjIdx < 0)
                return;

            // Captured before anything changes; the loop at the end maps it back to a ListIdx,
            // since list positions can differ after UpdateVisibleListObjIdxList.
            UInt32 inOldSelObjIdx = m_EngrObjList[u_inObjIdx].ArrangerIdx;

            // UInt32.MaxValue stands for "no neighbour found yet", both for the distance and for
            // the index.
            UInt32 inDistanceToNextObject = UInt32.MaxValue;
            // With a factor of 10, StartX 2.0 and Width 1.5 become 20 and 15, so the object ends
            // at 35.
            UInt32 inStartXOfObject = (UInt32)Math.Round((m_EngrObjList[u_inObjIdx].GetOutputParameter.StartX) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);
            UInt32 inWidthOfObject = (UInt32)Math.Round((m_EngrObjList[u_inObjIdx].GetOutputParameter.Width) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);
            UInt32 inEndXOfObject = inStartXOfObject + inWidthOfObject;
            UInt32 inNextObjectIdx = UInt32.MaxValue;
            // Keeps the smallest start at or beyond this end: with others starting at 50 and 80,
            // the one at 50 wins. An object starting exactly at 35 already touches and is picked,
            // leaving the position as it is.
            for (int i = 0; i < m_EngrObjList.Count; i++)
            {
                if (i != u_inObjIdx)
                {
                    UInt32 inStartXOfAnotherObject = (UInt32)Math.Round((m_EngrObjList[i].GetOutputParameter.StartX) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);

                    if ((inEndXOfObject <= inStartXOfAnotherObject) && (inStartXOfAnotherObject < inDistanceToNextObject))
                    {
                        inDistanceToNextObject = inStartXOfAnotherObject;
                        inNextObjectIdx = (UInt32)i;
                    }
                }
            }

            // Must run before StartX changes, so the area bookkeeping drops the object at its old
            // position.
            m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[u_inObjIdx].ArrangerIdx, BorderSizeX, BorderSizeY);

            if (inNextObjectIdx != UInt32.MaxValue)
            {
                // Puts the right edge on the neighbour's start: (50 - 15) / 10 = 3.5, so the
                // object spans 3.5 to 5.0.
                m_EngrObjList[u_inObjIdx].GetOutputParameter.SetStartXOnly = ((double)(inDistanceToNextObject - inWidthOfObject) / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps);
            }
            else
            {
                // Without a neighbour, the start is computed directly in unscaled units with no
                // rounding.
                m_EngrObjList[u_inObjIdx].GetOutputParameter.SetStartXOnly = (double)(Length - GetDeviceSettingsVM.GetAxisParameters.Offset_Right - m_EngrObjList[u_inObjIdx].GetOutputParameter.Width);
            }

            // Region check and change notification happen before the object is added back at its
            // new position.
            if (CanvasRegionsValid)
                CheckObjectInsideAreas(u_inObjIdx);
            SetPropertyChangedForOutputParameter();
            m_EngrObjList[u_inObjIdx].SetParameterChanged();

            m_pOutputModule.AddObjectToArea((int)m_EngrObjList[u_inObjIdx].ArrangerIdx, BorderSizeX, BorderSizeY);
            // Only the moved object's ArrangerIdx is checked here, unlike the multi-object moves,
            // which pass -1.
            CheckAndSetForInconsistencies((int)m_EngrObjList[u_inObjIdx].ArrangerIdx);
            UpdateVisibleListObjIdxList();
            // Reselects by ArrangerIdx, because the list position of the remembered object may
            // have changed.
            foreach (EngravableObjectViewRecord objView in m_EngrObjList)
            {
                if (objView.ArrangerIdx == inOldSelObjIdx)
                {
                    CurSelObjListIdx = objView.ListIdx;
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the object at u_inObjIdx to the first entry's start. Every entry before it shifts
        /// right by the moved object's width plus the gap that preceded it, so the earlier objects
        /// keep their spacing behind it. The entry at u_inObjIdx - 1 is read, so the index is
        /// expected to be at least 1.
        /// </summary>
        private void MoveObjectToTop(Int32 u_inObjIdx)
        {
            if (u_inObjIdx == -1)
                return;

            if (u_inObjIdx >= m_EngrObjList.Count || u_inObjIdx < 0)
                return;

            // Remembers the currently selected object, not the moved one, so the selection stays
            // on it after the reorder.
            UInt32 inOldSelObjIdx = m_EngrObjList[CurSelObjListIdx].ArrangerIdx;

            m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[u_inObjIdx].ArrangerIdx, BorderSizeX, BorderSizeY);

            // Width plus gap to the previous entry, in scaled units. With factor 10 and A 0..20, B
            // 30..40, C 50..70, moving C gives 20 + (50 - 40) = 30.
            double distance = (int)Math.Round(m_EngrObjList[u_inObjIdx].GetOutputParameter.Width * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);
            distance += (int)Math.Round(((m_EngrObjList[u_inObjIdx].GetOutputParameter.StartX - (m_EngrObjList[u_inObjIdx - 1].GetOutputParameter.StartX + m_EngrObjList[u_inObjIdx - 1].GetOutputParameter.Width)) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps), MidpointRounding.AwayFromZero);
            // Reads the first entry's start before the loop shifts that entry, so C starts at 0.
            m_EngrObjList[u_inObjIdx].GetOutputParameter.SetStartXOnly = (double)(((int)Math.Round(m_EngrObjList[0].GetOutputParameter.StartX * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero)) / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps);

            // A moves from 0 to 30 and B from 30 to 60, giving C 0..20, A 30..50, B 60..70 with
            // both gaps of 10 kept.
            for (int i = 0; i < u_inObjIdx; i++)
            {
                m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[i].ArrangerIdx, BorderSizeX, BorderSizeY);
                m_EngrObjList[i].GetOutputParameter.SetStartXOnly = (double)(((int)Math.Round((m_EngrObjList[i].GetOutputParameter.StartX * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps) + distance, MidpointRounding.AwayFromZero)) / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps);
                if (CanvasRegionsValid)
                    CheckObjectInsideAreas(i);
                // Shifted neighbours get SetParameterOnlyToArranger; only the moved object gets
                // SetParameterChanged below.
                m_EngrObjList[i].SetParameterOnlyToArranger();
                m_pOutputModule.AddObjectToArea((int)m_EngrObjList[i].ArrangerIdx, BorderSizeX, BorderSizeY);
            }

            if (CanvasRegionsValid)
                CheckObjectInsideAreas(u_inObjIdx);
            SetPropertyChangedForOutputParameter();
            m_EngrObjList[u_inObjIdx].SetParameterChanged();

            // Re-added last, after all shifted neighbours are back in the area at their new
            // positions.
            m_pOutputModule.AddObjectToArea((int)m_EngrObjList[u_inObjIdx].ArrangerIdx, BorderSizeX, BorderSizeY);
            CheckAndSetForInconsistencies((int)m_EngrObjList[u_inObjIdx].ArrangerIdx);
            UpdateVisibleListObjIdxList();
            foreach (EngravableObjectViewRecord objView in m_EngrObjList)
            {
                if (objView.ArrangerIdx == inOldSelObjIdx)
                {
                    CurSelObjListIdx = objView.ListIdx;
                    break;
                }
            }

        }

        /// <summary>
        /// Mirror of MoveObjectToTop. The object's right edge is aligned with the last entry's
        /// right edge, and every entry after it shifts left by its width plus the gap that followed
        /// it. The entry at u_inObjIdx + 1 is read, so the index is expected to be below Count - 1.
        /// </summary>
        private void MoveObjectToBottom(Int32 u_inObjIdx)
        {
            if (u_inObjIdx == -1)
                return;

            if (u_inObjIdx >= m_EngrObjList.Count || u_inObjIdx < 0)
                return;

            UInt32 inOldSelObjIdx = m_EngrObjList[CurSelObjListIdx].ArrangerIdx;

            m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[u_inObjIdx].ArrangerIdx, BorderSizeX, BorderSizeY);
            double distance = (int)Math.Round(m_EngrObjList[u_inObjIdx].GetOutputParameter.Width * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);
            // With factor 10 and A 0..20, B 30..40, C 50..70, moving A gives 20 + (30 - 20) = 30.
            distance += (int)Math.Round(((m_EngrObjList[u_inObjIdx + 1].GetOutputParameter.StartX - (m_EngrObjList[u_inObjIdx].GetOutputParameter.StartX + m_EngrObjList[u_inObjIdx].GetOutputParameter.Width)) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps), MidpointRounding.AwayFromZero);
            // Uses the last entry's end before that entry is shifted: A starts at 5.0 + 2.0 - 2.0
            // = 5.0, so it spans 50..70.
            m_EngrObjList[u_inObjIdx].GetOutputParameter.SetStartXOnly = (double)(((int)Math.Round((m_EngrObjList[(m_EngrObjList.Count) - 1].GetOutputParameter.StartX + (m_EngrObjList[(m_EngrObjList.Count) - 1].GetOutputParameter.Width) - m_EngrObjList[u_inObjIdx].GetOutputParameter.Width) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero)) / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps);

            // B moves to 0 and C to 20, giving B 0..10, C 20..40, A 50..70.
            for (int i = u_inObjIdx + 1; i < m_EngrObjList.Count; i++)
            {
                m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[i].ArrangerIdx, BorderSizeX, BorderSizeY);
                m_EngrObjList[i].GetOutputParameter.SetStartXOnly = (double)(((int)Math.Round((m_EngrObjList[i].GetOutputParameter.StartX * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps) - distance, MidpointRounding.AwayFromZero)) / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps);
                if (CanvasRegionsValid)
                    CheckObjectInsideAreas(i);
                m_EngrObjList[i].SetParameterOnlyToArranger();
                m_pOutputModule.AddObjectToArea((int)m_EngrObjList[i].ArrangerIdx, BorderSizeX, BorderSizeY);
            }


            if (CanvasRegionsValid)
                CheckObjectInsideAreas(u_inObjIdx);
            SetPropertyChangedForOutputParameter();
            m_EngrObjList[u_inObjIdx].SetParameterChanged();

            m_pOutputModule.AddObjectToArea((int)m_EngrObjList[u_inObjIdx].ArrangerIdx, BorderSizeX, BorderSizeY);
            CheckAndSetForInconsistencies((int)m_EngrObjList[u_inObjIdx].ArrangerIdx);
            UpdateVisibleListObjIdxList();
            foreach (EngravableObjectViewRecord objView in m_EngrObjList)
            {
                if (objView.ArrangerIdx == inOldSelObjIdx)
                {
                    CurSelObjListIdx = objView.ListIdx;
                    break;
                }
            }

        }

        /// <summary>
        /// Swaps two objects. The right one takes the left one's start, and the left one is placed
        /// so its end lands where the right one ended. With factor 10, left 0..2 and right 5..6
        /// become right 0..1 and left 4..6. The gap between the pair stays the same, because both
        /// the outer span and the widths are unchanged.
        /// </summary>
        private void MoveObjects(Int32 u_inObjectNrLeft, Int32 u_inObjectNrRight)
        {
            if (u_inObjectNrLeft == -1 || u_inObjectNrRight == -1)
                return;

            if (u_inObjectNrLeft >= m_EngrObjList.Count || u_inObjectNrLeft < 0 || u_inObjectNrRight >= m_EngrObjList.Count || u_inObjectNrRight < 0)
                return;

            // Remembers the current selection so it can be restored after the list refresh.
            UInt32 inOldSelObjIdx = m_EngrObjList[CurSelObjListIdx].ArrangerIdx;

            // Both objects leave the area before either start changes, so neither is registered at
            // a stale position while the other is placed.
            m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[u_inObjectNrLeft].ArrangerIdx, BorderSizeX, BorderSizeY);
            m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[u_inObjectNrRight].ArrangerIdx, BorderSizeX, BorderSizeY);

            // Captures the right object's end before its StartX is overwritten on the next line,
            // so these three assignments must stay in this order.
            double EndXofSelectedObject = (int)(Math.Round((m_EngrObjList[u_inObjectNrRight].GetOutputParameter.StartX + m_EngrObjList[u_inObjectNrRight].GetOutputParameter.Width) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero)) / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps;
            m_EngrObjList[u_inObjectNrRight].GetOutputParameter.SetStartXOnly = ((double)Math.Round(m_EngrObjList[u_inObjectNrLeft].GetOutputParameter.StartX * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero)) / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps;
            // Uses the left object's own width, so its end, not its start, lands at the captured
            // end.
            m_EngrObjList[u_inObjectNrLeft].GetOutputParameter.SetStartXOnly = (int)(Math.Round((EndXofSelectedObject - m_EngrObjList[u_inObjectNrLeft].GetOutputParameter.Width) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero)) / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps;

            // Only the right object is checked against canvas regions here.
            if (CanvasRegionsValid)
                CheckObjectInsideAreas(u_inObjectNrRight);

            m_EngrObjList[u_inObjectNrRight].SetParameterOnlyToArranger();
            m_EngrObjList[u_inObjectNrLeft].SetParameterOnlyToArranger();

            // The right object is added back before the change notification; the left one is added
            // after it.
            m_pOutputModule.AddObjectToArea((int)m_EngrObjList[u_inObjectNrRight].ArrangerIdx, BorderSizeX, BorderSizeY);

            SetPropertyChangedForOutputParameter();
            m_EngrObjList[u_inObjectNrLeft].SetParameterChanged();

            m_pOutputModule.AddObjectToArea((int)m_EngrObjList[u_inObjectNrLeft].ArrangerIdx, BorderSizeX, BorderSizeY);

            // Passes -1 instead of a single ArrangerIdx, as CenterAll and the positional
            // MoveObjects overload also do.
            CheckAndSetForInconsistencies(-1);

            UpdateVisibleListObjIdxList();
            foreach (EngravableObjectViewRecord objView in m_EngrObjList)
            {
                if (objView.ArrangerIdx == inOldSelObjIdx)
                {
                    CurSelObjListIdx = objView.ListIdx;
                    break;
                }
            }

        }

        /// <summary>
        /// Places the object at list index u_inObjIdx at position u_dbNewStartX. Objects it passes
        /// over shift by its rounded width in the opposite direction to close the vacated space.
        /// Only that width is used, so gaps around the moved object are not carried along.
        /// </summary>
        private void MoveObjects(Int32 u_inObjIdx, double u_dbNewStartX)
        {
            try
            {
                if (u_inObjIdx >= m_EngrObjList.Count || u_inObjIdx < 0)
                    return;

                UInt32 inOldSelObjIdx = m_EngrObjList[u_inObjIdx].ArrangerIdx;

                int newStartXPos, oldStartXpos;
                // Both variables start as the scaled target. oldStartXpos keeps that value,
                // newStartXPos may be reduced below, and oldStartpos holds the current start.
                newStartXPos = oldStartXpos = (int)Math.Round(u_dbNewStartX * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);

                int oldStartpos = (int)Math.Round(m_EngrObjList[u_inObjIdx].GetOutputParameter.StartX * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);
                // True when the target is on the higher-X side of the current start; then the
                // target becomes the new right edge, so the width is subtracted. An equal target
                // gives false, and the shift range below is then empty.
                bool ObjectShouldMoveLeft = newStartXPos > oldStartpos;
                if (ObjectShouldMoveLeft)
                {
                    newStartXPos -= (int)Math.Round(m_EngrObjList[u_inObjIdx].GetOutputParameter.Width * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);
                }

                m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[u_inObjIdx].ArrangerIdx, BorderSizeX, BorderSizeY);

                m_EngrObjList[u_inObjIdx].GetOutputParameter.SetStartXOnly = (double)newStartXPos / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps;

                int increment = (int)Math.Round(m_EngrObjList[u_inObjIdx].GetOutputParameter.Width * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);  // direction & object width

                // Neighbours move by -delta: +width when the object goes to lower X, -width when
                // it goes to higher X.
                int delta = (ObjectShouldMoveLeft ? increment : -increment);


                for (int i = 0; i < m_EngrObjList.Count; i++)
                {
                    if (i != u_inObjIdx)
                    {

                        int oldStartPos_i = (int)Math.Round(m_EngrObjList[i].GetOutputParameter.StartX * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);

                        // Moving to lower X shifts objects starting in [target, current start) up.
                        // With factor 10 and A 0..20, B 20..30, C 30..50, moving C to 0 keeps
                        // start 0 and delta -20, so A goes to 20 and B to 40.
                        bool shouldEngObjBeMoved = (oldStartPos_i >= oldStartXpos)
                                                    && (oldStartPos_i < oldStartpos)
                                                    && !ObjectShouldMoveLeft;

                        // Moving to higher X shifts objects starting in [current start, target)
                        // down. Moving A to 5.0 gives start 50 - 20 = 30; B goes to 0 and C to 10,
                        // leaving B 0..10, C 10..30, A 30..50.
                        shouldEngObjBeMoved |= ((oldStartPos_i < oldStartXpos) && !(oldStartPos_i < oldStartpos))
                                                    & ObjectShouldMoveLeft;
                        if (shouldEngObjBeMoved)
                        {
                            m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[i].ArrangerIdx, BorderSizeX, BorderSizeY);

                            m_EngrObjList[i].GetOutputParameter.SetStartXOnly = (double)(oldStartPos_i - delta) / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps;

                            if (CanvasRegionsValid)
                                CheckObjectInsideAreas(i);
                            m_EngrObjList[i].SetParameterOnlyToArranger();

                            m_pOutputModule.AddObjectToArea((int)m_EngrObjList[i].ArrangerIdx, BorderSizeX, BorderSizeY);
                        }
                    }
                }

                if (CanvasRegionsValid)
                    CheckObjectInsideAreas(u_inObjIdx);

                SetPropertyChangedForOutputParameter();
                // The moved object is marked changed twice: with true before it is re-added, and
                // without an argument after the inconsistency check.
                m_EngrObjList[u_inObjIdx].SetParameterChanged(true);

                m_pOutputModule.AddObjectToArea((int)m_EngrObjList[u_inObjIdx].ArrangerIdx, BorderSizeX, BorderSizeY);
                CheckAndSetForInconsistencies(-1);

                m_EngrObjList[u_inObjIdx].SetParameterChanged();
                UpdateVisibleListObjIdxList();

                // Reselects the moved object by its ArrangerIdx.
                foreach (EngravableObjectViewRecord objView in m_EngrObjList)
                {
                    if (objView.ArrangerIdx == inOldSelObjIdx)
                    {
                        CurSelObjListIdx = objView.ListIdx;
                        break;
                    }
                }

            }
            catch (System.Exception ex)
            {
                // An exception from any step above is converted and shown in an error dialog
                // instead of reaching the caller.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        #endregion



        #region Center all

        /// <summary>
        /// Centres the bounding box of all objects horizontally between Offset_Left and Length -
        /// Offset_Right, vertically within Circumference, or both. Every object moves by the same
        /// offset, so the relative layout stays intact.
        /// </summary>
        private void CenterAll(bool u_boWidth, bool u_boHeight)
        {
            // The first object seeds the box and the others are merged with Rect.Union; an empty
            // list leaves this zero rect.
            System.Windows.Rect objStart = new System.Windows.Rect(0, 0, 0, 0);
            for (int i = 0; i < m_EngrObjList.Count; i++)
            {
                if (i == 0)
                {
                    objStart.X = Math.Round((m_EngrObjList[i].GetOutputParameter.StartX) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);
                    objStart.Y = Math.Round((m_EngrObjList[i].GetOutputParameter.StartY) * GetDeviceSettingsVM.GetAxisParameters.AxisZ_SpindleAscentSteps, MidpointRounding.AwayFromZero);
                    objStart.Width = Math.Round((m_EngrObjList[i].GetOutputParameter.Width) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);
                    objStart.Height = Math.Round((m_EngrObjList[i].GetOutputParameter.Height) * GetDeviceSettingsVM.GetAxisParameters.AxisZ_SpindleAscentSteps, MidpointRounding.AwayFromZero);
                }
                else
                {
                    System.Windows.Rect objPos = new System.Windows.Rect(Math.Round((m_EngrObjList[i].GetOutputParameter.StartX) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero), Math.Round((m_EngrObjList[i].GetOutputParameter.StartY) * GetDeviceSettingsVM.GetAxisParameters.AxisZ_SpindleAscentSteps, MidpointRounding.AwayFromZero), Math.Round((m_EngrObjList[i].GetOutputParameter.Width) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero), Math.Round((m_EngrObjList[i].GetOutputParameter.Height) * GetDeviceSettingsVM.GetAxisParameters.AxisZ_SpindleAscentSteps, MidpointRounding.AwayFromZero));
                    objStart = System.Windows.Rect.Union(objStart, objPos);
                }
            }

            int xPosSelectedObj = (int)Math.Round((Length - GetDeviceSettingsVM.GetAxisParameters.Offset_Left - GetDeviceSettingsVM.GetAxisParameters.Offset_Right) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);
            int yPosSelectedObj = (int)Math.Round(Circumference * GetDeviceSettingsVM.GetAxisParameters.AxisZ_SpindleAscentSteps, MidpointRounding.AwayFromZero);
            int xOffsetToAdd, yOffsetToAdd;
            // With factor 10, Length 100 and both offsets 5, the usable width is 900 starting at
            // 50. A box at 100 with width 300 gets (900 - 300) / 2 - (100 - 50) = 250, leaving 300
            // free on each side. Integer division drops half a unit for odd remainders.
            xOffsetToAdd = (xPosSelectedObj - (int)objStart.Width) / 2 - ((int)objStart.X - (int)Math.Round(GetDeviceSettingsVM.GetAxisParameters.Offset_Left * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero));
            // Measured from 0, so the box ends with equal space above and below inside
            // Circumference.
            yOffsetToAdd = (yPosSelectedObj - (int)objStart.Height) / 2 - (int)objStart.Y;
            System.Windows.Rect selectionFrame = new System.Windows.Rect(Math.Round(GetDeviceSettingsVM.GetAxisParameters.Offset_Left * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero), 0, Math.Round((Length - GetDeviceSettingsVM.GetAxisParameters.Offset_Left - GetDeviceSettingsVM.GetAxisParameters.Offset_Right) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero), Math.Round(Circumference * GetDeviceSettingsVM.GetAxisParameters.AxisZ_SpindleAscentSteps, MidpointRounding.AwayFromZero));
            objStart.Offset(xOffsetToAdd, 0);
            // Horizontal centring is dropped when the shifted box would not fit in the usable
            // frame, for example when the objects are wider than the space between the offsets.
            // The vertical offset is not tested this way.
            if (!selectionFrame.Equals(objStart) && !selectionFrame.Contains(objStart))
                xOffsetToAdd = 0;

            // Nothing moves unless a requested axis needs a non-zero shift.
            if ((u_boWidth && xOffsetToAdd != 0) || (u_boHeight && yOffsetToAdd != 0))
            {
                for (int i = 0; i < m_EngrObjList.Count; i++)
                {
                    m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[i].ArrangerIdx, BorderSizeX, BorderSizeY);

                    int oldXPos = (int)Math.Round((m_EngrObjList[i].GetOutputParameter.StartX) * GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps, MidpointRounding.AwayFromZero);
                    int oldYPos = (int)Math.Round((m_EngrObjList[i].GetOutputParameter.StartY) * GetDeviceSettingsVM.GetAxisParameters.AxisZ_SpindleAscentSteps, MidpointRounding.AwayFromZero);

                    // Each axis is applied only when requested, even if the other axis triggered
                    // the move.
                    if (u_boWidth)
                        m_EngrObjList[i].GetOutputParameter.SetStartXOnly = (double)(oldXPos + xOffsetToAdd) / GetDeviceSettingsVM.GetAxisParameters.AxisX_SpindleAscentSteps;
                    if (u_boHeight)
                        m_EngrObjList[i].GetOutputParameter.SetStartYOnly = (double)(oldYPos + yOffsetToAdd) / GetDeviceSettingsVM.GetAxisParameters.AxisZ_SpindleAscentSteps;

                    if (CanvasRegionsValid)
                        CheckObjectInsideAreas(i);
                    m_EngrObjList[i].SetParameterOnlyToArranger();
                    m_pOutputModule.AddObjectToArea((int)m_EngrObjList[i].ArrangerIdx, BorderSizeX, BorderSizeY);
                }

                // CurSelObjListIdx is used directly as a list index here.
                if (CanvasRegionsValid)
                    CheckObjectInsideAreas(CurSelObjListIdx);

                SetPropertyChangedForOutputParameter();
                m_EngrObjList[CurSelObjListIdx].SetParameterChanged();

                CheckAndSetForInconsistencies(-1);

                UpdateVisibleListObjIdxList();
            }


        }

        /// <summary>
        /// Measures the group's extent, including BorderSizeX and BorderSizeY around each object.
        /// It then asks a dialog where to move the group and, on confirmation, passes the chosen
        /// mode and values to the three-argument MoveAllTo.
        /// </summary>
        private void MoveAllTo(bool u_boOnlyVerticallyInEndless)
        {
            // An empty list returns before any dialog is shown.
            if (m_EngrObjList.Count == 0)
                return;
            double minX = double.MaxValue;
            // The maxima start at 0, so they never come out negative.
            double maxX = 0;
            double minY = double.MaxValue;
            double maxY = 0;
            for (int i = 0; i < m_EngrObjList.Count; i++)
            {
                // For example, StartX 10, Width 20 and BorderSizeX 1 give that object a span of 9
                // to 31.
                if (m_EngrObjList[i].GetOutputParameter.StartX - BorderSizeX < minX)
                    minX = m_EngrObjList[i].GetOutputParameter.StartX - BorderSizeX;
                if (m_EngrObjList[i].GetOutputParameter.StartY - BorderSizeY < minY)
                    minY = m_EngrObjList[i].GetOutputParameter.StartY - BorderSizeY;

                if (m_EngrObjList[i].GetOutputParameter.StartX + m_EngrObjList[i].GetOutputParameter.Width + BorderSizeX > maxX)
                    maxX = m_EngrObjList[i].GetOutputParameter.StartX + m_EngrObjList[i].GetOutputParameter.Width + BorderSizeX;
                if (m_EngrObjList[i].GetOutputParameter.StartY + m_EngrObjList[i].GetOutputParameter.Height + BorderSizeY > maxY)
                    maxY = m_EngrObjList[i].GetOutputParameter.StartY + m_EngrObjList[i].GetOutputParameter.Height + BorderSizeY;
            }
            if (u_boOnlyVerticallyInEndless)
            {
                // The flag is true only when there are canvas objects and none of them is a
                // non-file object; the third value passed on is 0.0.
                var dlg = new MoveAllVertDlg(Circumference, (!IsAnyNonFileObject) && NrOfCanvasObjects > 0);
                var dlgResult = dlg.ShowDialog();
                if (dlgResult.HasValue && dlgResult.Value)
                    MoveAllTo(dlg.MoveAllToMode, dlg.Distance, 0.0);
            }
            else
            {
                // Outlines the measured group while the dialog is open.
                ShowPreviewRect(minX, minY, maxX - minX, maxY - minY);
                var dlg = new MoveAllToDlg(IsEndless, Length, Circumference, GetDeviceSettingsVM.GetAxisParameters.Offset_Left, GetDeviceSettingsVM.GetAxisParameters.Offset_Right, minX, minY, DrawPosition);
                var dlgResult = dlg.ShowDialog();
                // Mode 0 passes XPos, any other mode passes Distance; YPos is passed in both
                // cases. A null or false dialog result moves nothing.
                if (dlgResult.HasValue && dlgResult.Value)
                    MoveAllTo(dlg.MoveAllToMode, dlg.MoveAllToMode == 0 ? dlg.XPos : dlg.Distance, dlg.YPos);
                // A zero rect clears the preview whether or not the dialog was confirmed.
                ShowPreviewRect(0, 0, 0, 0);
            }
        }

        #endregion


        #endregion
        #endregion
    }
}
