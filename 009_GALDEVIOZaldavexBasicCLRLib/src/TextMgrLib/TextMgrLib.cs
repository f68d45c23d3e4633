using System.Runtime.InteropServices;

namespace TextMgrLib
{
	/// <summary>
	/// TypeIdentifier makes this an embedded interop type. The runtime treats it as equivalent to
	/// the text-manager library's EInfoNr by this GUID and name, so both strings must stay exactly
	/// as written. The numeric values must match the COM type library one for one, because only the
	/// integer crosses the interop boundary and selects the message text.
	/// </summary>
	[TypeIdentifier("98C08A1D-DA6A-11D3-9507-00902788D7C1", "TextMgrLib.EInfoNr")]
	public enum EInfoNr
	{
		/// <summary>
		/// Numbering starts at 1, so 0 is not a defined code and an unset field of this type maps
		/// to no message. Every member up to StrippingTestOutputMode (91) takes its value from its
		/// position. Inserting, removing or reordering a line here silently changes every later
		/// code and makes the text manager show a different message.
		/// </summary>
		InfoNr_InvalidZoomFactor = 1,
		InfoNr_ZeroZoomFactor,
		InfoNr_EditNotAllowedInPackage,
		InfoNr_DeleteCursorNotAllowed,
		InfoNr_ProductionCalibToDelete,
		InfoNr_ProductionCalibName,
		InfoNr_ProductionCustomerName,
		InfoNr_ProductionNoReadOnlyDel,
		InfoNr_ProductionNoReadOnlySave,
		InfoNr_LanguageChangedRestart,
		InfoNr_AddChangePrinterRestart,
		InfoNr_FileIsLockedAndCannotBeClosed,
		InfoNr_NothingSelected,
		InfoNr_NothingTransfered,
		InfoNr_ColorBookAlreadyOpen,
		InfoNr_NoColorBookSelected,
		InfoNr_WrongDisplaySlider,
		InfoNr_NoColorsFound,
		InfoNr_SwitchToColoring,
		InfoNr_PreviewProcessingAndCannotBeClosed,
		InfoNr_ImportColorBooksManually,
		InfoNr_CantLoadWholeFile,
		InfoNr_TooMuchLinesToRefine,
		InfoNr_NoMatch,
		InfoNr_CannotRefine,
		InfoNr_InvalidColorbookColor,
		InfoNr_CopyColorBookColorsToOwn,
		InfoNr_NoMultiCutLine,
		InfoNr_MemSettingsChangedRestart,
		InfoNr_ColorwayExistEnterNewName,
		InfoNr_DeleteCursorCategoryNotAllowed,
		InfoNr_UsingQuickMaskInWrongPackage,
		InfoNr_ProductionCalibCharNotAllowed,
		InfoNr_ColorBookReadOnly,
		InfoNr_PCP_MultipleDefCustomer,
		InfoNr_PCP_MultipleDefCalibration,
		InfoNr_SIM_MultipleDefCustomer,
		InfoNr_SIM_MultipleDefSimulation,
		InfoNr_SimulationNoReadOnlyDel,
		InfoNr_SimulationNameRequest,
		InfoNr_CalcNewSimulationZoom,
		InfoNr_NoDesignSelected,
		InfoNr_NoScreenSelected,
		InfoNr_SaveTCP4000Calibration,
		InfoNr_NothingSelectedInBasePacket,
		InfoNr_CheckImported4000ProdCalib,
		InfoNr_NothingVisibleInpackage,
		InfoNr_NoCMYKProfileWasSet,
		InfoNr_CanNotDeleteSelectedPoints,
		InfoNr_NoValidPatch,
		InfoNr_SomeCustomersReadOnly,
		InfoNr_NoReadOnlyDelete,
		InfoNr_NoReadOnlyRename,
		InfoNr_EmptyCustomerCalibNameNotValid,
		InfoNr_WebUpdateCADMsg,
		InfoNr_MaterialAlreadyDefined,
		InfoNr_RasterAlreadyDefined,
		InfoNr_ConvertMayTakeLongTime,
		InfoNr_OnlineInColorPickerNotAllowed,
		InfoNr_LyrObjectsLostResChanged,
		InfoNr_SetupDeviceChanged,
		InfoNr_DeviceTypeNotSame,
		InfoNr_NetShareSuccessful,
		InfoNr_NetShareAccessDenied,
		InfoNr_NetShareDuplicateName,
		InfoNr_NetShareDirNotExist,
		InfoNr_NetShareRedirect,
		InfoNr_RetainerUnknown,
		InfoNr_StopServiceForChangingNrOfChannels,
		InfoNr_MaterialNotSelected,
		InfoNr_LyrObjectsSpaceEvenlyNotPossible,
		InfoNr_LyrObjectsSpaceEvenlyNotValid,
		InfoNr_XMLCharacterNotAllowed,
		InfoNr_ArionWatchDirSettingsFileChanged,
		InfoNr_NeedAdminForChangingNrOfChannels,
		InfoNr_LyrObjectsLostChannelParamsChanged,
		InfoNr_SelfCalibrationParameterSet,
		InfoNr_NotIdenticalToJOBFile,
		InfoNr_SimulationInvalidCustomerName,
		InfoNr_SimulationInvalidSimulationName,
		InfoNr_MAXHeadSettingsParameterSet,
		InfoNr_NotIdenticalToJOBFileWidth,
		/// <summary>
		/// Worth 83. It stays so that every later implicit value keeps its number; removing or
		/// renaming it into use shifts nothing, but deleting the line would renumber every member
		/// up to StrippingTestOutputMode.
		/// </summary>
		InfoNr_Empty1,
		InfoNr_EngraveAutoDepthCalibTestOutputMode,
		InfoNr_EngraveAutoPowerLimitTestOutputMode,
		InfoNr_BackgroundPDFImportFinished,
		InfoNr_LicenseToolbarReset,
		InfoNr_DisplayOfMeasurementNotPossible,
		InfoNr_UndercutCurveNameAlreadyDefined,
		InfoNr_CAMPoliciesNotInitialized,
		InfoNr_StrippingTestOutputMode,
		/// <summary>
		/// Pinned to 93 because the member before it implicitly gets 91, so 92 is never assigned in
		/// this enum. Members after this one continue from 93 (UnlockObjectSize is 94), which keeps
		/// their values independent of any change to the block above.
		/// </summary>
		InfoNr_RecipeSave = 93,
		InfoNr_UnlockObjectSize,
		InfoNr_DeviceGUIModeChanged,
		InfoNr_TerminateSuccessfull,
		InfoNr_TerminateError,
		InfoNr_ElecKeyActivateSuccessful,
		InfoNr_ElecKeyActivateFailed,
		InfoNr_ElecKeyLicenseExpired,
		InfoNr_ElecKeyDaysLeftPeriode,
		InfoNr_ColorbookExportNotAllowed,
		InfoNr_RecalibratePrintformSensor,
		InfoNr_EndRingNameAlreadyDefined,
		InfoNr_CircumferenceNameAlreadyDefined
	}

