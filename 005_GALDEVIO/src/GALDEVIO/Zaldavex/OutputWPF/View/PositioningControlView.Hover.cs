/*
 * Drives mouse and touch interaction on the job layout canvas: the remove-all command, the delayed
 * tooltips, the tracker handles, canvas panning and the start of drag operations. Tooltips go
 * through two phases that share the m_ToolTipTimer field. PreviewMouseMove stores text or an
 * empty-space value and starts a 600 ms timer. Its tick, ToolTipOpenTimer, opens the tooltip and
 * starts a 3500 ms timer whose tick, ToolTipCloseTimer, closes it. Mouse leave and most move
 * branches stop that field and close the tooltip, which cancels whichever phase is pending. Left
 * button down resets the drag state that PreviewMouseMove later reads to decide when a drag
 * begins.
 */
using Microsoft.Win32;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	/// <summary>
	/// Interaction logic for PositioningControlView.xaml
	/// </summary>
	public partial class PositioningControlView : UserControl, ISelectionFetchingCB, INotifyPropertyChanged
	{
		#region Commands


		/// <summary>
		/// The RelayCommand is created on first access and cached in m_removeAll, so bindings
		/// always get the same instance. Its CanExecute reads CanRemoveAll.
		/// </summary>
		public ICommand RemoveAllCommand
		{
			get
			{
				if (m_removeAll == null)
				{
					m_removeAll = new RelayCommand
					(
						() => RemoveAll(),
						() => CanRemoveAll
					);
				}
				return m_removeAll;
			}
		}

		/// <summary>
		/// CanRemoveAll is checked again here because the command can be run directly without going
		/// through CanExecute. Nothing happens when DataContext is not an ArrangerVM.
		/// </summary>
		void RemoveAll()
		{
			if (CanRemoveAll && DataContext is ArrangerVM)
			{
				((ArrangerVM)DataContext).RemoveJob(true);
			}
		}


		/// <summary>
		/// This is false both when the view list has not been assigned and when it is empty.
		/// </summary>
		bool CanRemoveAll
		{
			get
			{
				if (m_EngrObjList == null)
					return false;
				return m_EngrObjList.Count > 0;
			}
		}
		#endregion

		/// <summary>
		/// Tick handler for the 600 ms delay timer. It stops and drops the timer so it fires only
		/// once, and closes any tooltip still open. It then builds a fresh tooltip at the mouse
		/// point and starts the 3500 ms timer that closes it again.
		/// </summary>
		void ToolTipOpenTimer(object sender, EventArgs e)
		{
			if (m_ToolTipTimer != null)
			{
				m_ToolTipTimer.Stop();
			}
			m_ToolTipTimer = null;
			
			if (m_EmptySpaceORRemarksTooltip != null)
			{
				m_EmptySpaceORRemarksTooltip.IsOpen = false;
				Canvas_JobLayoutInner.ToolTip = null;
				m_EmptySpaceORRemarksTooltip = null;
			}
			// A remarks or skip-block text takes precedence. When m_strToolTipText is null or
			// empty, the formatted empty-space value in m_dbEmptySpace is shown instead. The
			// return below only triggers if that formatted text is also empty.
			string strTooltip = string.IsNullOrEmpty(m_strToolTipText) ? string.Format(OutputWPF.Resources.Strings.String_EmptySpaceMM, m_dbEmptySpace) : m_strToolTipText;
			if (string.IsNullOrEmpty(strTooltip))
				return;

			if (m_EmptySpaceORRemarksTooltip == null)
			{
				m_EmptySpaceORRemarksTooltip = new System.Windows.Controls.ToolTip();
				// The tooltip is positioned at the mouse point relative to the scroll viewer but
				// attached to the inner canvas. Because of this, clearing
				// Canvas_JobLayoutInner.ToolTip in the other handlers detaches it.
				m_EmptySpaceORRemarksTooltip.PlacementTarget = ScrollView_JobLayout;
				m_EmptySpaceORRemarksTooltip.Placement = PlacementMode.MousePoint;
				Canvas_JobLayoutInner.ToolTip = m_EmptySpaceORRemarksTooltip;
			}
			m_EmptySpaceORRemarksTooltip.Content = strTooltip;
			// The offsets of 10 units in each direction keep the tooltip to the right of and below
			// the pointer rather than under it.
			m_EmptySpaceORRemarksTooltip.HorizontalOffset = 10;
			m_EmptySpaceORRemarksTooltip.VerticalOffset = 10;
			m_EmptySpaceORRemarksTooltip.IsOpen = true;

			// The close timer reuses m_ToolTipTimer. Code elsewhere that stops this field
			// therefore also cancels the automatic close, and that code closes the tooltip itself.
			// An interval of 3500 ms shows the tooltip for 3.5 seconds.
			m_ToolTipTimer = new DispatcherTimer();
			m_ToolTipTimer.Tick += new EventHandler(ToolTipCloseTimer);
			m_ToolTipTimer.Interval = new TimeSpan(0, 0, 0, 0, 3500);
			m_ToolTipTimer.Stop();
			m_ToolTipTimer.Start();
		}
		/// <summary>
		/// Tick handler for the 3500 ms timer. It runs once, closes the tooltip and drops both the
		/// field and the canvas ToolTip, so the next ToolTipOpenTimer starts from nothing.
		/// </summary>
		void ToolTipCloseTimer(object sender, EventArgs e)
		{
			if (m_ToolTipTimer != null)
			{
				m_ToolTipTimer.Stop();
			}
			m_ToolTipTimer = null;
			
			if (m_EmptySpaceORRemarksTooltip != null)
			{
				m_EmptySpaceORRemarksTooltip.IsOpen = false;
			}
			Canvas_JobLayoutInner.ToolTip = null;
			m_EmptySpaceORRemarksTooltip = null;
		}

		/// <summary>
		/// One-shot tick handler for m_PopupTimer. It clears m_boTouchPopupTimerInstalled and
		/// closes the popup. When manipulation is enabled, it refreshes the trackers and raises
		/// DragStarted with offset 0,0 on the thumb under the pointer. That thumb's DragStarted
		/// handlers then run as if the user had started dragging it.
		/// </summary>
		void TouchTrackingTimer(object sender, EventArgs e)
		{
			if (m_PopupTimer != null)
			{
				m_PopupTimer.Stop();
			}
			m_PopupTimer = null;
			m_boTouchPopupTimerInstalled = false;
			ClosePopup();


			if (IsObjectManipulationEnabled)
			{
				UpdateRectTracker(CurrentSelectedObject);
				// The inlay tracker is refreshed only when the selected object is also the hovered
				// one, which is the same condition GetTrackingThumb uses for inlay thumbs.
				if (CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
				{ //update Inlay tracker
					UpdateInlayRectTracker(CurrentSelectedObject);
				}
				// m_ManipulationThumb is overwritten on every tick, with null when no thumb is
				// under the pointer.
				m_ManipulationThumb = GetTrackingThumb();
				if (m_ManipulationThumb != null)
				{
					var eventArgs = new DragStartedEventArgs(0, 0);
					eventArgs.RoutedEvent = Thumb.DragStartedEvent;
					m_ManipulationThumb.RaiseEvent(eventArgs);
				}
			}


		}

		/// <summary>
		/// Returns the first tracker thumb under the mouse, or null. The nine inlay thumbs are
		/// checked before the nine outer ones, and only when the selected object is the one being
		/// hovered. Where an inlay thumb overlaps an outer thumb, the inlay thumb therefore wins.
		/// </summary>
		Thumb GetTrackingThumb()
		{
			if (IsInsideControl(InlayRectTracker_TopLeft) && CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
				return InlayRectTracker_TopLeft;
			if (IsInsideControl(InlayRectTracker_HeightTop) && CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
				return InlayRectTracker_HeightTop;
			if (IsInsideControl(InlayRectTracker_TopRight) && CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
				return InlayRectTracker_TopRight;

			if (IsInsideControl(InlayRectTracker_WidthLeft) && CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
				return InlayRectTracker_WidthLeft;
			if (IsInsideControl(InlayRectTracker_Move) && CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
				return InlayRectTracker_Move;
			if (IsInsideControl(InlayRectTracker_WidthRight) && CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
				return InlayRectTracker_WidthRight;

			if (IsInsideControl(InlayRectTracker_BottomLeft) && CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
				return InlayRectTracker_BottomLeft;
			if (IsInsideControl(InlayRectTracker_HeightBottom) && CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
				return InlayRectTracker_HeightBottom;
			if (IsInsideControl(InlayRectTracker_BottomRight) && CurrentSelectedObject == m_inCurrentObjectBelowMovingMouse)
				return InlayRectTracker_BottomRight;



			if (IsInsideControl(RectTracker_TopLeft))
				return RectTracker_TopLeft;
			if (IsInsideControl(RectTracker_HeightTop))
				return RectTracker_HeightTop;
			if (IsInsideControl(RectTracker_TopRight))
				return RectTracker_TopRight;

			if (IsInsideControl(RectTracker_WidthLeft))
				return RectTracker_WidthLeft;
			if (IsInsideControl(RectTracker_Move))
				return RectTracker_Move;
			if (IsInsideControl(RectTracker_WidthRight))
				return RectTracker_WidthRight;

			if (IsInsideControl(RectTracker_BottomLeft))
				return RectTracker_BottomLeft;
			if (IsInsideControl(RectTracker_HeightBottom))
				return RectTracker_HeightBottom;
			if (IsInsideControl(RectTracker_BottomRight))
				return RectTracker_BottomRight;


			return null;
		}
		/// <summary>
		/// In WPF, IsMouseOver is true when the pointer is over the element or any of its visual
		/// children, so no coordinate hit-test is done here. u_Element must not be null.
		/// </summary>
		bool IsInsideControl(Control u_Element)
		{
			return u_Element.IsMouseOver;
		}

		/// <summary>
		/// Does nothing while a job is active. Otherwise it resets the hovered index to -1 so the
		/// next move rebuilds the tracker, keeps the canvas popup open while the pointer is inside,
		/// and focuses the inner canvas. Any exception is shown in the error dialog instead of
		/// propagating.
		/// </summary>
		void Canvas_JobLayout_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			try
			{
				if (IsJobActive) return;
				if ((DataContext as ArrangerVM).IsSmartGUI)
				{
					Animations.StopAndStartAnimation(this, "FadeOutZoomButtons", "FadeInZoomButtons");
				}
				m_inCurrentObjectBelowMovingMouse = -1;
				if (m_CanvasPopup != null)
				{
					m_CanvasPopup.StaysOpen = true;
				}
				Canvas_JobLayoutInner.Focus();
			}
			catch (Exception E) { ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(E)); }
		}

		/// <summary>
		/// Cancels a pending tooltip phase and clears all tooltip state. It also removes the cursor
		/// override, fades out the smart-GUI zoom buttons, lets the popup close and clears the
		/// binding marks by passing -1.
		/// </summary>
		void Canvas_JobLayout_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			try
			{
				if (m_ToolTipTimer != null)
				{
					m_ToolTipTimer.Stop();
					m_ToolTipTimer = null;
				}
				m_dbEmptySpace = 0;
				m_strToolTipText = null;
				if (m_EmptySpaceORRemarksTooltip != null)
				{
					m_EmptySpaceORRemarksTooltip.IsOpen = false;
				}
				Canvas_JobLayoutInner.ToolTip = null;
				m_EmptySpaceORRemarksTooltip = null;
				
				// Mouse.OverrideCursor applies to the whole application. It has to be cleared
				// here, or a hand or cross cursor set during a move would stay after the pointer
				// leaves.
				System.Windows.Input.Mouse.OverrideCursor = null;
				if ((DataContext as ArrangerVM).IsSmartGUI)
				{
					Animations.StopAndStartAnimation(this, "FadeInZoomButtons", "FadeOutZoomButtons");
				}
				m_inCurrentObjectBelowMovingMouse = -1;
				if (m_CanvasPopup != null)
				{
					m_CanvasPopup.StaysOpen = false;
				}

				MarkBindingObjects(-1);

			}
			catch (Exception E) { ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(E)); }
		}

		/// <summary>
		/// Handles each mouse move in a fixed priority order, and most branches return early. The
		/// order is: panning, fetching, no-selection handling, Shift position display, hover
		/// tracker and binding marks, remarks arrows, drag start, endless-mode empty-space tooltip,
		/// and finally the skip-block tooltip.
		/// </summary>
		void Canvas_JobLayout_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			try
			{
				// Canvas content coordinates are compared directly with LengthMm and
				// CircumferenceMm below. The screen coordinates are only used for the drag
				// threshold.
				Point ptPositionInContent = e.MouseDevice.GetPosition(Canvas_JobLayoutInner);
				Point ptScreenCoordinates = Canvas_JobLayoutInner.PointToScreen(ptPositionInContent);
				// Panning needs m_boMoveCanvasAllowed, the right button and Ctrl. The new offset
				// is the stored content offset plus how far the pointer has moved back from
				// m_ptCanvasMoveStart. For example, an offset of 100, a start X of 300 and a
				// current X of 250 scroll to 150.
				if (m_boMoveCanvasAllowed && e.MouseDevice.RightButton == MouseButtonState.Pressed && (System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
				{ //move canvas
					CanvasScrollViewer scrollViewer;
					scrollViewer = ScrollView_JobLayout;
					Point ptScroll = e.MouseDevice.GetPosition(ScrollView_JobLayout);
					scrollViewer.ScrollToHorizontalOffset(m_ptContentOffset.X + m_ptCanvasMoveStart.X - ptScroll.X);
					scrollViewer.ScrollToVerticalOffset(m_ptContentOffset.Y + m_ptCanvasMoveStart.Y - ptScroll.Y);
					Mouse.OverrideCursor = Cursors.Hand;
					return;
				}

				// While fetching, the point is clamped into the usable area before it is passed to
				// m_FetchHelper. For example, with LengthMm 500 and screen offsets 20 and 30, X is
				// held to 20..470, so X 490 becomes 470. The return skips all hover and tooltip
				// logic.
				if (EnableFetching)
				{
					double l = (DataContext as ArrangerVM).ScreenOffset_Left;
					double t = 0;
					double r = LengthMm - (DataContext as ArrangerVM).ScreenOffset_Right;
					double b = CircumferenceMm;
					if (ptPositionInContent.X < l)
						ptPositionInContent.X = l;
					if (ptPositionInContent.Y < t)
						ptPositionInContent.Y = t;
					if (ptPositionInContent.X > r)
						ptPositionInContent.X = r;
					if (ptPositionInContent.Y > b)
						ptPositionInContent.Y = b;
					if (FetchingForTextOrMarkingObject)
					{
						// For text or marking fetching, the No cursor appears over any object and
						// the default cursor elsewhere.
						Canvas_ItemsControl.Cursor = GetCursorObjectIndex(ptPositionInContent) == -1 ? null : Cursors.No;
					}
					else
					{
						Canvas_ItemsControl.Cursor = m_FetchCursor;
					}
					m_FetchHelper.MouseMove(ptPositionInContent);
					return;
				}
				// Without a selected object, only the tooltip reset and the Shift position display
				// run. Trackers, remarks, drag start and the empty-space and skip-block tooltips
				// are all skipped by this return.
				if (CurrentSelectedObject < 0)
				{
					if (m_ToolTipTimer != null)
					{
						m_ToolTipTimer.Stop();
					}
					m_ToolTipTimer = null;
					m_dbEmptySpace = 0;
					if (m_EmptySpaceORRemarksTooltip != null)
					{
						m_EmptySpaceORRemarksTooltip.IsOpen = false;
					}
					m_strToolTipText = null;
					Canvas_JobLayoutInner.ToolTip = null;
					m_EmptySpaceORRemarksTooltip = null;

					// Only Shift held alone counts here. Shift+Ctrl is left for the drag-and-copy
					// check further down.
					if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift 
						&& (System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control
						&& (System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Alt) != ModifierKeys.Alt)
					{
						Mouse.OverrideCursor = DisplayCurrentPosition(ptPositionInContent) ? Cursors.Cross : null;
						return;

					}
					// The cursor override is cleared only when the position popup was showing, so
					// a cursor set by another branch survives.
					if (ShowActualPositionPopup)
					{
						System.Windows.Input.Mouse.OverrideCursor = null;
					}
					ShowActualPositionPopup = false;

					return;
				}
				
				if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift && (System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control && (System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Alt) != ModifierKeys.Alt)
				{
					Mouse.OverrideCursor = DisplayCurrentPosition(ptPositionInContent) ? Cursors.Cross : null;
					return;
				}
				if (ShowActualPositionPopup)
				{
					System.Windows.Input.Mouse.OverrideCursor = null;
				}
				ShowActualPositionPopup = false;

				// A negative index is treated as no object under the cursor.
				int nPotentialCursorObjectIndex = GetCursorObjectIndex(ptPositionInContent);
				// The tracker moves only while the left button is up and no object is being
				// dragged, and only when the pointer reaches a different object. Moving onto empty
				// space keeps the last hovered index.
				if ((e.MouseDevice.LeftButton != MouseButtonState.Pressed) && !m_boInsideDraggingObject)
				{
					// left mouse button not pressed
					if (nPotentialCursorObjectIndex >= 0 && nPotentialCursorObjectIndex != m_inCurrentObjectBelowMovingMouse)
					{
						m_inCurrentObjectBelowMovingMouse = nPotentialCursorObjectIndex;
						UpdateRectTracker(nPotentialCursorObjectIndex);
						if (nPotentialCursorObjectIndex == CurrentSelectedObject)
						{
							UpdateInlayRectTracker(CurrentSelectedObject);
						}
					}
					DisplayMouseCursor();
				}
				MarkBindingObjects(nPotentialCursorObjectIndex);

				// Hit-tests the remarks arrows of objects that contain the point and have remarks.
				// A hit shows the remarks text, marks the event handled and returns, which skips
				// the drag start and the other tooltips.
				foreach (EngravableObjectViewRecord ROW in m_EngrObjList)
				{
					if (ptPositionInContent.X >= ROW.X && ptPositionInContent.X <= ROW.X + ROW.Width 
						&& ptPositionInContent.Y >= ROW.Y && ptPositionInContent.Y <= ROW.Y + ROW.Height && ROW.RemarksAvailable)
					{
						FrameworkElement element = Canvas_ItemsControl.ItemContainerGenerator.ContainerFromItem(ROW) as FrameworkElement;
						if (element !=null && element is ContentPresenter)
						{
							foreach (Polygon polygonRemarksArrow in TreeHelper.FindVisualChildrenOfType<Polygon>((element as ContentPresenter), "Remarks_Polygon"))
							{ //polygon is for arrow on remarks 
								if (polygonRemarksArrow != null && polygonRemarksArrow.Points != null && polygonRemarksArrow.Points.Count > 2)
								{
									Point ptInside = e.MouseDevice.GetPosition(polygonRemarksArrow);
									// Points[0] and Points[2] are taken as opposite corners of the
									// arrow's bounds, in the polygon's own coordinates. Rect
									// orders them, so either point can be the smaller one.
									Rect rect = new Rect(polygonRemarksArrow.Points[0], polygonRemarksArrow.Points[2]);
									if (ptInside.X >= rect.Left && ptInside.X <= rect.Right && ptInside.Y >= rect.Top && ptInside.Y <= rect.Bottom)
									{
										m_dbEmptySpace = 0;
										m_strToolTipText = ROW.Remarks;
										Point ptScreen = e.MouseDevice.GetPosition(ScrollView_JobLayout);
										// The 600 ms delay restarts only when the pointer has
										// really moved since it was last scheduled. The tooltip
										// therefore appears once the pointer rests, and any
										// further movement closes it and starts the delay again.
										if (m_ptToolTipRefPoint != ptScreen)
										{ //new tooltip position
											m_ptToolTipRefPoint = ptScreen;

											if (m_ToolTipTimer != null)
											{
												m_ToolTipTimer.Stop();
											}
											m_ToolTipTimer = null;
											if (m_EmptySpaceORRemarksTooltip != null)
											{
												m_EmptySpaceORRemarksTooltip.IsOpen = false;
											}
											Canvas_JobLayoutInner.ToolTip = null;
											m_EmptySpaceORRemarksTooltip = null;
											
											m_ToolTipTimer = new DispatcherTimer();
											m_ToolTipTimer.Tick += new EventHandler(ToolTipOpenTimer);
											m_ToolTipTimer.Interval = new TimeSpan(0, 0, 0, 0, 600);
											m_ToolTipTimer.Stop();
											m_ToolTipTimer.Start();
										}
										e.Handled = true;
										return;
									}
								}
							}
						}
					}
				}
				// A drag starts once the pointer moves more than 4 screen units on either axis.
				// For example, from (100,100) to (103,105) the Y difference is 5. While the start
				// point is NaN, as left button down sets it, both differences are NaN, the
				// comparisons are false and no drag starts.
				if ((!m_boIsDragging && m_boIsMouseOverItemAndDraggingAllowed) && e.LeftButton == MouseButtonState.Pressed)
				{
					if (Math.Abs(m_ptDragStartScreenCoordinates.X - ptScreenCoordinates.X) > 4 || Math.Abs(m_ptDragStartScreenCoordinates.Y - ptScreenCoordinates.Y) > 4)
					{ //start dragging
						// Ctrl alone or Ctrl+Shift both pass the check below, so a drag only
						// starts while Ctrl is held. The object is selected before DoDragDrop,
						// which blocks until the drop ends. Setting m_boIsDragging first stops a
						// second drag from starting in the meantime.
						bool boDragAndCopyEnabled = ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift && (System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);
						bool boDragToDuplicateEnabled = ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);
						object objDragedSource = GetObjectBelowCursor(ptPositionInContent);
						if ((boDragAndCopyEnabled || boDragToDuplicateEnabled) && objDragedSource != null)
						{
							(DataContext as ArrangerVM).ArrangerIndexForDuplicate = -1;
							CurrentSelectedObject = (objDragedSource as EngravableObjectViewRecord).ListIdx;
							if (objDragedSource != null && (objDragedSource as EngravableObjectViewRecord).IsVisibleInList)
							{
								m_boIsDragging = true;
								DragDrop.DoDragDrop(Canvas_JobLayoutInner, objDragedSource, DragDropEffects.Link);
							}
						}

					}
				}

				m_strToolTipText = null;
				// In endless mode a tooltip shows the free length before the object to the right
				// of the pointer. int.MaxValue means no such object exists in that row, and -1
				// means no tooltip, including when the list is empty.
				if (IsEndless && DataContext is ArrangerVM)
				{
					int nIndexBefore = m_EngrObjList.Count == 0 ? -1 : int.MaxValue; //insert at start, if cursor is before first object.
					// These bounds use the axis offsets rather than the screen offsets used while
					// fetching.
					if (ptPositionInContent.X < (DataContext as ArrangerVM).GetDeviceSettingsVM.GetAxisParameters.Offset_Left 
						|| ptPositionInContent.X > LengthMm - (DataContext as ArrangerVM).GetDeviceSettingsVM.GetAxisParameters.Offset_Right
						|| ptPositionInContent.Y < 0 || ptPositionInContent.Y > CircumferenceMm)
					{
						if (m_ToolTipTimer != null)
						{
							m_ToolTipTimer.Stop();
						}
						m_ToolTipTimer = null;
						m_dbEmptySpace = 0;
						m_strToolTipText = null;
						if (m_EmptySpaceORRemarksTooltip != null)
						{
							m_EmptySpaceORRemarksTooltip.IsOpen = false;
						}
						Canvas_JobLayoutInner.ToolTip = null;
						m_EmptySpaceORRemarksTooltip = null;
					}
					else
					{
						// A point inside any object cancels the tooltip. Otherwise the nearest
						// object to the right whose vertical span holds the point is chosen. Its
						// ListIdx is then used directly as an index into m_EngrObjList.
						double dbDistanceBefore = Double.MaxValue;
						foreach (EngravableObjectViewRecord ROW in m_EngrObjList)
						{
							if (ptPositionInContent.X >= ROW.X && ptPositionInContent.X <= ROW.X + ROW.Width && ptPositionInContent.Y >= ROW.Y && ptPositionInContent.Y <= ROW.Y + ROW.Height)
							{ //inside object: no insertion
								nIndexBefore = -1;
								break;
							}
							else if (ptPositionInContent.X < ROW.X && dbDistanceBefore > ROW.X - ptPositionInContent.X && ptPositionInContent.Y >= ROW.Y && ptPositionInContent.Y <= ROW.Y + ROW.Height)
							{ //find object with smallest distance to mouse before it
								dbDistanceBefore = (ROW.X - ptPositionInContent.X);
								nIndexBefore = ROW.ListIdx;
							}
						}
						if (nIndexBefore != -1)
						{
							double dbEmptySpace = 0;
							double dbPreObjectPos = 0;
							// Gaps use the output StartX and Width, not the view X and Width. For
							// example, with Offset_Left 10, object 0 at 25 with width 40 and
							// object 1 at 80: index 1 gives 80-65=15 and index 0 gives 25-10=15.
							// With LengthMm 500, Offset_Right 20 and the last list entry at 400
							// with width 50, the last gap is 30.
							if (nIndexBefore == int.MaxValue)
							{ //last object
								dbPreObjectPos = m_EngrObjList[m_EngrObjList.Count - 1].GetOutputParameter.StartX + m_EngrObjList[m_EngrObjList.Count - 1].GetOutputParameter.Width;
								dbEmptySpace = LengthMm - (DataContext as ArrangerVM).GetDeviceSettingsVM.GetAxisParameters.Offset_Right - dbPreObjectPos;
							}
							else
							{
								dbPreObjectPos = (DataContext as ArrangerVM).GetDeviceSettingsVM.GetAxisParameters.Offset_Left;
								dbEmptySpace = m_EngrObjList[nIndexBefore].GetOutputParameter.StartX - (DataContext as ArrangerVM).GetDeviceSettingsVM.GetAxisParameters.Offset_Left;
								if (nIndexBefore > 0)
								{
									dbPreObjectPos = m_EngrObjList[nIndexBefore - 1].GetOutputParameter.StartX + m_EngrObjList[nIndexBefore - 1].GetOutputParameter.Width;
									dbEmptySpace = m_EngrObjList[nIndexBefore].GetOutputParameter.StartX - (m_EngrObjList[nIndexBefore - 1].GetOutputParameter.StartX + m_EngrObjList[nIndexBefore - 1].GetOutputParameter.Width);
								}
							}
							// Only a positive gap is shown, so touching or overlapping objects
							// clear the tooltip. m_strToolTipText was cleared above, so
							// ToolTipOpenTimer falls back to m_dbEmptySpace.
							if (dbEmptySpace > 0)
							{ //display value and open tooltip
								Point ptScreen = e.MouseDevice.GetPosition(ScrollView_JobLayout);
								m_dbEmptySpace = dbEmptySpace;
								if (m_ptToolTipRefPoint != ptScreen)
								{ //new tooltip position
									m_ptToolTipRefPoint = ptScreen;

									if (m_ToolTipTimer != null)
									{
										m_ToolTipTimer.Stop();
									}
									m_ToolTipTimer = null;
									if (m_EmptySpaceORRemarksTooltip != null)
									{
										m_EmptySpaceORRemarksTooltip.IsOpen = false;
									}
									Canvas_JobLayoutInner.ToolTip = null;
									m_EmptySpaceORRemarksTooltip = null;

									m_ToolTipTimer = new DispatcherTimer();
									m_ToolTipTimer.Tick += new EventHandler(ToolTipOpenTimer);
									m_ToolTipTimer.Interval = new TimeSpan(0, 0, 0, 0, 600);
									m_ToolTipTimer.Stop();
									m_ToolTipTimer.Start();
								}
							}
							else
							{
								if (m_ToolTipTimer != null)
								{
									m_ToolTipTimer.Stop();
								}
								m_ToolTipTimer = null;
								m_dbEmptySpace = 0;
								if (m_EmptySpaceORRemarksTooltip != null)
								{
									m_EmptySpaceORRemarksTooltip.IsOpen = false;
								}
								Canvas_JobLayoutInner.ToolTip = null;
								m_EmptySpaceORRemarksTooltip = null;
							}
						}
						else
						{
							if (m_ToolTipTimer != null)
							{
								m_ToolTipTimer.Stop();
							}
							m_ToolTipTimer = null;
							m_dbEmptySpace = 0;
							if (m_EmptySpaceORRemarksTooltip != null)
							{
								m_EmptySpaceORRemarksTooltip.IsOpen = false;
							}
							Canvas_JobLayoutInner.ToolTip = null;
							m_EmptySpaceORRemarksTooltip = null;
						}
					}
				}
				else
				{
					if (m_ToolTipTimer != null)
					{
						m_ToolTipTimer.Stop();
					}
					m_ToolTipTimer = null;
					m_dbEmptySpace = 0;
					if (m_EmptySpaceORRemarksTooltip != null)
					{
						m_EmptySpaceORRemarksTooltip.IsOpen = false;
					}
					Canvas_JobLayoutInner.ToolTip = null;
					m_EmptySpaceORRemarksTooltip = null;
				}
			    m_strToolTipText = null;
                // This step runs after the endless-mode step. When SkipFullBlocksValid is true and
                // the pointer is not on a skip block, the branch below cancels any empty-space
                // tooltip that was just scheduled.
                if ((DataContext as ArrangerVM).SkipFullBlocksValid)
                {
					int nBlockIdx = -1; 
                    foreach (EngravableObjectViewRecord ROW in m_EngrObjList)
                    {
						if (ptPositionInContent.X >= ROW.X && ptPositionInContent.X <= ROW.X + ROW.Width && ptPositionInContent.Y >= ROW.Y && ptPositionInContent.Y <= ROW.Y + ROW.Height)
						{
							nBlockIdx = ROW.ListIdx;
							break;
						}
					}
					bool boIsSkipped = false;
					double dbSkipWidth = Double.NaN;
					double dbBlockWidth = 0;
					if(nBlockIdx != -1)
					{
						// Only skip blocks whose StartX lies within the hovered object's X span
						// are counted, even if another block extends into the object. For example,
						// with the object at 100 and width 200, blocks at 120 (width 30) and 250
						// (width 20), and the cursor at 130, the skip width is 30 and the total is
						// 50.
						foreach (ArrangerVM.SkipWidth SKIPBLOCK in (DataContext as ArrangerVM).SkipFullBlocks)
						{ //all skip blocks
							if (SKIPBLOCK.StartX < m_EngrObjList[nBlockIdx].X || SKIPBLOCK.StartX > m_EngrObjList[nBlockIdx].X + m_EngrObjList[nBlockIdx].Width)
								continue;
							if (ptPositionInContent.X >= SKIPBLOCK.StartX && ptPositionInContent.X <= SKIPBLOCK.StartX + SKIPBLOCK.Width)
							{
								boIsSkipped = true;
								dbSkipWidth = SKIPBLOCK.Width;
							}
							if(SKIPBLOCK.StartX >= m_EngrObjList[nBlockIdx].X && SKIPBLOCK.StartX <= m_EngrObjList[nBlockIdx].X + m_EngrObjList[nBlockIdx].Width)
								dbBlockWidth += SKIPBLOCK.Width;
						}
					}
					if(!boIsSkipped || Double.IsNaN(dbSkipWidth))
					{
						if (m_ToolTipTimer != null)
						{
							m_ToolTipTimer.Stop();
						}
						m_ToolTipTimer = null;
						m_dbEmptySpace = 0;
						m_strToolTipText = null;
						if (m_EmptySpaceORRemarksTooltip != null)
						{
							m_EmptySpaceORRemarksTooltip.IsOpen = false;
						}
						Canvas_JobLayoutInner.ToolTip = null;
						m_EmptySpaceORRemarksTooltip = null;
					}
					else
					{
						// If several counted blocks contain the cursor X, the width of the last
						// one in SkipFullBlocks is shown.
						m_strToolTipText = string.Format(OutputWPF.Resources.Strings.String_SkipBlockWidthMM, dbSkipWidth, dbBlockWidth);
						Point ptScreen = e.MouseDevice.GetPosition(ScrollView_JobLayout);
						if (m_ptToolTipRefPoint != ptScreen)
						{ //new tooltip position
							m_ptToolTipRefPoint = ptScreen;

							if (m_ToolTipTimer != null)
							{
								m_ToolTipTimer.Stop();
							}
							m_ToolTipTimer = null;
							if (m_EmptySpaceORRemarksTooltip != null)
							{
								m_EmptySpaceORRemarksTooltip.IsOpen = false;
							}
							Canvas_JobLayoutInner.ToolTip = null;
							m_EmptySpaceORRemarksTooltip = null;

							m_ToolTipTimer = new DispatcherTimer();
							m_ToolTipTimer.Tick += new EventHandler(ToolTipOpenTimer);
							m_ToolTipTimer.Interval = new TimeSpan(0, 0, 0, 0, 600);
							m_ToolTipTimer.Stop();
							m_ToolTipTimer.Start();
						}
					}
				}
			}
			catch (Exception E) { ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(E)); }
		}

		/// <summary>
		/// Clicks on the zoom combo are ignored here. A click outside an open circumference or
		/// length editor only closes both editors and returns. Otherwise the drag state is reset,
		/// scroll-bar clicks are ignored, and Down handles the click.
		/// </summary>
		void Canvas_JobLayout_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				WPFValueList cbZoom = ScrollView_JobLayout.Template.FindName("PART_ZoomValueCombo", ScrollView_JobLayout) as WPFValueList;
				if (cbZoom != null && IsInsideControl(cbZoom))
				{ // special case: click inside the combo box for zoom
					return;
				}
				WPFDimensionField w_Circumference = DimensionField_Circumference;
				// The circumference field is checked first. If circumference editing is on and the
				// click is outside that field, both edit flags are cleared, even when the click
				// lands in the length field.
				if(w_Circumference != null && !IsInsideControl(w_Circumference))
				{
					if ((DataContext as ArrangerVM).EditCanvasCircumferenceInsidePosCtrlAllowed)
					{ 
						(DataContext as ArrangerVM).EditCanvasCircumferenceInsidePosCtrlAllowed = false;
						(DataContext as ArrangerVM).EditCanvasLengthInsidePosCtrlAllowed = false;
						return;
					}
				}
				WPFDimensionField w_Length = DimensionField_Length;
				if(w_Length != null && !IsInsideControl(w_Length))
				{
					if ((DataContext as ArrangerVM).EditCanvasLengthInsidePosCtrlAllowed)
					{
						(DataContext as ArrangerVM).EditCanvasLengthInsidePosCtrlAllowed = false;
						(DataContext as ArrangerVM).EditCanvasCircumferenceInsidePosCtrlAllowed = false;
						return;					
					}				
				}

				
				
				m_boIsDragging = false;
				m_boIsMouseOverItemAndDraggingAllowed = false;
				// NaN start coordinates keep PreviewMouseMove from starting a drag until new start
				// coordinates are stored.
				m_ptDragStartScreenCoordinates.X = Double.NaN;
				m_ptDragStartScreenCoordinates.Y = Double.NaN;
				ScrollBar HorizontalBar = ScrollView_JobLayout.Template.FindName("PART_HorizontalScrollBar", ScrollView_JobLayout) as ScrollBar;
				ScrollBar VerticalBar = ScrollView_JobLayout.Template.FindName("PART_VerticalScrollBar", ScrollView_JobLayout) as ScrollBar;
				if ((
					VerticalBar != null && VerticalBar.IsVisible && VerticalBar.IsMouseOver)
					|| (HorizontalBar != null && HorizontalBar.IsVisible && HorizontalBar.IsMouseOver))
				{ //check tracker, but not if inside scroll bar area
					return;
				}
				Point ptPositionInContent = e.MouseDevice.GetPosition(Canvas_JobLayoutInner);
				Down(Canvas_JobLayoutInner, ptPositionInContent);
				// After Down, the canvas captures the mouse once fetching has started, so moves
				// outside the canvas still reach it.
				if (EnableFetching || FetchingForTextOrMarkingObject)
				{
					if (m_FetchHelper.IsFetchingStarted())
					{
						Canvas_JobLayout.CaptureMouse();
					}
				}
				m_boTouchDown = false;
			}
			catch (Exception E) { ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(E)); }
		}



		}
	}
