using System.Reflection;
using CAMDeviceLib;
using CAMHost;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// DeviceSettingsVM on the CAMHost stand-in of the native CAM application: the
    /// settings pages read the device's settings when they open and write them back by their apply
    /// commands. SetCAMOutputModule fetches the active device from the native globals library (a
    /// COM object a Linux run cannot cross), so the tests hand the host's output module and its
    /// module manager's active device over as SetCAMOutputModule stores them.
    /// </summary>
    public class DeviceSettingsVMTests
    {
        /// <summary>The view model on the host's output module, whose module manager's active device is u_Device.</summary>
        internal static DeviceSettingsVM CreateVM(HostCAMDevice u_Device)
        {
            DeviceSettingsVM vm = new DeviceSettingsVM();
            HostOutputModule module = new HostOutputModule { ModuleMgr = new HostModuleMgr(u_Device) };
            object device;
            module.ModuleMgr.GetActiveCAMDevice_InterOp(out device);
            typeof(DeviceSettingsVM).GetField("m_pOutputModule", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, module);
            typeof(DeviceSettingsVM).GetField("m_pCAMDevice", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, device);
            return vm;
        }

        // Policy page (PolicySettingsPage) - the policies read from the host are changed and
        // applied (PolicySettingsApplyCommand); the change reaches the host's device and the view
        // models that follow the policies (PolicyChangedActionEvent, RebuildMenuEvent).
        [Fact]
        public void PolicyChange_ReachesHostAndFollowers()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.Policies = (ulong)EPolicyFlags.Policy_NoCreateJob;
            device.Settings.PoliciesDefined = 1;
            DeviceSettingsVM vm = CreateVM(device);
            int inPolicyEvents = 0, inMenuEvents = 0;
            vm.PolicyChangedActionEvent += (s) => inPolicyEvents++;
            vm.RebuildMenuEvent += (s) => inMenuEvents++;

            vm.ReadPolicySettingsFromDevice(false);
            Assert.True(vm.GetPolicySettings.NoCreateJob);
            Assert.False(vm.GetPolicySettings.NoSaveJob);

            vm.GetPolicySettings.NoSaveJob = true;
            vm.PolicySettingsApplyCommand.Execute(null);

            Assert.Equal((ulong)(EPolicyFlags.Policy_NoCreateJob | EPolicyFlags.Policy_NoSaveJob), device.Settings.Policies);
            Assert.Equal(1, device.Settings.PoliciesDefined);
            Assert.Equal(1, inPolicyEvents);
            Assert.Equal(1, inMenuEvents);
        }

        // Rule: cancel on the policy page drops the unapplied change and shows the host's policies
        // again; nothing is written.
        [Fact]
        public void PolicyCancel_RestoresHostPolicies()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.Policies = (ulong)EPolicyFlags.Policy_LoadOnlyFromPendingList;
            DeviceSettingsVM vm = CreateVM(device);
            vm.ReadPolicySettingsFromDevice(false);
            vm.GetPolicySettings.LoadOnlyFromPendingList = false;

            vm.PolicySettingsCancelCommand.Execute(null);

            Assert.True(vm.GetPolicySettings.LoadOnlyFromPendingList);
            Assert.Equal((ulong)EPolicyFlags.Policy_LoadOnlyFromPendingList, device.Settings.Policies);
        }

        // Device checks page (DeviceChecksPage) - the checks read from the host when the page
        // opens are written back with a change by the apply command; the page opened again reads the
        // change back from the host, the other checks as they were.
        [Fact]
        public void DeviceChecks_ChangeIsReadBackFromHost()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.Checks[0] = 1;           // power check
            device.Settings.Checks[3] = 1;           // suction check
            device.Settings.CheckIntervals[0] = 30;  // service schedule days
            DeviceSettingsVM vm = CreateVM(device);

            vm.ReadChecksFromDevice(false);
            Assert.True(vm.GetChecks.Power);
            Assert.False(vm.GetChecks.DrumCheck);
            Assert.Equal(30u, vm.GetChecks.ServiceScheduleDays);

            vm.GetChecks.DrumCheck = true;
            vm.GetChecks.ServiceScheduleDays = 60;
            vm.DeviceChecksApplyCommand.Execute(null);

            DeviceSettingsVM reopened = CreateVM(device);
            reopened.ReadChecksFromDevice(false);
            Assert.True(reopened.GetChecks.DrumCheck);
            Assert.True(reopened.GetChecks.Power);
            Assert.True(reopened.GetChecks.Suction);
            Assert.False(reopened.GetChecks.LaserWater);
            Assert.Equal(60u, reopened.GetChecks.ServiceScheduleDays);
        }

        // Retainer page (RetainerSettingsPage) - values changed on the shown retainer
        // are written when another retainer is chosen (RetainerNr); the page opened again reads
        // them back from the host, and the values of each call the page does not show stay.
        [Fact]
        public void RetainerPage_ChangeIsReadBackFromHost()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.Fixings[1] = new HostFixing { RepeatMinMm = 300, DrumClampingBarErrorTolerancePercent = 5 };
            device.Settings.Fixings[2] = new HostFixing { RepeatMinMm = 400 };
            DeviceSettingsVM vm = CreateVM(device);
            vm.ReadRetainerSettingsFromDevice(true, false);
            Assert.Equal(300, vm.GetRetainerPageSettings.MinCircumference);

            vm.GetRetainerPageSettings.DrumClampingBar = true;
            vm.GetRetainerPageSettings.IsFixedCircumference = true;
            vm.RetainerNr = 2;
            Assert.Equal(400, vm.GetRetainerPageSettings.MinCircumference);
            Assert.False(vm.GetRetainerPageSettings.DrumClampingBar);

            DeviceSettingsVM reopened = CreateVM(device);
            reopened.ReadRetainerSettingsFromDevice(true, false);
            Assert.True(reopened.GetRetainerPageSettings.DrumClampingBar);
            Assert.True(reopened.GetRetainerPageSettings.IsFixedCircumference);
            Assert.Equal(300, reopened.GetRetainerPageSettings.MinCircumference);
            Assert.Equal(5, device.Settings.Fixings[1].DrumClampingBarErrorTolerancePercent);
        }

        // Rule (counter page): resetting a filter counter only clears it in the view model; the
        // host's counter is cleared when the counters are applied.
        [Fact]
        public void CounterReset_ReachesHostOnlyOnApply()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.AblationCubages[_EAblationCubageID.AblationCubage_ActivatedCarbonFilter] = 12.5;
            DeviceSettingsVM vm = CreateVM(device);
            vm.ReadCounterSettingsFromDevice(false);
            Assert.Equal(12.5, vm.GetCounterParameters.Filter_AblatedActiveCarbon);

            vm.CounterResetCommand.Execute(ECounterReset.CounterReset_AblatedCarbon);
            Assert.Equal(0, vm.GetCounterParameters.Filter_AblatedActiveCarbon);
            Assert.Equal(12.5, device.Settings.AblationCubages[_EAblationCubageID.AblationCubage_ActivatedCarbonFilter]);

            vm.CounterApplyCommand.Execute(null);
            Assert.Equal(0, device.Settings.AblationCubages[_EAblationCubageID.AblationCubage_ActivatedCarbonFilter]);
            Assert.False(device.Settings.AblationCubages.ContainsKey(_EAblationCubageID.AblationCubage_ParticleFilter));
        }

        // Drive and cooler error texts the host asks for (IDeviceSettingsVM.Get...StringFromCode)
        // come from the Resources text tables; codes without a text come back as the code.
        [Fact]
        public void DriveErrorTexts_ComeFromTheResourceTables()
        {
            CAMInterOpLib.IDeviceSettingsVM vm = CreateVM(new HostCAMDevice());
            string strText;

            vm.GetSinamicsErrorStringFromCode(1000, 0, out strText);
            Assert.StartsWith("Unknown DriveObjects-Error", strText);

            vm.GetNORD_SK550ErrorStringFromCode(10, out strText);
            Assert.Equal("SK550P drive message 10", strText);

            vm.GetNORD_SK550ErrorStringFromCode(99999, out strText);
            Assert.Equal("SK550P 99999", strText);
        }

        // Rule: the cooler's text table follows the RS485 cooler the device talks to; a cooler
        // without a table gives the not-supported text.
        [Theory]
        [InlineData(1, "SMC cooler message 01")]
        [InlineData(2, "SMC HRR cooler message 01")]
        public void CoolerErrorText_FollowsTheConnectedCooler(int u_inCooler, string u_strExpected)
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.RS485Chiller = (_EUseCoolingRS485Device)u_inCooler;
            CAMInterOpLib.IDeviceSettingsVM vm = CreateVM(device);
            string strText;

            vm.GetSMCCoolingDeviceErrorStringFromCode(1, out strText);

            Assert.Equal(u_strExpected, strText);
        }

        [Fact]
        public void CoolerErrorText_UnknownCooler_IsNotSupported()
        {
            CAMInterOpLib.IDeviceSettingsVM vm = CreateVM(new HostCAMDevice());
            string strText;

            vm.GetSMCCoolingDeviceErrorStringFromCode(1, out strText);

            Assert.Equal(GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.String_SMCCoolerProtocolNotSupported, strText);
        }
    }
}
