/*
 * Converts report templates, generated reports, fields, filters and schedules between the Serenity
 * types and the view models of the reports tab, in both directions. Reading a template builds a
 * ReportSchemaModel, then wraps it in a ReportTemplateModel that keeps the source template and can
 * borrow filters from a default schema. Writing goes through UpdateFromReportTemplateModel, which
 * overwrites the target's fields, filters, name, interval, recurrence and duration, then retypes
 * field groups per report type through RepairBrokenSchemas. Many enum conversions look up
 * dictionaries in ReportingConstants and throw KeyNotFoundException when a value has no entry. A
 * named time range travels as an hour count: it becomes a fixed duration on write and is recovered
 * by an exact hour match on read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Primitives;
using Dranetia.Serenity.Resources;
using Draredor;
using static Dranetia.Phoenix.DrareDor.Models.ReportFilterModel;
using ReportFieldGrpc = Draredor.ReportField;
using ReportFieldTypeGrpc = Draredor.ReportField.Types.Type;
using ReportFilterGrpc = Draredor.ReportFilter;
using static Draredor.ReportField.Types;
using ExportStatus = Dranetia.Phoenix.DrareDor.Models.ExportStatus;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    public static class ReportingExtensions
    {
        #region SER to view model

        /// <summary>
        /// Builds the schema view model from a stored template. The duration is stored in whole
        /// hours, and zero or a negative value means no duration. The format list always holds
        /// exactly one entry, and a format other than CSV throws in ToReportFormatTypes.
        /// </summary>
        public static ReportSchemaModel ToReportSchemaModel(this ISerReportTemplate serReportTemplate, string siteId)
        {
            var reportSchemaModel = new ReportSchemaModel
            {
                Title = serReportTemplate.Name,
                Duration = serReportTemplate.Duration <= 0 ? (TimeSpan?)null : TimeSpan.FromHours(serReportTemplate.Duration),
                Fields = serReportTemplate.Fields.Select(rp => rp.ToReportFieldModel()).ToList(),
                ReportFilters = serReportTemplate.Filters.Select(rf => rf.ToReportFilterModel(siteId)).ToList(),
                ReportFormat = new List<ReportFormatType> { serReportTemplate.Format.ToReportFormatTypes() },
                ReportType = serReportTemplate.ReportType.Value.ToReportType()
            };

            // Only the first filter decides the selection: it is SELECTED when that filter has at
            // least one source, and ALL when there are no filters or the first one is empty.
            reportSchemaModel.ReportSourceSelection =
                (reportSchemaModel.ReportFilters?.FirstOrDefault()?.DataFilterSources?.Any() ?? false) ?
                    ResourceSelection.SELECTED : ResourceSelection.ALL;
            if (serReportTemplate.Interval.HasValue)
            {
                reportSchemaModel.SelectedIntervalRange = serReportTemplate.Interval.Value.ToIntervalRange();
            }
            // The model's StartTime receives the template's EndTime, and
            // UpdateFromReportTemplateModel writes StartTime back to EndTime for custom ranges, so
            // the value round-trips.
            if (serReportTemplate.EndTime != null)
            {
                reportSchemaModel.StartTime = (DateTime) serReportTemplate.EndTime;
                // Start is end minus duration: an EndTime of 12:00 with a 24-hour duration gives
                // 12:00 the day before. Without a duration no range is derived here.
                var startTime = reportSchemaModel.Duration != null 
                    ? serReportTemplate.EndTime.Value - reportSchemaModel.Duration.Value 
                    : (DateTime?)null;
                if (startTime != null)
                {
                    reportSchemaModel.ReportTimeRange = ReportSchemaModel.GetTimeRange(startTime.Value,
                        reportSchemaModel.Duration.Value);
                }
            }
            else if (reportSchemaModel.Duration != null)
            {
                // Fixed ranges are stored without an EndTime, so the range follows from the duration.
                reportSchemaModel.ReportTimeRange = ToFixedTimeRange(reportSchemaModel.Duration.Value);
            }
            // Report types that need a time range get LAST_24_HOURS when neither branch above
            // produced one, for example a 48-hour fixed duration.
            if (ReportingConstants.REPORT_TYPES_WITH_TIME_RANGE.Contains(reportSchemaModel.ReportType)
                && reportSchemaModel.ReportTimeRange == null)
            {
               reportSchemaModel.ReportTimeRange = ReportTimeRangeType.LAST_24_HOURS; 
            }
            // Interval-based report types get ONE_HOUR when the template stored no interval.
            if (ReportingConstants.REPORT_TYPES_WITH_INTERVAL.Contains(reportSchemaModel.ReportType)
                && reportSchemaModel.SelectedIntervalRange == null)

            {
                reportSchemaModel.SelectedIntervalRange = IntervalRange.ONE_HOUR;
            }

            return reportSchemaModel;
        }

        /// <summary>
        /// Matches the duration exactly against 24, 168, 720 and 8760 hours, the same values
        /// UpdateFromReportTemplateModel writes for the named ranges. Any other length, such as 48
        /// hours, returns null.
        /// </summary>
        private static ReportTimeRangeType? ToFixedTimeRange(TimeSpan duration)
        {
            var hours = duration.TotalHours;
            if (hours == (int)TimeSpan.FromDays(1).TotalHours) return ReportTimeRangeType.LAST_24_HOURS;
            if (hours == (int)TimeSpan.FromDays(7).TotalHours) return ReportTimeRangeType.LAST_WEEK;
            if (hours == (int)TimeSpan.FromDays(30).TotalHours) return ReportTimeRangeType.LAST_MONTH;
            if (hours == (int)TimeSpan.FromDays(365).TotalHours) return ReportTimeRangeType.LAST_YEAR;
            return null;
        }

        /// <summary>
        /// Wraps the schema with the template id, site and schedule, and keeps the source template
        /// on the model.
        /// </summary>
        public static ReportTemplateModel ToReportTemplateModel(this ISerReportTemplate serReportTemplate, string siteId, IList<ReportSchemaModel> defaultSchemas)
        {
            var reportTemplate = new ReportTemplateModel
            {
                TemplateId = serReportTemplate.Id,
                SiteId = siteId,
                ReportSchema = serReportTemplate.ToReportSchemaModel(siteId),
                ScheduleInfo = serReportTemplate.ToScheduleInfoModel(),
            };
            reportTemplate.SerReportTemplate = serReportTemplate;
            // When the template has no filters, the filters of the first default schema with the
            // same report type are used. If no default schema matches, ReportFilters becomes null.
            if (reportTemplate.ReportSchema.ReportFilters?.Any() != true)
            {
                reportTemplate.ReportSchema.ReportFilters = defaultSchemas.FirstOrDefault(rs => rs.ReportType == reportTemplate.ReportSchema.ReportType)?.ReportFilters;
            }
            // Auto-generation counts as scheduled only when the recurrence list has at least one
            // day. A null list or an empty one means unscheduled.
            reportTemplate.IsAutoGenerationScheduled = serReportTemplate.Recur?.Any() == true;

            return reportTemplate;
        }

        /// <summary>
        /// Maps a generated report to a file entry for a single site. Export status always starts
        /// as NA, and the source report is kept on the model.
        /// </summary>
        public static FileInfoModel ToFileInfoModel(this ISerReport serReport, string siteId)
        {
            return new FileInfoModel
            {
                FileCreationTime = serReport.Time,
                FileName = serReport.Name,
                FileType = FileInfoType.REPORT,
                SiteId = new List<string> {siteId},
                FileId = serReport.Id,
                FileNameExtension = serReport.Format.ToFileNameExtension(),
                FailureReason = serReport.StatusReason.ToFailureReason(),
                ExportStatus = ExportStatus.NA,
                Status = serReport.Status.ToFileStatus(),
                SerReport = serReport
            };
        }

        /// <summary>
        /// Only CSV has an extension. Every other format yields null.
        /// </summary>
        private static string ToFileNameExtension(this SerReportFormat reportFormat)
        {
            return reportFormat == SerReportFormat.CSV ? "csv" : null;
        }

        private static FailureReason ToFailureReason(this SerReportStatusReason reportStatusReason)
        {
            // Every reason except UNAUTHORIZED collapses to UNKNOWN.
            return reportStatusReason == SerReportStatusReason.UNAUTHORIZED ? FailureReason.UNAUTHORIZED: FailureReason.UNKNOWN;
        }

        private static FileStatus ToFileStatus(this SerReportStatus reportStatus)
        {
            // Any status other than FAILED or READY is shown as still generating.
            switch (reportStatus)
            {
                case SerReportStatus.FAILED:
                    return FileStatus.FAILED;
                case SerReportStatus.READY:
                    return FileStatus.READY;
                default:
                    return FileStatus.GENERATING;
            }
        }

        /// <summary>
        /// Recurrence is always treated as weekly. ScheduleTime is DateTime's default date plus the
        /// stored time of day, so a RecurTime of 14:30 gives 0001-01-01 14:30. Only its TimeOfDay
        /// is read back on write. The network path counts as configured when the path is non-null.
        /// No password is read here.
        /// </summary>
        private static ScheduleInfoModel ToScheduleInfoModel(this ISerReportTemplate serReportTemplate)
        {
            var scheduleInfo = new ScheduleInfoModel
            {
                RecurInfoModel = new RecurInfoModel
                {
                    Recursive = serReportTemplate.Recur?.Select(r => r.ToWeeklyRecurType()).ToList() ??
                                new List<WeeklyRecurType>(),
                    RecurType = RecurrenceType.WEEKLY
                },
                ScheduleTime = default(DateTime).Add(serReportTemplate.RecurTime?.GetTimespan() ?? TimeSpan.Zero),
                NetworkPath = serReportTemplate.StorageLocation?.Path,
                NetworkUserName = serReportTemplate.StorageLocation?.Username,
                IsNetworkPathConfigured = serReportTemplate.StorageLocation?.Path != null
            };

            return scheduleInfo;
        }

        /// <summary>
        /// Converts a field and its subfields recursively. The parent is created before its
        /// children so that each child can point back to it through Parent.
        /// </summary>
        public static ReportFieldModel ToReportFieldModel(this SerReportField serReportField, ReportFieldModel parent = null)
        {
            var reportField = new ReportFieldModel
            {
                FieldType = serReportField.ReportFieldType,
                Parent = parent,
                IsSelected = serReportField.Enabled,
            };
            // The display name comes from the localized description of the field type. When no
            // resource string exists, it falls back to the enum name and logs the missing key at
            // debug level.
            reportField.Name = reportField.FieldType.GetLocalizedDescription();
            if (reportField.Name.IsNullOrEmpty())
            {
                Log.Debug("Resource string \"" + reportField.FieldType.GetResourceManagerKey() + "\" not found.");
                reportField.Name = reportField.FieldType.ToString();
            }
            // A null subfield list becomes an empty list, whereas ToSerReportField turns an empty
            // list back into null.
            reportField.ChildFields = serReportField.SubFields?.Select(f => f.ToReportFieldModel(reportField)).ToList() ?? new List<ReportFieldModel>();

            return reportField;
        }

        /// <summary>
        /// Translates a gRPC field type through the constants dictionary. A type with no entry
        /// throws instead of returning a default.
        /// </summary>
        public static Dranetia.Serenity.Primitives.SerReportFieldType ToSerReportFieldType(this ReportFieldTypeGrpc grpcReportFieldType)
        {
            if (ReportingConstants.GRPC_TO_SERENITY_REPORT_FIELD_TYPE_MAPPINGS.TryGetValue(grpcReportFieldType, out var serReportFieldType))
            {
                return serReportFieldType;
            }

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Reverse of ToSerReportFieldType, using a separate dictionary. The two tables must be
        /// kept consistent for values to round-trip.
        /// </summary>
        public static ReportFieldTypeGrpc ToGrpcReportFieldType(this Dranetia.Serenity.Primitives.SerReportFieldType serReportFieldType)
        {
            if (ReportingConstants.SERENITY_TO_GRPC_REPORT_FIELD_TYPE_MAPPINGS.TryGetValue(serReportFieldType, out var reportFieldType))
            {
                return reportFieldType;
            }

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Each filter id becomes a source model that holds only the id. Null ids give an empty
        /// source list, and an unmapped resource type throws.
        /// </summary>
        public static ReportFilterModel ToReportFilterModel(this SerReportFilter serReportFilter, string siteId)
        {
            var reportFilter = new ReportFilterModel
            {
                DataFilterSources = serReportFilter.FilterIds?.Select(id => id.ToReportSchemaFilterSourceModel()).ToList() ??
                                    new List<ReportSchemaFilterSourceModel>(),
                DataTypeFilter = serReportFilter.ResourceType.ToDataTypeFilter(),
                SiteId = siteId
            };

            return reportFilter;
        }

        private static ReportSchemaFilterSourceModel ToReportSchemaFilterSourceModel(this string id)
        {
            return new ReportSchemaFilterSourceModel
            {
                Id = id
            };
        }

        /// <summary>
        /// Maps the Serenity resource type string to a filter type. The lookup depends on how the
        /// dictionary compares keys, and a missing key throws.
        /// </summary>
        private static DataTypeFilter ToDataTypeFilter(this string serResourceType)
        {
            if (ReportingConstants.SER_RESOURCE_TYPE_TO_DATA_TYPE_FILTER_MAPPINGS.TryGetValue(serResourceType, out var filter))
            {
                return filter;
            }

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// CSV is the only format with a mapping. Any other format throws, which makes
        /// ToReportSchemaModel fail for that template.
        /// </summary>
        private static ReportFormatType ToReportFormatTypes(this SerReportFormat serReportFormat)
        {
            switch(serReportFormat)
            {
                case SerReportFormat.CSV:
                    return ReportFormatType.CSV;

                default:
                    throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// Dictionary lookup in the opposite direction to ToSerReportType. An unknown type throws.
        /// </summary>
        private static ReportType ToReportType(this SerReportType serReportType)
        {
            if (ReportingConstants.SER_REPORT_TYPE_TO_REPORT_TYPE_MAPPINGS.TryGetValue(serReportType, out var reportType))
            {
                return reportType;
            }
            throw new KeyNotFoundException();
        }

        #endregion

        #region View model to SER

        /// <summary>
        /// The report type is set only when a new template is created.
        /// UpdateFromReportTemplateModel never assigns ReportType, so editing an existing template
        /// keeps its type.
        /// </summary>
        public static SerNewReportTemplate ToSerNewReportTemplate(this ReportTemplateModel reportTemplate, string networkPassword = null)
        {
            var serReportTemplate = new SerNewReportTemplate
            {
                ReportType = reportTemplate.ReportSchema.ReportType.ToSerReportType()
            };

            serReportTemplate.UpdateFromReportTemplateModel(reportTemplate, networkPassword);

            return serReportTemplate;
        }

        /// <summary>
        /// Converts a field tree back recursively. An empty or null child list is written as null
        /// SubFields rather than an empty list.
        /// </summary>
        internal static SerReportField ToSerReportField(this ReportFieldModel reportField)
        {
            var serReportField = new SerReportField
            {
                Enabled = reportField.IsSelected,
                Name = reportField.Name,
                ReportFieldType = reportField.FieldType,
                SubFields = reportField.ChildFields?.Any() == true ?
                                reportField.ChildFields?.Select(cf => cf.ToSerReportField()).ToList() : null
            };

            return serReportField;
        }

        /// <summary>
        /// FilterIds stays null when the model has no source list, and is empty when the list
        /// exists but is empty.
        /// </summary>
        internal static SerReportFilter ToSerReportFilter(this ReportFilterModel reportFilter)
        {
            var serReportFilter = new SerReportFilter
            {
                FilterIds = reportFilter.DataFilterSources?.Select(fs => fs.Id).ToList(),
                ResourceType = reportFilter.DataTypeFilter.ToSerResourceType()
            };

            return serReportFilter;
        }

        /// <summary>
        /// Looks up the Serenity resource type for a filter type in the constants dictionary. An
        /// unmapped filter type throws.
        /// </summary>
        internal static string ToSerResourceType(this DataTypeFilter dataTypeFilter)
        {
            if (ReportingConstants.DATA_TYPE_FILTER_TO_SER_RESOURCE_TYPE_MAPPINGS.TryGetValue(dataTypeFilter, out var resourceType))
            {
                return resourceType;
            }

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Looks up the Serenity interval for an interval range in the constants dictionary. A
        /// range with no entry throws.
        /// </summary>
        internal static SerTimeInterval ToSerTimeInterval(this IntervalRange intervalRange)
        {
            if (ReportingConstants.INTERVAL_RANGE_TO_SER_TIME_INTERVAL_MAPPINGS.TryGetValue(intervalRange, out var serTimeInterval))
            {
                return serTimeInterval;
            }

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Looks up the Serenity weekday for a weekly recurrence value in the constants dictionary.
        /// An unmapped value throws.
        /// </summary>
        internal static SerDayOfWeek ToSerDayOfWeek(this WeeklyRecurType weeklyRecurType)
        {
            if (ReportingConstants.WEEKLY_RECUR_TYPE_TO_SER_DAY_OF_WEEK_MAPPINGS.TryGetValue(weeklyRecurType, out var serDayOfWeek))
            {
                return serDayOfWeek;
            }

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Looks up the Serenity report type for a report type in the constants dictionary. An
        /// unmapped type throws.
        /// </summary>
        internal static SerReportType ToSerReportType(this ReportType reportType)
        {
            if (ReportingConstants.REPORT_TYPE_TO_SER_REPORT_TYPE_MAPPINGS.TryGetValue(reportType, out var serReportType))
            {
                return serReportType;
            }
            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Looks up the weekly recurrence value for a Serenity weekday in the constants dictionary.
        /// An unmapped day throws.
        /// </summary>
        internal static WeeklyRecurType ToWeeklyRecurType(this SerDayOfWeek serDayOfWeek)
        {
            if (ReportingConstants.SER_DAY_OF_WEEK_TO_WEEKLY_RECUR_TYPE.TryGetValue(serDayOfWeek, out var weeklyRecurType))
            {
                return weeklyRecurType;
            }
            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Overwrites the template in place from the view model. Fields and ReportFilters must be
        /// non-null, because Select is called on them directly.
        /// </summary>
        internal static void UpdateFromReportTemplateModel(this ISerReportTemplateBase serReportTemplate, ReportTemplateModel reportTemplate, string networkUserPassword = null)
        {
            var reportSchema = reportTemplate.ReportSchema;
            // EndTime is cleared first, so only a CUSTOM range sets it again. Fixed ranges are
            // then stored with no EndTime, which is how ToReportSchemaModel tells them apart.
            serReportTemplate.EndTime = null;
            serReportTemplate.Fields = reportSchema.Fields.Select(f => f.ToSerReportField()).ToList();
            serReportTemplate.Filters = reportSchema.ReportFilters.Select(rf => rf.ToSerReportFilter()).ToList();
            serReportTemplate.Format = SerReportFormat.CSV;
            serReportTemplate.Language = null;
            serReportTemplate.Name = reportSchema.Title;
            serReportTemplate.Interval = reportSchema.SelectedIntervalRange?.ToSerTimeInterval();
            // Must run after Fields is assigned, because it retypes entries in the newly built
            // field list.
            RepairBrokenSchemas(serReportTemplate, reportTemplate);
            if (reportTemplate.IsAutoGenerationScheduled)
            {
                serReportTemplate.Recur = reportTemplate.ScheduleInfo.RecurInfoModel.Recursive.Select(r => r.ToSerDayOfWeek()).ToList();
                serReportTemplate.RecurTime = new SerTimeOfDay(reportTemplate.ScheduleInfo.ScheduleTime.TimeOfDay);

                // StorageLocation is only assigned when a path is configured. When it is not, or
                // when scheduling is off, the existing StorageLocation is left unchanged.
                if (reportTemplate.ScheduleInfo.IsNetworkPathConfigured)
                {
                    serReportTemplate.StorageLocation = new SerNetworkStorageInfo
                    {
                        Path = reportTemplate.ScheduleInfo.NetworkPath,
                        Username = reportTemplate.ScheduleInfo.NetworkUserName,
                        Password = networkUserPassword
                    };
                }
            }
            else
            {
                serReportTemplate.Recur = null;
                serReportTemplate.RecurTime = null;
            }

            // When ReportTimeRange is null, Duration keeps its previous value. The named ranges
            // write 24, 168, 720 or 8760 hours, the values ToFixedTimeRange matches on read.
            if (reportSchema.ReportTimeRange != null)
            {
                switch (reportSchema.ReportTimeRange.Value)
                {
                    case ReportTimeRangeType.LAST_24_HOURS:
                        serReportTemplate.Duration = (int)TimeSpan.FromDays(1).TotalHours;
                        break;
                    case ReportTimeRangeType.LAST_WEEK:
                        serReportTemplate.Duration = (int)TimeSpan.FromDays(7).TotalHours;
                        break;
                    case ReportTimeRangeType.LAST_MONTH:
                        serReportTemplate.Duration = (int)TimeSpan.FromDays(30).TotalHours;
                        break;
                    case ReportTimeRangeType.LAST_YEAR:
                        serReportTemplate.Duration = (int)TimeSpan.FromDays(365).TotalHours;
                        break;
                    case ReportTimeRangeType.CUSTOM:
                        // A custom duration is rounded to whole hours with midpoints away from
                        // zero, so 36.5 hours is stored as 37. A missing duration is stored as 0,
                        // which reads back as no duration.
                        serReportTemplate.Duration = (int)Math.Round(reportSchema.Duration?.TotalHours ?? 0, MidpointRounding.AwayFromZero);
                        // A null StartTime becomes the default DateTime before the UTC conversion.
                        serReportTemplate.EndTime = reportSchema.StartTime.GetValueOrDefault().ToUniversalTime();
                        break;
                    default:
                        // Any range value without a case here throws, so a new ReportTimeRangeType
                        // needs a case.
                        throw new KeyNotFoundException();
                }
            }
        }

        /// <summary>
        /// Adjusts field types in place before saving. Each step changes only the first matching
        /// field, and a template without a match is left as it is.
        /// </summary>
        private static void RepairBrokenSchemas(ISerReportTemplateBase serReportTemplate, ReportTemplateModel reportTemplate)
        {
            if (reportTemplate.ReportSchema.ReportType == ReportType.STORAGE)
            {
                // For storage reports, the first field that has subfields is taken as the device
                // group. Its first DEVICE_RECORDING_STORAGE subfield is retyped to DEVICE.
                var deviceFieldGroup = serReportTemplate.Fields.FirstOrDefault(f => f.SubFields?.Any() == true);
                if (deviceFieldGroup != null)
                {
                    var recordingStorage =
                        deviceFieldGroup.SubFields.FirstOrDefault(f => f.ReportFieldType == SerReportFieldType.DEVICE_RECORDING_STORAGE);
                    if (recordingStorage != null)
                    {
                        recordingStorage.ReportFieldType = SerReportFieldType.DEVICE;
                    }
                }
            }

            // For the report types in the map, the first top-level FIELD_GROUP field gets the
            // group type specific to that report type. Other report types keep FIELD_GROUP.
            if (REPORT_TYPE_TO_FIELD_GROUP_TYPE_MAP.TryGetValue(reportTemplate.ReportSchema.ReportType, out var fieldGroupType))
            {
                var deviceGroup = serReportTemplate.Fields.FirstOrDefault(f => f.ReportFieldType == SerReportFieldType.FIELD_GROUP);
                if (deviceGroup != null)
                {
                    deviceGroup.ReportFieldType = fieldGroupType;
                }
            }
        }

        #endregion

        /// <summary>
        /// Report types whose generic field group is replaced by a specific group type in
        /// RepairBrokenSchemas. A report type missing from this map is left untouched.
        /// </summary>
        private static readonly Dictionary<ReportType, SerReportFieldType> REPORT_TYPE_TO_FIELD_GROUP_TYPE_MAP =
            new Dictionary<ReportType, SerReportFieldType>
            {
                {ReportType.STORAGE, SerReportFieldType.CONFIGURATION_ISSUES_STORAGE},
                {ReportType.ROLE, SerReportFieldType.ROLES},
                {ReportType.CAMERA, SerReportFieldType.CONFIGURATION_ISSUES_CAMERAS}
            };

        #region Grpc to view model

        /// <summary>
        /// Maps a stored interval to the view's range. Used by ToReportSchemaModel, and an unmapped
        /// interval throws.
        /// </summary>
        internal static IntervalRange ToIntervalRange(this Dranetia.Serenity.Primitives.SerTimeInterval serTimeInterval)
        {
            if (ReportingConstants.SER_TIME_INTERVAL_TO_INTERVAL_RANGE_MAPPINGS.TryGetValue(serTimeInterval, out var intervalRange))
            {
                return intervalRange;
            }

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Unlike the dictionary-based conversions, an unlisted gRPC filter type does not throw and
        /// maps to NONE.
        /// </summary>
        internal static DataTypeFilter ToDataTypeFilter(this ReportFilterGrpc.Types.DataFilterType filterType)
        {
            switch (filterType)
            {
                case ReportFilterGrpc.Types.DataFilterType.DataSource:
                    return DataTypeFilter.DATASOURCE;
                case ReportFilterGrpc.Types.DataFilterType.DataStorage:
                    return DataTypeFilter.DATASTORAGE;
                case ReportFilterGrpc.Types.DataFilterType.Device:
                    return DataTypeFilter.DEVICE;
                case ReportFilterGrpc.Types.DataFilterType.Situation:
                    return DataTypeFilter.SITUATION;
                case ReportFilterGrpc.Types.DataFilterType.User:
                    return DataTypeFilter.USER;
                case ReportFilterGrpc.Types.DataFilterType.Role:
                    return DataTypeFilter.ROLE;
                case ReportFilterGrpc.Types.DataFilterType.Service:
                    return DataTypeFilter.SERVICE;
                case ReportFilterGrpc.Types.DataFilterType.CountingLines:
                    return DataTypeFilter.COUNTING_LINES;
                default:
                    return DataTypeFilter.NONE;
            }
        }

        #endregion
    }
}
