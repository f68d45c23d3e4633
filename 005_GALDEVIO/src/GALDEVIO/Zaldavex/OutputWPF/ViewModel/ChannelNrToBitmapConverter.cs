/*
 * Maps a bound uint pattern number to the pack URI of a bitmap resource for WPF image bindings.
 * Only the four-channel pattern value selects the four-channel picture; any other value falls back
 * to the default picture. Converting back is not supported.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    using System;
    using System.Windows.Data;

    /// <summary>
    /// Converts a channel test pattern number into the resource path of its bitmap.
    /// </summary>
    public class ChannelNrToBitmapConverter : System.Windows.Data.IValueConverter
    {
        #region public Methods

        public object Convert(object value, 
                                Type targetType, 
                                object parameter,
                                System.Globalization.CultureInfo culture)
        {
            String strTestPatternFile = null;

            // A null or non-uint value, such as a boxed int 4, is not unboxed here because casting
            // it to uint would throw; it gets the default picture instead.
            if ((value == null) || (!(value is uint)))
            {
                strTestPatternFile = "/OutputWPF;component/Resources/ChannelTestPatternLEX.png";
                return strTestPatternFile;
            }

            uint uiValue = (uint) value;

            if (uiValue == (uint)CCameraDisplayVM._EGUILEXOrChannelTestPattern.TEST_PATTERN_CHANNELS4)
            {
                strTestPatternFile = "/OutputWPF;component/Resources/ChannelTestPatternLEX4Channels.png";
            }
            else
            {
                strTestPatternFile = "/OutputWPF;component/Resources/ChannelTestPatternLEX.png";
            }

            return strTestPatternFile;
        }

        public object ConvertBack(object value,
                                  Type targetTypes,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // This converter is one-way only, so bindings that use it must not be TwoWay.
            throw new NotSupportedException();
        }
        #endregion
    }
}
