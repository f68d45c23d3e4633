/*
 * Declares a COM interface through which managed code moves, queries and configures a Z axis, its
 * ramp table, a focus sensor and the milling and hoovering head settings held by a native object.
 * The interface has no managed code, so every call crosses into the native implementation. Getters
 * hand values back through ref or out parameters, and setters take plain values. Some setters also
 * write a range flag back through a ref sbyte. Because the interface derives from IUnknown only,
 * the runtime calls members by vtable slot in declaration order, so inserting or reordering a
 * method shifts every later call.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    /// <summary>
    /// ComImport with this Guid binds the interface to an existing COM interface identity. Casting
    /// a COM object to it performs QueryInterface for this IID, so the Guid has to match the native
    /// definition.
    /// </summary>
    [ComImport]
    [Guid("C337BCF2-89AA-43DA-B2F8-BB6C121D64A7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOutputHeadMoveable
    {
        /// <summary>
        /// InternalCall marks the method as having no managed body. With the default PreserveSig
        /// behaviour, a failing HRESULT from the native side is raised as a COMException rather
        /// than returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveAxisZReference([In] sbyte u_boHome);

        /// <summary>
        /// The third argument is a C# optional parameter. Callers that omit it have 0 compiled into
        /// the call site, so the native side still receives three values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveAxisZRepeat([In] double u_dbRepeatMm, [In] double u_dbOffsetMm, [In] sbyte u_boIgnoreDrumOnToMoveAxisZ = 0);

        /// <summary>
        /// Each ref argument is sent in with its current value and overwritten on return, so C#
        /// requires all four variables to be initialised before the call even though they serve as
        /// results.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisZStatus([In][Out] ref double u_pdbCurrent, [In][Out] ref sbyte u_pbMoving, [In][Out] ref sbyte u_pboPositionValid, [In][Out] ref sbyte u_pboBusy);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisZParams([In][Out] ref double u_pdbSpindleAscent, [In][Out] ref double u_pdbCalibrateCircumferenceMm, [In][Out] ref double u_pdbCalibrateDistanceMm, [In][Out] ref double u_pdbClearanceCompensation);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisZParams([In] double u_dbSpindleAscent, [In] double u_dbCalibrateCircumferenceMm, [In] double u_dbCalibrateDistanceMm, [In] double u_dbClearanceCompensation);

        /// <summary>
        /// The first argument is a plain input, and only the second is written back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSwitchesAndSensorsZ([In] uint u_uiOutputFlags, [In][Out] ref uint u_puiSwitchesAndSensors);

        /// <summary>
        /// The entry count comes back separately from the array. The array arrives as a SAFEARRAY
        /// of unsigned 16-bit values and is converted into a new managed ushort[]; out parameters
        /// need no initial value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisZRamp(out short u_pshNrOfEntries, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI2)] out ushort[] u_ppusArray, out int u_pinMinFreqSlow, out int u_pinMaxFreqSlow, out int u_pinExpandSlow, out int u_pinMinFreqFast, out int u_pinMaxFreqFast, out int u_pinExpandFast);

        /// <summary>
        /// The array is marshaled as a SAFEARRAY of VT_UI2 alongside an explicit count. The final
        /// ref sbyte is the only argument this call writes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisZRamp([In] short u_shNrOfEntries, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI2)] ushort[] u_ppusArray, [In] int u_inMinFreqSlow, [In] int u_inMaxFreqSlow, [In] int u_inExpandSlow, [In] int u_inMinFreqFast, [In] int u_inMaxFreqFast, [In] int u_inExpandFast, [In][Out] ref sbyte u_pboIsInRange);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisZSensors([In] sbyte u_boDisabled, [In] sbyte u_boSensorHome, [In] sbyte u_boSensorFront);

        /// <summary>
        /// Unlike SetAxisZSensors, only the first sbyte is an input here; the other two are
        /// outputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisZSensors([In] sbyte u_boDisabled, out sbyte u_pboSensorHome, out sbyte u_pboSensorFront);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFocusSensorParams([In][Out] ref double u_pdbResolution, [In][Out] ref double u_pdbReferenceValueMM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFocusSensorParams([In] double u_dbResolution, [In] double u_dbReferenceValueMM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFocusSensorPosition(out int u_pinPulseValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisZHomeSensorParams([In][Out] ref double u_pdbSensorReferencing);

        /// <summary>
        /// This setter also returns a value: the ref sbyte is written back when the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisZHomeSensorParams([In] double u_dbSensorReferencing, [In][Out] ref sbyte u_pboIsInRange);

        /// <summary>
        /// The sbyte is an input, and both frequency limits are outputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisZRampFrequencyRange([In] sbyte u_boShortStepping, out int u_pinMinFrequency, out int u_pinMaxFrequency);

        /// <summary>
        /// Ten ref arguments in a fixed order. SetMillingHeadParams takes the same ten in the same
        /// order as plain inputs, so the two signatures match position for position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMillingHeadParams([In][Out] ref double u_pdbMillingHeadSurfaceOffsetMm, [In][Out] ref double u_pdbMillingHeadToLaserOffsetMm, [In][Out] ref double u_pdbHeadWidthMm, [In][Out] ref double u_pdbMaxDepthMm, [In][Out] ref double u_pdbSpeedMPS, [In][Out] ref double u_pdbFeedX, [In][Out] ref double u_pdbFeedXAtMaxDepth, [In][Out] ref double u_pdbFeedZ, [In][Out] ref sbyte u_pboDirectionEndToBegin, [In][Out] ref sbyte u_pboDeeperMillingAtBeginAndEnd);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMillingHeadParams([In] double u_dbMillingHeadSurfaceOffsetMm, [In] double u_dbMillingHeadToLaserOffsetMm, [In] double u_dbHeadWidthMm, [In] double u_dbMaxDepthMm, [In] double u_dbSpeedMps, [In] double u_dbFeedX, [In] double u_dbFeedXAtMaxDepth, [In] double u_dbFeedZ, [In] sbyte u_boDirectionEndToBegin, [In] sbyte u_boDeeperMillingAtBeginAndEnd);

        /// <summary>
        /// Six ref arguments, matched position for position by the six inputs of
        /// SetHooveringHeadParams.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHooveringHeadParams([In][Out] ref double u_pdbHooveringHeadSurfaceOffsetMm, [In][Out] ref double u_pdbHooveringHeadToLaserOffsetMm, [In][Out] ref double u_pdbHeadWidthMm, [In][Out] ref double u_pdbSpeedMPS, [In][Out] ref double u_pdbFeedX, [In][Out] ref sbyte u_pboMillingOnDuringHoovering);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetHooveringHeadParams([In] double u_dbHooveringHeadSurfaceOffsetMm, [In] double u_dbHooveringHeadToLaserOffsetMm, [In] double u_dbHeadWidthMm, [In] double u_dbSpeedMps, [In] double u_dbFeedX, [In] sbyte u_boMillingOnDuringHoovering);

        /// <summary>
        /// Reads back the same two widths, in the same order, that SetMillingHooveringHeadBoxParams
        /// takes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMillingHooveringHeadBoxParams([In][Out] ref double u_pdbLaserBoxWidthMm, [In][Out] ref double u_pdbHeadBoxWidthMm);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMillingHooveringHeadBoxParams([In] double u_dbLaserBoxWidthMm, [In] double u_dbHeadBoxWidthMm);
    }
}
