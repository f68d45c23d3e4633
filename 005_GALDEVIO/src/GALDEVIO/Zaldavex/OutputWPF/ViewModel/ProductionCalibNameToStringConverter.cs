/*
 * Converts a bound string for display, substituting the converter parameter when the value is null
 * or empty. For example, a null or empty value with parameter "Default" gives "Default", while
 * "Calib1" passes through unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    [ValueConversion(typeof(string), typeof(string))]
    public class ProductionCalibNameToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
        object parameter, CultureInfo culture)
        {
            // A non-null, non-string value or a missing or non-string parameter yields an empty string, not
            // the fallback.
            if ((value != null && !(value is string)) || parameter == null || !(parameter is string))
            {
                return string.Empty;
            }

            string defaultValue = (string)parameter;
            if (string.IsNullOrEmpty(value as string))
            {
                return defaultValue;
            }
            else
            {
                return value as string;
            }
        }

        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings work with this converter, because converting back always
            // throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
