using System;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Raw data of a 3D print form measurement (the distance sensor's tracks over the print form)
    /// as the device hands them, for the analyzed print form dialog.
    /// </summary>
    public class PrintformMeasurement3DVM : ViewModelBase
    {
        private double m_dbDisplayPrintFormTolerance;
        private double m_dbCircumference;
        private double m_dbScreenLength;
        private double m_dbStartOffset;
        private double m_dbTolerance;
        private int m_inReferenceValue;
        private double m_dbSensorResolution;
        private int m_inMinValue;
        private int m_inMaxValue;
        private uint m_uiNrOfArrays;
        private uint m_uiArraySize;
        private int[] m_ainArrays = new int[0];

        /// <summary>
        /// Tolerance shown with the measurement (mm).
        /// </summary>
        public double DisplayPrintFormTolerance
        {
            get { return m_dbDisplayPrintFormTolerance; }
            set
            {
                m_dbDisplayPrintFormTolerance = value;
                OnPropertyChanged("DisplayPrintFormTolerance");
                OnPropertyChanged("IsWithinTolerance");
            }
        }

        /// <summary>
        /// Takes one measurement: u_uiNrOfArrays tracks of u_uiArraySize sensor values each, one
        /// after the other in u_pinArrays.
        /// </summary>
        public void SetData(float u_flCircumference, float u_flScreenLength, float u_flStartOffset, float u_flTolerance,
            int u_inMeasureReferenceValue, float u_flSensorResolution, int u_inMeasureMinValue, int u_inMeasureMaxValue,
            uint u_uiNrOfArrays, uint u_uiArraySize, int[] u_pinArrays)
        {
            if (u_pinArrays == null || (ulong)u_pinArrays.Length < (ulong)u_uiNrOfArrays * u_uiArraySize)
            {
                throw new ArgumentException("u_pinArrays");
            }
            m_dbCircumference = u_flCircumference;
            m_dbScreenLength = u_flScreenLength;
            m_dbStartOffset = u_flStartOffset;
            m_dbTolerance = u_flTolerance;
            m_inReferenceValue = u_inMeasureReferenceValue;
            m_dbSensorResolution = u_flSensorResolution;
            m_inMinValue = u_inMeasureMinValue;
            m_inMaxValue = u_inMeasureMaxValue;
            m_uiNrOfArrays = u_uiNrOfArrays;
            m_uiArraySize = u_uiArraySize;
            m_ainArrays = (int[])u_pinArrays.Clone();
            OnPropertyChanged(string.Empty);
        }

        public double Circumference { get { return m_dbCircumference; } }
        public double ScreenLength { get { return m_dbScreenLength; } }
        public double StartOffset { get { return m_dbStartOffset; } }
        public double Tolerance { get { return m_dbTolerance; } }
        public uint NrOfTracks { get { return m_uiNrOfArrays; } }
        public uint ValuesPerTrack { get { return m_uiArraySize; } }

        /// <summary>
        /// Deviation (mm) of one sensor value from the reference value; the sensor's resolution is in
        /// pulses per mm.
        /// </summary>
        public double GetDeviation(uint u_uiTrack, uint u_uiIndex)
        {
            return (m_ainArrays[u_uiTrack * m_uiArraySize + u_uiIndex] - m_inReferenceValue) / m_dbSensorResolution;
        }

        /// <summary>Smallest and largest deviation (mm) of the sensor's range.</summary>
        public double MinDeviation { get { return (m_inMinValue - m_inReferenceValue) / m_dbSensorResolution; } }
        public double MaxDeviation { get { return (m_inMaxValue - m_inReferenceValue) / m_dbSensorResolution; } }

        /// <summary>
        /// True when every measured value lies within the shown tolerance of the reference.
        /// </summary>
        public bool IsWithinTolerance
        {
            get
            {
                for (uint t = 0; t < m_uiNrOfArrays; t++)
                {
                    for (uint i = 0; i < m_uiArraySize; i++)
                    {
                        if (Math.Abs(GetDeviation(t, i)) > m_dbDisplayPrintFormTolerance)
                            return false;
                    }
                }
                return true;
            }
        }

        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
