using System;
using System.Linq;
using System.Threading.Tasks;
using Communication.Services;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using TestSupport;
using Unity;
using Xunit;

namespace OpsCenter.Tests
{
    // 029 signed in to the run's seeded system (licensed by the test): the source list keeps the seeded cameras, each
    // with its device's type (job 17), and the time check after the login warns of a server whose clock runs ahead (job 7).
    public class SeededSourceListTests
    {
        static SeededSourceListTests() => WpfSignatures.Resolve();

        private static async Task<(UserLoginService Service, SystemModel Site)> SignIn(SerRepository repository, IDispatcher dispatcher)
        {
            Assert.NotEqual(0, RunSeed.Port);
            var configuration = new ConfigurationModel();
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(configuration);
            var service = new UserLoginService(repository, login, new SecurityManager(repository),
                Substitute.For<IServiceClientFactory<IMaintenanceService>>(), Substitute.For<GalaSoft.MvvmLight.Messaging.IMessenger>(), null, dispatcher, null, null);
            var site = new SystemModel { Address = "127.0.0.1", Port = 443, UseSsl = true, Username = "operator", Password = "operator-pw" };
            var signedIn = false;
            var license = StoreLicense.Of(SerenityStore.ForHost("127.0.0.1"));
            license.System_Type = SystemType.Virtual;
            try
            {
                await service.AttemptLogin(site, (ok, p) =>
                {
                    signedIn = ok;
                    return Task.CompletedTask;
                });
            }
            finally
            {
                license.System_Type = SystemType.Unlicensed;
            }

            Assert.True(signedIn);
            return (service, site);
        }

        [Fact]
        public async Task The_source_list_keeps_the_seeded_cameras_with_their_device_type()
        {
            var repository = new SerRepository();
            var (service, site) = await SignIn(repository, null);
            var listed = (await repository.GetAllDataSourcesAsync()).Where(d => d.ShouldAddDataSourceToSourceList()).ToList();
            await service.AttemptLogout(site);

            Assert.Equal(new[] { "Gate", "Quay", "Yard" }, listed.Select(d => d.Name).OrderBy(n => n));
            Assert.All(listed, d => Assert.True(d.IsOnline));
            Assert.Equal(StreamingDeviceType.FixedEncoder, listed.Single(d => d.Name == "Gate").DeviceInfo.DeviceType);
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
            var (service, site) = await SignIn(repository, dispatcher);

            await service.CheckTimeOnSystemsAsync();
            dispatcher.DidNotReceive().Dispatch(Arg.Any<Action>());

            // The server's clock is set five minutes ahead (as 004's time settings save it).
            var system = repository.ConnectionStore.GetConnectedSystems().Single(s => s.Name == "Harbour");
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
                await service.AttemptLogout(site);
            }

            dispatcher.Received(1).Dispatch(Arg.Any<Action>());
        }
    }
}
