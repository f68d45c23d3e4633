/*
 * Holds one info-service sender configuration, covering mode, host, port, credentials and SMTP
 * connection type, and reports edits through INotifyPropertyChanged so a bound view can follow
 * them. Each settable property except SettingsID writes a private field and raises PropertyChanged
 * only when the new value differs, so assigning the current value again stays silent. The
 * parameterless constructor fills in defaults. The copy constructor builds a separate instance
 * from another one. SMTPConnectionTypeInt is an int view over SMTPConType for callers that work in
 * ints. A small constants class beside it supplies default texts for the SMS server login and the
 * test message.
 */
using System;
using System.ComponentModel;

namespace GALDEVIO.Zaldavex.BasicCLRLib.InfoService
{
    /// <summary>
    /// Shared default texts that other code can fall back on for the SMS server login and the test
    /// message body.
    /// </summary>
    public class InfoServiceConstants
    {
        public const string DefaultInfoServiceSMSServerUser = "SMSUser";
        public const string DefaultInfoServiceSMSServerUserPassword = "SMSUserPassword";
        public const string DefaultInfoServiceTestMessage = "InfoService Test Message. Dont respond to this message !";
    }

    /// <summary>
    /// Instances are mutable and raise change notifications, so one can be edited directly as a
    /// binding source; use the copy constructor to get a separate instance.
    /// </summary>
    public class CInfoServiceParams : INotifyPropertyChanged
    {
        #region Private Members
        private bool m_boIsInfoServiceServerActive;
        private uint m_uiPortnumber;

        private ECommunicationTypeSMTP m_eSMTPConType;
        private bool m_boUseImpersonation;
        private bool m_boUseSMSServerLocalhost;
        private bool m_boUseSMSDefaultUser;
        private string m_strInfoServiceSendTo = "";
      
        private string m_strInfoServiceMessage = "";
        /// <summary>
        /// The parameterless constructor overwrites this with SMS_Server. The copy constructor
        /// overwrites it with the source's Mode, so the initializer only holds until a constructor
        /// runs.
        /// </summary>
        private EInfoServiceMode m_eInfoServiceMode = EInfoServiceMode.SMTP;
        private string m_strConfigurationName = "";
        private string m_strHostIP = "";
        private string m_strDomainname = "";
        private string m_strUsername = "";
        private string m_strPassword = "";
        #endregion // Private Members

        #region Constructors
        /// <summary>
        /// Assigns through the properties, not the fields, so every value that differs from a
        /// field's initial value raises PropertyChanged; no outside handler can be subscribed yet,
        /// so nothing observes it.
        /// </summary>
        public CInfoServiceParams()
        {
            SettingsID = -1;
            IsInfoServiceServerActive = false;
            Mode = EInfoServiceMode.SMS_Server;
            ConfigurationName = "";
            HostIP = "0.0.0.0";
            // 25 is the one port value for which CSMTPAccessor.SendSmtpMessage leaves
            // SmtpClient.Port unassigned.
            Portnumber = 25;
            Domainname = "";
            Username = "";
            Password = "";
            SMTPConType = ECommunicationTypeSMTP.Normal;
            UseImpersonation = false;
            UseSMSServerLocalhost = false;
            UseSMSDefaultUser = false;
            InfoServiceMessage = "Test InfoService message. Dont respond to this message !";
        }
        /// <summary>
        /// SettingsID and InfoServiceSendTo are not assigned here, so a copy has SettingsID 0 and
        /// an empty InfoServiceSendTo. string.Copy throws ArgumentNullException if any copied
        /// string on the source is null, and a null other throws NullReferenceException.
        /// </summary>
        public CInfoServiceParams(CInfoServiceParams other)
        {
            IsInfoServiceServerActive = other.IsInfoServiceServerActive;
            Mode = other.Mode;
            ConfigurationName = string.Copy(other.ConfigurationName);
            HostIP = string.Copy(other.HostIP);
            Portnumber = other.Portnumber;
            Domainname = string.Copy(other.Domainname);
            Username =  string.Copy(other.Username);
            Password = string.Copy(other.Password);
            SMTPConType = other.SMTPConType;
            UseImpersonation =other.UseImpersonation;
            UseSMSServerLocalhost = other.UseSMSServerLocalhost;
            UseSMSDefaultUser = other.UseSMSDefaultUser;
            InfoServiceMessage = string.Copy(other.InfoServiceMessage);
        }

        #endregion //Constructors  

        #region Properties
        public string InfoServiceSendTo
        {
            get { return m_strInfoServiceSendTo; }
            set
            {
                // String != compares by value, so an equal but distinct string raises nothing,
                // while null and "" count as different and do raise.
                if (m_strInfoServiceSendTo != value)
                {
                    m_strInfoServiceSendTo = value;
                    OnPropertyChanged("InfoServiceSendTo");
                }
            }
        }

