/*
 * Holds one set of output settings for a job report as bindable properties. The settings cover the
 * separation id, output and printing modes, medium, screen type, engrave window, device speed,
 * pulse length, focus, file-detail geometry, flip mode and a material graph, and each setter
 * raises PropertyChanged only when the stored value actually changes. Five enum properties
 * (OutputMode, PrintMethode, PreProcessing, PrintMedium, ScreenType) each keep a resource text and
 * an integer index in step with the enum inside their setter, while FlipMode keeps only a text.
 * Objects come from three constructors: the empty one keeps every field initializer, the full one
 * takes one argument per setting, and the copy constructor reads another instance. PrintMethode
 * has to be set before PreProcessing, because the preprocessing text is picked from the printing
 * method held at that moment.
 */
using System;
using System.ComponentModel;               // used by INotifyPropertyChanged

using CAMInterOpLib;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// Every setter below follows one pattern: compare with the stored value using !=, store, then
    /// raise PropertyChanged with the property name written as a string literal. Renaming a
    /// property therefore needs its literal changed too, or bound views stop refreshing. Double
    /// properties are compared with !=, so assigning NaN raises the event on every assignment,
    /// since NaN never equals itself.
    /// </summary>
    public class CJobReportOutputData : INotifyPropertyChanged
    {

        /// <summary>
        /// Leaves every field at its initializer. SepId, PulseLength, Focus and ExposeIntensity are
        /// -1, RepeatsPerCircum is 1, DeviceSpeedUnit is SpeedUnit_End and MaterialGraph is an
        /// empty list. The enum fields hold their type's default, and each text and index starts at
        /// the Zylindrisch, Screen, None, Screen and Flat resource text with index 0.
        /// </summary>
        public CJobReportOutputData()
        {
            
        }

        /// <summary>
        /// Writes the fields directly instead of going through the properties, except OutputMode,
        /// PrintMethode, PreProcessing, PrintMedium, ScreenType and FlipMode, which go through their
        /// setters so that their ...String and ...Int companions follow the values passed. An enum
        /// passed at its initial value keeps the matching initial text and index.
        /// </summary>
        public CJobReportOutputData(int u_inSepId
                                  , _EOutputMode u_eOutputMode
                                  , _EProductionPreProcessing u_ePreProcessing
                                  , _EPrintMedium u_ePrintMedium
                                  , _EScreenType u_eScreenType
                                  , string u_bstrPrintMaterial
                                  , uint u_uiMesh
                                  , double u_dbThickness
                                  , double u_dbEngraveStartX
                                  , double u_dbEngraveStartY
                                  , double u_dbEngraveWidth
                                  , double u_dbEngraveHeight
                                  , _EPrintingMethod u_ePrintMethode
                                  , double u_dbDeviceSpeed
                                  , UnitMgrLib._ESpeedUnit u_eDeviceSpeedUnit
                                  , double u_dbDepth_PwrLimit
                                  , double u_dbPulseLength
                                  , double u_dbFocus
                                  , double u_dbFileDetailsWidth
                                  , double u_dbFileDetailsHeight
                                  , double u_dbFileDetailsScaleX
                                  , double u_dbFileDetailsScaleY
                                  , double u_dbFileDetailsDropOffset
                                  , double u_dbFileDetailsBeginAt
                                  , double u_dbFileDetailsBeginAtY
                                  , _EFlipMode u_eFlipMode
                                  , bool u_boFocusUserAdjustable
                                  , int[] u_MaterialGraph
                                  , int u_inRepeatsPerCircum
                                  , double u_dbExposeIntensity
                                  )
        {
            // Writing fields raises no event. At this point no handler can be attached yet, so
            // going through a setter would not notify anyone either; it would only matter for the
            // enum companions.
            m_inSepId = u_inSepId;
            // Runs the setter so OutputModeString and OutputModeInt follow the passed mode, for
            // example OutputMode_Spiral gives the Spiral text and index 1.
            OutputMode = u_eOutputMode;
            // Set before PreProcessing, whose setter picks its text by the printing method.
            PrintMethode = u_ePrintMethode;
            // For example, PrintMethode Screen with PreProcessing DotGenerate gives the
            // AnalogScreenCalc text, while Relief or Gravure with the same value gives the
            // DotGenerate text; the index is 2 in both cases.
            PreProcessing = u_ePreProcessing;
            // Sets PrintMediumString and PrintMediumInt through the setter, for example Sleeve
            // gives index 1.
            PrintMedium = u_ePrintMedium;
            // Sets ScreenTypeString and ScreenTypeInt through the setter, for example Lack gives
            // index 1.
            ScreenType = u_eScreenType;
            // Stored as given. A null argument is kept as null, and the string != in the
            // PrintMaterial setter handles null later without throwing.
            m_bstrPrintMaterial = u_bstrPrintMaterial;
            // The uint mesh value widens implicitly to the double field. The conversion is exact
            // for every uint, since a double holds integers up to 2^53 exactly.
            m_dbMesh = u_uiMesh;
            m_dbThickness = u_dbThickness;
            m_dbEngraveStartX = u_dbEngraveStartX;
            m_dbEngraveStartY = u_dbEngraveStartY;
            m_dbEngraveWidth = u_dbEngraveWidth;
            m_dbEngraveHeight = u_dbEngraveHeight;
            m_dbDeviceSpeed = u_dbDeviceSpeed;
            m_eDeviceSpeedUnit = u_eDeviceSpeedUnit;
            m_dbDepth_PwrLimit = u_dbDepth_PwrLimit;
            // Pulse length and focus are taken as passed, with no range check. A -1 here looks the
            // same as the parameterless default.
            m_dbPulseLength = u_dbPulseLength;     // Pulse_Len(Ns)
            m_dbFocus = u_dbFocus;                 // Focus (MM)
            m_dbFileDetailsWidth =   u_dbFileDetailsWidth;
            m_dbFileDetailsHeight =  u_dbFileDetailsHeight;
            m_dbFileDetailsScaleX =  u_dbFileDetailsScaleX;
            m_dbFileDetailsScaleY = u_dbFileDetailsScaleY;
            m_dbFileDetailsDropOffset = u_dbFileDetailsDropOffset;
            m_dbFileDetailsBeginAt = u_dbFileDetailsBeginAt;
            m_dbFileDetailsBeginAtY = u_dbFileDetailsBeginAtY;
            // Goes through the setter so FlipModeString follows. FlipMode has no integer
            // companion.
            FlipMode = u_eFlipMode;
            m_boFocusUserAdjustable = u_boFocusUserAdjustable;
            // Copies the array into a new list, so later writes to the caller's array do not reach
            // this object. A null array makes the List constructor throw ArgumentNullException,
            // which leaves the object unfinished.
            m_MaterialGraph = new System.Collections.Generic.List<int>(u_MaterialGraph);
            // Taken as passed: zero or a negative count is not rejected here or in the
            // RepeatsPerCircum setter.
            m_inRepeatsPerCircum = u_inRepeatsPerCircum;
            m_dbExposeIntensity = u_dbExposeIntensity;
        }

        /// <summary>
        /// Assigns every value through the public setters, so each text and index is derived again
        /// from the enums rather than copied. A text set directly on other to something else comes
        /// out as the derived text in the copy. The public field OutputTechnology is not among the
        /// copied members, so the copy holds its initializer. A null other throws
        /// NullReferenceException on the first read.
        /// </summary>
        public CJobReportOutputData(CJobReportOutputData other)
        {
            // m_inSepId starts at -1, so copying a SepId of -1 changes nothing and runs no
            // notification.
            SepId = other.SepId;
            // If other.OutputMode equals the enum default, the setter returns early and the copy
            // keeps the initial Zylindrisch text and index 0, whatever text other shows.
            OutputMode = other.OutputMode;
            // Set before PreProcessing, whose setter picks its text by the printing method.
            PrintMethode = other.PrintMethode;
            PreProcessing = other.PreProcessing;
            PrintMedium = other.PrintMedium;
            ScreenType = other.ScreenType;
            // PrintMaterial can be null on other if the full constructor got null; the setter
            // stores it unchanged.
            PrintMaterial = other.PrintMaterial;
            Mesh = other.Mesh;
            Thickness = other.Thickness;
            EngraveStartX = other.EngraveStartX;
            EngraveStartY = other.EngraveStartY;
            EngraveWidth = other.EngraveWidth;
            EngraveHeight = other.EngraveHeight;
            DeviceSpeed = other.DeviceSpeed;
            DeviceSpeedUnit = other.DeviceSpeedUnit;
            Depth_PwrLimit = other.Depth_PwrLimit;
            PulseLength = other.PulseLength;  // Pulse_Len(Ns)
            Focus = other.Focus;              // Focus (MM)
            FileDetailsWidth = other.FileDetailsWidth;
            FileDetailsHeight = other.FileDetailsHeight;
            FileDetailsScaleX = other.FileDetailsScaleX;
            FileDetailsScaleY = other.FileDetailsScaleY;
            FileDetailsDropOffset = other.FileDetailsDropOffset;
            FileDetailsBeginAt = other.FileDetailsBeginAt;
            FileDetailsBeginAtY = other.FileDetailsBeginAtY;
            FlipMode = other.FlipMode;
            FocusUserAdjustable = other.FocusUserAdjustable;
            RepeatsPerCircum = other.RepeatsPerCircum;
            ExposeIntensity = other.ExposeIntensity;
            // Builds a separate list so the two objects never share one. The field is read
            // directly; if other's list was set to null through MaterialGraph, the List
            // constructor throws ArgumentNullException.
            m_MaterialGraph = new System.Collections.Generic.List<int>(other.m_MaterialGraph);
        }

        /// <summary>
        /// Starts at -1. Only the full and copy constructors or the setter give it another value.
        /// </summary>
        private int m_inSepId = -1;
        public int SepId
        {
            get { return m_inSepId; }
            set
            {
                if (m_inSepId != value)
                {
                    m_inSepId = value;
                    OnPropertyChanged("SepId");
                }
            }
        }

        private _EOutputMode m_eOutputMode;
        public _EOutputMode OutputMode
        {
            get { return m_eOutputMode; }
            set
            {
                // Assigning the value already held does nothing, so the text and index are not
                // re-derived; they only change when the mode actually changes.
                if (m_eOutputMode != value)
                {
                    m_eOutputMode = value;
                    // The index mapping is Zylindrisch 0, Spiral 1, Combined 2, their Invers forms
                    // 3, 4 and 5, and Last 6. A value that matches none of these branches keeps
                    // the previous text and index, but the OutputMode event is still raised.
                    if (m_eOutputMode == _EOutputMode.OutputMode_Combined)
                    {
                        OutputModeString = Properties.Resources.EnumString_OutputMode_Combined;
                        OutputModeInt = 2;
                    }
                    if (m_eOutputMode == _EOutputMode.OutputMode_CombinedInvers)
                    {
                        OutputModeString = Properties.Resources.EnumString_OutputMode_CombinedInvers;
                        OutputModeInt = 5;
                    }
                    if (m_eOutputMode == _EOutputMode.OutputMode_Last)
                    {
                        OutputModeString = Properties.Resources.EnumString_OutputMode_Last;
                        OutputModeInt = 6;
                    }
                    if (m_eOutputMode == _EOutputMode.OutputMode_Spiral)
                    {
                        OutputModeString = Properties.Resources.EnumString_OutputMode_Spiral;
                        OutputModeInt = 1;
                    }
                    if (m_eOutputMode == _EOutputMode.OutputMode_SpiralInvers)
                    {
                        OutputModeString = Properties.Resources.EnumString_OutputMode_SpiralInvers;
                        OutputModeInt = 4;
                    }
                    if (m_eOutputMode == _EOutputMode.OutputMode_Zylindrisch)
                    {
                        OutputModeString = Properties.Resources.EnumString_OutputMode_Zylindrisch;
                        OutputModeInt = 0;
                    }
                    if (m_eOutputMode == _EOutputMode.OutputMode_ZylindrischInvers)
                    {
                        OutputModeString = Properties.Resources.EnumString_OutputMode_ZylindrischInvers;
                        OutputModeInt = 3;
                    }
                    // Raised last, so handlers of OutputModeString and OutputModeInt run first. A
                    // handler of OutputMode can already read the new text and index.
                    OnPropertyChanged("OutputMode");
                }
            }
        }

        /// <summary>
        /// The initial Zylindrisch text matches the initial index 0 in m_inOutputMode and the
        /// Zylindrisch branch above.
        /// </summary>
        private string m_strOutputMode = Properties.Resources.EnumString_OutputMode_Zylindrisch;
        /// <summary>
        /// Has a public setter. Assigning it directly does not touch OutputMode or OutputModeInt,
        /// so the three can disagree until OutputMode next changes.
        /// </summary>
        public string OutputModeString
        {
            get { return m_strOutputMode; }
            set
            {
                if (m_strOutputMode != value)
                {
                    m_strOutputMode = value;
                    OnPropertyChanged("OutputModeString");
                }
            }
        }

        /// <summary>
        /// Starts at 0, which the OutputMode setter also gives to Zylindrisch.
        /// </summary>
        private int m_inOutputMode;
        public int  OutputModeInt
        {
            get { return m_inOutputMode; }
            set
            {
                if (m_inOutputMode != value)
                {
                    m_inOutputMode = value;
                    OnPropertyChanged("OutputModeInt");
                }
            }
        }

        private _EPrintingMethod m_ePrintMethode;
        public _EPrintingMethod PrintMethode
        {
            get { return m_ePrintMethode; }
            set
            {
                // Also runs when the stored text is empty. Assigning the same method again after
                // PrintMethodeString was set to an empty string derives the text and index anew.
                if (m_ePrintMethode != value || m_strPrintMethode == "")
                {
                    m_ePrintMethode = value;
                    // The index mapping is Screen 0, Relief 1, Gravure 2. A value outside these
                    // three keeps the previous text and index.
                    if (m_ePrintMethode == _EPrintingMethod.PrintingMethod_Gravure)
                    {
                        PrintMethodeString = Properties.Resources.EnumString_PrintingMethod_Gravure;
                        PrintMethodeInt = 2;
                    }
                    if (m_ePrintMethode == _EPrintingMethod.PrintingMethod_Relief)
                    {
                        PrintMethodeString = Properties.Resources.EnumString_PrintingMethod_Relief;
                        PrintMethodeInt = 1;
                    }
                    if (m_ePrintMethode == _EPrintingMethod.PrintingMethod_Screen)
                    {
                        PrintMethodeString = Properties.Resources.EnumString_PrintingMethod_Screen;
                        PrintMethodeInt = 0;
                    }
                    OnPropertyChanged("PrintMethode");
                }
            }
        }

        /// <summary>
        /// The initial Screen text matches the initial index 0 in m_inPrintMethode.
        /// </summary>
        private string m_strPrintMethode = Properties.Resources.EnumString_PrintingMethod_Screen;
        public string PrintMethodeString
        {
            get { return m_strPrintMethode; }
            set
            {
                if (m_strPrintMethode != value)
                {
                    m_strPrintMethode = value;
                    OnPropertyChanged("PrintMethodeString");
                }
            }
        }

        private int m_inPrintMethode;
        public int PrintMethodeInt
        {
            get { return m_inPrintMethode; }
            set
            {
                if (m_inPrintMethode != value)
                {
                    m_inPrintMethode = value;
                    OnPropertyChanged("PrintMethodeInt");
                }
            }
        }

        private _EProductionPreProcessing m_ePreProcessing;
        public _EProductionPreProcessing PreProcessing
        {
            get { return m_ePreProcessing; }
            set
            {
                if (m_ePreProcessing != value)
                {
                    m_ePreProcessing = value;
                    // The index mapping is None 0, Rasterize 1, DotGenerate 2,
                    // Rasterize_DotGenerate 3. The index never depends on the printing method,
                    // only the text does.
                    if (m_ePreProcessing == _EProductionPreProcessing.ProductionPreProcessing_None)
                    {
                        PreProcessingString = Properties.Resources.EnumString_ProductionPreProcessing_None;
                        PreProcessingInt = 0;
                    }
                    if (m_ePreProcessing == _EProductionPreProcessing.ProductionPreProcessing_DotGenerate)
                    {
                        // Reads m_ePrintMethode as it is at this moment. Changing PrintMethode
                        // later does not re-pick this text. For example, Screen plus DotGenerate
                        // keeps the AnalogScreenCalc text even after PrintMethode becomes Gravure,
                        // until PreProcessing itself changes.
                        if (m_ePrintMethode == _EPrintingMethod.PrintingMethod_Screen)
                            PreProcessingString = Properties.Resources.EnumString_ProductionPreProcessing_AnalogScreenCalc;
                        else
                            PreProcessingString = Properties.Resources.EnumString_ProductionPreProcessing_DotGenerate;
                        PreProcessingInt = 2;
                    }
                    if (m_ePreProcessing == _EProductionPreProcessing.ProductionPreProcessing_Rasterize)
                    {
                        PreProcessingString = Properties.Resources.EnumString_ProductionPreProcessing_Rasterize;
                        PreProcessingInt = 1;
                    }
                    if (m_ePreProcessing == _EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate)
                    {
                        // Same rule as DotGenerate, for the combined value: Screen picks the
                        // Rasterize_AnalogScreenCalc text, any other method picks the
                        // Rasterize_DotGenerate text.
                        if (m_ePrintMethode == _EPrintingMethod.PrintingMethod_Screen)
                            PreProcessingString = Properties.Resources.EnumString_ProductionPreProcessing_Rasterize_AnalogScreenCalc;
                        else
                            PreProcessingString = Properties.Resources.EnumString_ProductionPreProcessing_Rasterize_DotGenerate;
                        PreProcessingInt = 3;
                    }
                    OnPropertyChanged("PreProcessing");
                }
            }
        }

        /// <summary>
        /// The initial None text matches the initial index 0 in m_inPreProcessing.
        /// </summary>
        private string m_strPreProcessing = Properties.Resources.EnumString_ProductionPreProcessing_None;
        public string PreProcessingString
        {
            get { return m_strPreProcessing; }
            set
            {
                if (m_strPreProcessing != value)
                {
                    m_strPreProcessing = value;
                    OnPropertyChanged("PreProcessingString");
                }
            }
        }

        private int m_inPreProcessing;
        public int PreProcessingInt
        {
            get { return m_inPreProcessing; }
            set
            {
                if (m_inPreProcessing != value)
                {
                    m_inPreProcessing = value;
                    OnPropertyChanged("PreProcessingInt");
                }
            }
        }

        /// <summary>
        /// A speed and its unit are separate properties. Nothing here converts the value when
        /// DeviceSpeedUnit changes.
        /// </summary>
        private double m_dbDeviceSpeed;
        public double DeviceSpeed
        {
            get { return m_dbDeviceSpeed; }
            set
            {
                if (m_dbDeviceSpeed != value)
                {
                    m_dbDeviceSpeed = value;
                    OnPropertyChanged("DeviceSpeed");
                }
            }
        }

        /// <summary>
        /// Starts at SpeedUnit_End. Only the full constructor, the copy constructor or the setter
        /// replace it.
        /// </summary>
        private UnitMgrLib._ESpeedUnit m_eDeviceSpeedUnit = UnitMgrLib._ESpeedUnit.SpeedUnit_End;
        public UnitMgrLib._ESpeedUnit DeviceSpeedUnit
        {
            get { return m_eDeviceSpeedUnit; }
            set
            {
                if (m_eDeviceSpeedUnit != value)
                {
                    m_eDeviceSpeedUnit = value;
                    OnPropertyChanged("DeviceSpeedUnit");
                }
            }
        }

        private _EPrintMedium m_ePrintMedium;
        public _EPrintMedium PrintMedium
        {
            get { return m_ePrintMedium; }
            set
            {
                if (m_ePrintMedium != value)
                {
                    m_ePrintMedium = value;
                    // The index mapping is Screen 0, Sleeve 1, PlateOnDrum 2, ScreenOnDrum 3. A
                    // value outside these four keeps the previous text and index.
                    if (m_ePrintMedium == _EPrintMedium.PrintMedium_PlateOnDrum)
                    {
                        PrintMediumString = Properties.Resources.EnumString_PrintMedium_PlateOnDrum;
                        PrintMediumInt = 2;
                    }
                    if (m_ePrintMedium == _EPrintMedium.PrintMedium_Screen)
                    {
                        PrintMediumString = Properties.Resources.EnumString_PrintMedium_Screen;
                        PrintMediumInt = 0;
                    }
                    if (m_ePrintMedium == _EPrintMedium.PrintMedium_ScreenOnDrum)
                    {
                        PrintMediumString = Properties.Resources.EnumString_PrintMedium_ScreenOnDrum;
                        PrintMediumInt = 3;
                    }
                    if (m_ePrintMedium == _EPrintMedium.PrintMedium_Sleeve)
                    {
                        PrintMediumString = Properties.Resources.EnumString_PrintMedium_Sleeve;
                        PrintMediumInt = 1;
                    }
                    OnPropertyChanged("PrintMedium");
                }
            }
        }

        /// <summary>
        /// The initial Screen text matches the initial index 0 in m_inPrintMedium.
        /// </summary>
        private string m_strPrintMedium = Properties.Resources.EnumString_PrintMedium_Screen;
        public string PrintMediumString
        {
            get { return m_strPrintMedium; }
            set
            {
                if (m_strPrintMedium != value)
                {
                    m_strPrintMedium = value;
                    OnPropertyChanged("PrintMediumString");
                }
            }
        }

        private int m_inPrintMedium;
        public int PrintMediumInt
        {
            get { return m_inPrintMedium; }
            set
            {
                if (m_inPrintMedium != value)
                {
                    m_inPrintMedium = value;
                    OnPropertyChanged("PrintMediumInt");
                }
            }
        }

        private _EScreenType m_eScreenType;
        public _EScreenType ScreenType
        {
            get { return m_eScreenType; }
            set
            {
                if (m_eScreenType != value)
                {
                    m_eScreenType = value;
                    // The index mapping is Flat 0, Lack 1, Galvano 2. A value outside these three
                    // keeps the previous text and index.
                    if (m_eScreenType == _EScreenType.ScreenType_Flat)
                    {
                        ScreenTypeString = Properties.Resources.EnumString_ScreenType_Flat;
                        ScreenTypeInt = 0;
                    }
                    if (m_eScreenType == _EScreenType.ScreenType_Galvano)
                    {
                        ScreenTypeString = Properties.Resources.EnumString_ScreenType_Galvano;
                        ScreenTypeInt = 2;
                    }
                    if (m_eScreenType == _EScreenType.ScreenType_Lack)
                    {
                        ScreenTypeString = Properties.Resources.EnumString_ScreenType_Lack;
                        ScreenTypeInt = 1;
                    }
                    OnPropertyChanged("ScreenType");
                }
            }
        }

        /// <summary>
        /// The initial Flat text matches the initial index 0 in m_inScreenType.
        /// </summary>
        private string m_strScreenType = Properties.Resources.EnumString_ScreenType_Flat;
        public string ScreenTypeString
        {
            get { return m_strScreenType; }
            set
            {
                if (m_strScreenType != value)
                {
                    m_strScreenType = value;
                    OnPropertyChanged("ScreenTypeString");
                }
            }
        }

        private int m_inScreenType;
        public int ScreenTypeInt
        {
            get { return m_inScreenType; }
            set
            {
                if (m_inScreenType != value)
                {
                    m_inScreenType = value;
                    OnPropertyChanged("ScreenTypeInt");
                }
            }
        }
        
        /// <summary>
        /// A plain public field, not a property. Writing it raises no PropertyChanged, so a bound
        /// view will not notice, and neither constructor assigns it.
        /// </summary>
        public _EOutputTechnologyType OutputTechnology = _EOutputTechnologyType.OutputTechnologyType_Undefined;

        /// <summary>
        /// Starts empty in the parameterless constructor. The full constructor writes its argument
        /// here without the setter.
        /// </summary>
        private string m_bstrPrintMaterial = "";
        public string PrintMaterial
        {
            get { return m_bstrPrintMaterial; }
            set
            {
                if (m_bstrPrintMaterial != value)
                {
                    m_bstrPrintMaterial = value;
                    OnPropertyChanged("PrintMaterial");
                }
            }
        }

        /// <summary>
        /// Held as a double. The full constructor takes a uint, but the setter accepts fractions
        /// and negatives.
        /// </summary>
        private double m_dbMesh;
        public double Mesh
        {
            get { return m_dbMesh; }
            set
            {
                if (m_dbMesh != value)
                {
                    m_dbMesh = value;
                    OnPropertyChanged("Mesh");
                }
            }
        }

        private double m_dbThickness;
        public double Thickness
        {
            get { return m_dbThickness; }
            set
            {
                if (m_dbThickness != value)
                {
                    m_dbThickness = value;
                    OnPropertyChanged("Thickness");
                }
            }
        }

        private double m_dbEngraveStartX;
        public double EngraveStartX
        {
            get { return m_dbEngraveStartX; }
            set
            {
                if (m_dbEngraveStartX != value)
                {
                    m_dbEngraveStartX = value;
                    OnPropertyChanged("EngraveStartX");
                }
            }
        }

        private double m_dbEngraveStartY;
        public double EngraveStartY
        {
            get { return m_dbEngraveStartY; }
            set
            {
                if (m_dbEngraveStartY != value)
                {
                    m_dbEngraveStartY = value;
                    OnPropertyChanged("EngraveStartY");
                }
            }
        }

        private double m_dbEngraveWidth;
        public double EngraveWidth
        {
            get { return m_dbEngraveWidth; }
            set
            {
                if (m_dbEngraveWidth != value)
                {
                    m_dbEngraveWidth = value;
                    OnPropertyChanged("EngraveWidth");
                }
            }
        }

        private double m_dbEngraveHeight;
        public double EngraveHeight
        {
            get { return m_dbEngraveHeight; }
            set
            {
                if (m_dbEngraveHeight != value)
                {
                    m_dbEngraveHeight = value;
                    OnPropertyChanged("EngraveHeight");
                }
            }
        }

        private double m_dbDepth_PwrLimit;
        public double Depth_PwrLimit
        {
            get { return m_dbDepth_PwrLimit; }
            set
            {
                if (m_dbDepth_PwrLimit != value)
                {
                    m_dbDepth_PwrLimit = value;
                    OnPropertyChanged("Depth_PwrLimit");
                }
            }
        }

        /// <summary>
        /// Starts at -1 in the parameterless constructor. No setter here checks the range.
        /// </summary>
        private double m_dbPulseLength = -1;
        public double PulseLength
        {
            get { return m_dbPulseLength; }
            set
            {
                if (m_dbPulseLength != value)
                {
                    m_dbPulseLength = value;
                    OnPropertyChanged("PulseLength");
                }
            }
        }

        /// <summary>
        /// Starts at -1 like PulseLength. Whether the user may change it is held separately in
        /// FocusUserAdjustable; this setter does not look at that flag.
        /// </summary>
        private double m_dbFocus = -1;
        public double Focus
        {
            get { return m_dbFocus; }
            set
            {
                if (m_dbFocus != value)
                {
                    m_dbFocus = value;
                    OnPropertyChanged("Focus");
                }
            }
        }

        private double m_dbFileDetailsWidth;
        public double FileDetailsWidth
        {
            get { return m_dbFileDetailsWidth; }
            set
            {
                if (m_dbFileDetailsWidth != value)
                {
                    m_dbFileDetailsWidth = value;
                    OnPropertyChanged("FileDetailsWidth");
                }
            }
        }

        private double m_dbFileDetailsHeight;
        public double FileDetailsHeight
        {
            get { return m_dbFileDetailsHeight; }
            set
            {
                if (m_dbFileDetailsHeight != value)
                {
                    m_dbFileDetailsHeight = value;
                    OnPropertyChanged("FileDetailsHeight");
                }
            }
        }

        private double m_dbFileDetailsScaleX;
        public double FileDetailsScaleX
        {
            get { return m_dbFileDetailsScaleX; }
            set
            {
                if (m_dbFileDetailsScaleX != value)
                {
                    m_dbFileDetailsScaleX = value;
                    OnPropertyChanged("FileDetailsScaleX");
                }
            }
        }

        private double m_dbFileDetailsScaleY;
        public double FileDetailsScaleY
        {
            get { return m_dbFileDetailsScaleY; }
            set
            {
                if (m_dbFileDetailsScaleY != value)
                {
                    m_dbFileDetailsScaleY = value;
                    OnPropertyChanged("FileDetailsScaleY");
                }
            }
        }

        private double m_dbFileDetailsDropOffset;
        public double FileDetailsDropOffset
        {
            get { return m_dbFileDetailsDropOffset; }
            set
            {
                if (m_dbFileDetailsDropOffset != value)
                {
                    m_dbFileDetailsDropOffset = value;
                    OnPropertyChanged("FileDetailsDropOffset");
                }
            }
        }

        private double m_dbFileDetailsBeginAt;
        public double FileDetailsBeginAt
        {
            get { return m_dbFileDetailsBeginAt; }
            set
            {
                if (m_dbFileDetailsBeginAt != value)
                {
                    m_dbFileDetailsBeginAt = value;
                    OnPropertyChanged("FileDetailsBeginAt");
                }
            }
        }

        private double m_dbFileDetailsBeginAtY;
        public double FileDetailsBeginAtY
        {
            get { return m_dbFileDetailsBeginAtY; }
            set
            {
                if (m_dbFileDetailsBeginAtY != value)
                {
                    m_dbFileDetailsBeginAtY = value;
                    OnPropertyChanged("FileDetailsBeginAtY");
                }
            }
        }

        private _EFlipMode m_eFlipMode;
        public _EFlipMode FlipMode
        {
            get { return m_eFlipMode; }
            set
            {
                if (m_eFlipMode != value)
                {
                    m_eFlipMode = value;
                    // Maps only to FlipModeString; there is no index companion. A value outside
                    // None, X, Y and YX keeps the previous text but still raises FlipMode.
                    if (m_eFlipMode == _EFlipMode.FlipMode_None)
                    {
                        FlipModeString = Properties.Resources.EnumString_FlipMode_None;
                    }
                    if (m_eFlipMode == _EFlipMode.FlipMode_X)
                    {
                        FlipModeString = Properties.Resources.EnumString_FlipMode_X;
                    }
                    if (m_eFlipMode == _EFlipMode.FlipMode_Y)
                    {
                        FlipModeString = Properties.Resources.EnumString_FlipMode_Y;
                    }
                    if (m_eFlipMode == _EFlipMode.FlipMode_YX)
                    {
                        FlipModeString = Properties.Resources.EnumString_FlipMode_YX;
                    }
                    OnPropertyChanged("FlipMode");
                }
            }
        }

        /// <summary>
        /// The initial None text matches the None branch of the FlipMode setter.
        /// </summary>
        private string m_strFlipMode = Properties.Resources.EnumString_FlipMode_None;
        public string FlipModeString
        {
            get { return m_strFlipMode; }
            set
            {
                if (m_strFlipMode != value)
                {
                    m_strFlipMode = value;
                    OnPropertyChanged("FlipModeString");
                }
            }
        }

        private bool m_boFocusUserAdjustable;
        public bool FocusUserAdjustable
        {
            get { return m_boFocusUserAdjustable; }
            set
            {
                if (m_boFocusUserAdjustable != value)
                {
                    m_boFocusUserAdjustable = value;
                    OnPropertyChanged("FocusUserAdjustable");
                }
            }
        }

        /// <summary>
        /// Starts as an empty list, so the parameterless object never returns null from
        /// MaterialGraph.
        /// </summary>
        private System.Collections.Generic.List<int> m_MaterialGraph = new System.Collections.Generic.List<int>();
        public System.Collections.Generic.List<int> MaterialGraph
        {
            get { return m_MaterialGraph; }
            set
            {
                // Compares references, not contents. A different list with equal items still
                // raises the event, while Add or Remove on the held list raises nothing. The
                // caller's list is stored as is, unlike both constructors, which copy.
                if (m_MaterialGraph != value)
                {
                    m_MaterialGraph = value;
                    OnPropertyChanged("MaterialGraph");
                }
            }
        }

        /// <summary>
        /// Starts at 1. Zero or negative counts are stored as given.
        /// </summary>
        private int m_inRepeatsPerCircum = 1;
        public int RepeatsPerCircum
        {
            get { return m_inRepeatsPerCircum; } 
            set
            {
                if (m_inRepeatsPerCircum != value)
                {
                    m_inRepeatsPerCircum = value;
                    OnPropertyChanged("RepeatsPerCircum");
                }
            }
        }

        /// <summary>
        /// Starts at -1 like PulseLength and Focus, and has no range check.
        /// </summary>
        private double m_dbExposeIntensity = -1;
        public double ExposeIntensity
        {
            get { return m_dbExposeIntensity; }
            set
            {
                if (m_dbExposeIntensity != value)
                {
                    m_dbExposeIntensity = value;
                    OnPropertyChanged("ExposeIntensity");
                }
            }
        }

            

// ================ modifications according to INotifyPropertyChanged ===============

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
		{
            // Copies the delegate to a local first, so a handler removed on another thread between
            // the null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                // The event arguments are only built when at least one handler is attached.
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

                // Handlers run synchronously on the setter's thread. An exception thrown by a
                // handler leaves the setter with the new value already stored, and in the enum
                // setters that can skip the remaining companion updates and the final event.
                handler(this, e);
            }
		}

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. Calls to this 
        /// method are omitted in a Release build.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough()]
        public void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this object.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				// TypeDescriptor looks the name up among this object's properties, matching case
				// exactly. OnPropertyChanged in this class does not call this method.
				string msg = "Invalid property name: " + propertyName;

				// Throws only when ThrowOnInvalidPropertyName returns true. Its private setter is
				// not called in this class, so it is false unless a subclass overrides the getter.
				if (this.ThrowOnInvalidPropertyName)
					throw new Exception(msg);
			}
		}

        /// <summary>
        /// Returns whether an exception is thrown
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might 
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion // INotifyPropertyChanged Members

// ================ modifications according to INotifyPropertyChanged ===============

    }
}
