/*
 * Declares the integer enumerations and one sequential-layout struct that managed code exchanges
 * with native code; none of it executes. Both sides agree on member numbers, not names, so a value
 * read across the boundary means only what its number means on the other side. Some enums hold
 * aliased members that share a value, marker members that bound a range, a negative sentinel, or
 * values that can be ORed as bits. Code that switches on or prints these enums must allow for
 * that. _EEngraveTestPatternInfo embeds four of these enums as 4-byte fields, so its native layout
 * depends on their underlying int type.
 */
namespace CAMInterOpLib {
    #region Enums
    /// <summary>
    /// The enums in this file mirror the type library's. The numeric values travel as plain ints between the managed and
    /// native sides, so existing members must never be renumbered; new members are safest appended
    /// with new values.
    /// </summary>
    public enum _EConflictInfo {
        /// <summary>
        /// Zero is the value of default(_EConflictInfo) and of any zero-initialized field, so a
        /// conflict that was never set reads as Undefined rather than as a real conflict.
        /// </summary>
        ConflictInfo_Undefined = 0,
        ConflictInfo_OutputMode_LaserRestartWithinFile = 1,
        ConflictInfo_TestOutput_LaserRestartWithinFile = 2,
        ConflictInfo_PreEngrave_LaserRestartWithinFile = 3,
        ConflictInfo_TestOutput_WidthTooLarge = 4,
        ConflictInfo_TooManyParts = 5,
        ConflictInfo_CircumList = 6,
        ConflictInfo_EndRingList = 7,
        ConflictInfo_NoAvailableMaterial = 8,
        ConflictInfo_MaterialThickness = 9,
        ConflictInfo_NoAvailableUndercutCurve = 10,
        ConflictInfo_NoReferenceObjParams = 11,
        ConflictInfo_InlayFont = 12,
        ConflictInfo_Font = 13,
        ConflictInfo_MissingObject = 14,
        ConflictInfo_EngravingDimension = 15,
        ConflictInfo_InvalidLinkObj = 16,
        ConflictInfo_CentrifualForceLimitTooHigh = 17,
        ConflictInfo_DifferentNrOfOutputPasses = 18,
        ConflictInfo_DifferentPowerLimit = 19,
        ConflictInfo_DifferentPart = 20,
        ConflictInfo_MultiOutputEngravingNotPossible = 21,
    }

    public enum _EDataSetState {
        /// <summary>
        /// Zero is the default, so a state that was never assigned reads as NotSet and cannot be
        /// mistaken for NotFound, which is 1.
        /// </summary>
        DataSetState_NotSet = 0,    // NOT_SET
        DataSetState_NotFound = 1,  // PromptResults.b_NOT_FOUND.ToString()
        DataSetState_NotSynchron = 2,
        DataSetState_Synchron = 3
    }

