/*
 * Turns a FileSelectOptions flags value into Visible when it holds every flag named by the
 * converter parameter, and into Collapsed otherwise; it works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Visible when the FileSelectOptions value holds the option named by the parameter
    /// ("Rotate", "Invert", ...), else collapsed.
    /// </summary>
    public class FileSelectOptionsToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is FileSelectOptions) || parameter == null)
                return Visibility.Collapsed;
            // Enum.Parse also accepts a comma-separated list such as "Rotate, Invert", which then
            // needs both flags; a name that is not in the enum throws.
            FileSelectOptions eOption = (FileSelectOptions)Enum.Parse(typeof(FileSelectOptions), parameter.ToString());
            // For example, Rotate|Invert with parameter "Rotate": the AND leaves Rotate, which
            // equals the option, so the result is Visible.
            return ((FileSelectOptions)value & eOption) == eOption ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
