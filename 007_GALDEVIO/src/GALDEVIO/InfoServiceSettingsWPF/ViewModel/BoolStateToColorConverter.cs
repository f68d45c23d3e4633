/*
 * Maps a bound bool to a new brush each time, pure green for true and pure red for false.
 * Converting back is not supported.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

#endregion

namespace GALDEVIO.InfoServiceSettingsWPF.ViewModel
{
	[ValueConversion(typeof(bool), typeof(SolidColorBrush))]
	public class BoolStateToColorConverter : IValueConverter
	{
		// Convert
		public object Convert(object value, Type targetType, object parameter,
			System.Globalization.CultureInfo culture)
		{
			// A null value makes the unboxing throw.
			return (bool)value ?	new SolidColorBrush(Color.FromRgb(0, 255, 0)) : new SolidColorBrush(Color.FromRgb(255, 0, 0));
		}

		// ConvertBack
		public object ConvertBack(object value, Type target, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
