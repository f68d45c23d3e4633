/*
 * Declares enumerations for device configuration: AOM driver interface, drive and
 * _EDriveXConfigIdx indices, laser interface type, laser power mode, output technology, Sinamics
 * parameter read sets and Z-axis type. The types hold no logic, only named integer values, so
 * renumbering a member changes the integer that any caller stores or compares. Warnings 108, 114,
 * 219, 162 and 1591 are switched off for the file, and only 1591 is switched back on at its end.
 */
#pragma warning disable 108, 114, 219, 162, 1591

namespace CAMDeviceLib
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    
    public enum _EAOMDriverInterface
    {
        
        AOMDrvItf_None = 0,
        
        AOMDrvItf_QSDMaxi_Tunneled = 1,
        
        /// <summary>
        /// MaxValue shares the value 1 with QSDMaxi_Tunneled and marks the upper bound. Because two
        /// names map to 1, Enum.ToString of 1 may return either name.
        /// </summary>
        AOMDrvItf_MaxValue = 1,
    }

    public enum _EDriveConfigIdx
    {
        
        DriveConfigIdx_AX5140_AM8571_xRx0_Kronos_861x = 0,
        
        DriveConfigIdx_TestCabinet = 1,
        
        DriveConfigIdx_SK550P_ASM80LP4 = 2,
        
        DriveConfigIdx_AX5112_AM8562_xPx0_Helios_8011 = 3,
        
        DriveConfigIdx_AX5112_AM8562_xPx0_bestLEN_871x = 4,
        
        DriveConfigIdx_AX5206_ASM80LP4_LEN931x = 5,
        
        /// <summary>
        /// Last equals 5, the value of the final drive entry, so 0 through Last covers every named
        /// drive configuration. Any = 255 lies outside that range.
        /// </summary>
        DriveConfigIdx_Last = 5,
        
        DriveConfigIdx_Any = 255,
    }

    public enum _EDriveXConfigIdx
    {
        
        DriveXConfigIdx_AX5112_AM8561_xJx0_Helios8011 = 0,
        
        DriveXConfigIdx_AX5112_AM8561_xJx0_bestLEN871x = 1,
        
        DriveXConfigIdx_AX5206_AM8561_xJx0_LEN931x = 2,
        
        DriveXConfigIdx_Last = 2,
        
        DriveXConfigIdx_Any = 255,
    }

    public enum _ELaserInterfaceType
    {
        
        LaserInterface_None = 0,
        
        LaserInterface_AutoDetect_RS232_Direct = 1,
        
        LaserInterface_CoherentJ_TCP_Direct = 2,
        
        LaserInterface_IPGYLR_TCP_Tunneled = 3,
        
        LaserInterface_ElEnBladeRF_TCP_Tunneled = 4,
        
        LaserInterface_Iradion_None = 5,
        
        LaserInterface_CoherentJ_CAN = 6,
    }

    public enum _ELaserPowerMode
    {
        
        LaserPowerMode_PIDControlled = 0,
        
        LaserPowerMode_PWMControlled = 1,
        
        LaserPowerMode_SelfControlled = 2,
    }

    public enum _EOutputTechnologyType
    {
        
        OutputTechnologyType_LEN = 0,
        
        OutputTechnologyType_LEX = 1,
        
        OutputTechnologyType_MAX = 2,
        
        OutputTechnologyType_DLX = 3,
        
        /// <summary>
        /// Undefined is 15, so the values 4 to 14 have no name, and casting one of them gives an
        /// unnamed enum value.
        /// </summary>
        OutputTechnologyType_Undefined = 15,
    }

    public enum _EReadSinamicsParameter
    {
        
        ReadSinamicsParameter_None = 0,
        
        ReadSinamicsParameter_SafetyAndError = 1,
        
        ReadSinamicsParameter_Error = 2,
        
        ReadSinamicsParameter_RampGenerator = 3,
        
        ReadSinamicsParameter_RampGeneratorLimits = 4,
        
        ReadSinamicsParameter_SafetyAndErrorAndRampGeneratorLimits = 5,
    }

    public enum _EZAxisType
    {
        
        ZAxisType_DCControlled = 0,
        
        ZAxisType_StepperMotorOnUCB = 1,
        
        ZAxisType_ServoOnNC = 2,
        
        ZAxisType_DualServoOnNC = 3,
    }
}
#pragma warning restore 1591
