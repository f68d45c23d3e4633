using System.Collections.Generic;
using CAMHost;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// Functions the host's device state gates, on the CAMHost stand-in, which pushes the state
    /// of its device to DeviceVM and ArrangerVM as the native host does. Both view models need WPF's
    /// run time, so the facts run on Windows and are skipped elsewhere.
    /// </summary>
    public class HostDeviceStateTests
    {
        /// <summary>A machine as the example host's: valid retainer 1 with drum vacuum, Z axis, focus wizard, counter bearing and claws.</summary>
        private static HostOutputModule NewMachine(out HostCAMDevice u_Device)
        {
            u_Device = new HostCAMDevice { FocusWizardSupport = (CAMInterOpLib._ESupportFocusWizard)1, PrintformLockingSupported = true, TensionRollerClawsSupported = true };
            u_Device.Settings.CurrentRetainerNr = 1;
            u_Device.Settings.CurrentRetainerValid = 1;
            u_Device.Settings.Fixings[1] = new HostFixing { RepeatMinMm = 100.0, RepeatMaxMm = 1500.0, ScreenLengthMinMm = 100.0, ScreenLengthMaxMm = 2500.0, DrumVacuumActivate = 1, DrumVacuumDisplayGauge = 1 };
            u_Device.Settings.Configuration.eSupportsAxisZ = CAMDeviceLib._ESupportsAxisZ.AxisZMode_Motorized;
            return new HostOutputModule { ModuleMgr = new HostModuleMgr(u_Device) };
        }

        // Start/Continue of the output page and the focus wizard and Axis Z menu links - handed the
        // view models, the host reports its valid retainer to both, its focus wizard support and Z axis.
        [DeviceVMTests.WpfRuntimeFact]
        public void ViewModelsSet_HostReportsRetainerFocusWizardAndAxisZ()
        {
            HostCAMDevice device;
            HostOutputModule module = NewMachine(out device);
            ArrangerVM arrangerVM = new ArrangerVM();
            arrangerVM.SetCAMOutputModule(module, module.Arranger);
            DeviceVM deviceVM = DeviceVMTests.NewDeviceVM(module, device);
            arrangerVM.SetViewModels(deviceVM, DeviceSettingsVMTests.CreateVM(device));

            module.DeviceVM = deviceVM;
            module.ArrangerVM = arrangerVM;

            Assert.True(arrangerVM.ValidRetainer);
            Assert.Equal(1, arrangerVM.CurrentRetainerNr);
            Assert.True(deviceVM.ValidRetainer);
            Assert.True(deviceVM.FocusWizardSupported);
            Assert.True(deviceVM.AxisZAvailable);
        }

        // Drum vacuum, counterbearing and tension roller claw toggles of the output page - shown
        // on the host's machine, each click switches the host's device and its state comes back.
        [DeviceVMTests.WpfRuntimeFact]
        public void DrumToggles_FollowTheirClicks()
        {
            HostCAMDevice device;
            HostOutputModule module = NewMachine(out device);
            DeviceVM vm = DeviceVMTests.NewDeviceVM(module, device);
            module.DeviceVM = vm;
            Assert.True(vm.IsPrintformLockingUsed);
            Assert.True(vm.IsTensionRollerClawsUsed);

            vm.DrumVacuumCommand.Execute(true);
            vm.PrintformLockCommand.Execute(true);
            vm.TensionRollerClawsCommand.Execute(true);
            Assert.True(vm.DrumVacuumActive);
            Assert.True(vm.PrintformLockActive);
            Assert.True(vm.TensionRollerClawsOpened);

            vm.DrumVacuumCommand.Execute(false);
            vm.PrintformLockCommand.Execute(false);
            vm.TensionRollerClawsCommand.Execute(false);
            Assert.False(vm.DrumVacuumActive);
            Assert.False(vm.PrintformLockActive);
            Assert.False(vm.TensionRollerClawsOpened);
        }

        // Suction test (SuctionPage) - the suction the host runs is shown while on, none when stopped.
        [DeviceVMTests.WpfRuntimeFact]
        public void SuctionTest_ShowsHostSuction()
        {
            HostCAMDevice device;
            HostOutputModule module = NewMachine(out device);
            DeviceVM vm = DeviceVMTests.NewDeviceVM(module, device);
            module.DeviceVM = vm;

            vm.StartSuctionCommand.Execute(60.0);
            Assert.Equal(60.0, vm.CurrentSuctionVacuumPercent);
            vm.StopSuctionCommand.Execute(null);
            Assert.Equal(0.0, vm.CurrentSuctionVacuumPercent);
        }

        // UV lamp test (UVExposerTestPage) - the lamp exposes with the desired intensity until stopped.
        [DeviceVMTests.WpfRuntimeFact]
        public void UVLampTest_ShowsHostExposure()
        {
            HostCAMDevice device;
            HostOutputModule module = NewMachine(out device);
            DeviceVM vm = DeviceVMTests.NewDeviceVM(module, device);
            module.DeviceVM = vm;

            vm.StartUVExposerCommand.Execute(new UVLampTestParams(75.0, 1000));
            Assert.True(vm.IsExposureOn);
            Assert.Equal(75.0, vm.CurrentExposerIntensityPercent);
            vm.StopUVExposerCommand.Execute(null);
            Assert.False(vm.IsExposureOn);
        }

        // Focus wizard (FocusWizardPage) - the column count of the host's pattern is announced, so
        // the page's column field engraves the count the best column and its maximum evaluate.
        [DeviceVMTests.WpfRuntimeFact]
        public void FocusWizard_HostColumnCountIsAnnounced()
        {
            HostCAMDevice device = new HostCAMDevice();
            HostOutputModule module = new HostOutputModule { ModuleMgr = new HostModuleMgr(device), DefaultFocusTestPattern = new HostTestPattern { NrOfColumns = 5 } };
            DeviceVM vm = DeviceVMTests.NewDeviceVM(module, device);
            List<string> changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            vm.ReadFocusTestPatternData(true, true, false);

            Assert.Equal(5, vm.FocusWizard_NrOfFocusColumns);
            Assert.Equal(5, vm.FocusWizard_BestColumnMax);
            Assert.Contains("FocusWizard_NrOfFocusColumns", changed);
        }

        // Focus wizard start X/Y (FocusWizardPage) and the drum's print form - the job's size (the
        // arranger's canvas) reaches DeviceVM when it is set and again when SetCanvasSize changes it.
        [DeviceVMTests.WpfRuntimeFact]
        public void JobSize_SetsPrintformAndFocusWizardStartMaxima()
        {
            HostCAMDevice device;
            HostOutputModule module = NewMachine(out device);
            module.Arranger.SetCanvasSize(1000.0, 600.0, 1, 0);
            DeviceVM vm = DeviceVMTests.NewDeviceVM(module, device);
            module.DeviceVM = vm;
            Assert.Equal(600.0, vm.CurrentCircumference);
            Assert.Equal(1000.0, vm.TestPatternStartXFocusWizardMax);
            Assert.Equal(600.0, vm.TestPatternStartYFocusWizardMax);

            module.Arranger.SetCanvasSize(800.0, 400.0, 1, 0);
            Assert.Equal(400.0, vm.CurrentCircumference);
            Assert.Equal(800.0, vm.TestPatternStartXFocusWizardMax);
        }
    }
}
