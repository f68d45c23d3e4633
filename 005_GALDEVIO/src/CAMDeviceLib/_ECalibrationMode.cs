/*
 * Two int codes that choose between calibrating (0) and testing the sensor (1).
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._ECalibrationMode'
    public enum _ECalibrationMode // : int 
    {
        CalibrationMode_Calibrate = 0,
        CalibrationMode_TestSensor = 1,
    }
}
