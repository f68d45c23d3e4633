/*
 * Dialog for calibrating the laser output power of one channel of a CAM device. On construction it
 * reads the channel's laser power from the device's fixing parameters, keeps the highest value
 * over the focusing points and writes it back as the desired power. Toggling
 * IsPowerCalibrationActive takes the operator through warning and confirmation dialogs, opens or
 * closes the shutter, and runs the AOM calibration curve check with 4095 or 0. OK, Cancel and
 * closing all switch calibration off, and every device call passes the channel number minus one.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using CAMDeviceLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows.Controls;
using TextMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    /// <summary>
    /// Interaction logic for CalibrateOutputPowerDlg.xaml
    /// </summary>
    public partial class CalibrateOutputPowerDlg : ModernDialog, INotifyPropertyChanged
    {
        /// <summary>
        /// 1-based channel. Device calls subtract one, and ReadDataFromDevice maps 3 to the inner
        /// power, 2 to the middle power and any other value to the outer power.
        /// </summary>
        private UInt32 m_uiChannelNr = 1;
        private ICAMDevice m_pCAMDevice = null;
        private DeviceSettingsVM m_DeviceSettingsVM = null;
        private Boolean m_boIsPowerCalibrationActive = false;
        private Int32 m_inLaserPowerDesired = 0;

        /// <summary>
        /// ReadDataFromDevice runs last because it needs both the stored device and
        /// m_DeviceSettingsVM.
        /// </summary>
        public CalibrateOutputPowerDlg(UInt32 u_uiChannelNr, ICAMDevice u_pCAMDevice)
        {
            m_uiChannelNr = u_uiChannelNr;
            m_pCAMDevice = u_pCAMDevice;
            InitializeComponent();
            this.DataContext = this;

            OutputWPFDlg wpfMain = Application.Current.MainWindow as OutputWPFDlg;
            m_DeviceSettingsVM = wpfMain.GetDeviceSettingsVM();
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);

            ReadDataFromDevice();
        }

        /// <summary>
        /// The setter acts only on a real change, so the shutdown sequence runs once even though
        /// three paths switch calibration off; after OK, the later OnClosed call finds the flag
        /// already false and does nothing.
        /// </summary>
        public Boolean IsPowerCalibrationActive
        {
            get { return m_boIsPowerCalibrationActive; }
            set
            {
                if (m_boIsPowerCalibrationActive != value)
                {
                    m_boIsPowerCalibrationActive = value;
                    try
                    {
                        IOutputHead pOutputHead = m_pCAMDevice as IOutputHead;
                        if (m_boIsPowerCalibrationActive)
                        {
                            // Switching on shows a warning, then a custom dialog whose result is
                            // read back. Any result other than yes shows WarningNr_OpenLenseRinse
                            // and puts the field back to false, so the PropertyChanged raised
                            // below carries false and a bound control reverts.
                            ZaldavexTextMgr.ShowWarningDialog(EWarningNr.WarningNr_CloseLenseRinse);

                            ZaldavexTextMgr.ShowCustomDialog(Strings.IDS_AOMSHUTTEROPENTITLE, Strings.IDS_AOMSHUTTEROPEN, 52);
                            if (ZaldavexTextMgr.GetResult() != (int)ZaldavexTextMgr.EDialogResult.DR_YES)
                            {
                                ZaldavexTextMgr.ShowWarningDialog(EWarningNr.WarningNr_OpenLenseRinse);
                                m_boIsPowerCalibrationActive = false;
                            }
                            else
                            {
                                IModulatedLaser pModulatedLaser = m_pCAMDevice as IModulatedLaser;
                                if (pModulatedLaser != null)
                                {
                                    // On confirmation the shutter opens and the AOM curve is
                                    // verified in fast-step mode with 4095 for the zero-based
                                    // channel; the returned step, amplitude and count values are
                                    // not used.
                                    pModulatedLaser.SetShutter(Convert.ToSByte(true));
                                }

                                if (pOutputHead != null)
                                {
                                    UInt32 uiStepsTested = 0;
                                    Double dbMaxAmplitude = 0;
                                    UInt32 uiMaxAmplitudeCount = 0;
                                    pOutputHead.VerifyAOMCalibrationCurve(this.m_uiChannelNr - 1, _EAOMVerifyMode.AOMVerifyMode_FastSteps, 4095, ref uiStepsTested, ref dbMaxAmplitude, ref uiMaxAmplitudeCount);
                                }
                            }
                        }
                        else
                        {
                            // Switching off runs the curve check with 0 first, then closes the
                            // shutter and shows WarningNr_OpenLenseRinse.
                            if (pOutputHead != null)
                            {
                                UInt32 uiStepsTested = 0;
                                Double dbMaxAmplitude = 0;
                                UInt32 uiMaxAmplitudeCount = 0;
                                pOutputHead.VerifyAOMCalibrationCurve(this.m_uiChannelNr - 1, _EAOMVerifyMode.AOMVerifyMode_FastSteps, 0, ref uiStepsTested, ref dbMaxAmplitude, ref uiMaxAmplitudeCount);
                            }

                            IModulatedLaser pModulatedLaser = m_pCAMDevice as IModulatedLaser;
                            if (pModulatedLaser != null)
                            {
                                pModulatedLaser.SetShutter(Convert.ToSByte(false));
                            }

                            ZaldavexTextMgr.ShowWarningDialog(EWarningNr.WarningNr_OpenLenseRinse);
                        }
                        OnPropertyChanged("IsPowerCalibrationActive");
                    }
                    catch (Exception eError)
                    {
                        // On any failure the shutter is closed, whichever direction was requested,
                        // and the error is shown rather than rethrown; PropertyChanged is not
                        // raised on this path.
                        IModulatedLaser pModulatedLaser = m_pCAMDevice as IModulatedLaser;
                        if (pModulatedLaser != null)
                        {
                            pModulatedLaser.SetShutter(Convert.ToSByte(false));
                        }
                        ZaldavexTextMgr.ShowErrorDlg(GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexExceptions.ExceptionToSPAException(eError));
                    }
                }
            }
        }
        /// <summary>
        /// The value is clipped to 0..1000 before comparison, e.g. 1200 stores 1000 and -5 stores
        /// 0. Only a changed value raises PropertyChanged and is written to the device.
        /// </summary>
        public Int32 LaserPowerDesired
        {
            get { return m_inLaserPowerDesired; }
            set
            {
                Int32 inValue = MathUtils.Clip(value, 0, 1000);
                if (m_inLaserPowerDesired != inValue)
                {
                    m_inLaserPowerDesired = inValue;
                    OnPropertyChanged("LaserPowerDesired");
                    OnLaserPowerDesiredChanged();
                }
            }
        }

        /// <summary>
        /// Reads the channel's laser power from each focusing point: 16 points when
        /// RetainerDetectionMode is non-zero, otherwise only point 1. The highest value wins, e.g.
        /// 350.7 and 420.2 give 420 after the Int32 cast. Without an IhybridBase device the start
        /// value -1 remains, and the setter clips it to 0.
        /// </summary>
        private void ReadDataFromDevice()
        {
            IhybridBase pHybridHead = m_pCAMDevice as IhybridBase;
            Double dblaserPower = -1;

            Int32 inFocusingPointNr = (m_DeviceSettingsVM.GetConfiguration.RetainerDetectionMode != 0) ? 16 : 1;

            if (pHybridHead != null)
            {
                for (Int32 inIndex = 1; inIndex <= inFocusingPointNr; ++inIndex)
                {
                    Double dbFocusingPoint = 0;
                    Double dbOuter = 0;
                    Double dbMiddle = 0;
                    Double dbInner = 0;
                    _EBlowUpMode enBlowUpMode = _EBlowUpMode.BlowUpMode_Never;
                    Double dbDiameterFrom = 0;
                    Double dbDiameterTo = 0;
                    _EFocusDifferenceMode enFocusDifferenceMode = _EFocusDifferenceMode.FocusDifferenceMode_None;
                    Double dbFocusDifference = 0;
                    SByte byMixedFlood = 0;
                    SByte byUpperChannel = 0;
                    Double dbLaserPowerOuter = 0;
                    Double dbLaserPowerMiddle = 0;
                    Double dbLaserPowerInner = 0;
                    Double dbLaserPowerOutputBandOuter = 0;
                    Double dbLaserPowerOutputBandMiddle = 0;
                    Double dbLaserPowerOutputBandInner = 0;
                    Double dbLaserPowerRecommendedValue = 0;
                    Double dbLaserPowerDesiredTolerance = 0;
                    SByte bIonBeamOnOuter = 0;
                    SByte bIonBeamOnMiddle = 0;
                    SByte bIonBeamOnInner = 0;
                    SByte bCoaxialChannel = 0;
                    Double dbCoaxOffsetOuterMicrons = 0;
                    Double dbCoaxOffsetInnerMicrons = 0;
                    Int32 inNrOfBlowUpRings = 0;
                    SByte bMixedReempathise = 0;
                    SByte bChannelReempathise = 0;
                    UInt32 uiOutputPowerControlMode = 0;
                    // Only the three laser power outputs are used; every other ref value is read
                    // and discarded.
                    pHybridHead.GetFixingParameters(inIndex, 
                                                    ref dbFocusingPoint, 
                                                    ref dbOuter, 
                                                    ref dbMiddle, 
                                                    ref dbInner, 
                                                    ref enBlowUpMode, 
                                                    ref dbDiameterFrom, 
                                                    ref dbDiameterTo, 
                                                    ref enFocusDifferenceMode, 
                                                    ref dbFocusDifference,
                                                    ref byMixedFlood,
                                                    ref byUpperChannel,
                                                    ref dbLaserPowerOuter, 
                                                    ref dbLaserPowerMiddle,
                                                    ref dbLaserPowerInner,
                                                    ref dbLaserPowerOutputBandOuter,
                                                    ref dbLaserPowerOutputBandMiddle,
                                                    ref dbLaserPowerOutputBandInner,
                                                    ref dbLaserPowerRecommendedValue,
                                                    ref dbLaserPowerDesiredTolerance,
                                                    ref bIonBeamOnOuter, 
                                                    ref bIonBeamOnMiddle,
                                                    ref bIonBeamOnInner, 
                                                    ref bCoaxialChannel,
                                                    ref dbCoaxOffsetOuterMicrons,
                                                    ref dbCoaxOffsetInnerMicrons,
                                                    ref inNrOfBlowUpRings,
                                                    ref bMixedReempathise,
                                                    ref bChannelReempathise,
                                                    ref uiOutputPowerControlMode);

                    Double dbValue = m_uiChannelNr == 3 ? dbLaserPowerInner : m_uiChannelNr == 2 ? dbLaserPowerMiddle : dbLaserPowerOuter;
                    dblaserPower = Math.Max(dblaserPower, dbValue);
                }
            }

            LaserPowerDesired = (Int32)dblaserPower;
            // Called explicitly because the setter writes to the device only on change; if the
            // value read equals the current one, e.g. 0, the device would otherwise not receive
            // it.
            OnLaserPowerDesiredChanged();
        }

        /// <summary>
        /// Pushes LaserPowerDesired to the zero-based channel when the device is an IOutputHead.
        /// Failures are shown as an error dialog and not rethrown, so callers carry on.
        /// </summary>
        private void OnLaserPowerDesiredChanged()
        {
            try
            {
                IOutputHead pOutputHead = m_pCAMDevice as IOutputHead;
                if (pOutputHead != null)
                {
                    pOutputHead.SetLaserPowerDesired(m_uiChannelNr - 1, LaserPowerDesired);
                }
            }
            catch (Exception e)
            {
                ZaldavexTextMgr.ShowErrorDlg(GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexExceptions.ExceptionToSPAException(e));
            }
        }

        #region Events
        /// <summary>
        /// Steps the LaserPowerDesired_Float control up by one, held at its Max; the down handler
        /// below holds at its Min.
        /// </summary>
        private void Button_ClickUp(object sender, RoutedEventArgs e)
        {
            LaserPowerDesired_Float.Value = Math.Min(LaserPowerDesired_Float.Value + 1, LaserPowerDesired_Float.Max);
        }
        private void Button_ClickDown(object sender, RoutedEventArgs e)
        {
            LaserPowerDesired_Float.Value = Math.Max(LaserPowerDesired_Float.Value - 1, LaserPowerDesired_Float.Min);
        }
        /// <summary>
        /// Calibration is switched off before DialogResult is set, so the shutdown dialogs and
        /// device calls finish while the dialog is still open.
        /// </summary>
        private void OnOK(object sender, RoutedEventArgs e)
        {
            this.IsPowerCalibrationActive = false;
            this.DialogResult = true;
        }
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.IsPowerCalibrationActive = false;
            this.DialogResult = false;
        }
        /// <summary>
        /// Covers closing by other means, such as the window's close button; after OK or Cancel the
        /// flag is already false and the setter does nothing.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            this.IsPowerCalibrationActive = false;
            base.OnClosed(e);
        }
        #endregion

        #region INotifyPropertyChanged------------------------------------
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the handler from turning null between the check and the call if
            // a subscriber detaches.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Compiled only when DEBUG is defined; unless ThrowOnInvalidPropertyName is true, the
        /// message is built and not used.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, 
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        protected virtual Boolean ThrowOnInvalidPropertyName { get; private set; }
        #endregion
    }
}
