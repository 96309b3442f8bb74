using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Framework.Models.Interfaces;
using Framework.Services;
using VxMap.API;
using VxMap.API.Layers;
using VxMap.API.Models;
using VxMap.API.Models.DataSource;
using VxMap.API.Models.Geometry;
using VxMap.API.Services;
using Xunit;

namespace Framework.Tests
{
    /// <summary>A third-party layer built on the API, loaded in its own domain: it asks the map for its layer and adds one point.</summary>
    public class PointLayer : VxMap.API.Util.MarshalByRefNoCleanup, IGeoLayer
    {
        public PointLayer(IMap map)
        {
            var name = new Field("NAME", 50);
            var mutator = map.GetMutatorForLayer<MapPoint>(new LayerMetadata<MapPoint>.Builder().AddFields(new[] { name }));
            mutator.AddFeatures(new[] { new Feature(new MapPoint(40.1, -97.6), new Dictionary<Field, object> { { name, "Gate" } }) });
        }

        public void Close() { }
    }

    public class NoMapLayer
    {
        public NoMapLayer(int unused) { }
    }

    public class ThirdPartyLayerRepositoryTests : IDisposable
    {
        private readonly string _folder;

        public ThirdPartyLayerRepositoryTests()
        {
            // Discovery searches the folder beside the Framework assembly, so the manifests go below it.
            _folder = Path.Combine(Path.GetDirectoryName(typeof(ThirdPartyLayerRepository).Assembly.Location), "layers-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        private void WriteManifest(string sub, string id, string className)
        {
            var dir = Directory.CreateDirectory(Path.Combine(_folder, sub)).FullName;
            var assembly = Path.Combine("..", "..", Path.GetFileName(typeof(PointLayer).Assembly.Location));
            File.WriteAllText(Path.Combine(dir, "geolayer.json"),
                $"{{\"Id\":\"{id}\",\"Name\":\"{sub}\",\"Version\":\"1.0\",\"Key\":\"k\",\"AssemblyPath\":\"{assembly.Replace("\\", "\\\\")}\",\"ClassName\":\"{className}\"}}");
        }

        [Fact]
        public async Task DiscoversValidManifestsAndLoadsTheLayerIntoTheHost()
        {
            WriteManifest("points", Guid.NewGuid().ToString(), typeof(PointLayer).FullName);
            WriteManifest("badid", "layer-1", typeof(PointLayer).FullName);
            var host = new Host();

            var layers = await new ThirdPartyLayerRepository(host, new NullLogger(), new NoRepository()).GetAllLayers().ToList();

            var model = Assert.Single(layers);
            Assert.Equal("points", model.Name);
            Assert.False(model.IsLoaded);

            await model.Load();
            Assert.True(model.IsLoaded);
            var layer = Assert.Single(host.Layers);
            Assert.Equal("Gate", layer.Added.Single().Attributes.Values.Single());
            model.IsVisible = true;
            Assert.True(layer.IsVisible);

            await model.Unload();
            Assert.False(model.IsLoaded);
            Assert.Empty(host.Layers);
        }

        [Fact]
        public async Task ALayerClassWithoutAUsableConstructorFailsToLoad()
        {
            WriteManifest("nomap", Guid.NewGuid().ToString(), typeof(NoMapLayer).FullName);

            var model = Assert.Single(await new ThirdPartyLayerRepository(new Host(), new NullLogger(), new NoRepository()).GetAllLayers().ToList());

            await Assert.ThrowsAnyAsync<Exception>(() => model.Load());
            Assert.False(model.IsLoaded);
        }

        private class Host : IThirdPartyLayerHost
        {
            public List<HostLayer> Layers { get; } = new List<HostLayer>();

            public IThirdPartyLayer<T> CreateThirdPartyLayer<T>(LayerMetadata<T> layerMetadata) where T : Geometry
            {
                var layer = new HostLayer<T>();
                Layers.Add(layer);
                return layer;
            }

            public void RemoveLayer(IThirdPartyLayer layer) => Layers.Remove((HostLayer)layer);
        }

        private class HostLayer : IThirdPartyLayer
        {
            public List<Feature> Added { get; } = new List<Feature>();
            public bool IsVisible { get; set; }
            public bool IsLabelVisibilityEnabled { get; set; }
            public bool HasToolTipDefinition => false;
        }

        private class HostLayer<T> : HostLayer, IThirdPartyLayer<T> where T : Geometry
        {
            public Task AddFeatures(IReadOnlyCollection<Feature> features) { Added.AddRange(features); return Task.CompletedTask; }
            public Task UpdateFeatures(IReadOnlyCollection<Feature> features) => Task.CompletedTask;
            public Task RemoveFeatures(IReadOnlyCollection<Feature> features) => Task.CompletedTask;
        }

        private class NullLogger : Framework.Logging.ILogger
        {
            public void Log(string msg, string path = "", string memberName = "", int lineNumber = 0) { }
            public void Log(Exception e, string path = "", string memberName = "", int lineNumber = 0) { }
        }

        private class NoRepository : IVxRepository
        {
            public IObservable<IDataSource> GetAllDataSources() => Observable.Empty<IDataSource>();
        }
    }
}
