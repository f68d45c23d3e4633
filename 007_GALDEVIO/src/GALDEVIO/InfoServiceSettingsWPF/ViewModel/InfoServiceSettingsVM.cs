#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Input;
using GALDEVIO.InfoServiceSettingsWPF.Model;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.BasicCLRLib.InfoService;

#endregion

namespace GALDEVIO.InfoServiceSettingsWPF.ViewModel
{
	/// <summary>
	/// View model of the InfoService settings tool: the mail (SMTP) servers, the SMS server and the
	/// users' server assignment, kept in the machine's SQLite database through InfoServiceDBAccessor.
	/// </summary>
	public class InfoServiceSettingsVM : ViewModelBase
	{
		#region Constants

		/// <summary>
		/// File name of the database in the data directory of the registry settings.
		/// </summary>
		public const string c_strInfoServiceDbName = "InfoService.db";

		#endregion

		#region Internal Member

		private InfoServiceDBAccessor m_DBAccessor = null;
		private ObservableCollection<CInfoServiceParams> m_SMTPServers = new ObservableCollection<CInfoServiceParams>();
		private CInfoServiceParams m_SelectedSMTPServer = null;
		private CInfoServiceParams m_SMSSettings = new CInfoServiceParams();
		private ObservableCollection<CInfoServiceUserSettings> m_Users = new ObservableCollection<CInfoServiceUserSettings>();
		private string m_strStatusText = "";

		#endregion

		#region Construction / Initialisation

		public InfoServiceSettingsVM()
		{
		}

		/// <summary>
		/// Opens the database in the data directory of the registry settings and loads it.
		/// </summary>
		public void InitViewModel()
		{
			RegistryModuleLib.IGeneralSettings pIGenSettings = null;
			string strDataDir;
			try
			{
				ArionGlobals.DllGetArionRegistry(ref pIGenSettings, false);
				pIGenSettings.GetDataDir(out strDataDir);
			}
			finally
			{
				if (pIGenSettings != null)
				{
					Marshal.ReleaseComObject(pIGenSettings);
				}
			}
			InitViewModel(Path.Combine(strDataDir, c_strInfoServiceDbName));
		}

		/// <summary>
		/// Opens the given database file and loads the mail servers, the SMS settings and the users.
		/// </summary>
		public void InitViewModel(string u_strDbPath)
		{
			m_DBAccessor = new InfoServiceDBAccessor();
			m_DBAccessor.OpenDb(u_strDbPath);
			LoadSettings();
		}

		#endregion

		#region Properties

		public ObservableCollection<CInfoServiceParams> SMTPServers
		{
			get { return m_SMTPServers; }
			private set { m_SMTPServers = value; OnPropertyChanged("SMTPServers"); }
		}

		public CInfoServiceParams SelectedSMTPServer
		{
			get { return m_SelectedSMTPServer; }
			set
			{
				if (m_SelectedSMTPServer != value)
				{
					m_SelectedSMTPServer = value;
					OnPropertyChanged("SelectedSMTPServer");
				}
			}
		}

		public CInfoServiceParams SMSSettings
		{
			get { return m_SMSSettings; }
			private set { m_SMSSettings = value; OnPropertyChanged("SMSSettings"); }
		}

		public ObservableCollection<CInfoServiceUserSettings> Users
		{
			get { return m_Users; }
			private set { m_Users = value; OnPropertyChanged("Users"); }
		}

