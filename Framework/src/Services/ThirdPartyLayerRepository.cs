/*
 * Discovers plugin layers and publishes them as layer models. The first GetAllLayers call runs
 * StartDiscovery through a Lazy, and every caller receives the same ReplaySubject, so late
 * subscribers still get every model published so far. Manifests come from two folders: the one
 * holding the executing assembly first, then the configured GeoLayersPath. Each manifest becomes
 * an ExternalLayerModel that shares a single ExternalLayerService.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Reflection;
using Framework.Logging;
using Framework.Models;
using Framework.Models.Interfaces;
using VxMap.API.Services;

namespace Framework.Services
{
    public partial class ThirdPartyLayerRepository
    {
        private readonly ExternalLayerService _externalLayerService;
        private readonly Lazy<ReplaySubject<IThirdPartyLayerModel>> _getObservable;
        protected ReplaySubject<IThirdPartyLayerModel> DiscoveredPlugins { get; }

        protected static TimeSpan DiscoveryTimeout
        {
            get { return TimeSpan.FromMinutes(2.0); }
        }

        public ThirdPartyLayerRepository(IThirdPartyLayerHost map, ILogger logger, IVxRepository vxRepository)
        {
            DiscoveredPlugins = new ReplaySubject<IThirdPartyLayerModel>();
            // Lazy's default thread-safe mode ensures StartDiscovery runs once, even when
            // GetAllLayers is called concurrently.
            _getObservable = new Lazy<ReplaySubject<IThirdPartyLayerModel>>(() =>
            {
                StartDiscovery();
                return DiscoveredPlugins;
            });
            _externalLayerService = new ExternalLayerService(map, logger, vxRepository);
        }

        public IObservable<IThirdPartyLayerModel> GetAllLayers()
        {
            return _getObservable.Value;
        }

        private IObservable<LayerManifest> GetManifests()
        {
            var location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var adjacentFolder = GetManifests(location);

            var layersFolder = Properties.Settings.Default.GeoLayersPath;
            var configuredFolder = GetManifests(layersFolder);

            // Both discoveries start when this method runs, but Concat emits every manifest from
            // the adjacent folder before any from the configured one.
            return adjacentFolder.Concat(configuredFolder);
        }

        private IObservable<LayerManifest> GetManifests(string path)
        {
            return _externalLayerService.DoDiscovery(path).ToObservable().SelectMany(p => p);
        }

        private ExternalLayerModel CreateLayerModel(LayerManifest m)
        {
            // The model is created unloaded; the plugin assembly is loaded only when Load is
            // called on it.
            return new ExternalLayerModel(m, _externalLayerService);
        }

        private void DiscoveredLayerFailure(Exception e)
        {
            // OnError ends the subject, and the replay then delivers this error to any later
            // subscriber.
            DiscoveredPlugins.OnError(new Exception("Error during TPL discovery.", e));
        }
    }
}
