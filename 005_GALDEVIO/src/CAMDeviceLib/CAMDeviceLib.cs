/*
 * Declares managed views of native COM interfaces for a device component, so managed code can call
 * the native implementation through runtime callable wrappers. Each interface is IUnknown-based:
 * calls go through vtable slots in member declaration order, and each Guid is the interface ID
 * requested when a COM object is cast to that interface. No method returns a value directly.
 * Results come back through out and ref parameters, and a failing HRESULT is raised as an
 * exception because signatures are not preserved. Strings travel as BSTRs, arrays as SafeArrays,
 * and flag-like values as raw sbytes, so no bool conversion takes place.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{   
    /// <summary>
    /// Casting a wrapper to ICAMDevice asks the native object for this IID. If the object does not
    /// implement it, the cast throws InvalidCastException.
    /// </summary>
    [ComImport, Guid("5B7620CD-AF22-438E-9EC5-5220260D0643"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICAMDevice : ICAMDeviceForCAD
    {
        /// <summary>
        /// The string is marshaled as a BSTR allocated on the native side. The marshaler copies it
        /// into a managed string and frees the BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDeviceName([MarshalAs(UnmanagedType.BStr)] out string u_pstrDeviceName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTypeOfOutputDevice(out _ETypeOfOutputDevice u_peTypeOfOutputDevice);

        /// <summary>
        /// The signature is the same as ICAMDeviceForCAD.GetSystemInfo. In C# this member hides the
        /// inherited one, so a call through an ICAMDevice reference binds to this declaration's
        /// slot. The struct is sent in and copied back, so fields the native side does not write
        /// keep the caller's values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSystemInfo([In, Out] ref _SystemInfo u_pSysInfo);

        /// <summary>
        /// All nine parameters are ref double, so swapping two arguments still compiles. Positions
        /// must match the declared order exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDeviceCapabilities([In, Out] ref double u_pdbRepeatMinMm, [In, Out] ref double u_pdbRepeatMaxMm, [In, Out] ref double u_pdbScreenLengthMinMm, [In, Out] ref double u_pdbScreenLengthMaxMm, [In, Out] ref double u_pdbScreenOffsetLeftMm, [In, Out] ref double u_pdbScreenOffsetRightMm, [In, Out] ref double u_pdbCircumferenceMm, [In, Out] ref double u_pdbScreenLengthMm, [In, Out] ref double u_pdbMaximumEngravingDepthForAM);

        /// <summary>
        /// Every value is in/out, so callers should initialise each variable before the call even
        /// though the native side overwrites it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHeadCapabilities([In, Out] ref double u_pdbFocusMinum, [In, Out] ref double u_pdbFocusMaxum, [In, Out] ref double u_pdbPulsLengthMinus, [In, Out] ref double u_pdbPulsLengthMaxus, [In, Out] ref double u_pdbMaxRasterGraphValue);

        /// <summary>
        /// The result is a raw sbyte rather than a bool, so callers test it against zero
        /// themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsInJobEditorMode(out sbyte u_pboInJobEditorMode);

        /// <summary>
        /// The BSTR is output-only, but the uint count is in/out, so its incoming value also
        /// reaches the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCustomDeviceName([In] _EFriendlyName u_eFriendlyName, [MarshalAs(UnmanagedType.BStr)] out string u_pstrCustomDeviceName, [In, Out] ref uint u_puiLettersinFirstColor);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetGUIMode(out _EGUIMode u_peGUIMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLegacyZoomSampleDistributionsPerRepeat(out sbyte u_pboLegacyZoomSampleDistributionX, out sbyte u_pboLegacyZoomSampleDistributionY);

        /// <summary>
        /// This takes the same two sbyte values that GetLegacyZoomSampleDistributionsPerRepeat
        /// returns, in the same X-then-Y order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLegacyZoomSampleDistributionsPerRepeat([In] sbyte u_boLegacyZoomSampleDistributionX, [In] sbyte u_boLegacyZoomSampleDistributionY);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCorrectBeamPositionYAllowed(out sbyte u_pboCorrectBeamPositionYAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCorrectBeamPositionYAllowed([In] sbyte u_boCorrectBeamPositionYAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLegacyDropCalculationForPDF_LEN_DLE(out sbyte u_pboLegacyDropCalculationPDF_LEN_DLE);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLegacyDropCalculationForPDF_LEN_DLE([In] sbyte u_boLegacyDropCalculationPDF_LEN_DLE);

        /// <summary>
        /// Both enum arguments are passed by value. Their meaning is fixed by the native
        /// implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShutDown([In] _EShutdownMode u_eShutdownMode, [In] _EDevicePauseMode u_eDevicePauseMode);

        /// <summary>
        /// This takes five of the nine values GetDeviceCapabilities returns: the repeat and
        /// screen-length limits and the engraving depth. The offsets, circumference and screen
        /// length have no setter here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDeviceCapabilities([In] double u_dbRepeatMinMm, [In] double u_dbRepeatMaxMm, [In] double u_dbScreenLengthMinMm, [In] double u_dbScreenLengthMaxMm, [In] double u_dbMaximumEngravingDepthForAM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImportSettingsFromFile([In, MarshalAs(UnmanagedType.BStr)] string u_bstrFileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExportSettingsToFile([In, MarshalAs(UnmanagedType.BStr)] string u_bstrFileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsAOMCalibrationPossible(out sbyte u_boIsPossible);

        /// <summary>
        /// The two trailing optional parameters default to 0, so a C# call with only the flags
        /// passes 0 for both.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset([In] ulong u_uiResetFlags, [In] int u_inRetainerNr = 0, [In] sbyte u_boSaveToDEV = 0);

        /// <summary>
        /// The PLC type is in/out while the presence flag is output-only, so the caller's PLC type
        /// value is sent to the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsET200SafetyControllerPresent(out sbyte u_boIsPersent, [In, Out] ref _EPLCType u_eActualPLCType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsAOMPresent(out sbyte u_boIsPersent);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsShootingAndDigitalAOMTestingPossible(out sbyte u_boIsPossible);

        /// <summary>
        /// Two values are in/out around one input-only flag. The caller's attachment state and
        /// wattage are sent and may be replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ManageLSU2([In, Out] ref sbyte u_pboIsAttached, [In] sbyte u_boPowerSensorCal0, [In, Out] ref double u_pdbPExtWatt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ForceSetAnalogOutPLCValue([In] _EPLCAnalogOutput u_eAnalogOutput, [In] double u_dbValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsAnalogAOMInfoPossible(out sbyte u_boIsPossible, out sbyte u_boIsOnlyNanoDriver);
    }

    /// <summary>
    /// This is the base of ICAMDevice. It has its own IID, so an object can be cast to this
    /// narrower interface alone.
    /// </summary>
    [ComImport, Guid("2D76FC3E-119A-4841-9C0F-BB928E9DDF2D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICAMDeviceForCAD
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSystemInfo([In, Out] ref _SystemInfo u_pSysInfo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAvailableGUIModes(out uint u_puiAvailGUIModes);
    }

    /// <summary>
    /// The native component is matched by this GUID. Changing the GUID breaks
    /// the match with the native component.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("70AEF3E1-641E-4708-9D25-81FD706D6DD3")]
    public interface ICAMOutputDevice
    {
        /// <summary>
        /// This returns eleven values. The flag after the multi-layer output flag has no
        /// counterpart among SetSpecials' ten inputs, so SetSpecials takes its multi-layer begin
        /// value directly after the multi-layer output flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSpecials([In, Out] ref sbyte u_pboShutDownAfterOutput, [In, Out] ref sbyte u_pboPowerOn, [In, Out] ref sbyte u_pboReferenceBeforeOutput, [In, Out] ref _EMoveAfterOutput u_peMoveAfterOutput, [In, Out] ref double u_pdbPositionMM, [In, Out] ref sbyte u_pboAdvanceFast, [In, Out] ref uint u_puiEngravingSteps, [In, Out] ref double u_pdbEncoder0OffsetPerJob, [In, Out] ref sbyte u_pboMultiLayerOutput, [In, Out] ref sbyte u_pboMultiLayerBG100DuringLastStep, [In, Out] ref int u_pinMultiLayerBeginAt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSpecials([In] sbyte u_boShutDownAfterOutput, [In] sbyte u_boPowerOn, [In] sbyte u_boReferenceBeforeOutput, [In] _EMoveAfterOutput u_eMoveAfterOutput, [In] double u_dbPositionMM, [In] sbyte u_boAdvanceFast, [In] uint u_uiEngravingSteps, [In] double u_dbEncoder0OffsetPerJob, [In] sbyte u_boMultiLayerOutput, [In] int u_inMultiLayerBeginAt);

        /// <summary>
        /// The array arrives as a SafeArray of VT_UINT and is converted to a managed uint[]. Its
        /// length comes from the SafeArray, separately from the quantity returned alongside it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetOnflyRasterCorrOfDevice(out uint u_puiQuantity, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UINT)] out uint[] u_ppuiValues, out sbyte u_pboEnableCalibration);

        /// <summary>
        /// The managed array is marshaled into a SafeArray for the call. The quantity argument is
        /// passed separately and is not derived from the array length.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetOnflyRasterCorrOfDevice([In] uint u_uiQuantity, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UINT)] uint[] u_puiValues, [In] sbyte u_boEnableCalibration);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSerialNumber(out uint u_puiSerialNumber);

        /// <summary>
        /// The struct travels by reference, in and out, unlike SetPowerOnSpecials, which sends a
        /// copy by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPowerOnSpecials([In, Out] ref _StructPowerOn u_pStructPowerOn);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPowerOnSpecials([In] _StructPowerOn u_StructPowerOn);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetOutputTechnology(out _EOutputTechnologyType u_peType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSuportedIndustrySectors(out uint u_pIndustrySectors);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsMovementAfterEngraveAllowed(out sbyte u_pboAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDeviceTypeID(out _EDeviceTypeID u_peDeviceTypeID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMaxSkipAndLeadingspaceAdvanceSpeed(out _ESkipAndLSAdvSpeed u_peSkipAndLeadingspaceAdvanceSpeed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNrOfAdditionalEncoder0Offsets(out uint u_puiNrOfSettings);

        /// <summary>
        /// The index selects one setting. The caller's struct is sent in and the native side writes
        /// the result back into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAdditionalEncoder0OffsetsByNr([In] uint u_uiIndex, [In, Out] ref _StructEncoder0Setting u_pSettings);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNrOfAdditionalEncoder0Offsets([In] uint u_uiNrOfSettings);

        /// <summary>
        /// The uint here is the index of the setting to write, matching the first parameter of
        /// GetAdditionalEncoder0OffsetsByNr.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAdditionalEncoder0OffsetsByNr([In] uint u_uiNrOfSettings, [In] _StructEncoder0Setting u_Settings);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDeviceStatusBit([In] _EDeviceStatusBits u_eDeviceStatusBitIndex, out sbyte u_pboBit);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsLSUServiceMode(out sbyte u_pboIsLSUServiceMode);

        /// <summary>
        /// Both strings are in/out BSTRs. The caller's strings are sent to the native side and
        /// replaced by the returned ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetIndustry4_0_Parameter([In, Out] ref sbyte u_pboSupport, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string u_pbstrFolderName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string u_pbstrFileName, [In, Out] ref int u_pinNrOfLoggedDays, [In, Out] ref sbyte u_pboIndustry4_0_XMLPerJob);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetIndustry4_0_Parameter([In] sbyte u_boSupport, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrFolderName, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrFileName, [In] int u_inNrOfLoggedDay, [In] sbyte u_boIndustry4_0_XMLPerJob);

        /// <summary>
        /// The struct is output-only, so its incoming contents are not sent. The sbyte is returned
        /// alongside it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEnergySavingParameter(out sbyte u_pboSupports, out _SEnergySavingParams u_pstructEnergySavingParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEnergySavingParameter([In] _SEnergySavingParams u_structEnergySavingParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RestartTimerForEnergySaving();

        /// <summary>
        /// Both arrays arrive as SafeArrays of BSTR and are converted to managed string arrays. The
        /// sbyte argument is the only input.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMQTTDeviceData([In] sbyte u_boDemoMode, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] u_ppbstrTopics, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] u_ppbstrPayloads);
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("9183603D-8408-4AD2-A956-8E760E349BB2")]
    public interface ICAMSwitchableOutputDevice
    {
        /// <summary>
        /// This interface is separate, so the cast to it fails on objects that do not implement it
        /// even if they implement ICAMDevice.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTypeOfOutputDevice([In] _ETypeOfOutputDevice u_eTypeOfOutputDevice);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport, Guid("576A0D26-95E5-43B9-9396-0CAAD5465E6A")]
    public interface ICAMThreadCB
    {
        /// <summary>
        /// The single method takes an enum by value and returns nothing but the HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnShowDlgCallback([In] _ECallbackMsg u_eCallbackMsg);
    }

    [ComImport, Guid("48C73146-27B3-47FD-AB7E-3757F07A0AF2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IChangableFixingSystem
    {
        /// <summary>
        /// Both values are in/out, so callers must initialise them before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingID([In, Out] ref int u_pinFixingID, [In, Out] ref sbyte u_pboIsDetecting);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetParamsChangeableFixingSystem([In, Out] ref double u_pu_dbTimeoutSec);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetParamsChangeableFixingSystem([In] double u_dbTimeoutSec);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateFixingSystem([In] _EUpdateFixing u_eParameter);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingID([In] int u_inFixingID);

        /// <summary>
        /// The integer keys the lookup. The name comes back as a BSTR that the marshaler converts
        /// and frees.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingNameFromID([In] int u_inRetainerNr, [MarshalAs(UnmanagedType.BStr)] out string u_pbstrName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingNameFromID([In] int u_inRetainerNr, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingEnableFromID([In] int u_inRetainerNr, out sbyte u_pboEnable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingEnableFromID([In] int u_inRetainerNr, [In] sbyte u_boEnable);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("DCFCF1F0-4B24-47DB-BE3B-1136B4A732D3"), ComImport]
    public interface IDeviceConf
    {
        /// <summary>
        /// The struct is output-only: the native side fills it and its prior contents are not sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetConfiguration(out _SimpleDeviceConfigStruct u_pstructDeviceConfig);

        /// <summary>
        /// The struct is passed by pointer but marked [In], so the call is declared as only reading
        /// the caller's struct.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetConfiguration([In] ref _SimpleDeviceConfigStruct u_pstructDeviceConfig);
    }
}
