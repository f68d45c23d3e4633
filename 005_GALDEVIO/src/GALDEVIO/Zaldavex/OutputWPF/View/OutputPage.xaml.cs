/*
 * Code-behind for a navigation page that shows device status, job controls and an output preview
 * of the arranged job. The constructor takes the four view models from the main window, gives each
 * panel one of them as DataContext, and builds in code the multi-bindings that decide whether the
 * interlock, retainer and start/continue buttons are visible or enabled. A job-activity event
 * makes the positioning control observe its size again once a job ends. On navigation in, zoom and
 * scaling are synced, and the details link collection and a selection callback are passed to the
 * arranger view model; that callback moves the details tab away from sub-pages that do not fit the
 * current selection. Navigation away is refused while a job, link-object selection or output
 * preview is active. A rightward touch swipe on the preview slides it and unchecks the preview
 * buttons when it goes far enough.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using GALDEVIO.ModernUI.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for OutputPage.xaml
    /// </summary>
    public partial class OutputPage : System.Windows.Controls.Page, IContent
    {
        /// <summary>
        /// View models come from the main window in the constructor, so this page works on the same
        /// instances that window returns.
        /// </summary>
        private ArrangerVM m_ArrangerVM;
        private JobStatusVM m_JobStatusVM;
        private DeviceVM m_DeviceVM;
        private DeviceSettingsVM m_DeviceSettingsVM;
        /// <summary>
        /// Dispatcher of the thread that built the page, used to marshal the selection callback
        /// when it arrives on another thread.
        /// </summary>
        private Dispatcher m_UIThreadDispatcher;
        /// <summary>
        /// Preview X offset recorded at the last manipulation delta; zeroed at the start and end of
        /// each swipe and tested against a threshold on completion.
        /// </summary>
        private double m_dbSwipeMove;

        public OutputPage()
        {
            // The cast assumes the main window is an OutputWPFDlg and throws InvalidCastException
            // if it is not.
            OutputWPFDlg oWdlg = (OutputWPFDlg)Application.Current.MainWindow;
            m_ArrangerVM = oWdlg.GetArrangerVM();
            m_JobStatusVM = oWdlg.GetJobStatusVM();
            m_DeviceVM = oWdlg.GetDeviceVM();
            m_DeviceSettingsVM = oWdlg.GetDeviceSettingsVM();
            // Taken in the constructor, so it is the dispatcher of the thread that creates the
            // page.
            m_UIThreadDispatcher = Dispatcher.CurrentDispatcher;
            InitializeComponent();
            // Named elements exist only after InitializeComponent, so every DataContext assignment
            // has to follow it.
            PositioningControl_Grid.DataContext = m_ArrangerVM;
            Button_OutputPreviewSmart.DataContext = m_ArrangerVM;
            Button_OutputPreview.DataContext = m_ArrangerVM;
            GridSpacer_OutputPreview.DataContext = m_ArrangerVM;
            EstimatedOutputTimeDisplay.DataContext = m_ArrangerVM;

            Button_UV.DataContext = m_DeviceSettingsVM;
            Button_IR.DataContext = m_DeviceSettingsVM;
            Button_PowerOn.DataContext = m_DeviceSettingsVM;
            Button_Standby.DataContext = m_DeviceSettingsVM;
            Button_SelfCalibration.DataContext = m_DeviceSettingsVM;

            Panel_DeviceStatus.DataContext = m_DeviceVM;
            Panel_Option_Commands.DataContext = m_DeviceVM;
            Panel_InflateUserValue.DataContext = m_DeviceVM;
            Panel_Positions.DataContext = m_DeviceVM;
            ToggleBtn_LeftRetainer.DataContext = m_DeviceVM;
            ToggleBtn_RightRetainer.DataContext = m_DeviceVM;

            Panel_Progress.DataContext = m_JobStatusVM;
            Text_Remaining.DataContext = m_JobStatusVM;

            Panel_JobAction_Commands.DataContext = m_JobStatusVM;

            // Both child bindings read IsPrintformLockingUsed from the device view model, so the
            // converter receives that one value twice.
            MultiBinding mb = new MultiBinding();
            mb.Converter = new MultiBooleanToVisibilityConverter();

            var op1 = new Binding("IsPrintformLockingUsed");
            op1.Source = m_DeviceVM;
            op1.Mode = BindingMode.OneWay;
            mb.Bindings.Add(op1);
            var op2 = new Binding("IsPrintformLockingUsed");
            op2.Source = m_DeviceVM;
            op2.Mode = BindingMode.OneWay;
            mb.Bindings.Add(op2);
            Button_CounterbearingInterlock.SetBinding(UIElement.VisibilityProperty, mb);

            // The two retainer toggles share one visibility binding, fed twice by IsManualRetainer
            // from the settings view model's configuration.
            MultiBinding mb2 = new MultiBinding();
            mb2.Converter = new MultiBooleanToVisibilityConverter();

            var op3 = new Binding("GetConfiguration.IsManualRetainer");
            op3.Source = m_DeviceSettingsVM;
            op3.Mode = BindingMode.OneWay;
            mb2.Bindings.Add(op3);
            var op4 = new Binding("GetConfiguration.IsManualRetainer");
            op4.Source = m_DeviceSettingsVM;
            op4.Mode = BindingMode.OneWay;
            mb2.Bindings.Add(op4);
            ToggleBtn_LeftRetainer.SetBinding(UIElement.VisibilityProperty, mb2);
            ToggleBtn_RightRetainer.SetBinding(UIElement.VisibilityProperty, mb2);

            // JobActive and OutputPreviewActive are negated before reaching
            // MultiBoolToBool_AND_Converter, so the converter gets true for each one that is
            // inactive.
            MultiBinding mb3 = new MultiBinding();
            mb3.Converter = new MultiBoolToBool_AND_Converter();


            var op5 = new Binding("JobActive");
            op5.Source = m_ArrangerVM;
            op5.Mode = BindingMode.OneWay;
            op5.Converter = new BoolNegateConverter();
            mb3.Bindings.Add(op5);
            var op6 = new Binding("OutputPreviewActive");
            op6.Source = m_ArrangerVM;
            op6.Mode = BindingMode.OneWay;
            op6.Converter = new BoolNegateConverter();
            mb3.Bindings.Add(op6);
            ToggleBtn_LeftRetainer.SetBinding(UIElement.IsEnabledProperty, mb3);
            ToggleBtn_RightRetainer.SetBinding(UIElement.IsEnabledProperty, mb3);

            // Start and Continue share this binding of eight inputs: six arranger and job
            // conditions in their default mode, then preview-active and preview-rendering, both
            // negated.
            MultiBinding mb4 = new MultiBinding();
            mb4.Converter = new MultiBoolToBool_AND_Converter();

            var op7 = new Binding("JobStartPossible");
            op7.Source = m_JobStatusVM;
            mb4.Bindings.Add(op7);
            var op8 = new Binding("JobValidFromArranger");
            op8.Source = m_ArrangerVM;
            mb4.Bindings.Add(op8);
            var op9 = new Binding("JobNoConflictFromArranger");
            op9.Source = m_ArrangerVM;
            mb4.Bindings.Add(op9);
            var op10 = new Binding("ValidRetainer");
            op10.Source = m_ArrangerVM;
            mb4.Bindings.Add(op10);
            var op11 = new Binding("VariableRetainerConfirmed");
            op11.Source = m_ArrangerVM;
            mb4.Bindings.Add(op11);
            var op12 = new Binding("NoTemplateObjects");
            op12.Source = m_ArrangerVM;
            mb4.Bindings.Add(op12);
            var op13 = new Binding("OutputPreviewActive");
            op13.Source = m_ArrangerVM;
            op13.Converter = new BoolNegateConverter();
            op13.Mode = BindingMode.OneWay;
            mb4.Bindings.Add(op13);
            var op14 = new Binding("PreviewBitmapRendering");
            op14.Source = m_ArrangerVM;
            op14.Converter = new BoolNegateConverter();
            op14.Mode = BindingMode.OneWay;
            mb4.Bindings.Add(op14);

            Button_StartJob.SetBinding(UIElement.IsEnabledProperty, mb4);
            Button_ContinueJob.SetBinding(UIElement.IsEnabledProperty, mb4);

            // Reacts to job state changes reported by the job status view model; see
            // UpdateJobActiveEventHandler.
            m_JobStatusVM.JobActiveEvent += new JobStatusVM.UpdateJobActiveHandler(UpdateJobActiveEventHandler);

            // The two storyboards are prepared once here so the mouse enter and leave handlers can
            // stop one and start the other.
            Animations.InitAnimation(this, "FadeInZoomButtons");
            Animations.InitAnimation(this, "FadeOutZoomButtons");
        }

        /// <summary>
        /// Only a job becoming inactive has an effect: the positioning control is reattached to its
        /// size observer. The job name and the aborted flag are ignored.
        /// </summary>
        public void UpdateJobActiveEventHandler(Object sender, String jobName, Boolean u_boJobActive, Boolean u_boJobAborted)
        {
            if (!u_boJobActive)
            {
                PositioningCtrl.AttachToActualSizeObserver(true);
            }
        }

        /***********************************************************************/

        delegate void CheckAndSetValidSelectedSourceDelegate(CAMInterOpLib._EProductionPreProcessing u_eCurrentPreProcessingMode,
                                                              Boolean u_boIsTextObj, Boolean u_boInlayObjectAvailable,
                                                              Boolean u_boIsMultiSelected);


        /// <summary>
        /// Passed as the callback in OnNavigatedTo. Dispatcher.Invoke is synchronous, so a caller
        /// on another thread waits until the check has run on the UI thread.
        /// </summary>
        private void OnCheckAndSetValidSelectedSource(CAMInterOpLib._EProductionPreProcessing u_eCurrentPreProcessingMode,
                                                      Boolean u_boIsTextObj, Boolean u_boInlayObjectAvailable,
                                                      Boolean u_boIsMultiSelected)
        {
            if (m_UIThreadDispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                m_UIThreadDispatcher.Invoke(new CheckAndSetValidSelectedSourceDelegate(CheckAndSetValidSelectedSource),
                                            u_eCurrentPreProcessingMode, u_boIsTextObj, u_boInlayObjectAvailable,
                                            u_boIsMultiSelected);

            }
            else
            {
                CheckAndSetValidSelectedSource(u_eCurrentPreProcessingMode, u_boIsTextObj, u_boInlayObjectAvailable, u_boIsMultiSelected);
            }
        }


        /// <summary>
        /// Does anything only when the selected-object info box is checked and a job is active.
        /// Each block checks whether the details tab shows a sub-page that the state rules out and,
        /// if so, switches to the first link with the replacement sub-page. The blocks run in
        /// order, so a later block sees an earlier block's change. Example: multi-selection with
        /// Halftoning shown switches to SourceImage, and the inlay block then finds Halftoning no
        /// longer selected and leaves it alone.
        /// </summary>
        private void CheckAndSetValidSelectedSource(CAMInterOpLib._EProductionPreProcessing u_eCurrentPreProcessingMode,
                                                    Boolean u_boIsTextObj, Boolean u_boInlayObjectAvailable,
                                                    Boolean u_boIsMultiSelected)
        {
            if (SelectedObjectInfo_Check.IsChecked == true && m_JobStatusVM.JobActive)
            {
                // Same resource that OnNavigatedTo passes to the arranger view model, so the links
                // compared here are the ones registered there.
                LinkCollection linkCollection = this.FindResource("AvailableDetailsLinksForOutput") as LinkCollection;

                // Preprocessing modes without a case leave the selection untouched.
                switch (u_eCurrentPreProcessingMode)
                {
                    // Rasterize mode: a selected heightmap page is replaced by the printer data
                    // page.
                    case CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize:
                        foreach (Link link in linkCollection)
                        {
                            if (link.SubPage == ESubPage.DetailsOutput_HeightmapImage &&
                                link.Source == Details_Tab.SelectedSource)
                            {
                                foreach (Link tmpLink in linkCollection)
                                {
                                    if (tmpLink.SubPage == ESubPage.DetailsOutput_PrinterData)
                                    {
                                        Details_Tab.SelectedSource = tmpLink.Source;
                                        // The inner break keeps the first matching replacement; if
                                        // no link has that sub-page, the selection stays as it
                                        // was.
                                        break;
                                    }
                                }
                                // The selected link has been found, so the outer search stops
                                // whether or not a replacement was set.
                                break;
                            }
                        }
                        break;
                    // Dot generation mode: a selected printer data page is replaced by the
                    // heightmap page.
                    case CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_DotGenerate:
                        foreach (Link link in linkCollection)
                        {
                            if (link.SubPage == ESubPage.DetailsOutput_PrinterData &&
                                link.Source == Details_Tab.SelectedSource)
                            {
                                foreach (Link tmpLink in linkCollection)
                                {
                                    if (tmpLink.SubPage == ESubPage.DetailsOutput_HeightmapImage)
                                    {
                                        Details_Tab.SelectedSource = tmpLink.Source;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    // No preprocessing: both the printer data and the heightmap page are replaced
                    // by the source image page.
                    case CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_None:
                        foreach (Link link in linkCollection)
                        {
                            if ((link.SubPage == ESubPage.DetailsOutput_PrinterData ||
                                 link.SubPage == ESubPage.DetailsOutput_HeightmapImage) &&
                                link.Source == Details_Tab.SelectedSource)
                            {
                                foreach (Link tmpLink in linkCollection)
                                {
                                    if (tmpLink.SubPage == ESubPage.DetailsOutput_SourceImage)
                                    {
                                        Details_Tab.SelectedSource = tmpLink.Source;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                }

                // A single text object cannot show Halftoning, so that page is replaced by Raster.
                if (u_boIsTextObj && !u_boIsMultiSelected)
                {
                    foreach (Link link in linkCollection)
                    {
                        if (link.SubPage == ESubPage.DetailsOutput_Halftoning &&
                            link.Source == Details_Tab.SelectedSource)
                        {
                            foreach (Link tmpLink in linkCollection)
                            {
                                if (tmpLink.SubPage == ESubPage.DetailsOutput_Raster)
                                {
                                    Details_Tab.SelectedSource = tmpLink.Source;
                                    break;
                                }
                            }
                            break;
                        }
                    }

                }
                // With several objects selected, both Halftoning and Raster fall back to the
                // source image page.
                if (u_boIsMultiSelected)
                {
                    foreach (Link link in linkCollection)
                    {
                        if (link.SubPage == ESubPage.DetailsOutput_Halftoning ||
                            link.SubPage == ESubPage.DetailsOutput_Raster)
                        {
                            if (link.Source == Details_Tab.SelectedSource)
                            {
                                foreach (Link tmpLink in linkCollection)
                                {
                                    if (tmpLink.SubPage == ESubPage.DetailsOutput_SourceImage)
                                    {
                                        Details_Tab.SelectedSource = tmpLink.Source;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }

                // Halftoning is left only when the object has no inlay available and the policy
                // settings also do not use inlay objects.
                if (u_boInlayObjectAvailable == false && !m_DeviceSettingsVM.GetPolicySettings.UseInlayObjects)
                {
                    foreach (Link link in linkCollection)
                    {
                        if (link.SubPage == ESubPage.DetailsOutput_Halftoning &&
                            link.Source == Details_Tab.SelectedSource)
                        {
                            foreach (Link tmpLink in linkCollection)
                            {
                                if (tmpLink.SubPage == ESubPage.DetailsOutput_SourceImage)
                                {
                                    Details_Tab.SelectedSource = tmpLink.Source;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /***********************************************************************/
        #region ZoomControlsFadingHandler
        private void Border_OutputPreview_MouseEnter(object sender, MouseEventArgs e)
        {
            // Zoom buttons fade in only while the preview bitmap is valid; exceptions go to the
            // error dialog instead of escaping the event handler.
            try
            {
                if (m_ArrangerVM.PreviewBitmapValid)
                {
                    Animations.StopAndStartAnimation(this, "FadeOutZoomButtons", "FadeInZoomButtons");
                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        private void Border_OutputPreview_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // Leaving always fades the buttons out, whether or not the bitmap is valid.
                Animations.StopAndStartAnimation(this, "FadeInZoomButtons", "FadeOutZoomButtons");
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        #endregion

        /***********************************************************************/
        #region ManipulationHandler
        private void OutputPreview_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // Limits the gesture to horizontal translation and clears the previous swipe distance.
            m_dbSwipeMove = 0;
            e.Mode = ManipulationModes.TranslateX;
        }

        private void OutputPreview_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            if (e.Source is FrameworkElement)
            {
                // Stored before this delta is applied, so the distance checked on completion
                // trails the real offset by one delta. The cast assumes the preview's
                // RenderTransform is a TranslateTransform.
                m_dbSwipeMove = ((TranslateTransform)Border_OutputPreview.RenderTransform).X;
                // Only rightward deltas move the preview; leftward movement is marked handled but
                // ignored. Each move builds a new transform and keeps the current Y.
                if (e.DeltaManipulation.Translation.X > 0)
                {
                    double dbX = ((TranslateTransform)Border_OutputPreview.RenderTransform).X;
                    dbX = dbX + e.DeltaManipulation.Translation.X;
                    this.Border_OutputPreview.RenderTransform = new TranslateTransform(dbX, ((TranslateTransform)Border_OutputPreview.RenderTransform).Y);
                }
                e.Handled = true;
            }
        }

        private void OutputPreview_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            FrameworkElement feElem = e.Source as FrameworkElement;

            if (feElem != null)
            {
                Matrix translateMatrix;

                // Threshold is half the source element's width, capped at 150. Example: width 200
                // gives 100 and width 800 gives 150; a swipe past it unchecks both preview
                // buttons, otherwise the preview snaps back to X 0 with its Y kept.
                if (m_dbSwipeMove > Math.Min((feElem.ActualWidth / 2.0), 150))
                {
                    Button_OutputPreview.IsChecked = false;

                    Button_OutputPreviewSmart.IsChecked = false;
                }
                else
                {
                    translateMatrix = ((TranslateTransform)Border_OutputPreview.RenderTransform).Value;
                    translateMatrix.OffsetX = 0;
                    this.Border_OutputPreview.RenderTransform = new TranslateTransform(translateMatrix.OffsetX, translateMatrix.OffsetY);
                }
            }

            // Cleared even when the source is not a FrameworkElement, so the next swipe starts
            // from zero.
            m_dbSwipeMove = 0;
        }
        #endregion

        /***********************************************************************/
        #region DeviceStatus
        private void Panel_DeviceStatus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A right press toggles the output module's debug mode only with service access and
            // only while the mouse is over DevicePanel_Grid in the panel's template. FindName
            // returns null if the template has no such element.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                if (m_DeviceVM.IsServiceAccess)
                {
                    Grid dpGrid = (Grid)Panel_DeviceStatus.Template.FindName("DevicePanel_Grid", Panel_DeviceStatus);
                    if (dpGrid != null && dpGrid.IsMouseOver)
                    {
                        m_DeviceVM.GetCAMOutputModule().ToggleDebugMode();
                    }
                }
            }
        }

        /// <summary>
        /// A left double-click over the device grid opens the modal error lookup dialog when
        /// service access is granted. A right double-click sets the emulation fixing ID without
        /// checking service access.
        /// </summary>
        private void Panel_DeviceStatus_MouseDblClick(object sender, MouseButtonEventArgs e)
        {
            Grid dpGrid = (Grid)Panel_DeviceStatus.Template.FindName("DevicePanel_Grid", Panel_DeviceStatus);
            if (dpGrid != null && dpGrid.IsMouseOver)
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    if (m_DeviceVM.IsServiceAccess)
                    {
                        ErrorLookupDlg errorLookupDlg = new ErrorLookupDlg(true, m_DeviceVM);
                        errorLookupDlg.ShowDialog();
                        e.Handled = true;
                    }
                }
                else if (e.ChangedButton == MouseButton.Right)
                {
                    m_DeviceVM.GetCAMOutputModule().SetFixingIDForEmulation();
                }
            }
        }
        #endregion

        /// <summary>
        /// Refreshes the details links, then stops the size observer while the box is checked and
        /// restarts it when unchecked or indeterminate.
        /// </summary>
        private void SelectedObjectInfo_Checked(object sender, RoutedEventArgs e)
        {
            m_ArrangerVM.UpdateVisibleDetailsLinks();
            PositioningCtrl.AttachToActualSizeObserver(!(SelectedObjectInfo_Check.IsChecked == true));
        }

        /// <summary>
        /// Empty members that complete the IContent interface.
        /// </summary>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {

        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // One-shot flag: read, then cleared at once, so only the first navigation after it is
            // set opens with the details page.
            Boolean boDetailsPageAsDefault = ((OutputWPFDlg)Application.Current.MainWindow).DetailsPageAsDefaultAfterOpen;
            ((OutputWPFDlg)Application.Current.MainWindow).DetailsPageAsDefaultAfterOpen = false;

            // Zoom is compared before it is overwritten. Example: view model 1.0 and control 1.0
            // give false here, so true is passed as the second argument of
            // SetPositioningScalingOnly.
            PositioningCtrl.IsDisplayed = true;
            Boolean boNewZoomWithScaling = !(m_ArrangerVM.PositioningZoom == PositioningCtrl.Zoom);
            m_ArrangerVM.PositioningZoom = PositioningCtrl.Zoom;
            m_ArrangerVM.SetPositioningScalingOnly(PositioningCtrl.PositioningScaling, !boNewZoomWithScaling);

            PositioningCtrl.UpdateObjectOverviews();
            // Details as default turns the preview off and makes the inner preview border square,
            // using its width.
            if (boDetailsPageAsDefault)
            {
                m_ArrangerVM.OutputPreviewActive = false;
                InnerBorder_OutputPreview.Height = InnerBorder_OutputPreview.Width;
            }
            // Registers the details link collection and the marshalling callback; OnNavigatingFrom
            // clears both with nulls.
            m_ArrangerVM.SetDetailsLinksByView(this.FindResource("AvailableDetailsLinksForOutput") as LinkCollection, OnCheckAndSetValidSelectedSource);
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // The control is hidden and its popup closed before the cancel decision, so a refused
            // navigation still leaves the popup closed.
            PositioningCtrl.IsDisplayed = false;
            PositioningCtrl.ClosePopup();
            // Stays false when there is no job status view model, so a job never blocks navigation
            // in that case.
            Boolean jobIsActive = false;
            if (m_JobStatusVM != null)
            {
                m_JobStatusVM.IsJobActive(out jobIsActive);
            }
            // Navigation is refused while a job runs, a link object is being selected or the
            // output preview is on.
            e.Cancel = jobIsActive || m_ArrangerVM.DuringSelectLinkObject || m_ArrangerVM.OutputPreviewActive;
            // A refused navigation still turns the preview off, but later, through the application
            // dispatcher, so a later attempt is no longer blocked by it.
            if (m_ArrangerVM.OutputPreviewActive)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_ArrangerVM.OutputPreviewActive = false;
                }),new object[] {});
            }
            // Only when the page is really left: the preview is turned off and the details links
            // are unregistered.
            if (!e.Cancel)
            {
                m_ArrangerVM.OutputPreviewActive = false;
                m_ArrangerVM.SetDetailsLinksByView(null, null);
            }
        }
    }
}
