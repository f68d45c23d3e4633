/*
 * Binding converter that returns the first string of its parameter array for any bool value, or an
 * empty string otherwise; it works one way only.
 */
using System;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel.ProductionCalib
{
    public class SelectedPCPPageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null
                || false == value is bool
                || parameter == null
                || false == parameter is string[])
            {
                return string.Empty;
            }

            // The bool's own value is not consulted, and an empty array throws here.
            return ((string[])parameter)[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
