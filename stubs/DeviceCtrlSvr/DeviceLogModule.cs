// Stands in for the coclass DeviceLogModule of the native device logging library (COM type library
// DeviceLogInterfaceLib; the interface IDeviceLogModule is declared in InterOpLibs). The real module shows the
// logging history dialog of the device log database inside a host window. This one shows, as a child window of
// that host, which database and device the history is for, and follows the host's layout via MoveWindow.
// Only the members the service tool calls (SetLoggingDeviceInfo, CreateUI, MoveWindow) do work; where the real
// module closes its dialog when its last COM reference goes, this one closes it on Dispose (the page's Unloaded).
using System;
using System.Runtime.InteropServices;

namespace DeviceLogInterfaceLib
{
    public class DeviceLogModule : IDeviceLogModule, IDisposable
    {
        private IntPtr m_hwndDlg = IntPtr.Zero;
        private int m_inDeviceTypeID;
        private uint m_uiSerial;
        private sbyte m_boAltConfig;

        public void SetLoggingDeviceInfo(int u_eDeviceTypeID, uint u_uiSerial, sbyte u_boAltConfig)
        {
            m_inDeviceTypeID = u_eDeviceTypeID;
            m_uiSerial = u_uiSerial;
            m_boAltConfig = u_boAltConfig;
        }

        public void CreateUI(_CAMLoggingInformation u_LoggingInfo)
        {
            string strText = string.Format("Logging history of device type {0}, serial number {1}{2}\r\nDatabase: {3}",
                m_inDeviceTypeID, m_uiSerial, m_boAltConfig != 0 ? " (alternative configuration)" : "", u_LoggingInfo.m_bstrDBPath);
            // Embedded styles are child windows of the host; the standalone one is a window of its own.
            uint uiStyle = u_LoggingInfo.m_eStyle == _EHistoryDlgStyle.DlgStyle_Standalone ? WS_OVERLAPPEDWINDOW | WS_VISIBLE : WS_CHILD | WS_VISIBLE;
            m_hwndDlg = CreateWindowEx(0, "STATIC", strText, uiStyle, 0, 0, 600, 400, u_LoggingInfo.m_hwndParent, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            if (m_hwndDlg == IntPtr.Zero)
                throw new COMException("The history window could not be created", Marshal.GetHRForLastWin32Error());
        }

        /// <summary>
        /// Left, top, right and bottom in client coordinates of the host.
        /// </summary>
        public void MoveWindow(int u_inLeft, int u_inTop, int u_inRight, int u_inBottom)
        {
            if (m_hwndDlg != IntPtr.Zero)
                MoveWindow(m_hwndDlg, u_inLeft, u_inTop, u_inRight - u_inLeft, u_inBottom - u_inTop, true);
        }

        public void CollectLoggingInfo(sbyte u_boBITSUpload) { throw new NotSupportedException("CollectLoggingInfo is not part of the DeviceLogModule stand-in"); }

        public void RestoreDB(string u_bstrDBPath, sbyte u_boBITSUpload) { throw new NotSupportedException("RestoreDB is not part of the DeviceLogModule stand-in"); }

        public void GetBITSJobList(out string[] u_pbstrGUID, out string[] u_pbstrTime, out string[] u_pbstrState, out string[] u_pbstrText) { throw new NotSupportedException("GetBITSJobList is not part of the DeviceLogModule stand-in"); }

        public void ResumeBITSJobs() { throw new NotSupportedException("ResumeBITSJobs is not part of the DeviceLogModule stand-in"); }

        public void CancelBITSJobs() { throw new NotSupportedException("CancelBITSJobs is not part of the DeviceLogModule stand-in"); }

        /// <summary>
        /// Closes the dialog; called on the thread that created it.
        /// </summary>
        public void Dispose()
        {
            if (m_hwndDlg != IntPtr.Zero)
                DestroyWindow(m_hwndDlg);
            m_hwndDlg = IntPtr.Zero;
        }

        private const uint WS_CHILD = 0x40000000;
        private const uint WS_VISIBLE = 0x10000000;
        private const uint WS_OVERLAPPEDWINDOW = 0x00CF0000;

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateWindowEx(uint dwExStyle, string lpClassName, string lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        [DllImport("user32.dll")]
        private static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        [DllImport("user32.dll")]
        private static extern bool DestroyWindow(IntPtr hWnd);
    }
}
