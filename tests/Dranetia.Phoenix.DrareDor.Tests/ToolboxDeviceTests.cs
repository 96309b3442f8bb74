using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared.Util;
using NSubstitute;
using Unity;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The devices tab's local-network operations (discovery, credentials, generic device, data sources) through
    // the site client the tab holds (CustomSerenityClientService, signed in to no VX site, so it hands the calls to
    // the toolbox client) against the toolbox stand-in. A watched VX site signs the toolbox in to the SDK stand-in, so
    // the class runs with the others that hold its sessions.
    [Collection("Stand-in sessions")]
    public partial class GrpcClientServiceTests
    {
        private readonly ISiteListManager _sites = Substitute.For<ISiteListManager>();
        // The window manager's WPF signatures load against the test's PresentationCore/Framework stand-ins.
        private readonly IGlobalWindowManager _windowManager = Substitute.For<IGlobalWindowManager>();
        private Lazy<IGlobalWindowManager> _windows => new Lazy<IGlobalWindowManager>(() => _windowManager);

        private CustomSerenityClientService SiteClient(IGrpcClientService grpc)
        {
            var security = Substitute.For<ISecurityManager>();
            security.SerSystem.Returns((Dranetia.Serenity.Interfaces.ISerSystem)null);
            return new CustomSerenityClientService(null, grpc, _sites, null, security, null, null, null, null, null);
        }

        private string AddCamera(string host) =>
            new Draredor.DrareDorService.DrareDorServiceClient(new Grpc.Core.Channel("127.0.0.1", _server.Ports.Single().BoundPort,
                new Grpc.Core.SslCredentials(System.IO.File.ReadAllText("ca.crt"))))
                .AddDevice(new Draredor.AddDeviceRequest { AuthToken = _login.AuthToken, Host = host, Username = "cam", Password = "pw" }).Id;

        [Fact]
        public async Task TheDevicesTabsQuickDiscoveryCountsTheDevicesTheToolboxFinds()
        {
            _login.AuthToken = await _client.Login("admin", "secret");
            AddCamera("10.1.1.1");
            AddCamera("10.1.1.2");
            var remote = Substitute.For<IRemoteDiscoveryService>();
            remote.ConnectingTask.Returns(Task.CompletedTask);
            var list = new DeviceListManager(_windows, _sites, new Lazy<IRemoteDiscoveryService>(() => remote));

            var request = await list.CreateDeviceDiscoveryRequest(SiteClient(_client), false, null);
            await request.Execute();

            Assert.Equal(2, request.DevicesFoundCount);
            // Neither camera is authorized yet.
            Assert.Equal(string.Format(PhoenixStrings.DevicesDiscoveredStatus, 2, 2), request.DeviceDiscoveryStatus);
            Assert.False(request.IsDiscoveringDevices);
            // The discovery ends with its summary shown.
            _windowManager.Received(1).ShowDiscoverSummaryWindow(request.DiscoverySummary);
        }

        // A discovery the user cancels before its first device is read ends quietly, with nothing found.
        [Fact]
        public async Task ADiscoveryCancelledBeforeItsFirstReadEndsQuietly()
        {
            _login.AuthToken = await _client.Login("admin", "secret");
            AddCamera("10.1.1.1");
            var cts = new CancellationTokenSource();
            cts.Cancel();

            Assert.Empty(await _client.DiscoverDevices(true, true, null, cts));
        }

        [Fact]
        public async Task AWatchedVxSiteIsMirroredItsLocalCameraLinkedAndASourceEnabledThroughTheToolboxIsEnabledThere()
        {
            // The site is the system of a run of its own (on a free port of this machine), whose state 004's process reads.
            var host = "127.0.0.31";
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var seed = System.IO.Path.Combine(_folder, "site.json");
            System.IO.File.WriteAllText(seed, @"{ ""systems"": [ { ""name"": ""Harbour"", ""address"": """ + host + @""", ""port"": " + port + @",
              ""roles"": [ { ""name"": ""administrator"", ""privileges"": [ ""FULLRIGHTS"" ] } ],
              ""users"": [ { ""name"": ""admin"", ""password"": ""admin-pw"", ""roles"": [ ""administrator"" ] } ],
              ""devices"": [ { ""name"": ""Gate camera"", ""ip"": ""127.0.0.1"", ""type"": ""Camera"", ""dataSources"": [ { ""name"": ""Gate camera"", ""number"": 1 } ] } ] } ] }");
            var store = RunProcess.InRun(seed, () => Dranetia.Serenity.Server.SerenityStore.ForHost(host));
            var camera = (await (await new Dranetia.Serenity.Transport.SerClientFactory(null, new Dranetia.Serenity.Transport.SerenitySerializer())
                .CreateClientAsync(host, "admin", "admin-pw", 443, false, "DrareDor")).CachedSystem.GetDevicesAsync()).Single();
            _login.AuthToken = await _client.Login("admin", "secret");
            // The same camera, found and authenticated on the local network.
            var local = AddCamera("127.0.0.1");
            await SiteClient(_client).UpdateDeviceCredentials(new[] { new DeviceCredentialsModel { DeviceID = local, Username = "cam" } }, "pw");
            var site = new DrareDorSiteModel { Id = store.Id, SystemId = store.Id, Name = "Harbour", Address = host, Port = 443, Username = "admin", Password = "admin-pw" };
            await _client.AddSites(site);

            // As the main window does once it signs in to the site with device permission.
            await _client.MonitorSite(site);
            var devices = new List<DrareDorDeviceModel>();
            await _client.GetAllDevices(store.Id, null, CancellationToken.None, devices.AddRange);
            _uiQueue.ForEach(run => run());
            var mirrored = Assert.Single(devices);
            Assert.Equal((camera.Id, store.Id, false), (mirrored.DeviceID, mirrored.SiteId, mirrored.LocallyDiscovered));
            // The local camera is linked to the site, which lacks its credentials until they are applied to it.
            var linked = (await _client.RefreshDevices(new[] { local }, CancellationToken.None)).Single();
            Assert.Equal((store.Id, true, false), (linked.SiteId, linked.Authorized, linked.SiteAuthorized));
            Assert.True(SiteClient(_client).ApplyDeviceCredentialsToSite(local));
            Assert.True((await _client.RefreshDevices(new[] { local }, CancellationToken.None)).Single().SiteAuthorized);

            // The enable data sources window saves through the toolbox, which the site follows.
            var edited = Assert.Single(mirrored.DataSources).Copy();
            Assert.False(edited.Enabled);
            edited.Enabled = true;
            var grpc = new GrpcClientService(new Lazy<IUserLoginService>(() => _login), null, new AppEnvironment(System.IO.Path.Combine(_folder, "app3.json")), Substitute.For<IDeviceListManager>(), null);
            grpc.Start("127.0.0.1:" + _server.Ports.Single().BoundPort);
            Assert.Empty(await grpc.UpdateDataSourcesStatus(new[] { edited }));
            // 004's own process, signed in to the site through the SDK, reads the source enabled.
            var process = (RunProcess)AppDomain.CreateDomain("004", null, AppDomain.CurrentDomain.SetupInformation).CreateInstanceAndUnwrap(typeof(RunProcess).Assembly.FullName, typeof(RunProcess).FullName);
            Assert.True(RunProcess.InRun(seed, () => process.SourceEnabled(host, edited.DataSourceID)));
        }

        /// <summary>Another process of a run (an application domain: its statics are its own, as a process's are).</summary>
        private sealed class RunProcess : MarshalByRefObject
        {
            static RunProcess() => TestSupport.PresentationCoreSignatures.Resolve();

            /// <summary>Runs the call with the run's seed named, as a process of that run starts.</summary>
            public static T InRun<T>(string seed, Func<T> call)
            {
                var before = Environment.GetEnvironmentVariable(Dranetia.Serenity.Server.SerenityStore.SeedVariable);
                Environment.SetEnvironmentVariable(Dranetia.Serenity.Server.SerenityStore.SeedVariable, seed);
                try
                {
                    return call();
                }
                finally
                {
                    Environment.SetEnvironmentVariable(Dranetia.Serenity.Server.SerenityStore.SeedVariable, before);
                }
            }

            public bool SourceEnabled(string host, string sourceId)
            {
                var client = new Dranetia.Serenity.Transport.SerClientFactory(null, new Dranetia.Serenity.Transport.SerenitySerializer())
                    .CreateClientAsync(host, "admin", "admin-pw", 443, false, "DrareDor").Result;
                return client.CachedSystem.GetDevicesAsync().Result.SelectMany(d => d.GetDataSourcesAsync().Result).Single(s => s.ID == sourceId).Enabled;
            }
        }

        [Fact]
        public async Task SeededCamerasAreAuthorizedOnlyByTheirOwnAccountOrMadeToTakeTheirFirstUserOrNewPassword()
        {
            _toolbox.Seed(System.IO.File.ReadAllText(System.IO.Path.Combine(_oldFolder, "seed.example.json")));
            _login.AuthToken = await _client.Login("admin", "secret");
            var devices = new List<DrareDorDeviceModel>();
            await _client.GetAllDevices(null, null, CancellationToken.None, devices.AddRange);
            _uiQueue.ForEach(run => run());
            DrareDorDeviceModel Device(string name) => devices.Single(d => d.Name == name);
            Assert.True(Device("Yard camera").IsCreateUserRequired);
            Assert.True(Device("Dock camera").IsAuthExpired);
            Assert.Equal(30, _client.GetConfig(Device("Gate camera").DeviceID).Single().Values[Device("Gate camera").DeviceID].Value);
            var site = SiteClient(_client);
            AuthenticateDeviceResponseType Authenticate(string name, string user, string password, string newPassword = null) =>
                site.UpdateDeviceCredentials(new[] { new DeviceCredentialsModel { DeviceID = Device(name).DeviceID, Username = user } }, password, newPassword).Result.Single().Response;

            Assert.Equal(AuthenticateDeviceResponseType.UNAUTHORIZED, Authenticate("Gate camera", "root", "wrong"));
            Assert.Equal(AuthenticateDeviceResponseType.AUTHORIZED, Authenticate("Gate camera", "root", "gate-pw"));
            Assert.Equal(AuthenticateDeviceResponseType.AUTHORIZED, Authenticate("Yard camera", "admin", "yard-pw"));
            Assert.Equal(AuthenticateDeviceResponseType.UNAUTHORIZED, Authenticate("Dock recorder", "admin", "admin"));
            // The devices tab's settings panel shows the section its selection needs and resets the dock
            // recorder's expired password. Its button sends the default admin account (admin, current password admin)
            // and the new password typed twice; only the expired device is sent. (Each selection holds two devices: one
            // camera alone starts the snapshot timer, which here, without a WPF dispatcher, would run on the test's thread.)
            InStartUpContainer(container =>
            {
                // The signed-in toolbox client (the container's login service would start its own at the settings' address).
                container.RegisterInstance<IGrpcClientService>(_client);
                container.RegisterInstance<IUserLoginService>(_login);
                var settings = container.Resolve<ITabViewModelFactory>().NewDeviceSettingsViewModel(ViewContexts.LOCAL_NETWORK);
                string Section(string name)
                {
                    settings.SelectedItems = new List<ICanConfig> { Device(name), Device("Gate camera") };
                    return string.Join(",", new[] { settings.IsAuthenticationSectionVisible ? "authentication" : null,
                        settings.IsResetExpiredPasswordSectionVisible ? "reset" : null, settings.IsCreateUserRequiredSectionVisible ? "create user" : null }.Where(n => n != null));
                }
                Assert.Equal("authentication", Section("Dock camera"));
                Assert.Equal("create user", Section("Yard camera"));
                Assert.Equal("reset", Section("Dock recorder"));
                settings.ResetExpiredPasswordCommand.ExecuteAsync(new object[] { new SimpleMaskedText("dock-pw-new"), new SimpleMaskedText("dock-pw-new") }).Wait();
                Assert.Equal(PhoenixStrings.SuccessMessage, settings.DeviceAuthenticationResult);
                // The toolbox's device, read again and merged into the held one as the devices list merges a change: authorized.
                Device("Dock recorder").UpdateDeviceDetailsFrom(_client.RefreshDevices(new[] { Device("Dock recorder").DeviceID }, CancellationToken.None).Result.Single());
                Assert.Equal(DeviceAuthenticationStatus.Authorized, Device("Dock recorder").AuthenticationStatus);
            });
            // The new password is the account's now; the first user made on the yard camera is its account.
            Assert.Equal(AuthenticateDeviceResponseType.AUTHORIZED, Authenticate("Dock recorder", "admin", "dock-pw-new"));
            Assert.Equal(AuthenticateDeviceResponseType.UNAUTHORIZED, Authenticate("Yard camera", "admin", "other"));
            // The expired camera's section authenticates it with its own account.
            Assert.Equal(AuthenticateDeviceResponseType.AUTHORIZED, Authenticate("Dock camera", "admin", "admin"));
            var refreshed = await _client.RefreshDevices(new[] { Device("Gate camera").DeviceID, Device("Dock recorder").DeviceID, Device("Dock camera").DeviceID }, CancellationToken.None);
            Assert.All(refreshed, d => Assert.True(d.Authorized));
        }

        [Fact]
        public async Task NewDeviceCredentialsAreKeptAndAppliedToTheOtherDevicesOfTheSite()
        {
            _login.AuthToken = await _client.Login("admin", "secret");
            var first = AddCamera("10.1.1.1");
            var second = AddCamera("10.1.1.2");
            var site = SiteClient(_client);

            var result = Assert.Single(await site.UpdateDeviceCredentials(new[] { new DeviceCredentialsModel { DeviceID = first, Username = "root" } }, "new-pw"));
            Assert.Equal(AuthenticateDeviceResponseType.AUTHORIZED, result.Response);
            Assert.True(site.ApplyDeviceCredentialsToSite(first));

            var copied = site.GetDeviceCredentials(second);
            Assert.Equal(("root", "new-pw"), (copied.Username, copied.Password));
            // A device the toolbox doesn't hold: the call fails and nothing is read.
            Assert.False(site.ApplyDeviceCredentialsToSite("gone"));
            Assert.Null(site.GetDeviceCredentials("gone"));
        }

        [Fact]
        public async Task AGenericDeviceIsAddedWithItsPasswordAndASecondAddIsADuplicate()
        {
            _login.AuthToken = await _client.Login("admin", "secret");
            var form = new CreateGenericDeviceWindowViewModel { Name = "Gate RTSP", Username = "viewer", Password = new NetworkCredential("", "rtsp-pw").SecurePassword };
            form.Uris[0].Uri = "rtsp://10.2.2.2:554/stream1";
            form.FinishCommand.Execute(null);

            // What AddGenericDevicesRequest hands the site client once the dialog closes with OK.
            Assert.Equal(AddDeviceResponseType.ADDED, Assert.Single(await SiteClient(_client).AddGenericDevices(form.Result.Devices)));
            Assert.Equal(AddDeviceResponseType.DUPLICATE, Assert.Single(await SiteClient(_client).AddGenericDevices(form.Result.Devices)));
            var devices = new List<DrareDorDeviceModel>();
            await _client.GetAllDevices(null, null, CancellationToken.None, devices.AddRange);
            _uiQueue.ForEach(run => run());
            var device = Assert.Single(devices);
            Assert.Equal(("Gate RTSP", "rtsp://10.2.2.2:554/stream1"), (device.Name, Assert.Single(device.DataSources).DeviceEndpoint.ToString()));
            var credentials = _client.GetDeviceCredentials(device.DeviceID);
            Assert.Equal(("viewer", "rtsp-pw"), (credentials.Username, credentials.Password));
        }

        [Fact]
        public async Task DisablingADataSourceReachesTheToolboxAndTheDevicesTabsList()
        {
            _login.AuthToken = await _client.Login("admin", "secret");
            var list = Substitute.For<IDeviceListManager>();
            var grpc = new GrpcClientService(new Lazy<IUserLoginService>(() => _login), null, new AppEnvironment(System.IO.Path.Combine(_folder, "app2.json")), list, null);
            grpc.Start("127.0.0.1:" + _server.Ports.Single().BoundPort);
            await SiteClient(grpc).AddGenericDevices(new[] { new GenericDevice { Name = "Dock", Uris = { new Uri("rtsp://10.3.3.3/a") } } });
            var devices = new List<DrareDorDeviceModel>();
            await _client.GetAllDevices(null, null, CancellationToken.None, devices.AddRange);
            _uiQueue.ForEach(run => run());
            var source = devices.Single().DataSources.Single();
            Assert.True(source.Enabled);

            // The enable data sources window saves its edited copies.
            var edited = source.Copy();
            edited.Enabled = false;
            var gone = source.Copy();
            gone.DataSourceID = "gone";
            var failed = await grpc.UpdateDataSourcesStatus(new[] { edited, gone });

            Assert.Equal(new[] { gone.DisplayName }, failed);
            list.Received(1).DataSourceStatusChanged(source.ParentDeviceID, source.DataSourceID, false);
            Assert.False((await grpc.RefreshDevices(new[] { source.ParentDeviceID }, CancellationToken.None)).Single().DataSources.Single().Enabled);
        }
    }
}
