/*
 * Page for user settings, bound to the main window's device-settings view model. Each navigation
 * to it triggers a read of the user settings from the device.
 */
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
  public partial class UserSettingsPage : UserControl, IContent
  {
    public UserSettingsPage( )
    {
      InitializeComponent( );

      OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
      // If the main window is not an OutputWPFDlg, DataContext stays unset, but bindings are still
      // refreshed.
      if( outputWPFDlg != null )
        DataContext = outputWPFDlg.GetDeviceSettingsVM();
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
      // The read runs on every navigation to the page.
      if( outputWPFDlg != null ) 
        outputWPFDlg.GetDeviceSettingsVM().ReadUserSettingsFromDevice();
    }

    public void OnNavigatingFrom( NavigatingCancelEventArgs e )
    {
    }
  }
}
