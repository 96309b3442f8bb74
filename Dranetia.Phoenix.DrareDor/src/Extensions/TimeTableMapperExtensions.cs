/*
 * Maps time-table grid cells into schedule time ranges, then collapses those ranges into merged
 * spans. Each cell's TotalMinutes becomes the range start, and that start plus the cell's unit
 * length becomes the end. The result is either an ISerTimeRange or a local TimeRange. The list
 * converters map cells one by one, keeping their order. Merge then groups TimeRange items by day
 * and joins spans that overlap or touch.
 */
using Dranetia.Phoenix.Common.Components.TimeTableControl;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Primitives;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Extensions
{
    public static class TimeTableMapperExtensions
    {
        /// <summary>
        /// Converts a TimeTableCellModel to a ISerTimeRange.
        /// </summary>
        /// <param name="timeTableCellModel"></param>
        /// <returns></returns>
        public static ISerTimeRange ToSerTimeRange(this TimeTableCellModel timeTableCellModel)
        {
            ISerTimeRange serTimeRange = new SerNewTimeTable().GetNewSerTimeRange();
            serTimeRange.Day = ConvertToSerDayOfWeek(timeTableCellModel.DayOfWeek);
            // For example, a cell with TotalMinutes 540 and unit HalfAnHour gives From 09:00 and
            // To 09:30.
            serTimeRange.From = new SerTimeOfDay(TimeSpan.FromMinutes(timeTableCellModel.TotalMinutes));
            serTimeRange.To = new SerTimeOfDay(TimeSpan.FromMinutes(AddTimeTableUnit(timeTableCellModel.TotalMinutes, timeTableCellModel.TimeUnit)));
            return serTimeRange;
        }

        public static Phoenix.DrareDor.Models.TimeRange ToTimeRange(this TimeTableCellModel timeTableCellModel)
        {
            TimeRange timeRange = new Phoenix.DrareDor.Models.TimeRange();
            // The day string must exactly match a DayOfWeek name such as "Monday", because this
            // parse is case-sensitive; any other text throws an ArgumentException.
            DayOfWeek day = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), timeTableCellModel.DayOfWeek);
            timeRange.Day = day;
            timeRange.From = TimeSpan.FromMinutes(timeTableCellModel.TotalMinutes);
            timeRange.To = TimeSpan.FromMinutes(AddTimeTableUnit(timeTableCellModel.TotalMinutes, timeTableCellModel.TimeUnit));
            return timeRange;
        }

        /// <summary>
        /// Converts a List of TimeTableCellModel to a List of ISerTimeRange.
        /// </summary>
        /// <param name="timeTableCellModelList"></param>
        /// <returns></returns>
        public static List<ISerTimeRange> ToSerTimeRangeList(this List<TimeTableCellModel> timeTableCellModelList)
        {
            List<ISerTimeRange> serTimeRanges = new List<ISerTimeRange>();
            timeTableCellModelList.ForEach(x => {
                serTimeRanges.Add(x.ToSerTimeRange());
            });
            return serTimeRanges;
        }

        public static List<TimeRange> ToTimeRangeList(this List<TimeTableCellModel> timeTableCellModelList)
        {
            List<TimeRange> timeRanges = new List<TimeRange>();
            timeTableCellModelList.ForEach(x =>
            {
                timeRanges.Add(x.ToTimeRange());
            });
            return timeRanges;
        }

        /// <summary>
        /// Converts a day of week string to an SerDayOfWeek enum.
        /// </summary>
        /// <param name="dayOfWeekStr"></param>
        /// <returns></returns>
        private static SerDayOfWeek ConvertToSerDayOfWeek(string dayOfWeekStr)
        {
            return dayOfWeekStr.ToSerDayOfWeek();
        }

        /// <summary>
        /// Adds the specified time unit to the given date.
        /// </summary>
        /// <param name="date">The date to which the time unit will be added.</param>
        /// <param name="unit">The time unit to add (AnHour, HalfAnHour, or Quarter).</param>
        private static DateTime AddTimeTableUnit(DateTime date, TimeTableUnit unit)
        {
            // Any unit that is not listed leaves the date unchanged.
            return unit switch
            {
                TimeTableUnit.AnHour => date.AddMinutes(60),
                TimeTableUnit.Quarter => date.AddMinutes(15),
                TimeTableUnit.HalfAnHour => date.AddMinutes(30),
                _ => date,
            };
        }

        /// <summary>
        /// Same rule as the DateTime overload, on minutes: 1425 plus an hour gives 1485, past
        /// midnight, and is not wrapped. A Selected cell (a quarter-hour slot read back from a schedule) is a quarter.
        /// </summary>
        private static int AddTimeTableUnit(int minutes, TimeTableUnit unit)
        {
            // A unit other than the four handled here returns the start unchanged, which gives a
            // range whose From equals its To.
            if (unit == TimeTableUnit.AnHour)
            {
                minutes += 60;
            }
            else if (unit == TimeTableUnit.Quarter || unit == TimeTableUnit.Selected)
            {
                minutes += 15;
            }
            else if (unit == TimeTableUnit.HalfAnHour)
            {
                minutes += 30;
            }
            return minutes;
        }

        /// <summary>
        /// Sorts each day's ranges by start and sweeps them, extending the current span while the
        /// next range begins at or before its end. For example, Monday ranges 60-120, 120-135 and
        /// 180-240 become 60-135 and 180-240.
        /// </summary>
        public static List<Phoenix.DrareDor.Models.TimeRange> Merge(List<Phoenix.DrareDor.Models.TimeRange> timeRanges)
        {
            List<Phoenix.DrareDor.Models.TimeRange> mergedRanges = new List<Phoenix.DrareDor.Models.TimeRange>();
            try
            {
                // Yields each distinct day once, in ascending DayOfWeek order, so the output is
                // grouped by day with Sunday first.
                foreach (var day in timeRanges.OrderBy(t => t.Day).GroupBy(t => t.Day).Select(t => t.Key))
                {
                    var ranges = timeRanges.Where(t => t.Day == day).OrderBy(t => t.From).ToList();

                    // Every range in this group has the same day, so the first range's day labels
                    // each span emitted for the group.
                    var range0Day = ranges.First().Day;
                    var range0Start = ranges.First().From.TotalMinutes;
                    var range0End = ranges.First().To.TotalMinutes;

                    TimeRange ri;

                    for (int i = 1; i < ranges.Count; i++)
                    {
                        ri = ranges[i];

                        // Uses <= so that touching ranges, such as one ending at 120 and the next
                        // starting at 120, join into one span. A range fully inside the current
                        // span leaves its end unchanged.
                        if (ri.From.TotalMinutes <= range0End)
                        {
                            if (range0End < ri.To.TotalMinutes)
                                range0End = ri.To.TotalMinutes;
                        }
                        else
                        {
                            // The current span is closed only when a gap appears. The next range
                            // then starts a new span.
                            mergedRanges.Add(new Phoenix.DrareDor.Models.TimeRange
                            {
                                Day = ri.Day,
                                From = TimeSpan.FromMinutes(range0Start),
                                To = TimeSpan.FromMinutes(range0End)
                            });

                            range0Start = ri.From.TotalMinutes;
                            range0End = ri.To.TotalMinutes;
                        }
                    }

                    // The last open span for the day is never emitted inside the loop, so it is
                    // added here.
                    mergedRanges.Add(new Phoenix.DrareDor.Models.TimeRange
                    {
                        Day = range0Day,
                        From = TimeSpan.FromMinutes(range0Start),
                        To = TimeSpan.FromMinutes(range0End)
                    });
                }
            }
            catch (Exception e)
            {
                // On any failure, such as a null list, the error is logged and the ranges merged
                // so far are returned instead of throwing.
                Log.Error($"Merge time-ranges failed. {e.Message}");
            }
            return mergedRanges;
        }

        /// <summary>
        /// Extension-method form of Merge.
        /// </summary>
        public static List<Phoenix.DrareDor.Models.TimeRange> MergedTimeTable(this List<Phoenix.DrareDor.Models.TimeRange> timeRanges) =>
            Merge(timeRanges);
    }
}
