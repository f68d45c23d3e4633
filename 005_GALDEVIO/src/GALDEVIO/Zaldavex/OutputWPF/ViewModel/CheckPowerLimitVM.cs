/*
 * Wizard page view model for the power limit check. PowerLimit is read and written directly on the
 * wizard view model. A start command passes auto power limit parameters to the wizard. On opening,
 * the page reads the power limit test pattern data and restores the rectangle saved at the last
 * close; on closing, it saves that rectangle again. Spacing is held only in this view model and
 * starts at 1.0.
 */
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using CAMDeviceLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public class CheckPowerLimitVM : AutoDepthCalibPageBaseVM
    {
        private RelayCommand<SimpleAutoPowerLimitParams> m_AutoPowerLimitStartCommand;
        /// <summary>
        /// -1 marks that no rectangle has been saved yet; PageClosed fills these fields.
        /// </summary>
        private double m_dbTestPatternStartX = -1;
        private double m_dbTestPatternStartY = -1;
        private double m_dbTestPatternWidth = -1;
        private double m_dbTestPatternHeight = -1;
        private double m_dbSpacing = 1.0;

        public CheckPowerLimitVM(AutoDepthCalibrationVM u_AutoDepthCalibrationVM, DeviceVM u_DeviceVM, ICAMDevice u_pCAMDevice)
            : base(u_AutoDepthCalibrationVM, u_DeviceVM, u_pCAMDevice)
        {
            m_ePageNr = EAutoDepthCalibPage.AutoDepthCalibPage_CheckPowerLimit;
        }

        public double PowerLimit
        {
            get
            {
                return m_AutoDepthCalibrationVM.PowerLimit;
            }
            set
            {
                // The value is stored on the wizard view model, not here; the notification is
                // raised only when the new value differs from the stored one.
                if (m_AutoDepthCalibrationVM.PowerLimit != value)
                {
                    m_AutoDepthCalibrationVM.PowerLimit = value;
                    OnPropertyChanged("PowerLimit");
                }
            }
        }

        public double Spacing
        {
            get
            {
                return m_dbSpacing;
            }
            set
            {
                if (m_dbSpacing != value)
                {
                    m_dbSpacing = value;
                    OnPropertyChanged("Spacing");
                }
            }
        }

        /// <summary>
        /// Created on first access; the view provides the SimpleAutoPowerLimitParams as the command
        /// parameter, and they go straight to the wizard.
        /// </summary>
        public ICommand AutoPowerLimitStartCommand
        {
            get
            {
                if (m_AutoPowerLimitStartCommand == null)
                {
                    m_AutoPowerLimitStartCommand = new RelayCommand<SimpleAutoPowerLimitParams>(AutoPowerLimitStart);
                }

                return m_AutoPowerLimitStartCommand;
            }
        }

        private void AutoPowerLimitStart(SimpleAutoPowerLimitParams u_Params)
        {
            m_AutoDepthCalibrationVM.AutoPowerLimitStart(u_Params);
        }
        /// <summary>
        /// Has no body, so calling it changes nothing on this page.
        /// </summary>
        public void Init()
        {
        }

        #region abstract page properties

        public override string DisplayName
        {
            get
            {
                return Strings.AutoDepthCalibWizard_PowerLimitCheck;
            }
        }

        public override string DisplayNameUpper
        {
            get
            {
                return Strings.AutoDepthCalibWizard_PowerLimitCheck.ToUpper();
            }
        }

        /// <summary>
        /// Reports busy while a machine action is active on the device view model, which disables
        /// moving to this page.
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
                // Device data is read first, so a saved rectangle written afterwards takes
                // precedence.
                GetDeviceVM.ReadAutoPowerLimitTestPatternData();
                // Example: after closing with the start at 5,5 and a 20 by 10 pattern, reopening
                // writes 5, 5, 20 and 10 back; any value still at -1 skips this branch.
                if ((m_dbTestPatternStartX != -1) && (m_dbTestPatternStartY != -1) && (m_dbTestPatternWidth != -1) && (m_dbTestPatternHeight != -1))
                {
                    GetDeviceVM.TestPatternStartX = m_dbTestPatternStartX;
                    GetDeviceVM.TestPatternStartY = m_dbTestPatternStartY;
                    GetDeviceVM.TestPatternWidth = m_dbTestPatternWidth;
                    GetDeviceVM.TestPatternHeight = m_dbTestPatternHeight;
                }
                else
                {
                    // Only the start is reset; width and height stay as the device view model
                    // holds them.
                    GetDeviceVM.TestPatternStartX = 0.0;
                    GetDeviceVM.TestPatternStartY = 0.0;
                }
            }
            catch (Exception e)
            {
                // Errors are shown in a dialog and do not leave the IsCurrentPage setter.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e));
            }
        }
        /// <summary>
        /// Only saves the rectangle; unlike the calibration page, no callback needs removing.
        /// </summary>
        public override void PageClosed()
        {
            try
            {
                m_dbTestPatternStartX = GetDeviceVM.TestPatternStartX;
                m_dbTestPatternStartY = GetDeviceVM.TestPatternStartY;
                m_dbTestPatternWidth = GetDeviceVM.TestPatternWidth;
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
        /// Forwards to the base, which releases the command and the device references.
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
