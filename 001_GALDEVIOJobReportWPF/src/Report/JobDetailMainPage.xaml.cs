using System.Windows;
using System.Windows.Controls;
// interne Glue Implemtierung
using GALDEVIO.JobReportWPF.ViewModel;
// DataLib classen
using ConstDef;
using GALDEVIO.JobReportWPF.JobReportsDefines;

namespace GALDEVIO.JobReportWPF.Report
{
    public partial class JobDetailMainPage : Page
	{
		// zentrale Datenhaltung des JobReportView
		private JobReportVM m_JobReportVM = null;

		/// <summary>
		/// Takes the shared view model from the main window before the XAML loads, so a main window
		/// of another type fails here with a null reference.
		/// </summary>
		public JobDetailMainPage()
		{
			// abholen der zentralen Datenhaltung des JobReportView
			MainWindow thisMainWindow = (Application.Current.MainWindow as MainWindow);
			m_JobReportVM = thisMainWindow.GetJobReportsVM();

			InitializeComponent();

			// Must run after InitializeComponent, because the link collection comes from this
			// page's own resources.
			m_JobReportVM.SetDetailsLinksByView(FindResource("AvailableDetailsLinks") as GALDEVIO.ModernUI.Presentation.LinkCollection);
		}
	}
}
