// Example of the native CAM application's part (the host OutputWPF is made for): it creates the
// four view models of OutputWPF, hands each the host's output module, passes them to
// OutputWPFItf.SetViewModels and shows the output window. The output module is the CAMHost
// stand-in; a job is loaded so that start, pause and cancel can be tried.
using System;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace CAMHost.Example
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            System.Windows.Application app = new System.Windows.Application();
            app.ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose;

            HostOutputModule module = new HostOutputModule();

            JobStatusVM jobStatusVM = new JobStatusVM();
            ((IJobStatusVM)jobStatusVM).SetCAMOutputModule(module);
            module.JobStatusVM = jobStatusVM;

            DeviceSettingsVM deviceSettingsVM = new DeviceSettingsVM();
            ((IDeviceSettingsVM)deviceSettingsVM).SetCAMOutputModule(module, false, false, false, false);

            DeviceVM deviceVM = new DeviceVM();
            deviceVM.SetCAMOutputModule(module);

            ArrangerVM arrangerVM = new ArrangerVM();
            arrangerVM.SetCAMOutputModule(module, new HostArranger());

            OutputWPFItf outputWPF = new OutputWPFItf();
            outputWPF.SetViewModels(jobStatusVM, arrangerVM, deviceVM, deviceSettingsVM, true, true);
            outputWPF.ShowOutputWPFDlg(true, 0, new tagRECT());

            module.LoadJob("Example job");

            app.Run();
            outputWPF.Dispose();
        }
    }
}
