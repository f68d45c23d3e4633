using System;
using System.Threading;
using System.Threading.Tasks;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.MQTTConnector;
using MQTTnet;
using MQTTnet.Extensions.ManagedClient;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// I4.0 reporting: the MQTT client of 004 (CMQTTClientwithQueue) is created from the IoT
    /// service parameters of the device settings, started, and its publish task (MQTTHelperTask)
    /// runs until DisposeManagedResources stops and disposes it.
    /// </summary>
    public partial class DeviceVM
    {
        private CMQTTServiceInfo m_IoTServiceParameter = null;

        /// <summary>
        /// Creates, configures and starts the MQTT client when the IoT service is used, then
        /// starts the publish task. The machine is named on the broker by the device name the
        /// output module reports.
        /// </summary>
        public async Task InitializeIoTClientAndStart(bool u_boUseIoTService, CMQTTServiceInfo u_IoTServiceParameter)
        {
            if (!u_boUseIoTService || u_IoTServiceParameter == null || m_MQTTClient != null)
                return;

            m_IoTServiceParameter = u_IoTServiceParameter;

            string strMachineUID = null;
            if (m_pOutputModule != null)
            {
                m_pOutputModule.GetDeviceName(out strMachineUID);
            }
            if (string.IsNullOrEmpty(strMachineUID))
            {
                strMachineUID = Environment.MachineName;
            }

            m_MQTTClient = new CMQTTClientwithQueue();
            m_MQTTClient.MachineUID = strMachineUID;
            m_MQTTClient.BrokerHostnameOrIP = u_IoTServiceParameter.IOT_HostName;
            m_MQTTClient.Port = (ushort)u_IoTServiceParameter.IOT_Port;
            m_MQTTClient.Protocol = (u_IoTServiceParameter.IOT_ProtocolIndex == 1) ? EProtocol.WebSocket : EProtocol.MQTT;
            m_MQTTClient.PublishingCyleTimeSec = (ushort)u_IoTServiceParameter.IOT_PublishCycleSec;
            m_MQTTClient.UserName = u_IoTServiceParameter.IOT_UserName;
            // The client disposes its secure strings, so it gets copies of the settings' ones.
            m_MQTTClient.Password = u_IoTServiceParameter.IOT_Password?.Copy();
            if (u_IoTServiceParameter.IOT_UseTLS)
            {
                m_MQTTClient.UseTLS = true;
                m_MQTTClient.CertificateAuthorityFilePath = u_IoTServiceParameter.IOT_ServerCertificateName;
                m_MQTTClient.ClientCertificateFilePath = u_IoTServiceParameter.IOT_ClientCertificateName;
                m_MQTTClient.ClientCertificatPassword = u_IoTServiceParameter.IOT_ClientCertificatePassword?.Copy();
            }

            u_IoTServiceParameter.IOT_ConnectionState = EMQTTConnectionState.Disconnected;

            // The managed client exists only after the start, so the handlers follow it.
            await m_MQTTClient.ClientStartAsync();

            m_MQTTClient.MqttClient.ConnectedAsync += async (args) => await HandleConnected(args);
            m_MQTTClient.MqttClient.DisconnectedAsync += async (args) => await HandleDisConnected(args);
            m_MQTTClient.MqttClient.ConnectingFailedAsync += async (args) => await HandleConnectingFailed(args);

            if (m_MQTTClient.MqttClient.IsConnected)
            {
                u_IoTServiceParameter.IOT_ConnectionState = EMQTTConnectionState.Connected;
            }

            bool boDemoMode = u_IoTServiceParameter.IOT_DemoMode;
            bool boJSON = u_IoTServiceParameter.IOT_UseJSON;
            m_CTS = new CancellationTokenSource();
            CancellationToken Token = m_CTS.Token;
            m_taskMQTTHelper = Task.Run(async () =>
            {
                try
                {
                    await MQTTHelperTask(Token, boDemoMode, boJSON);
                }
                catch (Exception e)
                {
                    m_MQTTHelperTaskException = e;
                    ArionGlobals.LOGFORBASE("MQTT publishing stopped: " + e.Message);
                }
            });
        }

        private Task HandleConnected(MqttClientConnectedEventArgs u_Args)
        {
            if (m_IoTServiceParameter != null)
                m_IoTServiceParameter.IOT_ConnectionState = EMQTTConnectionState.Connected;
            return Task.CompletedTask;
        }

        private Task HandleDisConnected(MqttClientDisconnectedEventArgs u_Args)
        {
            if (m_IoTServiceParameter != null)
                m_IoTServiceParameter.IOT_ConnectionState = EMQTTConnectionState.Disconnected;
            return Task.CompletedTask;
        }

        private Task HandleConnectingFailed(ConnectingFailedEventArgs u_Args)
        {
            if (m_IoTServiceParameter != null)
                m_IoTServiceParameter.IOT_ConnectionState = EMQTTConnectionState.Failed;
            return Task.CompletedTask;
        }
    }
}
