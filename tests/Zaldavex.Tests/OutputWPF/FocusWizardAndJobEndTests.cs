using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using CAMHost;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// Jobs that run on the device to their end: a job started on the output page and the
    /// focus wizard's test pattern, on the CAMHost stand-in, which runs a job and reports its end to
    /// JobStatusVM and DeviceVM as the native host does. Both view models need WPF's run time, so the
    /// facts run on Windows and are skipped elsewhere.
    /// </summary>
    public class FocusWizardAndJobEndTests
    {
        private static void SetField(object u_VM, string u_strField, object u_Value)
        {
            u_VM.GetType().GetField(u_strField, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(u_VM, u_Value);
        }

        /// <summary>
        /// The host steps a job on the synchronization context of the thread that started it (its window
        /// thread); a test thread has no window loop, so the steps come on the host's timer thread.
        /// </summary>
        private static void WithoutWindowThread()
        {
            SynchronizationContext.SetSynchronizationContext(null);
        }

        /// <summary>Waits (at most 10 s) until the condition holds, as the host's job runs on its own.</summary>
        private static bool WaitFor(Func<bool> u_Condition)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!u_Condition() && sw.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(10);
            }
            return u_Condition();
        }

        // A job started on the output page (JobStatusVM.StartJobCommand) runs on the host's device
        // and ends by itself: JobStatusVM shows it active, then ended, and a new start is possible.
        [JobStatusVMTests.WpfDispatcherFact]
        public void StartedJob_EndsByItself()
        {
            WithoutWindowThread();
            HostOutputModule host = new HostOutputModule { JobDurationMS = 50 };
            JobStatusVM vm = new JobStatusVM();
            // SetCAMOutputModule also fetches the native progress manager; the module is stored as it does.
            SetField(vm, "m_pOutputModule", host);
            host.JobStatusVM = vm;
            host.LoadJob("Sleeve 1");

            vm.StartJobCommand.Execute(null);
            Assert.True(vm.JobActive);
            Assert.False(vm.JobStartPossible);

            Assert.True(WaitFor(() => !vm.JobActive));
            Assert.True(vm.JobStartPossible);
            Assert.False(vm.JobCancelPossible);
        }

        // The focus wizard (FocusWizardPage): the pattern is engraved around the device's focus
        // difference with the chosen mode, channel and step; the host ends the pattern, the wizard
        // reaches the choice of the best column, and Apply writes current + (best - middle) x step.
        [DeviceVMTests.WpfRuntimeFact]
        public void FocusWizard_AppliesCurrentPlusBestColumnDelta()
        {
            WithoutWindowThread();
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.CurrentRetainerNr = 1;
            device.SetFocusDifference(1, 0.30);
            device.SetNrOfChannels(2);
            HostOutputModule module = new HostOutputModule { ModuleMgr = new HostModuleMgr(device), JobDurationMS = 50 };
            module.DefaultFocusTestPattern = new HostTestPattern { NrOfColumns = 5, StepSize = 0.05, Mode = _EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_PowerStripes };
            // SetCAMOutputModule reads the active device through the native globals library; the
            // references are stored as it stores them, and the settings view model as SetViewModels does.
            DeviceVM vm = new DeviceVM();
            SetField(vm, "m_pOutputModule", module);
            SetField(vm, "m_pCAMDevice", device);
            SetField(vm, "m_DeviceSettingsVM", new DeviceSettingsVM());
            module.DeviceVM = vm;
            ((IDeviceVM)vm).UpdateAxisParameter(0.001, 1.0, 0.0, 1000.0, true, default(_EZAxisType), 0.01, 10.0);

            // The page opens: the host's default pattern, its step of 0.05 mm being 5 Z steps.
            vm.ReadFocusTestPatternData(true, true, false);
            Assert.Equal(5, vm.FocusWizard_StepSize);
            Assert.Equal(new uint[] { 1, 2 }, vm.FocusWizard_Channels);

            // The user chooses 3 steps (0.03 mm), a mode and the second channel, and starts.
            vm.FocusWizard_StepSize = 3;
            vm.FocusWizard_EngravingMode = _EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_Rings_Crosses_PowerStripes;
            vm.FocusWizardStartCommand.Execute(new EngraveFocusWizardParams(300.0, 1.7, 1.0, 50.0, 100.0, 100.0, 0.0, 0.0,
                vm.FocusWizard_StepAscent, vm.FocusWizard_NrOfFocusColumns, vm.FocusWizard_EngravingMode, 1, false));

            _EEngraveTestPatternInfo info = module.LastTestPattern;
            Assert.Equal(_EEngraveCmdMode.EngraveCmdMode_CalibrateFocus, info.eEngraveCmdMode);
            Assert.Equal(0.30, info.dbFirstValue, 6);
            Assert.Equal(0.03, info.dbStepSize, 6);
            Assert.Equal(5u, info.uiNrOfPartsToEngrave);
            Assert.Equal(1u, info.uiChannelNr);
            Assert.Equal(_EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_Rings_Crosses_PowerStripes, info.eFocusWizardEngraveMode);

            Assert.True(WaitFor(() => vm.FocusWizardStage == EFocusWizardStage.Stage_2));

            // Column 4 of 5 is the best: one step above the middle (the current distance).
            vm.FocusWizard_BestColumn = 4;
            vm.FocusWizardSetBestColumnCommand.Execute(null);
            vm.FocusWizardApplyCommand.Execute(null);

            double dbFocusDifference;
            module.GetFocusDifference(out dbFocusDifference);
            Assert.Equal(0.33, dbFocusDifference, 6);
            Assert.Equal(EFocusWizardStage.Stage_1, vm.FocusWizardStage);
        }
    }
}
