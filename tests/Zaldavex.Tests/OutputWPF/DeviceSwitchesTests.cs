using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using CAMHost;
using GALDEVIO.Zaldavex.BasicCLRLib.RegistryWPF;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;
using Zaldavex.Tests.MQTTConnector;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// Device switches on the CAMHost stand-in: the axis sensor switches of the axis settings
    /// page, the drum vacuum toggle of the output page and the IoT login of the info service page.
    /// DeviceVM and the program's registry key need WPF's run time (Windows); the axis page runs here.
    /// </summary>
    public class DeviceSwitchesTests
    {
        // Axis settings page (AxisSettingsPage) - the ticked "right sensor disabled" switches of X
        // and Z are unticked and applied: the switches reach the host's axes and stay unticked when
        // the page reads back; the home sensors, which have no switch, keep the device's setting.
        [Fact]
        public void AxisSensorSwitches_ReachHostAndReadBack()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.AxisXSensorHome = 1;
            device.Settings.AxisXSensorFront = 1;
            device.Settings.AxisZSensorHome = 1;
            device.Settings.AxisZSensorFront = 1;
            DeviceSettingsVM vm = DeviceSettingsVMTests.CreateVM(device);
            vm.ReadAxisParameters();
            Assert.True(vm.GetAxisParameters.AxisX_DisableSensorRight);
            Assert.True(vm.GetAxisParameters.AxisZ_DisableSensorRight);

            vm.GetAxisParameters.AxisX_DisableSensorRight = false;
            vm.GetAxisParameters.AxisZ_DisableSensorRight = false;
            vm.ApplyPageCommand.Execute("Axis");

            Assert.False(vm.GetAxisParameters.AxisX_DisableSensorRight);
            Assert.False(vm.GetAxisParameters.AxisZ_DisableSensorRight);
            Assert.Equal(0, device.Settings.AxisXSensorFront);
            Assert.Equal(0, device.Settings.AxisZSensorFront);
            Assert.Equal(1, device.Settings.AxisXSensorHome);
            Assert.Equal(1, device.Settings.AxisZSensorHome);
        }

        // Drum vacuum toggle of the output page (Button_DrumVacuum) - switched on and off, the
        // drum vacuum of the host's device follows.
        [DeviceVMTests.WpfRuntimeFact]
        public void DrumVacuumToggle_SwitchesHostVacuum()
        {
            HostCAMDevice device = new HostCAMDevice();
            DeviceVM vm = DeviceVMTests.NewDeviceVM(new HostOutputModule { ModuleMgr = new HostModuleMgr(device) }, device);

            vm.DrumVacuumCommand.Execute(true);
            Assert.Equal(1, device.Settings.DrumVacuumOn);
            vm.DrumVacuumCommand.Execute(false);
            Assert.Equal(0, device.Settings.DrumVacuumOn);
        }

        // IoT login (InfoServiceSettingsPage) - the password typed on the page is kept with the
        // other IoT settings when the page is left; at the next start (a new settings view model reads
        // them) DeviceVM's MQTT client logs in with it to a broker that refuses anonymous clients and
        // reports the machine ONLINE.
        [DeviceVMTests.WpfRuntimeFact]
        public async Task IoTPassword_IsKeptAndLogsIn()
        {
            ModifyRegistry reg = new ModifyRegistry();
            Dictionary<string, string> kept = InfoServiceIoTTests.s_astrIoTValues.ToDictionary(n => n, n => reg.Read(n) ?? "");
            using MosquittoBroker broker = new MosquittoBroker(0, "engraver", "s3cret");
            List<string> received = new List<string>();
            var subscriber = await broker.SubscribeAsync("#", received);

            HostCAMDevice device = new HostCAMDevice { DeviceName = "Engraver1" };
            DeviceVM deviceVM = DeviceVMTests.NewDeviceVM(new HostOutputModule { ModuleMgr = new HostModuleMgr(device) }, device);
            try
            {
                DeviceSettingsVM pageVM = DeviceSettingsVMTests.CreateVM(device);
                pageVM.ReadInfoServiceParameters();
                CMQTTServiceInfo iot = pageVM.GetInfoServiceSettings.IoTServiceParameter;
                pageVM.GetInfoServiceSettings.IOT_UseService = true;
                iot.IOT_HostName = "127.0.0.1";
                iot.IOT_UserName = "engraver";
                iot.SetIOT_Params(1, 0, false, broker.Port, false, false);
                iot.IOT_Password = new NetworkCredential(string.Empty, "s3cret").SecurePassword;
                pageVM.WriteInfoServiceParameters();

                DeviceSettingsVM startVM = DeviceSettingsVMTests.CreateVM(device);
                startVM.ReadInfoServiceParameters();
                deviceVM.SetViewModels(startVM);

                Assert.True(await DeviceVMTests.WaitUntil(() => DeviceVMTests.Has(received, "Engraver1/CONNECTION=ONLINE"), 10000));
            }
            finally
            {
                try
                {
                    deviceVM.Dispose();
                }
                catch (ArgumentException)
                {
                    // the stand-ins are no COM objects: the release of the host references refuses them
                }
                foreach (KeyValuePair<string, string> value in kept)
                {
                    reg.Write(value.Key, value.Value);
                }
                subscriber.Dispose();
            }
        }
    }
}
