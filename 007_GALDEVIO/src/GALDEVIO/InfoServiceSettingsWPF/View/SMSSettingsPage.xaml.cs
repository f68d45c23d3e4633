/*
 * Code-behind for the SMS settings page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace GALDEVIO.InfoServiceSettingsWPF.View
{
	public partial class SMSSettingsPage : Page
	{
		#region constructor

		public SMSSettingsPage()
		{
			InitializeComponent();
		}

		#endregion
	}
}
