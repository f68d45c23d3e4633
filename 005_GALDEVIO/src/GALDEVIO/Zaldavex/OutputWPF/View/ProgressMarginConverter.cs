/*
 * Turns nine multi-binding inputs into a left-only Thickness that shifts a progress ellipse past
 * the content laid out before it. The inputs are an indeterminate flag, a collection of
 * LaserPowerDisplay items and seven Visibility values. Convert starts from a fixed base and adds
 * ellipse widths per collection item when indeterminate. It then adds a label width for each
 * non-collapsed label, plus fixed gaps before the sequence label and before the z group. Missing
 * or mistyped input yields a zero Thickness, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Converter that calculates Progress ellipse margin based on:
    /// - IsIndeterminate state
    /// - LaserPowerDisplays collection (for indeterminate mode)
    /// - Label visibility states
    /// Each ellipse = 30px width, each label = 36px width
    /// </summary>
    public class ProgressMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must supply at least nine values in the order read below; any extra
            // values are ignored.
            if (values == null || values.Length < 9)
            {
                return new Thickness(0, 0, 0, 0);
            }

            // Check if all required values are valid
            if (!(values[0] is bool) || 
                !(values[1] is System.Collections.ObjectModel.ObservableCollection<LaserPowerDisplay>) ||
                !(values[2] is System.Windows.Visibility) ||
                !(values[3] is System.Windows.Visibility) ||
                !(values[4] is System.Windows.Visibility) ||
                !(values[5] is System.Windows.Visibility) ||
                !(values[6] is System.Windows.Visibility) ||
                !(values[7] is System.Windows.Visibility) ||
                !(values[8] is System.Windows.Visibility))
            {
                return new Thickness(0, 0, 0, 0);
            }

            bool isIndeterminate = (bool)values[0];
            var laserPowerDisplays = values[1] as System.Collections.ObjectModel.ObservableCollection<LaserPowerDisplay>;
            var intensityVisibility = (System.Windows.Visibility)values[2];
            var irisVisibility = (System.Windows.Visibility)values[3];
            var pulsesVisibility = (System.Windows.Visibility)values[4];
            var sequenceNumberVisibility = (System.Windows.Visibility)values[5];
            var zProgressVisibility = (System.Windows.Visibility)values[6];
            var zPreHopVelocityVisibility = (System.Windows.Visibility)values[7];
            var zPreHopLengthVisibility = (System.Windows.Visibility)values[8];

            // Base offset added in every valid case, so a valid result is never below 5.
            double totalMargin = 5.0;
            double ellipseWidth = 30.0;
            double labelWidth = ellipseWidth + 6.0;

            // Calculate margin for indeterminate mode (ellipses and euro content)
            if (isIndeterminate)
            {
                // These fixed extras are added only in indeterminate mode, before the per-item
                // widths.
                totalMargin += 2.0;
                totalMargin += 6.0;

                // Only the collection's item count matters, since each item adds one ellipse
                // width; two items add 60. In determinate mode the collection is ignored.
                foreach (var laserPowerDisplay in laserPowerDisplays)
                {
                    totalMargin += ellipseWidth;
                }
            }

            // Hidden elements still reserve layout space in WPF, so only Collapsed is skipped.
            // Worked case: indeterminate with two items, intensity and pulses visible and the rest
            // collapsed gives 5 + 2 + 6 + 60 + 36 + 36 = 145.
            if (intensityVisibility != System.Windows.Visibility.Collapsed)
            {
                totalMargin += labelWidth;
            }
            if (irisVisibility != System.Windows.Visibility.Collapsed)
            {
                totalMargin += labelWidth;
            }
            if (pulsesVisibility != System.Windows.Visibility.Collapsed)
            {
                totalMargin += labelWidth;
            }
            if (sequenceNumberVisibility != System.Windows.Visibility.Collapsed)
            {
                // The sequence label adds its own 5 gap on top of its width.
                totalMargin += 5.0;
                totalMargin += labelWidth;
            }

            // Additional info labels (z progress, pre-hop velocity, pre-hop length)
            if (zProgressVisibility != System.Windows.Visibility.Collapsed ||
                zPreHopVelocityVisibility != System.Windows.Visibility.Collapsed ||
                zPreHopLengthVisibility != System.Windows.Visibility.Collapsed)
            {
                totalMargin += 5.0; // Spacing from main content

                if (zProgressVisibility != System.Windows.Visibility.Collapsed)
                {
                    totalMargin += labelWidth;
                }
                if (zPreHopVelocityVisibility != System.Windows.Visibility.Collapsed)
                {
                    totalMargin += labelWidth;
                }
                if (zPreHopLengthVisibility != System.Windows.Visibility.Collapsed)
                {
                    totalMargin += labelWidth;
                }
            }

            // Only the left side is set, moving the element right by the summed width.
            return new Thickness(totalMargin, 0, 0, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Supports one-way bindings only; a two-way binding would throw here when writing
            // back.
            throw new NotSupportedException();
        }
    }
}
