/*
 * Dialog with a single OK button whose content binds to the main window's device settings view
 * model. Its Apply button sets DialogResult to true, which closes the dialog, and the OnClosed
 * override only defers to the base class.
 */
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
	public partial class CAxisProtocolDialog : ModernDialog
	{
		public CAxisProtocolDialog() : base(MessageBoxButton.OK)
		{
			this.InitializeComponent();

			var l_MainWindow = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
			this.DataContext = l_MainWindow.GetDeviceSettingsVM();
			BasicCLRLib.TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
		}

		private void ApplyButton_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}

		#region ModernDialog Overrides

		/// <summary>
		/// Calls the base implementation, so the Closed event is raised.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
		}

		#endregion
	}
}
