/*
 * Routes device, file, configuration, discovery and change operations either to the inherited
 * Vx-system implementation or to a local gRPC client service. Most overrides check IsAuthenticated
 * and delegate to the base when it is true and to the gRPC service when it is false. Credentials,
 * drivers, sites, monitoring and data-source updates always go to the gRPC service. Deletion and
 * change listing combine both back ends: deletion runs Vx first and then local, while changes are
 * fetched from both concurrently and merged. Adding devices to Vx builds each new-device payload
 * from the device model plus credentials read from the gRPC service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Collections.Concurrent;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Utils;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Resources;
using Dranetia.Phoenix.Common.Encryption;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.Shared.Util;
using SerDeviceType = Dranetia.Serenity.Interfaces.DeviceType;
using ServerDeviceType = Dranetia.Phoenix.Common.Model.DeviceType;
using Dranetia.Phoenix.Common;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Client service that uses the Vx system while authenticated and the local gRPC service otherwise.
    /// </summary>
    public class CustomSerenityClientService : SerenityClientService
    {
        private readonly ISerClientFactory _serenityClientFactory;
        /// <summary>
        /// The only dependency not handed to the base constructor, so it is the sole route to the
        /// local service for every non-authenticated branch below.
        /// </summary>
        private readonly IGrpcClientService _grpcClientService;
        private readonly ISiteListManager _siteManager;
        private readonly IDispatcher _dispatcher;
        private readonly ISecurityManager _securityManager;
        private readonly IAppEnvironment _appEnvironment;

        public CustomSerenityClientService(
            ISerClientFactory serenityClientFactory,
            IGrpcClientService grpcClientService,
            ISiteListManager siteManager,
            IDispatcher dispatcher,
            ISecurityManager securityManager,
            IAppEnvironment appEnvironment,
            Lazy<IGlobalWindowManager> globalWindowManager,
            IUserSession userSession,
            Common.Interfaces.IFileIO fileIO,
            Lazy<ISerenityDeviceChangeService> deviceChangeService) : base(serenityClientFactory, siteManager, dispatcher, securityManager, appEnvironment, globalWindowManager, userSession, fileIO, deviceChangeService)
        {
            _serenityClientFactory = serenityClientFactory;
            _grpcClientService = grpcClientService;
            _siteManager = siteManager;
            _dispatcher = dispatcher;
            _securityManager = securityManager;
            _appEnvironment = appEnvironment;
        }

        public override Task<IList<DrareDorDeviceModel>> GetAllDevices(string siteId, ServerDeviceType? deviceType, CancellationToken cancellationToken, Action<IList<DrareDorDeviceModel>> pageCallback)
        {
            if (IsAuthenticated)
            {
                return base.GetAllDevices(siteId, deviceType, cancellationToken, pageCallback);
            }
            // The siteId argument is not forwarded on the local path; null is passed in its place
            // while the type filter, token and page callback go through unchanged.
            return _grpcClientService.GetAllDevices(null, deviceType, cancellationToken, pageCallback);
        }

        public async override Task<List<string>> DeleteDevices(IList<DrareDorDeviceModel> devices, DeviceDeleteOptions deleteOption)
        {
            var failedDeviceIds = new List<string>();
            // The Vx step receives only devices with a non-empty SiteId and is always called with
            // VX_SYSTEM, so a BOTH request asks the base for the Vx half only. If the option is
            // LOCAL_NETWORK, failedDeviceIds stays the empty list created above.
            if (deleteOption == DeviceDeleteOptions.BOTH || deleteOption == DeviceDeleteOptions.VX_SYSTEM)
            {
                failedDeviceIds = await base.DeleteDevices(devices.Where(device => !string.IsNullOrEmpty(device.SiteId)).ToList(), DeviceDeleteOptions.VX_SYSTEM);
            }
            if (deleteOption == DeviceDeleteOptions.BOTH || deleteOption == DeviceDeleteOptions.LOCAL_NETWORK)
            {
                // The local step takes only locally discovered devices whose DeviceID did not
                // already fail on Vx. For example, with A (site and local) and B (local only), a
                // Vx failure for A means only B is deleted locally. Local failures are appended to
                // the same list.
                failedDeviceIds.AddRange(await _grpcClientService.DeleteDevices(devices.Where(device => device.LocallyDiscovered && !failedDeviceIds.Contains(device.DeviceID)).ToList(), DeviceDeleteOptions.LOCAL_NETWORK));
            }

            // Distinct collapses any ID reported more than once across the two steps into a single
            // entry.
            return failedDeviceIds.Distinct().ToList();
        }

        public override Task<IList<DeviceSettingModel>> GetConfigAsync(ICanConfig configurable)
        {
            if (IsAuthenticated)
            {
                return base.GetConfigAsync(configurable);
            }
            return _grpcClientService.GetConfigAsync(configurable);
        }

        /// <summary>
        /// Add generic device to the current site system.
        /// </summary>
        /// <param name="device">The generic device to add.</param>
        /// <returns>The response type.</returns>
        private async Task<AddDeviceResponseType> AddGenericDevice(GenericDevice device)
        {
            // The token source is read once and reused for every GetSerSystem call in this method,
            // including the log calls.
            var cts = SerSystemCancellationTokenSource;

            // Each generic device gets a fresh random Guid as its Id, and the host comes from the
            // first URI. An empty Uris throws here, outside the try below, and that exception
            // reaches the catch in AddGenericDevices.
            var serNewDevice = new SerNewDevice()
            {
                Id = Guid.NewGuid().ToString(),
                Host = device.Uris.ElementAt(0).Host,
                Endpoints = device.Uris,
                Name = device.Name,
                DeviceType = SerDeviceType.Generic
            };

            // Credentials are attached only when both the username and the encrypted password are
            // present. The stored password is decrypted with the DATA_SOURCE encryption type
            // before it is sent.
            if (!string.IsNullOrEmpty(device.Username) && !string.IsNullOrEmpty(device.EncryptedPassword))
            {
                serNewDevice.UserName = device.Username;
                serNewDevice.Password = SymmetricEncryption.Decrypt(device.EncryptedPassword, SymmetricEncryption.EncryptionType.DATA_SOURCE);
            }

            Log.Debug($"Adding the device with host address {serNewDevice.Host} to the Vx System {GetSerSystem(cts).Name}.");

            SerenityResponse response = null;
            try
            {
                // A thrown exception is only logged at debug level and leaves response null, which
                // the next check reports as NOT_FOUND.
                response = await GetSerSystem(cts).AddDevice(serNewDevice);
            }
            catch (Exception e)
            {
                Log.DebugException($"Failed to add the device {device.Name} to the Vx System {GetSerSystem(cts).Name}.", e);
            }

            if (response == null)
            {
                return AddDeviceResponseType.NOT_FOUND;
            }

            if (!response.IsSuccess)
            {
                // A failed response is split in two: a websocket timeout becomes SOCKET_TIMEOUT
                // and every other failure code becomes SERVER_ERROR.
                return response.Code == SerenityCode.WEBSOCKET_TIMEOUT ? AddDeviceResponseType.SOCKET_TIMEOUT : AddDeviceResponseType.SERVER_ERROR;
            }

            return AddDeviceResponseType.ADDED;
        }

        /// <summary>
        ///  Add a list of generic devices to either the local network or Vx System
        /// </summary>
        /// <param name="devices">List of generic devices to be added</param>
        /// <returns>The response type for each added device.</returns>
        public override async Task<IList<AddDeviceResponseType>> AddGenericDevices(IList<GenericDevice> devices)
        {
            // The list is declared outside the try so the final return still hands back the
            // results collected before any exception.
            var responses = new List<AddDeviceResponseType>();
            try
            {
                if (IsAuthenticated)
                {
                    // Devices are added one at a time in input order, so responses[i] belongs to
                    // devices[i] as long as no exception interrupts the loop.
                    foreach (var d in devices)
                    {
                        responses.Add(await AddGenericDevice(d));
                    }
                    return responses;
                }
                // On the local path the gRPC service's list is returned as is.
                return await _grpcClientService.AddGenericDevices(devices);
            }
            catch (Exception e)
            {
                // Failures on either path end here. The method then returns whatever Vx responses
                // were gathered, which is an empty list for a gRPC failure.
                Log.Error($"Reason: Failed to add device to the Vx System with host address {_siteManager.SelectedSite.Address}", e);
            }

            return responses;
        }

        /// <summary>
        /// Add the device to the current site system.
        /// </summary>
        /// <param name="devices">The serenity devices to add.</param>
        /// <returns>List of Device IDs for all the devices that fail to add.</returns>
        public async override Task<IList<KeyValuePair<string, ServiceResponse>>> AddDevices(IList<DrareDorDeviceModel> devices)
        {
            var cts = SerSystemCancellationTokenSource;
            var failedDevices = new List<KeyValuePair<string, ServiceResponse>>();
            try
            {
                // When not authenticated nothing is sent, and the empty failure list is returned.
                if (IsAuthenticated)
                {
                    // Tasks are keyed by device.ID, while the payload uses device.DeviceID. A
                    // repeated ID makes Dictionary.Add throw, which jumps to the outer catch with
                    // the tasks already started left unawaited.
                    var addVxDevicesTasks = new Dictionary<string, Task<SerenityResponse>>();

                    foreach (DrareDorDeviceModel device in devices)
                    {
                        Log.Debug($"Adding the device with host address {device.HostAddress} to the Vx System {GetSerSystem(cts).Name}.");
                        // Credentials for every device are read from the local service by
                        // DeviceID, even though the add itself goes to the Vx system.
                        var serNewDevice = GetSerNewDevice(device, _grpcClientService.GetDeviceCredentials(device.DeviceID));
                        // Every add is started before any is awaited, so the requests to the Vx
                        // system run concurrently.
                        addVxDevicesTasks.Add(device.ID, GetSerSystem(cts).AddDevice(serNewDevice));
                    }

                    foreach (KeyValuePair<string, Task<SerenityResponse>> addDeviceTask in addVxDevicesTasks)
                    {
                        var id = addDeviceTask.Key;
                        SerenityResponse response = null;

                        try
                        {
                            // Awaiting in dictionary order collects results one by one. A single
                            // faulted task is caught here, so the remaining tasks are still
                            // awaited.
                            response = await addDeviceTask.Value;
                        }
                        catch (Exception e)
                        {
                            Log.DebugException($"Failed to add the device {id} to the Vx System {GetSerSystem(cts).Name}.", e);
                        }
                        finally
                        {
                            // The finally block counts both thrown exceptions (response still
                            // null) and unsuccessful responses as failures. A null response is
                            // wrapped in the ServiceResponse as is.
                            if (response == null || (response != null && !response.IsSuccess))
                            {
                                failedDevices.Add(new KeyValuePair<string, ServiceResponse>(id, new ServiceResponse(response)));
                            }
                        }
                    }
                }                
            }
            catch (Exception e)
            {
                Log.Error($"Reason: Failed to add device to the Vx System with host address {_siteManager.SelectedSite.Address}", e);
            }
            return failedDevices;
        }

        public override async Task MonitorSite(DrareDorSiteModel siteModel)
        {
            // Site monitoring always goes to the local service, whatever the authentication state.
            await _grpcClientService.MonitorSite(siteModel);
            return;
        }

        public override Task<IList<DeviceAuthenticationResponseModel>> UpdateDeviceCredentials(IList<DeviceCredentialsModel> deviceCredentialInfo, string password, string newPassword = null)
        {
            if (IsAuthenticated)
            {
                // Like the other authentication-gated overrides, the same arguments, including the
                // optional newPassword, are passed unchanged to whichever back end is chosen.
                return base.UpdateDeviceCredentials(deviceCredentialInfo, password, newPassword);
            }
            return _grpcClientService.UpdateDeviceCredentials(deviceCredentialInfo, password, newPassword);
        }

        /// <with Serenity="Add File"/>
        /// <summary>
        /// Add file to the current Vx Site system
        /// </summary>
        /// <param name="name">Name for file</param>
        /// <returns>String of the file Id</returns>
        public override Task<string> AddFile(string name, FileStream stream)
        {
            if (IsAuthenticated)
            {
                // The same stream object is handed to whichever back end is chosen.
                return base.AddFile(name, stream);
            }
            return _grpcClientService.AddFile(name, stream);
        }

        /// <with Serenity="Remove File"/>
        /// <summary>
        /// Remove file from the current Vx Site system
        /// </summary>
        /// <returns>True if file removal succeeds, false if otherwise.</returns>
        public override Task<bool> RemoveFile(string fileId)
        {
            if (IsAuthenticated)
            {
                return base.RemoveFile(fileId);
            }
            return _grpcClientService.RemoveFile(fileId);
        }

        /// <with Serenity="Get File"/>
        /// <summary>
        /// Get file from the current Vx Site system
        /// </summary>
        /// <returns>Memory stream of the file</returns>
        public override Task<MemoryStream> GetFile(string fileId)
        {
            if (IsAuthenticated)
            {
                return base.GetFile(fileId);
            }
            return _grpcClientService.GetFile(fileId);
        }

        /// <with Serenity="Get File"/>
        /// <summary>
        /// Get file info from the current Vx Site system
        /// </summary>
        /// <returns>FileInfoModel if file is found, or null if not</returns>
        public override Task<FileInfoModel> GetFileInfo(string name)
        {
            if (IsAuthenticated)
            {
                return base.GetFileInfo(name);
            }
            return _grpcClientService.GetFileInfo(name);
        }

        /// <with Serenity="Update device property"/>
        /// <summary>
        /// Update the properties of devices
        /// </summary>
        /// <param name="configurations">List of configuration</param>
        public override async Task<List<string>> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            List<string> ret;
            // Both branches await and yield a List<string>, which is returned unchanged.
            if (IsAuthenticated)
            {

                ret = await base.SetConfig(configurations);
            }
            else
            {
                ret = await _grpcClientService.SetConfig(configurations);
            }
            return ret;
        }

        /// <with Serenity="Update device property"/>
        /// <summary>
        /// Update the device property 
        /// </summary>
        /// <returns>True if device propery update succeeds, false if otherwise.</returns>
        public override Task<ServiceResponse> SetConfig(DeviceSettingValueModel configuration)
        {
            if (IsAuthenticated)
            {
                return base.SetConfig(configuration);
            }
            return _grpcClientService.SetConfig(configuration);
        }

        public override Task<IList<DeviceUpdateResponseModel>> UpdateDevices(IList<DeviceSettingValueModel> deviceSettingValues)
        {
            if (IsAuthenticated)
            {
                return base.UpdateDevices(deviceSettingValues);
            }
            return _grpcClientService.UpdateDevices(deviceSettingValues);
        }

        public async override Task<IList<string>> UpdateDataSources(IList<DeviceSettingValueModel> deviceSettingValues)
        {
            // Data-source updates always go to the local service, even while authenticated.
            return await _grpcClientService.UpdateDataSources(deviceSettingValues);
        }

        public async override Task<DrareDorSnapshotModel> GetSnapshot(ICanConfig device, int? width = null)
        {
            // Authentication alone is not enough for the Vx snapshot path. An uncommissioned
            // device is sent to the local service even while authenticated.
            if (IsAuthenticated && device.Commissioned)
            {
                return await base.GetSnapshot(device, width);
            }
            return await _grpcClientService.GetSnapshot(device, width);
        }

        public override Task<IList<DrareDorDeviceModel>> DiscoverDevices(bool isUpnpSelected, bool isOnvifSelected, Action<DrareDorDeviceModel> deviceFoundCallback, CancellationTokenSource cts)
        {
            if (IsAuthenticated)
            {
                return base.DiscoverDevices(isUpnpSelected, isOnvifSelected, deviceFoundCallback, cts);
            }
            return _grpcClientService.DiscoverDevices(isUpnpSelected, isOnvifSelected, deviceFoundCallback, cts);
        }

        public override Task<IList<AddDeviceResponseType>> AddDevices(IList<DiscoverSingleHostModel> hostList, Action<AddDeviceResponseType> deviceFoundCallback)
        {
            if (IsAuthenticated)
            {
                return base.AddDevices(hostList, deviceFoundCallback);
            }
            return _grpcClientService.AddDevices(hostList, deviceFoundCallback);
        }

        public override DrareDorDeviceCredentialsModel GetDeviceCredentials(string deviceId)
        {
            // Device credentials are kept by the local service.
            return _grpcClientService.GetDeviceCredentials(deviceId);
        }

        public override Task<IList<DriverSettingsModel>> GetDeviceDrivers()
        {
            // The driver list is the local service's.
            return _grpcClientService.GetDeviceDrivers();
        }

        public override bool ApplyDeviceCredentialsToSite(string deviceId)
        {
            // This always delegates to the local service, which also holds the credentials used by
            // AddDevices.
            return _grpcClientService.ApplyDeviceCredentialsToSite(deviceId);
        }

        public override Task<bool> IsDiscoverySuported()
        {            
            if (IsAuthenticated)
            {
                //While authenticated to a Vx site, use the discovery supported on remote server.
                return base.IsDiscoverySuported();
            }
            return _grpcClientService.IsDiscoverySuported();
        }

        /// <summary>
        /// Get the changes per site system
        /// </summary>
        /// <returns>A list of changes</returns>
        public override async Task<IList<DrareDorChangeModel>> GetAllChanges(Action<IList<DrareDorChangeModel>> callback, CancellationTokenSource cancellationToken)
        {
            // Authentication is read once so the choice of Vx task and the device filter in the
            // gRPC callback agree for the whole call.
            var isConnectedToVx = IsAuthenticated;
            // A ConcurrentBag is used because both page callbacks can add to it while the two
            // fetches run at the same time. The order of the final list is not preserved.
            var changes = new ConcurrentBag<DrareDorChangeModel>();

            // The linked source cancels when either the caller's source or the Ser system source
            // cancels. A null caller source is replaced by a new one, so only the Ser system
            // source can then cancel. Both fetches receive the linked source.
            cancellationToken = CancellationTokenSource.CreateLinkedTokenSource((cancellationToken ?? new CancellationTokenSource()).Token, SerSystemCancellationTokenSource.Token);
            // When not connected to Vx, the Vx part is an already completed empty list, so only
            // the gRPC fetch does real work.
            var serTask = isConnectedToVx ? base.GetAllChanges((changeModels) =>
            {
                //Invoke device callback as soon as a page of devices is loaded.
                callback?.Invoke(changeModels);
                foreach (DrareDorChangeModel change in changeModels)
                {
                    changes.Add(change);
                }
            }, cancellationToken : cancellationToken) : Task.FromResult<IList<DrareDorChangeModel>>(new List<DrareDorChangeModel>());
            var grpcTask = _grpcClientService.GetAllChanges((changeModels) =>
            {
                // While connected to Vx, DEVICE changes from the local stream are dropped, and all
                // other change types pass. When not connected, every local change passes. For
                // example, a page of {DEVICE, SITE} yields {SITE} when connected and both when
                // not.
                var modifiedList = changeModels.Where(p => p.ChangeCaseType != ChangeCaseTypes.DEVICE || !isConnectedToVx).ToList();
                //Invoke device callback as soon as a page of devices is loaded.
                callback?.Invoke(modifiedList);
                modifiedList.ForEach(changes.Add);
            }, cancellationToken: cancellationToken);

            // Both fetches must finish. A fault or cancellation in either one surfaces here and
            // skips the return below.
            await Task.WhenAll(serTask, grpcTask);
            return changes.ToList();
        }

        public override Task<AddSiteResponseType> AddSites(DrareDorSiteModel sites)
        {
            // Site creation and listing both go to the local service only.
            return _grpcClientService.AddSites(sites);
        }

        public override Task<IList<DrareDorSiteModel>> GetAllSites(Action<IList<DrareDorSiteModel>> pageCallback)
        {
            return _grpcClientService.GetAllSites(pageCallback);
        }

        public async override Task<IList<DrareDorDeviceModel>> RefreshDevices(IList<string> idList, CancellationToken cancellationToken)
        {
            if (IsAuthenticated)
            {
                // Refresh is awaited on either back end, and the same id list and token are passed
                // through.
                return await base.RefreshDevices(idList, cancellationToken);
            }
            return await _grpcClientService.RefreshDevices(idList, cancellationToken);
        }

        public override Task<bool> IsDiscoveryByIpRangeSuported()
        {
            if (IsAuthenticated)
            {
                //While authenticated to a Vx site, use the discovery supported on remote server.
                return base.IsDiscoveryByIpRangeSuported();
            }
            return _grpcClientService.IsDiscoveryByIpRangeSuported();
        }

        public override Task DiscoverDevices(DiscoverByIpRangeModel discoverByIpRangeModel)
        {
            if (IsAuthenticated)
            {
                return base.DiscoverDevices(discoverByIpRangeModel);
            }
            // Without authentication, IP-range discovery does nothing and returns an already
            // completed task.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the Vx add-device payload by copying model fields and the supplied credentials.
        /// </summary>
        private ISerNewDevice GetSerNewDevice(DrareDorDeviceModel device, DrareDorDeviceCredentialsModel deviceCredential)
        {
            ISerNewDevice serNewDevice = new SerNewDevice();

            serNewDevice.AutoCommission = device.AutoCommission;
            serNewDevice.Port = device.Port == null ? null : device.Port;
            serNewDevice.Id = device.DeviceID;
            serNewDevice.Ip = device.IPAddress;
            serNewDevice.Host = device.HostAddress;
            serNewDevice.Model = device.Model;
            serNewDevice.Serial = device.SN;
            // The device type is mapped through GetDeviceType here and replaced below for GENERIC
            // devices.
            serNewDevice.DeviceType = GetDeviceType(device.DeviceType);
            // The credential model is dereferenced without a check, so a null one throws here, and
            // that exception is caught by the outer catch in AddDevices.
            serNewDevice.UserName = deviceCredential.Username;
            serNewDevice.Password = deviceCredential.Password;
            serNewDevice.Vendor = device.Vendor;

            // The driver type and driver data are set only when non-empty, so empty strings leave
            // the payload's default values.
            if (!String.IsNullOrEmpty(device.DriverType))
            {
                serNewDevice.DriverType = device.DriverType;
            }

            if (!String.IsNullOrEmpty(device.DriverData))
            {
                serNewDevice.DriverData = device.DriverData;
            }

            // GENERIC devices also carry their name and the Generic type. Their endpoints are the
            // non-null DeviceEndpoint values from their data sources, with duplicates removed by
            // Distinct and the HashSet.
            if (device.DeviceType == ServerDeviceType.GENERIC)
            {
                serNewDevice.Name = device.Name;
                serNewDevice.DeviceType = SerDeviceType.Generic;
                serNewDevice.Endpoints = new HashSet<Uri>(device.DataSources.Where(ds => ds.DeviceEndpoint != null).Select(ds => ds.DeviceEndpoint).Distinct());
            }

            return serNewDevice;
        }
    }
}
