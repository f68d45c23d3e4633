// Example of the native CAM application's part (the host OutputWPF is made for): it creates the
// machine's CAM device and module manager and gives them to its output module, creates the four view
// models of OutputWPF, hands each the output module (the arranger view model also the arranger),
// passes them to OutputWPFItf.SetViewModels, hands the joined device and arranger view models to its
// output module, which pushes the device's state to them, and shows the output window. The host
// objects are the CAMHost stand-ins; the device is a machine with a valid retainer, a motorized Z
// axis, focus wizard, drum vacuum, counter bearing and tension roller claws, and a job is loaded on a
// print form of 600 mm circumference and 1000 mm screen length (set as the arranger's print form
// fields set it), so that start, pause and cancel, the focus wizard and the drum's toggles can be
// tried; the job is
// the spooler's pending job (its job file and PendingJobs.db in the registry's engraving job
// directory, as the pending jobs page reads them); the device panel lists an error with its Quit
// button. The view models
// fetch the active device and the unit, text and registry managers through the native globals
// library (ArionGlobals.dll), which on Windows is the machine's.
// The host holds the machine's undercut curve, the default curve of new objects.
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
            device.Settings.CurrentRetainerNr = 1;
            device.Settings.CurrentRetainerValid = 1;
            device.Settings.FixingEnabled[1] = 1;
            device.Settings.Fixings[1] = new HostFixing { RepeatMinMm = 100.0, RepeatMaxMm = 1500.0, ScreenLengthMinMm = 100.0, ScreenLengthMaxMm = 2500.0, DrumVacuumActivate = 1, DrumVacuumDisplayGauge = 1, DrumVacuumErrorLevelPercent = 50 };
            device.Settings.Configuration.eSupportsAxisZ = CAMDeviceLib._ESupportsAxisZ.AxisZMode_Motorized;
            device.Settings.AxisXSpindleAscent = 0.01;
            device.Settings.AxisXSpeedFactor = 1.0;
            device.Settings.AxisXDistanceMax = 2500.0;
            device.Settings.AxisZSpindleAscent = 0.001;
            device.AxisZDistanceMaxMM = 50.0;
            device.Settings.ClampStatus = CAMDeviceLib._EClampStatus.ClampStatus_Closed;
            device.Settings.MinSpeedMPS = 0.5;
            device.Settings.MaxSpeedMPS = 10.0;
            device.Settings.PixelFrequency = 2.0;
            device.SetNrOfChannels(1);
            device.FocusWizardSupport = (_ESupportFocusWizard)1;
            device.PrintformLockingSupported = true;
            device.TensionRollerClawsSupported = true;
            // The device panel shows an error that its Quit button takes away.
            device.PanelMessages.Add(new HostPanelMessage { Text = "The cover was opened during output", ErrorID = 1, MsgType = _EPanelMsgType.ColdErrorMsg, ButtonText = "Quit", ButtonCmdID = (int)_EPanelMsgButtonID.PanelMsgButtonID_QuitErrors });
            HostOutputModule module = new HostOutputModule();
            module.ModuleMgr = new HostModuleMgr(device);
            module.MinCircumference = 100.0;
            module.MaxCircumference = 1500.0;
            module.MinScreenLength = 100.0;
            module.MaxScreenLength = 2500.0;
            module.DefaultFocusTestPattern = new HostTestPattern { NrOfColumns = 9, StepSize = 0.05 };

            // The machine's undercut curve, the default of new objects: the undercut curves dialog
            // lists it and saves its edits in the host.
            module.UndercutCurves["Standard"] = new ushort[] { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
            module.DefaultUndercutCurve = "Standard";

            // The device measures with its focus sensor (a Z axis with sensor, print form measuring on
            // the current retainer): the print form (Analyze) and the auto depth calibration's test
            // pattern (3D analysis), engraved with the power limit pattern's values.
            device.SetPrintformMeasuringAllowedForRetainer(device.Settings.CurrentRetainerNr, CAMDeviceLib._EPrintformMeasurementMode.PrintformMeasurementMode_Auto, 0);
            device.Settings.FocusSensorResolution = 1000.0;
            device.Settings.FocusSensorPulseValue = 2000;
            device.Settings.Capabilities[8] = 0.3;
            module.AutoPowerLimit = module.AutoDepthCalibration = new HostTestPattern { DrumSpeedMPS = 2.0, PowerLimit = 80.0, ResX = 0.01, Width = 20.0, Height = 60.0 };

            JobStatusVM jobStatusVM = new JobStatusVM();
            ((IJobStatusVM)jobStatusVM).SetCAMOutputModule(module);
            module.JobStatusVM = jobStatusVM;

            DeviceSettingsVM deviceSettingsVM = new DeviceSettingsVM();
            ((IDeviceSettingsVM)deviceSettingsVM).SetCAMOutputModule(module, false, false, false, false);
            module.DeviceSettingsVM = deviceSettingsVM;

            DeviceVM deviceVM = new DeviceVM();
            deviceVM.SetCAMOutputModule(module);

            ArrangerVM arrangerVM = new ArrangerVM();
            arrangerVM.SetCAMOutputModule(module, module.Arranger);

            OutputWPFItf outputWPF = new OutputWPFItf();
            outputWPF.SetViewModels(jobStatusVM, arrangerVM, deviceVM, deviceSettingsVM, true, true);
            module.DeviceVM = deviceVM;
            module.ArrangerVM = arrangerVM;
            outputWPF.ShowOutputWPFDlg(true, 0, new tagRECT());

            // The job's print form, as the arranger page's fields set it (the arranger's canvas).
            arrangerVM.Circumference = 600.0;
            arrangerVM.Length = 1000.0;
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
