/*
 * Multi-binding converter that reports whether any source list filter is active, reading the bound
 * values by position and returning true at the first one that counts as set. The bindings must
 * come in this order: a string, an int, a SystemFilterModel, then six ints; reordering them
 * changes which test applies to which value.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Util;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class SourceListIsFilterEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int index = 0;
            if (values.ExtractValue<string>(index++).HasValue())
                return true;
            if (values.ExtractValue<int>(index++, 0) > 0)
                return true;
            SystemFilterModel otherFilter = values.ExtractValue<SystemFilterModel>(index++);
            if (otherFilter != null && otherFilter.Id != "0")
                return true;
            // Example: the values "", 0, a filter with Id "0", 0, 0, 3 return true at index 5.
            if (values.ExtractValue<int>(index++, 0) > 0)
                return true;
            if (values.ExtractValue<int>(index++, 0) > 0)
                return true;
            if (values.ExtractValue<int>(index++, 0) > 0)
                return true;
            if (values.ExtractValue<int>(index++, 0) > 0)
                return true;
            if (values.ExtractValue<int>(index++, 0) > 0)
                return true;
            if (values.ExtractValue<int>(index++, 0) > 0)
                return true;

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
