// Stand-in for the video server's client SDK (Dranetia.Serenity): a video system the client is logged in to.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public interface ISerSystem : IDisposable
    {
        ISerBookmarkManager BookmarkManager { get; }
        bool CanManageTags { get; }
        bool HasEventsPermission { get; }
        bool HasPlaybackPermission { get; }
        bool HasManageUserPermission { get; }
        Task<bool> HasManageLicensePermission();
        bool HasManageDevicePermission { get; }
        bool HasManageRulesPermission { get; }
        bool HasManageMonitorWallsPermission { get; }
        bool HasManageAnalyticSessionsPermission { get; }
        bool HasManageRolesPermission { get; }
        bool HasManageRecordingPermission { get; }
        bool HasManageViewsPermission { get; }
        bool HasConfigPermission { get; }
        bool HasAggregationPermission { get; }
        bool HasManageMapsPermission { get; }
        string ID { get; }
        bool IsLicensed { get; }
        ISerMonitorManager MonitorManager { get; }
        string Name { get; set; }
        string SerAuthToken { get; }
        int SerBasePort { get; }
        bool SerBaseSSL { get; }
        string SerBaseURI { get; }
        string UserName { get; }
        string Version { get; }
        bool HasClusterConfigPermission { get; }
        bool HasDeviceLink { get; }
        Task<bool> AddClientEvent(ISerNewEvent newEvent);
        Task<bool> AddClientEvent2(ISerNewEvent newEvent);
        Task<SerenityResponse> AddDevice(ISerNewDevice newDevice);
        Task<ISerSchedules> GetSchedulesAsync();
        Task<ISerSchedule> GetScheduleByNameAsync(string scheduleName, string scheduleId);
        Task<ISerSchedules> GetSchedulesLinksAsync();
        Task<bool> AddExport(ISerNewExport serNewExport);
        Task<ISerRole> GetRoleByNameAsync(string roleName);
        Task<bool> DoesUIOrMonitorDeviceAlreadyExist(string workstationName);
        Task<IList<ISerDataSource>> GetAllDataSourcesAsync(Func<PageData<ISerDataSource>, bool> pageCallback);
        Task<IList<ISerDataSource>> GetAllDataSourcesAsync(string dataSourceId = null, bool embedStorageDetails = false, IList<string> tags = null, Func<PageData<ISerDataSource>, bool> pageCallback = null, int pageSize = 100, IList<ISerTag> allTags = null, bool restrictAggregatedDevices = true, string dataSourceType = null, bool embedDeviceDetails = false, bool embedDeviceProperties = false);
        Task<IList<ISerDevice>> GetAllDevicesAsync(string deviceID = null, DeviceType? typeFilter = null, bool embedDataSources = false, Func<PageData<ISerDevice>, bool> pageCallback = null, int pageSize = 100);
        Task<IList<ISerClip>> GetClipsAsync(ClipType type, DateTime startTime, DateTime endTime, string dataSourceID);
        Task<ISerConfigVxCluster> GetConfigVxClusterAsync();
        Task<ISerBookmarksAutoUnlock> GetBookmarksAutoUnlockAsync();
        Task<ISerDataSource> GetDataSourceAsync(string id);
        Task<List<ISerTag>> GetDataSourceTags(ISerDataSource datasource);
        Task<IList<ISerDataStorage>> GetDataStoragesAsync(string dataStorageId = null, bool includeEdge = false, bool restrictAggregatedDevices = false);
        Task<List<ISerDevice>> GetDevicesAsync(string deviceID = null, DeviceType? type = null, bool queryBySystemID = false);

        Task<List<ISerDevice>> GetDevicesAsync(string deviceId, DeviceType? deviceTypeInfo, DeviceEmbedOptions embedOptions,
            Func<PageData<ISerDevice>, bool> pageCallback = null, int pageSize = 100, IList<string> tags = null, IList<ISerTag> allTags = null,
            bool restrictAggregatedDevices = true);

        ISerEventManager EventManager { get; }
        Task<List<ISerDevice>> GetDevicesByTagAsync(IList<string> tags, IList<ISerTag> allTags);
        Task<ISerLicense> GetLicenseAsync();
        Task<ISerMembers> GetMembersLinksAsync();
        Task<List<ISerMember>> GetMembersAsync();
        Task<ISerMember> GetMemberByIdAsync(string memberId);
        Task<ISerMember> GetMemberByHostAsync(string hostAddress, int hostPort);
        Task<IList<ISerEvent>> GetRetroactiveClientPushWebSocketEvents(int maxEvents, DateTime searchStartTime);
        Task<IList<ISerEvent>> GetRetroactiveWebSocketEvents(int maxEvents, DateTime? searchStartTime = null);
        Task<List<ISerRole>> GetRolesAsync(IDictionary<string, string> queryParams);
        Task<ISerDataObjects> GetSerDataObjectsAsync();
        Task<ISerDataObjects> GetSerDataObjectsAsync(string clientType, bool create = false);
        Task<ISerEventNotifier> GetSerEventNotifierAsync(bool userNotifications);
        Task<ISerEventNotifier> GetSerEventNotifierAsync(bool userNotifications, bool allEvents);
        Task<IList<ISerSituation>> GetSituationsAsync(IDictionary<string, string> queryParams = null, bool forceReload = false);
        Task<IList<ISerSituation>> GetSituations(Func<PageData<ISerSituation>, bool> pageCallback = null, string situationType = null);
        Task<IList<ISerSituation>> GetSituationsWithDataSourceIdAsync(bool forceReload = false);
        Task<IList<ISerDevice>> GetUIAndMonitorDevicesAsync(string workstationIp = null, bool ignoreSystemID = false);
        Task<ISerUser> GetUserAsync();
        Task<List<ISerUser>> GetUsersAsync();
        Task<List<ISerUser>> GetUsersByParamsAsync(IDictionary<string, string> queryParams);
        Task<ISerUser> GetUsersByIdAsync(string userId);
        Task<bool> HasAddClientEventPermission();
        Task<bool> HasAddDevicePermission();
        Task<bool> HasAddExportPermission();
        bool HasManageExportsPermission();
        Task RefreshSituations();
        Task RefreshSourceListData();
        Task<ISerUsers> GetSerUsersAsync();
        Task<ISerNotifications> GetAllNotifications();
        Task<ISerSituations> GetSerSituationsAsync(int pageSize = 0, int pageStart = 0);
        Task<List<ISerUser>> GetUsersWithUserAccountandRolesEmbeddedAsync(Func<PageData<ISerUser>, bool> pageCallback);
        Task<ISerUser> GetUsersByNameAsync(string userName, bool includeRoleDetails = false);
        Task<int> GetMembersCountAsync();
        Task<ISerRoles> GetRolesLinksAsync();
        Task<bool> HasAddUserPermission();
        Task<ISerDevice> GetSystemDeviceAsync();
        Task<ISerRole> GetRoleById(string roleId);
        Task<List<ISerRole>> GetRolesWithPrivilegesAsync(Func<PageData<ISerRole>, bool> pageCallback = null, string roleId = null);
        Task<IList<ISerDevice>> GetAllDevicesAsync(string deviceID = null, DeviceType? typeFilter = null, bool embedDataSources = false, Func<PageData<ISerDevice>, bool> pageCallback = null, int pageSize = 100, IList<string> tags = null, IList<ISerTag> allTags = null);
        Task<IList<ISerDrawing>> GetAllDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback = null);
        Task<ISerNotifications> GetAllNotifications(bool includeContent = true);
        Task<IList<ISerSituation>> GetSituations(Func<PageData<ISerSituation>, bool> pageCallback, string situationType, bool embedNotification, string sourceDeviceId = null);
        Task<IList<ISerTag>> GetAllFolderTags();
        Task<IList<ISerTag>> GetAllNonFolderTags();
        Task<ISerTimeTables> GetTimeTablesLinksAsync();
        Task<ISerTimeTables> GetTimeTablesAsync();
        Task<ISerTimeTable> GetTimeTableByIdAsync(string timeTableId);
        Task<ISerRules> GetRulesLinksAsync();
        Task<ISerMonitorWalls> GetMonitorWallsAsync();
        Task<ISerMonitorWalls> GetMonitorWallsLinksAsync();
        Task<List<ISerAnalyticSession>> GetAnalyticSessionsAsync(string deviceId = null, string dataSourceId = null);
        Task<ISerAnalyticSessions> GetAnalyticSessionsLinksAsync();
        Task<ISerRules> GetRulesAsync();
        Task<ISerRule> GetRuleByIdAsync(string ruleId);
        Task<ISerMonitorWall> GetMonitorWallByIdAsync(string monitorWallId);
        Task<ISerAnalyticSession> GetAnalyticSessionByIdAsync(string analyticSessionId);
        Task<IEnumerable<ISerDataSource>> GetDataSourcesByDataSourceNumbersAsync(IEnumerable<int> dataSourceNumbers, Func<PageData<ISerDataSource>, bool> pageCallback = null);
        Task<ISerDrawings> GetDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback = null, IDictionary<string, string> queryParams = null);
        Task<ISerRelayOutputs> GetSerRelayOutputs();
        Task<ISerAlarmInputs> GetSerAlarmInputs(bool refresh = false, Func<PageData<ISerAlarmInput>, bool> pageCallback = null, IDictionary<string, string> queryParams = null);
        Task<SaveBookmarkResultType> AddBookmark(string dataSourceId, string name, string description, string groupId, DateTime time, DateTime? lockStart, DateTime? lockEnd);
        Task<ISerDrivers> GetSerDrivers();
        Task<DateTimeOffset?> GetServerTimeAsync();
        Task<IList<ISerTag>> GetResourceTags(string resourceId);
        Task<int> GetDataSourcesCountAsync(IDictionary<string, string> queryParams, bool includeAggregatedSources = false);
        Task<ISerRelayOutput> GetSerRelayOutputAsync(string id, bool forceRefresh = false);
        Task<ISerAlarmInput> GetSerAlarmInputAsync(string id, bool forceRefresh = false);
        Task<ISerMonitor> GetSerMonitorAsync(string id);
        Task<ISerAccessPoint> GetAccessPointAsync(string id = default, bool forceRefresh = default);

        bool CanEdit { get; }

        Task<IList<ISerReportTemplate>> GetAvailableReportTemplatesAsync();

        Task<ISerConfig> GetConfigAsync();

        Task<IList<ISerDataSource>> GetDataSourcesByParams(Dictionary<string, string> parameters);

        Task<IList<ISerDataSource>> GetDataSourcesWithAnalyticConfigsAsync();

        Task<ISerDiscovery> GetDiscovery();

        Task<ISerDrawings> GetEmptyDrawingsCollection();

        Task<ISerConfigEvent> GetEventConfig();

        Task<ISerExports> GetExportsAsync();

        Task<ISerFiles> GetFilesAsync(string name);

        Task<ISerFile> GetFileAsync(string id);

        Task<ISerReports> GetReportsAsync();

        Task<ISerReportTemplates> GetReportTemplatesAsync(object arg0 = default);

        Task<ISerFiles> GetSerFilesAsync();

        Task<TimeSpan?> GetServerTimeDifferenceFromWorkstationTime();

        Task GetValidDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback);

        Task<bool> HasAdminPermission();

        bool HasManageFilesPermission { get; }

        Task<bool> SaveAsync();

        Task<bool> HasAddRolePermission();
    }
}
