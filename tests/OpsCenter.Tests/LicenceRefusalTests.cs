using System;
using System.Linq;
using System.Threading.Tasks;
using Communication.Services;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Components;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The licence stays in force: a system refused for its licence keeps no session, so a later session (the local
    // administrator's, or another site's) doesn't list its sources as the source list loads them.
    public class LicenceRefusalTests
    {
        [Fact]
        public async Task A_system_refused_for_its_licence_leaves_no_session_for_a_later_source_list()
        {
            string host = "unlicensed-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("operator", "pw");
            var camera = store.AddDataSource("Gate", 12);
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(new ConfigurationModel());
            var repository = new SerRepository();
            var service = new UserLoginService(repository, login, new SecurityManager(repository),
                Substitute.For<IServiceClientFactory<IMaintenanceService>>(), Substitute.For<GalaSoft.MvvmLight.Messaging.IMessenger>(), null, null, null, null);
            var site = new SystemModel { Address = host, Port = 443, UseSsl = true, Username = "operator", Password = "pw" };
            LoginCallbackParams refused = null;

            await service.AttemptLogin(site, (ok, p) =>
            {
                refused = p;
                return Task.CompletedTask;
            });

            Assert.False(refused.SerenitySystem.IsLicensed);
            Assert.DoesNotContain(repository.ConnectionStore.GetConnectedSystems(), s => s.ID == refused.SerenitySystem.ID);
            Assert.DoesNotContain(await new SerRepository().GetAllDataSourcesAsync(), d => d.ID == camera.ID);
        }

        [Fact]
        public async Task A_workstation_leaving_shared_display_keeps_no_session_of_a_system_refused_for_its_licence()
        {
            string host = "unlicensed-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            var admin = (StoreUser)store.AddUser("display", "pw");
            admin.Roles = new[] { (ISerRole)store.AddRole("Administrators", PermissionId.FULLRIGHTS) }.ToList();
            var model = new ConfigurationModel { SharedModeUsername = "display", SharedModePassword = "pw" };
            model.Sites.Add(new SystemConfigurationModel { ServerAddress = host });
            var login = Substitute.For<ILoginManager>();
            login.GetWorkstationId().Returns("desk-1");
            var windows = Substitute.For<IGlobalWindowManager>();
            var security = new SecurityManager(new SerRepository());
            var initializer = new LoginInitializer(security, windows, new SerClientFactory(null, new SerenitySerializer()), login,
                Substitute.For<ISchedulerFactory>());

            await new DeviceCreator("desk-1", windows, security, initializer, Substitute.For<IVersionInformationProvider>()).DeleteDevice(model);

            Assert.DoesNotContain(security.Repository.ConnectionStore.GetConnectedSystems(), s => s.ID == store.Id);
        }
    }
}
