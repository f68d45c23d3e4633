using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Navigation;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
namespace GALDEVIO.Zaldavex.OutputWPF.View.Measurement
{
  /// <summary>
  /// Interaction logic for AutoDepthCalibrationPage.xaml
  /// </summary>
  public partial class AutoDepthCalibrationPage : System.Windows.Controls.Page, GALDEVIO.ModernUI.Windows.IContent
  {

    public AutoDepthCalibrationPage()
    {
      OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;

      InitializeComponent();

      // The page binds to the calibration view model, and the status panel binds to the device
      // view model.
      Page_AutoDepthCalibration.DataContext = dlg.GetDeviceVM().GetAutoDepthCalibrationVM();
      DeviceStatus_Panel.DataContext        = dlg.GetDeviceVM();
      dlg.GetDeviceVM().GetAutoDepthCalibrationVM().RequestClose += OnViewModelRequestClose;
    }

    /// <summary>
    /// Cancel, or the end of the last wizard page: the page goes back to the one shown before it,
    /// and leaving it closes the wizard (OnNavigatingFrom).
    /// </summary>
    private void OnViewModelRequestClose(object sender, System.EventArgs e)
    {
      OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;
      if (dlg != null)
      {
        dlg.SelectPage(true, GALDEVIO.ModernUI.Presentation.EMainPage.eDefaultMainPage, GALDEVIO.ModernUI.Presentation.ESubPage.eDefaultSubPage);
      }
    }

    public void OnFragmentNavigation(FragmentNavigationEventArgs e)
    {
    }

    /// <summary>Called when this page is no longer the active content.</summary>
    public void OnNavigatedFrom(NavigationEventArgs e)
    {
    }

    //Read data from selected Device
    public void OnNavigatedTo(NavigationEventArgs e)
    {
      OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;
            

      if (dlg != null)
      {
        // The wizard is opened on every navigation to this page.
        dlg.GetDeviceVM().OpenAutoDepthCalibWizard();
      }
    }

    public void OnNavigatingFrom(NavigatingCancelEventArgs e)
    {
      bool boIsJobActive = false;

      OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;

      JobStatusVM jobStatusVM = dlg != null ? dlg.GetJobStatusVM() : null;

      if (jobStatusVM != null)
      {
        jobStatusVM.IsJobActive(out boIsJobActive); // while a job is active, the page can't be left
      }

      e.Cancel = boIsJobActive;

      // The wizard stays open when leaving is cancelled for a running job. It is closed only when
      // this handler lets the navigation go on.
      if (!boIsJobActive)
      {
        if (dlg != null)
        {
          dlg.GetDeviceVM().CloseAutoDepthCalibWizard();
        }
      }
    }
  }
}
