/*
 * Defines view-model data objects for a WPF output layer: a plain record of test-shot values, two
 * fixed list items that sort by display name or retainer name, an MQTT settings object that raises
 * change notifications, and a serial port descriptor. Device and retainer items are fixed at
 * construction and only compare. The MQTT object recalculates its port when the protocol or TLS
 * changes, and it takes ownership of the secure strings assigned to it. SetIOT_Params loads
 * several settings at once without most notifications, so bound views only hear about a changed
 * JSON flag.
 */
using System;
using System.ComponentModel;
using GALDEVIO.Zaldavex.BasicCLRLib;
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
	/// <summary>
	/// Plain holder for seven test-shot values; the constructor copies them into public fields with
	/// no checks, and callers may change the fields afterwards.
	/// </summary>
	public class MultiBeamTestShotParams
	{
		public double	m_dbCircumference;
		public double	m_dbThickness;
		public double	m_dbSpeedMPS;
		public double	m_dbPower;
		public double	m_dbStartX;
		public double	m_dbStartY;
		public double	m_dbHeight;
		public MultiBeamTestShotParams(double u_dbCircumference, double u_dbThickness, double u_dbSpeedMPS, double u_dbPower, double u_dbStartX, double u_dbStartY, double u_dbHeight)
		{
			m_dbCircumference = u_dbCircumference;
			m_dbThickness     = u_dbThickness;
			m_dbSpeedMPS      = u_dbSpeedMPS;
			m_dbPower         = u_dbPower;
			m_dbStartX        = u_dbStartX;
			m_dbStartY        = u_dbStartY;
			m_dbHeight        = u_dbHeight;
		}
	}
	/// <summary>
	/// List item describing a device; it implements change notification, but nothing in this class
	/// raises the event, since no property can change after construction.
	/// </summary>
	public class CDeviceInfo : INotifyPropertyChanged, IComparable
	{
		string m_strDeviceName;
		string m_strDisplayDeviceName;
		int    m_inIndex;

		public CDeviceInfo(string u_strDeviceName, string u_strDisplayDeviceName)
		{
			m_strDeviceName = u_strDeviceName;
			m_strDisplayDeviceName = u_strDisplayDeviceName;
			// -1 marks an item built without a module manager index; ModuleMgrIndex returns it
			// unchanged.
			m_inIndex = -1;
			ThrowOnInvalidPropertyName = true;
		}
		public CDeviceInfo(string u_strDeviceName, string u_strDisplayDeviceName, int u_inIndex)
		{
			m_strDeviceName = u_strDeviceName;
			m_strDisplayDeviceName = u_strDisplayDeviceName;
			m_inIndex = u_inIndex;
			ThrowOnInvalidPropertyName = true;
		}
		public string DeviceName
		{
			get { return m_strDeviceName; }
		}
		public string DisplayDeviceName
		{
			get { return m_strDisplayDeviceName; }
		}
		public int ModuleMgrIndex
		{
			get { return m_inIndex; }
		}
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate first means a handler unsubscribing on another thread cannot
			// leave it null between the check and the call.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}
		/// <summary>
		/// Conditional("DEBUG") drops calls to this method from builds without the DEBUG symbol, so
		/// the reflection lookup costs nothing there.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		[System.Diagnostics.DebuggerStepThrough]
		public void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this object.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				string msg = "Invalid property name: " + propertyName;

				if (this.ThrowOnInvalidPropertyName)
					throw new Exception(msg);
			}
		}
		/// <summary>
		/// Both constructors set this to true, so an unknown property name passed in a DEBUG build
		/// throws.
		/// </summary>
		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

		#region IComparable Members
		/// <summary>
		/// Sorts by display name using string.CompareTo, which is culture-sensitive. A null
		/// argument returns 1, so null sorts before every item, and an argument of another type
		/// throws a program exception instead of comparing.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj == null)
			{
				return 1;
			}
			CDeviceInfo a = obj as CDeviceInfo;
			if (a == null)
			{
				throw ZaldavexExceptions.CreateException(EArionErrorModule.Program, (int)ProgramExceptionReason.WrongDataType_1);
			}
			return (this.m_strDisplayDeviceName.CompareTo(a.m_strDisplayDeviceName));
		}
		#endregion
	}

	/// <summary>
	/// List item for a retainer with name, ID and enabled flag; it sorts by name only, so two
	/// retainers with equal names compare as 0 whatever their IDs.
	/// </summary>
	public class CRetainerInfo : INotifyPropertyChanged, IComparable
	{
		string m_strRetainerName;
		bool   m_boEnable;
		int    m_inRetainerID;

		public CRetainerInfo(string u_strRetainerName, int u_inID, bool u_boEnable)
		{
			m_strRetainerName = u_strRetainerName;
			m_inRetainerID = u_inID;
			m_boEnable = u_boEnable;
			ThrowOnInvalidPropertyName = true;
		}
		public string RetainerName
		{
			get { return m_strRetainerName; }
		}
		public bool RetainerEnable
		{
			get { return m_boEnable; }
		}
		public int RetainerID
		{
			get { return m_inRetainerID; }
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}
		[System.Diagnostics.Conditional("DEBUG")]
		[System.Diagnostics.DebuggerStepThrough]
		public void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this object.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				string msg = "Invalid property name: " + propertyName;

				if (this.ThrowOnInvalidPropertyName)
					throw new Exception(msg);
			}
		}
		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
		#region IComparable Members
		/// <summary>
		/// Same rules as the device comparison: null ranks lowest, a foreign type throws, otherwise
		/// retainer names are compared culture-sensitively.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj == null)
			{
				return 1;
			}
			CRetainerInfo a = obj as CRetainerInfo;
			if (a == null)
			{
				throw ZaldavexExceptions.CreateException(EArionErrorModule.Program, (int)ProgramExceptionReason.WrongDataType_1);
			}
			return (this.m_strRetainerName.CompareTo(a.m_strRetainerName));
		}
		#endregion
	}

	/// <summary>
	/// Editable MQTT settings for a bound view. Each setter with a backing field raises
	/// PropertyChanged only when the value actually changes, while the auto-properties (host, user,
	/// client certificate name, description, demo mode) raise nothing.
	/// </summary>
	public class CMQTTServiceInfo : INotifyPropertyChanged
	{
		bool   m_boIOT_UseJSON          = false;
		int    m_inIOT_ProtocolIndex    = 0;
		bool   m_boIOT_UseTLS           = false;
		/// <summary>
		/// 1883 is what CalcDefaultPortNr picks for protocol 0 without TLS, so a fresh object
		/// agrees with its other defaults.
		/// </summary>
		int    m_inIOT_Port             = 1883;
		int    m_inIOT_PublishCycleSec  = 5;

		System.Security.SecureString m_strIOT_Password               = new System.Security.SecureString();
		string                       m_strIOT_ServerCertificateName  = string.Empty;
		System.Security.SecureString m_strClientCertificatePassword  = new System.Security.SecureString();

		EMQTTConnectionState    m_eIOT_ConnectionState = EMQTTConnectionState.Unknown;

		public CMQTTServiceInfo()
		{

		}

		public bool IOT_UseJSON
		{
			get { return m_boIOT_UseJSON; }
			set
			{
				if (m_boIOT_UseJSON != value)
				{
					m_boIOT_UseJSON = value;
					OnPropertyChanged("IOT_UseJSON");
				}
			}
		}
		public int   IOT_ProtocolIndex
		{
			get { return m_inIOT_ProtocolIndex; }
			set
			{
				if (m_inIOT_ProtocolIndex != value)
				{
					m_inIOT_ProtocolIndex = value;
					OnPropertyChanged("IOT_ProtocolIndex");
					// The protocol notification fires first and only then may CalcDefaultPortNr
					// overwrite IOT_Port, discarding any custom port; handlers of
					// IOT_ProtocolIndex therefore still see the old port.
					CalcDefaultPortNr();
				}
			}
		}
		public bool  IOT_UseTLS
		{
			get { return m_boIOT_UseTLS; }
			set
			{
				if (m_boIOT_UseTLS != value)
				{
					m_boIOT_UseTLS = value;
					OnPropertyChanged("IOT_UseTLS");
					// Toggling TLS also resets the port, e.g. protocol 0 with TLS on gives 8883
					// and off gives 1883.
					CalcDefaultPortNr();
				}
			}
		}
		public int   IOT_Port
		{
			get { return m_inIOT_Port; }
			set
			{
				if (m_inIOT_Port != value)
				{
					m_inIOT_Port = value;
					OnPropertyChanged("IOT_Port");
				}
			}
		}
		public int   IOT_PublishCycleSec
		{
			get { return m_inIOT_PublishCycleSec; }
			set
			{
				if (m_inIOT_PublishCycleSec != value)
				{
					m_inIOT_PublishCycleSec = value;
					OnPropertyChanged("IOT_PublishCycleSec");
				}
			}
		}
		public string   IOT_HostName		    { get; set; }
		public string   IOT_UserName		    { get; set; }
		public System.Security.SecureString  IOT_Password
		{
			get { return m_strIOT_Password; }
			set
			{
				if (m_strIOT_Password != value)
				{
					// The object takes ownership of the assigned SecureString: the previous one is
					// disposed and the new one made read-only, so callers must not keep using the
					// old instance or modify the new one.
					m_strIOT_Password?.Dispose();
					m_strIOT_Password = value;
					m_strIOT_Password.MakeReadOnly();
					OnPropertyChanged("IOT_Password");
				}
			}
		}
		public string   IOT_ServerCertificateName
		{
			get { return m_strIOT_ServerCertificateName; }
			set
			{
				if (m_strIOT_ServerCertificateName != value)
				{
					m_strIOT_ServerCertificateName = value;
					OnPropertyChanged("IOT_ServerCertificateName");
					// Only a non-empty name is loaded. It is opened as a certificate file with an
					// empty password, so a missing or unreadable file throws out of this setter.
					// The issuer's distinguished name becomes IOT_ServerCertificateDescription,
					// with a second notification because that auto-property does not raise one
					// itself.
					if (!string.IsNullOrEmpty(m_strIOT_ServerCertificateName))
					{
						System.Security.Cryptography.X509Certificates.X509Certificate2 cert = 
							new System.Security.Cryptography.X509Certificates.X509Certificate2(m_strIOT_ServerCertificateName, "");
						this.IOT_ServerCertificateDescription = cert.IssuerName.Name;
						OnPropertyChanged("IOT_ServerCertificateDescription");
					}
				}
			}
		}
		public string   IOT_ServerCertificateDescription {get; set;}
		public string   IOT_ClientCertificateName	     {get; set;}
		public System.Security.SecureString IOT_ClientCertificatePassword
		{
			get { return m_strClientCertificatePassword; }
			set
			{
				if (m_strClientCertificatePassword != value)
				{
					m_strClientCertificatePassword?.Dispose();
					m_strClientCertificatePassword = value;
					// The null-conditional here lets a null password be assigned, leaving the
					// field null.
					m_strClientCertificatePassword?.MakeReadOnly();
					OnPropertyChanged("IOT_ClientCertificatePassword");
				}
			}
		}
		public EMQTTConnectionState IOT_ConnectionState
		{
			get { return m_eIOT_ConnectionState; }
			set
			{
				if (m_eIOT_ConnectionState != value)
				{
					m_eIOT_ConnectionState = value;
					OnPropertyChanged("IOT_ConnectionState");
				}
			}
		}
		public bool IOT_DemoMode           { get; set; }

		/// <summary>
		/// Publish cycle, protocol, TLS and port go straight to fields, so no notifications fire
		/// and CalcDefaultPortNr is skipped, keeping the given port. Only IOT_UseJSON goes through
		/// its setter and may notify.
		/// </summary>
		public void SetIOT_Params(int u_inPublishCycleTime, int u_inProtocolIndex, bool u_boUseTLS, int u_inPort, bool u_boDemoMode, bool u_boUseJSON)
		{
			m_inIOT_PublishCycleSec  = u_inPublishCycleTime;
			m_inIOT_ProtocolIndex    = u_inProtocolIndex;
			m_boIOT_UseTLS           = u_boUseTLS;
			m_inIOT_Port             = u_inPort;
			this.IOT_DemoMode        = u_boDemoMode;
			this.IOT_UseJSON         = u_boUseJSON;
		}

		private void CalcDefaultPortNr()
		{
			// Indexes other than 0 and 1 leave IOT_Port as it is; assigning through the property
			// notifies only if the number changes.
			switch (this.IOT_ProtocolIndex)
			{
				case 0: //TCP
					if (this.IOT_UseTLS)
						this.IOT_Port = 8883;
					else
						this.IOT_Port = 1883;
					break;
				// Websocket gets 9001 whether TLS is on or off.
				case 1: //Websocket
					if (this.IOT_UseTLS)
						this.IOT_Port = 9001;
					else
						this.IOT_Port = 9001;
					break;
			}
		}

		#region Implementation of INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}
		[System.Diagnostics.Conditional("DEBUG")]
		[System.Diagnostics.DebuggerStepThrough]
		public void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this object.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				string msg = "Invalid property name: " + propertyName;

				if (this.ThrowOnInvalidPropertyName)
					throw new Exception(msg);
			}
		}
		/// <summary>
		/// Never set in this class, so it stays false and VerifyPropertyName here builds its
		/// message but does not throw unless a subclass overrides this.
		/// </summary>
		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
		#endregion
	}

	/// <summary>
	/// Simple serial port entry; its properties are filled after construction and nothing here
	/// checks them.
	/// </summary>
	public class ComPortDeviceInfo
	{
		public string  Name { get; set; }
		public string Description { get; set; }
		public int COMPortNr { get; set; }
		public ComPortDeviceInfo()
		{

		}

	}
}
