// Members of the host interfaces that nothing in the project calls, written from the InterOpLibs
// declarations: empty bodies, out values their defaults. The called members are hand-written in
// HostArranger.cs.
namespace CAMHost
{
    public partial class HostArranger
    {
        void global::CAMInterOpLib.IArranger.SetMode(global::CAMInterOpLib._ETypeOfOutputDevice u_eTypeDevice) { }
        void global::CAMInterOpLib.IArranger.SetExceptFromMerge(global::System.UInt32 u_uiNr, global::System.SByte u_boExceptFromMerge) { }
        void global::CAMInterOpLib.IArranger.GetOutputPartPosition(global::System.UInt32 u_uiNr, out global::CAMInterOpLib._CPosRectF u_pPosition) { u_pPosition = default; }
        void global::CAMInterOpLib.IArranger.GetBorderParams(out global::CAMInterOpLib._JobBorderParams u_pBorderParams) { u_pBorderParams = default; }
        void global::CAMInterOpLib.IArranger.GetObjectEngravingMode(global::System.UInt32 u_uiNr, out global::CAMInterOpLib._EEngravingMode u_peEngravingMode) { u_peEngravingMode = default; }
        void global::CAMInterOpLib.IArranger.LoadJob(global::System.String u_bstrJobFilePath, global::CAMInterOpLib.IArrangerInfoCB u_pICallback, global::CAMInterOpLib.IArrangerInconsistencyCB u_pICallbackInconsistency, out global::System.SByte u_pboLoadingAborted, out global::System.SByte u_pboUseFillObjects, out global::System.String u_pbstrJobTempPath) { u_pboLoadingAborted = default; u_pboUseFillObjects = default; u_pbstrJobTempPath = default; }
        void global::CAMInterOpLib.IArranger.GetJobRemarks(out global::System.String u_pbstrRemarks) { u_pbstrRemarks = default; }
        void global::CAMInterOpLib.IArranger.GetMarkingInlayPropertiesFromObject(global::System.UInt32 u_uiNr, global::System.UInt32 u_uiInlayObjNr, out global::CAMInterOpLib._StructTextParams u_pInlayTextParams, out global::CAMInterOpLib._StructInlayObjectParams u_pInlayObjectParams) { u_pInlayTextParams = default; u_pInlayObjectParams = default; }
        void global::CAMInterOpLib.IArranger.SetMarkingInlayPropertiesToObject(global::System.UInt32 u_uiNr, global::System.UInt32 u_uiInlayObjNr, global::CAMInterOpLib._StructTextParams u_InlayTextParams, global::CAMInterOpLib._StructInlayObjectParams u_InlayObjectParams) { }
        void global::CAMInterOpLib.IArranger.GetObjectRes(global::System.UInt32 u_uiNr, out global::System.Double u_pdbResX, out global::System.Double u_pdbResY) { u_pdbResX = default; u_pdbResY = default; }
        void global::CAMInterOpLib.IArranger.SetObjectRes(global::System.UInt32 u_uiNr, global::System.Double u_dbResX, global::System.Double u_dbResY) { }
        void global::CAMInterOpLib.IArranger.SetOutputDeviceTechnology(global::CAMInterOpLib._EOutputTechnologyType u_eOutputTechnology, global::CAMInterOpLib._EDeviceTypeID u_eDeviceID) { }
        void global::CAMInterOpLib.IArranger.GetHalftoneMode(global::System.UInt32 u_uiNr, out global::CAMInterOpLib._EHalftoneMode u_peHalftoneMode) { u_peHalftoneMode = default; }
        void global::CAMInterOpLib.IArranger.UpdatePrintSequenceNumberFromLinkObjectToObject(global::System.UInt32 u_uiNr, global::System.Int32 u_inBindingIndex, out global::System.SByte u_pboResult) { u_pboResult = default; }
        void global::CAMInterOpLib.IArranger.GetBasePropertiesFromObject(global::System.UInt32 u_uiNr, out global::System.Double u_pdbFileWidth, out global::System.Double u_pdbFileHeight, out global::System.Double u_pdbFileDrop, out global::System.Double u_pdbFileResX, out global::System.Double u_pdbFileResY) { u_pdbFileWidth = default; u_pdbFileHeight = default; u_pdbFileDrop = default; u_pdbFileResX = default; u_pdbFileResY = default; }
        void global::CAMInterOpLib.IArranger.IsInlayObjectClipped(global::System.UInt32 u_uiNr, global::System.UInt32 u_uiInlayObjNr, out global::System.SByte u_pboObjectIsClipped) { u_pboObjectIsClipped = default; }
        void global::CAMInterOpLib.IArranger.GetRequiredPasses(global::System.SByte u_boSetMultiLayerEnabled, global::System.SByte u_boMultiLayerBG_100Percent_DuringLastStep, ref global::System.UInt32 u_puiOutputPasses, ref global::System.Double u_pdbMoveAxisZAfterPassMm, global::System.UInt32 u_uiMultiLayerBeginAt) { }
        void global::CAMInterOpLib.IArranger.ForceCurrentPassForPreview(global::System.Int32 u_inForcePassIdx) { }
        void global::CAMInterOpLib.IArranger.SetLegacyZoomSampleDistributionsPerRepeat(global::System.SByte u_boLegacyZoomSampleDistributionX, global::System.SByte u_boLegacyZoomSampleDistributionY) { }
        void global::CAMInterOpLib.IArranger.SetLegacyDropCalculationForPDF_LEN_DLE(global::System.SByte u_boLegacyDropCalculationPDF_LEN_DLE) { }
    }
}
