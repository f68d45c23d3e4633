/*
 * Code-behind for a control whose content and behaviour all come from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
	public partial class CalibrateAOMPage : UserControl
	{
		public CalibrateAOMPage()
		{
			this.InitializeComponent();
		}
	}
}
