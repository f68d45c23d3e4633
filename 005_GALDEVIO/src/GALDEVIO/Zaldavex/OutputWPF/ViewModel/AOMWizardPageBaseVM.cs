using System;
using System.Collections.ObjectModel;
using CAMDeviceLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Base of the pages of the AOM calibration wizard (pattern of AutoDepthCalibPageBaseVM). Each
    /// page sets m_ePageNr in its constructor; the channel is 1-based.
    /// </summary>
    public abstract class AOMWizardPageBaseVM : ViewModelBase
    {
        #region variables
        protected EAOMPage m_ePageNr = EAOMPage.AOMPage_None;
        protected uint m_uiChannelNr;
        protected DeviceSettingsVM m_DeviceSettingsVM;
        protected ICAMDevice m_pCAMDevice;
        /// <summary>Curves shown in the page's graph.</summary>
        protected ObservableCollection<ChartRequestInfo> m_SensorGraphData;

        private bool m_boIsCurrentPage;
        #endregion

        #region ctor
        protected AOMWizardPageBaseVM(uint u_uiChannelNr, DeviceSettingsVM u_DeviceSettingsVM, ICAMDevice u_pCAMDevice)
        {
            m_uiChannelNr = u_uiChannelNr;
            m_DeviceSettingsVM = u_DeviceSettingsVM;
            m_pCAMDevice = u_pCAMDevice;
        }
        #endregion

        #region abstract properties
        public abstract string DisplayName { get; }

        public abstract string DisplayNameUpper { get; }

        public abstract bool IsBusy { get; }

        internal abstract bool IsValid();
        #endregion

        #region public functions
        public EAOMPage Page
        {
            get { return m_ePageNr; }
        }

        public uint ChannelNr
        {
            get { return m_uiChannelNr; }
        }

        /// <summary>
        /// PageOpened or PageClosed run only when the value changes.
        /// </summary>
        public bool IsCurrentPage
        {
            get { return m_boIsCurrentPage; }
            set
            {
                if (value == m_boIsCurrentPage)
                {
                    return;
                }
                m_boIsCurrentPage = value;
                if (m_boIsCurrentPage)
                {
                    PageOpened();
                }
                else
                {
                    PageClosed(false);
                }
                OnPropertyChanged("IsCurrentPage");
            }
        }

        public virtual void PageOpened()
        {
        }

        /// <summary>
        /// u_boFromDispose: the page closes because the wizard is disposed (no questions then).
        /// </summary>
        public virtual void PageClosed(bool u_boFromDispose)
        {
        }

        public virtual void SetChannelNr(uint u_uiChannelNr)
        {
            m_uiChannelNr = u_uiChannelNr;
        }

        public int GetPageIndex()
        {
            return (int)m_ePageNr;
        }
        #endregion

        #region protected functions
        /// <summary>
        /// Closes the laser shutter after a measurement (modulated lasers only).
        /// </summary>
        protected virtual void CloseShutter()
        {
            if (m_pCAMDevice is IModulatedLaser)
            {
                ((IModulatedLaser)m_pCAMDevice).SetShutter(Convert.ToSByte(false));
            }
        }

        protected override void DisposeManagedResources()
        {
            if (m_boIsCurrentPage)
            {
                PageClosed(true);
            }
            m_DeviceSettingsVM = null;
        }

        protected override void DisposeUnmanagedResources()
        {
            m_pCAMDevice = null;
        }
        #endregion
    }
}
