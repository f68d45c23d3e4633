// Job report Statistic parameters 
using CAMInterOpLib;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// Has two statistic modes. JobStatisticModeParams pairs one of them with a display name.
    /// </summary>
    public enum EJobStatisticMode { SetupOnly, SetupAndRun }

    public class JobStatisticModeParams
    {
        public EJobStatisticMode Mode { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Pairs an ETimeGranularity with its display name.
    /// </summary>
    public class JobStatisticPeriodeParams
    {
        // Statistic time granularity as part of the search 
        // last week 7 week days
        // last year / 12 months
        // all years 52/53 week year days  after year count show months in the year 
        public ETimeGranularity TimeGranularity { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Plain holder of a criterion value and its count. It raises no change events.
    /// </summary>
    public class CStatisticScreenCriteriaData
    {
        public double Criteria { set; get; }
        public int Count { set; get; }
    }
  
    /// <summary>
    /// Holds a week-day name, its int number, a value of any type and a count. Unlike the job
    /// report data classes, it raises no change events.
    /// </summary>
    public class CWeekDayHelper
    {
        private int m_inWeekDay;
        private int m_inCount;
        /// <summary>
        /// The boxed 0 is replaced by the constructor's value, which may be null, because the only
        /// constructor always assigns it.
        /// </summary>
        private object m_objValue = 0;
        public CWeekDayHelper(string u_strWeekDay, int u_inWeekDay, object u_objValue, int u_inCount)
        {
            this.WeekDay = u_strWeekDay;
            this.WeekDayInt = u_inWeekDay;
            m_inCount = u_inCount;
            m_objValue = u_objValue;
        }

        public string WeekDay { set; get; }
        public object Value
        {
            get { return m_objValue; }
            set { m_objValue = value; }
        }
        public int WeekDayInt
        {
            get
            {
                return m_inWeekDay;
            }
            set
            {
                m_inWeekDay = value;
            }
        }
        public int Count
        {
            get
            {
                return m_inCount;
            }
            set
            {
                m_inCount = value;
            }
        }
    }
    
}
