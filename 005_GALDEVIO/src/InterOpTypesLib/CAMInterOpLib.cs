/*
 * Declares CAMInterOpLib COM interfaces, enums and structs through which the managed view models
 * and the native CAM host exchange calls and data. The IUnknown-based interfaces are dispatched by
 * vtable slot, so their methods must keep their declaration order. Flags cross as sbyte, lists
 * cross as SafeArrays next to a separate count, and structs use Pack = 8 sequential layouts that
 * nest other structs inline. Several enum names also exist in CAMDeviceLib as distinct types with
 * partly different members, so values move between them only by cast.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// CAMInterOpLib types that the code uses and no first-commit file declares, written from their callers.
namespace CAMInterOpLib
{
    /// <summary>
    /// Callback through which the host reports the output preview of an arranger object (implemented by ArrangerVM).
    /// </summary>
    [ComImport, Guid("0DDD6E4D-9F27-47F0-9725-23008B1F747F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IArrangerPreviewCB
    {
        /// <summary>
        /// The error arrives as an IErrorInfo interface pointer, whose text is read through
        /// GetSource and GetDescription declared below.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void PreviewFinished([In] uint u_uiObjIdx, [In, MarshalAs(UnmanagedType.Interface)] IErrorInfo u_pIErrorInfo);

        /// <summary>
        /// The rectangle is given as an origin plus a size, not as two corners. The right edge is
        /// u_dbStartX + u_dbWidth; for example, 10 and 40 give 50.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShowPreviewRect([In] double u_dbStartX, [In] double u_dbStartY, [In] double u_dbWidth, [In] double u_dbHeight);
    }

    /// <summary>
    /// The arranger view model as the native host calls it (implemented by ArrangerVM, handed over in IOutputWPFItf.SetViewModels).
    /// </summary>
    [ComImport, Guid("954649BD-3D9F-4283-9206-89EFCEF56268")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IArrangerVM
    {
        /// <summary>
        /// The native side calls these methods through vtable slots in declaration order.
        /// Inserting, removing or moving one shifts every later slot, so the caller would reach the
        /// wrong method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveUnusedObjects();

        /// <summary>
        /// The SafeArray of BSTRs arrives as a managed string array whose Length is the number of
        /// paths.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdatePendingJob([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] u_strRelativeJobPaths);

        /// <summary>
        /// Flags cross as a one-byte sbyte rather than a bool, so read them with != 0 and pass 0 or
        /// a non-zero byte.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisableAddExchangeFile([In] sbyte u_boDisable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetupChanged();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateServiceAccess([In] sbyte u_boServiceAccess);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEndlessMode([In] sbyte u_boEndlessMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateLicense([In] sbyte u_boLicense);

        /// <summary>
        /// Every method here returns void on the managed side, so answers come back through out
        /// parameters such as this sbyte.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsJobStartPossible(out sbyte u_pboPossible);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsJobValidAndHasNoConflicts(out sbyte u_pboValid);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateCustomerAndDataSetList();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateMaterialList();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateMaterialCurve();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateUndercutCurveList();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateHeadDistance([In] double u_dbHeadDistance);

        /// <summary>
        /// The SafeArray carries its own length, and u_uiNrOfSkipFullBlocks travels beside it, so
        /// the two can be compared before the array is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSkipFullBlock([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] u_pSkipFullBlock, [In] uint u_uiNrOfSkipFullBlocks);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetainerValid([In] sbyte u_boValid, [In] int u_inRetainerNr, [In] sbyte u_boManXZeroPosAllowed, [In] sbyte u_boVariableRetainerSizeSupported);

        /// <summary>
        /// u_ePlacementMode is both in and out: it brings the current mode and carries back the
        /// chosen one as a plain int, not a typed enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPlacementForDuplicate([In, Out] ref int u_ePlacementMode, [In] sbyte u_boLeftEnabled, [In] sbyte u_boRightEnabled, [In] sbyte u_boTopEnabled, [In] sbyte u_boBottomEnabled);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetBorderSize(out double u_dbBorderSizeX, out double u_dbBorderSizeY);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetBorderSize([In] double u_dbBorderSizeX, [In] double u_dbBorderSizeY);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetBorderParameter([In] _JobBorderParams u_BorderParams);

        /// <summary>
        /// The struct goes by value, so the callee works on a copy; its only answer comes back
        /// through u_pboCancel.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetI40Parameter([In] _JobI40Params u_I40Params, [In] sbyte u_boForceCheck, out sbyte u_pboCancel);

        /// <summary>
        /// The struct goes by ref, so the caller's instance both supplies values and receives them,
        /// while u_sbValid is reported separately.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetI40Parameter([In, Out] ref _JobI40Params u_I40Params, out sbyte u_sbValid);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCurrentJobSize(out double u_dbStartX, out double u_dbWidth);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCurrentJobSizeWithInvisibleObjects(out double u_dbStartX, out double u_dbWidth);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAllPositioningAreas();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddPositioningArea([In] ref _CCanvasRegion u_pRegion);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConfirmVariableRetainer();

        /// <summary>
        /// The BSTR out parameter becomes a managed string, and the marshaller frees the native
        /// string after copying it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsVariableRetainerInvalidOrNotConfirmed(out sbyte u_boVariableRetainerValid, out sbyte u_boVariableRetainerConfirmed, [MarshalAs(UnmanagedType.BStr)] out string u_bstrVariableRetainerName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateCurrentJobLoaded([In, MarshalAs(UnmanagedType.BStr)] string u_strJobFile);

        /// <summary>
        /// The five outs form parallel arrays: area i is StartX[i], StartY[i], Width[i] and
        /// Height[i], with u_puiNrOfAreas areas. For example, a count of 2 means indices 0 and 1 of
        /// each array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetOutputAreas(out uint u_puiNrOfAreas, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_ppdbStartX, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_ppdbStartY, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_ppdbWidth, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_ppdbHeight);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsAutoFilled(out sbyte u_boIsAutoFilled);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CheckConsistenciesAutoFill();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void JobFinished([In] sbyte u_boJobOK);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPreDeviceChanged();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDeviceChanged();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMeasuredCircumference([In] double u_dbNewCircumference);

        /// <summary>
        /// The outs come in circumference-then-end-ring order, the reverse of the method name. Both
        /// are ushort, so swapped arguments at a call site still compile.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSelectedVariableRetainerEndringAndCircum(out ushort u_pusCircumferenceIndex, out ushort u_pusEndRingIndex);

        /// <summary>
        /// Selection is by name, and the out flag reports whether the circumference changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SelectVariableRetainerCircumference([In, MarshalAs(UnmanagedType.BStr)] string u_strName, out sbyte u_boCircumferenceChanged);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SelectVariableRetainerEndRing([In, MarshalAs(UnmanagedType.BStr)] string u_strName, out sbyte u_boEndRingChanged);

        /// <summary>
        /// Both interface pointers go over in one call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCAMOutputModule([In, MarshalAs(UnmanagedType.Interface)] ICAMOutputModule u_pOutputModule, [In, MarshalAs(UnmanagedType.Interface)] IArranger u_pArranger);

        /// <summary>
        /// The output preview ICAMOutputModule.StartOutputPreviewThread asked for is rendered: u_pBitmap holds
        /// u_uiBitmapWidth x u_uiBitmapHeight pixels of 32bpp BGRA (4 bytes a pixel: blue, green, red, alpha),
        /// rows top-down without padding.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OutputPreviewRenderingFinished([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] byte[] u_pBitmap, [In] uint u_uiBitmapWidth, [In] uint u_uiBitmapHeight);
    }

    /// <summary>
    /// 3D measurement data of a printing form, passed on to ICAMOutputModule.Get3DPrintformDataBitmap.
    /// </summary>
    [ComImport, Guid("693C7882-0D56-4F38-9FB1-CE65BF16D8A7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ID3DPrintform
    {
    }

    public enum _ESupportFocusWizard
    {
    }

    /// <summary>
    /// The explicit values 0 to 5 let a command cross as its number; Stop is 0 and so is also the
    /// default.
    /// </summary>
    public enum _EToolMoveCmd
    {
        ToolMoveCmd_Stop = 0,
        ToolMoveCmd_Reference = 1,
        ToolMoveCmd_MoveTo = 2,
        ToolMoveCmd_Move = 3,
        ToolMoveCmd_MoveToCircum = 4,
        ToolMoveCmd_ManualMove = 5,
    }

    /// <summary>
    /// This enum adds eOutputTravelingLabels = 3 beyond CAMDeviceLib._ETypeOfOutputDevice, while
    /// ETypeOfOutputDevice below names only 0 and 1.
    /// </summary>
    public enum _ETypeOfOutputDevice
    {
        TypeOfOutputDevice_Finite = 0,
        TypeOfOutputDevice_Endless = 1,
        TypeOfOutputDevice_Both = 2,
        eOutputTravelingLabels = 3,
    }

    public enum _EUVLampCmd
    {
        UVLampCmd_Stop = 0,
        UVLampCmd_Start = 1,
    }

    /// <summary>
    /// Same names and numbers as CAMDeviceLib._EVacuumSensorAvailability, but a distinct type; a
    /// cast between them keeps the number.
    /// </summary>
    public enum _EVacuumSensorAvailability
    {
        Vacuum_AnalogSensor = 1,
        Vacuum_2AnalogSensors = 2,
        Vacuum_AnalogSensorAndDigitalErrorSignal = 3,
    }

    public enum _EZAxisType
    {
    }

    /// <summary>
    /// The six leading doubles sit at offsets 0, 8, 16, 24, 32 and 40 with no padding, because each
    /// one is 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _JobBorderParams
    {
        public double dbCuttingBoxDistanceFromFile;
        public double dbCuttingBoxThickness;
        public double dbFocus;
        public double dbRes;
        public double dbSizeX;
        public double dbSizeY;
        public _EEngravingBorderDepthMode eDepthMode;
        public _EEngravingBorderMode eMode;
        public int inDepthPercent;
    }

    /// <summary>
    /// The four sbyte flags lie in consecutive bytes. Padding follows them before inNrOfScreens,
    /// which needs 4-byte alignment, and dbOffsetY, which needs 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _MarkingObjectParamStruct
    {
        public _EEngravableMarkingMode eMarkingMode;
        public int inBindingIndex;
        public int inSeqNumber;
        public _EEngravableMarkingType eMarkingType;
        public _EEngravableMarkingUse eMarkingUse;
        public _EOrientationMode eOrientationMode;
        public sbyte boAutoOrderOffset;
        public sbyte boAdditionalRegisterMark;
        public sbyte boRegisterMarkFrame;
        public sbyte boInvertMarking;
        public int inNrOfScreens;
        public double dbOffsetY;
        public double dbStrokeWidth;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrInlayText;
    }

    /// <summary>
    /// StructMarkingParams and StructInlayObjParams are embedded by value, so their fields, BSTR
    /// pointers included, are laid out inline in this struct. bstrInlayText here is a separate
    /// field from StructMarkingParams.bstrInlayText.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleCreateJobParamsFromArranger
    {
        public sbyte boIsMarkingObj;
        public sbyte boIsTextObj;
        public int inBitmapPosLeft;
        public int inBitmapPosRight;
        public int inBitmapPosTop;
        public int inBitmapPosBottom;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrTextObjText;
        public sbyte boInvertTextOfTextObj;
        public _MarkingObjectParamStruct StructMarkingParams;
        public _StructInlayObjectParams StructInlayObjParams;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrInlayText;
        public _ESmartTemplateObjAlignment eObjAlignment;
        public double dbStartX;
        public double dbStartY;
        public double dbOutputWidth;
        public double dbOutputHeight;
        public _StructModifyDataParams StructModifyDataParams;
        public _ETypeOfOutputDevice eDeviceType;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrFixedObjFileName;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrFixedObjScreenName;
    }

    /// <summary>
    /// This struct ends with the same two nested structs as _SimpleCreateJobParamsFromArranger, so
    /// a layout change in either nested struct changes both outer structs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleCreateJobParamsToArranger
    {
        public double dbNewCircumferenceMM;
        public double dbNewScreenLengthMM;
        public int inNewMesh;
        public int inScreenType;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrDataSetCustomer;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrDataSetCalibration;
        public _EJobPositioning eJobPositioning;
        public double dbJobWidthMM;
        public double dbJobStartXMM;
        public _StructModifyDataParams StructModifyDataParams;
        public sbyte boNoFillingBetweenObjects;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrFileName;
        public int inPDFPage;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrInlayText;
        public int inNrOfScreens;
        public int inScreenNr;
        public int inModelNr;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrScreenName;
        public sbyte boInvertTextOfTextObj;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrTextObjText;
        public _MarkingObjectParamStruct StructMarkingParams;
        public _StructInlayObjectParams StructInlayObjParams;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleInfoServiceParamsStruct
    {
    }

    /// <summary>
    /// SMQTTJobData and JSONCurrentJob hold this struct as a nullable field, where null means no
    /// data. Times and file names cross as BSTR text, not as date or list types.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleMQTT_I40_Data
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrOrderNumber;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrProductCode;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrJobName;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrFileNames;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrStartTime;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrFinishingTime;
        public int inResult;
        public int inErrorNr;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleObjectInconsistenceInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string m_strDescription;
        public _EConflictInfo m_eConflictInfo;
        public sbyte m_boInfoCanBeDeleted;
    }

    /// <summary>
    /// Wherever an sbyte is followed by a double, such as boUseEngravingWidth before
    /// dbRepeatHeight, padding follows the sbyte up to the next multiple of 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleOutputParameterStruct
    {
        public _EPrintingMethod ePrintingMethod;
        public double dbHeight;
        public double dbWidth;
        public double dbEngravingDepth;
        public _EPrintMedium ePrintMediumMode;
        public double dbThickness;
        public double dbPower;
        public sbyte boUseEngravingWidth;
        public double dbRepeatHeight;
        public double dbRepeatWidth;
        public double dbStartX;
        public double dbStartY;
        public uint uiRepCircum;
        public _EOutputMode eOutputMode;
        public double dbSpeed;
        public double dbFocus;
        public double dbPulselength;
        public double dbExposeIntensity;
        public _EProductionPreProcessing eProductionPreProcessing;
        public sbyte boUseEngravingHeight;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrPrintMaterial;
        public sbyte boMaterialCalibrationExists;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimplePendingJobInfoStruct
    {
        public sbyte boArchivedJob;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrJobFileName;
        public _EPendingJobState eState;
        public int inProgress;
        public int inDevId;
        public int inDevIdLoaded;
        public int inCopies;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrCreator;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrTime;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrRemaining;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrEstimated;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrOrderNumber;
        public sbyte boValidI40Parameters;
        public sbyte boJobExists;
        public sbyte boAbortedJob;
        public sbyte boHasDoneJobs;
        public sbyte boDoneMissing;
        public int inPriority;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleRasterParameterStruct
    {
        public _EScreenType eScreenType;
        public ushort usMesh;
        public double dbHRes;
        public double dbVRes;
        public _ERasterMode eRasterMode;
    }

    /// <summary>
    /// The IntPtr fields are marshalled only as pointer values, not as arrays. The memory behind
    /// each one stays with whoever allocated it and must stay valid while the callee reads it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleRelief3DParameterStruct
    {
        public ushort usNrOfSplinePointsForGravure;
        public System.IntPtr pusSplinePointsForGravure;
        public ushort usFallOffArraySize;
        public System.IntPtr pusFallOffArray;
        public _EFallOffMode eFallOffMode;
        public double dbFlexoDepth;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrUndercutCurveName;
        public double dbFlexoPlateau;
        public double dbFlexoAngle0;
        public double dbFlexoAngle100;
        public double dbFlexoFirstStep0;
        public double dbFlexoFirstStep100;
        public double dbFlexoDistortionX;
        public double dbFlexoDistortionY;
        public sbyte boLW;
        public double dbAngleLW;
        public double dbFirstStepLW;
        public double dbLWDistance;
        public double dbLWThickness;
        public sbyte boUseUndercut;
        public int inUndercutValue_um;
        public int inUndercutValueLW_um;
        public sbyte boUseAutoCalcX;
        public sbyte boUseAutoCalcY;
        public double dbDotSizeXForAutoCalc;
        public double dbDotSizeYForAutoCalc;
        public double dbFallOffAngleX;
        public double dbFallOffAngleY;
        public double dbFallOffSizeX;
        public double dbFallOffSizeY;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructInlayObjectParams
    {
        public double dbHeight;
        public double dbWidth;
        public _EInlayObjectType eType;
        public _EInlayObjectDisplayMode eMode;
        public _EInlayObjectPrintingMode ePrintingMode;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrInlayLogoName;
        public double dbDepthPercent;
        public double dbGapWidth;
        public double dbStartX;
        public double dbStartY;
        public sbyte boAutoPositioning;
        public _EFlipMode eFlipMode;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructLogFont
    {
        public int lfHeight;
        public int lfWidth;
        public int lfWeight;
        public byte lfItalic;
        public byte lfUnderline;
        public byte lfStrikeOut;
        public byte lfCharSet;
        public byte lfOutPrecision;
        public byte lfClipPrecision;
        public byte lfQuality;
        public byte lfPitchAndFamily;
        /// <summary>
        /// ByValArray with SizeConst = 32 embeds 32 ushorts, 64 bytes, inside the struct instead of
        /// a pointer. A face name goes in as one UTF-16 code unit per element.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public ushort[] lfFaceName;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructTextParams
    {
        public _ETextAlignment eAlignment;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrText;
    }

    /// <summary>
    /// Alignment of a text (the inlay page's alignment list); values chosen here.
    /// </summary>
    public enum _ETextAlignment
    {
        TextAlignment_Left = 0,
        TextAlignment_Center = 1,
        TextAlignment_Right = 2,
    }

    /// <summary>
    /// The fields are edges, not a size: width is right - left and height is bottom - top. For
    /// example, left 10 and right 110 give a width of 100.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// Finite and Endless match _ETypeOfOutputDevice's 0 and 1 numerically, and 2 and 3 have no
    /// name here.
    /// </summary>
    public enum ETypeOfOutputDevice
    {
        Finite = 0,
        Endless = 1,
    }

    /// <summary>
    /// This is distinct from CAMDeviceLib._ECamFileType, which names 0 to 6 but not 7.
    /// </summary>
    public enum _ECAMFileType
    {
        CAMFileType_CylinderTransferFile = 7,
    }

    public enum _EMaskExposeMode
    {
        MaskExposeMode_MaskOnly = 0,
        MaskExposeMode_MaskAndExpose = 1,
        MaskExposeMode_ExposeOnly = 2,
    }

    public enum ELanguage
    {
    }

    /// <summary>
    /// eReleaseREL is 0 by implicit numbering. ICalibrator takes the release filter as an int, so
    /// pass it with a cast.
    /// </summary>
    public enum _EReleaseFilter
    {
        eReleaseREL,
    }

    /// <summary>
    /// SetI40Parameter takes this struct by value and GetI40Parameter by ref. It holds three BSTR
    /// pointers and a uint.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _JobI40Params
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrOrderNumber;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrProductCode;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrRecipeName;
        public uint uiQuantityToProduce;
    }

    /// <summary>
    /// The calibration data sets of the CAM (ArionGlobals.DllGetCalibrator); the object also serves as IEnumString over the meshes set by SetIEnumStringParameter.
    /// </summary>
    [ComImport, Guid("BE0B7F2A-6FA7-40AC-9486-928276CAF337")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICalibrator
    {
        /// <summary>
        /// The id comes out as an int, but GetHalftoneModeFromCalibration takes a uint, so a cast
        /// is needed; for example, -1 becomes 4294967295.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCalibrationId([In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrCalibration, out int u_pinId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHalftoneModeFromCalibration([In] uint u_uiId, [In, Out] ref _EHalftoneMode u_peHalftoneMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRasterStructOfCalibration([In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrCalibration, [In, Out] ref _SimpleRasterParameterStruct u_pRasterParams);

        /// <summary>
        /// The mesh values arrive as a ushort SafeArray next to a separate count.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllAvailableMeshsOfCalibrations([In] sbyte u_boQuad, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrDeviceName, out uint u_puiCount, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI2)] out ushort[] u_pusMeshs);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetIEnumStringParameter([In] sbyte u_boQuad, [In] ushort u_usMesh, [In] _EScreenType u_eScreenType, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrDeviceName, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer);

        /// <summary>
        /// u_inReleaseFilter is an int, so an _EReleaseFilter value needs a cast.
        /// u_boHideDefaultCustomer is a one-byte flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllCustomersWithProdProcessesSafeArray([In] _ETypeOfOutputDevice u_eTypeOfOutputDevice, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] u_pbstrCustomers, out uint u_puiCount, [In] int u_inReleaseFilter, [In] sbyte u_boHideDefaultCustomer);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllCustomersWithProdProcessesAndDeviceSafeArray([In, MarshalAs(UnmanagedType.BStr)] string u_bstrDeviceName, [In] _ETypeOfOutputDevice u_eTypeOfOutputDevice, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] u_pbstrCustomers, out uint u_puiCount, [In] int u_inReleaseFilter, [In] sbyte u_boHideDefaultCustomer);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllCalibrationsOfCustomerSafeArray([In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer, [In] _ETypeOfOutputDevice u_eTypeOfOutputDevice, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] u_pbstrCalibrations, out uint u_puiCount);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllCalibrationsOfCustomerAndDeviceSafeArray([In, MarshalAs(UnmanagedType.BStr)] string u_bstrDeviceName, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer, [In] _ETypeOfOutputDevice u_eTypeOfOutputDevice, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] u_pbstrCalibrations, out uint u_puiCount);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CalibrationExists([In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrCalibration, out sbyte u_pboExists);

        /// <summary>
        /// The source pair comes first and the target pair second. All four are strings, so swapped
        /// arguments still compile.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CopyCalibration([In, MarshalAs(UnmanagedType.BStr)] string u_bstrSourceCustomer, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrSourceCalibration, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrTargetCustomer, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrTargetCalibration);
    }

    /// <summary>
    /// The OLE error object (stdole IErrorInfo) as CAMInterOpLib imports it.
    /// </summary>
    [ComImport, Guid("1CF2B120-547D-101B-8E65-08002B2BA09C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IErrorInfo
    {
        /// <summary>
        /// GetGUID, GetSource and GetDescription take the first three slots after IUnknown, in this
        /// order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetGUID(out System.Guid u_pGUID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSource([MarshalAs(UnmanagedType.BStr)] out string u_pbstrSource);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDescription([MarshalAs(UnmanagedType.BStr)] out string u_pbstrDescription);
    }

    /// <summary>
    /// Offsets are uiEngravingSteps 0, dbOutputSpeedMPS 8 after 4 bytes of padding, uiNrOfRepeats
    /// 16, dbOutputPower 24, and the two flags 32 and 33. The struct is padded to 40 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructModifyDataParams
    {
        public uint uiEngravingSteps;
        public double dbOutputSpeedMPS;
        public uint uiNrOfRepeats;
        public double dbOutputPower;
        public sbyte boBlowUpScreen;
        public sbyte boReferenceBeforeOutput;
    }

    public enum ERasterMode
    {
        RasterMode_ContoneRaster = 15,
        RasterMode_HalftoneContoneRaster = 16,
    }

    /// <summary>
    /// This is a single bit, meant to be tested with &amp; against a combined filter value.
    /// </summary>
    public enum _EEJBListFilters
    {
        EJBList_SortIfFlashing = 0x1,
    }

    public enum _EInstallation
    {
        eDeviceASide = 0,
    }

    /// <summary>
    /// The sectors are bit values, so a device supporting both Graphical and Textile has the value
    /// 3.
    /// </summary>
    public enum _ESupportedIndustrySectors
    {
        SupportedIndustrySector_Graphical = 0x1,
        SupportedIndustrySector_Textile = 0x2,
    }
}
