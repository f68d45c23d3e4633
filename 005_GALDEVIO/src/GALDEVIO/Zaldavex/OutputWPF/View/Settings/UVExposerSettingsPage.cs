/*
 * Settings page for the UV exposer, bound to the main window's device-settings view model. Each
 * navigation to the page asks that view model to read the UV exposer settings from the device.
 */
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
  /// <summary>
  /// Interaktionslogik für UVExposerSettingsPage.xaml
  /// </summary>
  public partial class UVExposerSettingsPage : UserControl, IContent
  {
    public UVExposerSettingsPage( )
    {
      InitializeComponent( );

      OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
      // This is not null-checked, so a main window of another type would fail here, though
      // OnNavigatedTo tolerates one.
      DataContext = outputWPFDlg.GetDeviceSettingsVM( );
      TreeHelper.UpdateAllChildBindingsUsingExceptionValidations( this );
    }

    public void OnFragmentNavigation( FragmentNavigationEventArgs e )
    {
    }

    public void OnNavigatedFrom( NavigationEventArgs e )
    {
    }

    public void OnNavigatedTo( NavigationEventArgs e )
    {
      OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
      // Runs on every navigation to the page, not once, so the fields show the device state each
      // time the page is shown.
      if( outputWPFDlg != null ) 
        outputWPFDlg.GetDeviceSettingsVM().ReadUVExposerSettingsFromDevice( false );
    }

    public void OnNavigatingFrom( NavigatingCancelEventArgs e )
    {
    }
  }
}
