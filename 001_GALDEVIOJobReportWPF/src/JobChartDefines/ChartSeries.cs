/*
 * Holds the data model for statistic charts: a ChartSeries pairs a display name and a description
 * with an observable list of ChartValues, and each ChartValues carries a named number. Adding or
 * removing values in a series' collection is reported by ObservableCollection. A change to an
 * existing item's Value is reported by that item's own PropertyChanged event, so a bound chart can
 * redraw in either case. Only Value notifies; reassigning Name, SeriesDisplayName,
 * SeriesDescription or the ChartSeriesItems reference raises nothing.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace GALDEVIO.JobReportWPF.JobChartDefines
{
    ///////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Class declaration for statistic chart series
    /// </summary>
    ///////////////////////////////////////////////////////////////////////////////////////////////
    public class ChartSeries
    {
        public string SeriesDisplayName { get; set; }                        
        public string SeriesDescription { get; set; }
        /// <summary>
        /// One collection instance may back several series; the statistic viewer gives all of a
        /// page's empty padding series the same empty list.
        /// </summary>
        public ObservableCollection<ChartValues> ChartSeriesItems { get; set; }     
    }

    ///////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Class declaration for chart values
    /// </summary>
    ///////////////////////////////////////////////////////////////////////////////////////////////
    public class ChartValues : INotifyPropertyChanged
    {
        public string Name { get; set; }

        private double m_dbChartValue = 0.0;
        public double Value
        {
            get
            {
                return m_dbChartValue;
            }
            set
            {
                m_dbChartValue = value;
                // The event is raised on every assignment, even when the new value equals the old
                // one.
                ChangeItem();
            }
        }

        ////////////////////////////////////////////////////////////// 
        /// <summary>
        /// property changed event handler
        /// </summary>
        //////////////////////////////////////////////////////////////
        public event PropertyChangedEventHandler PropertyChanged;

        ///////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// change item property
        /// </summary>
        ///////////////////////////////////////////////////////////////////////////////////////////////
        private void ChangeItem()
        {
            // With no subscribers the event is null and the change passes silently.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Value"));
        }
    }

}
