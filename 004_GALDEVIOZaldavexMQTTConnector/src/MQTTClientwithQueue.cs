using MQTTnet;
using MQTTnet.Diagnostics.Logger;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace GALDEVIO.Zaldavex.MQTTConnector
{
	// Imlements Broker Connector as WebSocket or Native TCP
	public enum EProtocol
	{
		MQTT,
		WebSocket
	}

	public class CMQTTClientwithQueue : IDisposable
	{
		#region internal objects

		private IManagedMqttClient m_ManagedMqttClient;

		private IMqttNetLogger m_MqttEventLogger;

		#endregion

		#region account and network settings ...

		// machine name of publishing machine.
		// assume it is unique on the wide wide world
		public string MachineUID
		{
			get;
			set;
		}

		public string BrokerHostnameOrIP
		{
			get;
			set;
		} = "mqttbroker.example";

		public ushort PublishingCyleTimeSec
		{
			get;
			set;
		} = 5;

		#endregion

		#region user security settings ...

		public string UserName
		{
			get;
			set;
		}

		public SecureString Password
		{
			get;
			set;
		}

		#region certificate files

		public EProtocol Protocol
		{
			get;
			set;
		} = EProtocol.MQTT;

		public ushort Port
		{
			get;
			set;
		} = 8883;

		// TLS chosen by the user; with no CA file designated the system trust chain checks the broker.
		public bool UseTLS
		{
			get;
			set;
		}

		public string ClientCertificateFilePath
		{
			get;
			set;
		}

		public SecureString ClientCertificatPassword
		{
			get;
			set;
		}

		public CryptographicException ClientCertificateLoadingException
		{
			get;
			set;
		}

		public string CertificateAuthorityFilePath
		{
			get;
			set;
		}

		public CryptographicException CACertificateLoadingException
		{
			get;
			set;
		}

		#endregion

		#endregion

		#region queue settings ...

		#endregion

		// flag whether logger class instance will be used or not
		public bool UseLogger
		{
			get;
			set;
		} = true;

		#region Dispose pattern realizaion

		// public Dispose implemenatation
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// deterministic disposing of managed objects
		protected virtual void Dispose(bool disposing)
		{
			lock (m_DisposedLocker)
			{
				if (!m_boDisposed)
				{
					if (disposing)
						DisposeManagedResources();

					DisposeUnmanagedResources();
					m_boDisposed = true;
				}
			}
		}

		/// <summary>
		/// Being async void, Dispose returns before StopAsync finishes and exceptions cannot be
		/// observed by the caller; Dispose runs this only once, guarded by m_DisposedLocker.
		/// </summary>
		protected virtual async void DisposeManagedResources()
		{
			if (m_ManagedMqttClient != null)
			{
				// stopping MQTT client before disposing it
				await m_ManagedMqttClient.StopAsync(cleanSubscriptions: true);
				// discarding MQTT client
				m_ManagedMqttClient.Dispose();
			}

			Password?.Dispose();
			ClientCertificatPassword?.Dispose();
		}

		protected void DisposeUnmanagedResources()
		{
			// No unmanaged resources to dispose off
		}

		#endregion
		private object m_DisposedLocker = new object();
		private bool m_boDisposed;

		#region Broker communication methods ...

		public async Task ClientStartAsync()
		{
			// the following line is needed for .NETFramework - only 
			// https://github.com/dotnet/runtime/issues/27983
			AppContext.SetSwitch("Switch.System.Net.DontEnableSchUseStrongCrypto", false);

			// The client is created once and reused, so calling ClientStartAsync again only
			// rebuilds the options; m_MqttEventLogger must be set before the first call to take
			// effect.
			if (m_ManagedMqttClient == null)
			{
				// mqttnet factory
				if (m_MqttEventLogger != null)
					// logger class instance
					m_ManagedMqttClient = new MqttClientFactory(m_MqttEventLogger).CreateManagedMqttClient();
				else
					// no logger is used
					m_ManagedMqttClient = new MqttClientFactory().CreateManagedMqttClient();
			}

			// The will message publishes a retained "OFFLINE" under "<MachineUID>/CONNECTION" if
			// the connection drops without a clean stop; MachineUID must be unique, since it also
			// forms the client id.
			MqttClientOptionsBuilder builder = new MqttClientOptionsBuilder()
				.WithClientId("DorreVan_" + MachineUID)
				.WithWillQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce)
				.WithWillTopic(MachineUID + "/CONNECTION")
				.WithWillPayload("OFFLINE")
				.WithWillRetain(true)
				.WithCleanSession(true);

			if (Protocol == EProtocol.MQTT)
				builder.WithTcpServer(BrokerHostnameOrIP, Port);
			else
				builder.WithWebSocketServer(b =>
				{
					// The port is written with at least four digits, e.g. 80 becomes "0080" and
					// 8883 stays "8883".
					b.WithUri(((UseTLS || CertificateAuthorityFilePath?.Length>0 || ClientCertificateFilePath?.Length>0 ? "wss://" : "ws://") + BrokerHostnameOrIP + ":" + Port.ToString("D4")));
					b.WithSubProtocols(new List<string>() { "mqtt" });
				});

			// Credentials are sent only when both the user name and the password are non-empty.
			if (UserName?.Length>0 && 
				Password?.Length>0)
				builder.WithCredentials(UserName, new NetworkCredential(String.Empty, Password).Password);

			// collection of Client certificates
			X509Certificate2Collection CertificateCollection = new X509Certificate2Collection();
			// collection of CA certificates trusted for the server certificate
			X509Certificate2Collection CACertificateCollection = new X509Certificate2Collection();

			// CA certificate may be designated by user or a system trust chain will be sourced
			try
			{
				if (CertificateAuthorityFilePath?.Length>0)
				{
					 // The CA file is opened with an empty password; a load failure is stored in
					 // CACertificateLoadingException instead of thrown, so the connection still
					 // starts over TLS, with the system trust chain.
					 X509Certificate2 CACert = new X509Certificate2(CertificateAuthorityFilePath, String.Empty);
					 CACertificateCollection.Add(CACert);
				}
			}
			catch (CryptographicException LoadingCertificateException)
			{
				CACertificateLoadingException = LoadingCertificateException;
			}

			try
			{
				if (ClientCertificateFilePath?.Length>0)
				{
					X509Certificate2 SelfSignedClientCertificate =  null;

					if (ClientCertificatPassword?.Length>0)
						SelfSignedClientCertificate = new X509Certificate2(ClientCertificateFilePath, ClientCertificatPassword);
					else
						SelfSignedClientCertificate = new X509Certificate2(ClientCertificateFilePath);

					CertificateCollection.Add(SelfSignedClientCertificate);
				}
			}
			catch (CryptographicException LoadingClientCertificateException)
			{
				// A client certificate failure is stored, not thrown; TLS is still set up without
				// a client certificate.
				ClientCertificateLoadingException = LoadingClientCertificateException;
			}

			// TLS is configured when the user chose it or a CA or client certificate file is
			// designated, as for the wss:// URI, even if it failed to load; otherwise the connection
			// on Port (8883 by default) is attempted without TLS options.
			if (UseTLS || CertificateAuthorityFilePath?.Length>0 || ClientCertificateFilePath?.Length>0)
			{ // use self-signed certificates
				builder.WithTlsOptions(c =>
				{
					c.WithClientCertificatesProvider(new DefaultMqttCertificatesProvider(CertificateCollection));
					c.WithCertificateValidationHandler(eventArgs =>
					{
						if (eventArgs.SslPolicyErrors == SslPolicyErrors.None)
						{
							return true;
						}

						// A server certificate issued by a configured CA certificate is trusted.
						if (eventArgs.SslPolicyErrors == SslPolicyErrors.RemoteCertificateChainErrors &&
							CACertificateCollection.Count > 0 &&
							IsIssuedByCA(eventArgs.Certificate, CACertificateCollection))
						{
							return true;
						}

						// Revocation problems reject the server certificate unless the options
						// ignore revocation errors.
						if (eventArgs.Chain.ChainStatus.Any(cs => cs.Status == X509ChainStatusFlags.RevocationStatusUnknown || cs.Status == X509ChainStatusFlags.Revoked || cs.Status == X509ChainStatusFlags.OfflineRevocation) &&
							eventArgs.ClientOptions?.TlsOptions?.IgnoreCertificateRevocationErrors != true)
						{
							return false;
						}

						// A partial chain rejects the certificate unless chain errors are ignored.
						if (eventArgs.Chain.ChainStatus.Any(cs => cs.Status == X509ChainStatusFlags.PartialChain) &&
							eventArgs.ClientOptions?.TlsOptions?.IgnoreCertificateChainErrors != true)
						{
							return false;
						}

						// Any remaining policy error is accepted only when untrusted certificates
						// are allowed.
						return (eventArgs.ClientOptions?.TlsOptions?.AllowUntrustedCertificates == true);
					});
					c.WithSslProtocols(SslProtocols.Tls12|SslProtocols.Tls13);
				});
			}

			MqttClientOptions MqttOptions = builder.Build();

			ManagedMqttClientOptions options = new ManagedMqttClientOptionsBuilder()
				.WithClientOptions(MqttOptions)
				.WithAutoReconnectDelay(TimeSpan.FromSeconds(5))
				.Build();

			await m_ManagedMqttClient.StartAsync(options).ConfigureAwait(false);
		}

		public async Task ClientStopAsync()
		{
			// Clean disconnects publish no will, so the retained "OFFLINE" status is queued
			// explicitly here.
			await m_ManagedMqttClient.EnqueueAsync(MachineUID + "/CONNECTION", "OFFLINE", MqttQualityOfServiceLevel.AtMostOnce, true).ConfigureAwait(false);

			// Blocks the calling thread up to 5000 ms waiting for the queue to drain; after the
			// timeout StopAsync runs anyway and unsent messages may be lost.
			SpinWait.SpinUntil(() => 
									{
										return m_ManagedMqttClient.PendingApplicationMessagesCount == 0;
									}, millisecondsTimeout: 5000);

			await m_ManagedMqttClient.StopAsync(cleanSubscriptions: true).ConfigureAwait(false);
		}

		public IManagedMqttClient MqttClient
		{
			get { return m_ManagedMqttClient; }
		}

		private static bool IsIssuedByCA(X509Certificate u_Certificate, X509Certificate2Collection u_CACertificates)
		{
			using (X509Chain chain = new X509Chain())
			{
				chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
				chain.ChainPolicy.ExtraStore.AddRange(u_CACertificates);

				if (!chain.Build(new X509Certificate2(u_Certificate)))
					return false;

				X509Certificate2 root = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;
				return u_CACertificates.Cast<X509Certificate2>().Any(ca => ca.Thumbprint == root.Thumbprint);
			}
		}

		public async Task PublishAsync(MqttApplicationMessage u_Message)
		{
			// The message object itself is modified, so publishing the same instance twice
			// prefixes the machine id twice.
			u_Message.Topic = MachineUID + "/" + u_Message.Topic;
			await m_ManagedMqttClient.EnqueueAsync(u_Message).ConfigureAwait(false);
		}

		public async Task PublishAsync(string u_strTopic, string u_strPayload = null, MqttQualityOfServiceLevel u_eQoSLevel = MqttQualityOfServiceLevel.AtMostOnce, bool u_boRetain = false)
		{
			await m_ManagedMqttClient.EnqueueAsync(MachineUID + "/" + u_strTopic, u_strPayload, u_eQoSLevel, u_boRetain).ConfigureAwait(false);
		}

		#endregion
	}

	internal sealed class MyLogger : IMqttNetLogger
	{
		public bool IsEnabled
		{
			get;
			set;
		} = true;

		/// <summary>
		/// Every log entry is discarded, whatever the level.
		/// </summary>
		public void Publish(MqttNetLogLevel logLevel, string source, string message, object[] parameters, Exception exception)
		{
			if (logLevel == MqttNetLogLevel.Error)
				return;
		}
	}
}
