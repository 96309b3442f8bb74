namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Current permission schema. DO NOT EDIT unless schema changes.
    /// </summary>
    public enum PermissionSchemaEnum
    {
        /// <summary>
        /// Full permissions for admin. Limits access to users and edge connect cameras
        /// </summary>
        [EnumMember(Value = "/internal")]
        INTERNAL = 0,

        [EnumMember(Value = "/internal/admin")]
        INTERNAL_ADMIN,

        [EnumMember(Value = "/internal/aggregator")]
        INTERNAL_AGGREGATOR,

        [EnumMember(Value = "/internal/user")]
        INTERNAL_USER,

        [EnumMember(Value = "/surveil")]
        SURVEIL,

        [EnumMember(Value = "/surveil/video")]
        SURVEIL_VIDEO,

        [EnumMember(Value = "/surveil/video/details")]
        SURVEIL_VIDEO_DETAILS,

        [EnumMember(Value = "/surveil/video/launchtabs")]
        SURVEIL_VIDEO_LAUNCHTABS,

        [EnumMember(Value = "/surveil/video/alarms")]
        SURVEIL_VIDEO_ALARMS,

        [EnumMember(Value = "/surveil/video/relays")]
        SURVEIL_VIDEO_RELAYS,

        [EnumMember(Value = "/surveil/alarms")]
        SURVEIL_ALARMS,

        [EnumMember(Value = "/surveil/relays")]
        SURVEIL_RELAYS,

        [EnumMember(Value = "/surveil/sendvideo")]
        SURVEIL_SENDVIDEO,

        [EnumMember(Value = "/surveil/video/marks")]
        SURVEIL_VIDEO_MARKS,

        [EnumMember(Value = "/surveil/video/marks/locks")]
        SURVEIL_VIDEO_MARKS_LOCKS,

        [EnumMember(Value = "/surveil/video/record")]
        SURVEIL_VIDEO_RECORD,

        [EnumMember(Value = "/surveil/video/marks/delete")]
        SURVEIL_VIDEO_MARKS_DELETE,

        [EnumMember(Value = "/surveil/video/ptz")]
        SURVEIL_VIDEO_PTZ,

        [EnumMember(Value = "/surveil/video/ptz/config")]
        SURVEIL_VIDEO_PTZ_CONFIG,

        [EnumMember(Value = "/surveil/video/ptz/lock")]
        SURVEIL_VIDEO_PTZ_LOCK,

        [EnumMember(Value = "/invest")]
        INVEST,

        [EnumMember(Value = "/invest/clips")]
        INVEST_CLIPS,

        [EnumMember(Value = "/invest/clips/exports")]
        INVEST_CLIPS_EXPORTS,

        [EnumMember(Value = "/invest/clips/exports/download")]
        INVEST_CLIPS_EXPORTS_DOWNLOAD,

        [EnumMember(Value = "/invest/clips/exports/stream")]
        INVEST_CLIPS_EXPORTS_STREAM,

        [EnumMember(Value = "/invest/clips/exports/manage")]
        INVEST_CLIPS_EXPORTS_MANAGE,

        [EnumMember(Value = "/invest/clips/priexports")]
        INVEST_CLIPS_PRIEXPORTS,

        [EnumMember(Value = "/invest/clips/priexports/manage")]
        INVEST_CLIPS_PRIEXPORTS_MANAGE,

        [EnumMember(Value = "/invest/clips/priexports/to")]
        INVEST_CLIPS_PRIEXPORTS_TO,

        [EnumMember(Value = "/invest/clips/priexports/download")]
        INVEST_CLIPS_PRIEXPORTS_DOWNLOAD,

        [EnumMember(Value = "/invest/clips/priexports/stream")]
        INVEST_CLIPS_PRIEXPORTS_STREAM,

        [EnumMember(Value = "/invest/clips/locks")]
        INVEST_CLIPS_LOCKS,

        [EnumMember(Value = "/invest/clips/marks")]
        INVEST_CLIPS_MARKS,

        [EnumMember(Value = "/invest/clips/marks/locks")]
        INVEST_CLIPS_MARKS_LOCKS,

        [EnumMember(Value = "/invest/clips/edge")]
        INVEST_CLIPS_EDGE,

        [EnumMember(Value = "/plugin")]
        PLUGIN,

        [EnumMember(Value = "/plugin/useec")]
        PLUGIN_USEEC,

        [EnumMember(Value = "/plugin/usemap")]
        PLUGIN_USEMAP,

        [EnumMember(Value = "/plugin/usemap/view")]
        PLUGIN_USEMAP_VIEW,

        [EnumMember(Value = "/plugin/usemap/view/config")]
        PLUGIN_USEMAP_VIEW_CONFIG,

        [EnumMember(Value = "/plugin/usemap/view/markers")]
        PLUGIN_USEMAP_VIEW_MARKERS,

        [EnumMember(Value = "/super")]
        SUPER,

        [EnumMember(Value = "/super/multiview")]
        SUPER_MULTIVIEW,

        [EnumMember(Value = "/super/ptzpresets")]
        SUPER_PTZPRESETS,

        [EnumMember(Value = "/super/myreports")]
        SUPER_MYREPORTS,

        [EnumMember(Value = "/super/viewusrevents")]
        SUPER_VIEWUSREVENTS,

        [EnumMember(Value = "/super/viewworkspaces")]
        SUPER_VIEWWORKSPACES,

        [EnumMember(Value = "/super/workspaces")]
        SUPER_WORKSPACES,

        [EnumMember(Value = "/super/tours")]
        SUPER_TOURS,

        [EnumMember(Value = "/events")]
        EVENTS,

        [EnumMember(Value = "/events/handle")]
        EVENTS_HANDLE,

        [EnumMember(Value = "/events/settings")]
        EVENTS_SETTINGS,

        [EnumMember(Value = "/events/viewsysevents")]
        EVENTS_VIEWSYSEVENTS,

        [EnumMember(Value = "/usr")]
        USR,

        [EnumMember(Value = "/usr/accounts")]
        USR_ACCOUNTS,

        [EnumMember(Value = "/usr/accounts/aggregator")]
        USR_ACCOUNTS_AGGREGATOR,

        [EnumMember(Value = "/usr/accounts/assignroles")]
        USR_ACCOUNTS_ASSIGNROLES,

        [EnumMember(Value = "/usr/roles")]
        USR_ROLES,

        [EnumMember(Value = "/usr/resetpw")]
        USR_RESETPW,

        [EnumMember(Value = "/dev")]
        DEV,

        [EnumMember(Value = "/dev/monitorwalls")]
        DEV_MONITORWALLS,

        [EnumMember(Value = "/dev/io")]
        DEV_IO,

        [EnumMember(Value = "/dev/settings")]
        DEV_SETTINGS,

        [EnumMember(Value = "/dev/tags")]
        DEV_TAGS,

        [EnumMember(Value = "/dev/licenses")]
        DEV_LICENSES,

        [EnumMember(Value = "/dev/software")]
        DEV_SOFTWARE,

        [EnumMember(Value = "/dev/displays")]
        DEV_DISPLAYS,

        [EnumMember(Value = "/sys")]
        SYS,

        [EnumMember(Value = "/sys/licenses")]
        SYS_LICENSES,

        [EnumMember(Value = "/sys/recording")]
        SYS_RECORDING,

        [EnumMember(Value = "/sys/locale")]
        SYS_LOCALE,

        [EnumMember(Value = "/sys/servers")]
        SYS_SERVERS,

        [EnumMember(Value = "/sys/servers/members")]
        SYS_SERVERS_MEMBERS,

        [EnumMember(Value = "/sys/shortcuts")]
        SYS_SHORTCUTS,

        [EnumMember(Value = "/sys/viewhealth")]
        SYS_VIEWHEALTH,
    }

    /// <summary>
    /// Responsible for permission to view map.
    /// Deprecated - should not be used beyond v3.12
    /// </summary>
    public enum PermissionToVisibilityEnum
    {
        [EnumMember(Value = "_Surveil_Video")]
        SURVEIL_VIDEO,

        [EnumMember(Value = "_Surveil_Video_Details")]
        SURVEIL_VIDEO_DETAILS,

        [EnumMember(Value = "_Surveil_Video_Ptz")]
        SURVEIL_VIDEO_PTZ,

        [EnumMember(Value = "_Surveil_Video_Ptz_Lock")]
        SURVEIL_VIDEO_PTZ_LOCK,

        [EnumMember(Value = "_Surveil_Video_Marks")]
        SURVEIL_VIDEO_MARKS,

        [EnumMember(Value = "_Surveil_Video_Marks_Delete")]
        SURVEIL_VIDEO_MARKS_DELETE,

        [EnumMember(Value = "_Surveil_Video_Marks_Locks")]
        SURVEIL_VIDEO_MARKS_LOCKS,

        [EnumMember(Value = "_Surveil_Video_Record")]
        SURVEIL_VIDEO_RECORD,

        [EnumMember(Value = "_Surveil_Video_Ptz_Config")]
        SURVEIL_VIDEO_PTZ_CONFIG,

        [EnumMember(Value = "_Surveil_Video_Alarms")]
        SURVEIL_VIDEO_ALARMS,

        [EnumMember(Value = "_Surveil_Video_Relays")]
        SURVEIL_VIDEO_RELAYS,

        [EnumMember(Value = "_Surveil_Alarms")]
        SURVEIL_ALARMS,

        [EnumMember(Value = "_Surveil_Relays")]
        SURVEIL_RELAYS,

        [EnumMember(Value = "_Surveil_Video_Launchtabs")]
        SURVEIL_VIDEO_LAUNCHTABS,

        [EnumMember(Value = "_Surveil_sendVideo")]
        SURVEIL_SENDVIDEO,

        [EnumMember(Value = "_Internal_Admin")]
        INTERNAL_ADMIN,

        [EnumMember(Value = "_Internal_Aggregator")]
        INTERNAL_AGGREGATOR,

        [EnumMember(Value = "_Internal_User")]
        INTERNAL_USER,

        [EnumMember(Value = "_Invest_Clips")]
        INVEST_CLIPS,

        [EnumMember(Value = "_Invest_Clips_Locks")]
        INVEST_CLIPS_LOCKS,

        [EnumMember(Value = "_Invest_Clips_Exports_Delete")]
        INVEST_CLIPS_EXPORTS_DELETE,

        [EnumMember(Value = "_Invest_Clips_Exports_Protect")]
        INVEST_CLIPS_EXPORTS_PROTECT,

        [EnumMember(Value = "_Invest_Clips_Exports")]
        INVEST_CLIPS_EXPORTS,

        [EnumMember(Value = "_Invest_Clips_Exports_Download")]
        INVEST_CLIPS_EXPORTS_DOWNLOAD,

        [EnumMember(Value = "_Invest_Clips_Exports_Stream")]
        INVEST_CLIPS_EXPORTS_STREAM,

        [EnumMember(Value = "_Invest_Clips_Exports_Manage")]
        INVEST_CLIPS_EXPORTS_MANAGE,

        [EnumMember(Value = "_Invest_Clips_Priexports")]
        INVEST_CLIPS_PRIEXPORTS,

        [EnumMember(Value = "_Invest_Clips_Priexports_Manage")]
        INVEST_CLIPS_PRIEXPORTS_MANAGE,

        [EnumMember(Value = "_Invest_Clips_Priexports_To")]
        INVEST_CLIPS_PRIEXPORTS_TO,

        [EnumMember(Value = "_Invest_Clips_Priexports_Download")]
        INVEST_CLIPS_PRIEXPORTS_DOWNLOAD,

        [EnumMember(Value = "_Invest_Clips_Priexports_Stream")]
        INVEST_CLIPS_PRIEXPORTS_STREAM,

        [EnumMember(Value = "_Invest_Clips_Edge")]
        INVEST_CLIPS_EDGE,

        [EnumMember(Value = "_Plugin_Usemap")]
        PLUGIN_USEMAP,

        [EnumMember(Value = "_Plugin_Usemap_View")]
        PLUGIN_USEMAP_VIEW,

        [EnumMember(Value = "_Plugin_Usemap_View_Markers")]
        PLUGIN_USEMAP_VIEW_MARKERS,

        [EnumMember(Value = "_Plugin_Usemap_View_Config")]
        PLUGIN_USEMAP_VIEW_CONFIG,

        [EnumMember(Value = "_Plugin_Useec")]
        PLUGIN_USEEC,

        [EnumMember(Value = "_Dev_Tags")]
        DEV_TAGS,

        [EnumMember(Value = "_Dev_Licenses")]
        DEV_LICENSES,

        [EnumMember(Value = "_Dev_Software")]
        DEV_SOFTWARE,

        [EnumMember(Value = "_Dev_Settings")]
        DEV_SETTINGS,

        [EnumMember(Value = "_Dev_Monitorwalls")]
        DEV_MONITORWALLS, // Merged into _Dev_Displays.

        [EnumMember(Value = "_Dev_IO")]
        DEV_IO,

        [EnumMember(Value = "_Super_MyReports")]
        SUPER_MYREPORTS,

        [EnumMember(Value = "_Super_Ptzpresets")]
        SUPER_PTZPRESETS,

        [EnumMember(Value = "_Super_Tours")]
        SUPER_TOURS,

        [EnumMember(Value = "_Super_Viewworkspaces")]
        SUPER_VIEW_WORKSPACES,

        [EnumMember(Value = "_Super_Managedworkspaces")]
        SUPER_MANAGE_WORKSPACES,

        [EnumMember(Value = "_Super_Workspaces")]
        SUPER_WORKSPACES,

        [EnumMember(Value = "_Super_Viewusrevents")]
        SUPER_VIEW_USREVENTS,

        [EnumMember(Value = "_Super_Multiview")]
        SUPER_MULTIVIEW,

        [EnumMember(Value = "_Events_Viewsysevents")]
        EVENTS_VIEWS,

        [EnumMember(Value = "_Events_Handle")]
        EVENTS_HANDLE,

        [EnumMember(Value = "_Events_Settings")]
        EVENTS_SETTINGS,

        [EnumMember(Value = "_Usr_Accounts")]
        USR_ACCOUNTS,

        [EnumMember(Value = "_Usr_Accounts_Assignroles")]
        USR_ACCOUNTS_ASSIGNROLES,

        [EnumMember(Value = "_Usr_Accounts_Aggregator")]
        USR_ACCOUNTS_AGGREGATOR,

        [EnumMember(Value = "_Usr_Resetpw")]
        USR_RESETPW,

        [EnumMember(Value = "_Usr_Roles")]
        USR_ROLES,

        [EnumMember(Value = "_Sys_License")]
        SYS_LICENSE,

        [EnumMember(Value = "_Sys_Locale")]
        SYS_LOCALE,

        [EnumMember(Value = "_Sys_Shortcuts")]
        SYS_SHORTCUTS,

        [EnumMember(Value = "_Sys_Recording")]
        SYS_RECORDING,

        [EnumMember(Value = "_Sys_Viewhealth")]
        SYS_VIEWHEALTH,

        [EnumMember(Value = "_Sys_Servers")]
        SYS_SERVERS,

        [EnumMember(Value = "_Sys_Servers_Members")]
        SYS_SERVERS_MEMBERS
    }
}
