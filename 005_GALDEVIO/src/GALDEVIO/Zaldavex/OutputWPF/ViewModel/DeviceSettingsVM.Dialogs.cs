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
            uint uiChannelNr = (uint)SelfCalibChannelNr;
            switch (u_strDialog)
            {
                case "AxisRamp":
                    if (new CAxisRampDialog().ShowDialog() == true)
                    {
                        WriteAxisParameters();
                    }
                    break;
                case "AxisProtocol":
                    new CAxisProtocolDialog().ShowDialog();
                    break;
                case "FocusSensor":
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
                    new CalibrateBlowUpSensorDialog().ShowDialog();
                    break;
                case "DrumClampingBar":
                    new CalibrateDrumClampingBarDialog().ShowDialog();
                    break;
                case "TailstockForceSensor":
                    new CalibrateTailstockForceSensorDialog().ShowDialog();
                    break;
                case "OutputPower":
                    new CalibrateOutputPowerDlg(uiChannelNr, m_pCAMDevice).ShowDialog();
                    ReadLaserPowerParameters();
                    break;
                case "PowerToRetainer":
                    new PowerToRetainerDlg(uiChannelNr, m_pCAMDevice).ShowDialog();
                    ReadRetainerSettingsFromDevice(true, true);
                    break;
                case "RotationDriveStopTest":
                    new RotationDriveStopTestDlg().Show();
                    break;
                case "FocusWizardDigital":
                    m_boFocusWizardDigitalConfirmed = false;
                    new FocusWizardDigitalDialog(this, GetConfiguration.AxisZ_Type != 0).ShowDialog();
                    break;
                case "LENFocusAdjustment":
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
            int inRetainerNr = (m_ArrangerVM != null && m_ArrangerVM.CurrentRetainerNr > 0) ? m_ArrangerVM.CurrentRetainerNr : 1;
            CAMDeviceLib._EFocusDifferenceListMode eMode;
            uint uiSizeResX, uiSizeCircum;
            double[] adbResX, adbFocusResX, adbCircum, adbFocusCircum;
            pHybrid.GetFixingFocusDiffListEx(inRetainerNr, out eMode, out uiSizeResX, out adbResX, out adbFocusResX, out uiSizeCircum, out adbCircum, out adbFocusCircum);
            double dbOffset = 0;
            pHybrid.GetFocusDifference(inRetainerNr, ref dbOffset);
            sbyte boGalvano;
            pHybrid.GetEnableDifferentFocusDifferenceForGalvano(out boGalvano);
            double dbSpindleAscentZ = GetAxisParameters.AxisZ_SpindleAscentSteps != 0 ? 1.0 / GetAxisParameters.AxisZ_SpindleAscentSteps : 0;

            FocusDifferenceListDialog dlg = new FocusDifferenceListDialog(IsServiceAccess, boGalvano != 0, (int)eMode,
                adbResX ?? new double[0], adbCircum ?? new double[0], adbFocusResX ?? new double[0], adbFocusCircum ?? new double[0], dbOffset, dbSpindleAscentZ);
            if (dlg.ShowDialog() == true)
            {
                double[] adbNewResX = { dlg.FocusDiffList_Res1, dlg.FocusDiffList_Res2, dlg.FocusDiffList_Res3, dlg.FocusDiffList_Res4, dlg.FocusDiffList_Res5 };
                double[] adbNewFocusResX = { dlg.FocusDiffList_FocusDifference1, dlg.FocusDiffList_FocusDifference2, dlg.FocusDiffList_FocusDifference3,
                                             dlg.FocusDiffList_FocusDifference4, dlg.FocusDiffList_FocusDifference5 };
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
                ReadRetainerSettingsFromDevice(true, true);
            }
        }
    }
}
