/*
 * A vertical job details view that, at run time, holds the shared JobReportVM taken from the
 * application's main window. A double-click on the selected object calls SelectPage. SelectPage
 * either goes back in the window's content frame or shows the menu link for a given main page and
 * sub page.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

// interne Glue Implemtierung
using GALDEVIO.JobReportWPF.ViewModel;
using GALDEVIO.JobReportWPF.JobReportsDefines;

// DataLib classen
using ConstDef;

namespace GALDEVIO.JobReportWPF.Report
{
    public partial class JobDetailsPageVertical : UserControl
    {
        // zentrale Datenhaltung des JobReportsView
        private JobReportVM m_JobReporteVM = null;

        public JobDetailsPageVertical()
        {
            // The view model is fetched only at run time; in the designer the main window lookup
            // is skipped and the field stays null.
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                // abholen der zentralen Datenhaltung des JobReportsView
                MainWindow thisMainWindow = (Application.Current.MainWindow as MainWindow);
                m_JobReporteVM = thisMainWindow.GetJobReportsVM();
            }

            InitializeComponent();
        }

        private void OnMouseDoubleClick_SelectedObject(object sender, EventArgs e)
        {
            // Passing false skips back navigation, so the menu link for the left object details
            // sub page is shown.
            SelectPage(false, GALDEVIO.ModernUI.Presentation.EMainPage.JobReports, GALDEVIO.ModernUI.Presentation.ESubPage.JobReports_ObjectDetails_Left);
        }

        /// <summary>
        /// With u_boSetLastPage true it browses back in the ContentFrame found in the window
        /// template; if no such frame exists it falls back to the menu search below.
        /// </summary>
        public void SelectPage(bool u_boSetLastPage, GALDEVIO.ModernUI.Presentation.EMainPage u_eMainPageDefault, GALDEVIO.ModernUI.Presentation.ESubPage u_eSubPageDefault)
        {
            GALDEVIO.ModernUI.Windows.Controls.ModernWindow thisModernWindow = (Application.Current.MainWindow as MainWindow);

            if (u_boSetLastPage == true)
            {
                GALDEVIO.ModernUI.Windows.Controls.ModernFrame thisModernFrame = (GALDEVIO.ModernUI.Windows.Controls.ModernFrame)(thisModernWindow.Template).FindName("ContentFrame", thisModernWindow);
                if (thisModernFrame != null)
                {
                    thisModernFrame.BrowseBack();
                }
                else
                {
                    u_boSetLastPage = false;
                }
            }

            if (u_boSetLastPage == false)
            {
                // Walks each link of each menu group and shows the first one whose main page and
                // sub page both match; if none matches, the content stays as it is.
                foreach (GALDEVIO.ModernUI.Presentation.LinkGroup thisMenuLinkGroup in thisModernWindow.MenuLinkGroups)
                {
                    foreach (GALDEVIO.ModernUI.Presentation.Link thisLink in thisMenuLinkGroup.Links)
                    {
                        if ((thisLink.MainPage == u_eMainPageDefault) &&
                            (thisLink.SubPage == u_eSubPageDefault))
                        {
                            thisModernWindow.ContentSource = thisLink.Source;
                            return;
                        }
                    }
                }
            }
        }
    }
}
