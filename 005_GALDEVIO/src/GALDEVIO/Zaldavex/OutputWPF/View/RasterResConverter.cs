/*
 * Two one-way converters turn a raster resolution in lines per millimeter into the raster spacing
 * shown in the UI, one positive and one negated.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public class RasterResConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is double))
            {
                // Non-double input yields UnsetValue, so the binding falls back to its fallback or
                // default value instead of failing.
                return DependencyProperty.UnsetValue;
            }

            double dCurLpmm = (double)value;    // lines per millimeter
            // Example: 5 lines per millimeter gives 2.0. A value of 0 gives positive infinity,
            // because this is double division.
            return 10.0 / dCurLpmm;             // distance between two raster points in millimeter
        }

        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class NegRasterResConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is double))
            {
                return DependencyProperty.UnsetValue;
            }

            double dCurLpmm = (double)value;    // lines per millimeter
            // Same formula with the sign flipped, so 5 gives -2.0.
            return -10.0 / dCurLpmm;             // distance between two raster points in millimeter
        }

        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
