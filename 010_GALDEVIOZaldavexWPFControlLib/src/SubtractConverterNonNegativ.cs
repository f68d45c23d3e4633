/*
 * Subtracts the numeric string parameter from a double binding value and clamps the result at
 * zero, for use in WPF bindings; a missing or non-string parameter or a null value gives 1.0, and
 * converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public class SubtractConverterNonNegativ : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null) return 1.0;
            if (!(parameter is string)) return 1.0;
            // The value must box a double; unboxing any other type here throws.
            var f_width = (double)value;
            var f_subtrahend = double.Parse((string)parameter, CultureInfo.InvariantCulture);
            // E.g. value 30 with "12" gives 18; value 5 gives 0. The parameter is parsed with the
            // invariant culture.
            return Math.Max(f_width - f_subtrahend, 0.0);
        }

        public object ConvertBack(object value, System.Type target, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
