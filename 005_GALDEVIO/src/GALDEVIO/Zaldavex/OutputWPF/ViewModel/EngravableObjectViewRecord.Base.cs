/*
 * Holds the view-model state of one arranger object, identified by its arranger index, and exposes
 * it to WPF bindings through INotifyPropertyChanged. ReadObjectData pulls the object's type,
 * output, raster and relief parameters, its marking properties and its inlay objects from
 * m_ArrangerVM.ArrangerItf. It wraps the parameters in property objects whose callbacks route
 * edits back through OnParameterChanged, OnCanvasObjectChanged or OnInlayParameterChanged. Several
 * properties (remarks, text, flip, link index, separations) are not cached but re-read from the
 * arranger on every get, and their setters write straight back to it before raising the
 * notification. Inconsistencies are kept in a BindingList that is counted for conflicts and
 * visible entries and trimmed by AcceptInconsistencies.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Basisteil des EngravableObjectViewRecord: Konstruktor, Felder und die Eigenschaften eines
    /// Objektes im Arranger, die die anderen Teile, die Views und der ArrangerVM verwenden.
    /// </summary>
    public partial class EngravableObjectViewRecord : INotifyPropertyChanged
    {
        #region Local variables

        /// <summary>
        /// Owning view model, fixed for the record's lifetime; every read or write of object data
        /// goes through its ArrangerItf, and it is also handed to the arranger as the preview and
        /// inconsistency callback target.
        /// </summary>
        private readonly ArrangerVM m_ArrangerVM;
        /// <summary>
        /// Key of this object in every ArrangerItf call; changing it through ArrangerIdx makes all
        /// later reads and writes address a different arranger object without re-reading the cached
        /// fields.
        /// </summary>
        private uint m_uiArrangerIdx;
        /// <summary>
        /// Position in the view's list, -1 until one is assigned.
        /// </summary>
        private int m_inListIdx = -1;

        /// <summary>
        /// Entries are counted by RestrictionMode and IsVisible below; AcceptInconsistencies
        /// removes every non-conflict entry in place, so bound views see the removals through the
        /// BindingList.
        /// </summary>
        private BindingList<InconsistencyInfoEntry> m_InconsistencyList = new BindingList<InconsistencyInfoEntry>();

        private COutputParameterProperties m_OutputParameter = null;
        private CRasterParameterProperties m_RasterParameter = null;
        private CRelief3DParameterProperties m_Relief3DParameter = null;
        private CInlayObjectParameterProperties[] m_aInlayParameter = null;
        /// <summary>
        /// Cached copy of the marking parameters, filled only for marking objects in
        /// ReadObjectData; each marking setter changes one member and writes the whole struct back
        /// to the arranger.
        /// </summary>
        private CAMInterOpLib._MarkingObjectParamStruct m_MarkObjStruct;

        private string m_strObjectName = string.Empty;
        private string m_strObjectFileNameAndPath = null;
        private string m_strPartNrToolTipDescription = string.Empty;
        private string m_strCustomerName = string.Empty;
        private string m_strCalibrationName = string.Empty;
        private string m_strRemarks = string.Empty;
        private uint m_uiPartNr = 0;
        private double m_dbXMM = 0;
        private double m_dbYMM = 0;
        private double m_dbWidthMM = 0;
        private double m_dbHeightMM = 0;
        private double m_dbResX = 0;
        private double m_dbResY = 0;
        private double m_dbOpenAreaPercent = 0;
        private bool m_boSizeableX = false;
        private bool m_boSizeableY = false;
        /// <summary>
        /// Cleared while ReadObjectData runs so that CheckForInconsistencies returns at once
        /// instead of checking half-read data.
        /// </summary>
        private bool m_boCheckForInconsistenciesAllowed = true;
        /// <summary>
        /// Gate for CalcDepthToPower; while false, depth and auto-calc changes raise no
        /// output-parameter notification.
        /// </summary>
        private bool m_boCalcDepthToPowerAllowed = true;
        private bool m_boIsObjectSelected = false;
        private bool m_boIsInconsistencyListExpanded = false;
        private _EEngravableObjectType m_eObjectType;
        private System.Windows.Media.Imaging.BitmapSource m_ObjectPreview = null;

        // 3D-Ansicht (EngravableObjectViewRecord.Relief3DModel)
        private Model3DGroup m_Relief3DContent = new Model3DGroup();
        /// <summary>
        /// Material colours and tessellation settings used by the 3D relief view.
        /// </summary>
        private Color colMatColor = Colors.Gray;
        private Color colMatColorBG = Colors.DimGray;
        private Color colMatColorUC = Colors.DarkGray;
        /// <summary>
        /// Number of sides for round shapes in the 3D view; GetHalfPointsX and GetHalfPointsY
        /// derive their point counts from it.
        /// </summary>
        private int m_inNrOfSides = 32;
        private double m_dbLastScaleFactor = 1.0;

        #endregion

        #region Construction

        /// <summary>
        /// Ein Objekt des Arrangers mit seinem Arranger-Index.
        /// </summary>
        public EngravableObjectViewRecord(ArrangerVM u_ArrangerVM, uint u_uiArrangerIdx)
        {
            // The view model and index must be set before ReadObjectData, since every arranger
            // call inside it uses both.
            m_ArrangerVM = u_ArrangerVM;
            m_uiArrangerIdx = u_uiArrangerIdx;
            // The record is fully populated from the arranger at construction; an exception from
            // the arranger propagates out of the constructor.
            ReadObjectData();
        }

        #endregion

        #region Object data

        /// <summary>
        /// Method rather than property, so bindings do not pick up the owning view model.
        /// </summary>
        public ArrangerVM GetArrangerVM()
        {
            return m_ArrangerVM;
        }

        public uint ArrangerIdx
        {
            get { return m_uiArrangerIdx; }
            set
            {
                // The equality check keeps repeated assignments of the same index from raising
                // notifications.
                if (m_uiArrangerIdx != value)
                {
                    m_uiArrangerIdx = value;
                    OnPropertyChanged("ArrangerIdx");
                }
            }
        }

        public int ListIdx
        {
            get { return m_inListIdx; }
            set
            {
                // Same pattern as ArrangerIdx: notify only on a real change.
                if (m_inListIdx != value)
                {
                    m_inListIdx = value;
                    OnPropertyChanged("ListIdx");
                }
            }
        }

        /// <summary>
        /// Liest Typ, Parameter und Masse des Objektes aus dem Arranger.
        /// </summary>
        public void ReadObjectData()
        {
            // Any CheckForInconsistencies call made while the data is read returns at once; the
            // finally block restores the flag even when an arranger call throws.
            m_boCheckForInconsistenciesAllowed = false;
            try
            {
                // The type is read first because IsMarkingObject below depends on m_eObjectType.
                m_ArrangerVM.ArrangerItf.GetObjectType(m_uiArrangerIdx, out m_eObjectType);
                _SimpleOutputParameterStruct outputParam = new _SimpleOutputParameterStruct();
                _SimpleRasterParameterStruct rasterParam = new _SimpleRasterParameterStruct();
                _SimpleRelief3DParameterStruct relief3DParam = new _SimpleRelief3DParameterStruct();
                // Customer and calibration names are filled by reference directly into the backing
                // fields; the three structs come back as plain copies that are then wrapped.
                m_ArrangerVM.ArrangerItf.GetObjectDetails(m_uiArrangerIdx, ref outputParam, ref rasterParam, ref relief3DParam, ref m_strCustomerName, ref m_strCalibrationName);
                // Output and raster wrappers get a callback that always calls
                // OnParameterChanged(true, false), i.e. writes the parameters to the arranger
                // without forcing a new preview.
                m_OutputParameter = new COutputParameterProperties(this, outputParam, () => { OnParameterChanged(true, false); });
                m_RasterParameter = new CRasterParameterProperties(this, rasterParam, () => { OnParameterChanged(true, false); });
                // The relief wrapper gets both handlers as method groups: parameter changes go
                // through OnParameterChanged, canvas-related changes through
                // OnCanvasObjectChanged, which calls UpdateObjectParams(false, false).
                m_Relief3DParameter = new CRelief3DParameterProperties(this, relief3DParam, OnParameterChanged, OnCanvasObjectChanged);
                // For any other object type m_MarkObjStruct keeps whatever value it already held,
                // so MarkingObj_PrintSeqPosMax reads from that struct as it stands.
                if (IsMarkingObject)
                {
                    m_ArrangerVM.ArrangerItf.GetMarkingPropertiesFromObject(m_uiArrangerIdx, out m_MarkObjStruct);
                }
                // Inlay objects are rebuilt afresh on each read, replacing the previous wrapper
                // array.
                ReadInlayParameter();
                UpdateObjectParams(true, false);
            }
            finally
            {
                m_boCheckForInconsistenciesAllowed = true;
            }
            // These notifications run only after a successful read; if an arranger call throws,
            // the exception leaves the method before them.
            OnPropertyChanged("GetOutputParameter");
            OnPropertyChanged("GetRasterParameter");
            OnPropertyChanged("GetRelief3DParameter");
        }

        public string ObjectName
        {
            get { return m_strObjectName; }
        }

        public string ObjectFileNameAndPath
        {
            get { return m_strObjectFileNameAndPath; }
        }

        public string CustomerName
        {
            get { return m_strCustomerName; }
        }

        public string CalibrationName
        {
            get { return m_strCalibrationName; }
        }

        public double X { get { return m_dbXMM; } }
        public double Y { get { return m_dbYMM; } }
        public double Width { get { return m_dbWidthMM; } }
        public double Height { get { return m_dbHeightMM; } }
        public double ResX { get { return m_dbResX; } }
        public double ResY { get { return m_dbResY; } }
        public double OpenAreaPercent { get { return m_dbOpenAreaPercent; } }
        public bool SizeableX { get { return m_boSizeableX; } }
        public bool SizeableY { get { return m_boSizeableY; } }
        public string PartNrToolTipDescription { get { return m_strPartNrToolTipDescription; } }
        public uint PartNrForGUI { get { return m_uiPartNr; } }

        /// <summary>
        /// Rendered size of the object's view, set through the two setter-only properties below and
        /// used as the preview pixel size in UpdateObjectOverview.
        /// </summary>
        public double ObjectActualWidth { get; private set; }
        public double ObjectActualHeight { get; private set; }

        public double SetObjectActualWidthOnlyWithoutZoom
        {
            // Setter-only property: stores the value and notifies ObjectActualWidth, so bindings
            // can push a size into the record.
            set { ObjectActualWidth = value; OnPropertyChanged("ObjectActualWidth"); }
        }

        public double SetObjectActualHeightOnlyWithoutZoom
        {
            set { ObjectActualHeight = value; OnPropertyChanged("ObjectActualHeight"); }
        }

        public string Remarks
        {
            // Not cached: each get re-reads the remarks from the arranger into m_strRemarks, so
            // text changed through the arranger shows up on the next read.
            get
            {
                m_ArrangerVM.ArrangerItf.GetRemarks(m_uiArrangerIdx, out m_strRemarks);
                return m_strRemarks;
            }
            set
            {
                m_strRemarks = value;
                // The field is set before the arranger call; RemarksAvailable is notified too
                // because its value derives from Remarks.
                m_ArrangerVM.ArrangerItf.SetRemarks(m_uiArrangerIdx, value);
                OnPropertyChanged("Remarks");
                OnPropertyChanged("RemarksAvailable");
            }
        }

        public bool RemarksAvailable
        {
            // Goes through the Remarks getter, so each evaluation queries the arranger; null and
            // empty both count as no remarks.
            get { return !string.IsNullOrEmpty(Remarks); }
        }

        /// <summary>
        /// Objekte, die nur im Arranger stehen (z.B. Fuellobjekte), werden nicht in der Liste gezeigt.
        /// </summary>
        public bool IsVisibleInList { get; set; } = true;

        /// <summary>
        /// The type checks compare m_eObjectType as read by ReadObjectData.
        /// </summary>
        public bool IsTextObject
        {
            get { return m_eObjectType == _EEngravableObjectType.EngravableObjectType_Text; }
        }

        public bool IsMarkingObject
        {
            get { return m_eObjectType == _EEngravableObjectType.EngravableObjectType_Mark; }
        }

        public bool IsTemplateObject
        {
            get { return m_eObjectType == _EEngravableObjectType.EngravableObjectType_Template; }
        }

        public bool IsFileObject
        {
            // Any type other than text, marking or template counts as a file object.
            get { return !IsTextObject && !IsMarkingObject && !IsTemplateObject; }
        }

        public bool IsObjectSelected
        {
            get { return m_boIsObjectSelected; }
            set
            {
                if (m_boIsObjectSelected != value)
                {
                    m_boIsObjectSelected = value;
                    OnPropertyChanged("IsObjectSelected");
                }
            }
        }

        /// <summary>
        /// Raises the notification without changing the value, for when the selection state has to
        /// be re-read by views.
        /// </summary>
        public void OnObjectSelectionChanged()
        {
            OnPropertyChanged("IsObjectSelected");
        }

        public bool IsDuringManipulation { get; set; }

        public bool IsDuringObjectPreviewRendering { get; set; }

        /// <summary>
        /// Das Objekt wird vor der Ausgabe gerastert (Vorverarbeitung Rasterize oder Rasterize_DotGenerate).
        /// </summary>
        public bool IsRasterizing
        {
            get
            {
                // False while m_OutputParameter is null; otherwise true for either of the two
                // rasterizing preprocessing modes.
                return (m_OutputParameter != null) &&
                    ((m_OutputParameter.GetParameter().eProductionPreProcessing == _EProductionPreProcessing.ProductionPreProcessing_Rasterize) ||
                     (m_OutputParameter.GetParameter().eProductionPreProcessing == _EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate));
            }
        }

        public System.Windows.Media.Imaging.BitmapSource ObjectPreview
        {
            get { return m_ObjectPreview; }
            // Assignment always notifies, even for the same bitmap.
            set { m_ObjectPreview = value; OnPropertyChanged("ObjectPreview"); }
        }

        public bool ObjectPreviewBitmapValid { get; set; }

        public bool ObjectPreviewBitmapInsideException { get; set; }

        /// <summary>
        /// Laesst vom Arranger die Objektvorschau neu berechnen; PreviewFinished kommt ueber IArrangerPreviewCB.
        /// </summary>
        public void UpdateObjectOverview(bool u_boShowAnimation, bool u_boForceUpdate)
        {
            // The flag is set before the arranger call.
            IsDuringObjectPreviewRendering = true;
            // Pixel sizes are clamped to at least 1 and truncated by the cast, e.g. an unlaid-out
            // width of 0 becomes 1 and 120.7 becomes 120; the millimetre size and m_ArrangerVM as
            // callback go along, and the force flag becomes 1 or 0.
            m_ArrangerVM.ArrangerItf.UpdateObjectOverview(m_uiArrangerIdx, (int)Math.Max(ObjectActualWidth, 1), (int)Math.Max(ObjectActualHeight, 1),
                m_dbWidthMM, m_dbHeightMM, Convert.ToSByte(u_boForceUpdate), m_ArrangerVM);
        }

        #endregion

        #region Parameters

        /// <summary>
        /// The three parameter wrappers are replaced wholesale by ReadObjectData; their setters
        /// allow a bound view to swap a wrapper and always notify.
        /// </summary>
        public COutputParameterProperties GetOutputParameter
        {
            get { return m_OutputParameter; }
            set { m_OutputParameter = value; OnPropertyChanged("GetOutputParameter"); }
        }

        public CRasterParameterProperties GetRasterParameter
        {
            get { return m_RasterParameter; }
            set { m_RasterParameter = value; OnPropertyChanged("GetRasterParameter"); }
        }

        public CRelief3DParameterProperties GetRelief3DParameter
        {
            get { return m_Relief3DParameter; }
            set { m_Relief3DParameter = value; OnPropertyChanged("GetRelief3DParameter"); }
        }

        public CInlayObjectParameterProperties[] InlayParameter
        {
            get { return m_aInlayParameter; }
        }

        public bool IsInlayObjectAvailable
        {
            // True only when the array exists and at least one inlay reports IsValidObject; an
            // empty array gives false.
            get { return (m_aInlayParameter != null) && m_aInlayParameter.Any(inlay => inlay.IsValidObject); }
        }

        /// <summary>
        /// Liest die Inlay-Objekte (bis zur Hoechstzahl des Jobs) des Objektes aus dem Arranger.
        /// </summary>
        private void ReadInlayParameter()
        {
            // The array length follows the job's maximum, e.g. 3 yields slots 0..2 even if some of
            // them hold no valid inlay; a maximum of 0 gives an empty array.
            uint uiMaxNrOfInlayObjects = m_ArrangerVM.GetMaxNrOfInlayObjects();
            m_aInlayParameter = new CInlayObjectParameterProperties[uiMaxNrOfInlayObjects];
            for (uint uiInlayIndex = 0; uiInlayIndex < uiMaxNrOfInlayObjects; ++uiInlayIndex)
            {
                _StructTextParams inlayTextParams;
                _StructLogFont logFont;
                _StructInlayObjectParams inlayObjectParams;
                m_ArrangerVM.ArrangerItf.GetInlayPropertiesFromObject(m_uiArrangerIdx, uiInlayIndex, out inlayTextParams, out logFont, out inlayObjectParams);
                // Copied into a per-iteration local because a for loop variable is shared by all
                // iterations, so a lambda capturing uiInlayIndex would see the final value instead
                // of its own index.
                int inInlayIdx = (int)uiInlayIndex;
                // Each wrapper's change callback writes just its own slot back through
                // OnInlayParameterChanged.
                m_aInlayParameter[uiInlayIndex] = new CInlayObjectParameterProperties(this, inlayObjectParams, inlayTextParams, () => { OnInlayParameterChanged(inInlayIdx); });
            }
            OnPropertyChanged("InlayParameter");
            OnPropertyChanged("IsInlayObjectAvailable");
        }

        /// <summary>
        /// Called from the parameter wrappers: the current parameters go to the arranger first, and
        /// only when forced is a new preview requested, with animation and a forced update.
        /// </summary>
        private void OnParameterChanged(bool u_boSetToJobOption = true, bool u_boForceUpdateOverview = false)
        {
            SetParameterOnlyToArranger();
            if (u_boForceUpdateOverview)
            {
                UpdateObjectOverview(true, true);
            }
            // Notifies only the relief parameter, even when the change came from the output or
            // raster wrapper.
            OnPropertyChanged("GetRelief3DParameter");
        }

        private void OnCanvasObjectChanged()
        {
            // Re-evaluates the object's parameters without the first flag that ReadObjectData
            // passes as true.
            UpdateObjectParams(false, false);
        }

        /// <summary>
        /// Die Ansichten der Parameter lesen neu; mit u_boReadFromArranger werden die Daten vorher neu aus dem Arranger gelesen.
        /// </summary>
        private void InvalidateOutputParameter(bool u_boReadFromArranger)
        {
            // When reading from the arranger, ReadObjectData already raises all three parameter
            // notifications; the one below follows in both cases.
            if (u_boReadFromArranger)
            {
                ReadObjectData();
            }
            OnPropertyChanged("GetOutputParameter");
        }

        private void InvalidateRasterParameter(bool u_boReadFromArranger)
        {
            if (u_boReadFromArranger)
            {
                ReadObjectData();
            }
            OnPropertyChanged("GetRasterParameter");
        }

        private void InvalidateRelief3DParameter(bool u_boReadFromArranger)
        {
            if (u_boReadFromArranger)
            {
                ReadObjectData();
            }
            OnPropertyChanged("GetRelief3DParameter");
        }

        /// <summary>
        /// Die Inlay-Objekte werden neu aus dem Arranger gelesen (z.B. nach automatischer Positionierung).
        /// </summary>
        public void InvalidateInlayParameter()
        {
            // Re-reads all inlays, which replaces the wrapper array and notifies InlayParameter
            // and IsInlayObjectAvailable.
            ReadInlayParameter();
        }

        /// <summary>
        /// Raises all parameter notifications, including the current inlay, without reading
        /// anything from the arranger.
        /// </summary>
        private void UpdateAllParameter()
        {
            OnPropertyChanged("GetOutputParameter");
            OnPropertyChanged("GetRasterParameter");
            OnPropertyChanged("GetRelief3DParameter");
            OnPropertyChanged("InlayParameter");
            OnPropertyChanged("GetCurrentInlayParameter");
        }

        /// <summary>
        /// Change handlers for single parameters: most only ask the views to re-read a wrapper,
        /// material changes go through GetMaterialCurve, depth and auto-calc through
        /// CalcDepthToPower.
        /// </summary>
        public void OnCircumferenceChanged(bool u_boDefaultBehavior = true) { OnPropertyChanged("GetOutputParameter"); }
        public void OnUndercutCurveChanged(bool u_boDefaultBehavior = true) { OnPropertyChanged("GetRelief3DParameter"); }
        public void OnMaterialCurveChanged(bool u_boDefaultBehavior = true) { GetMaterialCurve(); }
        private void OnPrintMediumChanged(bool u_boDefaultBehavior = true) { OnPropertyChanged("GetOutputParameter"); }
        private void OnOrientationChanged(bool u_boDefaultBehavior = true) { OnPropertyChanged("GetOutputParameter"); }
        private void OnMaterialChanged(bool u_boDefaultBehavior = true) { GetMaterialCurve(); }
        private void OnSpeedChanged(bool u_boDefaultBehavior = true) { OnPropertyChanged("GetOutputParameter"); }
        private void OnRasterModeChanged(bool u_boDefaultBehavior = true) { OnPropertyChanged("GetRasterParameter"); }
        private void OnRasterLinesChanged(bool u_boDefaultBehavior = true) { OnPropertyChanged("GetRasterParameter"); }
        private void OnRasterResChanged(bool u_boDefaultBehavior = true) { OnPropertyChanged("GetRasterParameter"); }
        private void OnEngravingDepthChanged(bool u_boDefaultBehavior = true) { CalcDepthToPower(); }
        public void OnUseAutoCalc(bool u_boDefaultBehavior = true) { CalcDepthToPower(); }
        private void SetSpeedRange(bool u_boDefaultBehavior = true) { OnPropertyChanged("GetOutputParameter"); }
        /// <summary>
        /// Gibt das geaenderte Inlay-Objekt (mit seiner Schrift aus dem Arranger) an den Arranger.
        /// </summary>
        private void OnInlayParameterChanged(int u_inInlayIdx)
        {
            // Out-of-range indices and a missing array are ignored, but InlayParameter is still
            // notified.
            if ((m_aInlayParameter != null) && (u_inInlayIdx >= 0) && (u_inInlayIdx < m_aInlayParameter.Length))
            {
                _StructTextParams inlayTextParams;
                _StructLogFont logFont;
                _StructInlayObjectParams inlayObjectParams;
                // Only the font is used from this read; the text and inlay parameters read here
                // are replaced by the wrapper's values in the write below, so the arranger keeps
                // its font.
                m_ArrangerVM.ArrangerItf.GetInlayPropertiesFromObject(m_uiArrangerIdx, (uint)u_inInlayIdx, out inlayTextParams, out logFont, out inlayObjectParams);
                m_ArrangerVM.ArrangerItf.SetInlayPropertiesToObject(m_uiArrangerIdx, (uint)u_inInlayIdx, m_aInlayParameter[u_inInlayIdx].GetTextParameter(), logFont, m_aInlayParameter[u_inInlayIdx].GetParameter(), 0);
            }
            OnPropertyChanged("InlayParameter");
        }
        /// <summary>
        /// Only refreshes the views; the parameter is not used for anything else.
        /// </summary>
        private void OnInlayAutoPositioningChanged(bool u_boUpdate) { OnPropertyChanged("InlayParameter"); }

        /// <summary>
        /// Die kombinierte Ausgabe (zylindrisch und spiral) gibt es nur fuer nicht gerasterte Objekte.
        /// </summary>
        public bool IsCombinedAllowed
        {
            // False before the output parameters are read and for both rasterizing modes.
            get { return (m_OutputParameter != null) && !IsRasterizing; }
        }

        /// <summary>
        /// Die Leistung wird aus der Gravurtiefe neu berechnet (im Ausgabemodul).
        /// </summary>
        private void CalcDepthToPower()
        {
            // The check runs before the notification, so a cleared flag silences depth and
            // auto-calc changes completely.
            if (!m_boCalcDepthToPowerAllowed)
            {
                return;
            }
            OnPropertyChanged("GetOutputParameter");
        }

        private void GetMaterialCurve()
        {
            // MaxEngravingDepth is notified with the output parameters, since a material change
            // can change the depth limit.
            OnPropertyChanged("GetOutputParameter");
            OnPropertyChanged("MaxEngravingDepth");
        }

        public double MaxEngravingDepth { get; set; }

        public void CheckForApproved()
        {
            OnPropertyChanged("GetOutputParameter");
        }

        #endregion

        #region Inconsistencies

        public BindingList<InconsistencyInfoEntry> InconsistencyList
        {
            get { return m_InconsistencyList; }
        }

        public int GetNrOfConflicts
        {
            // Counts only entries with the conflict restriction mode; HasConflicts is true as soon
            // as one exists.
            get { return m_InconsistencyList.Count(entry => entry.RestrictionMode == _ERestrictionMode.RestrictionMode_Conflict); }
        }

        public int GetNrOfVisibleInconsistencies
        {
            // Counts entries flagged visible, independent of their restriction mode.
            get { return m_InconsistencyList.Count(entry => entry.IsVisible); }
        }

        public bool HasConflicts
        {
            get { return GetNrOfConflicts > 0; }
        }

        public bool ObjectDataInconsistent
        {
            // True for any entry at all, warnings included, not only conflicts.
            get { return m_InconsistencyList.Count > 0; }
        }

        public bool IsInconsistencyListExpanded
        {
            get { return m_boIsInconsistencyListExpanded; }
            set { m_boIsInconsistencyListExpanded = value; OnPropertyChanged("IsInconsistencyListExpanded"); }
        }

        public void OnObjectDataInconsistentPropertiesChanged()
        {
            // Raises every derived inconsistency property at once; GetNrOfVisibleInconsistencies
            // is not part of this group.
            OnPropertyChanged("InconsistencyList");
            OnPropertyChanged("ObjectDataInconsistent");
            OnPropertyChanged("GetNrOfConflicts");
            OnPropertyChanged("HasConflicts");
        }

        /// <summary>
        /// Der Benutzer akzeptiert alle Warnungen des Objektes.
        /// </summary>
        public void AcceptInconsistencies()
        {
            // Walking backwards keeps the indices of unvisited entries stable during RemoveAt,
            // e.g. [warning, conflict, warning] removes index 2 then 0 and leaves only the
            // conflict.
            for (int i = m_InconsistencyList.Count - 1; i >= 0; --i)
            {
                if (m_InconsistencyList[i].RestrictionMode != _ERestrictionMode.RestrictionMode_Conflict)
                {
                    m_InconsistencyList.RemoveAt(i);
                }
            }
            OnObjectDataInconsistentPropertiesChanged();
        }

        #endregion

        #region 3D view

        /// <summary>
        /// Display settings of the 3D relief view with their defaults.
        /// </summary>
        public bool UseAngle99Percents { get; set; }
        public double DotSizeMin3D { get; set; } = 10;
        public double DotSizeMax3D { get; set; } = 90;
        public double Size3D { get; set; } = 100;
        public int Quality3D { get; set; } = 2;
        public bool ShowUndercut3D { get; set; } = true;

        public Model3DGroup Relief3DContent
        {
            get { return m_Relief3DContent; }
        }

        /// <summary>
        /// Flankenwinkel (Grad) eines Punktes der Tiefe u_dbDepth, dessen Flanke von u_dbTopSize auf u_dbSize waechst.
        /// </summary>
        public double GetFlexoAngleFromSize(double u_dbDepth, double u_dbTopSize, double u_dbSize)
        {
            // Zero or negative depth gives a vertical flank of 90 degrees.
            if (u_dbDepth <= 0)
            {
                return 90.0;
            }
            // Half the growth in size is the horizontal run of one flank, e.g. depth 0.1, top
            // 0.05, size 0.25 gives a run of 0.1 and atan2(0.1, 0.1) = 45 degrees; a size at or
            // below the top size clamps the run to 0 and yields 90.
            return Math.Atan2(u_dbDepth, Math.Max((u_dbSize - u_dbTopSize) / 2.0, 0.0)) * 180.0 / Math.PI;
        }

        private int GetHalfPointsX()
        {
            // A quarter of the side count, e.g. 32 sides give 8 points; fewer than 4 sides would
            // give 0 and are clamped to 1.
            return Math.Max(m_inNrOfSides / 4, 1);
        }

        private int GetHalfPointsY()
        {
            return Math.Max(m_inNrOfSides / 4, 1);
        }

        #endregion
    
        #region Link, text, marking and separation data

        /// <summary>
        /// Index into m_aSeparationInfos of the arranger's current screen, -1 until a matching one
        /// is found.
        /// </summary>
        private int m_inSelectedSeparation = -1;
        private ObservableCollection<SeparationInfo> m_aSeparationInfos = new ObservableCollection<SeparationInfo>();

        private int LinkObjIndex
        {
            get
            {
                int inLinkObjIndex = -1;
                // The arranger's out value replaces the -1; -1 means no link, as the IsBinded
                // properties below assume.
                m_ArrangerVM.ArrangerItf.GetLinkObjIndex(m_uiArrangerIdx, out inLinkObjIndex);
                return inLinkObjIndex;
            }
        }

        /// <summary>
        /// Verknuepft das Objekt mit dem Objekt des Arranger-Index (-1 hebt die Verknuepfung auf):
        /// Markierungen ueber ihre Markierungsparameter, alle anderen ueber den Link-Index des Arrangers.
        /// </summary>
        public void SetBindingIndex(int u_inArrangerIdx)
        {
            // Marking objects keep their binding in the marking struct, so the whole struct is
            // written back and the other objects are informed; other types use the arranger's link
            // index.
            if (IsMarkingObject)
            {
                m_MarkObjStruct.inBindingIndex = u_inArrangerIdx;
                m_ArrangerVM.ArrangerItf.SetMarkingPropertiesToObject(m_uiArrangerIdx, m_MarkObjStruct);
                InformAllBindingObjectsOfMarkingObject();
            }
            else
            {
                m_ArrangerVM.ArrangerItf.SetLinkObjIndex(m_uiArrangerIdx, u_inArrangerIdx);
            }
            // All three bound flags are notified whatever the object type, since only one of them
            // can be true.
            OnPropertyChanged("FileObj_IsBinded");
            OnPropertyChanged("TextObj_IsBinded");
            OnPropertyChanged("MarkingObj_IsBinded");
        }

        /// <summary>
        /// Each type-specific binding index is -1 for the other types, so only the flag of the
        /// object's own type can report a binding.
        /// </summary>
        public int FileObj_BindingIndex { get { return IsFileObject ? LinkObjIndex : -1; } }
        public int FileObj_GetBindingIndex { get { return FileObj_BindingIndex; } }
        public bool FileObj_IsBinded { get { return FileObj_BindingIndex != -1; } }
        public int TextObj_BindingIndex { get { return IsTextObject ? LinkObjIndex : -1; } }
        public int TextObj_GetBindingIndex { get { return TextObj_BindingIndex; } }
        public bool TextObj_IsBinded { get { return TextObj_BindingIndex != -1; } }
        public int MarkingObj_GetBindingIndex { get { return IsMarkingObject ? m_MarkObjStruct.inBindingIndex : -1; } }
        public bool MarkingObj_IsBinded { get { return MarkingObj_GetBindingIndex != -1; } }
        /// <summary>
        /// The register-mark flag is stored as a number in the struct and converted to bool here;
        /// non-marking objects always give false.
        /// </summary>
        public bool MarkingObj_IsRegisterMark { get { return IsMarkingObject && Convert.ToBoolean(m_MarkObjStruct.boAdditionalRegisterMark); } }
        public int MarkingObj_PrintSeqPosMax { get { return m_MarkObjStruct.inNrOfScreens; } }

        public int MarkingObj_Type
        {
            get { return (int)m_MarkObjStruct.eMarkingType; }
            set
            {
                // The int from the view is cast to the marking type enum without a range check and
                // written to the arranger immediately.
                m_MarkObjStruct.eMarkingType = (_EEngravableMarkingType)value;
                m_ArrangerVM.ArrangerItf.SetMarkingPropertiesToObject(m_uiArrangerIdx, m_MarkObjStruct);
                OnPropertyChanged("MarkingObj_Type");
            }
        }

        public int MarkingObj_PrintSeqPos
        {
            get { return m_MarkObjStruct.inSeqNumber; }
            set
            {
                // Sequence position is written through unchecked; MarkingObj_PrintSeqPosMax
                // supplies the upper bound for the views.
                m_MarkObjStruct.inSeqNumber = value;
                m_ArrangerVM.ArrangerItf.SetMarkingPropertiesToObject(m_uiArrangerIdx, m_MarkObjStruct);
                OnPropertyChanged("MarkingObj_PrintSeqPos");
            }
        }

        public string MarkingObj_InlayText
        {
            get { return m_MarkObjStruct.bstrInlayText; }
            set
            {
                m_MarkObjStruct.bstrInlayText = value;
                m_ArrangerVM.ArrangerItf.SetMarkingPropertiesToObject(m_uiArrangerIdx, m_MarkObjStruct);
                OnPropertyChanged("MarkingObj_InlayText");
            }
        }

        /// <summary>
        /// Text and flip of a text object are the arranger's: each change is written back with the
        /// object's other text properties (alignment, font) unchanged.
        /// </summary>
        public string TextObj_Text
        {
            get
            {
                // Not cached: each get queries the arranger for the full text properties and
                // returns only the text.
                _StructTextParams textParams;
                _StructLogFont logicalFont;
                _EFlipMode eFlipMode;
                m_ArrangerVM.ArrangerItf.GetTextPropertiesFromObject(m_uiArrangerIdx, out textParams, out logicalFont, out eFlipMode);
                return textParams.bstrText;
            }
            set
            {
                _StructTextParams textParams;
                _StructLogFont logicalFont;
                _EFlipMode eFlipMode;
                // Read-modify-write: the current properties are fetched first so the font and flip
                // mode go back unchanged with the new text.
                m_ArrangerVM.ArrangerItf.GetTextPropertiesFromObject(m_uiArrangerIdx, out textParams, out logicalFont, out eFlipMode);
                textParams.bstrText = value;
                m_ArrangerVM.ArrangerItf.SetTextPropertiesToObject(m_uiArrangerIdx, textParams, logicalFont, eFlipMode);
                OnPropertyChanged("TextObj_Text");
            }
        }

        /// <summary>
        /// The horizontal flip is the X bit of the text's flip mode; a Y flip is kept.
        /// </summary>
        public bool TextObj_Flip
        {
            get
            {
                _StructTextParams textParams;
                _StructLogFont logicalFont;
                _EFlipMode eFlipMode;
                m_ArrangerVM.ArrangerItf.GetTextPropertiesFromObject(m_uiArrangerIdx, out textParams, out logicalFont, out eFlipMode);
                // Tests only the X bit, e.g. X and Y both set still reports true.
                return (eFlipMode & _EFlipMode.FlipMode_X) != 0;
            }
            set
            {
                _StructTextParams textParams;
                _StructLogFont logicalFont;
                _EFlipMode eFlipMode;
                m_ArrangerVM.ArrangerItf.GetTextPropertiesFromObject(m_uiArrangerIdx, out textParams, out logicalFont, out eFlipMode);
                // Sets or clears only the X bit, e.g. X|Y with false becomes Y, and Y with true
                // becomes X|Y.
                eFlipMode = value ? (eFlipMode | _EFlipMode.FlipMode_X) : (eFlipMode & ~_EFlipMode.FlipMode_X);
                m_ArrangerVM.ArrangerItf.SetTextPropertiesToObject(m_uiArrangerIdx, textParams, logicalFont, eFlipMode);
                OnPropertyChanged("TextObj_Flip");
            }
        }

        public int TextObj_TextSelectionStart { get; set; }
        public int TextObj_TextSelectionLength { get; set; }

        public bool HasFontConflicts()
        {
            // True when any entry carries a font or inlay font conflict info, whatever its
            // restriction mode.
            return m_InconsistencyList.Any(entry => (entry.ConflictInfo == _EConflictInfo.ConflictInfo_Font) || (entry.ConflictInfo == _EConflictInfo.ConflictInfo_InlayFont));
        }

        public bool IsOutputModeInvers()
        {
            // Relies on the order of the output mode enum: every mode whose value lies between
            // ZylindrischInvers and CombinedInvers, inclusive, counts as inverse; false before the
            // output parameters are read.
            return (m_OutputParameter != null) && (m_OutputParameter.GetParameter().eOutputMode >= _EOutputMode.OutputMode_ZylindrischInvers) && (m_OutputParameter.GetParameter().eOutputMode <= _EOutputMode.OutputMode_CombinedInvers);
        }

        public bool ExceptFromMerge { get; set; }

        public bool MaxSpeedLowerThanMinSpeed { get; set; }

        public double OutputResX
        {
            // Same backing value as ResX.
            get { return m_dbResX; }
        }

        /// <summary>
        /// Liest die Separationen (Farbauszuege) der Datei aus dem Arranger.
        /// </summary>
        public ObservableCollection<SeparationInfo> AllSeparationInfos
        {
            get
            {
                // Parallel arrays, one entry per screen, indexed together in the loop below.
                sbyte boSeparationsAvailable;
                ushort usNrOfScreens, usCurrentScreenNr;
                uint[] auiScreenNrs, auiNrOfShades, auiModelNrs, auiPrintSequenceNrs, auiBaseColors;
                string[] astrScreenNames;
                m_ArrangerVM.ArrangerItf.GetFilePropertiesFromObject(m_uiArrangerIdx, out boSeparationsAvailable, out usNrOfScreens, out usCurrentScreenNr,
                    out auiScreenNrs, out auiNrOfShades, out auiModelNrs, out auiPrintSequenceNrs, out astrScreenNames, out auiBaseColors);
                // Each get builds a new collection from the arranger, so views bound to the old
                // instance keep the old one.
                m_aSeparationInfos = new ObservableCollection<SeparationInfo>();
                // With no separations available the bound is 0 and the collection stays empty;
                // otherwise one entry per screen.
                for (int i = 0; i < (Convert.ToBoolean(boSeparationsAvailable) ? usNrOfScreens : 0); ++i)
                {
                    m_aSeparationInfos.Add(new SeparationInfo());
                    m_aSeparationInfos[i].NrOfScreens = usNrOfScreens;
                    m_aSeparationInfos[i].ScreenNr = (int)auiScreenNrs[i];
                    m_aSeparationInfos[i].NrOfShades = (int)auiNrOfShades[i];
                    m_aSeparationInfos[i].ModelNr = auiModelNrs[i];
                    m_aSeparationInfos[i].PrintSequenceNr = auiPrintSequenceNrs[i];
                    m_aSeparationInfos[i].ScreenName = astrScreenNames[i];
                    // The base colour becomes six hex digits, e.g. 255 gives 0000FF.
                    m_aSeparationInfos[i].BaseColor = auiBaseColors[i].ToString("X6");
                    // Marks the entry of the arranger's current screen; if no screen number
                    // matches, the previous selection index is kept.
                    if (auiScreenNrs[i] == usCurrentScreenNr)
                    {
                        m_inSelectedSeparation = i;
                    }
                }
                return m_aSeparationInfos;
            }
        }

        public bool SeparationsAvailable
        {
            // Each read rebuilds the separation list from the arranger; assigning any value only
            // raises the notification.
            get { return AllSeparationInfos.Count > 0; }
            set { OnPropertyChanged("SeparationsAvailable"); }
        }

        public int SelectedSeparation
        {
            get { return m_inSelectedSeparation; }
        }

        public SeparationInfo SelectedSeparationInfo
        {
            // Null when nothing is selected or the index lies outside the last built list.
            get { return ((m_inSelectedSeparation >= 0) && (m_inSelectedSeparation < m_aSeparationInfos.Count)) ? m_aSeparationInfos[m_inSelectedSeparation] : null; }
        }

        /// <summary>
        /// Waehlt die Separation fuer das Objekt und den Arranger.
        /// </summary>
        public void SetSeparationToObjectAndArranger(int u_inSeparation)
        {
            // Rebuilding the list first checks the requested index against the arranger's current
            // separations; an out-of-range index changes nothing.
            ObservableCollection<SeparationInfo> separations = AllSeparationInfos;
            if ((u_inSeparation < 0) || (u_inSeparation >= separations.Count))
            {
                return;
            }
            m_inSelectedSeparation = u_inSeparation;
            // Screen and model number of the chosen entry are narrowed to ushort for the arranger
            // call.
            m_ArrangerVM.ArrangerItf.SetPackage_Screen_ModelNrOfObject(m_uiArrangerIdx, 0, (ushort)separations[u_inSeparation].ScreenNr, (ushort)separations[u_inSeparation].ModelNr);
            // The object's data is re-read after the screen change so the parameter wrappers match
            // the new separation.
            ReadObjectData();
            OnPropertyChanged("SelectedSeparation");
        }

        /// <summary>
        /// Nummer (ab 1) des Inlay-Objektes, das die Inlay-Seite zeigt.
        /// </summary>
        public int CurrentInlayObjNr
        {
            // One-based: 1 maps to m_aInlayParameter[0]; the owning view model is told of each
            // real change.
            get { return m_inCurrentInlayObjNr; }
            set
            {
                if (m_inCurrentInlayObjNr != value)
                {
                    m_inCurrentInlayObjNr = value;
                    OnPropertyChanged("CurrentInlayObjNr");
                    OnPropertyChanged("GetCurrentInlayParameter");
                    m_ArrangerVM.OnCurrentInlayParameterChanged();
                }
            }
        }
        private int m_inCurrentInlayObjNr = 1;

        public CInlayObjectParameterProperties GetCurrentInlayParameter
        {
            // With three inlays, numbers 1..3 are valid; 0 or 4 yield null.
            get { return ((m_aInlayParameter != null) && (CurrentInlayObjNr >= 1) && (CurrentInlayObjNr <= m_aInlayParameter.Length)) ? m_aInlayParameter[CurrentInlayObjNr - 1] : null; }
            set
            {
                if ((m_aInlayParameter != null) && (CurrentInlayObjNr >= 1) && (CurrentInlayObjNr <= m_aInlayParameter.Length))
                {
                    // Replaces the wrapper in the slot; an out-of-range number is ignored without
                    // notification.
                    m_aInlayParameter[CurrentInlayObjNr - 1] = value;
                    OnPropertyChanged("GetCurrentInlayParameter");
                }
            }
        }

        public void ValidateInlayParameter()
        {
            // Only asks the views to re-read; nothing is fetched from the arranger.
            OnPropertyChanged("InlayParameter");
            OnPropertyChanged("GetCurrentInlayParameter");
        }

        /// <summary>
        /// Prueft das Objekt (ueber das Ausgabemodul) auf Inkonsistenzen.
        /// </summary>
        public void CheckForInconsistencies()
        {
            // Returns while ReadObjectData is running, so the check is never made on half-read
            // parameters.
            if (!m_boCheckForInconsistenciesAllowed)
            {
                return;
            }
            _EDataSetState eState;
            // The output module checks the object by its arranger index with m_ArrangerVM as
            // callback; the returned state is not used here, only the list's derived properties
            // are notified afterwards.
            m_ArrangerVM.CAMOutputModule.CheckForDataInconsistenciesDuringLoading(m_uiArrangerIdx, m_ArrangerVM, out eState);
            OnObjectDataInconsistentPropertiesChanged();
        }

        #endregion
    }
}