	/// <summary>
	/// Embedded interop type matched to the library's EQuestionNr by GUID and name, under the same
	/// rules as EInfoNr. This enum has a separate number space, so a question code and an info code
	/// with equal values are unrelated.
	/// </summary>
	[TypeIdentifier("98C08A1D-DA6A-11D3-9507-00902788D7C1", "TextMgrLib.EQuestionNr")]
	public enum EQuestionNr
	{
		/// <summary>
		/// Starts at 1 and has no explicit values after this one, so each member's code is its
		/// position. The last member, I40ParametersScreenNrChanged, is 112. New codes can only be
		/// appended at the end without renumbering existing ones.
		/// </summary>
		QuestionNr_DisplayNewPlugIns = 1,
		QuestionNr_OpenResultFile,
		QuestionNr_SaveChanges,
		QuestionNr_OverwriteExistingFile,
		QuestionNr_DeleteAllCursor,
		QuestionNr_ApplyPackageMove,
		QuestionNr_RemoveLastChanges,
		QuestionNr_DeleteProductionCalib,
		QuestionNr_ProductionCalibExists,
		QuestionNr_FileAlreadyExists,
		QuestionNr_ExportTIFFLab,
		QuestionNr_FileCannotBeSaved,
		QuestionNr_EmergencySave,
		QuestionNr_ProductionCalibSave,
		QuestionNr_DeleteColorBookColor,
		QuestionNr_DeleteAllColorBookColors,
		QuestionNr_DeleteColorBook,
		QuestionNr_RenameColorBook,
		QuestionNr_OperationTakesALongTime,
		QuestionNr_DeletePresetGraph,
		QuestionNr_OverwriteExistingPresetGraph,
		QuestionNr_RenamePresetGraph,
		QuestionNr_FlattenPackages,
		QuestionNr_DeleteAllScreens,
		QuestionNr_DeleteAllColorways,
		QuestionNr_RotateWithMorePackages,
		QuestionNr_Apply,
		QuestionNr_Merge2ndPkgInSrc2,
		QuestionNr_MergeResDifferent,
		QuestionNr_SaveQuickMask,
		QuestionNr_CalculateGamut,
		QuestionNr_DeleteCursorCategory,
		QuestionNr_AbortFileCheck,
		QuestionNr_DeleteCustomer,
		/// <summary>
		/// Shares its name with InfoNr_SaveTCP4000Calibration but is a distinct question code. The
		/// two must not be cast between enums, because their numbers differ.
		/// </summary>
		QuestionNr_SaveTCP4000Calibration,
		QuestionNr_DeleteSimulation,
		QuestionNr_SimulationExists,
		QuestionNr_SimulationSave,
		QuestionNr_SimulationNotExists,
		QuestionNr_CustomerHasSimulation,
		QuestionNr_CustomerHasCalibration,
		QuestionNr_CloseAppsBeforeConvertAndContinue,
		QuestionNr_LyrPositionAllObjectsLost,
		QuestionNr_ConvertCMYKSepToSep,
		QuestionNr_CustomerOverwrite,
		QuestionNr_CalibrationOverwrite,
		QuestionNr_DifferentResOrSize,
		QuestionNr_CalibrationInCMYKBundleDelete,
		QuestionNr_ReRasterSeparation,
		QuestionNr_SpeedAlreadyExists,
		QuestionNr_FlexoCalibSave,
		QuestionNr_LyrPositionObjsWillBeCuttedOrLost,
		QuestionNr_LyrPositionKeepObjsLoadJob,
		QuestionNr_LyrPositionObjStartIntersection,
		QuestionNr_LyrPositionObjWidthIntersection,
		QuestionNr_SeparateProbesMin,
		QuestionNr_SeparateProbesHours,
		QuestionNr_ModifyEntry,
		QuestionNr_DeleteEntry,
		QuestionNr_DifferentActualDeviceModeEndless,
		QuestionNr_DifferentActualDeviceModeFinite,
		QuestionNr_FileForDBConvNotExist,
		QuestionNr_ResetHeadPosition,
		QuestionNr_SwitchLaserOn,
		QuestionNr_DeleteForeignMachine,
		QuestionNr_TransferScreenQuickmask,
		QuestionNr_ShutdownSuction,
		QuestionNr_LyrPositionSettingsAllObjectsLost,
		QuestionNr_LyrPositionInvalidPositionedInsideCanvasArea,
		QuestionNr_SaveSensorCalibValues,
		QuestionNr_ShutterOpen,
		QuestionNr_SetChannelLevelDefaults,
		QuestionNr_SetDefaultsOrLoadCDS,
		QuestionNr_FlexoDefaultSampleDistribution,
		QuestionNr_DeviceToStandBy,
		QuestionNr_LyrPositionObjCutLockedObject,
		QuestionNr_FlexoMaterialListChanged,
		QuestionNr_FlexoMaterialCurveChanged,
		QuestionNr_RunFlattenPackage,
		QuestionNr_DeviceResetToDefaults,
		QuestionNr_DeleteOnlyCustomer,
		QuestionNr_DeleteOnlySimulation,
		QuestionNr_FlexoNrOfChannelsChanged,
		QuestionNr_LyrPositionObjMoveAllTo,
		QuestionNr_CtrlValueTooHighForFiber,
		QuestionNr_UndercutSave,
		QuestionNr_LyrPositionObjRemoveLockedObject,
		QuestionNr_LyrPositionObjRemoveOrCancelLockedObject,
		QuestionNr_LyrPositionMoveObjLoadJob,
		QuestionNr_CancelOutputJob,
		QuestionNr_SaveAOMCurveValues,
		QuestionNr_RestoreLoggingDatabase,
		QuestionNr_PCPChanged,
		QuestionNr_FileOpenedFromNetwork,
		QuestionNr_JobFileOpenedFromNetwork,
		QuestionNr_RemoveBitmap,
		QuestionNr_NewFontsFromJob,
		QuestionNr_CloseForNewFonts,
		QuestionNr_DeleteColorBookRecipesNotAllowed,
		QuestionNr_DeleteColorBookWithoutRecipes,
		QuestionNr_RecipeSave,
		QuestionNr_Reset_LoadDefaultValues,
		QuestionNr_MoveShapeObjsToFirstRepeat,
		QuestionNr_OverwriteJobAndDeleteVerions,
		QuestionNr_EmulationAndGUIModeMismatch,
		QuestionNr_ApplyNewGlobalPendingJobsSettings,
		QuestionNr_LEXFillMode,
		QuestionNr_PlaceOnAllTemplateObjects,
		QuestionNr_NoValidI40ParametersSet,
		QuestionNr_AreI40ParametersValid,
		/// <summary>
		/// Also distinct from InfoNr_RecalibratePrintformSensor. One is asked as a question and the
		/// other shown as information, each looked up in its own table.
		/// </summary>
		QuestionNr_RecalibratePrintformSensor,
		QuestionNr_I40ParametersScreenNrChanged
	}
}
