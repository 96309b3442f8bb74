/*
 * Implements the client side of a gRPC service. Start opens one TLS channel using a root
 * certificate read from disk. Later calls build a request, mostly stamped with the current auth
 * token, send it, and map the reply into the app's own model types. Server streams are drained by
 * small iterators built on ReadFromStream, which returns default(T) at the end of a stream and
 * rethrows read errors. RPC failures go to HandleRpcException, which passes Unavailable and
 * Unauthenticated to the login service through the dispatcher, and otherwise logs and can rethrow
 * as GrpcException. Most methods catch RPC errors and return a default, partial or failure value
 * instead of throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.ServiceModel;
using System.Net.Http;
using System.Windows.Threading;
using Grpc.Core;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Encryption;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Dranetia.Phoenix.Common.Components.TagSelector;
using pbcs = Draredor.ConfigSchema;
using pbcst = Draredor.ConfigSchema.Types;
using pbcs_dpvoc = Draredor.ConfigSchema.DefaultValueOneofCase;
using pbcs_fpvoc = Draredor.ConfigSchema.ForParentValueOneofCase;
using pbcs_tc = Draredor.ConfigSchema.Types.Type;
using pbd = Draredor.Driver;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics;
using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;
using Dranetia.Phoenix.DrareDor.Tabs;

using DataSourceType = Dranetia.Phoenix.Common.Model.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Class for the Grpc calls to the toolbox server.
    /// </summary>
    public partial class GrpcClientService : IGrpcClientService, IClientService
    {
        #region Constants

        /// <summary>
        /// Page size handed to PageCallbackHelper by the device, site and file listings;
        /// GetAllChanges passes 1 instead of this value.
        /// </summary>
        private const int DISPLAY_PAGE_SIZE = 100;
        /// <summary>
        /// A relative path, so File.ReadAllText resolves it against the process's current
        /// directory, not the executable's folder; Start fails with a file exception if it is not
        /// found there.
        /// </summary>
        private const string CUSTOM_AUTHORITY_CERTIFICATE_PATH = "ca.crt";

        #endregion

        #region Members

        /// <summary>
        /// Null until Start runs. Every RPC method dereferences it, so Start must come first, and a
        /// second Start is rejected rather than replacing the client.
        /// </summary>
        private Draredor.DrareDorService.DrareDorServiceClient _serviceClient;
        /// <summary>
        /// Guards the token read in UserAuthToken. ChangePassword holds it for the whole password
        /// update. Monitor locks are reentrant, so ChangePassword can read UserAuthToken while it
        /// already holds this lock.
        /// </summary>
        private readonly object _authTokenLock = new object();
        /// <summary>
        /// Resolved on the first use of Value. IsLoggedIn, UserAuthToken, ChangePassword and the
        /// logout handling in HandleRpcException all go through it.
        /// </summary>
        private readonly Lazy<IUserLoginService> _userLoginService;
        /// <summary>
        /// Carries work from pool threads back to the dispatcher: page callbacks, discovery and add
        /// callbacks, and the logout handling after Unavailable or Unauthenticated.
        /// </summary>
        private readonly IDispatcher _dispatcher;
        private readonly IAppEnvironment _appEnvironment;
        /// <summary>
        /// Told about device renames, data source renames and data source enable changes, only
        /// after the server has accepted them.
        /// </summary>
        private readonly IDeviceListManager _deviceListManager;
        /// <summary>
        /// Lazy, so the window manager is only resolved when MonitorSite has to show its failure
        /// dialog.
        /// </summary>
        private readonly Lazy<IGlobalWindowManager> _windowMgr;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the dependencies; no channel is opened here, which is left to Start.
        /// </summary>
        public GrpcClientService(Lazy<IUserLoginService> userLoginService, IDispatcher dispatcher,
            IAppEnvironment appEnvironment, IDeviceListManager deviceListManager, Lazy<IGlobalWindowManager> windowMgr)
        {
            _userLoginService = userLoginService;
            _dispatcher = dispatcher;
            _appEnvironment = appEnvironment;
            _deviceListManager = deviceListManager;
            _windowMgr = windowMgr;
        }

        #endregion

        #region Properties

        #region IDrareDorService

        public bool IsManagingVxSite => false;

        public bool IsPagingEnabled => true;

        /// <summary>
        /// Gets the API token representing the user's logged in state
        /// </summary>
        public string UserAuthToken
        {
            get
            {
                // Uses the same lock that ChangePassword holds, so a token read during a password
                // change waits until the new token has been handed to the login service instead of
                // returning the old one mid-change.
                lock (_authTokenLock)
                {
                    return _userLoginService.Value.AuthToken;
                }
            }
        }

        /// <summary>
        /// Gets the max thread count to use when scanning or discovering devices
        /// </summary>
        public int MaxThreads => _appEnvironment.DeviceSettingsMaxThreads;

        public bool TagFilteringSupported => false;

        /// <summary>
        /// True only when the login service exists and holds a non-empty token. Reading Value
        /// creates the service if it was not created yet. The streaming readers poll this to stop
        /// when the user logs out.
        /// </summary>
        public bool IsLoggedIn => _userLoginService != null &&
                                  _userLoginService.Value != null &&
                                  !string.IsNullOrEmpty(_userLoginService.Value.AuthToken);
        #endregion



        #endregion

        #region Methods

        /// <summary>
        /// Must run once before any other call. Calling it again throws instead of opening a second
        /// channel, so the first channel stays in use for the life of the service.
        /// </summary>
        public void Start(string serverAddress)
        {
            if ( _serviceClient != null )
            {
                throw new Exception("Already started");
            }

            // SslCredentials takes PEM root certificates as text, so the server's certificate must
            // chain to the authority in this file. Read errors propagate to the caller of Start.
            var channelCredential = new SslCredentials(System.IO.File.ReadAllText(CUSTOM_AUTHORITY_CERTIFICATE_PATH));
            var channel = new Channel(serverAddress, channelCredential);
            _serviceClient = new Draredor.DrareDorService.DrareDorServiceClient(channel);
        }

        #region IService Implementations

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<string> Login(string userName, string password)
        {
            string authToken = string.Empty;
            // Converts the timeout into a count of 500 ms attempts, using integer arithmetic and
            // the same 500 as waitTimeInMilliSecs. A 30 second timeout gives 30 * 1000 / 500 = 60.
            // The counter is decremented before the test, so 60 means 60 attempts with 59 pauses,
            // and a timeout of 0 gives one attempt and then throws.
            int retryCount = _appEnvironment.LoginRetryTimeoutInSeconds * 1000 / 500;
            const int waitTimeInMilliSecs = 500;
            // The blocking unary call and the sleeps between retries run on a pool thread, so the
            // awaiting thread is free during the whole retry loop.
            await Task.Run(() =>
            {
                while (true)
                {
                    try
                    {
                        var request = new Draredor.LoginRequest
                        {
                            Username = userName,
                            Password = password,
                            ClientName = GetAllActiveIPAddress()
                        };
                        authToken = _serviceClient.Login(request).AuthToken;
                        break;
                    }
                    catch (RpcException ex)
                    {
                        // Only Unavailable is retried. Any other status becomes a GrpcException at
                        // once. Login converts the error itself rather than calling
                        // HandleRpcException, so a failed login never triggers the logout
                        // handling.
                        if (ex?.Status.StatusCode == StatusCode.Unavailable)
                        {
                            if (--retryCount <= 0)
                            {
                                throw new GrpcException(ex.Status);
                            }
                            // Thread.Sleep blocks only the pool thread started above, not the
                            // caller.
                            Thread.Sleep(waitTimeInMilliSecs);
                            continue;
                        }
                        throw new GrpcException(ex.Status);
                    }
                }
            });
            return authToken;
      }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task Logout()
        {
            // There is no catch here. An RpcException from the call faults the returned task and
            // reaches the awaiting caller. The token is read at the moment the request is built.
            await Task.Run(() =>
            {
                var request = new Draredor.LogoutRequest
                {
                    AuthToken = UserAuthToken
                };
                _serviceClient.Logout(request);
            });
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<IList<DrareDorDeviceModel>> GetAllDevices(string siteId, DeviceType? deviceType,
                                                                      CancellationToken cancellationToken,
                                                                      Action<IList<DrareDorDeviceModel>> pageCallback)
        {
            // Devices found on the stream are added to this helper one at a time. It is given the
            // dispatcher, the page callback and DISPLAY_PAGE_SIZE, and Done below returns what it
            // collected.
            using (var pageCallbackHelper = new PageCallbackHelper<DrareDorDeviceModel>(_dispatcher, pageCallback,
                                                DISPLAY_PAGE_SIZE, DispatcherPriority.Background, false))
            {
                await Task.Run(() =>
                {
                    try
                    {
                        // A null siteId asks the server for local devices (Local = true). Any site
                        // id asks for that site's devices with Local left false.
                        var isFilterEdgeDevices = (siteId == null);
                        var reply = _serviceClient.GetDevices(new Draredor.GetDevicesRequest
                        { AuthToken = UserAuthToken, SiteId = siteId, Local = isFilterEdgeDevices });
                        // The iterator reads the stream lazily, so each device is read only when
                        // this loop asks for the next one, on the pool thread.
                        foreach (var device in GetAllDevices(reply, cancellationToken))
                        {
                            // Cancellation and logout are checked both before and after Add.
                            // Disposing the reply cancels the server stream. On cancellation,
                            // ThrowIfCancellationRequested then throws OperationCanceledException,
                            // which is not caught here, so it leaves through the await and Done is
                            // never reached. On logout alone, nothing is thrown here and the next
                            // read fails on the disposed call.
                            if(cancellationToken.IsCancellationRequested || !IsLoggedIn)
                            {
                                reply.Dispose();
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                            pageCallbackHelper.Add(device);
                            if(cancellationToken.IsCancellationRequested || !IsLoggedIn)
                            {
                                reply.Dispose();
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                        }
                    }
                    catch (RpcException ex)
                    {
                        // This catches an RpcException from the opening call or from any read.
                        // HandleRpcException does the logging or the logout dispatch, and the
                        // method then returns whatever was collected before the error.
                        HandleRpcException(ex, logException: true);
                    }
                }, cancellationToken);

                // Flushes any partial page, fewer than DISPLAY_PAGE_SIZE items, and returns every
                // device collected. On an RPC error the list holds what was read before the
                // failure. A copy: disposing the helper clears its own list.
                return pageCallbackHelper.Done().Copy();
            }
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<bool> DoesDeviceHaveDriver(string deviceId)
        {
            // Uses the async stub directly, so no pool thread is taken. Any exception, not only an
            // RpcException, is logged at debug level and reported as false.
            try
            {
                var request = new Draredor.DoesDeviceHaveDriverRequest { AuthToken = UserAuthToken, DeviceId = deviceId };
                var reply = await _serviceClient.DoesDeviceHaveDriverAsync(request);
                return reply.DriverExists;
            }
            catch (Exception ex)
            {
                Log.DebugException($"Unable to determine if device {deviceId} has a driver.", ex);
                return false;
            }
        }

        [Conditional("DEBUG")]
        void CreateMockDevices(PageCallbackHelper<DrareDorDeviceModel> pageCallbackHelper)
        {
        }

        /// <summary>
        /// Calls to this method exist only in builds that define DEBUG. It builds one in-service,
        /// authorized, locally discovered camera with a fresh GUID as its id and one data source
        /// with its own GUID, and adds it through the helper like a streamed device.
        /// </summary>
        [Conditional("DEBUG")]
        void CreateAndAddMockDevice(PageCallbackHelper<DrareDorDeviceModel> pageCallbackHelper, string deviceName, bool isCommissioned, IDictionary<string, DeviceLicenseModel> licenses)
        {
            //Strictly for testing while device manager has not been harnessed.
            DrareDorDeviceModel device = new DrareDorDeviceModel
            {
                Name = deviceName,
                Commissioned = isCommissioned,
                Licenses = licenses,
                DeviceType = DeviceType.Camera,
                DeviceState = DeviceState.InService,
                DeviceID = Guid.NewGuid().ToString(),
                LocallyDiscovered = true,
                Authorized = true,
                AuthenticationStatus = DeviceAuthenticationStatus.Authorized
            };
            device.DataSources.Add(new DrareDorDataSourceModel
            {
                DataSourceID = Guid.NewGuid().ToString()
            });
            pageCallbackHelper.Add(device);
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<IList<DrareDorDeviceModel>> DiscoverDevices(bool isUpnpSelected, bool isOnvifSelected, Action<DrareDorDeviceModel> deviceFoundCallback, CancellationTokenSource cts)
        {
            // Filled on the pool thread and returned after the await. Devices are also passed one
            // by one to the callback through the dispatcher, so the UI sees them while discovery
            // is still running.
            IList<DrareDorDeviceModel> discoveredDevices = new List<DrareDorDeviceModel>();
            await Task.Run(() =>
            {
                try
                {
                    var request = new Draredor.DiscoverRequest
                    {
                        AuthToken = UserAuthToken,
                    };

                    // Each selected flag adds one protocol: UPnP maps to SSDP and ONVIF to
                    // WS-Discovery. With neither flag set, the request goes out with an empty
                    // protocol list.
                    if(isUpnpSelected)
                    {
                        request.Protocol.Add(Draredor.SearchProtocol.Types.Type.Ssdp);
                    }

                    if(isOnvifSelected)
                    {
                        request.Protocol.Add(Draredor.SearchProtocol.Types.Type.Wsdiscovery);
                    }

                    var reply = _serviceClient.Discover(request);
                    // The token is watched inside the iterator, which disposes the call when the
                    // token is cancelled and stops reading when the user logs out.
                    foreach (var device in GetAllDevices(reply, cts.Token))
                    {
                        discoveredDevices.Add(device);
                        if (deviceFoundCallback != null)
                        {
                            // A foreach variable is fresh in each iteration, so every dispatched
                            // closure keeps its own device even if it runs after the loop has
                            // moved on.
                            _dispatcher.Dispatch(() =>
                            {
                                deviceFoundCallback.Invoke(device);
                            });
                        }

                        // Checked after the callback so the loop ends without waiting on another
                        // read. Devices found up to this point are returned.
                        if (cts != null && cts.IsCancellationRequested)
                        {
                            break;
                        }
                    }
                }
                catch (RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            });

            return discoveredDevices;
        }

        /// <summary>
        /// Adds devices one at a time, in input order, with the async stub. On the first RPC
        /// failure the loop stops, so the returned list matches the input only up to that point.
        /// </summary>
        public async Task<IList<AddDeviceResponseType>> AddGenericDevices(IList<GenericDevice> devices)
        {
            List<AddDeviceResponseType> responses = new List<AddDeviceResponseType>();
            foreach (GenericDevice newDevice in devices)
            {
                // Host is taken from the first URI. First throws InvalidOperationException on an
                // empty Uris list, and nothing here catches it.
                var request = new Draredor.AddGenericDeviceRequest
                {
                    AuthToken = UserAuthToken,
                    Name = newDevice.Name,
                    Host = newDevice.Uris.First().Host
                };

                // Credentials are sent only when both a username and a stored encrypted password
                // exist. The password is decrypted here, so the request carries it in clear text
                // inside the TLS channel.
                if (!string.IsNullOrEmpty(newDevice.Username) && !string.IsNullOrEmpty(newDevice.EncryptedPassword))
                {
                    request.Username = newDevice.Username;
                    request.Password = SymmetricEncryption.Decrypt(newDevice.EncryptedPassword);
                }
                // Every URI, the first included, is sent as a string, in list order.
                request.Uri.Add(newDevice.Uris.Select(uri => uri.ToString()));

                try
                {
                    var reply = await _serviceClient.AddGenericDeviceAsync(request);
                    AddDeviceResponseType response = ToAddDeviceResponseType(reply);
                    responses.Add(response);
                }
                catch (RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                    break;
                }
            }

            return responses;
        }

        public async Task<IList<AddDeviceResponseType>> AddDevices(IList<DiscoverSingleHostModel> addrs, Action<AddDeviceResponseType> deviceFoundCallback)
        {
            // request and response are declared outside the loop but are reassigned for each
            // device.
            Draredor.AddDeviceRequest request = null;
            AddDeviceResponseType response = AddDeviceResponseType.NOT_FOUND;
            IList<AddDeviceResponseType> responses = new List<AddDeviceResponseType>();
            await Task.Run(() =>
            {
                // OfType also drops null entries, so a null in addrs is skipped instead of
                // throwing.
                foreach (var newDevice in addrs.OfType<DiscoverSingleHostModel>())
                {
                    try
                    {
                        // A port that Convert.ToInt32 cannot convert throws an exception that is
                        // not an RpcException. It is not caught, so it faults the task, and the
                        // remaining addresses are not tried.
                        request = new Draredor.AddDeviceRequest
                        {
                            AuthToken = UserAuthToken,
                            Host = newDevice.Host,
                            Port = Convert.ToInt32(newDevice.Port),
                            Username = newDevice.Username ?? string.Empty,
                            Password = newDevice.Password ?? string.Empty,
                            DriverType = newDevice.SelectedDriver?.Type ?? string.Empty
                        };

                        // Added takes precedence over Duplicate; a reply with neither flag maps to
                        // NOT_FOUND.
                        response = ToAddDeviceResponseType(_serviceClient.AddDevice(request));
                        responses.Add(response);
                        // A separate local is kept for the callback, so the dispatched closure
                        // does not share the outer response variable that the next iteration
                        // overwrites.
                        var deviceResponse = response;

                        if (deviceFoundCallback != null)
                        {
                            _dispatcher.Dispatch(() =>
                            {
                                // The callback uses a per-device copy of the response, because it
                                // is dispatched asynchronously and may run after the next device.
                                deviceFoundCallback.Invoke(deviceResponse);
                            });
                        }
                    }
                    catch (RpcException ex)
                    {
                        HandleRpcException(ex, logException: true);
                        // Stops at the first RPC failure. Results gathered so far are still
                        // returned, and the later addresses are not sent.
                        break;
                    }
                }
            });

            return responses;
        }

        public async Task<PasswordChangeResultType> ChangePassword(string password)
        {
            // Stays FAILED unless the call succeeds or the server answers AlreadyExists.
            PasswordChangeResultType passwordChangeResult = PasswordChangeResultType.FAILED;
            await Task.Run(() =>
            {
                // The lock covers the read of the old token, the call, and the hand-over of the
                // new token, so UserAuthToken readers on other threads wait for the whole
                // exchange.
                lock (_authTokenLock)
                {
                    var request = new Draredor.UpdateLocalConfigRequest
                    {
                        AuthToken = UserAuthToken,
                        Password = password
                    };

                    try
                    {
                        var reply = _serviceClient.UpdateLocalConfig(request);
                        // The new token is handed to the login service only when HasValue holds
                        // for the reply's token; otherwise the current token stays in use.
                        if (reply.AuthToken.HasValue())
                        {
                            _userLoginService.Value.PasswordChanged(reply.AuthToken);
                        }
                        passwordChangeResult = PasswordChangeResultType.SUCESS;
                    }
                    catch (RpcException ex)
                    {
                        HandleRpcException(ex, logException: true);
                        // HandleRpcException runs first with throwing off, so it cannot throw
                        // here. AlreadyExists is then reported on its own. Unavailable or
                        // Unauthenticated trigger the logout handling and leave the result as
                        // FAILED.
                        if (ex.Status.StatusCode == StatusCode.AlreadyExists)
                        {
                            passwordChangeResult = PasswordChangeResultType.ALREADY_EXISTS;
                        }
                    }
                }
            });

            return passwordChangeResult;
        }

        public async Task<List<string>> DeleteDevices(IList<DrareDorDeviceModel> devices, DeviceDeleteOptions deleteOption)
        {
            var failedIds = new List<string>();

            // Only LOCAL_NETWORK and BOTH are accepted. Any other option is logged and throws
            // ArgumentException before any call is made. Both accepted options run the same local
            // removal.
            if (deleteOption == DeviceDeleteOptions.LOCAL_NETWORK || deleteOption == DeviceDeleteOptions.BOTH)
            {
                await Task.Run(() =>
                {
                    // Deletes run in parallel, up to MaxThreads at once. MaxDegreeOfParallelism
                    // rejects 0 with ArgumentOutOfRangeException and treats -1 as no limit.
                    Parallel.ForEach(devices, new ParallelOptions { MaxDegreeOfParallelism = MaxThreads }, (device, status) =>
                    {
                        // Devices that were not locally discovered are skipped without a call and
                        // are not listed as failed.
                        if (device.LocallyDiscovered)
                        {
                            try
                            {
                                var request = new Draredor.RemoveDeviceRequest { AuthToken = UserAuthToken, Id = device.DeviceID };
                                _serviceClient.RemoveDevice(request);
                            }
                            catch (RpcException ex)
                            {
                                // failedIds is shared by the parallel bodies, so every Add takes
                                // its lock.
                                lock (failedIds)
                                {
                                    failedIds.Add(device.DeviceID);
                                }

                                // Unavailable or Unauthenticated hands logout handling to the
                                // dispatcher and calls Break. Break stops iterations with a higher
                                // index from starting, while running and lower-index ones still
                                // finish. Devices past that point are neither removed nor listed
                                // in failedIds.
                                if (ex?.Status.StatusCode == StatusCode.Unavailable || ex?.Status.StatusCode == StatusCode.Unauthenticated)
                                {
                                    _dispatcher.Dispatch(() => 
                                    { 
                                        _userLoginService.Value.HandleLogoutOrUnavailableException();
                                    });

                                    //failed to connect to serivce ... stop retry
                                    Log.Debug($"Failed to delete the device due to exception, {ex?.Status.StatusCode}.");
                                    status.Break();
                                }
                                else
                                {
                                    Log.Debug($"Failed to delete the device with host address {device.HostAddress}.");
                                }
                            }
                        }
                    });
                });
            }
            else
            {
                Log.Error($"Failed to delete the devcices due to the invalid client delete option {deleteOption}.");
                throw new ArgumentException("Invalid client delete option.");
            }

            return failedIds;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<IList<DeviceAuthenticationResponseModel>>
            UpdateDeviceCredentials(IList<DeviceCredentialsModel> deviceCredentialInfos, string password, string newPassword = null)
        {
            // Gets one entry per input. Entries are added in completion order, not input order, so
            // callers must match them by DeviceId.
            IList<DeviceAuthenticationResponseModel> response = new List<DeviceAuthenticationResponseModel>();
            await Task.Run(() =>
            {
                Parallel.ForEach(deviceCredentialInfos,
                                 new ParallelOptions { MaxDegreeOfParallelism = MaxThreads },
                                 (deviceCredentialInfo, status) =>
                                 {
                                     DeviceAuthenticationResponseModel deviceResponse = new DeviceAuthenticationResponseModel();
                                     deviceResponse.DeviceId = deviceCredentialInfo.DeviceID;
                                     try
                                     {
                                         // The same password and the optional new password go to
                                         // every device; only the device id, username and driver
                                         // type differ.
                                         var request = new Draredor.UpdateDeviceRequest
                                         {
                                             AuthToken = UserAuthToken,
                                             Id = deviceCredentialInfo.DeviceID,
                                             Username = deviceCredentialInfo.Username,
                                             Password = password,
                                             DriverType = deviceCredentialInfo.Driver?.Type,
                                             NewPassword = newPassword
                                         };

                                         _serviceClient.UpdateDevice(request);
                                         deviceResponse.Response = AuthenticateDeviceResponseType.AUTHORIZED;
                                     }
                                     catch (RpcException ex)
                                     {
                                         // PermissionDenied is reported as UNAUTHORIZED, and every
                                         // other status as FAILED.
                                         if (ex.Status.StatusCode == StatusCode.PermissionDenied)
                                         {
                                             deviceResponse.Response = AuthenticateDeviceResponseType.UNAUTHORIZED;
                                         }
                                         else
                                         {
                                             deviceResponse.Response = AuthenticateDeviceResponseType.FAILED;
                                         }
                                         // With logging off, the only effect left is the logout
                                         // dispatch for Unavailable and Unauthenticated, which can
                                         // then run once for each failing device.
                                         HandleRpcException(ex, throwGrpcException: false, logException: false);
                                     }
                                     finally
                                     {
                                         // finally records the entry on success and on failure
                                         // alike. The list is shared by the parallel bodies, hence
                                         // the lock. A non-RPC exception still adds the entry with
                                         // Response at its default, then surfaces from
                                         // Parallel.ForEach as an AggregateException.
                                         lock (response)
                                         {
                                             response.Add(deviceResponse);
                                         }
                                     }
                                 });
            });
            return response;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<DeleteUserResponseType> RemoveUsers(string deviceId, IList<string> userNameList)
        {
            await Task.Run(() =>
            {
            });
            return DeleteUserResponseType.FAILED;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<DrareDorSnapshotModel> GetSnapshot(ICanConfig device, int? width = default)
        {
            // Stays null, and is returned as null, when the call fails.
            DrareDorSnapshotModel snapshot = null;

            await Task.Run(() =>
            {
                try
                {
                    var snapshotRequest = new Draredor.GetSnapshotRequest {
                        AuthToken = UserAuthToken,
                        Id = device.IDForSnapshot,
                        Width = width ?? 0
                    };
                    var getSnapshotResponse = _serviceClient.GetSnapshot(snapshotRequest);

                    // The model is built from the whole unary response.
                    snapshot = new DrareDorSnapshotModel(getSnapshotResponse);
                }
                catch(RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                }
            });

            return snapshot;
        }

        public async Task<IList<DrareDorSiteModel>> GetAllSites(Action<IList<DrareDorSiteModel>> pageCallback)
        {
            // Sites from the stream are added to this helper one at a time, and Done returns what
            // it collected.
            using (var pageCallbackHelper = new PageCallbackHelper<DrareDorSiteModel>(_dispatcher, pageCallback,
                                                DISPLAY_PAGE_SIZE, DispatcherPriority.Background, true))
            {
                await Task.Run(() =>
                {
                    try
                    {
                        var request = new Draredor.GetSitesRequest
                        { AuthToken = UserAuthToken };
                        var reply = _serviceClient.GetSites(request);
                        // The site iterator has no cancellation or logout check; it reads until
                        // the server ends the stream or a read fails.
                        foreach (var sites in GetAllSites(reply))
                        {
                            pageCallbackHelper.Add(sites);
                        }
                    }
                    catch (RpcException ex)
                    {
                        HandleRpcException(ex, logException: true);
                    }
                });

                return pageCallbackHelper.Done();
            }
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<AddSiteResponseType> AddSites(DrareDorSiteModel sites)
        {
            // CANCEL is what the caller gets when the call fails, since only a mapped reply
            // replaces it.
            AddSiteResponseType responseType = AddSiteResponseType.CANCEL;

            await Task.Run(() =>
            {
                try
                {
                    var request = new Draredor.AddSiteRequest
                    {
                        SystemId = sites.Id,
                        AuthToken = UserAuthToken,
                        Alias = sites.Name,
                        Host = sites.Address,
                        Port = sites.Port,
                        Username = sites.Username,
                        Password = sites.Password,
                        InvalidCertWarning = sites.WarnOnInsecureCertificate
                    };
                    var reply = _serviceClient.AddSite(request);
                    // Added takes precedence over Duplicate; a reply with neither flag maps to
                    // FAILED.
                    responseType = ToAddSiteResponseType(reply);
                }
                catch (RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                }
            });

            return responseType;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<FileInfoModel> GetFileInfo(string hashValue)
        {
            // Looks up a file record by id through the paged file listing, with no page callback.
            // An empty model is returned when nothing matches.
            FileInfoModel fileInfo = new FileInfoModel();
            try
            {
                var reply = new Draredor.GetFileInfoRequest
                { AuthToken = UserAuthToken, Id = hashValue };
                // Runs the streaming listing on a pool thread and returns a copy of every record;
                // only the first one is used.
                IList<FileInfoModel> devices = await GetAllFiles(reply);
                fileInfo = devices?.FirstOrDefault() ?? new FileInfoModel();
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }

            return fileInfo;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<string> AddFile(string name, FileStream stream)
        {
            string fileId = string.Empty;
            try
            {
                // Opens a client-streaming call. Chunks are written to its request stream, and the
                // server's single reply arrives after completion.
                var reply = _serviceClient.AddFile();
                int bytesRead;
                Draredor.AddFileRequest request = null;
                // Chunks are 1 MiB. ByteString.CopyFrom copies the bytes, so reusing buffer for
                // the next read does not change a chunk already written. A 2.5 MiB file goes out
                // as chunks of 1, 1 and 0.5 MiB.
                var buffer = new byte[1048576];
                // Rewinds the stream so a stream the caller has already read is sent from its
                // start; this needs a seekable stream.
                stream.Seek(0, SeekOrigin.Begin);
                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    request = new Draredor.AddFileRequest
                    { AuthToken = UserAuthToken, Data = ByteString.CopyFrom(buffer, 0, bytesRead) };
                    await reply.RequestStream.WriteAsync(request);
                }
                // CompleteAsync tells the server that no more chunks follow; the reply with the
                // new id is only available after it. An empty stream sends no chunks and still
                // awaits a reply.
                await reply.RequestStream.CompleteAsync();
                var response = await reply.ResponseAsync;
                fileId = response.Id;

            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }
            // An empty string when the upload fails with an RpcException.
            return fileId;

        }
        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task RemoveSites(IList<string> sites)
        {
            await Task.Run(() =>
            {
                // The try wraps the whole loop, so the first failing removal stops the rest, while
                // sites removed before it stay removed.
                try
                {
                    foreach (string site in sites)
                    {
                        var request = new Draredor.RemoveSiteRequest { AuthToken = UserAuthToken, Id = site };
                        _serviceClient.RemoveSite(request);
                    }
                }
                catch (RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                }
            });
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task UpdateSites(SystemModel sites)
        {
            await Task.Run(() =>
            {
                try
                {
                    // Sends every field of the model each time, not only the changed ones.
                    var request = new Draredor.UpdateSiteRequest
                    {
                        AuthToken = UserAuthToken,
                        Alias = sites.Name,
                        Id = sites.SystemId,
                        Username = sites.Username,
                        Password = sites.Password,
                        Port = sites.Port,
                        ServerVersion = sites.Version,
                        InvalidCertWarning = sites.WarnOnInsecureCertificate
                    };

                    _serviceClient.UpdateSite(request);
                }
                catch (RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                }
            });
        }
        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<IList<DrareDorChangeModel>> GetAllChanges(Action<IList<DrareDorChangeModel>> pageCallback, CancellationTokenSource cancellationToken)
        {
            // Gets a page size of 1 instead of DISPLAY_PAGE_SIZE. The change stream stays open
            // until the server ends it, the token is cancelled, or the user logs out.
            using (var pageCallbackHelper = new PageCallbackHelper<DrareDorChangeModel>(_dispatcher, pageCallback,
                                                1, DispatcherPriority.Background, false))
            {
                await Task.Run(() =>
                {
                    try
                    {
                        var request = new Draredor.ChangeStreamRequest();
                        request.AuthToken = UserAuthToken;
                        // using disposes the call when the loop ends for any reason, which cancels
                        // the server stream if it has not finished.
                        using (var reply = _serviceClient.ChangeStream(request))
                        {
                            // The iterator ends quietly on cancellation or logout. The
                            // ThrowIfCancellationRequested calls around Add throw
                            // OperationCanceledException, which is not a TaskCanceledException, so
                            // it lands in the general catch and is logged at debug level.
                            foreach (var change in GetAllChanges(reply, cancellationToken.Token))
                            {
                                cancellationToken.Token.ThrowIfCancellationRequested();
                                pageCallbackHelper.Add(change);
                                cancellationToken.Token.ThrowIfCancellationRequested();
                            }
                        }

                    }
                    catch (RpcException ex)
                    {
                        HandleRpcException(ex, logException: true);
                    }
                    catch(TaskCanceledException)
                    {
                        return;
                    }
                    catch(Exception e)
                    {
                        Log.DebugException(e);
                    }
                }, cancellationToken.Token);

                return pageCallbackHelper.Done();
            }
        }

        public async Task<List<string>> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            var failedIds = new List<string>();
            try
            {
                // Task.Run with an async lambda unwraps the inner task. The await therefore waits
                // for the whole exchange, and an RpcException from it reaches the catch below.
                await Task.Run(async () =>
                {
                    // One duplex call carries the whole batch. Every request is written before any
                    // response is read.
                    var reply = _serviceClient.SetConfig();
                    foreach(var config in configurations)
                    {
                        var request = ToSetConfigRequest(config);
                        await reply.RequestStream.WriteAsync(request);
                    }

                    await reply.RequestStream.CompleteAsync();
                    // The server answers each setting; only an answer that carries an error counts
                    // as a failure, and its HostId is collected. A batch that fully succeeds
                    // returns an empty list.
                    var responses = await GetAllSetConfigResponse(reply.ResponseStream);
                    foreach(var response in responses.Where(r => r.Error != null))
                    {
                        failedIds.Add(response.HostId);
                    }
                });
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
                // The call failed before every response was read, so no host of the batch is
                // known to have taken its settings.
                failedIds.AddRange(configurations.Select(c => c.HostID).Distinct());
            }

            return failedIds;

        }

        /// <summary>
        /// Picks one typed value field by the runtime type of Value. The is-checks match exact
        /// boxed types, so a long or short is not an int. A null Value leaves every value field
        /// unset.
        /// </summary>
        private Draredor.SetConfigRequest ToSetConfigRequest(DeviceSettingValueModel settingValue)
        {
            var request = new Draredor.SetConfigRequest{ AuthToken = UserAuthToken, Id = settingValue.SettingID, HostId = settingValue.HostID };
            if (settingValue.Value != null)
            {
                if (settingValue.Value is bool)
                {
                    request.NewValueBool = (bool)settingValue.Value;
                }
                else if (settingValue.Value is int)
                {
                    request.NewValueInt32 = (int)settingValue.Value;
                }
                else if (settingValue.Value is DateTime)
                {
                    // A DateTime is sent as month-day-year with a four-digit year and a 24-hour
                    // time with no seconds.
                    request.NewValueString = ((DateTime)settingValue.Value).ToString("MM-dd-yyyy HH:mm");
                }
                else
                {
                    // Any other type, such as long, double or an enum, is sent as its ToString
                    // text.
                    request.NewValueString = settingValue.Value.ToString();
                }
            }

            return request;
        }

        /// <summary>
        /// Sends one setting on its own duplex call and reads at most one response. No response at
        /// all counts as success with an empty message.
        /// </summary>
        public async Task<ServiceResponse> SetConfig(DeviceSettingValueModel configuration)
        {
            try
            {
                var reply = _serviceClient.SetConfig();
                var request = ToSetConfigRequest(configuration);
                await reply.RequestStream.WriteAsync(request);
                await reply.RequestStream.CompleteAsync();
                if(await reply.ResponseStream.MoveNext())
                {
                    string id = reply.ResponseStream.Current.FileId;
                    if(reply.ResponseStream.Current.Error != null)
                    {
                        Log.Error(reply.ResponseStream.Current.Error.Description);
                    }

                    // On success the message is the response's FileId; on failure it is the
                    // server's error description.
                    return new ServiceResponse
                    {
                        IsSuccess = reply.ResponseStream.Current.Error == null,
                        Message = reply.ResponseStream.Current.Error == null ? id : reply.ResponseStream.Current.Error.Description
                    };
                }

                return new ServiceResponse { IsSuccess = true, Message = string.Empty };
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
                return new ServiceResponse { IsSuccess = false, Message = ex.Message };

            }
        }


        /// <summary>
        /// Runs GetConfig on the calling thread and wraps the result in a completed task.
        /// GetConfig's null for no settings becomes an empty list here.
        /// </summary>
        public Task<IList<DeviceSettingModel>> GetConfigAsync(ICanConfig configurable)
        {
            return Task.FromResult(GetConfig(configurable.ID) ?? new List<DeviceSettingModel>());
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public IList<DeviceSettingModel> GetConfig(string id)
        {
            // Blocking: the whole stream is read on the caller's thread.
            IList<DeviceSettingModel> configurations = new List<DeviceSettingModel>();
            try
            {
                var request = new Draredor.GetConfigRequest
                { AuthToken = UserAuthToken, HostId = id };
                var reply = _serviceClient.GetConfig(request);
                Draredor.ConfigSetting configSetting = null;
                // Settings are read until the stream ends. A failed read is thrown on to the RPC
                // handler below.
                do
                {
                    try
                    {
                        configSetting = ReadFromStream(reply);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Reading Item from Stream failed", ex);
                        throw;
                    }

                    if (configSetting != null)
                    {
                        // id is the host id. It also becomes the key of the setting's value and of
                        // every child's value. A null model, from an empty id, is skipped.
                        var model = ToDeviceSettingModel(id, configSetting);
                        if(model != null)
                        {
                            configurations.Add(model);
                        }
                    }
                }
                while (configSetting != null);
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }

            // An empty result, whether the device has no settings or the call failed, comes back
            // as null, not as an empty list.
            if (configurations != null && configurations.Count == 0)
            {
                return null;
            }
            return configurations;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public DrareDorDeviceCredentialsModel GetDeviceCredentials(string deviceId)
        {
            // Returns null when the call fails. The password comes back from the server as plain
            // text.
            try
            {
                var request = new Draredor.GetDeviceCredentialsRequest { AuthToken = UserAuthToken, Id = deviceId };
                var reply = _serviceClient.GetDeviceCredentials(request);
                return new DrareDorDeviceCredentialsModel(reply.Username, reply.Password);
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }
            return null;
        }


        /// <summary>
        /// Start the monitoring of the VX Site.
        /// </summary>
        /// <param name="siteModel">
        /// DrareDorSiteModel
        /// </param>
        public async Task MonitorSite(DrareDorSiteModel siteModel)
        {
            // Set on the pool thread and read after the await, which completes only after the
            // lambda has finished.
            bool isErrorOccured = false;
            try
            {
                await Task.Run(() =>
                {
                    try
                    {
                        Draredor.MonitorSiteRequest request = new Draredor.MonitorSiteRequest { AuthToken = UserAuthToken, Id = siteModel.SystemId };
                        _serviceClient.MonitorSite(request);
                    }
                    catch (RpcException ex)
                    {
                        Log.Warn("GRPC service exception encountered when requesting to monitor site " + siteModel.Name + " at " + siteModel.Address);
                        HandleRpcException(ex, logException: true);
                        // Cancelled is not treated as an error, so no dialog appears. Every other
                        // status leads to the dialog, including Unavailable and Unauthenticated,
                        // which also trigger the logout handling.
                        isErrorOccured = !(ex.StatusCode == StatusCode.Cancelled);
                    }
                });

                if (isErrorOccured)
                {
                    // Runs after the await, on the context that called MonitorSite; the dialog is
                    // shown there.
                    _windowMgr.Value.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.VideoXpertFailedDialogTitle,
                        string.Format(PhoenixStrings.VxSiteFailedAccessErrorMessage, siteModel.Name, siteModel.Address),
                        new DialogButtonDefault(PhoenixStrings.OkButton)));
                }
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }
        }

        /// <summary>
        /// Blocking, on the calling thread, with no error handling, so an RpcException propagates.
        /// The MemoryStream's Position is left at its end after the writes, so a reader must rewind
        /// it first.
        /// </summary>
        public Task<MemoryStream> GetFile(string fileId)
        {
            var fileStream = new MemoryStream();
            var request = new Draredor.GetFileRequest { AuthToken = UserAuthToken, Id = fileId };
            var reply = _serviceClient.GetFile(request);
            foreach (var chunk in ReadFile(reply))
            {
                // Count() on a byte array equals its Length.
                fileStream.Write(chunk, 0, chunk.Count());
            }
            return Task.FromResult(fileStream);
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<DNNAnalyticSessionModel> GetDNNAnalyticSessionAsync(string deviceId, int defaultSeverity = 6)
        {
            try
            {
                var request = new Draredor.GetAnalyticRulesRequest { DeviceId = deviceId, AuthToken = UserAuthToken };
                var response = await _serviceClient.GetAnalyticRulesAsync(request);
                // defaultSeverity is passed through to the conversion unchanged.
                var analyticSession = response.ToDNNAnalyticSessionModel(defaultSeverity);
                analyticSession.DeviceId = deviceId;
                return analyticSession;
            }
            catch (RpcException ex)
            {
                // Throwing is on, so every status other than Unavailable and Unauthenticated
                // becomes a GrpcException, and null is returned only after the logout dispatch.
                HandleRpcException(ex, throwGrpcException: true, logException: true);
                return null;
            }
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<bool> SaveDNNAnalyticSessionAsync(DNNAnalyticSessionModel analyticSession)
        {
            var saveResult = false;
            // The value built here is the request, not a response. The token is stamped after the
            // conversion.
            var response = analyticSession.ToAnalyticRulesConfigRequest();
            response.AuthToken = UserAuthToken;

            try
            {
                var result = await _serviceClient.SaveAnalyticRulesAsync(response);
                // False on an Error status or an RPC failure; any other status counts as saved.
                if (result.Status == Draredor.GenericResponseStatus.Error)
                {
                    Log.Warn("Unable to save DNN analytic session - look at toolbox server logs for more details.");
                }
                else
                {
                    saveResult = true;
                }

            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }
            return saveResult;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<IList<IPreset>> GetPtzPresets(string deviceId)
        {
            IList<IPreset> presets = new List<IPreset>();
            try
            {
                var request = new Draredor.GetPtzPresetsRequest { DeviceId = deviceId, AuthToken = UserAuthToken };
                var response = await _serviceClient.GetPtzPresetsAsync(request);
                // Unsupported raises ActionNotSupportedException. Any other non-Ok status raises a
                // GrpcException without a status. Neither is an RpcException, so both leave this
                // method uncaught.
                if (response.Status != Draredor.GenericResponseStatus.Ok)
                {
                    if (response.Status == Draredor.GenericResponseStatus.Unsupported)
                    {
                        throw new ActionNotSupportedException("Not a PTZ device");
                    }
                    Log.Warn("Unable to get the list of PTZ presets for device " + deviceId);
                    throw new GrpcException();
                }
                // Each preset becomes a token and name pair, in server order.
                foreach (var preset in response.Presets.PtzPresets_)
                {
                    presets.Add(new Dranetia.Phoenix.DataTypes.Ptz.Preset(preset.Token, preset.Name));
                }
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, throwGrpcException: true, logException: true);
            }
            return presets;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<bool> TriggerPtzPreset(string deviceId, string presetId)
        {
            try
            {
                var request = new Draredor.TriggerPtzPresetRequest { DeviceId = deviceId , AuthToken = UserAuthToken, PresetToken = presetId};
                var response = await _serviceClient.TriggerPtzPresetAsync(request);
                // Only Ok is true; any other status is false, with no log.
                return response.Status == Draredor.GenericResponseStatus.Ok;
            }
            catch (RpcException ex)
            {
                // Throwing is on, so only Unavailable and Unauthenticated reach the false return,
                // after the logout dispatch; other statuses become a GrpcException.
                HandleRpcException(ex, throwGrpcException: true, logException: true);
                return false;
            }
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<bool> CreatePtzPreset(string deviceId)
        {
            try
            {
                var request = new Draredor.CreatePtzPresetRequest { DeviceId = deviceId, AuthToken = UserAuthToken };
                var response = await _serviceClient.CreatePtzPresetAsync(request);
                return response.Status == Draredor.GenericResponseStatus.Ok;
            }
            catch (RpcException ex)
            {
                // Same handling as TriggerPtzPreset: false only after Unavailable or
                // Unauthenticated, and a GrpcException otherwise.
                HandleRpcException(ex, throwGrpcException: true, logException: true);
                return false;
            }
        }

        public Task<bool> IsDiscoverySuported()
        {
            return Task.FromResult(true);
        }

        public Task<bool> IsDiscoveryByIpRangeSuported()
        {
            return Task.FromResult(false);
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<IList<DeviceUpdateResponseModel>> UpdateDevices(IList<DeviceSettingValueModel> deviceSettingValues)
        {
            // Updates run one at a time, in order. Only failures are kept, so an empty list means
            // every value was applied.
            var failedGrpcRespoonses = new List<DeviceUpdateResponseModel>();
            foreach (var value in deviceSettingValues)
            {
                var result = await UpdateDevice(value);
                if (!result.Result)
                {
                    failedGrpcRespoonses.Add(result);
                }
            }
            return failedGrpcRespoonses;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<DeviceUpdateResponseModel> UpdateDevice(DeviceSettingValueModel deviceSettingValue)
        {
            // Each value changes one device property, chosen by ParentSetting.PropertyName.
            // string.Equals compares ordinally and is case-sensitive, and an unknown name fails
            // without a call.
            DeviceUpdateResponseModel response = new DeviceUpdateResponseModel { DeviceId = deviceSettingValue.HostID };
            var request = new Draredor.UpdateDeviceRequest
            {
                AuthToken = UserAuthToken,
                Id = deviceSettingValue.HostID,
            };
            bool sendDeviceNameChangeNotification = false;
            if(string.Equals(deviceSettingValue.ParentSetting.PropertyName, "Name"))
            {
                // Value must not be null here, since ToString is called on it. Only a name change
                // sends the later rename notice.
                request.Name = deviceSettingValue.Value.ToString();
                sendDeviceNameChangeNotification = true;
            }
            else if (string.Equals(deviceSettingValue.ParentSetting.PropertyName,"IPAddress"))
            {
                request.Ip = deviceSettingValue.Value.ToString();
            }
            else if (string.Equals(deviceSettingValue.ParentSetting.PropertyName,"Port"))
            {
                try
                {
                    // A value Convert.ToInt32 cannot convert, such as text with letters, sends
                    // Port as null instead of failing the update.
                    request.Port = Convert.ToInt32(deviceSettingValue.Value);
                }
                catch (Exception)
                {
                    request.Port = null;
                }
            }
            else if (string.Equals(deviceSettingValue.ParentSetting.PropertyName, "Hostname"))
            {
                request.Hostname = deviceSettingValue.Value.ToString();
            }
            else if(string.Equals(deviceSettingValue.ParentSetting.PropertyName, "DriverType"))
            {
                // A value that is not a DriverSettingsModel gives a null DriverType.
                request.DriverType = (deviceSettingValue.Value as DriverSettingsModel)?.Type;
            }
            else
            {
                response.Result = false;
                return response;
            }
            await Task.Run(() =>
            {
                try
                {
                    _serviceClient.UpdateDevice(request);
                    if (sendDeviceNameChangeNotification)
                    {
                        // The device list manager hears of the new name only after the server has
                        // accepted it, on the pool thread.
                        _deviceListManager.DeviceNameChanged(deviceSettingValue.ConfigItem, request.Name);
                    }
                    response.Result = true;
                }
                catch (RpcException ex)
                {
                    response.Result = false;
                    // Failures carry the server's status detail. No logging and no logout handling
                    // happen here.
                    response.Message = ex.Status.Detail;
                }
            });

            if(response.Result)
            {
                // When the name setting asks for it, the new name is also given to the data
                // sources. Their results are not part of this response.
                if(deviceSettingValue.ParentSetting is DeviceNameSettingModel nameModel && nameModel.ApplyToDataSources)
                {
                    await UpdateDataSourceNames(request.Name, deviceSettingValue.ConfigItem);
                }
            }

            return response;
        }

        private async Task UpdateDataSourceNames(string name, ICanConfig parentDevice)
        {
            // For each type, the name is applied only when the device has exactly one data source
            // of that type. For one video, two audio and no metadata sources, the video source is
            // renamed, a warning is logged for audio, and nothing happens for metadata. Rename
            // failures are handled inside UpdateDataSourceName and not reported.
            var dataSources = parentDevice.DataSources.Where(ds => ds.Type == DataSourceType.Video).ToList();
            var audioDataSources = parentDevice.DataSources.Where(ds => ds.Type == DataSourceType.Audio).ToList();
            var metadataDataSources = parentDevice.DataSources.Where(ds => ds.Type == DataSourceType.Metadata).ToList();
            
            if (dataSources.Count == 1)
            {
                await UpdateDataSourceName(parentDevice.ID, dataSources[0].ID, name);
            }
            else if (dataSources.Count > 1)
            {
                Log.Warn("The device name was not applied to child video datasources because more than 1 was found.");
            }

            if (audioDataSources.Count == 1)
            {
                await UpdateDataSourceName(parentDevice.ID, audioDataSources[0].ID, name);
            }
            else if(audioDataSources.Count > 1)
            {
                Log.Warn("The device name was not applied to child audio datasources because more than 1 was found.");
            }

            if (metadataDataSources.Count == 1)
            {
                await UpdateDataSourceName(parentDevice.ID, metadataDataSources[0].ID, name);
            }
            else if(metadataDataSources.Count > 1)
            {
                Log.Warn("The device name was not applied to child metadata datasources because more than 1 was found.");
            }
        }

        public async Task<IList<string>> UpdateDataSources(IList<DeviceSettingValueModel> deviceSettingValues)
        {
            // Runs one at a time. The HostID of each value that failed is collected.
            var failedIds = new List<string>();
            foreach(var value in deviceSettingValues)
            {
                if(!await UpdateDataSource(value))
                {
                    failedIds.Add(value.HostID);
                }
            }
            return failedIds;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<bool> UpdateDataSource(DeviceSettingValueModel deviceSettingValue)
        {
            // Only a setting whose parent is named "Name" is handled, matched on
            // ParentSetting.Name where UpdateDevice uses PropertyName. Every other setting reports
            // false without a call. The device id comes from ConfigItem.ParentDeviceID.
            if(string.Equals(deviceSettingValue.ParentSetting.Name, "Name"))
            {
                return await UpdateDataSourceName(deviceSettingValue.ConfigItem.ParentDeviceID, deviceSettingValue.HostID, deviceSettingValue.Value.ToString());
            }
            return false;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<IList<string>> UpdateDataSourcesStatus(IList<DrareDorDataSourceModel> dataSources)
        {
            // The display name of each data source that failed is collected, in input order.
            var failedDataSourceNames = new List<string>();
            foreach (var dataSource in dataSources)
            {
                if (!await UpdateDataSourceStatus(dataSource.ParentDeviceID, dataSource.DataSourceID, dataSource.Enabled))
                {
                    failedDataSourceNames.Add(dataSource.DisplayName);
                }
            }
            return failedDataSourceNames;
        }

        #region Private Methods
        /// <summary>
        /// Converts the report model into the wire schema; a null model gives null. For ranges
        /// other than CUSTOM, SetTimeFilter runs on the model before Duration is read, so what it
        /// sets on the model is what gets sent.
        /// </summary>
        private Draredor.ReportSchema GetReportSchema(ReportSchemaModel reportSchemaModel, bool isGeneratingReport=false)
        {
            Draredor.ReportSchema schema = null;
            
            if (reportSchemaModel != null)
            {
                schema = new Draredor.ReportSchema {
                    Title = reportSchemaModel.Title,
                    Type = GetReportType(reportSchemaModel.ReportType),
                    Local = reportSchemaModel.Local
                };
                if (reportSchemaModel.ReportTimeRange.HasValue)
                {
                    if(reportSchemaModel.ReportTimeRange == ReportTimeRangeType.CUSTOM)
                    {
                        // Only CUSTOM sends a start time. A missing start becomes
                        // DateTime.MinValue, and ToUniversalTime gives the UTC kind that
                        // Timestamp.FromDateTime requires.
                        schema.StartTime = Timestamp.FromDateTime(reportSchemaModel.StartTime.GetValueOrDefault().ToUniversalTime());
                    }
                    else
                    {
                        reportSchemaModel.SetTimeFilter();
                    }
                    // A missing duration is sent as zero.
                    schema.Duration = Google.Protobuf.WellKnownTypes.Duration.FromTimeSpan(reportSchemaModel.Duration.GetValueOrDefault());
                }
                // An is-var pattern always matches, so this is just a null check before the cast.
                if(reportSchemaModel.SelectedIntervalRange is var intervalRange && intervalRange != null)
                {
                    schema.Interval = IntervalRangeToGrpcDuration((IntervalRange)intervalRange);
                }
                foreach(var filter in reportSchemaModel.ReportFilters)
                {
                    // Template saves keep every filter. Report generation drops a filter with
                    // neither sources nor a site id. Of three filters, one with sources, one with
                    // only a SiteId and one empty, two are sent when generating and three when
                    // saving.
                    if (!isGeneratingReport || filter.DataFilterSources.Any() ||
                        !string.IsNullOrEmpty(filter.SiteId))
                    {
                        var pbFilter = new Draredor.ReportFilter
                        {
                            SiteId = filter.SiteId,
                            Type = GetDataTypeFilter(filter.DataTypeFilter)
                        };
                        foreach (var filterSource in filter.DataFilterSources)
                        {
                            // Null sources are skipped, so a filter can go out with fewer ids than
                            // the model lists.
                            if (filterSource != null)
                            {
                                pbFilter.DataFilterId.Add(filterSource.Id);
                            }
                        }
                        schema.ReportFilter.Add(pbFilter);
                    }
                }
                foreach (var format in reportSchemaModel.ReportFormat)
                {
                    // GetReportFormat maps every entry to Csv, so the list gets one Csv per format
                    // in the model.
                    schema.Format.Add(GetReportFormat(format));
                }
                foreach (var field in reportSchemaModel.Fields)
                {
                    var reportField = new Draredor.ReportField
                    {
                        Name = field.Name,
                        Type = field.FieldType.ToGrpcReportFieldType(),
                        Selected = field.IsSelected
                    };
                    // Child fields are copied recursively to any depth before the parent is added.
                    AddReportFieldChilds(field, reportField);
                    schema.Field.Add(reportField);
                }
            }

            return schema;
        }

        /// <summary>
        /// ONE_MONTH is a fixed 30 days, not a calendar month. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private Duration IntervalRangeToGrpcDuration(IntervalRange intervalRange)
        {
            TimeSpan interval;
            switch(intervalRange)
            {
                case IntervalRange.ONE_HOUR:
                    interval = TimeSpan.FromHours(1);
                    break;
                case IntervalRange.ONE_DAY:
                    interval = TimeSpan.FromDays(1);
                    break;
                case IntervalRange.ONE_MONTH:
                    interval = TimeSpan.FromDays(30);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return Duration.FromTimeSpan(interval);
        }

        private Draredor.ScheduleInfo GetScheduleInfo(ScheduleInfoModel scheduleInfoModel, string networkPassword = null)
        {
            // RecurType, ScheduleTime and ValidateCreds come from the model every time; the
            // network export fields below are optional.
            var scheduleInfo = new Draredor.ScheduleInfo
            {
                RecurType = GetRecurType(scheduleInfoModel.RecurInfoModel.RecurType),
                ScheduleTime = scheduleInfoModel.GetScheduledSeconds()
            };
            scheduleInfo.ValidateCreds = scheduleInfoModel.ValidateCredentials ;
            foreach (var recur in scheduleInfoModel.RecurInfoModel.Recursive)
            {
                // Recurrence entries are sent as the integer values of their enum.
                var recurr = (int)recur;
                scheduleInfo.Recur.Add(recurr);
            }

            // Export path, user name and password are sent only when a network path is configured,
            // and each only when it is not blank. The password comes from the argument, not from
            // the model.
            if (scheduleInfoModel.IsNetworkPathConfigured)
            {
                if (!string.IsNullOrWhiteSpace(scheduleInfoModel.NetworkPath))
                {
                    scheduleInfo.ExportPath = scheduleInfoModel.NetworkPath;
                }

                if (!string.IsNullOrWhiteSpace(scheduleInfoModel.NetworkUserName))
                {
                    scheduleInfo.NetworkUsername = scheduleInfoModel.NetworkUserName;
                }

                if (!string.IsNullOrWhiteSpace(networkPassword))
                {
                    scheduleInfo.NetworkPassword = networkPassword;
                }
            }

            return scheduleInfo;
        }

        private void AddReportFieldChilds(ReportFieldModel reportFieldModel, Draredor.ReportField reportField)
        {
            // Each child is built and filled with its own children before it is attached, so the
            // whole tree is copied depth first.
            foreach(var child in reportFieldModel.ChildFields)
            {
                var childReportField = new Draredor.ReportField
                {
                    Name = child.Name,
                    Type = child.FieldType.ToGrpcReportFieldType(),
                    Selected = child.IsSelected
                };
                AddReportFieldChilds(child, childReportField);
                reportField.ChildFields.Add(childReportField);
            }
        }

        private Draredor.ReportSchema.Types.Type GetReportType(ReportType type)
        {
            // Report types with no case here fall back to Camera.
            switch (type)
            {
                case ReportType.CAMERA:
                    return Draredor.ReportSchema.Types.Type.Camera;
                case ReportType.DEVICE:
                    return Draredor.ReportSchema.Types.Type.Device;
                case ReportType.EVENT:
                    return Draredor.ReportSchema.Types.Type.Event;
                case ReportType.STORAGE:
                    return Draredor.ReportSchema.Types.Type.Storage;
                case ReportType.USER:
                    return Draredor.ReportSchema.Types.Type.User;
                case ReportType.ROLE:
                    return Draredor.ReportSchema.Types.Type.Role;
                case ReportType.USER_ACTION:
                    return Draredor.ReportSchema.Types.Type.UserAction;
                case ReportType.RECORDING_GAP:
                    return Draredor.ReportSchema.Types.Type.RecordingGap;
                case ReportType.CAMERA_ROLE_ACCESS:
                    return Draredor.ReportSchema.Types.Type.CameraRoleAccess;
                case ReportType.SYSTEM_STATUS:
                    return Draredor.ReportSchema.Types.Type.SystemStatus;
                case ReportType.LINE_COUNT:
                    return Draredor.ReportSchema.Types.Type.CountingLines;
            }

            return Draredor.ReportSchema.Types.Type.Camera;
        }

        private Draredor.ReportFilter.Types.DataFilterType GetDataTypeFilter(DataTypeFilter filterType)
        {
            // Filter types with no case here fall back to the zero value of the wire enum.
            switch (filterType)
            {
                case DataTypeFilter.DATASOURCE:
                    return Draredor.ReportFilter.Types.DataFilterType.DataSource;
                case DataTypeFilter.DATASTORAGE:
                    return Draredor.ReportFilter.Types.DataFilterType.DataStorage;
                case DataTypeFilter.DEVICE:
                    return Draredor.ReportFilter.Types.DataFilterType.Device;
                case DataTypeFilter.SITUATION:
                    return Draredor.ReportFilter.Types.DataFilterType.Situation;
                case DataTypeFilter.USER:
                    return Draredor.ReportFilter.Types.DataFilterType.User;
                case DataTypeFilter.ROLE:
                    return Draredor.ReportFilter.Types.DataFilterType.Role;
                case DataTypeFilter.SERVICE:
                    return Draredor.ReportFilter.Types.DataFilterType.Service;
                case DataTypeFilter.COUNTING_LINES:
                    return Draredor.ReportFilter.Types.DataFilterType.CountingLines;
            }

            return default(Draredor.ReportFilter.Types.DataFilterType);
        }

        private Draredor.ReportSchema.Types.ReportFormatType GetReportFormat(ReportFormatType format)
        {
            // Returns Csv whatever format is passed.
            return Draredor.ReportSchema.Types.ReportFormatType.Csv;
        }

        private Draredor.ScheduleInfo.Types.RecurType GetRecurType(RecurrenceType recurType)
        {
            switch (recurType)
            {
                case RecurrenceType.Weekly:
                    return Draredor.ScheduleInfo.Types.RecurType.Weekly;
            }
            // Unmapped recurrence types (None, Daily) are sent as the zero value of the wire enum.
            return default(Draredor.ScheduleInfo.Types.RecurType);
        }

        #endregion

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public Task<IList<ReportSchemaModel>> GetReportSchemas()
        {
            // The whole blocking stream read runs on the calling thread, and the list is then
            // wrapped in a completed task. An RPC error gives an empty list.
            IList<ReportSchemaModel> reportSchemas = new List<ReportSchemaModel>();
            try
            {
                var request = new Draredor.GetReportSchemasRequest { AuthToken = UserAuthToken };
                var reply = _serviceClient.GetReportSchemas(request);
                // ToList drains the lazy iterator here, inside the try, so read errors are caught
                // below.
                reportSchemas = GetAllSchemaModels(reply).ToList<ReportSchemaModel>();
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }
            return Task.FromResult(reportSchemas);
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public void SaveLocalConfig(LocalConfigModel configModel)
        {
            // Blocking, on the caller's thread. The model is serialized with ToByteString into the
            // Config field of the same request type that ChangePassword sends with a Password.
            try
            {
                var request = new Draredor.UpdateLocalConfigRequest
                {
                    AuthToken = UserAuthToken,
                    Config = configModel.ToByteString()
                };
                _serviceClient.UpdateLocalConfig(request);
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }
        }


        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<LocalConfigModel> GetLocalConfig()
        {
            // A fresh default model is returned when the call fails.
            var localconfig = new LocalConfigModel();
            await Task.Run(() =>
            {
                try
                {
                    var request = new Draredor.GetLocalConfigRequest { AuthToken = UserAuthToken };
                    var response = _serviceClient.GetLocalConfig(request);
                    // The reply's bytes are deserialized with FromByteString, the reverse of the
                    // serialization in SaveLocalConfig.
                    localconfig= response.Config.FromByteString<LocalConfigModel>();
                }
                catch(RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                }
            });

            return localconfig;
        }

        #region Private Methods

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        private async Task<bool> UpdateDataSourceName(string deviceID, string dataSourceID, string name)
        {
            // True only after the server accepts the rename; the device list manager is then told
            // of the new name.
            bool result = false;
            var request = new Draredor.UpdateDataSourceRequest
            {
                AuthToken = UserAuthToken,
                Id = dataSourceID,
                Name = name
            };
            await Task.Run(() =>
            {
                try
                {
                    _serviceClient.UpdateDataSource(request);
                    result = true;
                    _deviceListManager.DataSourceNameChanged(deviceID, dataSourceID, request.Name);
                }
                catch (RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                }
            });
            return result;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        private async Task<bool> UpdateDataSourceStatus(string deviceID, string dataSourceID, bool enabled)
        {
            // Same pattern as UpdateDataSourceName, carrying Enabled instead of Name.
            bool result = false;
            var request = new Draredor.UpdateDataSourceRequest
            {
                AuthToken = UserAuthToken,
                Id = dataSourceID,
                Enabled = enabled
            };
            await Task.Run(() =>
            {
                try
                {
                    _serviceClient.UpdateDataSource(request);
                    result = true;
                    _deviceListManager.DataSourceStatusChanged(deviceID, dataSourceID, enabled);
                }
                catch (RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                }
            });
            return result;
        }

        /// <summary>
        /// Streams file records lazily. The sequence ends at the end of the stream; a read error is
        /// thrown to the caller.
        /// </summary>
        private IEnumerable<FileInfoModel> GetAllFiles(AsyncServerStreamingCall<Draredor.FileInfo> reply)
        {
            // Lazy: nothing is read until the sequence is enumerated, and reads then happen on the
            // enumerating thread.
            Draredor.FileInfo fileInfo = null;
            do
            {
                try
                {
                    fileInfo = ReadFromStream(reply);
                }
                catch (Exception ex)
                {
                    Log.Error("Reading file details from Stream failed", ex);
                    throw;
                }

                if (fileInfo != null)
                {
                    yield return new FileInfoModel(fileInfo);
                }
            }
            while (fileInfo != null);
        }

        private IEnumerable<DrareDorDeviceModel> GetAllDevices(AsyncServerStreamingCall<Draredor.Device> reply, CancellationToken token)
        {
            Draredor.Device device = null;
            CancellationTokenRegistration cancelToken = default(CancellationTokenRegistration);
            // CancellationToken.None equals default, so no callback is registered for it. With a
            // real token, cancelling disposes the call, which cancels it and makes a read blocked
            // in ReadFromStream fail with an RpcException.
            if(token != default(CancellationToken))
            {
                cancelToken = token.Register(() => {
                    reply.Dispose();
                });
            }
            do
            {
                try
                {
                    // On logout without cancellation, the call is disposed but nothing is thrown
                    // here. The next read then fails on the disposed call, which ends the loop.
                    if (token.IsCancellationRequested || !IsLoggedIn)
                    {
                        reply.Dispose();
                        token.ThrowIfCancellationRequested();
                    }
                    device = ReadFromStream(reply);
                    if (token.IsCancellationRequested || !IsLoggedIn)
                    {
                        reply.Dispose();
                        token.ThrowIfCancellationRequested();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Reading Device from Stream failed", ex);
                    throw;
                }

                if (device != null)
                {
                    yield return new DrareDorDeviceModel(device);
                }
            }
            while (device != null);
            // The registration is removed once the stream ends normally, so a later cancel no
            // longer touches the finished call.
            if (cancelToken != default(CancellationTokenRegistration))
            {
                cancelToken.Dispose();
            }
        }

        private IEnumerable<DrareDorSiteModel> GetAllSites(AsyncServerStreamingCall<Draredor.Site> reply)
        {
            // Reads until the stream ends, with no cancellation or logout check.
            Draredor.Site site = null;
            do
            {
                try
                {
                    site = ReadFromStream(reply);
                }
                catch (Exception ex)
                {
                    Log.Error("Reading Device from Stream failed", ex);
                    throw;
                }

                if (site != null)
                {
                    yield return new DrareDorSiteModel(site);
                }
            } while (site != null);
        }

        private IEnumerable<DrareDorChangeModel> GetAllChanges(AsyncServerStreamingCall<Draredor.Change> reply, CancellationToken token)
        {
            // Unlike the device reader, cancellation or logout ends the sequence quietly with
            // yield break and leaves the call open; the caller's using disposes it. No cancel
            // callback is registered, so a blocked read waits for the next change or for the end
            // of the stream.
            Draredor.Change change = null;
            do
            {
                try
                {
                    if(token.IsCancellationRequested || !IsLoggedIn)
                    {
                        yield break;
                    }
                    change = ReadFromStream(reply);
                    if (token.IsCancellationRequested || !IsLoggedIn)
                    {
                        yield break;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Reading Device from Stream failed", ex);
                    throw;
                }

                if (change != null)
                {
                    yield return new DrareDorChangeModel(change);
                }
            } while (change != null);
        }

        private IEnumerable<byte[]> ReadFile(AsyncServerStreamingCall<Draredor.GetFileResponse> reply)
        {
            // Each chunk is yielded as a new array, since ToByteArray copies the bytes out of the
            // ByteString.
            Draredor.GetFileResponse response = null;
            do
            {
                try
                {
                    response = ReadFromStream(reply);
                }
                catch (Exception ex)
                {
                    Log.Error("Reading Device from Stream failed", ex);
                    throw;
                }

                if (response != null)
                {
                    yield return response.Data.ToByteArray();
                }
            } while (response != null);

        }

        private void DownloadFile(string fileId, Stream outputStream, Encoding encoding)
        {
            // Blocking: the request and every chunk read run on the caller's thread, and RPC
            // errors propagate.
            var request = new Draredor.GetFileRequest { AuthToken = UserAuthToken, Id = fileId };
            var reply = _serviceClient.GetFile(request);

            // With an encoding, a StreamWriter wraps outputStream. Disposing it at the end of the
            // using also closes outputStream. Without an encoding, writer is null, a using over
            // null is allowed, and only the stream is flushed.
            var writer = encoding != null ? new StreamWriter(outputStream, encoding) : null;
            using (writer)
            {
                foreach (var chunk in ReadFile(reply))
                {
                    chunk.WriteToOutput(chunk.Count(), outputStream, writer, encoding);
                }
                writer?.Flush();
                if (writer == null)
                {
                    outputStream.Flush();
                }
            }
        }

        private async Task<List<Draredor.SetConfigResponse>> GetAllSetConfigResponse(IAsyncStreamReader<Draredor.SetConfigResponse> responseStream)
        {
            // Buffers every response in memory until the stream ends; the caller inspects them
            // afterwards.
            List<Draredor.SetConfigResponse> responses = new List<Draredor.SetConfigResponse>();
            Draredor.SetConfigResponse response = null;
            do
            {
                try
                {
                    response = await ReadFromStream(responseStream);
                }
                catch (Exception ex)
                {
                    Log.Error("Reading Device from Stream failed", ex);
                    throw;
                }

                if (response != null)
                {
                    responses.Add(response);
                }
            } while (response != null);

            return responses;
        }

        /// <summary>
        /// Unavailable and Unauthenticated are handed to the login service through the dispatcher,
        /// and nothing else happens: no log and no rethrow, even with throwGrpcException set. Other
        /// statuses are logged as a warning when logException is true, and rethrown as a
        /// GrpcException carrying the status when throwGrpcException is true.
        /// </summary>
        private void HandleRpcException(RpcException exception, bool throwGrpcException = false, bool logException = true)
        {
            if(exception?.Status.StatusCode == StatusCode.Unavailable || exception?.Status.StatusCode == StatusCode.Unauthenticated)
            {
                _dispatcher.Dispatch(() =>
                {
                    _userLoginService.Value.HandleLogoutOrUnavailableException();
                });
            }
            else
            {
                if (logException)
                {
                    Log.WarnException(exception.Message, exception);
                }
                if (throwGrpcException)
                {
                    throw new GrpcException(exception.Status);
                }
            }
        }

        private IEnumerable<ReportSchemaModel> GetAllSchemaModels(AsyncServerStreamingCall<Draredor.ReportSchema> reply)
        {
            // Reads report schemas until the stream ends; a read error is logged and thrown on.
            Draredor.ReportSchema response = null;
            do
            {
                try
                {
                    response = ReadFromStream(reply);
                }
                catch (Exception ex)
                {
                    Log.Error("Reading report schema details from Stream failed", ex);
                    throw;
                }

                if (response != null)
                {
                    yield return new ReportSchemaModel(response);
                }
            } while (response != null);
        }

        private IEnumerable<ReportTemplateModel> GetAllReportTemplates(AsyncServerStreamingCall<Draredor.ReportTemplate> reply)
        {
            // Reads report templates until the stream ends; a read error is logged and thrown on.
            Draredor.ReportTemplate response = null;
            do
            {
                try
                {
                    response = ReadFromStream(reply);
                }
                catch (Exception ex)
                {
                    Log.Error("Reading report template details from the Stream failed", ex);
                    throw;
                }

                if (response != null)
                {
                    yield return new ReportTemplateModel(response);
                }
            } while (response != null);
        }
        #endregion

        /// <summary>
        /// Blocks until the next message arrives. It returns default(T) at the end of the stream;
        /// an error is logged and thrown on (an RpcException as such), so no reader loop takes a
        /// dropped connection for the end of the stream.
        /// </summary>
        private T ReadFromStream<T>(AsyncServerStreamingCall<T> streamedCollection)
        {
            T deviceDetails = default(T);
            try
            {
                // Blocks the current thread on the async MoveNext with no token, so only the end
                // of the stream, an error, or disposal of the call can release it.
                if (streamedCollection.ResponseStream.MoveNext(CancellationToken.None).GetAwaiter().GetResult())
                {
                    deviceDetails = streamedCollection.ResponseStream.Current;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reading Device from Stream failed", ex);
                throw;
            }
            return deviceDetails;
        }

        /// <summary>
        /// The async form of the reader above, with the same rule: default(T) means end of stream;
        /// an error is thrown on.
        /// </summary>
        private async Task<T> ReadFromStream<T>(IAsyncStreamReader<T> responseStream)
        {
            T grpcDetails = default(T);
            try
            {
                // The awaited form, used for the duplex SetConfig response streams.
                if (await responseStream.MoveNext(CancellationToken.None))
                {
                    grpcDetails = responseStream.Current;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reading Device from Stream failed", ex);
                throw;
            }
            return grpcDetails;
        }

        public static DeviceSettingModel ToDeviceSettingModel(string id, Draredor.ConfigSetting setting, string parentGroupName = null)
        {
            // An empty or null host id gives null, which GetConfig skips.
            if (id.IsNullOrEmpty())
            {
                return null;
            }

            // Each child is built completely, schema included, before this line returns, which the
            // DependentParentValue test below relies on. A child's group name is this setting's
            // Name.
            var childSettings = GetConfigChildSettings(id, setting).ToList();
            DeviceSettingModel model;
            if(childSettings.Count == 0)
            {
                // A leaf becomes a ParentValueDependentDeviceSettingModel only when
                // IsValueDependentChild holds; otherwise it is a plain DeviceSettingModel.
                model = IsValueDependentChild(setting) ? new ParentValueDependentDeviceSettingModel() : new DeviceSettingModel();
            }
            else if (childSettings.Any(s => s.Schema?.DependentParentValue != null))
            {
                model = new DeviceSettingModel
                {
                    ValueDependentChildSettings = childSettings
                };
                foreach (var child in childSettings)
                {
                    child.DependentParent = model;
                }
            }
            else
            {
                model = new DeviceSettingGroupModel
                {
                    ChildSettings = childSettings
                };
            }

            model.Name = setting.Name;
            model.Id = setting.Id;
            if (parentGroupName != null)
            {
                model.ParentGroupName = parentGroupName;
            }
            else
            {
                model.ParentGroupName = setting.GroupName;
            }
            // One entry, keyed by the host id, holding the current value as converted by
            // GetConfigValue.
            model.Values = new ConcurrentDictionary<string, DeviceSettingValueModel>();
            model.Values.AddOrUpdate(id, new DeviceSettingValueModel(id, setting.Id, GetConfigValue(setting), model));

            // The schema is applied last. A setting without a schema leaves Schema as the model's
            // constructor set it.
            UpdateDeviceSettingModelFromConfigSetting(model, setting);

            return model;
        }

        private static bool IsValueDependentChild(Draredor.ConfigSetting setting)
        {
            // True for a non-empty ForParentValueString or for a ForParentValueBool of true. A
            // child keyed on an Int32 parent value or on false is built as a plain
            // DeviceSettingModel, though its DependentParentValue is still filled from the schema.
            if(setting.Schema?.ForParentValueString.HasValue() == true)
            {
                return true;
            }
            return setting.Schema?.ForParentValueBool == true;
        }

        private static IEnumerable<DeviceSettingModel> GetConfigChildSettings(string id, Draredor.ConfigSetting parentSetting)
        {
            // Lazy; the ToList in ToDeviceSettingModel forces every child to be built.
            foreach(var childSetting in parentSetting.ChildSetting)
            {
                var configModel = ToDeviceSettingModel(id, childSetting, parentSetting.Name);
                yield return configModel;
            }
        }

        private static void UpdateDeviceSettingModelFromConfigSetting(DeviceSettingModel settingModel, Draredor.ConfigSetting configSetting)
        {
            if (configSetting == null || configSetting.Schema == null)
            {
                return;
            }

            var schema = configSetting.Schema;
            // The three access flags come from a single enum, so at most one of them is true.
            var dataSchema = new DeviceSettingSchemaModel
            {
                AvailableValues = new List<object>(),
                DefaultValue = GetSchemaDefaultValue(schema),
                MaxValue = schema.MaxValue,
                MinValue = schema.MinValue,
                IsReadOnly = schema.AccessType == pbcst.AccessType.ReadOnly,
                IsReadWrite = schema.AccessType == pbcst.AccessType.ReadWrite,
                IsWriteOnly = schema.AccessType == pbcst.AccessType.WriteOnly,
                IsNormal = schema.Type == pbcst.Type.Normal,
                IsPassword = schema.Type == pbcst.Type.Password,
                IsConfirm = schema.Confirm,
                IsRequired = schema.Require,
                IsMultipleDeviceSelectionSupported = schema.MultipleDeviceSelectionSupported
            };

            // Available values are copied in server order.
            foreach (var value in schema.AvailableValue)
            {
                dataSchema.AvailableValues.Add(value);
            }

            dataSchema.DataType = GetConfigSettingDataType(configSetting);

            object value2 = null;
            // ForParentValue is a protobuf oneof, so at most one case is set; None leaves
            // DependentParentValue null.
            switch (schema.ForParentValueCase)
            {
                case pbcs_fpvoc.ForParentValueBool:
                    value2 = schema.ForParentValueBool;
                    break;
                case pbcs_fpvoc.ForParentValueInt32:
                    value2 = schema.ForParentValueInt32;
                    break;
                case pbcs_fpvoc.ForParentValueString:
                    value2 = schema.ForParentValueString;
                    break;
                case pbcs_fpvoc.None:
                    break;
            }
            dataSchema.DependentParentValue = value2;

            settingModel.Schema = dataSchema;
        }


        private static SchemaDataType GetConfigSettingDataType(Draredor.ConfigSetting configSetting)
        {
            // A Normal setting with a string value and three available values gives SELECTION, and
            // with none it gives STRING. A Time setting named "current time" in any case gives
            // RUNNING_TIME.
            switch (configSetting.Schema.Type)
            {
                case pbcst.Type.Normal:
                    switch (configSetting.ValueCase)
                    {
                        case Draredor.ConfigSetting.ValueOneofCase.ValueBool:
                            return SchemaDataType.BOOLEAN;
                        case Draredor.ConfigSetting.ValueOneofCase.ValueInt32:
                            return SchemaDataType.INTEGER;
                        case Draredor.ConfigSetting.ValueOneofCase.ValueString:
                            if ((configSetting.Schema.AvailableValue?.Count ?? 0) > 0)
                            {
                                return SchemaDataType.SELECTION;
                            }
                            return SchemaDataType.STRING;
                        case Draredor.ConfigSetting.ValueOneofCase.None:
                        default:
                            return SchemaDataType.UNKNOWN;
                    }
                case pbcst.Type.Password:
                    return SchemaDataType.PASSWORD;
                case pbcst.Type.FileId:
                    return SchemaDataType.FILE_ID;
                case pbcst.Type.Command:
                    return SchemaDataType.COMMAND;
                case pbcst.Type.Time:
                    if (string.Equals(configSetting.Name, "Current Time", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return SchemaDataType.RUNNING_TIME;
                    }
                    return SchemaDataType.TIME;
                default:
                    return SchemaDataType.UNKNOWN;
            }
        }

        private static object GetSchemaDefaultValue(Draredor.ConfigSchema schema)
        {
            // A oneof with no default set gives null.
            switch (schema.DefaultValueCase)
            {
                case pbcs_dpvoc.DefaultValueBool:
                    return schema.DefaultValueBool;
                case pbcs_dpvoc.DefaultValueInt32:
                    return schema.DefaultValueInt32;
                case pbcs_dpvoc.DefaultValueString:
                    return schema.DefaultValueString;
                case pbcs_dpvoc.None:
                default:
                    return null;
            }
        }

        private static object GetConfigValue(Draredor.ConfigSetting setting)
        {
            try
            {
                switch (setting.ValueCase)
                {
                    case Draredor.ConfigSetting.ValueOneofCase.ValueBool:
                        return setting.ValueBool;
                    case Draredor.ConfigSetting.ValueOneofCase.ValueInt32:
                        return setting.ValueInt32;
                    case Draredor.ConfigSetting.ValueOneofCase.ValueString:
                        // Time strings are parsed with Convert.ToDateTime in the current culture.
                        // A string it cannot parse is logged at debug level, and the value becomes
                        // null instead of failing the whole setting.
                        if (setting.Schema?.Type == pbcst.Type.Time)
                        {
                            return Convert.ToDateTime(setting.ValueString);
                        }
                        return setting.ValueString;
                    case Draredor.ConfigSetting.ValueOneofCase.None:
                    default:
                        return null;
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }

            return null;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<ReportSchemasAndTemplatesModel> GetReportSchemasAndTemplates()
        {
            // Schemas, then templates, one after the other. Each part handles its own RPC errors,
            // so either list can come back empty.
            var result = new ReportSchemasAndTemplatesModel();
            result.ReportSchemas = await GetReportSchemas();
            result.ReportTemplates = await GetAllReportTemplates();
            return result;
        }

        private async Task<IList<ReportTemplateModel>> GetAllReportTemplates()
        {
            // Filled on a pool thread from the template stream; an RPC error leaves whatever was
            // read before it.
            var result = new List<ReportTemplateModel>();
            await Task.Run(() =>
            {
                try
                {
                    var request = new Draredor.GetReportTemplatesRequest { AuthToken = UserAuthToken };
                    var reply = _serviceClient.GetReportTemplates(request);
                    foreach (var template in GetAllReportTemplates(reply))
                    {
                        result.Add(template);
                    }
                }
                catch (RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                }
            });

            return result;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public Task<AddReportTemplateResponseModel> AddReportTemplate(ReportTemplateModel reportTemplate, string networkPassword = null, ISerReportTemplates serReportTemplates = null)
        {
            // Blocking, on the caller's thread. Starts as VALID with an empty id, which only a
            // successful call replaces.
            var response = new AddReportTemplateResponseModel {
                Status = ReportTemplateValidationStatus.VALID,
                TemplateId = string.Empty
            };
            try
            {
                var request = new Draredor.AddReportTemplateRequest
                {
                    AuthToken = UserAuthToken,
                    ReportSchema = GetReportSchema(reportTemplate.ReportSchema),
                    Schedule = (reportTemplate.IsAutoGenerationScheduled) ? GetScheduleInfo(reportTemplate.ScheduleInfo, networkPassword) : null

                };
                var result = _serviceClient.AddReportTemplate(request);
                response.TemplateId = result.Id;
                // The schedule info is refreshed only after the server has accepted the template.
                reportTemplate.ScheduleInfo.RefreshScheduleInfo();
            }
            catch (RpcException ex)
            {
                // PermissionDenied maps to PERMISSION_DENIED. Any other status, Unavailable
                // included, maps to INVALID. The status is set before HandleRpcException runs.
                response.Status = ex.Status.StatusCode == StatusCode.PermissionDenied ? ReportTemplateValidationStatus.PERMISSION_DENIED : ReportTemplateValidationStatus.INVALID;
                HandleRpcException(ex, logException: true);
            }
            return Task.FromResult(response);
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public Task<ReportTemplateValidationStatus> UpdateReportTemplate(ReportTemplateModel reportTemplate, string networkPassword = null)
        {
            // Same flow and error mapping as AddReportTemplate, with the template's existing id.
            ReportTemplateValidationStatus result = ReportTemplateValidationStatus.VALID;
            try
            {
                var request = new Draredor.UpdateReportTemplateRequest
                {
                    AuthToken = UserAuthToken,
                    Id = reportTemplate.TemplateId,
                    ReportSchema = GetReportSchema(reportTemplate.ReportSchema),
                    Schedule = (reportTemplate.IsAutoGenerationScheduled) ? GetScheduleInfo(reportTemplate.ScheduleInfo, networkPassword): null
                };
                _serviceClient.UpdateReportTemplate(request);
                reportTemplate.ScheduleInfo.RefreshScheduleInfo();
            }
            catch (RpcException ex)
            {
                result = ex.Status.StatusCode == StatusCode.PermissionDenied ? ReportTemplateValidationStatus.PERMISSION_DENIED : ReportTemplateValidationStatus.INVALID;
                HandleRpcException(ex, logException: true);
            }
            return Task.FromResult(result);
        }

        public async Task<bool> RemoveReportTemplate(ReportTemplateModel reportTemplate)
        {
            // True unless the call fails with an RpcException.
            bool result = true;
            try
            {
                var request = new Draredor.RemoveReportTemplateRequest
                {
                    AuthToken = UserAuthToken,
                    Id = reportTemplate.TemplateId
                };

                await _serviceClient.RemoveReportTemplateAsync(request);
            }
            catch (RpcException ex)
            {
                result = false;
                HandleRpcException(ex, logException: true);
            }
            return result;
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<FileInfoModel> GenerateReport(ReportTemplateModel reportTemplate, string reportName, ISerReports serReports = null)
        {
            FileInfoModel fileInfo = null;
            try
            {
                // Empty filters are dropped. Title is replaced on this new wire object only, so
                // the template's own model keeps its title.
                var reportSchema = GetReportSchema(reportTemplate.ReportSchema, isGeneratingReport: true);

                if (reportSchema != null)
                {
                    reportSchema.Title = reportName;
                    var request = new Draredor.GenerateReportRequest
                    {
                        AuthToken = UserAuthToken,
                        ReportSchema = reportSchema
                    };
                    var result = _serviceClient.GenerateReport(request);
                    // The generated file's record is fetched by the returned id. fileInfo stays
                    // null when the template has no schema or the call fails.
                    fileInfo = await GetFileInfo(result.Id);
                }
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }
            return fileInfo;
        }

        public Task<bool> RemoveReport(FileInfoModel fileInfo)
        {
            // A report is removed as a file, by its FileId.
            return RemoveFile(fileInfo.FileId);
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public Task<bool> WriteReportData(FileInfoModel fileInfo, Stream outputStream)
        {

            bool result = false;
            try
            {
                // UTF8Encoding(true) makes the StreamWriter write a byte order mark first. The
                // caller's stream is closed when DownloadFile disposes its writer. Any exception,
                // RPC or I/O, is logged at debug level and reported as false.
                DownloadFile(fileInfo.FileId, outputStream, new UTF8Encoding(true));
                result = true;
            }
            catch (Exception ex)
            {
                Log.DebugException("Download Report Data Failed.", ex);
            }

            return Task.FromResult(result);
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public Task<bool> RemoveFile(string fileId)
        {
            // Blocking, on the caller's thread; true only when the call succeeds.
            bool result = false;
            try
            {
                var request = new Draredor.RemoveFileRequest
                { AuthToken = UserAuthToken, Id = fileId };

                _serviceClient.RemoveFile(request);
                result = true;

            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }
            return Task.FromResult(result);
        }

        #region Driver related code

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<IList<DriverSettingsModel>> GetDeviceDrivers()
        {
            // One unary reply carries the whole driver list. An RPC error gives an empty list.
            IList<DriverSettingsModel> driverSettingsDetails = new List<DriverSettingsModel>();
            await Task.Run(() =>
            {
                try
                {
                    var request = new Draredor.GetDeviceDriversRequest { AuthToken = UserAuthToken };
                    var reply = _serviceClient.GetDeviceDrivers(request);
                    foreach (var driver in reply.Drivers)
                    {
                        driverSettingsDetails.Add(new DriverSettingsModel(driver));
                    }

                }
                catch (RpcException ex)
                {
                    HandleRpcException(ex, logException: true);
                }
            });
            return driverSettingsDetails;
        }

        #endregion

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public bool ApplyDeviceCredentialsToSite(string deviceId)
        {
            // False on an RPC error, after the logging or logout handling.
            try
            {
                var request = new Draredor.ApplyDeviceCredentialsToSiteRequest { AuthToken = UserAuthToken, Id = deviceId };
                _serviceClient.ApplyDeviceCredentialsToSite(request);
                return true;
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
                return false;
            }
        }

        /// <summary>
        /// Collects only Ethernet and Wi-Fi interfaces that are up and have at least one gateway,
        /// and only their IPv4 addresses. A wired adapter with two IPv4 addresses and a gateway,
        /// plus a Wi-Fi adapter that is down, gives "A,B". With none found the result is an empty
        /// string.
        /// </summary>
        private string GetAllActiveIPAddress()
        {
            var allActiveIpAddress = string.Empty;
            NetworkInterface[] networkAdapters = NetworkInterface.GetAllNetworkInterfaces();
            for (int index = 0; index < networkAdapters.Length; index++)
            {
                NetworkInterface networkInterface = networkAdapters[index];

                if ((networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                    || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    && networkInterface.OperationalStatus == OperationalStatus.Up)
                {
                    // The filter ignores the address itself: it asks whether the interface has any
                    // gateway, so it keeps either all of the interface's addresses or none.
                    foreach (UnicastIPAddressInformation uniIpAddrInfo in
                        networkInterface.GetIPProperties().UnicastAddresses.Where(uniIpAddrInfo =>
                            networkInterface.GetIPProperties().GatewayAddresses.Count > 0))
                    {
                        if (uniIpAddrInfo.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            allActiveIpAddress = allActiveIpAddress + "," + uniIpAddrInfo.Address.ToString();
                        }
                    }
                }
            }
            // Each address is appended after a comma, so TrimStart removes the leading one and
            // ",A,B" becomes "A,B".
            return allActiveIpAddress.TrimStart(',');
        }

        private AddDeviceResponseType ToAddDeviceResponseType(Draredor.AddDeviceResponse addDeviceResponse)
        {
            // Added takes precedence over Duplicate; a reply with neither flag maps to NOT_FOUND.
            if (addDeviceResponse.Added)
            {
                return AddDeviceResponseType.ADDED;
            }
            else if (addDeviceResponse.Duplicate)
            {
                return AddDeviceResponseType.DUPLICATE;
            }
            else
            {
                return AddDeviceResponseType.NOT_FOUND;
            }
        }

        private AddSiteResponseType ToAddSiteResponseType(Draredor.AddSiteResponse addSiteResponse)
        {
            if (addSiteResponse.Added)
            {
                return AddSiteResponseType.ADDED;
            }
            else if (addSiteResponse.Duplicate)
            {
                return AddSiteResponseType.DUPLICATE;
            }
            else
            {
                return AddSiteResponseType.FAILED;
            }
        }

        /// <remarks>
        /// NOTE: Always call HandleRpcException from within a catch block associated only with the actual rpc call.
        /// Passing the Exception through a calling function will not record the original exception.
        /// </remarks>
        public async Task<ReportsModel> GetAllReportFiles()
        {
            // Asks only for files of the Report type. An RPC error leaves Reports unset.
            var result = new ReportsModel();
            try
            {
                var reply = new Draredor.GetFileInfoRequest
                { AuthToken = UserAuthToken, Type = Draredor.GetFileInfoRequest.Types.Type.Report};
                result.Reports = await GetAllFiles(reply);
            }
            catch (RpcException ex)
            {
                HandleRpcException(ex, logException: true);
            }
            return result;
        }

        /// <summary>
        /// Shared by the file lookups. The page callback is optional; with none given, the records
        /// are only collected and returned.
        /// </summary>
        private async Task<IList<FileInfoModel>> GetAllFiles(Draredor.GetFileInfoRequest getFileInfoRequest, Action<IList<FileInfoModel>> pageCallback = null)
        {
            using (var pageCallbackHelper = new PageCallbackHelper<FileInfoModel>(_dispatcher, pageCallback,
                                                DISPLAY_PAGE_SIZE, DispatcherPriority.Background, true))
            {
                await Task.Run(() =>
                {
                    try
                    {
                        var reply = _serviceClient.GetFileInfo(getFileInfoRequest);
                        foreach (var fileInfo in GetAllFiles(reply))
                        {
                            pageCallbackHelper.Add(fileInfo);
                        }
                    }
                    catch (RpcException ex)
                    {
                        HandleRpcException(ex, logException: true);
                    }
                });

                return pageCallbackHelper.Done().Copy();
            }
        }

    
    }
    #endregion

    #endregion
}
