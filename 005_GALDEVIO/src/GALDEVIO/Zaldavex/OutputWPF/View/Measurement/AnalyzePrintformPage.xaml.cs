/*
 * Keeps the parameters for analysing a printform as change-notifying properties that the parameter
 * grid binds to, while the rest of the page binds to the main window's device and device-settings
 * view models. When the page is navigated to, it reads the parameters from the device view model
 * and derives the crash-sensor limit and the half screen length. It also registers
 * UpdateStartOffset as the callback for changes of the manual X zero position. When the page is
 * left, that callback is cleared first, and it is registered again if an active job cancels the
 * navigation.
 */
using GALDEVIO.ModernUI.Windows.Navigation;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Measurement
{
  /// <summary>
  /// Interaction logic for AnalyzePrintformPage.xaml
  /// </summary>
  public partial class AnalyzePrintformPage : System.Windows.Controls.Page, GALDEVIO.ModernUI.Windows.IContent, INotifyPropertyChanged
  {

    /// <summary>
    /// Backing fields of the bound properties; the code here writes them only through the setters,
    /// so each change raises PropertyChanged.
    /// </summary>
    int m_inAlignment;
    int m_inNrOfRows;
    double m_dbOffset;
    double m_dbTolerance;
    int m_inMode;
    bool m_boInformPerSMS;

    public delegate void ManXZeroPosChangedCB();


    public AnalyzePrintformPage()
    {
      OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;

      InitializeComponent();

      // The dummy grid gets the device settings view model, the page gets the device view model,
      // and the parameter grid gets this page, so its controls bind to Alignment, NrOfRows, Offset
      // and the other properties here.
      this.Grid_DummyForDeviceSettingsVM.DataContext = dlg.GetDeviceSettingsVM();
      this.Page_AnalyzePrintform.DataContext = dlg.GetDeviceVM();
      this.Parameter_Grid.DataContext = this;
    }

    /// <summary>
    /// These are auto-properties without notification, so callers raise PropertyChanged by name
    /// after setting them.
    /// </summary>
    public double CrashSensorDist { get; set; }
    public double MaxScreenLengthHalf { get; set; }
    public bool   SMSMessagingAllowed { get; set; }

    public int Alignment
    {
      get { return m_inAlignment; }
      set
      {
        if (m_inAlignment != value)
        {
          m_inAlignment = value;
          OnPropertyChanged("Alignment");

          // Only alignment 2 keeps a row count above one, e.g. changing from 2 with 5 rows to 0
          // resets the count to 1; the reset follows the Alignment notification and happens only
          // when the value actually changes.
          if (m_inAlignment != 2)
          {
            NrOfRows = 1;
          }
        }
      }
    }

    public int NrOfRows
    {
      get { return m_inNrOfRows; }
      set
      {
        // Integer division rounds down to an even number before adding one: 4 gives 5, 5 stays 5,
        // 0 gives 1, and -2 gives -1 because division truncates toward zero.
        int inNewValue = value / 2 * 2 + 1; // Values only ODD, 1, 3, 5...

        if (m_inNrOfRows != inNewValue)
        {
          m_inNrOfRows = inNewValue;
          OnPropertyChanged("NrOfRows");
        }
      }
    }

    public double Offset
    {
      get { return m_dbOffset; }
      set
      {
        if (m_dbOffset != value)
        {
          m_dbOffset = value;
          OnPropertyChanged("Offset");
        }
      }
    }

    public double Tolerance
    {
      get { return m_dbTolerance; }
      set
      {
        if (m_dbTolerance != value)
        {
          m_dbTolerance = value;
          OnPropertyChanged("Tolerance");
        }
      }
    }

    public int Mode
    {
      get { return m_inMode; }
      set
      {
        if (m_inMode != value)
        {
          m_inMode = value;
          OnPropertyChanged("Mode");
        }
      }
    }

    public bool InformPerSMS
    {
      get { return m_boInformPerSMS; }
      set
      {
        if (m_boInformPerSMS != value)
        {
          m_boInformPerSMS = value;
          OnPropertyChanged("InformPerSMS");
        }
      }
    }


    /// <summary>
    /// Serves as the device view model's zero-position callback; it re-reads every printform
    /// parameter but applies only the start offset, so the other values shown on the page keep
    /// their current edits.
    /// </summary>
    public void UpdateStartOffset()
    {
      // if the tailstock position has been changed
      // we must check the minimum value of retainer startposition

      UInt32  uiNrOfRows     = 0;
      Int32   inMode         = 0;
      Double  dbStartOffset  = 0;
      Double  dbTolerance    = 0;
      Int32   inAlignment    = 0;
      SByte   SendResultsSMS = 0;

      OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;

      if (dlg != null)
      {
        dlg.GetDeviceVM().ReadMeasurePrintformParams(ref uiNrOfRows, ref inAlignment, ref dbStartOffset, ref dbTolerance, ref inMode, ref SendResultsSMS);
      }

      // The lower limit is the larger of DrumStartXMin and the tailstock crash-sensor distance
      // minus the manual X zero offset, e.g. DrumStartXMin 10, distance 50 and offset 30 give
      // max(10, 20) = 20.
      CrashSensorDist = Math.Max(dlg.GetDeviceVM().DrumStartXMin, dlg.GetDeviceSettingsVM().GetRetainerParameters.TailStock_CrashSensorDistance - dlg.GetDeviceSettingsVM().GetManXZeroPosOffset());

      // Half the arranger length, e.g. 800 gives 400.
      MaxScreenLengthHalf = dlg.GetArrangerVM().Length / 2.0;

      Offset = dbStartOffset;

      // Both values are auto-properties, so the bindings see the new values only after these
      // explicit notifications.
      OnPropertyChanged("CrashSensorDist");
      OnPropertyChanged("MaxScreenLengthHalf");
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
      UInt32 uiNrOfRows = 0;
      Int32 inMode = 0;
      Double   dbStartOffset  = 0;
      Double   dbTolerance    = 0;
      Int32    inAlignment    = 0;
      SByte    SendResultsSMS = 0;

      OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;

      if (dlg != null)
      {
        dlg.GetDeviceVM().ReadMeasurePrintformParams(ref uiNrOfRows, ref inAlignment, ref dbStartOffset, ref dbTolerance, ref inMode, ref SendResultsSMS);

        // From here on, a change of the manual X zero position calls UpdateStartOffset until
        // OnNavigatingFrom clears the callback.
        dlg.GetDeviceVM().SetManXZeroPosChangedCB(new DeviceVM.ManXZeroPosChangedCB(UpdateStartOffset));
      }

      // Alignment is set after NrOfRows, so an alignment other than 2 that differs from the
      // current one replaces the row count just read with 1.
      NrOfRows          = (int)uiNrOfRows;
      Alignment         = inAlignment;
      Offset            = dbStartOffset;
      Tolerance         = dbTolerance;
      Mode              = inMode;
      // Any non-zero byte counts as true.
      InformPerSMS      = Convert.ToBoolean(SendResultsSMS);
      SMSMessagingAllowed = dlg.GetDeviceSettingsVM().GetInfoServiceSettings.UseInfoServiceManager;

      CrashSensorDist = Math.Max(dlg.GetDeviceVM().DrumStartXMin, dlg.GetDeviceSettingsVM().GetRetainerParameters.TailStock_CrashSensorDistance - dlg.GetDeviceSettingsVM().GetManXZeroPosOffset());
      MaxScreenLengthHalf = dlg.GetArrangerVM().Length / 2.0;

      // These three are auto-properties and need explicit notification for their bindings to
      // update.
      OnPropertyChanged("SMSMessagingAllowed");
      OnPropertyChanged("CrashSensorDist");
      OnPropertyChanged("MaxScreenLengthHalf");
    }

    public void OnNavigatingFrom(NavigatingCancelEventArgs e)
    {
      bool boIsJobActive = false;

      OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;

      JobStatusVM jobStatusVM = dlg != null ? dlg.GetJobStatusVM() : null;

      // if this page is left, we don't want to get any callback notifications anymore

      if ( dlg != null)
      {
        // Done before the job check; the callback is registered again below when leaving is
        // cancelled.
        dlg.GetDeviceVM().SetManXZeroPosChangedCB(null);
      }


      if (jobStatusVM != null)
      {
        jobStatusVM.IsJobActive(out boIsJobActive); // while a job is active, the page can't be left
      }

      // Without a main window or job status view model the flag stays false and navigation goes
      // ahead.
      e.Cancel = boIsJobActive;

      if (dlg != null && e.Cancel)
      {
        dlg.GetDeviceVM().SetManXZeroPosChangedCB(new DeviceVM.ManXZeroPosChangedCB(UpdateStartOffset));
      }
    }


    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      // The handler is copied to a local before the null check, so a handler removed between the
      // check and the call cannot make the invocation null.
      PropertyChangedEventHandler handler = PropertyChanged;

      if (handler != null)
      {
        var e = new PropertyChangedEventArgs(propertyName);
        handler (this, e);
      } // if

    } // OnPropertyChanged ()


    /// <summary>
    /// The Conditional attribute removes calls to this method from builds without the DEBUG symbol.
    /// </summary>
    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public void VerifyPropertyName(string propertyName)
    {
      // Verify that the property name matches a real,  
      // public, instance property on this object.
      if (TypeDescriptor.GetProperties(this)[propertyName] == null)
      {
        string msg = "Invalid property name: " + propertyName;

        if (this.ThrowOnInvalidPropertyName) { throw new Exception(msg); }
      }
    } // VerifyPropertyName ()

    protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

    #endregion

  }
}
