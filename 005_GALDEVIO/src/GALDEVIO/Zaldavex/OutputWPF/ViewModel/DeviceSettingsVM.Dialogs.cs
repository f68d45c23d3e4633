/*
 * Opens the settings dialogs that a page names through OpenSettingsDialogCommand, and moves each
 * dialog's values between the device and this view model. Most cases read from the device first,
 * show the dialog modally, write to the device on OK, and re-read on cancel so that values edited
 * in the dialog are replaced by what the device holds. The sensor dialogs share one
 * CSensorCalibration: ReadSensorCalibration replaces it, AssignSensorValueCommand changes it in
 * place, and WriteSensorCalibration sends it, so a read must come before the dialog and the write.
 * All device access goes through CAMDeviceLib.IhybridBase, and when the device does not implement
 * it, the methods do nothing or leave default values.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.View.Settings;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// The calibration and parameter dialogs of the settings pages. A page's button passes the
    /// dialog's name as command parameter; what a dialog accepted is written to the device and
    /// read back.
    /// </summary>
    public partial class DeviceSettingsVM
    {
        /// <summary>
        /// Created on first access and cached, so every binding gets the same command instance.
        /// </summary>
        public ICommand OpenSettingsDialogCommand
        {
            get
            {
                if (m_OpenSettingsDialogCommand == null)
                {
                    m_OpenSettingsDialogCommand = new RelayCommand<string>((x) => OpenSettingsDialog(x));
                }
                return m_OpenSettingsDialogCommand;
            }
        }

        private void OpenSettingsDialog(string u_strDialog)
        {
            // The dialog channel is cast once here; only the OutputPower and PowerToRetainer
            // dialogs use it.
            uint uiChannelNr = (uint)SelfCalibChannelNr;
            // A dialog name that matches no case opens nothing, because the switch has no default.
            switch (u_strDialog)
            {
                case "AxisRamp":
                    // The retainer settings and drive parameters are loaded before the dialog
                    // opens, so it starts from the device's current values.
                    ReadRetainerSettingsFromDevice(false, true);
                    ReadRotationDriveParameters();
                    if (new CAxisRampDialog().ShowDialog() == true)
                    {
                        WriteRetainerSettingsToDevice();
                    }
                    else
                    {
                        // On cancel, the settings are read again so the device's values replace
                        // any edits.
                        ReadRetainerSettingsFromDevice(false, true);
                    }
                    break;
                case "AxisProtocol":
                    if (new CAxisProtocolDialog().ShowDialog() == true)
                    {
                        WriteAxisParameters();
                    }
                    else
                    {
                        ReadAxisParameters();
                    }
                    break;
                case "FocusSensor":
                    // The dialog receives the current Z sensor reference value, and on OK only its
                    // ReferenceValue is taken over. Cancel writes nothing and re-reads nothing.
                    CalibrateFocusSensorDialog focusDlg = new CalibrateFocusSensorDialog(GetAxisParameters.AxisZ_SensorReferenceValueMM);
                    if (focusDlg.ShowDialog() == true)
                    {
                        GetAxisParameters.AxisZ_SensorReferenceValueMM = focusDlg.ReferenceValue;
                        WriteAxisParameters();
                    }
                    break;
                case "SimmerDutyCycle":
                    if (new CSimmerDutyCycleDialog().ShowDialog() == true)
                    {
                        WriteLaserPowerParameters();
                    }
                    else
                    {
                        ReadLaserPowerParameters();
                    }
                    break;
                case "BlowUpSensor":
                    // The calibration must be read before the dialog opens, because the dialog's
                    // assign buttons and the later write both work on the object this read
                    // creates.
                    ReadSensorCalibration(u_strDialog);
                    if (new CalibrateBlowUpSensorDialog().ShowDialog() == true)
                    {
                        WriteSensorCalibration(u_strDialog);
                    }
                    break;
                case "DrumClampingBar":
                    ReadSensorCalibration(u_strDialog);
                    if (new CalibrateDrumClampingBarDialog().ShowDialog() == true)
                    {
                        WriteSensorCalibration(u_strDialog);
                    }
                    break;
                case "TailstockForceSensor":
                    ReadSensorCalibration(u_strDialog);
                    if (new CalibrateTailstockForceSensorDialog().ShowDialog() == true)
                    {
                        WriteSensorCalibration(u_strDialog);
                    }
                    break;
                case "OutputPower":
                    // The dialog's result is ignored: the laser power parameters are re-read
                    // whether it was accepted or cancelled.
                    new CalibrateOutputPowerDlg(uiChannelNr, m_pCAMDevice).ShowDialog();
                    ReadLaserPowerParameters();
                    break;
                case "PowerToRetainer":
                    PowerToRetainerDlg powerDlg = new PowerToRetainerDlg(uiChannelNr, m_pCAMDevice);
                    if (powerDlg.ShowDialog() == true)
                    {
                        WriteRetainerPowers(uiChannelNr, powerDlg.PowerList, powerDlg.MaxRetainersUsed);
                    }
                    // The retainer settings are re-read after both OK and cancel, so the page
                    // shows what the device now holds.
                    ReadRetainerSettingsFromDevice(true, true);
                    break;
                case "FocusWizardDigital":
                    // The confirmation flag is reset before the wizard opens, so a flag from an
                    // earlier run cannot carry over. The second argument is true when the Z axis
                    // type is non-zero.
                    m_boFocusWizardDigitalConfirmed = false;
                    new FocusWizardDigitalDialog(this, GetConfiguration.AxisZ_Type != 0).ShowDialog();
                    break;
                case "LENFocusAdjustment":
                    // The result is reset to null, meaning no result yet, before the dialog opens.
                    m_boLENFocusAdjustmentResult = null;
                    new LENFocusAdjustmentDialog(this).ShowDialog();
                    break;
                case "ServiceAccess":
                    ServiceAccess();
                    break;
                case "FocusDifferenceList":
                    OpenFocusDifferenceList();
                    break;
            }
        }

        /// <summary>
        /// The focus difference lists (per resolution and per circumference) of the current
        /// retainer: shown in FocusDifferenceListDialog, written back on OK.
        /// </summary>
        private void OpenFocusDifferenceList()
        {
            CAMDeviceLib.IhybridBase pHybrid = m_pCAMDevice as CAMDeviceLib.IhybridBase;
            if (pHybrid == null)
            {
                return;
            }
            // The retainer shown by the arranger is used when there is one with a positive number;
            // otherwise retainer 1 is used.
            int inRetainerNr = (m_ArrangerVM != null && m_ArrangerVM.CurrentRetainerNr > 0) ? m_ArrangerVM.CurrentRetainerNr : 1;
            CAMDeviceLib._EFocusDifferenceListMode eMode;
            uint uiSizeResX, uiSizeCircum;
            double[] adbResX, adbFocusResX, adbCircum, adbFocusCircum;
            pHybrid.GetFixingFocusDiffListEx(inRetainerNr, out eMode, out uiSizeResX, out adbResX, out adbFocusResX, out uiSizeCircum, out adbCircum, out adbFocusCircum);
            double dbOffset = 0;
            pHybrid.GetFocusDifference(inRetainerNr, ref dbOffset);
            sbyte boGalvano;
            pHybrid.GetEnableDifferentFocusDifferenceForGalvano(out boGalvano);
            // This is the reciprocal of the Z spindle ascent steps, for example 200 steps gives
            // 0.005. A step count of 0 yields 0 instead of dividing by zero.
            double dbSpindleAscentZ = GetAxisParameters.AxisZ_SpindleAscentSteps != 0 ? 1.0 / GetAxisParameters.AxisZ_SpindleAscentSteps : 0;

            // Lists that the device returns as null are passed to the dialog as empty arrays.
            FocusDifferenceListDialog dlg = new FocusDifferenceListDialog(IsServiceAccess, boGalvano != 0, (int)eMode,
                adbResX ?? new double[0], adbCircum ?? new double[0], adbFocusResX ?? new double[0], adbFocusCircum ?? new double[0], dbOffset, dbSpindleAscentZ);
            if (dlg.ShowDialog() == true)
            {
                // The resolution list always has five entries, so its size is written as 5.
                double[] adbNewResX = { dlg.FocusDiffList_Res1, dlg.FocusDiffList_Res2, dlg.FocusDiffList_Res3, dlg.FocusDiffList_Res4, dlg.FocusDiffList_Res5 };
                double[] adbNewFocusResX = { dlg.FocusDiffList_FocusDifference1, dlg.FocusDiffList_FocusDifference2, dlg.FocusDiffList_FocusDifference3,
                                             dlg.FocusDiffList_FocusDifference4, dlg.FocusDiffList_FocusDifference5 };
                // The circumference list takes its length from the dialog's rows, so rows added or
                // removed in the dialog change the size written to the device.
                double[] adbNewCircum = new double[dlg.CircumferenceToFocusDifferenceList.Count];
                double[] adbNewFocusCircum = new double[adbNewCircum.Length];
                for (int i = 0; i < adbNewCircum.Length; i++)
                {
                    adbNewCircum[i] = dlg.CircumferenceToFocusDifferenceList[i].Circumference;
                    adbNewFocusCircum[i] = dlg.CircumferenceToFocusDifferenceList[i].FocusDifference;
                }
                pHybrid.SetFixingFocusDiffListEx(inRetainerNr, (CAMDeviceLib._EFocusDifferenceListMode)dlg.FocusDifferenceListMode,
                    (uint)adbNewResX.Length, adbNewResX, adbNewFocusResX, (uint)adbNewCircum.Length, adbNewCircum, adbNewFocusCircum);
                pHybrid.SetFocusDifference(inRetainerNr, dlg.FocusDiffList_FocusDifferenceOffset);
                // After writing, the retainer settings are re-read so the page reflects the new
                // focus differences.
                ReadRetainerSettingsFromDevice(true, true);
            }
        }

        /// <summary>
        /// This is the binding source for the sensor dialogs. Its object is replaced by
        /// ReadSensorCalibration and changed in place by AssignSensorValueCommand.
        /// </summary>
        public CSensorCalibration GetSensorCalibration { get { return m_SensorCalibration; } }

        /// <summary>
        /// Reads the sensor and the calibration the sensor dialog u_strDialog shows ("BlowUpSensor",
        /// "TailstockForceSensor", "DrumClampingBar"); the drum clamping bar's error tolerance is that
        /// of the retainer the retainer page shows (RetainerNr).
        /// </summary>
        public void ReadSensorCalibration(string u_strDialog)
        {
            // A new object is built on each read; without an IhybridBase device it keeps its
            // default values.
            CSensorCalibration c = new CSensorCalibration();
            CAMDeviceLib.IhybridBase pHybrid = m_pCAMDevice as CAMDeviceLib.IhybridBase;
            if (pHybrid != null)
            {
                // Values that a case does not read stay 0. For example, the max reference values
                // are only read for the drum clamping bar, and an unknown dialog name gives all
                // zeros.
                double dbSensor = 0, dbSensorRef = 0, dbRef = 0, dbSensorMax = 0, dbRefMax = 0, dbForce = 0;
                switch (u_strDialog)
                {
                    case "BlowUpSensor":
                        pHybrid.GetCurrrentBlowUpSensorValue(CAMDeviceLib._EBlowupValueUnit.BlowupValueUnit_Percent, out dbSensor);
                        pHybrid.GetBlowUpValueCalibrationData(out dbSensorRef, out dbRef);
                        break;
                    case "TailstockForceSensor":
                        pHybrid.GetTailstockForceValue(ref dbSensor, ref dbForce);
                        pHybrid.GetTailstockForceCalibrationData(out dbSensorRef, out dbRef);
                        break;
                    case "DrumClampingBar":
                        pHybrid.GetCurrrentDrumClampingBarSensorValue(out dbSensor);
                        pHybrid.GetDrumClampingCalibrationData(out dbSensorRef, out dbRef, out dbSensorMax, out dbRefMax);
                        sbyte boActive = 0;
                        double dbTolerance = 0;
                        // The error tolerance is read for m_inRetainerNr.
                        pHybrid.GetFixingDrumClampingBarParams(m_inRetainerNr, ref boActive, ref dbTolerance);
                        c.ErrorTolerancePercent = dbTolerance;
                        break;
                }
                c.SensorValue = dbSensor;
                c.SensorRefValue = dbSensorRef;
                c.RefValue = dbRef;
                c.SensorMaxRefValue = dbSensorMax;
                c.MaxRefValue = dbRefMax;
            }
            m_SensorCalibration = c;
            // The change is announced because the property now returns a different object.
            OnPropertyChanged("GetSensorCalibration");
        }

        /// <summary>
        /// Writes the calibration the sensor dialog u_strDialog accepted.
        /// </summary>
        public void WriteSensorCalibration(string u_strDialog)
        {
            // These are the values of the object from the last ReadSensorCalibration, including
            // any changes made through AssignSensorValueCommand.
            CSensorCalibration c = m_SensorCalibration;
            CAMDeviceLib.IhybridBase pHybrid = m_pCAMDevice as CAMDeviceLib.IhybridBase;
            if (pHybrid == null)
            {
                return;
            }
            switch (u_strDialog)
            {
                case "BlowUpSensor":
                    pHybrid.SetBlowUpValueCalibrationData(c.SensorRefValue, c.RefValue);
                    break;
                case "TailstockForceSensor":
                    pHybrid.SetTailstockForceCalibrationData(c.SensorRefValue, c.RefValue);
                    break;
                case "DrumClampingBar":
                    pHybrid.SetDrumClampingCalibrationData(c.SensorRefValue, c.RefValue, c.SensorMaxRefValue, c.MaxRefValue);
                    sbyte boActive = 0;
                    double dbTolerance = 0;
                    // The drum clamping bar parameters are read back first so that the active flag
                    // is written back unchanged and only the tolerance changes.
                    pHybrid.GetFixingDrumClampingBarParams(m_inRetainerNr, ref boActive, ref dbTolerance);
                    pHybrid.SetFixingDrumClampingBarParams(m_inRetainerNr, boActive, c.ErrorTolerancePercent);
                    break;
            }
        }

        /// <summary>
        /// The drum clamping bar dialog's assign buttons: the sensor's reading becomes the
        /// calibration's minimum ("Min") or maximum ("Max") sensor value.
        /// </summary>
        public ICommand AssignSensorValueCommand
        {
            get
            {
                if (m_AssignSensorValueCommand == null)
                {
                    m_AssignSensorValueCommand = new RelayCommand<string>((x) =>
                    {
                        // Any parameter other than "Max", including null, sets the minimum
                        // reference value.
                        if (x == "Max")
                        {
                            m_SensorCalibration.SensorMaxRefValue = m_SensorCalibration.SensorValue;
                        }
                        else
                        {
                            m_SensorCalibration.SensorRefValue = m_SensorCalibration.SensorValue;
                        }
                        // The change is announced because the object was changed in place, and the
                        // bindings would not refresh otherwise.
                        OnPropertyChanged("GetSensorCalibration");
                    });
                }
                return m_AssignSensorValueCommand;
            }
        }

        /// <summary>
        /// The powers the retainer power dialog computed: each used retainer's reference power of
        /// the channel, as the dialog reads it (channel 3: the third power, channel 2: the second,
        /// else the first), becomes its new power.
        /// </summary>
        public void WriteRetainerPowers(uint u_uiChannelNr, IEnumerable<RetainerPowerItem> u_Powers, int u_inMaxRetainersUsed)
        {
            CAMDeviceLib.IhybridBase pHybrid = m_pCAMDevice as CAMDeviceLib.IhybridBase;
            if (pHybrid == null)
            {
                return;
            }
            foreach (RetainerPowerItem item in u_Powers)
            {
                // Retainers numbered above the dialog's maximum are skipped; for example, with a
                // maximum of 3, retainer 4 is left unchanged.
                if (item.RetainerNr > u_inMaxRetainersUsed)
                {
                    continue;
                }
                // The parameters are built from the device for this retainer, one power is set,
                // and the set is written back for the same retainer.
                CFixingParameters f = new CFixingParameters(pHybrid, item.RetainerNr);
                // The channel decides which power is set: 3 sets Power2, 2 sets Power1, and any
                // other channel, 0 and 1 included, sets Power0.
                if (u_uiChannelNr == 3)
                {
                    f.Power2 = item.NewPower;
                }
                else if (u_uiChannelNr == 2)
                {
                    f.Power1 = item.NewPower;
                }
                else
                {
                    f.Power0 = item.NewPower;
                }
                f.Write(pHybrid, item.RetainerNr);
            }
        }
    }
}
