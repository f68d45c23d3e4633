/*
 * Serves as the binding source for one printed statistics page. The viewer fills its title, page
 * number, three series lists and visibility flags, then sets it as a StatisticPageTemplate's
 * DataContext. Every property reports changes through OnPropertyChanged so bound elements refresh.
 * Title, page number, the six visibility flags and the series lists notify only when the value
 * actually changes, and the title and the series lists ignore null; the other setters notify on
 * every assignment. The four color properties are computed from DarkLayout, which is why its
 * setter announces them all.
 */
using System;
using System.Collections.ObjectModel;
using GALDEVIO.JobReportWPF.JobChartDefines;
using GALDEVIO.JobReportWPF.Properties;
using System.Windows;

namespace GALDEVIO.JobReportWPF.Statistic
{
    public class StatisticPageHelper : System.ComponentModel.INotifyPropertyChanged
    {
        private string          m_strStatisticChartTitle = "";    /// <summary>Statistic chart title</summary>
        private int             m_inPageNumber           = 0;     /// <summary>Number of page</summary>
        private bool            m_boIsTopVisible         = false; /// <summary>Visible status of chart on the top of page</summary>
        private bool            m_boIsMiddleVisible      = false; /// <summary>Visible status of chart in the middle of page</summary>
        private bool            m_boIsBottomVisible      = false; /// <summary>Visible status of chart on the bottom of page</summary>
        private bool            m_boIsTopLegendVisible   = false; /// <summary>Visible status of top chart's legend</summary>
        private bool            m_boIsMiddleLegendVisible = false; /// <summary>Visible status of middle chart's legend</summary>
        private bool            m_boIsBottomLegendVisible = false; /// <summary>Visible status of bottom chart's legend</summary>
        /// <summary>
        /// Defaults: font size 11, legend and title shown, rows and columns not switched, light
        /// layout.
        /// </summary>
        private double          m_ChartFontSize          = 11.0;  /// <summary>Font size status of page</summary>
        private object          m_SelectedPalette;                /// <summary>Selected chart palette type</summary>
        private bool            m_boRowColumnSwitched    = false; /// <summary>Outout data row/column mode</summary>
        private bool            m_boLegendVisible        = true;  /// <summary>Visibility status of chart's legend</summary>
        private bool            m_boTitleVisible         = true;  /// <summary>Visibility status of chart's title</summary>
        private object          m_objSelectedItem;                /// <summary>Selected item in chart data</summary>
        private string          m_strSelectedBrush;               /// <summary>Selected brush color in chart data</summary>
        private bool            darkLayout               = false; /// <summary>dark satus of page</summary>

        /// <summary>
        /// Statistic chart title
        /// </summary>
        public string StatisticChartTitle
        {
            get
            {
                return m_strStatisticChartTitle;
            }

            set
            {
                // A null title is ignored and the old one kept; assigning the same title raises no
                // event.
                if ((m_strStatisticChartTitle != value) && (value != null))
                {
                    m_strStatisticChartTitle = value;
                    OnPropertyChanged("StatisticChartTitle");
                }
            }
        }

        /// <summary>
        /// Number of page
        /// </summary>
        public int PageNumber
        {
            get
            {
                return m_inPageNumber;
            }

            set
            {
                // The viewer sets this once per page, counting from 1.
                if (m_inPageNumber != value)
                {
                    m_inPageNumber = value;
                    OnPropertyChanged("PageNumber");
                }
            }
        }

        /// <summary>
        /// Visible status of chart on the top of page
        /// </summary>
        public bool IsTopVisible
        {
            get
            {
                return m_boIsTopVisible;
            }

            set
            {
                // All three chart flags start false, and the viewer sets one to true only when it
                // fills that chart, so a page shows only the charts that received series.
                if (m_boIsTopVisible != value)
                {
                    m_boIsTopVisible = value;
                    OnPropertyChanged("IsTopVisible");
                }
            }
        }

      
        /// <summary>
        /// Visible status of chart in the middle of page
        /// </summary>
        public bool IsMiddleVisible
        {
            get
            {
                return m_boIsMiddleVisible;
            }

            set
            {
                if (m_boIsMiddleVisible != value)
                {
                    m_boIsMiddleVisible = value;
                    OnPropertyChanged("IsMiddleVisible");
                }
            }
        }

