using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.EventViewer.Utilities;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Transport;
using TestSupport;
using Xunit;

namespace Dranetia.Phoenix.EventViewer.Tests
{
    // An event of the list suppressed for an hour on the run's seeded system: the server keeps it silenced for that
    // time and answers the changed event; unsuppressed, it waits for its acknowledgement again.
    public class EventSuppressTests
    {
        static EventSuppressTests() => PresentationCoreSignatures.Resolve();

        [Fact]
        public async Task A_suppressed_event_is_silenced_until_it_is_unsuppressed()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var system = await (await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.1", "operator", "operator-pw", 443, true, "client")).GetSystemAsync();
            var encoder = (await system.GetDevicesAsync()).Single(d => d.Name == "Gate encoder");
            await system.AddClientEvent2(new SerNewEvent { SituationType = "system/alarm_active", SourceDeviceID = encoder.Id });
            var item = new SerEventDevice((await system.GetRetroactiveWebSocketEvents(1)).Single(), system, true, true, null);

            await item.SuppressAsync();
            Assert.Equal("silenced", item.Ack_State);
            var held = (await system.GetRetroactiveWebSocketEvents(10)).Single(e => e.ID == item.ID);
            Assert.Equal("silenced", held.Ack_State);
            Assert.Equal(SerEventDevice.DEFAULT_SUPPRESS_TIME_IN_SECONDS, held.Wakeup);

            await item.UnSuppressAsync();
            Assert.Equal("ack_needed", item.Ack_State);
            Assert.Equal("ack_needed", (await system.GetRetroactiveWebSocketEvents(10)).Single(e => e.ID == item.ID).Ack_State);
        }
    }
}
