using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.ClientPush;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using GalaSoft.MvvmLight.Messaging;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // A collaborative tab changed at one station is published as a client push; the push that the server then holds
    // is handed to the collab tab manager (as the event manager hands it) and reaches the tab's change processors
    // as a CollabTabChangedMessage carrying the changed tab.
    public class CollabTabManagerTests
    {
        [Fact]
        public async Task A_pushed_tab_update_reaches_the_collab_tab_processors()
        {
            string host = "collab-" + Guid.NewGuid().ToString("N");
            SerenityStore.ForHost(host).AddUser("operator", "pw");
            var system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var security = Substitute.For<ISecurityManager>();
            security.Repository.Returns(new SerRepository());
            var login = Substitute.For<ILoginManager>();
            var messenger = new Messenger();
            var manager = new CollabTabManager(new ClientPushEventPublisher(security, login, null), Substitute.For<IWorkspaceManager>(),
                security, messenger, Substitute.For<IGlobalWindowManager>(), Substitute.For<IDispatcher>(),
                Substitute.For<IKeyboardShortcutManager>(), login);
            var changed = Substitute.For<ITabDefinitionModel>();
            changed.TabInstanceId.Returns(Guid.NewGuid());
            changed.Tab.Returns(new SerTab { Name = "Lobby", SavedID = Guid.NewGuid() });
            CollabTabChangedMessage received = null;
            messenger.Register<CollabTabChangedMessage>(this, m => received = m);

            manager.NotifyTabChanged(changed);
            // The publisher sends the push on its own (PublishCore runs asynchronously): wait for the server to hold it.
            var pushes = await system.GetRetroactiveClientPushWebSocketEvents(10, DateTime.UtcNow.AddMinutes(-1));
            for (var tries = 0; pushes.Count == 0 && tries < 50; tries++)
            {
                await Task.Delay(100);
                pushes = await system.GetRetroactiveClientPushWebSocketEvents(10, DateTime.UtcNow.AddMinutes(-1));
            }

            var push = pushes.Single();

            Assert.True(await manager.HandleClientPushEvent(push));
            Assert.Equal(changed.TabInstanceId, received.OriginatorTabId);
            Assert.Equal("Lobby", received.NewTab.Tab.Name);
        }
    }
}
