// Stand-in for the video server's client SDK (Dranetia.Serenity): the permissions a role's privilege grants;
// the EnumMember value is the name the server uses. FULLRIGHTS grants every other one. Past the two that the
// client code names, each is named after the permission members of the SDK that it grants.
namespace Dranetia.Serenity.Interfaces
{
    using System.Runtime.Serialization;

    public enum PermissionId
    {
        [EnumMember(Value = "FULLRIGHTS")]
        FULLRIGHTS,

        [EnumMember(Value = "ManageRoles")]
        ManageRoles,

        [EnumMember(Value = "ManageUsers")]
        ManageUsers,

        [EnumMember(Value = "Events")]
        Events,

        [EnumMember(Value = "AddClientEvent")]
        AddClientEvent,

        [EnumMember(Value = "Playback")]
        Playback,

        [EnumMember(Value = "ManageLicense")]
        ManageLicense,

        [EnumMember(Value = "ManageDevices")]
        ManageDevices,

        [EnumMember(Value = "ManageRules")]
        ManageRules,

        [EnumMember(Value = "ManageMonitorWalls")]
        ManageMonitorWalls,

        [EnumMember(Value = "ManageAnalyticSessions")]
        ManageAnalyticSessions,

        [EnumMember(Value = "ManageRecording")]
        ManageRecording,

        [EnumMember(Value = "ManageViews")]
        ManageViews,

        [EnumMember(Value = "Config")]
        Config,

        [EnumMember(Value = "ClusterConfig")]
        ClusterConfig,

        [EnumMember(Value = "Aggregation")]
        Aggregation,

        [EnumMember(Value = "ManageMaps")]
        ManageMaps,

        [EnumMember(Value = "ManageFiles")]
        ManageFiles,

        [EnumMember(Value = "ManageTags")]
        ManageTags,

        [EnumMember(Value = "ManageExports")]
        ManageExports,

        [EnumMember(Value = "ManageBookmarks")]
        ManageBookmarks,

        [EnumMember(Value = "LockBookmarks")]
        LockBookmarks,

        [EnumMember(Value = "LockPtz")]
        LockPtz,

        [EnumMember(Value = "CollabTab")]
        CollabTab,
    }
}
