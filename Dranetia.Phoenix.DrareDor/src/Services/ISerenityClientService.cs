using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Tabs.VxElevate.Models;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;
using ClusterAvailabilityMode = Dranetia.Serenity.Enums.ClusterAvailabilityMode;

using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Every member below is added on top of IClientService, so an implementation has to satisfy
    /// both contracts.
    /// </summary>
    public interface ISerenityClientService : IClientService
    {

        /// <summary>
        /// This is a synchronous property, so callers can read it without awaiting. Any state it
        /// reports has to be settled before it is read.
        /// </summary>
        bool IsAuthenticated { get; }

        /// <summary>
        /// This is also synchronous. It carries no site argument, so it describes whichever system
        /// the service is currently working with.
        /// </summary>
        bool IsSystemEditable { get; }

        /// <summary>
        /// check if vx pro system
        /// </summary>
        /// <returns></returns>
        Task<bool> IsSystemVxPro();

        /// <summary>
        /// Determines the type of system we are connecting to and retrieves some system properties.
        /// </summary>
        /// <param name="sitesDetails">The site URI.</param>
        /// <returns></returns>
        Task<SiteResponseModel> ProbeSite(SystemModel sitesDetails);

        /// <summary>
        /// Authenticate user with systems
        /// </summary>
        /// <param name="sitesDetails">The Site URI.</param>
        /// <returns></returns>
        Task<SiteResponseModel> Authenticate(SystemModel sitesDetails);

        /// <summary>
        /// Validate is the authentcation is active
        /// </summary>
        /// <param name="siteDetails"></param>
        /// <returns></returns>
        bool IsAuthenticationActive(SystemModel siteDetails);

        /// <summary>
        /// Gets the license supplementary information.
        /// </summary>
        /// <returns></returns>
        Task<LicenseSupModel> GetLicenseSupAsync();

        /// <summary>
        /// Gets the feature details.
        /// </summary>
        /// <returns></returns>
        Task<IList<FeatureModel>> GetLicenseDetailsAsync();

        /// <summary>
        /// Gets the Ldap configuration
        /// </summary>
        /// <returns></returns>
        Task<LdapModel> GetLdapConfigAsync();

        /// <summary>
        /// Gets the diagnostics result from the device
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        Task<DiagnosticModel> GetDiagnosticModelAsync(string deviceId);

        /// <summary>
        /// Get derived available feature
        /// </summary>
        /// <param name="featureName"></param>
        /// <returns></returns>
        Task<ISerFeature> GetAvailableFeatureAsync(string featureName);

        /// <summary>
        /// Gets the smtp configuration
        /// </summary>
        /// <returns></returns>
        Task<DrareDorSmtpModel> GetSmtpConfigAsync();

        /// <summary>
        /// Gets the company name configuration
        /// </summary>
        /// <returns></returns>
        Task<string> GetCompanyNameAsync();

        /// <summary>
        /// Update the system device name
        /// </summary>
        /// <returns></returns>
        Task<bool> UpdateSystemDeviceNameAsync(string name);

        /// <summary>
        /// Automatic activates the license.
        /// </summary>
        /// <param name="activationId"></param>
        /// <returns></returns>
        Task<SerenityResponse> AutoActivateLicenseAsync(AutoActivationModel activationId);

        /// <summary>
        /// Activates the license.
        /// </summary>
        /// <param name="licenseActivation"></param>
        /// <returns></returns>
        Task<SerenityResponse> ActivateLicenseAsync(LicenseActivationModel licenseActivation);

        /// <summary>
        /// Checks the network path is accessible or not
        /// </summary>
        /// <param name="dbBackupsModel">The database backups model.</param>
        /// <returns></returns>
        Task<bool> CheckDbBackupStorageLocationAsync(DbBackupsModel dbBackupsModel, string networkLocationPassword);

        /// <summary>
        /// Checks the ldap connection.
        /// </summary>
        /// <param name="ldap">The LDAP.</param>
        /// <returns></returns>
        Task<SerenityResponse> CheckLdapConnectionAsync(LdapModel ldap, string username, string password);

        /// <summary>
        /// Execute unscheduled backup
        /// </summary>
        /// <returns></returns>
        Task<bool> ExecuteUnscheduledBackup();

        /// <summary>
        /// Checks the smtp connection.
        /// </summary>
        /// <param name="mailTo">The email to.</param>
        /// <param name="smtp">The SMTP.</param>
        /// <returns></returns>
        Task<bool> CheckSmtpConnectionAsync(SmtpModel smtp, string mailTo);

        /// <summary>
        /// Checks the SMS service
        /// </summary>
        /// <param name="sms">The SMS service.</param>
        /// <param name="smsTo">The SMS to.</param>
        /// <returns></returns>
        Task<bool> CheckTwilioConfigurationAsync(TwilioModel sms, string smsTo);

        /// <summary>
        /// Gets the twilio configuration
        /// </summary>
        /// <returns></returns>
        Task<DrareDorTwilioModel> GetTwilioConfigAsync();

        /// <summary>
        /// Gets the vx connection configuration
        /// </summary>
        /// <returns></returns>
        Task<DrareDorConfigVxConnectionModel> GetVxConnectionConfigAsync();

        /// <summary>
        /// Vx Connection config connect
        /// </summary>
        /// <param name="token">Connection token</param>
        /// <returns>if return true connect successful</returns>
        Task<bool> VxConnectionConfigConnectAsync(string token);

        /// <summary>
        /// Vx Connection config disconnect
        /// </summary>
        Task VxConnectionConfigDisconnectAsync();

        /// <summary>
        /// Vx Connection config Enable
        /// </summary>
        Task VxConnectionConfigEnableAsync();

        /// <summary>
        /// Vx Connection config Disable
        /// </summary>
        Task VxConnectionConfigDisableAsync();

        /// <summary>
        /// Generate license request file 
        /// </summary>
        /// <returns></returns>
        Task<ISerByteArray> GetManualLicenseRequestFileAsync(string activationId);

        /// <summary>
        /// Delete a license by activation Id
        /// </summary>
        /// <returns></returns>
        Task<DeleteResponseType> DeleteFeatureById(string activationId);

        /// <summary>
        /// Determines whether the system has a serenity site set to true
        /// </summary>
        /// <returns></returns>
        Task<bool> CanSetCompanyNameAsync();

        /// <summary>
        /// Sets the company name.
        /// </summary>
        /// <param name="companyName"></param>
        /// <returns></returns>
        Task<bool> SetCompanyNameAsync(string companyName);

        /// <summary>
        /// Sets the server analytic configuration
        /// </summary>
        /// <param name="analyticModel">Analytic config model to update</param>
        /// <param name="deviceId">null will update server configuration default</param>
        /// <returns></returns>
        Task<bool> SetAnalyticConfigAsync(ConfigAnalyticModel analyticModel, string deviceId = null);

        /// <summary>
        /// Get the current server analytic configuration
        /// </summary>
        /// <param name="deviceId">Passing null updates the default server configuration</param>
        /// <returns></returns>
        Task<ConfigAnalyticModel> GetAnalyticConfigAsync(string deviceId = null);

        /// <summary>
        /// Sets the server/device ETD configuration
        /// </summary>
        /// <param name="thermalEtdModel">Analytic config model to update</param>
        /// <param name="deviceId">null will update server configuration default</param>
        /// <returns></returns>
        Task<bool> SetThermalEtdConfigAsync(ConfigThermalEtdModel thermalEtdModel, string deviceId);

        /// <summary>
        /// Get the current server analytic configuration
        /// </summary>
        /// <param name="deviceId">Passing null updates the default server configuration</param>
        /// <returns></returns>
        Task<ConfigThermalEtdModel> GetThermalEtdConfigAsync(string deviceId);
        /// <summary>
        /// Sets the ldap configuration
        /// </summary>
        /// <param name="ldapModel"></param>
        /// <returns></returns>
        Task<SerenityResponse> SetLdapConfigAsync(LdapModel ldapModel);

        /// <summary>
        /// Sets the SMTP configuration
        /// </summary>
        /// <param name="smtpModel"></param>
        /// <returns></returns>
        Task<bool> SetSmtpConfigAsync(DrareDorSmtpModel smtpModel);

        /// <summary>
        /// Task that sets the twilio config
        /// </summary>
        /// <param name="twilioModel"></param>
        /// <returns></returns>
        Task<bool> SetTwilioConfigAsync(DrareDorTwilioModel twilioModel);

        /// <summary>
        /// Returns a device via its Id
        /// </summary>
        /// <param name="deviceId">The device Id</param>
        /// 
        /// <returns></returns>
        Task<DrareDorDeviceModel> GetDevice(string deviceId = null);

        /// <summary>
        /// Returns all devices in the system
        /// </summary>
        /// <returns>Collection of <see cref="DrareDorDeviceModel"/></returns>
        Task<IList<DrareDorDeviceModel>> GetAllDevices(DeviceType? deviceType = null, bool includeAggregated = true);

        /// <summary>
        /// To fetch all device with tags and pass to pageCallback for data loading
        /// </summary>
        /// <param name="pageCallback"></param>
        /// <param name="tags"></param>
        /// <returns></returns>
        Task<IList<DrareDorDeviceModel>> GetAllDevicesByTagsAsync(
            System.Action<IList<DrareDorDeviceModel>> pageCallback = null,
            IList<string> tags = null);

        /// <summary>
        /// Returns the device initialization status.
        /// </summary>
        /// <param name="deviceId">The device Id</param>
        /// 
        /// <returns></returns>
        Task<bool?> IsDeviceInitializingAsync(string deviceId);

        /// <summary>
        /// Commission list of devices
        /// </summary>
        /// <param name="idList">List of device Ids</param>
        /// 
        /// <returns></returns>
        Task<SerenityResponse> CommissionDevices(IList<string> idList);

        /// <summary>
        /// Decommission Devices
        /// </summary>
        /// <param name="idList">List of device Ids</param>
        /// 
        /// <returns></returns>
        Task<SerenityResponse> DecommissionDevices(IList<string> idList);


        /// <summary>
        /// Returns the details of a DataStorage by DataStorageId
        /// </summary>
        /// <param name="dataStorageId"></param>
        /// <returns></returns>
        Task<DrareDorDataStorageModel> GetDataStorageById(string dataStorageId);

        /// <summary>
        /// Returns a camera by its ID
        /// </summary>
        /// <param name="dataSourceId"></param>
        /// <returns></returns>
        Task<DrareDorDataSourceModel> GetDataSource(string dataSourceId);

        /// <summary>
        /// Returns a data source model
        /// </summary>
        /// <param name="dataSourceId"></param>
        /// <param name="restrictAggregatedDevices"></param>
        /// <returns></returns>
        Task<ISerDataSource> GetSerDataSource(string dataSourceId, bool restrictAggregatedDevices = true);

        /// <summary>
        /// Returns all data Sources
        /// </summary>
        /// <returns></returns>
        Task<IList<DrareDorDataSourceModel>> GetDataSources(CancellationToken cancelToken, IList<ITagModel> tagFilter = null, Action<IList<DrareDorDataSourceModel>> pageCallback = null, bool embedDataStorageDetails = true, bool restrictAggregatedDevices = true, DataSourceType type = DataSourceType.Video);

        /// <summary>
        /// Get Tag Models
        /// </summary>
        /// <returns></returns>
        Task<IList<TagModel>> GetTags();

        /// <summary>
        /// Cancel long running operations that can be initiated from the Dranetia tools
        /// This will provide two way canceling e.g. cancel through toolkit interface or cancel by user closing toolkit app 
        /// </summary>
        CancellationTokenSource SerSystemCancellationTokenSource { get; }

        /// <summary>
        /// The caller passes in its own CancellationTokenSource here. This is separate from the
        /// SerSystemCancellationTokenSource property above, which is the source kept by the
        /// service.
        /// </summary>
        ISerSystem GetSerSystem(CancellationTokenSource cts);

        /// <summary>
        /// The storage is identified only by its id. The answer comes back as a task, so it is
        /// fetched rather than cached.
        /// </summary>
        Task<bool> IsDataStorageReadOnly(string dataStorageId);

        /// <summary>
        /// Assigns Device to DataStorage
        /// </summary>
        /// <param name="dataStorageId"></param>
        /// <param name="deviceIds"></param>
        /// <returns></returns>
        Task<bool> AssignDeviceToDataStorage(string dataStorageId, List<string> deviceIds);

        /// <summary>
        /// This is the single-item form of the method on the next line. Both return a
        /// SerenityResponse rather than a bool, so callers can inspect why the assignment failed.
        /// </summary>
        Task<SerenityResponse> AssignDataSourceToDataStorage(string dataStorageId, DrareDorDataSourceModel dataSource);
        /// <summary>
        /// This takes a list, so one call covers many data sources. Only one SerenityResponse comes
        /// back for the whole batch.
        /// </summary>
        Task<SerenityResponse> AssignDataSourcesToDataStorage(string dataStorageId, IList<DrareDorDataSourceModel> dataSources);

        /// <summary>
        /// There are two single-source unassign calls with the same signature. Choose between them
        /// by name, not by arguments, because overload resolution cannot tell them apart.
        /// </summary>
        Task<bool> UnassignDeviceFromDataStorage(string dataStorageId, DrareDorDataSourceModel dataSource);

        /// <summary>
        /// This is the "WithEmbeddedDevice" variant of the call above. It takes exactly the same
        /// parameters, so the compiler will not catch a call to the wrong one.
        /// </summary>
        Task<bool> UnassignWithEmbeddedDeviceFromDataStorage(string dataStorageId, DrareDorDataSourceModel dataSource);

        /// <summary>
        /// The batch unassign returns a MapStorageDeviceResponseModel instead of a bool, unlike the
        /// single-item calls above.
        /// </summary>
        Task<MapStorageDeviceResponseModel> UnassignDevicesFromDataStorage(string dataStorageId, IList<DrareDorDataSourceModel> dataSources);
        /// <summary>
        /// This lists the data sources currently assigned to the given storage.
        /// </summary>
        Task<IList<DrareDorDataSourceModel>> GetAssignedDataSources(string dataStorageId);

        /// <summary>
        /// The audio comes back as ISerByteArray, the same wrapper type that
        /// GetManualLicenseRequestFileAsync returns.
        /// </summary>
        Task<ISerByteArray> SituationAudioClip(DrareDorSituationModel situation);

        /// <summary>
        /// The audio is passed as a string named audioFile, not as bytes, which is different from
        /// the clip this interface returns.
        /// </summary>
        Task<bool> SetAudioAsync(DrareDorSituationModel situation, string audioFile);

        /// <summary>
        /// This removes audio from the situation and reports success as a bool.
        /// </summary>
        Task<bool> DeleteAudioAsync(DrareDorSituationModel situation);
        /// <summary>
        /// The optional pageCallback receives each page as it arrives. The full list is still
        /// returned when the task completes.
        /// </summary>
        Task<IList<DrareDorSituationModel>> GetSituationsAsync(Action<IList<DrareDorSituationModel>> pageCallback = null);
        /// <summary>
        /// This has the same paging contract as GetSituationsAsync.
        /// </summary>
        Task<IList<DrareDorSituationModel>> GetSituationsWithNotificationsAsync(Action<IList<DrareDorSituationModel>> pageCallback = null);
        /// <summary>
        /// Unlike most list calls here, this one takes a CancellationToken, which is required and
        /// comes before the optional pageCallback.
        /// </summary>
        Task<IList<DrareDorDataSourceModel>> GetSituationAssociatedDataSourcesAsync(DrareDorSituationModel situation, CancellationToken cancellationToken, Action<IList<DrareDorDataSourceModel>> pageCallback = null);
        Task<bool> SaveNotificationPreferences(DrareDorSituationModel situation);
        Task<bool> EditSituation(DrareDorSituationModel situation);
        /// <summary>
        /// Unlinking takes the situation model and a list of data source id strings. The link call
        /// on the next line uses the same shape.
        /// </summary>
        Task<bool> UnLinkDataSourcesFromSituation(DrareDorSituationModel situation, IList<string> dataSourceList);
        Task<bool> LinkDataSourcesFromSituation(DrareDorSituationModel situation, IList<string> dataSourceList);
        /// <summary>
        /// With one argument, this overload and the string overload below are chosen by the static
        /// type of the first argument. embedNotifications defaults to false in both.
        /// </summary>
        Task<DrareDorSituationModel> GetSituationAsync(DrareDorSituationModel situation, bool embedNotifications = false);
        /// <summary>
        /// This overload returns the tool model. The next line takes the same parameters but
        /// returns the ISerSituation link object instead.
        /// </summary>
        Task<DrareDorSituationModel> GetSituationAsync(string situationType, string sourceDeviceId = null, bool embedNotifications = false);
        /// <summary>
        /// The parameter list is identical to the overload above, so the two are told apart only by
        /// name and return type.
        /// </summary>
        Task<ISerSituation> GetSituationByTypeAsync(string situationType, string sourceDeviceId = null, bool embedNotifications = false);
        /// <summary>
        /// This is a permission query with no arguments, so it applies to the signed-in user.
        /// </summary>
        Task<bool> GetManageSituationsPermission();

        /// <summary>
        /// autoCommission defaults to true. Pass false to add the gateway without commissioning it
        /// in the same call.
        /// </summary>
        Task<bool> AddMediaGatewayDevice(string serverAddress, bool autoCommission = true);
        /// <summary>
        /// The hosts and vxdbNodes lists and the two VIP strings are positional, so callers must
        /// keep the argument order.
        /// </summary>
        Task<ConfigResponse> SetNewClusterConfig(ClusterAvailabilityMode availabilityMode, IList<string> hosts, IList<string> vxdbNodes, string mgTranscast, string vxCoreVIP, string vxMediaGatewayVIP);
        /// <summary>
        /// The new node and new database lists are passed separately, in that order.
        /// </summary>
        Task<ConfigResponse> AddNewClusterNodes(IList<string> nodes, IList<string> newVxDb);
        /// <summary>
        /// This returns only a count. Use GetMembersAsync when the member details are needed.
        /// </summary>
        Task<int> GetMembersCountAsync();
        Task<List<DrareDorMemberModel>> GetMembersAsync();
        /// <summary>
        /// hostPort defaults to 443 and hostAddress to null, so a call with only memberId looks up
        /// by id with that default port.
        /// </summary>
        Task<DrareDorMemberModel> GetMemberAsync(string memberId, string hostAddress = null, int hostPort = 443);

        Task<ISerMember> GetMemberByIdAsync(string memberId);
        /// <summary>
        /// Both host and port are required here, with no default port.
        /// </summary>
        Task<ISerMember> GetMemberByHostAsync(string hostAddress, int hostPort);
        /// <summary>
        /// matchBoth defaults to true. Pass false to accept a member that matches on id or on host
        /// alone.
        /// </summary>
        Task<ISerMember> GetMemberByIdAndOrHostAsync(string memberId, string hostAddress, int hostPort, bool matchBoth = true);

        Task<AddMemberResponseType> AddMember(DrareDorMemberModel newMember);
        /// <summary>
        /// originalHost and originalPort are optional, so the edit can identify a member whose host
        /// or port is being changed.
        /// </summary>
        Task<bool> EditMember(MemberModel member, string originalHost = null, int? originalPort = null);
        /// <summary>
        /// This returns a typed delete response rather than a bool, which lets callers tell failure
        /// cases apart.
        /// </summary>
        Task<DeleteMemberResponseType> DeleteMember(MemberModel memberModel);
        Task<bool> ValidateMemberAdministratorCredentials(MemberModel memberModel);
        Task<bool> RefreshMember(MemberModel memberModel);

        /// <summary>
        /// Both pageCallback and the cancellation token are required here, unlike the optional
        /// callbacks elsewhere.
        /// </summary>
        Task<IList<DrareDorUserModel>> GetUsersAsync(Action<IList<DrareDorUserModel>> pageCallback, CancellationToken userLoadingCancellationRequest);
        /// <summary>
        /// A call with only userName binds to this overload and returns ISerUser. The C# compiler
        /// prefers the candidate that needs no default arguments filled in.
        /// </summary>
        Task<ISerUser> GetUserByNameAsync(string userName);

        /// <summary>
        /// Reaching this overload takes the second argument, for example GetUserByNameAsync(name,
        /// false).
        /// </summary>
        Task<DrareDorUserModel> GetUserByNameAsync(string userName, bool isRolesRequired = false);

        Task<bool> AddScheduleTrigger(DrareDorScheduleModel schedule, DrareDorScheduleTriggerModel trigger);
        Task<bool> UpdateScheduleTrigger(DrareDorScheduleModel schedule, DrareDorScheduleTriggerModel trigger);
        Task<IList<DrareDorScheduleModel>> GetSchedulesAsync();
        Task<DrareDorScheduleModel> GetScheduleAsync(string scheduleName, string scheduleId);
        /// <summary>
        /// There are two EditTimeTable overloads, one taking TimeTableModel and one taking
        /// DrareDorTimeTableModel. The static type of the argument decides which one runs.
        /// </summary>
        Task<bool> EditTimeTable(TimeTableModel timeTable);
        /// <summary>
        /// DeleteTimeTable and DeleteTimeTableCleanup are separate calls that both take only the
        /// id.
        /// </summary>
        Task<DeleteTimeTableResponseType> DeleteTimeTable(string timeTableId);
        Task<DrareDorTimeTableModel> GetTimeTableAsync(string timeTableId);
        Task<IList<DrareDorTimeTableModel>> GetTimeTablesAsync();
        Task<ISerDrivers> GetDriversAsync();
        /// <summary>
        /// selectedSchedule is optional and defaults to null.
        /// </summary>
        Task<int> NumberOfAssociatedRecordingGroups(DrareDorTimeTableModel timeTable, DrareDorScheduleModel selectedSchedule = null);
        Task<int> NumberOfAssociatedRules(DrareDorTimeTableModel timeTable);
        /// <summary>
        /// This takes the same id as DeleteTimeTable but returns a bool instead of a typed
        /// response.
        /// </summary>
        Task<bool> DeleteTimeTableCleanup(string timeTableId);

        /// <summary>
        /// Trigger details are left out unless getTriggerDetails is true.
        /// </summary>
        Task<IList<DrareDorRuleModel>> GetRulesAsync(bool getTriggerDetails = false);
        Task<DrareDorRuleModel> GetRuleAsync(string ruleId, bool getTriggerDetails = false);
        Task<ISerRule> GetRuleByIdAsync(string ruleId);
        /// <summary>
        /// getTriggerDetails defaults to false here as well.
        /// </summary>
        Task<AddRuleResponseType> AddRule(DrareDorRuleModel newRule, bool getTriggerDetails = false);
        /// <summary>
        /// The rule name before the edit is passed separately from the edited model.
        /// </summary>
        Task<bool> EditRule(RuleModel rule, string currentRuleName);
        /// <summary>
        /// Deletion takes both the name and the id.
        /// </summary>
        Task<DeleteRuleResponseType> DeleteRule(string ruleName, string ruleId);

        /// <summary>
        /// The list call returns MonitorWallModel items directly, with no paging callback.
        /// </summary>
        Task<IList<MonitorWallModel>> GetMonitorWallsAsync();

        /// <summary>
        /// This returns the ISerMonitorWall link object. The call two lines down returns the model
        /// instead.
        /// </summary>
        Task<ISerMonitorWall> GetMonitorWallByIdAsync(string monitorWallId);

        Task<MonitorWallModel> GetMonitorWallAsync(string monitorWallId);

        Task<AddMonitorWallResponseType> AddMonitorWall(MonitorWallModel newMonitorWall);
        /// <summary>
        /// This is a permission check that callers can run before AddMonitorWall.
        /// </summary>
        Task<bool> CanAddMonitorWallAsync();

        Task<bool> EditMonitorWall(MonitorWallModel monitorWall);

        /// <summary>
        /// Like DeleteRule, this takes both name and id.
        /// </summary>
        Task<DeleteMonitorWallResponseType> DeleteMonitorWall(string monitorWallName, string monitorWallId);
        Task<IList<DrareDorMonitorModel>> GetAllMonitorsAsync();

        /// <summary>
        /// Get DNN analytic session
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="defaultSeverity"></param>
        /// <returns></returns>
        Task<DNNAnalyticSessionModel> GetDNNAnalyticSessionAsync(string deviceId, int defaultSeverity = 6);

        /// <summary>
        /// Saves a DNN analytic session
        /// </summary>
        /// <param name="analyticSession"></param>
        /// <returns></returns>
        Task<IList<AnalyticsErrorMessage>> SaveDNNAnalyticSessionAsync(DNNAnalyticSessionModel analyticSession);

        /// <summary>
        /// Gets the PTZ presets.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns></returns>
        Task<IList<IPreset>> GetPtzPresets(string deviceId);

        /// <summary>
        /// Triggers the PTZ preset.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="presetId">The preset identifier.</param>
        /// <returns></returns>
        Task<bool> TriggerPtzPreset(string deviceId, string presetId);

        /// <summary>
        /// Creates the PTZ preset.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns></returns>
        Task<bool> CreatePtzPreset(string deviceId);

        /// <summary>
        /// Returns all analytic sessions
        /// </summary>
        /// <param name="deviceId">If specified will provide the list of analytic sessions found on a specific device</param>
        /// <param name="dataSourceId">If specified it will provide the list of analytic session found on a specific data source</param>
        /// <param name="behaviorType">Filter sessions on the behavior type, null will eliminate this filter</param>
        /// <returns></returns>
        Task<IList<IAnalyticSession>> GetAnalyticSessionsAsync(string deviceId = null, string dataSourceId = null, AnalyticBehaviorType? behaviorType = default(AnalyticBehaviorType?));

        /// <summary>
        ///Returns an analytic session by its analyticSesionId
        /// </summary>
        /// <param name="analyticSessionId">ID of the session to fetch</param>
        /// <param name="deviceId">Returns the serenity link off the device</param>
        /// <returns></returns>
        Task<ISerAnalyticSession> GetAnalyticSessionByIdAsync(string analyticSessionId, string deviceId = null);

        /// <summary>
        ///Returns an analytic session by its ID
        /// </summary>
        /// <param name="analyticSessionId">ID of the session to fetch</param>
        /// <param name="deviceId">Returns the serenity link off the device</param>
        /// <returns></returns>
        Task<IAnalyticSession> GetAnalyticSessionAsync(string analyticSessionId, string deviceId = null);

        /// <summary>
        /// Adds an analytic session to the server
        /// </summary>
        /// <param name="newAnalyticSession"></param>
        /// <returns></returns>
        Task<AddAnalyticSessionResponseType> AddAnalyticSession(IAnalyticSession newAnalyticSession);

        /// <summary>
        /// Check if user has privileges to manage analytic sessions
        /// Will return true if there is one or more privileges to manage analytic session
        /// </summary>
        /// <param name="deviceId">Optionally specify the deviceId</param>
        /// <returns></returns>
        Task<bool> CanManageAnalyticSessionsAsync(string deviceId = null);

        /// <summary>
        /// Check if user has privileges to add analytic session 
        /// </summary>
        /// <param name="deviceId">Optionally specify the deviceId</param>
        /// <returns></returns>
        Task<bool> CanAddAnalyticSessionsAsync(string deviceId = null);

        /// <summary>
        /// Retrieves the server analytic sessions link
        /// </summary>
        /// <param name="deviceId">If specified this will return the analytic session link of a device</param>
        /// <returns></returns>
        Task<ISerAnalyticSessions> GetSerAnalyticSessionsLinksAsync(string deviceId = null);

        /// <summary>
        /// Edit the values on the analytic session object
        /// </summary>
        /// <param name="analyticSession"></param>
        /// <param name="behaviorType"></param>
        /// <returns></returns>
        Task<bool> EditAnalyticSession(IAnalyticSession analyticSession, AnalyticBehaviorType? behaviorType = default(AnalyticBehaviorType?));

        /// <summary>
        /// Deletes an analytic session form the domain
        /// </summary>
        /// <param name="analyticSessionId">ID of the analytic session</param>
        /// <param name="deviceId">Defines what serenity device we are working with</param>
        /// <returns></returns>
        Task<DeleteAnalyticSessionResponseType> DeleteAnalyticSession(string analyticSessionId, string deviceId = null);

        /// <summary>
        /// The schedule is identified by name and id together. The list is a concrete List, not an
        /// IList.
        /// </summary>
        Task<bool> UnLinkScheduleDataSources(string scheduleName, string scheduleId, List<string> dataSourceList);
        /// <summary>
        /// This mirrors the unlink call above with the same parameters.
        /// </summary>
        Task<bool> LinkScheduleDataSources(string scheduleName, string scheduleId, List<string> dataSourceList);

        /// <summary>
        /// The password is passed separately from the user model.
        /// </summary>
        Task<SerenityResponse> AddUser(DrareDorUserModel newUser, string password);
        Task<DeleteUserResponseType> DeleteUser(string userName);
        /// <summary>
        /// A role is deleted by its model, whereas a user is deleted by name.
        /// </summary>
        Task<DeleteRoleResponseType> DeleteRole(DrareDorRoleModel roledetails);
        Task<DeleteDbBackupResponseType> DeleteDbBackup(DbBackupModel dbBackup);
        Task<AddScheduleResponseType> AddSchedule(DrareDorScheduleModel newSchedule);
        Task<AddTimeTableResponseType> AddTimeTable(DrareDorTimeTableModel newTimeTable);
        Task<bool> EditSchedule(ScheduleModel schedule, string currentScheduleName);
        Task<bool> EditTimeTable(DrareDorTimeTableModel timeTableModel);
        Task<DeleteScheduleResponseType> DeleteSchedule(string scheduleName, string scheduleId);
        /// <summary>
        /// Besides the schedule name and id, this also requires a siteId.
        /// </summary>
        Task<IList<DrareDorDataSourceModel>> GetScheduleDataSources(string scheduleName, string scheduleId, string siteId);
        Task<SerenityResponse> AddRole(DrareDorRoleModel newRole);
        /// <summary>
        /// Add and update both take the role plus its permission schema list and return
        /// RoleResponseModel.
        /// </summary>
        Task<RoleResponseModel> AddRoleDetails(DrareDorRoleModel newRole, IList<DrareDorPermissionSchemaModel> permissions);
        Task<RoleResponseModel> UpdateRoleDetails(DrareDorRoleModel role, IList<DrareDorPermissionSchemaModel> permissions);
        Task<IList<DrareDorRoleModel>> GetRolesAsync(bool embedUserDetails = true);
        /// <summary>
        /// The callback and token are required, as in GetUsersAsync.
        /// </summary>
        Task<IList<DrareDorRoleModel>> GetRolesWithPrivilegeDetailsAsync(Action<IList<DrareDorRoleModel>> pageCallback, CancellationToken roleLoadingCancellationRequest);
        Task<DrareDorRoleModel> GetRoleByIdWithPrivilegeDetails(string roleId);
        Task<DrareDorPermissionSchemaModel> GetAllPermissionSchemaAsync();
        Task<bool> AssignRole(string userName, string roleId);
        Task<bool> RemoveRole(string userName, string roleId);
        Task<SerenityResponse> EditUser(DrareDorUserModel user);

        Task<ISerConfigAuth> GetConfigAuthAsync();
        Task<bool> UpdateConfigAuthAsync(GlobalUserSettingsWindowViewModel globalUserSettingsWindowViewModel);

        /// <summary>
        /// The changePassword flag is passed alongside the new password.
        /// </summary>
        Task<SerenityResponse> ChangeUserPassword(string currentUserName, string password, bool changePassword);
        Task<bool> SetRecorderConfiguration(ConfigVxStorageModel configVxStorage);
        Task<ConfigVxStorageModel> GetConfigVxStorageDetails(string deviceId);

        /// <summary>
        /// checks if the current data storage can be renamed or not
        /// </summary>
        Task<bool> CheckRenameDataStorageAvailablityAsync(string dataStorageId);

        /// <summary>
        /// Saves the db backups.
        /// </summary>
        /// <param name="dbBackupsModel">The database backups model.</param>
        /// <returns></returns>
        Task<bool> UpdateDbBackups(DbBackupsModel dbBackupsModel, IHaveMaskedText password);
        /// <summary>
        /// Each of these updates returns only a bool, with no failure detail.
        /// </summary>
        Task<bool> UpdateSystemName(string systemName);
        Task<bool> UpdateConfigTime(ConfigTimeModel configTime);
        Task<bool> UpdateConfigBookmark(ConfigBookmarkModel configBookmark);

        /// <summary> DB Back Ups </summary>
        Task<DbBackupsModel> GetDbBackupsAsync();

        /// <summary> Update general page settings from Genral settings  </summary>
        Task<SerenityResponse> UpdateConfigVxCluster(VxClusterConfigModel generalSettings);
        /// <summary>
        /// Reads return the tool model DrareDorVxClusterConfigModel, while
        /// UpdateConfigVxCluster takes VxClusterConfigModel.
        /// </summary>
        Task<DrareDorVxClusterConfigModel> GetConfigVxCluster();

        /// <summary>
        /// Gets the server configuration.
        /// </summary>
        /// <returns></returns>
        Task<DrareDorConfigServerModel> GetConfigServerAsync();

        /// <summary>
        /// Updates the server information.
        /// </summary>
        /// <param name="serverInfo">The server information.</param>
        /// <returns></returns>
        Task<bool> UpdateConfigServerAsync(DrareDorConfigServerModel serverInfo);
        /// <summary>
        /// Restarts the Server
        /// </summary>
        /// <returns></returns>
        Task<bool> RestartServer();

        /// <summary>
        /// Returns the Server Time details.
        /// </summary>
        /// <returns></returns>
        Task<ConfigTimeModel> GetConfigTimeAsync();
        /// <summary>
        /// Returns the bookmark settings.
        /// </summary>
        /// <returns></returns>
        Task<ConfigBookmarkModel> GetConfigBookmarkAsync();
        /// <summary>
        /// These take no arguments, so they apply to the current system.
        /// </summary>
        Task<DrareDorConfigExportModel> GetConfigExportAsync();
        Task<DrareDorConfigResourceMetaModel> GetConfigResourceMetaAsync();

        /// <summary>
        /// The licence is given as a file name, not as file contents.
        /// </summary>
        Task<SerenityResponse> UploadLicenseFile(string fileName);

        /// <summary>
        /// This is one of the few calls that take SystemModel. ProbeSite and Authenticate take it
        /// as well.
        /// </summary>
        Task<ISerVersions> GetSerVersions(SystemModel siteDetails);

        /// <summary>
        /// This check is asynchronous. IsSerenityVersionAtLeast on line 653 is synchronous, so it
        /// cannot fetch anything itself.
        /// </summary>
        Task<bool> IsVersionSupported(System.Version version);

        /// <summary>
        /// Because it is synchronous, any version it compares against has to be available before it
        /// is called.
        /// </summary>
        bool IsSerenityVersionAtLeast(System.Version version);

        /// <summary>
        /// The certificate is named by certName and opened with the given password.
        /// </summary>
        Task<bool> InstallCertificate(string certName, string password);
        /// <summary>
        /// The password parameter is optional.
        /// </summary>
        Task<byte[]> GetCertificate(string password = "");
        Task<bool> ResetCertificate();

        /// <summary>
        /// This takes the site model, unlike the other certificate calls.
        /// </summary>
        Task RefreshCertificateLink(DrareDorSiteModel selectedSite);

        /// <summary>
        /// queryParams is an optional dictionary of string keys and values that sits alongside the
        /// page callback.
        /// </summary>
        Task<IList<DrareDorDrawingModel>> GetAllDrawings(Action<IList<DrareDorDrawingModel>> pageCallback = null, IDictionary<string, string> queryParams = null);

        /// <summary>
        /// Gets all map drawings
        /// </summary>
        /// <param name="pageCallback"></param>
        /// <returns></returns>
        Task<IList<MapDrawingModel>> GetVxMapsDrawings(Action<IList<MapDrawingModel>> pageCallback = null);

        /// <summary>
        /// Gets all access points
        /// </summary>
        /// <param name="pageCallback"></param>
        /// <returns></returns>
        Task<IList<DrareDorAccessPointModel>> GetAccessPoints(Action<IList<DrareDorAccessPointModel>> pageCallback = null);

        /// <summary>
        /// Gets attributes for a specified access point
        /// </summary>
        /// <param name="accessPointId"></param>
        /// <returns></returns>
        Task<DrareDorAccessPointModel> GetAccessPoint(string accessPointId);

        /// <summary>
        /// Gets all alarm input details
        /// </summary>
        /// <param name="pageCallback"></param>
        /// <returns></returns>
        Task<IList<DrareDorAlarmInputModel>> GetAlarmInputs(Action<IList<DrareDorAlarmInputModel>> pageCallback = null);

        /// <summary>
        /// Gets attributes for a specified alarm input
        /// </summary>
        /// <param name="alarmInputId"></param>
        /// <returns></returns>
        Task<DrareDorAlarmInputModel> GetAlarmInput(string alarmInputId);

        /// <summary>
        /// Uploads new drawing image
        /// </summary>
        /// <param name="model"></param>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        Task<bool> UpdateDrawingImage(DrareDorDrawingModel model, string imagePath);

        /// <summary>
        /// Creating a drawing needs a name and a provider string, and it returns the ISerDrawing
        /// link.
        /// </summary>
        Task<ISerDrawing> AddNewDrawing(string newDrawingName, string provider);

        /// <summary>
        /// Gets resources related to the specified role privilege
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="privilegeId">Privilege for which the resources are needed </param>
        /// <param name="pageCallback"></param>
        /// <returns></returns>
        Task<IList<DrareDorResourceModel>> GetPrivilegeResourcesAsync(string roleId, string privilegeId, Action<IList<DrareDorResourceModel>> pageCallback = null);

        /// <summary>
        /// Updates motion detection configuration of the specified data source
        /// </summary>
        /// <param name="dataSourceId"></param>
        /// <param name="motionConfig"></param>
        /// <returns></returns>
        Task<bool> UpdateMotionConfiguration(string dataSourceId, DrareDorConfigMotionModel motionConfig);

        /// <summary>
        /// Gets the data sources associated with the specified data source numbers
        /// </summary>
        /// <param name="dataSourceNumbers"></param>
        /// <param name="pageCallback"></param>
        /// <returns></returns>
        Task<IEnumerable<ISerDataSource>> GetDataSourcesByDataSourceNumbersAsync(IEnumerable<int> dataSourceNumbers, System.Func<PageData<ISerDataSource>, bool> pageCallback = null);

        /// <summary>
        /// Returns a all relay outputs
        /// </summary>
        Task<IList<DrareDorRelayOutputModel>> GetRelayOutputsAsync();

        /// <summary>
        /// Validate cluster database network storage path entry
        /// </summary>
        /// <param name="networkStorageInfoModel"></param>
        /// <returns></returns>
        Task<bool> ValidateClusterNetworkStoragePath(NetworkStorageInfoModel networkStorageInfoModel);

        /// <summary> Gets the video rels. </summary>
        /// <param name="dataSourceId"> Identifier for the data source. </param>
        /// <returns> The video rels. </returns>
        Task<SerResourceRels> GetVideoRels(string dataSourceId);

        /// <summary>
        /// The situation is passed by its type string.
        /// </summary>
        Task<bool> SendClientEvent2(string situationType);

        /// <summary>
        /// Remove a device from the system and replace with new device
        /// </summary>
        /// <param name="oldDeviceId"></param>
        /// <param name="newDeviceId"></param>
        /// <returns></returns>
        Task ReplaceDevice(string oldDeviceId, string newDeviceId);

        /// <summary>
        /// Gets analytic behavior schema
        /// </summary>
        /// <param name="behaviorType"></param>
        /// <returns></returns>
        Task<IList<AnalyticBehaviorModel>> GetAllAnalyticConfigBehaviorsAsync(AnalyticBehaviorType? behaviorType);
    }
}
