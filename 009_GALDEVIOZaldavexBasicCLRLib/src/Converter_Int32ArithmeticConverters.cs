/*
 * Provides two one-way WPF binding converters that add an integer, given as a string
 * ConverterParameter, to a bound int or subtract it from one; converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.BasicCLRLib {
    [ValueConversion(typeof(int), typeof(int))]
    public class Int32AddConverter:IValueConverter {
        public Int32AddConverter() {
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Without a value or a string parameter, the result is 1 rather than the bound value.
            if ((value == null) || (parameter == null)) {
                return 1;
            }
            if (!(parameter is string)) {
                return 1;
            }
            int inValue = (int)value;
            // int.Parse ignores the culture argument and uses the current culture, and non-numeric
            // text throws FormatException; value 10 with "3" yields 13.
            int inToAdd = int.Parse((string)parameter);
            return inValue + inToAdd;
        }
        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
    [ValueConversion(typeof(int), typeof(int))]
    public class Int32SubtractConverter:IValueConverter {
        public Int32SubtractConverter() {
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if ((value == null) || (parameter == null)) {
                return 1;
            }
            if (!(parameter is string)) {
                return 1;
            }
            int inValue = (int)value;
            int inToDrop = int.Parse((string)parameter);
            // Unlike the double version, there is no clamping here, so 2 with "5" yields -3.
            return inValue - inToDrop;
        }
        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
