using System;
using CAMHost;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// OutputWPF: the admin page's "standard user as privileged user", the rotation drive
    /// page's drum stop test and the auto-depth calibration wizard's Cancel, on the CAMHost stand-in.
    /// </summary>
    public class DevicePagesTests
    {
        // Admin page (AdminSettingsPage), "Standard user as privileged user": the page shows the
        // host's value when it opens and its Apply writes the change to the host, so the device
        // checks page opened afterwards shows the change.
        [Fact]
        public void AdminPage_StandardAsPrivilegedUser_ReachesHost()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.StandardAsPrivilegedUserAllowed = 1;
            DeviceSettingsVM vm = DeviceSettingsVMTests.CreateVM(device);

            vm.ReadAdminParameters();
            Assert.True(vm.GetChecks.StandardAsPrivilegedUserAllowed);

            vm.GetChecks.StandardAsPrivilegedUserAllowed = false;
            vm.ApplyPageCommand.Execute("Admin");
            Assert.Equal(0, device.Settings.StandardAsPrivilegedUserAllowed);

            vm.ReadChecksFromDevice(true);
            Assert.False(vm.GetChecks.StandardAsPrivilegedUserAllowed);
        }

        // Rotation drive page, "Stop test" (StartDrumStopTestCommand): the host runs the drum up
        // to its maximum speed; ending the test (DrumStopTestActive off, as its dialog does) stops
        // the drum fast.
        [DeviceVMTests.WpfRuntimeFact]
        public void DrumStopTest_RunsDrumUpAndStopsFast()
        {
            HostCAMDevice device = new HostCAMDevice();
            HostOutputModule module = new HostOutputModule { ModuleMgr = new HostModuleMgr(device) };
            DeviceVM vm = DeviceVMTests.NewDeviceVM(module, device);
            vm.UpdateRotationDriveParameter(1.0, 20.0, false, false);
            module.DeviceCommands.Clear();

            // The test's dialog needs the program's main window (OutputWPFDlg), which a test has not.
            Assert.ThrowsAny<Exception>(() => vm.StartDrumStopTestCommand.Execute(null));
            Assert.True(vm.DrumStopTestActive);
            vm.DrumStopTestActive = false;

            Assert.Equal(new[] { "RotationDriveEVRARIATest RotationDriveEVRARIACmd_Start 20 0 0 1",
                                 "RotationDriveEVRARIATest RotationDriveEVRARIACmd_StopFast 0 0 0 0" }, module.DeviceCommands);
        }

        // Auto-depth calibration wizard (AutoDepthCalibrationPage), Cancel: the wizard hands the
        // close on to its page (RequestClose), which leaves it; a cancelled wizard has no result.
        [DeviceVMTests.WpfRuntimeFact]
        public void AutoDepthWizardCancel_RequestsClose()
        {
            HostCAMDevice device = new HostCAMDevice();
            HostOutputModule module = new HostOutputModule { ModuleMgr = new HostModuleMgr(device) };
            DeviceVM deviceVM = DeviceVMTests.NewDeviceVM(module, device);
            AutoDepthCalibrationVM wizard = deviceVM.GetAutoDepthCalibrationVM();
            int inCloseRequests = 0;
            wizard.RequestClose += (s, e) => inCloseRequests++;
            deviceVM.OpenAutoDepthCalibWizard();

            wizard.CancelCommand.Execute(null);

            Assert.Equal(1, inCloseRequests);
            Assert.False(wizard.GetResult());
        }
    }
}
