using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for JobSpecialsView.xaml
    /// </summary>
    public partial class JobSpecialsView : UserControl
    {
        /// <summary>
        /// Code-behind only builds the view; the description text comes from bindings.
        /// </summary>
        public JobSpecialsView()
        {
            InitializeComponent();
        }
    }
}
