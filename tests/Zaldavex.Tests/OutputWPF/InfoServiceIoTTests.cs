using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CAMHost;
using GALDEVIO.Zaldavex.BasicCLRLib.RegistryWPF;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;
using Zaldavex.Tests.MQTTConnector;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// The info service settings page on the CAMHost stand-in: its values are written when
    /// the page is left (DeviceSettingsVM.WriteInfoServiceParameters), and the IoT reporting switched
    /// on there starts through DeviceVM's own IoT start. The IoT settings are kept in the program's
    /// registry key and DeviceVM needs WPF's run time, so this runs where WPF does (Windows).
    /// </summary>
    public class InfoServiceIoTTests
    {
        internal static readonly string[] s_astrIoTValues = { "IOT_UseService", "IOT_HostName", "IOT_UserName", "IOT_Password", "IOT_ServerCertificateName",
            "IOT_ClientCertificateName", "IOT_ClientCertificatePassword", "IOT_PublishCycleSec", "IOT_ProtocolIndex", "IOT_UseTLS", "IOT_Port", "IOT_DemoMode", "IOT_UseJSON" };

        private static void SetHost(object u_VM, object u_Module, object u_Device)
        {
            u_VM.GetType().GetField("m_pOutputModule", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(u_VM, u_Module);
            u_VM.GetType().GetField("m_pCAMDevice", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(u_VM, u_Device);
        }

        // IoT reporting switched on in the settings. The page's IoT switch is turned on and the page
        // left: the settings are kept, and DeviceVM's MQTT client reports the machine ONLINE to the broker.
        [DeviceVMTests.WpfRuntimeFact]
        public async Task IoTSwitchedOn_StartsReporting()
        {
            ModifyRegistry reg = new ModifyRegistry();
            Dictionary<string, string> kept = s_astrIoTValues.ToDictionary(n => n, n => reg.Read(n) ?? "");
            using MosquittoBroker broker = new MosquittoBroker();
            List<string> received = new List<string>();
            var subscriber = await broker.SubscribeAsync("#", received);

            HostOutputModule module = new HostOutputModule();
            HostCAMDevice device = new HostCAMDevice();
            DeviceSettingsVM settingsVM = new DeviceSettingsVM();
            DeviceVM deviceVM = new DeviceVM();
            SetHost(settingsVM, module, device);
            SetHost(deviceVM, module, device);
            settingsVM.SetViewModels(deviceVM, null);
            try
            {
                settingsVM.ReadInfoServiceParameters();
                settingsVM.GetInfoServiceSettings.IOT_UseService = true;
                settingsVM.GetInfoServiceSettings.IoTServiceParameter.IOT_HostName = "127.0.0.1";
                settingsVM.GetInfoServiceSettings.IoTServiceParameter.SetIOT_Params(1, 0, false, broker.Port, false, false);
                settingsVM.WriteInfoServiceParameters();

                Stopwatch watch = Stopwatch.StartNew();
                Func<bool> online = () => { lock (received) return received.Any(m => m.EndsWith("/CONNECTION=ONLINE")); };
                while (!online() && watch.ElapsedMilliseconds < 10000)
                {
                    await Task.Delay(50);
                }
                Assert.True(online());
                Assert.True(settingsVM.GetInfoServiceSettings.IOT_UseService);
                Assert.Equal(broker.Port, settingsVM.GetInfoServiceSettings.IoTServiceParameter.IOT_Port);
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
