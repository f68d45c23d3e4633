// Stands in for the package MQTTnet.Extensions.ManagedClient of MQTTnet 4.x (IManagedMqttClient, ManagedMqttClient,
// ManagedMqttClientOptions(Builder), CreateManagedMqttClient), which MQTTnet 5 dropped and no feed serves.
// Only the members MQTTConnector and OutputWPF's DeviceVM call. The real work is handed on to MQTTnet's own
// IMqttClient: the queue is kept while disconnected, the connection is made again after AutoReconnectDelay,
// queued messages are published one after the other in order.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Protocol;
using MQTTnet.Server;

namespace MQTTnet.Extensions.ManagedClient
{
	public sealed class ManagedMqttClientOptions
	{
		public MqttClientOptions ClientOptions { get; set; }

		public TimeSpan AutoReconnectDelay { get; set; } = TimeSpan.FromSeconds(5);

		public int MaxPendingMessages { get; set; } = int.MaxValue;

		public MqttPendingMessagesOverflowStrategy PendingMessagesOverflowStrategy { get; set; } = MqttPendingMessagesOverflowStrategy.DropNewMessage;
	}

	public sealed class ManagedMqttClientOptionsBuilder
	{
		private readonly ManagedMqttClientOptions m_Options = new ManagedMqttClientOptions();

		public ManagedMqttClientOptionsBuilder WithClientOptions(MqttClientOptions u_Options)
		{
			m_Options.ClientOptions = u_Options;
			return this;
		}

		public ManagedMqttClientOptionsBuilder WithAutoReconnectDelay(TimeSpan u_Delay)
		{
			m_Options.AutoReconnectDelay = u_Delay;
			return this;
		}

		/// <summary>
		/// Build returns the options even when ClientOptions was never set. MQTTnet 4.x's builder
		/// throws InvalidOperationException in that case. Here the missing client options only show
		/// up later, when the connect loop calls ConnectAsync.
		/// </summary>
		public ManagedMqttClientOptions Build()
		{
			return m_Options;
		}
	}

	public sealed class ConnectingFailedEventArgs : EventArgs
	{
		public ConnectingFailedEventArgs(Exception u_Exception)
		{
			Exception = u_Exception;
		}

		public Exception Exception { get; }
	}

	public interface IManagedMqttClient : IDisposable
	{
		bool IsConnected { get; }

		int PendingApplicationMessagesCount { get; }

		ManagedMqttClientOptions Options { get; }

		event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync;

		event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync;

		event Func<ConnectingFailedEventArgs, Task> ConnectingFailedAsync;

		Task StartAsync(ManagedMqttClientOptions options);

		// true: a clean DISCONNECT (no will message), as 4.x's cleanDisconnect; false: the broker sends the will
		Task StopAsync(bool cleanSubscriptions = true);

		Task EnqueueAsync(MqttApplicationMessage applicationMessage);

		Task EnqueueAsync(string topic, string payload = null, MqttQualityOfServiceLevel qualityOfServiceLevel = MqttQualityOfServiceLevel.AtMostOnce, bool retain = false);
	}

	public static class MqttClientFactoryExtensions
	{
		public static IManagedMqttClient CreateManagedMqttClient(this MqttClientFactory u_Factory)
		{
			return new ManagedMqttClient(u_Factory.CreateMqttClient());
		}
	}

	public sealed class ManagedMqttClient : IManagedMqttClient
	{
		private static readonly TimeSpan ConnectionCheckInterval = TimeSpan.FromSeconds(1);

		private readonly IMqttClient m_Client;
		private readonly LinkedList<MqttApplicationMessage> m_Queue = new LinkedList<MqttApplicationMessage>();
		private readonly SemaphoreSlim m_MessageEnqueued = new SemaphoreSlim(0);
		private CancellationTokenSource m_Cancel;
		private Task m_Maintain;

		public ManagedMqttClient(IMqttClient u_Client)
		{
			m_Client = u_Client;
		}

		public ManagedMqttClientOptions Options { get; private set; }

		public bool IsConnected => m_Client.IsConnected;

		public int PendingApplicationMessagesCount
		{
			get { lock (m_Queue) return m_Queue.Count; }
		}

		public event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync
		{
			add { m_Client.ConnectedAsync += value; }
			remove { m_Client.ConnectedAsync -= value; }
		}

		public event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync
		{
			add { m_Client.DisconnectedAsync += value; }
			remove { m_Client.DisconnectedAsync -= value; }
		}

