/*
 * Code-behind for the main window. It creates the settings view model for a fixed mosquitto.conf
 * path and sets it as the DataContext. It asks the view model whether closing may go ahead, then
 * disposes it once the window has closed. Any exception in the close handlers is shown in an error
 * dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.IoTServiceSettingsWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.IoTServiceSettingsWPF
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ModernWindow
    {
        private IoTServiceSettingsVM m_IoTServiceSettingsVM = null;

        public MainWindow()
        {
            // The view model reads the file in its constructor, so a missing file already shows in
            // StatusText before the window appears.
            m_IoTServiceSettingsVM = new IoTServiceSettingsVM(@"c:\Program Files\Mosquitto\mosquitto.conf");
            // The DataContext is set before InitializeComponent, so the bindings created there
            // find the view model at once.
            DataContext = m_IoTServiceSettingsVM;
            InitializeComponent();
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void ModernWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // A false result cancels the close; the shown view model always returns true.
                if (!m_IoTServiceSettingsVM.MainWindow_Closing()) { e.Cancel = true; }
            }
            catch (Exception cExc)
            {
                GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexTextMgr.ShowErrorDlg(cExc);
            }
        }

        private void ModernWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                // Setting the field to null below means a second Closed event does nothing.
                if (m_IoTServiceSettingsVM != null) 
                {
                    m_IoTServiceSettingsVM.MainWindow_Closed();
                    m_IoTServiceSettingsVM.Dispose();
                    m_IoTServiceSettingsVM = null;
                }
            }
            catch (Exception cExc)
            {
                GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexTextMgr.ShowErrorDlg(cExc);
            }
        }
    }
}