    public enum _EDeviceTypeID {
        #region marker
        /// <summary>
        /// MarkerBegin and Undefined share the value 0, so they compare equal and Enum.ToString or
        /// GetName on 0 may return either name. A switch cannot list both as separate case labels.
        /// The device IDs between the markers run from 1 through 44, which makes 44 members.
        /// </summary>
        DeviceTypeID_MarkerBegin = 0,
        #endregion
        DeviceTypeID_Undefined = 0,
        DeviceTypeID_Morpheus621X = 1,
        DeviceTypeID_ecoLEN531X = 2,
        DeviceTypeID_bestLEN541X = 3,
        DeviceTypeID_Agrios51XX = 4,
        DeviceTypeID_rotaLEN551X = 5,
        DeviceTypeID_Helios6010 = 6,
        DeviceTypeID_Morpheus631XF = 7,
        DeviceTypeID_bestLEN641X = 8, // bestLEN6013
        DeviceTypeID_LEN4000bL = 9,
        DeviceTypeID_Neos5010 = 10,
        DeviceTypeID_bestLEN841X = 11, // LEN821X or LEN8019
        DeviceTypeID_NeosFCLD = 12,
        DeviceTypeID_MAX4000 = 13,
        DeviceTypeID_DLE6510 = 14,
        DeviceTypeID_rotaLEN561X = 15, // LEN551X or LEN5519
        DeviceTypeID_LEX68XX = 16,
        DeviceTypeID_Agrios52XX = 17,
        DeviceTypeID_rotaLEX6630F = 18,
        DeviceTypeID_TestMachine = 19,
        DeviceTypeID_LEX68XXC = 20,
        DeviceTypeID_LEX861X = 21,
        DeviceTypeID_LEX69XX = 22,
        DeviceTypeID_DLX7XX = 23,
        DeviceTypeID_LEX70XX = 24,
        DeviceTypeID_DLE761X = 25,
        DeviceTypeID_bestLEN511X = 26, // new LEN6009B machine
        DeviceTypeID_GalvanoDevice = 27,
        DeviceTypeID_DeveloperDevice = 28, // special developer device for testing (simulation of serial communication -> engraving thread is running independent)
        DeviceTypeID_variLEX7XXX = 29,
        DeviceTypeID_ecoLEN731X = 30,
        DeviceTypeID_bestLEN741X = 31,
        DeviceTypeID_variLEX82XX = 32,
        DeviceTypeID_variLEX81XX = 33,
        DeviceTypeID_rotaLEN751X = 34,
        DeviceTypeID_secuLEN761X = 35,
        DeviceTypeID_variLEX81XXT = 36, // taskLEX810XT
        DeviceTypeID_DLE861XC = 37,
        DeviceTypeID_DLE861XF = 38,
        DeviceTypeID_DLE8011 = 39,
        DeviceTypeID_LEN831X = 40,
        DeviceTypeID_LEN871X = 41,
        DeviceTypeID_LEX80XX = 42,
        DeviceTypeID_LEX891X = 43,
        DeviceTypeID_LEN931X = 44,
        #region marker
        /// <summary>
        /// MarkerEnd sits one past the last device ID, 44. If a device is appended as 45, MarkerEnd
        /// has to rise to 46. Left at 45, any range test written as id &lt; DeviceTypeID_MarkerEnd
        /// would reject the new device.
        /// </summary>
        DeviceTypeID_MarkerEnd = 45,
        #endregion
    }

    public enum _EEmulationMode {
        /// <summary>
        /// NoEmulation is zero, so a default or zero-initialized value means no emulation is
        /// active.
        /// </summary>
        EmulationMode_NoEmulation = 0,
        EmulationMode_EmulationForJobEditor = 1,
        EmulationMode_EmulationForCAMTest = 2,
    }

    public enum _EEngravableMarkingMode {
        EngravableMarkingMode_Edit = 0,
        EngravableMarkingMode_Binding = 1,
        /// <summary>
        /// This member lacks the EngravableMarkingMode_ prefix but is numbered in sequence as 2,
        /// after Edit 0 and Binding 1.
        /// </summary>
        MarkingBlackLineWork = 2,
    }

    public enum _EEngravableMarkingType {
        EngravableMarkingType_Round = 0,
        EngravableMarkingType_Square = 1
    }

    public enum _EEngravableMarkingUse {
        EngravableMarkingUse_Pico = 0,
        EngravableMarkingUse_PicoTable = 1,
        EngravableMarkingUse_HairCross = 2,
        EngravableMarkingUse_PicoFullTable = 3
    }

    public enum _EEngravableObjectType {
        EngravableObjectType_Pattern = 0,
        EngravableObjectType_Text = 1,
        EngravableObjectType_PDF = 2,
        EngravableObjectType_DLE = 3,
        EngravableObjectType_Mark = 4,
        EngravableObjectType_Template = 5,
        EngravableObjectType_TIFF = 6,
        EngravableObjectType_LEN = 7
    }

