/*
 * Builds a message from either a single-item or a multiple-item format string, chosen by a
 * selected-item count. The format arguments are the trailing string values of the multi-binding. A
 * count of zero or less, fewer than three values, non-string format values or any exception
 * produce Binding.DoNothing. Exceptions are also logged at debug level.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    internal class SingleOrMultipleItemsMessageConverter : ConverterBase, IMultiValueConverter
    {
        /// <summary>
        /// Positions in the values array. Positions 3 and above hold the format arguments.
        /// </summary>
        private static readonly int SELECTED_ITEMS_INDEX = 0;
        private static readonly int SINGLE_ITEM_FORMAT_STRING_INDEX = 1;
        private static readonly int MULTIPLE_ITEM_FORMAT_STRING_INDEX = 2;
        
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // values(1) - int for number of selected items
                // values(2) - Format string for single selected item
                // values(3) - Format string for multiple selected items
                // values(4 - N) - parameter string values to use with format function.

                if (!Validate(values, 3))
                {
                    return Binding.DoNothing;
                }

                // Both format strings must be strings even though only one is used, so that the
                // string filtering below lines up.
                if (!(values[SINGLE_ITEM_FORMAT_STRING_INDEX] is string singleItemMessage) ||
                    !(values[MULTIPLE_ITEM_FORMAT_STRING_INDEX] is string multipleItemMessage))
                {
                    return Binding.DoNothing;
                }

                // The count goes through Convert.ToInt32, so a numeric value of any type or a
                // numeric string works. Anything else throws and is logged.
                int numberOfSelectedItems = System.Convert.ToInt32(values[SELECTED_ITEMS_INDEX]);

                if (numberOfSelectedItems > 0)
                {
                    string controlFormatString = ((numberOfSelectedItems == 1)
                        ? values[SINGLE_ITEM_FORMAT_STRING_INDEX]
                        : values[MULTIPLE_ITEM_FORMAT_STRING_INDEX]) as string;

                    // OfType<string> keeps only the string values. If the count is not a string,
                    // the two format strings land at positions 0 and 1, and the remaining strings
                    // are the arguments.
                    string[] allValuesAsStringArray = values.OfType<string>().ToArray();
                    int totalValues = allValuesAsStringArray.Count();
                    // Example: values {3, "One {0}", "{0} of {1}", "a", "b"} give the strings
                    // ["One {0}", "{0} of {1}", "a", "b"]. Skipping two leaves ["a", "b"], and the
                    // result is "a of b".
                    string[] filteredStringArray = new ArraySegment<string>(allValuesAsStringArray, 2, totalValues - 2).ToArray();
                    object[] args = filteredStringArray;

                    return string.Format(controlFormatString, args);
                }
            }
            catch (Exception ex)
            {
                // A format string referring to more arguments than were supplied throws
                // FormatException here, and the binding is left unchanged.
                Log.DebugException(ex);
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
