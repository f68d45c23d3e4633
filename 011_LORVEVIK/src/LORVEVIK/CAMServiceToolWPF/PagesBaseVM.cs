/*
 * Base view model shared by the service tool pages: it keeps the device control and the tool view
 * model handed in at construction, raises a change event from each setter only when the value
 * actually changes, and ties GetSetAllowed to the tool's ServiceAccess. Update, OnClosing,
 * OnClosed and UpdateServiceAccess are virtual hooks; the first three do nothing here.
 */
namespace LORVEVIK.CAMServiceToolWPF
{
    public abstract class PagesBaseVM : GALDEVIO.Zaldavex.BasicCLRLib.ViewModelBase
    {
        protected DeviceCtrlSvrLib.CAMDeviceControl m_pCAMDeviceCtrl;
        protected CAMServiceToolVM m_ServiceToolVM;

        protected bool m_boIsEmulation;
        protected bool m_boSuccessful;
        protected bool m_boUpdateTimerActivated;
        protected bool m_boGetSetAllowed = true;

        /// <summary>
        /// Reads ServiceAccess at once, so u_ServiceToolVM must not be null. The ref only passes
        /// the caller's variables; the fields keep the objects as they were at this call. Setting
        /// GetSetAllowed here runs any page override before the page's own constructor body.
        /// </summary>
        public PagesBaseVM(ref DeviceCtrlSvrLib.CAMDeviceControl u_pCAMDeviceCtrl, ref CAMServiceToolVM u_ServiceToolVM, bool u_boIsEmulation)
        {
            m_pCAMDeviceCtrl = u_pCAMDeviceCtrl;
            m_ServiceToolVM = u_ServiceToolVM;
            IsEmulation = u_boIsEmulation;

            GetSetAllowed = m_ServiceToolVM.ServiceAccess;
        }

        #region Properties
        public bool IsEmulation
        {
            get { return m_boIsEmulation; }
            set
            {
                if (m_boIsEmulation != value)
                {
                    m_boIsEmulation = value;
                    OnPropertyChanged("IsEmulation");
                }
            }
        }

        public bool Successful
        {
            get { return m_boSuccessful; }
            set
            {
                if (m_boSuccessful != value)
                {
                    m_boSuccessful = value;
                    OnPropertyChanged("Successful");
                }
            }
        }

        /// <summary>
        /// Virtual so pages can add their own rules for access. It is never true without the tool's
        /// service access, whatever a page sets when its command or poll is done.
        /// </summary>
        public virtual bool GetSetAllowed
        {
            get { return m_boGetSetAllowed; }
            set
            {
                // With value true and ServiceAccess false, false is stored, and the event fires
                // only if that differs from the old state.
                value = value && m_ServiceToolVM.ServiceAccess;
                if (m_boGetSetAllowed != value)
                {
                    m_boGetSetAllowed = value;
                    OnPropertyChanged("GetSetAllowed");
                }
            }
        }

        public bool TimerActivated
        {
            get { return m_boUpdateTimerActivated; }
            set
            {
                if (m_boUpdateTimerActivated != value)
                {
                    m_boUpdateTimerActivated = value;
                    OnPropertyChanged("TimerActivated");
                }
            }
        }
        #endregion

        public virtual void Update(ref byte[] u_deviceStatusBits)
        {

        }

        public virtual void OnClosing()
        {
        }

        public virtual void OnClosed()
        {

        }

        /// <summary>
        /// Re-applies the tool's access; when access is granted this sets true even if a page had
        /// set false.
        /// </summary>
        public virtual void UpdateServiceAccess()
        {
            GetSetAllowed = m_ServiceToolVM.ServiceAccess;
        }

        protected override void DisposeManagedResources() { }

        protected override void DisposeUnmanagedResources() { }
    }
}
