/*
 * Declares an IUnknown-based COM interface for moving, querying and configuring an X axis on a
 * native object, including its ramp table and a protocol of float measurements. Getters return
 * values through ref or out parameters, and setters take plain values; the two setters for sensor
 * parameters and the ramp report a range flag back through a ref sbyte. Members are bound by
 * vtable slot in declaration order, so inserting or reordering methods shifts every later call.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    [ComImport]
    [Guid("54B67EEA-C6A6-4E6C-B76E-E52A5D49CC47")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStepperMotor
    {
        /// <summary>
        /// MoveAxisX and MoveToAxisX have identical signatures, so the compiler cannot catch a call
        /// to the wrong one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveAxisX([In] double u_dbPosition, [In] sbyte u_boFast);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveToAxisX([In] double u_dbPosition, [In] sbyte u_boFast);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveAxisXReference([In] sbyte u_boHome);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisXStatus([In][Out] ref double u_pdbCurrent, [In][Out] ref sbyte u_pbMoving, [In][Out] ref sbyte u_pboPositionValid, [In][Out] ref sbyte u_pboBusy);

        /// <summary>
        /// Returns five values, while SetAxisXParams takes seven. The two screen offsets it accepts
        /// cannot be read back through this interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisXParams([In][Out] ref double u_pdbSpindleAscent, [In][Out] ref double u_pdbDistanceMaxX, [In][Out] ref double u_pdbDistanceHomeStart, [In][Out] ref double u_pdbSpeedFactor, [In][Out] ref double u_pdbClearanceCompensation);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisXParams([In] double u_dbSpindleAscent, [In] double u_dbDistanceMaxX, [In] double u_dbDistanceHomeStart, [In] double u_dbSpeedFactor, [In] double u_dbClearanceCompensation, [In] double u_dbScreenOffsetLeftMm, [In] double u_dbScreenOffsetRightMm);

        /// <summary>
        /// Both ref doubles are sent in and overwritten, so they must be initialised first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisXHomeSensorParams([In][Out] ref double u_pdbReferencingMm, [In][Out] ref double u_pdbSearchingMm);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisXHomeSensorParams([In] double u_dbReferencingMm, [In] double u_dbSearchingMm, [In][Out] ref sbyte u_pboIsInRange);

        /// <summary>
        /// The count, the array and the six frequency values are all out parameters, so no
        /// initialisation is needed. The array arrives as a SAFEARRAY of VT_UI2, converted into a
        /// new ushort[].
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisXRamp(out short u_pshNrOfEntries, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI2)] out ushort[] u_ppusArray, out int u_pinMinFreqSlow, out int u_pinMaxFreqSlow, out int u_pinExpandSlow, out int u_pinMinFreqFast, out int u_pinMaxFreqFast, out int u_pinExpandFast);

        /// <summary>
        /// The ramp goes out as a SAFEARRAY of VT_UI2 with an explicit count. Only the trailing ref
        /// sbyte is written back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisXRamp([In] short u_shNrOfEntries, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI2)] ushort[] u_pusArray, [In] int u_inMinFreqSlow, [In] int u_inMaxFreqSlow, [In] int u_inExpandSlow, [In] int u_inMinFreqFast, [In] int u_inMaxFreqFast, [In] int u_inExpandFast, [In][Out] ref sbyte u_pboIsInRange);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisXSensors([In] sbyte u_boDisabled, [In] sbyte u_boSensorHome, [In] sbyte u_boSensorFront);

        /// <summary>
        /// Only the first sbyte is an input; the other two come back as outputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisXSensors([In] sbyte u_boDisabled, out sbyte u_pboSensorHome, out sbyte u_pboSensorFront);

        /// <summary>
        /// The protocol array is a SAFEARRAY of VT_R4, that is 32-bit floats. It is returned with a
        /// separate entry count and the step width as a double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisXProtocol(out short u_pshNrOfEntries, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R4)] out float[] u_ppflArray, out double u_pdbMeasureStepWidthMM);

        /// <summary>
        /// The file name is marshaled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImportAxisXProtocolFromFile([In][MarshalAs(UnmanagedType.BStr)] string u_bstrFileName, [In] double u_dbMeasureStepWidthMM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnableAxisXProtocol([In] sbyte u_boEnableProtocol);

        /// <summary>
        /// The state comes back through an out sbyte rather than a return value, because with
        /// PreserveSig off the native return slot carries the HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsAxisXProtocolEnabled(out sbyte u_pboEnableProtocol);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisXProtocolStepSize([In] double u_dbMeasureStepWidthMM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisXRampFrequencyRange([In] sbyte u_boShortStepping, out int u_pinMinFrequency, out int u_pinMaxFrequency);
    }
}