    public enum _EEngraveCmdMode {
        EngraveCmdMode_Normal = 0,
        EngraveCmdMode_CalibrateFocus = 1,
        EngraveCmdMode_CalibrateLaserBeam = 2,
        EngraveCmdMode_CalibrateInterlacedLaserBeam = 3,
        EngraveCmdMode_AutoDepthCalibration = 4,
        EngraveCmdMode_AutoPowerLimit = 5,
        EngraveCmdMode_CalibrateFocusVLine = 6,
        EngraveCmdMode_Stripping = 7,
        EngraveCmdMode_CalibrateFocusWithCurrentJob = 8,
        EngraveCmdMode_MultiChannelSingleshot = 9,
        EngraveCmdMode_MillingCalibrationDistanceToPrintformSurface = 10,
    }

    /// <summary>
    /// The field order, the field types and Pack = 8 fix
    /// the memory layout that the native side reads. Enum fields marshal as 4-byte ints, uints as 4
    /// bytes and doubles as 8 bytes. The layout works out as follows: eEngraveCmdMode at offset 0,
    /// then 4 bytes of padding so dbDrumSpeed starts at 8. The twelve doubles end at 104, and the
    /// six 4-byte fields then fill 104..128, for a total size of 128 bytes. Reordering, inserting
    /// or retyping a field shifts every later offset on the native side.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
    public struct _EEngraveTestPatternInfo {
        /// <summary>
        /// default(_EEngraveTestPatternInfo) sets every double to 0 and each enum field to its zero
        /// member: EngraveCmdMode_Normal, EngravingMode_Digital, PrintMedium_Screen and
        /// FocusWizardEngravingMode_Digital_Rings_Crosses. Callers that leave a field unset
        /// therefore send those modes, not an invalid value.
        /// </summary>
        public  _EEngraveCmdMode eEngraveCmdMode;
        public double dbDrumSpeed;
        public double dbCircumference;
        public double dbFirstValue;
        public double dbStepSize;
        public double dbPower;
        public double dbResX;
        public double dbResY;
        public double dbThickness;
        public double dbStartX;
        public double dbStartY;
        public double dbOutputWidth;
        public double dbOutputHeight;
        /// <summary>
        /// This field, uiChannelNr and uiMaterialID are unsigned, so they cannot hold a negative
        /// count. An int of -1 cast to uint in an unchecked context arrives as 4294967295.
        /// </summary>
        public uint uiNrOfPartsToEngrave;
        /// <summary>
        /// Each enum-typed field takes its size from its enum's underlying type. Giving
        /// _EEngraveCmdMode, _EEngravingMode, _EPrintMedium or _EFocusWizardEngravingMode a long
        /// base would widen its field to 8 bytes and move every later offset that the native side
        /// expects.
        /// </summary>
        public _EEngravingMode eEngravingMode;
        public uint uiChannelNr;
        public uint uiMaterialID;
        public _EPrintMedium ePrintMediumMode;
        public _EFocusWizardEngravingMode eFocusWizardEngraveMode;
    }

    public enum _EEngravingBorderDepthMode {
        DepthMode_EngravingDepth = 0,
        DepthMode_PowerLimit = 1
    }

    public enum _EEngravingBorderMode {
        BorderMode_CuttingBox = 0,
        BorderMode_PreEngraveBorder = 1
    }

    public enum _EEngravingJobSaveMode {
        JobSaveMode_Complete = 0,
        JobSaveMode_Archive = 1,
        JobSaveMode_JobFileOnly = 2,
        JobSaveMode_Template = 3,
        JobSaveMode_SmartTemplate = 4
    }

    public enum _EEngravingMode {
        EngravingMode_Digital = 0,
        EngravingMode_Analog = 1,
    }

    public enum _EFMDotDrop {
        FMDotDrop_None = 0, // LEN500, LEN600
        FMDotDrop_Half = 1 // LEN800, LEN900
    }

    /// <summary>
    /// The explicit int base matches the implicit base of the other enums here, so this type has
    /// the same 4-byte width.
    /// </summary>
    public enum _EFMDotShape : int {
        FMDotShape_Box = 0,
        FMDotShape_Circle = 1
    }

