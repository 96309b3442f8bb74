using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using TestSupport;
using Xunit;

namespace OpsCenter.Tests
{
    // The export archive on the run's seeded system: an export's owner is shown by the friendly name the system holds
    // for that user.
    public class ExportOwnerTests
    {
        [Fact]
        public async Task An_export_shows_its_owners_friendly_name()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var system = await (await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.1", "operator", "operator-pw", 443, true, "client")).GetSystemAsync();
            var quay = (await system.GetAllDataSourcesAsync()).Single(d => d.Name == "Quay");
            var name = "Quay " + Guid.NewGuid().ToString("N");
            Assert.True(await system.AddExport(new SerNewExport
            {
                Name = name,
                Export_Clips = new List<ISerNewExportClip> { new SerNewExportClip { Data_Source_ID = quay.ID, Start_Time = DateTime.UtcNow.AddMinutes(-10), End_Time = DateTime.UtcNow.AddMinutes(-5) } },
            }));

            var export = (await new SecurityManager(new SerRepository()).Repository.GetExportsAsync()).Single(e => e.Name == name);

            // The seed names the operator "Harbour Operator" (its friendlyName).
            Assert.Equal("Harbour Operator", new ExportedDataSetModel(export).OwnerFriendlyName);
        }
    }
}
