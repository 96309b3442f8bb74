using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Resources.Requests;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using NSubstitute;
using Unity;
using Xunit;

namespace OpsCenter.Tests
{
    // A saved tab is loaded with its settings, saved again with a changed video quality, read back, and deleted.
    public class WorkspaceManagerTabTests
    {
        [Fact]
        public async Task A_tab_is_saved_loaded_with_its_settings_and_deleted()
        {
            string host = "tabs-" + Guid.NewGuid().ToString("N");
            SerenityStore.ForHost(host).AddUser("operator", "pw");
            ISerSystem system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var tab = new SerTab { Name = "Lobby", SavedID = Guid.NewGuid(), VideoQuality = VideoQuality.Bad };
            await (await system.GetSerDataObjectsAsync()).AddDataObjectAsync(
                new SerNewDataObjectRequest(SerTab.CLIENT_TYPE, JsonConvert.SerializeObject(tab)) { Global = true });
            var security = Substitute.For<ISecurityManager>();
            security.SerSystem.Returns(system);
            var manager = new WorkspaceManager(null, Substitute.For<ITabLayoutManager>(), null, security, null, null, null,
                Substitute.For<ILoginManager>(), null, null, null, Substitute.For<IMessenger>(), Substitute.For<IUnityContainer>(),
                Substitute.For<ISchedulerFactory>());

            await manager.ReloadTabsAsync();
            var loaded = manager.TabDefinitions.Single();
            Assert.Equal(VideoQuality.Bad, loaded.VideoQuality);

            loaded.VideoQuality = VideoQuality.Stash;
            await manager.SaveTabsAsync(new ITabDefinitionModel[] { loaded });
            var reloaded = manager.TabDefinitions.Single();
            Assert.Equal(VideoQuality.Stash, reloaded.VideoQuality);
            Assert.Equal("Lobby", reloaded.Name);

            await manager.DeleteTabDefinitionAndTab(reloaded);
            await manager.ReloadTabsAsync();
            Assert.Empty(manager.TabDefinitions);
            Assert.Null(reloaded.Tab.SerDataObject);
        }
    }
}
