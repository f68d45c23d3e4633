/*
 * Holds one job's measure settings for WPF binding: tolerance, sensor resolution, reference-pulse
 * circumference, min/max values, a list of X positions and a collection of ChartRequestInfo
 * entries for a graph. Each public setter stores the value and calls OnPropertyChanged with the
 * property's name only when the new value differs from the stored one, so bound views refresh
 * through PropertyChanged. Neither constructor fills the graph collection or the three description
 * strings, so these stay empty or null until set through their properties.
 */
using GALDEVIO.Zaldavex.WPFControlLib;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    public partial class CJobReportPrintformMeasureData : INotifyPropertyChanged
    {
        /// <summary>
        /// Sets the job id to -1 and creates empty X-position and graph collections, so a binding
        /// on XPosValues or PrintformMeasureGraph finds an empty list rather than null.
        /// </summary>
        public CJobReportPrintformMeasureData()
        {
            m_inJobId = -1;
            m_adbXPosValues = new ObservableCollection<double>();
            m_PrintformMeasureGraph = new ObservableCollection<ChartRequestInfo>();
        }
        /// <summary>
        /// Applies the same defaults as the parameterless constructor, then overwrites them with
        /// the arguments. The X positions are copied into a new ObservableCollection, so later
        /// edits to the array are not seen, and a null array throws ArgumentNullException.
        /// </summary>
        public CJobReportPrintformMeasureData(int u_inJobId, double u_dbTolerance, double u_dbSensorResolution, uint u_uiRefPulseDesiredCircumference, int u_inMinValue, int u_inMaxValue, double[] u_adbXPosValues)
        {
            m_inJobId = -1;
            m_adbXPosValues = new ObservableCollection<double>();
            m_PrintformMeasureGraph = new ObservableCollection<ChartRequestInfo>();

            m_inJobId = u_inJobId;

            m_dbTolerance = u_dbTolerance;
            m_dbSensorResolution = u_dbSensorResolution;
            m_uiRefPulseDesiredCircumference = u_uiRefPulseDesiredCircumference;
            m_inMinValue = u_inMinValue;
            m_inMaxValue = u_inMaxValue;
            m_adbXPosValues = new ObservableCollection<double>(u_adbXPosValues);
        }

        /// <summary>
        /// Each setter compares with != before storing, so assigning the current value raises no
        /// event. NaN is never equal to itself, so setting Tolerance to NaN raises PropertyChanged
        /// every time.
        /// </summary>
        public double Tolerance { get { return m_dbTolerance; } set { if (m_dbTolerance != value) { m_dbTolerance = value; OnPropertyChanged("Tolerance"); } } }
        public double SensorResolution { get { return m_dbSensorResolution; } set { if (m_dbSensorResolution != value) { m_dbSensorResolution = value; OnPropertyChanged("SensorResolution"); } } }
        public uint RefPulseDesiredCircumference { get { return m_uiRefPulseDesiredCircumference; } set { if (m_uiRefPulseDesiredCircumference != value) { m_uiRefPulseDesiredCircumference = value; OnPropertyChanged("RefPulseDesiredCircumference"); } } }
        public int MinValue { get { return m_inMinValue; } set { if (m_inMinValue != value) { m_inMinValue = value; OnPropertyChanged("MinValue"); } } }
        public int MaxValue { get { return m_inMaxValue; } set { if (m_inMaxValue != value) { m_inMaxValue = value; OnPropertyChanged("MaxValue"); } } }
        public string MinValueForDescription { get { return m_strMinValueForDescription; } set { if (m_strMinValueForDescription != value) { m_strMinValueForDescription = value; OnPropertyChanged("MinValueForDescription"); } } }
        public string MaxValueForDescription { get { return m_strMaxValueForDescription; } set { if (m_strMaxValueForDescription != value) { m_strMaxValueForDescription = value; OnPropertyChanged("MaxValueForDescription"); } } }
        /// <summary>
        /// The comparison is by reference: assigning a new list raises XPosValues, while adding or
        /// removing items is reported only by the collection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<double> XPosValues { get { return m_adbXPosValues; } set { if (m_adbXPosValues != value) { m_adbXPosValues = value; OnPropertyChanged("XPosValues"); } } }
        public string XPosValuesString { get { return m_strXPosValuesString; } set { if (m_strXPosValuesString != value) { m_strXPosValuesString = value; OnPropertyChanged("XPosValuesString"); } } }
        public ObservableCollection<ChartRequestInfo> PrintformMeasureGraph { get { return m_PrintformMeasureGraph; } set { if (m_PrintformMeasureGraph != value) { m_PrintformMeasureGraph = value; OnPropertyChanged("PrintformMeasureGraph"); } } }
        
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a null delegate to be invoked.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Debugging Aides

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. This
        /// method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // The message is used only when ThrowOnInvalidPropertyName returns true. Its
                // setter is private and nothing in this class assigns it.
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown when an invalid
        /// property name is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might 
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion // Debugging Aides

        private int m_inJobId;
        private double m_dbTolerance;
        private double m_dbSensorResolution;
        private UInt32 m_uiRefPulseDesiredCircumference;
        private int m_inMinValue;
        private int m_inMaxValue;
        ObservableCollection<double> m_adbXPosValues;
        private string m_strMinValueForDescription;
        private string m_strMaxValueForDescription;
        private string m_strXPosValuesString;
    }
}
