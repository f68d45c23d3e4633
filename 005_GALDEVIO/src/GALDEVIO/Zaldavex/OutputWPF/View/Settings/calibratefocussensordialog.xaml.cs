/*
 * Dialog for calibrating the focus sensor on axis Z, plus a multi-value converter that picks a
 * brush for the reading. The dialog is its own DataContext and raises PropertyChanged for its
 * changing properties, while every device call goes through the main window's device settings view
 * model. The move button starts the axis move; if that reports an axis in motion, a 500 ms timer
 * polls the sensor position into SensorPosition and SensorPulse until another click or closing
 * stops it. SensorPosition drives ReferenceValue through SensorResolution, and the two force flags
 * exclude each other, with each toggle sending one forced analog value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    /// <summary>
    /// Interaction logic for CalibrateFocusSensorDialog.xaml
    /// </summary>
    public partial class CalibrateFocusSensorDialog : ModernDialog, INotifyPropertyChanged
    {
        /// <summary>
        /// Polling timer created per move, null while no poll runs; OnClosed and every move click
        /// stop it first, so at most one timer ticks.
        /// </summary>
        private DispatcherTimer m_Timer;
        /// <summary>
        /// Set while one force flag clears the other, so the cleared flag's setter skips its own
        /// send and each toggle reaches the device once.
        /// </summary>
        private Boolean m_boSuppressSetAnalogvalue = false;
        private Boolean m_boMeasureActive = false;
        private Double m_dbReferenceValue = 0;
        private Int32 m_inSensorPosition = 0;
        private Int32 m_inSensorPulse = 0;
        private Boolean m_boForce2MMSensorValue = false;
        private Boolean m_boForce8MMSensorValue = false;

        /// <summary>
        /// The starting SensorPosition is u_dbRefValue times SensorResolution, truncated to Int32.
        /// </summary>
        public CalibrateFocusSensorDialog(Double u_dbRefValue)
            : base(MessageBoxButton.OKCancel)
        {
            InitializeComponent();
            this.DataContext = this;

            OutputWPFDlg wpfMain = Application.Current.MainWindow as OutputWPFDlg;
            if (wpfMain != null)
            {
   	            DeviceVM deviceVM = wpfMain.GetDeviceVM();
                DeviceSettingsVM deviceSettingsVM = wpfMain.GetDeviceSettingsVM();
                HasCX9020 = deviceSettingsVM.HasCX9020;
                IsServiceAccess = deviceVM.IsServiceAccess;
                this.Circumference = deviceVM.CurrentCircumference;
                this.MinCircumference = deviceVM.MinCircumferenceMM;
                this.MaxCircumference = deviceVM.MaxCircumferenceMM;
                // SensorResolution must be set before ReferenceValue and SensorPosition, because
                // the SensorPosition setter divides by it. Example: reference 2.0005 at resolution
                // 1000 gives (Int32)2000.5 = 2000, and the setter then writes ReferenceValue back
                // as 2000 / 1000 = 2.0.
                this.SensorResolution = deviceSettingsVM.GetAxisParameters.AxisZ_SensorResolution;
                this.ReferenceValue = u_dbRefValue;
                this.SensorPosition = (Int32)(this.ReferenceValue * this.SensorResolution);
                this.SensorPulse = 0;
            }
            else
            {
                // Defaults used when the main window is not an OutputWPFDlg; they agree with each
                // other, since 2000 / 1000 gives the reference 2.0.
                HasCX9020 = false;
                IsServiceAccess = false;
                this.Circumference = 640;
                this.MinCircumference = 640;
                this.MaxCircumference = 640;
                this.SensorResolution = 1000;
                this.ReferenceValue = 2.0;
                this.SensorPosition = 2000;
                this.SensorPulse = 0;
            }

            // Re-evaluates every child binding so exception-based validations see the values just
            // set.
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        public Boolean HasCX9020 { get; set; }
        public Boolean IsServiceAccess { get; set; }
        /// <summary>
        /// Becomes true on the first timer tick and false when a new move starts or the dialog
        /// closes.
        /// </summary>
        public Boolean MeasureActive
        {
            get { return m_boMeasureActive; }
            set
            {
                if (m_boMeasureActive != value)
                {
                    m_boMeasureActive = value;
                    OnPropertyChanged("MeasureActive");
                }
            }
        }
        public Double SensorResolution { get; set; }
        public Double Circumference { get; set; }
        public Double MinCircumference { get; set; }
        public Double MaxCircumference { get; set; }
        public Double ReferenceValue
        {
            get { return m_dbReferenceValue; }
            set
            {
                if (m_dbReferenceValue != value)
                {
                    m_dbReferenceValue = value;
                    OnPropertyChanged("ReferenceValue");
                }
            }
        }
        /// <summary>
        /// Each change also rewrites ReferenceValue as position / SensorResolution, e.g. 1950 at
        /// resolution 1000 gives 1.95. Setting ReferenceValue does not feed back into
        /// SensorPosition, so the link runs one way only.
        /// </summary>
        public Int32 SensorPosition
        {
            get { return m_inSensorPosition; }
            set
            {
                if (m_inSensorPosition != value)
                {
                    m_inSensorPosition = value;
                    OnPropertyChanged("SensorPosition");
                    this.ReferenceValue = (Double)m_inSensorPosition / this.SensorResolution;
                }
            }
        }
        public Int32 SensorPulse
        {
            get { return m_inSensorPulse; }
            set
            {
                if (m_inSensorPulse != value)
                {
                    m_inSensorPulse = value;
                    OnPropertyChanged("SensorPulse");
                }
            }
        }
        /// <summary>
        /// Setting true silently clears Force8MMSensorValue and then sends 25; clearing it sends
        /// 100 if the 8 mm flag is still set, otherwise -1. Example: with 8 mm set, setting this
        /// true makes the inner setter skip its send, so the device receives only 25.
        /// </summary>
        public Boolean Force2MMSensorValue
        {
            get { return m_boForce2MMSensorValue; }
            set
            {
                if (m_boForce2MMSensorValue != value)
                {
                    m_boForce2MMSensorValue = value;
                    OnPropertyChanged("Force2MMSensorValue");
                    if (m_boForce2MMSensorValue == true)
                    {
                        m_boSuppressSetAnalogvalue = true;
                        this.Force8MMSensorValue = false;
                        m_boSuppressSetAnalogvalue = false;
                    }
                    ForceSetAnalogValue(m_boForce2MMSensorValue ? 25 : (m_boForce8MMSensorValue ? 100 : -1));
                }
            }
        }
        /// <summary>
        /// Mirror of Force2MMSensorValue: setting true silently clears the 2 mm flag and sends 100;
        /// clearing it sends 40 while the 2 mm flag is set, otherwise -1.
        /// </summary>
        public Boolean Force8MMSensorValue
        {
            get { return m_boForce8MMSensorValue; }
            set
            {
                if (m_boForce8MMSensorValue != value)
                {
                    m_boForce8MMSensorValue = value;
                    OnPropertyChanged("Force8MMSensorValue");
                    if (m_boForce8MMSensorValue == true)
                    {
                        m_boSuppressSetAnalogvalue = true;
                        this.Force2MMSensorValue = false;
                        m_boSuppressSetAnalogvalue = false;
                    }
                    ForceSetAnalogValue(m_boForce8MMSensorValue ? 100 : (m_boForce2MMSensorValue ? 40 : -1));
                }
            }
        }

        /// <summary>
        /// Nothing is sent while suppression is on or when the main window is not an OutputWPFDlg.
        /// </summary>
        private void ForceSetAnalogValue(Double u_dbAnalogValue)
        {
            if (m_boSuppressSetAnalogvalue == true) { return; }

            OutputWPFDlg wpfMain = Application.Current.MainWindow as OutputWPFDlg;
            if (wpfMain != null)
            {
                DeviceSettingsVM deviceSettingsVM = wpfMain.GetDeviceSettingsVM();
                deviceSettingsVM.ForceSetAnalogValueForFocusSensor(u_dbAnalogValue);
            }
        }

        /// <summary>
        /// Stops polling so no tick reaches the device after the dialog closes, and resets
        /// MeasureActive.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
            }
            m_Timer = null;
            this.MeasureActive = false;
            base.OnClosed(e);
        }

        #region Events
        /// <summary>
        /// Any running poll is stopped and MeasureActive reset before the move, so readings from an
        /// earlier move are not mixed in. The view model moves for the current Circumference and
        /// reports through anyAxisInMotion whether to poll; without an OutputWPFDlg the flag stays
        /// false and no timer starts.
        /// </summary>
        private void MoveAxisZButton_Click(object sender, RoutedEventArgs e)
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
            }
            m_Timer = null;
            this.MeasureActive = false;

            bool anyAxisInMotion = false;
            OutputWPFDlg wpfMain = Application.Current.MainWindow as OutputWPFDlg;
            if (wpfMain != null)
            {
                DeviceSettingsVM deviceSettingsVM = wpfMain.GetDeviceSettingsVM();
                deviceSettingsVM.MoveForCalibrateFocusSensor(this.Circumference, out anyAxisInMotion);
            }

            if (anyAxisInMotion == true)
            {
                // A DispatcherTimer ticks on the UI thread, so the handler can set bound
                // properties directly; it keeps ticking every 500 ms until the next click or
                // OnClosed stops it.
                m_Timer = new DispatcherTimer();
                m_Timer.Tick += this.FocusSensorPositionTimer;
                m_Timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                m_Timer.Stop();
                m_Timer.Start();
            }
        }
        /// <summary>
        /// Marks measuring active and copies the current focus sensor position into SensorPosition,
        /// which also updates ReferenceValue, and into SensorPulse.
        /// </summary>
        private void FocusSensorPositionTimer(System.Object sender, EventArgs e)
        {
            this.MeasureActive = true;
            OutputWPFDlg wpfMain = Application.Current.MainWindow as OutputWPFDlg;
            if (wpfMain != null)
            {
                DeviceSettingsVM deviceSettingsVM = wpfMain.GetDeviceSettingsVM();
                this.SensorPosition = deviceSettingsVM.GetCurrentFocusSensorPosition();
                this.SensorPulse = deviceSettingsVM.GetCurrentFocusSensorPosition();
            }
        }
        #endregion

        #region INotifyPropertyChanged------------------------------------
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps it from turning null between the check and the
            // call if a subscriber detaches.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Compiled only when DEBUG is defined; it throws only if ThrowOnInvalidPropertyName is
        /// true, otherwise the message is built and not used.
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

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        protected virtual Boolean ThrowOnInvalidPropertyName { get; private set; }
        #endregion
    }

    /// <summary>
    /// Picks from a Brush[] parameter indexed 0 to 3 using three bound values: a Boolean, a Double
    /// and an Int32 pulse. While the Boolean is false, brushes[0] is returned. When it is true, a
    /// pulse within 1.9 to 2.1 times the Double gives brushes[1], any other positive pulse gives
    /// brushes[2], and zero or negative gives brushes[3]. Example: Double 1000 gives limits 1900
    /// and 2100, so pulse 2050 selects brushes[1] and 2200 selects brushes[2].
    /// </summary>
    [ValueConversion(typeof(Double), typeof(Brush))]
    public class ReferenceValueToColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Null values, wrong types or a parameter that is not a Brush[] yield opaque black
            // instead of an exception.
            if (values == null || !(values[0] is Boolean) || !(values[1] is Double) || !(values[2] is Int32) || parameter == null || !(parameter is Brush[]))
            {
                return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }

            Brush[] brushes = (Brush[])parameter;
            Brush brush = brushes[0];
            if ((Boolean)values[0])
            {
                // Both limits are truncated to Int32, so for 999.9 the range is 1899 to 2099.
                Int32 inLowerLimit = (Int32)(1.9 * (Double)values[1]);
                Int32 inUpperLimit = (Int32)(2.1 * (Double)values[1]);
                Int32 inSensorPulse = (Int32)values[2];
                if (inSensorPulse >= inLowerLimit && inSensorPulse <= inUpperLimit)
                {
                    brush = brushes[1];
                }
                else if (inSensorPulse > 0)
                {
                    brush = brushes[2];
                }
                else
                {
                    brush = brushes[3];
                }
            }
            return brush;
        }

        /// <summary>
        /// Only one-way binding is supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targets, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
