// Stand-in for the video server's client SDK (Dranetia.Serenity): the permissions a role's privilege grants. The
// EnumMember value is the permission's path in the server's permission schema, as the configuration app's
// PermissionSchemaEnum names them; a privilege grants its path and the paths below it, FULLRIGHTS every one.
namespace Dranetia.Serenity.Interfaces
{
    using System.Runtime.Serialization;

    public enum PermissionId
    {
        [EnumMember(Value = "/internal/admin")]
        FULLRIGHTS,

        [EnumMember(Value = "/usr/roles")]
        ManageRoles,

        [EnumMember(Value = "/internal")]
        Internal,

        [EnumMember(Value = "/internal/aggregator")]
        Aggregation,

        [EnumMember(Value = "/surveil")]
        Surveil,

        [EnumMember(Value = "/surveil/video")]
        Live,

        [EnumMember(Value = "/surveil/video/marks")]
        ManageBookmarks,

        [EnumMember(Value = "/surveil/video/marks/locks")]
        LockBookmarks,

        [EnumMember(Value = "/surveil/video/ptz")]
        Ptz,

        [EnumMember(Value = "/surveil/video/ptz/lock")]
        LockPtz,

        [EnumMember(Value = "/invest")]
        Invest,

        [EnumMember(Value = "/invest/clips")]
        Playback,

        [EnumMember(Value = "/invest/clips/exports")]
        AddExport,

        [EnumMember(Value = "/invest/clips/exports/manage")]
        ManageExports,

        [EnumMember(Value = "/invest/clips/exports/download")]
        DownloadExport,

        [EnumMember(Value = "/plugin")]
        Plugin,

        [EnumMember(Value = "/plugin/usemap")]
        Maps,

        [EnumMember(Value = "/plugin/usemap/view")]
        ViewMaps,

        [EnumMember(Value = "/plugin/usemap/view/config")]
        ManageMaps,

        [EnumMember(Value = "/super")]
        Super,

        [EnumMember(Value = "/super/viewworkspaces")]
        ViewWorkspaces,

        [EnumMember(Value = "/super/workspaces")]
        ManageViews,

        [EnumMember(Value = "/events")]
        Events,

        [EnumMember(Value = "/events/handle")]
        AddClientEvent,

        [EnumMember(Value = "/events/settings")]
        ManageRules,

        [EnumMember(Value = "/usr")]
        Users,

        [EnumMember(Value = "/usr/accounts")]
        ManageUsers,

        [EnumMember(Value = "/usr/accounts/assignroles")]
        AssignRoles,

        [EnumMember(Value = "/dev")]
        Devices,

        [EnumMember(Value = "/dev/settings")]
        ManageDevices,

        [EnumMember(Value = "/dev/monitorwalls")]
        ManageMonitorWalls,

        [EnumMember(Value = "/dev/tags")]
        ManageTags,

        [EnumMember(Value = "/dev/software")]
        ManageFiles,

        [EnumMember(Value = "/sys")]
        Config,

        [EnumMember(Value = "/sys/licenses")]
        ManageLicense,

        [EnumMember(Value = "/sys/recording")]
        ManageRecording,

        [EnumMember(Value = "/sys/servers")]
        ClusterConfig,
    }
}
