using System;
using System.Collections.Generic;
using System.Reflection;
using CAMDeviceLib;
using CAMHost;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// DeviceSettingsVM (issue 17) on the CAMHost stand-in of the native CAM application: the
    /// settings pages read the device's settings when they open and write them back by their apply
    /// commands. SetCAMOutputModule fetches the active device from the native globals library (a
    /// COM object a Linux run cannot cross), so the tests hand the host's output module and device
    /// over as SetCAMOutputModule stores them.
    /// </summary>
    public class DeviceSettingsVMTests
    {
        /// <summary>
        /// The host's device keeping the settings the device pages read and write (the stand-in's
        /// device leaves these members empty; the rest of it is inherited).
        /// </summary>
        private sealed class SettingsDevice : HostCAMDevice, IhybridBase
        {
            public ulong Policies;
            public sbyte PoliciesDefined;
            public int SetPoliciesCalls;
            public sbyte[] Checks = new sbyte[14];
            public uint[] CheckIntervals = new uint[3];
            public Dictionary<_EAblationCubageID, double> Cubages = new Dictionary<_EAblationCubageID, double>();
            public _EUseCoolingRS485Device Cooler;

            void IhybridBase.GetPolicies(ref ulong u_pui64Policies, ref _SimplePolicyDataStruct u_pPolicyData, ref sbyte u_pboPoliciesDefined)
            {
                u_pui64Policies = Policies;
                u_pboPoliciesDefined = PoliciesDefined;
            }

            void IhybridBase.SetPolicies(ulong u_ui64Policies, _SimplePolicyDataStruct u_PolicyData, sbyte u_boPoliciesDefined)
            {
                Policies = u_ui64Policies;
                PoliciesDefined = u_boPoliciesDefined;
                SetPoliciesCalls++;
            }

            void IhybridBase.GetChecks(ref sbyte a, ref sbyte b, ref sbyte c, ref sbyte d, ref sbyte e, ref sbyte f, ref sbyte g, ref sbyte h,
                ref sbyte i, ref sbyte j, ref sbyte k, ref sbyte l, ref sbyte m, ref sbyte n, ref uint u_uiDays, ref uint u_uiLaser, ref uint u_uiUV)
            {
                sbyte[] x = Checks;
                a = x[0]; b = x[1]; c = x[2]; d = x[3]; e = x[4]; f = x[5]; g = x[6]; h = x[7]; i = x[8]; j = x[9]; k = x[10]; l = x[11]; m = x[12]; n = x[13];
                u_uiDays = CheckIntervals[0]; u_uiLaser = CheckIntervals[1]; u_uiUV = CheckIntervals[2];
            }

            void IhybridBase.SetChecks(sbyte a, sbyte b, sbyte c, sbyte d, sbyte e, sbyte f, sbyte g, sbyte h,
                sbyte i, sbyte j, sbyte k, sbyte l, sbyte m, sbyte n, uint u_uiDays, uint u_uiLaser, uint u_uiUV)
            {
                Checks = new sbyte[] { a, b, c, d, e, f, g, h, i, j, k, l, m, n };
                CheckIntervals = new uint[] { u_uiDays, u_uiLaser, u_uiUV };
            }

            void IhybridBase.SupportsAblationCubage(_EAblationCubageID u_eID, out sbyte u_pboSupports)
            {
                u_pboSupports = Convert.ToSByte(Cubages.ContainsKey(u_eID));
            }

            void IhybridBase.SetAblationCubages(_EAblationCubageID u_eID, double u_dbCubage)
            {
                Cubages[u_eID] = u_dbCubage;
            }

            void IhybridBase.GetAblationCubages(_EAblationCubageID u_eID, out double u_pdbCubage)
            {
                Cubages.TryGetValue(u_eID, out u_pdbCubage);
            }

            void IhybridBase.GetRS485ComChillerParameters(out _EUseCoolingRS485Device u_peUse, out sbyte u_pboRegulation, out uint u_puiFlow)
            {
                u_peUse = Cooler;
                u_pboRegulation = 0;
                u_puiFlow = 0;
            }
        }

        private static DeviceSettingsVM CreateVM(SettingsDevice u_Device)
        {
            DeviceSettingsVM vm = new DeviceSettingsVM();
            typeof(DeviceSettingsVM).GetField("m_pOutputModule", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, new HostOutputModule());
            typeof(DeviceSettingsVM).GetField("m_pCAMDevice", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, u_Device);
            return vm;
        }

        // Job: policy page (PolicySettingsPage) - the policies read from the host are changed and
        // applied (PolicySettingsApplyCommand); the change reaches the host's device and the view
        // models that follow the policies (PolicyChangedActionEvent, RebuildMenuEvent).
        [Fact]
        public void PolicyChange_ReachesHostAndFollowers()
        {
            SettingsDevice device = new SettingsDevice { Policies = (ulong)EPolicyFlags.Policy_NoCreateJob, PoliciesDefined = 1 };
            DeviceSettingsVM vm = CreateVM(device);
            int inPolicyEvents = 0, inMenuEvents = 0;
            vm.PolicyChangedActionEvent += (s) => inPolicyEvents++;
            vm.RebuildMenuEvent += (s) => inMenuEvents++;

            vm.ReadPolicySettingsFromDevice(false);
            Assert.True(vm.GetPolicySettings.NoCreateJob);
            Assert.False(vm.GetPolicySettings.NoSaveJob);

            vm.GetPolicySettings.NoSaveJob = true;
            vm.PolicySettingsApplyCommand.Execute(null);

            Assert.Equal((ulong)(EPolicyFlags.Policy_NoCreateJob | EPolicyFlags.Policy_NoSaveJob), device.Policies);
            Assert.Equal(1, device.PoliciesDefined);
            Assert.Equal(1, inPolicyEvents);
            Assert.Equal(1, inMenuEvents);
        }

        // Rule: cancel on the policy page drops the unapplied change and shows the host's policies
        // again; nothing is written.
        [Fact]
        public void PolicyCancel_RestoresHostPolicies()
        {
            SettingsDevice device = new SettingsDevice { Policies = (ulong)EPolicyFlags.Policy_LoadOnlyFromPendingList };
            DeviceSettingsVM vm = CreateVM(device);
            vm.ReadPolicySettingsFromDevice(false);
            vm.GetPolicySettings.LoadOnlyFromPendingList = false;

            vm.PolicySettingsCancelCommand.Execute(null);

            Assert.True(vm.GetPolicySettings.LoadOnlyFromPendingList);
            Assert.Equal(0, device.SetPoliciesCalls);
        }

        // Job: device checks page (DeviceChecksPage) - the checks read from the host when the page
        // opens are written back with a change by the apply command; the others stay as they were.
        [Fact]
        public void DeviceChecks_ReadFromHostAndWrittenBackWithChange()
        {
            SettingsDevice device = new SettingsDevice();
            device.Checks[0] = 1;           // power check
            device.Checks[3] = 1;           // suction check
            device.CheckIntervals[0] = 30;  // service schedule days
            DeviceSettingsVM vm = CreateVM(device);

            vm.ReadChecksFromDevice(false);
            Assert.True(vm.GetChecks.Power);
            Assert.False(vm.GetChecks.DrumCheck);
            Assert.Equal(30u, vm.GetChecks.ServiceScheduleDays);

            vm.GetChecks.DrumCheck = true;
            vm.GetChecks.ServiceScheduleDays = 60;
            vm.DeviceChecksApplyCommand.Execute(null);

            Assert.Equal(new sbyte[] { 1, 1, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, device.Checks);
            Assert.Equal(60u, device.CheckIntervals[0]);
            Assert.True(vm.GetChecks.DrumCheck);
        }

        // Rule (counter page): resetting a filter counter only clears it in the view model; the
        // host's counter is cleared when the counters are applied.
        [Fact]
        public void CounterReset_ReachesHostOnlyOnApply()
        {
            SettingsDevice device = new SettingsDevice();
            device.Cubages[_EAblationCubageID.AblationCubage_ActivatedCarbonFilter] = 12.5;
            DeviceSettingsVM vm = CreateVM(device);
            vm.ReadCounterSettingsFromDevice(false);
            Assert.Equal(12.5, vm.GetCounterParameters.Filter_AblatedActiveCarbon);

            vm.CounterResetCommand.Execute(ECounterReset.CounterReset_AblatedCarbon);
            Assert.Equal(0, vm.GetCounterParameters.Filter_AblatedActiveCarbon);
            Assert.Equal(12.5, device.Cubages[_EAblationCubageID.AblationCubage_ActivatedCarbonFilter]);

            vm.CounterApplyCommand.Execute(null);
            Assert.Equal(0, device.Cubages[_EAblationCubageID.AblationCubage_ActivatedCarbonFilter]);
            Assert.False(device.Cubages.ContainsKey(_EAblationCubageID.AblationCubage_ParticleFilter));
        }

        // Job: drive and cooler error texts the host asks for (IDeviceSettingsVM.Get...StringFromCode)
        // come from the Resources text tables; codes without a text come back as the code.
        [Fact]
        public void DriveErrorTexts_ComeFromTheResourceTables()
        {
            CAMInterOpLib.IDeviceSettingsVM vm = CreateVM(new SettingsDevice());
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
            SettingsDevice device = new SettingsDevice { Cooler = (_EUseCoolingRS485Device)u_inCooler };
            CAMInterOpLib.IDeviceSettingsVM vm = CreateVM(device);
            string strText;

            vm.GetSMCCoolingDeviceErrorStringFromCode(1, out strText);

            Assert.Equal(u_strExpected, strText);
        }

        [Fact]
        public void CoolerErrorText_UnknownCooler_IsNotSupported()
        {
            CAMInterOpLib.IDeviceSettingsVM vm = CreateVM(new SettingsDevice { Cooler = (_EUseCoolingRS485Device)0 });
            string strText;

            vm.GetSMCCoolingDeviceErrorStringFromCode(1, out strText);

            Assert.Equal(GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.String_SMCCoolerProtocolNotSupported, strText);
        }
    }
}
