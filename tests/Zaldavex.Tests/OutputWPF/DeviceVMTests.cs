using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CAMHost;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;
using Zaldavex.Tests.MQTTConnector;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// DeviceVM driven the way the native CAM host drives it (on the CAMHost stand-in):
    /// commands reach the host's output module, the host pushes device states through
    /// CAMInterOpLib.IDeviceVM, and the MQTT connector reports to a local mosquitto.
    /// </summary>
    public class DeviceVMTests
    {
        /// <summary>
        /// DeviceVM holds WPF values (Visibility) in its fields and takes the WPF dispatcher in its
        /// constructor, so it loads only where WPF has a run time (Windows); elsewhere these facts
        /// are skipped.
        /// </summary>
        public sealed class WpfRuntimeFactAttribute : FactAttribute
        {
            public WpfRuntimeFactAttribute()
            {
                if (Type.GetType("System.Windows.Visibility, PresentationCore") == null)
                {
                    Skip = "DeviceVM needs WPF's run time (PresentationCore), which this machine has not";
                }
            }
        }

        /// <summary>
        /// SetCAMOutputModule stores the module, then reads the unit manager and the active device
        /// through the native globals library (COM objects over P/Invoke), which a test cannot reach;
        /// the two references are stored as it stores them.
        /// </summary>
        internal static DeviceVM NewDeviceVM(CAMInterOpLib.ICAMOutputModule u_Module, CAMDeviceLib.ICAMDevice u_Device)
        {
            DeviceVM vm = new DeviceVM();
            typeof(DeviceVM).GetField("m_pOutputModule", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, u_Module);
            typeof(DeviceVM).GetField("m_pCAMDevice", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, u_Device);
            return vm;
        }

        // Manual control of the X axis (MoveAxisXPage): a move command reaches the host's
        // ICAMOutputModule.ToolMove with its axis and distance (towards home is negative): the
        // host's device moves X and pushes the position back; a manual move runs until stop.
        [WpfRuntimeFact]
        public void ManualAxisXCommands_ReachHostToolMove()
        {
            HostCAMDevice device = new HostCAMDevice { AxisXPosition = 50.0 };
            HostOutputModule module = new HostOutputModule { ModuleMgr = new HostModuleMgr(device) };
            DeviceVM vm = NewDeviceVM(module, device);
            module.DeviceVM = vm;

            vm.MoveXCommand.Execute(new MoveAxisParams(EAxisDirection.Home, EAxisSpeed.Fast, 12.5));
            Assert.Equal(37.5, device.AxisXPosition);
            Assert.Equal(0.0, device.AxisZPosition);
            Assert.Equal(0.0, device.AxisZMillingPosition);
            Assert.Equal(37.5, vm.HeadPositionXMM);

            vm.ManualMoveXCommand.Execute(new ManualMoveAxisParams(EAxisDirection.Front, EAxisSpeed.Slow));
            Assert.Equal(CAMInterOpLib._EAxisLEDStatus.On_Green, vm.LEDStatusMoving);
            vm.StopXCommand.Execute(null);
            Assert.Equal(CAMInterOpLib._EAxisLEDStatus.Off, vm.LEDStatusMoving);
        }

        // The host pushes device states through CAMInterOpLib.IDeviceVM; the view model takes
        // them over and tells the views which properties changed, and only those.
        [WpfRuntimeFact]
        public void HostPushes_ChangeDeviceProperties()
        {
            DeviceVM vm = new DeviceVM();
            CAMInterOpLib.IDeviceVM itf = vm;
            List<string> changed = new List<string>();
            ((INotifyPropertyChanged)vm).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            itf.UpdateTemperatures(21.5, 0.0, 30.0, 0.0);
            itf.UpdateAxisMoveAllowed(false, true, false);

            Assert.Equal(21.5, vm.Temperature1);
            Assert.Equal(30.0, vm.Temperature2);
            Assert.True(vm.AxisZMoveAllowed);
            Assert.True(vm.AxisAnyMoveAllowed);
            Assert.Equal(new[] { "Temperature1", "Temperature2", "AxisZMoveAllowed", "AxisAnyMoveAllowed" }, changed);
        }

        // I4.0 reporting. With the IoT service on, DeviceVM starts the MQTT connector from its
        // IoT service parameters; each cycle publishes the machine as ONLINE, the status of the running
        // job and the device status the device reports, under the device's name; teardown stops the connector,
        // which leaves the machine OFFLINE.
        [WpfRuntimeFact]
        public async Task IoTOn_PublishesDeviceStatusToBroker()
        {
            using MosquittoBroker broker = new MosquittoBroker();
            List<string> received = new List<string>();
            var subscriber = await broker.SubscribeAsync("Engraver1/#", received);

            HostCAMDevice device = new HostCAMDevice { DeviceName = "Engraver1" };
            device.Settings.MQTTTopics.AddRange(new[] { "Temperature/Laser", "Counter" });
            device.Settings.MQTTPayloads.AddRange(new[] { "21.5", "7" });
            HostOutputModule module = new HostOutputModule { ModuleMgr = new HostModuleMgr(device) };
            DeviceVM vm = NewDeviceVM(module, device);
            vm.UpdateJobActiveEventHandler(null, "Job1", true, false);

            CMQTTServiceInfo iot = new CMQTTServiceInfo { IOT_HostName = "127.0.0.1", IOT_UseJSON = true };
            iot.SetIOT_Params(1, 0, false, broker.Port, false, true);
            await vm.InitializeIoTClientAndStart(true, iot);

            Assert.True(await WaitUntil(() => Has(received, "Engraver1/Device_Status=") && Has(received, "Engraver1/Current_Job="), 10000));
            string[] messages = Snapshot(received);
            Assert.Contains("Engraver1/CONNECTION=ONLINE", messages);
            Assert.Contains("Engraver1/Device_Status={\"Temperature\":{\"Laser\":21.5},\"Counter\":7.0}", messages);
            Assert.Contains(messages, m => m.StartsWith("Engraver1/Current_Job=") && m.Contains("\"JobName\":\"Job1\"") && m.Contains("\"Status\":\"RUNNING\""));
            Assert.Equal(EMQTTConnectionState.Connected, iot.IOT_ConnectionState);

            try
            {
                vm.Dispose();
            }
            catch (ArgumentException)
            {
                // the stand-ins are no COM objects: the release of the host references refuses them
            }
            Assert.True(await WaitUntil(() => Has(received, "Engraver1/CONNECTION=OFFLINE"), 10000));
            subscriber.Dispose();
        }

        internal static bool Has(List<string> u_Received, string u_strPrefix)
        {
            return Snapshot(u_Received).Any(m => m.StartsWith(u_strPrefix));
        }

        private static string[] Snapshot(List<string> u_Received)
        {
            lock (u_Received)
                return u_Received.ToArray();
        }

        internal static async Task<bool> WaitUntil(Func<bool> u_Condition, int u_Ms)
        {
            Stopwatch Watch = Stopwatch.StartNew();
            while (!u_Condition())
            {
                if (Watch.ElapsedMilliseconds > u_Ms)
                    return false;
                await Task.Delay(50);
            }
            return true;
        }
    }
}
