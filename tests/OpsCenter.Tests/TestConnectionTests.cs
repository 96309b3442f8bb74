using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The connection window's Test signs in a client of its own and disposes it: the operator's live session of that
    // system stays the one the repository reads.
    public class TestConnectionTests
    {
        [Fact]
        public async Task Testing_the_connection_of_a_connected_system_leaves_it_connected()
        {
            string host = "tested-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("operator", "pw");
            store.AddUser("admin", "admin-pw");
            var factory = new SerClientFactory(null, new SerenitySerializer());
            var live = await factory.CreateClientAsync(host, "operator", "pw", 443, true, "client");
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(new ConfigurationModel());
            var window = new AddSystemConnectionViewModel(Substitute.For<IGlobalWindowManager>(), login, factory, true, Substitute.For<ISchedulerFactory>())
            {
                ServerAddress = host, ServerPort = 443, ServerUseSSL = true, UserName = "admin"
            };
            var password = Substitute.For<IHaveMaskedText>();
            password.MaskedText.Returns("admin-pw");

            window.TestSystemConnectionCommand.Execute(password);

            Assert.True(window.IsConnectionSuccessful);
            var connections = new SerenityConnectionStore();
            Assert.Same(live, connections.GetClient(store.Id));
            Assert.Contains(connections.GetConnectedSystems(), s => s.ID == store.Id);
        }
    }
}
