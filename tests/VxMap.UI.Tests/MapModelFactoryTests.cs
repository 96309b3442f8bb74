using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Common.IO;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using Dranetia.Serenity.Utils;
using VxMap.Business.Models;
using VxMap.UI.Models;
using VxMap.UI.Services;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;
using Xunit;

namespace VxMap.UI.Tests
{
    public class MapModelFactoryTests
    {
        private static MapModelFactory NewFactory() => new MapModelFactory(null, null, null, null, new SettingsManager(null, null, null), null);

        [Fact]
        public async Task AnImageMapThatTheRepositoryListsOpensAsARasterMap()
        {
            var store = SerenityStore.ForHost("localhost");
            store.AddUser("rastermaps", "pw");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var server = new SerenityHttpServer("localhost", port))
            {
                var lobby = store.AddDrawing("Lobby", "serenity", DrawingImageType.Png, new byte[] { 1 });
                var plan = store.AddDrawing("Plan", "serenity", DrawingImageType.DWG);
                var auth = new AuthModel { HostBase = server.BaseUri, UserName = "rastermaps" };
                auth.Password.AppendChar('p');
                auth.Password.AppendChar('w');
                var repository = new VxRepository(auth, new SerClientFactory(null, new SerenitySerializer()), new SerRepository(), null, new FileIO());

                var maps = await repository.GetMaps();
                var model = NewFactory().CreateMapModel(maps.Single(m => m.ID == lobby.ID).Drawing);

                Assert.IsType<RasterMapModel>(model);
                Assert.Equal(lobby.ID, model.ID);
                Assert.DoesNotContain(maps, m => m.ID == plan.ID);
            }
        }

        [Fact]
        public void OtherImagesAndProvidersAreRefused()
        {
            Assert.Throws<NotSupportedException>(() => NewFactory().CreateMapModel(new Drawing("serenity", DrawingImageType.DWG)));
            Assert.Throws<NotImplementedException>(() => NewFactory().CreateMapModel(new Drawing("google", DrawingImageType.Raster)));
        }

        private class Drawing : ISerDrawing
        {
            public Drawing(string provider, DrawingImageType imageType)
            {
                Provider = provider;
                ImageType = imageType;
            }

            public string ID => "d1";
            public string Name { get; set; } = "Lobby";
            public string Provider { get; set; }
            public DrawingImageType ImageType { get; }
            public DateTime? LastModified => null;
            public string ImageUri => null;
            public Task<ISerMarker> AddMarker(SerNewMarker newMarker) => Task.FromResult<ISerMarker>(null);
            public Dranetia.Serenity.Interfaces.Custom.ISerMapSettings MapSettings { get; set; }
            public Task<bool> DeleteAsync() => Task.FromResult(false);
            public Task<IList<ISerMarker>> GetMarkers(Func<PageData<ISerMarker>, bool> pageCallback = null, bool arg1 = false) => Task.FromResult<IList<ISerMarker>>(new List<ISerMarker>());
            public Task Refresh() => Task.CompletedTask;
            public Task<bool> SaveAsync() => Task.FromResult(false);
            public Task<Dranetia.Serenity.Utils.SerenityResponse> SetImage(string filePath = null, DrawingImageType imageType = default) => Task.FromResult<Dranetia.Serenity.Utils.SerenityResponse>(null);

            public Task DownloadImage(string filePath) => Task.CompletedTask;
        }
    }
}
