using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;

namespace Zaldavex.Tests.MQTTConnector
{
	// Debian's mosquitto on 127.0.0.1, on a free port, with a minimal config; stopped on Dispose.
	// Given a user and password, it lets in only that login (a password file of mosquitto_passwd).
	// Given listener lines (e.g. certfile and keyfile), they follow the listener line.
	internal sealed class MosquittoBroker : IDisposable
	{
		private readonly Process m_Process;
		private readonly string m_Dir;

		private readonly string m_strUser, m_strPassword;

		public MosquittoBroker(int u_Port = 0, string u_strUser = null, string u_strPassword = null, string u_strListenerConf = null)
		{
			Port = u_Port != 0 ? u_Port : FreePort();
			m_Dir = Directory.CreateTempSubdirectory("zmqtt").FullName;
			string ConfFile = Path.Combine(m_Dir, "mosquitto.conf");
			string Login = "allow_anonymous true\n";
			if (u_strUser != null)
			{
				m_strUser = u_strUser;
				m_strPassword = u_strPassword;
				string PasswordFile = Path.Combine(m_Dir, "passwd");
				Process.Start("mosquitto_passwd", new[] { "-b", "-c", PasswordFile, u_strUser, u_strPassword }).WaitForExit();
				// started as root, mosquitto reads the file as its own user: the folder lets it through
				if (!OperatingSystem.IsWindows())
					File.SetUnixFileMode(m_Dir, File.GetUnixFileMode(m_Dir) | UnixFileMode.OtherExecute);
				Login = "allow_anonymous false\npassword_file " + PasswordFile + "\n";
			}
			File.WriteAllText(ConfFile, "listener " + Port + " 127.0.0.1\n" + u_strListenerConf + Login);
			m_Process = Process.Start(new ProcessStartInfo("mosquitto", "-c " + ConfFile) { RedirectStandardError = true, RedirectStandardOutput = true });
			m_Process.BeginErrorReadLine();
			m_Process.BeginOutputReadLine();

			Stopwatch Watch = Stopwatch.StartNew();
			while (true)
			{
				try
				{
					using TcpClient Probe = new TcpClient();
					Probe.Connect(IPAddress.Loopback, Port);
					return;
				}
				catch (SocketException) when (Watch.ElapsedMilliseconds < 5000 && !m_Process.HasExited)
				{
					Thread.Sleep(50);
				}
			}
		}

		public int Port { get; }

		public static int FreePort()
		{
			TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
			Listener.Start();
			int Port = ((IPEndPoint)Listener.LocalEndpoint).Port;
			Listener.Stop();
			return Port;
		}

		// an MQTTnet client subscribed to u_strFilter; received messages go into u_Received as "topic=payload"
		public async Task<IMqttClient> SubscribeAsync(string u_strFilter, List<string> u_Received)
		{
			IMqttClient Client = new MqttClientFactory().CreateMqttClient();
			Client.ApplicationMessageReceivedAsync += e =>
			{
				lock (u_Received)
					u_Received.Add(e.ApplicationMessage.Topic + "=" + e.ApplicationMessage.ConvertPayloadToString());
				return Task.CompletedTask;
			};
			MqttClientOptionsBuilder Options = new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", Port);
			if (m_strUser != null)
				Options.WithCredentials(m_strUser, m_strPassword);
			await Client.ConnectAsync(Options.Build());
			await Client.SubscribeAsync(u_strFilter);
			return Client;
		}

		public void Dispose()
		{
			if (!m_Process.HasExited)
				m_Process.Kill();
			m_Process.WaitForExit(3000);
			m_Process.Dispose();
			Directory.Delete(m_Dir, true);
		}
	}
}
