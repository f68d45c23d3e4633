/*
 * Evaluates a small boolean expression for a WPF multi-binding. Convert fills the bound values
 * into the ConverterParameter with string.Format and hands the text to GetBracketTerm. At each
 * level, GetBracketTerm evaluates the top-level bracket groups recursively and strips them out. It
 * then combines their results with the TRUE/FALSE words left at that level. A null result becomes
 * DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.BasicCLRLib {
    /// <summary>
    /// This converter converts a list of boolean values into one bool value whether it could be true or false overall.
    /// Each boolean value is put into AND, OR and/or TRUE/FALSE relationship which is specified as parameter.
    /// The parameter contains the relationship (in brackets) of a value a the logical AND and logical OR operators.
    /// e.g. 1: {0} AND ({1} OR ({2} AND {3}) OR {4})
    /// e.g. 2: {0} AND {1}
    /// e.g. 3: {0} OR {1}
    /// </summary>
    [ValueConversion(typeof(Boolean), typeof(Boolean))]
    public class MultiBoolToBool_UserDefined_Converter:IMultiValueConverter {
        /// <summary>
        /// Returns null when the text holds no bracket group and no TRUE/FALSE word. Words match
        /// case-insensitively, and every other word, the operators included, is ignored.
        /// </summary>
        protected bool? GetBracketTerm(string u_strCommandLine) {
            int localIndexOfCommand = 0;
            int localIndexOfBrackets = 0;
            bool localIsInBracket = false;

            bool?[] localTokenBrackets = null;
            bool localAndContained = false;
            int localStartBracket = -1;
            int localEndBracket = -1;
            bool localBracketFound = false;
            // The first pass only counts top-level groups, one each time a closing bracket brings
            // the depth back to zero, to size the result array; "(A) AND (B OR (C))" has two.
            foreach (var singlechar in u_strCommandLine) {
                if (singlechar == '(') {
                    if (localIsInBracket == false)
                        localIsInBracket = true;
                    localIndexOfBrackets = localIndexOfBrackets + 1;
                }
                else if (singlechar == ')') {
                    localIndexOfBrackets = localIndexOfBrackets - 1;
                    if ((localIsInBracket == true) && (localIndexOfBrackets == 0)) {
                        localIsInBracket = false;
                        localIndexOfCommand = localIndexOfCommand + 1;
                    }
                }
            }

            localTokenBrackets = new bool?[localIndexOfCommand];
            localStartBracket = -1;
            localEndBracket = -1;
            localBracketFound = false;

            string strWork = u_strCommandLine;
            localIndexOfCommand = 0;
            for (int i = 0; i < strWork.Length; i++) {
                if (strWork[i] == '(') {
                    if (localIsInBracket == false) {
                        localIsInBracket = true;
                        localStartBracket = i;
                    }
                    localIndexOfBrackets = localIndexOfBrackets + 1;
                }
                else if (strWork[i] == ')') {
                    localIndexOfBrackets = localIndexOfBrackets - 1;
                    if ((localIsInBracket == true) && (localIndexOfBrackets == 0)) {
                        localIsInBracket = false;
                        localEndBracket = i;
                        localBracketFound = true;
                    }
                }
                if (localBracketFound == true) {
                    // The inner text, without its outer brackets, is evaluated recursively; then
                    // the whole group, brackets included, is cut out of strWork.
                    string strBracketTerm = strWork.Substring(localStartBracket + 1, localEndBracket - localStartBracket - 1);
                    localTokenBrackets[localIndexOfCommand] = GetBracketTerm(strBracketTerm);
                    strWork = strWork.Remove(localStartBracket, localEndBracket - localStartBracket + 1);
                    localIndexOfCommand = localIndexOfCommand + 1;
                    localBracketFound = false;
                    localStartBracket = -1;
                    localEndBracket = -1;
                    // Setting i to -1 restarts the scan at index 0 of the shortened string, which
                    // keeps results in left-to-right order.
                    i = -1;
                }
            }

            // A substring search picks the operator for the whole level: if AND appears anywhere,
            // all operands here are ANDed, otherwise ORed, so "A OR B AND C" ANDs all three.
            localAndContained = (strWork.IndexOf("AND") != -1);

            string[] localWords = strWork.Split(' ');
            bool? localLoopBoolVal = null;
            foreach (bool? localBracketTerm in localTokenBrackets) {
                if (localLoopBoolVal != null) {
                    // The accumulator is non-null here, so the null test drops out. Under AND,
                    // true takes the bracket result and false stays false. Under OR, in the else
                    // branch, true stays true and false takes the bracket result.
                    if (localAndContained == true)
                        localLoopBoolVal = (localLoopBoolVal == true) || ((localBracketTerm != true) && (localLoopBoolVal == null)) ? localBracketTerm : localLoopBoolVal;
                    else
                        localLoopBoolVal = (localLoopBoolVal == true) || ((localBracketTerm != true) && (localLoopBoolVal == null)) ? localLoopBoolVal : localBracketTerm;
                }
                else
                    localLoopBoolVal = localBracketTerm;
            }

            // For "True AND (False OR True)", the group gives true through OR and leaves "True AND
            // "; that True keeps the result true under AND.
            foreach (string singleWord in localWords) {
                switch (singleWord.ToUpper()) {
                    // Under AND, a TRUE word leaves the accumulator unchanged; under OR, it forces
                    // true.
                    case "TRUE":
                        if (localLoopBoolVal != null)
                            localLoopBoolVal = localAndContained == true ? localLoopBoolVal : true;
                        else
                            localLoopBoolVal = true;
                        break;
                    // Under AND, a FALSE word forces false; under OR, it leaves the accumulator
                    // unchanged.
                    case "FALSE":
                        if (localLoopBoolVal != null)
                            localLoopBoolVal = localAndContained == true ? false : localLoopBoolVal;
                        else
                            localLoopBoolVal = false;
                        break;
                }
            }
            return localLoopBoolVal;
        }
        public virtual object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (values == null || parameter == null || !(parameter is string)) {
                return DependencyProperty.UnsetValue;
            }
            // Each placeholder {0}, {1} and so on becomes the string form of its bound value, so a
            // bool becomes True or False; an index beyond the value count makes string.Format
            // throw FormatException.
            string strWork = string.Format((string)parameter, values);
            bool? LoopBoolVal = GetBracketTerm(strWork);
            if (LoopBoolVal == null) {
                return DependencyProperty.UnsetValue;
            }
            return LoopBoolVal.Value;
        }
        public virtual object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
