/*
 * Wizard page view model for calibrating with a test pattern. Its commands pass engraving and
 * measuring parameters on to the wizard view model. It also computes the smallest allowed drum
 * start X from the device's head geometry. On opening, it reads the test pattern data, recomputes
 * that minimum, registers a callback that recomputes it when the manual X zero position changes,
 * and restores the pattern rectangle saved at the last close. On closing, it removes the callback
 * and saves that rectangle in its own fields.
 */
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using CAMDeviceLib;
using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public class CalibrateTestPatternVM : AutoDepthCalibPageBaseVM
    {
        bool m_boSurfaceCompensation;

        RelayCommand<CalibrationEngravingParams> m_EngraveTestPatternStartCommand;
        RelayCommand<CalibrationMeasuringParams> m_MeasureTestPatternStartCommand;

        /// <summary>
        /// The test pattern rectangle saved by PageClosed; -1 means nothing has been saved yet, so
        /// the first opening resets the start to 0,0 instead.
        /// </summary>
        double m_dbTestPatternStartX = -1;
        double m_dbTestPatternStartY = -1;
        double m_dbTestPatternWidth = -1;
        double m_dbTestPatternHeight = -1;

        public CalibrateTestPatternVM(AutoDepthCalibrationVM u_AutoDepthCalibrationVM, DeviceVM u_DeviceVM, ICAMDevice u_pCAMDevice)
            : base(u_AutoDepthCalibrationVM, u_DeviceVM, u_pCAMDevice)
        {
            m_ePageNr = EAutoDepthCalibPage.AutoDepthCalibPage_Calibrate;
        }

        /// <summary>
        /// Written only by CheckForStartXMin, which raises the change notification itself because
        /// this auto-property does not.
        /// </summary>
        public double DrumStartXMin { get; set; }

        public bool SurfaceCompensation 
        {
            get
            { 
                return m_boSurfaceCompensation;
            }
            set
            {
                if (m_boSurfaceCompensation != value)
                {
                    m_boSurfaceCompensation = value;
                    OnPropertyChanged("SurfaceCompensation");
                }
            }
        }

        /// <summary>
        /// Created on first access and reused afterwards; the view supplies the
        /// CalibrationEngravingParams as the command parameter.
        /// </summary>
        public ICommand EngraveTestPatternStartCommand
        {
            get
            {
                if (m_EngraveTestPatternStartCommand == null)
                {
                    m_EngraveTestPatternStartCommand = new RelayCommand<CalibrationEngravingParams>(EngraveTestPattern);
                }

                return m_EngraveTestPatternStartCommand;
            }
        }

        private void EngraveTestPattern(CalibrationEngravingParams u_Params)
        {
            m_AutoDepthCalibrationVM.EngraveTestPattern(u_Params);
        }


        /// <summary>
        /// Same lazy creation as the engraving command; the measuring parameters come from the view
        /// and go straight to the wizard.
        /// </summary>
        public ICommand MeasureTestPatternStartCommand
        {
            get
            {
                if (m_MeasureTestPatternStartCommand == null)
                {
                    m_MeasureTestPatternStartCommand = new RelayCommand<CalibrationMeasuringParams>(MeasureTestPattern);
                }

                return m_MeasureTestPatternStartCommand;
            }
        }

        private void MeasureTestPattern(CalibrationMeasuringParams u_Params)
        {
            m_AutoDepthCalibrationVM.MeasureTestPattern(u_Params);
        }

        /// <summary>
        /// Runs the same start X minimum computation that PageOpened and the zero position callback
        /// also trigger.
        /// </summary>
        public void Init()
        {
            CheckForStartXMin();           
        }

        /// <summary>
        /// The smallest allowed start X is the larger of the device view model's limit and the
        /// crash sensor distance minus the variable retainer size. Example: a limit of 5 with a
        /// crash sensor distance of 40 and a retainer size of 30 gives Max(5, 10) = 10. If the
        /// device is not an IhybridBase, both values stay 0, the second term is 0, and the result
        /// is at least 0.
        /// </summary>
        public void CheckForStartXMin()
        {
            double l_dbCrashSensorDist = 0.0;
            double l_dbVariableRetainerSize = 0.0;
            if (m_pCAMDevice != null)
            {
                IhybridBase l_pDevice = m_pCAMDevice as IhybridBase;
                if (l_pDevice != null)
                {
                    double l_dbLeftRoller = 0.0;
                    double l_dbRightRoller = 0.0;
                    double l_dbBeamToRetainerRefPos = 0.0;
                    double l_dbLeftHeadWidth = 0.0;
                    double l_dbRightHeadWidth = 0.0;
                    // Of the six values read for the original head size, only the crash sensor
                    // distance is used below.
                    l_pDevice.GetHeadDistances(ref l_dbLeftRoller, ref l_dbRightRoller, ref l_dbCrashSensorDist, ref l_dbBeamToRetainerRefPos, ref l_dbLeftHeadWidth, ref l_dbRightHeadWidth, _EHeadSize.HeadSize_Original);
                    double l_dbRightVariableRetainerSize = 0.0;
                    // Only the first value enters the calculation; the second, named for the right
                    // side, is read and then ignored.
                    l_pDevice.GetVariableRetainerSize(ref l_dbVariableRetainerSize, ref l_dbRightVariableRetainerSize);
                }
            }
            // The difference can be negative. For example, a crash distance of 10 and a retainer
            // size of 30 give -20, so the device view model's limit is used.
            DrumStartXMin = Math.Max(m_DeviceVM.DrumStartXMin, l_dbCrashSensorDist - l_dbVariableRetainerSize);
            OnPropertyChanged("DrumStartXMin");
        }

        #region abstract page properties

        public override string DisplayName
        {
            get
            {
                return Strings.AutoDepthCalibWizard_Calibrate;
            }
        }

        public override string DisplayNameUpper
        {
            get
            {
                return Strings.AutoDepthCalibWizard_Calibrate.ToUpper();
            }
        }

        /// <summary>
        /// Busy while the device view model reports an active machine action, which also disables
        /// the move-to command.
        /// </summary>
        public override bool IsBusy
        {
            get
            {
                return m_DeviceVM.MachineActionActive;
            }
        }

        internal override bool IsValid()
        {
            return true;
        }
        public override void PageOpened()
        {
            try
            {
                // Device data is read first, so any saved rectangle applied below is written last
                // and takes precedence.
                GetDeviceVM.ReadAutoDepthCalibrationTestPatternData();
                CheckForStartXMin();
                // This callback stays registered until PageClosed replaces it with null.
                m_DeviceVM.SetManXZeroPosChangedCB(CheckForStartXMin);
                // The saved rectangle is restored only if none of the four values is still exactly
                // -1.
                if ((m_dbTestPatternStartX != -1) && (m_dbTestPatternStartY != -1) && (m_dbTestPatternWidth != -1) && (m_dbTestPatternHeight != -1))
                {
                    GetDeviceVM.TestPatternStartX = m_dbTestPatternStartX;
                    GetDeviceVM.TestPatternStartY = m_dbTestPatternStartY;
                    GetDeviceVM.TestPatternWidth = m_dbTestPatternWidth;
                    GetDeviceVM.TestPatternHeight = m_dbTestPatternHeight;
                }
                else
                {
                    // Without a saved rectangle, only the start moves to 0,0; width and height
                    // keep whatever the device view model already holds.
                    GetDeviceVM.TestPatternStartX = 0.0;
                    GetDeviceVM.TestPatternStartY = 0.0;
                }
            }
            catch (Exception e)
            {
                // Failures are shown in an error dialog instead of propagating out of the
                // IsCurrentPage setter.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e));
            }
        }
        public override void PageClosed()
        {
            try
            {
                // The callback is removed first, so the minimum is no longer recalculated while
                // the page is not current.
                m_DeviceVM.SetManXZeroPosChangedCB(null);
                // The rectangle lives on the device view model, so the page keeps its own copy
                // here to write back on the next PageOpened.
                m_dbTestPatternStartX = GetDeviceVM.TestPatternStartX;
                m_dbTestPatternStartY = GetDeviceVM.TestPatternStartY;
                m_dbTestPatternWidth =  GetDeviceVM.TestPatternWidth;
                m_dbTestPatternHeight = GetDeviceVM.TestPatternHeight;
            }
            catch (Exception e)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e));
            }
        }

        #endregion

        #region generated code
        /// <summary>
        /// Only forwards to the base, which clears the command and device references.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
        }

        protected override void DisposeUnmanagedResources()
        {
            base.DisposeUnmanagedResources();
        }
        #endregion
    }
}
