/*
 * View model that loads a handful of mosquitto broker settings from a config file into bindable
 * properties and writes them back. Setting ConfigFileName, or constructing the object, runs
 * ReadConfigFile, which resets the properties and parses known keys at line start. The commands
 * open file or folder dialogs that fill the path properties. Apply rebuilds the whole file from
 * the properties, and Cancel reads it again. Changing AllowAnonymous or ProtocolIndex replaces
 * ListenerPort through CalcDefaultPortNr. Each read and write reports its outcome through
 * StatusText and Success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.IoTServiceSettingsWPF.ViewModel
{
    public class IoTServiceSettingsVM : ViewModelBase
    {
        #region Internal Member
        string m_strConfigFileName = string.Empty;
        bool m_boAllowAnonymous = false;
        /// <summary>
        /// A file without a listener line gives the default port of CalcDefaultPortNr.
        /// </summary>
        int m_inListenerPort = 1883;
        int m_inProtocolIndex = 0;  //(0=MQTT, 1=Websockets)
        bool m_boRequireClientCertificate = false;
        string m_strCAFilePath = string.Empty;
        string m_strCAFileName = string.Empty;
        string m_strClientCertificateFileName = string.Empty;
        string m_strClientKeyFileName = string.Empty;
        string m_strPasswordFileName = string.Empty;
        #endregion

        #region Construction / Destruction

        public IoTServiceSettingsVM(string u_strConfigFileName) 
        { 
            // The setter reads only when the name changes. The explicit read below also covers a
            // name equal to the initial empty string, so the same file is read twice for any other
            // name.
            ConfigFileName = u_strConfigFileName; 
            ReadConfigFile();
        }
        #endregion

        public string Revision
        {
            get
            {
                FileVersionInfo cFileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                return string.Format("Version: {0}.{1}/{2:D2}", cFileVersion.FileMajorPart, cFileVersion.FileMinorPart * 10, cFileVersion.FilePrivatePart);
            }
        }

        /// <summary>
        /// This and Success are auto-properties, so every writer must raise OnPropertyChanged for
        /// them by hand, as ReadConfigFile and WriteConfigFile do.
        /// </summary>
        public string StatusText { get; set; }
        public bool Success { get; set; }

        #region Properties
        public string ConfigFileName
        {
            get { return m_strConfigFileName; }
            set
            {
                if (m_strConfigFileName != value)
                {
                    m_strConfigFileName = value;
                    OnPropertyChanged("ConfigFileName");
                    // A name that does not exist leaves all settings at their previous values;
                    // only the status changes to an error.
                    ReadConfigFile();
                }
            }
        }
        public bool AllowAnonymous
        {
            get { return m_boAllowAnonymous; }
            set
            {
                if (m_boAllowAnonymous != value)
                {
                    m_boAllowAnonymous = value;
                    OnPropertyChanged("AllowAnonymous");
                    // Toggling this overwrites any port the user typed. Example: MQTT with
                    // anonymous access switched on sets 8883.
                    CalcDefaultPortNr();
                }
            }
        }
        public int ListenerPort
        {
            get { return m_inListenerPort; }
            set
            {
                if (m_inListenerPort != value)
                {
                    m_inListenerPort = value;
                    OnPropertyChanged("ListenerPort");
                }
            }
        }
        public int ProtocolIndex
        {
            get { return m_inProtocolIndex; }
            set
            {
                if (m_inProtocolIndex != value)
                {
                    m_inProtocolIndex = value;
                    OnPropertyChanged("ProtocolIndex");
                    CalcDefaultPortNr();
                }
            }
        }
        public bool RequireClientCertificate
        {
            get { return m_boRequireClientCertificate; }
            set
            {
                if (m_boRequireClientCertificate != value)
                {
                    m_boRequireClientCertificate = value;
                    OnPropertyChanged("RequireClientCertificate");
                }
            }
        }
        public string CAPath
        {
            get { return m_strCAFilePath; }
            set
            {
                if (m_strCAFilePath != value)
                {
                    m_strCAFilePath = value;
                    OnPropertyChanged("CAPath");
                }
            }
        }
        public string CAFileName
        {
            get { return m_strCAFileName; }
            set
            {
                if (m_strCAFileName != value)
                {
                    m_strCAFileName = value;
                    OnPropertyChanged("CAFileName");
                }
            }
        }
        public string ClientCertificateFileName
        {
            get { return m_strClientCertificateFileName; }
            set
            {
                if (m_strClientCertificateFileName != value)
                {
                    m_strClientCertificateFileName = value;
                    OnPropertyChanged("ClientCertificateFileName");
                }
            }
        }
        public string ClientKeyFileName
        {
            get { return m_strClientKeyFileName; }
            set
            {
                if (m_strClientKeyFileName != value)
                {
                    m_strClientKeyFileName = value;
                    OnPropertyChanged("ClientKeyFileName");
                }
            }
        }
        public string PasswordFileName
        {
            get { return m_strPasswordFileName; }
            set
            {
                if (m_strPasswordFileName != value)
                {
                    m_strPasswordFileName = value;
                    OnPropertyChanged("PasswordFileName");
                }
            }
        }
        #endregion

        #region RelayCommands
        #region SelectFileCommand
        private RelayCommand<string> m_SelectFileCommand;
        public ICommand SelectFileCommand
        {
            get
            {
                if (m_SelectFileCommand == null)
                { m_SelectFileCommand = new RelayCommand<string>(SelectConfigFile); }
                return m_SelectFileCommand;
            }
        }
        private void SelectConfigFile(string u_bstrStartDir)
        {
            // The command parameter is used as the start directory. Only a confirmed dialog
            // changes ConfigFileName, which reloads the settings at once.
            SelectFileDialog cSelectDlg = new SelectFileDialog((string.IsNullOrEmpty(u_bstrStartDir)) ? "" : u_bstrStartDir, new string[] { "Config files (*.conf)|*.conf||" },
                                                               true, false, false, false, false, 0, CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF, 0, true, false);
            if (cSelectDlg.ShowDialog() == true) { ConfigFileName = cSelectDlg.SelectedFileAndExtension; }
        }
        #endregion

        #region LoadCertificateCommand
        private RelayCommand<string> m_LoadCertificateCommand;
        public ICommand LoadCertificateCommand
        {
            get
            {
                if (m_LoadCertificateCommand == null)
                { m_LoadCertificateCommand = new RelayCommand<string>(LoadCertificate); }
                return m_LoadCertificateCommand;
            }
        }
        /// <summary>
        /// The mode string selects the target: "0" the CA file, "1" the client certificate, "2" the
        /// client key. Each dialog starts at the file chosen so far.
        /// </summary>
        private void LoadCertificate(string u_strMode)
        {
            string strStartDir = "";
            SelectFileDialog cSelectDlg = null;
            switch(u_strMode)
            {
                case "0": // CAFileName
                    strStartDir = ((!string.IsNullOrEmpty(CAFileName)) ? CAFileName : "");
                    cSelectDlg = new SelectFileDialog(strStartDir, new string[] { "Certificate files (*.crt)|*.crt||" },
                                                      true, false, false, false, false, 0, CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF, 0, true, false);
                    break;
                case "1": // ClientCertificateFileName
                    strStartDir = ((!string.IsNullOrEmpty(ClientCertificateFileName)) ? ClientCertificateFileName : "");
                    cSelectDlg = new SelectFileDialog(strStartDir, new string[] { "Certificate files (*.crt; *.pfx; *.p12)|*.crt;*.pfx; *.p12||" },
                                                      true, false, false, false, false, 0, CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF, 0, true, false);
                    break;
                case "2": // ClientKeyFileName
                    strStartDir = ((!string.IsNullOrEmpty(ClientKeyFileName)) ? ClientKeyFileName : "");
                    cSelectDlg = new SelectFileDialog(strStartDir, new string[] { "Key files (*.key)|*.key||" },
                                                      true, false, false, false, false, 0, CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF, 0, true, false);
                    break;
                // Any other mode still shows a dialog, but the second switch has no case for it,
                // so the selection is dropped.
                default:
                    cSelectDlg = new SelectFileDialog("", new string[] { ".*" },
                                                      true, false, false, false, false, 0, CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF, 0, true, false);
                    break;
            }

            // A cancelled dialog leaves the properties unchanged.
            if (cSelectDlg.ShowDialog() == true)
            {
                switch (u_strMode)
                {
                    case "0":
                        if (CAFileName != cSelectDlg.SelectedFileAndExtension) { CAFileName = cSelectDlg.SelectedFileAndExtension; }
                        break;
                    case "1":
                        if (ClientCertificateFileName != cSelectDlg.SelectedFileAndExtension) { ClientCertificateFileName = cSelectDlg.SelectedFileAndExtension; }
                        break;
                    case "2":
                        if (ClientKeyFileName != cSelectDlg.SelectedFileAndExtension) { ClientKeyFileName = cSelectDlg.SelectedFileAndExtension; }
                        break;
                }
            }
        }
        #endregion

        #region LoadCAPathCommand
        private RelayCommand<string> m_LoadCAPathCommand;
        public ICommand LoadCAPathCommand
        {
            get
            {
                if (m_LoadCAPathCommand == null)
                { m_LoadCAPathCommand = new RelayCommand<string>(LoadCAPath); }
                return m_LoadCAPathCommand;
            }
        }
        /// <summary>
        /// The mode parameter is not used; the dialog always starts at the current CAPath.
        /// </summary>
        private void LoadCAPath(string u_strMode)
        {
            SelectFolderDialog cSelectDlg = new SelectFolderDialog((string.IsNullOrEmpty(CAPath)) ? "" : CAPath, false, false);
            if (cSelectDlg.ShowDialog() == true)
            {
                if (CAPath != cSelectDlg.SelectedFilePath) { CAPath = cSelectDlg.SelectedFilePath; }
            }
        }
        #endregion

        #region SelectPasswordFileCommand
        private RelayCommand<string> m_SelectPasswordFileCommand;
        public ICommand SelectPasswordFileCommand
        {
            get
            {
                if (m_SelectPasswordFileCommand == null)
                { m_SelectPasswordFileCommand = new RelayCommand<string>(SelectPasswortFile); }
                return m_SelectPasswordFileCommand;
            }
        }
        private void SelectPasswortFile(string u_bstrStartDir)
        {
            SelectFileDialog cSelectDlg = new SelectFileDialog((string.IsNullOrEmpty(u_bstrStartDir)) ? "" : u_bstrStartDir, new string[] { "Password files (*.passwd)|*.passwd||" },
                                                               true, false, false, false, false, 0, CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF, 0, true, false);
            // Only a confirmed dialog changes PasswordFileName; the file's contents are not read
            // here.
            if (cSelectDlg.ShowDialog() == true) { PasswordFileName = cSelectDlg.SelectedFileAndExtension; }
        }
        #endregion

        #region ApplyCommand
        private RelayCommand m_ApplyCommand;
        public ICommand ApplyCommand
        {
            get
            {
                if (m_ApplyCommand == null)
                { m_ApplyCommand = new RelayCommand(Apply); }
                return m_ApplyCommand;
            }
        }
        /// <summary>
        /// Only the keys this class manages are written; WriteConfigFile replaces the whole file.
        /// </summary>
        private void Apply()
        {
            WriteConfigFile();
        }
        #endregion

        #region CancelCommand
        private RelayCommand m_CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (m_CancelCommand == null)
                { m_CancelCommand = new RelayCommand(Cancel); }
                return m_CancelCommand;
            }
        }
        /// <summary>
        /// Unsaved edits are dropped by reading the file again. If the file is gone, the edits stay
        /// and the status reports the missing file.
        /// </summary>
        private void Cancel()
        {
            ReadConfigFile();
        }
        #endregion
        #endregion

        #region Public Methods
        public void MainWindow_Closed()
        { // Called after the MainWindow was closed
        }
        /// <summary>
        /// Returning false makes MainWindow cancel the close.
        /// </summary>
        public bool MainWindow_Closing()
        { // Called when the MainWindow is closing [!! opportunity to cancel => return false !!]
            return true;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Errors never escape this method; they end up in StatusText with Success false.
        /// </summary>
        private void ReadConfigFile()
        {
            try
            {
                string FileName = ConfigFileName;
                FileInfo cCurConfigFile = new FileInfo(FileName);
                // FileInfo resolves a relative name against the current directory before the
                // check.
                if (File.Exists(cCurConfigFile.FullName))
                {
                    // Every managed property is reset before parsing, so keys missing from the
                    // file come back empty, false or 0. Resetting AllowAnonymous and ProtocolIndex
                    // can trigger CalcDefaultPortNr, but the port is set again after the loop.
                    AllowAnonymous = false;
                    PasswordFileName = string.Empty;
                    ListenerPort = 0;
                    ProtocolIndex = 0;
                    RequireClientCertificate = false;
                    ClientCertificateFileName = string.Empty;
                    ClientKeyFileName = string.Empty;
                    CAFileName = string.Empty;
                    CAPath = string.Empty;

                    int inReadPortNr = 0;
                    bool boListenerRead = false;
                    // ReadLines streams the file lazily, so the file stays open until the loop
                    // ends.
                    IEnumerable<string> theLines = File.ReadLines(FileName);
                    foreach (string strLine in theLines)
                    {
                        // A key is recognised only at column 0, and the first matching branch
                        // wins. Commented placeholders such as "#certfile" match nothing, so those
                        // fields stay empty. "#require_certificate true", as written by
                        // WriteConfigFile, and "#allow_anonymous" read back as false. The value is
                        // taken after one separator character. Example: "cafile C:\ca.crt" gives
                        // "C:\ca.crt". A key line with nothing after it throws
                        // ArgumentOutOfRangeException, and the read fails. The port read is set
                        // after the loop, so protocol or allow_anonymous lines after the listener
                        // line cannot replace it with the default.
                        if (strLine.IndexOf("allow_anonymous true") == 0)
                        { AllowAnonymous = true; }
                        else if ((strLine.IndexOf("allow_anonymous false") == 0) || (strLine.IndexOf("#allow_anonymous") == 0))
                        { AllowAnonymous = false; }
                        else if (strLine.IndexOf("password_file") == 0)
                        { PasswordFileName = strLine.Substring(14); }
                        else if (strLine.IndexOf("listener") == 0)
                        {
                            string strPortNr = strLine.Substring(9);
                            inReadPortNr = (string.IsNullOrEmpty(strPortNr)) ? 0 : Convert.ToInt32(strPortNr);
                            boListenerRead = true;
                        }
                        else if (strLine.IndexOf("protocol mqtt") == 0)
                        { ProtocolIndex = 0; }
                        else if (strLine.IndexOf("protocol websockets") == 0)
                        { ProtocolIndex = 1; }
                        else if (strLine.IndexOf("require_certificate true") == 0)
                        { RequireClientCertificate = true; }
                        else if ((strLine.IndexOf("require_certificate false") == 0) || (strLine.IndexOf("#require_certificate") == 0))
                        { RequireClientCertificate = false; }
                        else if (strLine.IndexOf("certfile") == 0)
                        { ClientCertificateFileName = strLine.Substring(9); }
                        else if (strLine.IndexOf("keyfile") == 0)
                        { ClientKeyFileName = strLine.Substring(8); }
                        else if (strLine.IndexOf("cafile") == 0)
                        { CAFileName = strLine.Substring(7); }
                        else if (strLine.IndexOf("capath") == 0)
                        { CAPath = strLine.Substring(7); }
                    }
                    // A stock mosquitto.conf has no listener line: it gets the default port, not 0.
                    if (boListenerRead) { ListenerPort = inReadPortNr; }
                    else { CalcDefaultPortNr(); }
                    // Success is reported only after every line has parsed.
                    StatusText = "File successfully imported!";
                    Success = true;
                    OnPropertyChanged("StatusText");
                    OnPropertyChanged("Success");
                }
                else
                {
                    string strError = string.Format("File '{0}' does not exists!", FileName);
                    StatusText = strError;
                    Success = false;
                    OnPropertyChanged("StatusText");
                    OnPropertyChanged("Success");
                }
            }
            catch (Exception cExc)
            {
                // Properties set before the failing line keep the values they got from the file,
                // and the others keep their reset values.
                string strError = string.Format("Error during reading of config file (Error:{0})!", cExc.Message);
                StatusText = strError;
                Success = false;
                OnPropertyChanged("StatusText");
                OnPropertyChanged("Success");
            }
        }
        /// <summary>
        /// Builds the file in memory first: the main header, then the Listeners, SSL/TLS and
        /// Security sections. The file is opened only after every line exists.
        /// </summary>
        private void WriteConfigFile()
        {
            try
            {
                string FileName = ConfigFileName;
                List<string> theLines = new List<string>();
                AddMainHeader(ref theLines);

                AddHeader("Listeners", ref theLines);
                string strNewLine = string.Empty;
                // The port is written as it stands, including 0 left by a file that had "listener
                // " with nothing after it.
                strNewLine = string.Format("listener {0}", ListenerPort);
                theLines.Add(strNewLine);
                // Any index other than 1 is written as mqtt.
                strNewLine = string.Format("protocol {0}", (ProtocolIndex == 1) ? "websockets" : "mqtt");
                theLines.Add(strNewLine);

                AddHeader("Certificate based SSL/TLS support", ref theLines);
                // An empty path becomes a bare "#certfile" line, which ReadConfigFile ignores, so
                // the field reads back empty.
                if (string.IsNullOrEmpty(ClientCertificateFileName)) { theLines.Add("#certfile"); }
                else { strNewLine = string.Format("certfile {0}", ClientCertificateFileName); theLines.Add(strNewLine); }
                if (string.IsNullOrEmpty(ClientKeyFileName)) { theLines.Add("#keyfile"); }
                else { strNewLine = string.Format("keyfile {0}", ClientKeyFileName); theLines.Add(strNewLine); }
                // The commented form starts with "#require_certificate", so ReadConfigFile reads
                // it back as false.
                if (RequireClientCertificate) { theLines.Add("require_certificate true"); }
                else { theLines.Add("#require_certificate true"); }
                if (string.IsNullOrEmpty(CAFileName)) { theLines.Add("#cafile"); }
                else { strNewLine = string.Format("cafile {0}", CAFileName); theLines.Add(strNewLine); }
                if (string.IsNullOrEmpty(CAPath)) { theLines.Add("#capath"); }
                else { strNewLine = string.Format("capath {0}", CAPath); theLines.Add(strNewLine); }

                AddHeader("Security", ref theLines);
                // Both values are written out in full, never as a placeholder, so the setting
                // always round-trips.
                if (AllowAnonymous) { theLines.Add("allow_anonymous true"); }
                else { theLines.Add("allow_anonymous false"); }
                if (string.IsNullOrEmpty(PasswordFileName)) { theLines.Add("#password_file"); }
                else { strNewLine = string.Format("password_file {0}", PasswordFileName); theLines.Add(strNewLine); }

                // StreamWriter creates the file or truncates an existing one, so broker options
                // other than those written above are not kept. If opening fails, the catch reports
                // it and the file is not touched.
                using (StreamWriter cConfigFile = new StreamWriter(FileName))
                {
                    foreach (string strWriteLine in theLines) { cConfigFile.WriteLine(strWriteLine); }
                }
                StatusText = "File successfully written!";
                Success = true;
                OnPropertyChanged("StatusText");
                OnPropertyChanged("Success");
            }
            catch (Exception cExc)
            {
                string strError = string.Format("Error during writing of config file (Error:{0})!", cExc.Message);
                StatusText = strError;
                Success = false;
                OnPropertyChanged("StatusText");
                OnPropertyChanged("Success");
            }
        }
        /// <summary>
        /// Example: MQTT gives 1883 when AllowAnonymous is false and 8883 when it is true.
        /// Websockets gives 9001 in both cases, and any other index leaves the port unchanged.
        /// </summary>
        private void CalcDefaultPortNr()
        {
            switch (ProtocolIndex)
            {
                case 0: // MQTT
                    ListenerPort = (AllowAnonymous) ? 8883 : 1883;
                    break;
                case 1: // Websockets
                    ListenerPort = (AllowAnonymous) ? 9001 : 9001;
                    break;
            }
        }
        /// <summary>
        /// Lines go to the list in the order they will appear in the file; the ref parameter is
        /// only added to, never replaced.
        /// </summary>
        private void AddMainHeader(ref List<string> u_rstrLines)
        {
            u_rstrLines.Add("# Config file for mosquitto");
            u_rstrLines.Add("#");
            u_rstrLines.Add("# Default values are shown, uncomment to change.");
            u_rstrLines.Add("#");
            u_rstrLines.Add("# Use the # character to indicate a comment, but only if it is the");
            u_rstrLines.Add("# very first character on the line.");
        }
        /// <summary>
        /// Example: "Security" gives "#", a rule, "# Security", a rule and "#", five lines in all.
        /// </summary>
        private void AddHeader(string u_strHeaderName, ref List<string> u_rstrLines)
        {
            string strHeaderName = string.Format("# {0}", u_strHeaderName);
            u_rstrLines.Add("#");
            u_rstrLines.Add("# =================================================================");
            u_rstrLines.Add(strHeaderName);
            u_rstrLines.Add("# =================================================================");
            u_rstrLines.Add("#");
        }
        #endregion

        #region Overrides
        /// <summary>
        /// No resources are held, so both dispose overrides are empty.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }
        #endregion
    }
}
