#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Test self calibration sensor dialog callback interface.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("1F50D23C-B0C7-4815-90B9-F3F6D45A3593")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITestSelfCalibrationSensorDlgCB {
        
        /// <summary>
        /// Abort all operations regarding power sensor test
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AbortPowerSensorTest();
    }
}
