/*
 * Wraps the Serenity client API for a single VX system: it probes and authenticates against sites,
 * lists, fetches and deletes devices, starts discovery, takes snapshots and reads and writes
 * device settings. Authenticate must run first, since it stores the connected client in
 * _serenityClient and the session state that _securityManager exposes as SerSystem and Repository,
 * which the device calls read through GetSerSystem and GetSerRepository. Each successful login
 * replaces SerSystemCancellationTokenSource, and most calls capture the current source at their
 * start and pass it along so that a source with cancellation requested makes them fail. ProbeSite
 * and GetSerVersions build a separate client from the factory and leave the session untouched.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services.Settings;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Transport;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;
using SerDeviceType = Dranetia.Serenity.Interfaces.DeviceType;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// This class exposes a Service for communicating with the Client Apis in Serenity
    /// This mimics how Vx Client works forming a thin Service sitting in front of the Serenity API.
    /// </summary>
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        private const string CLIENT_ID = "VxToolbox";
        private const string COMPANY_NAME = "Dranetia";
        private const string CONTENT_TYPE_KEY = "Content-Type";
        private const string CONTENT_TYPE_TEXT = "text/plain";
        private const string CONTENT_TYPE_CERT = "application/x-pkcs12";
        private const string CONTENT_DISPOSITION = "Content-Disposition";
        /// <summary>
        /// Header value for the password part of a multipart form body.
        /// </summary>
        private const string CONTENT_DISPOSITION_PASSWORD = "form-data; name=\"password\"";
        /// <summary>
        /// Header value for the file part of a multipart form body, where {0} is replaced by the
        /// file name.
        /// </summary>
        private const string CONTENT_DISPOSITION_FILE_FORMAT = "form-data; name=\"file\"; filename=\"{0}\"";
        private const string EMBED_PRIVILEGE_USERS = "{\"/dranetia/rel/privileges\":{},\"/dranetia/rel/users\":{}}";
        /// <summary>
        /// Passed as the page size to GetDevicesAsync in GetAllDevices.
        /// </summary>
        private const int DISPLAY_PAGE_SIZE = 100;
        private const string SERENITY_EXCEPTION_SOURCE = "Dranetia.Serenity";

        private readonly ISerClientFactory _serenityClientFactory;
        private readonly ISiteListManager _siteManager;
        private readonly IDispatcher _dispatcher;
        private readonly ISecurityManager _securityManager;
        private readonly IAppEnvironment _appEnvironment;
        /// <summary>
        /// Resolved on first access to Value, so the window manager is not built when this service
        /// is constructed.
        /// </summary>
        private readonly Lazy<IGlobalWindowManager> _windowMgr;
        private readonly IUserSession _userSession;
        private readonly IFileIO _fileIO;
        private readonly Lazy<ISerenityDeviceChangeService> _deviceChangeService;
        /// <summary>
        /// Set by Authenticate from the connection store; while it is null, IsVersionSupported
        /// returns false.
        /// </summary>
        private ISerenityClient _serenityClient;
        private bool _isUnAuthenticated;
        /// <summary>
        /// Replaced with a new source at the end of every successful Authenticate, so a caller that
        /// captured the old source still holds that one.
        /// </summary>
        public CancellationTokenSource SerSystemCancellationTokenSource { get; private set; } = new CancellationTokenSource();

        public SerenityClientService(ISerClientFactory serenityClientFactory,
                                     ISiteListManager siteManager,
                                     IDispatcher dispatcher,
                                     ISecurityManager securityManager,
                                     IAppEnvironment appEnvironment,
                                     Lazy<IGlobalWindowManager> globalWindowManager,
                                     IUserSession userSession,
                                     IFileIO fileIO,
                                     Lazy<ISerenityDeviceChangeService> deviceChangeService)
        {
            this._serenityClientFactory = serenityClientFactory;
            this._siteManager = siteManager;
            this._dispatcher = dispatcher;
            this._securityManager = securityManager;
            this._appEnvironment = appEnvironment;
            this._windowMgr = globalWindowManager;
            this._userSession = userSession;
            this._fileIO = fileIO;
            this._deviceChangeService = deviceChangeService;
        }

        public bool IsManagingVxSite => true;

        public bool IsPagingEnabled => true;

        /// <summary>
        /// Depends on the security manager's current system, not on _serenityClient, and is false
        /// when the security manager is null.
        /// </summary>
        public bool IsAuthenticated => _securityManager?.SerSystem != null;

        public abstract Task<AddSiteResponseType> AddSites(DrareDorSiteModel sites);
        public int MaxThreads => this._appEnvironment.DeviceSettingsMaxThreads;

        public bool TagFilteringSupported => true;

        /// <summary>
        /// False when there is no security manager or no current system, so an unauthenticated
        /// session is never editable.
        /// </summary>
        public bool IsSystemEditable => this._securityManager?.SerSystem?.CanEdit ?? false;

        public abstract Task<IList<DrareDorSiteModel>> GetAllSites(Action<IList<DrareDorSiteModel>> pageCallback);

        /// <summary>
        /// cts must not be null. Throws NotAuthenticatedException in two cases: there is no current
        /// system, or cancellation was requested on the given source, which the code treats as the
        /// session having moved to another system.
        /// </summary>
        public ISerSystem GetSerSystem(CancellationTokenSource cts)
        {
            if (!this.IsAuthenticated)
            {
                Log.Warn("Not Authenticated to a VxSystem.");
                throw new NotAuthenticatedException();
            }

            if (cts.IsCancellationRequested)
            {
                Log.Warn("Authenticated to a different VxSystem than expected.");
                throw new NotAuthenticatedException();
            }

            return this._securityManager.SerSystem;
        }

        /// <summary>
        /// Applies the same two guards as GetSerSystem and returns the repository instead of the
        /// system.
        /// </summary>
        public ISerRepository GetSerRepository(CancellationTokenSource cts)
        {
            if (!this.IsAuthenticated)
            {
                Log.Warn("Not Authenticated to a VxSystem.");
                throw new NotAuthenticatedException();
            }

            if (cts.IsCancellationRequested)
            {
                Log.Warn("Authenticated to a different VxSystem than expected.");
                throw new NotAuthenticatedException();
            }

            return this._securityManager.Repository;
        }

        /// <summary>
        /// Connects with the site's own credentials through a new client on each call. A factory
        /// result of null or any exception, which is logged, gives null instead of throwing.
        /// </summary>
        public async Task<ISerVersions> GetSerVersions(SystemModel siteDetails)
        {
            try
            {
                string clientInfo = this.GetClientInfo();

                ISerenityClient client = await this._serenityClientFactory.CreateClientAsync(
                    siteDetails.Address,
                    siteDetails.Username,
                    siteDetails.Password,
                    siteDetails.Port,
                    siteDetails.UseSsl,
                    clientInfo);

                if (client != null)
                {
                    return await client.GetVersionsAsync(true);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason:Failed to connect with Vx server", ex);
            }

            return null;
        }

        /// <summary>
        /// Virtual, so a subclass can decide discovery support differently; by default it asks
        /// whether the connected server lists SerConstants.SERENITY_VERSION_59.
        /// </summary>
        public virtual Task<bool> IsDiscoverySuported() => this.IsVersionSupported(SerConstants.SERENITY_VERSION_59);

        /// <summary>
        /// Same check as IsDiscoverySuported, but for SerConstants.SERENITY_VERSION_510.
        /// </summary>
        public virtual Task<bool> IsDiscoveryByIpRangeSuported() => this.IsVersionSupported(SerConstants.SERENITY_VERSION_510);

        /// <summary>
        /// Contains relies on Version equality, which compares every component, so a supported
        /// entry of 5.9.0 does not match a requested 5.9. No client, null version data or any
        /// exception all give false.
        /// </summary>
        public async Task<bool> IsVersionSupported(Version version)
        {
            try
            {
                if (this._serenityClient != null)
                {
                    return (await this._serenityClient.GetVersionsAsync(true))?.SupportedVersions?.Contains(version) ?? false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Unable to get the Serenity version details.", ex);
            }

            return false;
        }

        /// <summary>
        /// Compares against the static SerCoreSupportedVersion.SerenityVersion, not against the
        /// connected server. For example, 5.10 against a requested 5.9 returns true, because each
        /// component is compared as an integer. If either version is null, the inner exception is
        /// logged and a new exception is thrown, so callers must be ready for it.
        /// </summary>
        public bool IsSerenityVersionAtLeast(Version version)
        {
            try
            {
                if (version == null || SerCoreSupportedVersion.SerenityVersion == null)
                {
                    throw new Exception("Serenity version is null.");
                }

                return SerCoreSupportedVersion.SerenityVersion >= version;
            }
            catch (Exception exc)
            {
                Log.DebugException(exc);
            }

            throw new Exception("Serenity version could not be determined.");
        }

        /// <summary>
        /// Leaves the session unchanged and gives one of three statuses. Ready carries the id, name
        /// and admin flag. Error means the system came back null or a SerenityException was raised,
        /// which is kept on the response. UnableToConnect covers other exceptions and a null
        /// client.
        /// </summary>
        public async Task<SiteResponseModel> ProbeSite(SystemModel siteDetails)
        {
            SiteResponseModel responseModel = new SiteResponseModel();
            try
            {
                string clientInfo = this.GetClientInfo();
                var client = await this._serenityClientFactory.CreateClientAsync(
                    siteDetails.Address,
                    siteDetails.Username,
                    siteDetails.Password,
                    siteDetails.Port,
                    siteDetails.UseSsl,
                    clientInfo);

                if (client != null)
                {
                    ISerSystem serenitySystem = await client.GetSystemAsync(false);
                    if (serenitySystem != null)
                    {
                        responseModel.Id = serenitySystem.ID;
                        responseModel.Name = serenitySystem.Name;
                        responseModel.HasAdminPermission = await serenitySystem.HasAdminPermission();
                        responseModel.Status = SiteStatus.Ready;

                        return responseModel;
                    }

                    Log.Error("Reason:Error with VX site");
                    responseModel.Status = SiteStatus.Error;
                    return responseModel;
                }
            }
            catch (SerenityException vxCoreEx)
            {
                Log.Error("Reason:Error with VX site", vxCoreEx);
                responseModel.SerException = vxCoreEx;
                responseModel.Status = SiteStatus.Error;
                return responseModel;
            }
            catch (Exception ex)
            {
                Log.Error("Reason:Failed to connect with VX site", ex);
                responseModel.Status = SiteStatus.UnableToConnect;
                return responseModel;
            }
            // Reached only when the factory returned no client.
            responseModel.Status = SiteStatus.UnableToConnect;
            return responseModel;
        }

        /// <summary>
        /// Any failure, including the NotAuthenticatedException from GetSerSystem when nobody is
        /// logged in, is logged at debug level and gives false.
        /// </summary>
        public async Task<bool> IsSystemVxPro()
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                var license = await this.GetSerSystem(cts)?.GetLicenseAsync();

                if (license?.System_Type == SystemType.VxPro)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            return false;
        }

        /// <summary>
        /// True only when the connection store holds a client for the site's SystemId; an
        /// exception, for instance from a missing repository, is logged and gives false.
        /// </summary>
        public bool IsAuthenticationActive(SystemModel siteDetails)
        {
            bool isAuthenticated = false;
            try
            {
                isAuthenticated = this._securityManager.Repository.ConnectionStore.GetClient(siteDetails.SystemId) != null;
            }
            catch (Exception ex)
            {
                Log.DebugException("Failed to get client details", ex);
            }

            return isAuthenticated;
        }

        /// <summary>
        /// Any previous session is ended through Logout before anything else. The response starts
        /// as Error with an empty name, so a null siteDetails returns it unchanged.
        /// </summary>
        public async Task<SiteResponseModel> Authenticate(SystemModel siteDetails)
        {
            await this.Logout();
            SiteResponseModel responseModel = new SiteResponseModel();
            responseModel.Name = string.Empty;
            responseModel.Status = SiteStatus.Error;
            if (siteDetails == null)
            {
                return responseModel;
            }

            try
            {
                string clientInfo = GetClientInfo();
                // Registers the connection first, so that GetClient on the next line can find it
                // under the same SystemId.
                await this._securityManager.Repository.ConnectionStore.AddConnection(siteDetails, clientInfo);
                this._serenityClient = this._securityManager.Repository.ConnectionStore.GetClient(siteDetails.SystemId);

                // Tags are refreshed with CancellationToken.None, so this step cannot be
                // cancelled.
                await this._securityManager.Repository.Tags.Refresh(System.Threading.CancellationToken.None);
                var serenitySystem = await this._serenityClient.GetSystemAsync(false);
                responseModel.Name = serenitySystem.Name;
                responseModel.Status = SiteStatus.Ready;
                responseModel.HasUserPermission = serenitySystem.HasManageUserPermission;
                responseModel.HasManageRolesPermission = serenitySystem.HasManageRolesPermission;
                responseModel.HasManageRulesPermission = serenitySystem.HasManageRulesPermission;
                responseModel.HasManageMonitorWallsPermission = serenitySystem.HasManageMonitorWallsPermission;
                responseModel.HasManageAnalyticSessionsPermission = serenitySystem.HasManageAnalyticSessionsPermission;
                responseModel.HasAddUserPermission = await serenitySystem.HasAddUserPermission();
                responseModel.HasAddRolePermission = await serenitySystem.HasAddRolePermission();
                responseModel.HasManageDevicePermission = serenitySystem.HasManageDevicePermission;
                responseModel.HasManageRecordingPermission = serenitySystem.HasManageRecordingPermission;
                responseModel.HasEventsPermission = serenitySystem.HasEventsPermission;
                responseModel.HasManageLicensePermission = await serenitySystem.HasManageLicensePermission();
                responseModel.HasClusterConfigPermission = serenitySystem.HasClusterConfigPermission;
                responseModel.HasAggregationPermission = serenitySystem.HasAggregationPermission;
                responseModel.HasManageMapsPermission = serenitySystem.HasManageMapsPermission;

                // Certificate and VX elevate flags are only filled when the system grants config
                // permission, and certificate flags also need server links; otherwise they keep
                // their default values.
                if (serenitySystem?.HasConfigPermission == true)
                {
                    var config = await serenitySystem.GetConfigAsync();
                    if (config?.HasServerLinks == true)
                    {
                        var serverConfig = await config.GetConfigServerAsync();
                        responseModel.HasCertificateConfigurationPermission = serverConfig?.HasSetCertLink ?? false;
                        responseModel.HasCertificateResetPermission = serverConfig?.HasResetCertLink ?? false;
                    }
                    responseModel.HasVxElevatePermission = config?.HasVxConnectionLinks == true;
                }

                var license = await serenitySystem.GetLicenseAsync();
                // The name counts as assigned when the license no longer allows setting it.
                responseModel.HasCompanyNameAssigned = !license.CanSetCompanyName;
                ISerUser serenityUser = null;
                // The user is fetched only with user permission, so without it CanGetUser keeps
                // its default value.
                if (responseModel.HasUserPermission)
                {
                    serenityUser = await serenitySystem.GetUserAsync();
                    responseModel.CanGetUser = serenityUser != null;
                }

                if (serenitySystem.HasDeviceLink)
                {
                    var serenityDevice = await serenitySystem.GetSystemDeviceAsync() as ISerDevice;
                    responseModel.ServerVersion = serenityDevice.Version;
                }

                // Reduces to: not licensed, or no user permission, or the user could be fetched.
                // For example, a licensed system with user permission whose GetUserAsync returns
                // null gives false, while an unlicensed system always gives true.
                responseModel.HasAccessPermission = (serenitySystem.IsLicensed && responseModel.CanGetUser) || (!serenitySystem.IsLicensed || !responseModel.HasUserPermission);
                this._userSession.UserLoggedIn(serenitySystem, serenityUser);
                await this.SendClientEvent2("client/logon");
                // Replaced last, so the token source only changes when every earlier step
                // succeeded.
                this.SerSystemCancellationTokenSource = new CancellationTokenSource();

                return responseModel;
            }
            catch (SerenityException vxCoreEx)
            {
                responseModel.SerException = vxCoreEx;
                return responseModel;
            }
            catch (Exception exc)
            {
                Log.WarnException(exc);
                return responseModel;
            }
        }

        /// <summary>
        /// A null deviceType becomes DeviceType.All, and null is passed as the device id. Pages are
        /// handed to pageCallback.
        /// </summary>
        public virtual Task<IList<DrareDorDeviceModel>> GetAllDevices(string siteId, DeviceType? deviceType, CancellationToken cancellationToken, Action<IList<DrareDorDeviceModel>> pageCallback)
        {
            return this.GetAllDevicesAsync(null, deviceType ?? DeviceType.All, pageCallback);
        }

        /// <summary>
        /// Makes a single GetDevicesAsync call with DISPLAY_PAGE_SIZE. A null deviceType passes no
        /// type filter, and includeAggregated is passed negated. Exceptions are logged, and the
        /// devices gathered so far are returned, so the result may be empty but is never null.
        /// </summary>
        public async Task<IList<DrareDorDeviceModel>> GetAllDevices(DeviceType? deviceType = null, bool includeAggregated = true)
        {
            var results = new List<DrareDorDeviceModel>();
            var cts = SerSystemCancellationTokenSource;
            try
            {
                if (this.IsAuthenticated)
                {
                    var serDevices = await this.GetSerSystem(cts).GetDevicesAsync(null, deviceType != null ? (SerDeviceType?)GetDeviceType((DeviceType)deviceType) : null, DeviceEmbedOptions.AllData, null, DISPLAY_PAGE_SIZE, null, null, !includeAggregated);
                    if (serDevices != null)
                    {
                        // Every model is tagged with the selected site's SystemId, which is null
                        // when no site is selected.
                        var siteId = this._siteManager.SelectedSite?.SystemId;

                        foreach (var serDevice in serDevices)
                        {
                            var deviceModel = new DrareDorDeviceModel(siteId, serDevice);
                            if (deviceModel != null)
                            {
                                results.Add(deviceModel);
                            }
                        }
                    }
                }
                else
                {
                    Log.Error($"Not authenticated with Vx system with ip address : {this._siteManager.SelectedSite?.Address}.");
                }
            }
            catch (Exception exc)
            {
                Log.Error($"Exception occurred while getting all devices async.", exc);
            }

            return results;
        }

        /// <summary>
        /// Keeps the first item of the first page delivered and ignores later pages. If no page
        /// arrives, the result is null.
        /// </summary>
        public async Task<DrareDorDeviceModel> GetDevice(string deviceId)
        {
            DrareDorDeviceModel device = null;
            await this.GetAllDevicesAsync(deviceId, DeviceType.All, page => { device = device != null ? device : page.First(); });
            return device;
        }

        /// <summary>
        /// Accepts only VX_SYSTEM or BOTH and throws ArgumentException for any other option.
        /// Returns the DeviceIDs that could not be deleted.
        /// </summary>
        public virtual async Task<List<string>> DeleteDevices(IList<DrareDorDeviceModel> devices, DeviceDeleteOptions deleteOption)
        {
            var failedIds = new List<string>();

            if (deleteOption == DeviceDeleteOptions.VX_SYSTEM || deleteOption == DeviceDeleteOptions.BOTH)
            {
                var taskMap = new Dictionary<string, Task<DeleteSerDeviceResponseType>>();
                foreach (var device in devices)
                {
                    // A device without a SiteDeviceId is reported as failed without any delete
                    // call.
                    if (!string.IsNullOrEmpty(device.SiteDeviceId))
                    {
                        // Deletes run concurrently. DeviceIDs must be unique, since Dictionary.Add
                        // throws on a duplicate key.
                        taskMap.Add(device.DeviceID, this.DeleteDevice(device.SiteDeviceId, device.DeviceType));
                    }
                    else
                    {
                        failedIds.Add(device.DeviceID);
                    }
                }

                // Wait for all async tasks to complete before handling response.
                await Task.WhenAll(taskMap.Values);

                // Every task has completed at this point, so reading Result does not block. A task
                // that faulted would already have made WhenAll throw out of this method.
                taskMap.ForEach((deviceId, result) =>
                {
                    if (result.Result != DeleteSerDeviceResponseType.DELETED)
                    {
                        failedIds.Add(deviceId);
                        Log.Debug($"Failed to delete the device {deviceId}");
                    }
                });
            }
            else
            {
                var exception = $"Failed to delete the devices due to the invalid client delete option {deleteOption}.";
                Log.Error(exception);
                throw new ArgumentException("Invalid client delete option.");
            }

            return failedIds;
        }

        /// <summary>
        /// Discovery runs with no IP range, and an empty array is returned, so found devices are
        /// not delivered through the return value.
        /// </summary>
        public virtual async Task<IList<DrareDorDeviceModel>> DiscoverDevices(
            bool isUpnpSelected,
            bool isOnvifSelected,
            Action<DrareDorDeviceModel> deviceFoundCallback,
            CancellationTokenSource cts)
        {
            await this.DoDiscovery(isUpnpSelected, isOnvifSelected, null, cts);

            return new DrareDorDeviceModel[] { };
        }

        /// <summary>
        /// Not async, so a Port that int.Parse rejects throws straight to the caller before
        /// discovery starts. DriverType stays null when no driver is selected, and the current
        /// token source is used.
        /// </summary>
        public virtual Task DiscoverDevices(DiscoverByIpRangeModel discoverByIpRangeModel)
        {
            var ipRange = new List<SerDeviceSearch>{new SerDeviceSearch()
                        {
                            Username = discoverByIpRangeModel.Username,
                            Password = discoverByIpRangeModel.Password,
                            IpStartAddress = discoverByIpRangeModel.IpStartAddress,
                            IpEndAddress = discoverByIpRangeModel.IpEndAddress,
                            Port = int.Parse(discoverByIpRangeModel.Port),
                            DriverType = discoverByIpRangeModel.SelectedDriver?.Type
                        }
            };

            return this.DoDiscovery(false, false, ipRange, this.SerSystemCancellationTokenSource);
        }

        public virtual async Task<DrareDorSnapshotModel> GetSnapshot(ICanConfig device, int? width = null)
        {
            // A null width is passed as 0.
            var bitmap = await (await this.GetSerDataSource(device.IDForSnapshot, false)).SnapShot(width.GetValueOrDefault());

            return new DrareDorSnapshotModel() { Image = bitmap };
        }

        /// <summary>
        /// Not async, so the NotAuthenticatedException from GetSerSystem reaches the caller
        /// directly instead of through the returned task.
        /// </summary>
        public virtual Task<IList<DeviceSettingModel>> GetConfigAsync(ICanConfig configurable)
        {
            var cts = this.SerSystemCancellationTokenSource;
            var settingsProcessor = new SettingsProcessor(this.GetSerSystem(cts), cts);
            return settingsProcessor.GetConfig(configurable);
        }

        public virtual async Task<List<string>> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            var failedIds = new List<string>();
            var cts = this.SerSystemCancellationTokenSource;

            try
            {
                var result = await this.SetConfigInternal(configurations);
                // Only hosts whose response reports failure are listed. If the whole call throws,
                // every host of the list is listed, as none is known to have taken its settings.
                failedIds.AddRange(result.Where(c => !c.IsSuccess).Select(c => c.HostId));
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
                // Distinct keeps a host from being listed twice when several settings target it.
                failedIds.AddRange(configurations.Select(c => c.HostID).Distinct());
            }

            return failedIds;
        }

        /// <summary>
        /// An empty response list counts as success with an empty message. An exception becomes a
        /// failed response carrying the exception message, so this overload does not throw.
        /// </summary>
        public virtual async Task<ServiceResponse> SetConfig(DeviceSettingValueModel configuration)
        {
            try
            {
                var response = await this.SetConfigInternal(new List<DeviceSettingValueModel>() { configuration });
                return response.Any() ? response.First() : new ServiceResponse() { HostId = configuration.HostID, IsSuccess = true, Message = string.Empty };
            }
            catch (Exception ex)
            {
                return new ServiceResponse() { HostId = configuration.HostID, IsSuccess = false, Message = ex.Message };
            }
        }
    }
}
