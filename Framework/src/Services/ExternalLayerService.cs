/*
 * Sits between layer models and GeoLayerProvider. It forwards discovery requests. For each load it
 * builds a MapProxyService to serve as the plugin's map, loads the plugin against that proxy, and
 * wraps both in a MapLayerModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Framework.Logging;
using Framework.Models;
using Framework.Models.Interfaces;
using VxMap.API.Services;

namespace Framework.Services
{
    internal class ExternalLayerService
    {
        private readonly GeoLayerProvider geoLayerProvider;
        private readonly IThirdPartyLayerHost _mapView;
        private readonly ILogger _logger;
        private readonly IVxRepository _repository;

        public ExternalLayerService(IThirdPartyLayerHost mapView, ILogger logger, IVxRepository repository)
        {
            geoLayerProvider = new GeoLayerProvider(logger);
            _mapView = mapView;
            _logger = logger;
            _repository = repository;
        }

        public Task<List<LayerManifest>> DoDiscovery(string path)
        {
            return geoLayerProvider.LoadManifests(path);
        }

        internal async Task<MapLayerModel> LoadLayer(LayerManifest manifest)
        {
            // A fresh proxy is built for every load, so each plugin layer gets its own map-layer
            // slot and its own one-time mutator.
            var mapProxy = new MapProxyService(manifest, _mapView, _logger, _repository);
            // The proxy is passed twice: as IMap to the plugin, and as the box from which
            // MapLayerModel reads the created map layer.
            return new MapLayerModel(await geoLayerProvider.LoadGeoLayer(manifest, mapProxy), _mapView, mapProxy);
        }
    }
}