        /// <summary>
        /// Visible status of chart on the bottom of page
        /// </summary>
        public bool IsBottomVisible
        {
            get
            {
                return m_boIsBottomVisible;
            }

            set
            {
                if (m_boIsBottomVisible != value)
                {
                    m_boIsBottomVisible = value;
                    OnPropertyChanged("IsBottomVisible");
                }
            }
        }

        /// <summary>
        /// Visible status of top chart's legend
        /// </summary>
        public bool IsTopLegendVisible
        {
            get
            {
                return m_boIsTopLegendVisible;
            }

            set
            {
                if (m_boIsTopLegendVisible != value)
                {
                    // The viewer turns this on only when neither the middle nor the bottom chart
                    // is visible.
                    m_boIsTopLegendVisible =  value;
                    OnPropertyChanged("IsTopLegendVisible");
                }
            }
        }

        /// <summary>
        /// Visible status of middle chart's legend
        /// </summary>
        public bool IsMiddleLegendVisible
        {
            get
            {
                return m_boIsMiddleLegendVisible;
            }

            set
            {
                if (m_boIsMiddleLegendVisible != value)
                {
                    m_boIsMiddleLegendVisible = value;
                    OnPropertyChanged("IsMiddleLegendVisible");
                }
            }
        }

        /// <summary>
        /// Visible status of bottom chart's legend
        /// </summary>
        public bool IsBottomLegendVisible
        {
            get
            {
                return m_boIsBottomLegendVisible;
            }

            set
            {
                if (m_boIsBottomLegendVisible != value)
                {
                    m_boIsBottomLegendVisible = value;
                    OnPropertyChanged("IsBottomLegendVisible");
                }
            }
        }

        /// <summary>
        /// Font size status of page
        /// </summary>
        public double SelectedFontSize
        {
            get
            {
                return m_ChartFontSize;
            }

            set
            {
                // From here on the setters have no equality check and raise PropertyChanged even
                // when the value is unchanged.
                m_ChartFontSize = value;
                OnPropertyChanged("SelectedFontSize");
            }
        }

        /// <summary>
        /// Selected chart palette type
        /// </summary>
        public object SelectedPalette
        {
            get
            {
                return m_SelectedPalette;
            }

            set
            {
                // The value is stored as object with no check on its type.
                m_SelectedPalette = value;
                OnPropertyChanged("SelectedPalette");
            }
        }

        /// <summary>
        /// Outout data row/column mode
        /// </summary>
        public bool IsRowColumnSwitched
        {
            get
            {
                return m_boRowColumnSwitched;
            }

            set
            {
                m_boRowColumnSwitched = value;
                OnPropertyChanged("IsRowColumnSwitched");
            }
        }

        /// <summary>
        /// Visibility status of chart's legend
        /// </summary>
        public bool IsLegendVisible
        {
            get
            {
                return m_boLegendVisible;
            }

            set
            {
                m_boLegendVisible = value;
                OnPropertyChanged("IsLegendVisible");
            }
        }

        /// <summary>
        /// Visibility status of chart's title
        /// </summary>
        public bool IsTitleVisible
        {
            get
            {
                return m_boTitleVisible;
            }

            set
            {
                m_boTitleVisible = value;
                OnPropertyChanged("IsTitleVisible");
            }
        }

        /// <summary>
        /// Selected item in chart data
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return m_objSelectedItem;
            }

