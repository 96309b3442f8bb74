using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.UI.Exports;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// The clips of one timeline row: of the tab's timeline clips (the first value), those of the row's data source
    /// (the second value, its ID), as the tab matches a clip to its row. The view follows the tab's list as clips are
    /// added and removed.
    /// </summary>
    public class TimelineRowClipsConverter : ConverterBase, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var clips = values?.Length > 1 ? values[0] as IList : null;
            var dataSourceId = values?.Length > 1 ? values[1] as string : null;
            if (clips == null || dataSourceId == null)
            {
                return null;
            }

            return new ListCollectionView(clips) { Filter = c => string.Equals((c as TrimmedClipModel)?.DataSourceID, dataSourceId) };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
