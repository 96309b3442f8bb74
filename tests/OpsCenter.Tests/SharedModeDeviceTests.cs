using System;
using System.Linq;
using System.Threading.Tasks;
using Communication.Services;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Components;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using TestSupport;
using Xunit;
using SerDeviceType = Dranetia.Serenity.Interfaces.DeviceType;

namespace OpsCenter.Tests
{
    // A workstation leaving shared display, with an operator logged in: 029's DeviceCreator signs in the shared-mode
    // user (admin) in a second session and deletes the workstation's device as that user, while the operator's own
    // handle of the device still answers for the operator. A workstation configured for shared display replaces the device
    // of the other mode on its address.
    public class SharedModeDeviceTests
    {
        [Fact]
        public async Task The_shared_mode_user_deletes_the_workstation_device_that_the_logged_in_operator_may_not()
        {
            _ = RunSeed.Port;
            var store = SerenityStore.ForHost("127.0.0.1");
            var workstationId = "desk-" + Guid.NewGuid().ToString("N");
            store.AddDevice("Desk", "192.0.2.50", Dranetia.Serenity.Interfaces.DeviceType.VxUiClient, workstationId);
            var model = new ConfigurationModel { SharedModeUsername = "admin", SharedModePassword = "admin-pw" };
            // Its own port, so that the site it logs in with is not the one another test of this process matches by address and port.
            model.Sites.Add(new SystemConfigurationModel("Site", "127.0.0.1", 8443, true, ServerConnectionBandwidth.Kbits10000));
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(model);
            login.GetWorkstationId().Returns(workstationId);
            var repository = new SerRepository();
            var security = new SecurityManager(repository);
            var service = new UserLoginService(repository, login, security,
                Substitute.For<IServiceClientFactory<IMaintenanceService>>(), Substitute.For<GalaSoft.MvvmLight.Messaging.IMessenger>(), null, null, null, null);
            var windows = Substitute.For<IGlobalWindowManager>();
            var initializer = new LoginInitializer(security, windows, new SerClientFactory(null, new SerenitySerializer()), login,
                Substitute.For<ISchedulerFactory>());
            var license = StoreLicense.Of(store);
            license.System_Type = SystemType.Virtual;
            try
            {
                LoginCallbackParams operatorLogin = null;
                await service.AttemptLogin(new SystemModel { Address = "127.0.0.1", Port = 8443, UseSsl = true, Username = "operator", Password = "operator-pw" },
                    (ok, p) =>
                    {
                        operatorLogin = p;
                        return Task.CompletedTask;
                    });
                var operatorsDevice = (await operatorLogin.SerenitySystem.GetDevicesAsync(workstationId)).Single();

                await new DeviceCreator(workstationId, windows, security, initializer, Substitute.For<IVersionInformationProvider>()).DeleteDevice(model);

                Assert.Equal("admin", security.SerSystem.UserName);
                Assert.DoesNotContain(await operatorLogin.SerenitySystem.GetDevicesAsync(), d => d.Id == workstationId);
                Assert.False(((IModifiableResource)operatorsDevice).CanDelete);
            }
            finally
            {
                license.System_Type = SystemType.Unlicensed;
            }
        }

        [Fact]
        public async Task Configuring_shared_display_replaces_the_single_site_device_on_the_workstations_address_instead_of_adding_a_second()
        {
            _ = RunSeed.Port;
            var store = SerenityStore.ForHost("127.0.0.1");
            var ip = new Dranetia.Phoenix.Common.Networking.NetworkInformation().GetIP("127.0.0.1");
            store.AddDevice("Desk", ip, SerDeviceType.MonitorAndUiDeviceSingleSite, "desk-" + Guid.NewGuid().ToString("N"));
            var workstationId = "desk-" + Guid.NewGuid().ToString("N");
            var model = new ConfigurationModel { WorkstationName = "Desk" };
            model.Sites.Add(new SystemConfigurationModel("Site", "127.0.0.1", 8443, true, ServerConnectionBandwidth.Kbits10000));
            var login = Substitute.For<ILoginManager>();
            login.GetWorkstationId().Returns(workstationId);
            var security = new SecurityManager(new SerRepository());
            var windows = Substitute.For<IGlobalWindowManager>();
            var initializer = new LoginInitializer(security, windows, new SerClientFactory(null, new SerenitySerializer()), login, Substitute.For<ISchedulerFactory>());
            var license = StoreLicense.Of(store);
            license.System_Type = SystemType.Virtual;
            try
            {
                Assert.True(await initializer.LoginAndInitializeSecurityManager("admin", "admin-pw", model));

                Assert.True(await new DeviceCreator(workstationId, windows, security, initializer, Substitute.For<IVersionInformationProvider>())
                    .CreateOrUpdateDevice(model, false, SerDeviceType.MonitorAndUiDeviceSharedDisplay));

                var atAddress = (await security.SerSystem.GetDevicesAsync()).Where(d => d.Ip == ip
                    && (d.DeviceType == SerDeviceType.MonitorAndUiDeviceSingleSite || d.DeviceType == SerDeviceType.MonitorAndUiDeviceSharedDisplay));
                Assert.Equal(workstationId, Assert.Single(atAddress).Id);
            }
            finally
            {
                license.System_Type = SystemType.Unlicensed;
            }
        }
    }
}
