// Example of the native CAM application's part (the host OutputWPF is made for): it creates the
// machine's CAM device and module manager and gives them to its output module, creates the four view
// models of OutputWPF, hands each the output module (the arranger view model also the arranger),
// passes them to OutputWPFItf.SetViewModels and shows the output window. The host objects are the
// CAMHost stand-ins; a job is loaded so that start, pause and cancel can be tried, and it is the
// spooler's pending job (its job file and PendingJobs.db in the registry's engraving job directory,
// as the pending jobs page reads them). The view models
// fetch the active device and the unit, text and registry managers through the native globals
// library (ArionGlobals.dll), which on Windows is the machine's.
using System;
using System.IO;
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
            // As in the native host, OutputWPF's resources (its pages and themes) are the application's.
            System.Windows.Application.ResourceAssembly = typeof(OutputWPFItf).Assembly;
            System.Windows.Application app = new System.Windows.Application();
            app.ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose;

            HostCAMDevice device = new HostCAMDevice();
            HostOutputModule module = new HostOutputModule();
            module.ModuleMgr = new HostModuleMgr(device);

            JobStatusVM jobStatusVM = new JobStatusVM();
            ((IJobStatusVM)jobStatusVM).SetCAMOutputModule(module);
            module.JobStatusVM = jobStatusVM;

            DeviceSettingsVM deviceSettingsVM = new DeviceSettingsVM();
            ((IDeviceSettingsVM)deviceSettingsVM).SetCAMOutputModule(module, false, false, false, false);
            module.DeviceSettingsVM = deviceSettingsVM;

            DeviceVM deviceVM = new DeviceVM();
            deviceVM.SetCAMOutputModule(module);
            module.DeviceVM = deviceVM;

            ArrangerVM arrangerVM = new ArrangerVM();
            arrangerVM.SetCAMOutputModule(module, module.Arranger);
            module.ArrangerVM = arrangerVM;

            OutputWPFItf outputWPF = new OutputWPFItf();
            outputWPF.SetViewModels(jobStatusVM, arrangerVM, deviceVM, deviceSettingsVM, true, true);
            outputWPF.ShowOutputWPFDlg(true, 0, new tagRECT());

            module.LoadJob("Example job");

            // The job is saved in the engraving job directory and put in the spooler's pending list.
            RegistryModuleLib.IGeneralSettings registry = null;
            GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.DllGetArionRegistry(ref registry, false);
            string strJobDir;
            registry.GetEngravingJobDir(out strJobDir);
            module.EngravingJobDir = strJobDir;
            string strSavedJob = null;
            module.SaveJob(Path.Combine(strJobDir, "Example job.ejb"), ref strSavedJob, 1, 0, _EEngravingJobSaveMode.JobSaveMode_Complete, 1);
            module.SpoolJob("Example job.ejb", new _SimplePendingJobInfoStruct { eState = _EPendingJobState.JobState_ReadyForOutput, inDevId = -1, inDevIdLoaded = -1,
                inCopies = 1, bstrCreator = Environment.UserName, bstrTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });

            app.Run();
            outputWPF.Dispose();
        }
    }
}
