/*
 * Value converters for WPF bindings. The two multi-value converters take a rectangle and a camera
 * viewport. The rectangle is either a part or a logo anchored at the origin. They clip the
 * viewport to a drawable extent and return the offset, in unscaled units, from the rectangle's
 * centre to the centre of its visible span, along X or Y as XDirection selects. They return 0.0 on
 * malformed input, when the trailing flag is false, or when too little is visible. The other
 * converters pick a string from a string-array ConverterParameter, scale a depth to an int, or
 * subtract a parsed offset from a width; all are one-way.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Resources;
using System.Windows;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Expects exactly 13 values in the order listed in the comment above the constructor, with a
    /// bool in the last slot.
    /// </summary>
    public class PartNrToPosConverter : IMultiValueConverter
    {
        /// <summary>
        /// True computes the horizontal offset; false, the default set in the constructor, computes
        /// the vertical one.
        /// </summary>
        public bool XDirection { get; set; }

        // partX; partY; partWidth; partHeight; unitSize; scale; screenDx; screenDy; screenImgWidth; screenImgHeight; bareHeight; bareWidth; isMaximal
        public PartNrToPosConverter()
        {
            XDirection = false;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A wrong count or type yields 0.0 instead of throwing; the type tests are exact, so a
            // boxed int in a double slot also fails.
            if (values == null || values.Length != 13 ||
                !(values[0] is double) || !(values[1] is double) || !(values[2] is double) ||
                !(values[3] is double) || !(values[4] is double) || !(values[5] is double) ||
                !(values[6] is double) || !(values[7] is double) || !(values[8] is double) ||
                !(values[9] is double) || !(values[10] is double) || !(values[11] is double) || !(values[12] is bool))
            {
                return 0.0;
            }

            // values[12] gates the whole computation; when it is false no offset is produced.
            if (((bool)values[12]) == false)
            {
                return 0.0;
            }

            var partX = (double)values[0];
            var partY = (double)values[1];
            var partWidth = (double)values[2];
            var partHeight = (double)values[3];
            var unitSize = (double)values[4];
            var scale = (double)values[5];
            var screenDx = (double)values[6];
            var screenDy = (double)values[7];
            var screenImgWidth = (double)values[8];
            var screenImgHeight = (double)values[9];
            // Index 10 is the bare height and 11 the bare width, following the order in the
            // constructor comment.
            var bareHeight = (double)values[10];
            var bareWidth = (double)values[11];


            // ratio turns part units into screen pixels; results are divided by it again, so the
            // returned offset is in the same units as partX and partWidth.
            var ratio = unitSize * scale;
            var x = partX * ratio;
            var y = partY * ratio;
            var w = partWidth * ratio;
            var h = partHeight * ratio;
            var rect = new Rect(x,y,w,h);

            var camx = screenDx;
            var camy = screenDy;
            // The camera span is cut at the bare's far edge (bareWidth * ratio), so area beyond
            // the bare does not count as visible. If screenDx is already past that edge the span
            // is negative, and Math.Max below clamps it to 0 because the Rect constructor rejects
            // negative sizes.
            var camw = Math.Min(screenDx + screenImgWidth, bareWidth * ratio) - screenDx;
            var camh = Math.Min(screenDy + screenImgHeight, bareHeight * ratio) - screenDy;
            var camRect = new Rect(camx, camy, Math.Max(camw, 0.0), Math.Max(camh, 0.0));

            if (!rect.IsEmpty && !camRect.IsEmpty)
            {
                Rect intersection = Rect.Intersect(rect, camRect);
                if (!intersection.IsEmpty)
                {
                    // optimize for min value
                    if(XDirection)
                    {
                        // dRight is how far the part sticks out past the camera's left edge and
                        // dLeft how far past its right edge; a value is negative when that side
                        // lies inside the view.
                        var dRight = camx - x;
                        var dLeft = x + w - (camx + camw);
                        if (dRight > 0 || dLeft > 0)
                        {
                            // A part that is cut off with less than 10 part units visible gets no
                            // offset.
                            if (intersection.Width / ratio < 10)
                                return 0.0;
                        }

                        var nWidth = w;
                        if (dRight > 0 && dLeft > 0)
                        {
                            // With both sides cut off, removing twice the smaller overhang leaves
                            // a width whose excess over the visible width equals the difference of
                            // the two overhangs.
                            nWidth -= Math.Min(dRight, dLeft) * 2;
                        }

                        // This is the shift from the part centre to the centre of its visible
                        // span. Take ratio 2, a part spanning 0..100 px and a camera spanning
                        // 10..70 px: dRight is 10, dLeft is 30, nWidth is 80 and the intersection
                        // is 60, giving (80-60)/4 = 5. It is negated below to -5, matching a
                        // visible centre of 40 px against a part centre of 50 px.
                        var ret = (nWidth - intersection.Width) / (2 * ratio);
                        if (dLeft > 0 && dLeft > dRight)
                        {
                            // The result is negative when more of the part is cut off on the
                            // right, so the visible centre lies left of the part centre.
                            ret = -ret;
                        }

                        return ret;
                    }
                    else
                    {
                        // Same steps on the vertical axis: dUp is the overhang above the camera
                        // top and dDown the overhang below its bottom, with the same 10-unit
                        // minimum and sign rule.
                        var dUp = camy - y;
                        var dDown = y + h - (camy + camh);
                        if (dUp > 0 || dDown > 0)
                        {
                            if (intersection.Height / ratio < 10)
                                return 0.0;
                        }

                        var nHeight = h;
                        if (dUp > 0 && dDown > 0)
                        {
                            nHeight -= Math.Min(dDown, dUp) * 2;
                        }

                        var ret = (nHeight - intersection.Height) / (2 * ratio);
                        if (dDown > 0 && dDown > dUp)
                        {
                            ret = -ret;
                        }

                        return ret;
                    }
                }
            }
            return 0.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way converter; writing back through the binding throws.
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// Same centring offset as PartNrToPosConverter, for a logo rectangle at (0,0) with 8 inputs.
    /// Here scale alone is the pixel ratio, the visibility minimum is 2 units, and 0.0 is returned
    /// early when the clipped camera span is at least as large as the logo on the chosen axis.
    /// </summary>
    public class BGLogoToPosConverter : IMultiValueConverter
    {
        public bool XDirection { get; set; }

        // scale; screenDx; screenDy; screenImgWidth; screenImgHeight; logoHeight; logoWidth; isMaximal
        public BGLogoToPosConverter()
        {
            XDirection = false;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 8 ||
                !(values[0] is double) || !(values[1] is double) || !(values[2] is double) ||
                !(values[3] is double) || !(values[4] is double) || !(values[5] is double) ||
                !(values[6] is double) || !(values[7] is bool))
            {
                return 0.0;
            }

            if (((bool)values[7]) == false)
            {
                return 0.0;
            }


            var scale = (double)values[0];
            var screenDx = (double)values[1];
            var screenDy = (double)values[2];
            var screenImgWidth = (double)values[3];
            var screenImgHeight = (double)values[4];
            // logoWidth is read from index 6 and logoHeight from index 5, the reverse of their
            // order in the constructor comment.
            var logoWidth = (double)values[6];
            var logoHeight = (double)values[5];

            // Logo starts in left top corner of barewafer
            var starty = 0.0;
            var startx = 0.0;

            // endy holds the scaled logo width and endx the scaled logo height; they become the
            // rectangle's width and height, so the X branch uses endy and the Y branch uses endx.
            var endy = logoWidth * scale;
            var endx = logoHeight * scale;

            var bgWidth = endy;
            var bgHeight = endx;

            var logorect = new Rect(startx, starty, bgWidth, bgHeight);

            var camx = screenDx;
            var camy = screenDy;
            // The camera is clipped to the logo's own extent; negative spans are clamped to 0 as
            // in the part converter.
            var camw = Math.Min(screenDx + screenImgWidth, bgWidth) - screenDx;
            var camh = Math.Min(screenDy + screenImgHeight, bgHeight) - screenDy;
            var camRect = new Rect(camx, camy, Math.Max(camw, 0.0), Math.Max(camh, 0.0));

            if (!logorect.IsEmpty && !camRect.IsEmpty)
            {
                Rect intersection = Rect.Intersect(logorect, camRect);
                if (!intersection.IsEmpty)
                {
                    // optimize for min value
                    if (XDirection)
                    {

                        // When the clipped camera span is at least as wide as the logo, 0.0 is
                        // returned.
                        if (logorect.Width <= camRect.Width)
                        {
                            return 0.0;
                        }

                        var dRight = camx - startx;
                        var dLeft = startx + endy - (camx + camw);
                        if (dRight > 0 || dLeft > 0)
                        {
                            if (intersection.Width / scale < 2)
                                return 0.0;
                        }

                        var nWidth = endy;
                        if (dRight > 0 && dLeft > 0)
                        {
                            nWidth -= Math.Min(dRight, dLeft) * 2;
                        }

                        // The offset is divided by scale only. With scale 2, a logo spanning
                        // 0..100 px and a camera starting at 60 with its width clipped to 40:
                        // dRight is 60, dLeft is 0 and the intersection is 40, so (100-40)/4 = 15.
                        // That matches the visible centre at 80 px against the logo centre at 50
                        // px.
                        var ret = (nWidth - intersection.Width) / (2 * scale);
                        if (dLeft > 0 && dLeft > dRight)
                        {
                            ret = -ret;
                        }

                        return ret;
                    }
                    else
                    {
                        if (logorect.Height <= camRect.Height)
                        {
                            return 0.0;
                        }

                        // Vertical counterpart with the same visibility minimum, fit check and
                        // sign rule.
                        var dUp = camy - starty;
                        var dDown = starty + endx - (camy + camh);
                        if (dUp > 0 || dDown > 0)
                        {
                            if (intersection.Height / scale < 2)
                                return 0.0;
                        }

                        var nHeight = endx;
                        if (dUp > 0 && dDown > 0)
                        {
                            nHeight -= Math.Min(dDown, dUp) * 2;
                        }

                        var ret = (nHeight - intersection.Height) / (2 * scale);
                        if (dDown > 0 && dDown > dUp)
                        {
                            ret = -ret;
                        }

                        return ret;
                    }
                }
            }
            return 0.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The bound int is used as an index into the string array passed as ConverterParameter.
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class PrintingMethodToPreProcessStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null||
                parameter == null || !(parameter is string[]))
            {
                return string.Empty;
            }
            // value must be a boxed int within the array's bounds. A non-int throws
            // InvalidCastException on unboxing, and an out-of-range index throws
            // IndexOutOfRangeException.
            return ((string[])parameter)[(int)value];
        }

        public object ConvertBack(object value, Type target, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(double), typeof(int))]
    public class DepthToUndercutConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double))
                return 0.0;

            // Scales by 250 and truncates toward zero, so 0.75 becomes 187.5 and returns 187.
            // Non-double input returns the double 0.0.
            return (int)((double)value * 250);
        }

        public object ConvertBack(object value, Type target, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Chooses one of two strings from a string-array ConverterParameter: index 0 for false or 0,
    /// index 1 for true or any non-zero int. The array needs at least two entries.
    /// </summary>
    public class LineWork_UnderCutToDescriptionStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, other value types and a parameter that is not a string array all give an empty
            // string.
            if ((!(value is int) && !(value is bool))||
                !(parameter is string[]))
            {
                return string.Empty;
            }
            var parameters = parameter as string[];
            if(value is int)
            {
                if ((int)value != 0)
                {
                    return parameters[1];
                }
                else
                {
                    return parameters[0];
                }
            }
            else
            {
                if ((bool)value)
                {
                    return parameters[1];
                }
                else
                {
                    return parameters[0];
                }
            }
        }

        public object ConvertBack(object value, Type target, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(double), typeof(double))]
    public class ScreenComboItemWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null ||
                !(value is double) ||
                parameter == null ||
                !(parameter is string) ||
                double.IsNaN((double)value))
            {
                // Fallback width used when the input or the offset parameter is unusable; it is
                // returned as a double.
                return 200.0;
            }

            var width = (double)value;
            // The offset text is parsed with the binding's culture, so its decimal separator must
            // match that culture; width 300 with parameter "20" returns 280. Text that cannot be
            // parsed makes double.Parse throw FormatException.
            var offset = double.Parse(parameter as string, culture);

            return width - offset;
        }

        public object ConvertBack(object value, Type target, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
