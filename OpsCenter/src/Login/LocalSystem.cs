/*
 * Represents a login target with no server behind it, built around one local administrator
 * account. The constructor creates that user from the given name and puts it in a one-item user
 * list, then assigns an event manager produced by NSubstitute. User queries return that same admin
 * object or that same list. Data-object queries go to LocalDataObjectFile, and the variant that
 * takes a client type also passes the admin's name. Most other device, event, situation and role
 * queries return new empty lists or null results without using their arguments. Permission members
 * mix fixed true and false values with auto-properties that nothing in the class sets.
 */
using NSubstitute;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.UI.Util.LocalDataObjects;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Login
{
    public class LocalSystem : ModifiableResource, ISerSystem
    {
        #region Fields
        /// <summary>
        /// Returned by ID. Because it is a constant, every instance reports the same identifier no
        /// matter what Name is set to.
        /// </summary>
        public const string LOCAL_ID = "LOCAL_ADMIN";
        /// <summary>
        /// Assigned only in the constructor. GetUserAsync and GetUsersByIdAsync return this
        /// instance, UserName reads its Name, and GetSerDataObjectsAsync with a client type passes
        /// that Name, so all of these stay consistent with each other.
        /// </summary>
        private ISerUser _localAdmin;
        /// <summary>
        /// After construction it holds exactly one entry, _localAdmin. GetUsersAsync returns this
        /// same List object rather than a copy, so anything a caller adds or removes is seen by
        /// later calls.
        /// </summary>
        private List<ISerUser> _userList;
        /// <summary>
        /// Display name, kept separate from the admin's user name. It starts as "local" and changes
        /// only through the Name setter.
        /// </summary>
        private string _name = "local";
        #endregion Fields

        #region Public Properties
        /// <summary>
        /// Order matters here: the admin is created before it is added to the list, so the list and
        /// _localAdmin refer to the same object. The userName argument is passed straight to
        /// LocalUser and later comes back through UserName.
        /// </summary>
        public LocalSystem(string userName)
        {
            _localAdmin = new LocalUser(userName);
            _userList = new List<ISerUser>();
            _userList.Add(_localAdmin);
            // This is the only assignment of EventManager, because its setter is private. After
            // construction it is a non-null object created by NSubstitute's Substitute.For, so
            // callers can use it without a null check.
            this.EventManager = Substitute.For<ISerEventManager>();
        }

        /// <summary>
        /// Returns null on every read, so code that dereferences BookmarkManager, DataSources,
        /// Events, Members or MonitorManager on this system must check for null first.
        /// </summary>
        public ISerBookmarkManager BookmarkManager
        {
            get { return null; }
        }

        /// <summary>
        /// Fixed at false, so any UI that depends on this flag treats tags as read-only for the
        /// local system.
        /// </summary>
        public bool CanManageTags
        {
            get { return false; }
        }

        public IAsyncCollection<ISerDataSource> DataSources
        {
            get { return null; }
        }
        public IAsyncCollection<ISerEvent> Events
        {
            get { return null; }
        }

        public AsyncVirtualizingCollection<ISerExport> Exports
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public ISerEventManager EventManager
        {
            get;
            private set;
        }

        /// <summary>
        /// Get-only auto-property with an initializer. It is true from construction and nothing can
        /// change it afterwards. HasPlaybackPermission below behaves the same way.
        /// </summary>
        public bool HasEventsPermission
        {
            get;
        } = true;

        public bool HasPlaybackPermission
        {
            get;
        } = true;

        /// <summary>
        /// The private setter is never called in this class. This flag and the other
        /// HasManage*Permission auto-properties with private setters therefore keep bool's default
        /// value of false.
        /// </summary>
        public bool HasManageUserPermission
        {
            get;
            private set;
        }
        public bool HasManageLicensePermission
        {
            get;
            private set;
        }
        public bool HasManageDevicePermission
        {
            get;
            private set;
        }
        public bool HasManageRulesPermission
        {
            get;
            private set;
        }
        public bool HasManageMonitorWallsPermission
        {
            get;
            private set;
        }
        public bool HasManageAnalyticSessionsPermission
        {
            get;
            private set;
        }
        public bool HasManageRolesPermission
        {
            get;
            private set;
        }

        public bool HasManageRecordingPermission
        {
            get { throw new NotImplementedException(); }
        }

        public bool HasManageViewsPermission
        {
            get;
            private set;
        }
        public bool HasConfigPermission
        {
            get;
            private set;
        }
        public bool HasAggregationPermission
        {
            get;
            private set;
        }
        public bool HasManageMapsPermission
        {
            get;
            private set;
        }

        /// <summary>
        /// Ignores _name and returns the constant, so renaming the system through Name does not
        /// change its identity.
        /// </summary>
        public string ID
        {
            get { return LOCAL_ID; }
        }
        /// <summary>
        /// Fixed at true, so license checks pass for the local system without any license lookup.
        /// </summary>
        public bool IsLicensed
        {
            get { return true; }
        }

        public AsyncVirtualizingCollection<ISerMember> Members
        {
            get { return null; }
        }

        public ISerMonitorManager MonitorManager
        {
            get { return null; }
        }

        /// <summary>
        /// Plain read/write wrapper over _name with no validation. Null or an empty string is
        /// stored as given.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string SerAuthToken
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public int SerBasePort
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool SerBaseSSL
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public string SerBaseURI
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Reads through to the admin user each time, so it reflects whatever Name that LocalUser
        /// object reports at the moment of the call.
        /// </summary>
        public string UserName
        {
            get { return _localAdmin.Name; }
        }

        public string Version
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool HasClusterConfigPermission
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool HasDeviceLink
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        #endregion Public Properties

        #region Public Methods
        public Task<bool> HasAddRolePermission()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Ignores newEvent and completes with false. The await on an already completed
        /// Task.FromResult returns straight away, so the method finishes synchronously.
        /// </summary>
        public async Task<bool> AddClientEvent(ISerNewEvent newEvent)
        {
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Behaves the same as AddClientEvent: newEvent is ignored and the result is false.
        /// </summary>
        public async Task<bool> AddClientEvent2(ISerNewEvent newEvent)
        {
            return await Task.FromResult(false);
        }

        public Task<SerenityResponse> AddDevice(ISerNewDevice newDevice)
        {
            throw new NotImplementedException();
        }

        public async Task<IList<ISerSchedule>> GetSchedulesAsync()
        {
            throw new NotImplementedException();
        }

        public async Task<ISerSchedule> GetScheduleByNameAsync(string scheduleName, string scheduleId)
        {
            throw new NotImplementedException();

        }

        public async Task<ISerSchedules> GetSchedulesLinksAsync()
        {
            throw new NotImplementedException();
        }

        public Task<bool> AddExport(ISerNewExport serNewExport)
        {
            throw new NotImplementedException();
        }

        public Task<ISerRole> GetRoleByNameAsync(string roleName)
        {
            throw new NotImplementedException();
        }
        #endregion Public Methods

        #region ISerSystem interface implementation
        /// <summary>
        /// Empty because the class holds no handles or connections of its own. The user list and
        /// the event manager are simply left for garbage collection.
        /// </summary>
        public void Dispose()
        {
        }

        public Task<bool> DoesUIOrMonitorDeviceAlreadyExist(string workstationName)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerDataSource>> GetAllDataSourcesAsync(Func<PageData<ISerDataSource>, bool> pageCallback = null)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerDataSource>> GetAllDataSourcesAsync(string dataSourceId = null, bool embedStorageDetails = false, IList<string> tags = null, Func<PageData<ISerDataSource>, bool> pageCallback = null, int pageSize = 100, IList<ISerTag> allTags = null, bool restrictAggregatedDevices = true, string dataSourceType = null, bool embedDeviceDetails = false, bool embedDeviceProperties = false)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerDevice>> GetAllDevicesAsync(string deviceID = null, DeviceType? typeFilter = null, bool embedDataSources = false, Func<PageData<ISerDevice>, bool> pageCallback = null, int pageSize = 100)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerClip>> GetClipsAsync(ClipType type, DateTime startTime, DateTime endTime, string dataSourceID)
        {
            throw new NotImplementedException();
        }

        public Task<ISerConfigVxCluster> GetConfigVxClusterAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerBookmarksAutoUnlock> GetBookmarksAutoUnlockAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerDataSource> GetDataSourceAsync(string id)
        {
            throw new NotImplementedException();
        }

        public Task<List<ISerTag>> GetDataSourceTags(ISerDataSource datasource)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerDataStorage>> GetDataStoragesAsync(string dataStorageId = null, bool includeEdge = false, bool restrictAggregatedDevices = false)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Every filter, paging and tag argument is ignored. The result is a new empty list on each
        /// call, so callers may change it without affecting later results.
        /// </summary>
        public Task<List<ISerDevice>> GetDevicesAsync(string deviceId, DeviceType? deviceTypeInfo, DeviceEmbedOptions embedOptions,
            Func<PageData<ISerDevice>, bool> pageCallback = null, int pageSize = 100, IList<string> tags = null, IList<ISerTag> allTags = null,
            bool restrictAggregatedDevices = true)
        {
            return Task.FromResult(new List<ISerDevice>());
        }

        /// <summary>
        /// Also returns a new empty list regardless of deviceID, typeFilter or queryBySystemID.
        /// </summary>
        public Task<List<ISerDevice>> GetDevicesAsync(string deviceID = null, DeviceType? typeFilter = null, bool queryBySystemID = false)
        {
            return Task.FromResult(new List<ISerDevice>());
        }

        /// <summary>
        /// The tags and allTags arguments are ignored, and the result is a new empty list on each
        /// call.
        /// </summary>
        public Task<List<ISerDevice>> GetDevicesByTagAsync(IList<string> tags, IList<ISerTag> allTags)
        {
            return Task.FromResult(new List<ISerDevice>());
        }

        public Task<ISerLicense> GetLicenseAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerMembers> GetMembersLinksAsync()
        {
            throw new NotImplementedException();
        }

        public Task<List<ISerMember>> GetMembersAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerMember> GetMemberByIdAsync(string memberId)
        {
            throw new NotImplementedException();
        }

        public Task<ISerMember> GetMemberByHostAsync(string hostAddress, int hostPort)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The cast to IList is needed because Task&lt;T&gt; is invariant. Task.FromResult(new
        /// List&lt;ISerEvent&gt;()) would produce Task&lt;List&lt;ISerEvent&gt;&gt;, which cannot
        /// be returned as Task&lt;IList&lt;ISerEvent&gt;&gt;. maxEvents and searchStartTime are
        /// ignored.
        /// </summary>
        public Task<IList<ISerEvent>> GetRetroactiveClientPushWebSocketEvents(int maxEvents, DateTime searchStartTime)
        {
            return Task.FromResult((IList<ISerEvent>)new List<ISerEvent>());
        }

        /// <summary>
        /// Uses the same cast as above for Task invariance. It returns an empty event list whether
        /// or not searchStartTime is given.
        /// </summary>
        public Task<IList<ISerEvent>> GetRetroactiveWebSocketEvents(int maxEvents, DateTime? searchStartTime = null)
        {
            return Task.FromResult((IList<ISerEvent>)new List<ISerEvent>());
        }

        /// <summary>
        /// queryParams is ignored, and a new empty role list is returned on each call.
        /// </summary>
        public Task<List<ISerRole>> GetRolesAsync(IDictionary<string, string> queryParams)
        {
            return Task.FromResult(new List<ISerRole>());
        }

        /// <summary>
        /// Hands off to LocalDataObjectFile.GetDataObjects(). The cast to ISerDataObjects lets
        /// FromResult build Task&lt;ISerDataObjects&gt;. Because this method is not async, any
        /// exception from GetDataObjects is thrown straight from this call instead of being stored
        /// in a returned Task.
        /// </summary>
        public Task<ISerDataObjects> GetSerDataObjectsAsync()
        {
            return Task.FromResult((ISerDataObjects)LocalDataObjectFile.GetDataObjects());
        }

        /// <summary>
        /// Passes clientType, the create flag and the local admin's name to LocalDataObjectFile.
        /// Because this overload is async, an exception from GetDataObjects is stored in the
        /// returned Task and only surfaces when that Task is awaited.
        /// </summary>
        public async Task<ISerDataObjects> GetSerDataObjectsAsync(string clientType, bool create)
        {
            return await Task.FromResult((ISerDataObjects)LocalDataObjectFile.GetDataObjects(clientType, create, _localAdmin.Name));
        }

        /// <summary>
        /// Completes with a null notifier whatever userNotifications is, so subscribers must handle
        /// a null result. The overload below behaves the same way.
        /// </summary>
        public Task<ISerEventNotifier> GetSerEventNotifierAsync(bool userNotifications)
        {
            return Task.FromResult<ISerEventNotifier>(null);
        }

        public Task<ISerEventNotifier> GetSerEventNotifierAsync(bool userNotifications, bool allEvents)
        {
            return Task.FromResult<ISerEventNotifier>(null);
        }

        /// <summary>
        /// queryParams and forceReload are ignored, and the result is a new empty situation list,
        /// cast to IList to match the Task type.
        /// </summary>
        public Task<IList<ISerSituation>> GetSituationsAsync(IDictionary<string, string> queryParams = null, bool forceReload = false)
        {
            return Task.FromResult((IList<ISerSituation>)new List<ISerSituation>());
        }

        public Task<IList<ISerSituation>> GetSituations(Func<PageData<ISerSituation>, bool> pageCallback = null, string situationType = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns an empty situation list whatever forceReload is.
        /// </summary>
        public Task<IList<ISerSituation>> GetSituationsWithDataSourceIdAsync(bool forceReload = false)
        {
            return Task.FromResult((IList<ISerSituation>)new List<ISerSituation>());
        }

        /// <summary>
        /// workstationIp and ignoreSystemID are ignored. The cast to IList again satisfies
        /// Task&lt;IList&lt;ISerDevice&gt;&gt;.
        /// </summary>
        public Task<IList<ISerDevice>> GetUIAndMonitorDevicesAsync(string workstationIp = null, bool ignoreSystemID = false)
        {
            return Task.FromResult((IList<ISerDevice>)new List<ISerDevice>());
        }

        /// <summary>
        /// Completes with the single admin created in the constructor, so repeated calls give the
        /// same object.
        /// </summary>
        public Task<ISerUser> GetUserAsync()
        {
            return Task.FromResult(_localAdmin);
        }

        /// <summary>
        /// Returns the shared _userList, not a copy. For example, a caller that adds a second user
        /// to the result will see two entries on the next call.
        /// </summary>
        public Task<List<ISerUser>> GetUsersAsync()
        {
            return Task.FromResult(_userList);
        }

        /// <summary>
        /// queryParams is ignored, and the result is a new empty list, not _userList. Filtered
        /// lookups therefore never find the admin, even though GetUsersAsync includes it.
        /// </summary>
        public Task<List<ISerUser>> GetUsersByParamsAsync(IDictionary<string, string> queryParams)
        {
            return Task.FromResult(new List<ISerUser>());
        }
        /// <summary>
        /// Returns the admin for any userId, including null or an id that does not match, so this
        /// lookup cannot fail.
        /// </summary>
        public Task<ISerUser> GetUsersByIdAsync(string userId)
        {
            return Task.FromResult(_localAdmin);
        }

        /// <summary>
        /// Each of the Task-based add permissions below (client event, device, export) completes
        /// with false, so matching add actions are denied.
        /// </summary>
        public Task<bool> HasAddClientEventPermission()
        {
            return Task.FromResult(false);
        }

        public Task<bool> HasAddDevicePermission()
        {
            return Task.FromResult(false);
        }

        public Task<bool> HasAddExportPermission()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Unlike the neighbouring Task-based permission checks, this one is synchronous and
        /// returns true.
        /// </summary>
        public bool HasManageExportsPermission()
        {
            return true;
        }

        /// <summary>
        /// Returns an already completed Task. The false value inside is not visible through the
        /// non-generic Task type, so awaiting this just continues with nothing reloaded.
        /// RefreshSourceListData works the same way.
        /// </summary>
        public Task RefreshSituations()
        {
            return Task.FromResult(false);
        }

        public Task RefreshSourceListData()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Completes with a null ISerUsers. The cast gives FromResult the interface type it needs.
        /// </summary>
        public Task<ISerUsers> GetSerUsersAsync()
        {
            return Task.FromResult((ISerUsers)null);
        }

        public Task<ISerNotifications> GetAllNotifications()
        {
            throw new NotImplementedException();
        }

        public Task<ISerSituations> GetSerSituationsAsync(int pageSize = 0, int pageStart = 0)
        {
            throw new NotImplementedException();
        }

        public Task<List<ISerUser>> GetUsersWithUserAccountandRolesEmbeddedAsync(Func<PageData<ISerUser>, bool> pageCallback)
        {
            throw new NotImplementedException();
        }

        public Task<ISerUser> GetUsersByNameAsync(string userName, bool includeRoleDetails = false)
        {
            throw new NotImplementedException();
        }

        Task<ISerSchedules> ISerSystem.GetSchedulesAsync()
        {
            throw new NotImplementedException();
        }

        Task<ISerConfig> ISerSystem.GetConfigAsync()
        {
            throw new NotImplementedException();
        }

        public Task<int> GetMembersCountAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerRoles> GetRolesLinksAsync()
        {
            throw new NotImplementedException();
        }

        public Task<bool> HasAddUserPermission()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Explicit interface implementation, separate from the HasManageLicensePermission
        /// property. Calls made through ISerSystem reach this method and get false, while the
        /// property is reached through the class type.
        /// </summary>
        Task<bool> ISerSystem.HasManageLicensePermission()
        {
            return Task.FromResult(false);
        }

        public Task<ISerDevice> GetSystemDeviceAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerRole> GetRoleById(string roleId)
        {
            throw new NotImplementedException();
        }

        public Task<List<ISerRole>> GetRolesWithPrivilegesAsync(Func<PageData<ISerRole>, bool> pageCallback = null, string roleId = null)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerDevice>> GetAllDevicesAsync(string deviceID = null, DeviceType? typeFilter = null, bool embedDataSources = false, Func<PageData<ISerDevice>, bool> pageCallback = null, int pageSize = 100, IList<string> tags = null, IList<ISerTag> allTags = null)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerDrawing>> GetAllDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback = null)
        {
            throw new NotImplementedException();
        }

        public Task<ISerNotifications> GetAllNotifications(bool includeContent = true)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerSituation>> GetSituations(Func<PageData<ISerSituation>, bool> pageCallback = null, string situationType = null, bool embedNotification = false, string sourceDeviceId = null)
        {
            throw new NotImplementedException();
        }

        public Task<List<ISerUser>> GetUsersWithUserAccountandRolesEmbeddedAsync(PageCallback<ISerUser> pageCallback)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerTag>> GetAllFolderTags()
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerTag>> GetAllNonFolderTags()
        {
            throw new NotImplementedException();
        }

        public Task<ISerTimeTables> GetTimeTablesLinksAsync()
        {
            throw new NotImplementedException();
        }
        public Task<ISerTimeTables> GetTimeTablesAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerTimeTable> GetTimeTableByIdAsync(string timeTableId)
        {
            throw new NotImplementedException();
        }

        public Task<ISerRules> GetRulesLinksAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerMonitorWalls> GetMonitorWallsAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerMonitorWalls> GetMonitorWallsLinksAsync()
        {
            throw new NotImplementedException();
        }

        public Task<List<ISerAnalyticSession>> GetAnalyticSessionsAsync(string deviceId = null, string dataSourceId = null)
        {
            throw new NotImplementedException();
        }

        public Task<ISerAnalyticSessions> GetAnalyticSessionsLinksAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerRules> GetRulesAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerRule> GetRuleByIdAsync(string ruleId)
        {
            throw new NotImplementedException();
        }

        public Task<ISerMonitorWall> GetMonitorWallByIdAsync(string monitorWallId)
        {
            throw new NotImplementedException();
        }

        public Task<ISerAnalyticSession> GetAnalyticSessionByIdAsync(string analyticSessionId)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<ISerDataSource>> GetDataSourcesByDataSourceNumbersAsync(IEnumerable<int> dataSourceNumbers, Func<PageData<ISerDataSource>, bool> pageCallback = null)
        {
            throw new NotImplementedException();
        }

        public Task<ISerDrawings> GetDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback = null, IDictionary<string, string> queryParams = null)
        {
            throw new NotImplementedException();
        }

        public Task<ISerRelayOutputs> GetSerRelayOutputs()
        {
            throw new NotImplementedException();
        }

        public Task<ISerAlarmInputs> GetSerAlarmInputs(bool refresh = false, Func<PageData<ISerAlarmInput>, bool> pageCallback = null, IDictionary<string, string> queryParams = null)
        {
            throw new NotImplementedException();
        }

        public Task<SaveBookmarkResultType> AddBookmark(string dataSourceId, string name, string description, string groupId, DateTime time, DateTime? lockStart, DateTime? lockEnd)
        {
            throw new NotImplementedException();
        }

        public Task<ISerDrivers> GetSerDrivers()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// With no server, the workstation's current UTC clock is returned as the server time, so
        /// the result is never null.
        /// </summary>
        public Task<DateTimeOffset?> GetServerTimeAsync()
        {
            return Task.FromResult((DateTimeOffset?)DateTimeOffset.UtcNow);
        }

        public Task<IList<ISerTag>> GetResourceTags(string resourceId)
        {
            throw new NotImplementedException();
        }

        public Task<int> GetDataSourcesCountAsync(IDictionary<string, string> queryParams, bool includeAggregatedSources = false)
        {
            throw new NotImplementedException();
        }
        
        public Task<ISerRelayOutput> GetSerRelayOutputAsync(string id, bool forceRefresh = false)
        {
            throw new NotImplementedException();
        }

        public Task<ISerAlarmInput> GetSerAlarmInputAsync(string id, bool forceRefresh = false)
        {
            throw new NotImplementedException();
        }

        public Task<ISerMonitor> GetSerMonitorAsync(string id)
        {
            throw new NotImplementedException();
        }

        public Task<ISerAccessPoint> GetAccessPointAsync(string id, bool forceRefresh)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The private setter is never called in this class, so the value stays false.
        /// </summary>
        public bool HasManageFilesPermission
        {
            get;
            private set;
        }

        /// <summary>
        /// Completes with false, so admin-only paths are closed on the local system even though the
        /// user is named as an admin.
        /// </summary>
        public Task<bool> HasAdminPermission()
        {
            return Task.FromResult(false);
        }

        public Task<TimeSpan?> GetServerTimeDifferenceFromWorkstationTime()
        {
            // No server, so no known difference.
            return Task.FromResult<TimeSpan?>(null);
        }

        public Task<IList<ISerReportTemplate>> GetAvailableReportTemplatesAsync()
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerDataSource>> GetDataSourcesByParams(Dictionary<string, string> parameters)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ISerDataSource>> GetDataSourcesWithAnalyticConfigsAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerDiscovery> GetDiscovery()
        {
            throw new NotImplementedException();
        }

        public Task<ISerDrawings> GetEmptyDrawingsCollection()
        {
            throw new NotImplementedException();
        }

        public Task<ISerConfigEvent> GetEventConfig()
        {
            throw new NotImplementedException();
        }

        public Task<ISerExports> GetExportsAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerFiles> GetFilesAsync(string name)
        {
            throw new NotImplementedException();
        }

        public Task<ISerReportTemplates> GetReportTemplatesAsync(object arg0 = default)
        {
            throw new NotImplementedException();
        }

        public Task<ISerReports> GetReportsAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerFiles> GetSerFilesAsync()
        {
            throw new NotImplementedException();
        }

        public Task GetValidDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback)
        {
            throw new NotImplementedException();
        }

        public Task<ISerFile> GetFileAsync(string id)
        {
            throw new NotImplementedException();
        }

        #endregion ISerSystem interface implementation

    }

}
