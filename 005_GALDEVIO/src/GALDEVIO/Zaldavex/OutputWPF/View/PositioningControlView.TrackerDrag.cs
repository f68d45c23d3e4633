/*
 * Lets the user move and resize the selected object on the layout canvas by dragging the thumbs of
 * RectTracker, and move or resize an inlay area inside that object through InlayRectTracker. A
 * drag-start handler marks the object as under manipulation, sets m_boInsideDraggingObject and
 * records the pointer position in m_ptLastDragPoint. Each DragDelta reshapes the tracker live,
 * within the axis offsets, LengthMm, CircumferenceMm and the inner canvas. DragCompleted rounds
 * the tracker geometry, assigns it to EngravableObjectChanged and then snaps the tracker back to
 * the object's stored bounds. In endless mode a move drag also searches the other objects for an
 * overlap and leaves an insertion X, the overlapped index and a move-others flag in fields that
 * DragCompleted reads. CheckForTracking decides which RectTracker thumbs may act, based on the
 * object's SizeableX and SizeableY.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for PositioningControlView.xaml
    /// 
    /// </summary>
    public partial class PositioningControlView : UserControl, System.ComponentModel.INotifyPropertyChanged
    {

        #region User Events Rahmenanfaßregler

        /// <summary>
        /// Recomputes the tracker rectangle from the grabbed thumb's deltas. Every resize branch
        /// keeps width and height at 1 or more, and shifts left or top by the size lost so that the
        /// opposite edge stays put. The result is intersected with the inner canvas, but the
        /// unclipped rectangle is kept when the two do not overlap at all.
        /// </summary>
        private void RectTracker_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Deltas are ignored while the touch popup timer is installed or object manipulation
            // is disabled.
            if ((m_boTouchPopupTimerInstalled || !IsObjectManipulationEnabled))
                return;

            // Drops drags from thumbs for an axis the selected object cannot be sized on.
            if (!CheckForTracking(sender))
                return;
            try
            {
                /*
                 *  1. Wenn Minima unterschritten werden, dann die Veränderung auf den jeweiligen Bereich setzen.
                 *  2. Wenn Maxima überschritten werden, dann Veränderung auf den jeweiligen Bereich setzen.  
                 */

                double HorizontalChange = e.HorizontalChange;
                double VerticalChange = e.VerticalChange;

                // Test für den Mauszeiger auf Monotonie prüfen, weil Thumb ein Eigenleben entwickelt
                Point CurrentPosition = Mouse.GetPosition(Canvas_JobLayoutInner);
                // Zeroes a delta whose sign disagrees with the pointer's real movement since the
                // last event. For example, if the pointer went from X=100 to X=105 but
                // HorizontalChange is -3, the change becomes 0. An unchanged pointer coordinate
                // zeroes a change of either sign.
                if (CurrentPosition.X >= m_ptLastDragPoint.X && HorizontalChange < 0)
                    HorizontalChange = 0;
                else if (CurrentPosition.X <= m_ptLastDragPoint.X && HorizontalChange > 0)
                    HorizontalChange = 0;

                // In endless mode the vertical change is always discarded, so no thumb moves or
                // resizes the tracker vertically there.
                if ((CurrentPosition.Y >= m_ptLastDragPoint.Y && VerticalChange < 0) || IsEndless)
                    VerticalChange = 0;
                else if ((CurrentPosition.Y <= m_ptLastDragPoint.Y && VerticalChange > 0) || IsEndless)
                    VerticalChange = 0;

                // Becomes the reference for the next event's comparison; the drag-start handlers
                // seed it.
                m_ptLastDragPoint = CurrentPosition;



                // Clears the endless-insertion results on every event, so DragCompleted only sees
                // what the last delta found. double.MaxValue in m_dbPosXForPositioning means no
                // insertion position, and -1 means no overlapped object.
                m_inObjectIndexFrom = -1;
                m_dbPosXForPositioning = double.MaxValue;
                m_boMoveOtherObjects = false;
                double dbLeft = Canvas.GetLeft(RectTracker);
                double dbTop = Canvas.GetTop(RectTracker);
                double dbWidth = RectTracker.Width;
                double dbHeight = RectTracker.Height;

                // The horizontal working range runs from the left offset to LengthMm minus the
                // right offset. Only the move branch limits the vertical extent against
                // CircumferenceMm.
                double dbXminimalLimit = ((ArrangerVM)this.DataContext).GetDeviceSettingsVM.GetAxisParameters.Offset_Left;
                double dbXmaximalLimit = LengthMm - ((ArrangerVM)this.DataContext).GetDeviceSettingsVM.GetAxisParameters.Offset_Right;

                // The inner canvas's own placement and size form the clip rectangle applied at the
                // end.
                Rect rectCanvasInner = new Rect(Canvas.GetLeft(Canvas_JobLayoutInner), Canvas.GetTop(Canvas_JobLayoutInner), Canvas_JobLayoutInner.Width, Canvas_JobLayoutInner.Height);



                // Shrinks or grows both sizes against the deltas and moves top and left by the
                // difference, so the bottom-right corner stays fixed. If the left edge passes the
                // minimum, the overshoot is taken off the width and left is pinned. For example,
                // left 3 with limit 5 gives width minus 2 and left 5, which leaves the right edge
                // where it was.
                if ((Thumb)sender == RectTracker_TopLeft)
                {
                    dbHeight = Math.Max(1, dbHeight - VerticalChange);
                    dbWidth = Math.Max(1, dbWidth - HorizontalChange);
                    dbTop += RectTracker.Height - dbHeight;
                    dbLeft += RectTracker.Width - dbWidth;
                    if (dbLeft < dbXminimalLimit)
                    {
                        dbWidth -= dbXminimalLimit - dbLeft;
                        dbLeft = dbXminimalLimit;
                    }

                }
                else if ((Thumb)sender == RectTracker_HeightTop)
                {
                    // Only the top edge moves; the bottom stays at its old position.
                    dbHeight = Math.Max(1, dbHeight - VerticalChange);
                    dbTop += RectTracker.Height - dbHeight;

                }
                else if ((Thumb)sender == RectTracker_TopRight)
                {
                    // The right edge follows the horizontal delta and is capped at the maximum X
                    // limit, while the bottom edge stays fixed.
                    dbWidth = Math.Max(1, dbWidth + HorizontalChange);
                    dbHeight = Math.Max(1, dbHeight - VerticalChange);
                    dbTop += RectTracker.Height - dbHeight;
                    if ((dbLeft + dbWidth) > dbXmaximalLimit)
                    {
                        dbWidth = dbXmaximalLimit - dbLeft;
                    }
                }
                else if ((Thumb)sender == RectTracker_WidthLeft)
                {
                    // Horizontal counterpart of the top-left case: the right edge stays fixed and
                    // the left edge stops at the minimum X limit.
                    dbWidth = Math.Max(1, dbWidth - HorizontalChange);
                    dbLeft += RectTracker.Width - dbWidth;
                    if (dbLeft < dbXminimalLimit)
                    {
                        dbWidth -= dbXminimalLimit - dbLeft;
                        dbLeft = dbXminimalLimit;
                    }

                }
                else if ((Thumb)sender == RectTracker_Move)
                {
                    // Without an ArrangerVM the move leaves the tracker unchanged.
                    if (!(this.DataContext is ArrangerVM))
                        return;

                    // Keeps the rectangle inside 0..CircumferenceMm vertically and inside the
                    // offsets horizontally. The right-side cap is applied after the left floor, so
                    // it wins when the width does not fit the range.
                    dbTop = Math.Max(0, dbTop + VerticalChange);
                    dbLeft = Math.Max(((ArrangerVM)this.DataContext).GetDeviceSettingsVM.GetAxisParameters.Offset_Left, dbLeft + HorizontalChange);

                    if (dbTop + dbHeight > CircumferenceMm)
                        dbTop = CircumferenceMm - dbHeight;
                    if (dbLeft + dbWidth > (LengthMm - ((ArrangerVM)this.DataContext).GetDeviceSettingsVM.GetAxisParameters.Offset_Right))
                        dbLeft = LengthMm - ((ArrangerVM)this.DataContext).GetDeviceSettingsVM.GetAxisParameters.Offset_Right - dbWidth;

                    // With several objects in endless mode, a move looks for the object it
                    // overlaps to choose an insertion X and a neighbour index.
                    if (m_EngrObjList.Count > 1 && IsEndless)
                    {
                        Rect rectSelectedObject = new Rect(dbLeft, dbTop, dbWidth, dbHeight);

                        // The dragged rectangle's right edge, clipped into the axis range. It is
                        // used as the fallback position when there is no overlap and the object
                        // has moved right.
                        double dbMinLeftLimit = MathUtils.Clip(dbLeft + dbWidth,
                            ((ArrangerVM)this.DataContext).GetDeviceSettingsVM.GetAxisParameters.Offset_Left,
                            LengthMm - ((ArrangerVM)this.DataContext).GetDeviceSettingsVM.GetAxisParameters.Offset_Right);

                        // dbRightBound holds the dragged rectangle's left edge and dbLeftBound its
                        // right edge; the half-way tests below use them that way.
                        double dbRightBound = dbLeft;
                        double dbLeftBound = dbLeft + dbWidth;

                        // Stays double.MaxValue when no overlapping object is found.
                        double dbLowestPos = double.MaxValue;

                        // If the tracker moved right since the last event, the list is scanned
                        // from its end; otherwise it is scanned from the start. The stored
                        // position is updated for the next event and seeded in
                        // RectTracker_DragMoveStarted.
                        bool boWatchFromLeft = m_dbLastObjectMovingPos < dbLeft ? false : true;
                        m_dbLastObjectMovingPos = dbLeft;

                        m_boMoveOtherObjects = true;


                        int inIndex = 0;
                        // The first overlapping object in scan order decides the result, because
                        // each hit breaks out of the loop.
                        for (int m = 0; m < m_EngrObjList.Count; m++)
                        {
                            if (boWatchFromLeft)
                                inIndex = m;
                            else
                                inIndex = m_EngrObjList.Count - 1 - m;

                            if (inIndex != CurrentSelectedObject)
                            {
                                // Rounds the other object's left and right edges separately and
                                // takes the difference as its width. For example, StartX 10.4 and
                                // width 5.3 give left 10 and right round(15.7)=16, so the width is
                                // 6. The same applies to the vertical edges.
                                Rect rectObject =
                                    new Rect(
                                        Math.Round(m_EngrObjList[inIndex].GetOutputParameter.StartX, MidpointRounding.AwayFromZero),
                                        Math.Round(m_EngrObjList[inIndex].GetOutputParameter.StartY, MidpointRounding.AwayFromZero),
                                        (Math.Round(m_EngrObjList[inIndex].GetOutputParameter.StartX + m_EngrObjList[inIndex].GetOutputParameter.Width, MidpointRounding.AwayFromZero) - 
                                            Math.Round(m_EngrObjList[inIndex].GetOutputParameter.StartX, MidpointRounding.AwayFromZero)),
                                        (Math.Round(m_EngrObjList[inIndex].GetOutputParameter.StartY + m_EngrObjList[inIndex].GetOutputParameter.Height, MidpointRounding.AwayFromZero) -
                                            Math.Round(m_EngrObjList[inIndex].GetOutputParameter.StartY, MidpointRounding.AwayFromZero))
                                    );



                                Rect rIntersect = Rect.Intersect(rectObject, rectSelectedObject);



                                // Rectangles that only touch give a zero-sized intersection and do
                                // not count as an overlap.
                                if (!rIntersect.IsEmpty && rIntersect.Width != 0 && rIntersect.Height != 0)
                                {
                                    m_inObjectIndexFrom = inIndex;
                                    if (boWatchFromLeft)
                                    {
                                        // When scanning from the left, the dragged left edge is
                                        // compared with the other object's centre. Left of the
                                        // centre gives an insertion at that object's StartX,
                                        // otherwise at its right end. For example, an object
                                        // spanning 100..140 has its centre at 120: a left edge at
                                        // 110 yields 100 and one at 125 yields 140.
                                        if (dbRightBound < rectObject.Left + rectObject.Width / 2.0)
                                        {
                                            dbLowestPos = m_EngrObjList[inIndex].GetOutputParameter.StartX;
                                            break;
                                        }
                                        else
                                        {
                                            dbLowestPos = m_EngrObjList[inIndex].GetOutputParameter.StartX + m_EngrObjList[inIndex].GetOutputParameter.Width;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // When scanning from the right, the same choice is made
                                        // with the dragged right edge.
                                        if (dbLeftBound < rectObject.Left + rectObject.Width / 2.0)
                                        {
                                            dbLowestPos = m_EngrObjList[inIndex].GetOutputParameter.StartX;
                                            break;
                                        }
                                        else
                                        {
                                            dbLowestPos = m_EngrObjList[inIndex].GetOutputParameter.StartX + m_EngrObjList[inIndex].GetOutputParameter.Width;
                                            break;
                                        }
                                    }
                                }
                            }
                        }



                        // No overlap means the other objects are not moved. The position becomes
                        // the clipped right edge if the object now lies right of its stored
                        // StartX, and the tracker's left edge otherwise.
                        if (dbLowestPos == double.MaxValue)
                        {
                            m_boMoveOtherObjects = false;
                            dbLowestPos = m_EngrObjList[CurrentSelectedObject].GetOutputParameter.StartX < dbLeft ? dbMinLeftLimit : dbLeft;
                        }

                        m_dbPosXForPositioning = dbLowestPos;

                        // The insertion line is shown only when an overlap was found and always
                        // moves to the chosen X.
                        InsertionLine_Endless.Visibility = m_boMoveOtherObjects ? Visibility.Visible : Visibility.Hidden;
                        InsertionLine_Endless.X1 = m_dbPosXForPositioning;
                        InsertionLine_Endless.X2 = m_dbPosXForPositioning;
                    }
                }
                else if ((Thumb)sender == RectTracker_WidthRight)
                {
                    // Grows the width with the delta; the right edge is capped at the maximum X
                    // limit.
                    dbWidth = Math.Max(1, dbWidth + HorizontalChange);
                    if ((dbLeft + dbWidth) > dbXmaximalLimit)
                    {
                        dbWidth = dbXmaximalLimit - dbLeft;
                    }

                }
                else if ((Thumb)sender == RectTracker_BottomLeft)
                {
                    // The top and right edges stay fixed, while the left edge moves and stops at
                    // the minimum X limit.
                    dbWidth = Math.Max(1, dbWidth - HorizontalChange);
                    dbHeight = Math.Max(1, dbHeight + VerticalChange);
                    dbLeft += RectTracker.Width - dbWidth;
                    if (dbLeft < dbXminimalLimit)
                    {
                        dbWidth -= dbXminimalLimit - dbLeft;
                        dbLeft = dbXminimalLimit;
                    }

                }
                else if ((Thumb)sender == RectTracker_HeightBottom)
                {
                    // Only the bottom edge moves here. No vertical limit applies apart from the
                    // final clip to the canvas.
                    dbHeight = Math.Max(1, dbHeight + VerticalChange);

                }
                else if ((Thumb)sender == RectTracker_BottomRight)
                {
                    // The top-left corner stays fixed, and the right edge is capped at the maximum
                    // X limit.
                    dbHeight = Math.Max(1, dbHeight + VerticalChange);
                    dbWidth = Math.Max(1, dbWidth + HorizontalChange);
                    if ((dbLeft + dbWidth) > dbXmaximalLimit)
                        dbWidth = dbXmaximalLimit - dbLeft;
                }



                // A rectangle that lies fully outside the inner canvas gives an empty intersection
                // and is applied unclipped.
                Rect rectChange = new Rect(dbLeft, dbTop, dbWidth, dbHeight);

                Rect rectClipped = Rect.Intersect(rectChange, rectCanvasInner);
                if (!rectClipped.IsEmpty)
                {
                    rectChange = rectClipped;
                }
                Canvas.SetLeft(RectTracker, rectChange.Left);
                Canvas.SetTop(RectTracker, rectChange.Top);
                RectTracker.Width = rectChange.Width;
                RectTracker.Height = rectChange.Height;

                UpdateRectTrackerGrid(CurrentSelectedObject);
            }
            catch (Exception ex)
            {
                // Exceptions are shown in an error dialog instead of leaving the event handler.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        /// Finishes a tracker drag. For a drag that was not cancelled and moved at all, it turns
        /// the tracker geometry into new object bounds and assigns them to EngravableObjectChanged.
        /// In every case it ends the manipulation state and resets the tracker to the object's
        /// stored bounds.
        /// </summary>
        private void RectTracker_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if ((m_boTouchPopupTimerInstalled || !IsObjectManipulationEnabled))
                return;

            if (!CheckForTracking(sender))
                return;
            try
            {
                if (IsEndless)
                {
                    InsertionLine_Endless.Visibility = Visibility.Hidden;
                }


                // Undoes the preview set up in RectTracker_DragMoveStarted.
                RectTracker_Image.Opacity = 1;
                RectTracker_Image.Source = null;

                if (!(e.Canceled))
                {
                    // These are the totals for the whole drag; a drag that returns to its start
                    // produces no change.
                    if (e.HorizontalChange != 0 || e.VerticalChange != 0)
                    {
                        // Starts from the stored bounds so that any coordinate the grabbed thumb
                        // does not affect is passed on unchanged.
                        double dbPositionX = m_EngrObjList[CurrentSelectedObject].X;
                        double dbPositionY = m_EngrObjList[CurrentSelectedObject].Y;
                        double dbWidth = m_EngrObjList[CurrentSelectedObject].Width;
                        double dbHeight = m_EngrObjList[CurrentSelectedObject].Height;

                        double dbSelectedRectPositionX = dbPositionX;
                        double dbSelectedRectPositionY = dbPositionY;
                        double dbSelectedRectSizeX = dbWidth;
                        double dbSelectedRectSizeY = dbHeight;






                        // A move takes X from the tracker, and Y only outside endless mode; in
                        // endless mode the stored Y is kept.
                        if ((Thumb)sender == RectTracker_Move)
                        {
                            dbSelectedRectPositionX = Math.Round(
                                Canvas.GetLeft(RectTracker),
                                MidpointRounding.AwayFromZero);

                            if (!IsEndless)
                            {
                                dbSelectedRectPositionY = Math.Round(
                                    Canvas.GetTop(RectTracker),
                                    MidpointRounding.AwayFromZero);
                            }
                        }
                        else if ((Thumb)sender == RectTracker_WidthLeft)
                        {
                            // The size is taken from the stored right edge minus the new left, so
                            // the right edge stays exact. For example, X=20 and width 30 with a
                            // new left of 25 give a width of 25.
                            dbSelectedRectPositionX = Math.Round(
                                Canvas.GetLeft(RectTracker),
                                MidpointRounding.AwayFromZero);
                            dbSelectedRectSizeX = dbPositionX + dbWidth - dbSelectedRectPositionX;
                        }
                        else if ((Thumb)sender == RectTracker_WidthRight)
                        {
                            dbSelectedRectSizeX = Math.Round(RectTracker.Width, MidpointRounding.AwayFromZero);
                        }
                        else if ((Thumb)sender == RectTracker_HeightTop)
                        {
                            dbSelectedRectPositionY = Math.Round(
                                Canvas.GetTop(RectTracker));

                            // The stored bottom edge minus the new top gives the height, so the
                            // bottom edge does not move.
                            dbSelectedRectSizeY = dbPositionY + dbHeight - dbSelectedRectPositionY;
                        }
                        else if ((Thumb)sender == RectTracker_HeightBottom)
                        {
                            dbSelectedRectSizeY = Math.Round(RectTracker.Height);
                        }
                        else if ((Thumb)sender == RectTracker_BottomLeft)
                        {
                            dbSelectedRectPositionX = Math.Round(
                                Canvas.GetLeft(RectTracker),
                                MidpointRounding.AwayFromZero);

                            // The left edge behaves as for WidthLeft, while the height is taken
                            // straight from the tracker because the top stays fixed.
                            dbSelectedRectSizeX = dbPositionX + dbWidth - dbSelectedRectPositionX;
                            dbSelectedRectSizeY = Math.Round(RectTracker.Height, MidpointRounding.AwayFromZero);
                        }
                        else if ((Thumb)sender == RectTracker_BottomRight)
                        {
                            dbSelectedRectSizeX = Math.Round(RectTracker.Width, MidpointRounding.AwayFromZero);
                            dbSelectedRectSizeY =  Math.Round(RectTracker.Height, MidpointRounding.AwayFromZero);
                        } 
                        else if ((Thumb)sender == RectTracker_TopLeft)
                        {
                            dbSelectedRectPositionX = Math.Round(
                                Canvas.GetLeft(RectTracker),
                                MidpointRounding.AwayFromZero);

                            dbSelectedRectPositionY = Math.Round(
                                Canvas.GetTop(RectTracker),
                                MidpointRounding.AwayFromZero);
                            // Both sizes are measured from the stored right and bottom edges, so
                            // that corner stays put.
                            dbSelectedRectSizeX = dbPositionX + dbWidth - dbSelectedRectPositionX;
                            dbSelectedRectSizeY = dbPositionY + dbHeight - dbSelectedRectPositionY;

                        } 
                        else if ((Thumb)sender == RectTracker_TopRight)
                        {
                            dbSelectedRectPositionY = Math.Round(
                                Canvas.GetTop(RectTracker),
                                MidpointRounding.AwayFromZero);
                            // Height is measured from the stored bottom edge; width is the rounded
                            // tracker width, since the left edge stays fixed.
                            dbSelectedRectSizeY = dbPositionY + dbHeight - dbSelectedRectPositionY;
                            dbSelectedRectSizeX = Math.Round(RectTracker.Width, MidpointRounding.AwayFromZero);

                        } 

                        // X is clipped to the offsets minus the new width, and Y to
                        // 0..CircumferenceMm minus the new height. The insertion X and the
                        // move-others flag are passed only in endless mode; otherwise
                        // double.MaxValue and false are passed. m_inObjectIndexFrom is -1 unless
                        // the last delta found an overlap.
                        EngravableObjectChanged = new ObjectChangedStruct(CurrentSelectedObject,
                            MathUtils.Clip(dbSelectedRectPositionX, ((ArrangerVM)this.DataContext).GetDeviceSettingsVM.GetAxisParameters.Offset_Left,
                            LengthMm - ((ArrangerVM)this.DataContext).GetDeviceSettingsVM.GetAxisParameters.Offset_Right - dbSelectedRectSizeX),
                            MathUtils.Clip(dbSelectedRectPositionY, 0, (CircumferenceMm - dbSelectedRectSizeY)),
                            dbSelectedRectSizeX,
                            dbSelectedRectSizeY,
                            m_inObjectIndexFrom,
                            m_dbPosXForPositioning == double.MaxValue || !IsEndless ? double.MaxValue : m_dbPosXForPositioning,
                            IsEndless == false ? false : m_boMoveOtherObjects
                            );
                    }
                }
                // Runs for cancelled and motionless drags too, so the manipulation flags are
                // always cleared and the tracker returns to the object's stored geometry.
                m_boInsideDraggingObject = false;
                m_EngrObjList[CurrentSelectedObject].IsDuringManipulation = false;
                double left = m_EngrObjList[CurrentSelectedObject].X;
                double top = m_EngrObjList[CurrentSelectedObject].Y;
                double width = m_EngrObjList[CurrentSelectedObject].Width;
                double height = m_EngrObjList[CurrentSelectedObject].Height;

                double right = left + width;
                double bottom = top + height;

                double crLeft = Math.Round(left, MidpointRounding.AwayFromZero);
                double crTop = Math.Round(top, MidpointRounding.AwayFromZero);
                // Width and height are rounded edge to edge, as in the overlap scan. For example,
                // left 2.5 and width 3.4 give crLeft 3, round(5.9)=6, and a width of 3.
                double crWidth = Math.Round(right, MidpointRounding.AwayFromZero) - crLeft;
                double crHeight = Math.Round(bottom, MidpointRounding.AwayFromZero) - crTop;


                Canvas.SetLeft(RectTracker, crLeft);
                Canvas.SetTop(RectTracker, crTop);
                RectTracker.Width = crWidth;
                RectTracker.Height = crHeight;

                UpdateRectTrackerGrid(CurrentSelectedObject);
                // Both the tracker and the inlay tracker are refreshed for the selected object
                // once its final bounds are applied.
                UpdateInlayRectTracker(CurrentSelectedObject);

            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        /// <summary>
        /// Starts a drag on the RectTracker thumbs. Seeding m_ptLastDragPoint makes the first
        /// delta's direction check compare against the press position.
        /// </summary>
        private void RectTracker_DragStarted(object sender, DragStartedEventArgs e)
        {
            if ((m_boTouchPopupTimerInstalled || !IsObjectManipulationEnabled))
                return;

            if (!CheckForTracking(sender))
                return;
            try
            {
                m_EngrObjList[CurrentSelectedObject].IsDuringManipulation = true;
                m_boInsideDraggingObject = true;
                // Test für den Mauszeiger auf Monotonie prüfen, weil Thumb ein Eigenleben entwickelt
                m_ptLastDragPoint = Mouse.GetPosition(Canvas_JobLayoutInner);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        /// <summary>
        /// Starts a move drag. Besides the common setup, it shows the object's preview image in the
        /// tracker and starts the TouchManipulation storyboard if that resource is found.
        /// </summary>
        private void RectTracker_DragMoveStarted(object sender, DragStartedEventArgs e)
        {
            if ((m_boTouchPopupTimerInstalled || !IsObjectManipulationEnabled))
                return;

            if (!CheckForTracking(sender))
                return;
            try
            {
                RectTracker_Image.Source = m_EngrObjList[CurrentSelectedObject].ObjectPreview;

                m_EngrObjList[CurrentSelectedObject].IsDuringManipulation = true;
                Storyboard sb = ((Storyboard)TryFindResource("TouchManipulation"));
                if (sb != null)
                    sb.Begin();
                m_boInsideDraggingObject = true;
                // Test für den Mauszeiger auf Monotonie prüfen, weil Thumb ein Eigenleben entwickelt
                m_ptLastDragPoint = Mouse.GetPosition(Canvas_JobLayoutInner);

                if (IsEndless)
                {
                    if (m_EngrObjList.Count > 1)
                    {
                        // The chained assignment puts the object's StartX into the insertion line
                        // and into m_dbLastObjectMovingPos. The first delta therefore judges the
                        // drag direction against the object's start.
                        m_dbLastObjectMovingPos = InsertionLine_Endless.X1 = InsertionLine_Endless.X2 = m_EngrObjList[CurrentSelectedObject].GetOutputParameter.StartX;
                    }
                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        #endregion


        #region User Events Multi Select

        /// <summary>
        /// Returns true for the move thumb, for corner thumbs only when both axes are sizeable, and
        /// for edge thumbs only when their own axis is sizeable. It returns false while
        /// manipulation is disabled or m_boIsSelectOtherDuringMultiSelect is set.
        /// </summary>
        bool CheckForTracking(object sender)
        {
            if (!IsObjectManipulationEnabled || m_boIsSelectOtherDuringMultiSelect)
                return false;

            // CurrentSelectedObject must be a valid index into m_EngrObjList, otherwise the
            // indexer throws.
            bool boCanSizeX = m_EngrObjList[CurrentSelectedObject].SizeableX;
            bool boCanSizeY = m_EngrObjList[CurrentSelectedObject].SizeableY;

            if (sender == RectTracker_Move)
                return true;

            if (sender == RectTracker_TopLeft & boCanSizeX & boCanSizeY)
                return true;

            if (sender == RectTracker_HeightTop & boCanSizeY)
                return true;

            if (sender == RectTracker_TopRight & boCanSizeX & boCanSizeY)
                return true;

            if (sender == RectTracker_WidthLeft & boCanSizeX)
                return true;

            if (sender == RectTracker_WidthRight & boCanSizeX)
                return true;

            if (sender == RectTracker_BottomLeft & boCanSizeX & boCanSizeY)
                return true;

            if (sender == RectTracker_HeightBottom & boCanSizeY)
                return true;

            if (sender == RectTracker_BottomRight & boCanSizeX & boCanSizeY)
                return true;


            // Any sender that is not one of the RectTracker thumbs is rejected.
            return false;
        }

        #endregion

        #region User Events Inlay

        /// <summary>
        /// Only the touch popup timer blocks an inlay drag; CheckForTracking and
        /// IsObjectManipulationEnabled are not consulted.
        /// </summary>
        private void InlayRectTracker_DragStarted(object sender, DragStartedEventArgs e)
        {

            if (m_boTouchPopupTimerInstalled)
                return;

            try
            {
                m_boInsideDraggingObject = true;
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        /// <summary>
        /// Moves or resizes InlayRectTracker so that it stays inside the selected object's rounded
        /// bounds. Each branch rounds the edge that moves and recomputes the size from the opposite
        /// edge, captured in dbRight and dbBottom before any change, so the fixed edge never
        /// drifts.
        /// </summary>
        private void InlayRectTracker_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (m_boTouchPopupTimerInstalled)
                return;

            try
            {
                /*
                 *  1. Wenn Minima unterschritten werden, dann die Veränderung auf den jeweiligen Bereich setzen.
                 *  2. Wenn Maxima überschritten werden, dann Veränderung auf den jeweiligen Bereich setzen.  
                 */


                double dbLeft = Canvas.GetLeft(InlayRectTracker);
                double dbTop = Canvas.GetTop(InlayRectTracker);
                double dbWidth = InlayRectTracker.Width;
                double dbHeight = InlayRectTracker.Height;
                double dbRight = dbLeft + dbWidth;
                double dbBottom = dbTop + dbHeight;

                double dbObjectLeft = m_EngrObjList[CurrentSelectedObject].X;
                double dbObjectTop = m_EngrObjList[CurrentSelectedObject].Y;
                double dbObjectWidth = m_EngrObjList[CurrentSelectedObject].Width;
                double dbObjectHeight = m_EngrObjList[CurrentSelectedObject].Height;
                double dbObjectRight = dbObjectLeft + dbObjectWidth;
                double dbObjectBottom = dbObjectTop + dbObjectHeight;

                // The object's edges are rounded separately, as in RectTracker_DragCompleted, and
                // rectMove is the region the inlay must stay within.
                double correctedObjectLeft = Math.Round(dbObjectLeft, MidpointRounding.AwayFromZero);
                double correctedObjectTop = Math.Round(dbObjectTop, MidpointRounding.AwayFromZero);
                double correctedObjectWidth = Math.Round(dbObjectRight, MidpointRounding.AwayFromZero) - correctedObjectLeft;
                double correctedObjectHeight = Math.Round(dbObjectBottom, MidpointRounding.AwayFromZero) - correctedObjectTop;

                Rect rectMove = new Rect(correctedObjectLeft, correctedObjectTop, correctedObjectWidth, correctedObjectHeight);

                if ((Thumb)sender == InlayRectTracker_TopLeft)
                {
                    dbHeight = Math.Max(1, dbHeight - e.VerticalChange);
                    dbWidth = Math.Max(1, dbWidth - e.HorizontalChange);
                    dbTop += InlayRectTracker.Height - dbHeight;
                    dbLeft += InlayRectTracker.Width - dbWidth;

                    // Rounds the moved top-left corner, then measures the size back from the old
                    // right and bottom edges. For example, dbRight 50 with a new left of 12.6
                    // gives left 13 and a width of 37.
                    dbTop = Math.Round(dbTop, MidpointRounding.AwayFromZero);
                    dbLeft = Math.Round(dbLeft, MidpointRounding.AwayFromZero);
                    dbWidth = dbRight - dbLeft;
                    dbHeight = dbBottom - dbTop;
                }
                else if ((Thumb)sender == InlayRectTracker_HeightTop)
                {
                    dbHeight = Math.Max(1, dbHeight - e.VerticalChange);
                    dbTop += InlayRectTracker.Height - dbHeight;

                    dbTop = Math.Round(dbTop, MidpointRounding.AwayFromZero);
                    dbHeight = dbBottom - dbTop;
                }
                else if ((Thumb)sender == InlayRectTracker_TopRight)
                {
                    dbWidth = Math.Max(1, dbWidth + e.HorizontalChange);
                    dbHeight = Math.Max(1, dbHeight - e.VerticalChange);
                    dbTop += InlayRectTracker.Height - dbHeight;

                    dbTop = Math.Round(dbTop, MidpointRounding.AwayFromZero);
                    dbRight = Math.Round(dbLeft + dbWidth, MidpointRounding.AwayFromZero);
                    dbWidth = dbRight - dbLeft;
                    dbHeight = dbBottom - dbTop;
                }
                else if ((Thumb)sender == InlayRectTracker_WidthLeft)
                {
                    dbWidth = Math.Max(1, dbWidth - e.HorizontalChange);
                    dbLeft += InlayRectTracker.Width - dbWidth;

                    dbLeft = Math.Round(dbLeft, MidpointRounding.AwayFromZero);
                    dbWidth = dbRight - dbLeft;
                }
                else if ((Thumb)sender == InlayRectTracker_Move)
                {
                    // Holds the top-left at or after the object's top-left corner, rounds it, and
                    // then pulls it back so that the bottom and right do not pass the object's
                    // edges.
                    dbTop = Math.Max(correctedObjectTop, dbTop + e.VerticalChange);
                    dbLeft = Math.Max(correctedObjectLeft, dbLeft + e.HorizontalChange);

                    dbTop = Math.Round(dbTop, MidpointRounding.AwayFromZero);
                    dbLeft = Math.Round(dbLeft, MidpointRounding.AwayFromZero);

                    if (dbTop + dbHeight > rectMove.Bottom)
                        dbTop = rectMove.Bottom - dbHeight;

                    if (dbLeft + dbWidth > rectMove.Right)
                        dbLeft = rectMove.Right - dbWidth;
                }
                else if ((Thumb)sender == InlayRectTracker_WidthRight)
                {
                    dbWidth = Math.Max(1, dbWidth + e.HorizontalChange);
                    // Rounds the new right edge and derives the width from the unchanged left.
                    dbRight = Math.Round(dbLeft + dbWidth, MidpointRounding.AwayFromZero);
                    dbWidth = dbRight - dbLeft;
                }
                else if ((Thumb)sender == InlayRectTracker_BottomLeft)
                {
                    dbWidth = Math.Max(1, dbWidth - e.HorizontalChange);
                    dbHeight = Math.Max(1, dbHeight + e.VerticalChange);
                    dbLeft += InlayRectTracker.Width - dbWidth;

                    // Rounds the moved bottom and left edges. The width is measured from the fixed
                    // right edge and the height from the fixed top.
                    dbBottom = Math.Round(dbTop + dbHeight, MidpointRounding.AwayFromZero);
                    dbLeft = Math.Round(dbLeft, MidpointRounding.AwayFromZero);
                    dbWidth = dbRight - dbLeft;
                    dbHeight = dbBottom - dbTop;

                }
                else if ((Thumb)sender == InlayRectTracker_HeightBottom)
                {
                    dbHeight = Math.Max(1, dbHeight + e.VerticalChange);
                    dbBottom = Math.Round(dbTop + dbHeight, MidpointRounding.AwayFromZero);
                    dbHeight = dbBottom - dbTop;
                }
                else if ((Thumb)sender == InlayRectTracker_BottomRight)
                {
                    dbHeight = Math.Max(1, dbHeight + e.VerticalChange);
                    dbWidth = Math.Max(1, dbWidth + e.HorizontalChange);

                    dbBottom = Math.Round(dbTop + dbHeight, MidpointRounding.AwayFromZero);
                    dbRight = Math.Round(dbLeft + dbWidth, MidpointRounding.AwayFromZero);
                    dbWidth = dbRight - dbLeft;
                    dbHeight = dbBottom - dbTop;
                }

                // A final rounding, then a clip to the object's area. An inlay rectangle entirely
                // outside the object is applied unclipped.
                Rect rectChange = new Rect(
                    Math.Round(dbLeft, MidpointRounding.AwayFromZero), Math.Round(dbTop, MidpointRounding.AwayFromZero),
                    Math.Round(dbWidth, MidpointRounding.AwayFromZero), Math.Round(dbHeight, MidpointRounding.AwayFromZero));
                Rect rectClipped = Rect.Intersect(rectChange, rectMove);
                if (!rectClipped.IsEmpty)
                {
                    rectChange = rectClipped;
                }

                Canvas.SetLeft(InlayRectTracker, rectChange.Left);
                Canvas.SetTop(InlayRectTracker, rectChange.Top);
                InlayRectTracker.Width = rectChange.Width;
                InlayRectTracker.Height = rectChange.Height;

                UpdateInlayRectTrackerGrid(CurrentSelectedObject);

            }
            catch (Exception ex)
            {
                // Exceptions are shown in an error dialog instead of leaving the event handler.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        #endregion
 

    }
}
