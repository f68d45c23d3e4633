/*
 * Turns a bound double into a pixel GridLength and back, so a numeric property can size a grid row
 * or column.
 */
using System;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public class GridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed double; an int or null throws here.
            double length = (double)value;
            return new System.Windows.GridLength(length);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.GridLength length = (System.Windows.GridLength)value;
            // Only the number is kept: a star length of 2* comes back as 2.
            return length.Value;
        }

    }

}
