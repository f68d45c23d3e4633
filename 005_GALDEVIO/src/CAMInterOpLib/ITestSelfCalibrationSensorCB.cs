#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Test self calibration sensor callback interface.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("32F9C443-42FC-4FC0-9B3F-2EE26BCF5E68")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITestSelfCalibrationSensorCB {
        
        /// <summary>
        /// Set the ideal values for position sensors
        /// </summary>
        /// <param name="u_pusIdealValues">Ideal values if CAM position sensors</param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetIdealValues([InAttribute()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] u_pusIdealValues);
        
        /// <summary>
        /// Update the status value for the sensors
        /// </summary>
        /// <param name="u_pusMeasuredValues">Measured values of CAM position sensors</param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateMeasuredValues([InAttribute()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] u_pusMeasuredValues);
    }
}
