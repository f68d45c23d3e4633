/*
 * Provides two one-way WPF binding converters that shift a bound double by an amount given as a
 * string ConverterParameter, parsed with the binding's culture; neither converts back.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.BasicCLRLib {
    [ValueConversion(typeof(double), typeof(double))]
    public class DoubleAddConverter:IValueConverter {
        public DoubleAddConverter() {
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // A missing value or parameter short-circuits to 1 before the cast and parse below are
            // reached.
            if ((value == null) || (parameter == null)) {
                return 1D;
            }
            if (!(parameter is string)) {
                return 1D;
            }
            // The value must be a boxed double, and the parameter must be a number in the
            // culture's format; 3.0 with "2.5" under en-US yields 5.5.
            double dbValue = (double)value;
            double dbToAdd = double.Parse((string)parameter ,culture);
            return dbValue + dbToAdd;
        }
        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
    [ValueConversion(typeof(double), typeof(double))]
    public class DoubleSubtractConverter:IValueConverter {
        public DoubleSubtractConverter() {
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if ((value == null) || (parameter == null)) {
                return 1;
            }
            if (!(parameter is string)) {
                return 1;
            }
            double dbValue = (double)value;
            double dbToDrop = double.Parse((string)parameter, culture);
            // The result is clamped at zero, so 3.0 with "5" yields 0 rather than -2.
            return Math.Max(dbValue - dbToDrop, 0.0D);
        }
        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
