/*
 * Declares the managed view of a COM device control server. It contains two IUnknown-based
 * interfaces, the enums their methods and fields take, and the structs passed to them. Callers
 * hold an object of the coclass interface and call ICAMDeviceControl methods on it. Casting that
 * object to IUCXDeviceControl makes the runtime issue QueryInterface. The interop marshaler copies
 * each [In, Out] ref struct to native memory in its declared sequential layout and copies it back
 * after the call. Field order, field types and packing therefore have to match the native side
 * byte for byte.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// DeviceCtrlSvrLib types that the code uses and no first-commit file declares, written from their callers
// (011 CAMServiceToolWPF).
namespace DeviceCtrlSvrLib
{
    /// <summary>
    /// The coclass of the device control server, under its default interface as tlbimp names it. The code
    /// is handed an object of it (no code creates it with new); a stand-in implements it and IUCXDeviceControl.
    /// </summary>
    [ComImport, Guid("42D8C839-30B7-4000-92C4-27AE54F2106D")]
    public interface CAMDeviceControl : ICAMDeviceControl
    {
    }

    /// <summary>
    /// The device control server's main interface, called through the coclass CAMDeviceControl.
    /// </summary>
    [ComImport, Guid("42D8C839-30B7-4000-92C4-27AE54F2106D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICAMDeviceControl
    {
        /// <summary>
        /// Because the interface is ComImport and IUnknown-based, each method maps to a vtable slot
        /// by its position. This first method takes slot 3, after QueryInterface, AddRef and
        /// Release, and each later declaration takes the next slot. Inserting, removing or
        /// reordering a declaration sends every later call to a different native function. The ref
        /// struct is copied in before the call and back after it, so C# requires an initialized
        /// value even for a read.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHardwareInfo([In, Out] ref _HardwareInfo u_pHardwareInfo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDeviceConfig([In, Out] ref _DeviceConfig u_pDeviceConfig);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDeviceConfig([In, Out] ref _DeviceConfig u_pDeviceConfig);

        /// <summary>
        /// The status comes back through the ref struct, which is 24 bytes. u_boShowHidden is a
        /// single byte passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisXStatus([In, Out] ref _AxisStatus u_pAxisStatus, [In] sbyte u_boShowHidden);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisZStatus([In, Out] ref _AxisStatus u_pAxisStatus, [In] sbyte u_boShowHidden);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisZMillingStatus([In, Out] ref _AxisStatus u_pAxisStatus);

        /// <summary>
        /// u_puiDoneSteps is a ref uint, so the value the callee leaves there reaches the caller's
        /// variable. The _AxisParams passed here is 556 bytes, including its 256-entry ramp.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisXParams([In, Out] ref _AxisParams u_pAxisParams, [In, Out] ref uint u_puiDoneSteps);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisZParams([In, Out] ref _AxisParams u_pAxisParams, [In, Out] ref uint u_puiDoneSteps);

        /// <summary>
        /// This call takes the 12-byte _AxisParamsMC rather than _AxisParams, so the two structs
        /// are not interchangeable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisZMillingParams([In, Out] ref _AxisParamsMC u_pAxisParams, [In, Out] ref uint u_puiDoneSteps);

        /// <summary>
        /// The axis is passed as a separate argument here. SetLinearAxisMotionParameter has no such
        /// argument and reads the axis from the eLinearAxis field of its struct instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLinearAxisMotionParameter([In] _ELinearAxis u_eLinearAxis, [In, Out] ref _SMotionParaLinPlusStopPara u_pMotionPara);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLinearAxisMotionParameter([In, Out] ref _SMotionParaLin u_pMotionPara);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetChannelStatus([In, Out] ref _ChannelStatus u_pChannelStatus);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetChannelStatusPID([In] uint u_uiChannelNr, [In, Out] ref _ChannelStatusPID u_pChannelStatus);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetChannelParams_Managed([In] ChannelParamsManaged[] u_aChannelParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDrumParams([In, Out] ref _DrumParams u_pDrumParams);

        /// <summary>
        /// Both arguments are ref, so the speed and the flag come back in the caller's variables.
        /// GetRotationSpeedMinMax returns its pair the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRotationSpeed([In, Out] ref uint u_puiSpeed, [In, Out] ref sbyte u_pboSpeedBelowSSMLimit);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRotationSpeedMinMax([In, Out] ref uint u_puiSpeedMin, [In, Out] ref uint u_puiSpeedMax);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRotationSpeedCapture([In] sbyte u_boCapture);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEVRARIAAndEncoderPulses([In, Out] ref _EVRARIAAndEncoderPulses u_pPulses);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSegmenterPosition([In, Out] ref double u_pdbPosition);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSyncImpulse([In, Out] ref sbyte u_pboSyncImpulse);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetOutputParams([In, Out] ref _OutputParams u_pOutputParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetOutputStatus([In, Out] ref _OutputStatus u_pOutputStatus, [In] sbyte u_boWait);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetOutputQueueMode([In] _EOutputQueueMode u_eMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFacilities([In] _EFacilities u_eFacilities);

        /// <summary>
        /// AMURamp carries the ramps of all channels in one array. At 256 values per channel,
        /// u_uiNrOfChannels = 4 goes with 1024 ushorts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAMUParams_Managed([In] _EAMUMode u_eAMUMode, [In] AMURamp u_AMURamp, [In] uint u_uiNrOfChannels);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Write_Managed([In] byte[] u_pucData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSafetyPLCStdDI([In] _EPLCDigitalInput u_eInput, [In, Out] ref sbyte u_pboValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSafetyPLCStdDO([In] _EPLCDigitalOutput u_eOutput, [In, Out] ref sbyte u_pboValue, [In, Out] ref sbyte u_pboForced);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSafetyPLCStdDO([In] _EPLCDigitalOutput u_eOutput, [In] sbyte u_boValue, [In] sbyte u_boForced);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSafetyPLCStdAI([In] _EPLCAnalogInput u_eInput, [In, Out] ref double u_pdbValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSafetyPLCStdAO([In] _EPLCAnalogOutput u_eOutput, [In, Out] ref double u_pdbValue, [In, Out] ref sbyte u_pboForced);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSafetyPLCStdAO([In] _EPLCAnalogOutput u_eOutput, [In] double u_dbValue, [In] sbyte u_boForced);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetScopeMeasurement([In, Out] ref _SScopeMeasurement u_pScopeMeasurement);

        /// <summary>
        /// The out array is marshaled from a SAFEARRAY of VT_R4 values that the callee allocates.
        /// The caller passes no buffer and gets a new float[] whose length is set on the native
        /// side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetScopeMeasurementData([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R4)] out float[] u_pflData);

        /// <summary>
        /// The caller allocates u_ausData. With [In, Out], its contents go in and the values after
        /// the call are copied back. WritePort_Managed marks its array [In] only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReadPort_Managed([In] ushort u_usAddress, [In, Out] ushort[] u_ausData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void WritePort_Managed([In] ushort u_usAddress, [In] ushort[] u_ausData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReadPortExtended([In] sbyte u_boNIOSSystemAddress, [In] sbyte u_boSPISlave, [In] sbyte u_boI2CSlave, [In] byte u_bySlave, [In] uint u_uiAddress, [In, Out] ref uint u_puiData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void WritePortExtended([In] sbyte u_boNIOSSystemAddress, [In] sbyte u_boSPISlave, [In] sbyte u_boI2CSlave, [In] byte u_bySlave, [In] uint u_uiAddress, [In] uint u_uiData);

        /// <summary>
        /// u_pboSuccess is out, so it needs no initial value. The data word itself returns through
        /// the ref ushort.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReadSPItoI2CData([In] uint u_uiModule, [In] uint u_uiRegisterAddress, [In, Out] ref ushort u_pusData, out sbyte u_pboSuccess);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void WriteSPItoI2CData([In] uint u_uiModule, [In] uint u_uiRegisterAddress, [In] ushort u_usData, [In] sbyte u_boSaveToFlash, out sbyte u_pboSuccess);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void WriteSPItoI2CDataSimple([In] uint u_uiAddress, [In, Out] ref ushort u_pusData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UCXTest_Managed([In] _EUCXTestFkt u_eTestFkt, [In] byte[] u_abyData);

        /// <summary>
        /// The text is passed as an sbyte array rather than a managed string, so the caller
        /// supplies the bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void WriteConsoleString([In] sbyte[] u_achString);
    }

    /// <summary>
    /// Peripheral access of the UCX/UHX board, queried from the CAMDeviceControl object.
    /// </summary>
    [ComImport, Guid("68D79DC0-5ADA-4B39-89A5-C368DAF5117F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUCXDeviceControl
    {
        /// <summary>
        /// This interface has its own vtable, so UCXTest also sits in slot 3, and the positional
        /// rule holds for its three methods. The byte is passed by reference, so the callee's write
        /// reaches the caller's variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UCXTest([In] _EUCXTestFkt u_eTestFkt, [In, Out] ref byte u_pbyValue, [In] int u_inSize);

        /// <summary>
        /// The 162-byte _SUHXPeriphValues is out, so no initial value is needed. SetUHXOutputs
        /// takes a ushort, the same width as that struct's wIOPorts field.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetUHXPeripheralValues(out _SUHXPeriphValues u_pValues);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetUHXOutputs([In] ushort u_wPortBits);
    }

    /// <summary>
    /// Members run from 0 to 21 with no gaps. The thirteen numbered printer slots take 7 to 19,
    /// PrinterSlotW takes 20 and AMUModeLast follows at 21.
    /// </summary>
    public enum _EAMUMode
    {
        AMUMode1 = 0,
        AMUMode2 = 1,
        AMUMode3 = 2,
        AMUMode4 = 3,
        BinaryCounter = 4,
        ASCII = 5,
        ASCIIExtended = 6,
        PrinterSlot1 = 7,
        PrinterSlot2 = 8,
        PrinterSlot3 = 9,
        PrinterSlot4 = 10,
        PrinterSlot5 = 11,
        PrinterSlot6 = 12,
        PrinterSlot7 = 13,
        PrinterSlot8 = 14,
        PrinterSlot9 = 15,
        PrinterSlot10 = 16,
        PrinterSlot11 = 17,
        PrinterSlot12 = 18,
        PrinterSlot13 = 19,
        PrinterSlotW = 20,
        AMUModeLast = 21,
    }

    /// <summary>
    /// Status bits of an EtherCAT slave slot.
    /// </summary>
    [Flags]
    public enum _ECATSlaveStatus
    {
        /// <summary>
        /// Each member is one bit, so a slot can report several at once. For example, ECAT_LINK_ERR
        /// with ECAT_LINK_A_PROBLEM is 0x4 | 0x80 = 0x84, so testing for one condition needs a
        /// mask, not equality.
        /// </summary>
        ECAT_MODULE_ERR = 0x1,
        ECAT_INIT_ERR = 0x2,
        ECAT_LINK_ERR = 0x4,
        ECAT_MISSING_LINK = 0x8,
        ECAT_UNEXPECTED_LINK = 0x10,
        ECAT_MISSING_MODULE = 0x20,
        ECAT_VENDOR_OR_PRODIDUNDEFINED = 0x40,
        ECAT_LINK_A_PROBLEM = 0x80,
        ECAT_LINK_B_PROBLEM = 0x100,
        ECAT_LINK_C_PROBLEM = 0x200,
        ECAT_LINK_D_PROBLEM = 0x400,
    }

    public enum _EOutputQueueMode
    {
        /// <summary>
        /// The chosen member goes to SetOutputQueueMode by value as a 4-byte int.
        /// </summary>
        OutputQueueModeThread = 0,
        OutputQueueModeIdle = 1,
        OutputQueueModeSolid = 2,
    }

    public enum _EBankId
    {
        /// <summary>
        /// The bank is reported in the eBankId field of _OutputStatus.
        /// </summary>
        PA = 0,
        PB = 1,
    }

    public enum _EIPGStatus
    {
        /// <summary>
        /// The status is read from the eEVRARIAStatus field of _EVRARIAAndEncoderPulses.
        /// </summary>
        EVRARIAStatusOK = 0,
        EVRARIAStatusUnderrun = 1,
        EVRARIAStatusUnstable = 2,
    }

    public enum _EUCXTestFkt
    {
        /// <summary>
        /// UCXTest_Managed and IUCXDeviceControl.UCXTest both take one of these as their first
        /// argument.
        /// </summary>
        UCXTestFkt_SuppressOutput = 0,
        Test_Download = 1,
    }

    public enum _ELinearAxis
    {
        EWHOLEAXIS_Z = 0,
        EWHOLEAXIS_MILLING_Z = 1,
    }

    /// <summary>
    /// No members are declared, so the only value with a name is the default 0. Any other value
    /// comes from a cast, and fields of this type still occupy 4 bytes as an int.
    /// </summary>
    public enum _EAxisCmd
    {
    }

    /// <summary>
    /// Like _EAxisCmd, this enum has no members. Its fields in _AxisParams and _AxisParamsMC are
    /// 4-byte ints.
    /// </summary>
    public enum _EAdvanceDirection
    {
    }

    /// <summary>
    /// This is a memberless [Flags] type, so combinations come only from cast integers. Both fields
    /// of it in _AxisParams take 4 bytes each.
    /// </summary>
    [Flags]
    public enum _EAxisActors
    {
    }

    /// <summary>
    /// SetFacilities takes this memberless flags type, so a caller passes a cast integer.
    /// </summary>
    [Flags]
    public enum _EFacilities
    {
    }

    /// <summary>
    /// Signals of the scope measurement, one bit each. The scope page skips member 0 and labels the
    /// flags 1, 2, 4 and 8 with the text after the first '_' and the units W, W, % and °C (names and
    /// values chosen).
    /// </summary>
    [Flags]
    public enum _EScopeSignals
    {
        /// <summary>
        /// ScopeSignal_None is 0 and matches no bit. Measuring desired and actual power sets
        /// m_eSignals to 1 | 2 = 3.
        /// </summary>
        ScopeSignal_None = 0,
        ScopeSignal_LaserPowerDesired = 1,
        ScopeSignal_LaserPowerActual = 2,
        ScopeSignal_LaserModulation = 4,
        ScopeSignal_LaserTemperature = 8,
    }

    /// <summary>
    /// This memberless enum appears as a 4-byte field in _EVRARIAAndEncoderPulses and
    /// _OutputParams.
    /// </summary>
    public enum _EVCOSelectorID
    {
    }

    /// <summary>
    /// This and the next three PLC enums have no members and go by value to the safety PLC get and
    /// set methods, so callers supply cast integers.
    /// </summary>
    public enum _EPLCDigitalInput
    {
    }

    public enum _EPLCDigitalOutput
    {
    }

    public enum _EPLCAnalogInput
    {
    }

    public enum _EPLCAnalogOutput
    {
    }

    /// <summary>
    /// Twenty sbytes fill offsets 0 to 19 and eight bytes fill 20 to 27. The ushorts sit at 28 and
    /// 30, giving 32 bytes with no padding. Adding or moving a field shifts everything after it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _DeviceConfig
    {
        public sbyte boUseAxisX;
        public sbyte boUseAxisZ;
        public sbyte boUseUVExposer;
        public sbyte boShortSteppingPulseAxisX;
        public sbyte boShortSteppingPulseAxisZ;
        public sbyte boUseDiffoutAxisX;
        public sbyte boUseDiffoutAxisZ;
        public sbyte boUsePreEndSensor;
        public sbyte boUseDryerUnit;
        public sbyte boCheck28VForAxisZ;
        public sbyte boCheck48VPowerSupply;
        public sbyte boHasPinBox;
        public sbyte boInvert28VPowerSupply;
        public sbyte boUseDrumVacuum;
        public sbyte boUseEvacuationUnit;
        public sbyte boMonitorNitroUnderpressure;
        public sbyte boHasPlateClampingBarET200S;
        public sbyte boUseAnalogSuctionSignal;
        public sbyte boHasMillingHead;
        public sbyte boHasTailstockForceSensor;
        public byte ePLCType;
        public byte eZAxisType;
        public byte eDriveXConfigIdx;
        public byte eDriveYConfigIdx;
        public byte eUseDigitalGauge;
        public byte eOutputTechnology;
        public byte eAOMDriverInterface;
        public byte eLaserInterfaceType;
        public ushort wPLCRev;
        public ushort ePLCOptions;
    }

    /// <summary>
    /// The six sbytes take offsets 0 to 5, and two padding bytes then align eAdvanceDirection to 8.
    /// The uints and enums run to offset 43, and ausRamp adds 256 × 2 = 512 bytes from 44, for 556
    /// bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _AxisParams
    {
        public sbyte boNotIsPostMovement;
        public sbyte boSetRamp;
        public sbyte boSearchMode;
        public sbyte boFastMode;
        public sbyte boEmulateMovement;
        public sbyte boStop;
        public _EAdvanceDirection eAdvanceDirection;
        public uint uiSteps;
        public uint uiStepsReferencing;
        public uint uiFrequencyMinHz;
        public uint uiFrequencyMaxHz;
        public int inRampExpandFactor;
        public uint uiFastToSlowFactor;
        public _EAxisActors eSensorsInverted;
        public _EAxisActors eSensorsDisabled;
        /// <summary>
        /// ByValArray embeds exactly SizeConst elements inline. The managed array must therefore
        /// hold 256 ushorts, because the marshaler rejects an embedded array of another length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public ushort[] ausRamp;
    }

    /// <summary>
    /// Four sbytes at 0 to 3, the enum at 4 and uiSteps at 8 make 12 bytes. The field order differs
    /// from _AxisParams.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _AxisParamsMC
    {
        public sbyte boStop;
        public sbyte boEmulateMovement;
        public sbyte boFastMode;
        public sbyte boReferencing;
        public _EAdvanceDirection eAdvanceDirection;
        public uint uiSteps;
    }

    /// <summary>
    /// Three uints take 0 to 11 and nine sbytes take 12 to 20, so the 21 bytes are padded to 24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _AxisStatus
    {
        public uint uiSteps;
        public uint uiAbsolutePositionSlowSteps;
        public uint uiSTOPositionSlowSteps;
        public sbyte boPositionInvalid;
        public sbyte boSTOPositionInvalid;
        public sbyte boIsMoving;
        public sbyte boHomeSensor;
        public sbyte boHomeSwitch;
        public sbyte boFrontSensor;
        public sbyte boFrontSwitch;
        public sbyte boHomeSwLimit;
        public sbyte boFrontSwLimit;
    }

    /// <summary>
    /// Two 4-byte enums and five floats make 28 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _SMotionParaLin
    {
        public _ELinearAxis eLinearAxis;
        public _EAxisCmd eAxisCmd;
        public float flAccelearationMMPerSEC2;
        public float flDecelearationMMPerSEC2;
        public float flJerkMMPerSEC3;
        public float flVelocitySlowMMPerSEC;
        public float flVelocityFastMMPerSEC;
    }

    /// <summary>
    /// The embedded 28-byte struct sits at offset 0, so the stop floats are at 28 and 32, for 36
    /// bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _SMotionParaLinPlusStopPara
    {
        public _SMotionParaLin sMotionParaLin;
        public float flStopDecelearationMMPerSEC2;
        public float flStopJerkMMPerSEC3;
    }

    /// <summary>
    /// One measured value of the UHX board with its limits and state.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _SUHXPeriphValue
    {
        /// <summary>
        /// Three shorts take 0 to 5 and bStatus takes 6. The largest member is 2 bytes, so the
        /// struct aligns to 2 and is 8 bytes long.
        /// </summary>
        public short wValue;
        public short wMinValue;
        public short wMaxValue;
        public byte bStatus;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _SUHXPeriphValues
    {
        /// <summary>
        /// Twenty 8-byte values fill 0 to 159 and wIOPorts sits at 160, giving 162 bytes.
        /// </summary>
        public _SUHXPeriphValue s5V_PSU_mV;
        public _SUHXPeriphValue s5V_Voltage_mV;
        public _SUHXPeriphValue s5V_Current_mA;
        public _SUHXPeriphValue s12V_Voltage_mV;
        public _SUHXPeriphValue s12V_Current_mA;
        public _SUHXPeriphValue s15V_Voltage_mV;
        public _SUHXPeriphValue s24V_Voltage_mV;
        public _SUHXPeriphValue s24V_Current_mA;
        public _SUHXPeriphValue sHumidity_RH;
        public _SUHXPeriphValue sTemperature_C;
        public _SUHXPeriphValue sFan_Temp1_C;
        public _SUHXPeriphValue sFan_Temp2_C;
        public _SUHXPeriphValue sFan1_rpm;
        public _SUHXPeriphValue sFan2_rpm;
        public _SUHXPeriphValue sFan3_rpm;
        public _SUHXPeriphValue sFan4_rpm;
        public _SUHXPeriphValue sX605_Temp_C;
        public _SUHXPeriphValue sX606_Temp_C;
        public _SUHXPeriphValue sX705_Temp_C;
        public _SUHXPeriphValue sX706_Temp_C;
        public ushort wIOPorts;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _TriggerParams
    {
        public uint uiAutoAdvanceSteps;
        public uint uiPostAdvanceSteps;
        public uint uiSyncDelayPixel;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _ChannelStatus
    {
        public ulong ui64ChannelStatus;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _ChannelStatusPID
    {
        /// <summary>
        /// With Pack = 4 the ulong aligns to 4 rather than 8. The fields cover 0 to 13, and padding
        /// to 4 makes the struct 16 bytes.
        /// </summary>
        public ulong ui64ChannelStatus;
        public uint uiPowerSoll10Watt;
        public ushort wTimeUnitlWarmUpSec;
    }

    /// <summary>
    /// Laser parameters of one channel (SetChannelParams_Managed).
    /// </summary>
    public struct ChannelParamsManaged
    {
        /// <summary>
        /// Without StructLayout a C# struct is still sequential with default packing. uiPower10Watt
        /// therefore sits at offset 4 after three padding bytes, making each element 8 bytes.
        /// </summary>
        public byte byLaserPowerMode;
        public uint uiPower10Watt;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _DrumParams
    {
        /// <summary>
        /// Six uints fill 0 to 23 and boInvertDirection sits at 24, padded to 28 bytes.
        /// </summary>
        public uint uiPGain;
        public uint uiIGain;
        public uint uiDGain;
        public uint uiDrumSpeedRpm;
        public uint uiDrumSpeed10Permille;
        public uint uiMotorSetPointForVirtual10Permille;
        public sbyte boInvertDirection;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _EVRARIAAndEncoderPulses
    {
        /// <summary>
        /// Four uints and two 4-byte enums make 24 bytes, which GetEVRARIAAndEncoderPulses fills
        /// through a ref.
        /// </summary>
        public uint uiEVRARIAPulses;
        public uint uiEncoderPulsesA;
        public uint uiEncoderPulsesB;
        public uint uiEncoder0Offset;
        public _EVCOSelectorID eVCOSelectorID;
        public _EIPGStatus eEVRARIAStatus;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _OutputParams
    {
        /// <summary>
        /// Five uints followed by the selector enum make 24 bytes, passed by ref to
        /// SetOutputParams.
        /// </summary>
        public uint uiOutputHeightPulses;
        public uint uiPulseDelay100Us;
        public uint uiEVRARIAPulses;
        public uint uiRecommendedDataSize;
        public uint uiEncoder0Offset;
        public _EVCOSelectorID eVCOSelectorID;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _OutputStatus
    {
        /// <summary>
        /// Three padding bytes follow this sbyte so that eBankId aligns to 4. The uints then sit at
        /// 8, 12 and 16, for 20 bytes.
        /// </summary>
        public sbyte boOutputActive;
        public _EBankId eBankId;
        public uint uiDelayedRowsAbsolute;
        public uint uiBufferedRows;
        public uint uiMaxBufferedRows;
    }

    /// <summary>
    /// AMU ramps of all channels, 256 values each (SetAMUParams_Managed).
    /// </summary>
    public struct AMURamp
    {
        /// <summary>
        /// This is a plain array field with no MarshalAs size, unlike ausRamp in _AxisParams.
        /// </summary>
        public ushort[] ausRampsOfChannels;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _SScopeMeasurement
    {
        /// <summary>
        /// Pack = 4 matters here: the ulong after this 4-byte enum sits at 4, where natural
        /// alignment would put it at 8. m_dwAISignals follows at 12 and the four ushorts at 16, 18,
        /// 20 and 22, for 24 bytes.
        /// </summary>
        public _EScopeSignals m_eSignals;
        public ulong m_qwDISignals;
        public uint m_dwAISignals;
        public ushort m_wSamplePeriodMS;
        public ushort m_wDesiredValuePeriodMS;
        public ushort m_wDesiredLaserPower1_Watt10;
        public ushort m_wDesiredLaserPower2_Watt10;
    }
}
