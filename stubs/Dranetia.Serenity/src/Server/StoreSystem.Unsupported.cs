// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the members of ISerSystem that the
// in-memory server does not hold. Properties keep what is set; calls are refused, no answer is made up.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Utils;

    public partial class StoreSystem
    {
        public ISerBookmarkManager BookmarkManager { get; set; }

        public bool CanManageTags { get; set; }

        public bool HasEventsPermission { get; set; } = true;

        public bool HasPlaybackPermission { get; set; } = true;

        public bool HasManageUserPermission { get; set; } = true;

        public Task<bool> HasManageLicensePermission() => Task.FromResult(true);

        public bool HasManageDevicePermission { get; set; } = true;

        public bool HasManageRulesPermission { get; set; } = true;

        public bool HasManageMonitorWallsPermission { get; set; } = true;

        public bool HasManageAnalyticSessionsPermission { get; set; } = true;

        public bool HasManageRolesPermission { get; set; } = true;

        public bool HasManageRecordingPermission { get; set; } = true;

        public bool HasManageViewsPermission { get; set; } = true;

        public bool HasConfigPermission { get; set; } = true;

        public bool HasAggregationPermission { get; set; } = true;

        public bool HasManageMapsPermission { get; set; } = true;

        public bool IsLicensed { get; set; }

        public ISerMonitorManager MonitorManager { get; set; }

        public string SerAuthToken { get; set; }

        public int SerBasePort { get; set; }

        public bool SerBaseSSL { get; set; }

        public bool HasClusterConfigPermission { get; set; } = true;

        public bool HasDeviceLink { get; set; }

        public Task<ISerSchedules> GetSchedulesAsync() => throw Unsupported();

        public Task<ISerFile> GetFileAsync(string id) => throw Unsupported();

        public Task<ISerSchedule> GetScheduleByNameAsync(string scheduleName, string scheduleId) => throw Unsupported();

        public Task<ISerSchedules> GetSchedulesLinksAsync() => throw Unsupported();

        public Task<ISerRole> GetRoleByNameAsync(string roleName) => throw Unsupported();

        public Task<ISerBookmarksAutoUnlock> GetBookmarksAutoUnlockAsync() => throw Unsupported();

        public Task<IList<ISerDataStorage>> GetDataStoragesAsync(string dataStorageId = null, bool includeEdge = false, bool restrictAggregatedDevices = false) => throw Unsupported();

        public Task<ISerMembers> GetMembersLinksAsync() => throw Unsupported();

        public Task<List<ISerMember>> GetMembersAsync() => throw Unsupported();

        public Task<ISerMember> GetMemberByIdAsync(string memberId) => throw Unsupported();

        public Task<ISerMember> GetMemberByHostAsync(string hostAddress, int hostPort) => throw Unsupported();

        public Task<List<ISerRole>> GetRolesAsync(IDictionary<string, string> queryParams) => throw Unsupported();

        public Task<IList<ISerSituation>> GetSituationsWithDataSourceIdAsync(bool forceReload = false) => throw Unsupported();

        public Task<List<ISerUser>> GetUsersByParamsAsync(IDictionary<string, string> queryParams) => throw Unsupported();

        public Task<bool> HasAddClientEventPermission() => Task.FromResult(true);

        public Task<bool> HasAddDevicePermission() => Task.FromResult(true);

        public Task<bool> HasAddExportPermission() => Task.FromResult(true);

        public bool HasManageExportsPermission() => true;

        public Task RefreshSituations() => throw Unsupported();

        public Task RefreshSourceListData() => throw Unsupported();

        public Task<ISerUsers> GetSerUsersAsync() => throw Unsupported();

        public Task<ISerNotifications> GetAllNotifications() => throw Unsupported();

        public Task<ISerSituations> GetSerSituationsAsync(int pageSize = 0, int pageStart = 0) => throw Unsupported();

        public Task<List<ISerUser>> GetUsersWithUserAccountandRolesEmbeddedAsync(Func<PageData<ISerUser>, bool> pageCallback) => throw Unsupported();

        public Task<int> GetMembersCountAsync() => throw Unsupported();

        public Task<ISerRoles> GetRolesLinksAsync() => throw Unsupported();

        public Task<bool> HasAddUserPermission() => Task.FromResult(true);

        public Task<ISerRole> GetRoleById(string roleId) => throw Unsupported();

        public Task<List<ISerRole>> GetRolesWithPrivilegesAsync(Func<PageData<ISerRole>, bool> pageCallback = null, string roleId = null) => throw Unsupported();

        public Task<IList<ISerDrawing>> GetAllDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback = null) => throw Unsupported();

        public Task<ISerNotifications> GetAllNotifications(bool includeContent = true) => throw Unsupported();

        public Task<ISerTimeTables> GetTimeTablesLinksAsync() => throw Unsupported();

        public Task<ISerTimeTables> GetTimeTablesAsync() => throw Unsupported();

        public Task<ISerTimeTable> GetTimeTableByIdAsync(string timeTableId) => throw Unsupported();

        public Task<ISerRules> GetRulesLinksAsync() => throw Unsupported();

        public Task<List<ISerAnalyticSession>> GetAnalyticSessionsAsync(string deviceId = null, string dataSourceId = null) => throw Unsupported();

        public Task<ISerAnalyticSessions> GetAnalyticSessionsLinksAsync() => throw Unsupported();

        public Task<ISerRules> GetRulesAsync() => throw Unsupported();

        public Task<ISerRule> GetRuleByIdAsync(string ruleId) => throw Unsupported();

        public Task<ISerAnalyticSession> GetAnalyticSessionByIdAsync(string analyticSessionId) => throw Unsupported();


        public Task<ISerRelayOutputs> GetSerRelayOutputs() => throw Unsupported();

        public Task<ISerDrivers> GetSerDrivers() => throw Unsupported();

        public Task<DateTimeOffset?> GetServerTimeAsync() => throw Unsupported();

        public Task<ISerRelayOutput> GetSerRelayOutputAsync(string id, bool forceRefresh = false) => throw Unsupported();

        public Task<ISerMonitor> GetSerMonitorAsync(string id) => throw Unsupported();

        public bool CanEdit { get; set; }

        public Task<IList<ISerReportTemplate>> GetAvailableReportTemplatesAsync() => throw Unsupported();

        public Task<IList<ISerDataSource>> GetDataSourcesByParams(Dictionary<string, string> parameters) => throw Unsupported();

        public Task<IList<ISerDataSource>> GetDataSourcesWithAnalyticConfigsAsync() => throw Unsupported();

        public Task<ISerDiscovery> GetDiscovery() => throw Unsupported();


        public Task<ISerConfigEvent> GetEventConfig() => throw Unsupported();

        public Task<ISerExports> GetExportsAsync() => throw Unsupported();

        public Task<ISerFiles> GetFilesAsync(string name) => throw Unsupported();

        public Task<ISerReports> GetReportsAsync() => throw Unsupported();

        public Task<ISerReportTemplates> GetReportTemplatesAsync(object arg0 = default) => throw Unsupported();

        public Task<ISerFiles> GetSerFilesAsync() => throw Unsupported();

        /// <summary>The in-memory server keeps this machine's clock: no difference.</summary>
        public Task<TimeSpan?> GetServerTimeDifferenceFromWorkstationTime() => Task.FromResult<TimeSpan?>(TimeSpan.Zero);

        public Task GetValidDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback) => throw Unsupported();

        public Task<bool> HasAdminPermission() => Task.FromResult(true);

        public bool HasManageFilesPermission { get; set; } = true;

        public Task<bool> SaveAsync() => throw Unsupported();

        public Task<bool> HasAddRolePermission() => Task.FromResult(true);

        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");
    }
}
