using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.EventViewer.Utilities;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Transport;
using TestSupport;
using Xunit;

namespace Dranetia.Phoenix.EventViewer.Tests
{
    // The thumbnails of an event on the run's seeded system: the example seed's "Quay" source has recorded the hours
    // before the run and records on, so an event of its encoder gets frames from that recording, at most the count asked.
    public class EventFramesTests
    {
        static EventFramesTests() => PresentationCoreSignatures.Resolve();

        [Fact]
        public async Task An_event_of_a_recording_source_gets_its_frames()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var client = await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.1", "admin", "admin-pw", 443, true, "client");
            var system = await client.GetSystemAsync();
            var encoder = (await system.GetDevicesAsync()).Single(d => d.Name == "Gate encoder");
            await system.AddClientEvent2(new SerNewEvent { SituationType = "system/alarm_active", SourceDeviceID = encoder.Id });
            var device = new SerEventDevice((await system.GetRetroactiveWebSocketEvents(1)).Single(), system, false, false, null);

            var frames = await device.GetDataSourceFrames(TimeSpan.FromMilliseconds(500), 4);

            Assert.Equal("Quay", (await system.GetAllDataSourcesAsync(await device.GetDataSourceId(), false)).Single().Name);
            Assert.Equal(4, frames.Count);
        }
    }
}
