/*
 * Code-behind for a WPF page that shows the arranger's object list next to a job display row, an
 * output preview and a details tab whose sub-page is kept consistent with the selected object. The
 * constructor takes the view models from the main window and binds them to named controls. After
 * that, handlers mostly read and write ArrangerVM state, such as the current index,
 * multi-selection, drag-and-drop moves and copies, and popup indices, rather than changing the
 * list themselves. Mouse, touch and keyboard handlers on the list share a drag start point and two
 * drag flags; every button-down or touch-down resets them before a move handler may start a drag.
 * Navigation callbacks register a details-links callback with ArrangerVM and later unregister it,
 * and calls to that callback from other threads are marshalled onto the UI dispatcher.
 */
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Windows.Navigation;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GALDEVIO.ModernUI.Presentation;
using System.Windows.Media.Media3D;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public partial class DetailsPage : Page, INotifyPropertyChanged, GALDEVIO.ModernUI.Windows.IContent
    {
        /// <summary>
        /// Must run on the UI thread. The dispatcher captured here is the one that later handlers
        /// compare against or post work to.
        /// </summary>
        public DetailsPage()
        {
            // Requires Application.Current.MainWindow to be an OutputWPFDlg. Otherwise the as cast
            // gives null and the next line throws.
            GALDEVIO.Zaldavex.OutputWPF.OutputWPFDlg OutWPFDlg = Application.Current.MainWindow as GALDEVIO.Zaldavex.OutputWPF.OutputWPFDlg;

            // Both view models are kept in fields for the page's lifetime. The device view model
            // is only handed to the mode buttons and is not stored.
            m_ArrangerVM = OutWPFDlg.GetArrangerVM();
            m_DeviceSettingsVM = OutWPFDlg.GetDeviceSettingsVM();
            // Dispatcher.CurrentDispatcher belongs to the constructing thread;
            // OnCheckAndSetValidSelectedSource and ListBox_Drop rely on this being the UI thread's
            // dispatcher.
            m_UIThreadDispatcher = Dispatcher.CurrentDispatcher;

            // The named controls used below exist only after InitializeComponent has loaded the
            // XAML.
            InitializeComponent();

            // The job display row binds to this page's JobDisplayHeight, while the rest of the
            // page and the positioning grid bind to ArrangerVM.
            JobDisplayRowDef.DataContext = this;
            Page_Details.DataContext = m_ArrangerVM;
            PositioningControl_Grid.DataContext = m_ArrangerVM;
            Button_Endless.DataContext = OutWPFDlg.GetDeviceVM();
            Button_Finite.DataContext = OutWPFDlg.GetDeviceVM();
            Button_IR.DataContext = OutWPFDlg.GetDeviceSettingsVM();
            Button_UV.DataContext = OutWPFDlg.GetDeviceSettingsVM();

            // In the job editor, or when not in the smart GUI, the job display starts at 29
            // percent of the main window height; for example, a 690 pixel window gives about 200
            // pixels. The backing field is written directly, so the setter's snapping is skipped,
            // and the last height, the notification and the view model are kept in step by hand.
            if ((m_ArrangerVM.IsJobEditor == true) || (m_ArrangerVM.IsSmartGUI == false))
            {
                m_JobDisplayHeight = new GridLength(OutWPFDlg.ActualHeight * 0.29, GridUnitType.Pixel);
                m_dbLastJobDisplayHeight = m_JobDisplayHeight.Value;
                OnPropertyChanged("JobDisplayHeight");
                m_ArrangerVM.SetJobDetailsHeight(m_dbLastJobDisplayHeight);
            }

            // Both storyboards are prepared here so that the mouse enter and leave handlers can
            // stop one and start the other.
            Animations.InitAnimation(this, "FadeInZoomButtons");
            Animations.InitAnimation(this, "FadeOutZoomButtons");
        }

        /// <summary>
        /// Signature used to pass CheckAndSetValidSelectedSource through Dispatcher.Invoke with its
        /// four arguments.
        /// </summary>
        private delegate void CheckAndSetValidSelectedSourceDelegate(CAMInterOpLib._EProductionPreProcessing u_eCurrentPreProcessingMode, bool u_boIsTextObj, bool u_boInlayObjectAvailable, bool u_boIsMultiSelected);

        /// <summary>
        /// Callback handed to ArrangerVM in OnNavigatedTo, so it may be called off the UI thread.
        /// On the UI thread it runs CheckAndSetValidSelectedSource directly; otherwise the call is
        /// marshalled and the caller waits.
        /// </summary>
        private void OnCheckAndSetValidSelectedSource(CAMInterOpLib._EProductionPreProcessing u_eCurrentPreProcessingMode, bool u_boIsTextObj, bool u_boInlayObjectAvailable, bool u_boIsMultiSelected)
        {
            if (m_UIThreadDispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                // Dispatcher.Invoke is synchronous, so the calling thread blocks until the tab has
                // been updated on the UI thread.
                m_UIThreadDispatcher.Invoke(new CheckAndSetValidSelectedSourceDelegate(this.CheckAndSetValidSelectedSource), u_eCurrentPreProcessingMode, u_boIsTextObj, u_boInlayObjectAvailable, u_boIsMultiSelected);
            }
            else
            {
                CheckAndSetValidSelectedSource(u_eCurrentPreProcessingMode, u_boIsTextObj, u_boInlayObjectAvailable, u_boIsMultiSelected);
            }
        }

        /// <summary>
        /// Moves the details tab away from a sub-page that does not fit the current object. Each
        /// block looks for the link whose sub-page matches and whose Source is the tab's current
        /// SelectedSource. If it finds one, it switches SelectedSource to the Source of the first
        /// link with the replacement sub-page and stops. The blocks run in order, and each reads
        /// the SelectedSource an earlier block may have changed, so one call can redirect the tab
        /// twice. If no replacement link exists, the selection stays as it is.
        /// </summary>
        private void CheckAndSetValidSelectedSource(CAMInterOpLib._EProductionPreProcessing u_eCurrentPreProcessingMode, bool u_boIsTextObj, bool u_boInlayObjectAvailable, bool u_boIsMultiSelected)
        {
            // The link collection is a resource from the page's XAML, and FindResource throws if
            // the key is missing.
            GALDEVIO.ModernUI.Presentation.LinkCollection DetailLinks = this.FindResource("AvailableDetailsLinks") as GALDEVIO.ModernUI.Presentation.LinkCollection;

            // In rasterize mode, a tab showing vector properties is switched to rasterize
            // properties.
            if (u_eCurrentPreProcessingMode == CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize)
            {
                foreach (GALDEVIO.ModernUI.Presentation.Link SLink in DetailLinks)
                {
                    if ((SLink.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_VectorProperties) &&
                        (SLink.Source == Details_Tab.SelectedSource))
                    {
                        foreach (GALDEVIO.ModernUI.Presentation.Link SLink2 in DetailLinks)
                        {
                            if (SLink2.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_RasterizeProperties)
                            {
                                Details_Tab.SelectedSource = SLink2.Source;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            else if (u_eCurrentPreProcessingMode == CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_DotGenerate)
            {
                // In dot generation mode it is the reverse: rasterize properties are swapped for
                // vector properties.
                foreach (GALDEVIO.ModernUI.Presentation.Link SLink in DetailLinks)
                {
                    if ((SLink.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_RasterizeProperties) &&
                        (SLink.Source == Details_Tab.SelectedSource))
                    {
                        foreach (GALDEVIO.ModernUI.Presentation.Link SLink2 in DetailLinks)
                        {
                            if (SLink2.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_VectorProperties)
                            {
                                Details_Tab.SelectedSource = SLink2.Source;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            else if (u_eCurrentPreProcessingMode == CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Unknown)
            {
                // With an unknown mode neither vector nor rasterize properties apply, so either of
                // them falls back to base properties.
                foreach (GALDEVIO.ModernUI.Presentation.Link SLink in DetailLinks)
                {
                    if (((SLink.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_VectorProperties) ||
                         (SLink.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_RasterizeProperties))
                        && (SLink.Source == Details_Tab.SelectedSource))
                    {
                        foreach (GALDEVIO.ModernUI.Presentation.Link SLink2 in DetailLinks)
                        {
                            if (SLink2.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_BaseProperties)
                            {
                                Details_Tab.SelectedSource = SLink2.Source;
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            // A single selected text object uses the plain text sub-page, so the multi text
            // sub-page is swapped for it.
            if (u_boIsTextObj && (u_boIsMultiSelected == false))
            {
                foreach (GALDEVIO.ModernUI.Presentation.Link SLink in DetailLinks)
                {
                    if ((SLink.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_Text_Multi) &&
                        (SLink.Source == Details_Tab.SelectedSource))
                    {
                        foreach (GALDEVIO.ModernUI.Presentation.Link SLink2 in DetailLinks)
                        {
                            if (SLink2.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_Text)
                            {
                                Details_Tab.SelectedSource = SLink2.Source;
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            // With several objects selected, neither text sub-page applies and both fall back to
            // base properties. The single-text block above never runs in this case.
            if (u_boIsMultiSelected)
            {
                foreach (GALDEVIO.ModernUI.Presentation.Link SLink in DetailLinks)
                {
                    if (((SLink.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_Text_Multi) ||
                         (SLink.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_Text))
                        && (SLink.Source == Details_Tab.SelectedSource))
                    {
                        foreach (GALDEVIO.ModernUI.Presentation.Link SLink2 in DetailLinks)
                        {
                            if (SLink2.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_BaseProperties)
                            {
                                Details_Tab.SelectedSource = SLink2.Source;
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            // Without an inlay object, and with the policy not using inlays, the multi text
            // sub-page falls back to base properties.
            if ((u_boInlayObjectAvailable == false) && (m_DeviceSettingsVM.GetPolicySettings.UseInlayObjects == false))
            {
                foreach (GALDEVIO.ModernUI.Presentation.Link SLink in DetailLinks)
                {
                    if ((SLink.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_Text_Multi) &&
                        (SLink.Source == Details_Tab.SelectedSource))
                    {
                        foreach (GALDEVIO.ModernUI.Presentation.Link SLink2 in DetailLinks)
                        {
                            if (SLink2.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_BaseProperties)
                            {
                                Details_Tab.SelectedSource = SLink2.Source;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            else if ((u_boInlayObjectAvailable == true) && (m_DeviceSettingsVM.GetPolicySettings.UseInlayObjects == true))
            {
                // When an inlay object exists and the policy uses inlays, staying on the multi
                // text sub-page turns on inlay object manipulation in the view model, and the tab
                // selection is left unchanged. When only one of the two conditions holds, neither
                // branch runs and the tab is left alone.
                foreach (GALDEVIO.ModernUI.Presentation.Link SLink in DetailLinks)
                {
                    if ((SLink.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_Text_Multi) &&
                        (SLink.Source == Details_Tab.SelectedSource))
                    {
                        if (m_ArrangerVM != null)
                        {
                            m_ArrangerVM.IsInlayObjectManipulationEnabled = true;
                        }
                        break;
                    }
                }
            }

            // Clears the focused element inside the details tab's focus scope and moves keyboard
            // focus to the object list, where ListBox_PreviewKeyDown handles Delete, Tab and the
            // Ctrl shortcuts.
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(Details_Tab), null);
            Object_ListView.Focus();
        }

        /// <summary>
        /// Bound to the job display row. The setter snaps the height: below 100 pixels the row is
        /// either held or jumps open, above that it is capped at 80 percent of the page height, and
        /// small values while shrinking collapse it to zero.
        /// </summary>
        public GridLength JobDisplayHeight
        {
            get
            {
                return m_JobDisplayHeight;
            }
            set
            {
                // Equal values return early, so no change notification or view model update is
                // raised.
                if (m_JobDisplayHeight == value)
                {
                    return;
                }
                // From a closed or small row (under 100), the height changes only when the request
                // exceeds 5 and is larger than the last request, and it then jumps straight to
                // 100. For example, from 0 with a last request of 0, a request of 8 gives 100,
                // while a request of 3 leaves the row unchanged.
                if (m_JobDisplayHeight.Value < 100)
                {
                    if ((value.Value > 5) && (value.Value > m_dbLastJobDisplayHeight))
                    {
                        m_JobDisplayHeight = new GridLength(100);
                    }
                }
                else
                {
                    // From an open row (100 or more), values at or above 80 percent of the page
                    // height are capped; for example, 700 on a 600 pixel page becomes 480.
                    if (value.Value >= (this.ActualHeight * 0.80))
                    {
                        m_JobDisplayHeight = new GridLength(this.ActualHeight * 0.80);
                    }
                    else if (value.Value >= 100)
                    {
                        // Values from 100 up to the cap are taken as they are.
                        m_JobDisplayHeight = value;
                    }
                    else if ((value.Value < 95) && (value.Value < m_dbLastJobDisplayHeight))
                    {
                        // Values under 95 that are smaller than the last request collapse the row
                        // to 0. Values from 95 up to 100, or under 95 while growing, leave the row
                        // at its current height, which gives a dead band just below 100.
                        m_JobDisplayHeight = new GridLength(0);
                    }
                }
                // The raw requested value is remembered, not the snapped one, so the next call
                // compares against what was asked for rather than the row's size. ArrangerVM also
                // receives this raw value. The notification is raised even when the row did not
                // change, so the binding reads back the snapped height.
                m_dbLastJobDisplayHeight = value.Value;
                OnPropertyChanged("JobDisplayHeight");
                m_ArrangerVM.SetJobDetailsHeight(m_dbLastJobDisplayHeight);
            }
        }

        /// <summary>
        /// Whenever the page height changes and the row is at or above 80 percent of the new
        /// height, it is clamped through the setter, so the usual notification and view model
        /// update apply.
        /// </summary>
        private void Page_Details_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.HeightChanged)
            {
                if (JobDisplayHeight.Value >= (this.ActualHeight * 0.80))
                {
                    JobDisplayHeight = new GridLength(this.ActualHeight * 0.80);
                }
            }
        }

        /// <summary>
        /// Each manipulation starts a new swipe measurement and is restricted to horizontal
        /// translation.
        /// </summary>
        private void OutputPreview_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            m_dbSwipeMove = 0;
            e.Mode = ManipulationModes.TranslateX;
        }

        /// <summary>
        /// Only rightward deltas move the preview border, so it can be pushed right but is not
        /// pulled back by a leftward swipe. m_dbSwipeMove records the border offset from before
        /// this delta. Requires the border's RenderTransform to be a TranslateTransform.
        /// </summary>
        private void OutputPreview_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            if (e.Source is FrameworkElement)
            {
                m_dbSwipeMove = (Border_OutputPreview.RenderTransform as TranslateTransform).X;
                if (e.DeltaManipulation.Translation.X > 0)
                {
                    double dbNewX = (Border_OutputPreview.RenderTransform as TranslateTransform).X;
                    dbNewX += e.DeltaManipulation.Translation.X;
                    Border_OutputPreview.RenderTransform = new TranslateTransform(dbNewX, (Border_OutputPreview.RenderTransform as TranslateTransform).Y);
                }

                // Marking the event handled stops it from reaching parent elements.
                e.Handled = true;
            }
        }

        /// <summary>
        /// If the recorded offset is no more than half the source width or 150 pixels, whichever is
        /// smaller, the border snaps back to X = 0; otherwise it stays where it is. For example,
        /// the threshold is 150 on a 400 pixel wide element and 100 on a 200 pixel wide element.
        /// </summary>
        private void OutputPreview_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            FrameworkElement SourceElement = e.Source as FrameworkElement;

            if (SourceElement != null)
            {
                if (m_dbSwipeMove <= Math.Min(SourceElement.ActualWidth / 2, 150))
                {
                    // The transform's matrix supplies the current offsets; only X is reset and Y
                    // is kept.
                    Matrix transMat = (Border_OutputPreview.RenderTransform as TranslateTransform).Value;
                    transMat.OffsetX = 0;
                    Border_OutputPreview.RenderTransform = new TranslateTransform(transMat.OffsetX, transMat.OffsetY);
                }
            }
            
            // Reset so that the next manipulation starts from zero.
            m_dbSwipeMove = 0;
        }

        /// <summary>
        /// The zoom buttons fade in only when the view model reports a valid preview bitmap.
        /// Exceptions are shown in an error dialog rather than escaping the handler.
        /// </summary>
        private void Border_OutputPreview_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_ArrangerVM.PreviewBitmapValid)
                {
                    Animations.StopAndStartAnimation(this, "FadeOutZoomButtons", "FadeInZoomButtons");
                }
            }
            catch (Exception except)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(except));
            }
        }

        /// <summary>
        /// The fade-out runs on every leave, so the buttons are hidden even if they were never
        /// shown.
        /// </summary>
        private void Border_OutputPreview_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                Animations.StopAndStartAnimation(this, "FadeInZoomButtons", "FadeOutZoomButtons");
            }
            catch (Exception except)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(except));
            }
        }

        /// <summary>
        /// Left button press on the object list. It closes the pie menu and resets the drag state,
        /// then applies a selection rule chosen by mode and modifier keys, and finally records the
        /// start point for a possible drag in ListBox_MouseMove.
        /// </summary>
        private void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBox source = (ListBox)sender;

            ClosePopup();
            m_boIsDragging = false;
            m_boIsMouseOverItemAndDraggingAllowed = false;

            // NaN marks that no start point is recorded. The distance from a NaN point has a NaN
            // length, which fails the greater-than-7 test in the move handlers.
            m_ptDragStart.X = double.NaN;
            m_ptDragStart.Y = double.NaN;

            // While a job or output preview is active, a click on an object's name text only makes
            // that object the single selection. The handler returns before a drag start point is
            // recorded, so no drag can start.
            if (m_ArrangerVM.JobActive || m_ArrangerVM.OutputPreviewActive)
            {
                // GetObjectFromListBox tests only the element directly under the cursor, so a hit
                // on a child of the named element does not count.
                if (GetObjectFromListBox(source, e.GetPosition(source), "Object_Name")) // = text.
                {
                    object data = GetDataFromListBox(source, e.GetPosition(source)) as EngravableObjectViewRecord;

                    if (data != null)
                    {
                        m_ArrangerVM.RemoveAllMultiSelectedObjListIdx();
                        m_ArrangerVM.CurSelObjListIdx = (data as EngravableObjectViewRecord).ListIdx;
                        e.Handled = true;
                    }
                }
                return;
            }


            // Ctrl+click outside the smart GUI toggles the item in the multi-selection when
            // something is already selected; otherwise the item becomes the single selection. The
            // event is marked handled in either GUI, so the list box does not apply its own
            // selection.
            if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                if (!m_ArrangerVM.IsSmartGUI)
                {
                    EngravableObjectViewRecord ItemToSelect = null;
                    object data = GetDataFromListBox(source, e.GetPosition(source)) as EngravableObjectViewRecord;
                    if (data != null)
                    {
                        ItemToSelect = data as EngravableObjectViewRecord;
                        if (m_ArrangerVM.CurSelObjListIdx != -1) // some sort of multi selection.
                        {
                            // AddRemoveMultiSelectedObjListIdx returns an index, and when that
                            // index differs from the current one, the current multi selection is
                            // moved to it.
                            int lastMultiSelected = m_ArrangerVM.AddRemoveMultiSelectedObjListIdx(ItemToSelect.ListIdx, true, true);
                            if (lastMultiSelected != m_ArrangerVM.CurSelObjListIdx)
                            {
                                m_ArrangerVM.SetMultiCurSelObjListIdx(lastMultiSelected);
                            }
                        }
                        else
                        {
                            m_ArrangerVM.CurSelObjListIdx = ItemToSelect.ListIdx;
                        }
                    }
                }
                e.Handled = true;
            }
            else if (((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift))
            {
                // Shift+click clears the multi-selection, then adds the contiguous range between
                // the current selection and the clicked item. For example, current 2 and clicked 5
                // add 2, 3, 4 and 5, and only the call for 5 passes true as the third argument.
                if (!m_ArrangerVM.IsSmartGUI)
                {
                    EngravableObjectViewRecord ItemToSelect = null;
                    object data = GetDataFromListBox(source, e.GetPosition(source)) as EngravableObjectViewRecord;
                    if (data != null)
                    {
                        ItemToSelect = data as EngravableObjectViewRecord;
                        if (m_ArrangerVM.CurSelObjListIdx != -1) // some sort of multi selection.
                        {
                            m_ArrangerVM.RemoveAllMultiSelectedObjListIdx();

                            int minIdx = Math.Min(ItemToSelect.ListIdx, m_ArrangerVM.CurSelObjListIdx);
                            int maxIdx = Math.Max(ItemToSelect.ListIdx, m_ArrangerVM.CurSelObjListIdx);
                            for (int i = minIdx; i <= maxIdx; i++)
                            {
                                m_ArrangerVM.AddRemoveMultiSelectedObjListIdx(i, false, (i == maxIdx));
                            }
                        }
                        else
                        {
                            m_ArrangerVM.CurSelObjListIdx = ItemToSelect.ListIdx;
                        }
                    }
                }
                e.Handled = true;
            }
            else
            {
                // While the view model waits for a link object to be chosen, a click on any item
                // just selects it. The handler returns without recording a drag start.
                if (m_ArrangerVM.DuringSelectLinkObject)
                {
                    object data = GetDataFromListBox(source, e.GetPosition(source)) as EngravableObjectViewRecord;

                    if (data != null)
                    {
                        m_ArrangerVM.CurSelObjListIdx = (data as EngravableObjectViewRecord).ListIdx;
                    }

                    e.Handled = true;
                    return;
                }
                else if (GetObjectFromListBox(source, e.GetPosition(source), "Object_Name")) // = text.
                {
                    // A plain click on the name text clears the multi-selection and selects the
                    // item. A click elsewhere in the row leaves e.Handled unset, so the list box's
                    // own handling still runs.
                    object data = GetDataFromListBox(source, e.GetPosition(source)) as EngravableObjectViewRecord;

                    if (data != null)
                    {
                        m_ArrangerVM.RemoveAllMultiSelectedObjListIdx();
                        m_ArrangerVM.CurSelObjListIdx = (data as EngravableObjectViewRecord).ListIdx;
                        e.Handled = true;
                    }
                }
            }

            // A drag is allowed only when the press lands on an EngravableObjectViewRecord item;
            // ListBox_MouseMove reads this flag and this point.
            m_ptDragStart = e.GetPosition(source);

            if (GetDataFromListBox(source, m_ptDragStart) is EngravableObjectViewRecord)
            {
                m_boIsMouseOverItemAndDraggingAllowed = true;
            }
        }

        /// <summary>
        /// Starts a drag once the left button is held and the pointer has moved more than 7 units
        /// from the press point. A move of (5, 5) has a length of about 7.07 and starts a drag,
        /// while (4, 5), at about 6.4, does not. m_boIsDragging prevents a second DoDragDrop for
        /// the same press.
        /// </summary>
        private void ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            if ((m_boIsDragging == false) && (m_boIsMouseOverItemAndDraggingAllowed == true) && (e.LeftButton == MouseButtonState.Pressed))
            {
                ListBox source = (ListBox)sender;
                Point ptCurrent = e.GetPosition(source);

                Vector dist = Point.Subtract(ptCurrent, m_ptDragStart);
                if (dist.Length > 7)
                {
                    object data = GetDataFromListBox(source, ptCurrent) as EngravableObjectViewRecord;
                    if (data != null)
                    {
                        // Items hidden from the list cannot be dragged.
                        if (((data as EngravableObjectViewRecord).IsVisibleInList == true))
                        {
                            // The same modifier tests are repeated by the drag-over and drop
                            // handlers, which use them to choose between copy, multi move and
                            // move.
                            bool boMultiSelection = ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);
                            bool boMultiToggleSelection = ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);

                            if (boMultiSelection || boMultiToggleSelection)
                            {
                                m_ArrangerVM.CurSelObjListIdx = (data as EngravableObjectViewRecord).ListIdx; // changing the selected item. must be done because after mouse down not changes the item to the mouse pointer item.
                            }

                            m_boIsDragging = true;
                            // DoDragDrop blocks until the drag ends; ListBox_Drop resets the drag
                            // flags when the drop lands on this list.
                            DragDrop.DoDragDrop(source, data, DragDropEffects.Link); // Moving the dragged object along the list is done on drop.
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Right button press, ignored while a job or preview is active. With Ctrl held outside the
        /// smart GUI, the visible item under the cursor becomes the multi current selection, and
        /// the list box's own handling is suppressed.
        /// </summary>
        private void ListBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (m_ArrangerVM.JobActive || m_ArrangerVM.OutputPreviewActive)
            {
                return;
            }

            ListBox source = (ListBox)sender;

            if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                if (!m_ArrangerVM.IsSmartGUI)
                {
                    EngravableObjectViewRecord ItemToSelect = null;
                    object data = GetDataFromListBox(source, e.GetPosition(source)) as EngravableObjectViewRecord;
                    if (data != null)
                    {
                        ItemToSelect = data as EngravableObjectViewRecord;
                        if (ItemToSelect.IsVisibleInList)
                        {
                            m_ArrangerVM.SetMultiCurSelObjListIdx(ItemToSelect.ListIdx);
                        }
                    }
                }
                e.Handled = true;
                return;
            }
            else
            {
                // Without Ctrl, a right click on an item that is already part of a multi-selection
                // is marked handled, so the list box does not replace the multi-selection with
                // that one item. Other right clicks fall through to the list box.
                if (!m_ArrangerVM.IsSmartGUI)
                {
                    EngravableObjectViewRecord ItemToSelect = null;
                    object data = GetDataFromListBox(source, e.GetPosition(source)) as EngravableObjectViewRecord;
                    if (data != null)
                    {
                        ItemToSelect = data as EngravableObjectViewRecord;
                        if (ItemToSelect.IsVisibleInList)
                        {
                            if ((m_ArrangerVM.IsObjListIdxMultiSelected) && (ItemToSelect.IsObjectSelected))
                            {
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The pie menu opens on right button release without Ctrl, at the click position relative
        /// to the list.
        /// </summary>
        private void ListBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (m_ArrangerVM.JobActive || m_ArrangerVM.OutputPreviewActive)
            {
                return;
            }

            ListBox source = (ListBox)sender;
            System.Windows.Point ptClick = e.GetPosition(source);

            if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
                OpenPopup(ptClick);
        }

        /// <summary>
        /// While the pointer is over the list, the popup stays open; after the pointer leaves,
        /// StaysOpen is false and a click outside the popup closes it.
        /// </summary>
        private void ListBox_MouseEnter(object sender, MouseEventArgs e)
        {
            if (m_CanvasPopup != null)
                m_CanvasPopup.StaysOpen = true;
        }

        private void ListBox_MouseLeave(object sender, MouseEventArgs e)
        {
            if (m_CanvasPopup != null)
            {
                m_CanvasPopup.StaysOpen = false;
            }
        }

        /// <summary>
        /// Left click on an item of an inlay list, ignored while a job or preview is active. Clicks
        /// on a ModernButton inside the item are left to the button. Otherwise the item under the
        /// click becomes the current selection in its own arranger view model, and outside the
        /// smart GUI the tab switches to the multi text sub-page.
        /// </summary>
        private void ListBoxInlayItems_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (m_ArrangerVM.JobActive || m_ArrangerVM.OutputPreviewActive)
            {
                return;
            }

            ListBox source = (ListBox)sender;

            // Walks from the hit element toward the list box and stops at the first ModernButton,
            // at the list box itself or at the top of the visual tree.
            UIElement testElement = source.InputHitTest(e.GetPosition(source)) as UIElement;
            while (testElement != null)
            {
                if (testElement is GALDEVIO.ModernUI.Windows.Controls.ModernButton)
                {
                    return;
                }
                testElement = VisualTreeHelper.GetParent(testElement) as UIElement;
                if (testElement == source)
                {
                    break;
                }
            }

            // ItemFromContainer returns UnsetValue for elements that are not item containers, so
            // this second walk climbs parents until it reaches a container, the list box or null.
            testElement = source.InputHitTest(e.GetPosition(source)) as UIElement;
            object data = DependencyProperty.UnsetValue;
            while ((data == DependencyProperty.UnsetValue))
            {
                if (testElement == null)
                {
                    break;
                }
                data = source.ItemContainerGenerator.ItemFromContainer(testElement);
                if (data == DependencyProperty.UnsetValue)
                {
                    testElement = VisualTreeHelper.GetParent(testElement) as UIElement;
                }
                if (testElement == source)
                {
                    break;
                }
            }
            if (data != DependencyProperty.UnsetValue)
            {
                // Requires every item of this list to be a CInlayObjectParameterProperties. The
                // search runs over the view model that owns the inlay's object, and the first
                // record with a matching ArrangerIdx wins.
                CInlayObjectParameterProperties inlayProp = (CInlayObjectParameterProperties)data;
                foreach (EngravableObjectViewRecord Obj in inlayProp.Object.GetArrangerVM().EngrObjList)
                {
                    if (Obj.ArrangerIdx == inlayProp.Object.ArrangerIdx)
                    {
                        inlayProp.Object.GetArrangerVM().CurSelObjListIdx = Obj.ListIdx;
                        break;
                    }
                }
            }

            // This switch to the multi text sub-page happens even when the click hit no item.
            if (!m_ArrangerVM.IsSmartGUI)
            {
                GALDEVIO.ModernUI.Presentation.LinkCollection DetailLinks = this.FindResource("AvailableDetailsLinks") as GALDEVIO.ModernUI.Presentation.LinkCollection;
                foreach (GALDEVIO.ModernUI.Presentation.Link SLink in DetailLinks)
                {
                    if (SLink.SubPage == GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Parameter_Text_Multi)
                    {
                        Details_Tab.SelectedSource = SLink.Source;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Keyboard commands on the object list, ignored while a job or preview is active. Each
        /// recognised key is marked handled, so the list box does not process it further.
        /// </summary>
        private void ListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (m_ArrangerVM.JobActive || m_ArrangerVM.OutputPreviewActive)
            {
                return;
            }

            if (e.Key == Key.Delete)
            {
                // Delete passes the current selection index to the view model as it stands.
                m_ArrangerVM.RemoveObjectByUser(m_ArrangerVM.CurSelObjListIdx);
                e.Handled = true;
            }
            else if (e.Key == Key.Tab)
            {
                // Tab cycles the selection with wrap-around and keeps focus in the list. With an
                // empty list nothing changes, but the key is still consumed.
                if (m_ArrangerVM.EngrObjList.Count > 0)
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                    {
                        // Shift+Tab from the first item, or from no selection (-1), wraps to the
                        // last item; with 4 items, 0 goes to 3 and 2 goes to 1.
                        if (m_ArrangerVM.CurSelObjListIdx <= 0)
                        {
                            m_ArrangerVM.CurSelObjListIdx = m_ArrangerVM.EngrObjList.Count - 1;
                        }
                        else
                        {
                            m_ArrangerVM.CurSelObjListIdx = m_ArrangerVM.CurSelObjListIdx - 1;
                        }
                    }
                    else // or older CurSelObj is last one or CurSelObjListIdx is negative.
                    {
                        // Forward steps use modulo, so with 4 items, 3 wraps to 0 and -1 (nothing
                        // selected) goes to 0.
                        m_ArrangerVM.CurSelObjListIdx = (m_ArrangerVM.CurSelObjListIdx + 1) % m_ArrangerVM.EngrObjList.Count;
                    }
                }
                e.Handled = true;
            }
            else if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && (e.Key == Key.A)))
            {
                // Ctrl+A clears any stored copy source before selecting all objects.
                m_ArrangerVM.ArrangerIndexForDuplicate = -1;
                m_ArrangerVM.AddAllMultiSelectedObjListIdx();
                e.Handled = true;
            }
            else if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && (e.Key == Key.C)))
            {
                if (m_ArrangerVM.CurSelObjListIdx != -1)
                {
                    // Ctrl+C stores the current object's ArrangerIdx rather than its list
                    // position, and nothing is duplicated yet.
                    m_ArrangerVM.ArrangerIndexForDuplicate = (int)m_ArrangerVM.EngrObjList[m_ArrangerVM.CurSelObjListIdx].ArrangerIdx;
                }
                e.Handled = true;
            }
            else if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && (e.Key == Key.V)))
            {
                if (m_ArrangerVM.ArrangerIndexForDuplicate != -1)
                {
                    // The stored index is not cleared here, so repeated Ctrl+V presses pass the
                    // same index again until Ctrl+A resets it.
                    m_ArrangerVM.DuplicateObjectFromArrangerIndex(m_ArrangerVM.ArrangerIndexForDuplicate);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Touch counterpart of the left button handler. It only resets the drag state and records
        /// the start point, and it never changes the selection.
        /// </summary>
        private void ListBox_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            if (m_ArrangerVM.JobActive || m_ArrangerVM.OutputPreviewActive)
            {
                return;
            }

            m_boIsDragging = false;
            m_boIsMouseOverItemAndDraggingAllowed = false;

            m_ptDragStart.X = double.NaN;
            m_ptDragStart.Y = double.NaN;
            ListBox source = (ListBox)sender;

            TouchPoint touch = e.TouchDevice.GetTouchPoint(source);
            m_ptDragStart = touch.Position;

            if (GetDataFromListBox(source, m_ptDragStart) is EngravableObjectViewRecord)
            {
                m_boIsMouseOverItemAndDraggingAllowed = true;
            }
        }

        /// <summary>
        /// Uses the same 7 unit threshold as ListBox_MouseMove, but with no modifier keys and no
        /// selection change; the touch position takes the place of the mouse position.
        /// </summary>
        private void ListBox_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            if (m_ArrangerVM.JobActive || m_ArrangerVM.OutputPreviewActive)
            {
                return;
            }

            if ((m_boIsDragging == false) && (m_boIsMouseOverItemAndDraggingAllowed == true))
            {
                ListBox source = (ListBox)sender;
                Point ptCurrent = e.TouchDevice.GetTouchPoint(source).Position;

                Vector dist = Point.Subtract(ptCurrent, m_ptDragStart);
                if (dist.Length > 7)
                {
                    object data = GetDataFromListBox(source, ptCurrent) as EngravableObjectViewRecord;
                    if (data != null)
                    {
                        if (((data as EngravableObjectViewRecord).IsVisibleInList == true))
                        {
                            m_boIsDragging = true;
                            DragDrop.DoDragDrop(source, data, DragDropEffects.Link); // Moving the dragged object along the list is done on drop.
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the effect shown when a drag enters the list. An item drag is allowed (Link) only
        /// onto a different visible item, and in a non-endless list only while Ctrl is held, with
        /// or without Shift. Files dragged in from outside show Copy, and anything else shows None.
        /// </summary>
        private void ListBox_DragEnter(object sender, DragEventArgs e)
        {
            ListBox source = (ListBox)sender;
            object dragdata = e.Data.GetData(typeof(EngravableObjectViewRecord));
            object dropdata = GetDataFromListBox(source, e.GetPosition(source)) as EngravableObjectViewRecord;

            if ((dragdata != null) && (dropdata != null) && ((dropdata as EngravableObjectViewRecord).IsVisibleInList == true))
            {
                int dragIdx = (dragdata as EngravableObjectViewRecord).ListIdx;
                int dropIdx = (dropdata as EngravableObjectViewRecord).ListIdx;

                bool boMultiMove = ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);
                bool boMultiCopy = ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);

                if ((dragIdx == dropIdx) || ((m_ArrangerVM.IsEndless == false) && (boMultiMove == false) && (boMultiCopy == false)))
                {
                    e.Effects = DragDropEffects.None;
                }
                else
                {
                    e.Effects = DragDropEffects.Link;
                }
            }
            else if ((e.Data != null) && ((e.Data as DataObject).ContainsFileDropList() == true))
            {
                // Dropped files are accepted as a copy, and ListBox_Drop turns them into a single
                // AddFile call.
                e.Effects = DragDropEffects.Copy;
                e.Handled = true;
            }
            else
            {
                e.Effects = DragDropEffects.None;
                e.Handled = false;
            }
        }

        private void ListBox_DragLeave(object sender, DragEventArgs e)
        {
            // Leaving the list clears the effect and leaves the event unhandled.
            e.Effects = DragDropEffects.None;
            e.Handled = false;
        }

        private void ListBox_PreviewDragOver(object sender, DragEventArgs e) // For scrolling while dragging upon add object.
        {
            // Within 60 units of the list's top or bottom edge, each drag-over event scrolls by
            // 20. For example, in a list 400 high, positions above 60 scroll up and positions
            // below 340 scroll down.
            FrameworkElement fe = sender as FrameworkElement;
            if (fe == null)
                return;

            // The first ScrollViewer found depth-first in the list's visual tree is used; without
            // one, nothing scrolls.
            ScrollViewer scroll = GetFirstVisualChild<ScrollViewer>(fe);
            if (scroll == null)
                return;

            double tolerance = 60;
            double verticalPos = e.GetPosition(fe).Y;
            double offset = 20;
            if (verticalPos < tolerance) // Top of visible list? 
            {
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset - offset); //Scroll up.
            }
            else if (verticalPos > fe.ActualHeight - tolerance) //Bottom of visible list?
            {
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset + offset); //Scroll down.
            }
        }

        /// <summary>
        /// Repeats the DragEnter decision on every move, so the effect follows the item under the
        /// cursor and the current modifier keys.
        /// </summary>
        private void ListBox_DragOver(object sender, DragEventArgs e)
        {
            ListBox source = (ListBox)sender;
            object dragdata = e.Data.GetData(typeof(EngravableObjectViewRecord));
            object dropdata = GetDataFromListBox(source, e.GetPosition(source)) as EngravableObjectViewRecord;

            if ((dragdata != null) && (dropdata != null) && ((dropdata as EngravableObjectViewRecord).IsVisibleInList == true))
            {
                int dragIdx = (dragdata as EngravableObjectViewRecord).ListIdx;
                int dropIdx = (dropdata as EngravableObjectViewRecord).ListIdx;

                bool boMultiMove = ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);
                bool boMultiCopy = ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);

                if ((dragIdx == dropIdx) || ((m_ArrangerVM.IsEndless == false) && (boMultiMove == false) && (boMultiCopy == false)))
                {
                    e.Effects = DragDropEffects.None;
                }
                else
                {
                    e.Effects = DragDropEffects.Link;
                }
                e.Handled = true;
            }
            else if ((e.Data != null) && ((e.Data as DataObject).ContainsFileDropList() == true))
            {
                e.Effects = DragDropEffects.Copy;
                e.Handled = true;
            }
            else
            {
                e.Effects = DragDropEffects.None;
                e.Handled = false;
            }
        }

        /// <summary>
        /// Performs the drop. Dropping an item on another visible item copies it while Ctrl is
        /// held, and Ctrl+Shift passes true as multi move to CopyDataClicked. In an endless list a
        /// plain drop moves the item; in a non-endless list it does nothing. Dropped files become
        /// one AddFile call.
        /// </summary>
        private void ListBox_Drop(object sender, DragEventArgs e)
        {
            if (m_ArrangerVM.JobActive || m_ArrangerVM.OutputPreviewActive)
            {
                return;
            }

            ListBox source = (ListBox)sender;
            object dragdata = e.Data.GetData(typeof(EngravableObjectViewRecord));
            object dropdata = GetDataFromListBox(source, e.GetPosition(source)) as EngravableObjectViewRecord;

            if ((dragdata != null) && (dropdata != null) && ((dropdata as EngravableObjectViewRecord).IsVisibleInList == true))
            {
                int dragIdx = (dragdata as EngravableObjectViewRecord).ListIdx;
                int dropIdx = (dropdata as EngravableObjectViewRecord).ListIdx;

                if (dragIdx != dropIdx)
                {
                    bool boMultiMove = ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);
                    if ((((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) || boMultiMove)) // new duplicate object and then append it
                    {
                        m_ArrangerVM.CopyDataClicked(dragIdx, dropIdx, boMultiMove);
                    }
                    else if (m_ArrangerVM.IsEndless) //  move element
                    {
                        m_ArrangerVM.MoveFilesClicked(dragIdx, dropIdx); //  drag and drop in endless list is only move operation
                    }
                }
            }
            else if (((e.Data is DataObject) && ((e.Data as DataObject).ContainsFileDropList())) && (m_ArrangerVM != null))
            {
                // Files are joined with | and no trailing separator. The first pass counts them so
                // that the second pass knows which name is last; for example, a.txt and b.txt give
                // "a.txt|b.txt".
                int i = 0;
                foreach (string FileName in (e.Data as DataObject).GetFileDropList())
                {
                    i += 1;
                }
                string FileNames = "";
                int j = 0;
                foreach (string FileName in (e.Data as DataObject).GetFileDropList())
                {
                    FileNames = FileNames + FileName;
                    j += 1;
                    if (j < i)
                    {
                        FileNames = FileNames + "|";
                    }
                }
                m_ArrangerVM.AddFile(FileNames);
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }

            // Drag state is reset after every drop that passes the first check, so the next press
            // starts fresh.
            m_boIsDragging = false;
            m_boIsMouseOverItemAndDraggingAllowed = false;

            m_ptDragStart.X = double.NaN;
            m_ptDragStart.Y = double.NaN;

            // Posts CommandManager.InvalidateRequerySuggested at background priority, so command
            // CanExecute states are re-evaluated after the drop and after pending higher-priority
            // work.
            m_UIThreadDispatcher.BeginInvoke((Action)CommandManager.InvalidateRequerySuggested, DispatcherPriority.Background);
        }

        /// <summary>
        /// Maps a point in the list to the data item under it by walking up from the hit element
        /// until ItemFromContainer recognises an item container. Returns null when nothing is hit,
        /// when the walk leaves the visual tree or reaches the list box, or when the point is on
        /// empty list space.
        /// </summary>
        private static object GetDataFromListBox(ListBox source, System.Windows.Point point)
        {
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while ((data == DependencyProperty.UnsetValue))
                {
                    if (element == null)
                    {
                        return null;
                    }
                    data = source.ItemContainerGenerator.ItemFromContainer(element);
                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }
                    // Checked after the parent step, so reaching the list box before any container
                    // ends the search with null.
                    if (element == source)
                    {
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true only when the element directly under the point has exactly this Name.
        /// Parents are not tested, so the result depends on which element inside the item template
        /// is hit.
        /// </summary>
        private static bool GetObjectFromListBox(ListBox source, System.Windows.Point point, string name)
        {
            FrameworkElement element = source.InputHitTest(point) as FrameworkElement;

            if (element != null)
            {
                if (element.Name == name)
                {
                    return true;
                }
                else
                {
                    element = VisualTreeHelper.GetParent(element) as FrameworkElement;
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree: each child is tested before its descendants, and
        /// its descendants before the next sibling. The first T found is returned, and null input
        /// or no match gives null.
        /// </summary>
        public static T GetFirstVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                        return (T)child;
                    T childOfChild = GetFirstVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            return null;
        }

        #region MemberVariables

        /// <summary>
        /// Set when DoDragDrop starts and cleared on a press, a touch down or a drop, so one press
        /// cannot start two drags.
        /// </summary>
        private bool m_boIsDragging;
        /// <summary>
        /// True only when the last press or touch landed on an item; the move handlers require it
        /// before starting a drag.
        /// </summary>
        private bool m_boIsMouseOverItemAndDraggingAllowed;
        /// <summary>
        /// Position of the last press in list coordinates, or NaN when there is none.
        /// </summary>
        private System.Windows.Point m_ptDragStart = new System.Windows.Point(double.NaN, double.NaN);
        /// <summary>
        /// Backing field of JobDisplayHeight. It starts at 0, which keeps the row closed until the
        /// constructor or the setter opens it.
        /// </summary>
        private GridLength m_JobDisplayHeight = new GridLength(0);
        private ArrangerVM m_ArrangerVM;
        private DeviceSettingsVM m_DeviceSettingsVM;
        /// <summary>
        /// Created by the first OpenPopup and reused afterwards. It is null until then, which
        /// ClosePopup and the list mouse handlers check.
        /// </summary>
        private CanvasPopup m_CanvasPopup;
        private Dispatcher m_UIThreadDispatcher;
        /// <summary>
        /// The last height requested through the setter, not the snapped one; the setter uses it to
        /// tell growing requests from shrinking ones.
        /// </summary>
        private double m_dbLastJobDisplayHeight;
        /// <summary>
        /// Preview border offset read during the current swipe; ManipulationCompleted compares it
        /// with the snap-back threshold.
        /// </summary>
        private double m_dbSwipeMove;
        #endregion
        #region CanvasPopup

        /// <summary>
        /// Opens the pie menu unless the view model is waiting for a link object to be chosen. The
        /// clicked item's index is stored in PopupClickedObjIndex, or -1 when the point hits no
        /// item, and PopupClickedRightOf is reset to -1.
        /// </summary>
        public void OpenPopup(System.Windows.Point ptToOpen)
        {

            if (m_ArrangerVM.DuringSelectLinkObject == false)
            {
                EngravableObjectViewRecord OVR = GetDataFromListBox(this.Object_ListView, ptToOpen) as EngravableObjectViewRecord;
                // The index is written as -1 before its real value, so the view model sees two
                // writes even when the same item is clicked again.
                m_ArrangerVM.PopupClickedObjIndex = -1;
                m_ArrangerVM.PopupClickedObjIndex = (OVR != null) ? OVR.ListIdx : -1;
                m_ArrangerVM.PopupClickedRightOf = -1;
                if (m_CanvasPopup == null)
                {
                    m_CanvasPopup = new CanvasPopup();

                    // Custom placement hands positioning to place_popup. The callback is attached
                    // only once, when the popup is created.
                    m_CanvasPopup.PlacementTarget = this.Object_ListView;
                    m_CanvasPopup.Placement = PlacementMode.Custom;
                    m_CanvasPopup.CustomPopupPlacementCallback += place_popup;
                }

                m_CanvasPopup.ShowPieMenu = true;
            }
        }

        public void ClosePopup()
        {
            if (m_CanvasPopup != null)
                m_CanvasPopup.ShowPieMenu = false;
        }

        /// <summary>
        /// Centres the popup on the current mouse position over the list and ignores the point WPF
        /// passes in. The mouse position is scaled by the ratio of the popup's rendered size to its
        /// declared Width and Height, then half the rendered size is subtracted. With equal sizes,
        /// a mouse at (200, 150) and a 100 by 100 popup give an offset of (150, 100).
        /// </summary>
        CustomPopupPlacement[] place_popup(Size popupSize, Size targetSize, Point p)
        {
            p = Mouse.GetPosition(Object_ListView);
            p.X = p.X * (popupSize.Width / m_CanvasPopup.Width) - (popupSize.Width / 2);
            p.Y = p.Y * (popupSize.Height / m_CanvasPopup.Height) - (popupSize.Height / 2);
            return new CustomPopupPlacement[] { new CustomPopupPlacement(p, PopupPrimaryAxis.None) };
        }

        #endregion
        #region PageNavigation

        /// <summary>
        /// Required by the navigation interface; fragment navigation needs no work on this page.
        /// </summary>
        public void OnFragmentNavigation(GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
            // Nothing to do.
        }

        public void OnNavigatedFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            // Nothing to do.
        }

        /// <summary>
        /// Runs each time the page is shown. It marks the details page as the default for later
        /// openings and copies the positioning control's zoom and scaling into the view model. It
        /// also registers the details links with the selection callback, and in the smart GUI it
        /// collapses the job display.
        /// </summary>
        public void OnNavigatedTo(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            // The flag is read before being set to true, so boIsInitialLayer is false only on the
            // first navigation after something else has cleared it.
            bool boIsInitialLayer = (Application.Current.MainWindow as GALDEVIO.Zaldavex.OutputWPF.OutputWPFDlg).DetailsPageAsDefaultAfterOpen;
            (Application.Current.MainWindow as GALDEVIO.Zaldavex.OutputWPF.OutputWPFDlg).DetailsPageAsDefaultAfterOpen = true;

            PositioningCtrl.IsDisplayed = true;
            // Zoom is compared before it is copied; when it has changed, false is passed as the
            // second argument to SetPositioningScalingOnly.
            bool boZoomChanged = (m_ArrangerVM.PositioningZoom != PositioningCtrl.Zoom);

            m_ArrangerVM.PositioningZoom = PositioningCtrl.Zoom;
            m_ArrangerVM.SetPositioningScalingOnly(PositioningCtrl.PositioningScaling, !boZoomChanged);
            PositioningCtrl.UpdateObjectOverviews();

            // Unless this is the initial layer, the output preview is turned off and its inner
            // border is made square by setting its height to its current width.
            if (boIsInitialLayer == false)
            {
                m_ArrangerVM.OutputPreviewActive = false;
                InnerBorder_OutputPreview.Height = InnerBorder_OutputPreview.Width;
            }

            // The view model receives the link collection together with
            // OnCheckAndSetValidSelectedSource; OnNavigatingFrom unregisters both by passing null.
            m_ArrangerVM.SetDetailsLinksByView(this.FindResource("AvailableDetailsLinks") as GALDEVIO.ModernUI.Presentation.LinkCollection, OnCheckAndSetValidSelectedSource);

            // In the smart GUI the job display is collapsed to zero each time the page is shown,
            // bypassing the setter's snapping.
            if (m_ArrangerVM.IsSmartGUI)
            {
                m_JobDisplayHeight = new GridLength(0, GridUnitType.Pixel);
                m_dbLastJobDisplayHeight = m_JobDisplayHeight.Value;
                OnPropertyChanged("JobDisplayHeight");
                m_ArrangerVM.SetJobDetailsHeight(m_dbLastJobDisplayHeight);
            }
        }

        /// <summary>
        /// Hides the positioning control and closes its popup before deciding whether navigation
        /// may proceed, so both stay hidden even when navigation is cancelled.
        /// </summary>
        public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            PositioningCtrl.IsDisplayed = false;
            PositioningCtrl.ClosePopup();

            // Do not allow navigation while waiting for a user action.
            e.Cancel = (m_ArrangerVM.DuringSelectLinkObject) || m_ArrangerVM.OutputPreviewActive;
            // An active preview cancels this navigation, but turning the preview off is queued on
            // the dispatcher to run after this event. A later attempt can then succeed, unless a
            // link object is still being chosen.
            if (m_ArrangerVM.OutputPreviewActive)
            {
                Application.Current.Dispatcher.BeginInvoke(
                (System.Action)(() => m_ArrangerVM.OutputPreviewActive = false));
            }

            // The details links callback is unregistered only when navigation goes ahead, so a
            // cancelled navigation keeps the page receiving selection updates.
            if (!e.Cancel)
            {
                m_ArrangerVM.OutputPreviewActive = false;
                m_ArrangerVM.SetDetailsLinksByView(null, null);
            }
        }

        #endregion
        #region INotifyPropertyChanged
        #region CrossMgmtPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for bindings such as the job display row. The handler is copied
        /// to a local first, so it cannot become null between the check and the call.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.VerifyPropertyName(propertyName);

            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion

        /// <summary>
        /// The Conditional attribute removes every call to this method, including the one in
        /// OnPropertyChanged, from builds without DEBUG. It throws only when
        /// ThrowOnInvalidPropertyName is true; otherwise an unknown name is ignored.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Defaults to false; a derived class can override it to make VerifyPropertyName throw on
        /// unknown names.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion
    }
}
