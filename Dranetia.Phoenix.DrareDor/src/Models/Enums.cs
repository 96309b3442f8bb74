/*
 * Enumerations for report categories, time ranges, resource filters, and template, export and file
 * states. Description attributes give readable labels to members of several enums. Explicit
 * numbers fix the stored codes, so reordering members or changing a value changes what a saved or
 * transmitted integer means.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public enum TimeRanges
    {
        [Description("Last 24 hours")]
        LAST_24_HOURS = 0,
        [Description("Last week")]
        LAST_WEEK = 1,
        [Description("Last Month")]
        LAST_MONTH = 2,
        [Description("Last Year")]
        LAST_YEAR = 3,
        /// <summary>
        /// CUSTOM, at 4, is the only member here that names no fixed span.
        /// </summary>
        [Description("Custom")]
        CUSTOM = 4
    }


    public enum WeeklyRecurTypes
    {
        /// <summary>
        /// Sunday is 7, not 0 as in System.DayOfWeek, so a cast from DayOfWeek matches Monday
        /// through Saturday but Sunday must be mapped separately.
        /// </summary>
        [Description("Every Sunday")]
        EVERY_SUNDAY = 7,
        [Description("Every Monday")]
        EVERY_MONDAY = 1,
        [Description("Every Tuesday")]
        EVERY_TUESDAY = 2,
        [Description("Every Wednesday")]
        EVERY_WEDNESDAY = 3,
        [Description("Every Thursday")]
        EVERY_THURSDAY = 4,
        [Description("Every Friday")]
        EVERY_FRIDAY = 5,
        [Description("Every Saturday")]
        EVERY_SATURDAY = 6        
    }

    public enum ReportsTypes
    {
        /// <summary>
        /// NONE is 0, so default(ReportsTypes) is this placeholder label rather than a real report.
        /// </summary>
        [Description("Select Category")]
        NONE = 0,
        [Description("Camera Report")]
        CAMERA = 1,
        [Description("Device Report")]
        DEVICE = 2,
        [Description("Event History")]
        EVENT = 3,
        [Description("Storage Report")]
        STORAGE = 4,
        [Description("User Report")]
        USER = 5,
        [Description("Role Report")]
        ROLE = 6,
        [Description("User Action Report")]
        USER_ACTION = 7,
        [Description("Recording Gap Report")]
        RECORDING_GAP = 8,
        [Description("Camera Role Access Report")]
        CAMERA_ROLE_ACCESS = 9,
        [Description("System Status Report")]
        SYSTEM_STATUS = 10
    }

    public enum DataTypeFilters
    {
        [Description("None")]
        NONE = 0,
        [Description("Data Source")]
        DATASOURCE = 1,
        [Description("Data Storage")]
        DATASTORAGE = 2,
        [Description("Device")]
        DEVICE = 3,
        [Description("Situation")]
        SITUATION = 4,
        [Description("User")]
        USER = 5,
        [Description("User Action")]
        USER_ACTION = 6,
        [Description("Drawing")]
        DRAWING = 7,
        [Description("Role")]
        ROLE = 8,
        [Description("Relay Output")]
        RELAYOUTPUT = 9,
        [Description("Service")]
        SERVICE = 10,
        [Description("Monitor")]
        MONITOR = 11
    }

    public enum FailureReason
    {
        /// <summary>
        /// UNKNOWN, at 0, is what an unset FailureReason holds.
        /// </summary>
        UNKNOWN = 0,
        UNAUTHORIZED = 1,

    }

    public enum SelectedReportTemplateState
    {
        /// <summary>
        /// default(SelectedReportTemplateState) is NEW_TEMPLATE, because NOT_SELECTED takes 3
        /// rather than 0.
        /// </summary>
        NEW_TEMPLATE = 0,
        COPIED_TEMPLATE = 1,
        SAVED_TEMPLATE = 2,
        NOT_SELECTED = 3
    }

    public enum ReportFormatTypes
    {
        [Description("CSV")]
        CSV = 0,
    }

    public enum ExportStatus
    {
        /// <summary>
        /// Members after NA count on implicitly: EXPORTING is 1, EXPORTED is 2 and FAILED is 3.
        /// </summary>
        NA = 0,
        EXPORTING,
        EXPORTED,
        FAILED
    }

    public enum ReportTemplateValidationStatus
    {
        /// <summary>
        /// An unset status reads as VALID because it is 0; INVALID, PERMISSION_DENIED and CANCEL
        /// follow as 1 to 3.
        /// </summary>
        VALID = 0,
        INVALID,
        PERMISSION_DENIED,
        CANCEL
    }

    public enum FileStatus
    {
        /// <summary>
        /// In the same way, an unset FileStatus reads as READY.
        /// </summary>
        READY = 0,
        GENERATING,
        FAILED
    }

    public enum ResourceSelection
    {
        [Description("All")]
        ALL = 0,
        [Description("Selected")]
        SELECTED
    }

    public enum FileInfoTypes
    {
        NORMAL = 0,
        UPDATE,
        REPORT
    }
}
