using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// This is the UserControl in which all visual power image objects are placed and manipulated
    /// including 3D coloring information
    /// </summary>
    public partial class PositioningControlView : UserControl, ISelectionFetchingCB, INotifyPropertyChanged
    {
        /// <summary>
        /// register engravableObjectList as dependency property that this usercontrol can use it
        /// </summary>
        public static readonly DependencyProperty EngravableObjectListProperty =
             DependencyProperty.Register(
             "EngravableObjectList",
             typeof(ObservableCollection<EngravableObjectViewRecord>),
             typeof(PositioningControlView),
             new UIPropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register currentSelectedObject as dependency property that this usercontrol can use it
        /// </summary>
        public static readonly DependencyProperty CurrentSelectedObjectProperty =
             DependencyProperty.Register(
             "CurrentSelectedObject",
             typeof(int),
             typeof(PositioningControlView),
             new UIPropertyMetadata(-1, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register engravableObjectChanged as dependency property that this usercontrol can use it
        /// </summary>
        public static readonly DependencyProperty EngravableObjectChangedProperty =
             DependencyProperty.Register(
             "EngravableObjectChanged",
             typeof(ObjectChangedStruct),
             typeof(PositioningControlView),
             new UIPropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register inlayObjectChanged as dependency property that this usercontrol can use it
        /// </summary>
        public static readonly DependencyProperty InlayObjectChangedProperty =
             DependencyProperty.Register(
             "InlayObjectChanged",
             typeof(ObjectChangedStruct),
             typeof(PositioningControlView),
             new UIPropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register positioningScaling as dependency property that this usercontrol can use it
        /// </summary>
        public static readonly DependencyProperty PositioningScalingProperty =
             DependencyProperty.Register(
             "PositioningScaling",
             typeof(double),
             typeof(PositioningControlView),
             new UIPropertyMetadata(1d));

        /// <summary>
        /// register UpdateObjectTracker as dependency property that this usercontrol can use it
        /// </summary>
        public static readonly DependencyProperty UpdateObjectTrackerProperty =
               DependencyProperty.Register(
               "UpdateObjectTracker",
               typeof(bool),
               typeof(PositioningControlView),
               new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));


        /// <summary>
        /// is object manipulation by this user control enabled?
        /// </summary>
        public static readonly DependencyProperty ObjectManipulationEnabledProperty =
               DependencyProperty.Register(
               "IsObjectManipulationEnabled",
               typeof(bool),
               typeof(PositioningControlView),
               new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// Warning rectangle to show in the view. The default is Rect.Empty, not a zero-sized
        /// rectangle at the origin, so "nothing set" can be told apart from a real rectangle at
        /// 0,0. A change goes through OnDependencyPropertyChanged like most other properties of
        /// this control.
        /// </summary>
        public static readonly DependencyProperty ShowWarningRectProperty =
               DependencyProperty.Register(
               "ShowWarningRect",
               typeof(Rect),
               typeof(PositioningControlView),
               new UIPropertyMetadata(Rect.Empty, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// Empty-space rectangle to show in the view. Like ShowWarningRect, it defaults to
        /// Rect.Empty and reports changes through OnDependencyPropertyChanged. Both rectangles
        /// share one callback, so any code that handles them must check which property changed.
        /// </summary>
        public static readonly DependencyProperty ShowEmptySpaceRectProperty =
              DependencyProperty.Register(
              "ShowEmptySpaceRect",
              typeof(Rect),
              typeof(PositioningControlView),
              new UIPropertyMetadata(Rect.Empty, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register "Length" as a dependentency property so that this usercontrol may use it
        /// </summary>
        public static readonly DependencyProperty LengthProperty =
             DependencyProperty.Register(
             "LengthMm",
             typeof(double),
             typeof(PositioningControlView),
             new UIPropertyMetadata(0d,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));


        /// <summary>
        /// register "Circumference" as a dependentency property so that this usercontrol may use it
        /// </summary>
        public static readonly DependencyProperty CircumferenceProperty =
             DependencyProperty.Register(
             "CircumferenceMm",
             typeof(double),
             typeof(PositioningControlView),
             new UIPropertyMetadata(0d,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register "EnableFetching" as dependency property 
        /// and try to fetch a selection rectangle by mouse event handling
        /// </summary>
        public static readonly DependencyProperty EnableFetchingProperty =
             DependencyProperty.Register(
             "EnableFetching",
             typeof(bool),
             typeof(PositioningControlView),
             new UIPropertyMetadata(false,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register "FetchRectangle" as dependency property what is updated by mouse event handling
        /// </summary>
        public static readonly DependencyProperty FetchRectangleProperty =
             DependencyProperty.Register(
             "FetchRectangleMm",
             typeof(Rect),
             typeof(PositioningControlView),
             new UIPropertyMetadata(Rect.Empty,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register "CurrentFetchedObject" as property client might exam
        /// </summary>
        public static readonly DependencyProperty CurrentFetchedObjectProperty =
             DependencyProperty.Register(
             "CurrentFetchedObject",
             typeof(int),
             typeof(PositioningControlView),
             new UIPropertyMetadata(-1,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// is FetchingWidthAllowed enabled?
        /// </summary>
        public static readonly DependencyProperty FetchingWidthAllowedProperty =
             DependencyProperty.Register(
             "FetchingWidthAllowed",
             typeof(bool),
             typeof(PositioningControlView),
             new UIPropertyMetadata(false,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// is FetchingHeightAllowed enabled?
        /// </summary>
        public static readonly DependencyProperty FetchingHeightAllowedProperty =
             DependencyProperty.Register(
             "FetchingHeightAllowed",
             typeof(bool),
             typeof(PositioningControlView),
             new UIPropertyMetadata(false,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// is FetchingForTextObject allowed enabled?
        /// </summary>
        public static readonly DependencyProperty FetchingForTextOrMarkingObjectProperty =
             DependencyProperty.Register(
             "FetchingForTextOrMarkingObject",
             typeof(bool),
             typeof(PositioningControlView),
             new UIPropertyMetadata(false,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));
        /// <summary>
        /// register "HeadPosition" as a dependentency property so that this usercontrol may use it
        /// </summary>
        public static readonly DependencyProperty HeadPositionProperty =
             DependencyProperty.Register(
             "HeadPositionMm",
             typeof(double),
             typeof(PositioningControlView),
             new UIPropertyMetadata(0d,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register "HeadDistance" as a dependentency property so that this usercontrol may use it
        /// </summary>
        public static readonly DependencyProperty HeadDistanceProperty =
             DependencyProperty.Register(
             "HeadDistanceMm",
             typeof(double),
             typeof(PositioningControlView),
             new UIPropertyMetadata(0d,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register "JobActive" as a dependentency property so that this usercontrol may use it
        /// </summary>
        public static readonly DependencyProperty JobActiveProperty =
             DependencyProperty.Register(
             "IsJobActive",
             typeof(bool),
             typeof(PositioningControlView),
             new UIPropertyMetadata(false,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register EndlessDevice as a dependent property
        /// If this is set any part of a printform which is intended to be printed outside of the output device physical length
        /// might be displayed anyway - 
        /// E.g. to show a complete piece to be embossed when Display colored layer or display parts is enabled
        /// This property does not influence rendering of the objects per se.
        /// </summary>
        public static readonly DependencyProperty EndlessDeviceProperty =
             DependencyProperty.Register(
             "IsEndless",
             typeof(bool),
             typeof(PositioningControlView),
             new UIPropertyMetadata(true,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register DisplayParts as dependency property
        /// </summary>
        public static readonly DependencyProperty DisplayPartsProperty =
             DependencyProperty.Register(
             "DisplayParts",
             typeof(bool),
             typeof(PositioningControlView),
             new UIPropertyMetadata(false,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register HeadColor as Dependency property
        /// </summary>
        public static readonly DependencyProperty HeadPositionColorProperty =
             DependencyProperty.Register(
             "HeadPositionColor",
             typeof(Brush),
             typeof(PositioningControlView),
             new UIPropertyMetadata(
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register Is3DPrintformValid as dependency property
        /// </summary>
        public static readonly DependencyProperty Is3DPrintformValidProperty =
             DependencyProperty.Register(
             "Is3DPrintformValid",
             typeof(bool),
             typeof(PositioningControlView),
             new UIPropertyMetadata(false,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// register DisplayColoredLayer as dependency property
        /// </summary>
        public static readonly DependencyProperty DisplayColoredLayerProperty =
             DependencyProperty.Register(
             "DisplayColoredLayer",
             typeof(bool),
             typeof(PositioningControlView),
             new UIPropertyMetadata(false,
             new PropertyChangedCallback(OnDependencyPropertyChanged)));

    }

}
