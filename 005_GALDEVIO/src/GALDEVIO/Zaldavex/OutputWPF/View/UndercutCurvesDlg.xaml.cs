/*
 * Dialog for the arranger's undercut curves. It binds to the main window's ArrangerVM, then passes
 * the given current curve name to InitUndercutSettings. Cancel closes it with false, and the
 * remaining handlers tune a name text box's focus, selection and Enter key handling.
 */
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	public partial class UndercutCurvesDlg : ModernDialog
	{
		#region Public Methods

		public UndercutCurvesDlg(string u_strCurrentUndercutCurveName)
			: base(null)
		{
			this.InitializeComponent();

			var l_MainWindow = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
			
			this.DataContext = l_MainWindow.GetArrangerVM();
			
			BasicCLRLib.TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
			
			l_MainWindow.GetArrangerVM().InitUndercutSettings(u_strCurrentUndercutCurveName);
		}

		#endregion

		#region Event Handler

		private void OnCancel(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		#endregion

		#region ModernDialog Overrides

		/// <summary>
		/// Calls the base implementation, so the Closed event is raised.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
		}

		#endregion

		#region Functions

		private void SelectName(object sender, RoutedEventArgs e)
		{
			var l_TextBox = sender as TextBox;
			if (l_TextBox != null)
			{
				// The text is selected in full only while CurrentUndercutCurveName is null, and
				// the cast expects the box to inherit the ArrangerVM as its DataContext.
				if (((ViewModel.ArrangerVM)l_TextBox.DataContext).CurrentUndercutCurveName == null)
				{
					l_TextBox.SelectAll();
				}
			}
		}

		private void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
		{
			var l_TextBox = sender as TextBox;

			if (l_TextBox != null && !l_TextBox.IsKeyboardFocusWithin)
			{
				// Handling the first click on an unfocused box keeps it from placing the caret at
				// the click point before focus is given explicitly; later clicks pass through
				// normally.
				e.Handled = true;
				l_TextBox.Focus();
			}
		}

		private void Name_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Marking Return as handled in the preview phase keeps it from both the text box and
			// any bubbling KeyDown handlers.
			if (e.Key == Key.Return)
				e.Handled = true;
		}

		#endregion
	}
}