		public event Func<ConnectingFailedEventArgs, Task> ConnectingFailedAsync;

		public Task StartAsync(ManagedMqttClientOptions options)
		{
			if (m_Maintain != null)
				throw new InvalidOperationException("The managed client is already started.");

			Options = options;
			m_Cancel = new CancellationTokenSource();
			CancellationToken Token = m_Cancel.Token;
			m_Maintain = Task.Run(() => MaintainConnectionAsync(Token));
			return Task.CompletedTask;
		}

		public async Task StopAsync(bool cleanSubscriptions = true)
		{
			if (m_Maintain == null)
				return;

			m_Cancel.Cancel();
			await m_Maintain.ConfigureAwait(false);
			m_Maintain = null;
			lock (m_Queue)
				m_Queue.Clear();

			try
			{
				if (m_Client.IsConnected)
					await m_Client.DisconnectAsync(new MqttClientDisconnectOptionsBuilder()
						.WithReason(cleanSubscriptions ? MqttClientDisconnectOptionsReason.NormalDisconnection : MqttClientDisconnectOptionsReason.DisconnectWithWillMessage)
						.Build()).ConfigureAwait(false);
			}
			catch (Exception)
			{
				// the connection was lost meanwhile: nothing left to close (4.x ignored this too)
			}
		}

		/// <summary>
		/// MQTTnet 4.x throws ArgumentNullException for a null message, and
		/// InvalidOperationException when StartAsync has not been called yet. This stub checks
		/// neither: before StartAsync, Options is null and reading MaxPendingMessages throws
		/// NullReferenceException, and a null message is queued as is.
		/// </summary>
		public Task EnqueueAsync(MqttApplicationMessage applicationMessage)
		{
			lock (m_Queue)
			{
				if (m_Queue.Count >= Options.MaxPendingMessages)
				{
					if (Options.PendingMessagesOverflowStrategy == MqttPendingMessagesOverflowStrategy.DropNewMessage)
						return Task.CompletedTask;
					m_Queue.RemoveFirst();
				}
				m_Queue.AddLast(applicationMessage);
			}
			m_MessageEnqueued.Release();
			return Task.CompletedTask;
		}

		public Task EnqueueAsync(string topic, string payload = null, MqttQualityOfServiceLevel qualityOfServiceLevel = MqttQualityOfServiceLevel.AtMostOnce, bool retain = false)
		{
			return EnqueueAsync(new MqttApplicationMessageBuilder()
				.WithTopic(topic)
				.WithPayload(payload)
				.WithQualityOfServiceLevel(qualityOfServiceLevel)
				.WithRetainFlag(retain)
				.Build());
		}

		private async Task MaintainConnectionAsync(CancellationToken u_Token)
		{
			try
			{
				while (!u_Token.IsCancellationRequested)
				{
					if (!m_Client.IsConnected)
					{
						try
						{
							await m_Client.ConnectAsync(Options.ClientOptions, u_Token).ConfigureAwait(false);
						}
						catch (Exception ConnectException) when (!u_Token.IsCancellationRequested)
						{
							Func<ConnectingFailedEventArgs, Task> Handler = ConnectingFailedAsync;
							if (Handler != null)
								await Handler(new ConnectingFailedEventArgs(ConnectException)).ConfigureAwait(false);
							await Task.Delay(Options.AutoReconnectDelay, u_Token).ConfigureAwait(false);
							continue;
						}
					}

					// the message stays at the head of the queue until it is sent
					MqttApplicationMessage Message;
					lock (m_Queue)
						Message = m_Queue.First?.Value;

					if (Message == null)
					{
						await m_MessageEnqueued.WaitAsync(ConnectionCheckInterval, u_Token).ConfigureAwait(false);
						continue;
					}

					try
					{
						await m_Client.PublishAsync(Message, u_Token).ConfigureAwait(false);
						RemoveHead(Message);
					}
					catch (Exception) when (!u_Token.IsCancellationRequested)
					{
						// lost connection: sent again after reconnecting; refused while connected: dropped
						if (m_Client.IsConnected)
							RemoveHead(Message);
					}
				}
			}
			catch (Exception) when (u_Token.IsCancellationRequested)
			{
				// stopped
			}
		}

		private void RemoveHead(MqttApplicationMessage u_Message)
		{
			lock (m_Queue)
				if (m_Queue.First?.Value == u_Message)
					m_Queue.RemoveFirst();
		}

		public void Dispose()
		{
			m_Cancel?.Cancel();
			m_Client.Dispose();
		}
	}
}
