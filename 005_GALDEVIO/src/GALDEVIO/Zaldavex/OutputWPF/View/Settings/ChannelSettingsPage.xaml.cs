/*
 * Settings page for the device's channels, which reads them on arrival and writes them to the
 * device once the page has been left. It draws on three data sources from the main window: the
 * device settings view model as its default context, the job status view model for the status
 * panel, and the device view model for the test pattern fields, some of which are bound in code.
 * On arrival it also resets the test pattern values, and while a job is active it keeps the user
 * from navigating away.
 */
using Newtonsoft.Json;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
     public partial class ChannelSettingsPage : UserControl, IContent
    {
        public ChannelSettingsPage()
        {
            InitializeComponent();

            // The constructor needs the main window to be an OutputWPFDlg, since parentDlg is used
            // directly here.
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext =
                parentDlg.GetDeviceSettingsVM();
            Panel_Job_Status.DataContext =
               parentDlg.GetJobStatusVM();
            // The test pattern values are the device view model's, as the bindings below.
            ChannelSettings_Power.DataContext = parentDlg.GetDeviceVM();
            ChannelSettings_StartX.DataContext = parentDlg.GetDeviceVM();
            ChannelSettings_StartY.DataContext = parentDlg.GetDeviceVM();
            ChannelSettings_Height.DataContext = parentDlg.GetDeviceVM();

            Grid_DummyForDeviceSettingsVM.DataContext =
                parentDlg.GetDeviceSettingsVM();

            Binding binding1 = new Binding();
            binding1.Path = new PropertyPath("TestPatternCircumference");
            binding1.Mode = BindingMode.TwoWay;
            binding1.Source = parentDlg.GetDeviceVM();
            ChannelSettings_Circumference.SetBinding(WPFDimensionField.ValueMMProperty, binding1);

            Binding binding2 = new Binding();
            binding2.Path = new PropertyPath("TestPatternThickness");
            binding2.Mode = BindingMode.TwoWay;
            binding2.Source = parentDlg.GetDeviceVM();
            ChannelSettings_Thickness.SetBinding(WPFDimensionField.ValueMMProperty, binding2);

            Binding binding3 = new Binding();
            binding3.Path = new PropertyPath("SpeedClippedByCentrifugalForce");
            binding3.Mode = BindingMode.TwoWay;
            binding3.Source = parentDlg.GetDeviceVM();
            // The converter shows the limit element when SpeedClippedByCentrifugalForce is true
            // and collapses it when it is false.
            binding3.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            ChannelSettings_CentrifugalForceLimit.SetBinding(System.Windows.Controls.Primitives.Selector.VisibilityProperty, binding3);

            Binding binding5 = new Binding();
            binding5.Path = new PropertyPath("TestPatternDrumSpeedMPS");
            binding5.Mode = BindingMode.TwoWay;
            binding5.Source = parentDlg.GetDeviceVM();
            ChannelSettings_Speed.SetBinding(WPFSpeedField.ValueMPSProperty, binding5);

            Binding binding6 = new Binding();
            binding6.Path = new PropertyPath("MinTestPatternDrumSpeedMPS");
            // Minimum and maximum are one-way, so the speed field takes its range from the device
            // view model but never writes it back.
            binding6.Mode = BindingMode.OneWay;
            binding6.Source = parentDlg.GetDeviceVM();
            ChannelSettings_Speed.SetBinding(WPFSpeedField.MinMPSProperty, binding6);

            Binding binding7 = new Binding();
            binding7.Path = new PropertyPath("MaxTestPatternDrumSpeedMPS");
            binding7.Mode = BindingMode.OneWay;
            binding7.Source = parentDlg.GetDeviceVM();
            ChannelSettings_Speed.SetBinding(WPFSpeedField.MaxMPSProperty, binding7);

            // This runs last, after the bindings made in code, so those bindings already exist on
            // the children when it runs.
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        /// <summary>
        /// The page has no apply of its own: leaving it writes the channel settings.
        /// </summary>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            if (parentDlg != null)
            {
                parentDlg.GetDeviceSettingsVM().WriteChannelSettingsToDevice();
            }
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            if (parentDlg != null)
            {
                parentDlg.GetDeviceSettingsVM().ReadChannelSettingsFromDevice(false);

                // The read comes first. The circumference is then taken from the current device
                // settings parameter, and speed and thickness are reset to the fixed values 10 and
                // 1 on every arrival, which discards the values from the previous visit.
                parentDlg.GetDeviceVM().TestPatternCircumference = parentDlg.GetDeviceSettingsVM().GetCurrentDeviceSettingsParameter.CircumferenceMM;
                parentDlg.GetDeviceVM().TestPatternDrumSpeedMPS = 10;
                parentDlg.GetDeviceVM().TestPatternThickness = 1;
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {

            // This stays false when there is no main dialog or no job status view model, so
            // navigation is allowed in that case. If IsJobActive reports true, Cancel is set and
            // the user stays on the page.
            bool jobIsActive = false;
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            JobStatusVM jobStatus = parentDlg?.GetJobStatusVM();
            jobStatus?.IsJobActive(out jobIsActive);
            e.Cancel = jobIsActive;
        }
    }
}
