/*
 * Picks one of two brushes for a bound double by comparing it with CompareValue. The brushes
 * arrive as a two-element Brush array in the ConverterParameter. Any malformed input yields
 * DependencyProperty.UnsetValue, so the binding uses its fallback.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.BasicCLRLib {
    [ValueConversion(typeof(double), typeof(System.Windows.Media.Brush))]
    public class LargerThanUIntValueToBrushConverter:IValueConverter {
        public LargerThanUIntValueToBrushConverter() {
            CompareValue = 0;
        }
        public double CompareValue{ get; set; }
        public virtual object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Only a boxed double passes, so an int value is rejected as well.
            if (value == null || !(value is double)) {
                return DependencyProperty.UnsetValue;
            }
            if (parameter == null || !(parameter is System.Windows.Media.Brush[])) {
                return DependencyProperty.UnsetValue;
            }
            System.Windows.Media.Brush[] paramBrush = (System.Windows.Media.Brush[])parameter;
            if (paramBrush.GetLength(0) != 2) {
                return DependencyProperty.UnsetValue;
            }
            double localVal = (double)value;
            // Written as not-greater so that NaN also lands on the first brush; with CompareValue
            // 0, the value 0 gives paramBrush[0] and 0.5 gives paramBrush[1].
            if (!(localVal > CompareValue)) {
                return paramBrush[0];
            }
            return paramBrush[1];
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
