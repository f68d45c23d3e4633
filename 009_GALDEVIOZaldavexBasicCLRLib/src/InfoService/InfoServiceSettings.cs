using System;
using System.ComponentModel;
using System.Linq;

namespace GALDEVIO.Zaldavex.BasicCLRLib.InfoService
{
    /// <summary>
    /// global info service settings
    /// </summary>
    public class CInfoServiceSettings
    {
        private bool m_boUseInfoServiceMessaging;
        private CInfoServiceParams m_SendInfoServiceParamameter;
        #region Constructors
        /// <summary>
        /// Neither property here raises change notifications.
        /// </summary>
        public CInfoServiceSettings()
        {
            UseInfoServiceMessaging = false;
            InfoServiceSendParams = new CInfoServiceParams();
        }

        /// <summary>
        /// Deep copy: the parameters get their own CInfoServiceParams. other.InfoServiceSendParams
        /// must not be null, because the copy constructor reads its members.
        /// </summary>
        public CInfoServiceSettings(CInfoServiceSettings other)
        {

            m_boUseInfoServiceMessaging = other.UseInfoServiceMessaging;
            m_SendInfoServiceParamameter = new CInfoServiceParams(other.InfoServiceSendParams);
        }
        #endregion //Constructors

        public bool UseInfoServiceMessaging
        {
            get { return m_boUseInfoServiceMessaging; }
            set { m_boUseInfoServiceMessaging = value; }
        }

        /// <summary>
        /// The parameter that is used for a message that is send by the service from this computer
        /// </summary>
        public CInfoServiceParams InfoServiceSendParams
        {
            get { return m_SendInfoServiceParamameter; }
            set 
            {
                // The check only skips assigning the same reference. The object is stored as
                // given, not copied, so it stays shared with the caller.
                if (m_SendInfoServiceParamameter != value)
                {
                    m_SendInfoServiceParamameter = value;
                }
            }
        }
    }

    /// <summary>
    /// Konfigurationdaten (Zuordnung) eines Users zu einer InfoService-Konfiguration 
    /// </summary>
    public class CInfoServiceUserSettings : INotifyPropertyChanged
    {
        #region Private Members
        private int m_inUserID;
        private string m_strUserName="";
        private string m_strInfoServiceSendTo="";
        private bool m_boUseInfoService;
        private int m_inInfoServiceServerID;
        private string m_strInfoServiceServerName="";
        private uint m_uiInformForErrors;

        private CInfoServiceParams m_InfoServiceParams;

        #endregion //private Members

        #region Constructors
        /// <summary>
        /// InfoServiceParams starts null, and code reading it must handle that.
        /// </summary>
        public CInfoServiceUserSettings()
        {
            m_inUserID = 0;
            m_strUserName = "";
            m_strInfoServiceSendTo = "";
            m_boUseInfoService = false;
            m_inInfoServiceServerID = -1;
            m_strInfoServiceServerName = "";
            m_uiInformForErrors = 0;
            m_InfoServiceParams = null;
        }
        /// <summary>
        /// UserName and InfoServiceSendTo go through string.Copy and must not be null.
        /// InfoServiceParams is deep-copied only when present.
        /// </summary>
        public CInfoServiceUserSettings(CInfoServiceUserSettings other)
        {
            m_inUserID = other.UserID;
            m_strUserName = string.Copy(other.UserName);
            m_strInfoServiceSendTo = string.Copy(other.InfoServiceSendTo);
            m_boUseInfoService = other.UseInfoService;
            m_uiInformForErrors = other.InformForErrors;
            m_inInfoServiceServerID = other.InfoServiceServerID;
            m_strInfoServiceServerName = other.InfoServiceServerName;
            m_InfoServiceParams = (other.InfoServiceParams != null) ? new CInfoServiceParams(other.InfoServiceParams) : null;
        }
        #endregion //Constructors

        #region Public Methodes
        public override bool Equals(object u_OtherObj)
        {

            if (u_OtherObj == null){
                return false;
            }
            CInfoServiceUserSettings oOtherObj = u_OtherObj as CInfoServiceUserSettings;
            if (oOtherObj == null)
            {
                return false;
            }
            else
            {
                return Equals(oOtherObj);
            }
        }

        /// <summary>
        /// Equality uses only UserName, InfoServiceSendTo and UseInfoService. UserID, the server
        /// fields, InformForErrors and the parameters are ignored. The == here compares references,
        /// since this class defines no operator.
        /// </summary>
        public bool Equals(CInfoServiceUserSettings u_Other)
        {
            if (u_Other == null) return false;
            if (this == u_Other) return true;
            return ((this.UserName == u_Other.UserName) && (this.InfoServiceSendTo == u_Other.InfoServiceSendTo) && (this.UseInfoService == u_Other.UseInfoService));
        }
        // Von System.Object aufgerufen 
        public override int GetHashCode()
        {
            // Only the name, which the users grid does not edit: a hash over the edited fields
            // would change while the row sits in the grid's selection, which WPF keeps hashed.
            return (UserName != null) ? UserName.GetHashCode() : 0;
        }
       #endregion //Public Methodes

        #region Properties
        public int UserID
        {
            get { return m_inUserID; }
            set
            {
                // These setters store the value without raising PropertyChanged.
                m_inUserID = value;
            }
        }

        public string UserName
        {
            get { return m_strUserName; }
            set
            {
                m_strUserName = value;
            }
        }
        
        public string InfoServiceSendTo
        {
            get { return m_strInfoServiceSendTo; }
            set
            {
                m_strInfoServiceSendTo = value;
            }
        }
       
        public bool UseInfoService
        {
            get { return m_boUseInfoService; }
            set
            {
                m_boUseInfoService = value;
            }
        }
        public int InfoServiceServerID
        {
            get { return m_inInfoServiceServerID; }
            set
            {
                m_inInfoServiceServerID = value;
            }
        }

        public string InfoServiceServerName
        {
            get { return m_strInfoServiceServerName; }
            set
            {
                m_strInfoServiceServerName = value;
            }
        }

        public uint InformForErrors
        {
            get { return m_uiInformForErrors; }
            set
            {
                m_uiInformForErrors = value;
            }
        }

        public CInfoServiceParams InfoServiceParams
        {
            get { return m_InfoServiceParams; }
            set
            {
                m_InfoServiceParams = value;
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