    public enum _EFallOffMode {
        FallOffMode_Linear = 0,
        FallOffMode_Round = 1,
        FallOffMode_Curve = 2
    }

    public enum _EFileSelectFilter {
        FileSelectFilter_JobWizardArionFSB = 0,
        FileSelectFilter_JobWizard = 1,
        FileSelectFilter_JobAndFile = 2,
        FileSelectFilter_OnlyJob = 3,
        FileSelectFilter_OnlyFile = 4,
        FileSelectFilter_OnlyLyrFile = 5,
        FileSelectFilter_OnlyJobSave = 6,
        eFilterNomsLicense = 7,
        eFilterNonCustomNomsLicense = 8
    }

    public enum _EFlipMode {
        FlipMode_None = 0,
        FlipMode_Y = 1,
        FlipMode_X = 2,
        FlipMode_YX = 3
    }

    public enum _EFocusWizardEngravingMode {
        FocusWizardEngravingMode_Digital_Rings_Crosses = 0,
        FocusWizardEngravingMode_Digital_VLines = 1,
        FocusWizardEngravingMode_Analog_Rings_Crosses_PowerStripes = 2,
        FocusWizardEngravingMode_Analog_PowerStripes = 3,
        FocusWizardEngravingMode_CurrentJob = 4
    }

    public enum _EGUIMode {
        /// <summary>
        /// Undefined is zero, so a default value reads as no GUI mode chosen, not as one of the two
        /// real modes.
        /// </summary>
        GUIMode_Undefined = 0,
        GUIMode_smart = 1,
        GUIMode_professionalWPF = 2,
    }

    public enum _EGetJobArchiveSetting {
        Setting_Default = 0,
        Setting_Global = 1,
        Setting_Local = 2,
    }

    /// <summary>
    /// Each value equals the number in its member name, so a cast to int yields that number
    /// directly. Ints between them, such as 16, still cast to _EHalftoneMode without error but
    /// match no member, and Enum.IsDefined returns false for them.
    /// </summary>
    public enum _EHalftoneMode {
        HalftoneMode_0 = 0,
        HalftoneMode_2 = 2,
        HalftoneMode_256 = 256,
        HalftoneMode_4096 = 4096
    }

    public enum _EInfoServiceMode {
        SMS_Server = 0,
        SMTP_Server = 1,
    }

    public enum _EInlayObjectDisplayMode {
        InlayObjectDisplayMode_Normal = 0,
        InlayObjectDisplayMode_MaskOut = 1,
        InlayObjectDisplayMode_MaskOutNotAtFirst = 2,
    }

    public enum _EInlayObjectPrintingMode {
        InlayObjectPrintingMode_Normal = 0,
        InlayObjectPrintingMode_BelowSurface = 1,
    }

    public enum _EInlayObjectType {
        InlayObjectType_Text = 0,
        InlayObjectType_Logo = 1,
        InlayObjectType_Limiter = 2,
        InlayObjectType_BelowSurface = 3,
    }

    public enum _EJobPositioning {
        JobPositioning_Centered = 0,
        JobPositioning_LeftSidedStartX_And_Width = 1
    }

    public enum _EJobTerminationResult {
        /// <summary>
        /// OK is zero, so a default or zero-initialized result reads as success. Canceled and
        /// Failed have to be assigned explicitly.
        /// </summary>
        OK = 0,
        Canceled = 1,
        Failed = 2,
    }

    public enum _EObjectPlacement {
        ObjectPlacement_WantedPositionWantedSize = 0,
        ObjectPlacement_WantedPositionOtherSize = 1,
        ObjectPlacement_OtherPositionWantedSize = 2,
        ObjectPlacement_OtherPositionOtherSize = 3,
        ObjectPlacement_UnlockObject = 4,
        ObjectPlacement_MoveAllOther = 5,
        ObjectPlacement_ClipRemoveOther = 6,
        ObjectPlacement_Cancel = 7,
        ObjectPlacement_NoPlace = 8,
    }

