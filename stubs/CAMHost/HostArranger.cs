// Stand-in for the native CAM application's arranger (IArranger): it keeps the objects of the
// arrangement (type, file, parameters, text, marking, inlays, link, remarks) in a list whose index is
// the arranger index. A new object gets the host's defaults: a raster resolution and a fall-off curve
// in memory the arranger allocates for it (its relief parameters point to it, the view model writes
// its edits there; it is freed when the object goes). ArrangerVM learns of every change the way it
// does from the host: it re-reads GetNrOfObjects and the objects after each call, and previews are
// reported through the IArrangerPreviewCB it hands in. A job is the arrangement written as JSON, with
// each object's fall-off curve (HostOutputModule.SaveJob);
// OpenJobForWizzard and CreateJobFromTemplateAndOpen read such a file as a template. The canvas is
// the job's print form (width: screen length, height: circumference); a new size (SetCanvasSize, a
// wizard's job) is reported with CanvasSizeChanged, which the output module pushes to DeviceVM.
// Members nothing in the project calls are in HostArranger.Generated.cs and do nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using CAMInterOpLib;

namespace CAMHost
{
    /// <summary>One object of the arrangement.</summary>
    public class HostArrangerObject
    {
        public _EEngravableObjectType Type;
        public string FileName = string.Empty;
        public ushort Package;
        public ushort Screen;
        public ushort Model;
        /// <summary>The file's resolution (pixels a mm) the object is output at unless rasterized.</summary>
        public double ResX = 100.0;
        public double ResY = 100.0;
        public _ERotateMode Rotate;
        public sbyte Invert;
        public _SimpleOutputParameterStruct Output;
        public _SimpleRasterParameterStruct Raster;
        public _SimpleRelief3DParameterStruct Relief3D;
        public string Customer = string.Empty;
        public string Calibration = string.Empty;
        public string Remarks = string.Empty;
        public double OpenAreaPercent;
        public uint MergePartNr;
        public uint NoMergeFlags;
        public int LinkObjIndex = -1;
        public Dictionary<int, int> PrintSequenceNrs = new Dictionary<int, int>();
        public _StructTextParams TextParams;
        public _StructLogFont LogFont;
        public _EFlipMode FlipMode;
        public _MarkingObjectParamStruct Marking;
        public Dictionary<uint, HostInlayObject> Inlays = new Dictionary<uint, HostInlayObject>();
        /// <summary>The fall-off curve's values as a job file keeps them (the object's own are where Relief3D.pusFallOffArray points).</summary>
        public short[] FallOffCurve;
        /// <summary>Pixel size of the overview last asked for.</summary>
        [JsonIgnore]
        public int OverviewWidth, OverviewHeight;
        /// <summary>Warnings the data-set check reports for this object.</summary>
        public List<_SimpleObjectInconsistenceInfo> Warnings = new List<_SimpleObjectInconsistenceInfo>();

        public HostArrangerObject Copy()
        {
            HostArrangerObject copy = (HostArrangerObject)MemberwiseClone();
            copy.PrintSequenceNrs = new Dictionary<int, int>(PrintSequenceNrs);
            copy.Inlays = Inlays.ToDictionary(entry => entry.Key, entry => entry.Value.Copy());
            copy.Warnings = new List<_SimpleObjectInconsistenceInfo>(Warnings);
            return copy;
        }
    }

    /// <summary>One inlay object of a marking or text object.</summary>
    public class HostInlayObject
    {
        public _StructTextParams TextParams;
        public _StructLogFont LogFont;
        public _StructInlayObjectParams Params;

        public HostInlayObject Copy()
        {
            return (HostInlayObject)MemberwiseClone();
        }
    }

    /// <summary>One separation (screen) of a pattern file.</summary>
    public class HostSeparation
    {
        public uint ScreenNr;
        public uint NrOfShades;
        public uint ModelNr;
        public uint PrintSequenceNr;
        public string Name = string.Empty;
        public uint BaseColor;
    }

    /// <summary>A job file of the stand-in: the arrangement and its remarks.</summary>
    public class HostJob
    {
        public string Remarks = string.Empty;
        public List<HostArrangerObject> Objects = new List<HostArrangerObject>();
    }

    public partial class HostArranger : IArranger
    {
        /// <summary>How the stand-ins write their files (jobs, device settings): public fields of the structs included.</summary>
        public static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Converters = { new NoPointerConverter() } };

