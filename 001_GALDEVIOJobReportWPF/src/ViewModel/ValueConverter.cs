using System;
using System.Windows.Data;
using System.Windows.Media;
using ArionInterOpTypesLib;

namespace GALDEVIO.JobReportWPF.ViewModel
{
   
    /// <summary>
    /// Converts the JobReportStatus into an color,
    /// because every JobReportStatus has its own color
    /// </summary>
    [ValueConversion(typeof(JobReportsDefines.EJobReportStatus),
        typeof(Brush))]
    public class JobStatusToBrush : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Check if parameter and value is not null and correct
            if (value == null ||
                parameter == null ||
                !(parameter is Brush[])
                )
            {
                // Opaque black is returned when the status or the brush array is missing.
                return new SolidColorBrush(Color.FromArgb(255, 0x00, 0x00, 0x00));
            }

            // The array needs one brush per status value below Started, indexed by the numeric
            // value, plus a last one for Started. A value beyond the array throws
            // IndexOutOfRangeException. Example: with four brushes, status value 2 uses brushes[2]
            // and Started uses brushes[3].
            Brush[] brushes = (Brush[])parameter;
            Brush convertedBrush;

            if ((JobReportsDefines.EJobReportStatus)value == JobReportsDefines.EJobReportStatus.Started)
            {
                // last brush for started status
                convertedBrush = brushes[brushes.Length - 1];
            }
            else
            {
                // brush at the status index for all other
                convertedBrush = brushes[(int)value];
            }
            return convertedBrush;
        }

        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converter for the JobReports ComboBoxes.
    /// The value describes the int order of the objects in the list of possible entries
    /// </summary>
    [ValueConversion(typeof(_EAccessLevel), typeof(string))]
    public class AccessLevelToStringConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Check if parameter and value is not null and correct
            if (value == null ||
                parameter == null ||
                !(parameter is string[])
                )
            {
                return String.Empty;
            }

            string[] convertStrings = (string[])parameter;
            // The array is indexed by the numeric access level, so it must hold an entry for every
            // level in enum order; a shorter array throws.
            string convertedValue = convertStrings[(int)(_EAccessLevel)value];

            return convertedValue;
        }

        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Formats the string parameter, which contains indexed placeholders e.g. {0},
    /// with up to five bound values
    /// </summary>
    public class MultiStringToObjectConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object  Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Check if parameter and value is not null and correct
            if (values == null ||
                parameter == null ||
                !(parameter is string)
                )
            {
                // This returns a bare object, not a string, when the values or the format are
                // missing.
                return new object();
            }
            int nrofValues = values.Length;
            string convertValue;
            // Example: "{0} of {1}" with values 3 and 10 gives "3 of 10". A placeholder without a
            // matching value throws FormatException. More than five values return the format text
            // unformatted.
            switch (nrofValues)
            {
                case 0:
                    {
                        convertValue =(string) parameter;
                    }break;
                case 1:
                    {
                        convertValue = string.Format((string)parameter, values[0]);
                    }break;
                case 2:
                    {
                        convertValue = string.Format((string)parameter, values[0], values[1]);
                    }break;
                case 3:
                    {
                        convertValue = string.Format((string)parameter, values[0], values[1], values[2]);
                    }break;
                case 4:
                    {
                        convertValue = string.Format((string)parameter, values[0], values[1], values[2],values[3]);
                    }break;
                case 5:
                    {
                        convertValue = string.Format((string)parameter, values[0], values[1], values[2], values[3], values[4]);
                    }break;

                default:
                    {
                        convertValue = (string)parameter;
                    }break;
                    
            }

            return convertValue;


        
        }

        public object[] ConvertBack(object value, Type[] targets, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
    /// <summary>
    /// Converter for the JobReports Page Statistic Charts
    /// </summary>
    public class IndexToChartListConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Check if parameter and value is not null and correct
            if (value == null ||
                parameter == null ||
                !(parameter is int)
                )
            {
                return null;
            }

            int index = (int)parameter;
            // Error Case return null
            if (((System.Collections.ObjectModel.ObservableCollection<System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<string, int>>>)value).Count <= index)
            {
                return null;
            }
            // I get only the ObservableCollection<KeyValuePair<string, int>> part
            return ((System.Collections.ObjectModel.ObservableCollection<System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<string, int>>>)value)[index];
        }

        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
    /// <summary>
    /// Converter for the JobReports Page Statistic Charts
    /// </summary>
    public class ChartListVisibilityConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// This uses the same Count test as IndexToChartListConverter. With the same non-negative
        /// parameter, a chart is visible exactly when that converter yields a series.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Check if parameter and value is not null and correct
            if (value == null ||
                parameter == null ||
                !(parameter is int)
                )
            {
                return  System.Windows.Visibility.Collapsed;
            }

            int index = (int)parameter;
            if (((System.Collections.ObjectModel.ObservableCollection<System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<string, int>>>)value).Count <= index)
            {
                return System.Windows.Visibility.Collapsed;
            }

            return System.Windows.Visibility.Visible;
        }

        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
