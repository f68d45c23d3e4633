/*
 * WPF application start and exit handling for the settings tool. Application_Startup takes the
 * registry settings and text manager from the shared library, registers a logger, and points a
 * text listener at "IoTServiceSettingsTool.log" in the folder of the configured log.
 * Application_Exit writes a closing log line and then releases each of the three objects that was
 * obtained. Any exception during exit turns the exit code into Failure.
 */
using System;
using System.Windows;

namespace GALDEVIO.IoTServiceSettingsWPF
{
    /// <summary>
    /// Application_Exit casts these values to int and uses them as the process exit code.
    /// </summary>
    public enum ApplicationExitCode { Success = 0, Failure = 1 };
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Filled by reference in Application_Startup; a non-null value tells Application_Exit to
        /// release the text manager.
        /// </summary>
        private TextMgrLib.ITextManager m_pTextMgr = null;
        private RegistryModuleLib.IGeneralSettings m_pIGeneralSettings = null;
        private LoggingLib.ILogger m_pLogger = null;

        /// <summary>
        /// The two DllGet calls sit outside the try block, so an exception from them is not turned
        /// into the error dialog here.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Get Text Manager
            GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.DllGetArionRegistry(ref m_pIGeneralSettings, true);
            GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.DllGetTextMgr(ref m_pTextMgr, true);

            // Start the logging mechanism
            m_pLogger = new LoggingLib.Logger();
            GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.DllSetLogger(m_pLogger);
            LoggingLib.ILoggingListener pListener = new LoggingLib.LoggingListenerText();
            try
            {
                string strLogFileName = "";
                m_pIGeneralSettings.GetLogName(out strLogFileName);
                // An empty configured log name falls back to the default name; only its directory
                // is used below.
                if (strLogFileName == "")
                { m_pIGeneralSettings.GetDefaultLogName(out strLogFileName); }

                // Example: a configured log "C:\Logs\main.log" gives
                // "C:\Logs\IoTServiceSettingsTool.log".
                string strLogFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(strLogFileName), "IoTServiceSettingsTool.log");
                pListener.Destination = strLogFilePath;
                m_pLogger.Listener = pListener;
                // Dispose closes the handle from File.Create at once, so the file exists but is
                // not held open.
                if (!System.IO.File.Exists(strLogFilePath)) { System.IO.File.Create(strLogFilePath).Dispose(); }
                System.Version cCurVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                // The banner shows Major.Minor.Revision; the Build part is left out.
                GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.LOGFORBASE(string.Format("--- IoTServiceSettingsTool {0}.{1}.{2} started ---------------------------------------------------------------------------------------------", cCurVersion.Major, cCurVersion.Minor, cCurVersion.Revision));
                GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.LOGFORBASE("Success: Logging mechanism started !");
            }
            catch (Exception exc)
            {
                // A failure is only shown in a dialog, and startup then goes on.
                System.Exception cGALDEVIOExc = GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexExceptions.ExceptionToSPAException(exc);
                GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexTextMgr.ShowErrorDlg(cGALDEVIOExc);
            }
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Success is set first and is replaced by Failure only if the catch block runs.
            e.ApplicationExitCode = (int)ApplicationExitCode.Success;
            try
            {
                // The closing line is written while the logger is still registered, before the
                // releases below.
                GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.LOGFORBASE(string.Format("--- IoTServiceSettingsTool closed successfully! ---------------------------------------------------------------------------------------------"));
                // The null checks make sure only objects that startup actually obtained are
                // released.
                if (m_pTextMgr != null) { GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.DllReleaseTextMgr(false); }
                if (m_pIGeneralSettings != null) { GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.DllReleaseArionRegistry(false); }
                if (m_pLogger != null) { GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.DllReleaseLogger(); }
            }
            catch (Exception exc)
            {
                int inErrNr = 0;
                if (GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexExceptions.GetSPAException(exc, out inErrNr))
                {
                    inErrNr.ToString();
                }
                else
                {
                    string strMessage = exc.Message;
                }
                e.ApplicationExitCode = (int)ApplicationExitCode.Failure;
            }
        }
    }
}
