/*
 * Holds the data of one inlay object placed in a job, and tells bound views about changes through
 * INotifyPropertyChanged. Setters compare with the stored value and raise PropertyChanged only on
 * a real change. The four enum properties keep companion values in step with them. Assigning
 * InlayType, FlipMode, DisplayMode or PrintingMode also sets a resource text through its ...String
 * property, and for InlayType and DisplayMode an int code. These companion values are filled only
 * after an enum setter has run, which the parameterised constructor does and the parameterless one
 * does not.
 */
using System.ComponentModel;
using System.Diagnostics;
using CAMInterOpLib;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// Class, that holds the data for inlay objects, that where added to and arranged in a job
    /// </summary>
    public class CJobReportInlayObjectData : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays -1 until it is assigned through SepId or the parameterised constructor.
        /// </summary>
        private int m_inSepId = -1;
        /// <summary>
        /// The four enum fields start at the first member used in each setter's switch. The
        /// matching texts still start as null, which is why those setters also test the text for
        /// null.
        /// </summary>
        private _EInlayObjectType m_eInlayType = _EInlayObjectType.InlayObjectType_Text;
        private _EFlipMode m_eFlipMode = _EFlipMode.FlipMode_None;
        private _EInlayObjectDisplayMode m_eDisplayMode = _EInlayObjectDisplayMode.InlayObjectDisplayMode_Normal;
        private _EInlayObjectPrintingMode m_ePrintingMode = _EInlayObjectPrintingMode.InlayObjectPrintingMode_Normal;
        private string m_strInlayText;
        private string m_strInlayLogoName;
        private double m_dbDepthPercent;
        private double m_dbStartX;
        private double m_dbStartY;
        private double m_dbWidth;
        private double m_dbHeight;
        private double m_dbGapWidth;
        private bool m_boAutoPositioning;
        /// <summary>
        /// Companion values of the enum fields. The texts stay null and the codes stay 0 until
        /// InlayType, FlipMode, DisplayMode or PrintingMode is assigned.
        /// </summary>
        private string m_strInlayType;
        private int m_inInlayType;
        private string m_strFlipMode;
        private string m_strDisplayMode;
        private int m_inDisplayMode;
        private string m_strPrintingMode;
        /// <summary>
        /// Written only through PrintMethodeInt. It has no link to PrintingMode or PrintingModeInt,
        /// and neither constructor fills it.
        /// </summary>
        private int m_inPrintMethode;


        /// <summary>
        /// Leaves SepId at -1 and every text at null. The texts are filled only once the enum
        /// properties are assigned.
        /// </summary>
        public CJobReportInlayObjectData()
        {
        }
        /// <summary>
        /// Fields are assigned directly, except InlayType, FlipMode, DisplayMode and PrintingMode,
        /// which go through their setters so that their texts, InlayTypeInt and DisplayModeInt
        /// follow the values passed. Because of the null test in each setter, that works even for a
        /// value equal to the field's initial one.
        /// </summary>
        public CJobReportInlayObjectData(
            int u_inSepId,
            _EInlayObjectType u_eInlayType,
            _EFlipMode u_eFlipMode,
            _EInlayObjectDisplayMode u_eDisplayMode,
            _EInlayObjectPrintingMode u_ePrintingMode,
            string u_strInlayText,
            string u_strInlayLogoName,
            double u_dbDepthPercent,
            double u_dbStartX,
            double u_dbStartY,
            double u_dbWidth,
            double u_dbHeight,
            double u_dbGapWidth,
            bool u_boAutoPositioning)
        {
            m_inSepId = u_inSepId;
            InlayType = u_eInlayType;
            FlipMode = u_eFlipMode;
            DisplayMode = u_eDisplayMode;
            PrintingMode = u_ePrintingMode;
            m_strInlayText = u_strInlayText;
            m_strInlayLogoName = u_strInlayLogoName;
            m_dbDepthPercent = u_dbDepthPercent;
            m_dbStartX = u_dbStartX;
            m_dbStartY = u_dbStartY;
            m_dbWidth = u_dbWidth;
            m_dbHeight = u_dbHeight;
            m_dbGapWidth = u_dbGapWidth;
            m_boAutoPositioning = u_boAutoPositioning;
        }
        #region Properties

        public int SepId
        {
            get { return m_inSepId; }
            set
            {
                if (m_inSepId != value)
                {
                    m_inSepId = value;
                    this.OnPropertyChanged("SepId");
                }
            }
        }
        /// <summary>
        /// Filled by the InlayType setter. Assigning it directly changes only the text and leaves
        /// InlayType and InlayTypeInt as they are.
        /// </summary>
        public string InlayTypeString
        {
            get
            {
                return m_strInlayType;
            }
            set
            {
                if (m_strInlayType != value)
                {
                    m_strInlayType = value;
                    this.OnPropertyChanged("InlayTypeString");
                }
            }
        }

        /// <summary>
        /// Holds code 0 to 3 for Text, Logo, Limiter and BelowSurface, written by the InlayType
        /// setter. A direct assignment leaves InlayType unchanged, so the two can then disagree.
        /// </summary>
        public int InlayTypeInt
        {
            get { return m_inInlayType; }
            set
            {
                if (m_inInlayType != value)
                {
                    m_inInlayType = value;
                    this.OnPropertyChanged("InlayTypeInt");
                }
            }
        }

        public _EInlayObjectType InlayType
        {
            get { return m_eInlayType; }
            set
            {

                if (m_eInlayType != value||
                    m_strInlayType==null)
                {

                    m_eInlayType = value;
                   
                    // Writing through the properties raises the InlayTypeString and InlayTypeInt
                    // events, each only if its value changed, before InlayType itself is
                    // announced. Example: switching from Logo to Limiter raises InlayTypeString,
                    // then InlayTypeInt (1 to 2), then InlayType. A value with no case keeps the
                    // previous text and code, but InlayType is still announced.
                    switch (m_eInlayType)
                    {
                        case  _EInlayObjectType. InlayObjectType_Text:
                            {
                                this.InlayTypeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_InlayType_Text;
                                // InlayTypeInt starts at 0, so the first assignment of Text raises
                                // no event for the code, only for the text.
                                this.InlayTypeInt = 0;
                            
                            }
                            break;
                        case _EInlayObjectType.InlayObjectType_Logo:
                            {
                                this.InlayTypeString =global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_InlayType_Logo;
                                this.InlayTypeInt = 1;
                            }
                            break;
                        case _EInlayObjectType.InlayObjectType_Limiter:
                            {
                                this.InlayTypeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_InlayType_Limiter; 
                                this.InlayTypeInt = 2;
                            }
                            break;
                        case _EInlayObjectType.InlayObjectType_BelowSurface:
                            {
                                this.InlayTypeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_InlayType_BelowSurface; 
                                this.InlayTypeInt = 3;
                            }
                            break;

                    }
                   this.OnPropertyChanged("InlayType");
                }
            }
        }
         
        /// <summary>
        /// Filled by the FlipMode setter. A direct assignment does not change FlipMode.
        /// </summary>
        public string FlipModeString
        {
            get
            {
                return m_strFlipMode;
            }
            set
            {
                if (m_strFlipMode != value)
                {
                    m_strFlipMode = value;
                    this.OnPropertyChanged("FlipModeString");
                }
            }
        }
        public _EFlipMode FlipMode
        {
            get { return m_eFlipMode; }
            set
            {
                // On a fresh object FlipMode already equals None, so only the null text lets a
                // first assignment of None fill FlipModeString.
                if (m_eFlipMode != value ||
                    m_strFlipMode == null)
                {
                    m_eFlipMode = value;
                   
                    // FlipMode has only a text companion and no int code. A value with no case
                    // keeps the previous text.
                    switch (m_eFlipMode)
                    {
                        case _EFlipMode.FlipMode_None:
                            {
                                this.FlipModeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_FlipMode_None;
                                
                            }
                            break;
                        case _EFlipMode.FlipMode_X:
                            {
                                this.FlipModeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_FlipMode_X;
                               
                            }
                            break;
                        case _EFlipMode.FlipMode_Y:
                            {
                                this.FlipModeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_FlipMode_Y;
                                
                            }
                            break;
                        case _EFlipMode.FlipMode_YX:
                            {
                                this.FlipModeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_FlipMode_YX;
                                
                            }
                            break;

                    }
                    this.OnPropertyChanged("FlipMode");
                }
            }
        }
        public string DisplayModeString
        {
            get
            {
                return m_strDisplayMode;
            }
            set
            {
                if (m_strDisplayMode != value)
                {
                    m_strDisplayMode = value;
                    this.OnPropertyChanged("DisplayModeString");
                }
            }
        }
        /// <summary>
        /// Holds code 0 to 2 for Normal, MaskOut and MaskOutNotAtFirst, written by the DisplayMode
        /// setter. A direct assignment leaves DisplayMode unchanged.
        /// </summary>
        public int DisplayModeInt
        {
            get { return m_inDisplayMode; }
            set
            {
                if (m_inDisplayMode != value)
                {
                    m_inDisplayMode = value;
                    this.OnPropertyChanged("DisplayModeInt");
                }
            }
        }

        public _EInlayObjectDisplayMode DisplayMode
        {
            get { return m_eDisplayMode; }
            set
            {
                if (m_eDisplayMode != value ||
                    m_strDisplayMode == null)
                {
                    m_eDisplayMode = value;
                    
                    // As with InlayType, the text and code events come before DisplayMode.
                    // Assigning Normal first changes only the text, because DisplayModeInt is
                    // already 0.
                    switch (m_eDisplayMode)
                    {
                        case _EInlayObjectDisplayMode.InlayObjectDisplayMode_Normal:
                            {
                                this.DisplayModeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_InlayDisplayMode_Normal;
                                this.DisplayModeInt = 0;
                            }
                            break;
                        case _EInlayObjectDisplayMode.InlayObjectDisplayMode_MaskOut:
                            {
                                this.DisplayModeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_InlayDisplayMode_MaskOut;
                                this.DisplayModeInt = 1;
                            }
                            break;
                        case _EInlayObjectDisplayMode.InlayObjectDisplayMode_MaskOutNotAtFirst:
                            {
                                this.DisplayModeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_InlayDisplayMode_MaskOutNotAtFirst;
                                this.DisplayModeInt = 2;
                            }
                            break;

                    }
                    this.OnPropertyChanged("DisplayMode");
                }
            }
        }

        public string PrintingModeString
        {
            get
            {
                return m_strPrintingMode;
            }
            set
            {
                if (m_strPrintingMode != value)
                {
                    m_strPrintingMode = value;
                    this.OnPropertyChanged("PrintingModeString");
                }
            }
        }
         /// <summary>
         /// Works like the other enum setters, except that it has no code field of its own: its int
         /// form comes from PrintingModeInt.
         /// </summary>
         public _EInlayObjectPrintingMode PrintingMode
        {
            get { return m_ePrintingMode; }
            set
            {
                if (m_ePrintingMode != value ||
                    m_strPrintingMode==null)
                {
                    m_ePrintingMode = value;
                    
                    // Only Normal and BelowSurface have a text. Any other value keeps the previous
                    // text, which is still null if none was set before.
                    switch(m_ePrintingMode)
                    {
                        case _EInlayObjectPrintingMode.InlayObjectPrintingMode_Normal:
                            {
                                this.PrintingModeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_InlayPrintingMode_Normal;
                               
                            }
                            break;
                        case _EInlayObjectPrintingMode.InlayObjectPrintingMode_BelowSurface:
                            {
                                this.PrintingModeString = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_InlayType_BelowSurface;
                               
                            }
                            break;

                    }
                    this.OnPropertyChanged("PrintingMode");
                    // PrintingModeInt is computed from m_ePrintingMode and has no setter, so its
                    // change has to be announced here together with PrintingMode.
                    this.OnPropertyChanged("PrintingModeInt");
                }
            }
        }

        /// <summary>
        /// Returns the enum's underlying value as defined in CAMInterOpLib. InlayTypeInt and
        /// DisplayModeInt instead use the fixed codes written in their setters' switches.
        /// </summary>
        public int PrintingModeInt
        {
            get { return (int)m_ePrintingMode;}
        }

        public string InlayText
        {
            get { return m_strInlayText; }
            set
            {
                if (m_strInlayText != value)
                {
                    m_strInlayText = value;
                    this.OnPropertyChanged("InlayText");
                }
            }
        }
        public string InlayLogoName
        {
            get { return m_strInlayLogoName; }
            set
            {
                if (m_strInlayLogoName != value)
                {
                    m_strInlayLogoName = value;
                    this.OnPropertyChanged("InlayLogoName");
                }
            }
        }
        /// <summary>
        /// Like the other plain properties here, it stores the value without any range check.
        /// Because NaN != NaN is true, assigning NaN raises PropertyChanged again each time, even
        /// when the field already holds NaN.
        /// </summary>
        public double DepthPercent
        {
            get { return m_dbDepthPercent; }
            set
            {
                if (m_dbDepthPercent != value)
                {
                    m_dbDepthPercent = value;
                    this.OnPropertyChanged("DepthPercent");
                }
            }
        }
        public double StartX
        {
            get { return m_dbStartX; }
            set
            {
                if (m_dbStartX != value)
                {
                    m_dbStartX = value;
                    this.OnPropertyChanged("StartX");
                }
            }
        }
        public double StartY
        {
            get { return m_dbStartY; }
            set
            {
                if (m_dbStartY != value)
                {
                    m_dbStartY = value;
                    this.OnPropertyChanged("StartY");
                }
            }
        }
        public double Width
        {
            get { return m_dbWidth; }
            set
            {
                if (m_dbWidth != value)
                {
                    m_dbWidth = value;
                    this.OnPropertyChanged("Width");
                }
            }
        }
        public double Height
        {
            get { return m_dbHeight; }
            set
            {
                if (m_dbHeight != value)
                {
                    m_dbHeight = value;
                    this.OnPropertyChanged("Height");
                }
            }
        }
        public double GapWidth
        {
            get { return m_dbGapWidth; }
            set
            {
                if (m_dbGapWidth != value)
                {
                    m_dbGapWidth = value;
                    this.OnPropertyChanged("GapWidth");
                }
            }
        }
        public bool AutoPositioning
        {
            get { return m_boAutoPositioning; }
            set
            {
                if (m_boAutoPositioning != value)
                {
                    m_boAutoPositioning = value;
                    this.OnPropertyChanged("AutoPositioning");
                }
            }
        }
        /// <summary>
        /// Independent of PrintingMode. Setting one never updates the other.
        /// </summary>
        public int PrintMethodeInt
        {
            get
            {
                return m_inPrintMethode;
            }
            set
            {
                if (m_inPrintMethode != value)
                {
                    m_inPrintMethode = value;
                    this.OnPropertyChanged("PrintMethodeInt");
                }
            }
        }


        #endregion



        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler into a local, so that a subscriber removed between the null test and
        /// the call cannot turn it into a null call. With no subscribers it does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are dropped from callers compiled
        /// without the DEBUG symbol. It looks the name up through TypeDescriptor. For an unknown
        /// name it throws only when ThrowOnInvalidPropertyName is true; otherwise it returns
        /// without effect.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);

            }
        }

        /// <summary>
        /// Defaults to false. A derived class can override it so that VerifyPropertyName throws on
        /// an unknown name.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion
    }
}
