/*
 * Eight consecutive callback codes from 0 to 7: 0 names a drum turn to the printform sensor, 1 to
 * 5 concern work without the drum, and 6 and 7 name self-calibration Z positions.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._ECallbackMsg'
    public enum _ECallbackMsg // : int 
    {
        CallbackMsg_TurnDrumToPrintformSensor = 0,
        CallbackMsg_MeasureCircumWithoutDrum = 1,
        CallbackMsg_MeasurePrintformWithoutDrum = 2,
        CallbackMsg_DepthCalibrationWithoutDrum = 3,
        CallbackMsg_DepthCalibrationWithoutDrumFinished = 4,
        CallbackMsg_DepthCalibrationSurfaceWithoutDrum = 5,
        CallbackMsg_SelfCalibrationZCalibPos = 6,
        CallbackMsg_SelfCalibrationZHomePos = 7,
    }
}
