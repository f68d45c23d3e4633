/*
 * Turns mouse, wheel, touch, keyboard and manipulation input on the job layout canvas into
 * scrolling, zoom changes, popups, selection changes on the arranger view model, and release of
 * the fetch mouse capture. Right-button down with Ctrl starts a pan by recording
 * m_ptCanvasMoveStart and m_ptContentOffset; right-button up reads them and resets them to NaN.
 * Touch down sets m_boTouchDown and may install m_PopupTimer, which touch up stops and clears.
 * Mouse and touch handlers pass positions to the shared Down and Up routines. Most handlers catch
 * every exception and show it through ZaldavexTextMgr instead of letting it leave the handler.
 */
#pragma warning disable 1591 // no document for every member

using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using vm = GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using arrangerVM = GALDEVIO.Zaldavex.OutputWPF.ViewModel.ArrangerVM;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System.Windows.Resources;
using GALDEVIO.Zaldavex.OutputWPF.View;
using System.ComponentModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public partial class PositioningControlView : UserControl, ISelectionFetchingCB, INotifyPropertyChanged
    {
        #region Markingbehaviour
        /// <summary>
        /// This handles the mouse up event on the canvas. It releases the mouse capture
        /// </summary>
        private void Canvas_JobLayout_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Capture on the outer canvas is released only while a fetch is running, so an
                // ordinary click does not disturb capture taken elsewhere.
                if (this.EnableFetching || this.FetchingForTextOrMarkingObject == true)
                {
                    if (this.m_FetchHelper.IsFetchingStarted())
                    {
                        this.Canvas_JobLayout.ReleaseMouseCapture();
                    }
                }
                
                // Up runs for every left-button release, fetching or not, and always receives the
                // inner canvas rather than the sender.
                this.Up(Canvas_JobLayoutInner);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        #endregion Markingbehaviour

        #region ZoomHandling
        /// <summary>
        /// Ctrl+Shift with the wheel scrolls horizontally. Ctrl alone leaves the event unhandled.
        /// Any other wheel turn zooms around the mouse and shifts the scroll offsets so the point
        /// under the cursor stays roughly in place.
        /// </summary>
        private void Canvas_JobLayoutInner_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollHost = this.ScrollView_JobLayout;

            // Check for horizontal scroll
            if (((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                // Half the wheel delta becomes the horizontal shift, so one notch of +120 moves
                // the content offset by 60.
                scrollHost.ScrollToHorizontalOffset(scrollHost.ContentHorizontalOffset + e.Delta/2);
                 e.Handled = true;
                 return;
            }

            // Otherwise must be zoom in/out
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                // With Ctrl alone no zoom happens here, and Handled stays false so the event keeps
                // routing.
                e.Handled = false;
                return;
            }

            // The old zoom is kept because the scroll correction below depends on how much the
            // zoom changed.
            double dbOldZoom = Zoom;
            if (e.Delta < 0)
            {
                // A wheel turned toward the user divides the zoom by the step, and the result is
                // never allowed below c_dbMinZoom.
                Zoom = Math.Max(Zoom / c_dbZoomStepWheel, c_dbMinZoom);
            }
            else
            {
                Zoom = Math.Min(Zoom * c_dbZoomStepWheel, c_dbMaxZoom);
            }

            // Calculate relative to view mouse position
            Point mCntrl = e.MouseDevice.GetPosition((Canvas)sender);
            // The canvas-relative mouse position is multiplied by Scale before it is used as the
            // centre of the correcting transform.
            mCntrl.X *= this.Scale;
            mCntrl.Y *= this.Scale;
            double horOffset = this.ScrollView_JobLayout.HorizontalOffset;
            double verOffset = this.ScrollView_JobLayout.VerticalOffset;

            // The factor is the zoom difference plus one, not the ratio of the two zooms. From 1.0
            // to 1.2 it gives 1.2, and from 2.0 to 2.4 it gives 1.4.
            ScaleTransform transform = new ScaleTransform(Zoom-dbOldZoom+1, Zoom-dbOldZoom + 1, mCntrl.X, mCntrl.Y);

            // Transforming the origin yields minus (factor − 1) times the centre. With factor 1.2
            // and centre (100, 50), the result is (−20, −10).
            Point pntrTranslated = transform.Transform(new Point(0, 0));
            // Negating that point and adding the current offset moves the view by (factor − 1)
            // times the mouse position, floored at 0. With an offset of (30, 0) and the numbers
            // above, the new offsets are (50, 10).
            pntrTranslated.X = Math.Max(-pntrTranslated.X + horOffset, 0);
            pntrTranslated.Y = Math.Max(-pntrTranslated.Y + verOffset, 0);
            scrollHost.ScrollToHorizontalOffset(pntrTranslated.X);
            scrollHost.ScrollToVerticalOffset(pntrTranslated.Y);

            // Forcing a layout pass applies the new offsets right away, before the next input
            // arrives.
            scrollHost.UpdateLayout();

            // Command CanExecute states are re-queried later through the dispatcher, so commands
            // that depend on the zoom update once the current input is done.
            this.m_dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));

            // The event is marked handled so the scroll viewer does not also scroll vertically on
            // the same wheel turn.
            e.Handled = true;
            return;
        }
        #endregion ZoomHandling

        /// <summary>
        /// Ctrl with the right button starts a canvas pan. When several objects are selected and
        /// the one clicked is among them, that object becomes the current one. In every other case
        /// the shared Down routine runs.
        /// </summary>
        private void Canvas_JobLayoutInner_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The object under the cursor is looked up before the branches, using inner-canvas
                // coordinates.
                Point mCntrl = e.MouseDevice.GetPosition(this.Canvas_JobLayoutInner);
                vm.EngravableObjectViewRecord evr = this.GetObjectBelowCursor(mCntrl);
                if (e.RightButton == MouseButtonState.Pressed && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
                {
                    // This flag makes the right-button-up handler treat the release as the end of
                    // a pan instead of opening a popup.
                    this.m_boMoveCanvasAllowed = true;
                    ScrollViewer scrollHost = this.ScrollView_JobLayout;
                    this.m_ptContentOffset.X = scrollHost.ContentHorizontalOffset;
                    this.m_ptContentOffset.Y = scrollHost.ContentVerticalOffset;

                    // The pan start point is taken relative to the scroll viewer rather than the
                    // canvas, so it does not move when the content scrolls.
                    mCntrl = e.MouseDevice.GetPosition(this.ScrollView_JobLayout);
                    this.m_ptCanvasMoveStart.X = mCntrl.X;
                    this.m_ptCanvasMoveStart.Y = mCntrl.Y;
                    // OverrideCursor applies across the whole application until right-button up
                    // sets it back to null.
                    Mouse.OverrideCursor = Cursors.Hand;
                }
                else if (e.RightButton == MouseButtonState.Pressed 
                    && ((arrangerVM)this.DataContext).IsObjListIdxMultiSelected == true
                    && evr != null && evr.IsObjectSelected == true)
                {
                    // The current object is changed only when the clicked selected object is not
                    // already current.
                    if (evr.ListIdx != this.CurrentSelectedObject)
                    {
                        ((arrangerVM)this.DataContext).SetMultiCurSelObjListIdx(evr.ListIdx);
                    }
                }
                else
                {
                    // mCntrl still holds the inner-canvas position here, because only the Ctrl
                    // branch reassigns it.
                    Down(sender, mCntrl);
                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        #region RightMouseButton Events
        /// <summary>
        /// Releasing the right button opens the canvas popup after a plain click. After a Ctrl pan
        /// that barely moved, it selects the object under the cursor. It then clears the pan and
        /// touch state.
        /// </summary>
        private void Canvas_JobLayoutInner_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.DataContext is arrangerVM == true)
                {
                    // While a job or output preview is active the event is swallowed and the pan
                    // state is left as it is.
                    if (((arrangerVM)this.DataContext).JobActive == true || ((arrangerVM)this.DataContext).OutputPreviewActive == true)
                    {
                        e.Handled = true;
                        return;
                    }

                    // A popup opens only when the release does not end a touch or a pan.
                    if (this.m_boTouchDown == false && this.m_boMoveCanvasAllowed == false)
                    {
                        System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;
                        Point mCntrl = e.MouseDevice.GetPosition((Canvas)sender);
                        // The position is taken relative to the sender canvas.
                        OpenPopup(mCntrl); // use mouse position from event, because touch isn't relevant here

                    }
                    else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && ((arrangerVM)this.DataContext).JobActive == false && ((arrangerVM)this.DataContext).OutputPreviewActive == false)
                    {
                        // Control was down and very easy mouse movement
                        Point mCntrl = e.MouseDevice.GetPosition(this.ScrollView_JobLayout);
                        // Movement under 3 pixels on both axes counts as a click. For example, a
                        // start of (100, 100) and a release at (102, 99) selects the object, while
                        // a release at (104, 100) does not. A NaN start always fails this test.
                        if (Math.Abs(mCntrl.X - this.m_ptCanvasMoveStart.X) < 3 && Math.Abs(mCntrl.Y - this.m_ptCanvasMoveStart.Y) < 3)
                        {
                            // treat as stationary mouse -> pick object
                            mCntrl = e.MouseDevice.GetPosition(this.Canvas_JobLayoutInner);
                            vm.EngravableObjectViewRecord evr = this.GetObjectBelowCursor(mCntrl);
                            // Only objects that are visible in the list can be selected this way.
                            if (evr != null && evr.IsVisibleInList == true)
                            {
                                ((arrangerVM)this.DataContext).SetMultiCurSelObjListIdx(evr.ListIdx);
                            }
                        }
                    }
                    // This reset runs after both branches, so every right-button release that
                    // passes the job check ends touch and pan mode.
                    this.m_boTouchDown = false;
                    this.m_boMoveCanvasAllowed = false;
                    Mouse.OverrideCursor = null;
                    // NaN marks that no pan start exists, which makes the distance test above fail
                    // until a new Ctrl press records one.
                    this.m_ptCanvasMoveStart.X = this.m_ptCanvasMoveStart.Y = double.NaN;
                    this.m_ptContentOffset.X = this.m_ptContentOffset.Y = double.NaN;

                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }


        #endregion RightMouseButton Events

        #region Circumference Text Event Handling

        /// <summary>
        /// A double click (ClickCount of 2 or more) on the circumference text enables editing it
        /// inside the positioning control.
        /// </summary>
        private void Canvas_JobLayoutInner_Circumference_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // If DataContext is not an arranger view model, the cast gives null and the
                // resulting exception is reported by the catch below.
                if (e.ClickCount > 1)
                {
                    (this.DataContext as arrangerVM).EditCanvasCircumferenceInsidePosCtrlAllowed = true;
                } 
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        /// Only a triple click (ClickCount of 3 or more) on the circumference input turns in-place
        /// editing off, so a double click inside the box does not.
        /// </summary>
        private void Canvas_JobLayoutInner_CircumferenceInput_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ClickCount > 2)
                {
                    (this.DataContext as arrangerVM).EditCanvasCircumferenceInsidePosCtrlAllowed = false;
                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        #endregion

        #region Length Text Event Handling

        /// <summary>
        /// A double click on the length text enables in-place length editing, in the same way as
        /// the circumference handler.
        /// </summary>
        private void Canvas_JobLayoutInner_Length_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ClickCount > 1)
                {
                    (this.DataContext as arrangerVM).EditCanvasLengthInsidePosCtrlAllowed = true;
                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        /// A triple click on the length input turns in-place length editing off again.
        /// </summary>
        private void Canvas_JobLayoutInner_LengthInput_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ClickCount > 2)
                {
                    (this.DataContext as arrangerVM).EditCanvasLengthInsidePosCtrlAllowed = false;
                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        #endregion

        #region PopupHandling
        /// <summary>
        /// Supplies a single custom placement for the canvas popup. It ignores the given point and
        /// uses the current mouse position relative to the scroll viewer.
        /// </summary>
        private CustomPopupPlacement[] place_popup(Size popupSize, Size targetSize, Point p)
        {
            Point pAbsolute = Mouse.GetPosition(this.ScrollView_JobLayout);
            // Scaling is done only when the popup has a real, non-zero size. NaN, which WPF uses
            // for an unset size, falls through to the raw mouse position.
            if (this.m_CanvasPopup.Width != 0 && this.m_CanvasPopup.Height != 0 &&
               !double.IsNaN(this.m_CanvasPopup.Width) && !double.IsNaN(this.m_CanvasPopup.Height))
            {
                // The mouse position is scaled by the ratio of the actual popup size to its set
                // size, then shifted by half the popup size to centre it. With a set width of 200,
                // an actual width of 300 and mouse X at 400, the result is 400 × 1.5 − 150 = 450.
                p.X = pAbsolute.X * (popupSize.Width / this.m_CanvasPopup.Width) - popupSize.Width / 2;
                p.Y = pAbsolute.Y * (popupSize.Height / this.m_CanvasPopup.Height) - popupSize.Height / 2;
            }
            else
            {
                p.X = pAbsolute.X;
                p.Y = pAbsolute.Y;
            }


            // PopupPrimaryAxis.None gives WPF no preferred axis for moving the popup back onto the
            // screen.
            var popcp = new System.Windows.Controls.Primitives.CustomPopupPlacement(p, PopupPrimaryAxis.None);
            return new System.Windows.Controls.Primitives.CustomPopupPlacement[]{popcp};
        }
        #endregion

        #region Remarks
        /// <summary>
        /// Setting Handled stops the rest of the routing for mouse moves over the remarks, so later
        /// handlers on the route do not process them.
        /// </summary>
        private void Remarks_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Switch off event bubbling here
            e.Handled = true;
        }
        #endregion Remarks

        #region Touch event handling

        #region Touch Down event handling

        /// <summary>
        /// First capture the down event and calculate where in the AreaCanvas the touch is. 
        /// Then remember what shape is being touched. 
        /// After that the general Down handling takes over as if mouse down had happened.
        /// </summary>
        private void Canvas_JobLayoutInner_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            // Besides running Down, a touch on an empty area opens the popup and, when
            // manipulation is enabled, starts a one-second timer whose tick goes to
            // TouchTrackingTimer.
            try
            {
                // The flag stays true until right-button up resets it, and until then that handler
                // does not open its popup.
                m_boTouchDown = true;
                Point mCntrl = e.GetTouchPoint((Canvas)sender).Position;
                // The object under the touch is marked before Down runs.
                int idx = GetCursorObjectIndex(mCntrl);
                this.MarkBindingObjects(idx);
                // The link-selection state is read before Down is called.
                bool selectLinkObject = (this.DataContext as vm.ArrangerVM).DuringSelectLinkObject;

                bool boObjectBelowCursor;
                // Down returns whether an object lies under the touch point. That result decides
                // below whether the empty-area popup may open.
                boObjectBelowCursor = Down(sender, mCntrl);
                // Down has already run at this point, so while a job or preview is active only the
                // popup and timer logic is skipped.
                if (((arrangerVM)this.DataContext).JobActive == true || ((arrangerVM)this.DataContext).OutputPreviewActive == true)
                {
                    return;
                }

                else if (this.m_CanvasPopup != null && this.m_CanvasPopup.IsOpen == true)
                {
                    // A touch while the popup is open only closes it and does not start a new
                    // popup or timer.
                    this.ClosePopup();
                    
                }
                else
                {

                    // The popup and timer are used only for a touch on an empty area, and not
                    // while a link object is being picked.
                    if (boObjectBelowCursor == false && selectLinkObject == false)
                    {

                        // is popup open? then close it and return
                        if (this.m_CanvasPopup != null && this.m_CanvasPopup.IsOpen == true)
                        {
                            this.ClosePopup();
                        }
                        else
                        {

                            // ignore manipulators touch
                            if (this.InlayRectTracker_TopLeft.IsMouseOver == false &&
                                this.InlayRectTracker_HeightTop.IsMouseOver == false &&
                                this.InlayRectTracker_TopRight.IsMouseOver == false &&
                                this.InlayRectTracker_WidthLeft.IsMouseOver == false &&
                                this.InlayRectTracker_Move.IsMouseOver == false &&
                                this.InlayRectTracker_WidthRight.IsMouseOver == false &&
                                this.InlayRectTracker_BottomLeft.IsMouseOver == false &&
                                this.InlayRectTracker_HeightBottom.IsMouseOver == false &&
                                this.InlayRectTracker_BottomRight.IsMouseOver == false)
                            {
                                // The flag is set before the popup opens so that touch up knows it
                                // has cleanup to do.
                                this.m_boTouchPopupTimerInstalled = true;
                                // The popup opens only when none of the nine inlay tracker handles
                                // is under the pointer, so dragging a handle does not open it.
                                this.OpenPopup(mCntrl);
                            }

                            if (IsObjectManipulationEnabled == true)
                            {
                                // Any earlier timer is stopped before it is replaced, so its tick
                                // cannot fire after this touch.
                                if (m_PopupTimer != null)
                                {
                                    m_PopupTimer.Stop();
                                }

                                m_PopupTimer = null;
                                m_PopupTimer = new DispatcherTimer();
                                m_PopupTimer.Tick += new EventHandler(TouchTrackingTimer);
                                // The interval is 1000 ms, so TouchTrackingTimer runs one second
                                // after the touch unless touch up stops the timer first.
                                m_PopupTimer.Interval = new TimeSpan(0, 0, 0, 0, 1000); // wait 1 second
                                // Calling Stop before Start makes sure the full interval runs from
                                // this moment.
                                m_PopupTimer.Stop();
                                m_PopupTimer.Start();
                                m_boTouchPopupTimerInstalled = true;
                            }
                            else
                            {
                                // Without manipulation there is no timer, so the flag is cleared
                                // and touch up skips the timer cleanup.
                                m_boTouchPopupTimerInstalled = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        #endregion

        #region Touch Up event handling
        private void Canvas_JobLayoutInner_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            try
            {
                // When a timer was installed it is stopped and dropped, the hover index is reset
                // to −1, and the rect tracker is redrawn for the current selection.
                if (m_boTouchPopupTimerInstalled == true)
                {
                    if (m_PopupTimer != null)
                    {
                        m_PopupTimer.Stop();
                    }
                    m_PopupTimer = null;
                    m_boTouchPopupTimerInstalled = false;

                    m_inCurrentObjectBelowMovingMouse = -1;
                    this.UpdateRectTracker(this.CurrentSelectedObject);

                    // if still hovering the selected object then display rect tracker and set 
                    if (this.CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
                    {
                        this.UpdateInlayRectTracker(this.CurrentSelectedObject);
                    }
                }

                // A DragCompleted event is raised on the thumb that was being manipulated, so its
                // drag-completed handlers run as if a mouse drag had ended. The changes are (1, 1)
                // and it is marked as not canceled.
                if (this.m_ManipulationThumb != null && true == this.IsObjectManipulationEnabled)
                {
                    DragCompletedEventArgs e1 = new DragCompletedEventArgs(1, 1, false);
                    e1.RoutedEvent = Thumb.DragCompletedEvent;
                    this.m_ManipulationThumb.RaiseEvent(e1);
                }
                // The thumb reference is cleared even when manipulation is disabled, so a later
                // touch up never raises a stale completion.
                this.m_ManipulationThumb = null;

                // This is the same fetch-capture release as the left-button-up handler, so touch
                // ends a fetch in the same way.
                if (this.EnableFetching || this.FetchingForTextOrMarkingObject == true)
                {
                    if (this.m_FetchHelper.IsFetchingStarted())
                    {
                        this.Canvas_JobLayout.ReleaseMouseCapture();
                    }
                }

                // The shared Up routine receives the sender here, while the left-button handler
                // passes the inner canvas.
                this.Up(sender);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        #endregion

        #region Touch Move event handling
        private void Canvas_JobLayoutInner_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            try
            {
                // A touch move only feeds the fetch helper with the canvas-relative position.
                // Panning and zooming by touch go through the manipulation events instead.
                TouchPoint tp = e.GetTouchPoint((Canvas)sender);
                this.m_FetchHelper.MouseMove(tp.Position);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        #endregion

        #endregion Touch event handling

        #region key event handling

        /// <summary>
        /// Delete removes the current object through the view model, and Escape cancels linking and
        /// fetch selection. Both are ignored while a job or preview is active.
        /// </summary>
        private void ScrollView_JobLayoutInner_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (this.DataContext is arrangerVM == true)
            {
                if (((arrangerVM)this.DataContext).JobActive == true || ((arrangerVM)this.DataContext).OutputPreviewActive == true)
                {
                    return;
                }
            }
            if (e.Key == System.Windows.Input.Key.Delete)
            {
                if (this.DataContext is arrangerVM == true)
                {
                    ((arrangerVM)this.DataContext).RemoveObjectByUser(CurrentSelectedObject);
                    // Focus goes back to the canvas after removing an object, so later key presses
                    // still reach these handlers.
                    Canvas_JobLayoutInner.Focus();
                }
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                if (this.DataContext is arrangerVM == true)
                {
                    ((arrangerVM)this.DataContext).AbortLinkObjectAndFetchSelection();
                }
            }
        }

        /// <summary>
        /// Tab and Shift+Tab cycle the current object with wrap-around. Ctrl+A, Ctrl+C and Ctrl+V
        /// select all, copy and duplicate. Shift and Ctrl refresh the cursor and trackers.
        /// </summary>
        private void Canvas_JobLayoutInner_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift && e.Key == Key.Tab)
            {
                if (this.DataContext is arrangerVM == true && this.m_EngrObjList.Count > 0)
                {
                    // Stepping back from index 0 or below wraps to the last object. With 5
                    // objects, index 0 becomes 4.
                    if (((arrangerVM)this.DataContext).CurSelObjListIdx <= 0)
                    {
                        ((arrangerVM)this.DataContext).CurSelObjListIdx = m_EngrObjList.Count - 1;
                    }
                    else
                    {
                        ((arrangerVM)this.DataContext).CurSelObjListIdx = ((arrangerVM)this.DataContext).CurSelObjListIdx - 1;
                    }
                    // The key is marked handled only when there is an object to step to. With an
                    // empty list, Shift+Tab is left for normal focus navigation.
                    e.Handled = true;
                    return;
                }
            }
            else if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
                && e.Key == Key.A && ((arrangerVM)this.DataContext).JobActive == false && ((arrangerVM)this.DataContext).OutputPreviewActive == false)
            {
                ((arrangerVM)this.DataContext).ArrangerIndexForDuplicate = -1;
                ((arrangerVM)this.DataContext).AddAllMultiSelectedObjListIdx();
                // Select-all also clears the stored copy index, so Ctrl+V does nothing until a new
                // Ctrl+C.
                e.Handled = true;
                return;
            }
            else if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
                && e.Key == Key.C && ((arrangerVM)this.DataContext).JobActive == false && ((arrangerVM)this.DataContext).OutputPreviewActive == false)
            {
                // Copy only records the arranger index of the current object, and a value of −1
                // means nothing is selected. The duplicate is created on paste.
                if(CurrentSelectedObject != -1)
                    ((arrangerVM)this.DataContext).ArrangerIndexForDuplicate = (int) m_EngrObjList[CurrentSelectedObject].ArrangerIdx;
                e.Handled = true;
                return;
            }
            else if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
                && e.Key == Key.V && ((arrangerVM)this.DataContext).JobActive == false && ((arrangerVM)this.DataContext).OutputPreviewActive == false)
            {
                // The stored index is not cleared after pasting, so each further Ctrl+V makes
                // another duplicate of the same object.
                if (((arrangerVM)this.DataContext).ArrangerIndexForDuplicate != -1)
                {
                    ((arrangerVM)this.DataContext).DuplicateObjectFromArrangerIndex(((arrangerVM)this.DataContext).ArrangerIndexForDuplicate);
                    Canvas_JobLayoutInner.Focus();
                }
                e.Handled = true;
                return;
            }
            else if (e.Key == System.Windows.Input.Key.Tab)
            {
                if (this.DataContext is arrangerVM == true && this.m_EngrObjList.Count > 0)
                {
                    ((arrangerVM)this.DataContext).CurSelObjListIdx = (((arrangerVM)this.DataContext).CurSelObjListIdx + 1) % m_EngrObjList.Count;
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key == System.Windows.Input.Key.LeftShift || e.Key == System.Windows.Input.Key.RightShift
                    || e.Key == System.Windows.Input.Key.LeftCtrl || e.Key == System.Windows.Input.Key.RightCtrl)
            {
                // Pressing Shift or Ctrl redraws the cursor and the hover tracker so they match
                // the new modifier state. The inlay tracker is redrawn only when the hovered
                // object is the current one.
                this.DisplayMouseCursor();
                this.UpdateRectTracker(m_inCurrentObjectBelowMovingMouse);
                if (m_inCurrentObjectBelowMovingMouse == this.CurrentSelectedObject)
                {
                    this.UpdateInlayRectTracker(this.CurrentSelectedObject);
                }

                e.Handled = true;
            }
        }

        private void Canvas_JobLayoutInner_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.LeftShift || e.Key == System.Windows.Input.Key.RightShift
                    || e.Key == System.Windows.Input.Key.LeftCtrl || e.Key == System.Windows.Input.Key.RightCtrl)
            {
                // Releasing Shift or Ctrl repeats the refresh so the display returns to its
                // unmodified look. Unlike key down, the event is not marked handled.
                this.DisplayMouseCursor();
                this.UpdateRectTracker(m_inCurrentObjectBelowMovingMouse);
                if (m_inCurrentObjectBelowMovingMouse == this.CurrentSelectedObject)
                {
                    this.UpdateInlayRectTracker(this.CurrentSelectedObject);
                }
            }
        }

        #endregion key event handling

        #region Manipulation Handling

        #region Manipulation event handling
        private void Canvas_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // Only the inner canvas takes part in manipulation. Events from other senders are left
            // unhandled.
            if (sender == this.Canvas_JobLayoutInner)
            {
                this.m_boManipulationCanceled = false;
                // The outer canvas is the manipulation container, so the deltas and the origin are
                // measured relative to it.
                e.ManipulationContainer = this.Canvas_JobLayout;
                // Single-touch is enabled, so one finger pans and a pinch scales.
                e.IsSingleTouchEnabled = true;
                e.Mode = ManipulationModes.TranslateX 
                    | ManipulationModes.TranslateY
                    | ManipulationModes.Scale;
                this.m_boIsTouchManipulation = true;
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Each delta multiplies the zoom by the X scale of the gesture and moves the scroll
        /// offsets. The zoom is kept between c_dbMinZoom and c_dbMaxZoom.
        /// </summary>
        private void Canvas_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            if (sender == this.Canvas_JobLayoutInner)
            {
                try
                {
                    // A canceled manipulation is stopped on its next delta.
                    if (this.m_boManipulationCanceled == true)
                    {
                        e.Handled = true;
                        e.Cancel();
                        return;
                    }

                    ScrollViewer scrollHost = this.ScrollView_JobLayout;

                    Matrix m = new Matrix(this.Zoom, 0, 0, this.Zoom, 0, 0);
                    // Only the X component of the scale is used, for both axes, so zoom stays
                    // uniform.
                    m.Scale(e.DeltaManipulation.Scale.X, e.DeltaManipulation.Scale.X);

                    if (e.DeltaManipulation.Scale.X != this.c_dbMinZoom)
                    {
                        if (m.M11 <= this.c_dbMaxZoom && m.M11 >= this.c_dbMinZoom)
                        {
                            // The offset is scaled around the manipulation origin and then shifted
                            // by the translation. With an offset of 100, an origin of 50, a scale
                            // of 1.1 and a translation of 5, the result is 150 × 1.1 − 50 − 5 =
                            // 110.
                            scrollHost.ScrollToHorizontalOffset((scrollHost.HorizontalOffset + e.ManipulationOrigin.X) * e.DeltaManipulation.Scale.X - e.ManipulationOrigin.X - e.DeltaManipulation.Translation.X);
                            scrollHost.ScrollToVerticalOffset((scrollHost.VerticalOffset + e.ManipulationOrigin.Y) * e.DeltaManipulation.Scale.X - e.ManipulationOrigin.Y - e.DeltaManipulation.Translation.Y);
                        }
                        else
                        {
                            // When the new zoom would leave the range, only the translation is
                            // applied, so the view pans without rescaling its offsets.
                            scrollHost.ScrollToHorizontalOffset(scrollHost.HorizontalOffset - e.DeltaManipulation.Translation.X);
                            scrollHost.ScrollToVerticalOffset(scrollHost.VerticalOffset - e.DeltaManipulation.Translation.Y);
                        }
                    }
                    else
                    {
                        scrollHost.ScrollToHorizontalOffset(scrollHost.HorizontalOffset - e.DeltaManipulation.Translation.X);
                        scrollHost.ScrollToVerticalOffset(scrollHost.VerticalOffset - e.DeltaManipulation.Translation.Y);
                    }

                    // Update Zoom
                    if (m.M11 < this.c_dbMaxZoom && m.M11 > this.c_dbMinZoom)
                    {
                        // A zoom strictly inside the range is taken over as it is.
                        this.Zoom = m.M11;
                    }
                    else if (m.M11 >= this.c_dbMaxZoom && this.Zoom < this.c_dbMaxZoom)
                    {
                        // The first delta that reaches or passes the maximum clamps the zoom to
                        // it. Later deltas leave it unchanged because Zoom is no longer below the
                        // maximum.
                        this.Zoom = this.c_dbMaxZoom;
                    }
                    else if (m.M11 <= this.c_dbMinZoom && this.Zoom > this.c_dbMinZoom)
                    {
                        m = new Matrix();
                        m.Scale(this.c_dbMinZoom, this.c_dbMinZoom);
                        // An identity matrix scaled by c_dbMinZoom has M11 equal to c_dbMinZoom,
                        // so this clamps the zoom to the minimum.
                        this.Zoom = m.M11;
                    }
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }

                // The delta is marked handled even after a reported exception, so it does not
                // route any further.
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void Canvas_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            if (sender == this.Canvas_JobLayoutInner)
            {
                // The touch-manipulation flag is cleared before the try, so it resets even if
                // refreshing the objects fails.
                this.m_boIsTouchManipulation = false;
                try
                {
                    // Each object overview is refreshed only when the total scale differs from
                    // c_dbMinZoom on either axis.
                    if (e.TotalManipulation.Scale.X != this.c_dbMinZoom || e.TotalManipulation.Scale.Y != this.c_dbMinZoom)
                    {
                        foreach (vm.EngravableObjectViewRecord evrI in this.m_EngrObjList)
                        {
                            evrI.UpdateObjectOverview(false, true);
                        }
                    }

                    // Commands re-query their CanExecute state through the dispatcher after the
                    // gesture, as after a wheel zoom.
                    this.m_dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void Canvas_InertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {
            if (sender == this.Canvas_JobLayoutInner)
            {
                // WPF reads these decelerations in device-independent units per millisecond
                // squared. Expansion uses a value 100 times smaller than translation, so an
                // inertial pinch slows far more gently than a fling.
                e.TranslationBehavior.DesiredDeceleration = 0.00096;
                e.ExpansionBehavior.DesiredDeceleration = 0.0000096;
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }
        #endregion Manipulation event handling
        #endregion Manipulation Handling
    }
}
