using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using TestSupport;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // 004's VX-site login against the run's seeded system, which is unlicensed (004 works with it): a wrong password
    // is refused as the server refuses it; the seeded admin signs in and the devices tab lists the seeded devices, and a
    // device is assigned to the seeded recorder. A system whose certificate isn't trusted reaches 004's certificate warning, and the user's "disconnect" refuses it.
    // On two systems of its own: the selected site's session ending asks the user to sign in again, also after another site's ended first.
    [Collection("Stand-in sessions")]
    public class SeededVxSiteTests
    {
        [Fact]
        public async Task The_local_VX_Pro_server_refusing_the_default_password_asks_the_user_for_the_credentials()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var security = new SecurityManager(new SerRepository());
            var sites = Substitute.For<ISiteListManager>();
            var service = new CustomSerenityClientService(new SerClientFactory(null, new SerenitySerializer()), null, sites, null, security, null, null,
                new UserSession(sites, security, null), null, null);
            var windows = Substitute.For<Services.WindowManager.IGlobalWindowManager>();
            windows.ShowAddNewVxSiteWindow(Arg.Any<DrareDorSiteModel>()).Returns(AddSiteResponseType.CANCEL);
            var server = Substitute.For<Common.Services.IServiceManager>();
            server.CheckIsRunning(null, default).ReturnsForAnyArgs(true);
            var environment = new AppEnvironment(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N"), "app.xml"));

            // The seeded system on this machine keeps another admin password than the default.
            Assert.False(await new MainWindow.LocalVxProServer(windows, server, service, service, environment).Configure());

            windows.Received(1).ShowAddNewVxSiteWindow(Arg.Is<DrareDorSiteModel>(s => s.Address == "127.0.0.1" && s.Username == "admin" && s.Password == string.Empty));
            // The user cancelled: the next start does not ask again.
            Assert.True(environment.IsConfigured);
        }

        [Fact]
        public async Task A_seeded_user_signs_in_to_the_unlicensed_system_and_lists_its_devices()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var repository = new SerRepository();
            var security = new SecurityManager(repository);
            var sites = Substitute.For<ISiteListManager>();
            var service = new CustomSerenityClientService(new SerClientFactory(null, new SerenitySerializer()), null, sites, null, security, null, null,
                new UserSession(sites, security, null), null, null);
            var site = new DrareDorSiteModel { Address = "127.0.0.1", Port = 443, UseSsl = true, Username = "admin", Password = "guess" };
            sites.SelectedSite.Returns(site);

            var refused = await service.Authenticate(site);
            Assert.Equal(SiteStatus.Error, refused.Status);
            Assert.Equal(SerenityCode.AuthBadCredentials, refused.SerException.Code);
            Assert.False(service.IsAuthenticated);

            site.Password = "admin-pw";
            var response = await service.Authenticate(site);
            Assert.Equal(SiteStatus.Ready, response.Status);
            Assert.Equal("Harbour", response.Name);
            Assert.True(response.HasAccessPermission);
            var devices = await service.GetAllDevices(site.SystemId, null, CancellationToken.None, null);
            Assert.Equal(new[] { "Control room", "Dock camera", "Gate door controller", "Gate encoder", "Harbour server", "Yard camera" }, devices.Select(d => d.Name).OrderBy(n => n));
        }

        [Fact]
        public async Task The_seeded_recorder_is_listed_and_a_device_is_assigned_to_it()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var repository = new SerRepository();
            var security = new SecurityManager(repository);
            var sites = Substitute.For<ISiteListManager>();
            var service = new CustomSerenityClientService(new SerClientFactory(null, new SerenitySerializer()), null, sites, null, security, null, null,
                new UserSession(sites, security, null), null, null);
            var site = new DrareDorSiteModel { Address = "127.0.0.1", Port = 443, UseSsl = true, Username = "admin", Password = "admin-pw" };
            sites.SelectedSite.Returns(site);
            Assert.Equal(SiteStatus.Ready, (await service.Authenticate(site)).Status);

            // The recorder assignment window's list and its save (RecorderAssignmentWindowViewModel).
            var recorder = Assert.Single(await service.GetAllDataStorages(false, false));
            Assert.Equal(("Harbour recorder", "Harbour server"), (recorder.Name, recorder.HostDevice.Name));
            var yard = (await service.GetAllDevices(site.SystemId, null, CancellationToken.None, null)).Single(d => d.Name == "Yard camera");
            Assert.True(await service.AssignDeviceToDataStorage(recorder.StorageId, new System.Collections.Generic.List<string> { yard.ID }));
            var storage = Assert.Single(await repository.GetDataStoragesAsync(recorder.StorageId));
            Assert.Equal("Yard", Assert.Single(await storage.GetDataSourcesAsync(site.SystemId)).Name);
        }

        [Fact]
        public async Task An_untrusted_certificate_asks_the_user_and_disconnecting_refuses_the_login()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var repository = new SerRepository();
            var security = new SecurityManager(repository);
            var sites = Substitute.For<ISiteListManager>();
            var site = new DrareDorSiteModel { Address = "127.0.0.1", Port = 443, UseSsl = true, Username = "admin", Password = "admin-pw" };
            sites.SelectedSite.Returns(site);
            var login = new DisconnectingLoginService(Substitute.For<IGrpcClientService>(), sites, security);
            login.AddOrUpdateCertificateCheck(site, site.Address, true);
            var service = new CustomSerenityClientService(new SerClientFactory(null, new SerenitySerializer()), null, sites, null, security, null, null,
                new UserSession(sites, security, null), null, null);
            var store = SerenityStore.ForHost(site.Address);
            store.UntrustedCertificate = true;
            try
            {
                Assert.Equal(SiteStatus.Error, (await service.Authenticate(site)).Status);
            }
            finally
            {
                store.UntrustedCertificate = false;
                login.RemoveCertificateCheck();
            }

            Assert.Equal(new[] { "127.0.0.1" }, login.Asked);
            Assert.False(service.IsAuthenticated);
        }

        [Fact]
        public async Task A_session_of_another_site_ending_leaves_the_selected_sites_expiry_to_ask_for_a_new_login()
        {
            var (selected, other) = ("site-" + System.Guid.NewGuid().ToString("N"), "site-" + System.Guid.NewGuid().ToString("N"));
            VxSiteClusterAndEventsTests.AddUser(SerenityStore.ForHost(selected), "admin", Dranetia.Serenity.Interfaces.PermissionId.FULLRIGHTS);
            VxSiteClusterAndEventsTests.AddUser(SerenityStore.ForHost(other), "admin", Dranetia.Serenity.Interfaces.PermissionId.FULLRIGHTS);
            var sites = Substitute.For<ISiteListManager>();
            var site = new DrareDorSiteModel { Address = selected, Name = "Selected" };
            sites.SelectedSite.Returns(site);
            var windows = Substitute.For<Services.WindowManager.IGlobalWindowManager>();
            windows.ShowConfirmationDialog(Arg.Any<Common.Dialogs.ConfirmationDialogViewModel>()).Returns(true);
            var session = new UserSession(sites, new SecurityManager(new SerRepository()), new System.Lazy<Services.WindowManager.IGlobalWindowManager>(() => windows));
            var otherSystem = VxSiteClusterAndEventsTests.LogIn(other, "admin");
            var selectedSystem = VxSiteClusterAndEventsTests.LogIn(selected, "admin");
            session.UserLoggedIn(selectedSystem, null);

            // Each session ends on its server: the next request through it is refused, and the SDK tells the client.
            new SerenityConnectionStore().RemoveConnection(SerenityStore.ForHost(other).Id);
            await Assert.ThrowsAsync<SerenityException>(() => otherSystem.GetDevicesAsync());
            new SerenityConnectionStore().RemoveConnection(SerenityStore.ForHost(selected).Id);
            await Assert.ThrowsAsync<SerenityException>(() => selectedSystem.GetDevicesAsync());

            windows.Received(1).ShowConfirmationDialog(Arg.Any<Common.Dialogs.ConfirmationDialogViewModel>());
            windows.Received(1).ShowEditVxSiteWindow(site, true);
        }

        // The user's answer to 004's certificate warning dialog (a WPF window): disconnect.
        private sealed class DisconnectingLoginService : UserLoginService
        {
            public DisconnectingLoginService(IGrpcClientService grpc, ISiteListManager sites, SecurityManager security)
                : base(null, grpc, null, null, null, sites, null, security, null)
            {
            }

            public System.Collections.Generic.List<string> Asked { get; } = new System.Collections.Generic.List<string>();

            protected override bool CanProceedInsecureConnection(string serverAddress)
            {
                Asked.Add(serverAddress);
                return false;
            }
        }
    }
}
