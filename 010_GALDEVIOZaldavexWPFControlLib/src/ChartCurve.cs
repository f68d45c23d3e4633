/*
 * Holds one drawable curve, made up of a brush, line width, opacity, point array, line type,
 * legend text and flags. Setter changes are reported through PropertyChanged so bindings can
 * refresh. The visibility and right-scale flags also call the WPFGraphControl passed at
 * construction before they notify. Four multi-value converters turn bound doubles, Rect sizes,
 * indexes and chart collections into offsets or Thickness margins. Each converter falls back to
 * zero or a fixed margin when its inputs are missing or of the wrong type, and none converts back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace GALDEVIO.Zaldavex.WPFControlLib
{   
    /// <summary>
    /// The style, line type, legend and flag setters raise notifications, but Points and
    /// SplinePoints are replaced silently and ModifyPoint edits in place. Anything that reads those
    /// must be refreshed some other way.
    /// </summary>
    public class ChartCurve : INotifyPropertyChanged
    {
        public ChartCurve(SolidColorBrush color, double thickness, double opacity, Point[] points, EGraphLineType type, string legendString, bool u_boDisplayGraph, WPFGraphControl u_ParentControl)
        {            
            // Stored before the property assignments below because the DisplayGraph setter can
            // call into this control.
            m_ParentControl = u_ParentControl;
            this.color = color;
            this.thickness = thickness;
            this.opacity = opacity;
            // The caller's array is kept by reference, not copied, so later writes through either
            // side are seen by both.
            this.points = points;
            eGraphLineType = type;
            strLegend = legendString;
            // boDisplayGraph starts true, so only a false argument counts as a change. A false
            // argument calls UpdateDisplayGraph on the parent during construction and raises
            // PropertyChanged before any handler can be attached.
            DisplayGraph = u_boDisplayGraph;
            // UseRightScale already defaults to false, so this neither calls the parent nor
            // notifies. UseRightScaleAllowed's setter raises PropertyChanged regardless, with no
            // subscribers yet.
            UseRightScale = false;
            UseRightScaleAllowed = false;
        }
    
        public SolidColorBrush Color 
        {
            get 
            {
                return color;
            }

            set
            {
                // SolidColorBrush has no == overload, so this compares references: assigning a
                // different brush object of the same colour still raises Color.
                if (color != value)
                {
                    color = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        public double Thickness 
        {
            get
            {
                return thickness;
            }
            set
            {
                if (thickness != value)
                {
                    thickness = value;
                    OnPropertyChanged("Thickness");
                }
            }
        }

        public double Opacity
        {
            get
            {
                return opacity;
            }

            set
            {
                if (opacity != value)
                {
                    opacity = value;
                    OnPropertyChanged("Opacity");
                }
            }
        }

        public Point[] Points 
        {
            get
            {                
                return points;
            }
            set
            {                
                // No equality check and no PropertyChanged here, unlike the notifying setters.
                points = value;                
            }
        }

        public List<Point> SplinePoints
        {
            get
            {
                return splinePoints;
            }
            set
            {
                // The constructor never sets this, so it stays null until a caller assigns a list.
                splinePoints = value;
            }
        }

        public EGraphLineType GraphLineType
        {
            get
            {
                return eGraphLineType;
            }

            set
            {
                if (eGraphLineType != value)
                {
                    eGraphLineType = value;
                    OnPropertyChanged("GraphLineType");
                }
            }
        }

        public string Legend
        {
            get
            {
                return strLegend;
            }

            set
            {
                // String != compares contents, so setting equal text again raises nothing.
                if (strLegend != value)
                {
                    strLegend = value;
                    OnPropertyChanged("Legend");
                }
            }
        }

        public bool DisplayGraph 
        {
            get
            {
                return boDisplayGraph;
            }
            set
            {
                if (boDisplayGraph != value)
                {
                    boDisplayGraph = value;  
                    // The field is already updated when the parent is called, and the parent runs
                    // before any PropertyChanged handler. A curve with no parent still toggles and
                    // notifies.
                    if (m_ParentControl != null)
                    {
                        m_ParentControl.UpdateDisplayGraph();
                    }
                    OnPropertyChanged("DisplayGraph");
                }
            }
        }

        public bool UseRightScale
        {
            get
            {
                return boUseRightScale;
            }
            set
            {
                if (boUseRightScale != value)
                {
                    boUseRightScale = value;
                    // Same order as DisplayGraph: the field is set, then the parent is called if
                    // present, then listeners are notified.
                    if (m_ParentControl != null)
                    {
                        m_ParentControl.UpdateUseRightScale();
                    }
                    OnPropertyChanged("UseRightScale");
                }
            }
        }
        public bool UseRightScaleAllowed
        {
            get
            {
                return boUseRightScaleAllowed;
            }
            set
            {
                // Unlike the other flags, this raises PropertyChanged on every assignment, even
                // when the value is unchanged.
                boUseRightScaleAllowed = value;
                OnPropertyChanged("UseRightScaleAllowed");
            }
        }
        /// <summary>
        /// Sets only the Y of the point at that index and ignores indexes past the end. Indexing an
        /// array yields the Point element itself, so the write lands in points. No PropertyChanged
        /// is raised.
        /// </summary>
        public void ModifyPoint(uint u_uiIndex, double u_dbNewValue)
        {
            if ((u_uiIndex >= 0) && (u_uiIndex < points.Length))
            {
                points[u_uiIndex].Y = u_dbNewValue;   
            }     
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string property)
        {            
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot leave a null to invoke.
            PropertyChangedEventHandler eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(property));
            }
        }

        private SolidColorBrush color;
        private double          thickness;
        private double          opacity;
        private Point[]         points;
        private List<Point>     splinePoints;        
        private EGraphLineType  eGraphLineType;
        private string          strLegend;
        bool                    boDisplayGraph = true;
        bool                    boUseRightScale;
        bool                    boUseRightScaleAllowed;
        WPFGraphControl         m_ParentControl;
    }

    public class DrawScalePosConverter : IMultiValueConverter
    {
        public DrawScalePosConverter()
        { }

        /// <summary>
        /// Expects values[0] as a double margin, values[1] as a Rect, values[2] as a string
        /// choosing Width or Height, and a numeric string parameter. Example: margin 100, width 20,
        /// values[2] "True", parameter "3": 3 × 20 = 60 ≤ 100, so 60 is returned.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 3 || parameter == null)
                return 0d;
            if (!(parameter is string))
                return 0d;
            if (values[0] is double && values[1] is Rect && values[2] is string)
            {
                double dbMarginHorizontal = (double)values[0];
                // System.Convert.ToBoolean parses the string as True or False. Any other text
                // throws FormatException, so the binding must supply one of those.
                double dbPointDelta = System.Convert.ToBoolean(values[2]) ? ((Rect)values[1]).Width : ((Rect)values[1]).Height;
                // Parsed with the binding culture, so the decimal separator in the parameter must
                // match that culture.
                double dbSizeOfDefaultRectangle = double.Parse((string)parameter, culture);
                // A parameter of exactly 50 skips the Rect entirely and returns half the margin.
                if (dbSizeOfDefaultRectangle == 50)
                    return dbMarginHorizontal / 2;
                // A product larger than the margin falls through to 0.
                if ((dbSizeOfDefaultRectangle * dbPointDelta) <= dbMarginHorizontal)
                {
                    // Max turns a negative product into 0, and the result never exceeds the
                    // margin.
                    return Math.Min((Math.Max((dbSizeOfDefaultRectangle * dbPointDelta), 0)), dbMarginHorizontal);
                }
            }
            return 0d;        
        }

        public object[] ConvertBack(object value, Type[] target, object parameter, CultureInfo culture)
        {
            // One-way only: a binding that writes back gets NotSupportedException.
            throw new NotSupportedException();
        }
    }

    public class EditValueMarginConverter : IMultiValueConverter
    {
        public EditValueMarginConverter()
        { }

        /// <summary>
        /// Places an element at index values[2] times the Rect width, shifted right by 10 and left
        /// by half of values[3]; the bottom margin is always -5. Example: limit 100, width 20,
        /// index 3, values[3] 30: 60 ≤ 100, so left = 60 + 10 - 15 = 55.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 4)
                return new Thickness(0, 0, 0, -5);
            if (values[0] is double && values[1] is Rect && values[2] is int && values[3] is double)
            {
                // A negative index, or an offset beyond the limit in values[0], gives the default
                // Thickness(0, 0, 0, -5).
                if ((((int)values[2] * ((Rect)values[1]).Width) <= ((double)values[0])) &&  ((int)values[2] >= 0))
                {
                    return new Thickness (((int)values[2] * ((Rect)values[1]).Width) + 10 - ((double)values[3] / 2), 0, 0, -5);
                }                
                return new Thickness(0, 0, 0, -5);
            }
            return new Thickness(0, 0, 0, -5);
        }

        public object[] ConvertBack(object value, Type[] target, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    
    public class AxisXDescriptionMarginConverter : IMultiValueConverter
    {
        public AxisXDescriptionMarginConverter()
        { }

        /// <summary>
        /// Needs a non-zero double width, a Rect with non-zero Width and the chart collection, and
        /// returns equal left and right margins. Example: width 300, Rect width 20, 5 points: span
        /// = 20 × 4 / 10 × 11 = 88, result = (310 - 84) / 2 = 113.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 3)
                return new Thickness(0, 0, 0, 0);
            if ((values[0] is double) && (values[1] is Rect) && (values[2] is System.Collections.ObjectModel.ObservableCollection<ChartRequestInfo>) && ((double)values[0] != 0))
            {
                if (((Rect)values[1]).Width != 0)
                {
                    var charts = (System.Collections.ObjectModel.ObservableCollection<ChartRequestInfo>)values[2];
                    if ((charts == null) || (charts.Count == 0))
                        return new Thickness(0, 0, 0, 0);
                    // Only the first chart's Data count is measured. It is capped at 11, and an
                    // empty series gives zero margins.
                    int dataSize = Math.Min(charts[0].Data.Count, 11);
                    if ((dataSize == 0))
                        return new Thickness(0, 0, 0, 0);
                    // A single point is treated as 2, so (dataSize - 1) below is at least 1.
                    dataSize = Math.Max(dataSize, 2);

                    double paddWidth = (double)values[0] + 10;
                    double pointDeltaWidth = ((Rect)values[1]).Width * (dataSize - 1) / 10 * 11;

                    // When the span exceeds the padded width the result is negative and is
                    // returned as it is.
                    double result = (paddWidth - (pointDeltaWidth - 4)) / 2;

                    return new Thickness(/*left margin*/ result, 0, /*right margin*/ result, 0);
                }                                
            }
            return new Thickness(0, 0, 0, 0);
        }

        public object[] ConvertBack(object value, Type[] target, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class AxisYDescriptionMarginConverter : IMultiValueConverter
    {
        public AxisYDescriptionMarginConverter()
        { }

        /// <summary>
        /// Needs a non-zero double height and a Rect with non-zero Height. The Rect height times 11
        /// is subtracted from height + 10 and split between top and bottom. Example: 200 and 10
        /// give (210 - 110) / 2 = 50.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 2)
                return new Thickness(0, 0, 0, 0);
            if ((values[0] is double) && (values[1] is Rect) && ((double)values[0] != 0))
            {
                if (((Rect)values[1]).Height != 0)
                {                    
                    double paddHeight = (double)values[0] + 10;
                    double pointHeightDelta = ((Rect)values[1]).Height * 11;

                    double result = (paddHeight - pointHeightDelta) / 2;

                    return new Thickness(0, result, 0, result);
                }
            }
            return new Thickness(0, 0, 0, 0);
        }

        public object[] ConvertBack(object value, Type[] target, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
