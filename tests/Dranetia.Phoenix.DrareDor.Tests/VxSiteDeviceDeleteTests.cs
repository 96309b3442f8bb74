using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // Job 18: the devices tab removes devices from a VX site (the delete option "VX system") through 004's site client,
    // logged in to a system of the SDK stand-in.
    [Collection("Stand-in sessions")]
    public class VxSiteDeviceDeleteTests
    {
        static VxSiteDeviceDeleteTests() => TestSupport.PresentationCoreSignatures.Resolve();

        [Fact]
        public async Task DevicesRemovedFromTheVxSiteAreGoneAndOneTheSiteDoesNotHoldFails()
        {
            var host = "site-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            var admin = (StoreUser)store.AddUser("admin", "admin-pw");
            admin.Roles = new[] { (ISerRole)store.AddRole("Administrators", PermissionId.FULLRIGHTS) }.ToList();
            store.AddDevice("Gate camera", "127.0.0.1", DeviceType.Camera);
            store.AddDevice("Yard camera", "127.0.0.1", DeviceType.Camera);
            var factory = new SerClientFactory(null, new SerenitySerializer());
            var client = await factory.CreateClientAsync(host, "admin", "admin-pw", 443, false, "DrareDor");
            var security = Substitute.For<ISecurityManager>();
            security.SerSystem.Returns(client.CachedSystem);
            security.Repository.Returns(new SerRepository());
            var sites = Substitute.For<ISiteListManager>();
            sites.SelectedSite.Returns(new DrareDorSiteModel { Address = host, SystemId = store.Id });
            var service = new CustomSerenityClientService(factory, Substitute.For<IGrpcClientService>(), sites, Substitute.For<IDispatcher>(),
                security, Substitute.For<IAppEnvironment>(), new Lazy<IGlobalWindowManager>(() => null), Substitute.For<IUserSession>(),
                Substitute.For<Common.Interfaces.IFileIO>(), new Lazy<ISerenityDeviceChangeService>(() => null));

            var gate = (await service.GetAllDevices(store.Id, null, CancellationToken.None, null)).Single(d => d.Name == "Gate camera");
            var unknown = new DrareDorDeviceModel { DeviceID = "not-on-site", SiteId = store.Id };
            var failed = await service.DeleteDevices(new[] { gate, unknown }, DeviceDeleteOptions.VX_SYSTEM);

            Assert.Equal(new[] { "not-on-site" }, failed);
            Assert.Equal(new[] { "Yard camera" }, (await service.GetAllDevices(store.Id, null, CancellationToken.None, null)).Select(d => d.Name));
        }
    }
}
