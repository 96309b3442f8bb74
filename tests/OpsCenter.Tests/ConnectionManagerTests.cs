using System;
using System.Net.Http;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Connection;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using GalaSoft.MvvmLight.Messaging;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The server can no longer be reached: the SDK's HTTP failure reaches the connection manager, which tells the
    // client's listeners (ConnectionLostMessage). The operator has just dismissed the connection-lost dialog, so it
    // isn't opened again (Mono can't load the dialog's WPF window types).
    public class ConnectionManagerTests
    {
        [Fact]
        public async Task A_failed_call_to_an_unreachable_system_reports_the_lost_connection()
        {
            string host = "lost-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("operator", "pw");
            var system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var windows = new Lazy<IGlobalWindowManager>(() => Substitute.For<IGlobalWindowManager>());
            var manager = new ConnectionManager(windows, Messenger.Default, Substitute.For<IDispatcher>(), Substitute.For<ILoginManager>());
            string lostHost = null;
            var recipient = new object();
            Messenger.Default.Register<ConnectionLostMessage>(recipient, m => lostHost = m.IpAddress);
            manager.ListenForSerenityExceptions();
            manager.OnUserDismissedWarning();
            try
            {
                store.Offline = true;
                await Assert.ThrowsAsync<HttpRequestException>(() => system.GetSchedulesAsync());
                Assert.Equal(host, lostHost);
                Assert.False(windows.IsValueCreated);
            }
            finally
            {
                // Back online: the other tests' pushes go to every connected system of the process.
                store.Offline = false;
                manager.StopListeningForSerenityExceptions();
                Messenger.Default.Unregister(recipient);
            }
        }
    }
}
