/*
 * Picks a chart palette from the statistic type. The ConverterParameter must be an array of
 * ResourceDictionaryCollection: entry 0 is returned for JobStatus, and entry 1 for every other
 * type, so the array needs two entries. If the value is not that enum or the parameter is not such
 * an array, DependencyProperty.UnsetValue tells the binding to use its fallback. ConvertBack
 * throws, so only one-way bindings work.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using De.TorstenMandelkow.MetroChart;
using GALDEVIO.JobReportWPF.JobReportsDefines;

namespace GALDEVIO.JobReportWPF.Statistic
{
    ///////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Class declaration for CriteriaModeToPaletteConverter
    /// </summary>
    ///////////////////////////////////////////////////////////////////////////////////////////////
    public class CriteriaModeToPaletteConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is EJobStaticicType) || (!(parameter is ResourceDictionaryCollection[])))
            {
                return DependencyProperty.UnsetValue;
            }

            ResourceDictionaryCollection[] Parameters = (ResourceDictionaryCollection[])parameter;

            if ((EJobStaticicType)value == EJobStaticicType.JobStatus)
            {
                return Parameters[0];
            }

            return Parameters[1];
        }
        
        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
