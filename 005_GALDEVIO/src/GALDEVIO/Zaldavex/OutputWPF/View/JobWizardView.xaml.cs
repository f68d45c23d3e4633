using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	/// <summary>
	/// Interaction logic for JobWizardView.xaml
	/// </summary>
	public partial class JobWizardView : UserControl
	{
		/// <summary>
		/// Only loads the XAML. The DataContext comes from the parent.
		/// </summary>
		public JobWizardView()
		{
			InitializeComponent();
		}
	}
}
