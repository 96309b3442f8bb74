using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Common.IO;
using DataTypes.Constants;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using Dranetia.Phoenix.Interfaces.Devices;
using Prism.Logging;
using VxMap.API.Models.DataSource;
using VxMap.VxAPI.Extensions;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;
using Xunit;

namespace VxMap.VxAPI.Tests
{
    public class VxRepositoryTests
    {
        static VxRepositoryTests() => TestSupport.PresentationCoreSignatures.Resolve();

        private static VxRepository NewRepository(Uri hostBase, string user, string password)
        {
            var auth = new AuthModel { HostBase = hostBase, UserName = user };
            foreach (var c in password) auth.Password.AppendChar(c);
            return new VxRepository(auth, new SerClientFactory(null, new SerenitySerializer()), new SerRepository(), new NullLogger(), new FileIO());
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public async Task MapsAreSupportedOnlyByAServerThatAnswers48Or50ToThisUser()
        {
            var store = SerenityStore.ForHost("127.0.0.1");
            store.AddUser("maps", "pw");
            using (var server = new SerenityHttpServer("127.0.0.1", FreePort()))
            {
                store.SupportedVersions.Clear();
                store.SupportedVersions.Add(new Version(4, 7));
                Assert.False(await NewRepository(server.BaseUri, "maps", "pw").IsVxMapsSupported());

                store.SupportedVersions.Add(new Version(4, 8));
                Assert.True(await NewRepository(server.BaseUri, "maps", "pw").IsVxMapsSupported());

                // A refused request counts as unsupported.
                Assert.False(await NewRepository(server.BaseUri, "maps", "wrong").IsVxMapsSupported());
            }
        }

        [Fact]
        public async Task ListsTheValidDrawingsByNameAndDownloadsAMapImage()
        {
            var store = SerenityStore.ForHost("127.0.0.1");
            store.AddUser("maps", "pw");
            using (var server = new SerenityHttpServer("127.0.0.1", FreePort()))
            {
                var lobby = store.AddDrawing("Lobby", "serenity", DrawingImageType.Png, new byte[] { 1, 2, 3 });
                store.AddDrawing("World", "esri", DrawingImageType.Drawing);
                store.AddDrawing("Plan", "serenity", DrawingImageType.DWG);
                var repository = NewRepository(server.BaseUri, "maps", "pw");

                var maps = await repository.GetMaps();

                Assert.Equal(new[] { "Lobby", "World" }, maps.Select(m => m.Name));
                Assert.Same(InitialMapViewpointModel.NullImplementation, maps[0].InitialMapViewpointModel);
                Assert.NotEqual(0, maps[1].InitialMapViewpointModel.Scale);
                Assert.Equal(new byte[] { 1, 2, 3 }, await repository.GetMapData(lobby.ImageUri));
            }
        }

        [Fact]
        public async Task ListsTheDataSourcesOfTheConnectedSystemAsFixedOrPtz()
        {
            var store = SerenityStore.ForHost("127.0.0.1");
            store.AddUser("maps", "pw");
            store.AddDataSource("Lobby", 7);
            var dome = (StoreDataSource)store.AddDataSource("Dome", null);
            dome.IsPTZ = true;
            dome.DeviceInfo = new SerDeviceInfo { DeviceType = StreamingDeviceType.VideoWithS2AnalyticsReporting };
            using (var server = new SerenityHttpServer("127.0.0.1", FreePort()))
            {
                var repository = NewRepository(server.BaseUri, "maps", "pw");
                await repository.GetMaps();

                var sources = (await repository.GetAllDataSources().ToList()).ToDictionary(d => d.Name);

                Assert.Equal(7, sources["Lobby"].Number);
                Assert.Equal(DataSourceType.Fixed, sources["Lobby"].DataSourceType);
                Assert.Equal(-1, sources["Dome"].Number);
                Assert.Equal(DataSourceType.PTZ, sources["Dome"].DataSourceType);
                Assert.Equal(dome.ID, sources["Dome"].ID);
            }
        }

        [Fact]
        public async Task FindsTaggedSourcesDoorsAndAlarmInputsAndTheEventsThatNameThem()
        {
            var store = SerenityStore.ForHost("127.0.0.1");
            var user = store.AddUser("maps", "pw");
            var gate = store.AddDataSource("Gate", 41);
            store.AddDataSource("Yard", 42);
            var tag = "north-" + Guid.NewGuid().ToString("N");
            await user.AddNewTag(tag, true, new[] { gate });
            var panel = (StoreDevice)store.AddDevice("Panel", null, Dranetia.Serenity.Interfaces.DeviceType.AccessControl);
            var door = panel.AddAccessPoint("Front door", Dranetia.Phoenix.Common.Model.AccessPointType.Door);
            var fence = panel.AddAlarmInput("Fence", Dranetia.Phoenix.Common.Model.AlarmInputType.Intrusion);
            using (var server = new SerenityHttpServer("127.0.0.1", FreePort()))
            {
                var repository = NewRepository(server.BaseUri, "maps", "pw");

                Assert.Equal(new[] { gate.ID }, (await repository.GetDataSources(new[] { tag })).Select(d => d.ID));

                await (await repository.GetAccessPoint(door.ID + " ")).Unlock(60);
                Assert.Equal(DoorIconNames.DOOR_READER_UNLOCKED, (await repository.GetAccessPoint(door.ID)).GetAccessPointMarkerIcon());
                Assert.Equal(AlarmInputIconNames.ALARM_INPUT_INACTIVE, (await repository.GetAlarmInput(fence.Id)).GetAlarmInputMarkerIcon());

                var system = await (await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.1", "maps", "pw", 443, true, "map")).GetSystemAsync();
                await system.AddClientEvent(new SerNewEvent { SituationType = EventManager.AlarmActive, SourceDeviceID = panel.Id,
                    Properties = new Dictionary<string, object> { ["alarm_input_id"] = fence.Id } });
                var events = new List<EventInfo>();
                using (repository.EventManager.RetroactiveEvents.Subscribe(events.Add))
                {
                    await repository.EventManager.GetRetroactiveEvents();
                }

                Assert.Single(events, e => e.IsAlarmInput && e.AlarmInputId == fence.Id);
                // The unlock sent the door's event.
                Assert.Single(events, e => e.IsAccessPoint && e.AccessPointId == door.ID);
            }
        }

        [Fact]
        public async Task ASystemThatWasDownAtTheFirstCallIsReachedOnceItIsBack()
        {
            var host = "maps-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("maps", "pw");
            store.AddDrawing("Lobby", "serenity", DrawingImageType.Png, new byte[] { 1 });
            var repository = NewRepository(new Uri($"http://{host}/"), "maps", "pw");

            store.Offline = true;
            Assert.StartsWith("Unable to connect", (await Assert.ThrowsAnyAsync<Exception>(() => repository.GetMaps())).Message);
            store.Offline = false;

            Assert.Equal(new[] { "Lobby" }, (await repository.GetMaps()).Select(m => m.Name));
        }

        private class NullLogger : Common.Logging.ILogger
        {
            public void Log(string msg, string path = "", string memberName = "", int lineNumber = 0) { }
            public void Log(Exception e, string path = "", string memberName = "", int lineNumber = 0) { }
            public void Log(string msg, Exception e, string path = "", string memberName = "", int lineNumber = 0) { }
            public void LogThenThrow(Exception e, string path = "", string memberName = "", int lineNumber = 0) => throw e;
            public void Log(string message, Category category, Priority priority) { }
        }
    }
}
