using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public partial class MultiLayerPauseDlg : ModernDialog
    {
        /// <summary>
        /// m_OutputDeviceVM, this VM is needed for using rotation components for drum
        /// </summary>
        private ViewModel.DeviceVM m_OutputDeviceVM;
        private ViewModel.JobStatusVM m_JobStatusVM;

        public MultiLayerPauseDlg()
        {
            // The main window must be an OutputWPFDlg; otherwise the cast yields null and the next
            // line throws.
            OutputWPFDlg mainOutputDlg = System.Windows.Application.Current.MainWindow as OutputWPFDlg;
            m_OutputDeviceVM = mainOutputDlg.GetDeviceVM();
            m_JobStatusVM = mainOutputDlg.GetJobStatusVM();

            InitializeComponent();

            // Runs after InitializeComponent, which creates these panels. The rotation controls
            // bind to the device VM and the continue button binds to the job status VM.
            MultiLayerPause_Rotation.DataContext = m_OutputDeviceVM;
            MultiLayerPause_Continue.DataContext = m_JobStatusVM;
        }

        private void OnOK(object sender, System.Windows.RoutedEventArgs e)
        {
            // JobStatusVM shows this dialog modeless (Show), where a DialogResult cannot be set.
            Close();
        }

    }
    }
