using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Common.IO;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using Prism.Logging;
using VxMap.UI.Models;
using VxMap.UI.Services;
using VxMap.UI.ViewModels;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;
using Xunit;

namespace VxMap.UI.Tests
{
    // The map saved in the user's settings is chosen at start, and the main view's map list opens it
    // through MapChangedCommand.
    public class MainViewModelTests
    {
        [Fact]
        public async Task TheSavedMapIsChosenAtStartAndOpensThroughTheMapChangedCommand()
        {
            var store = SerenityStore.ForHost("localhost");
            store.AddUser("samemap", "pw");
            if (!store.SupportedVersions.Contains(new Version(5, 0))) store.SupportedVersions.Add(new Version(5, 0));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var server = new SerenityHttpServer("localhost", port))
            {
                store.AddDrawing("Atrium", "serenity", DrawingImageType.Jpeg, new byte[] { 1 });
                var lobby = store.AddDrawing("Lobby", "serenity", DrawingImageType.Png, new byte[] { 2 });
                var auth = new AuthModel { HostBase = server.BaseUri, UserName = "samemap" };
                auth.Password.AppendChar('p');
                auth.Password.AppendChar('w');
                var logger = new NullLogger();
                var repository = new VxRepository(auth, new SerClientFactory(null, new SerenitySerializer()), new SerRepository(), logger, new FileIO());
                await repository.UpdateDataObject(new SettingsModel { MapLoadOption = MapLoadOptions.AlwaysLoadSameMap, SelectedMapId = lobby.ID },
                    "com.dranetia.vxmaps.settings");
                var settings = new SettingsManager(repository, logger, null);
                var factory = new MapModelFactory(null, null, null, null, settings, null);
                var maps = new MapManager(repository, null, factory, logger);
                var viewModel = new MainViewModel(maps, settings, logger, repository, null, null, null, factory);

                await viewModel.Initialize();
                Assert.Equal(lobby.ID, viewModel.SelectedMap.ID);
                Assert.Null(maps.SelectedMap);

                viewModel.MapChangedCommand.Execute(null);

                Assert.Equal(lobby.ID, maps.SelectedMap.ID);
            }
        }

        internal class NullLogger : Common.Logging.ILogger
        {
            public void Log(string msg, string path = "", string memberName = "", int lineNumber = 0) { }
            public void Log(Exception e, string path = "", string memberName = "", int lineNumber = 0) { }
            public void Log(string msg, Exception e, string path = "", string memberName = "", int lineNumber = 0) { }
            public void LogThenThrow(Exception e, string path = "", string memberName = "", int lineNumber = 0) => throw e;
            public void Log(string message, Category category, Priority priority) { }
        }
    }
}
