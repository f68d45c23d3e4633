/*
 * Declares an IUnknown-based COM interface for reading and writing suction thresholds, sensor zero
 * references, gain and timing values on a native object. It also covers the vacuum sensor
 * availability setting and two live percentage readings. Values cross as doubles, sbyte flags and
 * an enum passed as its integer value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    [ComImport]
    [Guid("0A49CA0B-18CF-42B0-86AD-FA7300C49308")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISuction
    {
        /// <summary>
        /// Eleven ref doubles, matched position for position by the eleven inputs of
        /// SetParamsSuction. Each one must be initialised before the call because ref sends its
        /// current value in.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetParamsSuction([In][Out] ref double u_pdbSuctionWarningThresholdMinPercent, [In][Out] ref double u_pdbSuctionWarningThresholdMaxPercent, [In][Out] ref double u_pdbSuctionErrorThresholdMinPercent, [In][Out] ref double u_pdbSuctionErrorThresholdMaxPercent, [In][Out] ref double u_pdbInletSensorZeroRefPercent, [In][Out] ref double u_pdbOutletSensorZeroRefPercent, [In][Out] ref double u_pdbDualSensorGain, [In][Out] ref double u_pdbMaxExhaustErrorLevel, [In][Out] ref double u_pdbStartupDelaySec, [In][Out] ref double u_pdbShutdownDelaySec, [In][Out] ref double u_pdbShutdownSuctionPercent);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetParamsSuction([In] double u_dbSuctionWarningThresholdMinPercent, [In] double u_dbSuctionWarningThresholdMaxPercent, [In] double u_dbSuctionErrorThresholdMinPercent, [In] double u_dbSuctionErrorThresholdMaxPercent, [In] double u_dbInletSensorZeroRefPercent, [In] double u_dOutletSensorZeroRefPercent, [In] double u_dbDualSensorGain, [In] double u_dbMaxExhaustErrorLevel, [In] double u_dbStartupDelaySec, [In] double u_dbShutdownDelaySec, [In] double u_dbShutdownSuctionPercent);

        /// <summary>
        /// Returns the availability enum and the auto-continue flag, the two values
        /// SetVacuumSensorAvailability accepts. It also returns four values that GetParamsSuction
        /// already returns; those four are written through SetParamsSuction, not through
        /// SetVacuumSensorAvailability.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetVacuumSensorAvailability([In][Out] ref _EVacuumSensorAvailability u_peIsAvailable, [In][Out] ref double u_pdbInletSensorZeroRefPercent, [In][Out] ref double u_pdbOutletSensorZeroRefPercent, [In][Out] ref double u_pdbDualSensorGain, [In][Out] ref double u_pdbMaxExhaustErrorLevel, [In][Out] ref sbyte u_pboDoAutoContinueAfterSuctionWarning);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetVacuumSensorAvailability([In] _EVacuumSensorAvailability u_eIsAvailable, [In] sbyte u_boDoAutoContinueAfterSuctionWarning);

        /// <summary>
        /// Both percentages are ref arguments, so they are read in and overwritten on return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAnalog2SensorSuctionSensorValues([In][Out] ref double u_pdbValue1Percent, [In][Out] ref double u_pdbValue2Percent);
    }
}
