/*
 * A job search page bound to the shared JobReportVM, which it takes from the main window. Each
 * time the page is shown, it marks the report main page as selected and runs a search if the view
 * model's path flag is set. Selection changes in the list are mirrored into SelectedJobList. The
 * filter box pushes its text to SearchFilter on Return, and the X button clears the filter.
 * Double-clicking a job calls SelectPage to reach the object summary sub page through its menu
 * link.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Navigation;
// für InputBindings !!!!
using System.Windows.Input;

// interne Glue Implemtierung
using GALDEVIO.JobReportWPF.ViewModel;
using GALDEVIO.JobReportWPF.JobReportsDefines;

namespace GALDEVIO.JobReportWPF.Report
{
    public partial class JobReportSearchPage : UserControl, GALDEVIO.ModernUI.Windows.IContent
    {
        // zentrale Datenhaltung des JobReportView
        private JobReportVM m_JobReporteVM = null;

        public JobReportSearchPage()
        {
            // abholen der zentralen Datenhaltung des JobReportView
            MainWindow thisMainWindow = (Application.Current.MainWindow as MainWindow);
            m_JobReporteVM = thisMainWindow.GetJobReportsVM();

            InitializeComponent();
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
            // nothing to do
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            // nothing to do
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // This runs on every navigation to the page; the job search runs only while
            // m_boDBPathOK is true, otherwise the current list is left untouched.
            m_JobReporteVM.SelectedMainPage = JobReportsDefines.EMainPageHelper.MainPage_Report;
            if (m_JobReporteVM.m_boDBPathOK == true)
            {
                m_JobReporteVM.DoSearchCommand();                           // suchen der Jobs
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // nothing to do
        }

        private void OnMouseDoubleClick_SelectedJob(object sender, EventArgs e)
        {
            // Passing false means the object summary is reached through the menu link lookup, not
            // by back navigation.
            SelectPage(false, GALDEVIO.ModernUI.Presentation.EMainPage.JobReports, GALDEVIO.ModernUI.Presentation.ESubPage.JobReports_ObjectSummary);
        }

        /// <summary>
        /// Keeps SelectedJobList in step with the list selection: removed items are taken out
        /// first, then added ones are appended. Every item must be a CJobReportJobData, or the cast
        /// throws.
        /// </summary>
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // del Item auf der ViewModel
            for (int i = 0; i < e.RemovedItems.Count; ++i)
            {
                m_JobReporteVM.SelectedJobList.Remove((CJobReportJobData)e.RemovedItems[i]);
            }
            // add Item von der ViewModel
            for (int i = 0; i < e.AddedItems.Count; ++i)
            {
                m_JobReporteVM.SelectedJobList.Add((CJobReportJobData)e.AddedItems[i]);
            }
        }

        private void OnKeyDown_Filter(object sender, KeyEventArgs e)
        {
            // The filter is applied on Return or when the box loses focus (its binding), not on each keystroke.
            if (e.Key == Key.Return)
            {
                m_JobReporteVM.SearchFilter = SearchFilterBox.Text;
            }
        }

        private void Button_X_Click(object sender, RoutedEventArgs e)
        {
            // Clearing SearchFilter resets the filter, and focus returns to the box so a new
            // filter can be typed at once.
            m_JobReporteVM.SearchFilter = string.Empty;
            SearchFilterBox.Focus();
        }

        /// <summary>
        /// Example: the double-click call (false, JobReports, JobReports_ObjectSummary) skips
        /// BrowseBack and sets ContentSource to the first menu link whose MainPage is JobReports
        /// and whose SubPage is JobReports_ObjectSummary, then returns. With true it browses back
        /// instead, using the menu search only when the template has no ContentFrame.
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
