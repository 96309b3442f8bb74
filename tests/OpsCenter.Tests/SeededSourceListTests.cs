using System;
using System.Linq;
using System.Threading.Tasks;
using Communication.Services;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Transport;
using NSubstitute;
using TestSupport;
using Unity;
using Xunit;

namespace OpsCenter.Tests
{
    // 029 signed in to the run's seeded system: the source list keeps the seeded cameras, each with its device's type,
    // editable only with the user's rights, and the time check after the login warns of a server whose clock
    // runs ahead.
    public class SeededSourceListTests
    {
        // The SDK's login as 029's connection store makes it (UserLoginService's own login saves a site entry that
        // SeededLoginTests matches by address).
        private static async Task<ISerSystem> SignIn()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var client = await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.1", "operator", "operator-pw", 443, true, "client");
            return await client.GetSystemAsync();
        }

        [Fact]
        public async Task The_source_list_keeps_the_seeded_cameras_with_their_device_type()
        {
            var repository = new SerRepository();
            await SignIn();
            var listed = (await repository.GetAllDataSourcesAsync()).Where(d => d.ShouldAddDataSourceToSourceList()).ToList();

            Assert.Equal(new[] { "Dock", "Gate", "Quay", "Yard" }, listed.Select(d => d.Name).OrderBy(n => n));
            Assert.All(listed, d => Assert.True(d.IsOnline));
            // The operator's roles hold no /dev/settings: the list's Edit item (CanEdit) stays hidden.
            Assert.All(listed, d => Assert.False(d.CanEdit));
            Assert.Equal(StreamingDeviceType.FixedEncoder, listed.Single(d => d.Name == "Gate").DeviceInfo.DeviceType);
            // The device web page (Open camera configuration) opens the device's address.
            Assert.Equal("192.0.2.10", listed.Single(d => d.Name == "Gate").IP);
            Assert.Equal(StreamingDeviceType.Video, listed.Single(d => d.Name == "Yard").DeviceInfo.DeviceType);
        }

        [Fact]
        public async Task The_time_check_warns_once_the_server_clock_runs_ahead()
        {
            var container = new UnityContainer();
            container.RegisterInstance(Substitute.For<IGlobalWindowManager>());
            new Bootstrapper(container).ConfigureServiceLocator();
            var dispatcher = Substitute.For<IDispatcher>();
            var repository = new SerRepository();
            var system = await SignIn();
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(new ConfigurationModel());
            var service = new UserLoginService(repository, login, new SecurityManager(repository),
                Substitute.For<IServiceClientFactory<IMaintenanceService>>(), Substitute.For<GalaSoft.MvvmLight.Messaging.IMessenger>(), null, dispatcher, null, null);

            await service.CheckTimeOnSystemsAsync();
            dispatcher.DidNotReceive().Dispatch(Arg.Any<Action>());

            // The server's clock is set five minutes ahead (as 004's time settings save it).
            var time = await (await system.GetConfigAsync()).GetConfigTimeAsync();
            time.Time = DateTime.UtcNow.AddMinutes(5);
            await time.SaveAsync();
            try
            {
                await service.CheckTimeOnSystemsAsync();
            }
            finally
            {
                time.Time = DateTime.UtcNow;
                await time.SaveAsync();
            }

            dispatcher.Received(1).Dispatch(Arg.Any<Action>());
        }
    }
}
