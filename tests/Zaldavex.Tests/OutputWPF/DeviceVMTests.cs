using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;
using Zaldavex.Tests.MQTTConnector;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// DeviceVM (issue 16) driven the way the native CAM host drives it: commands reach the host's
    /// output module, the host pushes device states through CAMInterOpLib.IDeviceVM, and the MQTT
    /// connector reports to a local mosquitto.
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
        /// The host objects as the native CAM application hands them in, recording every call; out
        /// values are answered by Answer (else their defaults).
        /// </summary>
        public class HostRecorder : DispatchProxy
        {
            public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();
            public Action<string, object[]> Answer { get; set; }

            protected override object Invoke(MethodInfo u_Method, object[] u_Args)
            {
                ParameterInfo[] aParams = u_Method.GetParameters();
                for (int i = 0; i < aParams.Length; i++)
                {
                    Type ElementType = aParams[i].ParameterType.IsByRef ? aParams[i].ParameterType.GetElementType() : null;
                    if (ElementType != null && ElementType.IsValueType && u_Args[i] == null)
                        u_Args[i] = Activator.CreateInstance(ElementType);
                }
                Answer?.Invoke(u_Method.Name, u_Args);
                lock (Calls)
                    Calls.Add((u_Method.Name, (object[])u_Args.Clone()));
                return u_Method.ReturnType == typeof(void) ? null : (u_Method.ReturnType.IsValueType ? Activator.CreateInstance(u_Method.ReturnType) : null);
            }
        }

        /// <summary>The active device of the host: an ICAMDevice that is also an output device.</summary>
        public interface IHostOutputDevice : CAMDeviceLib.ICAMDevice, CAMDeviceLib.ICAMOutputDevice
        {
        }

        /// <summary>
        /// SetCAMOutputModule stores the module, then reads the unit manager and the active device
        /// through the native globals library (COM objects over P/Invoke), which a test cannot reach;
        /// the two references are stored as it stores them.
        /// </summary>
        private static DeviceVM NewDeviceVM(CAMInterOpLib.ICAMOutputModule u_Module, CAMDeviceLib.ICAMDevice u_Device)
        {
            DeviceVM vm = new DeviceVM();
            typeof(DeviceVM).GetField("m_pOutputModule", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, u_Module);
            typeof(DeviceVM).GetField("m_pCAMDevice", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, u_Device);
            return vm;
        }

        // Job: manual control of the X axis (MoveAxisXPage): a move command reaches the host's
        // ICAMOutputModule.ToolMove with its axis, speed and distance; stop follows as a stop move.
        [WpfRuntimeFact]
        public void ManualAxisXCommands_ReachHostToolMove()
        {
            CAMInterOpLib.ICAMOutputModule module = DispatchProxy.Create<CAMInterOpLib.ICAMOutputModule, HostRecorder>();
            HostRecorder host = (HostRecorder)(object)module;
            DeviceVM vm = NewDeviceVM(module, null);

            vm.MoveXCommand.Execute(new MoveAxisParams(EAxisDirection.Home, EAxisSpeed.Fast, 12.5));
            vm.StopXCommand.Execute(null);

            var moves = host.Calls.Where(c => c.Name == "ToolMove").ToList();
            Assert.Equal(2, moves.Count);
            // ToolMove(boAxisX, cmd, boFast, position, value, boMillingAxis): towards home is negative
            Assert.Equal(new object[] { (sbyte)1, CAMInterOpLib._EToolMoveCmd.ToolMoveCmd_Move, (sbyte)1, 0.0, -12.5, (sbyte)0 }, moves[0].Args);
            Assert.Equal(CAMInterOpLib._EToolMoveCmd.ToolMoveCmd_Stop, moves[1].Args[1]);
        }

        // Job: the host pushes device states through CAMInterOpLib.IDeviceVM; the view model takes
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

        // Job: I4.0 reporting. With the IoT service on, DeviceVM starts the MQTT connector from its
        // IoT service parameters; each cycle publishes the machine as ONLINE, the status of the running
        // job and the device status the device reports, under the device's name; teardown stops the connector,
        // which leaves the machine OFFLINE.
        [WpfRuntimeFact]
        public async Task IoTOn_PublishesDeviceStatusToBroker()
        {
            using MosquittoBroker broker = new MosquittoBroker();
            List<string> received = new List<string>();
            var subscriber = await broker.SubscribeAsync("Engraver1/#", received);

            CAMInterOpLib.ICAMOutputModule module = DispatchProxy.Create<CAMInterOpLib.ICAMOutputModule, HostRecorder>();
            ((HostRecorder)(object)module).Answer = (name, args) => { if (name == "GetDeviceName") args[0] = "Engraver1"; };
            IHostOutputDevice device = DispatchProxy.Create<IHostOutputDevice, HostRecorder>();
            ((HostRecorder)(object)device).Answer = (name, args) =>
            {
                if (name == "GetMQTTDeviceData")
                {
                    args[1] = new[] { "Temperature/Laser", "Counter" };
                    args[2] = new[] { "21.5", "7" };
                }
            };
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
                // the recorders are no COM objects: the release of the host references refuses them
            }
            Assert.True(await WaitUntil(() => Has(received, "Engraver1/CONNECTION=OFFLINE"), 10000));
            subscriber.Dispose();
        }

        private static bool Has(List<string> u_Received, string u_strPrefix)
        {
            return Snapshot(u_Received).Any(m => m.StartsWith(u_strPrefix));
        }

        private static string[] Snapshot(List<string> u_Received)
        {
            lock (u_Received)
                return u_Received.ToArray();
        }

        private static async Task<bool> WaitUntil(Func<bool> u_Condition, int u_Ms)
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
