/*
 * Turns any bool into the first entry of the string-array ConverterParameter, the same string for
 * true and false. A non-bool value, or a missing or differently typed parameter, gives an empty
 * string. ConvertBack throws, so bindings must be one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace GALDEVIO.JobReportWPF.ViewModel
{
    public class SelectJobPageConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is bool) || parameter == null || !(parameter is string[]))
            {
                return string.Empty;
            }

            return ((string[])parameter)[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