        public string InfoServiceMessage
        {
            get { return m_strInfoServiceMessage; }
            set
            {
                if (m_strInfoServiceMessage != value)
                {
                    m_strInfoServiceMessage = value;
                    OnPropertyChanged("InfoServiceMessage");
                }
            }
        }

        /// <summary>
        /// This is the only settable property that raises no PropertyChanged. The parameterless
        /// constructor sets it to -1.
        /// </summary>
        public int SettingsID { get; set; }

        public bool IsInfoServiceServerActive
        {
            get { return m_boIsInfoServiceServerActive; }
            set
            {
                if (m_boIsInfoServiceServerActive != value)
                {
                    m_boIsInfoServiceServerActive = value;
                    OnPropertyChanged("IsInfoServiceServerActive");
                }
            }
        }

        public EInfoServiceMode Mode
        {
            get { return m_eInfoServiceMode; }
            set
            {
                if (m_eInfoServiceMode != value)
                {
                    m_eInfoServiceMode = value;
                    OnPropertyChanged("Mode");
                }
            }
        }

        public string ConfigurationName
        {
            get { return m_strConfigurationName; }
            set
            {
                if (m_strConfigurationName != value)
                {
                    m_strConfigurationName = value;
                    OnPropertyChanged("ConfigurationName");
                }
            }
        }

        public string HostIP
        {
            get { return m_strHostIP; }
            set
            {
                if (m_strHostIP != value)
                {
                    m_strHostIP = value;
                    OnPropertyChanged("HostIP");
                }
            }
        }

        /// <summary>
        /// Being uint, it cannot hold a negative port. No upper bound is checked, so a value above
        /// 65535 is stored as given.
        /// </summary>
        public uint Portnumber
        {
            get { return m_uiPortnumber; }
            set
            {
                if (m_uiPortnumber != value)
                {
                    m_uiPortnumber = value;
                    OnPropertyChanged("Portnumber");
                }
            }
        }
        public string Domainname
        {
            get { return m_strDomainname; }
            set
            {
                if (m_strDomainname != value)
                {
                    m_strDomainname = value;
                    OnPropertyChanged("Domainname");
                }
            }
        }

        public string Username
        {
            get { return m_strUsername; }
            set
            {
                if (m_strUsername != value)
                {
                    m_strUsername = value;
                    OnPropertyChanged("Username");
                }
            }
        }

        public string Password
        {
            get { return m_strPassword; }
            set
            {
                if (m_strPassword != value)
                {
                    m_strPassword = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        public ECommunicationTypeSMTP SMTPConType
        {
            get { return m_eSMTPConType; }
            set
            {
                if (m_eSMTPConType != value)
                {
                    m_eSMTPConType = value;
                    OnPropertyChanged("SMTPConType");
                }
            }
        }

        public bool UseImpersonation
        {
            get { return m_boUseImpersonation; }
            set
            {
                if (m_boUseImpersonation != value)
                {
                    m_boUseImpersonation = value;
                    OnPropertyChanged("UseImpersonation");
                }
            }
        }

        public bool UseSMSServerLocalhost
        {
            get { return m_boUseSMSServerLocalhost; }
            set
            {
                if (m_boUseSMSServerLocalhost != value)
                {
                    m_boUseSMSServerLocalhost = value;
                    OnPropertyChanged("UseSMSServerLocalhost");
                }
            }
        }

        public bool UseSMSDefaultUser
        {
            get { return m_boUseSMSDefaultUser; }
            set
            {
                if (m_boUseSMSDefaultUser != value)
                {
                    m_boUseSMSDefaultUser = value;
                    OnPropertyChanged("UseSMSDefaultUser");
                }
            }
        }

        /// <summary>
        /// Has no field of its own and reads and writes SMTPConType. Example: when SMTPConType
        /// converts to 0, setting 1 casts 1 to the enum, which raises SMTPConType first and then
        /// SMTPConnectionTypeInt. The cast accepts any int, including one that names no enum
        /// member.
        /// </summary>
        public int SMTPConnectionTypeInt
        {
            get { return Convert.ToInt32(SMTPConType); }
            set 
            {
                if (Convert.ToInt32(SMTPConType) != value)
                {
                    SMTPConType = (ECommunicationTypeSMTP)value;
                    OnPropertyChanged("SMTPConnectionTypeInt");
                }
            }
        }
  
        #endregion // Properties

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local before the null check means a handler removed on
            // another thread between the check and the call cannot leave a null delegate to
            // invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. This 
        /// method does not exist in a Release build.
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

                // The exception is thrown only when the virtual ThrowOnInvalidPropertyName returns
                // true, so a subclass decides; otherwise the built message goes nowhere.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown when an invalid property name
        /// is passed to the VerifyPropertyName method.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion // INotifyPropertyChanged Members
    }
}
