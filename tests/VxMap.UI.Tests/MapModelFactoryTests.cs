using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using VxMap.Business.Models;
using VxMap.UI.Models;
using VxMap.UI.Services;
using Xunit;

namespace VxMap.UI.Tests
{
    public class MapModelFactoryTests
    {
        private static MapModelFactory NewFactory() => new MapModelFactory(null, null, null, null, new SettingsManager(null, null, null), null);

        [Fact]
        public void AnImageDrawingThatTheRepositoryListsGetsARasterModel()
        {
            var model = NewFactory().CreateMapModel(new Drawing("serenity", DrawingImageType.Png));

            Assert.IsType<RasterMapModel>(model);
            Assert.Equal("d1", model.ID);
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
