using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Reflection;
using System.Globalization;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.BasicCLRLib.APIHelpers;
using LoggingLib;

namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private const uint MUI_LANGUAGE_NAME = 0x8;

        TextMgrLib.ITextManager m_pTextMgr = null;
        RegistryModuleLib.IGeneralSettings m_pIGeneralSettings = null;
        ILogger m_pLogger = null;
      
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                //  First Get the Registry Module and then the Module that Allows you to log.
                ArionGlobals.DllGetArionRegistry(ref m_pIGeneralSettings, true);
                m_pLogger = new LoggingLib.Logger();
                ArionGlobals.DllSetLogger(m_pLogger);

                //  Next we will Hook Up the Listener.
                ILoggingListener pTextListener = new LoggingListenerText();

                // If setting up logging fails, the error is shown and startup still goes on to the
                // text manager.
                try
                {
                    String localFilePath;
                    m_pIGeneralSettings.GetLogName(out localFilePath);
                    if (localFilePath == "")
                    {
                        m_pIGeneralSettings.GetDefaultLogName(out localFilePath);
                    }

                    // Only the folder of the configured log is kept, and the file name is always
                    // CAMServiceTool.log.
                    localFilePath = System.IO.Path.Combine(Path.GetDirectoryName(localFilePath), "CAMServiceTool.log");
                    pTextListener.Destination = localFilePath;
                    m_pLogger.Listener = pTextListener;
                    if (!File.Exists(localFilePath))
                    {
                        // File.Create leaves the stream open, so it is disposed at once to free
                        // the file for the listener.
                        File.Create(localFilePath).Dispose();
                    }

                    //  Since we seem to have the means of logging we can Log a Start Event.  
                    Version version = Assembly.GetExecutingAssembly().GetName().Version;
                    // The version is written as Major.Minor.Revision, and the Build number is left
                    // out.
                    ArionGlobals.LOGFORBASE(String.Format("--- CAMServiceTool {0}.{1}.{2} started -----------------------------------------------", version.Major, version.Minor, version.Revision));
                }
                catch (Exception ex) //  That didn't quite work as planned.
                {
                    GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }

                //  The Arion Text Manager lets us show messages to the user in a language configured by the user.
                ArionGlobals.DllGetTextMgr(ref m_pTextMgr, true);
                m_pTextMgr.SetModernUIStyleForDialogs(1);

                // Use English (United States) as the UI culture for the process
                int locale = MAKELCID(MAKELANGID(0x09, 0x01), 0);
                CultureInfo culture = new CultureInfo(locale);
                // This sets the culture for the startup thread only; the call below sets the
                // preference for the whole process.
                Thread.CurrentThread.CurrentUICulture = culture;
                uint numLanguages = 0;
                // MUI_LANGUAGE_NAME means the language is passed as a name such as "en-US" rather
                // than as a numeric id. The list of names ends with an empty name (a second NUL).
                Kernel32.SetProcessPreferredUILanguages(MUI_LANGUAGE_NAME, Thread.CurrentThread.CurrentUICulture.Name + "\0", ref numLanguages);
            }
            catch (Exception ex) //  That didn't quite work as planned.
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                ArionGlobals.LOGFORBASE("--- CAMServiceTool was closed -------------------------------------------------------");
                if (m_pTextMgr != null)
                {
                    ArionGlobals.DllReleaseTextMgr(false);
                }

                if (m_pIGeneralSettings != null)
                {
                    ArionGlobals.DllReleaseArionRegistry(false);
                }

                if (m_pLogger != null)
                {
                    ArionGlobals.DllReleaseLogger();
                }

                ArionGlobals.DllReleaseGlobalsUI();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private static int MAKELCID(int lgid)
        {
            return MAKELCID(lgid, 0);
        }

        private static int MAKELCID(int lgid, int sort)
        {
            // The language id fills the low 16 bits and the sort id goes in bits 16-19, so 0x0409
            // with sort 0 stays 0x0409.
            return (lgid & 0xffff) | ((sort & 0xf) << 16);
        }

        private static int MAKELANGID(int primary, int sub)
        {
            // Sublanguage goes in bits 10 and up and the primary language in the low 10 bits, so
            // primary 0x09 with sub 0x01 gives (1 << 10) | 0x09 = 0x0409.
            return ((ushort)sub << 10) | ((ushort)primary);
        }
    }
}
