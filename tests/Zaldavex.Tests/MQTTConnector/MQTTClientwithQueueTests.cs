/*
 * Runs CMQTTClientwithQueue against a real mosquitto broker that MosquittoBroker starts for each
 * test, and checks what a separate MQTTnet subscriber receives as "topic=payload" strings. The
 * subscriber's receive callback fills a shared list on its own thread, so every read goes through
 * Snapshot under the same lock. Delivery is asynchronous, so WaitUntil polls for results instead
 * of asserting at once. The tests cover ordered delivery under the machine UID, queueing while no
 * broker listens, the retained OFFLINE on stop, failed connects on a wrong port or TLS mismatch,
 * and TLS trust through a designated CA file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using GALDEVIO.Zaldavex.MQTTConnector;
using MQTTnet;
using MQTTnet.Protocol;
using Xunit;

namespace Zaldavex.Tests.MQTTConnector
{
	public class MQTTClientwithQueueTests
	{
		/// <summary>
		/// Every connector targets loopback over plain MQTT unless a test changes TLS settings
		/// afterwards; FreePort returns a TCP port, so the ushort cast cannot overflow.
		/// </summary>
		private static CMQTTClientwithQueue NewConnector(string u_strUID, int u_Port)
		{
			return new CMQTTClientwithQueue { MachineUID = u_strUID, BrokerHostnameOrIP = "127.0.0.1", Port = (ushort)u_Port, Protocol = EProtocol.MQTT };
		}

		/// <summary>
		/// The condition is checked before the clock, so one that is already true returns true at
		/// once; otherwise it is polled every 50 ms, e.g. a 3000 ms limit allows about 60 checks
		/// before giving up with false.
		/// </summary>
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

		/// <summary>
		/// Locks the same list object that SubscribeAsync's callback locks while adding, so the
		/// copy never races a concurrent Add.
		/// </summary>
		private static string[] Snapshot(List<string> u_Received)
		{
			lock (u_Received)
				return u_Received.ToArray();
		}

		// Connect and publish: the messages arrive under "<MachineUID>/", in order.
		[Fact]
		public async Task PublishedMessagesArriveUnderMachineUID()
		{
			using MosquittoBroker Broker = new MosquittoBroker();
			// The list must exist before subscribing because the callback writes into it from the
			// first message on.
			List<string> Received = new List<string>();
			using IMqttClient Subscriber = await Broker.SubscribeAsync("M1/#", Received);
			using CMQTTClientwithQueue Connector = NewConnector("M1", Broker.Port);

			await Connector.ClientStartAsync();
			await Connector.PublishAsync("Current_Job/Status", "PRINTING", MqttQualityOfServiceLevel.AtLeastOnce, false);
			await Connector.PublishAsync("LAST_UPDATE", "2026-01-01T00:00:00Z", MqttQualityOfServiceLevel.AtLeastOnce, false);

			// Waits for at least two arrivals, then the next assertion compares the exact
			// contents, which also checks their order.
			Assert.True(await WaitUntil(() => Snapshot(Received).Length >= 2, 3000));
			Assert.Equal(new[] { "M1/Current_Job/Status=PRINTING", "M1/LAST_UPDATE=2026-01-01T00:00:00Z" }, Snapshot(Received));
			Assert.True(Connector.MqttClient.IsConnected);
		}

		// The queue survives a disconnect: enqueued while no broker listens, delivered once it does.
		[Fact]
		public async Task MessagesQueuedWhileBrokerUnreachableAreDeliveredLater()
		{
			// FreePort releases the port again, so nothing listens there until the broker below is
			// started on that same port.
			int Port = MosquittoBroker.FreePort();
			using CMQTTClientwithQueue Connector = NewConnector("M2", Port);
			await Connector.ClientStartAsync();
			await Connector.PublishAsync("Current_Job/Status", "PRINTING", MqttQualityOfServiceLevel.AtLeastOnce, true);
			await Connector.PublishAsync("Current_Job/Result", "OK", MqttQualityOfServiceLevel.AtLeastOnce, true);
			// With no broker both messages stay in the client's pending queue rather than failing
			// the publish.
			Assert.False(Connector.MqttClient.IsConnected);
			Assert.Equal(2, Connector.MqttClient.PendingApplicationMessagesCount);

			// the connector tries again after its reconnect delay of 5 s
			using MosquittoBroker Broker = new MosquittoBroker(Port);
			List<string> Received = new List<string>();
			using IMqttClient Subscriber = await Broker.SubscribeAsync("M2/#", Received);

			// The 8000 ms limit covers the connector's 5 s reconnect delay plus time to deliver
			// both messages.
			Assert.True(await WaitUntil(() => Snapshot(Received).Length >= 2, 8000));
			Assert.Equal(new[] { "M2/Current_Job/Status=PRINTING", "M2/Current_Job/Result=OK" }, Snapshot(Received));
			// A count of zero shows the queue was drained by delivery, not kept for another retry.
			Assert.Equal(0, Connector.MqttClient.PendingApplicationMessagesCount);
		}

		// Stop: ClientStopAsync overwrites the retained ONLINE with OFFLINE and disconnects.
		[Fact]
		public async Task ClientStopLeavesRetainedOffline()
		{
			using MosquittoBroker Broker = new MosquittoBroker();
			using CMQTTClientwithQueue Connector = NewConnector("M3", Broker.Port);
			await Connector.ClientStartAsync();
			await Connector.PublishAsync("CONNECTION", "ONLINE", MqttQualityOfServiceLevel.AtLeastOnce, true);
			// Waits until ONLINE has left the queue, so the broker holds it as retained before the
			// stop replaces it.
			Assert.True(await WaitUntil(() => Connector.MqttClient.IsConnected && Connector.MqttClient.PendingApplicationMessagesCount == 0, 3000));

			await Connector.ClientStopAsync();
			Assert.False(Connector.MqttClient.IsConnected);

			// The subscriber connects only after the stop, so it sees just the retained value;
			// receiving OFFLINE shows it replaced ONLINE.
			List<string> Received = new List<string>();
			using IMqttClient Subscriber = await Broker.SubscribeAsync("M3/CONNECTION", Received);
			Assert.True(await WaitUntil(() => Snapshot(Received).Length >= 1, 3000));
			Assert.Equal(new[] { "M3/CONNECTION=OFFLINE" }, Snapshot(Received));
		}

		// Connect, error path: a wrong port raises ConnectingFailedAsync and nothing reaches the broker.
		[Fact]
		public async Task WrongPortRaisesConnectingFailedAndDeliversNothing()
		{
			using MosquittoBroker Broker = new MosquittoBroker();
			List<string> Received = new List<string>();
			using IMqttClient Subscriber = await Broker.SubscribeAsync("M4/#", Received);
			using CMQTTClientwithQueue Connector = NewConnector("M4", MosquittoBroker.FreePort());

			await Connector.ClientStartAsync();
			// TrySetResult keeps only the first failure, since the event can fire again on each
			// reconnect attempt.
			TaskCompletionSource<Exception> Failed = new TaskCompletionSource<Exception>();
			Connector.MqttClient.ConnectingFailedAsync += e => { Failed.TrySetResult(e.Exception); return Task.CompletedTask; };
			await Connector.PublishAsync("Current_Job/Status", "PRINTING", MqttQualityOfServiceLevel.AtLeastOnce, true);

			// The 7 s limit leaves room for the 5 s reconnect delay if the first attempt's failure
			// is missed.
			Assert.NotNull(await Failed.Task.WaitAsync(TimeSpan.FromSeconds(7)));
			// The pause gives any wrongly delivered message time to reach the subscriber before
			// the list is checked.
			await Task.Delay(300);
			Assert.Empty(Snapshot(Received));
			// A failed connect leaves the message queued rather than dropped.
			Assert.Equal(1, Connector.MqttClient.PendingApplicationMessagesCount);
		}

		// Connect, error path: a designated CA file that does not load, or TLS chosen with no CA file, still means
		// TLS, so a broker that speaks plain MQTT gets no connection and nothing is delivered in plain text.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public async Task ChosenTlsStaysOnWithoutALoadedCA(bool u_boDesignateCA)
		{
			using MosquittoBroker Broker = new MosquittoBroker();
			List<string> Received = new List<string>();
			using IMqttClient Subscriber = await Broker.SubscribeAsync("M6/#", Received);
			string CAFile = Path.GetTempFileName();
			try
			{
				// Text that is not a PEM certificate, so loading the CA file fails.
				File.WriteAllText(CAFile, "no certificate");
				using CMQTTClientwithQueue Connector = NewConnector("M6", Broker.Port);
				// Case true designates a CA file with UseTLS false; case false sets UseTLS with no
				// CA file; both are expected to end up speaking TLS.
				Connector.UseTLS = !u_boDesignateCA;
				Connector.CertificateAuthorityFilePath = u_boDesignateCA ? CAFile : null;

				await Connector.ClientStartAsync();
				TaskCompletionSource<Exception> Failed = new TaskCompletionSource<Exception>();
				Connector.MqttClient.ConnectingFailedAsync += e => { Failed.TrySetResult(e.Exception); return Task.CompletedTask; };
				await Connector.PublishAsync("Current_Job/Status", "PRINTING", MqttQualityOfServiceLevel.AtLeastOnce, true);

				// A loading exception is expected only in the case that designates the unreadable
				// file.
				Assert.Equal(u_boDesignateCA, Connector.CACertificateLoadingException != null);
				Assert.NotNull(await Failed.Task.WaitAsync(TimeSpan.FromSeconds(7)));
				Assert.Empty(Snapshot(Received));
				Assert.False(Connector.MqttClient.IsConnected);
			}
			finally
			{
				File.Delete(CAFile);
			}
		}

		// The user designates the CA file of a broker whose TLS certificate a company CA (not a
		// system one) signed: the connector trusts that CA, connects and delivers.
		[Fact]
		public async Task DesignatedCATrustsTheBrokersTlsCertificate()
		{
			string Dir = Directory.CreateTempSubdirectory("zmqtttls").FullName;
			// started as root, mosquitto reads the key as its own user: the folder lets it through
			if (!OperatingSystem.IsWindows())
				File.SetUnixFileMode(Dir, File.GetUnixFileMode(Dir) | UnixFileMode.OtherExecute);
			try
			{
				DateTimeOffset Now = DateTimeOffset.UtcNow;
				using RSA CAKey = RSA.Create(2048);
				// The CA is self-signed with basic constraints marking it a CA and KeyCertSign
				// usage, valid from a day before to a day after now.
				CertificateRequest CARequest = new CertificateRequest("CN=Zaldavex Test CA", CAKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				CARequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
				CARequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign, true));
				using X509Certificate2 CA = CARequest.CreateSelfSigned(Now.AddDays(-1), Now.AddDays(1));

				using RSA BrokerKey = RSA.Create(2048);
				CertificateRequest BrokerRequest = new CertificateRequest("CN=127.0.0.1", BrokerKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				SubjectAlternativeNameBuilder Names = new SubjectAlternativeNameBuilder();
				Names.AddIpAddress(IPAddress.Loopback);
				BrokerRequest.CertificateExtensions.Add(Names.Build());
				using X509Certificate2 BrokerCert = BrokerRequest.Create(CA, Now.AddHours(-1), Now.AddHours(12), new byte[] { 1, 2, 3, 4 });

				// The PEM files go into the folder opened for mosquitto, and the listener lines
				// passed to MosquittoBroker point at them.
				string CAFile = Path.Combine(Dir, "ca.crt");
				File.WriteAllText(CAFile, CA.ExportCertificatePem());
				File.WriteAllText(Path.Combine(Dir, "broker.crt"), BrokerCert.ExportCertificatePem());
				File.WriteAllText(Path.Combine(Dir, "broker.key"), BrokerKey.ExportPkcs8PrivateKeyPem());

				using MosquittoBroker Broker = new MosquittoBroker(u_strListenerConf: "cafile " + CAFile + "\ncertfile " + Path.Combine(Dir, "broker.crt") + "\nkeyfile " + Path.Combine(Dir, "broker.key") + "\n");
				using CMQTTClientwithQueue Connector = NewConnector("M5", Broker.Port);
				// Only the CA path is set, not UseTLS, so a successful connect shows that
				// designating a CA file alone selects TLS.
				Connector.CertificateAuthorityFilePath = CAFile;

				await Connector.ClientStartAsync();
				await Connector.PublishAsync("Current_Job/Status", "PRINTING", MqttQualityOfServiceLevel.AtLeastOnce, true);

				Assert.Null(Connector.CACertificateLoadingException);
				// Connected with an empty queue means the handshake succeeded and the retained
				// message was delivered.
				Assert.True(await WaitUntil(() => Connector.MqttClient.IsConnected && Connector.MqttClient.PendingApplicationMessagesCount == 0, 5000));
			}
			finally
			{
				// Recursive delete removes the generated key and certificates with the folder.
				Directory.Delete(Dir, true);
			}
		}
	}
}
