using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._ECalibrationMode'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._ECalibrationMode")]
    public enum _ECalibrationMode // : int 
    {
        /// <summary>
        /// Selects between running a calibration and only testing the sensor.
        /// </summary>
        CalibrationMode_Calibrate = 0,
        CalibrationMode_TestSensor = 1,
    }
}
