/*
 * A multi-value binding converter that turns a power percentage and a flag into a grey brush:
 * brighter for higher power, or inverted when the flag is false. Missing or wrongly typed inputs
 * give white.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public class PowerToFillColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return new SolidColorBrush(Colors.White);

            if (!(values[0] is double) || !(values[1] is bool))
                return new SolidColorBrush(Colors.White);

            byte val = 255;

            // Expects a percentage from 0 to 100. Example: 50 gives 127.5, which the cast
            // truncates to 127, and 128 when inverted.
            val = (byte)(255 * (double)(values[0]) / 100);

            if ( (bool)values[1] == false )
                val = (byte)(255 - val);

            return new SolidColorBrush() { Color = Color.FromArgb(255, val, val, val) };
        }

        /// <summary>
        /// The conversion is one-way, so bindings using this converter cannot write values back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
