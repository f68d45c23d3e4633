/*
 * Holds plain parameter classes that bundle values for axis moves, calibration resets, encoder
 * updates, channel alignment, stripping and focus wizard engravings, plus three one-way or two-way
 * WPF value converters. Each parameter class copies its constructor arguments into public, mutable
 * fields, and nearly all do so unchanged; the two focus wizard classes cast the part count to
 * uint, and EngraveFocusWizardParams also maps a channel of -1 to 0. The converters turn a channel
 * number into a margin, a focus wizard engraving mode into a list index and back, and a mode into
 * a resource image path.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public class MoveAxisParams
    {
        /// <summary>
        /// Stores the arguments without checks; because the fields are public, any holder of the
        /// object can change them after construction.
        /// </summary>
        public MoveAxisParams(EAxisDirection u_eDirection, EAxisSpeed u_eSpeed, double u_dbValue)
        {
            m_eAxisDirection = u_eDirection;
            m_eSpeed = u_eSpeed;
            m_dbValue = u_dbValue;
        }

        public EAxisDirection m_eAxisDirection;
        public EAxisSpeed m_eSpeed;
        public double m_dbValue;
    }

    public class MoveToCircumParams
    {
        /// <summary>
        /// Circumference comes before thickness here, the same order used by
        /// ResetCalibrationManualParams.
        /// </summary>
        public MoveToCircumParams(EAxisDirection u_eDirection, EAxisSpeed u_eSpeed, double u_dbCircumference, double u_dbThickness)
        {
            m_eAxisDirection = u_eDirection;
            m_eSpeed = u_eSpeed;
            m_dbCircumference = u_dbCircumference;
            m_dbThickness = u_dbThickness;
        }

        public EAxisDirection m_eAxisDirection;
        public EAxisSpeed m_eSpeed;
        public double m_dbCircumference;
        public double m_dbThickness;
    }

    public class ManualMoveAxisParams
    {
        public ManualMoveAxisParams(EAxisDirection u_eDirection, EAxisSpeed u_eSpeed)
        {
            m_eAxisDirection = u_eDirection;
            m_eSpeed = u_eSpeed;
        }

        public EAxisDirection m_eAxisDirection;
        public EAxisSpeed m_eSpeed;
    }

    public class ResetCalibrationManualParams
    {
        public ResetCalibrationManualParams(double u_dbCircumference, double u_dbThickness)
        {
            m_dbCircumference = u_dbCircumference;
            m_dbThickness = u_dbThickness;
        }

        public double m_dbCircumference;
        public double m_dbThickness;
    }

    public class UpdateEVRARIAParams
    {
        /// <summary>
        /// The constructor takes pulses first and offset second, while the fields are declared the
        /// other way round, so match arguments by parameter name and not by field order.
        /// </summary>
        public UpdateEVRARIAParams(uint u_uiPulses, uint u_uiEncoder0Offset)
        {
            m_uiPulses = u_uiPulses;
            m_uiEncoder0Offset = u_uiEncoder0Offset;
        }

        public uint m_uiEncoder0Offset;
        public uint m_uiPulses;
    }

    public class EngraveChannelAlignmentParams
    {
        /// <summary>
        /// All eight arguments are doubles passed by position, so swapping two of them compiles
        /// without error; keep callers in this order: circumference, speed, thickness, power,
        /// resolution X and Y, start X and Y.
        /// </summary>
        public EngraveChannelAlignmentParams(double u_dbCircumference, double u_dbSpeedMPS, double u_dbThickness, double u_dbPower, double u_dbResX, double u_dbResY, double u_dbStartX, double u_dbStartY)
        {
            m_dbCircumference = u_dbCircumference;
            m_dbSpeedMPS = u_dbSpeedMPS;
            m_dbThickness = u_dbThickness;
            m_dbPower = u_dbPower;
            m_dbResX = u_dbResX;
            m_dbResY = u_dbResY;
            m_dbStartX = u_dbStartX;
            m_dbStartY = u_dbStartY;
        }

        public double m_dbCircumference;
        public double m_dbSpeedMPS;
        public double m_dbThickness;
        public double m_dbPower;
        public double m_dbResX;
        public double m_dbResY;
        public double m_dbStartX;
        public double m_dbStartY;
    }

    public class EngraveChannelAlignmentInterlacedParams
    {
        /// <summary>
        /// Unlike EngraveChannelAlignmentParams, this takes an interlaced X resolution plus a
        /// width, step size and number of parts.
        /// </summary>
        public EngraveChannelAlignmentInterlacedParams(double u_dbCircumference, double u_dbSpeedMPS, double u_dbThickness, double u_dbPower, double u_dbInterlacedResX, double u_dbResY, double u_dbStartX, double u_dbStartY, double u_dbWidth, double u_dbStepSize, int u_inNrOfParts)
        {
            m_dbCircumference = u_dbCircumference;
            m_dbSpeedMPS = u_dbSpeedMPS;
            m_dbThickness = u_dbThickness;
            m_dbPower = u_dbPower;
            m_dbInterlacedResX = u_dbInterlacedResX;
            m_dbResY = u_dbResY;
            m_dbStartX = u_dbStartX;
            m_dbStartY = u_dbStartY;
            m_dbWidth = u_dbWidth;
            m_dbStepSize = u_dbStepSize;
            m_inNrOfParts = u_inNrOfParts;
        }

        public double m_dbCircumference;
        public double m_dbSpeedMPS;
        public double m_dbThickness;
        public double m_dbPower;
        public double m_dbInterlacedResX;
        public double m_dbResY;
        public double m_dbStartX;
        public double m_dbStartY;
        public double m_dbWidth;
        public double m_dbStepSize;
        public int m_inNrOfParts;
    }

    public class EngraveChannelAlignmentAnalogParams
    {
        /// <summary>
        /// Power comes before thickness in this constructor, the reverse of
        /// EngraveChannelAlignmentParams, although both are doubles.
        /// </summary>
        public EngraveChannelAlignmentAnalogParams(double u_dbCircumference, double u_dbSpeedMPS, double u_dbPower, double u_dbThickness, double u_dbResX, double u_dbStartX, double u_dbStartY)
        {
            m_dbCircumference = u_dbCircumference;
            m_dbSpeedMPS = u_dbSpeedMPS;
            m_dbPower = u_dbPower;
            m_dbResX = u_dbResX;
            m_dbThickness = u_dbThickness;
            m_dbStartX = u_dbStartX;
            m_dbStartY = u_dbStartY;
        }

        public double m_dbCircumference;
        public double m_dbSpeedMPS;
        public double m_dbPower;
        public double m_dbResX;
        public double m_dbThickness;
        public double m_dbStartX;
        public double m_dbStartY;
    }

    //Channel Nr to Bitmap-Margin converter
    public class ChannelNrToBitmapMarginConverter : IValueConverter
    {
        #region IValueConverter - Implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The check matches only a boxed uint, so a boxed int such as 10 also falls back to a
            // zero margin.
            if (value == null || !(value is uint))
            {
                return new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
            }

            // Converting to int lets the subtraction below go negative instead of wrapping around
            // as unsigned arithmetic would.
            int inChannelNr = (int)((uint)value);

            // Only top and right vary, growing with the channel number relative to 8: channel 10
            // gives top 40 and right 44, channel 8 gives no margin, and channel 5 gives top -60
            // and right -66.
            return new System.Windows.Thickness(0.0, (inChannelNr - 8) * 20, (inChannelNr - 8) * 22, 0.0);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter; writing back from the target throws.
            throw new NotSupportedException();
        }
        #endregion
    }

    public class EngraveStrippingParams
    {
        /// <summary>
        /// There is no thickness or start Y here, but there is a focus value and a width.
        /// </summary>
        public EngraveStrippingParams(double u_dbCircumference, double u_dbSpeedMPS, double u_dbPower, double u_dbResX, double u_dbStartX, double u_dbFocus, double u_dbWidth)
        {
            m_dbCircumference = u_dbCircumference;
            m_dbSpeedMPS = u_dbSpeedMPS;
            m_dbPower = u_dbPower;
            m_dbResX = u_dbResX;
            m_dbStartX = u_dbStartX;
            m_dbFocus = u_dbFocus;
            m_dbWidth = u_dbWidth;
        }

        public double m_dbCircumference;
        public double m_dbSpeedMPS;
        public double m_dbPower;
        public double m_dbResX;
        public double m_dbStartX;
        public double m_dbFocus;
        public double m_dbWidth;
    }

    public class EngraveFocusWizardParams
    {
        public EngraveFocusWizardParams(double u_dbCircumference, double u_dbThickness, double u_dbSpeedMPS, double u_dbPower, double u_dbResX, double u_dbResY, double u_dbStartX, double u_dbStartY, double u_dbStepSize, int u_inNrOfPartsToEngrave, CAMInterOpLib._EFocusWizardEngravingMode u_eFocusWizardEngravingMode, int u_inChannelNr, bool u_boUseCircumferenceAsHeight)
        {
            m_dbCircumference = u_dbCircumference;
            m_dbThickness = u_dbThickness;
            m_dbSpeedMPS = u_dbSpeedMPS;
            m_dbPower = u_dbPower;
            m_dbResX = u_dbResX;
            m_dbResY = u_dbResY;
            m_dbStartX = u_dbStartX;
            m_dbStartY = u_dbStartY;
            m_dbStepSize = u_dbStepSize;
            // In the default unchecked context a negative count wraps on this cast, so -1 becomes
            // 4294967295.
            m_uiNrOfPartsToEngrave = (uint)u_inNrOfPartsToEngrave;
            m_eFocusWizardEngravingMode = u_eFocusWizardEngravingMode;
            // -1 is mapped to channel 0; any other negative value wraps as an unsigned number
            // instead.
            m_uiChannelNr = u_inChannelNr == -1 ? 0 : (uint)u_inChannelNr;
            m_boUseCircumferenceAsHeight = u_boUseCircumferenceAsHeight;
        }

        public double m_dbCircumference;
        public double m_dbThickness;
        public double m_dbSpeedMPS;
        public double m_dbPower;
        public double m_dbResX;
        public double m_dbResY;
        public double m_dbStartX;
        public double m_dbStartY;
        public double m_dbStepSize;
        public uint m_uiNrOfPartsToEngrave;
        public CAMInterOpLib._EFocusWizardEngravingMode m_eFocusWizardEngravingMode;
        public uint m_uiChannelNr;
        public bool m_boUseCircumferenceAsHeight;
    }

    public class EngraveFocusWizardDigitalParams
    {
        public EngraveFocusWizardDigitalParams(double u_dbCircumference, double u_dbSpeedMPS, double u_dbPower, double u_dbResX, double u_dbResY, double u_dbStartX, double u_dbStartY, int u_inNrOfPartsToEngrave, double u_dbFirstFocusDiff, double u_dbStepSize)
        {
            m_dbCircumference = u_dbCircumference;
            m_dbSpeedMPS = u_dbSpeedMPS;
            m_dbPower = u_dbPower;
            m_dbResX = u_dbResX;
            m_dbResY = u_dbResY;
            m_dbStartX = u_dbStartX;
            m_dbStartY = u_dbStartY;
            // The same unsigned cast as in EngraveFocusWizardParams applies, with no special case
            // for negative counts.
            m_uiNrOfPartsToEngrave = (uint)u_inNrOfPartsToEngrave;
            m_dbFirstFocusDiff = u_dbFirstFocusDiff;
            m_dbStepSize = u_dbStepSize;
        }

        public double m_dbCircumference;
        public double m_dbSpeedMPS;
        public double m_dbPower;
        public double m_dbResX;
        public double m_dbResY;
        public double m_dbStartX;
        public double m_dbStartY;
        public double m_dbFirstFocusDiff;
        public double m_dbStepSize;
        public uint m_uiNrOfPartsToEngrave;
    }

    public class FocusWizardEngravingModeToIntConverter : IValueConverter
    {
        #region IValueConverter - Implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns -1 for null, for a value of another type, and, through the default branch,
            // for an enum value without a case.
            if (value == null || !(value is CAMInterOpLib._EFocusWizardEngravingMode))
            {
                return -1;
            }

            // Each mode maps to a fixed index from 0 to 4, and ConvertBack undoes the same
            // mapping.
            switch ((CAMInterOpLib._EFocusWizardEngravingMode)value)
            {
                case CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Digital_Rings_Crosses:
                    return 0;
                case CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Digital_VLines:
                    return 1;
                case CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_Rings_Crosses_PowerStripes:
                    return 2;
                case CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_PowerStripes:
                    return 3;
                case CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_CurrentJob:
                    return 4;
                default:
                    return -1;
            }
        }

        public object ConvertBack(Object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Null, a non-int value and any index outside 0 to 4 all fall back to
            // Digital_Rings_Crosses, so a -1 produced by Convert comes back as that mode rather
            // than the original value.
            if (value == null || !(value is int))
            {
                return CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Digital_Rings_Crosses;
            }

            switch ((int)value)
            {
                case 0:
                    return CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Digital_Rings_Crosses;
                case 1:
                    return CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Digital_VLines;
                case 2:
                    return CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_Rings_Crosses_PowerStripes;
                case 3:
                    return CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_PowerStripes;
                case 4:
                    return CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_CurrentJob;
                default:
                    return CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Digital_Rings_Crosses;
            }
        }
        #endregion
    }

    public class FocusWizardEngravingModeToBitmapConverter : IValueConverter
    {
        #region IValueConverter - Implementation

        /// <summary>
        /// Returns the path as a string rather than an image object, leaving the conversion to an
        /// image to the binding target.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Every branch of the switch below assigns this, so the null start value is never
            // returned.
            String stImageFileLocation = null;

            if (value == null || !(value is CAMInterOpLib._EFocusWizardEngravingMode))
            {
                // Null or another type selects the image without the DarkTheme prefix, the same
                // one the default branch uses.
                return @"/OutputWPF;component/Resources/FocusCalibrationDigital.png";
            }

            switch ((CAMInterOpLib._EFocusWizardEngravingMode)value)
            {
                case CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Digital_Rings_Crosses:
                    stImageFileLocation = @"/OutputWPF;component/Resources/DarkTheme_FocusCalibrationDigital.png";
                    break;
                case CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Digital_VLines:
                    stImageFileLocation = @"/OutputWPF;component/Resources/DarkTheme_FocusCalibrationDigitalVLines.png";
                    break;
                case CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_Rings_Crosses_PowerStripes:
                    stImageFileLocation = @"/OutputWPF;component/Resources/DarkTheme_FocusCalibrationAnalogWithRings.png";
                    break;
                case CAMInterOpLib._EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_PowerStripes:
                    stImageFileLocation = @"/OutputWPF;component/Resources/DarkTheme_FocusCalibrationAnalogOnlyStripes.png";
                    break;
                // FocusWizardEngravingMode_CurrentJob has no case of its own, so it lands here and
                // gets that same digital image.
                default:
                    stImageFileLocation = @"/OutputWPF;component/Resources/FocusCalibrationDigital.png";
                    break;
            }

            return (stImageFileLocation);
        }

        public object ConvertBack(Object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Only image display is supported; a path cannot be turned back into a mode.
            throw new NotSupportedException();
        }
        #endregion
    }
}
