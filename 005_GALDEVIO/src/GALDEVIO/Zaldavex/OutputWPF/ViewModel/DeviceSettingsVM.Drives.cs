/*
 * Turns drive and cooler error codes into display texts, and takes the callbacks of drive and
 * inverter requests. The text methods build a resource key from the code, look it up in the
 * current UI culture, and fall back to the code itself when there is no text; AX5000 and Lexium 32
 * codes are only formatted. The cooler texts depend on which RS485 cooler protocol the device
 * reports. The callbacks update the progress, the last drive error, the busy flag and some device
 * page parameters, and raise property change notifications for most of these.
 */
using System;
using System.Globalization;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using CAMDeviceLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Error texts of the drives and coolers the host asks for (CAMInterOpLib.IDeviceSettingsVM),
    /// served by the text tables of Resources (Strings_NotToTranslate for SINAMICS, SK550P for the
    /// NORD drive, SMC_Cooler / SMC_HRRCooler for the coolers), and the answers of the inverters
    /// (ISinamicsSettingsCB, IAX5000SettingsCB).
    /// </summary>
    public partial class DeviceSettingsVM
    {
        /// <summary>
        /// RS485 cooler protocols of _EUseCoolingRS485Device whose texts this module has.
        /// </summary>
        private const int cinCoolingRS485_SMC = 1;
        /// <summary>
        /// These constants are compared with the device's _EUseCoolingRS485Device value after it is
        /// cast to int.
        /// </summary>
        private const int cinCoolingRS485_SMC_HRR = 2;

        #region error texts
        /// <summary>
        /// Text of a code, or the code itself when the table has no text for it.
        /// </summary>
        private static string LookUp(System.Resources.ResourceManager u_Table, string u_strKey, string u_strCode)
        {
            // ResourceManager.GetString returns null for a missing key, so both a missing and an
            // empty text fall back to the code.
            string strText = u_Table.GetString(u_strKey, CultureInfo.CurrentUICulture);
            return string.IsNullOrEmpty(strText) ? u_strCode : strText;
        }

        public void GetSinamicsErrorStringFromCode(uint u_uiErrorCode, uint u_uiErrorValue, out string u_pbstrString)
        {
            // For example, code 7801 becomes "F07801", looked up under "String_SINAMICS_F07801".
            // An error value of 12 appends " (12)", and a value of 0 appends nothing.
            string strCode = string.Format("F{0:D5}", u_uiErrorCode);
            u_pbstrString = LookUp(Strings_NotToTranslate.ResourceManager, "String_SINAMICS_" + strCode, strCode)
                + (u_uiErrorValue != 0 ? string.Format(" ({0})", u_uiErrorValue) : "");
        }

        public void GetSinamicsWarningStringFromCode(uint u_uiWarningCode, uint u_uiWarningValue, out string u_pbstrString)
        {
            // Warnings use the same table as errors, but with the prefix A, for example "A07910".
            string strCode = string.Format("A{0:D5}", u_uiWarningCode);
            u_pbstrString = LookUp(Strings_NotToTranslate.ResourceManager, "String_SINAMICS_" + strCode, strCode)
                + (u_uiWarningValue != 0 ? string.Format(" ({0})", u_uiWarningValue) : "");
        }

        public void GetAX5000ErrorStringFromCode(uint u_uiErrorCode, out string u_pbstrString)
        {
            // There is no table for these codes. For example, 42 becomes "AX5000 0x002A".
            u_pbstrString = string.Format("AX5000 0x{0:X4}", u_uiErrorCode);
        }

        public void GetNORD_SK550ErrorStringFromCode(uint u_uiErrorCode, out string u_pbstrString)
        {
            // The key uses the decimal code, for example 105 gives "String_105", and the fallback
            // is "SK550P 105".
            u_pbstrString = LookUp(SK550P.ResourceManager, "String_" + u_uiErrorCode.ToString(CultureInfo.InvariantCulture), "SK550P " + u_uiErrorCode);
        }

        /// <summary>
        /// Lexium 32 codes are hexadecimal; the high nibble of the code is its error class.
        /// </summary>
        public void GetSchneider_LXM32ErrorStringFromCode(uint u_uiErrorCode, out string u_pbstrString, out int u_pinErrorType)
        {
            // For example, 0xA302 becomes "LXM32 EA302", and its error type is 0xA, or 10.
            u_pbstrString = string.Format("LXM32 E{0:X4}", u_uiErrorCode);
            u_pinErrorType = (int)((u_uiErrorCode >> 12) & 0xF);
        }

        /// <summary>
        /// Texts of the cooler the device talks to over RS485: codes are two hex digits.
        /// </summary>
        public void GetSMCCoolingDeviceErrorStringFromCode(uint u_uiErrorCode, out string u_pbstrString)
        {
            // When the device is not an IhybridBase, the plain SMC protocol is assumed.
            int inCooler = cinCoolingRS485_SMC;
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                _EUseCoolingRS485Device eCooler;
                sbyte boRegulation;
                uint uiFlow;
                pHybrid.GetRS485ComChillerParameters(out eCooler, out boRegulation, out uiFlow);
                inCooler = (int)eCooler;
            }
            // The key is the code in at least two upper-case hex digits, for example 0x1F gives
            // "String_1F". The key itself is the fallback text.
            string strKey = string.Format("String_{0:X2}", u_uiErrorCode);
            switch (inCooler)
            {
                case cinCoolingRS485_SMC:
                    u_pbstrString = LookUp(SMC_Cooler.ResourceManager, strKey, strKey);
                    break;
                case cinCoolingRS485_SMC_HRR:
                    u_pbstrString = LookUp(SMC_HRRCooler.ResourceManager, strKey, strKey);
                    break;
                // Any other protocol setting, including none, gives the not-supported text instead
                // of a code.
                default:
                    u_pbstrString = Strings.String_SMCCoolerProtocolNotSupported;
                    break;
            }
        }
        #endregion error texts

        #region ISinamicsSettingsCB
        public int DriveProgressPercent { get; private set; }
        public string LastDriveError { get { return m_strLastDriveError; } }

        /// <summary>
        /// Progress is notified separately from the error, so the two can be bound independently.
        /// </summary>
        private void SetDriveProgress(uint u_uiProgressPercent)
        {
            DriveProgressPercent = (int)u_uiProgressPercent;
            OnPropertyChanged("DriveProgressPercent");
        }

        private void SetDriveError(string u_strError)
        {
            m_strLastDriveError = u_strError;
            OnPropertyChanged("LastDriveError");
        }

        public void UpdateSinamicsProgress(sbyte u_boWriteRequest, uint u_uiProgressPercent)
        {
            SetDriveProgress(u_uiProgressPercent);
        }

        /// <summary>
        /// A failure only clears the busy flag and leaves the progress at its last value.
        /// </summary>
        public void OnSinamicsRequestFailed(sbyte u_boWriteRequest)
        {
            IsApplicationBusy = false;
        }

        /// <summary>
        /// Success sets the progress to 100 before the busy flag is cleared.
        /// </summary>
        public void OnSinamicsRequestSucceeded(sbyte u_boWriteRequest)
        {
            SetDriveProgress(100);
            IsApplicationBusy = false;
        }

        public void SetSinamicsSIParameter(int u_inDiagnostics, int u_inEnableFunctions, int u_inPROFIsafeAddress, double u_dbSafeStopDelaySec,
            double u_dbOFF3RampDownSec, double u_dbPulseSuppressionDelaySec, string u_bstrFirmware, string u_bstrFirmwareSI,
            int u_inCheckSum1, int u_inCheckSum2, string u_CUSerialNr, uint[] u_auiErrorCodes, uint[] u_auiErrorValues,
            uint[] u_auiWarningCodes, uint[] u_auiWarningValues)
        {
            // Of the safety parameters, only the safe stop delay and the error and warning buffers
            // are used.
            m_DevicePageParameters.SS1DelayTimeToSTO = u_dbSafeStopDelaySec;
            SetSinamicsErrorParameter(u_auiErrorCodes, u_auiErrorValues, u_auiWarningCodes, u_auiWarningValues);
        }

        /// <summary>
        /// The first error (else warning) in the drive's buffers becomes the shown drive error.
        /// </summary>
        public void SetSinamicsErrorParameter(uint[] u_auiErrorCodes, uint[] u_auiErrorValues, uint[] u_auiWarningCodes, uint[] u_auiWarningValues)
        {
            string strError = "";
            // The loop ends at the first non-zero code, because LookUp never returns an empty
            // text. The value arrays are indexed with the same index, so they must be at least as
            // long as the code arrays.
            for (int i = 0; i < u_auiErrorCodes.Length && strError == ""; i++)
            {
                if (u_auiErrorCodes[i] != 0)
                {
                    GetSinamicsErrorStringFromCode(u_auiErrorCodes[i], u_auiErrorValues[i], out strError);
                }
            }
            // Warnings are only examined when no error was found. For example, errors [0, 7801]
            // give "F07801" and the warnings are not examined, while all-zero buffers give "" and
            // clear the shown error.
            for (int i = 0; i < u_auiWarningCodes.Length && strError == ""; i++)
            {
                if (u_auiWarningCodes[i] != 0)
                {
                    GetSinamicsWarningStringFromCode(u_auiWarningCodes[i], u_auiWarningValues[i], out strError);
                }
            }
            SetDriveError(strError);
        }

        public void SetSinamicsRampGenParameter(_ERampGeneratorMode u_eRampGeneratorMode, double u_dbRampUpTimeSec, double u_dbRampDownTimeSec,
            double u_dbRampInitialRoundingSec, double u_dbRampFinalRoundingSec, double u_dbOFF3RampDownSec,
            double u_dbPulseSuppressionDelaySec, double udbSpeedLimitMaxRPM)
        {
            m_DevicePageParameters.NormalRampDownTimeSec = u_dbRampDownTimeSec;
            m_DevicePageParameters.SS1RampDownTimeSec = u_dbOFF3RampDownSec;
            OnPropertyChanged("GetDevicePageParameters");
        }
        #endregion ISinamicsSettingsCB

        #region IAX5000SettingsCB
        public void SetAX5000ErrorParameter(_EAX5000Drive u_eDrive, ushort u_usErrorCode, uint[] u_auiErrorCodes, sbyte u_boValid)
        {
            string strError = "";
            // When the error data is not valid, the shown error is cleared. Otherwise only the
            // single error code is shown.
            if (u_boValid != 0)
            {
                GetAX5000ErrorStringFromCode(u_usErrorCode, out strError);
            }
            SetDriveError(strError);
        }

        public void SetLXM32ErrorParameter(uint u_uiErrorCode, sbyte u_boValid)
        {
            string strError = "";
            if (u_boValid != 0)
            {
                int inType;
                // The error class comes back from the call but is not used here; only the text is.
                GetSchneider_LXM32ErrorStringFromCode(u_uiErrorCode, out strError, out inType);
            }
            SetDriveError(strError);
        }

        public void UpdateInverterProgress(sbyte u_boWriteRequest, uint u_uiProgressPercent)
        {
            SetDriveProgress(u_uiProgressPercent);
        }

        /// <summary>
        /// As with SINAMICS, a failure only clears the busy flag.
        /// </summary>
        public void OnInverterRequestFailed(sbyte u_boWriteRequest)
        {
            IsApplicationBusy = false;
        }

        public void OnInverterRequestSucceeded(sbyte u_boWriteRequest)
        {
            SetDriveProgress(100);
            IsApplicationBusy = false;
        }

        public void SetInverterSIParameter(double u_dbSS1DelayTimeSec, double u_dbOFF3RampDownSec, double u_dbDCRunOnTime, string u_bstrFirmware, string u_bstrSerialNr, int u_inCheckSum)
        {
            // The inverter supplies both safe stop values, while the SINAMICS path takes its SS1
            // ramp from the ramp generator callback.
            m_DevicePageParameters.SS1DelayTimeToSTO = u_dbSS1DelayTimeSec;
            m_DevicePageParameters.SS1RampDownTimeSec = u_dbOFF3RampDownSec;
            OnPropertyChanged("GetDevicePageParameters");
        }

        public void SetInverterRampParameter(double u_dbRampUpTimeSec, double u_dbRampDownTimeSec, double u_dbRampRoundingPercent)
        {
            // Only the ramp-down time is kept; the ramp-up time and rounding are not stored.
            m_DevicePageParameters.NormalRampDownTimeSec = u_dbRampDownTimeSec;
            OnPropertyChanged("GetDevicePageParameters");
        }
        #endregion IAX5000SettingsCB
    }
}
