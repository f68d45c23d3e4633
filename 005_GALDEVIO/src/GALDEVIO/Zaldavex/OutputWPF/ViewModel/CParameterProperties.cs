/*
 * Wraps the interop parameter structs of one engraving object as bindable properties for the WPF
 * pages. Each block keeps its struct in a field and exposes its members as typed properties. When
 * a setter gets a new value, the block raises PropertyChanged and then calls the callback it was
 * built with, so the record can take the block back through GetParameter. SetParameter goes the
 * other way: it replaces the struct and refreshes every binding, but never calls back. Enum
 * members are exposed as int and cast back on write.
 */
using System.ComponentModel;
using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Common part of the object parameter blocks (siblings of CRelief3DParameterProperties):
    /// change notification and the callback that hands a changed block back to the record.
    /// </summary>
    public abstract class CParameterPropertiesBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Carries no data, so whoever handles it must pull the new values from the block, such as
        /// through GetParameter.
        /// </summary>
        public delegate void ParameterChangedCB();

        /// <summary>
        /// Kept for the derived blocks; CInlayObjectParameterProperties hands it out as Object.
        /// </summary>
        protected readonly EngravableObjectViewRecord m_EngravableObjectViewRecord;
        /// <summary>
        /// May be null; Changed then only raises PropertyChanged.
        /// </summary>
        private readonly ParameterChangedCB m_ParameterChangedCB;

        protected CParameterPropertiesBase(EngravableObjectViewRecord u_EngravableObjectViewRecord, ParameterChangedCB u_ParameterChangedCB)
        {
            m_EngravableObjectViewRecord = u_EngravableObjectViewRecord;
            m_ParameterChangedCB = u_ParameterChangedCB;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string u_strName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(u_strName));
            }
        }

        /// <summary>
        /// Notifies the name and tells the record that the block changed.
        /// </summary>
        protected void Changed(string u_strName)
        {
            // Notification comes first, then the callback; by both points the setter has already
            // written the struct, so GetParameter inside the callback returns the new value.
            OnPropertyChanged(u_strName);
            if (m_ParameterChangedCB != null)
            {
                m_ParameterChangedCB();
            }
        }
    }

    /// <summary>
    /// Raster settings of one engraving object (_SimpleRasterParameterStruct).
    /// </summary>
    public class CRasterParameterProperties : CParameterPropertiesBase
    {
        /// <summary>
        /// Working copy edited by the setters and returned by GetParameter.
        /// </summary>
        private _SimpleRasterParameterStruct m_RasterData;
        /// <summary>
        /// Lives beside the struct, not in it: GetParameter does not return it and SetParameter
        /// leaves it as it is, although the empty-name notification still refreshes its binding.
        /// </summary>
        private bool m_boLowResolutionOutput;

        public CRasterParameterProperties(EngravableObjectViewRecord u_EngravableObjectViewRecord, _SimpleRasterParameterStruct u_RasterData, ParameterChangedCB u_ParameterChangedCB)
            : base(u_EngravableObjectViewRecord, u_ParameterChangedCB)
        {
            m_RasterData = u_RasterData;
        }

        /// <summary>
        /// Returns the struct as the setters left it; this is how a ParameterChangedCB receiver
        /// gets the edited values.
        /// </summary>
        public _SimpleRasterParameterStruct GetParameter()
        {
            return m_RasterData;
        }

        /// <summary>
        /// Takes new data from the arranger without calling back.
        /// </summary>
        public void SetParameter(_SimpleRasterParameterStruct u_RasterData)
        {
            m_RasterData = u_RasterData;
            // An empty name tells WPF that all properties changed, so every bound field rereads
            // from the new struct.
            OnPropertyChanged(string.Empty);
        }

        public double HRes
        {
            get { return m_RasterData.dbHRes; }
            // Every setter compares first: writing the value already held, such as 10.0 over 10.0,
            // raises nothing and does not call back.
            set { if (m_RasterData.dbHRes != value) { m_RasterData.dbHRes = value; Changed("HRes"); } }
        }

        /// <summary>Screen ruling (mesh) in lines.</summary>
        public int Lines
        {
            get { return m_RasterData.usMesh; }
            // The int from the binding is compared before it is narrowed to ushort on write.
            set { if (m_RasterData.usMesh != value) { m_RasterData.usMesh = (ushort)value; Changed("Lines"); } }
        }

        public int RasterMode
        {
            get { return (int)m_RasterData.eRasterMode; }
            // The int is cast to _ERasterMode without a range check, so any integer is stored as
            // it comes.
            set { if ((int)m_RasterData.eRasterMode != value) { m_RasterData.eRasterMode = (_ERasterMode)value; Changed("RasterMode"); } }
        }

        /// <summary>
        /// Called after all parameters of the record were taken over: the raster page redraws
        /// its graph for the (possibly two level) raster mode.
        /// </summary>
        public void Set2LevelGraph()
        {
            // Only notifies, with no callback, so redrawing the graph does not report the block as
            // changed.
            OnPropertyChanged("RasterMode");
        }

        /// <summary>
        /// Output with a reduced resolution (the record then engraves with 5 lines per mm).
        /// </summary>
        public bool LowResolutionOutput
        {
            get { return m_boLowResolutionOutput; }
            // Calls back like the struct members, so the record learns of the change even though
            // GetParameter does not carry it.
            set { if (m_boLowResolutionOutput != value) { m_boLowResolutionOutput = value; Changed("LowResolutionOutput"); } }
        }
    }

    /// <summary>
    /// Output settings (position, size, method) of one engraving object (_SimpleOutputParameterStruct).
    /// </summary>
    public class COutputParameterProperties : CParameterPropertiesBase
    {
        private _SimpleOutputParameterStruct m_OutputData;

        public COutputParameterProperties(EngravableObjectViewRecord u_EngravableObjectViewRecord, _SimpleOutputParameterStruct u_OutputData, ParameterChangedCB u_ParameterChangedCB)
            : base(u_EngravableObjectViewRecord, u_ParameterChangedCB)
        {
            m_OutputData = u_OutputData;
        }

        public _SimpleOutputParameterStruct GetParameter()
        {
            return m_OutputData;
        }

        public void SetParameter(_SimpleOutputParameterStruct u_OutputData)
        {
            m_OutputData = u_OutputData;
            OnPropertyChanged(string.Empty);
        }

        public double StartX
        {
            get { return m_OutputData.dbStartX; }
            set { if (m_OutputData.dbStartX != value) { m_OutputData.dbStartX = value; Changed("StartX"); } }
        }

        public double StartY
        {
            get { return m_OutputData.dbStartY; }
            set { if (m_OutputData.dbStartY != value) { m_OutputData.dbStartY = value; Changed("StartY"); } }
        }

        /// <summary>
        /// Moves the object without handing the block back (the arranger moves it itself).
        /// </summary>
        public double SetStartXOnly
        {
            // No equality check: every write stores the value and notifies StartX, even when it is
            // unchanged, and the record is not called back.
            set { m_OutputData.dbStartX = value; OnPropertyChanged("StartX"); }
        }

        public double SetStartYOnly
        {
            // Same for Y: the value is written and StartY notified, with no callback.
            set { m_OutputData.dbStartY = value; OnPropertyChanged("StartY"); }
        }

        public double Width
        {
            get { return m_OutputData.dbWidth; }
            set { if (m_OutputData.dbWidth != value) { m_OutputData.dbWidth = value; Changed("Width"); } }
        }

        public double Height
        {
            get { return m_OutputData.dbHeight; }
            set { if (m_OutputData.dbHeight != value) { m_OutputData.dbHeight = value; Changed("Height"); } }
        }

        public double EngravingDepth
        {
            get { return m_OutputData.dbEngravingDepth; }
            set { if (m_OutputData.dbEngravingDepth != value) { m_OutputData.dbEngravingDepth = value; Changed("EngravingDepth"); } }
        }

        public int PrintingMethod
        {
            get { return (int)m_OutputData.ePrintingMethod; }
            set { if ((int)m_OutputData.ePrintingMethod != value) { m_OutputData.ePrintingMethod = (_EPrintingMethod)value; Changed("PrintingMethod"); } }
        }

        public int OutputMode
        {
            get { return (int)m_OutputData.eOutputMode; }
            set { if ((int)m_OutputData.eOutputMode != value) { m_OutputData.eOutputMode = (_EOutputMode)value; Changed("OutputMode"); } }
        }

        public int ProductionPreProcessing
        {
            get { return (int)m_OutputData.eProductionPreProcessing; }
            set { if ((int)m_OutputData.eProductionPreProcessing != value) { m_OutputData.eProductionPreProcessing = (_EProductionPreProcessing)value; Changed("ProductionPreProcessing"); } }
        }
    }

    /// <summary>
    /// One inlay (text or logo inside a marking object, _StructInlayObjectParams).
    /// </summary>
    public class CInlayObjectParameterProperties : CParameterPropertiesBase
    {
        private _StructInlayObjectParams m_InlayData;
        /// <summary>
        /// Text settings held apart from the inlay struct. Only TextAlignment writes them, only
        /// GetTextParameter returns them, and SetParameter does not replace them.
        /// </summary>
        private _StructTextParams m_TextData;
        /// <summary>
        /// View state only: part of neither struct, so it is never handed back to the record.
        /// </summary>
        private int m_inTextSelectionStart;
        private int m_inTextSelectionLength;

        public CInlayObjectParameterProperties(EngravableObjectViewRecord u_EngravableObjectViewRecord, _StructInlayObjectParams u_InlayData, _StructTextParams u_TextData, ParameterChangedCB u_ParameterChangedCB)
            : base(u_EngravableObjectViewRecord, u_ParameterChangedCB)
        {
            m_InlayData = u_InlayData;
            m_TextData = u_TextData;
        }

        public _StructInlayObjectParams GetParameter()
        {
            return m_InlayData;
        }

        public _StructTextParams GetTextParameter()
        {
            return m_TextData;
        }

        public void SetParameter(_StructInlayObjectParams u_InlayData)
        {
            m_InlayData = u_InlayData;
            OnPropertyChanged(string.Empty);
        }

        /// <summary>The record (marking object) the inlay belongs to.</summary>
        public EngravableObjectViewRecord Object
        {
            // Gives pages a way from an inlay back to its marking object's record.
            get { return m_EngravableObjectViewRecord; }
        }

        /// <summary>
        /// An inlay with no area is a placeholder and is not fitted into its object.
        /// </summary>
        public bool IsValidObject
        {
            // Both sides must be strictly positive: 20 by 0, or any negative width, gives false.
            get { return (m_InlayData.dbWidth > 0.0) && (m_InlayData.dbHeight > 0.0); }
        }

        public double StartX
        {
            get { return m_InlayData.dbStartX; }
            set { if (m_InlayData.dbStartX != value) { m_InlayData.dbStartX = value; Changed("StartX"); } }
        }

        public double StartY
        {
            get { return m_InlayData.dbStartY; }
            set { if (m_InlayData.dbStartY != value) { m_InlayData.dbStartY = value; Changed("StartY"); } }
        }

        public double Width
        {
            get { return m_InlayData.dbWidth; }
            set { if (m_InlayData.dbWidth != value) { m_InlayData.dbWidth = value; Changed("Width"); } }
        }

        public double Height
        {
            get { return m_InlayData.dbHeight; }
            set { if (m_InlayData.dbHeight != value) { m_InlayData.dbHeight = value; Changed("Height"); } }
        }

        /// <summary>_EInlayObjectType: text, logo, limiter or below surface.</summary>
        public int Type
        {
            get { return (int)m_InlayData.eType; }
            set { if ((int)m_InlayData.eType != value) { m_InlayData.eType = (_EInlayObjectType)value; Changed("Type"); } }
        }

        /// <summary>_EInlayObjectDisplayMode</summary>
        public int DisplayMode
        {
            get { return (int)m_InlayData.eMode; }
            set { if ((int)m_InlayData.eMode != value) { m_InlayData.eMode = (_EInlayObjectDisplayMode)value; Changed("DisplayMode"); } }
        }

        /// <summary>_EInlayObjectPrintingMode; below the surface the depth is the move down.</summary>
        public int PrintingMode
        {
            get { return (int)m_InlayData.ePrintingMode; }
            // IsBelowSurface is derived from the printing mode and has no setter of its own, so
            // its notification is raised here, before Changed, to refresh any binding on it.
            set { if ((int)m_InlayData.ePrintingMode != value) { m_InlayData.ePrintingMode = (_EInlayObjectPrintingMode)value; OnPropertyChanged("IsBelowSurface"); Changed("PrintingMode"); } }
        }

        public bool IsBelowSurface
        {
            get { return m_InlayData.ePrintingMode == _EInlayObjectPrintingMode.InlayObjectPrintingMode_BelowSurface; }
        }

        public double DepthPercent
        {
            get { return m_InlayData.dbDepthPercent; }
            set { if (m_InlayData.dbDepthPercent != value) { m_InlayData.dbDepthPercent = value; Changed("DepthPercent"); } }
        }

        /// <summary>_EFlipMode, the orientation of the inlay.</summary>
        public int FlipMode
        {
            get { return (int)m_InlayData.eFlipMode; }
            set { if ((int)m_InlayData.eFlipMode != value) { m_InlayData.eFlipMode = (_EFlipMode)value; Changed("FlipMode"); } }
        }

        /// <summary>_ETextAlignment of the inlay text.</summary>
        public int TextAlignment
        {
            get { return (int)m_TextData.eAlignment; }
            set { if ((int)m_TextData.eAlignment != value) { m_TextData.eAlignment = (_ETextAlignment)value; Changed("TextAlignment"); } }
        }

        public bool AutoPositioning
        {
            get { return m_InlayData.boAutoPositioning != 0; }
            // The struct keeps the flag as an sbyte. The getter treats any nonzero value as true,
            // and the setter compares through the getter, so a stored 2 counts as true and setting
            // true leaves it untouched. Writes store only 1 or 0.
            set { if (AutoPositioning != value) { m_InlayData.boAutoPositioning = (sbyte)(value ? 1 : 0); Changed("AutoPositioning"); } }
        }

        /// <summary>
        /// The selection in the inlay text box, kept so the box restores it when rebound.
        /// </summary>
        public int TextSelectionStart
        {
            get { return m_inTextSelectionStart; }
            // No equality check and no callback: moving the caret only notifies the box.
            set { m_inTextSelectionStart = value; OnPropertyChanged("TextSelectionStart"); }
        }

        public int TextSelectionLength
        {
            get { return m_inTextSelectionLength; }
            set { m_inTextSelectionLength = value; OnPropertyChanged("TextSelectionLength"); }
        }
    }
}
