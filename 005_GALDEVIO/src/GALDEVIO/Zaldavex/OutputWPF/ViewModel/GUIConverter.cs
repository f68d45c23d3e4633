using CAMInterOpLib;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Converter which returns the message specific brush out of an array from a message type. Needs a converter 
    /// parameter of the type Brush[]. The Default brush index is 4. The error brush is the last one of the array.
    /// Ensure to start the brush array with a Info brush.
    /// </summary>
    [ValueConversion(typeof(EPanelMsgType), typeof(System.Windows.Media.Brush))]
    public class ConvertPanelMsgTypeToBrush : IValueConverter
    {
        public ConvertPanelMsgTypeToBrush()
        {
            Opacity = 1.0;
        }

        public ConvertPanelMsgTypeToBrush(double u_dbOpacity)
        {
            Opacity = u_dbOpacity;
        }

        public double Opacity { get; set; }


        #region IValueConverter Members
        /// <summary>
        /// A null value, or a parameter that is not a Brush[], gives opaque black instead of an
        /// exception.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If we could not convert return a black brush
            if (value == null || parameter == null || !(parameter is Brush[]))
            {
                return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }

            Brush[] aoBrush = (Brush[])parameter;
            // Specialhandling for error 
            Brush oBrush;
            // ErrorMsg is tested first, so it always takes the last brush whatever its numeric
            // value is.
            if ((EPanelMsgType)value == EPanelMsgType.ErrorMsg)
            {
                oBrush = aoBrush[aoBrush.GetLength(0) - 1];
            }
            else
                // Normal handling
                if ((int)(EPanelMsgType)value < 5)
            {
                // Types 0 to 4 index the array directly. The array therefore needs at least five
                // brushes, and a negative type value throws.
                oBrush = aoBrush[(int)(EPanelMsgType)value];
            }
            else
            {
                // Calculate interpolated colors for event messages
                SolidColorBrush oMinBrush = (SolidColorBrush)aoBrush[4];
                // Both ends of the blend are cast to SolidColorBrush. Any other brush type at
                // index 4 or in the last slot throws.
                SolidColorBrush oMaxBrush = (SolidColorBrush)aoBrush[aoBrush.GetLength(0) - 1];

                // Each channel moves (type - 4) / 25 of the way from brush 4 to the last brush.
                // The multiplication happens before the integer division. For example, with blue
                // going from 0 to 200, type 9 gives 5 * 200 / 25 = 40. Type 29 reaches the last
                // colour. Higher types go past it, and a result above 255 or below 0 wraps in the
                // byte cast.
                int inSteps = 25;

                byte bBlue = (byte)((((int)(EPanelMsgType)value - 4)
                   * (oMaxBrush.Color.B - oMinBrush.Color.B) / inSteps) + oMinBrush.Color.B);
                byte bGreen = (byte)((((int)(EPanelMsgType)value - 4)
                 * (oMaxBrush.Color.G - oMinBrush.Color.G) / inSteps) + oMinBrush.Color.G);
                byte bRed = (byte)((((int)(EPanelMsgType)value - 4)
                 * (oMaxBrush.Color.R - oMinBrush.Color.R) / inSteps) + oMinBrush.Color.R);
                byte bAlpha = (byte)((((int)(EPanelMsgType)value - 4)
                 * (oMaxBrush.Color.A - oMinBrush.Color.A) / inSteps) + oMinBrush.Color.A);

                oBrush = new SolidColorBrush(Color.FromArgb(bAlpha, bRed, bGreen, bBlue));
            }

            //Adjust opacity
            if (Opacity != 1.0)
            {
                // Brushes from the parameter array are shared and are often frozen resources, and
                // setting Opacity on a frozen brush throws. The clone is an unfrozen copy, so only
                // this result changes.
                oBrush = oBrush.Clone();
                oBrush.Opacity = Opacity;
            }
            return oBrush;
        }

        public object ConvertBack(object value, System.Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
        #endregion

    }

    /// <summary>
    /// The MutliValueConverter needs 5 values. The first value must be the _EAxisLEDStatus value. The second
    /// value a SolidColorBrush in case the _EAxisLEDStatus is On_Green. The third value is a SolidColorBrush
    /// in case of On_Red. The fourth value is a SolidColorBrush in case of On_Yellow and the fifth value is a
    /// SolidColorBrush in case of Off.
    /// </summary>
    public class SuctionSensorLEDStatusConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Indices 0 to 4 are read, so fewer than five values throws. UnsetValue lets the
            // binding fall back to its FallbackValue.
            if (values == null || !(values[0] is _EAxisLEDStatus)  || !(values[1] is SolidColorBrush) || 
                 !(values[2] is SolidColorBrush) || !(values[3] is SolidColorBrush) || !(values[4] is SolidColorBrush))
                return DependencyProperty.UnsetValue;

            if ((_EAxisLEDStatus)values[0] == _EAxisLEDStatus.On_Green)
                return (SolidColorBrush)values[1];
            else if ((_EAxisLEDStatus)values[0] == _EAxisLEDStatus.On_Red)
                return (SolidColorBrush)values[2];
            else if ((_EAxisLEDStatus)values[0] == _EAxisLEDStatus.On_Yellow)
                return (SolidColorBrush)values[3];
            else
                return (SolidColorBrush)values[4];       
        }

        public object[] ConvertBack(object value, Type[] targets, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The LED Converter needs an array of 4 Brushes. The order of the brushes should be off-On_Red-On_Green-On_Yellow.
    /// </summary>
    public class SwitchSensorLEDStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null || !(value is _EAxisLEDStatus) || !(parameter is Brush[]))
                return DependencyProperty.UnsetValue;

            Brush[] aoBrushes = (Brush[])parameter;

            // Exactly four brushes are required. Any other count raises WrongLampCount instead of
            // returning a brush.
            if(aoBrushes.GetLength(0) != 4)
            {
                throw ZaldavexExceptions.CreateException(EZaldavexClasses.GALDEVIO_Zaldavex_OutputWPF_ViewModel_GUIConverter,
                    (int)EFktNrOutputWPF.SwitchSensorLEDStatusConverter, (int)EOutputWPFExcept.WrongLampCount);
            }

            // The brush index is the numeric value of the status, clamped to 0 to 3. The array
            // order must follow the enum order, and out-of-range statuses map to the first or the
            // last brush.
            int inIndex = Math.Max((int)((_EAxisLEDStatus)value), 0);
            inIndex = Math.Min(inIndex, 3);
            // Return Brush

            return aoBrushes[inIndex];
        }      

        public object ConvertBack(object value, Type target, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Power reading and warning and error thresholds for one laser display. Most setters raise
    /// PropertyChanged only when a value actually changes.
    /// </summary>
    public class LaserPowerDisplay : INotifyPropertyChanged
    {
        public double LaserPowerWatt
        { get; private set; }
        public double MinErrorWatt
        { get; private set; }
        public double MaxErrorWatt
        { get; private set; }
        public double MinWarningWatt
        { get; private set; }
        public double MaxWarningWatt
        { get; private set; }
        private bool m_boIsDarkTheme;

        public bool ShowPowerValue
        { get; private set; }
        public bool LaserInstableUp
        { get; private set; }
        public bool LaserInstableDown
        { get; private set; }
        public bool FlashLaserInstable
        { get; private set; }
        public uint FlashLaserInstableValuePercent
        { get; private set; }

        public LaserPowerDisplay(double u_dbMinWarning, double u_dbMaxWarning, double u_dbMinError, double u_dbMaxError)
        {
            this.LaserPowerWatt = 0.0;
            this.MinWarningWatt = u_dbMinWarning;
            this.MaxWarningWatt = u_dbMaxWarning;
            this.MinErrorWatt = u_dbMinError;
            this.MaxErrorWatt = u_dbMaxError;
            this.ShowPowerValue = false;

            this.LaserInstableUp = false;
            this.LaserInstableDown = false;
            this.FlashLaserInstable = false;
            this.FlashLaserInstableValuePercent = 0;
        }

        /// <summary>
        /// Each threshold uses an exact double comparison. An event is raised only for thresholds
        /// that differ from the stored value.
        /// </summary>
        public void Update(double u_dbMinWarning, double u_dbMaxWarning, double u_dbMinError, double u_dbMaxError)
        {
            if (this.MinWarningWatt != u_dbMinWarning)
            {
                this.MinWarningWatt = u_dbMinWarning;
                this.OnPropertyChanged("MinWarningWatt");
            }
            if (this.MaxWarningWatt != u_dbMaxWarning)
            {
                this.MaxWarningWatt = u_dbMaxWarning;
                this.OnPropertyChanged("MaxWarningWatt");
            }
            if (this.MinErrorWatt != u_dbMinError)
            {
                this.MinErrorWatt = u_dbMinError;
                this.OnPropertyChanged("MinErrorWatt");
            }
            if (this.MaxErrorWatt != u_dbMaxError)
            {
                this.MaxErrorWatt = u_dbMaxError;
                this.OnPropertyChanged("MaxErrorWatt");
            }
        }

        public void UpdatePower(double u_dbPowerWatt)
        {
            if (u_dbPowerWatt != this.LaserPowerWatt)
            {
                this.LaserPowerWatt = u_dbPowerWatt;

                // Label_Power is derived from LaserPowerWatt and has no setter. It must be
                // notified explicitly here, or the shown text would go stale.
                this.OnPropertyChanged("Label_Power");
                this.OnPropertyChanged("LaserPowerWatt");
            }
        }

        public void UpdateValueVisibility(bool u_boVisible)
        {
            // Unlike the other updates, this one always notifies, even when the visibility is
            // unchanged.
            this.ShowPowerValue = u_boVisible;

            this.OnPropertyChanged("ShowPowerValue");
            this.OnPropertyChanged("Label_Power");
        }

        public void UpdateLaserInstable(bool u_boInstableUp, bool u_boInstableDown, bool u_boFlash, UInt32 u_uiFlashLaserInstableValuePercent)
        {
            if (this.LaserInstableUp != u_boInstableUp)
            {
                this.LaserInstableUp = u_boInstableUp;
                this.OnPropertyChanged("LaserInstableUp");
            }
            if (this.LaserInstableDown != u_boInstableDown)
            {
                this.LaserInstableDown = u_boInstableDown;
                this.OnPropertyChanged("LaserInstableDown");
            }
            if (this.FlashLaserInstable != u_boFlash)
            {
                this.FlashLaserInstable = u_boFlash;
                this.OnPropertyChanged("FlashLaserInstable");
            }
            if (this.FlashLaserInstableValuePercent != u_uiFlashLaserInstableValuePercent)
            {
                this.FlashLaserInstableValuePercent = u_uiFlashLaserInstableValuePercent;
                this.OnPropertyChanged("FlashLaserInstableValuePercent");
            }
        }

        /// <summary>
        /// Returns null while hidden, so bound text stays empty. Otherwise the value has one
        /// decimal place and uses the current culture's separator, so 12.345 shows as "12.3 W".
        /// </summary>
        public string Label_Power
        {
            get {
                if(!this.ShowPowerValue)
                    return null;
                else
                    return String.Format("{0:0.0 W}", this.LaserPowerWatt);
            }
        }

        public bool IsDarkTheme
        {
            get
            {
                return this.m_boIsDarkTheme;
            }
            set
            {
                if (this.m_boIsDarkTheme != value)
                {
                    this.m_boIsDarkTheme = value;
                    OnPropertyChanged("IsDarkTheme");
                }
            }
        }

        #region INotfyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property which has changed</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied into a local variable first. A subscriber that detaches after
            // the null check then cannot cause a null call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion // INotifyPropertyChanged Members

        #region Debugging Aids
        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. This 
        /// method does not exist in a Release build.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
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

        /// <summary>
        /// Returns whether an exception is thrown, or if a Debug.Fail() is used
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might 
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName
        { get; private set; }
        #endregion // Debugging Aids
    }
}
