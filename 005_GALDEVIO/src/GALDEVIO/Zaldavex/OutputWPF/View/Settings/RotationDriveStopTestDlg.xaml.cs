/*
 * Code-behind for a dialog bound to the device view model. When the dialog closes, it clears the
 * device view model's drum stop test flag once, through the dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;


namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
    {
    /// <summary>
    /// Interaktionslogik für RotationDriveStopTestDlg.xaml
    /// </summary>
    public partial class RotationDriveStopTestDlg : ModernDialog
        {
        #region Attributes
        /// <summary>
        /// Guards the Closed handler so the flag is cleared only for the first Closed event.
        /// </summary>
        private bool m_boClosed = false;
        #endregion

        #region Construction

        public RotationDriveStopTestDlg()
            {
            InitializeComponent();

            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext = zTheMainWindow.GetDeviceVM();

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);

            this.Closed += RotationDriveStopTestDlg_Closed;
            }

        #endregion Construction

        #region Operation

        private void RotationDriveStopTestDlg_Closed(object sender, EventArgs e)
            {
            if (!m_boClosed)
                {
                m_boClosed = true;
                // BeginInvoke queues the reset instead of running it inside the Closed event, so
                // it runs after the current close handling returns. The main window is looked up
                // again at that time, and the reset is skipped if the window is not an
                // OutputWPFDlg.
                System.Windows.Application.Current.Dispatcher.BeginInvoke (new Action (() =>
                    {
                    OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
                    if (zTheMainWindow != null)
                        {
                        zTheMainWindow.GetDeviceVM().DrumStopTestActive = false;
                        }
                    }));
                }
            }

        #endregion Operation
        }
    }
