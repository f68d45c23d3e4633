/*
 * Hosts the interactive WPF canvas that shows a job layout and its engravable objects in
 * millimetre coordinates, with zoom, scrolling, fetch rectangles, trackers and tooltips.
 * Dependency properties carry the layout size, the object list, the selection, fetch state, head
 * position and display flags in from the bound view model. One static change callback dispatches
 * each change by property name to the matching refresh routine. Zoom is held in a private field
 * and driven from three places: the Zoom setter, the combo-box ZoomForCombo setter and the zoom
 * commands. Every zoom change goes through the Zoom setter, which pushes the value to the
 * ArrangerVM data context and refreshes scrollbars and trackers.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public partial class PositioningControlView : UserControl, ISelectionFetchingCB, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Zoom is kept within 1 to 32 by ZoomForCombo, ZoomIn and ZoomOut, and ZoomAll resets it
        /// to 1. The fixed step of 2 gives the button sequence 1, 2, 4, 8, 16, 32.
        /// </summary>
        private readonly double c_dbMinZoom = 1;
        private readonly double c_dbMaxZoom = 32;
        private readonly double c_dbZoomStepWheel = 1.5;
        private readonly double c_dbZoomStep = 2;

        /// <summary>
        /// Both start from the theme source and accent colour that the shared appearance manager
        /// holds when the control is built.
        /// </summary>
        private CanvasPopup m_CanvasPopup;
        private Uri m_CurrentTheme = ModernUI.Presentation.AppearanceManager.Current.ThemeSource;
        private double m_dbPosXForPositioning = double.MaxValue;
        private System.Windows.Media.Color m_CurrentAccentColor = ModernUI.Presentation.AppearanceManager.Current.AccentColor;
        /// <summary>
        /// Custom cursors are loaded from embedded resources in the constructor outside design
        /// mode, so in the designer they stay null.
        /// </summary>
        private Cursor m_LockCursor;
        private Cursor m_FetchCursor;
        private readonly Dispatcher m_dispatcher;
        private bool m_boIsTouchManipulation;
        private bool m_boManipulationCanceled;

        /// <summary>
        /// Created in the constructor with this control as its callback target. The EnableFetching
        /// callback turns fetching on or off through this helper.
        /// </summary>
        private SelectionFetching m_FetchHelper;
        /// <summary>
        /// Replaced with the bound collection whenever EngravableObjectList changes, and used as
        /// the ItemsSource of the object canvas.
        /// </summary>
        private ObservableCollection<ViewModel.EngravableObjectViewRecord> m_EngrObjList;

        /// <summary>
        /// These index fields start at -1. Elsewhere in this class, an object index of -1 from
        /// GetCursorObjectIndex means no object is under the cursor.
        /// </summary>
        private int m_inObjectIndexFrom = -1;
        private int m_inCurrentObjectBelowMovingMouse = -1;
        private bool m_boMoveOtherObjects = true;
        private bool m_boInsideDraggingObject = false;
        /// <summary>
        /// Points start as NaN, so any arithmetic done on them before they are assigned yields NaN
        /// rather than a plausible coordinate.
        /// </summary>
        private Point m_ptDragStartScreenCoordinates = new Point(Double.NaN, Double.NaN);
        private Point m_ptCanvasMoveStart = new Point(Double.NaN, Double.NaN);
        private Point m_ptContentOffset = new Point(Double.NaN, Double.NaN);
        /// <summary>
        /// Exposed as Scale, which is multiplied by Zoom to give ZoomScale. It starts at 1 and is
        /// recomputed by UpdateScale when the layout or canvas size changes.
        /// </summary>
        private double m_dbScaleToMM = 1;
        /// <summary>
        /// Backing field shared by Zoom, ZoomForCombo and the zoom commands. Only the Zoom setter
        /// should write it, so the view model and the trackers stay in step.
        /// </summary>
        private double m_dbZoom = 1;
        private bool m_boIsSelectOtherDuringMultiSelect = false;

        private bool m_boTouchDown = false;
        /// <summary>
        /// Tooltip state below is cleared as a whole when IsEndless changes: the timer is stopped
        /// and dropped, the empty space reset to 0 and the tooltip text removed.
        /// </summary>
        private DispatcherTimer m_PopupTimer;
        private bool m_boTouchPopupTimerInstalled = false;

        private Thumb m_ManipulationThumb;
        private bool m_boIsDragging;
        private bool m_boIsMouseOverItemAndDraggingAllowed = false;
        private bool m_boMoveCanvasAllowed;
        private double m_dbEmptySpace = 0;
        private string m_strToolTipText = null;
        private ToolTip m_EmptySpaceORRemarksTooltip;
        private Point m_ptToolTipRefPoint;
        private DispatcherTimer m_ToolTipTimer;
        private double m_dbLastObjectMovingPos;
        private System.Windows.Point m_ptLastDragPoint;
        /// <summary>
        /// Cached canvas size in pixels. The setters call UpdateScale only when a value actually
        /// changes.
        /// </summary>
        private double m_dbCanvasActualWidth = 0;
        private double m_dbCanvasActualHeight = 0;
        private bool m_boDisplayAnalyzed3DLayer = false;
        private System.Windows.Media.Imaging.BitmapSource m_Analyze3DPreview;
        /// <summary>
        /// Relay commands are created lazily on first access of their ICommand property and then
        /// reused.
        /// </summary>
        private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_zoomIn;
        private BindingList<string> m_ZoomList = new BindingList<string>();
        private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_zoomOut;
        private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_zoomAll;
        private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_removeAll;
        private bool m_boShowActualPositionPopup;
        private string m_strActualPosition;
        #endregion Fields


        #region Constructor
        public PositioningControlView()
        {
            // The list is filled before InitializeComponent, so XAML bindings find the preset zoom
            // choices on their first read.
            ZoomList = new BindingList<string>
                       {"1", "2", "5", "10", "15", "20"};
            InitializeComponent();
            m_dispatcher = Dispatcher.CurrentDispatcher;

            m_boIsTouchManipulation = false;
            m_boManipulationCanceled = false;
            m_FetchHelper = new SelectionFetching(this);
            m_EngrObjList = new ObservableCollection<ViewModel.EngravableObjectViewRecord>();

            // The six tracker handles start disabled. The IsEndless callback enables them for a
            // finite layout and disables them again for an endless one.
            RectTracker_TopLeft.IsEnabled = false;
            RectTracker_HeightTop.IsEnabled = false;
            RectTracker_TopRight.IsEnabled = false;
            RectTracker_BottomLeft.IsEnabled = false;
            RectTracker_HeightBottom.IsEnabled = false;
            RectTracker_BottomRight.IsEnabled = false;

            m_inCurrentObjectBelowMovingMouse = -1;
            m_boInsideDraggingObject = false;

            // Resource streams are read only at run time, because the designer cannot resolve the
            // pack URIs.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                var resLockCursor = Application.GetResourceStream(new Uri("/OutputWPF;component/Resources/LockCursor.cur", UriKind.Relative));
                m_LockCursor = new System.Windows.Input.Cursor(resLockCursor.Stream);

                var resFetchCursor = Application.GetResourceStream(new Uri("/OutputWPF;component/Resources/FetchCursor.cur", UriKind.Relative));
                m_FetchCursor = new System.Windows.Input.Cursor(resFetchCursor.Stream);
            }
            // Prepares the named fade storyboards for the zoom buttons before they are first
            // played.
            Animations.InitAnimation(this, "FadeInZoomButtons");
            Animations.InitAnimation(this, "FadeOutZoomButtons");
        }
        #endregion Constructor

        #region Properties
        #region GlobalSettings
        /// <summary>
        /// get or set Length [mm]
        /// </summary>
        public double LengthMm
        {
            // Changes to this property and to CircumferenceMm reach OnDependencyPropertyChanged,
            // which rescales the canvas and raises the dependent width, height and inch
            // notifications.
            get { return (double) GetValue(LengthProperty); }
            set { SetValue(LengthProperty, value); }
        }

        /// <summary>
        /// get or set Circumference [mm]
        /// </summary>
        public double CircumferenceMm
        {
            get { return (double) GetValue(CircumferenceProperty); }
            set { SetValue(CircumferenceProperty, value); }
        }

		/// <summary>
        /// get EngravableObjectList
        /// </summary>
        public ObservableCollection<EngravableObjectViewRecord> EngravableObjectList
        {
            // Setting this property through the change callback swaps the items source of the
            // object canvas to the new collection.
            get { return (ObservableCollection<EngravableObjectViewRecord>)GetValue(EngravableObjectListProperty); }
            set { SetValue(EngravableObjectListProperty, value); }
        }

        /// <summary>
        /// get or set SelectedObjectIndexToDisplay to the selected object
        /// </summary>
        public int CurrentSelectedObject
        {
            // Each change re-raises PropertyChanged, refreshes both trackers and the exchange
            // button, and re-reads bindings for the new index.
            get { return (int)GetValue(CurrentSelectedObjectProperty); }
            set { SetValue(CurrentSelectedObjectProperty, value); }
        }

		/// <summary>
        /// get EngravableObjectChanged
        /// </summary>
        public ObjectChangedStruct EngravableObjectChanged
        {
            // The change callback takes no action for this property or for InlayObjectChanged.
            // Only the value is stored.
            get { return (ObjectChangedStruct)GetValue(EngravableObjectChangedProperty); }
            set { SetValue(EngravableObjectChangedProperty, value); }
        }

		/// <summary>
        /// get InlayObjectChanged
        /// </summary>
        public ObjectChangedStruct InlayObjectChanged
        {
            get { return (ObjectChangedStruct)GetValue(InlayObjectChangedProperty); }
            set { SetValue(InlayObjectChangedProperty, value); }
        }

		/// <summary>
        /// get CurrentPositioningScaling [-]
        /// </summary>
        public double PositioningScaling
        {
            get { return (double)GetValue(PositioningScalingProperty); }
            set { SetValue(PositioningScalingProperty, value); }
        }

		/// <summary>
        /// get UpdateObjectTracker [-]
        /// </summary>
        public bool UpdateObjectTracker
        {
            // Toggling this value in either direction forces both trackers to be redrawn for the
            // current selection.
            get { return (bool)GetValue(UpdateObjectTrackerProperty); }
            set { SetValue(UpdateObjectTrackerProperty, value); }
        }

        /// <summary>
        /// get or set -->EnableFetching [-]
        /// </summary>
        public bool EnableFetching
        {
            // The callback forwards the new value to the fetch helper. When the value is false, it
            // also hides the fetch rectangle and clears the item cursor.
            get { return (bool)GetValue(EnableFetchingProperty); }
            set { SetValue(EnableFetchingProperty, value); }
        }

        /// <summary>
        /// get FetchRectangle [mm]
        /// </summary>
        public Rect FetchRectangleMm
        {
            // The rectangle is in the inner canvas's coordinates. An empty rectangle shrinks the
            // shape to zero size and leaves its last position unchanged.
            get { return (Rect)GetValue(FetchRectangleProperty); }
            set { SetValue(FetchRectangleProperty, value); }
        }

        /// <summary>
        /// get CurrentFetchedObject [-]
        /// </summary>
        public int CurrentFetchedObject
        {
            get { return (int)GetValue(CurrentFetchedObjectProperty); }
            set { SetValue(CurrentFetchedObjectProperty, value); }
        }
		
        public bool FetchingWidthAllowed
        {
            get { return (bool)GetValue(FetchingWidthAllowedProperty); }
            set { SetValue(FetchingWidthAllowedProperty, value); }
        }
		
        public bool FetchingHeightAllowed
        {
            get { return (bool)GetValue(FetchingHeightAllowedProperty); }
            set { SetValue(FetchingHeightAllowedProperty, value); }
        }

        /// <summary>
        /// When the value is true, the inner canvas shows the fetch cursor, and the item layer
        /// shows a No cursor if an object is under the mouse.
        /// </summary>
        public bool FetchingForTextOrMarkingObject
        {
            get { return (bool)GetValue(FetchingForTextOrMarkingObjectProperty); }
            set { SetValue(FetchingForTextOrMarkingObjectProperty, value); }
        }

		/// <summary>
		/// get or set HeadPosition
        /// </summary>
        public double HeadPositionMm
        {
            get { return (double)GetValue(HeadPositionProperty); }
            set { SetValue(HeadPositionProperty, value); }
        }

		/// <summary>
		/// get or set HeadDistance
        /// </summary>
        public double HeadDistanceMm
        {
            get { return (double)GetValue(HeadDistanceProperty); }
            set { SetValue(HeadDistanceProperty, value); }
        }

		/// <summary>
		/// get or set jobis active
        /// </summary>
        public bool IsJobActive
        {
            // Activating a job resets the zoom to 1 and turns off touch manipulation on the scroll
            // viewer and the inner canvas. Deactivating turns it back on.
            get { return (bool)GetValue(JobActiveProperty); }
            set { SetValue(JobActiveProperty, value); }
        }

		/// <summary>
		/// get or set if the device is endless
        /// </summary>
        public bool IsEndless
        {
            // Switches between the endless and finite backgrounds and enables or disables the six
            // tracker handles.
            get { return (bool)GetValue(EndlessDeviceProperty); }
            set { SetValue(EndlessDeviceProperty, value); }
        }

        public bool IsObjectManipulationEnabled
        {
            get { return (bool)GetValue(ObjectManipulationEnabledProperty); }
            set { SetValue(ObjectManipulationEnabledProperty, value); }
        }

        public Rect ShowWarningRect
        {
            get { return (Rect)GetValue(ShowWarningRectProperty); }
            set { SetValue(ShowWarningRectProperty, value); }
        }

        public Rect ShowEmptySpaceRect
        {
            get { return (Rect)GetValue(ShowEmptySpaceRectProperty); }
            set { SetValue(ShowEmptySpaceRectProperty, value); }
        }

        public bool DisplayColoredLayer
        {
            get { return (bool)GetValue(DisplayColoredLayerProperty); }
            set { SetValue(DisplayColoredLayerProperty, value); }
        }

        public bool DisplayParts
        {
            get { return ((bool)GetValue(DisplayPartsProperty)); }
            set { SetValue(DisplayPartsProperty, value); }
        }

        #endregion GlobalSettings

        public bool IsDisplayed { get; set; }

        /// <summary>
        /// Getter method that converts the Circumference into [inch]
        /// </summary>
        public double CircumferenceInch
        {
          // Divides by 25.4 mm per inch, so 254 mm gives 10 inches. The LengthMm and
          // CircumferenceMm callback raises its change notification, because this value is
          // computed.
          get { return CircumferenceMm/25.4; }
        }

        /// <summary>
        /// get the length value in [inch]
        /// </summary>
        public double LengthInch
        {
            get { return LengthMm/25.4; }
        }

        /// <summary>
        /// Gets the Scaling from PositioningControl Width to ActuallyWidth
        /// </summary>
        public double Scale
        {
            get { return m_dbScaleToMM; }
        }

        /// <summary>
        /// Gets and sets the zoom factor for the PositioningCanvas
        /// </summary>
        public double Zoom
        {
            get
            {
                return m_dbZoom;

            }
            set
            {
                // The equality check stops repeated notifications and refreshes when a binding
                // writes back the same value.
                if (value != m_dbZoom)
                {
                    // The field is stored first, so the refresh calls below run after the new zoom
                    // is in place.
                    m_dbZoom = value;
                    (DataContext as ArrangerVM).PositioningZoom = value;
                    // ZoomForCombo and ZoomScale both derive from the zoom field, so their
                    // bindings must be told as well.
                    OnPropertyChanged("Zoom");
                    OnPropertyChanged("ZoomForCombo");
                    OnPropertyChanged("ZoomScale");
                    CheckForRenderAnimation();
                    UpdateScrollbarVisibility();
                    UpdateRectTracker(this.CurrentSelectedObject);
                    UpdateInlayRectTracker(this.CurrentSelectedObject);
                }
            }
        }

        /// <summary>
        /// Gets and sets the zoom factor for the PositioningCanvas from ComboBox
        /// </summary>
        public double ZoomForCombo
        {
            get
            {
                return m_dbZoom;

            }
            set
            {
                // Only changes are handled. Values outside 1 to 32 are rejected by re-raising both
                // zoom notifications, so the bound combo box falls back to the current zoom.
                // Typing 50, for example, snaps the box back.
                if (value != m_dbZoom)
                {
                    double dbOldZoom = m_dbZoom;
                    if (value < c_dbMinZoom || value > c_dbMaxZoom)
                    {
                        OnPropertyChanged("Zoom");
                        OnPropertyChanged("ZoomForCombo");
                        return;
                    }

                    Zoom = value;

                    ScrollViewer scrollView = this.ScrollView_JobLayout;
                    Point ptMiddleOfView = new Point();
                    ptMiddleOfView.X = scrollView.ActualWidth/2;
                    ptMiddleOfView.Y = scrollView.ActualHeight/2;
                    // The centre of the visible area is mapped into inner-canvas coordinates and
                    // multiplied by Scale. It then serves as the pivot for the offset calculation.
                    Point ptCenterInMM = this.ScrollView_JobLayout.TranslatePoint(ptMiddleOfView, Canvas_JobLayoutInner);
                    ptCenterInMM.X *= this.Scale;
                    ptCenterInMM.Y *= this.Scale;
                    double dbHrzOffset = scrollView.HorizontalOffset;
                    double dbVerOffset = scrollView.VerticalOffset;

                    // The scale factor is the zoom difference plus one. Example: zooming from 1 to
                    // 2 gives factor 2 around centre x = 100, so the origin maps to 100 - 2*100 =
                    // -100. The new offset is then max(100 + horizontal offset, 0).
                    var st = new ScaleTransform(Zoom - dbOldZoom + 1, Zoom - dbOldZoom + 1, ptCenterInMM.X, ptCenterInMM.Y);
                    var ptScrollOffset = st.Transform(new Point(0, 0));
                    // Negative offsets are clamped to 0, because a scroll viewer cannot scroll
                    // before its start.
                    ptScrollOffset.X = Math.Max(-ptScrollOffset.X + dbHrzOffset, 0);
                    ptScrollOffset.Y = Math.Max(-ptScrollOffset.Y + dbVerOffset, 0);
                    scrollView.ScrollToHorizontalOffset(ptScrollOffset.X);
                    scrollView.ScrollToVerticalOffset(ptScrollOffset.Y);
                    // The layout is updated at once, so the new offsets apply before any further
                    // input is handled.
                    scrollView.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Gets and sets the ZoomList 
        /// </summary>
        public BindingList<string> ZoomList
        {
            get { return m_ZoomList; }
            // Replacing the list raises ZoomList, so a bound combo box picks up the new choices.
            set { m_ZoomList = value; OnPropertyChanged("ZoomList"); }
        }

        /// <summary>
        /// Gets the scale of the Canvas with Zoom
        /// </summary>
        public double ZoomScale
        {
            // Example: Zoom 2 with Scale 0.5 gives ZoomScale 1. The Zoom setter raises ZoomScale,
            // but a change of Scale alone is not announced here.
            get { return Zoom * Scale; }
        }

        /// <summary>
        /// Attach or deattach the CamCLR ActualSize observer to the outer coords of the PositioningControl
        /// </summary>
        public void AttachToActualSizeObserver(Boolean u_boAttach)
        {
            // Sets the attached Observe property on the scroll viewer. Attaching recomputes
            // scrollbar visibility, while detaching restores both scrollbars to Auto.
            ScrollView_JobLayout.SetValue(GALDEVIO.Zaldavex.CAMCLRLib.ActualSizeObserver.ObserveProperty, u_boAttach);
            if (u_boAttach)
                UpdateScrollbarVisibility();
            else
            {
                ScrollView_JobLayout.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                ScrollView_JobLayout.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
        }

        /// <summary>
        /// Gets and sets the actual width of the canvas
        /// </summary>
        public double CanvasActualWidth
        {
            get { return m_dbCanvasActualWidth; }
            set
            {
                // UpdateScale runs only when the width really changes, which avoids rescaling on
                // repeated equal layout passes.
                if (value != m_dbCanvasActualWidth)
                {
                    m_dbCanvasActualWidth = value;
                    UpdateScale();
                }
            }
        }

        /// <summary>
        /// Gets and sets the actual height of the canvas
        /// </summary>
        public double CanvasActualHeight
        {
            get { return m_dbCanvasActualHeight; }
            set
            {
                if (value != m_dbCanvasActualHeight)
                {
                    m_dbCanvasActualHeight = value;
                    UpdateScale();
                }
            }
        }

        /// <summary>
        /// Gets the CanvasViewWidth [mm] from the LengthMm Property
        /// </summary>
        public double CanvasViewWidth
        {
            // The canvas view spans LengthMm horizontally and CircumferenceMm vertically, both in
            // millimetres.
            get { return LengthMm; }
        }

        /// <summary>
        /// Gets the CanvasViewHeight [mm] from the CircumferenceMm Property
        /// </summary>
        public double CanvasViewHeight
        {
            get { return this.CircumferenceMm; }
        }
        /// <summary>
        /// The flag for the analyzed3D layer
        /// </summary>
        public bool DisplayAnalyzed3DLayer
        {
            get { return m_boDisplayAnalyzed3DLayer; }
            set
            {
                // PropertyChanged is raised only on a real change. The Is3DPrintformValid callback
                // forces this flag to false when the printform becomes invalid.
                if (m_boDisplayAnalyzed3DLayer != value)
                {
                    m_boDisplayAnalyzed3DLayer = value;
                    OnPropertyChanged("DisplayAnalyzed3DLayer");
                }
            }
        }

        /// <summary>
        /// The imagesource for the analyzed3D preview
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource Analyze3DPreview
        {
            get { return m_Analyze3DPreview; }
            set
            {
                // Every assignment raises PropertyChanged, even when the same bitmap is set again.
                m_Analyze3DPreview = value;
                OnPropertyChanged("Analyze3DPreview");
            }
        }

        /// <summary>
        /// Gets and sets if the actual position popup is visible
        /// </summary>
        public bool ShowActualPositionPopup
        {
            get { return m_boShowActualPositionPopup; }
            set
            {
                // Both popup properties raise PropertyChanged only when the value differs from the
                // stored one.
                if(m_boShowActualPositionPopup != value)
                {
                    m_boShowActualPositionPopup = value;
                    OnPropertyChanged("ShowActualPositionPopup");
                }
            }
        }

        /// <summary>
        /// Gets and sets the actual position in string format
        /// </summary>
        public string ActualPosition
        {
            get { return m_strActualPosition; }
            set
            {
                if (m_strActualPosition != value)
                {
                    m_strActualPosition = value;
                    OnPropertyChanged("ActualPosition");
                }
            }
        }

        public bool Is3DPrintformValid
        {
            get { return ((bool)GetValue(Is3DPrintformValidProperty)); }
            // Setting the value through this wrapper always calls Update3DAnalyze after SetValue.
            // A WPF binding writes with SetValue directly and reaches only the change callback,
            // which calls Update3DAnalyze for true only.
            set { SetValue(Is3DPrintformValidProperty, value); Update3DAnalyze(); }
        }

        public System.Windows.Media.Brush HeadPositionColor
        {
            get { return ((System.Windows.Media.Brush)GetValue(HeadPositionColorProperty)); }
            set { SetValue(HeadPositionColorProperty, value); }
        }

        /// <summary>
        /// frame work function to receive all dependency property changed 
        /// events for this control
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The callback is static and shared by every registered property, so it checks the
                // sender's type before casting.
                if (null != obj &&
                    obj is PositioningControlView)
                {
                    PositioningControlView thisObj = obj as PositioningControlView;

                    // The case labels must match the names under which the properties are
                    // registered. Any other name reaches the default branch and throws.
                    switch (e.Property.Name)
                    {
                        // These properties need no extra work when they change. They are listed so
                        // that they do not fall through to the default exception.
                        case "CurrentFetchedObject":
                            break;
                        case "FetchingWidthAllowed":
                            break;
                        case "FetchingHeightAllowed":
                            break;
                        case "EngravableObjectChanged":
                            break;
                        case "InlayObjectChanged":
                            break;
                        case "DisplayColoredLayer":
                            break;
                        
                        case "EngravableObjectList":
                            {
                                // The local field and the ItemsSource are replaced together, so
                                // the canvas always shows the collection that is currently bound.
                                thisObj.m_EngrObjList = (ObservableCollection<EngravableObjectViewRecord>)e.NewValue;
                                thisObj.Canvas_ItemsControl.ItemsSource = thisObj.m_EngrObjList;
                                break;
                            }
                        case "LengthMm":
                        case "CircumferenceMm":
                            {
                                // The scale is updated before the notifications are raised, so
                                // bindings that read the canvas size see the new factor.
                                thisObj.UpdateScale();
                                thisObj.OnPropertyChanged("CanvasViewWidth");
                                thisObj.OnPropertyChanged("CanvasViewHeight");
                                thisObj.CanvasAreaChanged();
                                thisObj.OnPropertyChanged("CircumferenceInch");
                                thisObj.OnPropertyChanged("LengthInch");
                                break;
                            }
                        case "EnableFetching":
                            {
                                thisObj.m_FetchHelper.EnableFetching((bool)e.NewValue);

                                // The trackers, the exchange button and the scrollbars are
                                // refreshed after fetching is switched on or off, in both cases.
                                if ((false == (bool)e.NewValue))
                                {
                                    thisObj.Rectangle_Fetch.Visibility = Visibility.Hidden;
                                    thisObj.Canvas_ItemsControl.Cursor = null;
                                }

                                thisObj.UpdateRectTracker(thisObj.CurrentSelectedObject);
                                thisObj.UpdateInlayRectTracker(thisObj.CurrentSelectedObject);
                                thisObj.UpdateExchangeButtonCanBeShown();
                                thisObj.UpdateScrollbarVisibility();
                                break;
                            }
                        case "FetchingForTextOrMarkingObject":
                            {
                                if ((bool)e.NewValue)
                                {
                                    thisObj.Canvas_JobLayoutInner.Cursor = thisObj.m_FetchCursor;

                                    // With an object under the mouse, the item layer shows the No
                                    // cursor. With empty space under it, the item layer clears its
                                    // own cursor so the canvas fetch cursor shows through.
                                    if (thisObj.GetCursorObjectIndex(Mouse.GetPosition(thisObj.Canvas_JobLayoutInner)) == -1)
                                        thisObj.Canvas_ItemsControl.Cursor = null;
                                    else
                                        thisObj.Canvas_ItemsControl.Cursor = System.Windows.Input.Cursors.No;
                                }
                                else
                                {
                                    thisObj.Canvas_JobLayoutInner.Cursor = null;
                                    thisObj.Canvas_ItemsControl.Cursor = null;
                                }
                                break;
                            }
                        case "FetchRectangleMm":
                            {
                                Rect fetchMM = (Rect)e.NewValue;

                                // Rect.Empty has infinite position and negative-infinite size,
                                // which cannot be assigned to a shape. The shape is shrunk to zero
                                // instead.
                                if (fetchMM.IsEmpty)
                                {
                                    thisObj.Rectangle_Fetch.Width = thisObj.Rectangle_Fetch.Height = 0;
                                }
                                else
                                {
                                    Canvas.SetLeft(thisObj.Rectangle_Fetch, fetchMM.X);
                                    Canvas.SetTop(thisObj.Rectangle_Fetch, fetchMM.Y);
                                    thisObj.Rectangle_Fetch.Width = fetchMM.Width;
                                    thisObj.Rectangle_Fetch.Height = fetchMM.Height;
                                }
                                break;
                            }
                        case "CurrentSelectedObject":
                            {
                                thisObj.OnPropertyChanged("CurrentSelectedObject");
                                thisObj.UpdateExchangeButtonCanBeShown();

                                thisObj.UpdateRectTracker(thisObj.CurrentSelectedObject);
                                thisObj.UpdateInlayRectTracker(thisObj.CurrentSelectedObject);
                                thisObj.SearchForBindings(thisObj.CurrentSelectedObject);

                                // Focus goes to the inner canvas only while the mouse is over the
                                // control, so changing the selection from elsewhere does not take
                                // focus away.
                                if (thisObj.IsMouseOver)
                                    thisObj.Canvas_JobLayoutInner.Focus();
                                break;
                            }
                        case "HeadDistanceMm":
                        case "HeadPositionMm":
                            {
                                thisObj.UpdateHeadPosition();
                                break;
                            }
                        case "IsJobActive":
                            {
                                if ((bool)e.NewValue)
                                {
                                    // Setting Zoom here goes through its full setter, so the view
                                    // model, scrollbars and trackers are updated at the same time.
                                    thisObj.Zoom = 1;
                                    thisObj.ScrollView_JobLayout.IsManipulationEnabled = false;
                                    thisObj.Canvas_JobLayoutInner.IsManipulationEnabled = false;
                                }
                                else
                                {
                                    thisObj.ScrollView_JobLayout.IsManipulationEnabled = true;
                                    thisObj.Canvas_JobLayoutInner.IsManipulationEnabled = true;
                                }
                                thisObj.UpdateExchangeButtonCanBeShown();
                                break;
                            }
                        case "IsEndless":
                            {
                                if ((bool)e.NewValue)
                                {
                                    thisObj.RectTracker_TopLeft.IsEnabled = false;
                                    thisObj.RectTracker_HeightTop.IsEnabled = false;
                                    thisObj.RectTracker_TopRight.IsEnabled = false;
                                    thisObj.RectTracker_BottomLeft.IsEnabled = false;
                                    thisObj.RectTracker_HeightBottom.IsEnabled = false;
                                    thisObj.RectTracker_BottomRight.IsEnabled = false;
                                    thisObj.Background_Finite.Visibility = Visibility.Collapsed;
                                    thisObj.Background_Endless.Visibility = Visibility.Visible;
                                }
                                else // standard
                                {
                                    thisObj.RectTracker_TopLeft.IsEnabled = true;
                                    thisObj.RectTracker_HeightTop.IsEnabled = true;
                                    thisObj.RectTracker_TopRight.IsEnabled = true;
                                    thisObj.RectTracker_BottomLeft.IsEnabled = true;
                                    thisObj.RectTracker_HeightBottom.IsEnabled = true;
                                    thisObj.RectTracker_BottomRight.IsEnabled = true;
                                    thisObj.Background_Endless.Visibility = Visibility.Collapsed;
                                    thisObj.Background_Finite.Visibility = Visibility.Visible;
                                }
                                // Any pending tooltip timer is stopped and dropped, and the
                                // empty-space and remarks tooltip state is reset, so no tooltip
                                // from the previous mode is shown later.
                                if (thisObj.m_ToolTipTimer != null)
                                {
                                    thisObj.m_ToolTipTimer.Stop();
                                    thisObj.m_ToolTipTimer = null;
                                }
                                thisObj.m_dbEmptySpace = 0;
                                thisObj.m_strToolTipText = null;
                                thisObj.Canvas_JobLayoutInner.ToolTip = null;
                                thisObj.m_EmptySpaceORRemarksTooltip = null;
                                break;
                            }
                        case "UpdateObjectTracker":
                        {
                            thisObj.UpdateRectTracker(thisObj.CurrentSelectedObject);
                            thisObj.UpdateInlayRectTracker(thisObj.CurrentSelectedObject);
                            break;
                        }
                        case "IsObjectManipulationEnabled":
                        {
                            // Only the main tracker is refreshed here. The inlay tracker is left
                            // as it is.
                            thisObj.UpdateRectTracker(thisObj.CurrentSelectedObject);
                            break;
                        }
                        case "ShowWarningRect":
                        {
                            thisObj.UpdateWarningRect();
                            break;
                        }
                        case "ShowEmptySpaceRect":
                        {
                            thisObj.UpdateEmptySpaceRect();
                            break;
                        }
                        case "DisplayParts":
                        {
                            thisObj.OnPropertyChanged("DisplayParts");
                            break;
                        }
                        case "HeadPositionColor":
                        {
                            thisObj.UpdateHeadPosition();
                            break;
                        }
                        case "Is3DPrintformValid":
                        {
                            // A valid printform starts a new 3D analysis. An invalid one hides the
                            // analysed layer.
                            if((bool)e.NewValue)
                                thisObj.Update3DAnalyze();
                            else
                                thisObj.DisplayAnalyzed3DLayer = false;
                            break;
                        }
                        default:
                            // The exception is caught below and shown as an error dialog, so an
                            // unknown property name is reported rather than crashing the control.
                            throw new NotImplementedException("Property not implemented in PositioningControlView");
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in the callback, including those from the refresh routines, is
                // converted and shown in an error dialog rather than rethrown.
                GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexTextMgr.ShowErrorDlg(GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        #endregion


        #region Commands

        public System.Windows.Input.ICommand ZoomInCommand
        {
            get
            {
                if (m_zoomIn == null)
                {
                    // The CanExecute delegate reads CanZoomIn, so the bound button is disabled
                    // once the zoom reaches 32.
                    m_zoomIn = new GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand(
                        () => ZoomIn(),
                        () => CanZoomIn
                    );
                }
                return m_zoomIn;
            }
        }

        private void ZoomIn()
        {
            if (CanZoomIn)
            {
                double dbOldZoom = m_dbZoom;
                // Doubles the zoom up to 32. Example: 16 gives 32, and 32 is no longer allowed by
                // CanZoomIn.
                Zoom = Math.Min(m_dbZoom * c_dbZoomStep, c_dbMaxZoom);

                ScrollViewer scrollView = this.ScrollView_JobLayout;
                Point ptMiddleOfView = new Point();
                ptMiddleOfView.X = scrollView.ActualWidth / 2;
                ptMiddleOfView.Y = scrollView.ActualHeight / 2;
                Point ptCenterInMM = this.ScrollView_JobLayout.TranslatePoint(ptMiddleOfView, Canvas_JobLayoutInner);
                ptCenterInMM.X *= this.Scale;
                ptCenterInMM.Y *= this.Scale;
                double dbHrzOffset = scrollView.HorizontalOffset;
                double dbVerOffset = scrollView.VerticalOffset;

                // Same offset calculation as ZoomForCombo. Going from 4 to 8 gives factor 5, so
                // the origin moves by -4 times the pivot, plus the current offset.
                var st = new ScaleTransform(Zoom - dbOldZoom + 1, Zoom - dbOldZoom + 1, ptCenterInMM.X, ptCenterInMM.Y);
                var ptScrollOffset = st.Transform(new Point(0, 0));
                ptScrollOffset.X = Math.Max(-ptScrollOffset.X + dbHrzOffset, 0);
                ptScrollOffset.Y = Math.Max(-ptScrollOffset.Y + dbVerOffset, 0);
                scrollView.ScrollToHorizontalOffset(ptScrollOffset.X);
                scrollView.ScrollToVerticalOffset(ptScrollOffset.Y);
                scrollView.UpdateLayout();
            }
        }

        private bool CanZoomIn
        {
            get { return m_dbZoom < c_dbMaxZoom; }
        }

        public System.Windows.Input.ICommand ZoomOutCommand
        {
            get
            {
                if (m_zoomOut == null)
                {
                    m_zoomOut = new GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand(
                       () => ZoomOut(),
                       () => CanZoomOut
                       );
                }
                return m_zoomOut;
            }
        }

        private void ZoomOut()
        {
            if (CanZoomOut)
            {
                double dbOldZoom = m_dbZoom;
                // Halves the zoom down to 1. Example: 2 gives 1, and 1 is no longer allowed by
                // CanZoomOut.
                Zoom = Math.Max(m_dbZoom / c_dbZoomStep, c_dbMinZoom);

                ScrollViewer scrollView = this.ScrollView_JobLayout;
                Point ptMiddleOfView = new Point();
                ptMiddleOfView.X = scrollView.ActualWidth / 2;
                ptMiddleOfView.Y = scrollView.ActualHeight / 2;
                Point ptCenterInMM = this.ScrollView_JobLayout.TranslatePoint(ptMiddleOfView, Canvas_JobLayoutInner);
                ptCenterInMM.X *= this.Scale;
                ptCenterInMM.Y *= this.Scale;
                double dbHrzOffset = scrollView.HorizontalOffset;
                double dbVerOffset = scrollView.VerticalOffset;

                // When zooming out, the factor is one minus the drop in zoom. From 2 to 1 it is 0,
                // so the origin maps onto the pivot itself and the new offset is max(offset -
                // pivot, 0).
                var st = new ScaleTransform(Zoom - dbOldZoom + 1, Zoom - dbOldZoom + 1, ptCenterInMM.X, ptCenterInMM.Y);
                var ptScrollOffset = st.Transform(new Point (0,0));
                ptScrollOffset.X = Math.Max(-ptScrollOffset.X + dbHrzOffset, 0);
                ptScrollOffset.Y = Math.Max(-ptScrollOffset.Y + dbVerOffset, 0);
                scrollView.ScrollToHorizontalOffset(ptScrollOffset.X);
                scrollView.ScrollToVerticalOffset(ptScrollOffset.Y);
                scrollView.UpdateLayout();
            }
        }

        private bool CanZoomOut
        {
            get { return m_dbZoom > c_dbMinZoom; }
        }

        public System.Windows.Input.ICommand ZoomAllCommand
        {
            get
            {
                if (m_zoomAll == null)
                {
                    m_zoomAll = new GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand(
                        () => ZoomAll(),
                        () => CanZoomAll
                    );
                }
                return m_zoomAll;
            }
        }

        private void ZoomAll()
        {
            if (CanZoomAll)
            {
                // The zoom is reset through the Zoom setter without adjusting scroll offsets,
                // unlike ZoomIn and ZoomOut.
                Zoom = c_dbMinZoom;
            }
        }

        private bool CanZoomAll
        {
            // Enabled whenever the zoom is not already at its minimum of 1.
            get { return m_dbZoom != c_dbMinZoom; }
        }

        #endregion

    }
}
