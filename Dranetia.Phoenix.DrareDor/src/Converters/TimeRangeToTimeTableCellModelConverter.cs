/*
 * Expands each time range into selected 15-minute timetable cells, each keyed by day name and
 * starting minute. ConvertBack turns a cell collection back into time ranges through a list
 * extension.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Components.TimeTableControl;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class TimeRangeToTimeTableCellModelConverter : IValueConverter
    {
        private const int DEFAULT_TIME_UNIT_MINUTES = 15;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            var timeRangeList = value as System.Collections.Generic.List<TimeRange>;
            var result = new ObservableCollection<TimeTableCellModel>();

            foreach (var range in timeRangeList)
            {
                // For example, 08:00 to 09:00 gives (540 - 480) / 15 = 4 cells, at minutes 480,
                // 495, 510 and 525. A partial final unit still gets a cell because i is compared
                // with the fractional count. A To earlier than From gives no cells.
                var rangeLength = (range.To.TotalMinutes - range.From.TotalMinutes) / DEFAULT_TIME_UNIT_MINUTES;
                var fromInMinutes = range.From.TotalMinutes;
                for (var i = 0; i < rangeLength; i++)
                {
                    // The int cast drops any fractional minutes.
                    result.Add(new TimeTableCellModel(range.Day.ToString(), (int)fromInMinutes, TimeTableUnit.Selected));
                    fromInMinutes = fromInMinutes + DEFAULT_TIME_UNIT_MINUTES;
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            ObservableCollection<TimeTableCellModel> list = value as ObservableCollection<TimeTableCellModel>;

            // ConvertBack returns null for null input and for anything other than an
            // ObservableCollection of cells.
            if (list == null)
            {
                return null;
            }

            return list.ToList().ToTimeRangeList();
        }
    }
}
