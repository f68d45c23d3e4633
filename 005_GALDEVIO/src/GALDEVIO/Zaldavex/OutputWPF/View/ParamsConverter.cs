using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Builds the parameter object of a view model command (MoveAxisParams, MeasurePrintformParams,
    /// ...) from the values of a MultiBinding: ConverterParameter is the type, the values are its
    /// constructor's arguments in their order (numbers and enums are converted to the argument types).
    /// </summary>
    public class ParamsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Type type = parameter as Type;
            if (type == null || values == null)
                return null;
            ConstructorInfo ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == values.Length);
            if (ctor == null)
                return null;
            ParameterInfo[] aParams = ctor.GetParameters();
            object[] aoArgs = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                Type argType = aParams[i].ParameterType;
                object value = values[i];
                if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
                    return null;
                if (argType.IsInstanceOfType(value))
                    aoArgs[i] = value;
                else if (argType.IsEnum)
                    aoArgs[i] = Enum.ToObject(argType, System.Convert.ToInt32(value, culture));
                else
                    aoArgs[i] = System.Convert.ChangeType(value, argType, culture);
            }
            return ctor.Invoke(aoArgs);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A "fast" check box as the axis speed of a move parameter: checked is Fast, else Slow.</summary>
    public class BoolToAxisSpeedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool && (bool)value) ? ViewModel.EAxisSpeed.Fast : ViewModel.EAxisSpeed.Slow;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
