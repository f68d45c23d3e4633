/*
 * Maps a bool to one of two values of any type, with white/black pairs for Color and brushes.
 * Anything but a true bool gives the false value. Converting back yields true only when the value
 * equals True under the type's default equality.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Media;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public class BooleanConverter<T> : IValueConverter
    {

        public BooleanConverter(T trueValue, T falseValue) { True = trueValue; False = falseValue; }
        public T True { get; set; }
        public T False { get; set; }

        public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { return (value is bool && (bool)value) ? True : False; }
        public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { return (value is T) && EqualityComparer<T>.Default.Equals((T)value, True); } 
    }

    public sealed class BoolToColorConverter : BooleanConverter<Color> { public BoolToColorConverter() : base(Color.FromRgb(255, 255, 255), Color.FromRgb(0, 0, 0)) { } }
    /// <summary>
    /// Each converter instance builds its own white and black brushes.
    /// </summary>
    public sealed class BoolToBrushConverter : BooleanConverter<SolidColorBrush> { public BoolToBrushConverter() : base(new SolidColorBrush(Color.FromRgb(255, 255, 255)), new SolidColorBrush(Color.FromRgb(0, 0, 0))) { } } 
}