		public string StatusText
		{
			get { return m_strStatusText; }
			set
			{
				if (m_strStatusText != value)
				{
					m_strStatusText = value;
					OnPropertyChanged("StatusText");
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Adds a new active mail server under a name not used yet; it is stored by Save.
		/// </summary>
		public CInfoServiceParams AddSMTPServer()
		{
			int inNr = m_SMTPServers.Count + 1;
			while (FindSMTPServer(string.Format("SMTP Server {0}", inNr)) != null)
				inNr++;
			CInfoServiceParams cServer = new CInfoServiceParams();
			cServer.Mode = EInfoServiceMode.SMTP;
			cServer.ConfigurationName = string.Format("SMTP Server {0}", inNr);
			cServer.IsInfoServiceServerActive = true;
			m_SMTPServers.Add(cServer);
			SelectedSMTPServer = cServer;
			return cServer;
		}

		/// <summary>
		/// Removes a mail server from the list (the row goes on Save). A stored server a user is
		/// assigned to stays, and the status text says why.
		/// </summary>
		public bool RemoveSMTPServer(CInfoServiceParams u_Server)
		{
			if (u_Server == null)
				return false;
			if (u_Server.SettingsID >= 0 && m_DBAccessor.IsInfoServiceUsedByUser(u_Server.SettingsID))
			{
				StatusText = string.Format("The server '{0}' is assigned to a user and cannot be removed.", u_Server.ConfigurationName);
				return false;
			}
			m_SMTPServers.Remove(u_Server);
			if (SelectedSMTPServer == u_Server)
				SelectedSMTPServer = null;
			return true;
		}

		/// <summary>
		/// Writes the mail servers, the SMS settings and the users' assignment to the database and
		/// reads everything back, so new servers get their ids. The accessor stores a renamed server
		/// as a new row, so each user's server (InfoServiceParams) is given its id after the write.
		/// </summary>
		public void Save()
		{
			m_DBAccessor.UpdateInfoServiceSMTPSettingsToDb(m_SMTPServers);
			ObservableCollection<CInfoServiceParams> cStoredServers = m_DBAccessor.LoadInfoServerSMPTSettingFromDb();
			foreach (CInfoServiceUserSettings cUser in m_Users)
			{
				if (cUser.InfoServiceParams != null)
				{
					CInfoServiceParams cStored = cStoredServers.FirstOrDefault(s => s.ConfigurationName == cUser.InfoServiceParams.ConfigurationName);
					cUser.InfoServiceServerID = (cStored != null) ? cStored.SettingsID : -1;
				}
			}
			if (m_SMSSettings.UseSMSDefaultUser)
			{
				m_SMSSettings.Username = InfoServiceConstants.DefaultInfoServiceSMSServerUser;
				m_SMSSettings.Password = InfoServiceConstants.DefaultInfoServiceSMSServerUserPassword;
			}
			m_DBAccessor.UpdateInfoServiceSMSSettingsToDb(m_SMSSettings);
			foreach (CInfoServiceUserSettings cUser in m_Users)
			{
				m_DBAccessor.UpdateInfoServiceUserSettingsToDb(cUser);
			}
			LoadSettings();
			StatusText = "Settings saved.";
		}

		/// <summary>
		/// Sends the test message over the given mail server to its InfoServiceSendTo address. The
		/// mail goes out in the background; its result is written to the log.
		/// </summary>
		public void SendTestMessage(CInfoServiceParams u_Server)
		{
			if (u_Server == null)
				return;
			CSMTPAccessor cSMTPAccessor = new CSMTPAccessor();
			cSMTPAccessor.SendSmtpMessage(u_Server.InfoServiceMessage, u_Server.HostIP, u_Server.InfoServiceSendTo,
				InfoServiceConstants.DefaultInfoServiceTestMessage, u_Server.InfoServiceMessage, u_Server.Username, u_Server.Password,
				(sbyte)(u_Server.UseImpersonation ? 1 : 0), u_Server.SMTPConnectionTypeInt, (int)u_Server.Portnumber);
			StatusText = string.Format("Test message to '{0}' handed to {1}:{2}.", u_Server.InfoServiceSendTo, u_Server.HostIP, u_Server.Portnumber);
		}

		#endregion

		#region RelayCommands

		private RelayCommand m_AddSMTPServerCommand;
		public ICommand AddSMTPServerCommand
		{
			get
			{
				if (m_AddSMTPServerCommand == null)
				{ m_AddSMTPServerCommand = new RelayCommand(() => AddSMTPServer()); }
				return m_AddSMTPServerCommand;
			}
		}

		private RelayCommand m_RemoveSMTPServerCommand;
		public ICommand RemoveSMTPServerCommand
		{
			get
			{
				if (m_RemoveSMTPServerCommand == null)
				{ m_RemoveSMTPServerCommand = new RelayCommand(() => RemoveSMTPServer(SelectedSMTPServer)); }
				return m_RemoveSMTPServerCommand;
			}
		}

		private RelayCommand m_SendTestMessageCommand;
		public ICommand SendTestMessageCommand
		{
			get
			{
				if (m_SendTestMessageCommand == null)
				{ m_SendTestMessageCommand = new RelayCommand(() => SendTestMessage(SelectedSMTPServer)); }
				return m_SendTestMessageCommand;
			}
		}

		private RelayCommand m_SaveCommand;
		public ICommand SaveCommand
		{
			get
			{
				if (m_SaveCommand == null)
				{ m_SaveCommand = new RelayCommand(Save); }
				return m_SaveCommand;
			}
		}

		#endregion

		#region Private Methods

		private void LoadSettings()
		{
			SMTPServers = m_DBAccessor.LoadInfoServerSMPTSettingFromDb();
			SMSSettings = m_DBAccessor.LoadInfoServerSMSSettingFromDb();
			ObservableCollection<CInfoServiceUserSettings> cUsers = m_DBAccessor.LoadInfoServiceUserSettingFromDb();
			// The user rows hold only the server id; name and parameters come from the server list.
			foreach (CInfoServiceUserSettings cUser in cUsers)
			{
				foreach (CInfoServiceParams cServer in m_SMTPServers)
				{
					if (cServer.SettingsID == cUser.InfoServiceServerID)
					{
						cUser.InfoServiceServerName = cServer.ConfigurationName;
						cUser.InfoServiceParams = cServer;
					}
				}
			}
			Users = cUsers;
			SelectedSMTPServer = null;
		}

		private CInfoServiceParams FindSMTPServer(string u_strName)
		{
			foreach (CInfoServiceParams cServer in m_SMTPServers)
			{
				if (cServer.ConfigurationName == u_strName)
					return cServer;
			}
			return null;
		}

		#endregion

		#region Overrides

		protected override void DisposeManagedResources()
		{
			if (m_DBAccessor != null)
			{
				m_DBAccessor.CloseDb();
				m_DBAccessor = null;
			}
		}

		protected override void DisposeUnmanagedResources()
		{
		}

		#endregion
	}
}
