using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using GALDEVIO.Zaldavex.BasicCLRLib.InfoService;
using Xunit;

namespace Zaldavex.Tests.BasicCLRLib
{
	// The service e-mail the native host sends through the COM class CSMTPAccessor; its result is only
	// logged through ArionGlobals.LOGFORBASE -> DllLogMsg of the ArionGlobals stand-in (which also shows the
	// stand-in is found beside the test output under the name .NET probes for "ArionGlobals.dll").
	public class CSMTPAccessorTests
	{
		// .NET keeps its own copy of the environment on Linux; the native stand-in reads the process one.
		[DllImport("libc.so.6")]
		private static extern int setenv(string name, string value, int overwrite);

		private readonly string m_strLogFile = Path.Combine(Path.GetTempPath(), "zbasic_" + Guid.NewGuid().ToString("N") + ".log");

		public CSMTPAccessorTests()
		{
			setenv("ARIONGLOBALS_LOG", m_strLogFile, 1);
		}

		// Sends as the host does (through the interface), without the test's SynchronizationContext, so the
		// completion callback runs on the thread pool.
		private static void Send(string u_strSubject, int u_inPort)
		{
			SynchronizationContext Saved = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(null);
			try
			{
				CAMInterOpLib.ISMTPAccessor Accessor = new CSMTPAccessor();
				Accessor.SendSmtpMessage("unused", "127.0.0.1", "service@example.com", u_strSubject, "Body text",
					"", "", 0, (int)ECommunicationTypeSMTP.Normal, u_inPort);
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(Saved);
			}
		}

		private string WaitForLogLine(string u_strPart)
		{
			Stopwatch Watch = Stopwatch.StartNew();
			while (Watch.ElapsedMilliseconds < 15000)
			{
				if (File.Exists(m_strLogFile))
				{
					string Line = File.ReadAllLines(m_strLogFile).FirstOrDefault(l => l.Contains(u_strPart));
					if (Line != null)
						return Line;
				}
				Thread.Sleep(50);
			}
			return null;
		}

		[Fact]
		public async Task ServiceMailArrivesWithSenderRecipientFirstSubjectLineAndIsLoggedAsSent()
		{
			using SmtpListener Server = new SmtpListener();

			Send("Service alarm" + Environment.NewLine + "Details", Server.Port);

			Assert.Same(Server.Received, await Task.WhenAny(Server.Received, Task.Delay(15000)));
			Assert.Equal("<service@example.com>", Server.MailFrom);
			Assert.Equal("<service@example.com>", Server.RcptTo);
			Assert.Contains("Subject: Service alarm\n", Server.Data);
			Assert.Contains("Body text", Server.Data);
			string Line = WaitForLogLine("'Service alarm'");
			Assert.NotNull(Line);
			Assert.StartsWith("module 0, CSMTPAccessor.cs(", Line);
			Assert.EndsWith("has successfully sent the message 'Service alarm' to user service@example.com", Line);
		}

		[Fact]
		public void ClosedPortLogsTheErrorAndNotSent()
		{
			TcpListener Probe = new TcpListener(IPAddress.Loopback, 0);
			Probe.Start();
			int inClosedPort = ((IPEndPoint)Probe.LocalEndpoint).Port;
			Probe.Stop();

			Send("Closed port alarm", inClosedPort);

			string Line = WaitForLogLine("'Closed port alarm'");
			Assert.NotNull(Line);
			Assert.Contains("failed to sent the message 'Closed port alarm' to user service@example.com, sending error: System.Net.Mail.SmtpException", Line);
			Thread.Sleep(200);
			Assert.DoesNotContain(File.ReadAllLines(m_strLogFile), l => l.Contains("successfully sent the message 'Closed port alarm'"));
		}
	}
}
