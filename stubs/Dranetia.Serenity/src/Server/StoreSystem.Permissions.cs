// Stand-in for the video server behind the client SDK (Dranetia.Serenity): what the logged-in user may do on the
// system, as the privileges of the user's roles grant it (see PermissionId: a privilege grants its path and those
// below it; FULLRIGHTS grants all).
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        public bool CanManageTags => Holds(PermissionId.ManageTags);

        public bool HasEventsPermission => Holds(PermissionId.Events);

        public bool HasPlaybackPermission => Holds(PermissionId.Playback);

        public bool HasManageUserPermission => Holds(PermissionId.ManageUsers);

        public Task<bool> HasManageLicensePermission() => Task.FromResult(Holds(PermissionId.ManageLicense));

        public bool HasManageDevicePermission => Holds(PermissionId.ManageDevices);

        public bool HasManageRulesPermission => Holds(PermissionId.ManageRules);

        public bool HasManageMonitorWallsPermission => Holds(PermissionId.ManageMonitorWalls);

        public bool HasManageAnalyticSessionsPermission => Holds(PermissionId.ManageDevices);

        public bool HasManageRolesPermission => Holds(PermissionId.ManageRoles);

        public bool HasManageRecordingPermission => Holds(PermissionId.ManageRecording);

        public bool HasManageViewsPermission => Holds(PermissionId.ManageViews);

        public bool HasConfigPermission => Holds(PermissionId.Config);

        public bool HasAggregationPermission => Holds(PermissionId.Aggregation);

        public bool HasManageMapsPermission => Holds(PermissionId.ManageMaps);

        public bool HasClusterConfigPermission => Holds(PermissionId.ClusterConfig);

        public bool HasManageFilesPermission => Holds(PermissionId.ManageFiles);

        /// <summary>Whether the user may edit the system's own settings: its configuration permission.</summary>
        public bool CanEdit => Holds(PermissionId.Config);

        public Task<bool> HasAddClientEventPermission() => Task.FromResult(Holds(PermissionId.AddClientEvent));

        public Task<bool> HasAddDevicePermission() => Task.FromResult(Holds(PermissionId.ManageDevices));

        public Task<bool> HasAddExportPermission() => Task.FromResult(Holds(PermissionId.AddExport));

        public bool HasManageExportsPermission() => Holds(PermissionId.ManageExports);

        public Task<bool> HasAddUserPermission() => Task.FromResult(Holds(PermissionId.ManageUsers));

        public Task<bool> HasAdminPermission() => Task.FromResult(Holds(PermissionId.FULLRIGHTS));

        public Task<bool> HasAddRolePermission() => Task.FromResult(Holds(PermissionId.ManageRoles));

        internal bool Holds(PermissionId permission) => _user.Holds(permission);
    }
}
