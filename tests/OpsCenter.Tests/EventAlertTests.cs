using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Alerts.Models;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Prime.PluginsList;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util.Workspace;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using TestSupport;
using Xunit;

namespace OpsCenter.Tests
{
    // A waiting Gate alarm of the seeded system reaches the alerts list once the system connects (its situation settings
    // load, its web socket catches up on waiting events).
    public class EventAlertTests
    {
        [Fact]
        public async Task A_waiting_event_of_a_connected_system_shows_in_the_alert_list()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var system = await (await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.1", "operator", "operator-pw", 443, true, "client")).GetSystemAsync();
            var encoder = (await system.GetDevicesAsync()).Single(d => d.Name == "Gate encoder");
            await system.AddClientEvent2(new SerNewEvent { SituationType = "system/alarm_active", SourceDeviceID = encoder.Id });
            var gate = (await system.GetRetroactiveWebSocketEvents(100)).Last(e => e.Ack_State == "ack_needed" && e.Source_Device_ID == encoder.Id);
            var login = Substitute.For<ILoginManager>();
            login.GetWorkstationId().Returns("desk");
            var security = new SecurityManager(new SerRepository());
            var site = new SystemModel { SystemId = system.ID };
            await security.Repository.ConnectionStore.AddConnection(site);
            var alerts = new ConnectingAlertsManager(security, login);

            await alerts.Connect(site);

            for (int i = 0; i < 100 && alerts.Alerts.Find(gate.ID) == null; i++)
            {
                await Task.Delay(100);
            }

            Assert.IsType<EventAlertModel>(alerts.Alerts.Find(gate.ID));
        }

        // An alert's video opened in its own window: launched again while that window is open, the window comes forward and
        // stays tracked; once it is hidden, the next launch opens a new one.
        [Fact]
        public void An_alerts_own_video_window_is_reused_while_open_and_replaced_once_hidden()
        {
            var camera = SerenityStore.ForHost("video-" + Guid.NewGuid().ToString("N")).AddDataSource("Gate", 1);
            var open = Substitute.For<ITabWindow>();
            open.IsLoaded.Returns(true);
            open.IsVisible.Returns(true);
            var next = Substitute.For<ITabWindow>();
            var sources = new List<ISerDataSource> { camera };
            var workspace = Substitute.For<Dranetia.Phoenix.UI.Util.IWorkspaceManager>();
            workspace.OpenNewTabWindow(sources, null, false, default, null).ReturnsForAnyArgs(open, next);
            var helper = new LaunchAssociatedVideoHelper(workspace, null, null, null);
            var state = helper.GetTabCellsPlaybackState(DateTime.UtcNow, false);

            helper.LaunchAssociatedVideoInOwnWindow(sources, state, "alarm");
            Assert.Same(open, helper.LaunchAssociatedVideoInOwnWindow(sources, state, "alarm").TabWindow);
            Assert.Same(open, helper.LaunchAssociatedVideoInOwnWindow(sources, state, "alarm").TabWindow);
            open.Received(2).Activate();

            open.IsVisible.Returns(false);
            Assert.Same(next, helper.LaunchAssociatedVideoInOwnWindow(sources, state, "alarm").TabWindow);
        }

        // The program hands a system's connection to the manager through the connection messages' aggregator.
        private class ConnectingAlertsManager : AlertsManager
        {
            public ConnectingAlertsManager(SecurityManager security, ILoginManager login) : base(null, Substitute.For<Dranetia.Phoenix.UI.Util.IWorkspaceManager>(), security,
                Substitute.For<ISchedulerFactory>(), null, null, null, login, null, null, null, Substitute.For<GalaSoft.MvvmLight.Messaging.IMessenger>(),
                new AvailablePluginList(Substitute.For<Dranetia.Phoenix.PluginHost.Host.IPluginDiscoveryService>()), new LaunchAssociatedVideoHelper(null, null, null, null))
            {
            }

            public Task Connect(SystemModel system) => SystemConnectionsChanged(new List<SystemConnectionChangedMessage> { new SystemConnectionChangedMessage { ConnectedSystem = system } });
        }
    }
}