            set
            {
                m_objSelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Selected brush color in chart data
        /// </summary>
        public string SelectedBrush
        {
            get
            {
                return m_strSelectedBrush;
            }

            set
            {
                m_strSelectedBrush = value;
                OnPropertyChanged("SelectedBrush");
            }
        }

        /// <summary>
        /// Tooltip text
        /// </summary>
        public string ToolTipFormat
        {
            get
            {
                // Composite format string: {0}, {1} and {2} are filled in argument order, and
                // {3:P2} shows a fraction as a percentage with two decimals, so 0.125 appears as
                // 12.50 percent.
                return "{0} in series '{2}' has value '{1}' ({3:P2})";
            }
        }

        /// <summary>
        /// Dark status of page
        /// </summary>
        public bool DarkLayout
        {
            get
            {
                return this.darkLayout;
            }

            set
            {
                // No equality check; assigning the same value still sends all five notifications.
                this.darkLayout = value;
                OnPropertyChanged("DarkLayout");
                // The four color properties have no setters and are computed from darkLayout, so
                // bindings refresh them only through these extra notifications.
                OnPropertyChanged("Foreground");
                OnPropertyChanged("Background");
                OnPropertyChanged("MainBackground");
                OnPropertyChanged("MainForeground");
            }
        }

        public string Foreground
        {
            get
            {
                // Colors are #AARRGGBB strings, which WPF can convert when they are bound to brush
                // properties.
                if (this.darkLayout)
                {
                    return "#FFEEEEEE";
                }
                else
                {
                    return "#FF666666";
                }
            }
        }

        public string MainForeground
        {
            get
            {
                if (this.darkLayout)
                {
                    return "#FFFFFFFF";
                }
                else
                {
                    return "#FF666666";
                }
            }
        }

        public string Background
        {
            get
            {
                if (this.darkLayout)
                {
                    return "#FF333333";
                }
                else
                {
                    return "#FFF9F9F9";
                }
            }
        }

        public string MainBackground
        {
            get
            {
                if (this.darkLayout)
                {
                    return "#FF000000";
                }
                else
                {
                    return "#FFEFEFEF";
                }
            }
        }

        /// <summary>
        /// Each series list starts as an empty collection, so the viewer can add to it directly
        /// without assigning one first.
        /// </summary>
        private ObservableCollection<ChartSeries> m_StatisticSeriesTop = new ObservableCollection<ChartSeries>();               
        /// <summary>
        /// Statistic series
        /// </summary>
        public ObservableCollection<ChartSeries> StatisticSeriesTop
        {
            get
            {
                return m_StatisticSeriesTop;
            }

            set
            {
                // Replacing the collection raises StatisticSeriesTop; adding items to it raises
                // the collection's own CollectionChanged instead.
                if ((m_StatisticSeriesTop != value) && (value != null))
                {
                    m_StatisticSeriesTop = value;
                    OnPropertyChanged("StatisticSeriesTop");
                }
            }
        }
        
        private ObservableCollection<ChartSeries> m_StatisticSeriesMiddle = new ObservableCollection<ChartSeries>();
        /// <summary>
        /// Statistic series
        /// </summary>
        public ObservableCollection<ChartSeries> StatisticSeriesMiddle
        {
            get
            {
                return m_StatisticSeriesMiddle;
            }

            set
            {
                // Same rules as the top list: null and the current instance are ignored.
                if ((m_StatisticSeriesMiddle != value) && (value != null))
                {
                    m_StatisticSeriesMiddle = value;
                    OnPropertyChanged("StatisticSeriesMiddle");
                }
            }
        }


        private ObservableCollection<ChartSeries> m_StatisticSeriesBottom = new ObservableCollection<ChartSeries>();
        /// <summary>
        /// Statistic series
        /// </summary>
        public ObservableCollection<ChartSeries> StatisticSeriesBottom
        {
            get
            {
                return m_StatisticSeriesBottom;
            }

            set
            {
                // Same rules as the top list: null and the current instance are ignored.
                if ((m_StatisticSeriesBottom != value) && (value != null))
                {
                    m_StatisticSeriesBottom = value;
                    OnPropertyChanged("StatisticSeriesBottom");
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// property handling
        /// </summary>
        ///////////////////////////////////////////////////////////////////////////////////////////////
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        ///////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// property handling
        /// </summary>
        /// <param name="propertyName">name of property</param>
        ///////////////////////////////////////////////////////////////////////////////////////////////
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are dropped from builds without
        /// the DEBUG symbol; OnPropertyChanged does not call it.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (System.ComponentModel.TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // When throwing is off, an unknown name only builds the message and the method
                // returns.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// The setter is private and this class never calls it, so the base getter returns false; a
        /// subclass can override the getter to make VerifyPropertyName throw.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
    }
}
