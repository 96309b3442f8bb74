// Stand-in for the local toolbox server behind 026's contract (the service that discovers and configures cameras on
// the local network), which is not part of this repository. It keeps in memory what its clients give it (the
// account, local config, sites, MDs, devices and their credentials, settings, files, report templates, analytic
// rules and PTZ presets) and answers from that. It reaches no camera and no network: discovery streams the devices
// it already knows, a snapshot is a blank image. A watched VX site (MonitorSite) is read through the SDK (the
// video-server stand-in in a run).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Transport;
using Grpc.Core;

namespace Draredor.ToolboxServer
{
    public class ToolboxServer : DrareDorService.DrareDorServiceBase
    {
        private readonly object _lock = new object();
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly List<IServerStreamWriter<Change>> _listeners = new List<IServerStreamWriter<Change>>();
        private readonly Dictionary<string, Site> _sites = new Dictionary<string, Site>();
        private readonly Dictionary<string, Md> _mds = new Dictionary<string, Md>();
        private readonly Dictionary<string, Device> _devices = new Dictionary<string, Device>();
        // The sources of the watched VX sites (MonitorSite), by id, and the SDK session each site is watched through.
        private readonly Dictionary<string, ISerDataSource> _siteSources = new Dictionary<string, ISerDataSource>();
        private readonly Dictionary<string, ISerenityClient> _siteClients = new Dictionary<string, ISerenityClient>();
        private readonly Dictionary<string, GetDeviceCredentialsResponse> _credentials = new Dictionary<string, GetDeviceCredentialsResponse>();
        // A device's own account (what the camera accepts), when the seed names one; a device without one takes the
        // first credentials it is given.
        private readonly Dictionary<string, GetDeviceCredentialsResponse> _accounts = new Dictionary<string, GetDeviceCredentialsResponse>();
        private readonly Dictionary<string, List<ConfigSetting>> _settings = new Dictionary<string, List<ConfigSetting>>();
        private readonly Dictionary<string, FileInfo> _files = new Dictionary<string, FileInfo>();
        private readonly Dictionary<string, ByteString> _fileData = new Dictionary<string, ByteString>();
        private readonly Dictionary<string, ReportTemplate> _templates = new Dictionary<string, ReportTemplate>();
        private readonly Dictionary<string, AnalyticRulesConfiguration> _analytics = new Dictionary<string, AnalyticRulesConfiguration>();
        private readonly Dictionary<string, PtzPresets> _presets = new Dictionary<string, PtzPresets>();
        private readonly List<Driver> _drivers = new List<Driver>();
        private readonly LocalConfig _localConfig = new LocalConfig();
        private string _password;

        /// <summary>The workstation account that Login accepts, and the drivers the server offers.</summary>
        public ToolboxServer(string username, string password, IEnumerable<Driver> drivers = null)
        {
            _localConfig.Username = username ?? string.Empty;
            _password = password;
            _drivers.AddRange(drivers ?? Enumerable.Empty<Driver>());
        }

        /// <summary>Binds this service to 127.0.0.1:port (0 picks a free port); started, with its bound port.</summary>
        public Server Start(int port, ServerCredentials credentials = null)
        {
            var server = new Server
            {
                Services = { DrareDorService.BindService(this) },
                Ports = { new ServerPort("127.0.0.1", port, credentials ?? ServerCredentials.Insecure) }
            };
            server.Start();
            return server;
        }

        // ---- session ----

        public override Task<LoginResponse> Login(LoginRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                if (_password == null || request.Username != _localConfig.Username || request.Password != _password)
                {
                    throw new RpcException(new Status(StatusCode.Unauthenticated, "Wrong user name or password"));
                }
                return Task.FromResult(new LoginResponse { AuthToken = NewToken() });
            }
        }

