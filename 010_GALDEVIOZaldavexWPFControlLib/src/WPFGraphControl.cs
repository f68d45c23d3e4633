/*
 * Draws numeric series as lines on a canvas and lets the mouse change their values. Setting
 * GraphData subscribes to that collection and calls RebuildCurves. RebuildCurves turns each series
 * into a ChartCurve of points, keeps the former display and scale choices by index, subscribes to
 * each series list and calls Redraw, which scales the points to the current canvas size. A change
 * in any observed collection queues a single rebuild on the dispatcher. EditPoint writes into a
 * series list and relies on m_Curves[i] belonging to GraphData[i]. Releasing the mouse then sets a
 * new GraphData collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Chart of the series in GraphData (one ChartRequestInfo each): point i of a series is drawn at
    /// x = i, y = Data[i]. Each series becomes a ChartCurve; the legend switches its
    /// display and, where a right scale is set, puts it on the right scale. Series whose input mode
    /// allows it are edited with the mouse: a press or drag sets the nearest point to the pointer;
    /// on release the edited series are handed back through GraphData (a new collection of the
    /// same series, so that a two-way binding passes them to its source).
    /// </summary>
    public class WPFGraphControl : UserControl
    {
        #region Dependency properties
        /// <summary>
        /// Changing GraphData moves the CollectionChanged subscription to the new collection and
        /// rebuilds the curves.
        /// </summary>
        public static readonly DependencyProperty GraphDataProperty = DependencyProperty.Register("GraphData", typeof(ObservableCollection<ChartRequestInfo>), typeof(WPFGraphControl), new FrameworkPropertyMetadata(null, OnGraphDataChanged));
        /// <summary>
        /// The five scale properties default to NaN, which means the range comes from the data;
        /// each change rebuilds, since RebuildCurves decides whether the right scale may be used.
        /// </summary>
        public static readonly DependencyProperty MinAxisYValueProperty = DependencyProperty.Register("MinAxisYValue", typeof(double), typeof(WPFGraphControl), new FrameworkPropertyMetadata(double.NaN, OnScaleChanged));
        public static readonly DependencyProperty MaxAxisYValueProperty = DependencyProperty.Register("MaxAxisYValue", typeof(double), typeof(WPFGraphControl), new FrameworkPropertyMetadata(double.NaN, OnScaleChanged));
        public static readonly DependencyProperty MinAxisYValueRightProperty = DependencyProperty.Register("MinAxisYValueRight", typeof(double), typeof(WPFGraphControl), new FrameworkPropertyMetadata(double.NaN, OnScaleChanged));
        public static readonly DependencyProperty MaxAxisYValueRightProperty = DependencyProperty.Register("MaxAxisYValueRight", typeof(double), typeof(WPFGraphControl), new FrameworkPropertyMetadata(double.NaN, OnScaleChanged));
        public static readonly DependencyProperty MaxAxisXValueProperty = DependencyProperty.Register("MaxAxisXValue", typeof(double), typeof(WPFGraphControl), new FrameworkPropertyMetadata(double.NaN, OnScaleChanged));
        /// <summary>
        /// The descriptions reach the axis text blocks by binding, so they need no change callback.
        /// </summary>
        public static readonly DependencyProperty AxisXDescriptionProperty = DependencyProperty.Register("AxisXDescription", typeof(string), typeof(WPFGraphControl), new FrameworkPropertyMetadata(""));
        public static readonly DependencyProperty AxisYDescriptionProperty = DependencyProperty.Register("AxisYDescription", typeof(string), typeof(WPFGraphControl), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// After each rebuild, the curve at index i belongs to the series at index i; the legend
        /// choices and editing rely on this order.
        /// </summary>
        public ObservableCollection<ChartRequestInfo> GraphData
        {
            get { return (ObservableCollection<ChartRequestInfo>)GetValue(GraphDataProperty); }
            set { SetValue(GraphDataProperty, value); }
        }

        /// <summary>
        /// Left scale; NaN (the default) takes the range of the data.
        /// </summary>
        public double MinAxisYValue { get { return (double)GetValue(MinAxisYValueProperty); } set { SetValue(MinAxisYValueProperty, value); } }
        /// <summary>
        /// Both values must be set and Max must exceed Min; otherwise GetRangeY uses the range of
        /// the data for both ends.
        /// </summary>
        public double MaxAxisYValue { get { return (double)GetValue(MaxAxisYValueProperty); } set { SetValue(MaxAxisYValueProperty, value); } }

        /// <summary>
        /// Right scale; only when both are set can curves be put on it.
        /// </summary>
        public double MinAxisYValueRight { get { return (double)GetValue(MinAxisYValueRightProperty); } set { SetValue(MinAxisYValueRightProperty, value); } }
        /// <summary>
        /// Example: Min 0 and Max 0 fail Max &gt; Min, so UseRightScaleAllowed turns false for
        /// every curve.
        /// </summary>
        public double MaxAxisYValueRight { get { return (double)GetValue(MaxAxisYValueRightProperty); } set { SetValue(MaxAxisYValueRightProperty, value); } }

        /// <summary>
        /// Last x shown; NaN takes the longest series.
        /// </summary>
        public double MaxAxisXValue { get { return (double)GetValue(MaxAxisXValueProperty); } set { SetValue(MaxAxisXValueProperty, value); } }
        public string AxisXDescription { get { return (string)GetValue(AxisXDescriptionProperty); } set { SetValue(AxisXDescriptionProperty, value); } }
        public string AxisYDescription { get { return (string)GetValue(AxisYDescriptionProperty); } set { SetValue(AxisYDescriptionProperty, value); } }
        #endregion

        /// <summary>
        /// These curves are the legend's ItemsSource, so each rebuild also rebuilds the legend
        /// entries.
        /// </summary>
        private ObservableCollection<ChartCurve> m_Curves = new ObservableCollection<ChartCurve>();
        /// <summary>
        /// The series lists subscribed to, kept so that the next rebuild can unsubscribe each of
        /// them.
        /// </summary>
        private List<ObservableCollection<double>> m_ObservedData = new List<ObservableCollection<double>>();
        /// <summary>
        /// The transparent background makes empty parts of the canvas take mouse presses;
        /// ClipToBounds hides whatever is drawn outside, such as points beyond MaxAxisXValue.
        /// </summary>
        private Canvas m_Canvas = new Canvas() { ClipToBounds = true, Background = Brushes.Transparent };
        /// <summary>
        /// True while a rebuild is queued; further changes before it runs add nothing, because the
        /// rebuild reads all the data anew.
        /// </summary>
        private bool m_boRedrawPending = false;

        /// <summary>
        /// True when a series may be edited with the mouse, so the host keeps its own panning off the
        /// chart.
        /// </summary>
        public bool IsManipulationAllowed
        {
            get { return GraphData != null && GraphData.Any(info => info.GraphInputMode != EGraphInputMode.GraphInputMode_ReadOnly); }
        }

        public WPFGraphControl()
        {
            MinWidth = 100;
            MinHeight = 60;

            TextBlock axisY = new TextBlock();
            // Source = this binds to the control itself, whatever DataContext the host gives it.
            axisY.SetBinding(TextBlock.TextProperty, new Binding("AxisYDescription") { Source = this });
            TextBlock axisX = new TextBlock() { HorizontalAlignment = HorizontalAlignment.Center };
            axisX.SetBinding(TextBlock.TextProperty, new Binding("AxisXDescription") { Source = this });

            // One entry per curve: the check box shows or hides it, the second one puts it on the
            // right scale where that is allowed.
            FrameworkElementFactory entry = new FrameworkElementFactory(typeof(StackPanel));
            entry.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            FrameworkElementFactory display = new FrameworkElementFactory(typeof(CheckBox));
            // Without a Source, the binding resolves against the ChartCurve of the entry; TwoWay
            // lets the check box set that curve's DisplayGraph.
            display.SetBinding(CheckBox.IsCheckedProperty, new Binding("DisplayGraph") { Mode = BindingMode.TwoWay });
            display.SetBinding(CheckBox.ContentProperty, new Binding("Legend"));
            display.SetBinding(CheckBox.ForegroundProperty, new Binding("Color"));
            entry.AppendChild(display);
            FrameworkElementFactory right = new FrameworkElementFactory(typeof(CheckBox));
            right.SetValue(CheckBox.ContentProperty, "R");
            right.SetValue(CheckBox.MarginProperty, new Thickness(4, 0, 12, 0));
            right.SetBinding(CheckBox.IsCheckedProperty, new Binding("UseRightScale") { Mode = BindingMode.TwoWay });
            // Disabled unless both right limits are set and ordered, as RebuildCurves decides.
            right.SetBinding(CheckBox.IsEnabledProperty, new Binding("UseRightScaleAllowed"));
            entry.AppendChild(right);
            FrameworkElementFactory legendPanel = new FrameworkElementFactory(typeof(WrapPanel));
            ItemsControl legend = new ItemsControl()
            {
                ItemsSource = m_Curves,
                ItemTemplate = new DataTemplate() { VisualTree = entry },
                ItemsPanel = new ItemsPanelTemplate(legendPanel)
            };

            DockPanel panel = new DockPanel();
            // DockPanel fills its last child with the space left over, so the bordered canvas,
            // added last, sits below the y text and above the x text, and the legend docks below
            // the x text.
            DockPanel.SetDock(axisY, Dock.Top);
            DockPanel.SetDock(legend, Dock.Bottom);
            DockPanel.SetDock(axisX, Dock.Bottom);
            panel.Children.Add(axisY);
            panel.Children.Add(legend);
            panel.Children.Add(axisX);
            panel.Children.Add(new Border() { BorderThickness = new Thickness(1), BorderBrush = Brushes.Gray, Child = m_Canvas });
            Content = panel;

            // Only a redraw is needed, because the points are kept in data units and are scaled
            // while drawing.
            m_Canvas.SizeChanged += (s, e) => Redraw();
            // The mouse is captured only when EditPoint found an editable series; capture keeps
            // moves outside the canvas editing and brings the release here.
            m_Canvas.MouseLeftButtonDown += (s, e) => { if (EditPoint(e.GetPosition(m_Canvas))) m_Canvas.CaptureMouse(); };
            // Nothing is redrawn here: the write in EditPoint raises CollectionChanged, which
            // queues a rebuild.
            m_Canvas.MouseMove += (s, e) => { if (m_Canvas.IsMouseCaptured) EditPoint(e.GetPosition(m_Canvas)); };
            // A new collection holding the same series is a new value, so the change callback runs
            // and a two-way binding passes it on; SetCurrentValue keeps any binding in place.
            m_Canvas.MouseLeftButtonUp += (s, e) => { if (m_Canvas.IsMouseCaptured) { m_Canvas.ReleaseMouseCapture(); SetCurrentValue(GraphDataProperty, new ObservableCollection<ChartRequestInfo>(GraphData)); } };
        }

        #region Called by ChartCurve
        /// <summary>
        /// Showing or hiding a curve changes neither its points nor the subscriptions, so a redraw
        /// is enough.
        /// </summary>
        public void UpdateDisplayGraph()
        {
            Redraw();
        }

        public void UpdateUseRightScale()
        {
            Redraw();
        }
        #endregion

        #region Data
        /// <summary>
        /// Unsubscribing the old collection stops it from queuing rebuilds of a control that no
        /// longer shows it.
        /// </summary>
        private static void OnGraphDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WPFGraphControl ctrl = (WPFGraphControl)d;
            ObservableCollection<ChartRequestInfo> oldData = e.OldValue as ObservableCollection<ChartRequestInfo>;
            ObservableCollection<ChartRequestInfo> newData = e.NewValue as ObservableCollection<ChartRequestInfo>;
            if (oldData != null)
                oldData.CollectionChanged -= ctrl.OnDataChanged;
            if (newData != null)
                newData.CollectionChanged += ctrl.OnDataChanged;
            ctrl.RebuildCurves();
        }

        private static void OnScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WPFGraphControl)d).RebuildCurves();
        }

        /// <summary>
        /// The series lists may be filled from another thread, so the rebuild goes through the
        /// dispatcher, once for a burst of changes.
        /// </summary>
        private void OnDataChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_boRedrawPending)
                return;
            m_boRedrawPending = true;
            // The flag is cleared before rebuilding, so a change that arrives after the rebuild
            // starts queues another one.
            Dispatcher.BeginInvoke(new Action(() => { m_boRedrawPending = false; RebuildCurves(); }));
        }

        /// <summary>
        /// Makes one curve per series; display and scale choices of the former curve at the same
        /// place are kept.
        /// </summary>
        private void RebuildCurves()
        {
            // Unsubscribing every list first means a series dropped from GraphData stops
            // triggering rebuilds, and a series still present is not subscribed twice.
            foreach (ObservableCollection<double> data in m_ObservedData)
                data.CollectionChanged -= OnDataChanged;
            m_ObservedData.Clear();

            // Former choices are matched by index, not by series: inserting a series at the front
            // shifts every display choice one place.
            List<ChartCurve> former = m_Curves.ToList();
            m_Curves.Clear();
            // Example: right limits 0 and 100 give true; 100 and 0 give false, and then no curve
            // keeps UseRightScale.
            bool boRightScale = !double.IsNaN(MinAxisYValueRight) && !double.IsNaN(MaxAxisYValueRight) && MaxAxisYValueRight > MinAxisYValueRight;
            if (GraphData != null)
            {
                for (int i = 0; i < GraphData.Count; i++)
                {
                    ChartRequestInfo info = GraphData[i];
                    // x is the index; a null Data gives an empty curve, which Redraw skips and
                    // EditPoint passes over.
                    Point[] points = new Point[info.Data == null ? 0 : info.Data.Count];
                    for (int p = 0; p < points.Length; p++)
                        points[p] = new Point(p, LimitToDisplay(info, info.Data[p]));
                    // Curves beyond the former count start out shown.
                    bool boDisplay = i < former.Count ? former[i].DisplayGraph : true;
                    m_Curves.Add(new ChartCurve(info.Color, info.Thickness, info.Opacity, points, info.GraphLineType, info.Legend, boDisplay, this)
                                 { UseRightScaleAllowed = boRightScale, UseRightScale = boRightScale && i < former.Count && former[i].UseRightScale });
                    if (info.Data != null)
                    {
                        // Each series list is observed, so filling or editing it rebuilds the
                        // chart.
                        info.Data.CollectionChanged += OnDataChanged;
                        m_ObservedData.Add(info.Data);
                    }
                }
            }
            Redraw();
        }

        /// <summary>
        /// A value outside MinValueToDisplay..MaxValueToDisplay of its series is drawn at that limit.
        /// </summary>
        private static double LimitToDisplay(ChartRequestInfo u_Info, double u_dbValue)
        {
            // A NaN limit means no limit. Example: with MaxValueToDisplay 10, a value of 12 is
            // drawn at 10 while Data keeps 12. A NaN value fails both tests and passes through,
            // leaving a gap.
            if (!double.IsNaN(u_Info.MinValueToDisplay) && u_dbValue < u_Info.MinValueToDisplay)
                return u_Info.MinValueToDisplay;
            if (!double.IsNaN(u_Info.MaxValueToDisplay) && u_dbValue > u_Info.MaxValueToDisplay)
                return u_Info.MaxValueToDisplay;
            return u_dbValue;
        }
        #endregion

        #region Drawing
        private double GetMaxX()
        {
            if (!double.IsNaN(MaxAxisXValue) && MaxAxisXValue > 0)
                return MaxAxisXValue;
            // Example: the longest curve has 5 points, which gives 4, so its last point lands on
            // the right edge; a single point gives 0, raised to 1 so the x scale never divides by
            // zero.
            int inMax = m_Curves.Count == 0 ? 0 : m_Curves.Max(c => c.Points.Length) - 1;
            return Math.Max(inMax, 1);
        }

        /// <summary>
        /// Range of one scale: the set one, else that of the shown values of its curves.
        /// </summary>
        private void GetRangeY(bool u_boRight, out double u_dbMin, out double u_dbMax)
        {
            u_dbMin = u_boRight ? MinAxisYValueRight : MinAxisYValue;
            u_dbMax = u_boRight ? MaxAxisYValueRight : MaxAxisYValue;
            if (!double.IsNaN(u_dbMin) && !double.IsNaN(u_dbMax) && u_dbMax > u_dbMin)
                return;
            // Only shown curves on the same scale count, so hidden curves do not stretch the
            // range; the values are already limited for display.
            IEnumerable<double> values = m_Curves.Where(c => c.DisplayGraph && c.UseRightScale == u_boRight)
                                                 .SelectMany(c => c.Points).Select(p => p.Y).Where(y => !double.IsNaN(y) && !double.IsInfinity(y));
            u_dbMin = values.Any() ? values.Min() : 0;
            u_dbMax = values.Any() ? values.Max() : 1;
            // A flat series, for example all 3, gets the range 3..4, so the division in Redraw
            // stays non-zero and the line lies on the bottom edge.
            if (u_dbMax <= u_dbMin)
                u_dbMax = u_dbMin + 1;
        }

        private void Redraw()
        {
            // Clearing first leaves an unsized canvas empty as well.
            m_Canvas.Children.Clear();
            double dbWidth = m_Canvas.ActualWidth, dbHeight = m_Canvas.ActualHeight;
            // Before layout the size is 0; SizeChanged redraws once the canvas has a size.
            if (dbWidth <= 0 || dbHeight <= 0)
                return;
            double dbMaxX = GetMaxX();
            foreach (ChartCurve curve in m_Curves)
            {
                if (!curve.DisplayGraph || curve.Points.Length == 0)
                    continue;
                double dbMinY, dbMaxY;
                GetRangeY(curve.UseRightScale, out dbMinY, out dbMaxY);
                // NaN values leave a gap: each run of numbers is drawn as a figure of its own.
                PathGeometry geometry = new PathGeometry();
                List<Point> run = new List<Point>();
                // The appended NaN closes the last run through the same path as a gap inside the
                // data.
                foreach (Point p in curve.Points.Concat(new[] { new Point(0, double.NaN) }))
                {
                    if (!double.IsNaN(p.Y))
                    {
                        // Example: width 200, dbMaxX 4 and height 100, with a range of 0..10; the
                        // point (2, 5) lands at x 100 and y 100 - 50 = 50, because canvas y grows
                        // downward.
                        run.Add(new Point(p.X / dbMaxX * dbWidth, dbHeight - (p.Y - dbMinY) / (dbMaxY - dbMinY) * dbHeight));
                        continue;
                    }
                    if (run.Count > 0)
                        geometry.Figures.Add(CreateFigure(run, curve.GraphLineType == EGraphLineType.GraphLineType_Bezier || curve.GraphLineType == EGraphLineType.GraphLineType_BezierKnots));
                    if (curve.GraphLineType == EGraphLineType.GraphLineType_PolylineKnots || curve.GraphLineType == EGraphLineType.GraphLineType_BezierKnots)
                    {
                        foreach (Point knot in run)
                            geometry.AddGeometry(new EllipseGeometry(knot, curve.Thickness + 2, curve.Thickness + 2));
                    }
                    run.Clear();
                }
                m_Canvas.Children.Add(new Path() { Data = geometry, Stroke = curve.Color, StrokeThickness = curve.Thickness, Opacity = curve.Opacity });
            }
        }

        /// <summary>
        /// A polyline through the points, or a smooth curve through them (Catmull-Rom segments as
        /// cubic Beziers).
        /// </summary>
        private static PathFigure CreateFigure(List<Point> u_Points, bool u_boBezier)
        {
            PathFigure figure = new PathFigure() { StartPoint = u_Points[0], IsFilled = false };
            if (!u_boBezier)
            {
                figure.Segments.Add(new PolyLineSegment(u_Points.Skip(1), true));
                return figure;
            }
            PolyBezierSegment segment = new PolyBezierSegment();
            for (int i = 0; i < u_Points.Count - 1; i++)
            {
                // The ends are clamped: at the first point p0 is p1, and at the last segment p3 is
                // p2.
                Point p0 = u_Points[Math.Max(i - 1, 0)], p1 = u_Points[i], p2 = u_Points[i + 1], p3 = u_Points[Math.Min(i + 2, u_Points.Count - 1)];
                // The Catmull-Rom tangent at p1 is (p2 - p0) / 2, and a third of it gives the
                // control point. Example: p0 (0,0), p1 (1,1) and p2 (2,0) give (1.33, 1).
                segment.Points.Add(new Point(p1.X + (p2.X - p0.X) / 6, p1.Y + (p2.Y - p0.Y) / 6));
                segment.Points.Add(new Point(p2.X - (p3.X - p1.X) / 6, p2.Y - (p3.Y - p1.Y) / 6));
                // Each segment adds two control points and an end point, the triple
                // PolyBezierSegment expects.
                segment.Points.Add(p2);
            }
            figure.Segments.Add(segment);
            return figure;
        }
        #endregion

        #region Editing
        /// <summary>
        /// Sets the point of the first shown editable series nearest to the pointer to the value
        /// under the pointer. OnlyRaising keeps it between its neighbours from left to right,
        /// OnlyFalling between them from right to left. False when no series may be edited.
        /// </summary>
        private bool EditPoint(Point u_Position)
        {
            if (GraphData == null)
                return false;
            // Bounded by both counts, because the curve index must match the series index.
            for (int i = 0; i < GraphData.Count && i < m_Curves.Count; i++)
            {
                ChartRequestInfo info = GraphData[i];
                if (info.GraphInputMode == EGraphInputMode.GraphInputMode_ReadOnly || !m_Curves[i].DisplayGraph || info.Data == null || info.Data.Count == 0)
                    continue;
                double dbMinY, dbMaxY;
                GetRangeY(m_Curves[i].UseRightScale, out dbMinY, out dbMaxY);
                // This reverses the x scaling, and rounding takes the nearest index. Example:
                // width 200, dbMaxX 4 and pointer x 130 give 2.6, then 3.
                int inIndex = (int)Math.Round(u_Position.X / m_Canvas.ActualWidth * GetMaxX());
                // A pointer past the ends still returns true and changes nothing; only the first
                // editable series is ever tried.
                if (inIndex < 0 || inIndex >= info.Data.Count)
                    return true;
                // This reverses the y mapping of Redraw, on the scale of this curve.
                double dbValue = dbMinY + (m_Canvas.ActualHeight - u_Position.Y) / m_Canvas.ActualHeight * (dbMaxY - dbMinY);
                double dbLeft = inIndex > 0 ? info.Data[inIndex - 1] : double.NaN;
                double dbRight = inIndex < info.Data.Count - 1 ? info.Data[inIndex + 1] : double.NaN;
                if (info.GraphInputMode == EGraphInputMode.GraphInputMode_OnlyRaisingAllowed)
                {
                    // Example: left 2, right 5 and a pointer value of 7 give max(7, 2) = 7, then
                    // min(7, 5) = 5; a NaN neighbour sets no bound.
                    if (!double.IsNaN(dbLeft)) dbValue = Math.Max(dbValue, dbLeft);
                    if (!double.IsNaN(dbRight)) dbValue = Math.Min(dbValue, dbRight);
                }
                else if (info.GraphInputMode == EGraphInputMode.GraphInputMode_OnlyFallingAllowed)
                {
                    if (!double.IsNaN(dbLeft)) dbValue = Math.Min(dbValue, dbLeft);
                    if (!double.IsNaN(dbRight)) dbValue = Math.Max(dbValue, dbRight);
                }
                // The write raises CollectionChanged on the series, and OnDataChanged then queues
                // the rebuild.
                info.Data[inIndex] = dbValue;
                return true;
            }
            return false;
        }
        #endregion
    }
}
