/*
 * Two binding converters. The multi-value converter yields the first double minus every later
 * double. The other maps an enum or integer value to a brush taken from a Brush[] passed as
 * ConverterParameter. Neither converts back.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace LORVEVIK.CAMServiceToolWPF.Views
{
    #region MultiBinding Converters
    [ValueConversion(typeof(Double), typeof(Double))]
    public class MultiDoubleSubtractConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // With fewer than two values, or a first value that is not a double, UnsetValue lets
            // the binding fall back to its FallbackValue or default.
            if (values == null || values.Length < 2 || values[0] is Double == false)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }

            // The first value is doubled because the loop subtracts it too, e.g. [100, 30, 20]
            // gives 200 - 100 - 30 - 20 = 50; values that are not doubles are skipped.
            Double dbResult = ((Double)values[0]) * 2;

            foreach (object obj in values)
            {
                if(obj is Double)
                {
                    dbResult -= ((Double)obj);
                }
            }
            return dbResult;
        }
        public object[] ConvertBack(object value, Type[] targets, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    public class EnumToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null || parameter is Brush[] == false)
            {
                // A missing value, or a parameter that is not a Brush[], yields opaque black.
                return new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            }

            Brush[] brushes = (Brush[])parameter;
            Brush sb;

            // Convert.ToInt32 turns an enum into its underlying number. Indexes past the end clamp
            // to the last brush, e.g. index 5 with 3 brushes picks brushes[2].
            Int32 iIndex = System.Convert.ToInt32(value);
            if (iIndex >= brushes.GetLength(0))
            {
                sb = brushes[brushes.GetLength(0)-1];
            }
            else
            {
                // An in-range entry must be a SolidColorBrush, or this cast throws
                // InvalidCastException.
                sb = (SolidColorBrush)brushes[iIndex];
            }

            return sb;
        }

        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    #endregion
}
