using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using CAMHost;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// The measurements of the device's focus sensor on the CAMHost stand-in, which answers
    /// them as the native host does: the print form analysis and the auto depth calibration's measure.
    /// DeviceVM needs WPF's run time, so the facts run on Windows and are skipped elsewhere.
    /// </summary>
    public class MeasurementTests
    {
        /// <summary>A device view model on the host, with the settings view model SetViewModels gives it.</summary>
        private static DeviceVM NewDeviceVM(HostOutputModule u_Module, HostCAMDevice u_Device)
        {
            DeviceVM vm = DeviceVMTests.NewDeviceVM(u_Module, u_Device);
            typeof(DeviceVM).GetField("m_DeviceSettingsVM", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, new DeviceSettingsVM());
            u_Module.DeviceVM = vm;
            return vm;
        }

        // Print form analysis (AnalyzePrintformPage, Start): the device measures the print form
        // as a job; the view model follows its progress and at its end the analysis is valid with the
        // measured rows (the print form is 0.05 mm larger in radius than the arranged one) and the
        // analyzed print form dialog opens with them, within the measurement's tolerance of 0.1 mm.
        [DeviceVMTests.WpfRuntimeFact]
        public void PrintformMeasurement_BecomesValidWithProgress()
        {
            // The dialog is a WPF window: the job steps on the dispatcher of a single-threaded
            // apartment, as on the host's window thread.
            RunInSTA(MeasurePrintform);
        }

        /// <summary>Runs u_Job on a thread of a single-threaded apartment, as WPF windows need; its failure fails the test.</summary>
        private static void RunInSTA(Action u_Job)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    u_Job();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            Assert.Null(failure);
        }

        private static object s_AnalyzedPrintform;

        /// <summary>The analyzed print form dialog was loaded: its view model is kept and the user presses OK.</summary>
        private static void OnAnalyzedPrintformLoaded(object u_Sender, object u_Args)
        {
            dynamic dlg = u_Sender;
            s_AnalyzedPrintform = dlg.DataContext;
            dlg.Dispatcher.InvokeAsync(new Action(() => { dlg.DialogResult = true; }));
        }

        private static void MeasurePrintform()
        {
            SynchronizationContext.SetSynchronizationContext((SynchronizationContext)Activator.CreateInstance(Type.GetType("System.Windows.Threading.DispatcherSynchronizationContext, WindowsBase")));
            OnDialogLoaded("AnalyzedPrintFormDlg", "OnAnalyzedPrintformLoaded");
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.FocusSensorResolution = 1000.0;
            device.Settings.FocusSensorPulseValue = 20000;
            HostOutputModule module = new HostOutputModule { ModuleMgr = new HostModuleMgr(device), JobDurationMS = 50 };
            module.Arranger.SetCanvasSize(800.0, 600.0, 1, 0);
            module.MeasuredCircumference = 600.0 + 2.0 * Math.PI * 0.05;
            DeviceVM vm = NewDeviceVM(module, device);
            List<int> progress = new List<int>();
            vm.PropertyChanged += (s, e) => { if (e.PropertyName == "MeasurePrintformDonePercent") progress.Add(vm.MeasurePrintformDonePercent); };

            vm.StartMeasurePrintformCommand.Execute(new MeasurePrintformParams(3, 20.0, 0.1, 0, 0, false));
            Assert.True(vm.MeasureProgressActive);
            dynamic dispatcher = Type.GetType("System.Windows.Threading.Dispatcher, WindowsBase").GetProperty("CurrentDispatcher").GetValue(null);
            object background = Enum.Parse(Type.GetType("System.Windows.Threading.DispatcherPriority, WindowsBase"), "Background");
            Stopwatch sw = Stopwatch.StartNew();
            while (s_AnalyzedPrintform == null && sw.ElapsedMilliseconds < 10000)
            {
                dispatcher.Invoke(new Action(() => { }), (dynamic)background);
                Thread.Sleep(10);
            }

            Assert.False(vm.MeasureProgressActive);
            Assert.True(vm.AnalyzedPrintformValid);
            Assert.Equal(Enumerable.Range(1, 10).Select(i => i * 10), progress);
            PrintformMeasurement3DVM data = vm.GetMeasurement3DVM();
            Assert.Same(data, s_AnalyzedPrintform);
            Assert.Equal(3u, data.NrOfTracks);
            Assert.Equal(-0.05, data.MinDeviation, 3);
            Assert.Equal(-0.05, data.GetDeviation(2, data.ValuesPerTrack - 1), 3);
            Assert.Equal(0.1, data.DisplayPrintFormTolerance);
            Assert.True(data.IsWithinTolerance);
        }

        /// <summary>
        /// u_strHandler of this class runs when a dialog of OutputWPF's View.Measurement is loaded. The
        /// test project has no WPF reference, so the dialog is reached through reflection.
        /// </summary>
        private static void OnDialogLoaded(string u_strDialog, string u_strHandler)
        {
            Type dialogType = Type.GetType("GALDEVIO.Zaldavex.OutputWPF.View.Measurement." + u_strDialog + ", OutputWPF");
            object loadedEvent = Type.GetType("System.Windows.FrameworkElement, PresentationFramework").GetField("LoadedEvent").GetValue(null);
            Delegate handler = Delegate.CreateDelegate(Type.GetType("System.Windows.RoutedEventHandler, PresentationCore"), typeof(MeasurementTests).GetMethod(u_strHandler, BindingFlags.NonPublic | BindingFlags.Static));
            Type.GetType("System.Windows.EventManager, PresentationCore").GetMethod("RegisterClassHandler", new[] { typeof(Type), loadedEvent.GetType(), typeof(Delegate) })
                .Invoke(null, new object[] { dialogType, loadedEvent, handler });
        }

        private static List<double> s_GraphY;

        /// <summary>
        /// The measure graph (AutoMeasureGraphDlg) was loaded: once it has drawn its points they are
        /// kept and the user presses OK. The test project has no WPF reference, so the dialog is
        /// reached through dynamic.
        /// </summary>
        private static void OnMeasureGraphLoaded(object u_Sender, object u_Args)
        {
            dynamic dlg = u_Sender;
            dlg.Dispatcher.InvokeAsync(new Action(() =>
            {
                s_GraphY = new List<double>();
                foreach (dynamic pt in (System.Collections.IEnumerable)dlg.GraphPoints)
                {
                    s_GraphY.Add((double)pt.Y);
                }
                dlg.DialogResult = true;
            }));
        }

        // Auto depth calibration, Measure on the calibrate page (CalibrateTestPatternPage) after
        // Engrave: the device measures the engraved test pattern (with surface compensation) and the
        // measure graph opens with the pattern's stripes at their depths; OK there is the answer.
        [DeviceVMTests.WpfRuntimeFact]
        public void AutoDepthMeasure_OpensGraphOfEngravedPattern()
        {
            // The measure graph is a WPF window, which needs a single-threaded apartment.
            RunInSTA(MeasureEngravedPattern);
        }

        private static void MeasureEngravedPattern()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.SetNrOfChannels(1);
            device.Settings.FocusSensorResolution = 1000.0;
            device.Settings.FocusSensorPulseValue = 20000;
            device.Settings.Capabilities[8] = 0.5;
            HostOutputModule module = new HostOutputModule { ModuleMgr = new HostModuleMgr(device), JobDurationMS = 50 };
            module.AutoPowerLimit = module.AutoDepthCalibration = new HostTestPattern { DrumSpeedMPS = 2.0, PowerLimit = 80.0, ResX = 0.01, Width = 20.0, Height = 60.0 };
            DeviceVM vm = NewDeviceVM(module, device);
            ((IDeviceVM)vm).UpdatePrintingFormParameter(600.0, 800.0, 0.0, 0.0, true, false);
            OnDialogLoaded("AutoMeasureGraphDlg", "OnMeasureGraphLoaded");

            // The wizard opens (3D analysis page) and moves on to the calibrate page.
            vm.OpenAutoDepthCalibWizard();
            AutoDepthCalibrationVM wizard = vm.GetAutoDepthCalibrationVM();
            wizard.MoveToPage(1);
            CalibrateTestPatternVM page = (CalibrateTestPatternVM)wizard.CurrentPage;
            vm.TestPatternStartY = 100.0;
            vm.TestPatternHeight = 60.0;
            page.EngraveTestPatternStartCommand.Execute(new CalibrationEngravingParams(10.0, 100.0, 20.0, 60.0));
            page.MeasureTestPatternStartCommand.Execute(new CalibrationMeasuringParams(10.0, 20.0, true));

            Assert.True(module.AutoDepthMeasurementAccepted);
            Assert.NotEmpty(s_GraphY);
            Assert.True(s_GraphY.Distinct().Count() > 1);
        }
    }
}
