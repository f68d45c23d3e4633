/*
 * Hosts a device log history dialog inside a page. It creates a log module, points it at a log
 * database and places the module's window over the HistoryDlgHost border. The module is created on
 * Loaded once a window handle exists, and it is moved whenever the border changes size. On
 * Unloaded it is released or disposed, so leaving the page and coming back builds a new one.
 * Errors while creating or moving the dialog are shown in an error dialog instead of being thrown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Microsoft.Win32;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace LORVEVIK.CAMServiceToolWPF.Views {
    /// <summary>
    /// Interaktionslogik für LoggingHistory.xaml
    /// </summary>
    public partial class LoggingHistory : Page {
        /// <summary>
        /// Null while no dialog exists; Loaded creates a module only when this is null, and
        /// Unloaded sets it back to null.
        /// </summary>
        private DeviceLogInterfaceLib.IDeviceLogModule m_pLogModule = null;

        public LoggingHistory() {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the finalizer thread and releases a COM module that is still held if Unloaded
        /// never ran.
        /// </summary>
        ~LoggingHistory() {
            if (m_pLogModule != null && System.Runtime.InteropServices.Marshal.IsComObject(m_pLogModule)) {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_pLogModule);
            }
            m_pLogModule = null;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            try {
                if (DesignerProperties.GetIsInDesignMode(this)) {
                    return;
                }
                System.Windows.Interop.HwndSource pSource = PresentationSource.FromVisual(HistoryDlgHost) as System.Windows.Interop.HwndSource;
                // Without an HwndSource there is no parent handle to give CreateUI, so nothing is
                // created yet.
                if (pSource != null && m_pLogModule == null) {
                    m_pLogModule = new DeviceLogInterfaceLib.DeviceLogModule();
                    string strDBPath = "";
                    // The database path comes from the DBString value under this registry key, and
                    // is empty when the key exists but the value is missing. When the key itself
                    // is missing, the path defaults to CAMLog.db in a bestIMAGE folder under the
                    // common application data folder.
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\CAMLoggingService.exe");
                    if (key != null) {
                        object oValue = key.GetValue("DBString");
                        strDBPath = oValue == null ? "" : oValue as string;
                    }
                    else {
                        strDBPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "bestIMAGE", "CAMLog.db");
                    }
                    DeviceLogInterfaceLib._CAMLoggingInformation sCAMLogInfo;
                    sCAMLogInfo.m_eStyle = DeviceLogInterfaceLib._EHistoryDlgStyle.DlgStyle_EmbeddedWPF;
                    sCAMLogInfo.m_bstrDBPath = strDBPath;
                    sCAMLogInfo.m_hwndParent = pSource.Handle;
                    if (Application.Current != null && Application.Current.MainWindow != null) {
                        // The cast throws for any DataContext type other than CAMServiceToolVM,
                        // and the catch below turns that into an error dialog.
                        CAMServiceToolVM pVM = (CAMServiceToolVM)Application.Current.MainWindow.DataContext;
                        if (pVM != null) {
                            m_pLogModule.SetLoggingDeviceInfo((int)pVM.GetDeviceTypeID(), pVM.GetDeviceTypeSerialNumber(), pVM.IsVariLEXUV());
                        }
                    }
                    // Device info is set before CreateUI, and the new window is positioned right
                    // after it is created.
                    m_pLogModule.CreateUI(sCAMLogInfo);
                    MoveHistoryDlg();
                }
            }
            catch (Exception ex) {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e) {
            if (DesignerProperties.GetIsInDesignMode(this)) {
                return;
            }
            if (m_pLogModule != null && System.Runtime.InteropServices.Marshal.IsComObject(m_pLogModule)) {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_pLogModule);
            }
            // A module that is no COM object (the stand-in) closes its dialog here, on the UI
            // thread that created it.
            else if (m_pLogModule is IDisposable) {
                ((IDisposable)m_pLogModule).Dispose();
            }
            m_pLogModule = null;
        }

        private void HistoryDlgHost_SizeChanged(object sender, SizeChangedEventArgs e) {
            try {
                // Size changes that arrive before a module exists are ignored.
                if (m_pLogModule != null && sender as Border == HistoryDlgHost) { //wichtiger Entscheider wann etwas tatsächlich gesetzt wird
                    MoveHistoryDlg();
                }
            }
            catch (Exception ex) {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        void MoveHistoryDlg() {
            // Converts the host's top-left corner into main window coordinates, and MoveWindow
            // receives left, top, right and bottom rather than a size. For example, a host at
            // (-20, 100) sized 400 by 300 is shifted by 50 to X = 30, giving (30, 100, 430, 400).
            System.Windows.Point position = HistoryDlgHost.TransformToAncestor(Application.Current.MainWindow).Transform(new System.Windows.Point(0, 0));
            System.Windows.Rect rWindow = new System.Windows.Rect(position.X < 0 ? position.X + 50 : position.X, position.Y, HistoryDlgHost.ActualWidth, HistoryDlgHost.ActualHeight);
            m_pLogModule.MoveWindow((int)rWindow.Left, (int)rWindow.Top, (int)rWindow.Right, (int)rWindow.Bottom);
        }
    }
}