    public enum _EOptimizeDotMode {
        OptimizeDotMode_Auto_NoneNormal = 0,
        OptimizeDotMode_None = 1,
        OptimizeDotMode_Normal = 2,
        OptimizeDotMode_Advanced = 3,
    }

    public enum _EOrientationMode {
        OrientationMode_0 = 0,
        OrientationMode_90 = 1,
        OrientationMode_180 = 2,
        OrientationMode_270 = 3
    }

    public enum _EOutputMode {
        OutputMode_Zylindrisch = 0,
        OutputMode_Spiral = 1,
        OutputMode_Combined = 2,
        OutputMode_ZylindrischInvers = 3,
        OutputMode_SpiralInvers = 4,
        OutputMode_CombinedInvers = 5,
        /// <summary>
        /// Last is an end marker equal to the number of real modes (0..5). Each Invers mode is its
        /// non-inverted counterpart plus 3, for example Spiral 1 and SpiralInvers 4. The Continuous and
        /// Cleaning modes follow after Last.
        /// </summary>
        OutputMode_Last = 6, // PRQA S 2303 # use shorten names for better readability
        /// <summary>
        /// These modes lie past OutputMode_Last, so a test of mode &lt; OutputMode_Last leaves them
        /// out. The plus-3 Invers pairing does not extend here either: Continuous 7 plus 3 gives
        /// 10, which is not a member.
        /// </summary>
        OutputMode_Continuous = 7,
        OutputMode_Cleaning_and_Continuous = 8,
        OutputMode_Cleaning_and_Combined = 9
    }

    public enum _EOutputTechnologyType {
        OutputTechnologyType_LEN = 0,
        OutputTechnologyType_LEX = 1,
        OutputTechnologyType_MAX = 2,
        OutputTechnologyType_DLX = 3,
        /// <summary>
        /// Undefined is 15, which leaves 4 through 14 unused, and it is not the zero value.
        /// default(_EOutputTechnologyType) is OutputTechnologyType_LEN, so an unset field does not
        /// read as undefined.
        /// </summary>
        OutputTechnologyType_Undefined = 15
    }

    public enum _EPDFLicenseMode {
        PDFLicenseMode_NoPDF = 0,
        PDFLicenceMode_OnlyImport = 1,
        PDFLicenceMode_OnlyOnfly = 2,
        /// <summary>
        /// ImportAndOnfly is numerically 3, the bitwise OR of OnlyImport 1 and OnlyOnfly 2, and
        /// NoPDF is 0. The enum carries no Flags attribute, so the relation holds only in the
        /// numbers.
        /// </summary>
        PDFLicenceMode_ImportAndOnfly = 3,
    }

    public enum _EPanelMsgAnimation // PRQA S 2376
    {
        None = 0,
        Button_Animated = 1,  // Button In Panelmessage will be animated by dots
        Progress = 2,                // User Interaction: Execution in Progress: Dots are moving
    }

    public enum _EPanelMsgButtonID {
        PanelMsgButtonID_None = 0,
        PanelMsgButtonID_QuitErrors = 1,
        PanelMsgButtonID_SelfCalibrate = 2,
        PanelMsgButtonID_CancelSelfCalibrate = 3,
        PanelMsgButtonID_CancelSelfCalibrateAndWait = 4,
        PanelMsgButtonID_ShowWarnings = 5,
        PanelMsgButtonID_DetectRetainer = 6,
        PanelMsgButtonID_UnlockCover = 7,
        PanelMsgButtonID_ConfirmVariableRetainer = 8,
        PanelMsgButtonID_LockCover = 9,
        PanelMsgButtonID_ConfirmNewZeroPosX = 10,
        PanelMsgButtonID_ResetNewZeroPosX = 11,
        PanelMsgButtonID_ExitEnergySaving = 12,
    }

    public enum _EPanelMsgType {
        StatusMsg = 0,
        OKMsg = 1,
        ColdErrorMsg = 2,
        SubSequentErrorMsg = 3,
        WarningMsg = 4,

