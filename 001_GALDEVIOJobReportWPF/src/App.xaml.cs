/*
 * Acquires the shared registry settings, text manager and unit manager from ArionGlobals when the
 * application starts, and releases them when it exits. A startup failure is converted and shown in
 * an error dialog. An exception during exit is caught and goes no further, so shutdown is not
 * interrupted. The three fields carry the acquired interfaces from the startup handler to the exit
 * handler.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using RegistryModuleLib;
using System;
using System.Windows;
using GALDEVIO.ModernUI;
using UnitMgrLib;

namespace GALDEVIO.JobReportWPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private IUnitManager m_pUnitMgr;
        private TextMgrLib.ITextManager m_pTextMgr;
        private IGeneralSettings m_pIGeneralSettings;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                ArionGlobals.DllGetArionRegistry(ref m_pIGeneralSettings, true);
                ArionGlobals.DllGetTextMgr(ref m_pTextMgr, true);
                ArionGlobals.DllGetUnitMgr(ref m_pUnitMgr, true);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                // Each service is released only if it was acquired. Unit sink objects are removed
                // before the unit manager itself is released.
                if (m_pUnitMgr != null)
                {
                    m_pUnitMgr.RemoveAllUnitSinkObjsFromList();
                    ArionGlobals.DllReleaseUnitMgr(false);
                }
                if (m_pTextMgr != null)
                {
                    ArionGlobals.DllReleaseTextMgr(false);
                }
                if (m_pIGeneralSettings != null)
                {
                    ArionGlobals.DllReleaseArionRegistry(false);
                }
                // Released last and unconditionally, after the individual managers.
                ArionGlobals.DllReleaseGlobalsUI();
            }
            catch (Exception ex)
            {
                int nHalErrNr;
                if (ZaldavexExceptions.GetSPAException(ex, out nHalErrNr))
                {
                    System.String strErrorNr = nHalErrNr.ToString();
                }
                else
                {
                    string strMessage = ex.Message;
                }
            }
        }
    }
}
