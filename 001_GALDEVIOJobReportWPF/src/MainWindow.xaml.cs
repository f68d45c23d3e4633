/*
 * Hosts the job report view model as the window's data context and keeps the first menu group's
 * job-detail links in step with whether a job is selected. The view model is created in the
 * constructor, initialised on load and disposed on close. If initialisation fails or throws, the
 * application shuts down. A private copy of the XAML link groups keeps the removed links so they
 * can be inserted again whenever the view model raises its rebuild-menu event.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.JobReportWPF.ViewModel;
using GALDEVIO.ModernUI;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.Windows;

namespace GALDEVIO.JobReportWPF
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ModernWindow
    {
        private JobReportVM m_JobReportsVM;
        private ModernWindow m_MainWindow;
        private LinkGroupCollection m_AvailableLinkGroupOfView;
        /// <summary>
        /// True while links 1 and 2 of the first menu group are shown. It starts true because the
        /// menu built from XAML includes them, and it stops the links being inserted or removed
        /// twice.
        /// </summary>
        private bool m_boIsJobDetailsVisible = true;

        public MainWindow()
        {
            m_JobReportsVM = new JobReportVM();
            // Set before InitializeComponent so the XAML bindings resolve against this view model.
            DataContext = (m_JobReportsVM);
            InitializeComponent();
            SetAvailableLinkGroup(FindResource("AvailableLinkGroups") as LinkGroupCollection);
            UpdateVisibleMenuLinks();

            m_JobReportsVM.RebuildMenuEvent += RebuildMenuEventHandler;
        }

        public JobReportVM GetJobReportsVM()
        {
            return m_JobReportsVM;
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                bool result = m_JobReportsVM.InitViewModel();
                if (!result)
                {
                    // Nulling the view model makes the Closed handler skip its close and dispose
                    // calls.
                    m_JobReportsVM = null;
                    App.Current.Shutdown();
                }

                this.WindowState = WindowState.Maximized;
            }
            catch (Exception ex)
            {
                string strCaption, strMessage;
                EMessageBoxResult eResult;
                ModernDlg.Instance.GetSingleText(TextMgrLib.ETextNr.TextNr_Error, out strCaption);
                strMessage = ex.ToString();
                ModernDlg.Instance.ShowMessageDialog(strMessage, strCaption, EMessageBoxButton.Ok, out eResult);
                ArionGlobals.LOGFORBASE(String .Format(@"Error: Exception occured during InitViewModel() therefore shutting down the application. Exception:{0}", ex.ToString()));

                m_JobReportsVM = null;
                App.Current.Shutdown();
            }
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                if (m_JobReportsVM != null)
                {
                    m_JobReportsVM.MainWindow_Closed();
                    m_JobReportsVM.Dispose();
                    m_JobReportsVM = null;
                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ex);
            }
        }
        private void SetAvailableLinkGroup(LinkGroupCollection u_AvailableLinkGroupOfView)
        {
            m_MainWindow = this;
            if (m_MainWindow is null)
                return;

            m_AvailableLinkGroupOfView = new LinkGroupCollection();

            // Loop thru each with an index
            for (int i = 0; i < u_AvailableLinkGroupOfView.Count; i++)
            {
                int n = 0;
                // Each group is rebuilt with the same display name and main page. Because n grows
                // from zero, links are inserted at the end and keep their original order.
                m_AvailableLinkGroupOfView.Add(new LinkGroup { DisplayName = u_AvailableLinkGroupOfView[i].DisplayName, MainPage = u_AvailableLinkGroupOfView[i].MainPage });

                for (int j = 0; j < u_AvailableLinkGroupOfView[i].Links.Count; j++)
                {
                    m_AvailableLinkGroupOfView[i].Links.Insert(n, u_AvailableLinkGroupOfView[i].Links[j]);
                    n += 1;
                }
            }
        }
        private void UpdateVisibleMenuLinks()
        {
            m_MainWindow = this;
            if (m_MainWindow is null)
                return;

            // A JobId of -1 means no job is selected.
            bool b_HasJob = m_JobReportsVM.SelectedJob.JobId == -1 ? false : true;
            bool b_IsVariant = m_JobReportsVM.SelectedJobObjectData.SepId == null ? false : true;

            if (b_HasJob && !m_boIsJobDetailsVisible)
            {
                // The saved copies from the link-group snapshot go back to their original
                // positions.
                m_MainWindow.MenuLinkGroups[0].Links.Insert(1, m_AvailableLinkGroupOfView[0].Links[1]);
                m_MainWindow.MenuLinkGroups[0].Links.Insert(2, m_AvailableLinkGroupOfView[0].Links[2]);

                m_boIsJobDetailsVisible = true;
            }
            else if (!b_HasJob && m_boIsJobDetailsVisible)
            {
                // After the first removal the former link 2 moves to index 1, so the same index is
                // removed twice.
                m_MainWindow.MenuLinkGroups[0].Links.RemoveAt(1);
                m_MainWindow.MenuLinkGroups[0].Links.RemoveAt(1);

                m_boIsJobDetailsVisible = false;
            }
        }
        private void RebuildMenuEventHandler(object sender)
        {
            try
            {
                UpdateVisibleMenuLinks();
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
    }
}
