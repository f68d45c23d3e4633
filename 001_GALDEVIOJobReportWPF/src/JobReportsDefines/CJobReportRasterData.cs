/*
 * Holds one separation's raster settings for WPF binding and turns several enum settings into
 * localized labels and integer codes. Setting RasterMode, RasterCorrection, FMDotShape, FMDotDrop
 * or OptimizeDotMode runs a setter that also writes the matching string property. For raster mode
 * and optimize-dot mode it also writes an integer code, and each of these raises PropertyChanged
 * in turn. The full constructor fills the plain fields directly, passes the enums through their
 * setters and copies the two curve arrays into observable collections. It then wraps each curve in
 * a single read-only Bezier ChartRequestInfo tinted with the current accent color.
 */
using GALDEVIO.ModernUI.Presentation;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Media;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.JobReportWPF.Properties;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    public partial class CJobReportRasterData : INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves the object in a consistent empty state: separation id -1, uncorrected raster
        /// correction, empty curve and chart collections, and default labels. No chart entries are
        /// added, so RasterGraphData and DotGainGraph start with zero items.
        /// </summary>
        public CJobReportRasterData()
        {
            m_inSepId = -1;

            m_eRasterCorrection = _ERasterCorr.RasterCorr_Uncorrected;

            m_adbRasterGraphDataValues = new ObservableCollection<double>();
            m_RasterGraphData = new ObservableCollection<ChartRequestInfo>();
            m_adbDotGainGraphDataValues = new ObservableCollection<double>();
            m_DotGainGraphData = new ObservableCollection<ChartRequestInfo>();

            m_eOptimizeDotMode = _EOptimizeDotMode.OptimizeDotMode_None;
            // 1 is the code the OptimizeDotMode setter assigns for OptimizeDotMode_None. The
            // integer therefore agrees with the enum set on the line before without going through
            // the setter.
            m_inOptimizeDotMode = 1;
            
            m_strRasterDotfileName = "";
            // m_inRasterMode is left at 0, which is the code the RasterMode setter gives
            // RasterMode_2Level, so this label and that code agree.
            m_strRasterMode = Resources.EnumString_RasterMode_2Level;
            m_strRasterCorr = Resources.EnumString_RasterCorr_Uncorrected;
            m_strFMDotShape = Resources.EnumString_FMDotShape_Box;
            m_strFMDotDrop = Resources.EnumString_FMDotDrop_None;
            m_strOptimizeDotMode = Resources.EnumString_OptimizeDotMode_None;
        }
        /// <summary>
        /// Fields are written directly rather than through the properties, except RasterMode,
        /// RasterCorrection, FMDotShape, FMDotDrop and OptimizeDotMode, which go through their setters
        /// so that RasterModeString, RasterModeInt, RasterCorrString, FMDotShapeString,
        /// FMDotDropString, OptimizeDotModeString and OptimizeDotModeInt follow the enums passed. An
        /// enum passed at its default keeps the matching label and code set at the top.
        /// </summary>
        public CJobReportRasterData(int u_inSepId, _ERasterMode u_eRasterMode, _ERasterCorr u_eRasterCorrection,
                                    double u_dbRasterResX, double u_dbRasterResY, double u_dbRasterLines,
                                    double u_dbRasterLevel, double u_dbRasterAngle, double u_dbRasterFormFact,
                                    bool u_boUseFraming, double u_dbRasterFrameX,
                                    double u_dbRasterFrameY, double[] u_adbRasterGraphData, double[] u_adbDotGainGraphData,
                                    bool u_boUsePointLimit, double u_dbPointLimit, bool u_boUseNoise,
                                    int u_inNoiseIntensity, int u_inNoiseShadingMin, int u_inNoiseShadingMax, bool u_boUseJitter,
                                    int u_inJitterIntensity, int u_inJitterFadeoutDotsizeBegin, int u_inJitterFadeoutDotsizeEnd, _EFMDotShape u_eDotShape, _EFMDotDrop u_eDotDrop, double u_dbFMDotFreeSpace
                                    , string u_strRasterDotfileName, _EOptimizeDotMode u_eOptimizeDotMode,
                                    double u_dbOptimizeDotValue)
        {
            // The defaults are repeated first because the enum setters called below do nothing
            // when the value is unchanged. For example, passing OptimizeDotMode_None finds the
            // field already None, so the setter is skipped and OptimizeDotModeInt keeps the 1 set
            // here, which is the value the setter would have written.
            m_inSepId = -1;

            m_eRasterCorrection = _ERasterCorr.RasterCorr_Uncorrected;
            m_adbRasterGraphDataValues = new ObservableCollection<double>();
            m_RasterGraphData = new ObservableCollection<ChartRequestInfo>();
            m_adbDotGainGraphDataValues = new ObservableCollection<double>();
            m_DotGainGraphData = new ObservableCollection<ChartRequestInfo>();

            m_eOptimizeDotMode = _EOptimizeDotMode.OptimizeDotMode_None;
            m_inOptimizeDotMode = 1;

            // This is replaced by u_strRasterDotfileName further down, which is stored without a
            // check and so may be null.
            m_strRasterDotfileName = "";
            m_strRasterMode = Resources.EnumString_RasterMode_2Level;
            m_strRasterCorr = Resources.EnumString_RasterCorr_Uncorrected;
            m_strFMDotShape = Resources.EnumString_FMDotShape_Box;
            m_strFMDotDrop = Resources.EnumString_FMDotDrop_None;
            m_strOptimizeDotMode = Resources.EnumString_OptimizeDotMode_None;

            // SepId and the plain numeric and flag values go straight into fields, so no
            // PropertyChanged is raised for them. The enum setters do raise events, but no handler
            // can be attached while the constructor is still running.
            m_inSepId = u_inSepId;

            // Assigned through the property so that RasterModeString and RasterModeInt are derived
            // from the enum.
            RasterMode = u_eRasterMode;
            RasterCorrection = u_eRasterCorrection;
            m_dbRasterResX = u_dbRasterResX;
            m_dbRasterResY = u_dbRasterResY;
            m_dbRasterLines = u_dbRasterLines;
            m_dbRasterLevel = u_dbRasterLevel;
            m_dbRasterAngle = u_dbRasterAngle;
            m_dbRasterFormFact = u_dbRasterFormFact;

            m_boUseFraming = u_boUseFraming;
            m_dbRasterFrameX = u_dbRasterFrameX;
            m_dbRasterFrameY = u_dbRasterFrameY;
            // The empty value collections created above are replaced by copies of the arrays, and
            // a null array throws ArgumentNullException here. The chart lists created with the
            // defaults are kept and filled afterwards.
            m_adbRasterGraphDataValues = new ObservableCollection<double>(u_adbRasterGraphData);
            m_adbDotGainGraphDataValues = new ObservableCollection<double>(u_adbDotGainGraphData);

            m_boUsePointLimit = u_boUsePointLimit;
            m_dbPointLimit = u_dbPointLimit;

            m_boUseNoise = u_boUseNoise;
            m_inNoiseIntensity = u_inNoiseIntensity;
            m_inNoiseMinShading = u_inNoiseShadingMin;
            m_inNoiseMaxShading = u_inNoiseShadingMax;

            m_boUseJitter = u_boUseJitter;
            m_inJitterIntensity = u_inJitterIntensity;
            m_inJitterFadeoutDotsizeBegin = u_inJitterFadeoutDotsizeBegin;
            m_inJitterFadeoutDotsizeEnd = u_inJitterFadeoutDotsizeEnd;

            FMDotShape = u_eDotShape;
            FMDotDrop = u_eDotDrop;
            m_dbFMDotFreeSpace = u_dbFMDotFreeSpace;

            OptimizeDotMode = u_eOptimizeDotMode;
            m_dbOptimizeDotValue = u_dbOptimizeDotValue;
            m_strRasterDotfileName = u_strRasterDotfileName;

            // These must run after the value collections are replaced, because each chart entry is
            // built from the collection held in the field at the time of the call. Called earlier,
            // each would be built from the empty collection that the constructor then discards.
            SetRasterGraph();
            SetDotGainGraph();
        }
        /// <summary>
        /// Appends one read-only Bezier chart entry for the raster curve, and each call adds
        /// another entry. The parameterless constructor never calls it. The brush takes the accent
        /// color at the moment of the call, so a later accent change does not recolor an entry
        /// already created.
        /// </summary>
        private void SetRasterGraph()
        {
            SolidColorBrush BackgroundColor = new SolidColorBrush(AppearanceManager.Current.AccentColor);
            m_RasterGraphData.Add(new ChartRequestInfo(BackgroundColor, 1, 1, m_adbRasterGraphDataValues, EGraphLineType.GraphLineType_Bezier, "", EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN));
        }
        /// <summary>
        /// Same as SetRasterGraph, but for the dot-gain curve, appending to DotGainGraph.
        /// </summary>
        private void SetDotGainGraph()
        {
            SolidColorBrush BackgroundColor = new SolidColorBrush(AppearanceManager.Current.AccentColor);
            m_DotGainGraphData.Add(new ChartRequestInfo(BackgroundColor, 1, 1, m_adbDotGainGraphDataValues, EGraphLineType.GraphLineType_Bezier, "", EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN));
        }
        public int SepId { get { return m_inSepId; } set { if (m_inSepId != value) { m_inSepId = value; OnPropertyChanged("SepId"); } } }
        public _ERasterMode RasterMode
        {
            get { return m_eRasterMode; }
            set
            {
                // The branches below are separate ifs rather than else-if, but the field holds one
                // value, so at most one matches. An enum value not listed keeps the previous
                // RasterModeString and RasterModeInt. The string and int events fire before the
                // RasterMode event.
                if (m_eRasterMode != value)
                {
                    m_eRasterMode = value;
                    // The integer codes do not follow branch order: 2Level 0, CrossLine 1,
                    // ChessBoard and Magenta 2, Hexagon 3, FMRandom 4, Circle 5, CrossSymetric 6,
                    // UserDefined 7, RoundChess 8, HexagonRound 9, EqualCircle 10, EqualLine 11,
                    // FMOrderedRandom 12, FMVoidAndCluster 13.
                    if (m_eRasterMode == _ERasterMode.RasterMode_2Level)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_2Level;
                        RasterModeInt = 0;
                    }
                    // ChessBoard and Magenta share one label and one code, so setting
                    // RasterMode_Magenta yields the ChessBoard label and RasterModeInt 2.
                    if ((m_eRasterMode == _ERasterMode.RasterMode_ChessBoard) || (m_eRasterMode == _ERasterMode.RasterMode_Magenta))
                    {
                        RasterModeString = Resources.EnumString_RasterMode_ChessBoard;
                        RasterModeInt = 2;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_Circle)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_Circle;
                        RasterModeInt = 5;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_CrossLine)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_CrossLine;
                        RasterModeInt = 1;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_CrossSymetric)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_CrossSymetric;
                        RasterModeInt = 6;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_EqualCircle)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_EqualCircle;
                        RasterModeInt = 10;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_EqualLine)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_EqualLine;
                        RasterModeInt = 11;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_FMOrderedRandom)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_FMOrderedRandom;
                        RasterModeInt = 12;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_FMRandom)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_FMRandom;
                        RasterModeInt = 4;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_FMVoidAndCluster)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_FMVoidAndCluster;
                        RasterModeInt = 13;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_Hexagon)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_Hexagon;
                        RasterModeInt = 3;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_HexagonRound)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_HexagonRound;
                        RasterModeInt = 9;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_RoundChess)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_RoundChess;
                        RasterModeInt = 8;
                    }
                    if (m_eRasterMode == _ERasterMode.RasterMode_UserDefined)
                    {
                        RasterModeString = Resources.EnumString_RasterMode_UserDefined;
                        RasterModeInt = 7;
                    }
                    OnPropertyChanged("RasterMode");
                }
            }
        }
        /// <summary>
        /// RasterModeString and RasterModeInt have public setters of their own, and writing them
        /// directly does not change RasterMode. The label and code follow the enum only when they
        /// are changed through RasterMode.
        /// </summary>
        public string RasterModeString { get { return m_strRasterMode; } set { if (m_strRasterMode != value) { m_strRasterMode = value; OnPropertyChanged("RasterModeString"); } } }
        public int RasterModeInt { get { return m_inRasterMode; } set { if (m_inRasterMode != value) { m_inRasterMode = value; OnPropertyChanged("RasterModeInt"); } } }
        public _ERasterCorr RasterCorrection
        {
            get { return m_eRasterCorrection; }
            set
            {
                // Only three correction values get a label. Any other value updates the enum but
                // keeps the previous RasterCorrString.
                if (m_eRasterCorrection != value)
                {
                    m_eRasterCorrection = value;
                    if (m_eRasterCorrection == _ERasterCorr.RasterCorr_Uncorrected)
                    {
                        RasterCorrString = Resources.EnumString_RasterCorr_Uncorrected;
                    }
                    if (m_eRasterCorrection == _ERasterCorr.RasterCorr_XY)
                    {
                        RasterCorrString = Resources.EnumString_RasterCorr_XY;
                    }
                    if (m_eRasterCorrection == _ERasterCorr.RasterCorr_Y)
                    {
                        RasterCorrString = Resources.EnumString_RasterCorr_Y;
                    }
                    OnPropertyChanged("RasterCorrection");
                }
            }
        }
        public string RasterCorrString { get { return m_strRasterCorr; } set { if (m_strRasterCorr != value) { m_strRasterCorr = value; OnPropertyChanged("RasterCorrString"); } } }
        /// <summary>
        /// Plain pass-through properties: each raises PropertyChanged with its own name only when
        /// the value differs. For doubles, NaN never equals itself, so assigning NaN raises the
        /// event every time.
        /// </summary>
        public double RasterResX { get { return m_dbRasterResX; } set { if (m_dbRasterResX != value) { m_dbRasterResX = value; OnPropertyChanged("RasterResX"); } } }
        public double RasterResY { get { return m_dbRasterResY; } set { if (m_dbRasterResY != value) { m_dbRasterResY = value; OnPropertyChanged("RasterResY"); } } }
        public double RasterLines { get { return m_dbRasterLines; } set { if (m_dbRasterLines != value) { m_dbRasterLines = value; OnPropertyChanged("RasterLines"); } } }
        public double RasterLevel { get { return m_dbRasterLevel; } set { if (m_dbRasterLevel != value) { m_dbRasterLevel = value; OnPropertyChanged("RasterLevel"); } } }
        public double RasterAngle { get { return m_dbRasterAngle; } set { if (m_dbRasterAngle != value) { m_dbRasterAngle = value; OnPropertyChanged("RasterAngle"); } } }
        public double RasterFormFact { get { return m_dbRasterFormFact; } set { if (m_dbRasterFormFact != value) { m_dbRasterFormFact = value; OnPropertyChanged("RasterFormFact"); } } }
        public bool UseFraming { get { return m_boUseFraming; } set { if (m_boUseFraming != value) { m_boUseFraming = value; OnPropertyChanged("UseFraming"); } } }
        public double RasterFrameX { get { return m_dbRasterFrameX; } set { if (m_dbRasterFrameX != value) { m_dbRasterFrameX = value; OnPropertyChanged("RasterFrameX"); } } }
        public double RasterFrameY { get { return m_dbRasterFrameY; } set { if (m_dbRasterFrameY != value) { m_dbRasterFrameY = value; OnPropertyChanged("RasterFrameY"); } } }
        public bool UseJitter { get { return m_boUseJitter; } set { if (m_boUseJitter != value) { m_boUseJitter = value; OnPropertyChanged("UseJitter"); } } }
        public int JitterIntensity { get { return m_inJitterIntensity; } set { if (m_inJitterIntensity != value) { m_inJitterIntensity = value; OnPropertyChanged("JitterIntensity"); } } }
        public int JitterFadeoutDotsizeBegin { get { return m_inJitterFadeoutDotsizeBegin; } set { if (m_inJitterFadeoutDotsizeBegin != value) { m_inJitterFadeoutDotsizeBegin = value; OnPropertyChanged("JitterFadeoutDotsizeBegin"); } } }
        public int JitterFadeoutDotsizeEnd { get { return m_inJitterFadeoutDotsizeEnd; } set { if (m_inJitterFadeoutDotsizeEnd != value) { m_inJitterFadeoutDotsizeEnd = value; OnPropertyChanged("JitterFadeoutDotsizeEnd"); } } }
        public bool UseNoise { get { return m_boUseNoise; } set { if (m_boUseNoise != value) { m_boUseNoise = value; OnPropertyChanged("UseNoise"); } } }
        public int NoiseIntensity { get { return m_inNoiseIntensity; } set { if (m_inNoiseIntensity != value) { m_inNoiseIntensity = value; OnPropertyChanged("NoiseIntensity"); } } }
        public int NoiseMaxShading { get { return m_inNoiseMaxShading; } set { if (m_inNoiseMaxShading != value) { m_inNoiseMaxShading = value; OnPropertyChanged("NoiseMaxShading"); } } }
        public int NoiseMinShading { get { return m_inNoiseMinShading; } set { if (m_inNoiseMinShading != value) { m_inNoiseMinShading = value; OnPropertyChanged("NoiseMinShading"); } } }
        public bool UsePointLimit { get { return m_boUsePointLimit; } set { if (m_boUsePointLimit != value) { m_boUsePointLimit = value; OnPropertyChanged("UsePointLimit"); } } }
        public double PointLimit { get { return m_dbPointLimit; } set { if (m_dbPointLimit != value) { m_dbPointLimit = value; OnPropertyChanged("PointLimit"); } } }
        public string FMDotShapeString { get { return m_strFMDotShape; } set { if (m_strFMDotShape != value) { m_strFMDotShape = value; OnPropertyChanged("FMDotShapeString"); } } }
        public double FMDotFreeSpace { get { return m_dbFMDotFreeSpace; } set { if (m_dbFMDotFreeSpace != value) { m_dbFMDotFreeSpace = value; OnPropertyChanged("FMDotFreeSpace"); } } }
        public _EFMDotShape FMDotShape
        {
            get { return m_eFMDotShape; }
            set
            {
                // Box and Circle map to labels. Any other shape value leaves FMDotShapeString
                // unchanged, and the label event fires before the FMDotShape event.
                if (m_eFMDotShape != value)
                {
                    m_eFMDotShape = value;
                    if (m_eFMDotShape == _EFMDotShape.FMDotShape_Box)
                    {
                        FMDotShapeString = Resources.EnumString_FMDotShape_Box;
                    }
                    if (m_eFMDotShape == _EFMDotShape.FMDotShape_Circle)
                    {
                        FMDotShapeString = Resources.EnumString_FMDotShape_Circle;
                    }
                    OnPropertyChanged("FMDotShape");
                }
            }
        }
        public string FMDotDropString { get { return m_strFMDotDrop; } set { if (m_strFMDotDrop != value) { m_strFMDotDrop = value; OnPropertyChanged("FMDotDropString"); } } }
        public _EFMDotDrop FMDotDrop
        {
            get { return m_eFMDotDrop; }
            set
            {
                // Same pattern as FMDotShape: None and Half get labels, and other values keep the
                // previous FMDotDropString.
                if (m_eFMDotDrop != value)
                {
                    m_eFMDotDrop = value;
                    if (m_eFMDotDrop == _EFMDotDrop.FMDotDrop_None)
                    {
                        FMDotDropString = Resources.EnumString_FMDotDrop_None;
                    }
                    if (m_eFMDotDrop == _EFMDotDrop.FMDotDrop_Half)
                    {
                        FMDotDropString = Resources.EnumString_FMDotDrop_Half;
                    }
                    OnPropertyChanged("FMDotDrop");
                }
            }
        }
        /// <summary>
        /// Replacing a chart collection is detected by reference. Items added to the existing
        /// collection, as SetRasterGraph and SetDotGainGraph do, are signalled only through the
        /// collection's own change events.
        /// </summary>
        public ObservableCollection<ChartRequestInfo> RasterGraphData { get { return m_RasterGraphData; } set { if (m_RasterGraphData != value) { m_RasterGraphData = value; OnPropertyChanged("RasterGraphData"); } } }
        public ObservableCollection<ChartRequestInfo> DotGainGraph { get { return m_DotGainGraphData; } set { if (m_DotGainGraphData != value) { m_DotGainGraphData = value; OnPropertyChanged("DotGainGraph"); } } }
        /// <summary>
        /// No constructor sets IsPreLinearize, so it stays false until assigned.
        /// </summary>
        public bool IsPreLinearize { get { return m_boIsPreLinearize; } set { if (m_boIsPreLinearize != value) { m_boIsPreLinearize = value; OnPropertyChanged("IsPreLinearize"); } } }
        public string RasterDotfileName { get { return m_strRasterDotfileName; } set { if (m_strRasterDotfileName != value) { m_strRasterDotfileName = value; OnPropertyChanged("RasterDotfileName"); } } }
        public int OptimizeDotModeInt { get { return m_inOptimizeDotMode; } set { if (m_inOptimizeDotMode != value) { m_inOptimizeDotMode = value; OnPropertyChanged("OptimizeDotModeInt"); } } }
        public _EOptimizeDotMode OptimizeDotMode
        {
            get { return m_eOptimizeDotMode; }
            set
            {
                // The codes here are None 1, Auto_NoneNormal 0, Normal 2 and Advanced 3. A value
                // outside these four changes the enum but leaves OptimizeDotModeString and
                // OptimizeDotModeInt as they were.
                if (m_eOptimizeDotMode != value)
                {
                    m_eOptimizeDotMode = value;
                    if (m_eOptimizeDotMode == _EOptimizeDotMode.OptimizeDotMode_None)
                    {
                        OptimizeDotModeString = Resources.EnumString_OptimizeDotMode_None;
                        OptimizeDotModeInt = 1;
                    }
                    if (m_eOptimizeDotMode == _EOptimizeDotMode.OptimizeDotMode_Auto_NoneNormal)
                    {
                        OptimizeDotModeString = Resources.EnumString_OptimizeDotMode_Auto_NoneNormal;
                        OptimizeDotModeInt = 0;
                    }
                    if (m_eOptimizeDotMode == _EOptimizeDotMode.OptimizeDotMode_Normal)
                    {
                        OptimizeDotModeString = Resources.EnumString_OptimizeDotMode_Normal;
                        OptimizeDotModeInt = 2;
                    }
                    if (m_eOptimizeDotMode == _EOptimizeDotMode.OptimizeDotMode_Advanced)
                    {
                        OptimizeDotModeString = Resources.EnumString_OptimizeDotMode_Advanced;
                        OptimizeDotModeInt = 3;
                    }
                    OnPropertyChanged("OptimizeDotMode");
                }
            }
        }
        public string OptimizeDotModeString { get { return m_strOptimizeDotMode; } set { if (m_strOptimizeDotMode != value) { m_strOptimizeDotMode = value; OnPropertyChanged("OptimizeDotModeString"); } } }
        public double OptimizeDotValue { get { return m_dbOptimizeDotValue; } set { if (m_dbOptimizeDotValue != value) { m_dbOptimizeDotValue = value; OnPropertyChanged("OptimizeDotValue"); } } }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that an unsubscribe on another thread between
            // the check and the call cannot cause a null delegate to be invoked.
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
                // The lookup uses TypeDescriptor, so it finds public properties such as RasterMode
                // or SepId by their exact names. The message is thrown only when
                // ThrowOnInvalidPropertyName is true.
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

        /// <summary>
        /// The label strings and integer codes near the end are written by the enum setters and
        /// must stay in step with the enum fields declared above them.
        /// </summary>
        private int m_inSepId;
        private _ERasterMode m_eRasterMode;
        private _ERasterCorr m_eRasterCorrection;
        private double m_dbRasterResX;
        private double m_dbRasterResY;
        private double m_dbRasterLines;
        private double m_dbRasterLevel;
        private double m_dbRasterAngle;
        private double m_dbRasterFormFact;
        private bool m_boUseFraming;
        private double m_dbRasterFrameX;
        private double m_dbRasterFrameY;
        private bool m_boUseJitter;
        private int m_inJitterIntensity;
        private int m_inJitterFadeoutDotsizeBegin;
        private int m_inJitterFadeoutDotsizeEnd;
        private bool m_boUseNoise;
        private int m_inNoiseIntensity;
        private int m_inNoiseMinShading;
        private int m_inNoiseMaxShading;
        private bool m_boUsePointLimit;
        private double m_dbPointLimit;
        private _EFMDotShape m_eFMDotShape;
        private _EFMDotDrop m_eFMDotDrop;
        private double m_dbFMDotFreeSpace;
        /// <summary>
        /// These hold the raw curve values. Each one is the collection handed to the single chart
        /// entry that SetRasterGraph or SetDotGainGraph builds.
        /// </summary>
        private ObservableCollection<double> m_adbRasterGraphDataValues;
        private ObservableCollection<double> m_adbDotGainGraphDataValues;
        private bool m_boIsPreLinearize;
        private _EOptimizeDotMode m_eOptimizeDotMode;
        private double m_dbOptimizeDotValue;
        private string m_strRasterDotfileName;
        private string m_strRasterMode;
        private int m_inRasterMode;
        private string m_strRasterCorr;
        private string m_strFMDotShape;
        private string m_strFMDotDrop;
        private int m_inOptimizeDotMode;
        private string m_strOptimizeDotMode;
    }
}