        public override Task<LogoutResponse> Logout(LogoutRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                _tokens.Remove(request.AuthToken);
            }
            return Task.FromResult(new LogoutResponse());
        }

        public override async Task ChangeStream(ChangeStreamRequest request, IServerStreamWriter<Change> responseStream, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                // The headers tell the client that the stream is open: every change after them reaches it.
                context.WriteResponseHeadersAsync(new Metadata()).Wait();
                _listeners.Add(responseStream);
            }
            try
            {
                await Task.Delay(-1, context.CancellationToken);
            }
            catch (TaskCanceledException)
            {
            }
            finally
            {
                lock (_lock) _listeners.Remove(responseStream);
            }
        }

        // ---- local config ----

        public override Task<LocalConfig> GetLocalConfig(GetLocalConfigRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                return Task.FromResult(_localConfig.Clone());
            }
        }

        public override Task<UpdateLocalConfigResponse> UpdateLocalConfig(UpdateLocalConfigRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var response = new UpdateLocalConfigResponse();
                if (request.Password != null)
                {
                    if (request.Password == _password)
                    {
                        throw new RpcException(new Status(StatusCode.AlreadyExists, "The new password is the current one"));
                    }
                    // A new password ends every session; the caller goes on with the token it gets back.
                    _password = request.Password;
                    _tokens.Clear();
                    response.AuthToken = NewToken();
                }
                if (request.Username != null) _localConfig.Username = request.Username;
                if (request.Config != null) _localConfig.Config = request.Config;
                return Task.FromResult(response);
            }
        }

        // ---- sites and MDs ----

        public override Task<AddSiteResponse> AddSite(AddSiteRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var existing = _sites.Values.FirstOrDefault(s => s.Host == request.Host && s.Port == request.Port);
                if (existing != null) return Task.FromResult(new AddSiteResponse { Id = existing.Id, Duplicate = true });
                var site = new Site
                {
                    Id = string.IsNullOrEmpty(request.SystemId) ? NewId() : request.SystemId,
                    Alias = request.Alias, Host = request.Host, Port = request.Port, Username = request.Username,
                    Password = request.Password, InvalidCertWarning = request.InvalidCertWarning,
                    Version = request.ServerVersion ?? string.Empty, Type = Site.Types.Type.Vx, State = Site.Types.State.UnknownState
                };
                _sites[site.Id] = site;
                Publish(Change.Types.Type.Add, new Change { Site = site.Clone() });
                return Task.FromResult(new AddSiteResponse { Id = site.Id, Added = true });
            }
        }

        public override Task GetSites(GetSitesRequest request, IServerStreamWriter<Site> responseStream, ServerCallContext context)
        {
            return Stream(request.AuthToken, responseStream, () => _sites.Values.Select(s => s.Clone()));
        }

        /// <summary>
        /// Watches a VX site: signed in with the site's credentials (through the SDK, the video-server stand-in in a
        /// run), the toolbox holds the site's devices and their sources under their ids there, as the site's, and the
        /// site shows online (offline when it can't be read). A device it already holds keeps its credentials and
        /// authorization, and a camera found locally at a site device's address is linked to it; a source's enabled
        /// state or name set here reaches the site.
        /// </summary>
        public override Task<MonitorSiteResponse> MonitorSite(MonitorSiteRequest request, ServerCallContext context)
        {
            Site site;
            lock (_lock)
            {
                Authorize(request.AuthToken);
                site = Find(_sites, request.Id, "site").Clone();
            }
            List<ISerDevice> siteDevices;
            try
            {
                // Watched anew: the session before ends first, so the new one is the site's live session.
                lock (_lock)
                {
                    if (_siteClients.TryGetValue(site.Id, out var watched)) watched.Dispose();
                }
                var client = new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync(site.Host, site.Username, site.Password, site.Port, false, "DrareDor toolbox").Result;
                lock (_lock)
                {
                    _siteClients[site.Id] = client;
                }
                siteDevices = client.CachedSystem.GetDevicesAsync().Result;
            }
            catch (Exception e)
            {
                // The site is watched all the same: it shows offline (unreachable, or it refused the credentials).
                Console.Error.WriteLine("Site " + site.Host + " can't be read: " + (e.InnerException ?? e).Message);
                SetSiteState(request.Id, Site.Types.State.Offline);
                return Task.FromResult(new MonitorSiteResponse());
            }
            SetSiteState(request.Id, Site.Types.State.Online);
            var mirrored = siteDevices.Select(d => new
            {
                Device = new Device
                {
                    Id = d.Id, SiteDeviceId = d.Id, SiteId = site.Id, Name = d.Name ?? string.Empty, Ip = d.Ip ?? string.Empty,
                    Type = System.Enum.TryParse(d.DeviceType.ToString(), true, out Device.Types.Type type) ? type : Device.Types.Type.Unknown,
                    State = Device.Types.State.Online, Commissioned = d.Commissioned,
                    SiteState = string.Equals(d.State, "online", StringComparison.OrdinalIgnoreCase) ? Device.Types.State.Online : Device.Types.State.Offline,
                },
                Sources = d.GetDataSourcesAsync().Result,
            }).ToList();
            lock (_lock)
            {
                foreach (var item in mirrored)
                {
                    var device = item.Device;
                    device.Source.AddRange(item.Sources.Select(s => new DataSource
                    {
                        Id = s.ID, Name = s.Name ?? string.Empty, Number = s.Number ?? 0, Ip = device.Ip, Type = DataSource.Types.Type.Video, Enabled = s.Enabled
                    }));
                    foreach (var source in item.Sources) _siteSources[source.ID] = source;
                    bool known = _devices.TryGetValue(device.Id, out var held);
                    device.Authorized = held?.Authorized ?? false;
                    device.SiteAuthorized = held?.SiteAuthorized;
                    device.Status.AddRange(held?.Status ?? (IEnumerable<Device.Types.Status>)new[] { Device.Types.Status.Unauthenticated });
                    device.Username = held?.Username ?? string.Empty;
                    if (!known) _credentials[device.Id] = new GetDeviceCredentialsResponse();
                    _devices[device.Id] = device;
                    Publish(known ? Change.Types.Type.Update : Change.Types.Type.Add, new Change { Device = device.Clone() });
                    // A camera found on the local network at the site device's address is that device: it is linked to
                    // the site, which has its credentials only once they are applied to the site.
                    foreach (var local in _devices.Values.Where(d => d.LocallyDiscovered && d.Ip == device.Ip && d.SiteId != site.Id).ToList())
                    {
                        local.SiteId = site.Id;
                        local.SiteDeviceId = device.Id;
                        local.SiteState = device.SiteState;
                        local.Commissioned = device.Commissioned;
                        local.SiteAuthorized = false;
                        Publish(Change.Types.Type.Update, new Change { Device = local.Clone() });
                    }
                }
            }
            return Task.FromResult(new MonitorSiteResponse());
        }

        private void SetSiteState(string siteId, Site.Types.State state)
        {
            lock (_lock)
            {
                if (_sites.TryGetValue(siteId, out var site) && site.State != state)
                {
                    site.State = state;
                    Publish(Change.Types.Type.Update, new Change { Site = site.Clone() });
                }
            }
        }

        public override Task<RemoveSiteResponse> RemoveSite(RemoveSiteRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var site = Find(_sites, request.Id, "site");
                _sites.Remove(request.Id);
                // The site is no longer watched: its session ends.
                if (_siteClients.TryGetValue(request.Id, out var client)) client.Dispose();
                _siteClients.Remove(request.Id);
                Publish(Change.Types.Type.Delete, new Change { Site = site });
                return Task.FromResult(new RemoveSiteResponse());
            }
        }

        public override Task<UpdateSiteResponse> UpdateSite(UpdateSiteRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var site = Find(_sites, request.Id, "site");
                if (request.Alias != null) site.Alias = request.Alias;
                if (request.Password != null) site.Password = request.Password;
                if (request.Username != null) site.Username = request.Username;
                if (request.Port != null) site.Port = request.Port.Value;
                if (request.InvalidCertWarning != null) site.InvalidCertWarning = request.InvalidCertWarning.Value;
                if (request.ServerVersion != null) site.Version = request.ServerVersion;
                Publish(Change.Types.Type.Update, new Change { Site = site.Clone() });
                return Task.FromResult(new UpdateSiteResponse());
            }
        }

        public override Task<AddMdResponse> AddMd(AddMdRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var existing = _mds.Values.FirstOrDefault(m => m.Host == request.Host && m.Port == request.Port);
                if (existing != null) return Task.FromResult(new AddMdResponse { Id = existing.Id, Duplicate = true });
                var md = new Md
                {
                    Id = NewId(), Alias = request.Alias, Host = request.Host, Port = request.Port, Username = request.Username,
                    Password = request.Password, InvalidCertWarning = request.InvalidCertWarning, UseSsl = request.UseSsl
                };
                _mds[md.Id] = md;
                return Task.FromResult(new AddMdResponse { Id = md.Id, Added = true });
            }
        }

        public override Task GetMds(GetMdsRequest request, IServerStreamWriter<Md> responseStream, ServerCallContext context)
        {
            return Stream(request.AuthToken, responseStream, () => _mds.Values.Select(m => m.Clone()));
        }

        public override Task<RemoveMdResponse> RemoveMd(RemoveMdRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                Find(_mds, request.Id, "MD");
                _mds.Remove(request.Id);
                return Task.FromResult(new RemoveMdResponse());
            }
        }

        public override Task<UpdateMdResponse> UpdateMd(UpdateMdRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var md = Find(_mds, request.Id, "MD");
                if (request.Alias != null) md.Alias = request.Alias;
                if (request.Password != null) md.Password = request.Password;
                if (request.Username != null) md.Username = request.Username;
                if (request.Port != null) md.Port = request.Port.Value;
                if (request.InvalidCertWarning != null) md.InvalidCertWarning = request.InvalidCertWarning.Value;
                if (request.UseSsl != null) md.UseSsl = request.UseSsl.Value;
                return Task.FromResult(new UpdateMdResponse());
            }
        }

        // ---- devices ----

        public override Task<AddDeviceResponse> AddDevice(AddDeviceRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                if (request.DriverType.Length > 0 && _drivers.All(d => d.Type != request.DriverType))
                {
                    throw new RpcException(new Status(StatusCode.InvalidArgument, "Unknown driver " + request.DriverType));
                }
                var device = new Device { Type = Device.Types.Type.Camera, DriverId = request.DriverType, Port = request.Port };
                return Task.FromResult(AddDevice(device, request.Host, request.Username, request.Password));
            }
        }

        public override Task<AddDeviceResponse> AddGenericDevice(AddGenericDeviceRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var device = new Device { Type = Device.Types.Type.Generic, Name = request.Name };
                // Each stream URI of a generic device is one of its video sources.
                device.Source.AddRange(request.Uri.Select((uri, i) => new DataSource
                {
                    Id = NewId(), Ip = request.Host, Name = request.Name, Number = i + 1, Type = DataSource.Types.Type.Video,
                    Enabled = true, DeviceEndpoint = uri
                }));
                return Task.FromResult(AddDevice(device, request.Host, request.Username, request.Password));
            }
        }

        private AddDeviceResponse AddDevice(Device device, string host, string username, string password)
        {
            var existing = _devices.Values.FirstOrDefault(d => d.Ip == host);
            if (existing != null) return new AddDeviceResponse { Id = existing.Id, Duplicate = true };
            device.Id = NewId();
            device.Ip = host;
            device.Username = username;
            device.LocallyDiscovered = true;
            device.DateAdded = DateTime.UtcNow.ToString("o");
            device.State = Device.Types.State.Online;
            // Nothing has checked the credentials yet: the device waits for an authentication (UpdateDevice).
            device.Authorized = false;
            device.Status.Add(Device.Types.Status.Unauthenticated);
            _devices[device.Id] = device;
            _credentials[device.Id] = new GetDeviceCredentialsResponse { Username = username, Password = password };
            Publish(Change.Types.Type.Add, new Change { Device = device.Clone() });
            return new AddDeviceResponse { Id = device.Id, Added = true };
        }

        public override Task Discover(DiscoverRequest request, IServerStreamWriter<Device> responseStream, ServerCallContext context)
        {
            // No network is searched: the devices found on the local network are those the server already holds.
            return Stream(request.AuthToken, responseStream, () => _devices.Values.Where(d => d.LocallyDiscovered).Select(d => d.Clone()));
        }

        public override Task GetDevices(GetDevicesRequest request, IServerStreamWriter<Device> responseStream, ServerCallContext context)
        {
            return Stream(request.AuthToken, responseStream, () => _devices.Values
                .Where(d => request.SiteId == null || d.SiteId == request.SiteId)
                .Where(d => request.Local == null || d.LocallyDiscovered == request.Local)
                .Select(d => d.Clone()));
        }

        public override Task GetSearchProtocols(GetSearchProtocolsRequest request, IServerStreamWriter<SearchProtocol> responseStream, ServerCallContext context)
        {
            return Stream(request.AuthToken, responseStream, () => System.Enum.GetValues(typeof(SearchProtocol.Types.Type))
                .Cast<SearchProtocol.Types.Type>().Select(t => new SearchProtocol { Type = t, Name = t.ToString() }));
        }

        public override Task<RemoveDeviceResponse> RemoveDevice(RemoveDeviceRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var device = Find(_devices, request.Id, "device");
                _devices.Remove(request.Id);
                _credentials.Remove(request.Id);
                _settings.Remove(request.Id);
                Publish(Change.Types.Type.Delete, new Change { Device = device });
                return Task.FromResult(new RemoveDeviceResponse());
            }
        }

        public override Task<UpdateDeviceResponse> UpdateDevice(UpdateDeviceRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var device = Find(_devices, request.Id, "device");
                var credentials = _credentials[device.Id];
                if (request.Password != null) Authenticate(device, request.Username ?? credentials.Username, request.Password, request.NewPassword);
                if (request.Name != null) device.Name = request.Name;
                if (request.Username != null) device.Username = credentials.Username = request.Username;
                if (request.Password != null) credentials.Password = request.Password;
                if (request.NewPassword != null) credentials.Password = request.NewPassword;
                if (request.DriverType != null) device.DriverId = request.DriverType;
                if (request.Ip != null) device.Ip = request.Ip;
                if (request.Hostname != null) device.Hostname = request.Hostname;
                if (request.Port != null) device.Port = request.Port;
                Publish(Change.Types.Type.Update, new Change { Device = device.Clone() });
                return Task.FromResult(new UpdateDeviceResponse());
            }
        }

        /// <summary>
        /// Checks credentials against the device's account: a device that needs its first user (USER_REQUIRED) takes
        /// them as that user, a recorder whose password expired (AUTH_EXPIRED) takes the new password when the current
        /// one is right (004 offers that reset for recorders only; an expired camera is authenticated with its account).
        /// Good credentials authorize it; wrong ones leave it unauthenticated and are refused (PermissionDenied).
        /// </summary>
        private void Authenticate(Device device, string username, string password, string newPassword)
        {
            bool userRequired = device.Status.Contains(Device.Types.Status.UserRequired);
            bool expired = device.Status.Contains(Device.Types.Status.AuthExpired);
            bool newPasswordRequired = expired && device.Type == Device.Types.Type.Recorder;
            if (userRequired || !_accounts.TryGetValue(device.Id, out var account))
            {
                _accounts[device.Id] = new GetDeviceCredentialsResponse { Username = username ?? string.Empty, Password = newPassword ?? password };
            }
            else if (account.Username != (username ?? string.Empty) || account.Password != password || (newPasswordRequired && newPassword == null))
            {
                device.Authorized = false;
                device.Status.Clear();
                device.Status.Add(expired ? Device.Types.Status.AuthExpired : Device.Types.Status.Unauthenticated);
                Publish(Change.Types.Type.Update, new Change { Device = device.Clone() });
                throw new RpcException(new Status(StatusCode.PermissionDenied, "The device refused the credentials"));
            }
            else if (newPassword != null)
            {
                account.Password = newPassword;
            }
            device.Authorized = true;
            device.Status.Clear();
            // A device of a VX site is authorized there only once the credentials are applied to the site.
            if (device.SiteId.Length > 0 && device.SiteAuthorized == null) device.SiteAuthorized = false;
        }

        public override Task<GetDeviceCredentialsResponse> GetDeviceCredentials(GetDeviceCredentialsRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                return Task.FromResult(Find(_credentials, request.Id, "device").Clone());
            }
        }

        public override Task<ApplyDeviceCredentialsToSiteResponse> ApplyDeviceCredentialsToSite(ApplyDeviceCredentialsToSiteRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var device = Find(_devices, request.Id, "device");
                var credentials = _credentials[device.Id];
                foreach (var other in _devices.Values.Where(d => d.SiteId == device.SiteId && d.Id != device.Id).ToList())
                {
                    other.Username = credentials.Username;
                    _credentials[other.Id] = credentials.Clone();
                    other.SiteAuthorized = device.Authorized == true;
                    Publish(Change.Types.Type.Update, new Change { Device = other.Clone() });
                }
                device.SiteAuthorized = device.Authorized == true;
                Publish(Change.Types.Type.Update, new Change { Device = device.Clone() });
                return Task.FromResult(new ApplyDeviceCredentialsToSiteResponse());
            }
        }

        public override Task<GetDeviceDriversResponse> GetDeviceDrivers(GetDeviceDriversRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                return Task.FromResult(new GetDeviceDriversResponse { Drivers = { _drivers.Select(d => d.Clone()) } });
            }
        }

        public override Task<DoesDeviceHaveDriverResponse> DoesDeviceHaveDriver(DoesDeviceHaveDriverRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var device = Find(_devices, request.DeviceId, "device");
                return Task.FromResult(new DoesDeviceHaveDriverResponse { DriverExists = _drivers.Any(d => d.Type == device.DriverId) });
            }
        }

        public override Task<GetSnapshotResponse> GetSnapshot(GetSnapshotRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                if (!_devices.Values.Any(d => d.Id == request.Id || d.Source.Any(s => s.Id == request.Id)))
                {
                    throw new RpcException(new Status(StatusCode.NotFound, "No device or source " + request.Id));
                }
            }
            int width = request.Width > 0 ? request.Width : 640;
            return Task.FromResult(new GetSnapshotResponse { Type = GetSnapshotResponse.Types.Type.Bmp, Snapshot = ByteString.CopyFrom(BlankBitmap(width, width * 9 / 16)) });
        }

        // ---- I/O points ----

        public override Task<UpdateDataSourceResponse> UpdateDataSource(UpdateDataSourceRequest request, ServerCallContext context)
        {
            UpdatePoint(request.AuthToken, d => d.Source.FirstOrDefault(s => s.Id == request.Id), s =>
            {
                if (request.Enabled != null) s.Enabled = request.Enabled;
                if (_siteSources.TryGetValue(s.Id, out var siteSource))
                {
                    if (request.Enabled != null) siteSource.Enabled = request.Enabled.Value;
                    if (request.Name != null) siteSource.Name = request.Name;
                    // Saved through the site's SDK session, so every process of the run reads it.
                    siteSource.SaveAsync().Wait();
                }
                if (request.Name != null) s.Name = request.Name;
                if (request.Number != null) s.Number = request.Number;
            });
            return Task.FromResult(new UpdateDataSourceResponse());
        }

        public override Task<UpdateAccessPointResponse> UpdateAccessPoint(UpdateAccessPointRequest request, ServerCallContext context)
        {
            UpdatePoint(request.AuthToken, d => d.AccessPoint.FirstOrDefault(a => a.Id == request.Id), a =>
            {
                if (request.Name != null) a.Name = request.Name;
                a.Type = request.Type;
            });
            return Task.FromResult(new UpdateAccessPointResponse());
        }

        public override Task<UpdateAlarmInputResponse> UpdateAlarmInput(UpdateAlarmInputRequest request, ServerCallContext context)
        {
            UpdatePoint(request.AuthToken, d => d.Alarm.FirstOrDefault(a => a.Id == request.Id), a =>
            {
                if (request.Description != null) a.Description = request.Description;
                if (request.Name != null) a.Name = request.Name;
                a.Type = request.Type;
            });
            return Task.FromResult(new UpdateAlarmInputResponse());
        }

        public override Task<UpdateRelayOutputResponse> UpdateRelayOutput(UpdateRelayOutputRequest request, ServerCallContext context)
        {
            UpdatePoint(request.AuthToken, d => d.Relay.FirstOrDefault(r => r.Id == request.Id), r =>
            {
                if (request.Description != null) r.Description = request.Description;
                if (request.Name != null) r.Name = request.Name;
                if (request.Enabled != null) r.Enabled = request.Enabled;
            });
            return Task.FromResult(new UpdateRelayOutputResponse());
        }

        public override Task<TriggerRelayOutputResponse> TriggerRelayOutput(TriggerRelayOutputRequest request, ServerCallContext context)
        {
            UpdatePoint(request.AuthToken, d => d.Relay.FirstOrDefault(r => r.Id == request.Id), r =>
            {
                if (r.Enabled == false) throw new RpcException(new Status(StatusCode.FailedPrecondition, "Relay " + r.Id + " is disabled"));
                r.State = request.State;
            });
            return Task.FromResult(new TriggerRelayOutputResponse());
        }

        private void UpdatePoint<T>(string token, Func<Device, T> find, Action<T> update) where T : class
        {
            lock (_lock)
            {
                Authorize(token);
                foreach (var device in _devices.Values)
                {
                    var point = find(device);
                    if (point == null) continue;
                    update(point);
                    Publish(Change.Types.Type.Update, new Change { Device = device.Clone() });
                    return;
                }
                throw new RpcException(new Status(StatusCode.NotFound, "No such point"));
            }
        }

        // ---- seed ----

        /// <summary>
        /// Fills the server from a seed (JSON): {"devices": [{"device": {a Device in protobuf JSON}, "username": ...,
        /// "password": ..., "settings": [ConfigSetting, ...]}]}. A device is held as found on the local network; with
        /// "username"/"password" it has that account (else it takes the first credentials given), and it waits for an
        /// authentication unless its "status" says it needs its first user (USER_REQUIRED) or a new password (AUTH_EXPIRED).
        /// </summary>
        public void Seed(string json)
        {
            var seed = JsonParser.Default.Parse<Struct>(json);
            if (!seed.Fields.TryGetValue("devices", out var devices)) return;
            lock (_lock)
            {
                foreach (var entry in devices.ListValue.Values.Select(v => v.StructValue))
                {
                    string Text(string key) => entry.Fields.TryGetValue(key, out var value) ? value.StringValue : null;
                    var device = entry.Fields.TryGetValue("device", out var d) ? JsonParser.Default.Parse<Device>(JsonFormatter.Default.Format(d)) : new Device();
                    if (device.Id.Length == 0) device.Id = NewId();
                    if (device.State == Device.Types.State.UnknownState) device.State = Device.Types.State.Online;
                    device.LocallyDiscovered = true;
                    device.Authorized = false;
                    if (device.Status.Count == 0) device.Status.Add(Device.Types.Status.Unauthenticated);
                    device.Username = Text("username") ?? string.Empty;
                    _devices[device.Id] = device;
                    _credentials[device.Id] = new GetDeviceCredentialsResponse { Username = device.Username };
                    if (Text("password") != null) _accounts[device.Id] = new GetDeviceCredentialsResponse { Username = device.Username, Password = Text("password") };
                    if (entry.Fields.TryGetValue("settings", out var settings))
                    {
                        AddSettings(device.Id, settings.ListValue.Values.Select(v => JsonParser.Default.Parse<ConfigSetting>(JsonFormatter.Default.Format(v))));
                    }
                }
            }
        }

        // ---- device settings ----

        /// <summary>Gives a host (device) the settings it reports; GetConfig answers them, SetConfig changes them.</summary>
        public void AddSettings(string hostId, IEnumerable<ConfigSetting> settings)
        {
            lock (_lock)
            {
                if (!_settings.TryGetValue(hostId, out var list)) _settings[hostId] = list = new List<ConfigSetting>();
                list.AddRange(settings.Select(s => { var c = s.Clone(); c.HostId = hostId; return c; }));
            }
        }

        public override Task GetConfig(GetConfigRequest request, IServerStreamWriter<ConfigSetting> responseStream, ServerCallContext context)
        {
            return Stream(request.AuthToken, responseStream, () =>
                _settings.TryGetValue(request.HostId, out var list) ? list.Select(s => s.Clone()) : Enumerable.Empty<ConfigSetting>());
        }

        public override async Task SetConfig(IAsyncStreamReader<SetConfigRequest> requestStream, IServerStreamWriter<SetConfigResponse> responseStream, ServerCallContext context)
        {
            while (await requestStream.MoveNext())
            {
                SetConfigResponse response;
                lock (_lock)
                {
                    Authorize(requestStream.Current.AuthToken);
                    response = ApplySetting(requestStream.Current);
                }
                await responseStream.WriteAsync(response);
            }
        }

        private SetConfigResponse ApplySetting(SetConfigRequest request)
        {
            var response = new SetConfigResponse { HostId = request.HostId };
            SetConfigError Error(SetConfigError.Types.Status status, string text) => new SetConfigError { Status = status, Description = text };
            var setting = _settings.TryGetValue(request.HostId, out var list) ? Flatten(list).FirstOrDefault(s => s.Id == request.Id) : null;
            var schema = setting?.Schema ?? new ConfigSchema();
            if (setting == null)
            {
                response.Error = Error(SetConfigError.Types.Status.InvalidArgument, "No setting " + request.Id + " on " + request.HostId);
            }
            else if (schema.AccessType == ConfigSchema.Types.AccessType.ReadOnly)
            {
                response.Error = Error(SetConfigError.Types.Status.PermissionDenied, setting.Name + " is read-only");
            }
            else if (request.NewValueCase == SetConfigRequest.NewValueOneofCase.NewValueInt32
                     && (schema.MinValue != 0 || schema.MaxValue != 0)
                     && (request.NewValueInt32 < schema.MinValue || request.NewValueInt32 > schema.MaxValue))
            {
                response.Error = Error(SetConfigError.Types.Status.InvalidArgument, $"{setting.Name} must be within {schema.MinValue}..{schema.MaxValue}");
            }
            else if (request.NewValueCase == SetConfigRequest.NewValueOneofCase.NewValueString && schema.AvailableValue.Count > 0
                     && !schema.AvailableValue.Contains(request.NewValueString))
            {
                response.Error = Error(SetConfigError.Types.Status.InvalidArgument, request.NewValueString + " is not a value of " + setting.Name);
            }
            else if (schema.Type == ConfigSchema.Types.Type.FileId && !_files.ContainsKey(request.NewValueString))
            {
                response.Error = Error(SetConfigError.Types.Status.InvalidArgument, "No file " + request.NewValueString);
            }
            else
            {
                switch (request.NewValueCase)
                {
                    case SetConfigRequest.NewValueOneofCase.NewValueBool: setting.ValueBool = request.NewValueBool; break;
                    case SetConfigRequest.NewValueOneofCase.NewValueInt32: setting.ValueInt32 = request.NewValueInt32; break;
                    case SetConfigRequest.NewValueOneofCase.NewValueString: setting.ValueString = request.NewValueString; break;
                }
                if (schema.Type == ConfigSchema.Types.Type.FileId) response.FileId = request.NewValueString;
                Publish(Change.Types.Type.Update, new Change { Config = setting.Clone() });
            }
            return response;
        }

        private static IEnumerable<ConfigSetting> Flatten(IEnumerable<ConfigSetting> settings)
        {
            return settings.SelectMany(s => new[] { s }.Concat(Flatten(s.ChildSetting)));
        }

        // ---- reports ----

        public override Task GetReportSchemas(GetReportSchemasRequest request, IServerStreamWriter<ReportSchema> responseStream, ServerCallContext context)
        {
            return Stream(request.AuthToken, responseStream, () => System.Enum.GetValues(typeof(ReportSchema.Types.Type)).Cast<ReportSchema.Types.Type>()
                .Select(t => new ReportSchema { Type = t, Title = t.ToString(), Local = true, Format = { ReportSchema.Types.ReportFormatType.Csv }, Field = { SchemaFields(t) } }));
        }

        // The fields each report offers (all selected): the toolbox serves the field kinds its clients map.
        private static readonly Dictionary<ReportSchema.Types.Type, ReportField.Types.Type[]> SchemaFieldTypes = new Dictionary<ReportSchema.Types.Type, ReportField.Types.Type[]>
        {
            [ReportSchema.Types.Type.Camera] = new[] { ReportField.Types.Type.SystemName, ReportField.Types.Type.DeviceId, ReportField.Types.Type.DeviceVendor },
            [ReportSchema.Types.Type.Event] = new[] { ReportField.Types.Type.SystemName, ReportField.Types.Type.SystemId },
            [ReportSchema.Types.Type.RecordingGap] = new[] { ReportField.Types.Type.GapStart, ReportField.Types.Type.GapEnd, ReportField.Types.Type.GapReason },
            [ReportSchema.Types.Type.Role] = new[] { ReportField.Types.Type.RoleId, ReportField.Types.Type.RoleName },
            [ReportSchema.Types.Type.Storage] = new[] { ReportField.Types.Type.SystemName, ReportField.Types.Type.SystemId },
            [ReportSchema.Types.Type.System] = new[] { ReportField.Types.Type.SystemName, ReportField.Types.Type.SystemId },
            [ReportSchema.Types.Type.User] = new[] { ReportField.Types.Type.UserId, ReportField.Types.Type.UserName, ReportField.Types.Type.UserFirstName,
                ReportField.Types.Type.UserLastName, ReportField.Types.Type.UserPhoneNumber, ReportField.Types.Type.UserNote },
            [ReportSchema.Types.Type.UserAction] = new[] { ReportField.Types.Type.UserName },
            [ReportSchema.Types.Type.CameraRoleAccess] = new[] { ReportField.Types.Type.RoleName },
            [ReportSchema.Types.Type.Device] = new[] { ReportField.Types.Type.DeviceId, ReportField.Types.Type.DeviceType, ReportField.Types.Type.DeviceVendor },
            [ReportSchema.Types.Type.SystemStatus] = new[] { ReportField.Types.Type.SystemName, ReportField.Types.Type.SystemId },
            [ReportSchema.Types.Type.CountingLines] = new[] { ReportField.Types.Type.LineCounterInCount, ReportField.Types.Type.LineCounterOutCount },
        };

        private static IEnumerable<ReportField> SchemaFields(ReportSchema.Types.Type schemaType)
        {
            return (SchemaFieldTypes.TryGetValue(schemaType, out var types) ? types : new ReportField.Types.Type[0])
                .Select(f => new ReportField { Type = f, Name = f.ToString(), Selected = true });
        }

        public override Task<GenerateReportResponse> GenerateReport(GenerateReportRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var schema = request.ReportSchema ?? new ReportSchema();
                var fields = Flatten(schema.Field).Where(f => f.Selected && f.Type != ReportField.Types.Type.FieldGroup).ToList();
                var csv = new StringBuilder().AppendLine(string.Join(",", fields.Select(f => Csv(f.Name.Length > 0 ? f.Name : f.Type.ToString()))));
                // Only the device report has rows here: the server holds devices, not events, users or recordings.
                if (schema.Type == ReportSchema.Types.Type.Device)
                {
                    foreach (var device in _devices.Values)
                    {
                        csv.AppendLine(string.Join(",", fields.Select(f => Csv(DeviceField(device, f.Type)))));
                    }
                }
                var title = schema.Title.Length > 0 ? schema.Title : schema.Type.ToString();
                var file = new FileInfo
                {
                    Id = NewId(), Type = FileInfo.Types.Type.Report, Filename = title + ".csv", Title = title,
                    CreationTime = DateTime.UtcNow.ToString("o"), Status = FileInfo.Types.Status.Ready
                };
                AddFile(file, ByteString.CopyFromUtf8(csv.ToString()));
                return Task.FromResult(new GenerateReportResponse { Id = file.Id });
            }
        }

        private static IEnumerable<ReportField> Flatten(IEnumerable<ReportField> fields)
        {
            return fields.SelectMany(f => new[] { f }.Concat(Flatten(f.ChildFields)));
        }

        private static string DeviceField(Device device, ReportField.Types.Type field)
        {
            switch (field)
            {
                case ReportField.Types.Type.DeviceId: return device.Id;
                case ReportField.Types.Type.DeviceIp: return device.Ip;
                case ReportField.Types.Type.DeviceModel: return device.Model;
                case ReportField.Types.Type.DeviceName: return device.Name;
                case ReportField.Types.Type.DeviceSerial: return device.Serial;
                case ReportField.Types.Type.DeviceState: return device.State.ToString();
                case ReportField.Types.Type.DeviceVendor: return device.Vendor;
                case ReportField.Types.Type.DeviceVersion: return device.Version;
                case ReportField.Types.Type.DeviceCommissioned: return device.Commissioned?.ToString() ?? string.Empty;
                case ReportField.Types.Type.DevicePort: return device.Port?.ToString() ?? string.Empty;
                case ReportField.Types.Type.DeviceType: return device.Type.ToString();
                case ReportField.Types.Type.DeviceHostname: return device.Hostname ?? string.Empty;
                default: return string.Empty;
            }
        }

        private static string Csv(string value)
        {
            return value.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        public override Task<AddReportTemplateResponse> AddReportTemplate(AddReportTemplateRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var template = new ReportTemplate { Id = NewId(), ReportSchema = request.ReportSchema, Schedule = request.Schedule };
                _templates[template.Id] = template;
                return Task.FromResult(new AddReportTemplateResponse { Id = template.Id });
            }
        }

        public override Task GetReportTemplates(GetReportTemplatesRequest request, IServerStreamWriter<ReportTemplate> responseStream, ServerCallContext context)
        {
            return Stream(request.AuthToken, responseStream, () => _templates.Values.Select(t => t.Clone()));
        }

        public override Task<RemoveReportTemplateResponse> RemoveReportTemplate(RemoveReportTemplateRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                Find(_templates, request.Id, "report template");
                _templates.Remove(request.Id);
                return Task.FromResult(new RemoveReportTemplateResponse());
            }
        }

        public override Task<UpdateReportTemplateResponse> UpdateReportTemplate(UpdateReportTemplateRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var template = Find(_templates, request.Id, "report template");
                if (request.ReportSchema != null) template.ReportSchema = request.ReportSchema;
                // An unscheduled template is sent with no schedule: it is stored as sent, as AddReportTemplate stores it.
                template.Schedule = request.Schedule;
                return Task.FromResult(new UpdateReportTemplateResponse());
            }
        }

        // ---- files ----

        public override async Task<AddFileResponse> AddFile(IAsyncStreamReader<AddFileRequest> requestStream, ServerCallContext context)
        {
            var data = new List<byte>();
            var file = new FileInfo();
            while (await requestStream.MoveNext())
            {
                var chunk = requestStream.Current;
                lock (_lock) Authorize(chunk.AuthToken);
                data.AddRange(chunk.Data);
                if (chunk.Filename.Length > 0) file.Filename = chunk.Filename;
                if (chunk.Title.Length > 0) file.Title = chunk.Title;
                file.Type = (FileInfo.Types.Type)chunk.Type;
            }
            var bytes = data.ToArray();
            // A file's id is the Base64 SHA-256 of its content, the key the client looks a file up by before it uploads.
            using (var sha = SHA256.Create()) file.Id = Convert.ToBase64String(sha.ComputeHash(bytes));
            file.CreationTime = DateTime.UtcNow.ToString("o");
            lock (_lock)
            {
                if (!_files.ContainsKey(file.Id)) AddFile(file, ByteString.CopyFrom(bytes));
            }
            return new AddFileResponse { Id = file.Id };
        }

        private void AddFile(FileInfo file, ByteString data)
        {
            _files[file.Id] = file;
            _fileData[file.Id] = data;
            Publish(Change.Types.Type.Add, new Change { FileInfo = file.Clone() });
        }

        public override async Task GetFile(GetFileRequest request, IServerStreamWriter<GetFileResponse> responseStream, ServerCallContext context)
        {
            ByteString data;
            lock (_lock)
            {
                Authorize(request.AuthToken);
                data = Find(_fileData, request.Id, "file");
            }
            const int chunk = 1 << 20;
            for (int offset = 0; offset < data.Length; offset += chunk)
            {
                var part = new byte[Math.Min(chunk, data.Length - offset)];
                Array.Copy(data.ToByteArray(), offset, part, 0, part.Length);
                await responseStream.WriteAsync(new GetFileResponse { Data = ByteString.CopyFrom(part) });
            }
        }

        public override Task GetFileInfo(GetFileInfoRequest request, IServerStreamWriter<FileInfo> responseStream, ServerCallContext context)
        {
            // With an id, that file only; without, every file of the type asked for.
            return Stream(request.AuthToken, responseStream, () => _files.Values
                .Where(f => request.Id.Length > 0 ? f.Id == request.Id : f.Type == (FileInfo.Types.Type)request.Type)
                .Select(f => f.Clone()));
        }

        public override Task<RemoveFileResponse> RemoveFile(RemoveFileRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var file = Find(_files, request.Id, "file");
                _files.Remove(request.Id);
                _fileData.Remove(request.Id);
                Publish(Change.Types.Type.Delete, new Change { FileInfo = file });
                return Task.FromResult(new RemoveFileResponse());
            }
        }

        // ---- analytics and PTZ ----

        public override Task<GetAnalyticRulesResponse> GetAnalyticRules(GetAnalyticRulesRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                Find(_devices, request.DeviceId, "device");
                _analytics.TryGetValue(request.DeviceId, out var config);
                return Task.FromResult(new GetAnalyticRulesResponse
                {
                    Status = GenericResponseStatus.Ok,
                    Config = config?.Clone() ?? new AnalyticRulesConfiguration(),
                    SupportedZoneTypes = { System.Enum.GetValues(typeof(AnalyticType)).Cast<AnalyticType>() },
                    AnalyticCapabilities = { AnalyticCapability.ObjectLineCounterEvents }
                });
            }
        }

        public override Task<AnalyticRulesConfigResponse> SaveAnalyticRules(AnalyticRulesConfigRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                Find(_devices, request.DeviceId, "device");
                _analytics[request.DeviceId] = request.Config ?? new AnalyticRulesConfiguration();
                return Task.FromResult(new AnalyticRulesConfigResponse { Status = GenericResponseStatus.Ok });
            }
        }

        public override Task<GetPtzPresetsResponse> GetPtzPresets(GetPtzPresetsRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                return Task.FromResult(new GetPtzPresetsResponse { Status = GenericResponseStatus.Ok, Presets = Presets(request.DeviceId).Clone() });
            }
        }

        public override Task<CreatePtzPresetResponse> CreatePtzPreset(CreatePtzPresetRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                var presets = Presets(request.DeviceId);
                int number = presets.PtzPresets_.Count + 1;
                presets.PtzPresets_.Add(new PtzPreset { Token = number.ToString(), Name = "Preset " + number });
                return Task.FromResult(new CreatePtzPresetResponse { Status = GenericResponseStatus.Ok });
            }
        }

        public override Task<TriggerPtzPresetResponse> TriggerPtzPreset(TriggerPtzPresetRequest request, ServerCallContext context)
        {
            lock (_lock)
            {
                Authorize(request.AuthToken);
                bool known = Presets(request.DeviceId).PtzPresets_.Any(p => p.Token == request.PresetToken);
                return Task.FromResult(new TriggerPtzPresetResponse { Status = known ? GenericResponseStatus.Ok : GenericResponseStatus.Error });
            }
        }

        private PtzPresets Presets(string deviceId)
        {
            Find(_devices, deviceId, "device");
            if (!_presets.TryGetValue(deviceId, out var presets)) _presets[deviceId] = presets = new PtzPresets();
            return presets;
        }

        // ---- helpers ----

        private void Authorize(string token)
        {
            if (!_tokens.Contains(token ?? string.Empty)) throw new RpcException(new Status(StatusCode.Unauthenticated, "Not logged in"));
        }

        private string NewToken()
        {
            var token = NewId();
            _tokens.Add(token);
            return token;
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static T Find<T>(Dictionary<string, T> items, string id, string what)
        {
            if (!items.TryGetValue(id ?? string.Empty, out var item)) throw new RpcException(new Status(StatusCode.NotFound, "No " + what + " " + id));
            return item;
        }

        private async Task Stream<T>(string token, IServerStreamWriter<T> responseStream, Func<IEnumerable<T>> items)
        {
            List<T> list;
            lock (_lock)
            {
                Authorize(token);
                list = items().ToList();
            }
            foreach (var item in list) await responseStream.WriteAsync(item);
        }

        private void Publish(Change.Types.Type type, Change change)
        {
            change.Type = type;
            change.MsgId = NewId();
            foreach (var listener in _listeners.ToList())
            {
                // One write at a time per stream: the call that publishes waits for it. A listener gone away is dropped.
                try
                {
                    listener.WriteAsync(change).Wait();
                }
                catch (AggregateException)
                {
                    _listeners.Remove(listener);
                }
            }
        }

        private static byte[] BlankBitmap(int width, int height)
        {
            int stride = (width * 3 + 3) & ~3;
            var bmp = new byte[54 + stride * height];
            void Put(int at, int value) => BitConverter.GetBytes(value).CopyTo(bmp, at);
            bmp[0] = (byte)'B';
            bmp[1] = (byte)'M';
            Put(2, bmp.Length);
            Put(10, 54);
            Put(14, 40);
            Put(18, width);
            Put(22, height);
            BitConverter.GetBytes((short)1).CopyTo(bmp, 26);
            BitConverter.GetBytes((short)24).CopyTo(bmp, 28);
            Put(34, stride * height);
            return bmp;
        }
    }
}
