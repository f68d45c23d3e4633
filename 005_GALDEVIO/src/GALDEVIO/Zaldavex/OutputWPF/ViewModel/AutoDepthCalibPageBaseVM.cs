/*
 * Abstract base view model for one page of the auto depth calibration wizard. Each page holds the
 * wizard view model, the device view model and the CAM device. It identifies itself by a page enum
 * whose integer value is the index it passes to the wizard. A move-to command asks the wizard to
 * switch to this page and is enabled only when the wizard allows that and the page is not busy.
 * Setting IsCurrentPage calls the PageOpened or PageClosed hooks, which subclasses override to
 * load and keep their data.
 */
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using CAMDeviceLib;
using CAMInterOpLib;
using _EGUIMode = CAMInterOpLib._EGUIMode;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public abstract class AutoDepthCalibPageBaseVM : ViewModelBase
    {
        #region variables

        /// <summary>
        /// Position of the page in the wizard sequence; it starts as Middle and raises a
        /// notification only when it changes.
        /// </summary>
        private EPageSequenceType m_PageSequence = EPageSequenceType.Middle;
        /// <summary>
        /// Each subclass constructor assigns this; its integer value is the page index used by the
        /// move-to command.
        /// </summary>
        protected EAutoDepthCalibPage m_ePageNr = EAutoDepthCalibPage.AutoDepthCalibPage_None;
        private bool m_boIsCurrentPage;
        private RelayCommand m_moveToCommand;

        protected DeviceVM m_DeviceVM;
        protected ICAMDevice m_pCAMDevice;

        protected AutoDepthCalibrationVM m_AutoDepthCalibrationVM;

        

        #endregion

        #region abstract properties

        public abstract string DisplayName { get; }

        public abstract string DisplayNameUpper { get; }

        public abstract bool IsBusy { get; }

        #endregion

        #region ctor

        protected AutoDepthCalibPageBaseVM(AutoDepthCalibrationVM u_AutoDepthCalibrationVM, DeviceVM u_DeviceVM, ICAMDevice u_pCAMDevice)
        {
            m_AutoDepthCalibrationVM = u_AutoDepthCalibrationVM;
            m_DeviceVM = u_DeviceVM;
            m_pCAMDevice = u_pCAMDevice;

            // Both lambdas call GetPageIndex when they run, not now, so they see the page number a
            // subclass constructor assigns after this base constructor returns.
            m_moveToCommand = new RelayCommand(() => m_AutoDepthCalibrationVM.MoveToPage(GetPageIndex()),() => CanMoveToPage);
        }

        #endregion

        #region public functions
        public DeviceVM GetDeviceVM
        {
            get 
            {
                return m_DeviceVM;
            }
        }
        public bool IsServiceAccess
        {
            get
            {
                // Reports false once the device view model reference has been cleared, as
                // DisposeManagedResources does.
                if (m_DeviceVM != null)
                {
                    return m_DeviceVM.IsServiceAccess;
                }
                return false;
            }
        }
        public bool IsSmartGUI
        {
            get
            {
                return m_DeviceVM.GUIMode == _EGUIMode.GUIMode_smart;
            }
        }
        public bool IsNotSmartGUI
        {
            get
            {
                return !IsSmartGUI;
            }
        }

        public bool IsCurrentPage
        {
            get
            {
                return m_boIsCurrentPage;
            }
            set
            {
                // Assigning the current value again is ignored, so PageOpened and PageClosed run
                // only on a real change.
                if(value == m_boIsCurrentPage)
                {
                    return;
                }

                m_boIsCurrentPage = value;

                // The hooks run before the change notification, so bindings reacting to
                // IsCurrentPage see the page after it has loaded or stored its data.
                if (m_boIsCurrentPage)
                {
                    PageOpened();
                }
                else
                {
                    PageClosed();
                }

                OnPropertyChanged("IsCurrentPage");
            }
        }

        public EPageSequenceType PageSequence
        {
            get
            {
                return m_PageSequence;
            }
            set
            {
                if(value == m_PageSequence)
                {
                    return;
                }
                m_PageSequence = value;
                OnPropertyChanged("PageSequence");
            }
        }

        public EAutoDepthCalibPage Page
        {
            get
            {
                return m_ePageNr;
            }
        }

        public bool CanMoveToPage
        {
            get
            {
                // True only when the wizard exists, the wizard accepts this page index and the
                // page reports it is not busy.
                return (m_AutoDepthCalibrationVM !=null) && (m_AutoDepthCalibrationVM.CanMoveToPage(GetPageIndex()) && !IsBusy);
            }
        }

        /// <summary>
        /// CanMoveToPage has no backing field, so this must be called when the wizard state or
        /// IsBusy changes, or bindings keep the old value.
        /// </summary>
        public void PropertyForCanMoveToPageChanged()
        {
            OnPropertyChanged("CanMoveToPage");
        }

        internal abstract bool IsValid();

        public virtual void PageOpened()
        {
        }
        public virtual void PageClosed()
        {
        }

        public ICommand MoveToCommand
        {
            get
            {
                return m_moveToCommand;
            }
        }

        /// <summary>
        /// A plain cast of the page enum, which is the number the wizard receives in MoveToPage and
        /// CanMoveToPage.
        /// </summary>
        public int GetPageIndex()
        {
            return (int)m_ePageNr;
        }
        #endregion

        #region protected function
        /// <summary>
        /// Drops the command and notifies bindings of the change, then clears the device
        /// references; the wizard view model reference is left in place.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            m_moveToCommand = null;
            OnPropertyChanged("MoveToCommand");
            m_DeviceVM = null;
            m_pCAMDevice = null;
        }

        protected override void DisposeUnmanagedResources()
        {
            
        }
        #endregion
    }
}
