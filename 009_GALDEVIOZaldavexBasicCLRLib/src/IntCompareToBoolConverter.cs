/*
 * Maps a bound int to one of four configurable bool results. The result depends on whether the
 * value equals, is below or is above a per-instance comparand, or is not an int at all. The
 * results are plain properties, and each defaults to false until it is set.
 */
using System;
using System.Windows;
using System.Windows.Data;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.BasicCLRLib {
    [ValueConversion(typeof(int), typeof(bool))]
    public class IntCompareToBoolConverter:IValueConverter {
        public IntCompareToBoolConverter() {
            this.inComperand = 0;
        }
        public IntCompareToBoolConverter(int u_inComperand) {
            this.inComperand = u_inComperand;
        }
        #region Properties
        /// <summary>
        /// The comparand comes only from the constructor or this property; the ConverterParameter
        /// is never consulted.
        /// </summary>
        public int inComperand { get; set; }
        public bool boSmallerResult { get; set; }
        public bool boLargerResult { get; set; }
        public bool boEqualResult { get; set; }
        public bool boErrorResult { get; set; }
        #endregion
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value == null) {
                return boErrorResult;
            }
            else if (!(value is int)) {
                return boErrorResult;
            }
            int innum = (int)value;
            // Equality is tested first; with comparand 5, the value 5 gives boEqualResult, 3 gives
            // boSmallerResult and 8 gives boLargerResult.
            if (innum == inComperand) {
                return boEqualResult;
            }
            if (innum < inComperand) {
                return boSmallerResult;
            }
            return boLargerResult;
        }
        public object ConvertBack(object value, Type target, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
