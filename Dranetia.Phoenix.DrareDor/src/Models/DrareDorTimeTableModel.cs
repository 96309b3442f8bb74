/*
 * Adapts a server time table to the client model and lets it act as a selectable source tag. The
 * ISerTimeTable constructor turns the server's date strings into local DateTime values and its
 * weekly ranges into TimeRange entries. Update and the copy constructor deep-copy another model's
 * id, name, dates and ranges. HasTriggers, IsNew and IsSourceAvailable are not copied by Update,
 * so a Clone starts with false, false and true.
 */
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using Dranetia.Serenity.Primitives;
using System;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DrareDorTimeTableModel : TimeTableModel, ISourceTag, ICloneable
    {
        /// <summary>
        /// Stays null until assigned elsewhere; IsDefaultTimeTable compares each model's Id against
        /// it.
        /// </summary>
        public static string DEFAULT_TIME_TABLE_ID;

        private bool _hasTriggers;
        private bool _isNew;
        private bool _isSourceAvailable = true;

        public DrareDorTimeTableModel()
        {
        }

        public DrareDorTimeTableModel(ISerTimeTable timeTable)
        {
            if (timeTable is null)
            {
                return;
            }

            this.Id = timeTable.Id;
            this.Name = timeTable.Name;

            // Both dates are reset to null first, so a missing or unparseable date string leaves
            // that bound unset.
            this.StartDate = default;
            this.EndDate = default;

            if (!string.IsNullOrEmpty(timeTable?.StartDate) &&
                DateTimeOffset.TryParse(timeTable?.StartDate, out DateTimeOffset startDate))
            {
                // TryParse keeps any offset given in the string, and LocalDateTime converts it to
                // the machine's time zone; a UTC midnight value becomes 02:00 on a machine two
                // hours ahead of UTC.
                this.StartDate = startDate.LocalDateTime;
            }

            if (!string.IsNullOrEmpty(timeTable?.EndDate) &&
                DateTimeOffset.TryParse(timeTable?.EndDate, out DateTimeOffset endDate))
            {
                this.EndDate = endDate.LocalDateTime;
            }


            this.WeeklyTimeRanges.Clear();
            foreach (var weeklyTimeRange in timeTable.WeeklyTimeRanges)
            {
                // The end time goes through the TimeRange setter, so a server end of exactly 86400
                // seconds is stored as 86399.
                TimeRange timeRange = new TimeRange(weeklyTimeRange.Day.ToDayOfWeek(), 
                    new TimeSpan(weeklyTimeRange.From.GetTimespan().Ticks), 
                    new TimeSpan(weeklyTimeRange.To.GetTimespan().Ticks));
                this.WeeklyTimeRanges.Add(timeRange);
            }
        }

        public DrareDorTimeTableModel(DrareDorTimeTableModel timeTable)
        {
            Update(timeTable);
        }

        public bool HasTriggers
        {
            get => _hasTriggers;
            set => Set(ref _hasTriggers, value);
        }

        public bool IsNew
        {
            get => _isNew;
            set => Set(ref _isNew, value);
        }

        public bool IsDefaultTimeTable => string.Equals(Id, DEFAULT_TIME_TABLE_ID);

        public string SourceID => Id;

        public string SourceName => Name;

        public string SourceProperty => string.Empty;

        public string SourceNameWithProperty => Name;

        public string SourceImageIconName => string.Empty;

        public bool IsSourceAvailable
        {
            get => _isSourceAvailable;
            set => Set(ref _isSourceAvailable, value);
        }

        public override string ToString()
        {
            string val = string.Empty;

            // Falls back to Id when Name is blank, and to an empty string when both are blank.
            if (!string.IsNullOrWhiteSpace(Name))
            {
                val = Name;
            }
            else if (!string.IsNullOrWhiteSpace(Id))
            {
                val = Id;
            }

            return val;
        }

        public void Update(DrareDorTimeTableModel timetable)
        {
            if (timetable is null)
            {
                return;
            }

            Id = timetable.Id;
            Name = timetable.Name;
            StartDate = timetable.StartDate;
            EndDate = timetable.EndDate;
            WeeklyTimeRanges.Clear();
            foreach (var timerange in timetable.WeeklyTimeRanges)
            {
                // Each range is rebuilt as a new TimeRange, so edits to this model's ranges do not
                // reach the source model's ranges.
                WeeklyTimeRanges.Add(new TimeRange(timerange.Day, new TimeSpan(timerange.From.Ticks), new TimeSpan(timerange.To.Ticks)));
            }
        }

        public object Clone()
        {
            return new DrareDorTimeTableModel(this);
        }

        public bool IsFilterByText(string filterText)
        {
            return true;
        }
    }
}
