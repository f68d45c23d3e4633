/*
 * Backs the device settings pages with WPF commands. Most settings groups (UV exposer, counters,
 * device checks, skipping with mill and hoover, user settings, self-calibration, policy) expose
 * Apply, Cancel and Reset commands. These call read and write helpers elsewhere in the partial
 * class and share its fields, such as m_pCAMDevice and the per-group settings objects. Apply
 * pushes the view's values to the device, and Cancel reads the device's values back. Most resets
 * first ask the user, then reset one group on the device and reread it. User settings can also be
 * exported to and imported from a .cds file, and the self-calibration commands adjust channel and
 * control values, move the head into position and open a modeless shoot timer window whose
 * callbacks carry the shot on.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.View.Settings;
using System.IO;
using GALDEVIO.Zaldavex.WPFControlLib;
using CAMInterOpLib;
using UnitMgrLib;
using System.Xml.Serialization;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class DeviceSettingsVM : ViewModelBase ,IDeviceSettingsVM, IUnitSinkObj, IDeviceSettingsVMCallback,
                                    ITestSelfCalibrationSensorDlgCB, CAMDeviceLib.ISinamicsSettingsCB,
                                    CAMDeviceLib.IAX5000SettingsCB
    {
        #region UVExposer

        /// <summary>
        /// Refuses to write while m_UVExposerSettings is null and raises the project's null-pointer
        /// exception instead; otherwise WriteUVExposerSettingsToDevice is called with true as its
        /// flag.
        /// </summary>
        private void UVExposerApply()
        {
            if (m_UVExposerSettings == null)
            {
                throw (ZaldavexExceptions.CreateException(SPAEntryPoint.Output, (uint)TextMgrLib.ETextNr.TextNr_NullPointer, (uint)0x01));
            }
            WriteUVExposerSettingsToDevice(true);
        }

        //ICommand to Cancel used to retrieve settings from device
        public ICommand UVExposerCancelCommand
        {
            // Built on first access and kept in the field, so every binding that reads the
            // property gets the same command instance; every command property in this file follows
            // this lazy pattern.
            get
            {
                if (m_UVExposerCancelCommand == null)
                {
                    m_UVExposerCancelCommand = new RelayCommand(() => UVExposerCancel());
                }
                return m_UVExposerCancelCommand;
            }
        }

        /// <summary>
        /// Nothing is written here; the settings are only read back from the device, so the view
        /// shows the device's values again.
        /// </summary>
        private void UVExposerCancel()
        {
            ReadUVExposerSettingsFromDevice(true);
        }

        //ICommand to Reset settings
        public ICommand UVExposerResetCommand
        {
            get
            {
                if (m_UVExposerResetCommand == null)
                {
                    m_UVExposerResetCommand = new RelayCommand(() => UVExposerReset());
                }
                return m_UVExposerResetCommand;
            }
        }

        /// <summary>
        /// Resets only after the user confirms in the yes/no question box; the device check comes
        /// after the question, so a missing device is only reported once the user has agreed.
        /// </summary>
        private void UVExposerReset()
        {
            //show Question if default is to apply
            ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_DeviceResetToDefaults, TextMgrLib.EBoxType.BoxType_YesNo);

            // Any answer other than Yes, including closing the box, leaves the device untouched.
            if (ZaldavexTextMgr.GetResult() != (int)TextMgrLib.EResult.Result_Yes)
            {
                return;
            }

            if (m_pCAMDevice == null)
                throw (ZaldavexExceptions.CreateException(SPAEntryPoint.Output, (uint)TextMgrLib.ETextNr.TextNr_NullPointer, (uint)0x01));


                // Reset gets the UV exposer reset type, 0 and true converted to a signed byte, the
                // interop boolean form used throughout this file.
                uint uiResetType = (uint)CAMDeviceLib._EDeviceResetType.ResetType_UVExposerSettings;
                m_pCAMDevice.Reset(uiResetType, 0, Convert.ToSByte(true));

                //now get settings from device and show it
                ReadUVExposerSettingsFromDevice(true);
        }

        #endregion UVExposer

        #region DeviceCounter
        //ICommand for all counter settings
        public ICommand CounterApplyCommand
        {
            get
            {
                if (m_CounterApplyCommand == null)
                {
                    m_CounterApplyCommand = new RelayCommand(() => CounterApply());
                }
                return m_CounterApplyCommand;
            }
        }

        /// <summary>
        /// Writes only when m_CounterParameter exists; a null object raises the project's
        /// null-pointer exception before WriteCounterSettingsToDevice is reached.
        /// </summary>
        private void CounterApply()
        {
            if (m_CounterParameter == null)
            {
                throw (ZaldavexExceptions.CreateException(SPAEntryPoint.Output, (uint)TextMgrLib.ETextNr.TextNr_NullPointer, (uint)0x01));
            }

            WriteCounterSettingsToDevice(true);
        }

        public ICommand CounterCancelCommand
        {
            get
            {
                if (m_CounterCancelCommand == null)
                {
                    m_CounterCancelCommand = new RelayCommand(() => CounterCancel());
                }
                return m_CounterCancelCommand;
            }
        }

        /// <summary>
        /// Unlike Apply, this checks the device rather than the counter object, because the reread
        /// goes to m_pCAMDevice.
        /// </summary>
        private void CounterCancel()
        {
            if (m_pCAMDevice == null)
                throw (ZaldavexExceptions.CreateException(SPAEntryPoint.Output, (uint)TextMgrLib.ETextNr.TextNr_NullPointer, (uint)0x01));

            ReadCounterSettingsFromDevice(true);
        }

        public ICommand CounterResetCommand
        {
            get
            {
                if (m_CounterResetCommand == null)
                {
                    // The generic RelayCommand passes the binding's command parameter through as
                    // the ECounterReset mode, so one command serves all three reset buttons.
                    m_CounterResetCommand = new RelayCommand<ECounterReset>((x) => CounterReset(x));
                }
                return m_CounterResetCommand;
            }
        }

        /// <summary>
        /// Counter resets ask no confirmation question. Only the operating-hours case goes to a
        /// helper. The two filter counters are zeroed in m_CounterParameter alone, and this method
        /// makes no device call for them. A mode without a case does nothing.
        /// </summary>
        private void CounterReset(ECounterReset u_eMode)
        {
            if (m_pCAMDevice == null)
            {
                throw (ZaldavexExceptions.CreateException(SPAEntryPoint.Output, (uint)TextMgrLib.ETextNr.TextNr_NullPointer, (uint)0x01));
            }
            switch (u_eMode)
            {
                case ECounterReset.CounterReset_OperatingHours:
                    CounterResetOPHours();
                    break;

                case ECounterReset.CounterReset_AblatedCarbon:
                    // The change is raised under the name GetCounterParameters so that bindings on
                    // that property pick up the whole counter object again.
                    m_CounterParameter.Filter_AblatedActiveCarbon = 0;
                    OnPropertyChanged("GetCounterParameters");

                    break;

                case ECounterReset.CounterReset_AblatedParticle:
                    m_CounterParameter.Filter_AblatedParticle = 0;
                    OnPropertyChanged("GetCounterParameters");

                    break;

            }
        }
        #endregion DeviceCounter

        #region DeviceChecksSettings

        #region public methods
        //ICommand to Apply settings
        public ICommand DeviceChecksApplyCommand
        {
            get
            {
                if (m_DeviceChecksApplyCommand == null)
                {
                    m_DeviceChecksApplyCommand = new RelayCommand(() => DeviceChecksApply());
                }
                return m_DeviceChecksApplyCommand;
            }
        }

        /// <summary>
        /// Apply for device checks passes true to WriteChecksToDevice, the same flag the other
        /// group writers in this file receive.
        /// </summary>
        private void DeviceChecksApply()
        {
            WriteChecksToDevice(true);
        }

        //ICommand to Cancel used to retrieve settings from device
        public ICommand DeviceChecksCancelCommand
        {
            get
            {
                if (m_DeviceChecksCancelCommand == null)
                {
                    m_DeviceChecksCancelCommand = new RelayCommand(() => DeviceChecksCancel());
                }
                return m_DeviceChecksCancelCommand;
            }
        }

        private void DeviceChecksCancel()
        {
            ReadChecksFromDevice(true);

        }
        //ICommand to Reset settings
        public ICommand DeviceChecksResetCommand
        {
            get
            {
                if (m_DeviceChecksResetCommand == null)
                {
                    m_DeviceChecksResetCommand = new RelayCommand(() => DeviceChecksReset());
                }
                return m_DeviceChecksResetCommand;
            }
        }

        /// <summary>
        /// Follows the same confirm, reset and reread order as the other resets, with the
        /// device-checks reset type.
        /// </summary>
        private void DeviceChecksReset()
        {
            //show Question if default is to apply
            ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_DeviceResetToDefaults, TextMgrLib.EBoxType.BoxType_YesNo);

            if (ZaldavexTextMgr.GetResult() != (int)TextMgrLib.EResult.Result_Yes)
            {
                return;
            }

            // Without the reread below, the view would keep showing the values from before the
            // reset.
            uint uiResetType = (uint)CAMDeviceLib._EDeviceResetType.ResetType_DeviceChecks;
            m_pCAMDevice.Reset(uiResetType, 0, Convert.ToSByte(true));

            //now get settings from device and show it
            ReadChecksFromDevice(true);
        }
        #endregion public methods
        #endregion DeviceChecksSettings

        #region DevSettings_SkippingAndMill

        #region public methods
        //ICommand to Apply settings
        public ICommand SkippingSettingsApplyCommand
        {
            get
            {
                if (m_SkippingSettingsApplyCommand == null)
                {
                    m_SkippingSettingsApplyCommand = new RelayCommand(() => SkippingSettingsApply());
                }
                return m_SkippingSettingsApplyCommand;
            }
        }

        /// <summary>
        /// One writer covers skipping, mill and hoover together, so Apply on this page sends all
        /// three groups at once; it takes no flag argument, unlike the UV exposer and counter
        /// writers.
        /// </summary>
        private void SkippingSettingsApply()
        {
            WriteSkipMillHooverSettingsToDevice();
        }

        //ICommand to Cancel used to retrieve settings from device
        public ICommand SkippingSettingsCancelCommand
        {
            get
            {
                if (m_SkippingSettingsCancelCommand == null)
                {
                    m_SkippingSettingsCancelCommand = new RelayCommand(() => SkippingSettingsCancel());
                }
                return m_SkippingSettingsCancelCommand;
            }
        }

        /// <summary>
        /// Cancel rereads the combined skipping, mill and hoover settings, discarding edits on all
        /// three groups, not just the skipping part.
        /// </summary>
        private void SkippingSettingsCancel()
        {
            ReadSkipMillHooverSettingsFromDevice();

        }
        //ICommand to Reset settings
        public ICommand MillSettingsResetCommand
        {
            get
            {
                if (m_MillSettingsResetCommand == null)
                {
                    m_MillSettingsResetCommand = new RelayCommand(() => MillSettingsReset());
                }
                return m_MillSettingsResetCommand;
            }
        }

        /// <summary>
        /// Mill and hoover each have their own reset command but share one reread. A reset of one
        /// group therefore also refreshes the other groups' fields from the device.
        /// </summary>
        private void MillSettingsReset()
        {
            //show Question if default is to apply
            ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_DeviceResetToDefaults, TextMgrLib.EBoxType.BoxType_YesNo);

            if (ZaldavexTextMgr.GetResult() != (int)TextMgrLib.EResult.Result_Yes)
            {
                return;
            }

            // Both the device and m_AxisParameters must exist before the reset is sent; otherwise
            // the project's null-pointer exception is raised after the user has already answered
            // Yes.
            if (m_pCAMDevice == null || m_AxisParameters == null)
            {
                throw (ZaldavexExceptions.CreateException(SPAEntryPoint.Output, (uint)TextMgrLib.ETextNr.TextNr_NullPointer, (uint)0x01));
            }

            // The mill reset type limits the device reset to the mill settings; the hoover command
            // below differs only in its reset type.
            uint uiResetType = (uint)CAMDeviceLib._EDeviceResetType.ResetType_Mill;
            m_pCAMDevice.Reset(uiResetType, 0, Convert.ToSByte(true));

            //now get settings from device and show it
            ReadSkipMillHooverSettingsFromDevice();
        }
        //ICommand to Reset settings
        public ICommand HooverSettingsResetCommand
        {
            get
            {
                if (m_HooverSettingsResetCommand == null)
                {
                    m_HooverSettingsResetCommand = new RelayCommand(() => HooverSettingsReset());
                }
                return m_HooverSettingsResetCommand;
            }
        }

        /// <summary>
        /// Same sequence as the mill reset: question, then the check of the device and
        /// m_AxisParameters, then a device reset with the hoover type and a reread of the combined
        /// settings.
        /// </summary>
        private void HooverSettingsReset()
        {
            //show Question if default is to apply
            ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_DeviceResetToDefaults, TextMgrLib.EBoxType.BoxType_YesNo);

            if (ZaldavexTextMgr.GetResult() != (int)TextMgrLib.EResult.Result_Yes)
            {
                return;
            }

            if (m_pCAMDevice == null || m_AxisParameters == null)
            {
                throw (ZaldavexExceptions.CreateException(SPAEntryPoint.Output, (uint)TextMgrLib.ETextNr.TextNr_NullPointer, (uint)0x01));
            }

            uint uiResetType = (uint)CAMDeviceLib._EDeviceResetType.ResetType_Hoover;
            m_pCAMDevice.Reset(uiResetType, 0, Convert.ToSByte(true));

            //now get settings from device and show it
            ReadSkipMillHooverSettingsFromDevice();
        }

        #endregion public methods

        #endregion DevSettings_SkippingAndMill

        #region UserSettings

        #region public methods
        //ICommand to Apply settings
        public ICommand UserSettingsApplyCommand
        {
            get
            {
                if (m_UserSettingsApplyCommand == null)
                {
                    m_UserSettingsApplyCommand = new RelayCommand(() => UserSettingsApply());
                }
                return m_UserSettingsApplyCommand;
            }
        }

        /// <summary>
        /// Applies the user settings page through WriteUserSettingsToDevice, which takes no flag
        /// argument.
        /// </summary>
        private void UserSettingsApply()
        {
            WriteUserSettingsToDevice();
        }

        //ICommand to Cancel used to retrieve settings from device
        public ICommand UserSettingsCancelCommand
        {
            get
            {
                if (m_UserSettingsCancelCommand == null)
                {
                    m_UserSettingsCancelCommand = new RelayCommand(() => UserSettingsCancel());
                }
                return m_UserSettingsCancelCommand;
            }
        }

        /// <summary>
        /// Cancel for the user page rereads through ReadUserSettingsFromDevice, the same reader a
        /// successful restore uses below.
        /// </summary>
        private void UserSettingsCancel()
        {
            ReadUserSettingsFromDevice();
        }

        public ICommand UserSettingsResetCommand
        {
            get
            {
                if (m_UserSettingsResetCommand == null)
                {
                    m_UserSettingsResetCommand = new RelayCommand(() => UserSettingsReset());
                }
                return m_UserSettingsResetCommand;
            }
        }

       /// <summary>
       /// Unlike the other resets, this one makes no device call. It resets the unit mode, unit and
       /// decimal places in the registry settings object and loads them, with the default language,
       /// into the view.
       /// </summary>
       private void UserSettingsReset()
        {
            //show Question if default is to apply
            ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_DeviceResetToDefaults, TextMgrLib.EBoxType.BoxType_YesNo);

            if (ZaldavexTextMgr.GetResult() != (int)TextMgrLib.EResult.Result_Yes)
            {
                return;
            }

                //get arion registry
                RegistryModuleLib.IGeneralSettings pIGenSettings = null;
                // The registry object is a COM object, so the finally block releases it even when
                // one of the calls throws.
                try
                {
                    ArionGlobals.DllGetArionRegistry(ref pIGenSettings, false);

                    //do the the registry reset
                    //unit mode
                    pIGenSettings.SetDefaultUnitMode();
                    pIGenSettings.SetDefaultUnit();
                    pIGenSettings.SetDefaultAfterComma();

                    //now get the settings and set them
                    RegistryModuleLib._ELengthUnit eLengthUnit=new RegistryModuleLib._ELengthUnit();
                    RegistryModuleLib._EUnitMode eUnitMode=new RegistryModuleLib._EUnitMode();
                    pIGenSettings.GetUnitMode(out eUnitMode);
                    pIGenSettings.GetUnit(out eLengthUnit);

                    int iAfterComma;
                    pIGenSettings.GetAfterComma(out iAfterComma);

                    // The default language arrives as a language id and a locale id;
                    // GetLanguageIndex turns the pair into the index cast to ELanguage.
                    UInt16 languageId,localeId;
                    pIGenSettings.GetDefaultLanguage(out languageId, out localeId);

                    // The two unit values go through the view model's properties, while precision
                    // and language are written straight into m_UserSettings; the single
                    // GetUserSettings notification afterwards refreshes bindings on the whole
                    // object.
                    SelectedUnitMode = (int)eUnitMode;
                    SelectedUnit = (int)eLengthUnit;
                    m_UserSettings.UnitPrecision = iAfterComma;

                    m_UserSettings.SelectedLanguage = (ELanguage)GetLanguageIndex(languageId, localeId);

                    OnPropertyChanged("GetUserSettings");
                }
              finally
              {
                    if (pIGenSettings != null)
                    {
                       Marshal.ReleaseComObject(pIGenSettings);
                    }
              }
        }

        //ICommand to Save settings
        public ICommand UserSettingsSaveCommand
        {
            get
            {
                if (m_UserSettingsSaveCommand == null)
                {
                    m_UserSettingsSaveCommand = new RelayCommand(() => UserSettingsSave());
                }
                return m_UserSettingsSaveCommand;
            }
        }

        /// <summary>
        /// Builds a suggested file name in the registry data directory from the device name, serial
        /// number and time, lets the user pick a file, then has the device export its settings
        /// there. Example: data dir D:\Data, device Dev, serial 42 gives
        /// D:\Data\Dev_42_&lt;time&gt;.cds.
        /// </summary>
        private void UserSettingsSave()
        {
            // last openend directory is the startup directory used by the registry
            RegistryModuleLib.IGeneralSettings pIGenSettings = null;
            string strDataDir;
            // strDataDir is read only after the try, and if GetDataDir throws the method leaves
            // through the finally, so the variable is always assigned where it is used.
            try
            {
                ArionGlobals.DllGetArionRegistry(ref pIGenSettings, false);
                pIGenSettings.GetDataDir(out strDataDir);
            }
            finally
            {
                if (pIGenSettings != null)
                {
                    Marshal.ReleaseComObject(pIGenSettings);
                }
            }

            // Adds a separator only when one is missing, so D:\Data and D:\Data\ both lead to a
            // single backslash before the device name.
            if (strDataDir.Last() != '\\')
            {
                strDataDir = strDataDir + @"\";
            }
            strDataDir = strDataDir + m_strActiveDeviceName;
            strDataDir = strDataDir + "_"; //separator
            strDataDir = strDataDir + m_uiSerialNr.ToString();

            //add dateTime string to indicate date and time of saving file
            strDataDir = strDataDir + "_"; //separator
            // Hours, minutes and seconds are separated by dots because a colon is not allowed in a
            // Windows file name.
            strDataDir = strDataDir + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss");
            strDataDir = strDataDir + ".cds";

            //select file dialog to store the settings in one file
            SelectFileDialog pSelectFileDlg = new SelectFileDialog(
                strDataDir,
                new string[] { ".cds" },
                false, //open dialog
                true, //store last directory
                false,//do not show p..
                false,//AutoAddExtension
                false, //allow add proj files
                0,// 
                _EPDFLicenseMode.PDFLicenseMode_NoPDF,//do not allow choosing pdf
                FileSelectOptions.None,
                true,
                GetPolicySettings.UseSameOpenAndSaveDir);
            // ShowDialog returns a nullable bool; only an explicit true, the user confirming a
            // file, leads to an export, and null or false do nothing.
            if (pSelectFileDlg.ShowDialog() == true)
            {
                try
                {
                    // The busy flag is set before the export and cleared in finally, so it is also
                    // reset when ExportSettingsToFile throws.
                    IsApplicationBusy = true;
                    string strFilename = pSelectFileDlg.SelectedFileAndExtension;
        
                    // The search starts four characters before the end, so it finds .cds only as
                    // the final extension. For a.cds.txt, length 9, it searches .txt from index 5,
                    // finds nothing, and .cds is appended.
                    if (strFilename.IndexOf(".cds", strFilename.Length - 4) < 0)
                    {
                        strFilename = strFilename + ".cds";
                    }

                    m_pCAMDevice.ExportSettingsToFile(strFilename);
                }
                finally
                {
                    IsApplicationBusy = false;
                }
            }
        }



        //ICommand to Restore settings
        public ICommand UserSettingsRestoreCommand
        {
            get
            {
                if (m_UserSettingsRestoreCommand == null)
                {
                    m_UserSettingsRestoreCommand = new RelayCommand(() => UserSettingsRestore());
                }
                return m_UserSettingsRestoreCommand;
            }
        }

        /// <summary>
        /// m_pOutputModule is checked up front because the logging event at the end goes through
        /// it.
        /// </summary>
        private void UserSettingsRestore()
        {
            if (m_pOutputModule == null)
            {
                throw (ZaldavexExceptions.CreateException(SPAEntryPoint.Output, (uint)TextMgrLib.ETextNr.TextNr_NullPointer, (uint)0x01));
            }
            // last openend directory is the startup directory used by the registry
            RegistryModuleLib.IGeneralSettings pIGenSettings = null;
            string strDataDir;
            try
            {
                ArionGlobals.DllGetArionRegistry(ref pIGenSettings, false);
                pIGenSettings.GetDataDir(out strDataDir);
            }
            finally
            {
                if (pIGenSettings != null)
                {
                    Marshal.ReleaseComObject(pIGenSettings);
                }
            }

            //select file dialog to store the settings in one file
            SelectFileDialog pSelectFileDlg = new SelectFileDialog(
                strDataDir,
                new string[] { ".cds" },
                true, //open dialog
                true, //store last directory
                false,//do not show p.. options
                false,//do not autoaddExtension
                false, //allow add proj files
                0,// 
                _EPDFLicenseMode.PDFLicenseMode_NoPDF,//do not allow choosing pdf
                FileSelectOptions.None,
                true,
                false);
            // test Dialog with lastused dir
            if (pSelectFileDlg.ShowDialog() == true)
            {

                // we have to test for parallelprinting
                CAMDeviceLib.IOutputHead pOutputHead = m_pCAMDevice as CAMDeviceLib.IOutputHead;
                if (pOutputHead != null)
                {
                    //channelCount is top channel, parallel channels added if existant in view
                    uint nChannels = 0;
                    // Only devices that report more than one channel are checked, and channel 0's
                    // info alone decides whether the parallel flag is set.
                    pOutputHead.GetNrOfAvailableChannels(out nChannels);
                    if (nChannels > 1)
                    {
                        CAMDeviceLib._ChannelInfo info = new CAMDeviceLib._ChannelInfo();
                        pOutputHead.GetInfo(0, ref info);
                        if (Convert.ToBoolean(info.boIsParallel))
                        {
                            // we are the leading channel and it is parallel, so set the mixedsetup bit because when
                            // the other print is a bitimage the mix bitimages gives undefined results,
                            // without message box to user 
                            RegistryModuleLib.IObserving pObserving = m_pCAMDevice as RegistryModuleLib.IObserving;
                            // The observers get the SetMixedSetup event with a zero byte passed by
                            // reference and 0 as the last argument.
                            RegistryModuleLib._EObserverEvent eEvent = RegistryModuleLib._EObserverEvent.ObserverEvent_SetMixedSetup;
                            byte ucBit = 0;
                            pObserving.InformObservers(eEvent, ref ucBit, 0);
                        }
                    }
                }
                // The selected file is used as returned, with no .cds appended as the save path
                // does.
                string strFilename = pSelectFileDlg.SelectedFile;
                try
                {
                    // The busy flag is cleared in finally, so it is reset on success, on the
                    // checksum error and on any rethrown exception.
                    IsApplicationBusy = true;
                    m_pCAMDevice.ImportSettingsFromFile(strFilename);
                }
                catch (Exception pException)
                {

                    // A checksum failure is shown as an error box naming the file
                    // (Path.GetFileName drops its directory) and the device name. The early return
                    // then skips the logging event and the reread, while finally still clears the
                    // busy flag.
                    if (ZaldavexExceptions.IsSPAException(pException, (uint)CAMDeviceLib._EArionCAMExceptions.ArionCAMException_CheckSum))
                    {
                        string deviceName;
                        m_pCAMDevice.GetDeviceName(out deviceName);
                        string strMessage = string.Format(Resources.Strings.IDS_INVALIDCDSFILE, Path.GetFileName(strFilename), deviceName);
                        ZaldavexTextMgr.ShowCustomDialog(ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_Error), strMessage, TextMgrLib.EBoxType.BoxType_OkOnly);
                        return;
                    }
                    else
                    {
                        // Every other exception is rethrown through ThrowExceptionAsSPAException,
                        // so the logging and reread below are also skipped.
                        ZaldavexExceptions.ThrowExceptionAsSPAException(pException);
                    }
                }
                finally
                {
                    IsApplicationBusy = false;
                }
                // The restore is logged and the page reread only after ImportSettingsFromFile
                // returned without an exception.
                m_pOutputModule.SendCAMLoggingEvent((uint)CAMLoggingProDef._ECAMLoggingEvent.CAMLoggingEvent_DeviceSettingsRestored);
                ReadUserSettingsFromDevice();
            }
        }


        #endregion public methods
        #endregion UserSettings

        #region SelfCalibConfig

        public ICommand SelfCalibApplyCommand
        {
            get
            {
                if (m_SelfCalibApplyCommand == null)
                {
                    m_SelfCalibApplyCommand = new RelayCommand(() => SelfCalibApply());
                }
                return m_SelfCalibApplyCommand;
            }
        }

        /// <summary>
        /// Writes the self-calibration parameters with true as the writer's flag.
        /// </summary>
        private void SelfCalibApply()
        {
            WriteSelfCalibParamsToDevice(true);
        }

        public ICommand SelfCalibResetCommand
        {
            get
            {
                if (m_SelfCalibResetCommand == null)
                {
                    m_SelfCalibResetCommand = new RelayCommand(() => SelfCalibReset());
                }
                return m_SelfCalibResetCommand;
            }
        }

        /// <summary>
        /// Asks for confirmation, resets the self-calibration settings on the device, then rereads
        /// them with both flags set, as Cancel does.
        /// </summary>
        private void SelfCalibReset()
        {
            //show Question if default is to apply
            ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_DeviceResetToDefaults, TextMgrLib.EBoxType.BoxType_YesNo);

            if (ZaldavexTextMgr.GetResult() != (int)TextMgrLib.EResult.Result_Yes)
            {
                return;
            }
            //self cal well check
            uint ResetType = (uint)CAMDeviceLib._EDeviceResetType.ResetType_SelfCalibSettings;
            m_pCAMDevice.Reset(ResetType, 0, Convert.ToSByte(true));

            //now get settings from device and show it
            ReadSelfCalibDataFromDevice(true, true);
        }

        public ICommand SelfCalibCancelCommand
        {
            get
            {
                if (m_SelfCalibCancelCommand == null)
                {
                    m_SelfCalibCancelCommand = new RelayCommand(() => SelfCalibCancel());
                }
                return m_SelfCalibCancelCommand;
            }
        }

        private void SelfCalibCancel()
        {

            // Cancel rereads self-calibration data with the same two true flags used after a
            // reset.
            ReadSelfCalibDataFromDevice(true, true);
        }
        #endregion SelfCalibConfig

        #region SelfCalibration
        public ICommand ChangeSelfCalibChannelNrCommand
        {
            get
            {
                if (m_ChangeSelfCalibChannelNrCommand == null)
                {
                    // The string command parameter carries a signed step that is added to the
                    // channel number.
                    m_ChangeSelfCalibChannelNrCommand = new RelayCommand<string>((x) => ChangeSelfCalibChannelNr(x));
                }
                return m_ChangeSelfCalibChannelNrCommand;
            }
        }

        /// <summary>
        /// The parameter is parsed as a signed whole number and added to the current channel, so
        /// "-1" steps down by one and "+1" steps up. A string that does not parse changes nothing,
        /// and no bounds are applied here.
        /// </summary>
        private void ChangeSelfCalibChannelNr(string u_strChange)
        {
            int iValue = 0;
            if (Int32.TryParse(u_strChange, out iValue))
            {
                SelfCalibChannelNr = SelfCalibChannelNr + iValue;

            }
        }
        public ICommand ChangeSelfCalibSingleShotChannelNrCommand
        {
            get
            {
                if (m_ChangeSelfCalibSingleShotChannelNrCommand == null)
                {
                    m_ChangeSelfCalibSingleShotChannelNrCommand = new RelayCommand<string>((x) => ChangeSelfCalibSingleShotChannelNr(x));
                }
                return m_ChangeSelfCalibSingleShotChannelNrCommand;
            }
        }

        /// <summary>
        /// Same step logic as the channel command above, applied to the single-shot channel number.
        /// </summary>
        private void ChangeSelfCalibSingleShotChannelNr(string u_strChange)
        {
            int iValue = 0;
            if (Int32.TryParse(u_strChange, out iValue))
            {
                SelfCalibSingleShotChannelNr = SelfCalibSingleShotChannelNr + iValue;

            }
        }

        public ICommand ChangeSelfCalibSingleShotControlValueCommand
        {
            get
            {
                if (m_ChangeSelfCalibSingleShotControlValueCommand == null)
                {
                    m_ChangeSelfCalibSingleShotControlValueCommand = new RelayCommand<string>((x) => ChangeSelfCalibSingleShotControlValue(x));
                }
                return m_ChangeSelfCalibSingleShotControlValueCommand;
            }
        }

        /// <summary>
        /// Same step logic applied to the single-shot control value; "5" raises it by 5 and a
        /// non-numeric parameter is ignored.
        /// </summary>
        private void ChangeSelfCalibSingleShotControlValue(string u_strChange)
        {
            int iValue = 0;
            if (Int32.TryParse(u_strChange, out iValue))
            {
                SelfCalibControlValueSingleShot = SelfCalibControlValueSingleShot + iValue;

            }
        }


        public ICommand GetSelfCalibControlValueForShotCommand
        {
            get
            {
                if (m_GetSelfCalibControlValueForShotCommand == null)
                {
                    m_GetSelfCalibControlValueForShotCommand = new RelayCommand(() => GetSelfCalibControlValueForShot());
                }
                return m_GetSelfCalibControlValueForShotCommand;
            }
        }

        /// <summary>
        /// Copies the current control value into the single-shot control value, so the next shot
        /// starts from it.
        /// </summary>
        private void GetSelfCalibControlValueForShot()
        {
            SelfCalibControlValueSingleShot = SelfCalibControlValue;
        }
        public ICommand SetSelfCalibMeasuredAsDesiredCommand
        {
            get
            {
                if (m_SetSelfCalibMeasuredAsDesiredCommand == null)
                {
                    m_SetSelfCalibMeasuredAsDesiredCommand = new RelayCommand(() => SetSelfCalibMeasuredAsDesired());
                }
                return m_SetSelfCalibMeasuredAsDesiredCommand;
            }
        }

        /// <summary>
        /// The single-shot channel number is 1-based, so channel 1 writes index 0 of
        /// DesiredValuesPercent. It must be between 1 and the array length, or the indexer throws.
        /// Only SelfCalibDesiredValue is notified afterwards.
        /// </summary>
        private void SetSelfCalibMeasuredAsDesired()
        {
            GetSelfCalibParams.DesiredValuesPercent[(SelfCalibSingleShotChannelNr - 1)] = GetSelfCalibParams.MeasuredValueSingleShot;
            OnPropertyChanged("SelfCalibDesiredValue");
        }

        public ICommand SelfCalibShootCommand
        {
            get
            {
                if (m_SelfCalibShootCommand == null)
                {
                    m_SelfCalibShootCommand = new RelayCommand(() => SelfCalibShoot());
                }
                return m_SelfCalibShootCommand;
            }
        }

        private void SelfCalibShoot()
        {
            // Declared outside the try so the catch block can read
            // boUse2ndHomeSensorForCalibration; if GetConfiguration was never reached the struct
            // stays zeroed and the catch leaves the facility alone.
            CAMDeviceLib._SimpleDeviceConfigStruct pSimpleConfig = new CAMDeviceLib._SimpleDeviceConfigStruct();

            try
            {
                //firstly check if control value for Shot is greater then fiber limit, there is only a warning for the following shot
                if (GetSelfCalibParams.ControlValueSingleShot > GetSelfCalibParams.FiberLimitCtrlValuePercent)
                {
                    // The limit is rounded to the nearest whole percent for the message by adding
                    // 0.5 and truncating: 79.6 becomes 80.1 and then 80.
                    string strMessageText = string.Format("{0}", (int)(GetSelfCalibParams.FiberLimitCtrlValuePercent + 0.5));
                    ZaldavexTextMgr.ShowQuestionDialogEx(TextMgrLib.EQuestionNr.QuestionNr_CtrlValueTooHighForFiber, strMessageText, TextMgrLib.EBoxType.BoxType_YesNo);
                    if (ZaldavexTextMgr.GetResult() != (int)TextMgrLib.EResult.Result_Yes)
                        return;
                }

                // Any earlier shoot window is closed and dropped first, and the
                // IsSelfCalibShootDlgOpen notification lets bindings see that no window is open
                // while the head is moved.
                if (m_SingleShootDlg != null)
                {
                    m_SingleShootDlg.Close();
                }
                m_SingleShootDlg = null;

                OnPropertyChanged("IsSelfCalibShootDlgOpen");
                //are we using real positions or axisX(shutter)
                if ((GetSelfCalibParams.ShootOnSensor) && (GetSelfCalibParams.SelfCalibrated == true))
                {
                    // The single-shot channel is 1-based while the device's channel index is
                    // 0-based, so channel 1 becomes 0 and channel 3 becomes 2.
                    uint uChannelNr = (uint)(GetSelfCalibParams.ChannelNrSingleShot - 1);
                    double dbSensorPosXMM = GetSelfCalibParams.SensorPosX;
                    double dbDesiredXPosMM = 0;
                    double dbLeftMarginPosMM = 0;
                    sbyte boLeftMarginReset = 0;
                    // First, get the config
                    CAMDeviceLib.IDeviceConf pDeviceConf = m_pCAMDevice as CAMDeviceLib.IDeviceConf;
                    if (pDeviceConf != null)
                    {
                        pDeviceConf.GetConfiguration(out pSimpleConfig);
                    }

                    CAMDeviceLib.IhybridBase pHybridBase = m_pCAMDevice as CAMDeviceLib.IhybridBase;
                    // The target X position is only derived from the fixing parameters on a hybrid
                    // device that does not use the second home sensor. In every other case it
                    // stays 0 before any channel offset is added.
                    if (pHybridBase != null && Convert.ToBoolean(pSimpleConfig.boUse2ndHomeSensorForCalibration) == false)
                    {
                        sbyte boFixingDeviceOver;
                        double dbLowerPreOverPosMM1 = 0, dbUpperPreOverPosMM1 = 0, dbLowerHomePosMM1 = 0, dbUpperHomePosMM1 = 0;
                        CAMDeviceLib._EBlowUpMode eBlowUpOption = CAMDeviceLib._EBlowUpMode.BlowUpMode_Never;
                        double dbLowerBlowUpPosMM = 0, dbUpperBlowUpPosMM = 0;
                        CAMDeviceLib._EFocusDifferenceMode eFocusDifferenceMode = CAMDeviceLib._EFocusDifferenceMode.FocusDifferenceMode_None;
                        double dbHookDiff = 0;
                        sbyte boFixingWithPreOver = 0, boHasAxisZ = 0;
                        double dbLowerPreOverPosMM2 = 0, dbUpperPreOverPosMM2 = 0, dbLowerHomePosMM2 = 0, dbUpperHomePosMM2 = 0;
                        double dbLeftMarginOverMM = 0, dbLowerAxisKMM = 0, dbUpperAxisKMM = 0;
                        sbyte boOverUnderOnTheLeft = 0, boHasAxisK = 0, boDelayOnHomeIsSensorDelay = 0;
                        double dbDelayOnHomeMS = 0, dbToleranceX = 0;
                        int nSensorPosition = 0;
                        sbyte boSensorPosAvailable = 0, boSensorPosIsMechanicalLimit = 0;
                        UInt32 ArionFixingFlagSetByUser = 0;

                            // Of all the values this call fills in, only the left margin position
                            // and the left-margin reset flag are used below.
                            pHybridBase.GetCurrentFixingParameters(out boFixingDeviceOver, ref dbLowerPreOverPosMM1, ref dbUpperPreOverPosMM1, ref dbLowerHomePosMM1, ref dbUpperHomePosMM1,
                                ref eBlowUpOption, ref dbLowerBlowUpPosMM, ref dbUpperBlowUpPosMM, ref eFocusDifferenceMode, ref dbHookDiff,
                                 ref boFixingWithPreOver, ref boHasAxisZ, ref dbLowerPreOverPosMM2, ref dbUpperPreOverPosMM2, ref dbLowerHomePosMM2, ref dbUpperHomePosMM2,
                                 ref dbLeftMarginPosMM, ref dbLeftMarginOverMM, ref dbLowerAxisKMM, ref dbUpperAxisKMM,
                                ref boLeftMarginReset, ref boOverUnderOnTheLeft, ref boHasAxisK, ref boDelayOnHomeIsSensorDelay,
                               ref dbDelayOnHomeMS, ref dbToleranceX, ref nSensorPosition, ref boSensorPosAvailable, ref boSensorPosIsMechanicalLimit, ref ArionFixingFlagSetByUser);

                            int pAxisZPreEndSensor;

                            // Pre-end-sensor handling applies only when the left-margin reset is
                            // set and the device configuration reports pre-end-sensor support;
                            // both must be true.
                            if (Convert.ToBoolean(boLeftMarginReset) && Convert.ToBoolean(pSimpleConfig.boSupportsPreEndSensor))
                            {
                                pAxisZPreEndSensor = 1;
                            }
                            else
                            {
                                pAxisZPreEndSensor = 0;
                            }

                            //x axis is where head is positioned
                            dbDesiredXPosMM = dbSensorPosXMM - dbLeftMarginPosMM;
                            
                            //with pre end sensor also subtract the retainer size
                            if (pAxisZPreEndSensor !=0)
                            {
                                double dbSize = 0;
                                double dbRightSize = 0;
                                pHybridBase.GetVariableRetainerSize(ref dbSize, ref dbRightSize);
                                // The variable retainer size is taken off the target as well. For
                                // example, 230 mm with a 12 mm retainer gives 218 mm. dbRightSize
                                // is read but not used here.
                                dbDesiredXPosMM -= dbSize;
                            }
                        }
                    
                    // Channel 0 needs no offset. Another channel adds its dbOffsetXMM from
                    // GetInfo, so 218 mm plus a 35 mm offset gives 253 mm. Without an output head
                    // the info stays zeroed and adds nothing.
                    if (uChannelNr > 0)
                    {
                        // Move to first channel
                        CAMDeviceLib._ChannelInfo ChannelInfo = new CAMDeviceLib._ChannelInfo();

                        CAMDeviceLib.IOutputHead pOutputHead = m_pCAMDevice as CAMDeviceLib.IOutputHead;
                        if (pOutputHead != null)
                        {
                            pOutputHead.GetInfo(uChannelNr, ref ChannelInfo);
                        }
                        dbDesiredXPosMM += ChannelInfo.dbOffsetXMM;
                    }
                    CAMDeviceLib.IOutputHeadMoveable pOutputHeadMove = m_pCAMDevice as CAMDeviceLib.IOutputHeadMoveable;
                    // With a motorized Z axis and any mode other than sensor-on-shutter, the Z
                    // status is read. The axis is sent to its reference when it is not referenced
                    // or not at position 0.
                    if (pSimpleConfig.eSupportsAxisZ == CAMDeviceLib._ESupportsAxisZ.AxisZMode_Motorized && pSimpleConfig.eSelfCalibMode != CAMDeviceLib._ESelfCalibMode.SelfCalibMode_SensorOnShutter)
                    {
                        double dbPosition = 0;
                        sbyte boIsReferenced = 0;
                        sbyte boMovementRangeIsLimited = 0, boAxisIsBusy = 0;
                        pOutputHeadMove.GetAxisZStatus(ref dbPosition, ref boMovementRangeIsLimited, ref boIsReferenced, ref boAxisIsBusy);
                        
                        //user has configured that the sensor device axis is motorized
                        //we should make sure, that this axis is referenced, we will not move this axis
                        if (!Convert.ToBoolean(boIsReferenced) || dbPosition != 0)
                        {
                            // Move axis Z to reference position
                            pOutputHeadMove.MoveAxisZReference((int)CAMDeviceLib._EMoveAxisFlags.MoveAxisFlags_Exact);
                        }
                    }

                    CAMDeviceLib.IStepperMotor pStepperMotor = m_pCAMDevice as CAMDeviceLib.IStepperMotor;
                    // In sensor-on-shutter mode the X axis is not moved at all.
                    if (pSimpleConfig.eSelfCalibMode != CAMDeviceLib._ESelfCalibMode.SelfCalibMode_SensorOnShutter)
                    {
                        // With the second home sensor, the facility is switched on, X is
                        // referenced and the head is then moved with MoveAxisX. Without it,
                        // MoveToAxisX is called directly with no referencing. This method switches
                        // the facility back off only on failure, in the catch block.
                        if (pSimpleConfig.boUse2ndHomeSensorForCalibration != 0)
                        {
                            CAMDeviceLib.IOutputHead pOutputHead = m_pCAMDevice as CAMDeviceLib.IOutputHead;

                            if (pOutputHead != null)
                            {
                                pOutputHead.SetFacilities(CAMDeviceLib._EFacilities.Facilities_2ndHomeSensor, 1);
                            }
                            //makes sense only with steppermotor
                            pStepperMotor.MoveAxisXReference((int)CAMDeviceLib._EMoveAxisFlags.MoveAxisFlags_Exact);

                            pStepperMotor.MoveAxisX(dbDesiredXPosMM, (int)CAMDeviceLib._EMoveAxisFlags.MoveAxisFlags_Exact);
                        }
                        else
                        {
                            pStepperMotor.MoveToAxisX(dbDesiredXPosMM, (int)CAMDeviceLib._EMoveAxisFlags.MoveAxisFlags_Exact);
                        }
                    }
                    // In motorized-X, manual-Z mode the head may be fired only when the Z
                    // reference sensor reports connected and the Z interlock is not set.
                    if (pSimpleConfig.eSelfCalibMode == CAMDeviceLib._ESelfCalibMode.SelfCalibMode_MotorizedX_ManualZ)
                    {
                        uint uiReturnValue = 0;

                        pOutputHeadMove.GetSwitchesAndSensorsZ((uint)CAMDeviceLib._EOutputFlags.OutputFlags_OnlyForSelfCalibrationWindow, ref uiReturnValue);

                        // Each flag is tested by masking and comparing to the mask, so a flag
                        // counts only when all of its bits are set.
                        bool bConnected = (uiReturnValue & (uint)CAMDeviceLib._ESwitchesAndSensorsZ.SwitchesAndSensorsZ_ReferenceSensorConnected) == (uint)CAMDeviceLib._ESwitchesAndSensorsZ.SwitchesAndSensorsZ_ReferenceSensorConnected;
                        bool bInterlockZ = (uiReturnValue & (uint)CAMDeviceLib._ESwitchesAndSensorsZ.SwitchesAndSensorsZ_InterlockZ) == (uint)CAMDeviceLib._ESwitchesAndSensorsZ.SwitchesAndSensorsZ_InterlockZ;
                        // When not ready, the output module is asked, as a CAM thread callback, to
                        // show the Z calibration position dialog to the user, and the switches are
                        // then read again.
                        if (!bConnected || bInterlockZ)
                        {

                            (m_pOutputModule as CAMDeviceLib.ICAMThreadCB).OnShowDlgCallback(CAMDeviceLib._ECallbackMsg.CallbackMsg_SelfCalibrationZCalibPos);

                            // The value is preset before the second read because it is passed by
                            // reference into GetSwitchesAndSensorsZ.
                            uiReturnValue = (uint)CAMDeviceLib._ESwitchesAndSensorsZ.SwitchesAndSensorsZ_ReferenceSensorConnected;

                            pOutputHeadMove.GetSwitchesAndSensorsZ((uint)CAMDeviceLib._EOutputFlags.OutputFlags_OnlyForSelfCalibrationWindow, ref uiReturnValue);
                            RegistryModuleLib.IGeneralSettings pIGenSettings = null;
                            try
                            {
                                ArionGlobals.DllGetArionRegistry(ref pIGenSettings, false);
                                RegistryModuleLib._EEmulationMode eMode;
                                (pIGenSettings as RegistryModuleLib.ICAMSettings).GetEmulationMode(out eMode);
                                // check if hardware is connected, for EmulationForCAMTest we set a flag to show that the user has joggled the head to the right position
                                if (eMode == RegistryModuleLib._EEmulationMode.EmulationMode_EmulationForCAMTest)
                                {
                                    // In the CAM test emulation mode the value is forced to sensor
                                    // connected with no interlock, so the check below passes
                                    // without hardware.
                                    uiReturnValue = (uint)CAMDeviceLib._ESwitchesAndSensorsZ.SwitchesAndSensorsZ_ReferenceSensorConnected;
                                }
                            }
                            finally
                            {
                                if (pIGenSettings != null)
                                {
                                    Marshal.ReleaseComObject(pIGenSettings);
                                }
                            }
                            bConnected = (uiReturnValue & (uint)CAMDeviceLib._ESwitchesAndSensorsZ.SwitchesAndSensorsZ_ReferenceSensorConnected) == (uint)CAMDeviceLib._ESwitchesAndSensorsZ.SwitchesAndSensorsZ_ReferenceSensorConnected;
                            bInterlockZ = (uiReturnValue & (uint)CAMDeviceLib._ESwitchesAndSensorsZ.SwitchesAndSensorsZ_InterlockZ) == (uint)CAMDeviceLib._ESwitchesAndSensorsZ.SwitchesAndSensorsZ_InterlockZ;
                            // If the second read still shows no sensor or an interlock, the
                            // exception goes to the catch below, which switches off the second
                            // home sensor facility when it was in use and rethrows.
                            if (!bConnected || bInterlockZ)
                            {
                                throw (ZaldavexExceptions.CreateException((SPAEntryPoint)1117, 0, (uint)0x01));
                            }
                        }
                    }
                }
                // The timer window gets 5, the shooting time as a whole number, whether the mode
                // is sensor-on-shutter, and three callbacks into this class for setting,
                // cancelling and opening the shutter.
                m_SingleShootDlg = new ShootTimerWindow(5, (uint)GetSelfCalibParams.ShootingTime,
                       pSimpleConfig.eSelfCalibMode == CAMDeviceLib._ESelfCalibMode.SelfCalibMode_SensorOnShutter,
                       new ShootTimerWindow.SetSingleShotCB(OnSelfCalibSetSingleShot),
                       new ShootTimerWindow.CancelSingleShotCB(OnSelfCalibCancelSingleShot),
                       new ShootTimerWindow.ShutterOpenCB(OnSelfCalibShutterOpen));
                // Owned by the main window and notified after m_SingleShootDlg is assigned, so
                // bindings see the window as open. Show is modeless, so this method returns while
                // the window runs and the shot continues through the callbacks.
                m_SingleShootDlg.Owner = Application.Current.MainWindow;
                OnPropertyChanged("IsSelfCalibShootDlgOpen");
                m_SingleShootDlg.Show();
            }
            catch (Exception pException)
            {
                // On any failure the second home sensor facility is switched back off when the
                // configuration uses it, then the exception is rethrown as the project's exception
                // type.
                if (Convert.ToBoolean(pSimpleConfig.boUse2ndHomeSensorForCalibration))
                {
                    CAMDeviceLib.IOutputHead pOutputHead = m_pCAMDevice as CAMDeviceLib.IOutputHead;
                    if (pOutputHead != null)
                    {
                        pOutputHead.SetFacilities(CAMDeviceLib._EFacilities.Facilities_2ndHomeSensor, 0);
                    }
                }
                ZaldavexExceptions.ThrowExceptionAsSPAException(pException);
            }
        }
        #endregion SelfCalibration

        #region PolicySettings

        #region public methods
        //ICommand to Apply settings
        public ICommand PolicySettingsApplyCommand
        {
            get
            {
                if (m_PolicySettingsApplyCommand == null)
                {
                    m_PolicySettingsApplyCommand = new RelayCommand(() => PolicySettingsApply());
                }
                return m_PolicySettingsApplyCommand;
            }
        }

        /// <summary>
        /// Writes the policy settings with true as the writer's flag; this group exposes only an
        /// Apply command.
        /// </summary>
        private void PolicySettingsApply()
        {
            WritePolicySettingsToDevice(true);
        }
        #endregion public methods
        #endregion PolicySettings
    }
}
