/*
 * Declares the integer event codes that observers exchange and the COM progress-query interface,
 * both as plain interop definitions with no logic. _EObserverEvent gives each event an explicit
 * int, so values cross the COM boundary as raw numbers and every member must keep its assigned
 * number. IQueryProgress is an IUnknown-based COM import, so its calls go through the unmanaged
 * vtable in declaration order; its two methods must stay in this order and keep these signatures.
 * GetProgressStatus takes a progress index and fills a sub-thread count, a SAFEARRAY of unsigned
 * progress values, two BSTR texts, a _EProgressStatus and an sbyte flag. GetProgressIndex maps a
 * view, passed as IUnknown, to such an index.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ObserverModuleLib
{

    # pragma warning disable 1591    // Disable warning about XML documentation for public members

    /// <summary>
    /// Generated from IDL enum "_EObserverEvent"
    /// </summary>
public enum _EObserverEvent : int
{
    /// <summary>
    /// Destroy is 0, which is also default(_EObserverEvent), so an unassigned field or a zeroed
    /// value of this type reads as Destroy rather than as no event at all.
    /// </summary>
    ObserverEvent_Destroy = 0,
    ObserverEvent_ScreenSequenceChanged = 1,
    ObserverEvent_MaskSequenceChanged = 2,
    ObserverEvent_PackageSequenceChanged = 3,
    /// <summary>
    /// BaseColorChanged (4) and MultipleBaseColorChanged (113) are distinct codes, so a handler
    /// that switches on one of them does not see the other.
    /// </summary>
    ObserverEvent_BaseColorChanged = 4,
    ObserverEvent_MarkAreaChanged = 5,
    ObserverEvent_ProtectAreaChanged = 6,
    /// <summary>
    /// Add and remove codes come in adjacent pairs (7/8, 10/11, 12/13, 14/15, 16/17), but nothing
    /// in the enum ties the two members of a pair together beyond their numbers.
    /// </summary>
    ObserverEvent_AddScreen = 7,
    ObserverEvent_RemoveScreen = 8,
    ObserverEvent_CopyScreen = 9,
    ObserverEvent_AddMask = 10,
    ObserverEvent_RemoveMask = 11,
    ObserverEvent_AddColorway = 12,
    ObserverEvent_RemoveColorway = 13,
    ObserverEvent_AddPicture = 14,
    ObserverEvent_RemovePicture = 15,
    ObserverEvent_AddPackage = 16,
    ObserverEvent_RemovePackage = 17,
    ObserverEvent_BlotchChanged = 18,
    ObserverEvent_SendEventFromHandler = 19,
    ObserverEvent_UndoRedoListChanged = 20,
    ObserverEvent_MarkChanged = 21,
    ObserverEvent_ProtectChanged = 22,
    ObserverEvent_MarkColorChanged = 23,
    ObserverEvent_ScreenNameChanged = 24,
    ObserverEvent_MaskNameChanged = 25,
    ObserverEvent_PictureNameChanged = 26,
    ObserverEvent_PackageNameChanged = 27,
    ObserverEvent_ColorwayNameChanged = 28,
    ObserverEvent_CursorTypeChanged = 29,
    ObserverEvent_CursorColorChanged = 30,
    ObserverEvent_LineStyleChanged = 31,
    ObserverEvent_ProgressInitialized = 32,
    ObserverEvent_ProgressUpdated = 33,
    ObserverEvent_ProgressTerminated = 34,
    /// <summary>
    /// ProgressTerminated (34) has a lower value than ProgressPreTerminated (35), so the numeric
    /// order of the progress codes 32 to 35 does not follow the order their names suggest; compare
    /// these codes for equality, not with less-than or greater-than.
    /// </summary>
    ObserverEvent_ProgressPreTerminated = 35,
    ObserverEvent_AutoProgressing = 36,
    ObserverEvent_CreateDestPattern = 37,
    ObserverEvent_PatternLockChanged = 38,
    /// <summary>
    /// ThreadTerminated (39) and CAMThreadTerminated (179) are separate values, so an observer that
    /// handles one does not receive the other.
    /// </summary>
    ObserverEvent_ThreadTerminated = 39,
    ObserverEvent_ShowPreview = 40,
    /// <summary>
    /// ProgressError (41) and ProgressNrOfThreadsChanged (78) lie outside the 32 to 35 progress
    /// block, so a range test over 32 to 35 misses both of them.
    /// </summary>
    ObserverEvent_ProgressError = 41,
    ObserverEvent_ColorwayChanged = 42,
    ObserverEvent_UpdatePreviewSlider = 43,
    ObserverEvent_ResizePreview = 44,
    ObserverEvent_ResetPreview = 45,
    ObserverEvent_HidePreview = 46,
    ObserverEvent_ColorInfoLoaded = 47,
    ObserverEvent_ModelCompress = 48,
    ObserverEvent_ModelOpacityChanged = 49,
    ObserverEvent_BlendOpacityChanged = 50,
    ObserverEvent_OutputParameterChanged = 51,
    ObserverEvent_ToggleScreen = 52,
    ObserverEvent_ToggleMask = 53,
    ObserverEvent_TogglePicture = 54,
    ObserverEvent_PatternChanged = 55,
    ObserverEvent_MaskOverviewChanged = 56,
    ObserverEvent_PreviewPartSelected = 57,
    ObserverEvent_StartPreviewPartSelect = 58,
    ObserverEvent_StartPreviewPartSet = 59,
    /// <summary>
    /// SelectModel (60) and MultipleSelectModel (95) are separate codes; code that handles
    /// selection has to list both cases to react to either.
    /// </summary>
    ObserverEvent_SelectModel = 60,
    ObserverEvent_CurrentPackageChanged = 61,
    /// <summary>
    /// BeforeDocChanged (62) and DocChanged (63) are two independent values, so an observer that
    /// needs both notifications must handle both codes.
    /// </summary>
    ObserverEvent_BeforeDocChanged = 62,
    ObserverEvent_DocChanged = 63,
    ObserverEvent_OverlayStructChanged = 64,
    ObserverEvent_AddItemsToOverlayStruct = 65,
    ObserverEvent_UpdatePreview = 66,
    ObserverEvent_DropChanged = 67,
    ObserverEvent_PictureEditColorChanged = 68,
    ObserverEvent_ScreenEditColorChanged = 69,
    ObserverEvent_MaskEditColorChanged = 70,
    ObserverEvent_RawDataChanged = 71,
    ObserverEvent_ColorInfoModeChanged = 72,
    ObserverEvent_EyeDropperChanged = 73,
    ObserverEvent_EyeDropperColorChanged = 74,
    ObserverEvent_PreviewDisplayModeChanged = 75,
    ObserverEvent_CursorChanged = 76,
    ObserverEvent_ProtectMarkClipboardChanged = 77,
    ObserverEvent_ProgressNrOfThreadsChanged = 78,			// allows changing the nr of threads during operation
    ObserverEvent_EditUpdateReady = 79,
    ObserverEvent_EntireModel = 80,
    /// <summary>
    /// RemoveAllTemporaryModels (81), RemoveModel (124) and RemoveTemporaryModel (125) are distinct
    /// codes with no numeric grouping, so no single range test covers all three.
    /// </summary>
    ObserverEvent_RemoveAllTemporaryModels = 81,
    ObserverEvent_ScreenShadingChanged = 82,
    ObserverEvent_MultipleToggleModel = 83,
    ObserverEvent_PreviewPartAborted = 84,
    ObserverEvent_StartGlobalSelection = 85,
    ObserverEvent_DisableEditPlugin = 86,
    ObserverEvent_GlobalFetchingStatusChanged = 87,
    ObserverEvent_ColorwayPropertyChanged = 88,
    ObserverEvent_SPMNewColor = 89,					//2015
    ObserverEvent_DisplayModeChanged = 90,			// for FlashEdit
    ObserverEvent_RubberStatusChanged = 91,			// for FlashEdit
    ObserverEvent_SetPatternToRenderPipeline = 92,  // if render pipeline varies reference pattern set with this event
    ObserverEvent_AnnotationStatusChanged = 93,		// for FlashEdit
    ObserverEvent_RegistrySettingsChanged = 94,
    ObserverEvent_MultipleSelectModel = 95,			// for FlashEdit
    ObserverEvent_SaveCIStructs = 96,
    ObserverEvent_LoadCIStructs = 97,
    /// <summary>
    /// DestroyAdditionalPattern (98), ModelContainerDestroy (132) and DestroySceneObject (185) are
    /// separate from Destroy (0), so a check for value 0 alone does not catch them.
    /// </summary>
    ObserverEvent_DestroyAdditionalPattern = 98,
    ObserverEvent_UnitChanged = 99,					// for Units
    ObserverEvent_OverlayProtectionChanged = 100,   // for FlashEdit
    ObserverEvent_EyeDropperSelectionChanged = 101,
    ObserverEvent_ColorModelChanged = 102,			// for ColorSpace
    ObserverEvent_PreChangePatternOfDocAndView = 103,	// This event is sent before DoActPattern is called and is used by ColorWayView.
    ObserverEvent_OpenColorwayView = 104,
    ObserverEvent_BaseColorForColorwayNrChanged = 105,
    ObserverEvent_ColorPickTargetChanged = 106,
    ObserverEvent_ConfirmationSettingsChanged = 107,
    ObserverEvent_ColorBookColorClicked = 108,
    ObserverEvent_HalftoneXYZChanged = 109,				// for ScreenPlugin
    ObserverEvent_ColorSetChanged = 110,				// for Color Set
    ObserverEvent_ColorPickerLButtonUp = 111,			// for ColorPicker
    ObserverEvent_PreviewZoomChanged = 112,             // for AdvancedCI
    ObserverEvent_MultipleBaseColorChanged = 113,       // for AdvancedCI
    /// <summary>
    /// Numbering continues without a gap into the next member, 115. The whole list runs from 0 to
    /// 220 with each value used once, giving 221 members.
    /// </summary>
    ObserverEvent_PackagePosChanged = 114,              // for AdvancedCI
    //*************************** 2016 **********************************
    ObserverEvent_NewColorSetCreated = 115,             //2016
    ObserverEvent_ColorSetDeleted = 116,                //2016
    ObserverEvent_ColorSetRenamed = 117,                //2016
    ObserverEvent_ColorSetDuplicated = 118,             //2016
    ObserverEvent_ColorSetImported = 119,               //2016
    ObserverEvent_EngravingModeChanged = 120,           //2016
    ObserverEvent_CWOnlineChanged = 121,				//2016 Document
    /// <summary>
    /// StartPaste (122) and EndPaste (123) are adjacent, as are StartReorgMemory/EndReorgMemory
    /// (134/135), BeginPackageTransformation/EndPackageTransformation (148/149) and
    /// StartXXDo/EndXXDo (153/154); the enum itself does nothing to enforce that one member of a
    /// pair is followed by the other.
    /// </summary>
    ObserverEvent_StartPaste = 122,
    ObserverEvent_EndPaste = 123,
    ObserverEvent_RemoveModel = 124,					//2016
    ObserverEvent_RemoveTemporaryModel = 125,			//2016
    ObserverEvent_MaskContentChanged = 126,				//2016
    ObserverEvent_MaskContentEmpty = 127,
    ObserverEvent_QuickMaskDisplayModeChanged = 128,
    ObserverEvent_LastUsedPrinterChanged = 129,
    ObserverEvent_ColorwaySequenceChanged = 130,
    ObserverEvent_HotKeyPressed = 131,
    ObserverEvent_ModelContainerDestroy = 132,			//2016
    ObserverEvent_PrinterProfileChanged = 133,
    ObserverEvent_StartReorgMemory = 134,
    ObserverEvent_EndReorgMemory = 135,
    ObserverEvent_PatternValidityChanged = 136,			//2016
    ObserverEvent_HiddenPatternReopened = 137,
    ObserverEvent_AddPackageForBkgStructure = 138,
    ObserverEvent_RemovePackageForBkgStructure = 139,
    ObserverEvent_LoadModel = 140,
    ObserverEvent_UnloadModel = 141,
    ObserverEvent_CAMGUIScreenNrChanged = 142,
    ObserverEvent_CAMGUIOutputParameterChanged = 143,
    ObserverEvent_CAMGUIRasterParameterChanged = 144,
    ObserverEvent_CAMGUIOtherParameterChanged = 145,
    ObserverEvent_RenderingColorSpaceChanged = 146,
    ObserverEvent_SimulationParameterChanged = 147,
    ObserverEvent_BeginPackageTransformation = 148,
    ObserverEvent_EndPackageTransformation = 149,
    ObserverEvent_ToggleStatusForBkgStruct = 150,
    ObserverEvent_UpdateForOutputParameter = 151,
    ObserverEvent_PCPChanged = 152,
    ObserverEvent_StartXXDo = 153,
    ObserverEvent_EndXXDo = 154,
    ObserverEvent_CMYKPropertyChanged = 155,
    ObserverEvent_CMYKProfileChanged = 156,
    ObserverEvent_BrushGroupChanged = 157,          //2017
    ObserverEvent_ModelSelectionAndColorChanged = 158,
    ObserverEvent_FlashDisplayModeChanged = 159,    //2017
    ObserverEvent_VectorMultiplyDisplayModeChanged = 160,
    ObserverEvent_JobSizeDisplayModeChanged = 161,
    ObserverEvent_JobSizeModeChanged = 162,
    ObserverEvent_JobSizeChanged = 163,
    ObserverEvent_ObjectFlattened = 164,
    /// <summary>
    /// VectorObjectSet (165), VectorObjIdxChanged (168), the grouping and selection codes (173 to
    /// 175), VectorNameChanged (184) and VectorObjectsFlattened (187) are scattered rather than
    /// contiguous, so vector-related handling cannot rely on a numeric range.
    /// </summary>
    ObserverEvent_VectorObjectSet = 165,
    ObserverEvent_EditUndo = 166,
    ObserverEvent_PCPCalibrationNameChanged = 167,
    ObserverEvent_VectorObjIdxChanged = 168,
    ObserverEvent_LowPhysicalMemory = 169,
    ObserverEvent_TouchFitScreenInCIChanged = 170,
    ObserverEvent_TouchFitFocusChanged = 171,
    ObserverEvent_PressureMappingModeChanged = 172,
    ObserverEvent_VectorObjGroupingChanged = 173,
    ObserverEvent_VectorObjSelectionChanged = 174,
    ObserverEvent_VectorObjShouldBeSelected = 175,
    ObserverEvent_ActiveCAMDeviceChanged = 176,     //2017
    ObserverEvent_VectorInfoFocusChanged = 177,
    ObserverEvent_BestARCHIVEFlagChanged = 178,
    ObserverEvent_CAMThreadTerminated = 179,
    ObserverEvent_CreateBitmapForModel = 180,
    ObserverEvent_EnableColorInfoOpacitySlider = 181,
    ObserverEvent_MaterialListChanged = 182,
    ObserverEvent_MaterialCurveChanged = 183,
    ObserverEvent_VectorNameChanged = 184,
    ObserverEvent_DestroySceneObject = 185,
    ObserverEvent_GamutProfileChanged = 186,
    ObserverEvent_VectorObjectsFlattened = 187,
    ObserverEvent_CreateRenderPipeline = 188,
    /// <summary>
    /// The ForObservingHost codes 189, 190 and 191 are values apart from PCPChanged (152),
    /// MaterialCurveChanged (183) and MaterialListChanged (182); a switch that handles only the
    /// plain code does not receive the ForObservingHost variant.
    /// </summary>
    ObserverEvent_PCPChangedForObservingHost = 189,
    ObserverEvent_MaterialCurveChangedForObservingHost = 190,
    ObserverEvent_MaterialListChangedForObservingHost = 191,
    /// <summary>
    /// ToggleQuickMask (192) stands apart from the other toggle codes 52 to 54 and
    /// MultipleToggleModel (83), so toggle handling keyed on 52 to 54 does not include it.
    /// </summary>
    ObserverEvent_ToggleQuickMask = 192,
    ObserverEvent_PreExitConnectionOfActiveCAMDevice = 193, //2018
    ObserverEvent_PreDllReleaseModuleMgr = 194,
    ObserverEvent_CAMChannelParameterChanged = 195,
    ObserverEvent_EngravingFinished = 196,
    ObserverEvent_CAMSettingsChangedUpdateUI = 197,
    ObserverEvent_CAMEngravingAbort = 198,
    ObserverEvent_CAMChannelSettingsChanged = 199,
    ObserverEvent_CAMSettingsChangedAndUpdateFilesOnCanvasUpdateUI = 200,
    ObserverEvent_CAMEngravingFinishedSuccessfully = 201,
    /// <summary>
    /// CAMAxisZParamsChanged (202) is separate from the other CAM settings codes (142 to 145, 195,
    /// 197, 199, 200, 214), which are spread across the list rather than grouped.
    /// </summary>
    ObserverEvent_CAMAxisZParamsChanged = 202,
    ObserverEvent_DisplayGamutDeltaEChanged = 203,
    ObserverEvent_UndercutListChanged = 204,
    ObserverEvent_WacomPressureSensitivityChanged = 205,
    ObserverEvent_FileListChanged = 206,
    ObserverEvent_CursorDiameterChanged = 207,
    ObserverEvent_CursorExtendedParameterChanged = 208,
    ObserverEvent_JoiningColorChanged = 209,				//2019
    ObserverEvent_RecipeInfoChanged = 210,
    ObserverEvent_KitchenKeyChanged = 211,
    ObserverEvent_RecipePermissionsChanged = 212,
    ObserverEvent_KitchenInfoChanged = 213,
    ObserverEvent_CAMJobSettingsChanged = 214,				// after navigating into a folder
    ObserverEvent_PDMFlagChanged = 215,
    ObserverEvent_CAMServiceAccessChanged = 216,
    ObserverEvent_CAMPoliciesChanged = 217,
    ObserverEvent_PreDllReleaseCAMPolicyMgr = 218,
    /// <summary>
    /// PatternLockChangedForAddColorInfo (219) is a separate code from PatternLockChanged (38), so
    /// handlers for one do not fire for the other.
    /// </summary>
    ObserverEvent_PatternLockChangedForAddColorInfo = 219,
    /// <summary>
    /// PreviewOverlapChanged (220) is the highest value. A new member therefore takes 221 or above,
    /// because existing numbers are fixed by the int values passed across COM. An int outside 0 to
    /// 220 that arrives from unmanaged code still casts to this enum without error; Enum.IsDefined
    /// is needed to detect it.
    /// </summary>
    ObserverEvent_PreviewOverlapChanged = 220
}

}

namespace ProgressMgrLib
{

	/// <summary>
	/// Generated from IDL interface "IQueryProgress"
	/// </summary>
	[ComImport]
    [Guid("05547B11-42B1-11D4-827E-00508B03223A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IQueryProgress
    {
        /// <summary>
        /// Overrides the OTP callback to get the progress of a thread.
        /// </summary>
        /// <remarks>
        /// Generated from IDL method "IQueryProgress.GetProgressStatus"
        /// </remarks>
        [MethodImpl(MethodImplOptions.InternalCall)] void GetProgressStatus(
            [In] uint u_uiIndex,
            out uint u_puiNrOfSubThreads,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UINT)] out uint[] u_uippProgressValues,
            [MarshalAs(UnmanagedType.BStr)] out string u_pbstrTimeRemaining,
            [MarshalAs(UnmanagedType.BStr)] out string u_pbstrName,
            out _EProgressStatus u_peProgressStatus,
            out sbyte u_pboDisplaySlowest);

        /// <summary>
        /// Overrides the OTP callback to get the ProgressMgr index of a specified view.
        /// OTP: OutputPlugIn has to call this function manually, because the
        /// ProgressMgr will only receive the GetProgressIndex() call if the ThreadCWrap wrappes a thread - not if 
		/// the thread is buit into the OutputPlugIn itself!
        /// </summary>
        /// <remarks>
        /// Generated from IDL method "IQueryProgress.GetProgressIndex"
        /// </remarks>
        [MethodImpl(MethodImplOptions.InternalCall)] void GetProgressIndex(
            [In, MarshalAs(UnmanagedType.IUnknown)] object u_pIView,
            out int u_pinIndex);

    }

}