        /// <summary>
        /// Each step number n maps to n + 4: WarningMsgStep_1 is 5 and WarningMsgStep_10 is 14. All
        /// 24 steps lie strictly between WarningMsg 4 and ErrorMsg 29.
        /// </summary>
        WarningMsgStep_1 = 5,
        WarningMsgStep_2 = 6,
        WarningMsgStep_3 = 7,
        WarningMsgStep_4 = 8,
        WarningMsgStep_5 = 9,
        WarningMsgStep_6 = 10,
        WarningMsgStep_7 = 11,
        WarningMsgStep_8 = 12,
        WarningMsgStep_9 = 13,
        WarningMsgStep_10 = 14, // PRQA S 2303
        WarningMsgStep_11 = 15,
        WarningMsgStep_12 = 16,
        WarningMsgStep_13 = 17,
        WarningMsgStep_14 = 18,
        WarningMsgStep_15 = 19,
        WarningMsgStep_16 = 20,
        WarningMsgStep_17 = 21,
        WarningMsgStep_18 = 22,
        WarningMsgStep_19 = 23,
        WarningMsgStep_20 = 24,
        WarningMsgStep_21 = 25,
        WarningMsgStep_22 = 26,
        WarningMsgStep_23 = 27,
        WarningMsgStep_24 = 28,

        /// <summary>
        /// ErrorMsg takes 29, the value right after WarningMsgStep_24 at 28. A 25th step numbered
        /// by the n + 4 rule would collide with it, and ErrorMsg cannot be renumbered.
        /// </summary>
        ErrorMsg = 29,
    }

    public enum _EPendingJobState {
        JobState_NotReady = 0,
        JobState_ReadyForOutput = 1,
        JobState_Done = 2,
    }

    public enum _EPrintMedium {
        PrintMedium_Screen = 0,
        PrintMedium_Sleeve = 1,
        PrintMedium_PlateOnDrum = 2,
        PrintMedium_ScreenOnDrum = 3
    }

    public enum _EPrintformMeasurementMode {
        PrintformMeasurementMode_None = 0,
        PrintformMeasurementMode_Auto = 1,
        PrintformMeasurementMode_WithoutDrum = 2, // for HD printing system only
    }

    public enum _EPrintingMethod {
        PrintingMethod_Screen = 0,
        PrintingMethod_Relief = 1,
        PrintingMethod_Gravure = 2,
        SLEEVE_PRINTING = 3,
        PLATE_PRINTING = 4
    }

    public enum _EProductionPreProcessing {
        ProductionPreProcessing_None = 0,
        ProductionPreProcessing_Rasterize = 1,
        ProductionPreProcessing_DotGenerate = 2,
        ProductionPreProcessing_Rasterize_DotGenerate = 3,
        /// <summary>
        /// Unknown is the only negative value. Zero is None, so a default value reads as no
        /// preprocessing rather than unknown. Rasterize_DotGenerate, 3, is numerically Rasterize 1
        /// ORed with DotGenerate 2.
        /// </summary>
        ProductionPreProcessing_Unknown = -1
    }

    public enum _ERasterCorr {
        RasterCorr_Y = 0,
        RasterCorr_XY = 1,
        /// <summary>
        /// Uncorrected jumps to 4, so the ints 2 and 3 cast to this type without error but match no
        /// member.
        /// </summary>
        RasterCorr_Uncorrected = 4
    }

    public enum _ERasterGraphMode {
        RasterGraphMode_Normal = 0,
        RasterGraphMode_Spline = 1,
        RasterGraphMode_Linear = 2
    }

