using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GALDEVIO.InfoServiceSettingsWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib.InfoService;
using Xunit;

namespace Zaldavex.Tests.InfoServiceSettingsWPF
{
	// The view model on a real SQLite file built from the schema shipped with the program (InfoServiceDb.sql).
	public class InfoServiceSettingsVMTests : IDisposable
	{
		private readonly string m_strDir = Directory.CreateTempSubdirectory("zinfo_").FullName;
		private readonly string m_strDb;

		public InfoServiceSettingsVMTests()
		{
			m_strDb = Path.Combine(m_strDir, InfoServiceSettingsVM.c_strInfoServiceDbName);
			SQLiteConnection.CreateFile(m_strDb);
			Scalar(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "InfoServiceDb.sql")), true);
			Scalar("INSERT INTO user (user_id, user_name) VALUES (1, 'operator'), (2, 'service')", true);
		}

		public void Dispose()
		{
			Directory.Delete(m_strDir, true);
		}

		private object Scalar(string u_strSql, bool u_boNonQuery = false)
		{
			using SQLiteConnection cCon = new SQLiteConnection("Data Source=" + m_strDb);
			cCon.Open();
			using SQLiteCommand cCmd = new SQLiteCommand(u_strSql, cCon);
			return u_boNonQuery ? cCmd.ExecuteNonQuery() : cCmd.ExecuteScalar();
		}

		private InfoServiceSettingsVM Open()
		{
			InfoServiceSettingsVM cVM = new InfoServiceSettingsVM();
			cVM.InitViewModel(m_strDb);
			return cVM;
		}

		// Mail servers added, saved, changed, removed and read back.
		[Fact]
		public void SmtpServersAreSavedChangedAndRemoved()
		{
			using (InfoServiceSettingsVM cVM = Open())
			{
				CInfoServiceParams cFirst = cVM.AddSMTPServer();
				cFirst.HostIP = "mail1.example.com";
				cFirst.Portnumber = 587;
				cFirst.SMTPConnectionTypeInt = (int)ECommunicationTypeSMTP.SSL;
				cFirst.UseImpersonation = true;
				cFirst.Username = "alarm";
				cFirst.Password = "secret";
				cVM.AddSMTPServer().HostIP = "mail2.example.com";
				cVM.Save();
			}
			using (InfoServiceSettingsVM cVM = Open())
			{
				Assert.Equal(new[] { "SMTP Server 1", "SMTP Server 2" }, cVM.SMTPServers.Select(s => s.ConfigurationName));
				CInfoServiceParams cFirst = cVM.SMTPServers[0];
				Assert.Equal(("mail1.example.com", 587u, ECommunicationTypeSMTP.SSL, true, "alarm", "secret", true, EInfoServiceMode.SMTP),
					(cFirst.HostIP, cFirst.Portnumber, cFirst.SMTPConType, cFirst.UseImpersonation, cFirst.Username, cFirst.Password, cFirst.IsInfoServiceServerActive, cFirst.Mode));
				cFirst.Portnumber = 2525;
				Assert.True(cVM.RemoveSMTPServer(cVM.SMTPServers[1]));
				cVM.Save();
			}
			using (InfoServiceSettingsVM cVM = Open())
			{
				Assert.Equal(2525u, Assert.Single(cVM.SMTPServers).Portnumber);
			}
		}

		// Removing a mail server leaves the SMS row of the same name.
		[Fact]
		public void RemovedSmtpServerLeavesTheSmsRowOfTheSameName()
		{
			using (InfoServiceSettingsVM cVM = Open())
			{
				cVM.SMSSettings.HostIP = "sms.example.com";
				cVM.AddSMTPServer().ConfigurationName = cVM.SMSSettings.ConfigurationName;
				cVM.Save();
				Assert.True(cVM.RemoveSMTPServer(cVM.SMTPServers[0]));
				cVM.Save();
			}
			using (InfoServiceSettingsVM cVM = Open())
			{
				Assert.Empty(cVM.SMTPServers);
				Assert.Equal("sms.example.com", cVM.SMSSettings.HostIP);
			}
		}

		// The SMS server settings saved twice stay one row; the default user brings its account.
		[Fact]
		public void SmsSettingsSavedTwiceGiveOneRow()
		{
			using (InfoServiceSettingsVM cVM = Open())
			{
				cVM.SMSSettings.UseSMSServerLocalhost = true;
				cVM.SMSSettings.UseSMSDefaultUser = true;
				cVM.Save();
				cVM.SMSSettings.Portnumber = 8080;
				cVM.Save();
			}
			Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM info_service_settings WHERE info_service_mode = " + (int)EInfoServiceMode.SMS_Server));
			using (InfoServiceSettingsVM cVM = Open())
			{
				CInfoServiceParams cSMS = cVM.SMSSettings;
				Assert.Equal((true, true, 8080u, InfoServiceConstants.DefaultInfoServiceSMSServerUser, InfoServiceConstants.DefaultInfoServiceSMSServerUserPassword),
					(cSMS.UseSMSServerLocalhost, cSMS.UseSMSDefaultUser, cSMS.Portnumber, cSMS.Username, cSMS.Password));
			}
		}

		private static void AssignFirstServerToOperator(InfoServiceSettingsVM u_VM)
		{
			u_VM.AddSMTPServer();
			u_VM.AddSMTPServer();
			u_VM.Save();
			CInfoServiceUserSettings cOperator = u_VM.Users.Single(u => u.UserID == 1);
			cOperator.InfoServiceParams = u_VM.SMTPServers[0];	// as the grid's server column sets it
			cOperator.InformForErrors = 0x15;
			cOperator.UseInfoService = true;
			cOperator.InfoServiceSendTo = "operator@example.com";
			u_VM.Save();
		}

		// A user's server and error mask are stored; the server name is joined on load.
		[Fact]
		public void UsersServerAndMaskAreUpdated()
		{
			using (InfoServiceSettingsVM cVM = Open())
				AssignFirstServerToOperator(cVM);
			using (InfoServiceSettingsVM cVM = Open())
			{
				CInfoServiceUserSettings cOperator = cVM.Users.Single(u => u.UserID == 1);
				Assert.Equal((cVM.SMTPServers[0].SettingsID, "SMTP Server 1", 0x15u, true, "operator@example.com"),
					(cOperator.InfoServiceServerID, cOperator.InfoServiceServerName, cOperator.InformForErrors, cOperator.UseInfoService, cOperator.InfoServiceSendTo));
				Assert.Equal(-1, cVM.Users.Single(u => u.UserID == 2).InfoServiceServerID);
			}
		}

		// A user's server across a save: a renamed server (stored as a new row) keeps its user, and a server
		// added before the save can be chosen.
		[Fact]
		public void UsersKeepTheirServerAcrossRenameAndNewServer()
		{
			using (InfoServiceSettingsVM cVM = Open())
			{
				AssignFirstServerToOperator(cVM);
				cVM.SMTPServers[0].ConfigurationName = "Main";
				cVM.Users.Single(u => u.UserID == 2).InfoServiceParams = cVM.AddSMTPServer();
				cVM.Save();
			}
			using (InfoServiceSettingsVM cVM = Open())
			{
				Assert.Equal(new[] { ("operator", "Main"), ("service", "SMTP Server 3") },
					cVM.Users.OrderBy(u => u.UserID).Select(u => (u.UserName, u.InfoServiceServerName)));
			}
		}

		// The user ticks a user's Active box and types the send-to address in the users grid.
		// The grid keeps its selected row in a hashed set; a copy equal to the row hashes alike.
		[Fact]
		public void UserEditedInTheGridKeepsItsHash()
		{
			using InfoServiceSettingsVM cVM = Open();
			CInfoServiceUserSettings cOperator = cVM.Users.Single(u => u.UserID == 1);
			HashSet<CInfoServiceUserSettings> cSelected = new HashSet<CInfoServiceUserSettings> { cOperator };
			cOperator.UseInfoService = true;
			cOperator.InfoServiceSendTo = "operator@example.com";

			Assert.True(cSelected.Contains(cOperator));
			Assert.Equal(cOperator.GetHashCode(), new CInfoServiceUserSettings(cOperator).GetHashCode());
		}

		// A server a user is assigned to is not removed (the in-use check reads the user table).
		[Fact]
		public void ServerInUseIsNotRemoved()
		{
			using InfoServiceSettingsVM cVM = Open();
			AssignFirstServerToOperator(cVM);

			Assert.False(cVM.RemoveSMTPServer(cVM.SMTPServers[0]));
			Assert.Contains("SMTP Server 1", cVM.StatusText);
			Assert.True(cVM.RemoveSMTPServer(cVM.SMTPServers[1]));
			Assert.Equal(new[] { "SMTP Server 1" }, cVM.SMTPServers.Select(s => s.ConfigurationName));
		}

		// The test e-mail goes through CSMTPAccessor to the server's host and port and reaches the address.
		[Fact]
		public void TestMessageArrivesAtTheMailServer()
		{
			TcpListener cListener = new TcpListener(IPAddress.Loopback, 0);
			cListener.Start();
			Task<(string, string)> cReceived = Task.Run(() => ReceiveOneMail(cListener));
			try
			{
				InfoServiceSettingsVM cVM = new InfoServiceSettingsVM();
				CInfoServiceParams cServer = cVM.AddSMTPServer();
				cServer.HostIP = "127.0.0.1";
				cServer.Portnumber = (uint)((IPEndPoint)cListener.LocalEndpoint).Port;
				cServer.InfoServiceSendTo = "service@example.com";
				cServer.InfoServiceMessage = "Test body";
				// the completion callback then runs on the thread pool, as in the program
				SynchronizationContext cSaved = SynchronizationContext.Current;
				SynchronizationContext.SetSynchronizationContext(null);
				try { cVM.SendTestMessage(cServer); }
				finally { SynchronizationContext.SetSynchronizationContext(cSaved); }

				Assert.True(cReceived.Wait(15000));
				(string strRcptTo, string strData) = cReceived.Result;
				Assert.Equal("<service@example.com>", strRcptTo);
				Assert.Contains("Subject: " + InfoServiceConstants.DefaultInfoServiceTestMessage, strData);
				Assert.Contains("Test body", strData);
			}
			finally
			{
				cListener.Stop();
			}
		}

		// A minimal SMTP dialogue: takes one mail, returns its recipient and data.
		private static (string, string) ReceiveOneMail(TcpListener u_Listener)
		{
			using TcpClient cClient = u_Listener.AcceptTcpClient();
			using NetworkStream cStream = cClient.GetStream();
			using StreamReader cReader = new StreamReader(cStream, Encoding.ASCII);
			using StreamWriter cWriter = new StreamWriter(cStream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
			string strRcptTo = null;
			StringBuilder cData = new StringBuilder();
			cWriter.WriteLine("220 localhost");
			string strLine;
			while ((strLine = cReader.ReadLine()) != null)
			{
				if (strLine.StartsWith("RCPT TO:", StringComparison.OrdinalIgnoreCase))
					strRcptTo = strLine.Substring(8).Trim();
				if (strLine.Equals("DATA", StringComparison.OrdinalIgnoreCase))
				{
					cWriter.WriteLine("354 go ahead");
					while ((strLine = cReader.ReadLine()) != null && strLine != ".")
						cData.AppendLine(strLine);
					cWriter.WriteLine("250 OK");
					break;
				}
				cWriter.WriteLine("250 OK");
			}
			return (strRcptTo, cData.ToString());
		}
	}
}
