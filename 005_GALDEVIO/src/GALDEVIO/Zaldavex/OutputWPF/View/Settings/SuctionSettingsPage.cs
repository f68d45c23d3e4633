/*
 * Settings page for suction, bound to the main window's device-settings view model, with live
 * readings bound to the device view model. It tells the settings view model when the page is
 * opened or closed. Two flags keep the Loaded handler from repeating the open notification that
 * the navigation callbacks already send.
 */
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
  public partial class SuctionSettingsPage : UserControl, IContent
  {
    /// <summary>
    /// Set by OnNavigatedTo and cleared by the next Loaded, so Loaded knows the open notification
    /// was already sent.
    /// </summary>
    private bool m_boWasNavigatedTo = false;
    /// <summary>
    /// Set by OnNavigatedFrom and cleared by the next Loaded or OnNavigatedTo, so a Loaded that
    /// follows leaving the page does not report it as opened again.
    /// </summary>
    private bool m_boWasNavigatedFrom = false;

    public SuctionSettingsPage( )
    {
      InitializeComponent( );

      OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
      // There is no null check here, unlike the navigation handlers, so the main window must
      // already be an OutputWPFDlg when the page is built.
      this.DataContext = outputWPFDlg.GetDeviceSettingsVM();
      // Only the gauge and the two text blocks show live device values; the rest of the page edits
      // settings.
      this.ActualSuction_Gauge.DataContext = outputWPFDlg.GetDeviceVM( );
      this.ActualValue_TextBlock.DataContext = outputWPFDlg.GetDeviceVM( );
      this.ActualExhaustErrorLevel_TextBlock.DataContext = outputWPFDlg.GetDeviceVM( );

      // Bindings are refreshed again after Loaded is hooked, so both calls run against the final
      // data contexts.
      TreeHelper.UpdateAllChildBindingsUsingExceptionValidations( this );

      Loaded += SuctionSettingsPage_Loaded;
      TreeHelper.UpdateAllChildBindingsUsingExceptionValidations( this );
    }

    private void SuctionSettingsPage_Loaded( object sender , RoutedEventArgs e )
    {
      if( DesignerProperties.GetIsInDesignMode( this ) ) return;

      // This path is for a Loaded that no navigation callback preceded. If either flag is set, the
      // open notification was already sent or does not apply.
      if( !m_boWasNavigatedTo && !m_boWasNavigatedFrom )
      {
        OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
        if( outputWPFDlg != null )
          outputWPFDlg.GetDeviceSettingsVM().SuctionSettingsOpened();
      }

      // Both flags end up false, so the next Loaded starts fresh.
      m_boWasNavigatedTo = false;
      if( m_boWasNavigatedFrom ) m_boWasNavigatedFrom = false; // for the next Loaded-Event
    }

    private void AssignInletSensorValue_Click( object sender , RoutedEventArgs e )
    {
      // Copies the current inlet reading into the zero-point field.
      Inlet_ZeroPoint.Value = Inlet_Actual.Value;
    }

    private void AssignOutletSensorValue_Click( object sender , RoutedEventArgs e )
    {
      Outlet_ZeroPoint.Value = Outlet_Actual.Value;
    }

    public void OnFragmentNavigation( FragmentNavigationEventArgs e )
    {
    }

    public void OnNavigatedFrom( NavigationEventArgs e )
    {
      // Set before notifying, so a Loaded raised afterwards skips the open call.
      m_boWasNavigatedFrom = true;

      OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
      if( outputWPFDlg != null )
        outputWPFDlg.GetDeviceSettingsVM().SuctionSettingsClosed();
    }

    public void OnNavigatedTo( NavigationEventArgs e )
    {
      // Clearing the from-flag lets the following Loaded see only this navigation.
      m_boWasNavigatedTo = true;
      m_boWasNavigatedFrom = false;

      OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
      if( outputWPFDlg != null )
      {
        // Settings are read from the device before the open notification is sent.
        outputWPFDlg.GetDeviceSettingsVM().ReadSuctionSettingsFromDevice( false );
        outputWPFDlg.GetDeviceSettingsVM().SuctionSettingsOpened();
      }
    }

    public void OnNavigatingFrom( NavigatingCancelEventArgs e )
    {
    }
  }
}
