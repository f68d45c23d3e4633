/*
 * Carries one chart's input series together with its style, line type, legend, input and raster
 * modes and optional display limits. It can fill NaN gaps in the series in place by straight-line
 * interpolation. The public InterpolateGraph finds each NaN run bounded by numbers and passes the
 * bounding indexes to the private overload, which rewrites the values between them. Style, line
 * type, legend and input mode are fixed at construction; the series, spline series, raster mode
 * and limits can be replaced later.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Windows;
using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public class ChartRequestInfo
    {
        /// <summary>
        /// Missing display limits become NaN (float.NaN widened to double). A null spline series
        /// becomes an empty collection, so SplineData is non-null after construction. data is kept
        /// by reference, so interpolation also changes the caller's collection.
        /// </summary>
        public ChartRequestInfo(SolidColorBrush color, double thickness, double opacity, ObservableCollection<double> data, 
                                    EGraphLineType eGraphLineType, string strLegend = "", 
                                    EGraphInputMode u_eInputMode = EGraphInputMode.GraphInputMode_AllAllowed,
                                    _ERasterGraphMode u_eGraphMode = _ERasterGraphMode.RasterGraphMode_Normal,
                                    ObservableCollection<double> u_splineData = null,
                                    double u_dbMinValueToDisplay = float.NaN, 
                                    double u_dbMaxValueToDisplay = float.NaN)
        {
            this.color = color;
            this.thickness = thickness;
            this.opacity = opacity;
            this.data = data;
            this.splineData = u_splineData == null ? new ObservableCollection<double>() : u_splineData;
            this.eGraphInputMode = u_eInputMode;
            this.eGraphMode = u_eGraphMode;       
            this.eGraphLineType = eGraphLineType;
            this.strLegend = strLegend;
            this.dbMinValueToDisplay = u_dbMinValueToDisplay;
            this.dbMaxValueToDisplay = u_dbMaxValueToDisplay;            
        }

        /// <summary>
        /// A run starts at the index just before the first NaN and ends at the first number after
        /// it. Interpolation happens on the same iteration the end is found, then both markers
        /// reset to -1. A NaN run at the end of Data has no end and stays NaN. Example: [1, NaN,
        /// NaN, 4] gives start 0 and end 3, and becomes [1, 2, 3, 4].
        /// </summary>
        public void InterpolateGraph()
        {
            int inStart_Index = -1;
            int inEnd_Index = -1;
            for (int i = 0; i < data.Count; i++)
            {
                if (double.IsNaN(data[i]) && inStart_Index == -1)
                {
                    inStart_Index = i - 1;                                       
                }
                if (!double.IsNaN(data[i]) && inEnd_Index == -1 && inStart_Index != -1)
                {
                    inEnd_Index = i;
                }
                if (inStart_Index != -1 && inEnd_Index > inStart_Index)
                {
                    InterpolateGraph(inStart_Index, inEnd_Index);
                    inStart_Index = -1;
                    inEnd_Index = -1;
                }
            }
        }

        /// <summary>
        /// Fills strictly between the two indexes and leaves both ends untouched. Each write
        /// replaces an item in the ObservableCollection, so CollectionChanged fires once per filled
        /// slot.
        /// </summary>
        private void InterpolateGraph(int u_inStart_Index, int u_inEnd_Index)
        {
            double dbOffset = 0;
            double lengthX, lengthY;

            int inStart_Index = u_inStart_Index;
            int inEnd_Index = u_inEnd_Index;

            lengthX = (Math.Abs(inEnd_Index - inStart_Index));
            lengthY = (Math.Abs(data[inEnd_Index] - data[inStart_Index]));
            // Equal ends: every slot in the gap copies the start value.
            if (lengthY == 0)
            {
                for (int i = inStart_Index + 1; i < inEnd_Index; i++)
                {                    
                    data[i] = data[inStart_Index];
                }
                return;
            }            
            // Rising lines add slope × distance from the start; falling lines add slope × distance
            // to the end onto the end value. Example falling: [4, NaN, NaN, 1] has slope 1, so
            // index 1 gets 1 + 2 = 3 and index 2 gets 2.
            if (data[inStart_Index] < data[inEnd_Index])
            {
                for (int i = inStart_Index + 1; i < inEnd_Index; i++)                    
                {
                    dbOffset = (lengthY / lengthX) * (i - inStart_Index);
                    data[i] = data[inStart_Index] + dbOffset;
                }
            }
            else
            {
                // When neither comparison holds, as with a NaN endpoint, nothing is written.
                if (data[inStart_Index] > data[inEnd_Index])
                {
                    for (int i = inStart_Index + 1; i < inEnd_Index; i++)
                    {
                        dbOffset = (lengthY / lengthX) * (inEnd_Index - i);
                        data[i] = data[inEnd_Index] + dbOffset;
                    }
                }
            }
        }
        
        public SolidColorBrush Color
        {
            get { return color; }
        }

        public double Thickness
        {
            get { return thickness; }
        }

        public double Opacity
        {
            get { return opacity; }
        }

        public ObservableCollection<double> Data
        {
            get { return data; }
            set { data = value; }
        }

        public EGraphInputMode GraphInputMode
        {
            get { return eGraphInputMode; }
        }

        public ObservableCollection<double> SplineData
        {
            get { return splineData; }
            set { splineData = value; }
        }

        public _ERasterGraphMode GraphMode
        {
            get { return eGraphMode; }
            set { eGraphMode = value; }
        }

        public EGraphLineType GraphLineType
        {
            get { return eGraphLineType; }
        }

        public string Legend
        {
            get { return strLegend; }
        }
        public double MinValueToDisplay
        {
            get { return dbMinValueToDisplay; }
            set { dbMinValueToDisplay = value; }
        }
        public double MaxValueToDisplay
        {
            get { return dbMaxValueToDisplay; }
            set { dbMaxValueToDisplay = value; }
        }

        
        private SolidColorBrush       color;
        private double                thickness;
        private double                opacity;
        private ObservableCollection<double> data;
        private ObservableCollection<double> splineData;
        private EGraphLineType        eGraphLineType;
        private _ERasterGraphMode     eGraphMode;
        EGraphInputMode               eGraphInputMode;
        private string                strLegend;
        private double                dbMinValueToDisplay;
        private double                dbMaxValueToDisplay;

    }
}
