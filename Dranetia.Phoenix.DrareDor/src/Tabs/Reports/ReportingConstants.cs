/*
 * Holds fixed two-way lookup tables that translate report field types, resource type names, report
 * types, weekly recurrence days and interval ranges between the gRPC Draredor types and the
 * Serenity primitive types. It also holds two sets naming which report types carry a time range or
 * an interval. Each reverse table is built from its forward table by swapping keys and values, so
 * adding a pair to a forward table adds its inverse too. All members are static readonly and are
 * built once, when the class is first touched.
 */
using Dranetia.Serenity.Primitives;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    public static class ReportingConstants
    {
        public static readonly IReadOnlyDictionary<Draredor.ReportField.Types.Type, SerReportFieldType> GRPC_TO_SERENITY_REPORT_FIELD_TYPE_MAPPINGS = new Dictionary<Draredor.ReportField.Types.Type, SerReportFieldType>
        {
            { Draredor.ReportField.Types.Type.FieldGroup, SerReportFieldType.FIELD_GROUP },
            { Draredor.ReportField.Types.Type.SystemName, SerReportFieldType.SystemName },
            { Draredor.ReportField.Types.Type.SystemId, SerReportFieldType.SystemId },
            { Draredor.ReportField.Types.Type.DeviceId, SerReportFieldType.DeviceId },
            { Draredor.ReportField.Types.Type.DeviceType, SerReportFieldType.DeviceType },
            { Draredor.ReportField.Types.Type.DeviceVendor, SerReportFieldType.ManufName },
            { Draredor.ReportField.Types.Type.LineCounterInCount, SerReportFieldType.LineEnteringCount },
            { Draredor.ReportField.Types.Type.LineCounterOutCount, SerReportFieldType.LineExitingCount },
            { Draredor.ReportField.Types.Type.GapReason, SerReportFieldType.RecordingGapType },
            { Draredor.ReportField.Types.Type.GapStart, SerReportFieldType.RecordingGapStart },
            { Draredor.ReportField.Types.Type.GapEnd, SerReportFieldType.RecordingGapEnd },
            { Draredor.ReportField.Types.Type.RoleId, SerReportFieldType.RoleId },
            { Draredor.ReportField.Types.Type.RoleName, SerReportFieldType.RoleName },
            { Draredor.ReportField.Types.Type.UserId, SerReportFieldType.UserId },
            { Draredor.ReportField.Types.Type.UserName, SerReportFieldType.UserName },
            { Draredor.ReportField.Types.Type.UserFirstName, SerReportFieldType.FirstName },
            { Draredor.ReportField.Types.Type.UserLastName, SerReportFieldType.LastName },
            { Draredor.ReportField.Types.Type.UserPhoneNumber, SerReportFieldType.Phone },
            { Draredor.ReportField.Types.Type.UserNote, SerReportFieldType.UserDescription },
        };

        /// <summary>
        /// ToDictionary throws ArgumentException on a duplicate key. Inside a static initializer
        /// that surfaces as a TypeInitializationException on first access to any member of the
        /// class. Static initializers run in textual order, so this must stay below the table it
        /// inverts, or it would read a null source.
        /// </summary>
        public static readonly IReadOnlyDictionary<SerReportFieldType, Draredor.ReportField.Types.Type> SERENITY_TO_GRPC_REPORT_FIELD_TYPE_MAPPINGS =
            GRPC_TO_SERENITY_REPORT_FIELD_TYPE_MAPPINGS.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

        /// <summary>
        /// Keys use the default string comparer, which is ordinal and case-sensitive. A lookup of
        /// "device" therefore misses, and only "Device" yields DEVICE.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, DataTypeFilter> SER_RESOURCE_TYPE_TO_DATA_TYPE_FILTER_MAPPINGS = new Dictionary<string, DataTypeFilter>
        {
            { "AnalyticBehavior", DataTypeFilter.COUNTING_LINES },
            { "DataSource", DataTypeFilter.DATASOURCE },
            { "DataStorage", DataTypeFilter.DATASTORAGE },
            { "Device", DataTypeFilter.DEVICE },
            { "Drawing", DataTypeFilter.DRAWING },
            { "Monitor", DataTypeFilter.MONITOR },
            { "RelayOutput", DataTypeFilter.RELAYOUTPUT },
            { "Role", DataTypeFilter.ROLE },
            { "Service", DataTypeFilter.SERVICE },
            { "Situation", DataTypeFilter.SITUATION },
            { "User", DataTypeFilter.USER },
            { "UserAction", DataTypeFilter.USER_ACTION },
            { "License", DataTypeFilter.LICENSE }
        };

        public static readonly IReadOnlyDictionary<DataTypeFilter, string> DATA_TYPE_FILTER_TO_SER_RESOURCE_TYPE_MAPPINGS =
            SER_RESOURCE_TYPE_TO_DATA_TYPE_FILTER_MAPPINGS.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

        /// <summary>
        /// Twelve pairs, one per listed report type. A type added on either side must be added here
        /// for both directions to know it.
        /// </summary>
        public static readonly IReadOnlyDictionary<SerReportType, ReportType> SER_REPORT_TYPE_TO_REPORT_TYPE_MAPPINGS = new Dictionary<SerReportType, ReportType>
        {
            { SerReportType.Cameras, ReportType.CAMERA },
            { SerReportType.CameraRoleAccess, ReportType.CAMERA_ROLE_ACCESS },
            { SerReportType.Devices, ReportType.DEVICE },
            { SerReportType.Event, ReportType.EVENT },
            { SerReportType.License, ReportType.LICENSE },
            { SerReportType.LineCount, ReportType.LINE_COUNT },
            { SerReportType.RecordingGap, ReportType.RECORDING_GAP },
            { SerReportType.Role, ReportType.ROLE },
            { SerReportType.Storage, ReportType.STORAGE },
            { SerReportType.SystemStatus, ReportType.SYSTEM_STATUS },
            { SerReportType.User, ReportType.USER },
            { SerReportType.UserAction, ReportType.USER_ACTION }
        };

        /// <summary>
        /// Depends on SER_REPORT_TYPE_TO_REPORT_TYPE_MAPPINGS already being initialized and on its
        /// ReportType values being distinct.
        /// </summary>
        public static readonly IReadOnlyDictionary<ReportType, SerReportType> REPORT_TYPE_TO_SER_REPORT_TYPE_MAPPINGS =
            SER_REPORT_TYPE_TO_REPORT_TYPE_MAPPINGS.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

        /// <summary>
        /// One entry per day, seven in all, so the reverse table below also has exactly seven keys.
        /// </summary>
        public static readonly IReadOnlyDictionary<WeeklyRecurType, SerDayOfWeek> WEEKLY_RECUR_TYPE_TO_SER_DAY_OF_WEEK_MAPPINGS = new Dictionary<WeeklyRecurType, SerDayOfWeek>
        {
            { WeeklyRecurType.EVERY_SUNDAY, SerDayOfWeek.Sunday },
            { WeeklyRecurType.EVERY_MONDAY, SerDayOfWeek.Monday },
            { WeeklyRecurType.EVERY_TUESDAY, SerDayOfWeek.Tuesday },
            { WeeklyRecurType.EVERY_WEDNESDAY, SerDayOfWeek.Wednesday },
            { WeeklyRecurType.EVERY_THURSDAY, SerDayOfWeek.Thursday },
            { WeeklyRecurType.EVERY_FRIDAY, SerDayOfWeek.Friday },
            { WeeklyRecurType.EVERY_SATURDAY, SerDayOfWeek.Saturday }
        };

        public static readonly IReadOnlyDictionary<SerDayOfWeek, WeeklyRecurType> SER_DAY_OF_WEEK_TO_WEEKLY_RECUR_TYPE =
            WEEKLY_RECUR_TYPE_TO_SER_DAY_OF_WEEK_MAPPINGS.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

        /// <summary>
        /// Only hour, day and month are mapped. Any other IntervalRange value, and any other
        /// SerTimeInterval value in the reverse table, has no counterpart here.
        /// </summary>
        public static readonly IReadOnlyDictionary<IntervalRange, SerTimeInterval> INTERVAL_RANGE_TO_SER_TIME_INTERVAL_MAPPINGS = new Dictionary<IntervalRange, SerTimeInterval>
        {
            { IntervalRange.ONE_HOUR, SerTimeInterval.Hour },
            { IntervalRange.ONE_DAY, SerTimeInterval.Day },
            { IntervalRange.ONE_MONTH, SerTimeInterval.Month }
        };

        public static readonly IReadOnlyDictionary<SerTimeInterval, IntervalRange> SER_TIME_INTERVAL_TO_INTERVAL_RANGE_MAPPINGS =
            INTERVAL_RANGE_TO_SER_TIME_INTERVAL_MAPPINGS.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

        /// <summary>
        /// LINE_COUNT appears both here and in REPORT_TYPES_WITH_INTERVAL, so a line count report
        /// is in both sets. The other three types listed here have a time range but no interval.
        /// </summary>
        public static readonly IReadOnlyCollection<ReportType> REPORT_TYPES_WITH_TIME_RANGE = new List<ReportType> {
            ReportType.EVENT,
            ReportType.RECORDING_GAP,
            ReportType.USER_ACTION,
            ReportType.LINE_COUNT
        };

        /// <summary>
        /// Every member of this set is also in REPORT_TYPES_WITH_TIME_RANGE. Keep it that way if
        /// entries are added.
        /// </summary>
        public static readonly IReadOnlyCollection<ReportType> REPORT_TYPES_WITH_INTERVAL = new List<ReportType> {
            ReportType.LINE_COUNT
        };
    }
}
