/*
 * Declares the managed view of a native COM arranger that holds a job of engravable objects,
 * addressed by a uint number, and exposes their placement, output, text, marking, inlay, preview
 * and pass settings. Managed callers pass in objects that implement callback interfaces such as
 * IArrangerInfoCB and IArrangerInconsistencyCB, and the native side can call these while it loads,
 * creates or changes a job. Results come back through out and ref parameters rather than return
 * values. Because the methods return void, a failing HRESULT surfaces in managed code as an
 * exception. Flags cross the boundary as SByte values.
 */
using System;
using System.Runtime.InteropServices;

namespace CAMInterOpLib
{
    /// <summary>
    /// The GUID must equal the native interface ID. Because the interface derives only from
    /// IUnknown, the declaration order below is the vtable order, so adding, removing or reordering
    /// a method shifts every later slot and sends calls to the wrong native function.
    /// </summary>
    [ComVisible(true), ComImport,
    Guid("6BAC1087-4950-42BF-90C9-483415C95606"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IArranger
    {
        void SetMode([In]_ETypeOfOutputDevice u_eTypeDevice);
        /// <summary>
        /// The two trailing SByte arguments are passed as plain bytes and no managed bool is
        /// converted for them, so callers supply the numeric value themselves.
        /// </summary>
        void SetCanvasSize([In] double u_dbWidth, [In] double u_dbHeight, [In] SByte u_boSetForDevice, [In] SByte u_boCheckAndUpdateArrangerInfo);
        /// <summary>
        /// Reports the object count through an out parameter; the per-object methods take a uint
        /// object number as their first argument.
        /// </summary>
        void GetNrOfObjects(out uint u_puiNrOfObjects);
        void RemoveObject([In] uint u_uiNr);
        /// <summary>
        /// The pattern name comes back as a BSTR, which the marshaler copies into a managed string
        /// and frees, so the caller holds no native string afterwards.
        /// </summary>
        void GetObjectValues([In] uint u_uiNr, [MarshalAs(UnmanagedType.BStr)] out string u_strPatternName, out UInt16 u_pusPackage, out UInt16 u_pusModel, out double u_pdbX, out double u_pdbY, out double u_pdbResX, out double u_pdbResY);
        /// <summary>
        /// The three structs go by reference and are marked input only. The default of 0 for
        /// u_boUpdateLinkObjects is inserted by the C# compiler at each call site, so the native
        /// method always receives an explicit value.
        /// </summary>
        void SetObjectDetails([In] uint u_uiNr,
                              [In] ref _SimpleOutputParameterStruct u_pOutputparamObject,
                              [In] ref _SimpleRasterParameterStruct u_pRasterparamObject,
                              [In] ref _SimpleRelief3DParameterStruct u_pRelief3DparamObject,
                              [MarshalAs(UnmanagedType.BStr), In] string u_strCustomer,
                              [MarshalAs(UnmanagedType.BStr), In] string u_strCalibration,
                              [In] SByte u_boUpdateLinkObjects = 0);
        /// <summary>
        /// Every argument is [In, Out] by reference, so the caller passes initialised structs and
        /// strings and reads the native values back from the same variables after the call.
        /// </summary>
        void GetObjectDetails([In] uint u_uiNr,
                              [In, Out] ref _SimpleOutputParameterStruct u_pOutputparamObject,
                              [In, Out] ref _SimpleRasterParameterStruct u_pRasterparamObject,
                              [In, Out] ref _SimpleRelief3DParameterStruct u_pRelief3DparamObject,
                              [MarshalAs(UnmanagedType.BStr), In, Out] ref string u_pstrCustomer,
                              [MarshalAs(UnmanagedType.BStr), In, Out] ref string u_pstrCalibration);

        void SetRemarks([In] uint u_uiNr, [MarshalAs(UnmanagedType.BStr), In] string u_strRemarks);
        void GetRemarks([In] uint u_uiNr, [MarshalAs(UnmanagedType.BStr)]out string u_strRemarks);
        void SetExceptFromMerge([In] uint u_uiNr, [In] SByte u_boExceptFromMerge);
        void GetOpenAreaInPercent([In] uint u_uiNr, out double u_dbOpenArea);
        void GetPrintFormOpenAreaInPercent(out double u_pdbOpenArea, [In] double u_dbScreenOffsetLeft, [In] double u_dbScreenOffsetRight);
        void GetOutputPartPosition([In] uint u_uiNr, out _CPosRectF u_pPosition);
        /// <summary>
        /// The setter takes _JobBorderParams by value, while GetBorderParams fills a fresh struct
        /// through an out parameter.
        /// </summary>
        void SetBorderParams([In] _JobBorderParams u_BorderParams);
        void GetBorderParams(out _JobBorderParams u_pBorderParams);
        void GetMergePartNr([In] uint u_uiNr, out uint u_puiMergePartNr);
        void GetObjectsNoMergeFlags([In] uint u_uiNr, out uint u_puiNoMergeFlags);
        void GetObjectEngravingMode([In] uint u_uiNr, out _EEngravingMode u_peEngravingMode);
        /// <summary>
        /// The two callbacks are handed to the native side as COM interface pointers for use during
        /// loading, so the objects passed must implement the declared interfaces. The two flags and
        /// the temporary job path are written through out parameters when the call returns.
        /// </summary>
        void LoadJob([In, MarshalAs(UnmanagedType.BStr)] string u_bstrJobFilePath, [In, MarshalAs(UnmanagedType.Interface)] IArrangerInfoCB u_pICallback, [In, MarshalAs(UnmanagedType.Interface)] IArrangerInconsistencyCB u_pICallbackInconsistency, out SByte u_pboLoadingAborted, out SByte u_pboUseFillObjects, [MarshalAs(UnmanagedType.BStr), Out] out string u_pbstrJobTempPath);
        void GetObjectNameForDisplay([In] uint u_uiNr, [MarshalAs(UnmanagedType.BStr)] out string u_pbstrObjName);
        /// <summary>
        /// Takes both integer and exact double sizes along with an IArrangerPreviewCB. It pairs
        /// with GetObjectOverview, which returns a finished flag and the overview for the same
        /// object number.
        /// </summary>
        void UpdateObjectOverview([In] uint u_uiNr, [In] int u_inWidth, [In] int u_inHeight, [In] double u_dbWidthExact, [In] double u_dbHeightExact, [In] SByte u_boForceUpdate, [In, MarshalAs(UnmanagedType.Interface)] IArrangerPreviewCB u_pICallback);
        /// <summary>
        /// The overview comes back as a raw 64-bit integer rather than a managed object, so its
        /// meaning and lifetime are set by the native side.
        /// </summary>
        void GetObjectOverview([In] uint u_uiNr, out SByte u_pboPreviewFinished, out Int64 u_pBitmap);
        /// <summary>
        /// Returns a description, a validity flag, and a minimum width and height through out
        /// parameters. CreateJobFromTemplateAndOpen takes the loading and inconsistency callbacks
        /// instead, together with an IGetInfoFromJobWizardCB.
        /// </summary>
        void OpenJobForWizzard([In, MarshalAs(UnmanagedType.BStr)] string u_bstrJobFilePath, [In, MarshalAs(UnmanagedType.Interface)] IArrangerInfoCB u_pICallback, [In, MarshalAs(UnmanagedType.Interface)] ICreateJobInfoCB u_pCreateJobInfoCB, [MarshalAs(UnmanagedType.BStr)] out string u_pbstrDescription, out SByte u_pboIsValidSmartTemplate, out double u_pdbMinJobWidth, out double u_pdbMinJobHeight);
        void CreateJobFromTemplateAndOpen([In, MarshalAs(UnmanagedType.BStr)] string u_bstrJobFilePath, [In, MarshalAs(UnmanagedType.Interface)] IArrangerInfoCB u_pIArrangerInfoCB, [In, MarshalAs(UnmanagedType.Interface)] IArrangerInconsistencyCB u_pICallbackInconsistency, [In, MarshalAs(UnmanagedType.Interface)] IGetInfoFromJobWizardCB u_pInfoCB, [In] SByte u_boIsSmartGUIStyle, out SByte u_pboLoadingAborted);
        /// <summary>
        /// Each array comes back as a SAFEARRAY that the marshaler turns into a managed array: five
        /// hold unsigned integers (VT_UINT) and one holds strings (VT_BSTR). The declared subtype
        /// must match what the native side writes, or marshaling throws.
        /// </summary>
        void GetFilePropertiesFromObject([In] uint u_uiNr, out SByte u_pboSeparationsAvailable, out UInt16 u_pusNrOfScreens, out UInt16 u_pusCurrentScreenNr, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UINT), Out] out uint[] u_ppScreenNrs, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UINT), Out] out uint[] u_ppNrOfShades, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UINT), Out] out uint[] u_ppModelNrs, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UINT), Out] out uint[] u_ppPrintSequenceNrs, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR), Out] out string[] u_ppScreenNames, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UINT), Out] out uint[] u_ppBaseColors);
        void SetPackage_Screen_ModelNrOfObject([In] uint u_uiNr, [In] UInt16 u_usPackageNr, [In] UInt16 u_usScreenNr, [In] UInt16 u_usModelNr);
        void UpdateOverviewOfObjectsBindedTo([In] uint u_uiNr, [In] UInt16 u_usPrintSeqPos, [In, MarshalAs(UnmanagedType.Interface)] IArrangerPreviewCB u_pArrangerPreviewCB);
        void GetJobRemarks([MarshalAs(UnmanagedType.BStr), Out] out string u_pbstrRemarks);
        void SetJobRemarks([In, MarshalAs(UnmanagedType.BStr)] string u_bstrRemarks);
        void GetObjectType([In] uint u_uiNr, out _EEngravableObjectType u_peType);
        /// <summary>
        /// Text properties travel as three structs. The matching setter takes all three by value,
        /// so changing a single field means reading them first and sending them all back.
        /// </summary>
        void GetTextPropertiesFromObject([In] uint u_uiNr, out _StructTextParams u_pTextParams, out _StructLogFont u_pLogFont, out _EFlipMode u_peFlipMode);
        void SetTextPropertiesToObject([In] uint u_uiNr, [In] _StructTextParams u_TextParams, [In] _StructLogFont u_LogFont, [In] _EFlipMode u_eFlipMode);
        void GetMarkingPropertiesFromObject([In] uint u_uiNr, out _MarkingObjectParamStruct u_pMarkingParams);
        void SetMarkingPropertiesToObject([In] uint u_uiNr, [In] _MarkingObjectParamStruct u_MarkingParams);
        /// <summary>
        /// Inlay objects are addressed by a second number inside the object given by u_uiNr.
        /// </summary>
        void GetMarkingInlayPropertiesFromObject([In] uint u_uiNr, [In] uint u_uiInlayObjNr, out _StructTextParams u_pInlayTextParams, out _StructInlayObjectParams u_pInlayObjectParams);
        void SetMarkingInlayPropertiesToObject([In] uint u_uiNr, [In] uint u_uiInlayObjNr, [In] _StructTextParams u_InlayTextParams, [In] _StructInlayObjectParams u_InlayObjectParams);
        void GetInlayPropertiesFromObject([In] uint u_uiNr, [In] uint u_uiInlayObjNr, out _StructTextParams u_pInlayTextParams, out _StructLogFont u_LogFont, out _StructInlayObjectParams u_pInlayObjectParams);
        /// <summary>
        /// As with SetObjectDetails, the default of 0 for u_boUseDefaultParameter exists only on
        /// the managed side.
        /// </summary>
        void SetInlayPropertiesToObject([In] uint u_uiNr, [In] uint u_uiInlayObjNr, [In] _StructTextParams u_InlayTextParams, [In] _StructLogFont u_LogFont, [In] _StructInlayObjectParams u_InlayObjectParams, [In] SByte u_boUseDefaultParameter = 0);
        void GetObjectRes([In] uint u_uiNr, out double u_pdbResX, out double u_pdbResY);
        void SetObjectRes([In] uint u_uiNr, [In] double u_dbResX, [In] double u_dbResY);
        /// <summary>
        /// Link indices are signed int while object numbers are uint, so a link index can carry
        /// values below zero.
        /// </summary>
        void GetLinkObjIndex([In] uint u_uiNr, out int u_pinLinkObjIndex);
        void SetLinkObjIndex([In] uint u_uiNr, [In] int u_inLinkObjIndex);

        void SetOutputDeviceTechnology([In] _EOutputTechnologyType u_eOutputTechnology, [In] _EDeviceTypeID u_eDeviceID);
        void GetHalftoneMode([In] uint u_uiNr, out _EHalftoneMode u_peHalftoneMode);
        /// <summary>
        /// Swaps the file behind an existing object. It receives the same pair of callbacks as
        /// LoadJob, and the rotate, invert, layer or colour number and flatten resolution arguments
        /// are passed through as given.
        /// </summary>
        void ExchangeEngraveableObject([In] uint u_uiNr, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrNewFileName, [In] _ERotateMode u_eRotate, [In] SByte u_boInvert, [In] int u_inPrintSequNrLyr_PDFColorNr, [In] double u_dbPDF_FlattenRes, [In, MarshalAs(UnmanagedType.Interface)] IArrangerInfoCB u_pICallback, [In, MarshalAs(UnmanagedType.Interface)] IArrangerInconsistencyCB u_pICallbackInconsistency);
        /// <summary>
        /// This method and the next report their outcome in an SByte out flag as well as through
        /// the HRESULT, so callers check the flag besides handling exceptions.
        /// </summary>
        void SetPrintSequenceNumberToLinkObject([In] uint u_uLinkObjNr, [In] int u_inBindingIndex, [In] int u_inPrintSeqNr, out SByte u_pboResult);
        void UpdatePrintSequenceNumberFromLinkObjectToObject([In] uint u_uiNr, [In] int u_inBindingIndex, out SByte u_pboResult);
        void ShowColoredLayers([In] SByte u_boShowColoredLayers);
        void GetBasePropertiesFromObject([In] uint u_uiNr, out double u_pdbFileWidth, out double u_pdbFileHeight, out double u_pdbFileDrop, out double u_pdbFileResX, out double u_pdbFileResY);
        /// <summary>
        /// Position and size are doubles, and the selected arranger index is a signed int, unlike
        /// the uint object numbers elsewhere.
        /// </summary>
        void AddEngraveableObject([In] _EEngravableObjectType u_eType, [In] double u_dbStartX, [In] double u_dbStartY, [In] double u_dbWidth, [In] double u_dbHeight, [In, MarshalAs(UnmanagedType.Interface)] IArrangerInfoCB u_pICallback, [In] int u_inCurrentSelectedArrangerIndex);
        void DuplicateEngraveableObject([In] uint u_uiNr, [In, MarshalAs(UnmanagedType.Interface)] IArrangerInfoCB u_pICallback);
        void LinkObjectChanged([In] uint u_uiNr);
        void IsInlayObjectClipped([In] uint u_uiNr, [In] uint u_uiInlayObjNr, out SByte u_pboObjectIsClipped);
        /// <summary>
        /// No callback is passed here, unlike UpdateObjectOverview; the rendered result is returned
        /// directly as an Int64 when the call returns.
        /// </summary>
        void RenderObjectOverviewToSize([In] uint u_uiNr, [In] int u_inWidth, [In] int u_inHeight, [In] SByte u_boStretch, out Int64 u_pBitmap);
        /// <summary>
        /// The pass count and Z move are [In, Out] by reference, so the caller must initialise them
        /// and then reads the updated values from the same variables.
        /// </summary>
        void GetRequiredPasses([In] SByte u_boSetMultiLayerEnabled, [In] SByte u_boMultiLayerBG_100Percent_DuringLastStep, [In, Out] ref uint u_puiOutputPasses, [In, Out] ref double u_pdbMoveAxisZAfterPassMm, [In] uint u_uiMultiLayerBeginAt);
        void ForceCurrentPassForPreview([In] int u_inForcePassIdx);
        /// <summary>
        /// These legacy and fill-mode setters take only SByte flags and return nothing, so their
        /// effect shows only through later calls on the arranger.
        /// </summary>
        void SetLegacyZoomSampleDistributionsPerRepeat([In] SByte u_boLegacyZoomSampleDistributionX,
                                                       [In] SByte u_boLegacyZoomSampleDistributionY);
        void SetLegacyDropCalculationForPDF_LEN_DLE([In] SByte u_boLegacyDropCalculationPDF_LEN_DLE);
        void SetFillModeForFinite([In] SByte u_boSetFillModeForFinite);
    }
}
