/*
 * Code-behind of the drum page; the constructor only builds the page from its XAML.
 */
using System.Windows.Controls;

namespace LORVEVIK.CAMServiceToolWPF.Views
{
    public partial class DrumEVRARIAPage : Page
    {
        public DrumEVRARIAPage()
        {
            InitializeComponent();
        }
    }
}
