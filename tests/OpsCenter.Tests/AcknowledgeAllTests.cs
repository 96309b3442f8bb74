using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Prime.PluginsList;
using Dranetia.Phoenix.UI.Util.Workspace;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Transport;
using NSubstitute;
using TestSupport;
using Xunit;

namespace OpsCenter.Tests
{
    // "Acknowledge all" in the alerts panel on the run's seeded system: the server acknowledges every event that waits
    // for it in one call (the example seed's Gate alarm among them).
    public class AcknowledgeAllTests
    {
        [Fact]
        public async Task Acknowledge_all_acknowledges_every_waiting_event_of_the_connected_system()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var system = await (await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.1", "operator", "operator-pw", 443, true, "client")).GetSystemAsync();
            var encoder = (await system.GetDevicesAsync()).Single(d => d.Name == "Gate encoder");
            await system.AddClientEvent2(new SerNewEvent { SituationType = "system/alarm_active", SourceDeviceID = encoder.Id });
            Assert.Contains(await system.GetRetroactiveWebSocketEvents(100), e => e.Ack_State == "ack_needed");
            var discovery = Substitute.For<Dranetia.Phoenix.PluginHost.Host.IPluginDiscoveryService>();
            var alerts = new AlertsManager(null, Substitute.For<Dranetia.Phoenix.UI.Util.IWorkspaceManager>(), new SecurityManager(new SerRepository()), Substitute.For<ISchedulerFactory>(), null, null, null, null, null, null, null,
                Substitute.For<GalaSoft.MvvmLight.Messaging.IMessenger>(), new AvailablePluginList(discovery), new LaunchAssociatedVideoHelper(null, null, null, null));

            await alerts.AcknowledgeAll();

            Assert.DoesNotContain(await system.GetRetroactiveWebSocketEvents(100), e => e.Ack_State == "ack_needed" || e.Ack_State == "silenced");
            Assert.Contains(await system.GetRetroactiveWebSocketEvents(100), e => e.Ack_State == "acked" && e.Ack_User == "operator");
        }
    }
}
