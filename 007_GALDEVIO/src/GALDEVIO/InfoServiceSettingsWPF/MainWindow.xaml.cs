/*
 * Uses the settings view model as the window's data context, initializes it once the window has
 * loaded and disposes it when the window closes. If initialization throws, the error is shown and
 * logged and the application shuts down. The field is cleared before that, so the close handler
 * skips Dispose.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using GALDEVIO.Zaldavex.BasicCLRLib;
using TextMgrLib;

using GALDEVIO.InfoServiceSettingsWPF.ViewModel;
using GALDEVIO.ModernUI.Windows.Controls;

#endregion

namespace GALDEVIO.InfoServiceSettingsWPF
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : ModernWindow
	{
		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public MainWindow( )
		{
			// The view model is created and set as the data context before InitializeComponent, so
			// XAML bindings resolve against it from the start.
			m_InfoServiceSettingsVM = new InfoServiceSettingsVM();
			this.DataContext = m_InfoServiceSettingsVM;

			InitializeComponent( );
		}

		#endregion // Constructors

		#region Properties

		public InfoServiceSettingsVM GetInfoServiceSettingsVM( )
		{
			return m_InfoServiceSettingsVM;
		}
		#endregion

		#region Event Handlers For Main Window

		private void MainWindow_OnLoaded( object sender, RoutedEventArgs e )
		{
			try
			{
				if (m_InfoServiceSettingsVM != null)
				{
					m_InfoServiceSettingsVM.InitViewModel();
				}
			}
			catch( Exception e1 )
			{
				ZaldavexTextMgr.ShowErrorDlg(e1);

				m_InfoServiceSettingsVM = null;
				int nErrorOccured = 0;
				List<int> lstTextResIDs;
				if (ZaldavexExceptions.GetSPAException(e1, out nErrorOccured, out lstTextResIDs))
				{
					// Writes one log line for each text resource ID, taking the text from the text
					// manager that already exists.
					foreach (int nTextResID in lstTextResIDs)
					{
						string strTemp = "";
						ITextManager pITextMgr = null;
						ArionGlobals.DllGetTextMgr(ref pITextMgr, false);	// do not create new one if not available
						pITextMgr.GetInfoText(nTextResID, out strTemp);
						ArionGlobals.LOGFORBASE(String.Format("Error: Exception occured during InitViewModel() therefore shutting down the application (GALDEVIO {0:D}: {1}).",
							nErrorOccured, strTemp));
					}
				}
				else
				{
					ArionGlobals.LOGFORBASE("Error: Exception occured during InitViewModel() therefore shutting down the application.");
				}
				Application.Current.Shutdown();
				return;
			}
		}
		#endregion

		private void ModernWindow_Closed(object sender, EventArgs e)
		{
			try
			{
				if (m_InfoServiceSettingsVM != null)
				{
					m_InfoServiceSettingsVM.Dispose();
					// Cleared after Dispose, so a repeated close does not dispose the view model
					// twice.
					m_InfoServiceSettingsVM = null;
				}
			}
			catch (Exception e1)
			{
				ZaldavexTextMgr.ShowErrorDlg(e1);
			}
		}

		private InfoServiceSettingsVM m_InfoServiceSettingsVM = null;
	}
}
