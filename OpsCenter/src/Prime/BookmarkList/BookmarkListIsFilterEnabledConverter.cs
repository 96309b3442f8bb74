/*
 * Tells a multi-binding whether any bookmark-list filter is active. It returns true at the first
 * value found set: a non-empty search string, a valid date range, a positive count or a non-null
 * flag.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Prime.BookmarkList
{
    public class BookmarkListIsFilterEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values are read by position, so the binding order must match. For example, an empty
            // string, a null range, 0 and null fail every check and give false.
            var i = 0;
            //values: Templates.SearchString,Templates.DateTimeRange,Templates.HasBookmarks,IsBookmarks
            var stringOkPeriod = values.ExtractValue<String>(i++);
            if (StringExtensions.HasValue(stringOkPeriod))
            {
                return true;
            }
            var dateTimeRange = values.ExtractValue<DateTimeRangeNullable>(i++);
            if (dateTimeRange != null && dateTimeRange.IsValid)
            {
                return true;
            }
            var hasBookmarks = values.ExtractValue<int>(i++);
            if (hasBookmarks > 0)
            {
                return true;
            }
            var isBookmarks = values.ExtractValue<Boolean?>(i++);
            if (isBookmarks.HasValue)
            {
                return true;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The converter is one-way; the filter state cannot be pushed back into the four
            // sources.
            throw new NotSupportedException();
        }
    }
}
