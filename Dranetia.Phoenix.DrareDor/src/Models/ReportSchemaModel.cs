/*
 * Holds the editable state of one report definition, raising change notifications through the base
 * class's Set so bindings follow each property. The second constructor copies a ReportSchema
 * message: it takes title, type and the start/duration pair and derives a preset time range from
 * that pair. It then wraps the filters and fields, maps the formats and picks a resource selection
 * from the first filter's data sources. Last, it derives an interval from the message's interval.
 * Two setters have side effects: a new time range replaces an interval already chosen, and
 * choosing ALL sources clears the first filter's source list. SetTimeFilter turns a preset range
 * back into a whole-day Duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Draredor;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class ReportSchemaModel : SeObservableObject
    {
        /// <summary>
        /// These day counts both build durations from presets in SetTimeFilter and recognise
        /// presets in GetTimeRange, so a month is always 30 days and a year 365, whatever the
        /// calendar says.
        /// </summary>
        public const int DAYS_IN_A_WEEK = 7;

        public const int DAYS_IN_A_MONTH = 30;

        public const int DAYS_IN_A_YEAR = 365;

        private string _title;

        private IList<ReportFilterModel> _reportFilters = new List<ReportFilterModel>();

        private IList<ReportFieldModel> _fields = new List<ReportFieldModel>();

        /// <summary>
        /// Null means no range chosen yet; a null range makes SetTimeFilter fall back to one day.
        /// </summary>
        private ReportTimeRangeType? _reportTimeRange;

        private IList<ReportFormatType> _reportFormat = new List<ReportFormatType>();

        private ReportType _reportType;

        private DateTime? _startTime;

        private TimeSpan? _duration;

        private ReportFormatType _selectedReportFormat;

        private ResourceSelection _reportSourceSelection;

        private bool _local;

        /// <summary>
        /// Null means no interval chosen; the ReportTimeRange setter only replaces an interval that
        /// already has a value.
        /// </summary>
        private IntervalRange? _selectedIntervalRange;

        public ReportType ReportType { 
            get { return _reportType; }
            set { Set(ref _reportType, value); }
        }
        
        public string Title
        {
            get { return _title; }
            set { Set(ref _title, value); }
        }

        public DateTime? StartTime
        {
            get { return _startTime; }
            set { Set(ref _startTime, value); }
        }

        public TimeSpan? Duration
        {
            get { return _duration; }
            set { Set(ref _duration, value); }
        }

        public IntervalRange? SelectedIntervalRange {
            get
            {
                return _selectedIntervalRange;
            }
            set { Set(ref _selectedIntervalRange, value); }
        }

        public IList<ReportFormatType> ReportFormat
        {
            get { return _reportFormat; }
            set { Set(ref _reportFormat, value); }
        }

        public ReportFormatType SelectedReportFormat
        {
            get { return _selectedReportFormat; }
            set { Set(ref _selectedReportFormat, value); }
        }

        public ReportTimeRangeType? ReportTimeRange
        {
            get
            {
                return _reportTimeRange;
            }
            set
            {
                // Runs only when Set reports a real change and an interval is already selected;
                // for example, switching to LAST_YEAR while ONE_HOUR is selected replaces it with
                // ONE_MONTH.
                if (Set(ref _reportTimeRange, value))
                {
                    if(_reportTimeRange.HasValue && SelectedIntervalRange.HasValue)
                    {
                        var newInterval = GetDefaultIntervalRange(_reportTimeRange.Value);
                        if (newInterval.HasValue)
                            SelectedIntervalRange = newInterval.Value;
                    }
                }
            }
        }

        public IList<ReportFilterModel> ReportFilters
        {
            get { return _reportFilters; }
            set { Set(ref _reportFilters, value); }
        }

        public IList<ReportFieldModel> Fields
        {
            get { return _fields; }
            set { Set(ref _fields, value); }
        }

        public ResourceSelection ReportSourceSelection
        {
            get { return _reportSourceSelection; }
            set
            {
                Set(ref _reportSourceSelection, value);
                // The clearing runs after Set even when the value did not change, and it touches
                // only the first filter's sources; with no filters or a null source list it does
                // nothing.
                if (value == ResourceSelection.ALL)
                {
                    ReportFilters?.FirstOrDefault()?.DataFilterSources?.Clear();
                }
            }
        }

        public bool Local
        {
            get { return _local; }
            set { Set(ref _local, value); }
        }

        public ReportSchemaModel()
        {
        }

        /// <summary>
        /// A null schema leaves the model as the parameterless constructor does, with empty lists
        /// and null times.
        /// </summary>
        public ReportSchemaModel(ReportSchema reportSchema)
        {
            if (reportSchema != null)
            {
                Title = reportSchema.Title;
                ReportType = GetReportType(reportSchema.Type);
                Local = reportSchema.Local;

                StartTime = reportSchema?.StartTime?.ToDateTime();
                // Only the message's whole seconds are taken into the TimeSpan.
                if (reportSchema.Duration != null)
                    Duration = TimeSpan.FromSeconds(reportSchema.Duration.Seconds);

                // A missing half defaults to zero or DateTime.MinValue; a 604800-second duration
                // with no start still gives LAST_WEEK. SelectedIntervalRange is still null here,
                // so this setter does not pick an interval.
                if (StartTime != null || Duration != null)
                    ReportTimeRange = GetTimeRange(StartTime.GetValueOrDefault(), Duration.GetValueOrDefault());

                foreach (var filter in reportSchema.ReportFilter)
                {
                    ReportFilters.Add(new ReportFilterModel(filter));
                }

                foreach (var field in reportSchema.Field)
                {
                    Fields.Add(new ReportFieldModel(field));
                }

                foreach (var format in reportSchema.Format)
                {
                    ReportFormat.Add(GetReportFormat(format));
                }

                // The comparison with true turns a null result into false, so a schema with no
                // filters, or a first filter without sources, yields ALL.
                bool hasDataFilterSrc = ReportFilters.FirstOrDefault()?.DataFilterSources?.Any() == true;
                ReportSourceSelection = hasDataFilterSrc ? ResourceSelection.SELECTED : ResourceSelection.ALL;
                // The interval is set last, so the message's value is not overwritten by the
                // ReportTimeRange setter. For example, 3600 seconds gives ONE_HOUR, 86400 gives
                // ONE_DAY and 30 days gives ONE_MONTH. Without an interval in the message it stays
                // null.
                if (reportSchema.Interval != null)
                    SelectedIntervalRange = GetDefaultIntervalRange(TimeSpan.FromSeconds(reportSchema.Interval.Seconds));
            }
        }

        /// <summary>
        /// Returns CSV for every input value.
        /// </summary>
        private ReportFormatType GetReportFormat(ReportSchema.Types.ReportFormatType format)
        {
            return ReportFormatType.CSV;
        }

        /// <summary>
        /// Any schema type not listed here, including values added later to the message enum, maps
        /// to NONE.
        /// </summary>
        private ReportType GetReportType(ReportSchema.Types.Type type)
        {
            switch (type)
            {
                case ReportSchema.Types.Type.Camera:
                    return ReportType.CAMERA;
                case Draredor.ReportSchema.Types.Type.Device:
                    return ReportType.DEVICE;
                case ReportSchema.Types.Type.Event:
                    return ReportType.EVENT;
                case ReportSchema.Types.Type.Storage:
                    return ReportType.STORAGE;
                case ReportSchema.Types.Type.User:
                    return ReportType.USER;
                case ReportSchema.Types.Type.Role:
                    return ReportType.ROLE;
                case ReportSchema.Types.Type.UserAction:
                    return ReportType.USER_ACTION;
                case ReportSchema.Types.Type.RecordingGap:
                    return ReportType.RECORDING_GAP;
                case ReportSchema.Types.Type.CameraRoleAccess:
                    return ReportType.CAMERA_ROLE_ACCESS;
                case ReportSchema.Types.Type.SystemStatus:
                    return ReportType.SYSTEM_STATUS;
                case ReportSchema.Types.Type.CountingLines:
                    return ReportType.LINE_COUNT;
                default:
                    return ReportType.NONE;
            }
        }

        /// <summary>
        /// Only Duration is recomputed; StartTime is left as it is, and CUSTOM returns without
        /// touching Duration. Both ends are truncated to the day before subtracting, so LAST_WEEK
        /// yields a duration of 7 days.
        /// </summary>
        public void SetTimeFilter()
        {
            var now = DateTime.Now;
            var fromDate = new DateTime();

            switch (ReportTimeRange)
            {
                case ReportTimeRangeType.LAST_24_HOURS:
                    fromDate = now.AddDays(-1);
                    break;
                case ReportTimeRangeType.LAST_WEEK:
                    fromDate = now.AddDays(-DAYS_IN_A_WEEK);
                    break;
                case ReportTimeRangeType.LAST_MONTH:
                    fromDate = now.AddDays(-DAYS_IN_A_MONTH);
                    break;
                case ReportTimeRangeType.LAST_YEAR:
                    fromDate = now.AddDays(-DAYS_IN_A_YEAR);
                    break;
                case ReportTimeRangeType.CUSTOM:
                    return;
                default:
                    fromDate = now.AddDays(-1);
                    break;
            }
            Duration = now.Truncate(TruncateType.Day) - fromDate.Truncate(TruncateType.Day);
        }

        /// <summary>
        /// Only exact matches count: a start plus 7 days gives LAST_WEEK, but 7 days and one second
        /// gives CUSTOM, as does any negative duration.
        /// </summary>
        public static ReportTimeRangeType GetTimeRange(DateTime startTime, TimeSpan duration)
        {
            var endTime = startTime + duration;
            if (duration.TotalSeconds == 0)//no date filter
                return ReportTimeRangeType.LAST_24_HOURS;

            if (startTime.AddDays(1).Equals(endTime))
                return ReportTimeRangeType.LAST_24_HOURS;

            if (startTime.AddDays(DAYS_IN_A_WEEK).Equals(endTime))
                return ReportTimeRangeType.LAST_WEEK;

            if (startTime.AddDays(DAYS_IN_A_MONTH).Equals(endTime))
                return ReportTimeRangeType.LAST_MONTH;

            if (startTime.AddDays(DAYS_IN_A_YEAR).Equals(endTime))
                return ReportTimeRangeType.LAST_YEAR;

            return ReportTimeRangeType.CUSTOM;
        }

        /// <summary>
        /// Thresholds are inclusive: 30 days or more gives ONE_MONTH, 1 day up to just under 30
        /// gives ONE_DAY, and anything shorter, including zero, gives ONE_HOUR.
        /// </summary>
        private IntervalRange GetDefaultIntervalRange(TimeSpan ts)
        {
            if (ts.TotalDays >= DAYS_IN_A_MONTH)
                return IntervalRange.ONE_MONTH;

            if (ts.TotalDays >= 1)
                return IntervalRange.ONE_DAY;

            return IntervalRange.ONE_HOUR;
        }

        /// <summary>
        /// Returns null for unlisted ranges, which the ReportTimeRange setter takes as a reason to
        /// leave the interval unchanged.
        /// </summary>
        private IntervalRange? GetDefaultIntervalRange(ReportTimeRangeType timeRange)
        {
            switch (timeRange)
            {
                case ReportTimeRangeType.LAST_YEAR:
                    return IntervalRange.ONE_MONTH;
                case ReportTimeRangeType.LAST_MONTH:
                    return IntervalRange.ONE_DAY;
                case ReportTimeRangeType.LAST_WEEK:
                    return IntervalRange.ONE_DAY;
                case ReportTimeRangeType.LAST_24_HOURS:
                    return IntervalRange.ONE_HOUR;
                case ReportTimeRangeType.CUSTOM:
                    return IntervalRange.ONE_HOUR;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Every property takes part; the three lists are compared element by element with
        /// SequenceEqual, so their order matters and their elements' own Equals decides the match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj == this)
                return true;

            if (obj is ReportSchemaModel other)
            {
                if (this.ReportType.Equals(other.ReportType) &&
                    string.Equals(this.Title, other.Title) &&
                    this.StartTime.Equals(other.StartTime) &&
                    this.Duration.Equals(other.Duration) &&
                    this.ReportFormat.SequenceEqual(other.ReportFormat) &&
                    (this.ReportTimeRange.Equals(other.ReportTimeRange)) &&
                    this.ReportFilters.SequenceEqual(other.ReportFilters) &&
                    this.Fields.SequenceEqual(other.Fields) &&
                    this.SelectedReportFormat.Equals(other.SelectedReportFormat) &&
                    (this.ReportSourceSelection == (other?.ReportSourceSelection ?? ResourceSelection.ALL)) &&
                    this.Local == other.Local &&
                    this.SelectedIntervalRange.Equals(other.SelectedIntervalRange)
                    ) return true;
            }
            return false;
        }

        /// <summary>
        /// Folds the members in the same order that Equals checks them, starting at 13 and
        /// multiplying by 7 at each step; the report type contributes the hash of its enum name.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 13;
            hash = (hash * 7) + ReportType.ToString().GetHashCode();
            hash = (hash * 7) + Title?.GetHashCode() ?? hash;
            hash = (hash * 7) + StartTime?.GetHashCode() ?? hash;
            hash = (hash * 7) + Duration?.GetHashCode() ?? hash;
            hash = (hash * 7) + ReportFormat?.GetHashCode() ?? hash;
            hash = (hash * 7) + ReportTimeRange.GetHashCode();
            hash = (hash * 7) + ReportFilters?.GetHashCode() ?? hash;
            hash = (hash * 7) + Fields?.GetHashCode() ?? hash;
            hash = (hash * 7) + SelectedReportFormat.GetHashCode();
            hash = (hash * 7) + ReportSourceSelection.GetHashCode();
            hash = (hash * 7) + Local.GetHashCode();
            hash = (hash * 7) + SelectedIntervalRange?.GetHashCode() ?? hash;
            return hash;
        }
    }
}