        /// <summary>Pointers of the parameter structs (arrays the native side owns) are not written: they read back as null.</summary>
        private sealed class NoPointerConverter : JsonConverter<IntPtr>
        {
            public override IntPtr Read(ref Utf8JsonReader u_Reader, Type u_Type, JsonSerializerOptions u_Options)
            {
                return IntPtr.Zero;
            }

            public override void Write(Utf8JsonWriter u_Writer, IntPtr u_Value, JsonSerializerOptions u_Options)
            {
                u_Writer.WriteNumberValue(0);
            }
        }

        /// <summary>The objects; the list index is the arranger index.</summary>
        public List<HostArrangerObject> Objects { get; } = new List<HostArrangerObject>();

        /// <summary>Size of an object added without one (a text or mark placed by the arranger, a file).</summary>
        public double DefaultObjectWidth { get; set; } = 50.0;
        public double DefaultObjectHeight { get; set; } = 20.0;

        /// <summary>The raster resolution (pixels a mm, as the objects' ResX) a new object gets.</summary>
        public double DefaultRasterResolution { get; set; } = 100.0;
        /// <summary>The number of points of the fall-off curve a new object gets (falling linearly, as the view model draws it).</summary>
        public ushort DefaultFallOffArraySize { get; set; } = 256;

        /// <summary>Separations of the pattern files, by file name (a file without entry has none).</summary>
        public Dictionary<string, List<HostSeparation>> PatternSeparations { get; } = new Dictionary<string, List<HostSeparation>>(StringComparer.OrdinalIgnoreCase);

        public string JobRemarks { get; set; } = string.Empty;
        public double CanvasWidth { get; private set; }
        public double CanvasHeight { get; private set; }
        /// <summary>The canvas took a new size (SetCanvasSize, a wizard's job).</summary>
        public event EventHandler CanvasSizeChanged;
        public _JobBorderParams BorderParams { get; private set; }
        public bool FillModeForFinite { get; private set; }
        public bool ColoredLayers { get; private set; }
        public double PrintFormOpenAreaPercent { get; set; }

        #region the arrangement
        /// <summary>
        /// Adds an object; a size of -1 takes the default size, a start of -1 places it right of the
        /// object u_inNextToArrangerIdx (or of all objects).
        /// </summary>
        public uint AddObject(_EEngravableObjectType u_eType, string u_strFileName, double u_dbStartX, double u_dbStartY, double u_dbWidth, double u_dbHeight, int u_inNextToArrangerIdx)
        {
            HostArrangerObject obj = new HostArrangerObject();
            obj.Type = u_eType;
            obj.FileName = u_strFileName ?? string.Empty;
            obj.Output.bstrPrintMaterial = string.Empty;
            obj.Relief3D.bstrUndercutCurveName = string.Empty;
            obj.Raster.dbHRes = obj.Raster.dbVRes = DefaultRasterResolution;
            AllocFallOffCurve(obj, null);
            obj.Output.dbWidth = u_dbWidth > 0 ? u_dbWidth : DefaultObjectWidth;
            obj.Output.dbHeight = u_dbHeight > 0 ? u_dbHeight : DefaultObjectHeight;
            if (u_dbStartX >= 0)
            {
                obj.Output.dbStartX = u_dbStartX;
            }
            else if (u_inNextToArrangerIdx >= 0 && u_inNextToArrangerIdx < Objects.Count)
            {
                obj.Output.dbStartX = Objects[u_inNextToArrangerIdx].Output.dbStartX + Objects[u_inNextToArrangerIdx].Output.dbWidth;
            }
            else
            {
                obj.Output.dbStartX = Objects.Count == 0 ? 0.0 : Objects.Max(o => o.Output.dbStartX + o.Output.dbWidth);
            }
            obj.Output.dbStartY = u_dbStartY >= 0 ? u_dbStartY : 0.0;
            obj.Marking.inBindingIndex = -1;
            obj.Marking.bstrInlayText = string.Empty;
            obj.TextParams.bstrText = string.Empty;
            Objects.Add(obj);
            return (uint)(Objects.Count - 1);
        }

        /// <summary>The arrangement as a job (copies of the objects).</summary>
        private HostJob GetJob()
        {
            HostJob job = new HostJob { Remarks = JobRemarks, Objects = Objects.Select(o => o.Copy()).ToList() };
            for (int i = 0; i < Objects.Count; ++i)
            {
                job.Objects[i].FallOffCurve = ReadFallOffCurve(Objects[i].Relief3D);
            }
            return job;
        }

