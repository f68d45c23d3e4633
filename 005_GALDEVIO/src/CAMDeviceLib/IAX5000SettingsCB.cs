using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    /// <summary>
    /// AX5000 settings callback interface.
    /// </summary>
    [ComImport]
    [Guid("D1B74995-5B9B-48D1-B7F8-3C3518335751")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAX5000SettingsCB
    {
        /// <summary>
        /// Set error info.
        /// </summary>
        /// <param name="u_eDrive"> Drive </param>
        /// <param name="u_usErrorCode"> Error Code </param>
        /// <param name="u_auiErrorCodes"> Vendor specific Error Codes. </param>
        /// <param name="u_boValid"> Error code valid? </param>
        void SetAX5000ErrorParameter([In] _EAX5000Drive u_eDrive, [In] ushort u_usErrorCode, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 30)] uint[] u_auiErrorCodes, [In] sbyte u_boValid);

        /// <summary>
        /// Set error info.
        /// </summary>
        /// <param name="u_uiErrorCode"> Error Code. </param>
        /// <param name="u_boValid"> Error Code valid? </param>
        void SetLXM32ErrorParameter([In] uint u_uiErrorCode, [In] sbyte u_boValid);

        /// <summary>
        /// Update write and read request progress.
        /// </summary>
        /// <param name="u_boWriteRequest"> Writing request? </param>
        /// <param name="u_uiProgressPercent"> Progress value. </param>
        void UpdateInverterProgress([In] sbyte u_boWriteRequest, [In] uint u_uiProgressPercent);

        /// <summary>
        /// Drive error handling. Show GUI warning.
        /// </summary>
        /// <param name="u_boWriteRequest"> Write or read request? </param>
        void OnInverterRequestFailed([In] sbyte u_boWriteRequest);

        /// <summary>
        /// Drive request succeeded.
        /// </summary>
        /// <param name="u_boWriteRequest"> Write or read request? </param>
        void OnInverterRequestSucceeded([In] sbyte u_boWriteRequest);

        /// <summary>
        /// Set drive SS1 and off 3 ramp parameters received from the inverter.
        /// </summary>
        /// <param name="u_dbSS1DelayTimeSec"> Delay time to activate off3. </param>
        /// <param name="u_dbOFF3RampDownSec"> off3 time. </param>
        /// <param name="u_dbDCRunOnTime"> DC run on time in seconds. </param>
        /// <param name="u_bstrFirmware"> Inverter firmware version.</param>
        /// <param name="u_bstrSerialNr"> Inverter serial number (factory name).</param>
        /// <param name="u_inCheckSum"> Inverter parameters check sum to see if new parameters were sent.</param>
        void SetInverterSIParameter([In] double u_dbSS1DelayTimeSec, [In] double u_dbOFF3RampDownSec, [In] double u_dbDCRunOnTime, [In] [MarshalAs(UnmanagedType.BStr)] string u_bstrFirmware, [In] [MarshalAs(UnmanagedType.BStr)] string u_bstrSerialNr, [In] int u_inCheckSum);

        /// <summary>
        /// Set drive ramp parameters received from the inverter.
        /// </summary>
        /// <param name="u_dbRampUpTimeSec"> Acceleration ramp time. </param>
        /// <param name="u_dbRampDownTimeSec"> Deceleration ramp time. </param>
        /// <param name="u_dbRampRoundingPercent"> Ramp generator accuracy. (StandardRampTimes) </param>
        void SetInverterRampParameter([In] double u_dbRampUpTimeSec, [In] double u_dbRampDownTimeSec, [In] double u_dbRampRoundingPercent);
    }
}
