/*
 * Runs a one-shot SMTP server for tests. The constructor starts listening on a free loopback port,
 * publishes it in Port and starts ReceiveOneAsync on the thread pool at once, so a client may
 * connect as soon as the object exists. ReceiveOneAsync answers one client's commands, keeps the
 * MAIL FROM and RCPT TO arguments and the DATA text, and then ends, which completes Received. Read
 * MailFrom, RcptTo and Data only after Received has completed, because that task is what writes
 * them.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Zaldavex.Tests.BasicCLRLib
{
	// A tiny SMTP server on 127.0.0.1 (free port) that takes one mail and keeps its envelope and data.
	internal sealed class SmtpListener : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port, which the constructor reads back after Start.
		/// </summary>
		private readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);

		public SmtpListener()
		{
			m_Listener.Start();
			Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
			Received = Task.Run(ReceiveOneAsync);
		}

		public int Port { get; }
		public string MailFrom { get; private set; }
		public string RcptTo { get; private set; }
		public string Data { get; private set; }
		public Task Received { get; }

		private async Task ReceiveOneAsync()
		{
			using TcpClient Client = await m_Listener.AcceptTcpClientAsync();
			using NetworkStream Stream = Client.GetStream();
			using StreamReader Reader = new StreamReader(Stream, Encoding.ASCII);
			using StreamWriter Writer = new StreamWriter(Stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
			await Writer.WriteLineAsync("220 localhost");
			string Line;
			while ((Line = await Reader.ReadLineAsync()) != null)
			{
				string Cmd = Line.ToUpperInvariant();
				if (Cmd.StartsWith("EHLO") || Cmd.StartsWith("HELO"))
					await Writer.WriteLineAsync("250 localhost");
				else if (Cmd.StartsWith("MAIL FROM:"))
				{
					// "MAIL FROM:" is 10 characters, so "MAIL FROM:<a@b>" gives "<a@b>". The cut
					// uses the original Line so the address keeps its case.
					MailFrom = Line.Substring(10).Trim();
					await Writer.WriteLineAsync("250 OK");
				}
				else if (Cmd.StartsWith("RCPT TO:"))
				{
					// "RCPT TO:" is 8 characters, so the rest of the line, trimmed, is the
					// recipient as sent.
					RcptTo = Line.Substring(8).Trim();
					await Writer.WriteLineAsync("250 OK");
				}
				else if (Cmd == "DATA")
				{
					await Writer.WriteLineAsync("354 go ahead");
					StringBuilder Mail = new StringBuilder();
					// A line holding only "." ends the data. AppendLine joins lines with
					// Environment.NewLine, so on Linux a header arrives as "Subject: x\n".
					while ((Line = await Reader.ReadLineAsync()) != null && Line != ".")
						Mail.AppendLine(Line);
					Data = Mail.ToString();
					await Writer.WriteLineAsync("250 OK");
					// SmtpClient keeps the connection for the next mail (no QUIT), so one mail ends here.
					return;
				}
				else
					await Writer.WriteLineAsync("250 OK");
			}
		}

		public void Dispose()
		{
			// Stopping the listener frees the port.
			m_Listener.Stop();
		}
	}
}
