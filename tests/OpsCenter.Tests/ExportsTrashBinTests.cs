using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The exports trash bin lists the exports moved to the trash, and a restored one goes back to the archive.
    public class ExportsTrashBinTests
    {
        [Fact]
        public async Task The_trash_bin_lists_a_trashed_export_and_restores_it()
        {
            string host = "trash-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("operator", "pw");
            var camera = store.AddDataSource("Gate", 12);
            ISerSystem system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var name = "Gate at noon " + host;
            await system.AddExport(new SerNewExport
            {
                Name = name,
                Export_Clips = new List<ISerNewExportClip> { new SerNewExportClip { Data_Source_ID = camera.ID, Start_Time = DateTime.UtcNow.AddMinutes(-2), End_Time = DateTime.UtcNow.AddMinutes(-1) } },
            });
            var security = Substitute.For<ISecurityManager>();
            security.Repository.Returns(new SerRepository());
            await (await security.Repository.GetExportsAsync()).Single(e => e.Name == name).TrashExportAsync();
            var exportManager = new ExportManager(security, null, null, Substitute.For<IDispatcher>());

            var trashBin = new ExportsTrashBinWindowViewModel(exportManager);
            await trashBin.LoadAsync();
            var trashed = trashBin.TrashedExports.Single(e => e.Name == name);
            await trashBin.RestoreAsync(trashed);

            Assert.DoesNotContain(trashed, trashBin.TrashedExports);
            Assert.Contains(await security.Repository.GetExportsAsync(), e => e.Name == name);
        }
    }
}
