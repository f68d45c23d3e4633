/*
 * Declares numbered warning codes and the COM interface through which managed code fetches texts
 * by number and asks a COM text manager to show warning, info, question, confirmation, error, task
 * and custom dialogs. The interface has no managed implementation, so every call goes to the COM
 * object it is cast from. Strings cross as BSTRs and enum arguments cross as their integer values.
 * EWarningNr is passed typed to SetWarningDialog, while GetWarningText takes the same codes as a
 * plain int.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TextMgrLib
{
	/// <summary>
	/// Codes are matched by number across the COM boundary, so their values, not their names, are
	/// what both sides share. Only a few members carry explicit values and the rest count up by one
	/// from the previous member, so inserting or removing a line shifts every later implicit value
	/// until the next explicit one.
	/// </summary>
	public enum EWarningNr
	{
		WarningNr_LowPhysicalMemory = 1,
		WarningNr_SwappingWillOccure = 2,
		/// <summary>
		/// Implicit numbering starts here at 3 and reaches 37 at WarningNr_FillOutsidePackage; the
		/// blank line after it does not break the count, so WarningNr_FileFormatNotSupported is 38.
		/// </summary>
		WarningNr_ErrStringConversion,
		WarningNr_NoCutLinePolygon,
		WarningNr_FileInUse,
		WarningNr_NothingSelected,
		WarningNr_FileReadOnly,
		WarningNr_NoPolygonSelected,
		WarningNr_PPNotFound,
		WarningNr_PCPMeasureFailure,
		WarningNr_FeedCorrectionWarning,
		WarningNr_NoHelpAvailable,
		WarningNr_NoPreDefCursorFileAvailable,
		WarningNr_InvalidShape,
		WarningNr_ShapeAlreadyOpen,
		WarningNr_DeselectForRaster,
		WarningNr_CustomerNameNotValid,
		WarningNr_ColorBookNameNotValid,
		WarningNr_DeletedBaseColors,
		WarningNr_NoSufficientMemForPreview,
		WarningNr_PresetGraphNameNotValid,
		WarningNr_NoMoreThanOneScreenInFile,
		WarningNr_TooMuchFilesSelected,
		WarningNr_FillNotCompleted,
		WarningNr_EmbossSepWarning,
		WarningNr_MaskExistWarning,
		WarningNr_IllegalLicenseChars,
		WarningNr_AnnotationNotAvailable,
		WarningNr_DriveReadOnly,
		WarningNr_ShapeTooSmallForPreview,
		WarningNr_ColorBookReadOnly,
		WarningNr_ColorbookColorAlreadyExistDuringCopyToColorBook,
		WarningNr_I3000DropChange,
		WarningNr_ColorwayLocked,
		WarningNr_ColorwayExportDestFileIsOpen,
		WarningNr_MaxNumberOfCursorCategories,
		WarningNr_FillOutsidePackage,

		WarningNr_FileFormatNotSupported,
		WarningNr_DifferentSizeRes,
		WarningNr_NoCustomerSelected,
		WarningNr_NothingToInsert,
		WarningNr_NoCalibrationSelected,
		WarningNr_SavedSimulationDeviceOrResNotAvailable,
		WarningNr_DifferentSimulationDeviceWasSet,
		WarningNr_NothingSelectedForExport,
		WarningNr_CantAddScreen,
		WarningNr_FileInUseChooseAnotherName,
		WarningNr_StripesRemoved,
		WarningNr_OldSTORKCalibration,
		WarningNr_ErrorImportPCP,
		WarningNr_VersionNotSupported,
		WarningNr_OnlyCalibrationImportSupported,
		WarningNr_OnlySimulationImportSupported,
		WarningNr_OnlyColorImportSupported,
		WarningNr_FunctionStillActiv,
		WarningNr_CalibrationCurveCanNotSelected,
		WarningNr_DeviceTypeNotSupported,
		WarningNr_LogoWithVecObj,
		WarningNr_FileContainsNoSeparation,
		WarningNr_NoLicense,
		WarningNr_SeparationOutOfRange,
		WarningNr_PCP_SubstrateBaseColorMeasureFailure,
		WarningNr_ProductionPreProcessingNotSupported,
		WarningNr_CompressionError,
		WarningNr_FlexoDepthCantBeReached,
		WarningNr_LyrPositionObjNoPlace,
		WarningNr_LyrPositionObjLost,
		WarningNr_LyrPositionObjCutted,
		WarningNr_LyrPositionObjCuttedForAvailableWidth,
		WarningNr_CouldNotSaveVecObjIn300,
		WarningNr_CouldNotSaveVirtualAs300,
		WarningNr_FileMayNotBeICMFile,
		WarningNr_WrongEngravingModeProductionPreProcessing,
		WarningNr_CMYKnotAllowed,
		WarningNr_DifferentPackageForF6,
		WarningNr_MachineNameAlreadyExist,
		WarningNr_NotAllCalibrationAxisWeightsKnown,
		WarningNr_InvalidMaterialName,
		WarningNr_FrameupNotAllowed,
		WarningNr_TransferToPhotoShopWithVObjects,
		WarningNr_CMYKEmptyCalibration,
		WarningNr_LyrPositionObjNotAllFilesLoaded,
		WarningNr_FileContainsOnlyVirtualSeparations,
		WarningNr_NoValidRetainerWasSetForFocusWizard,
		WarningNr_TestPatternCannotEngraved,
		WarningNr_OutputApplyNotValid,
		WarningNr_ResolutionAlreadyInList,
		WarningNr_PrinterResolutionChangedForSimulation,
		WarningNr_UnableToDrawColorBlocks,
		WarningNr_LyrPositionInvalidCanvasArea,
		WarningNr_LyrPositionInvalidPositionedInsideCanvasArea,
		/// <summary>
		/// Counting on from 38 makes this member 92, so value 93 is unused before the explicit 94
		/// on the next line.
		/// </summary>
		WarningNr_SomeParametersChangedDuringRetainerChange,
		WarningNr_SetZeroAlpha = 94,
		/// <summary>
		/// The explicit 98 leaves 95 to 97 unused, and counting continues from here, so
		/// WarningNr_PhotoshopVersionNotTested ends up as 220.
		/// </summary>
		WarningNr_BeamLaserDisabled = 98,
		WarningNr_CanNotStartJobNoValidRetainer,
		WarningNr_JobTemplateScreenNotFound,
		WarningNr_JobTemplateVirtualScreen,
		WarningNr_CarrierSheetToSmallForOutput,
		WarningNr_OutputApplyNotValidSoftEdge,
		WarningNr_StructurePatternNoScreens,
		WarningNr_StructurePatternOnlyVirtualScreens,
		WarningNr_CouldNotSaveVecObjFor300,
		WarningNr_CouldNotSaveVirtualFor300,
		WarningNr_ProductionPreProcessingNotSupportedAnalog,
		WarningNr_ProductionPreProcessingNotSupportedDigitalNone,
		WarningNr_ProductionPreProcessingNotSupportedDigitalRaster,
		WarningNr_OutputBadRasterParameter,
		WarningNr_FrameupNotAllowed_Multicolor,
		WarningNr_PPNotFoundForDLEImport,
		WarningNr_CloseLenseRinse,
		WarningNr_OpenLenseRinse,
		WarningNr_GravureCurveConstantRaising,
		WarningNr_GravureCurveConstantFalling,
		WarningNr_FixedBorderToLarge,
		WarningNr_CAMAlphaMask,
		WarningNr_EngraveReportDBBackupFailed,
		WarningNr_PDFNotSupported,
		WarningNr_ProductionPreProcessingNotSupportedInterlaced,
		WarningNr_NoDigital_JobFilesNotSupported,
		WarningNr_MAXCDSSettingsIncompatible,
		WarningNr_InconsistentPrintSequenceInJob,
		WarningNr_3DPreprocessingFilesizeMismatch,
		WarningNr_LyrObjSelectedMaterialNotAvailable,
		WarningNr_LyrObjectNoMacroLink,
		WarningNr_InlayTextDepthNotPossible,
		WarningNr_WrongColorSpaceInPCPMeasure,
		WarningNr_OnlyDesignOrVirtualInShape,
		WarningNr_LowInkForDevice,
		WarningNr_OutputScaleWidthNotAllowed,
		WarningNr_SensorRefAndRampCheck,
		WarningNr_PreProcessingModeNotSupportedJob,
		WarningNr_NoPowerOnDaySelected,
		WarningNr_CalibrationCurveNotAvailable,
		WarningNr_OutputDropNotAllowed,
		WarningNr_NotAllChannelsEnabled,
		WarningNr_FlexoDistortionXNotAllowed,
		WarningNr_FlexoDistortionYNotAllowed,
		WarningNr_FlexoPlateauNotAllowed,
		WarningNr_LogoObjNotAvailableJob,
		WarningNr_CAMMorePackages,
		WarningNr_FlexoUndercutNotAllowed,
		WarningNr_TextObjFontNotAvailable,
		WarningNr_InlayTextObjFontNotAvailable,
		WarningNr_RepeatOrCutNotAllowed,
		WarningNr_OutputModeFixed,
		WarningNr_OrientationFixed,
		WarningNr_NoiseNotAllowed,
		WarningNr_PointLimitNotAllowed,
		WarningNr_RasterModeFixed,
		WarningNr_RasterResYSameAsResX,
		WarningNr_LWThicknessFixed,
		WarningNr_LWDistanceFixed,
		WarningNr_LWNotAllowed,
		WarningNr_LWUndercutNotAllowed,
		WarningNr_BeginAtNotAllowed,
		WarningNr_PrintingMethodNotSupported,
		WarningNr_PrintMediumNotSupported,
		WarningNr_OutputModeNotSupported,
		WarningNr_LockedColorWayChanged,
		WarningNr_SaveUnsavedColorWay,
		WarningNr_SomeOutputParametersChanged,
		WarningNr_SomeOutputParametersChangedPolicies,
		WarningNr_SetFocusForAllChannels,
		WarningNr_MaxNumberOfCursorCategoriesImport,
		WarningNr_StopLoggingService,
		WarningNr_Wrong3DCalcAssociation,
		WarningNr_OutputModeInvertedFor,
		WarningNr_ShapeTouchFit,
		WarningNr_JitterNotAllowed,
		WarningNr_PatchTextureNotFound,
		WarningNr_KitcheSettingsNotFound,
		WarningNr_FilePrinterExists,
		WarningNr_InconsistencyResX,
		WarningNr_InconsistencyResY,
		WarningNr_CAMAlphaMaskLoadJob,
		WarningNr_JobTemplateScreenNotFoundLoadJob,
		WarningNr_FileFormatNotSupportedLoadJob,
		WarningNr_PDFNotSupportedLoadJob,
		WarningNr_FileObjectNotAvailableLoadJob,
		WarningNr_UnableToLoadJob,
		WarningNr_FileObjNotAvailableJob,
		WarningNr_MultiplyNotPossible,
		WarningNr_ObjectsCanNotBePlaced,
		WarningNr_InlayObjPrintingModeNotPossible,
		WarningNr_InlayObjPrintingModeNotPossibleShortMessage,
		WarningNr_ChangeTemplateSizeNotAllowed,
		WarningNr_MarkingObjIndexNotAvailable,
		WarningNr_JobStateOrderNrNotAllowed,
		WarningNr_PixelFrequencyTooHigh,
		WarningNr_InlayObjInvalid,
		WarningNr_ProductionPreProcessingNotSupportedAnalogSetNone,
		WarningNr_MissingObjects,
		WarningNr_LyrObjSelectedUndercutCurveNotAvailable,
		WarningNr_OrderNrChangeOnlyForUnderConstruction,
		WarningNr_OrderNrInvalidLength,
		WarningNr_OrderNrDuplicate,
		WarningNr_RasterCorrectionNotSupported,
		WarningNr_RasterCorrectionNotSupportedMultiBeamInterlaced,
		WarningNr_LaserPLCHostAdapterNotDefined,
		WarningNr_PLCIPNotDefined,
		WarningNr_RestoreSinamicsRampGenParamFromSD,
		WarningNr_InlayObjClipped,
		WarningNr_ApplyPendingJobSettingsNeedRestart,
		WarningNr_RemoveDyeStuffNotAllowed,
		WarningNr_RenameDyeStuffNotAllowed,
		WarningNr_OneDeviceShouldBeSelected,
		WarningNr_LyrObjectAlreadyBinded,
		WarningNr_LyrObjectBindedNoMoreSeparation,
		WarningNr_FileAndFolderCharacterNotAllowed,
		WarningNr_PreLinearizeNotAllowed,
		WarningNr_WrongTechnologyType,
		WarningNr_MillingNotPossible,
		WarningNr_LicenseExpiration,
		WarningNr_LWNotSupported,
		WarningNr_LicenseExpirationDays,
		WarningNr_PhotoshopVersionNotTested,

		/// <summary>
		/// A separate block starts at 3000; WarningNr_MeasureOK is pinned to 3001 explicitly, so it
		/// and the members after it (3002 to 3005) keep their values even if members above change.
		/// </summary>
		WarningNr_OutputMasterFaild = 3000,
		WarningNr_MeasureOK = 3001,
		WarningNr_MeasureCanceled,
		WarningNr_JobStarted,
		WarningNr_OutputOK,
		WarningNr_OutputCanceled,


		/// PDF Importer warnings - used by the PDFImporter with adding 4000
		/// PDF version in metadata and header is inconsistent
		PDF_PDFXVerInconsistent = 4001,
		/// PDF version in metadata not supported
		PDF_PDFXVerNotSupported = 4002,
		/// >PDF file contains unsupported element and was not imported
		/// Only Text, Images and Paths are supported
		PDF_ElementNotImported = 4003,
		/// PDF file does not contain a PDF/X version
		PDF_PDFXVerNotFound = 4004,
		/// PDF file contains an unknown image type
		PDF_UnknownImageType = 4005,
		/// PDF File contains a not supported tiling pattern
		PDF_TilingPattern = 4006,
		/// PDFX version is wrong, e.g. PDFX/4 in header but PDFX-1a in Metadata
		PDF_PDFXWrongVersion = 4007,
		/// PDF File contained no valid model information - model was therefore lost
		PDF_EmptyModelDeleted = 4008

	};

	/// <summary>
	/// ComImport with this Guid declares an existing COM interface rather than defining a new one;
	/// because it derives directly from IUnknown, each method maps to a vtable slot in declaration
	/// order, so reordering, inserting or removing methods changes which native method every later
	/// call reaches.
	/// </summary>
	[ComImport]
	[Guid("98C08A2A-DA6A-11D3-9507-00902788D7C1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ITextManager
	{
		/// <summary>
		/// Every member returns void without PreserveSig, so the interop layer checks the HRESULT
		/// of each call and turns a failure into an exception instead of a return value.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void GetResult(out int Result);

		/// <summary>
		/// The ETextNr argument crosses as its integer value; the BSTR that comes back is copied
		/// into a managed string and released by the marshaler.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetString([In] ETextNr TxtNr, [MarshalAs(UnmanagedType.BStr)] out string String);


		/// <summary>
		/// Takes the error number as a plain int, unlike GetString, so any integer can be passed
		/// without an enum cast.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void GetErrorText([In] int ErrorNr, [MarshalAs(UnmanagedType.BStr)] out string String);

		/// <summary>
		/// The managed string is turned into a BSTR for the duration of the call only.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetErrorDialogSPAString([In, MarshalAs(UnmanagedType.BStr)] string u_bstrSPAString );
		
		/// <summary>
		/// The typed EWarningNr crosses as an int, so the numbering rules of that enum decide which
		/// dialog appears.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetWarningDialog([In] EWarningNr WarningNumber);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetInfoDialog([In] EInfoNr InfoNumber);

		/// <summary>
		/// ButtonMode is an unsigned value passed through unchanged; nothing on this side checks
		/// its range.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetQuestionDialog([In] EQuestionNr QuestionNumber,
										[In] uint ButtonMode);

		/// <summary>
		/// Uses the same question number as SetQuestionDialog, plus a BSTR string and an unsigned
		/// type value passed through as given.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetQuestionDialogEx( [In] EQuestionNr u_inQuestionNumber, 
											[In, MarshalAs(UnmanagedType.BStr)] string u_bstrLangIndependentString, 
											[In] uint u_uiType );

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetCustomDialog( [In, MarshalAs(UnmanagedType.BStr)] string u_bstrTitleName, 
											 [In, MarshalAs(UnmanagedType.BStr)] string u_bstrInfo, 
											  [In] uint u_uiType );

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetConfirmationDialog([In] EConfirmationNr ConfirmationNumber);

		/// <summary>
		/// Takes a warning code as int, so an EWarningNr value, including the 3000 and 4000 blocks,
		/// has to be cast before it is passed.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void GetWarningText([In] int u_inWarningNr, [MarshalAs(UnmanagedType.BStr)] out string String);


		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetTaskDialogOnlyOK( [In, MarshalAs(UnmanagedType.BStr)] string u_bstrTitleName,
										   [In, MarshalAs(UnmanagedType.BStr)] string u_bstrMainInstruction,
											  [In, MarshalAs(UnmanagedType.BStr)] string u_bstrContent,
											   [In] int u_inIcon);

		
		/// <summary>
		/// The labels travel as a SAFEARRAY of VT_INT, which carries its own bounds, while the
		/// label count is a separate argument, so the two are independent values the caller
		/// supplies.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetCustomDialogExSafe( [In, MarshalAs(UnmanagedType.BStr)] string u_bstrTitleName, 
													 [In, MarshalAs(UnmanagedType.BStr)] string u_bstrInfo, 
													  [In] uint u_uiType, 
													   [In] uint u_uiNrOfButtonLabels,
														[In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_INT)] int[] u_pinLabels );
			
		/// <summary>
		/// Like GetWarningText, takes the info number as int while SetInfoDialog takes the typed
		/// EInfoNr.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void GetInfoText([In] int u_inInfoNr, [MarshalAs(UnmanagedType.BStr)] out string String);

		/// <summary>
		/// Unlike the other text getters, takes the typed EQuestionNr, matching SetQuestionDialog.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void GetQuestionText([In] EQuestionNr u_eQuestionNr, [MarshalAs(UnmanagedType.BStr)] out string String);

		/// <summary>
		/// The error object is passed as a COM interface pointer rather than copied, so the callee
		/// works on the caller's object.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetErrorDialogExt([In, MarshalAs(UnmanagedType.Interface)] IErrorInfo u_pErrorInfo);

		/// <summary>
		/// Takes an sbyte rather than a bool, so a single byte crosses unchanged instead of going
		/// through the marshaler's bool conversion.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void SetModernUIStyleForDialogs([In] sbyte u_boModernUIStyle);
	}
}
