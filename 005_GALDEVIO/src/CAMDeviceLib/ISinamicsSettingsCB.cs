/*
 * Declares an IUnknown-based COM interface whose members take only inputs and write nothing back
 * through their parameters. Each call passes either an sbyte flag with a progress value or
 * outcome, or a block of drive parameters, strings and fixed-length arrays. A call therefore only
 * delivers data to whichever object implements the interface.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    /// <summary>
    /// The Guid fixes the identity used in QueryInterface. Members are bound by vtable order, so
    /// neither the Guid nor the method order can change without breaking binding to the native
    /// definition.
    /// </summary>
    [ComImport]
    [Guid("E2F1BE18-24B8-444E-AC71-34B639AF1E36")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISinamicsSettingsCB
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateSinamicsProgress([In] sbyte u_boWriteRequest, [In] uint u_uiProgressPercent);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSinamicsRequestFailed([In] sbyte u_boWriteRequest);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSinamicsRequestSucceeded([In] sbyte u_boWriteRequest);

        /// <summary>
        /// The three strings are marshaled as BSTRs. Each uint array uses LPArray with SizeConst =
        /// 8, which sets the element count when an unmanaged pointer is turned into a managed
        /// array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSinamicsSIParameter(
          [In] int u_inDiagnostics,
          [In] int u_inEnableFunctions,
          [In] int u_inPROFIsafeAddress,
          [In] double u_dbSafeStopDelaySec,
          [In] double u_dbOFF3RampDownSec,
          [In] double u_dbPulseSuppressionDelaySec,
          [In][MarshalAs(UnmanagedType.BStr)] string u_bstrFirmware,
          [In][MarshalAs(UnmanagedType.BStr)] string u_bstrFirmwareSI,
          [In] int u_inCheckSum1,
          [In] int u_inCheckSum2,
          [In][MarshalAs(UnmanagedType.BStr)] string u_CUSerialNr,
          [In][MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] uint[] u_auiErrorCodes,
          [In][MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] uint[] u_auiErrorValues,
          [In][MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] uint[] u_auiWarningCodes,
          [In][MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] uint[] u_auiWarningValues);

        /// <summary>
        /// Takes the same four eight-element arrays that end SetSinamicsSIParameter, in the same
        /// order and with the same marshaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSinamicsErrorParameter(
          [In][MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] uint[] u_auiErrorCodes,
          [In][MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] uint[] u_auiErrorValues,
          [In][MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] uint[] u_auiWarningCodes,
          [In][MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] uint[] u_auiWarningValues);

        /// <summary>
        /// The ramp generator mode is an enum, passed across as its integer value; the remaining
        /// seven arguments are doubles.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSinamicsRampGenParameter(
          [In] _ERampGeneratorMode u_eRampGeneratorMode,
          [In] double u_dbRampUpTimeSec,
          [In] double u_dbRampDownTimeSec,
          [In] double u_dbRampInitialRoundingSec,
          [In] double u_dbRampFinalRoundingSec,
          [In] double u_dbOFF3RampDownSec,
          [In] double u_dbPulseSuppressionDelaySec,
          [In] double udbSpeedLimitMaxRPM);
    }
}
