/*
 * Tests the mosquitto settings view model on a mosquitto.conf in a temporary directory of its own,
 * which Dispose deletes. Each test builds the view model on that path, which loads the file at
 * once, then sets its properties and runs ApplyCommand and sometimes CancelCommand. It then checks
 * the values read back, the lines written, or how a real mosquitto broker started on the written
 * file answers a raw MQTT CONNECT. FreePort and Connect serve only that broker test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GALDEVIO.IoTServiceSettingsWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.IoTServiceSettingsWPF
{
	public class IoTServiceSettingsVMTests : IDisposable
	{
		private readonly string m_strDir = Directory.CreateTempSubdirectory("ziot_").FullName;
		private string ConfFile => Path.Combine(m_strDir, "mosquitto.conf");

		public void Dispose()
		{
			Directory.Delete(m_strDir, true);
		}

		/// <summary>
		/// Binding to port 0 lets the system choose an unused loopback port; the listener is
		/// stopped at once, so the number is only handed on for the broker to bind.
		/// </summary>
		private static int FreePort()
		{
			TcpListener Probe = new TcpListener(IPAddress.Loopback, 0);
			Probe.Start();
			int inPort = ((IPEndPoint)Probe.LocalEndpoint).Port;
			Probe.Stop();
			return inPort;
		}

		// Apply writes the file, the start loads it and Cancel rereads it; the written port stays
		// when protocol/allow_anonymous lines follow the listener line.
		[Theory]
		[InlineData(0, false, 1884)]
		[InlineData(0, true, 1885)]
		[InlineData(1, false, 9443)]
		[InlineData(1, true, 9444)]
		public void AppliedConfigurationReadsBackTheSameValues(int u_inProtocol, bool u_boAnonymous, int u_inPort)
		{
			IoTServiceSettingsVM cVM = new IoTServiceSettingsVM(ConfFile);
			// The file does not exist yet, so the load done by the constructor does not report
			// Success.
			Assert.False(cVM.Success);
			cVM.ProtocolIndex = u_inProtocol;
			cVM.AllowAnonymous = u_boAnonymous;
			cVM.ListenerPort = u_inPort;
			cVM.PasswordFileName = u_boAnonymous ? "" : "/etc/mosquitto/passwd";
			cVM.RequireClientCertificate = true;
			cVM.CAFileName = "/etc/mosquitto/ca.crt";
			cVM.CAPath = "/etc/mosquitto/ca";
			cVM.ClientCertificateFileName = "/etc/mosquitto/server.crt";
			cVM.ClientKeyFileName = "/etc/mosquitto/server.key";
			cVM.ApplyCommand.Execute(null);
			Assert.True(cVM.Success, cVM.StatusText);

			// These edits come after Apply and are never written; Cancel must drop them by
			// rereading the file, so the checks below see the applied values again.
			cVM.ListenerPort = 1;
			cVM.CAFileName = "changed";
			cVM.CancelCommand.Execute(null);

			// The cancelled view model and a new one loading the same file must agree, so both the
			// reread and a fresh start are covered.
			foreach (IoTServiceSettingsVM cRead in new[] { cVM, new IoTServiceSettingsVM(ConfFile) })
			{
				Assert.True(cRead.Success, cRead.StatusText);
				Assert.Equal(u_inProtocol, cRead.ProtocolIndex);
				Assert.Equal(u_boAnonymous, cRead.AllowAnonymous);
				Assert.Equal(u_inPort, cRead.ListenerPort);
				Assert.Equal(u_boAnonymous ? "" : "/etc/mosquitto/passwd", cRead.PasswordFileName);
				Assert.True(cRead.RequireClientCertificate);
				Assert.Equal("/etc/mosquitto/ca.crt", cRead.CAFileName);
				Assert.Equal("/etc/mosquitto/ca", cRead.CAPath);
				Assert.Equal("/etc/mosquitto/server.crt", cRead.ClientCertificateFileName);
				Assert.Equal("/etc/mosquitto/server.key", cRead.ClientKeyFileName);
			}
		}

		// Apply states the anonymous access either way, so the broker's own default does not decide it.
		[Theory]
		[InlineData(true, "allow_anonymous true")]
		[InlineData(false, "allow_anonymous false")]
		public void AppliedConfigurationStatesAnonymousAccess(bool u_boAnonymous, string u_strExpectedLine)
		{
			IoTServiceSettingsVM cVM = new IoTServiceSettingsVM(ConfFile);
			cVM.AllowAnonymous = u_boAnonymous;
			cVM.ApplyCommand.Execute(null);
			Assert.True(cVM.Success, cVM.StatusText);
			Assert.Contains(u_strExpectedLine, File.ReadAllLines(ConfFile));
		}

		// Load at start on Debian's stock mosquitto.conf (no listener line): the port is the default (1883 for MQTT
		// without anonymous access), and Apply writes that port, not "listener 0".
		[Fact]
		public void StockFileWithoutListenerGetsTheDefaultPort()
		{
			File.WriteAllLines(ConfFile, new[] { "pid_file /run/mosquitto/mosquitto.pid", "persistence true",
				"persistence_location /var/lib/mosquitto/", "log_dest file /var/log/mosquitto/mosquitto.log", "include_dir /etc/mosquitto/conf.d" });
			IoTServiceSettingsVM cVM = new IoTServiceSettingsVM(ConfFile);
			Assert.True(cVM.Success, cVM.StatusText);
			Assert.Equal(1883, cVM.ListenerPort);
			cVM.ApplyCommand.Execute(null);
			Assert.Contains("listener 1883", File.ReadAllLines(ConfFile));
		}

		// Apply, against the real broker: Debian's mosquitto loads the written file, listens on the written port
		// and answers an MQTT CONNECT as allow_anonymous says (0 = accepted, 5 = not authorised).
		[Theory]
		[InlineData(true, 0)]
		[InlineData(false, 5)]
		public void MosquittoAcceptsTheWrittenFile(bool u_boAnonymous, byte u_byExpectedReturnCode)
		{
			IoTServiceSettingsVM cVM = new IoTServiceSettingsVM(ConfFile);
			cVM.AllowAnonymous = u_boAnonymous;
			// A free port keeps the broker from clashing with one already listening on the default
			// port.
			cVM.ListenerPort = FreePort();
			cVM.ApplyCommand.Execute(null);
			Assert.True(cVM.Success, cVM.StatusText);

			using Process cBroker = Process.Start(new ProcessStartInfo("mosquitto", "-c " + ConfFile) { RedirectStandardError = true, RedirectStandardOutput = true });
			try
			{
				using TcpClient cClient = Connect(cVM.ListenerPort, cBroker);
				NetworkStream cStream = cClient.GetStream();
				cStream.ReadTimeout = 5000;
				// MQTT 3.1.1 CONNECT, clean session, keep alive 60 s, client id "z"
				byte[] abyConnect = { 0x10, 13, 0, 4, (byte)'M', (byte)'Q', (byte)'T', (byte)'T', 4, 2, 0, 60, 0, 1, (byte)'z' };
				cStream.Write(abyConnect, 0, abyConnect.Length);
				// CONNACK is four bytes: type 0x20, remaining length 2, the session-present flag,
				// then the return code. The loop is needed because a stream Read may return fewer
				// bytes than asked.
				byte[] abyConnAck = new byte[4];
				int inRead = 0;
				while (inRead < 4)
				{
					int inNow = cStream.Read(abyConnAck, inRead, 4 - inRead);
					Assert.True(inNow > 0, "broker closed the connection");
					inRead += inNow;
				}
				Assert.Equal(new byte[] { 0x20, 2, 0, u_byExpectedReturnCode }, abyConnAck);
			}
			finally
			{
				// The broker runs until killed, so it is stopped in finally even when an assertion
				// fails; the wait is bounded at 5 s.
				cBroker.Kill();
				cBroker.WaitForExit(5000);
			}
		}

		/// <summary>
		/// Retries the connection every 50 ms while the broker starts listening. After 5 s the
		/// exception filter is false, so the SocketException propagates and fails the test.
		/// </summary>
		private static TcpClient Connect(int u_inPort, Process u_Broker)
		{
			Stopwatch cWatch = Stopwatch.StartNew();
			while (true)
			{
				// A broker that has exited has usually rejected the file, and its standard error
				// shows why.
				if (u_Broker.HasExited)
					Assert.Fail("mosquitto stopped: " + u_Broker.StandardError.ReadToEnd());
				try
				{
					return new TcpClient("127.0.0.1", u_inPort);
				}
				catch (SocketException) when (cWatch.ElapsedMilliseconds < 5000)
				{
					Thread.Sleep(50);
				}
			}
		}
	}
}
