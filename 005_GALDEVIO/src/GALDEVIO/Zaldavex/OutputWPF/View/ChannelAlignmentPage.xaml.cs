/*
 * Wires view models from the main window into this page's regions, lets the user nudge beam
 * positions, and refreshes and guards the page during navigation. The constructor takes the
 * device, device-settings and job-status view models from the main window and sets each as the
 * DataContext of a named element. Twelve analog handlers step an X or Y value for one of three
 * beams and pass the result through MathUtils.Clip with that control's Min and Max. Twelve integer
 * handlers step the Y value of one of six beams by a shared amount with no clipping. Showing the
 * page reloads test-pattern data, and leaving it is refused while a job is active.
 */
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for ChannelAlignmentPage.xaml
    /// </summary>
    public partial class ChannelAlignmentPage : Page, IContent
    {
        /// <summary>
        /// The device view model is fetched once in the constructor and becomes the page's
        /// DataContext; OnNavigatedTo asks the main window again instead of reading this field.
        /// </summary>
        DeviceVM m_OutputDeviceVM;
        
        public ChannelAlignmentPage()
        {
            // The main window must be an OutputWPFDlg; otherwise the cast yields null and the next
            // line throws while the page is being built.
            var mainWindow = Application.Current.MainWindow as OutputWPFDlg;
            m_OutputDeviceVM = mainWindow.GetDeviceVM();

            // Named elements are created by InitializeComponent, so the DataContext assignments
            // below must come after it or they would hit null fields.
            InitializeComponent();

            this.Grid_DummyForDeviceSettingsVM.DataContext = mainWindow.GetDeviceSettingsVM();
            this.Page_ChannelAlignment.DataContext = m_OutputDeviceVM;
            // Both job-status panels get the object returned by two separate GetJobStatusVM calls.
            this.Panel_Job_Status.DataContext = mainWindow.GetJobStatusVM();
            this.Panel_Job_StatusAnalog.DataContext = mainWindow.GetJobStatusVM();
        }

        /// <summary>
        /// Analog beam 1 moves left by subtracting the By1 step from its X value; for example X 5.0
        /// with step 0.5 gives 4.5, which is then passed to Clip with the X control's Min and Max.
        /// </summary>
        private void SpinnerXLeft_1_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos1X.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos1X.Value - this.ChannelAlignmentAnalog_By1.Value, this.ChannelAlignmentAnalog_BeamPos1X.Min, this.ChannelAlignmentAnalog_BeamPos1X.Max);
        }

        private void SpinnerXRight_1_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos1X.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos1X.Value + this.ChannelAlignmentAnalog_By1.Value, this.ChannelAlignmentAnalog_BeamPos1X.Min, this.ChannelAlignmentAnalog_BeamPos1X.Max);
        }

        /// <summary>
        /// "Up" adds the step to Y, so a larger Y value means a higher position here.
        /// </summary>
        private void SpinnerYUp_1_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos1Y.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos1Y.Value + this.ChannelAlignmentAnalog_By1.Value, this.ChannelAlignmentAnalog_BeamPos1Y.Min, this.ChannelAlignmentAnalog_BeamPos1Y.Max);
        }

        private void SpinnerYDown_1_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos1Y.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos1Y.Value - this.ChannelAlignmentAnalog_By1.Value, this.ChannelAlignmentAnalog_BeamPos1Y.Min, this.ChannelAlignmentAnalog_BeamPos1Y.Max);
        }

        /// <summary>
        /// Beam 2's handlers mirror beam 1's but take their step from By2 and their bounds from the
        /// beam 2 controls.
        /// </summary>
        private void SpinnerXLeft_2_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos2X.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos2X.Value - this.ChannelAlignmentAnalog_By2.Value, this.ChannelAlignmentAnalog_BeamPos2X.Min, this.ChannelAlignmentAnalog_BeamPos2X.Max);
        }

        private void SpinnerXRight_2_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos2X.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos2X.Value + this.ChannelAlignmentAnalog_By2.Value, this.ChannelAlignmentAnalog_BeamPos2X.Min, this.ChannelAlignmentAnalog_BeamPos2X.Max);
        }

        private void SpinnerYUp_2_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos2Y.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos2Y.Value + this.ChannelAlignmentAnalog_By2.Value, this.ChannelAlignmentAnalog_BeamPos2Y.Min, this.ChannelAlignmentAnalog_BeamPos2Y.Max);
        }

        private void SpinnerYDown_2_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos2Y.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos2Y.Value - this.ChannelAlignmentAnalog_By2.Value, this.ChannelAlignmentAnalog_BeamPos2Y.Min, this.ChannelAlignmentAnalog_BeamPos2Y.Max);
        }

        /// <summary>
        /// Beam 3's handlers take their step from By3 and their bounds from the beam 3 controls.
        /// </summary>
        private void SpinnerXLeft_3_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos3X.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos3X.Value - this.ChannelAlignmentAnalog_By3.Value, this.ChannelAlignmentAnalog_BeamPos3X.Min, this.ChannelAlignmentAnalog_BeamPos3X.Max);
        }

        private void SpinnerXRight_3_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos3X.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos3X.Value + this.ChannelAlignmentAnalog_By3.Value, this.ChannelAlignmentAnalog_BeamPos3X.Min, this.ChannelAlignmentAnalog_BeamPos3X.Max);
        }

        private void SpinnerYUp_3_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos3Y.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos3Y.Value + this.ChannelAlignmentAnalog_By3.Value, this.ChannelAlignmentAnalog_BeamPos3Y.Min, this.ChannelAlignmentAnalog_BeamPos3Y.Max);
        }

        private void SpinnerYDown_3_Click(object sender, RoutedEventArgs e)
        {
            this.ChannelAlignmentAnalog_BeamPos3Y.Value = MathUtils.Clip(this.ChannelAlignmentAnalog_BeamPos3Y.Value - this.ChannelAlignmentAnalog_By3.Value, this.ChannelAlignmentAnalog_BeamPos3Y.Min, this.ChannelAlignmentAnalog_BeamPos3Y.Max);
        }

        /// <summary>
        /// All six integer beams share the single BeamMove_Int step; with Beam1Y 10 and step 3, Up
        /// gives 13 and Down gives 7. These handlers do not call Clip, so any range limit comes
        /// from the control itself.
        /// </summary>
        private void Beam1Up_Click(object sender, RoutedEventArgs e)
        {
            Beam1Y_Int.Value += BeamMove_Int.Value;
        }

        private void Beam1Down_Click(object sender, RoutedEventArgs e)
        {
            Beam1Y_Int.Value -= BeamMove_Int.Value;
        }

        private void Beam2Up_Click(object sender, RoutedEventArgs e)
        {
            Beam2Y_Int.Value += BeamMove_Int.Value;
        }

        private void Beam2Down_Click(object sender, RoutedEventArgs e)
        {
            Beam2Y_Int.Value -= BeamMove_Int.Value;
        }

        private void Beam3Up_Click(object sender, RoutedEventArgs e)
        {
            Beam3Y_Int.Value += BeamMove_Int.Value;
        }

        private void Beam3Down_Click(object sender, RoutedEventArgs e)
        {
            Beam3Y_Int.Value -= BeamMove_Int.Value;
        }

        private void Beam4Up_Click(object sender, RoutedEventArgs e)
        {
            Beam4Y_Int.Value += BeamMove_Int.Value;
        }

        private void Beam4Down_Click(object sender, RoutedEventArgs e)
        {
            Beam4Y_Int.Value -= BeamMove_Int.Value;
        }

        private void Beam5Up_Click(object sender, RoutedEventArgs e)
        {
            Beam5Y_Int.Value += BeamMove_Int.Value;
        }

        private void Beam5Down_Click(object sender, RoutedEventArgs e)
        {
            Beam5Y_Int.Value -= BeamMove_Int.Value;
        }

        private void Beam6Up_Click(object sender, RoutedEventArgs e)
        {
            Beam6Y_Int.Value += BeamMove_Int.Value;
        }

        private void Beam6Down_Click(object sender, RoutedEventArgs e)
        {
            Beam6Y_Int.Value -= BeamMove_Int.Value;
        }
        #region IContent Members
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Reloads the channel-alignment test-pattern data every time the page is shown; the
        /// null-conditional call skips the reload when the main window is not an OutputWPFDlg.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            var mainWindow = Application.Current.MainWindow as OutputWPFDlg;
            mainWindow?.GetDeviceVM().ReadChannelAlignmentTestPatternData();
        }

        /// <summary>
        /// Blocks navigation away from the page while a job is running.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // Starts as false, so navigation is allowed when the main window or job-status view
            // model is missing and IsJobActive is never called.
            bool isJobActive = false;
            var mainWindow = Application.Current.MainWindow as OutputWPFDlg;
            mainWindow?.GetJobStatusVM()?.IsJobActive(out isJobActive);
            e.Cancel = isJobActive;
        }

        #endregion

      
    }
}