        public void WriteJob(string u_strPath)
        {
            File.WriteAllText(u_strPath, JsonSerializer.Serialize(GetJob(), JsonOptions));
        }

        public static HostJob ReadJob(string u_strPath)
        {
            return JsonSerializer.Deserialize<HostJob>(File.ReadAllText(u_strPath), JsonOptions);
        }

        private HostArrangerObject Get(uint u_uiNr)
        {
            if (u_uiNr >= Objects.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(u_uiNr), "no arranger object " + u_uiNr);
            }
            return Objects[(int)u_uiNr];
        }

        public List<HostSeparation> GetSeparations(string u_strFileName)
        {
            List<HostSeparation> separations;
            return PatternSeparations.TryGetValue(u_strFileName ?? string.Empty, out separations) ? separations : new List<HostSeparation>();
        }

        /// <summary>The separations as the parallel arrays the host hands out.</summary>
        public static void SeparationArrays(List<HostSeparation> u_Separations, out uint[] u_auiScreenNrs, out uint[] u_auiNrOfShades, out uint[] u_auiModelNrs, out uint[] u_auiPrintSequenceNrs, out string[] u_astrScreenNames, out uint[] u_auiBaseColors)
        {
            u_auiScreenNrs = u_Separations.Select(s => s.ScreenNr).ToArray();
            u_auiNrOfShades = u_Separations.Select(s => s.NrOfShades).ToArray();
            u_auiModelNrs = u_Separations.Select(s => s.ModelNr).ToArray();
            u_auiPrintSequenceNrs = u_Separations.Select(s => s.PrintSequenceNr).ToArray();
            u_astrScreenNames = u_Separations.Select(s => s.Name).ToArray();
            u_auiBaseColors = u_Separations.Select(s => s.BaseColor).ToArray();
        }

        /// <summary>Objects linked to u_uiNr take over its raster and relief parameters (its fall-off curve's values) and data set.</summary>
        private void UpdateLinkedObjects(uint u_uiNr)
        {
            HostArrangerObject source = Get(u_uiNr);
            foreach (HostArrangerObject obj in Objects.Where(o => o.LinkObjIndex == (int)u_uiNr))
            {
                obj.Raster = source.Raster;
                SetRelief3D(obj, source.Relief3D);
                obj.Customer = source.Customer;
                obj.Calibration = source.Calibration;
            }
        }

        /// <summary>The values of the relief parameters' fall-off curve (none without one).</summary>
        private static short[] ReadFallOffCurve(_SimpleRelief3DParameterStruct u_Relief3D)
        {
            short[] ashValues = new short[u_Relief3D.pusFallOffArray == IntPtr.Zero ? 0 : u_Relief3D.usFallOffArraySize];
            if (ashValues.Length > 0)
            {
                Marshal.Copy(u_Relief3D.pusFallOffArray, ashValues, 0, ashValues.Length);
            }
            return ashValues;
        }

        /// <summary>
        /// The object gets a fall-off curve of its own, in memory the arranger allocates (the view model
        /// reads it and writes its edits there): u_ashValues, or the default falling from
        /// DefaultFallOffArraySize - 1 to 0.
        /// </summary>
        private void AllocFallOffCurve(HostArrangerObject u_Obj, short[] u_ashValues)
        {
            short[] ashValues = u_ashValues ?? Enumerable.Range(0, DefaultFallOffArraySize).Select(i => (short)(DefaultFallOffArraySize - 1 - i)).ToArray();
            u_Obj.FallOffCurve = null;
            u_Obj.Relief3D.usFallOffArraySize = (ushort)ashValues.Length;
            u_Obj.Relief3D.pusFallOffArray = Marshal.AllocCoTaskMem(Math.Max(ashValues.Length, 1) * sizeof(short));
            Marshal.Copy(ashValues, 0, u_Obj.Relief3D.pusFallOffArray, ashValues.Length);
        }

        /// <summary>The object goes: its fall-off curve's memory is freed.</summary>
        private static void FreeFallOffCurve(HostArrangerObject u_Obj)
        {
            Marshal.FreeCoTaskMem(u_Obj.Relief3D.pusFallOffArray);
            u_Obj.Relief3D.pusFallOffArray = IntPtr.Zero;
            u_Obj.Relief3D.usFallOffArraySize = 0;
        }

        /// <summary>
        /// The object takes relief parameters over; the values of their fall-off curve go into the
        /// object's own curve memory (allocated anew only for another size), so another object's curve
        /// (copied parameters, a link) is not shared and the view model's pointer stays valid.
        /// </summary>
        private void SetRelief3D(HostArrangerObject u_Obj, _SimpleRelief3DParameterStruct u_Relief3D)
        {
            _SimpleRelief3DParameterStruct own = u_Obj.Relief3D;
            u_Obj.Relief3D = u_Relief3D;
            if (u_Relief3D.pusFallOffArray == own.pusFallOffArray)
            {
                return;
            }
            short[] ashValues = ReadFallOffCurve(u_Relief3D);
            if (own.pusFallOffArray == IntPtr.Zero || ashValues.Length != own.usFallOffArraySize)
            {
                Marshal.FreeCoTaskMem(own.pusFallOffArray);
                AllocFallOffCurve(u_Obj, ashValues);
                return;
            }
            u_Obj.Relief3D.pusFallOffArray = own.pusFallOffArray;
            u_Obj.Relief3D.usFallOffArraySize = own.usFallOffArraySize;
            Marshal.Copy(ashValues, 0, own.pusFallOffArray, ashValues.Length);
        }

        private static IntPtr CreateOverviewBitmap(int u_inWidth, int u_inHeight)
        {
            return OperatingSystem.IsWindows() ? CreateBitmap(Math.Max(u_inWidth, 1), Math.Max(u_inHeight, 1), 1, 32, IntPtr.Zero) : IntPtr.Zero;
        }

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateBitmap(int u_inWidth, int u_inHeight, uint u_uiPlanes, uint u_uiBitCount, IntPtr u_pBits);
        #endregion

        #region IArranger: objects
        public void GetNrOfObjects(out uint u_puiNrOfObjects)
        {
            u_puiNrOfObjects = (uint)Objects.Count;
        }

        public void AddEngraveableObject(_EEngravableObjectType u_eType, double u_dbStartX, double u_dbStartY, double u_dbWidth, double u_dbHeight, IArrangerInfoCB u_pICallback, int u_inCurrentSelectedArrangerIndex)
        {
            AddObject(u_eType, string.Empty, u_dbStartX, u_dbStartY, u_dbWidth, u_dbHeight, u_inCurrentSelectedArrangerIndex);
        }

        /// <summary>The copy is placed right of the object, with a fall-off curve of its own.</summary>
        public void DuplicateEngraveableObject(uint u_uiNr, IArrangerInfoCB u_pICallback)
        {
            HostArrangerObject copy = Get(u_uiNr).Copy();
            AllocFallOffCurve(copy, ReadFallOffCurve(copy.Relief3D));
            copy.Output.dbStartX += copy.Output.dbWidth;
            Objects.Add(copy);
        }

        /// <summary>The objects behind move one index forward; links to the object are dropped; its fall-off curve is freed.</summary>
        public void RemoveObject(uint u_uiNr)
        {
            FreeFallOffCurve(Get(u_uiNr));
            Objects.RemoveAt((int)u_uiNr);
            foreach (HostArrangerObject obj in Objects)
            {
                obj.LinkObjIndex = obj.LinkObjIndex == (int)u_uiNr ? -1 : (obj.LinkObjIndex > (int)u_uiNr ? obj.LinkObjIndex - 1 : obj.LinkObjIndex);
                obj.Marking.inBindingIndex = obj.Marking.inBindingIndex == (int)u_uiNr ? -1 : (obj.Marking.inBindingIndex > (int)u_uiNr ? obj.Marking.inBindingIndex - 1 : obj.Marking.inBindingIndex);
            }
        }

        public void ExchangeEngraveableObject(uint u_uiNr, string u_bstrNewFileName, _ERotateMode u_eRotate, sbyte u_boInvert, int u_inPrintSequNrLyr_PDFColorNr, double u_dbPDF_FlattenRes, IArrangerInfoCB u_pICallback, IArrangerInconsistencyCB u_pICallbackInconsistency)
        {
            HostArrangerObject obj = Get(u_uiNr);
            obj.FileName = u_bstrNewFileName ?? string.Empty;
            obj.Rotate = u_eRotate;
            obj.Invert = u_boInvert;
            obj.Screen = (ushort)Math.Max(u_inPrintSequNrLyr_PDFColorNr, 0);
        }

        public void GetObjectType(uint u_uiNr, out _EEngravableObjectType u_peType)
        {
            u_peType = Get(u_uiNr).Type;
        }

        public void GetObjectValues(uint u_uiNr, out string u_strPatternName, out ushort u_pusPackage, out ushort u_pusModel, out double u_pdbX, out double u_pdbY, out double u_pdbResX, out double u_pdbResY)
        {
            HostArrangerObject obj = Get(u_uiNr);
            u_strPatternName = obj.FileName;
            u_pusPackage = obj.Package;
            u_pusModel = obj.Model;
            u_pdbX = obj.Output.dbStartX;
            u_pdbY = obj.Output.dbStartY;
            u_pdbResX = obj.ResX;
            u_pdbResY = obj.ResY;
        }

        /// <summary>The separations of the object's file; the current one is the object's screen.</summary>
        public void GetFilePropertiesFromObject(uint u_uiNr, out sbyte u_pboSeparationsAvailable, out ushort u_pusNrOfScreens, out ushort u_pusCurrentScreenNr, out uint[] u_ppScreenNrs, out uint[] u_ppNrOfShades, out uint[] u_ppModelNrs, out uint[] u_ppPrintSequenceNrs, out string[] u_ppScreenNames, out uint[] u_ppBaseColors)
        {
            HostArrangerObject obj = Get(u_uiNr);
            List<HostSeparation> separations = GetSeparations(obj.FileName);
            u_pboSeparationsAvailable = Convert.ToSByte(separations.Count > 0);
            u_pusNrOfScreens = (ushort)separations.Count;
            u_pusCurrentScreenNr = obj.Screen;
            SeparationArrays(separations, out u_ppScreenNrs, out u_ppNrOfShades, out u_ppModelNrs, out u_ppPrintSequenceNrs, out u_ppScreenNames, out u_ppBaseColors);
        }

        public void GetObjectNameForDisplay(uint u_uiNr, out string u_pbstrObjName)
        {
            HostArrangerObject obj = Get(u_uiNr);
            u_pbstrObjName = string.IsNullOrEmpty(obj.FileName) ? obj.Type.ToString().Replace("EngravableObjectType_", "") + " " + (u_uiNr + 1) : Path.GetFileName(obj.FileName);
        }

        /// <summary>The object keeps the parameters; their fall-off curve's values go into its own curve (SetRelief3D).</summary>
        public void SetObjectDetails(uint u_uiNr, ref _SimpleOutputParameterStruct u_pOutputparamObject, ref _SimpleRasterParameterStruct u_pRasterparamObject, ref _SimpleRelief3DParameterStruct u_pRelief3DparamObject, string u_strCustomer, string u_strCalibration, sbyte u_boUpdateLinkObjects)
        {
            HostArrangerObject obj = Get(u_uiNr);
            obj.Output = u_pOutputparamObject;
            obj.Raster = u_pRasterparamObject;
            SetRelief3D(obj, u_pRelief3DparamObject);
            obj.Customer = u_strCustomer ?? string.Empty;
            obj.Calibration = u_strCalibration ?? string.Empty;
            if (u_boUpdateLinkObjects != 0)
            {
                UpdateLinkedObjects(u_uiNr);
            }
        }

        public void GetObjectDetails(uint u_uiNr, ref _SimpleOutputParameterStruct u_pOutputparamObject, ref _SimpleRasterParameterStruct u_pRasterparamObject, ref _SimpleRelief3DParameterStruct u_pRelief3DparamObject, ref string u_pstrCustomer, ref string u_pstrCalibration)
        {
            HostArrangerObject obj = Get(u_uiNr);
            u_pOutputparamObject = obj.Output;
            u_pRasterparamObject = obj.Raster;
            u_pRelief3DparamObject = obj.Relief3D;
            u_pstrCustomer = obj.Customer;
            u_pstrCalibration = obj.Calibration;
        }

        public void SetPackage_Screen_ModelNrOfObject(uint u_uiNr, ushort u_usPackageNr, ushort u_usScreenNr, ushort u_usModelNr)
        {
            HostArrangerObject obj = Get(u_uiNr);
            obj.Package = u_usPackageNr;
            obj.Screen = u_usScreenNr;
            obj.Model = u_usModelNr;
        }

        public void SetRemarks(uint u_uiNr, string u_strRemarks)
        {
            Get(u_uiNr).Remarks = u_strRemarks ?? string.Empty;
        }

        public void GetRemarks(uint u_uiNr, out string u_strRemarks)
        {
            u_strRemarks = Get(u_uiNr).Remarks;
        }

        public void GetOpenAreaInPercent(uint u_uiNr, out double u_dbOpenArea)
        {
            u_dbOpenArea = Get(u_uiNr).OpenAreaPercent;
        }

        public void GetPrintFormOpenAreaInPercent(out double u_pdbOpenArea, double u_dbScreenOffsetLeft, double u_dbScreenOffsetRight)
        {
            u_pdbOpenArea = PrintFormOpenAreaPercent;
        }

        public void GetMergePartNr(uint u_uiNr, out uint u_puiMergePartNr)
        {
            u_puiMergePartNr = Get(u_uiNr).MergePartNr;
        }

        public void GetObjectsNoMergeFlags(uint u_uiNr, out uint u_puiNoMergeFlags)
        {
            u_puiNoMergeFlags = Get(u_uiNr).NoMergeFlags;
        }
        #endregion

        #region IArranger: text, marking, inlays, links
        public void GetTextPropertiesFromObject(uint u_uiNr, out _StructTextParams u_pTextParams, out _StructLogFont u_pLogFont, out _EFlipMode u_peFlipMode)
        {
            HostArrangerObject obj = Get(u_uiNr);
            u_pTextParams = obj.TextParams;
            u_pLogFont = obj.LogFont;
            u_peFlipMode = obj.FlipMode;
        }

        public void SetTextPropertiesToObject(uint u_uiNr, _StructTextParams u_TextParams, _StructLogFont u_LogFont, _EFlipMode u_eFlipMode)
        {
            HostArrangerObject obj = Get(u_uiNr);
            obj.TextParams = u_TextParams;
            obj.LogFont = u_LogFont;
            obj.FlipMode = u_eFlipMode;
        }

        public void GetMarkingPropertiesFromObject(uint u_uiNr, out _MarkingObjectParamStruct u_pMarkingParams)
        {
            u_pMarkingParams = Get(u_uiNr).Marking;
        }

        public void SetMarkingPropertiesToObject(uint u_uiNr, _MarkingObjectParamStruct u_MarkingParams)
        {
            Get(u_uiNr).Marking = u_MarkingParams;
        }

        public void GetInlayPropertiesFromObject(uint u_uiNr, uint u_uiInlayObjNr, out _StructTextParams u_pInlayTextParams, out _StructLogFont u_LogFont, out _StructInlayObjectParams u_pInlayObjectParams)
        {
            HostInlayObject inlay;
            if (!Get(u_uiNr).Inlays.TryGetValue(u_uiInlayObjNr, out inlay))
            {
                inlay = new HostInlayObject();
                inlay.Params.bstrInlayLogoName = string.Empty;
            }
            u_pInlayTextParams = inlay.TextParams;
            u_LogFont = inlay.LogFont;
            u_pInlayObjectParams = inlay.Params;
        }

        public void SetInlayPropertiesToObject(uint u_uiNr, uint u_uiInlayObjNr, _StructTextParams u_InlayTextParams, _StructLogFont u_LogFont, _StructInlayObjectParams u_InlayObjectParams, sbyte u_boUseDefaultParameter)
        {
            Get(u_uiNr).Inlays[u_uiInlayObjNr] = new HostInlayObject { TextParams = u_InlayTextParams, LogFont = u_LogFont, Params = u_InlayObjectParams };
        }

        public void GetLinkObjIndex(uint u_uiNr, out int u_pinLinkObjIndex)
        {
            u_pinLinkObjIndex = Get(u_uiNr).LinkObjIndex;
        }

        public void SetLinkObjIndex(uint u_uiNr, int u_inLinkObjIndex)
        {
            Get(u_uiNr).LinkObjIndex = u_inLinkObjIndex;
            if (u_inLinkObjIndex >= 0)
            {
                UpdateLinkedObjects((uint)u_inLinkObjIndex);
            }
        }

        public void LinkObjectChanged(uint u_uiNr)
        {
            UpdateLinkedObjects(u_uiNr);
        }

        /// <summary>The print sequence number the binding index of the link object uses; nothing is rescaled.</summary>
        public void SetPrintSequenceNumberToLinkObject(uint u_uLinkObjNr, int u_inBindingIndex, int u_inPrintSeqNr, out sbyte u_pboResult)
        {
            Get(u_uLinkObjNr).PrintSequenceNrs[u_inBindingIndex] = u_inPrintSeqNr;
            u_pboResult = 0;
        }
        #endregion

        #region IArranger: canvas, overviews
        public void SetCanvasSize(double u_dbWidth, double u_dbHeight, sbyte u_boSetForDevice, sbyte u_boCheckAndUpdateArrangerInfo)
        {
            CanvasWidth = u_dbWidth;
            CanvasHeight = u_dbHeight;
            CanvasSizeChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetBorderParams(_JobBorderParams u_BorderParams)
        {
            BorderParams = u_BorderParams;
        }

        public void SetFillModeForFinite(sbyte u_boSetFillModeForFinite)
        {
            FillModeForFinite = u_boSetFillModeForFinite != 0;
        }

        public void ShowColoredLayers(sbyte u_boShowColoredLayers)
        {
            ColoredLayers = u_boShowColoredLayers != 0;
        }

        /// <summary>The overview is ready at once and reported through the callback.</summary>
        public void UpdateObjectOverview(uint u_uiNr, int u_inWidth, int u_inHeight, double u_dbWidthExact, double u_dbHeightExact, sbyte u_boForceUpdate, IArrangerPreviewCB u_pICallback)
        {
            HostArrangerObject obj = Get(u_uiNr);
            obj.OverviewWidth = u_inWidth;
            obj.OverviewHeight = u_inHeight;
            u_pICallback?.PreviewFinished(u_uiNr, null);
        }

        public void UpdateOverviewOfObjectsBindedTo(uint u_uiNr, ushort u_usPrintSeqPos, IArrangerPreviewCB u_pArrangerPreviewCB)
        {
            for (int i = 0; i < Objects.Count; ++i)
            {
                if (Objects[i].Marking.inBindingIndex == (int)u_uiNr || Objects[i].LinkObjIndex == (int)u_uiNr)
                {
                    u_pArrangerPreviewCB?.PreviewFinished((uint)i, null);
                }
            }
        }

        /// <summary>The stand-in draws no pattern: the overview is an empty bitmap of the asked size.</summary>
        public void GetObjectOverview(uint u_uiNr, out sbyte u_pboPreviewFinished, out long u_pBitmap)
        {
            HostArrangerObject obj = Get(u_uiNr);
            u_pboPreviewFinished = 1;
            u_pBitmap = (long)CreateOverviewBitmap(obj.OverviewWidth, obj.OverviewHeight);
        }

        public void RenderObjectOverviewToSize(uint u_uiNr, int u_inWidth, int u_inHeight, sbyte u_boStretch, out long u_pBitmap)
        {
            Get(u_uiNr);
            u_pBitmap = (long)CreateOverviewBitmap(u_inWidth, u_inHeight);
        }
        #endregion

        #region IArranger: job templates
        /// <summary>The job's remarks, written with the job; a smart template's description.</summary>
        public void SetJobRemarks(string u_bstrRemarks)
        {
            JobRemarks = u_bstrRemarks ?? string.Empty;
        }

        /// <summary>
        /// Reads a job file as a template: its remarks are the description, the extent of its objects
        /// the minimum job size; each object is reported to the wizard.
        /// </summary>
        public void OpenJobForWizzard(string u_bstrJobFilePath, IArrangerInfoCB u_pICallback, ICreateJobInfoCB u_pCreateJobInfoCB, out string u_pbstrDescription, out sbyte u_pboIsValidSmartTemplate, out double u_pdbMinJobWidth, out double u_pdbMinJobHeight)
        {
            u_pbstrDescription = string.Empty;
            u_pboIsValidSmartTemplate = 0;
            u_pdbMinJobWidth = 0;
            u_pdbMinJobHeight = 0;
            if (!File.Exists(u_bstrJobFilePath))
            {
                return;
            }
            HostJob job = ReadJob(u_bstrJobFilePath);
            u_pbstrDescription = job.Remarks;
            u_pboIsValidSmartTemplate = 1;
            for (int i = 0; i < job.Objects.Count; ++i)
            {
                HostArrangerObject obj = job.Objects[i];
                u_pdbMinJobWidth = Math.Max(u_pdbMinJobWidth, obj.Output.dbStartX + obj.Output.dbWidth);
                u_pdbMinJobHeight = Math.Max(u_pdbMinJobHeight, obj.Output.dbStartY + obj.Output.dbHeight);
                _SimpleCreateJobParamsFromArranger info = new _SimpleCreateJobParamsFromArranger();
                info.boIsMarkingObj = Convert.ToSByte(obj.Type == _EEngravableObjectType.EngravableObjectType_Mark);
                info.boIsTextObj = Convert.ToSByte(obj.Type == _EEngravableObjectType.EngravableObjectType_Text);
                info.inBitmapPosLeft = (int)obj.Output.dbStartX;
                info.inBitmapPosTop = (int)obj.Output.dbStartY;
                info.inBitmapPosRight = (int)(obj.Output.dbStartX + obj.Output.dbWidth);
                info.inBitmapPosBottom = (int)(obj.Output.dbStartY + obj.Output.dbHeight);
                info.bstrTextObjText = obj.TextParams.bstrText ?? string.Empty;
                info.bstrInlayText = obj.Marking.bstrInlayText ?? string.Empty;
                info.StructMarkingParams = obj.Marking;
                info.dbStartX = obj.Output.dbStartX;
                info.dbStartY = obj.Output.dbStartY;
                info.dbOutputWidth = obj.Output.dbWidth;
                info.dbOutputHeight = obj.Output.dbHeight;
                info.bstrFixedObjFileName = obj.FileName;
                info.bstrFixedObjScreenName = string.Empty;
                u_pCreateJobInfoCB?.SetDataFromArranger((uint)i, ref info);
            }
        }

        /// <summary>
        /// Replaces the arrangement by the template's objects; the wizard gives each object its data
        /// set, file, text and marking, and the job's place: left-sided the template's objects start
        /// at the wizard's start X, centred they lie in the middle of the job width from there.
        /// Loading is aborted when the template cannot be read.
        /// </summary>
        public void CreateJobFromTemplateAndOpen(string u_bstrJobFilePath, IArrangerInfoCB u_pIArrangerInfoCB, IArrangerInconsistencyCB u_pICallbackInconsistency, IGetInfoFromJobWizardCB u_pInfoCB, sbyte u_boIsSmartGUIStyle, out sbyte u_pboLoadingAborted)
        {
            if (!File.Exists(u_bstrJobFilePath))
            {
                u_pboLoadingAborted = 1;
                return;
            }
            HostJob job = ReadJob(u_bstrJobFilePath);
            Objects.ForEach(FreeFallOffCurve);
            Objects.Clear();
            JobRemarks = job.Remarks;
            double dbTemplateLeft = job.Objects.Count == 0 ? 0.0 : job.Objects.Min(o => o.Output.dbStartX);
            double dbTemplateWidth = job.Objects.Count == 0 ? 0.0 : job.Objects.Max(o => o.Output.dbStartX + o.Output.dbWidth) - dbTemplateLeft;
            for (int i = 0; i < job.Objects.Count; ++i)
            {
                HostArrangerObject obj = job.Objects[i];
                if (u_pInfoCB != null)
                {
                    _SimpleCreateJobParamsToArranger data;
                    u_pInfoCB.GetDataFromJobWizard((uint)i, out data);
                    obj.Customer = data.bstrDataSetCustomer ?? obj.Customer;
                    obj.Calibration = data.bstrDataSetCalibration ?? obj.Calibration;
                    if (!string.IsNullOrEmpty(data.bstrFileName))
                    {
                        obj.FileName = data.bstrFileName;
                    }
                    if (obj.Type == _EEngravableObjectType.EngravableObjectType_Text)
                    {
                        obj.TextParams.bstrText = data.bstrTextObjText ?? obj.TextParams.bstrText;
                    }
                    if (obj.Type == _EEngravableObjectType.EngravableObjectType_Mark)
                    {
                        obj.Marking = data.StructMarkingParams;
                        obj.Marking.bstrInlayText = data.bstrInlayText ?? string.Empty;
                    }
                    obj.Output.dbStartX += data.dbJobStartXMM - dbTemplateLeft
                        + (data.eJobPositioning == _EJobPositioning.JobPositioning_Centered ? (data.dbJobWidthMM - dbTemplateWidth) / 2.0 : 0.0);
                    CanvasWidth = data.dbNewScreenLengthMM;
                    CanvasHeight = data.dbNewCircumferenceMM;
                }
                AllocFallOffCurve(obj, obj.FallOffCurve);
                Objects.Add(obj);
            }
            CanvasSizeChanged?.Invoke(this, EventArgs.Empty);
            u_pboLoadingAborted = 0;
        }
        #endregion
    }
}