    public enum _ERasterMode {
        RasterMode_2Level = 0,
        RasterMode_CrossLine = 1,
        RasterMode_Magenta = 2,
        /// <summary>
        /// Magenta and ChessBoard are both 2, so they compare equal and ToString on 2 may return
        /// either name. A switch that lists both as case labels fails to compile with a
        /// duplicate-case error.
        /// </summary>
        RasterMode_ChessBoard = 2,
        RasterMode_Hexagon = 3,
        RasterMode_FMRandom = 4,
        RasterMode_Circle = 5,
        RasterMode_CrossSymetric = 6,
        RasterMode_UserDefined = 7,
        RasterMode_RoundChess = 8,
        RasterMode_HexagonRound = 9,
        RasterMode_EqualCircle = 10,
        RasterMode_EqualLine = 11,
        RasterMode_FMOrderedRandom = 12,
        RasterMode_FMVoidAndCluster = 13,
        /// <summary>
        /// Last is 14, one past FMVoidAndCluster 13. It equals the count of distinct values 0
        /// through 13, even though Magenta and ChessBoard share one of them.
        /// </summary>
        RasterMode_Last = 14 // PRQA S 2303 # use shorten names for better readability
    }

    public enum _ERestrictionMode {
        RestrictionMode_None = 0,
        RestrictionMode_Machine = 1,
        RestrictionMode_DataSet = 2,
        RestrictionMode_Policy = 3, // PRQA S 2303
        RestrictionMode_Conflict = 4,
        RestrictionMode_FontConflict = 5,
        RestrictionMode_WarningReferenceObject = 6
    }

    public enum _ERotateMode {
        RotateMode_None = 0,
        RotateMode_CCW = 1,
        RotateMode_CW = 2,
        RotateMode_RotatedOldVersion = 3
    }

    public enum _ERotationDriveEVRARIACmd {
        /// <summary>
        /// The stop commands are not contiguous: Stop 0, StopAndWait 3 and StopFast 4 surround
        /// Start 1 and UpdateEVRARIA 2. A numeric range test cannot pick them out.
        /// </summary>
        RotationDriveEVRARIACmd_Stop = 0,
        RotationDriveEVRARIACmd_Start = 1,
        RotationDriveEVRARIACmd_UpdateEVRARIA = 2,
        RotationDriveEVRARIACmd_StopAndWait = 3,
        RotationDriveEVRARIACmd_StopFast = 4
    }

    public enum _EScreenType {
        ScreenType_Flat = 0,
        ScreenType_Lack = 1,
        ScreenType_Galvano = 2,
    }

    public enum _ESmartTemplateObjAlignment {
        SmartAlign_None = 0,
        SmartAlign_Stretch = 1,
        SmartAlign_Left = 2,
        SmartAlign_Right = 3,
        SmartAlign_Center = 4,
    }

    public enum _ESnapCanvas {
        SnapCanvas_None = 0,
        SnapCanvas_Center = 1,
        SnapCanvas_LeftBottom = 2,
        SnapCanvas_LeftTop = 3,
        SnapCanvas_RightTop = 4,
        SnapCanvas_RightBottom = 5
    }

    public enum _ESortJobList {
        /// <summary>
        /// Asc and Desc are 0 and 1, while the sort fields are powers of two from 2 to 512, so a
        /// field and a direction can be ORed into one int. SortJobList_Time ORed with
        /// SortJobList_Desc is 9, and ascending is the absence of the 1 bit. Without a Flags
        /// attribute, ToString on 9 prints "9" rather than member names.
        /// </summary>
        SortJobList_Asc = 0,
        SortJobList_Desc = 1,
        SortJobList_Name = 2,
        SortJobList_Order = 4,
        SortJobList_Time = 8,
        SortJobList_Creator = 16,
        SortJobList_State = 32,
        SortJobList_Progress = 64,
        SortJobList_Remaining = 128,
        SortJobList_Device = 256,
        SortJobList_Priority = 512,
    }

    public enum _ESuctionCmd {
        SuctionCmd_Stop = 0,  // pump will be stopped as soon as the equipment gets the suction command
        SuctionCmd_StopImmediate = 1,  // pump will be stopped and the system will be set back to suction off, regardless which state is is in at the current moment
        SuctionCmd_Start = 2,
        /// <summary>
        /// StopAndWait is 3, after Start 2, so the stop variants here are not a contiguous range
        /// either: Stop 0, StopImmediate 1 and StopAndWait 3.
        /// </summary>
        SuctionCmd_StopAndWait = 3
    }

    #endregion
}
