using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// The members of PositioningControlView that none of its other pieces holds: hit tests, the
    /// press/release of the pointer, the trackers, the scale and the layers drawn over the objects.
    /// Canvas_JobLayoutInner is in mm; the trackers and marks are placed in mm on it.
    /// </summary>
    public partial class PositioningControlView
    {
        /// <summary>Size of a tracker handle on the screen in pixels.</summary>
        private const double c_dbThumbSizePx = 8;

        private bool m_boExchangeButtonCanBeShown;

        /// <summary>The exchange-file button is offered for one selected file object while nothing runs.</summary>
        public bool ExchangeButtonCanBeShown
        {
            get { return m_boExchangeButtonCanBeShown; }
            private set
            {
                if (m_boExchangeButtonCanBeShown != value)
                {
                    m_boExchangeButtonCanBeShown = value;
                    OnPropertyChanged("ExchangeButtonCanBeShown");
                }
            }
        }

        #region ISelectionFetchingCB
        public void FetchingStarted()
        {
            CurrentFetchedObject = -1;
            Rectangle_Fetch.Visibility = Visibility.Visible;
        }

        public void FetchingFinished(int u_inEngrObjIdx)
        {
            // The object the fetch began on and the rectangle drawn (in mm) go to the bound view model,
            // the object first: the rectangle's arrival renders the preview of that object.
            CurrentFetchedObject = u_inEngrObjIdx;
            FetchRectangleMm = new Rect(Canvas.GetLeft(Rectangle_Fetch), Canvas.GetTop(Rectangle_Fetch), Rectangle_Fetch.Width, Rectangle_Fetch.Height);
            Rectangle_Fetch.Visibility = Visibility.Hidden;
        }
        #endregion

        #region Hit tests
        private bool IsValidObjectIndex(int u_inIdx)
        {
            return m_EngrObjList != null && u_inIdx >= 0 && u_inIdx < m_EngrObjList.Count;
        }

        /// <summary>The object under the point (mm), the first in the list on overlap; null if none.</summary>
        private EngravableObjectViewRecord GetObjectBelowCursor(Point u_ptPosition)
        {
            if (m_EngrObjList == null)
                return null;
            foreach (EngravableObjectViewRecord rec in m_EngrObjList)
            {
                if (u_ptPosition.X >= rec.X && u_ptPosition.X <= rec.X + rec.Width &&
                    u_ptPosition.Y >= rec.Y && u_ptPosition.Y <= rec.Y + rec.Height)
                    return rec;
            }
            return null;
        }

        /// <summary>The list index of the object under the point (mm); -1 if none.</summary>
        private int GetCursorObjectIndex(Point u_ptPosition)
        {
            EngravableObjectViewRecord rec = GetObjectBelowCursor(u_ptPosition);
            return rec != null ? rec.ListIdx : -1;
        }
        #endregion

        #region Pointer press and release
        /// <summary>
        /// Press on the canvas: starts a fetch while fetching is on, else selects the object under the
        /// point (Ctrl adds it to or removes it from a multi-selection; during link selection it becomes
        /// the link object). Returns whether an object lies under the point.
        /// </summary>
        private bool Down(object u_Sender, Point u_ptPosition)
        {
            ArrangerVM arrangerVM = DataContext as ArrangerVM;
            int inIdx = GetCursorObjectIndex(u_ptPosition);

            if (EnableFetching || FetchingForTextOrMarkingObject)
            {
                // Fetching for a text or marking object must start on empty space.
                if (!(FetchingForTextOrMarkingObject && inIdx != -1))
                    m_FetchHelper.LButtonDown(u_ptPosition, inIdx);
                return inIdx != -1;
            }

            if (inIdx == -1 || arrangerVM == null)
                return false;

            if (arrangerVM.DuringSelectLinkObject)
            {
                arrangerVM.SelectLinkObject(inIdx);
                return true;
            }

            if (arrangerVM.JobActive || arrangerVM.OutputPreviewActive)
                return true;

            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control &&
                (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
            {
                arrangerVM.AddRemoveMultiSelectedObjListIdx(inIdx);
            }
            else if (inIdx != CurrentSelectedObject)
            {
                CurrentSelectedObject = inIdx;
            }
            return true;
        }

        /// <summary>Release on the canvas: ends a running fetch.</summary>
        private void Up(object u_Sender)
        {
            if (EnableFetching || FetchingForTextOrMarkingObject)
                m_FetchHelper.LButtonUp();
        }
        #endregion

        #region Trackers
        /// <summary>Puts the object tracker on the object u_inIdx (mm, rounded edges); hides it without one.</summary>
        private void UpdateRectTracker(int u_inIdx)
        {
            if (!IsValidObjectIndex(u_inIdx) || EnableFetching || FetchingForTextOrMarkingObject)
            {
                RectTracker.Visibility = Visibility.Hidden;
                return;
            }
            EngravableObjectViewRecord rec = m_EngrObjList[u_inIdx];
            double crLeft = Math.Round(rec.X, MidpointRounding.AwayFromZero);
            double crTop = Math.Round(rec.Y, MidpointRounding.AwayFromZero);
            Canvas.SetLeft(RectTracker, crLeft);
            Canvas.SetTop(RectTracker, crTop);
            RectTracker.Width = Math.Max(1, Math.Round(rec.X + rec.Width, MidpointRounding.AwayFromZero) - crLeft);
            RectTracker.Height = Math.Max(1, Math.Round(rec.Y + rec.Height, MidpointRounding.AwayFromZero) - crTop);
            RectTracker.Visibility = Visibility.Visible;
            UpdateRectTrackerGrid(u_inIdx);
        }

        /// <summary>Keeps the handles of the object tracker at a fixed screen size whatever the zoom.</summary>
        private void UpdateRectTrackerGrid(int u_inIdx)
        {
            SetThumbSizes(RectTracker);
        }

        /// <summary>Puts the inlay tracker on the current inlay object of the selected object u_inIdx.</summary>
        private void UpdateInlayRectTracker(int u_inIdx)
        {
            CInlayObjectParameterProperties inlay = (IsValidObjectIndex(u_inIdx) && u_inIdx == CurrentSelectedObject && !EnableFetching)
                ? m_EngrObjList[u_inIdx].GetCurrentInlayParameter : null;
            if (inlay == null || !m_EngrObjList[u_inIdx].IsInlayObjectAvailable)
            {
                InlayRectTracker.Visibility = Visibility.Hidden;
                return;
            }
            Canvas.SetLeft(InlayRectTracker, Math.Round(inlay.StartX, MidpointRounding.AwayFromZero));
            Canvas.SetTop(InlayRectTracker, Math.Round(inlay.StartY, MidpointRounding.AwayFromZero));
            InlayRectTracker.Width = Math.Max(1, Math.Round(inlay.Width, MidpointRounding.AwayFromZero));
            InlayRectTracker.Height = Math.Max(1, Math.Round(inlay.Height, MidpointRounding.AwayFromZero));
            InlayRectTracker.Visibility = Visibility.Visible;
            UpdateInlayRectTrackerGrid(u_inIdx);
        }

        private void UpdateInlayRectTrackerGrid(int u_inIdx)
        {
            SetThumbSizes(InlayRectTracker);
        }

        private void SetThumbSizes(Panel u_Tracker)
        {
            double dbSize = c_dbThumbSizePx / Math.Max(ZoomScale, 0.0001);
            foreach (Thumb thumb in u_Tracker.Children.OfType<Thumb>())
            {
                if (thumb.Name.EndsWith("_Move"))
                    continue;
                thumb.Width = dbSize;
                thumb.Height = dbSize;
            }
        }
        #endregion

        #region Scale, scroll bars, rendering
        /// <summary>Pixels per mm at zoom 1: the whole print form fits the visible area.</summary>
        private void UpdateScale()
        {
            double dbScale = 1;
            if (LengthMm > 0 && CircumferenceMm > 0 && CanvasActualWidth > 0 && CanvasActualHeight > 0)
                dbScale = Math.Min(CanvasActualWidth / LengthMm, CanvasActualHeight / CircumferenceMm);
            if (dbScale != m_dbScaleToMM)
            {
                m_dbScaleToMM = dbScale;
                PositioningScaling = dbScale;
                OnPropertyChanged("Scale");
                OnPropertyChanged("ZoomScale");
                UpdateRectTrackerGrid(CurrentSelectedObject);
                UpdateInlayRectTrackerGrid(CurrentSelectedObject);
            }
        }

        /// <summary>Scroll bars only while zoomed in.</summary>
        private void UpdateScrollbarVisibility()
        {
            ScrollBarVisibility eVisibility = (Zoom > 1) ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden;
            ScrollView_JobLayout.HorizontalScrollBarVisibility = eVisibility;
            ScrollView_JobLayout.VerticalScrollBarVisibility = eVisibility;
        }

        /// <summary>Object previews are scaled smoothly at zoom 1 and fast while zoomed in.</summary>
        private void CheckForRenderAnimation()
        {
            RenderOptions.SetBitmapScalingMode(Canvas_ItemsControl, (Zoom > 1) ? BitmapScalingMode.LowQuality : BitmapScalingMode.HighQuality);
        }

        /// <summary>After the print form size changed: the marks drawn in mm follow.</summary>
        private void CanvasAreaChanged()
        {
            UpdateRectTracker(CurrentSelectedObject);
            UpdateInlayRectTracker(CurrentSelectedObject);
            UpdateHeadPosition();
            UpdateWarningRect();
            UpdateEmptySpaceRect();
            UpdateScrollbarVisibility();
        }

        /// <summary>The analysed 3D layer is shown while the print form analysis is valid and has a preview.</summary>
        private void Update3DAnalyze()
        {
            DisplayAnalyzed3DLayer = Is3DPrintformValid && Analyze3DPreview != null;
        }
        #endregion

        #region Marks over the objects
        private void UpdateHeadPosition()
        {
            Line_HeadPosition.Stroke = HeadPositionColor ?? Brushes.Red;
            Line_HeadDistance.Stroke = Line_HeadPosition.Stroke;
            bool boShow = HeadPositionMm >= 0 && HeadPositionMm <= LengthMm;
            Line_HeadPosition.X1 = Line_HeadPosition.X2 = HeadPositionMm;
            Line_HeadPosition.Visibility = boShow ? Visibility.Visible : Visibility.Hidden;
            Line_HeadDistance.X1 = Line_HeadDistance.X2 = HeadPositionMm + HeadDistanceMm;
            Line_HeadDistance.Visibility = (boShow && HeadDistanceMm != 0) ? Visibility.Visible : Visibility.Hidden;
        }

        private static void PlaceRect(Rectangle u_Rectangle, Rect u_rMM)
        {
            if (u_rMM.IsEmpty || u_rMM.Width <= 0 || u_rMM.Height <= 0)
            {
                u_Rectangle.Visibility = Visibility.Hidden;
                return;
            }
            Canvas.SetLeft(u_Rectangle, u_rMM.X);
            Canvas.SetTop(u_Rectangle, u_rMM.Y);
            u_Rectangle.Width = u_rMM.Width;
            u_Rectangle.Height = u_rMM.Height;
            u_Rectangle.Visibility = Visibility.Visible;
        }

        private void UpdateWarningRect()
        {
            PlaceRect(Rectangle_Warning, ShowWarningRect);
        }

        private void UpdateEmptySpaceRect()
        {
            PlaceRect(Rectangle_EmptySpace, ShowEmptySpaceRect);
        }

        /// <summary>
        /// Shows the mm position under the pointer (Shift held); true when the point lies on the print form.
        /// </summary>
        private bool DisplayCurrentPosition(Point u_ptPosition)
        {
            bool boInside = u_ptPosition.X >= 0 && u_ptPosition.Y >= 0 && u_ptPosition.X <= LengthMm && u_ptPosition.Y <= CircumferenceMm;
            if (boInside)
                ActualPosition = string.Format("X: {0:F1}  Y: {1:F1}", u_ptPosition.X, u_ptPosition.Y);
            ShowActualPositionPopup = boInside;
            return boInside;
        }

        /// <summary>The cursor over the objects: locked while objects can't be moved, copy/duplicate with Ctrl.</summary>
        private void DisplayMouseCursor()
        {
            if (EnableFetching || FetchingForTextOrMarkingObject)
                return;
            if (!IsValidObjectIndex(m_inCurrentObjectBelowMovingMouse))
                Canvas_ItemsControl.Cursor = null;
            else if (!IsObjectManipulationEnabled || IsJobActive)
                Canvas_ItemsControl.Cursor = m_LockCursor;
            else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                Canvas_ItemsControl.Cursor = Cursors.Hand;
            else
                Canvas_ItemsControl.Cursor = Cursors.SizeAll;
        }

        /// <summary>Outlines the object bound (linked) to object u_inIdx; -1 clears every outline.</summary>
        private void MarkBindingObjects(int u_inIdx)
        {
            int inBoundIdx = -1;
            if (IsValidObjectIndex(u_inIdx))
            {
                EngravableObjectViewRecord rec = m_EngrObjList[u_inIdx];
                inBoundIdx = Math.Max(rec.FileObj_GetBindingIndex, Math.Max(rec.TextObj_GetBindingIndex, rec.MarkingObj_GetBindingIndex));
            }
            foreach (EngravableObjectViewRecord rec in Canvas_ItemsControl.Items)
            {
                ContentPresenter cp = Canvas_ItemsControl.ItemContainerGenerator.ContainerFromItem(rec) as ContentPresenter;
                if (cp == null)
                    continue;
                foreach (Rectangle rect in TreeHelper.FindVisualChildrenOfType<Rectangle>(cp, "Object_Rectangle"))
                {
                    bool boMarked = (inBoundIdx != -1 && rec.ListIdx == inBoundIdx);
                    rect.Stroke = boMarked ? Brushes.Orange : Brushes.Gray;
                    rect.StrokeThickness = boMarked ? 1 : 0.2;
                }
            }
        }

        /// <summary>Marks the objects bound to the selected object.</summary>
        private void SearchForBindings(int u_inIdx)
        {
            MarkBindingObjects(u_inIdx);
        }

        private void UpdateExchangeButtonCanBeShown()
        {
            ArrangerVM arrangerVM = DataContext as ArrangerVM;
            ExchangeButtonCanBeShown = arrangerVM != null && !IsJobActive && !EnableFetching && IsValidObjectIndex(CurrentSelectedObject)
                && m_EngrObjList[CurrentSelectedObject].IsFileObject && !arrangerVM.IsObjListIdxMultiSelected;
        }
        #endregion
    }
}
