/*
 * Maps integer comparisons to Visibility for WPF bindings. The single-value converter compares a
 * bound int against an integer parsed from the ConverterParameter, while the multi-binding variant
 * compares the first two bound values. Both give Visible only when the first value is strictly
 * greater; otherwise they give Hidden or Collapsed, as AsHidden selects. Neither converts back.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.BasicCLRLib {
    public class LargerThanIntValueToVisibilityConverter:IValueConverter {
        /// <summary>
        /// Gets or sets a boolean value wheter the visibility is Hidden instead of Collapsed.
        /// </summary>
        public bool AsHidden { get; set; }
        /// <summary>
        /// Converts the value to Visible or Hidden/Collapsed by the paramater integer value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // A value that is not an int, or a parameter that is not a string, always gives
            // Collapsed, even when AsHidden is set.
            if (!(value is int) || !(parameter is string)) return Visibility.Collapsed;
            int intValue = (int)value;
            int intParam = 0;
            // NumberStyles.Any with the binding culture accepts forms such as thousands
            // separators. Value 3 with "2" is Visible, but with "3" it is not, and an unparsable
            // parameter counts as not larger.
            if (int.TryParse((string)parameter, System.Globalization.NumberStyles.Any, culture, out intParam)) return intValue > intParam ? Visibility.Visible : AsHidden ? Visibility.Hidden : Visibility.Collapsed;
            else return AsHidden ? Visibility.Hidden : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture) { throw new NotImplementedException(); }
    }
    public class MultiLargerThanIntValueToVisibilityConverter:IMultiValueConverter {
        public bool AsHidden { get; set; }
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (values == null) return Visibility.Collapsed;
            // Expects at least two entries; an entry that is not a boxed int, such as
            // DependencyProperty.UnsetValue, yields Collapsed regardless of AsHidden.
            if (!(values[0] is int) || !(values[1] is int)) return Visibility.Collapsed;
            int intValue1 = (int)values[0];
            int intValue2 = (int)values[1];
            return (intValue1 > intValue2 ? Visibility.Visible : AsHidden ? Visibility.Hidden : Visibility.Collapsed);
        }
        public object[] ConvertBack(object value, Type[] targets, object parameter, System.Globalization.CultureInfo culture) { throw new NotImplementedException(); }
    }
}
