/*
 * Value converters for WPF data bindings, plus two pairs of lookups between integer positions and
 * the raster mode and correction enums. The numeric converters combine a bound double with a
 * number given as the converter parameter string, which is parsed with the culture the binding
 * passes in. The other converters map a bool to configured doubles or to one of two brushes,
 * convert between Color and SolidColorBrush, build a white-to-color gradient, or turn a fixed set
 * of color names into brushes. BoolStateToDoubleConverter is the only converter with state: three
 * doubles that the markup sets. Each enum lookup pair is mutually inverse over its listed values
 * and falls back to a fixed default for anything else.
 */
using CAMInterOpLib;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    /// <summary>
    ///     XAML Data binding for math min operation
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class DoubleMinConverter : IValueConverter
    {
        /// <summary>
        /// Converter Run, get the Min value from the argument (decimal string)
        /// </summary>
        /// <param name="value">The bound value object.</param>
        /// <param name="targetType">The target property (parameter) type.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// 	<see cref="double" />
        /// </returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // A missing value or parameter yields 1 rather than a minimum, and so does a
            // non-string parameter on the next line.
            if (value == null || parameter == null) return 1;
            if (parameter is string == false) return 1;

            // Unboxing needs the value to be boxed exactly as a double; a boxed int or a string
            // throws InvalidCastException here.
            double dbvalue = (double)value;
            // Parsing follows the binding culture, so under a comma-decimal culture the parameter
            // "0,5" reads as 0.5. Text that is not a number throws FormatException.
            double dbmin = double.Parse((string)parameter, culture);

            // The parameter acts as an upper cap: value 12.5 with parameter "10" returns 10, and
            // value 7 with the same parameter returns 7.
            return Math.Min(dbvalue, dbmin);
        }

        /// <summary>
        /// No Implementation Method Hear
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="target">The target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public object ConvertBack(object value, System.Type target, object parameter, CultureInfo culture)
        {
            // Because ConvertBack throws, these converters can only serve bindings that never push
            // a value back to the source.
            throw new System.NotSupportedException();
        }

    }

    /// <summary>
    ///  XAML Data Binding for Math max operation
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class DoubleMaxConverter : IValueConverter
    {
        /// <summary>
        /// Converter Run, get the Max value from the argument (decimal string)
        /// </summary>
        /// <param name="value">The bound value object.</param>
        /// <param name="targetType">The target property (parameter) type.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// 	<see cref="double" />
        /// </returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // As in the minimum converter, null or non-string input gives 1 and skips the
            // comparison.
            if (value == null || parameter == null) return 1;
            if (parameter is string == false) return 1;

            double dbvalue = (double)value;
            // The bound value must be a boxed double, and the parameter is parsed with the binding
            // culture.
            double dbMax = double.Parse((string)parameter, culture);

            // The parameter acts as a lower floor: value 3 with parameter "5" returns 5, and value
            // 8 returns 8.
            return Math.Max(dbvalue, dbMax);
        }

        /// <summary>
        /// No Implementation Method Hear
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="target">The target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public object ConvertBack(object value, System.Type target, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// XAML Data Binding for Math multiply operation
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class MultiplyConverter : IValueConverter
    {
        /// <summary>
        ///   Converter Run, get the times value from the argument (decimal string)
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the min and max converters, this fallback is boxed as a double, so the target
            // receives 1.0.
            if (value == null || parameter == null) return (double)1;
            if (parameter is string == false) return (double)1;

            double dbvalue = (double)value;
            // The factor comes from the parameter string, parsed the same way as in the min and
            // max converters.
            double dbto = double.Parse((string)parameter, culture);

            // For example, value 2.5 with parameter "4" returns 10. A parameter of "0" always
            // gives 0 for finite values.
            return dbvalue * dbto;
        }

        /// <summary>
        /// No Implementation Method Hear
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="target">The target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public object ConvertBack(object value, System.Type target, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// For XAML bing Bool to Double value
    /// </summary>
    [ValueConversion(typeof(bool), typeof(double))]
    public class BoolStateToDoubleConverter : IValueConverter
    {
        public BoolStateToDoubleConverter()
        {

        }

        /// <summary>
        /// This is the output for a true input. Each of the three results stays 0 unless the markup
        /// assigns it.
        /// </summary>
        public double dbTrueResult { set; get; }

        /// <summary>
        /// This is the output for a false input.
        /// </summary>
        public double dbFalseResult { set; get; }

        /// <summary>
        /// This is returned when the bound value is null or not a bool.
        /// </summary>
        public double dbErrorResult { set; get; }

        /// <summary>
        /// C# run method, code here, will convert values
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // A null value and a non-bool value both fall through to the error result, so the
            // target cannot tell them apart.
            if (value == null)
            {
                return dbErrorResult;
            }

            if ((value is bool) == false)
            {
                return dbErrorResult;
            }

            if ((bool)value == true)
            {
                return dbTrueResult;
            }
            else
            {
                return dbFalseResult;
            }

        }

        /// <summary>
        /// The reverse mapping recognises only the configured true result. Every other input gives
        /// false, including null, non-doubles and the false or error results.
        /// </summary>
        public object ConvertBack(object value, System.Type target, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            if (value is double == false)
            {
                return false;
            }
            // The test uses exact double equality. With dbTrueResult 1 and dbFalseResult 0.3, an
            // input of 1.0 gives true, while 0.3 and 0.7 both give false. If the two results are
            // set equal, a round trip always comes back true.
            if ((double)value == this.dbTrueResult)
            {
                return true;
            }
            return false;
        }

    }

    /// <summary>
    /// Convert a Solid Color Brush To a Color (type)
    /// </summary>
    [ValueConversion(typeof(SolidColorBrush), typeof(Color))]
    public class SolidColorBrushToColorConverter : IValueConverter
    {
        /// <summary>
        /// Extracts the brush's single Color. Any other brush type, such as a gradient, is
        /// rejected.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue tells the binding engine that no value was produced, so it uses the
            // binding's fallback value instead.
            if (value == null || (value is SolidColorBrush) == false)
            {
                return DependencyProperty.UnsetValue;
            }
            return (value as SolidColorBrush).Color;
        }

        public object ConvertBack(object value, Type target, object parameter, CultureInfo culture)
        {
            // Only the forward direction exists; a two-way binding that writes back would throw
            // here.
            throw new NotImplementedException();
        }
    }


    /// <summary>
    /// Converts a Color To a Solid Color Brush
    /// </summary>
    [ValueConversion(typeof(Color), typeof(SolidColorBrush))]
    public class ColorToSolidColorBrushConverter : IValueConverter
    {
        /// <summary>
        /// Wraps a Color in a brush. Anything that is not a Color, such as a brush or a color name
        /// string, is rejected.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || (value is Color) == false)
            {
                return DependencyProperty.UnsetValue;
            }
            // Each call builds a new brush, so the bound target never shares a brush instance
            // across updates.
            return new SolidColorBrush((Color)value);
        }

        public object ConvertBack(object value, Type target, object parameter, CultureInfo culture)
        {
            // There is no reverse conversion; writing back through this converter throws.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Converts a Bool To a Solid Color Brush
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Brush))]
    public class BoolToSolidColorBrushConverter : IValueConverter
    {
        /// <summary>
        /// Picks one of two brushes supplied through the converter parameter, chosen by the bound
        /// bool.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter's type is not checked here, only that it is present.
            if (value == null || (value is bool) == false || parameter == null)
            {
                return DependencyProperty.UnsetValue;
            }
            // The parameter must be an array of brushes with at least two elements. Any other type
            // throws InvalidCastException, and a shorter array throws IndexOutOfRangeException
            // below.
            Brush[] BrushLst = (Brush[])parameter;

            if ((bool)value == false)
            {
                // A false value selects element 0 and a true value selects element 1. For example,
                // the array {Gray, Green} shows Gray for false.
                return BrushLst[0];
            }
            return BrushLst[1];
        }

        public object ConvertBack(object value, Type target, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    [ValueConversion(typeof(string), typeof(LinearGradientBrush))]
    public class HorizontalFadingBrushConverter : IValueConverter
    {
        /// <summary>
        /// The bound value is expected to be a Color, whatever the attribute above declares as the
        /// source type.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            LinearGradientBrush brush = new LinearGradientBrush();
            // A null or non-Color value returns a new brush that has no gradient stops.
            if (value == null) return brush;
            if ((value is Color) == false) return brush;
            Color bc = (Color)value;

            // Stops run from white at offset 0 to the bound color at offset 1, along the brush's
            // default start and end points.
            brush.GradientStops.Add(new GradientStop(Colors.White, 0.0));
            brush.GradientStops.Add(new GradientStop(bc, 1.0));
            return brush;
        }

        public object ConvertBack(object value, Type targetType,
           object parameter, CultureInfo culture)
        {
            // Only forward conversion is available; ConvertBack throws.
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(string), typeof(SolidColorBrush))]
    public class StringToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,  object parameter, CultureInfo culture)
        {

            // The culture argument is ignored, and matching depends only on the value's text.
            return InternalConvert(value, targetType, parameter); 
        }

        public object ConvertBack(object value, Type targetType,
           object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps a fixed set of English color names to new solid brushes. It is public, so it can
        /// also be called directly with the same results as Convert.
        /// </summary>
        public object InternalConvert(object value, Type targetType,
             object parameter)
        {

            // A null value gives null rather than UnsetValue, so the target property receives
            // null.
            if (value == null) return null ;

            // Any object whose ToString yields one of the names below will match, not only
            // strings.
            String colorString = value.ToString() ;
            SolidColorBrush retBrush = new SolidColorBrush();

            // Matching is exact and case-sensitive: "Red" gives a red brush, but "red" or " Red"
            // falls through to null.
            switch (colorString)
            {
                case "Magenta":
                    retBrush.Color = Colors.Magenta;
                    return retBrush;

                case "Purple":
                    retBrush.Color = Colors.Purple;
                    return retBrush;

                case "Brown":
                    retBrush.Color = Colors.Brown; 
                    return retBrush;

                case "Orange":
                    retBrush.Color = Colors.Orange;
                    return retBrush;

                case "Blue":
                    retBrush.Color = Colors.Blue;
                    return retBrush;

                case "Red":
                    retBrush.Color = Colors.Red;
                    return retBrush;

                case "Yellow":
                    retBrush.Color = Colors.Yellow;
                    return retBrush;

                case "Green":
                    retBrush.Color = Colors.Green;
                    return retBrush;
            }

            // Any name outside the eight listed cases yields null.
            return null;
        }

    }

    #region MappingTools

    /// <summary>
    /// Each pair of methods converts between an enum value and a fixed position: 0 to 13 for raster
    /// modes and 0 to 2 for raster corrections. The paired methods use the same order, so a listed
    /// value survives a round trip unchanged.
    /// </summary>
    public static class EnumMapUtils
    {
        public static int MapRasterEnumToIndex(_ERasterMode u_eModi)
        {
            // The default 2 is the position of RasterMode_Magenta. An enum value with no case here
            // therefore maps to 2, and it comes back as RasterMode_Magenta when mapped in reverse.
            int ret = 2;
            switch (u_eModi)
            {
                case _ERasterMode.RasterMode_2Level:
                    ret = 0;
                    break;
                case _ERasterMode.RasterMode_CrossLine:
                    ret = 1;
                    break;
                case _ERasterMode.RasterMode_Magenta:
                    ret = 2;
                    break;
                case _ERasterMode.RasterMode_Hexagon:
                    ret = 3;
                    break;
                case _ERasterMode.RasterMode_FMRandom:
                    ret = 4;
                    break;
                case _ERasterMode.RasterMode_Circle:
                    ret = 5;
                    break;
                case _ERasterMode.RasterMode_CrossSymetric:
                    ret = 6;
                    break;
                case _ERasterMode.RasterMode_UserDefined:
                    ret = 7;
                    break;
                case _ERasterMode.RasterMode_RoundChess:
                    ret = 8;
                    break;
                case _ERasterMode.RasterMode_HexagonRound:
                    ret = 9;
                    break;
                case _ERasterMode.RasterMode_EqualCircle:
                    ret = 10;
                    break;
                case _ERasterMode.RasterMode_EqualLine:
                    ret = 11;
                    break;
                case _ERasterMode.RasterMode_FMOrderedRandom:
                    ret = 12;
                    break;
                case _ERasterMode.RasterMode_FMVoidAndCluster:
                    ret = 13;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// This is the inverse of MapRasterEnumToIndex for positions 0 to 13.
        /// </summary>
        public static _ERasterMode MapIndexToRasterEnum( int u_inIndex )
        {
            // Positions outside 0 to 13, such as -1 or 14, leave this default in place, so they
            // map to RasterMode_Magenta.
            _ERasterMode ret = _ERasterMode.RasterMode_Magenta;

            switch (u_inIndex )
            {
                case 0:
                    ret = _ERasterMode.RasterMode_2Level;
                    break;
                case 1:
                    ret = _ERasterMode.RasterMode_CrossLine;
                    break;
                case 2:
                    ret = _ERasterMode.RasterMode_Magenta;
                    break;
                case 3:
                    ret = _ERasterMode.RasterMode_Hexagon;
                    break;
                case 4:
                    ret = _ERasterMode.RasterMode_FMRandom;
                    break;
                case 5:
                    ret = _ERasterMode.RasterMode_Circle;
                    break;
                case 6:
                    ret = _ERasterMode.RasterMode_CrossSymetric;
                    break;
                case 7:
                    ret = _ERasterMode.RasterMode_UserDefined;
                    break;
                case 8:
                    ret = _ERasterMode.RasterMode_RoundChess;
                    break;
                case 9:
                    ret = _ERasterMode.RasterMode_HexagonRound;
                    break;
                case 10:
                    ret = _ERasterMode.RasterMode_EqualCircle;
                    break;
                case 11:
                    ret = _ERasterMode.RasterMode_EqualLine;
                    break;
                case 12:
                    ret = _ERasterMode.RasterMode_FMOrderedRandom;
                    break;
                case 13:
                    ret = _ERasterMode.RasterMode_FMVoidAndCluster;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// The same scheme for correction modes: Y is 0, XY is 1 and Uncorrected is 2.
        /// </summary>
        public static int MapRasterCorrectionEnumToIndex(_ERasterCorr u_eModi )
        {
            // The default 2 matches RasterCorr_Uncorrected, so an unlisted enum value is treated
            // as uncorrected.
            int ret = 2;
            switch (u_eModi)
            {
                case _ERasterCorr.RasterCorr_Y:
                    ret = 0;
                    break;
                case _ERasterCorr.RasterCorr_XY:
                    ret = 1;
                    break;
                case _ERasterCorr.RasterCorr_Uncorrected:
                    ret = 2;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// This is the inverse of MapRasterCorrectionEnumToIndex for positions 0 to 2.
        /// </summary>
        public static _ERasterCorr MapIndexToRasterCorrectionEnum(int u_inIndex)
        {
            // Positions outside 0 to 2, such as -1 or 3, keep this default and map to
            // RasterCorr_Uncorrected.
            _ERasterCorr ret = _ERasterCorr.RasterCorr_Uncorrected;

            switch (u_inIndex)
            {
                case 0:
                    ret = _ERasterCorr.RasterCorr_Y;
                    break;
                case 1:
                    ret = _ERasterCorr.RasterCorr_XY;
                    break;
                case 2:
                    ret = _ERasterCorr.RasterCorr_Uncorrected;
                    break;
            }

            return ret;
        }


    }

    #endregion
}
