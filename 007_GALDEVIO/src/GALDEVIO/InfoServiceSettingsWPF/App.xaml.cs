/*
 * Sets up the shared settings, text and unit managers when the application starts, sends logging
 * to a text file beside the configured log, and releases the managers on exit. Startup gets the
 * registry settings first because the log location is read from them. It installs the logger
 * before the first log line is written. A flag set in startup tells the exit handler whether the
 * unit manager was obtained, and exit reports failure through the exit code rather than a dialog.
 */
#region Using Directives

using GALDEVIO.Zaldavex.BasicCLRLib;
using LoggingLib;
using RegistryModuleLib;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using TextMgrLib;
using UnitMgrLib;

#endregion

namespace GALDEVIO.InfoServiceSettingsWPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private ITextManager	m_pTextMgr					= null;
        private IUnitManager	m_pUnitMgr					= null;
        private IGeneralSettings m_pIGeneralSettings		= null;
        private ILogger			m_pLogger					= null;

        /// <summary>
        /// Set only once all three managers have been obtained in startup; exit releases the unit
        /// manager only when it is true.
        /// </summary>
        bool					m_boUnitMgrGlobalSet		= false;

        #region Event Handlers For Application Object

        private void Application_Startup( object sender, StartupEventArgs e )
        {
            ArionGlobals.DllGetArionRegistry(ref m_pIGeneralSettings, true);
            ArionGlobals.DllGetTextMgr(ref m_pTextMgr, true);
            ArionGlobals.DllGetUnitMgr(ref m_pUnitMgr, true);

            m_boUnitMgrGlobalSet = true;
			Guid guidLogger = new Guid(0x751c5e0, 0xc83b, 0x11d3, 0x92, 0xdb, 0x0, 0x50, 0x4, 0x1c, 0xe3, 0xd6);
			m_pLogger = new Logger();
			ArionGlobals.DllSetLogger(m_pLogger);
			Guid guidLoggingListenerText = new Guid(0x58b650f6, 0xc997, 0x11d3, 0x92, 0xdb, 0x0, 0x50, 0x4, 0x1c, 0xe3, 0xd6);
			ILoggingListener pLoggingListenerText = new LoggingListenerText();
			try
			{
				string sLogFile = "";
				m_pIGeneralSettings.GetLogName(out sLogFile);
				// An empty configured name falls back to the default log name.
				if (sLogFile == "")
					m_pIGeneralSettings.GetDefaultLogName(out sLogFile);
				// Keeps only the folder of that log and puts this tool's own file in it, e.g.
				// C:\Logs\Base.log gives C:\Logs\InfoServiceSettingsTool.log; a name with no
				// folder gives a bare file name relative to the working directory.
				string sLogFilePath = Path.Combine(Path.GetDirectoryName(sLogFile), "InfoServiceSettingsTool.log");
				pLoggingListenerText.Destination = sLogFilePath;
				m_pLogger.Listener = pLoggingListenerText;
				if (!File.Exists(sLogFilePath))
				{
					// Creates the file empty and disposes the stream at once, so this call leaves
					// no handle open.
					File.Create(sLogFilePath).Dispose();
				}
				Version eVersion = Assembly.GetExecutingAssembly().GetName().Version;
				ArionGlobals.LOGFORBASE(String.Format("--- InfoServiceSettingsTool {0}.{1}.{2} started ---------------------------------------------------------------------------------------------",
									eVersion.Major, eVersion.Minor, eVersion.Revision));
				ArionGlobals.LOGFORBASE("Success: Logging mechanism started !");
			}
			catch (Exception e1)
			{
				// Errors while setting up logging are shown, but startup carries on.
				ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e1));
			}
		}

        private void Application_Exit( object sender, ExitEventArgs e )
        {
            e.ApplicationExitCode = (int)ApplicationExitCode.Success;
            try
            {
                if (m_pTextMgr != null)
                    ArionGlobals.DllReleaseTextMgr(false);

                if (m_pUnitMgr != null)
                    m_pUnitMgr.RemoveAllUnitSinkObjsFromList();
                if (m_boUnitMgrGlobalSet)
                    ArionGlobals.DllReleaseUnitMgr(false);
            }
            catch( Exception e1 )
            {
                int nErrorOccurred = 0;
                if( ZaldavexExceptions.GetSPAException( e1, out nErrorOccurred ) )
                {
                    nErrorOccurred.ToString();
                }
                else
                {
                    string strMessage = e1.Message;
                }
                // Any failure while releasing the managers ends the process with the failure code
                // instead of success.
                e.ApplicationExitCode = (int)ApplicationExitCode.Failure;
                return;
            }
        }
        #endregion
    }
}
