/*
 * A WPF user control that draws a bar gauge, vertical or horizontal. It shows a coloured
 * background band built from minimum and maximum limits, a marker and label for Value, an optional
 * second marker and label for Value2, an optional up/down marker, and optional tick lines. Every
 * dependency property feeds one static callback, which copies the new value into a private field
 * and redraws the gradient, the marker positions or both. A size listener on the active gauge
 * rectangle (height when vertical, width when horizontal) redraws both when the bar's length
 * changes, and a control resize rebuilds the tick geometry. A mouse press opens the control's
 * ToolTip and a three-second timer closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Windows.Threading;
using System.Drawing;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Interaction logic for WPFWarningErrorRangeBarGauge.xaml
    /// </summary>
    [ContentProperty("Value")]
    public partial class WPFWarningErrorRangeBarGauge : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// All of these registrations share OnDependencyPropertyChanged, so any change, whether
        /// from code, a binding or a style, reaches the same dispatch by property name.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata((double)0, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty Value2Property = DependencyProperty.Register("Value2", typeof(double), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata((double)0, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty Show2ndValueProperty = DependencyProperty.Register("Show2ndValue", typeof(bool), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty MinErrorProperty = DependencyProperty.Register("MinError", typeof(double), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata((double)0, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty MaxErrorProperty = DependencyProperty.Register("MaxError", typeof(double), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata((double)100, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty MinWarningProperty = DependencyProperty.Register("MinWarning", typeof(double), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata((double)25, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty MaxWarningProperty = DependencyProperty.Register("MaxWarning", typeof(double), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata((double)75, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty IntervalsProperty = DependencyProperty.Register("Intervals", typeof(uint), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata((uint)0, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty UseWarningAndErrorRangeProperty = DependencyProperty.Register("UseWarningAndErrorRange", typeof(bool), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata(true, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty WarningColorOverrideProperty = DependencyProperty.Register("WarningColorOverride", typeof(Color), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty ShowValueProperty = DependencyProperty.Register("ShowValue", typeof(bool), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata(true, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        public static readonly DependencyProperty VerticalUpProperty = DependencyProperty.Register("VerticalUp", typeof(bool), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty VerticalDownProperty = DependencyProperty.Register("VerticalDown", typeof(bool), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty FlashVerticalUpDownProperty = DependencyProperty.Register("FlashVerticalUpDown", typeof(bool), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        public static readonly DependencyProperty VerticalUpDownValuePercentProperty = DependencyProperty.Register("VerticalUpDownValuePercent", typeof(double), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata((double)0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        public static readonly DependencyProperty IsDarkThemeProperty = DependencyProperty.Register("IsDarkTheme", typeof(bool), typeof(WPFWarningErrorRangeBarGauge), new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// The CLR wrappers only call GetValue and SetValue. Bindings and styles write the
        /// dependency property directly and skip these wrappers, so any reaction to a change
        /// belongs in OnDependencyPropertyChanged.
        /// </summary>
        public double Value 
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public bool Show2ndValue
        {
            get
            {
                return (bool)GetValue(Show2ndValueProperty);
            }
            set
            {
                SetValue(Show2ndValueProperty, value);
            }
        }

        public double Value2
        {
            get
            {
                return (double)GetValue(Value2Property);
            }
            set
            {
                SetValue(Value2Property, value);
            }
        }

        public double MinError
        {
            get
            {
                return (double)GetValue(MinErrorProperty);
            }
            set
            {
                SetValue(MinErrorProperty, value);
            }
        }
        public double MaxError
        {
            get
            {
                return (double)GetValue(MaxErrorProperty);
            }
            set
            {
                SetValue(MaxErrorProperty, value);
            }
        }
        public double MinWarning
        {
            get
            {
                return (double)GetValue(MinWarningProperty);
            }
            set
            {
                SetValue(MinWarningProperty, value);
            }
        }
        public double MaxWarning
        {
            get
            {
                return (double)GetValue(MaxWarningProperty);
            }
            set
            {
                SetValue(MaxWarningProperty, value);
            }
        }

        public uint Intervals
        {
            get
            {
                return (uint)GetValue(IntervalsProperty);
            }
            set
            {
                SetValue(IntervalsProperty, value);
            }
        }

        public bool UseWarningAndErrorRange
        {
            get
            {
                return (bool)GetValue(UseWarningAndErrorRangeProperty);
            }
            set
            {
                SetValue(UseWarningAndErrorRangeProperty, value);
            }
        }

        public bool ShowValue
        {
            get
            {
                return (bool)GetValue(ShowValueProperty);
            }
            set
            {
                SetValue(ShowValueProperty, value);
            }
        }

        public bool VerticalUp
        {
            get
            {
                return (bool)GetValue(VerticalUpProperty);
            }
            set
            {
                SetValue(VerticalUpProperty, value);
            }
        }
        public bool VerticalDown
        {
            get
            {
                return (bool)GetValue(VerticalDownProperty);
            }
            set
            {
                SetValue(VerticalDownProperty, value);
            }
        }

        public bool FlashVerticalUpDown
        {
            get
            {
                return (bool)GetValue(FlashVerticalUpDownProperty);
            }
            set
            {
                SetValue(FlashVerticalUpDownProperty, value);
            }
        }

        public double VerticalUpDownValuePercent
        {
            get
            {
                return (double)GetValue(VerticalUpDownValuePercentProperty);
            }
            set
            {
                SetValue(VerticalUpDownValuePercentProperty, value);
            }
        }


        public bool IsDarkTheme
        {
            get
            {
                return (bool)GetValue(IsDarkThemeProperty);
            }
            set
            {
                SetValue(IsDarkThemeProperty, value);
            }
        }

        public Color WarningColorOverride
        {
            get
            {
                return (Color)GetValue(WarningColorOverrideProperty);
            }
            set
            {
                SetValue(WarningColorOverrideProperty, value);
            }
        }


        /// <summary>
        /// These fields mirror the limit and value properties, and the update methods read the
        /// fields rather than calling GetValue. Their initial values match the registered defaults
        /// (0, 100, 25, 75 and so on), so the first draw in the constructor uses the same numbers a
        /// fresh control reports.
        /// </summary>
        private double m_dbMaxError = 100;
        private double m_dbMinError = 0;
        private double m_dbMaxWarning = 75;
        private double m_dbMinWarning = 25;
        private double m_dbValue = 0;
        private bool m_bo2ndIndicator = false;
        private double m_dbValue2 = 0;
        /// <summary>
        /// The interval count last announced to bindings. UpdateIntervals compares against it and
        /// raises change notifications only when the count differs.
        /// </summary>
        private uint m_uiIntervals = 0;
        /// <summary>
        /// Orientation is a plain field rather than a dependency property. It can't be the target
        /// of a binding and is reported only through PropertyChanged.
        /// </summary>
        private bool m_boVertical = true;
        /// <summary>
        /// Holds the tick-line geometry that IntervalData exposes. It starts as an empty
        /// StreamGeometry, which UpdateIntervals clears and refills in place.
        /// </summary>
        private Geometry m_IntervalPathData = new System.Windows.Media.StreamGeometry();
        /// <summary>
        /// Set to true the first time WarningColorOverride changes and never set back. From then
        /// on, the override colour takes precedence over the theme resource for the warning stop.
        /// </summary>
        private bool m_boOverrideWarningColor = false;

        /// <summary>
        /// The timer and tooltip are used only for the click-to-show tooltip in
        /// Outer_Grid_MouseDown and TooltipTimer.
        /// </summary>
        private DispatcherTimer m_Timer;
        private ToolTip m_Tooltip;
        public WPFWarningErrorRangeBarGauge()
        {
            InitializeComponent();
            // Setting the DataContext to the control lets bindings on these named elements resolve
            // directly against this control's properties, such as IntervalData and
            // IntervalVisible.
            Gauge_RectV.DataContext = this;
            Gauge_RectH.DataContext = this;
            IndicatorV.DataContext = this;
            IndicatorVUpDown.DataContext = this;
            IndicatorH.DataContext = this;
            IndicatorV_Text.DataContext = this;
            IndicatorH_Text.DataContext = this;
            IntervalLines.DataContext = this;
            // The length listener is dropped while the control is out of the visual tree and
            // attached again when it returns.
            Loaded += (u_sender, u_e) => SetGaugeRectListener(true);
            Unloaded += (u_sender, u_e) => SetGaugeRectListener(false);

            // The size listener is attached here for the initial orientation (vertical by
            // default). Loaded later removes it and adds it again through SetGaugeRectListener, so
            // it isn't registered twice.
            if (Vertical)
            {
                DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(System.Windows.Shapes.Rectangle));
                if (descriptor != null)
                {
                    descriptor.AddValueChanged(Gauge_RectV, new EventHandler(ActualDimensionOfGaugeRectChanged));
                }
            }
            else
            {
                DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualWidthProperty, typeof(System.Windows.Shapes.Rectangle));
                if (descriptor != null)
                {
                    descriptor.AddValueChanged(Gauge_RectH, new EventHandler(ActualDimensionOfGaugeRectChanged));
                }
            }

            // This first draw runs before layout, when ActualHeight and ActualWidth are still
            // zero. Markers therefore land at offset 0, and the size listener corrects them once
            // the rectangle is measured.
            UpdateBgBrushGradient();
            UpdateValueIndicator();
        }
        /// <summary>
        /// Dispatches on e.Property.Name. Each branch first stores the new value in its mirror
        /// field, where one exists, and only then calls the update methods, because those methods
        /// read the fields.
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj != null && obj is WPFWarningErrorRangeBarGauge)
            {
                WPFWarningErrorRangeBarGauge l_MyUserObject = obj as WPFWarningErrorRangeBarGauge;

                if (e.Property.Name == "Value")
                {
                    // Changing a value only moves markers and labels. The background gradient
                    // doesn't depend on the values.
                    l_MyUserObject.m_dbValue = (double)e.NewValue;
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if (e.Property.Name == "Show2ndValue")
                {
                    l_MyUserObject.m_bo2ndIndicator = (bool)e.NewValue;
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if (e.Property.Name == "Value2")
                {
                    l_MyUserObject.m_dbValue2 = (double)e.NewValue;
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if (e.Property.Name == "MinError")
                {
                    // A limit change affects both the gradient stop offsets and the normalisation
                    // used for marker positions, so both are redrawn.
                    l_MyUserObject.m_dbMinError = (double)e.NewValue;
                    l_MyUserObject.UpdateBgBrushGradient();
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if (e.Property.Name == "MaxError")
                {
                    l_MyUserObject.m_dbMaxError = (double)e.NewValue;
                    l_MyUserObject.UpdateBgBrushGradient();
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if (e.Property.Name == "MinWarning")
                {
                    l_MyUserObject.m_dbMinWarning = (double)e.NewValue;
                    l_MyUserObject.UpdateBgBrushGradient();
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if (e.Property.Name == "MaxWarning")
                {
                    l_MyUserObject.m_dbMaxWarning = (double)e.NewValue;
                    l_MyUserObject.UpdateBgBrushGradient();
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if (e.Property.Name == "UseWarningAndErrorRange")
                {
                    // This branch has no mirror field. Both update methods read
                    // UseWarningAndErrorRange through its wrapper.
                    l_MyUserObject.UpdateBgBrushGradient();
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if (e.Property.Name == "Intervals")
                {
                    // The tick geometry is rebuilt before the gradient is redrawn. UpdateIntervals
                    // returns early while the control has no size yet.
                    l_MyUserObject.UpdateIntervals();
                    l_MyUserObject.UpdateBgBrushGradient();
                }
                else if (e.Property.Name == "WarningColorOverride")
                {
                    // Any change marks the override as active, including one made by a style or
                    // binding.
                    l_MyUserObject.m_boOverrideWarningColor = true;
                    l_MyUserObject.UpdateBgBrushGradient();
                }
                else if (e.Property.Name == "ShowValue")
                {
                    // On false, both the horizontal and vertical labels are hidden. On true, only
                    // the label for the current orientation becomes visible, and the other keeps
                    // whatever visibility it had.
                    if ((bool)e.NewValue == false)
                    {
                        l_MyUserObject.IndicatorH_Text.Visibility = Visibility.Hidden;
                        l_MyUserObject.IndicatorV_Text.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        if (l_MyUserObject.Vertical == true)
                        {
                            l_MyUserObject.IndicatorV_Text.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            l_MyUserObject.IndicatorH_Text.Visibility = Visibility.Visible;
                        }
                    }
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if (e.Property.Name == "VerticalUp" || e.Property.Name == "VerticalDown")
                {
                    // Visibility follows the new value of whichever of the two properties changed.
                    // Setting VerticalUp to false hides the up/down marker even if VerticalDown is
                    // still true.
                    if ((bool)e.NewValue == false)
                    {
                        l_MyUserObject.IndicatorVUpDown.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        l_MyUserObject.IndicatorVUpDown.Visibility = Visibility.Visible;
                    }
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if(e.Property.Name == "FlashVerticalUpDown")
                {
                    // This property and VerticalUpDownValuePercent only trigger a redraw here.
                    // UpdateValueIndicator doesn't read either of them.
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if(e.Property.Name == "VerticalUpDownValuePercent")
                {
                    l_MyUserObject.UpdateValueIndicator();
                }
                else if (e.Property.Name == "IsDarkTheme")
                {
                    // UpdateBgBrushGradient looks up the GaugeBackground and colour resources
                    // again on each call, so redrawing picks up whatever those keys resolve to
                    // under the current theme.
                    l_MyUserObject.UpdateBgBrushGradient();
                }
            }
        }

        /// <summary>
        /// Switching orientation moves the size listener from one gauge rectangle to the other. The
        /// setter itself doesn't redraw; redraws come from the newly watched rectangle's size
        /// change or from later property changes.
        /// </summary>
        public bool Vertical
        {
            get
            {
                return m_boVertical;
            }
            set
            {
                if (m_boVertical != value)
                {
                    // The old listener must be removed while m_boVertical still holds the old
                    // orientation, because the Vertical getter decides which rectangle and
                    // dimension to unhook.
                    if (Vertical)
                    {
                        DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(System.Windows.Shapes.Rectangle));
                        if (descriptor != null)
                        {
                            descriptor.RemoveValueChanged(Gauge_RectV, new EventHandler(ActualDimensionOfGaugeRectChanged));
                        }
                    }
                    else
                    {
                        DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualWidthProperty, typeof(System.Windows.Shapes.Rectangle));
                        if (descriptor != null)
                        {
                            descriptor.RemoveValueChanged(Gauge_RectH, new EventHandler(ActualDimensionOfGaugeRectChanged));
                        }
                    }

                    // Raised so bindings on Vertical, which isn't a dependency property, see the
                    // change.
                    m_boVertical = value;
                    OnPropertyChanged("Vertical");

                    // Vertical now returns the new orientation, so this attaches the listener to
                    // the other rectangle.
                    if (Vertical)
                    {
                        DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(System.Windows.Shapes.Rectangle));
                        if (descriptor != null)
                        {
                            descriptor.AddValueChanged(Gauge_RectV, new EventHandler(ActualDimensionOfGaugeRectChanged));
                        }
                    }
                    else
                    {
                        DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualWidthProperty, typeof(System.Windows.Shapes.Rectangle));
                        if (descriptor != null)
                        {
                            descriptor.AddValueChanged(Gauge_RectH, new EventHandler(ActualDimensionOfGaugeRectChanged));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exposed for binding through the DataContext set in the constructor. Change notification
        /// comes from UpdateIntervals when the tick count changes.
        /// </summary>
        public Geometry IntervalData
        {
            get
            {
                return m_IntervalPathData;
            }
        }

        /// <summary>
        /// Collapsed when the geometry is empty, for example when Intervals is 0 and nothing was
        /// drawn after Clear.
        /// </summary>
        public Visibility IntervalVisible
        {
            get
            {
                if(!m_IntervalPathData.IsEmpty())
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Re-registers the length listener for the current orientation. It always removes first,
        /// so repeated Loaded events leave exactly one handler on the rectangle.
        /// </summary>
        private void SetGaugeRectListener(bool u_boAdd)
        {
            DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(Vertical ? FrameworkElement.ActualHeightProperty : FrameworkElement.ActualWidthProperty, typeof(System.Windows.Shapes.Rectangle));
            if (descriptor != null)
            {
                object l_Rect = Vertical ? (object)Gauge_RectV : Gauge_RectH;
                // RemoveValueChanged works with a freshly created delegate because delegates
                // compare equal when their target and method match.
                descriptor.RemoveValueChanged(l_Rect, new EventHandler(ActualDimensionOfGaugeRectChanged));
                if (u_boAdd)
                {
                    descriptor.AddValueChanged(l_Rect, new EventHandler(ActualDimensionOfGaugeRectChanged));
                }
            }
        }

        /// <summary>
        /// Called whenever the watched rectangle's length changes. Both the gradient and the marker
        /// positions depend on that length.
        /// </summary>
        void ActualDimensionOfGaugeRectChanged(object u_sender, EventArgs u_e)
        {
            if (u_sender != null)
            {
                UpdateBgBrushGradient();
                UpdateValueIndicator();
            }
        }
        /// <summary>
        /// Recomputes the offsets and colours of the orientation's LinearGradientBrush. Stops are
        /// addressed by index 0 to 5, so the brush must carry at least six stops, or indexing
        /// throws.
        /// </summary>
        void UpdateBgBrushGradient()
        {
                // The warning limits are clamped into the error range, and the scale top is never
                // below MinError. For example, MinWarning -10 with MinError 0 gives a low edge of
                // 0, and MaxError 50 with MinError 60 gives a top of 60 and a range of 0.
                double dbScaleTop = Math.Max(m_dbMaxError, m_dbMinError);
                double dbWarningLow = Math.Max(m_dbMinError, m_dbMinWarning);
                double dbWarningHigh = Math.Min(m_dbMaxError, m_dbMaxWarning);
 

            LinearGradientBrush brush = Vertical == true ? Bg_BrushV : Bg_BrushH;
            if (brush != null)
            {
                // Both end pairs (stops 0,1 and 4,5) start with the background colour. Branches
                // below may overwrite stops 4 and 5. FindResource throws when the key can't be
                // found, and this lookup runs in the designer too.
                brush.GradientStops[0].Color = brush.GradientStops[1].Color = (Color)FindResource("GaugeBackground");
                Color color;
                double offset;

                brush.GradientStops[5].Color = brush.GradientStops[4].Color = (Color)FindResource("GaugeBackground");

                // Offsets are fractions of the range from MinError to the scale top. A zero or
                // negative range would divide by zero, so it falls through to the fixed offsets
                // below.
                double dbRange = dbScaleTop - m_dbMinError;
                if (dbRange > 0)
                {
                    // Defaults trace: MinError 0, MaxError 100, MinWarning 25, MaxWarning 75 give
                    // stops 1 and 2 at 0.25 and stops 3 and 4 at 0.75. Paired stops share an
                    // offset, so the colour changes sharply and a solid band fills 0.25 to 0.75.
                    if (UseWarningAndErrorRange == true)
                    {
                        brush.GradientStops[5].Offset = 1;
                        brush.GradientStops[1].Offset = offset = (dbWarningLow - m_dbMinError) / dbRange;
                        brush.GradientStops[2].Offset = offset;
                        brush.GradientStops[4].Offset = offset = (dbWarningHigh - m_dbMinError) / dbRange;
                        brush.GradientStops[3].Offset = offset;

                        // This literal colour is used only in the designer. At run time, the
                        // AccentColor resource replaces it.
                        color = Color.FromRgb(1, 157, 229);
                        if (DesignerProperties.GetIsInDesignMode(this) == false)
                        {
                            color = (Color)FindResource("AccentColor");
                        }
                        // Alpha 180 of 255 makes the band partly transparent over whatever lies
                        // behind the brush.
                        color.A = 180;
                        brush.GradientStops[3].Color = brush.GradientStops[2].Color = color;
                    }
                    else
                    {
                        // In this mode, stops 3, 4 and 5 are red at offset 1, and stop 2 sits at
                        // the high warning edge. With defaults, the colour blends from background
                        // at 0.25 to the warning colour at 0.75 and then to red at the top.
                        brush.GradientStops[4].Offset = brush.GradientStops[3].Offset = offset = 1;
                        brush.GradientStops[5].Color = brush.GradientStops[4].Color = brush.GradientStops[3].Color = Color.FromRgb(255, 0, 0);
                        brush.GradientStops[2].Offset = (dbWarningHigh - m_dbMinError) / dbRange;
                        var l_WarningColor = (Color)ColorConverter.ConvertFromString("LightYellow");
                        // Precedence is the override colour once WarningColorOverride has been
                        // set, then the theme resource at run time, then the LightYellow literal
                        // in the designer.
                        if (m_boOverrideWarningColor)
                        {
                            l_WarningColor = WarningColorOverride;
                        }
                        else if (DesignerProperties.GetIsInDesignMode(this) == false)
                        {
                            l_WarningColor = (Color)FindResource("LORVEVIK_LightYellow");
                        }
                        brush.GradientStops[2].Color = l_WarningColor;
                        brush.GradientStops[1].Offset = (dbWarningLow - m_dbMinError) / dbRange;
                    }
                }
                else
                {
                    // When the range is zero or negative, the same two layouts use fixed fractions
                    // (0.2/0.8, or 0.5/0.75) so the gauge still shows a band.
                    if (UseWarningAndErrorRange == true)
                    {
                        brush.GradientStops[5].Offset = 1;
                        brush.GradientStops[2].Offset = offset = 0.2;
                        brush.GradientStops[1].Offset = offset;
                        brush.GradientStops[4].Offset = offset = 0.8;
                        brush.GradientStops[3].Offset = offset;

                        color = Color.FromRgb(1, 157, 229);
                        if (DesignerProperties.GetIsInDesignMode(this) == false)
                        {
                            color = (Color)FindResource("AccentColor");
                        }
                        color.A = 180;
                        brush.GradientStops[3].Color = brush.GradientStops[2].Color = color;
                    }
                    else
                    {
                        brush.GradientStops[4].Offset = brush.GradientStops[3].Offset = offset = 1;
                        brush.GradientStops[5].Color = brush.GradientStops[4].Color = brush.GradientStops[3].Color = Color.FromRgb(255, 0, 0);
                        brush.GradientStops[2].Offset = 0.75;
                        var l_WarningColor = (Color)ColorConverter.ConvertFromString("LightYellow");
                        if (m_boOverrideWarningColor)
                        {
                            l_WarningColor = WarningColorOverride;
                        }
                        else if (DesignerProperties.GetIsInDesignMode(this) == false)
                        {
                            l_WarningColor = (Color)FindResource("LORVEVIK_LightYellow");
                        }
                        brush.GradientStops[2].Color = l_WarningColor;
                        brush.GradientStops[1].Offset = 0.5;
                    }
                }
            }
        }


        /// <summary>
        /// Converts Value and Value2 into pixel offsets along the gauge, then positions markers,
        /// labels and the up/down marker with translate transforms. Only the elements for the
        /// current orientation are moved.
        /// </summary>
        void UpdateValueIndicator()
        {
            double dbScaleTop = Math.Max(m_dbMaxError, m_dbMinError);
            double range = dbScaleTop - m_dbMinError;
            if (range > 0)
            {
                // Example: with range 0 to 100, Value 50 and a 200 px tall rectangle, value is 0.5
                // and drawValue is 100. Values outside the range give fractions below 0 or above
                // 1, which the clamps below handle.
                double value = (m_dbValue - m_dbMinError) / range;
                double value2 = (m_dbValue2 - m_dbMinError) / range;
                double drawValue = (Vertical == true ? Gauge_RectV.ActualHeight : Gauge_RectH.ActualWidth) * value;
                double drawValue2 = (Vertical == true ? Gauge_RectV.ActualHeight : Gauge_RectH.ActualWidth) * value2;

                // Caps the position so the marker's centre stays at least half a marker inside the
                // far end. With a 10 px marker on 200 px, Value 120 gives 240, which is capped to
                // 195.
                drawValue = Math.Min(drawValue,Vertical == true ? (Gauge_RectV.ActualHeight - IndicatorV.ActualHeight / 2) : (Gauge_RectH.ActualWidth - IndicatorH.ActualWidth / 2));
                drawValue2 = Math.Min(drawValue2, Vertical == true ? (Gauge_RectV.ActualHeight - IndicatorV2.ActualHeight / 2) : (Gauge_RectH.ActualWidth - IndicatorH2.ActualWidth / 2));

                // Shifts the marker back by half its size so it is centred on the value, and
                // floors at 0. The 100 px example becomes 95, the capped 195 becomes 190, and a
                // negative value becomes 0.
                drawValue = Math.Max(drawValue - (Vertical == true ? IndicatorV.ActualHeight : IndicatorH.ActualWidth) / 2, 0);
                drawValue2 = Math.Max(drawValue2 - (Vertical == true ? IndicatorV2.ActualHeight : IndicatorH2.ActualWidth) / 2, 0);

                double alignmentOffsetV = drawValue;
                double alignmentOffset2V = drawValue2;

                double dbHeightOfValueH = 0;
                double dbHeightOfValueH2 = 0;

                bool boVerticalUpDownTopHitMax = false;


                // Picks the vertical label offset, starting 3 px past the marker. Only the first
                // matching case applies, in this order: near the top end with the up/down marker
                // shown, near the top end, past 24 px with the up/down marker shown, then overlap
                // with the second marker.
                if (Vertical == true)
                {
                    alignmentOffsetV = drawValue + 3;
                    // When the label would pass the top end and the up/down marker is active, the
                    // label drops 27 px. The flag records this so the up/down marker can be placed
                    // differently below.
                    if (alignmentOffsetV > (Gauge_RectV.ActualHeight - 12) && (VerticalUp == true || VerticalDown == true))
                    {
                        alignmentOffsetV -= 27;
                        boVerticalUpDownTopHitMax = true;
                    }
                    else if (alignmentOffsetV > (Gauge_RectV.ActualHeight - 10))
                    {
                        alignmentOffsetV -= 14;
                    }
                    else if (alignmentOffsetV > 24 && (VerticalUp == true || VerticalDown == true))
                    {
                        alignmentOffsetV -= 14;
                    }
                    else if (m_bo2ndIndicator && alignmentOffsetV > (drawValue2 - 10) && alignmentOffsetV < (drawValue2 + 3))
                    {
                        alignmentOffsetV -= 15;
                    }
                    else if (m_bo2ndIndicator && Math.Abs(drawValue - drawValue2) < 0.00001)
                    {
                        alignmentOffsetV -= 15;
                    }

                    // The second label gets the same 3 px start. It moves down 15 px near the top
                    // end, or when it falls within 10 px below to 3 px above the first marker, so
                    // the two labels don't overlap.
                    alignmentOffset2V = drawValue2 + 3;
                    if (alignmentOffset2V > (Gauge_RectV.ActualHeight - 10) || ((alignmentOffset2V > (drawValue - 10)) && (alignmentOffset2V < (drawValue + 3))))
                    {
                        alignmentOffset2V -= 15;
                    }
                }
                else
                {
                    // Measures each label's text as it would be formatted to one decimal with GDI+
                    // and the label's font family and size. A third of the text width shifts the
                    // label back along the bar, and half its height lifts it off the bar.
                    using (Graphics graphics = Graphics.FromImage(new System.Drawing.Bitmap(1, 1)))
                    {
                        var sizef = graphics.MeasureString(string.Format("{0:F01}", m_dbValue), new System.Drawing.Font(IndicatorH_Text.FontFamily.ToString(), (float)IndicatorH_Text.FontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point));
                        alignmentOffsetV -= sizef.Width / 3;
                        dbHeightOfValueH = sizef.Height / 2;

                        sizef = graphics.MeasureString(string.Format("{0:F01}", m_dbValue2), new System.Drawing.Font(IndicatorH2_Text.FontFamily.ToString(), (float)IndicatorH2_Text.FontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point));
                        alignmentOffset2V -= sizef.Width / 3;
                        dbHeightOfValueH2 = sizef.Height / 2;
                    }

                }

                // Positive offsets are negated, because a negative Y translation moves an element
                // up.
                if (Vertical == true)
                {
                    if (VerticalUp == true || VerticalDown == true)
                    {
                        // When the label ends up above the marker and labels are shown, the
                        // up/down marker goes 17 px past the marker to clear the label. After a
                        // top-end drop it goes 12 px back, and otherwise 7 px past.
                        if (alignmentOffsetV > drawValue && ShowValue == true)
                        {
                            IndicatorVUpDown.RenderTransform = new TranslateTransform(0, -drawValue - 17);
                        }
                        else
                        {
                            if (boVerticalUpDownTopHitMax)
                            {
                                IndicatorVUpDown.RenderTransform = new TranslateTransform(0, -drawValue + 12);
                            }
                            else
                            {
                                IndicatorVUpDown.RenderTransform = new TranslateTransform(0, -drawValue - 7);
                            }
                        }
                    }
                    IndicatorV.RenderTransform = new TranslateTransform(0, -drawValue);
                    IndicatorV_Text.RenderTransform = new TranslateTransform(0, -alignmentOffsetV);
                    IndicatorV2.RenderTransform = new TranslateTransform(0, -drawValue2);
                    IndicatorV2_Text.RenderTransform = new TranslateTransform(0, -alignmentOffset2V);
                }
                else
                {
                    IndicatorH.RenderTransform = new TranslateTransform(drawValue, 0);
                    // The first horizontal label is placed above the bar's centre line and the
                    // second below it, each moved by half the bar height plus half its measured
                    // text height.
                    IndicatorH_Text.RenderTransform = new TranslateTransform(alignmentOffsetV, -(Gauge_RectH.ActualHeight / 2 + dbHeightOfValueH));
                    IndicatorH2.RenderTransform = new TranslateTransform(drawValue2, 0);
                    IndicatorH2_Text.RenderTransform = new TranslateTransform(alignmentOffset2V, (Gauge_RectH.ActualHeight / 2 + dbHeightOfValueH2));
                }



            }
            else
            {
                // With no usable range, every marker and label for the current orientation goes
                // back to its untranslated position.
                if (Vertical == true)
                {
                    IndicatorV.RenderTransform = new TranslateTransform(0, 0);
                    IndicatorVUpDown.RenderTransform = new TranslateTransform(0, 0);
                    IndicatorV_Text.RenderTransform = new TranslateTransform(0, 0);
                    IndicatorV2.RenderTransform = new TranslateTransform(0, 0);
                    IndicatorV2_Text.RenderTransform = new TranslateTransform(0, 0);
                }
                else
                {
                    IndicatorH.RenderTransform = new TranslateTransform(0, 0);
                    IndicatorH_Text.RenderTransform = new TranslateTransform(0, 0);
                    IndicatorH2.RenderTransform = new TranslateTransform(0, 0);
                    IndicatorH2_Text.RenderTransform = new TranslateTransform(0, 0);
                }
            }


        }

        /// <summary>
        /// Rebuilds the tick-line geometry from Intervals and the control's own size, not the gauge
        /// rectangle's size. Gauge_Control_SizeChanged and the Intervals callback both call it.
        /// </summary>
        private void UpdateIntervals()
        {
            // Before the first layout pass, the size is zero and any spacing would be meaningless.
            // The next SizeChanged calls this method again.
            if (ActualHeight == 0 || ActualWidth == 0)
            {
                return;
            }

            if (!(m_IntervalPathData is StreamGeometry))
            {
                m_IntervalPathData = null;
                m_IntervalPathData = new PathGeometry();
                m_uiIntervals = uint.MaxValue;
            }
            // Refills the same geometry object, so IntervalData keeps returning one instance.
            var l_StreamGeometry = (m_IntervalPathData as StreamGeometry);
            l_StreamGeometry.Clear();




            // With Intervals 0, the geometry stays empty after Clear, and IntervalVisible reports
            // Collapsed.
            if (Intervals > 0)
            {
                // Example: Intervals 4 on a 200 px tall control gives 50 px spacing, and the loop
                // draws ticks at 50, 100 and 150. No tick is drawn at 0 or at the full length.
                double pixelsPerInterval = (Vertical == true) ? (ActualHeight / Intervals) : (ActualWidth / Intervals);

                using (StreamGeometryContext ctx = l_StreamGeometry.Open())
                {
                    var pt = new System.Windows.Point(0, 0);
                    // A figure with only a start point marks the 0 end of the length, and a
                    // matching one after the loop marks the far end.
                    ctx.BeginFigure(pt, false /* is filled */, false /* is closed */);
                    if (Vertical == true)
                    {
                        // Each tick is its own figure: a stroked segment one unit long, running
                        // across the bar at the tick's position.
                        for (uint i = 1; i < Intervals; i++)
                        {
                            pt.Y = i * pixelsPerInterval;
                            pt.X = 0;
                            ctx.BeginFigure(pt, false /* is filled */, false /* is closed */);
                            pt.X = 1;
                            ctx.LineTo(pt, true /* is stroked */, false /* is smooth join */);
                        }
                        pt.X = 0;
                        pt.Y = ActualHeight;
                        ctx.BeginFigure(pt, false /* is filled */, false /* is closed */);
                    }
                    else
                    {
                        for (uint i = 1; i < Intervals; i++)
                        {
                            pt.X = i * pixelsPerInterval;
                            pt.Y = 0;
                            ctx.BeginFigure(pt, false /* is filled */, false /* is closed */);
                            pt.Y = 1;
                            ctx.LineTo(pt, true /* is stroked */, false /* is smooth join */);
                        }
                        pt.X = ActualWidth;
                        pt.Y = 0;
                        ctx.BeginFigure(pt, false /* is filled */, false /* is closed */);
                    }
                }
            }
            // Notifications are raised only when the count changes. A resize with the same count
            // refills the existing geometry without raising IntervalData or IntervalVisible.
            if (m_uiIntervals != Intervals)
            {
                m_uiIntervals = Intervals;
                OnPropertyChanged("IntervalData");
                OnPropertyChanged("IntervalVisible");
            }

        }

        /// <summary>
        /// Opens the control's ToolTip on a mouse press. Any tooltip this handler opened earlier is
        /// closed first, so only one is open at a time.
        /// </summary>
        private void Outer_Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (m_Tooltip != null)
            {
                m_Tooltip.StaysOpen = false;
                m_Tooltip.IsOpen = false;
                m_Tooltip = null;
            }
            m_Tooltip = null;
            m_Tooltip = new ToolTip();

            // If ToolTip already holds a ToolTip object, it is opened directly and no timer closes
            // it. Any other content is wrapped in a new ToolTip that stays open until the timer
            // fires.
            if (this.ToolTip != null)
            {
                if (this.ToolTip is ToolTip)
                {
                    ((ToolTip)(this.ToolTip)).IsOpen = true;
                }
                else
                {
                    m_Tooltip.Content = this.ToolTip;
                    m_Tooltip.StaysOpen = true;
                    m_Tooltip.IsOpen = true;
                    if (m_Timer != null)
                    {
                        m_Timer.Stop();
                    }
                    m_Timer = null;
                    // A new timer replaces the old one, which was stopped first, so each press
                    // restarts the three-second countdown.
                    m_Timer = new DispatcherTimer();
                    m_Timer.Tick += new EventHandler(TooltipTimer);
                    m_Timer.Interval = new TimeSpan(0, 0, 3);
                    m_Timer.Stop();
                    m_Timer.Start();
                }
            }
        }

        /// <summary>
        /// Stops the timer so it fires once, then closes the wrapped tooltip and drops the
        /// reference.
        /// </summary>
        private void TooltipTimer(object sender, EventArgs e)
        {
            m_Timer.Stop();
            if (m_Tooltip != null)
            {
                m_Tooltip.StaysOpen = false;
                m_Tooltip.IsOpen = false;
                m_Tooltip = null;
            }
        }

        #region INotifyPropertyChanged Members
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Used for the CLR-only properties (Vertical, IntervalData, IntervalVisible), which have
        /// no dependency-property change notification of their own.
        /// </summary>
        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                   new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Only a change to Color_Relayed matters. It redraws the gradient so its colours are read
        /// again.
        /// </summary>
        private void ColorRelayObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Color_Relayed")
            {
                UpdateBgBrushGradient();
            }
        }
        /// <summary>
        /// Tick spacing depends on the control's ActualWidth and ActualHeight, so every resize
        /// rebuilds the interval geometry.
        /// </summary>
        private void Gauge_Control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateIntervals();
        }
        #endregion Event Handlers
    }
}
