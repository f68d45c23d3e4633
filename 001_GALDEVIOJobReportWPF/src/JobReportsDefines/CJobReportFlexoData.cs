/*
 * Stores one separation's relief, undercut, linework and gravure settings as bindable properties
 * for a WPF job report, together with chart data for the undercut curve and the gravure falloff
 * curve. The full constructor copies every argument into fields, then wraps the two curve arrays
 * in observable collections and adds one polyline chart entry for each, drawn in the current
 * accent color. Each setter stores its value and raises PropertyChanged only when the new value
 * differs from the old one. The three printing flags choose the falloff axis captions, and the
 * private ConvertGraph builds a display copy of the falloff values, inverted for relief or
 * gravure, and swaps it in as the falloff chart.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Presentation;
using CAMInterOpLib;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// Implements INotifyPropertyChanged so that WPF bindings re-read a property whenever its
    /// setter raises PropertyChanged with that property's name.
    /// </summary>
    public class CJobReportFlexoData : System.ComponentModel.INotifyPropertyChanged
    {
        #region member variable
        /// <summary>
        /// Holds -1 after the parameterless constructor; only the full constructor sets a real id,
        /// and no property exposes it.
        /// </summary>
        int m_inSepId;
        //
        // Relief
        //
        // Depth
        // First Step, Plateau
        double m_dbReliefDepth;

        // Gain
        double m_dbReliefFirstStep0;
        /// <summary>
        /// The values at 0 and at 100 are kept as separate fields and separate properties; nothing
        /// in this class interpolates between them.
        /// </summary>
        double m_dbReliefFirstStep100;
        double m_dbReliefPlateau;
        double m_dbReliefAngle0;
        double m_dbReliefAngle100;
        double m_dbReliefGainLR;
        double m_dbReliefGainUD;
        //
        // Undercut
        //
        bool m_boReliefUseUndercut;
        /// <summary>
        /// The undercut maximum and curve name are only stored and exposed; the curve shape itself
        /// lives in m_adbReliefUndercutGraphValues.
        /// </summary>
        double m_dbReliefUndercutMaxValue;
        string m_strUndercutCurveName;
        List<int> m_ainReliefUndercutGraphArray;
        // 
        // Linework
        //
        bool m_boReliefUseLinework;
        /// <summary>
        /// The linework values are only stored and exposed; this class does no calculation with
        /// them.
        /// </summary>
        double m_dbReliefLineworkValueForUndercut;
        double m_dbReliefLineworkFirststep;
        double m_dbReliefLineworkContour;
        double m_dbReliefLineworkAngle;
        double m_dbReliefLineworkDistance;
        //
        // Gravure
        //
        double m_dbGravureDepth;
        double m_dbGravureAngleX;
        double m_dbGravureAngleY;
        double m_dbGravureSizeX;
        double m_dbGravureSizeY;
        /// <summary>
        /// The auto-calc flags and dot sizes are stored independently of GravureSizeX/Y; nothing
        /// here derives a size from a dot size.
        /// </summary>
        bool m_boGravureUseAutoCalcX;
        bool m_boGravureUseAutoCalcY;
        double m_dbGravureDotSizeForAutoCalcX;
        double m_dbGravureDotSizeForAutoCalcY;
        /// <summary>
        /// Defaults to FallOffMode_Curve in both constructors; ConvertGraph and the axis captions
        /// ignore it.
        /// </summary>
        _EFallOffMode m_eGravureFallOffMode;

        /// <summary>
        /// Raw undercut and falloff curve values; the chart entries hold these same collection
        /// objects, so adding to or removing from them changes what the chart draws.
        /// </summary>
        ObservableCollection<double> m_adbReliefUndercutGraphValues;
        ObservableCollection<double> m_adbGravureFalloffGraphValues;
        /// <summary>
        /// Display copy of the falloff curve filled by ConvertGraph, 255 minus each raw value when
        /// relief or gravure printing is on.
        /// </summary>
        ObservableCollection<double> m_adbGravureFalloffGraphValuesForCtrl;
        // Graph에 표시할 Graph Data를 전달한다. 
        ObservableCollection<ChartRequestInfo> m_ReliefUndercutGraphData; // 이젠 그래프 정보는 여러개가 아니라 그래프 하나정보만 저장한다.
        ObservableCollection<ChartRequestInfo> m_GravureFalloffGraphData; // 이젠 그래프 정보는 여러개가 아니라 그래프 하나정보만 저장한다.

        /// <summary>
        /// All three flags start false, so until a caller sets one, the falloff captions show the
        /// screen-printing text and range.
        /// </summary>
        bool m_boIsReliefPrinting;
        bool m_boIsGravurePrinting;
        bool m_boIsScreenPrinting;
        #endregion // member variable

        /// <summary>
        /// Leaves every number at 0 and both chart collections empty, with no ChartRequestInfo in
        /// them, so a bound chart has nothing to draw until ReliefUndercutGraph or
        /// GravureFallOffGraph is assigned.
        /// </summary>
        public CJobReportFlexoData()
        {
            m_inSepId = -1;
            m_strUndercutCurveName = @"";
            m_ainReliefUndercutGraphArray = new List<int>();
            m_eGravureFallOffMode = _EFallOffMode.FallOffMode_Curve;

            m_adbReliefUndercutGraphValues = new ObservableCollection<double>();
            m_ReliefUndercutGraphData = new ObservableCollection<ChartRequestInfo>();

            m_adbGravureFalloffGraphValues = new ObservableCollection<double>();
            m_GravureFalloffGraphData = new ObservableCollection<ChartRequestInfo>();

            m_adbGravureFalloffGraphValuesForCtrl = new ObservableCollection<double>();
        }

        /// <summary>
        /// The falloff array must not be null, because the ObservableCollection constructor throws
        /// ArgumentNullException on null; the undercut array may be null and then yields an empty
        /// curve.
        /// </summary>
        public CJobReportFlexoData(int u_inSepId, double u_dbReliefDepth, double u_dbReliefFirstStep0, double u_dbReliefFirstStep100,
            double u_dbReliefPlateau, double u_dbReliefAngle0, double u_dbReliefAngle100, double u_dbReliefGainLR, double u_dbReliefGainUD,
            bool u_boReliefUseUndercut, double u_dbReliefUndercutMaxValue, double[] u_adbReliefUndercutGraphArray, string u_strUndercutCurveName,
            bool u_boReliefUseLinework, double u_dbReliefLineworkValueForUndercut, double u_dbReliefLineworkFirststep,
            double u_dbReliefLineworkContour, double u_dbReliefLineworkAngle, double u_dbReliefLineworkDistance, double u_dbGravureDepth,
            double u_dbGravureAngleX, double u_dbGravureAngleY, double u_dbGravureSizeX, double u_dbGravureSizeY,
            bool u_boGravureUseAutoCalcX, bool u_boGravureUseAutoCalcY, double u_dbGravureDotSizeForAutoCalcX, double u_dbGravureDotSizeForAutoCalcY, _EFallOffMode u_eGravureFallOffMode, double[] u_adbGravureFallOfArray)
        {
            // Sets the same defaults as the parameterless constructor so that every collection
            // exists before the arguments are copied in below.
            m_inSepId = -1;
            m_strUndercutCurveName = @"";
            m_ainReliefUndercutGraphArray = new List<int>();
            m_eGravureFallOffMode = _EFallOffMode.FallOffMode_Curve;

            m_adbReliefUndercutGraphValues = new ObservableCollection<double>();
            m_ReliefUndercutGraphData = new ObservableCollection<ChartRequestInfo>();


            m_adbGravureFalloffGraphValues = new ObservableCollection<double>();
            m_GravureFalloffGraphData = new ObservableCollection<ChartRequestInfo>();

            m_adbGravureFalloffGraphValuesForCtrl = new ObservableCollection<double>();


            // Overwrites the -1 default set a few lines above.
            m_inSepId = u_inSepId;
            m_dbReliefDepth = u_dbReliefDepth;
            m_dbReliefFirstStep0 = u_dbReliefFirstStep0;
            m_dbReliefFirstStep100 = u_dbReliefFirstStep100;
            m_dbReliefPlateau = u_dbReliefPlateau;
            m_dbReliefAngle0 = u_dbReliefAngle0;
            m_dbReliefAngle100 = u_dbReliefAngle100;
            m_dbReliefGainLR = u_dbReliefGainLR;
            m_dbReliefGainUD = u_dbReliefGainUD;
            m_boReliefUseUndercut = u_boReliefUseUndercut;
            m_dbReliefUndercutMaxValue = u_dbReliefUndercutMaxValue;
            // Replaces the empty-string default, so a null argument leaves the curve name null.
            m_strUndercutCurveName = u_strUndercutCurveName;
            // When the array is null, the empty collection created above is kept, and
            // SetReliefUndercutGraph still adds a chart entry, one with no points.
            if (u_adbReliefUndercutGraphArray != null)
                m_adbReliefUndercutGraphValues = new ObservableCollection<double>(u_adbReliefUndercutGraphArray);
            // Has to run after the values collection is assigned, because the chart entry captures
            // the collection object that exists at the moment of the call.
            SetReliefUndercutGraph();
            m_boReliefUseLinework = u_boReliefUseLinework;
            m_dbReliefLineworkValueForUndercut = u_dbReliefLineworkValueForUndercut;
            m_dbReliefLineworkFirststep = u_dbReliefLineworkFirststep;
            m_dbReliefLineworkContour = u_dbReliefLineworkContour;
            m_dbReliefLineworkAngle = u_dbReliefLineworkAngle;
            m_dbReliefLineworkDistance = u_dbReliefLineworkDistance;
            m_dbGravureDepth = u_dbGravureDepth;
            m_dbGravureAngleX = u_dbGravureAngleX;
            m_dbGravureAngleY = u_dbGravureAngleY;
            m_dbGravureSizeX = u_dbGravureSizeX;
            m_dbGravureSizeY = u_dbGravureSizeY;
            m_boGravureUseAutoCalcX = u_boGravureUseAutoCalcX;
            m_boGravureUseAutoCalcY = u_boGravureUseAutoCalcY;
            m_dbGravureDotSizeForAutoCalcX = u_dbGravureDotSizeForAutoCalcX;
            m_dbGravureDotSizeForAutoCalcY = u_dbGravureDotSizeForAutoCalcY;
            m_eGravureFallOffMode = u_eGravureFallOffMode;
            m_adbGravureFalloffGraphValues = new ObservableCollection<double>(u_adbGravureFallOfArray);


            // SetGravureFalloffGraph builds another collection from the same array and stores it
            // in the field, so the chart entry refers to that collection and not to the one built
            // above.
            SetGravureFalloffGraph(u_adbGravureFallOfArray);
        }



        /// <summary>
        /// Appends rather than replaces, so each call adds one more chart entry. The accent color
        /// is read once here, and later accent changes do not recolor this brush.
        /// </summary>
        void SetReliefUndercutGraph()
        {
            SolidColorBrush brush = new SolidColorBrush(AppearanceManager.Current.AccentColor);
            m_ReliefUndercutGraphData.Add(new ChartRequestInfo(brush, 1, 1, m_adbReliefUndercutGraphValues, EGraphLineType.GraphLineType_Polyline));
        }

        /// <summary>
        /// Replaces m_adbGravureFalloffGraphValues with a fresh collection before adding the chart
        /// entry, so the entry and the field share one object.
        /// </summary>
        void SetGravureFalloffGraph(double[] u_adbGravureFallOfArray)
        {
            m_adbGravureFalloffGraphValues = new ObservableCollection<double>(u_adbGravureFallOfArray);

            // FallOff Graph는, 아이콘비지움 링크의 값을 바로 쓴다. 아이콘비지움에서 설정된 값 자체가 균일한 0~255범위가 된다. 따라서 그 값을 그대로 반영만 해주면 된다.
            SolidColorBrush brush = new SolidColorBrush(AppearanceManager.Current.AccentColor);
            m_GravureFalloffGraphData.Add(new ChartRequestInfo(brush, 1, 1, m_adbGravureFalloffGraphValues, EGraphLineType.GraphLineType_Polyline));
        }

        #region property
        /// <summary>
        /// Every setter below uses the same pattern. For doubles, NaN != NaN is true, so assigning
        /// NaN raises PropertyChanged each time, even when the field already holds NaN.
        /// </summary>
        public double ReliefDepth
        {
            get { return m_dbReliefDepth; }
            set
            {
                if (m_dbReliefDepth != value)
                {
                    m_dbReliefDepth = value;
                    OnPropertyChanged("ReliefDepth");
                }
            }
        }

        public double ReliefFirstStep0
        {
            get { return m_dbReliefFirstStep0; }
            set
            {
                if (m_dbReliefFirstStep0 != value)
                {
                    m_dbReliefFirstStep0 = value;
                    OnPropertyChanged("ReliefFirstStep0");
                }
            }
        }

        public double ReliefFirstStep100
        {
            get { return m_dbReliefFirstStep100; }
            set
            {
                if (m_dbReliefFirstStep100 != value)
                {
                    m_dbReliefFirstStep100 = value;
                    OnPropertyChanged("ReliefFirstStep100");
                }
            }
        }

        public double ReliefPlateau
        {
            get { return m_dbReliefPlateau; }
            set
            {
                if (m_dbReliefPlateau != value)
                {
                    m_dbReliefPlateau = value;
                    OnPropertyChanged("ReliefPlateau");
                }
            }
        }

        public double ReliefAngle0
        {
            get { return m_dbReliefAngle0; }
            set
            {
                if (m_dbReliefAngle0 != value)
                {
                    m_dbReliefAngle0 = value;
                    OnPropertyChanged("ReliefAngle0");
                }
            }
        }

        public double ReliefAngle100
        {
            get { return m_dbReliefAngle100; }
            set
            {
                if (m_dbReliefAngle100 != value)
                {
                    m_dbReliefAngle100 = value;
                    OnPropertyChanged("ReliefAngle100");
                }
            }
        }

        public double ReliefGainLR
        {
            get { return m_dbReliefGainLR; }
            set
            {
                if (m_dbReliefGainLR != value)
                {
                    m_dbReliefGainLR = value;
                    OnPropertyChanged("ReliefGainLR");
                }
            }
        }

        public double ReliefGainUD
        {
            get { return m_dbReliefGainUD; }
            set
            {
                if (m_dbReliefGainUD != value)
                {
                    m_dbReliefGainUD = value;
                    OnPropertyChanged("ReliefGainUD");
                }
            }
        }

        public bool ReliefUseUndercut
        {
            get { return m_boReliefUseUndercut; }
            set
            {
                if (m_boReliefUseUndercut != value)
                {
                    m_boReliefUseUndercut = value;
                    OnPropertyChanged("ReliefUseUndercut");
                }
            }
        }

        public double ReliefUndercutMaxValue
        {
            get { return m_dbReliefUndercutMaxValue; }
            set
            {
                if (m_dbReliefUndercutMaxValue != value)
                {
                    m_dbReliefUndercutMaxValue = value;
                    OnPropertyChanged("ReliefUndercutMaxValue");
                }
            }
        }

        /// <summary>
        /// String != compares contents ordinally, so assigning an equal but distinct string raises
        /// no notification, while switching between null and an empty string does raise one.
        /// </summary>
        public string UndercutCurveName
        {
            get { return m_strUndercutCurveName; }
            set
            {
                if (m_strUndercutCurveName != value)
                {
                    m_strUndercutCurveName = value;
                    OnPropertyChanged("UndercutCurveName");
                }
            }
        }


        public bool ReliefUseLinework
        {
            get { return m_boReliefUseLinework; }
            set
            {
                if (m_boReliefUseLinework != value)
                {
                    m_boReliefUseLinework = value;
                    OnPropertyChanged("ReliefUseLinework");
                }
            }
        }

        public double ReliefLineworkValueForUndercut
        {
            get { return m_dbReliefLineworkValueForUndercut; }
            set
            {
                if (m_dbReliefLineworkValueForUndercut != value)
                {
                    m_dbReliefLineworkValueForUndercut = value;
                    OnPropertyChanged("ReliefLineworkValueForUndercut");
                }
            }
        }

        public double ReliefLineworkFirststep
        {
            get { return m_dbReliefLineworkFirststep; }
            set
            {
                if (m_dbReliefLineworkFirststep != value)
                {
                    m_dbReliefLineworkFirststep = value;
                    OnPropertyChanged("ReliefLineworkFirststep");
                }
            }
        }

        public double ReliefLineworkContour
        {
            get { return m_dbReliefLineworkContour; }
            set
            {
                if (m_dbReliefLineworkContour != value)
                {
                    m_dbReliefLineworkContour = value;
                    OnPropertyChanged("ReliefLineworkContour");
                }
            }
        }

        public double ReliefLineworkAngle
        {
            get { return m_dbReliefLineworkAngle; }
            set
            {
                if (m_dbReliefLineworkAngle != value)
                {
                    m_dbReliefLineworkAngle = value;
                    OnPropertyChanged("ReliefLineworkAngle");
                }
            }
        }

        public double ReliefLineworkDistance
        {
            get { return m_dbReliefLineworkDistance; }
            set
            {
                if (m_dbReliefLineworkDistance != value)
                {
                    m_dbReliefLineworkDistance = value;
                    OnPropertyChanged("ReliefLineworkDistance");
                }
            }
        }

        public double GravureDepth
        {
            get { return m_dbGravureDepth; }
            set
            {
                if (m_dbGravureDepth != value)
                {
                    m_dbGravureDepth = value;
                    OnPropertyChanged("GravureDepth");
                }
            }
        }

        public double GravureAngleX
        {
            get { return m_dbGravureAngleX; }
            set
            {
                if (m_dbGravureAngleX != value)
                {
                    m_dbGravureAngleX = value;
                    OnPropertyChanged("GravureAngleX");
                }
            }
        }

        public double GravureAngleY
        {
            get { return m_dbGravureAngleY; }
            set
            {
                if (m_dbGravureAngleY != value)
                {
                    m_dbGravureAngleY = value;
                    OnPropertyChanged("GravureAngleY");
                }
            }
        }

        public double GravureSizeX
        {
            get { return m_dbGravureSizeX; }
            set
            {
                if (m_dbGravureSizeX != value)
                {
                    m_dbGravureSizeX = value;
                    OnPropertyChanged("GravureSizeX");
                }
            }
        }

        public double GravureSizeY
        {
            get { return m_dbGravureSizeY; }
            set
            {
                if (m_dbGravureSizeY != value)
                {
                    m_dbGravureSizeY = value;
                    OnPropertyChanged("GravureSizeY");
                }
            }
        }

        public bool GravureUseAutoCalcX
        {
            get { return m_boGravureUseAutoCalcX; }
            set
            {
                if (m_boGravureUseAutoCalcX != value)
                {
                    m_boGravureUseAutoCalcX = value;
                    OnPropertyChanged("GravureUseAutoCalcX");
                }
            }
        }

        public bool GravureUseAutoCalcY
        {
            get { return m_boGravureUseAutoCalcY; }
            set
            {
                if (m_boGravureUseAutoCalcY != value)
                {
                    m_boGravureUseAutoCalcY = value;
                    OnPropertyChanged("GravureUseAutoCalcY");
                }
            }
        }

        public double GravureDotSizeForAutoCalcX
        {
            get { return m_dbGravureDotSizeForAutoCalcX; }
            set
            {
                if (m_dbGravureDotSizeForAutoCalcX != value)
                {
                    m_dbGravureDotSizeForAutoCalcX = value;
                    OnPropertyChanged("GravureDotSizeForAutoCalcX");
                }
            }
        }

        public double GravureDotSizeForAutoCalcY
        {
            get { return m_dbGravureDotSizeForAutoCalcY; }
            set
            {
                if (m_dbGravureDotSizeForAutoCalcY != value)
                {
                    m_dbGravureDotSizeForAutoCalcY = value;
                    OnPropertyChanged("GravureDotSizeForAutoCalcY");
                }
            }
        }

        public _EFallOffMode GravureFallOffMode
        {
            get { return m_eGravureFallOffMode; }
            set
            {
                if (m_eGravureFallOffMode != value)
                {
                    m_eGravureFallOffMode = value;
                    OnPropertyChanged("GravureFallOffMode");
                }
            }
        }

        /// <summary>
        /// Compares references only: assigning a different collection raises ReliefUndercutGraph,
        /// while changes inside the current collection raise that collection's own
        /// CollectionChanged instead.
        /// </summary>
        public ObservableCollection<ChartRequestInfo> ReliefUndercutGraph
        {
            get { return m_ReliefUndercutGraphData; }
            set
            {
                if (m_ReliefUndercutGraphData != value)
                {
                    m_ReliefUndercutGraphData = value;
                    OnPropertyChanged("ReliefUndercutGraph");
                }
            }
        }

        /// <summary>
        /// ConvertGraph replaces the falloff chart through this setter so that bound controls
        /// receive the GravureFallOffGraph notification.
        /// </summary>
        public ObservableCollection<ChartRequestInfo> GravureFallOffGraph
        {
            get { return m_GravureFalloffGraphData; }
            set
            {
                if (m_GravureFalloffGraphData != value)
                {
                    m_GravureFalloffGraphData = value;
                    OnPropertyChanged("GravureFallOffGraph");
                }
            }
        }

        /// <summary>
        /// Setting a printing flag raises only its own name; FallOffGraphDescriptionY and the
        /// MinY/MaxY captions depend on these flags but get no notification, so a bound caption
        /// keeps its old text until it is read again.
        /// </summary>
        public bool IsReliefPrinting
        {
            get { return m_boIsReliefPrinting; }
            set
            {
                if (m_boIsReliefPrinting != value)
                {
                    m_boIsReliefPrinting = value;
                    OnPropertyChanged("IsReliefPrinting");
                }
            }
        }

        public bool IsGravurePrinting
        {
            get { return m_boIsGravurePrinting; }
            set
            {
                if (m_boIsGravurePrinting != value)
                {
                    m_boIsGravurePrinting = value;
                    OnPropertyChanged("IsGravurePrinting");
                }
            }
        }

        public bool IsScreenPrinting
        {
            get { return m_boIsScreenPrinting; }
            set
            {
                if (m_boIsScreenPrinting != value)
                {
                    m_boIsScreenPrinting = value;
                    OnPropertyChanged("IsScreenPrinting");
                }
            }
        }

        /// <summary>
        /// Relief or gravure printing selects the gravure Y-axis text from the resources, and every
        /// other case uses the screen text.
        /// </summary>
        public string FallOffGraphDescriptionY
        {
            get
            {
                return (IsGravurePrinting || IsReliefPrinting) ? Properties.Resources.String_YDescr_Gravure : Properties.Resources.String_YDescr_Screen;
            }
        }

        public string FallOffGraphAxisDescriptionMinY
        {
            get
            {
                // In relief or gravure mode, ReliefDepth is scaled by 1000 and truncated toward
                // zero. Example: 1.2345 gives 1234.5, shown as "1234", and -0.0015 gives "-1".
                // Gravure mode uses ReliefDepth here as well. In any other mode the result is "0".
                return (IsGravurePrinting || IsReliefPrinting) ? string.Format("{0}", (int)(ReliefDepth * 1000.0)) : string.Format("{0:0.##}", 0);
            }
        }

        public string FallOffGraphAxisDescriptionMaxY
        {
            get
            {
                // Relief or gravure mode puts 0 at the top of the axis and the depth at the
                // bottom, which matches the 255-minus inversion in ConvertGraph. Screen mode shows
                // 0 at the bottom and 100 at the top.
                return (IsGravurePrinting || IsReliefPrinting) ? string.Format("{0}", 0) : string.Format("{0:0.##}", 100);
            }
        }
        #endregion // property
        #region member function
        /// <summary>
        /// Appends to the display collection without clearing it, so a second call makes that
        /// collection hold every point twice. The flags are checked on each point, so they must be
        /// set before the call.
        /// </summary>
        private void ConvertGraph()
        {
            for (int i = 0; i < m_adbGravureFalloffGraphValues.Count; i++)
            {
                // Relief or gravure mode inverts every value. Example: a raw 200 becomes 55 and a
                // raw 0 becomes 255. Screen mode copies the values unchanged.
                if (IsGravurePrinting || IsReliefPrinting)
                    m_adbGravureFalloffGraphValuesForCtrl.Add(255 - m_adbGravureFalloffGraphValues[i]);
                else
                    m_adbGravureFalloffGraphValuesForCtrl.Add(m_adbGravureFalloffGraphValues[i]);
            }

            ObservableCollection<ChartRequestInfo> newFalloffGraph = new ObservableCollection<ChartRequestInfo>();
            // Uses a fixed blue brush rather than the accent color used by the constructor's
            // entries.
            newFalloffGraph.Add(new ChartRequestInfo(Brushes.Blue, 1, 1, m_adbGravureFalloffGraphValuesForCtrl, EGraphLineType.GraphLineType_Polyline));
            // Replaces the whole falloff chart collection, so the constructor's accent-colored
            // entry is dropped from the bound chart rather than kept beside the new one.
            GravureFallOffGraph = newFalloffGraph;
        }
        #endregion // member function

        #region INotifyPropertyChanged Member

        /// <summary>
        /// Raised by each property setter with a literal property name; bindings subscribe here.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call does nothing when there are no subscribers. Otherwise
            // handlers run synchronously on the setter's thread, and the name is not checked
            // against VerifyPropertyName on this path.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. Calls to
        /// this method are omitted in a Release build.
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

                // ThrowOnInvalidPropertyName is false unless a subclass overrides it, so by
                // default an unknown name reaches Debug.Fail rather than throwing.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    System.Diagnostics.Debug.Fail(msg);
            }
        }


        /// <summary>
        /// Returns whether an exception is thrown, or if a Debug.Fail() is used
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion // INotifyPropertyChanged Member
    }

}
