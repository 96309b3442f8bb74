/*
 * Acts as the IMap handed to one plugin and as the box from which MapLayerModel reads that
 * plugin's map layer. The plugin calls GetMutatorForLayer once to have the map create its layer
 * and receives a remotable mutator. The plugin reads data sources through a wrapped repository.
 */
using Framework.Logging;
using Framework.Models;
using Framework.Models.Interfaces;
using System;
using Common.Container;
using VxMap.API;
using VxMap.API.Layers;
using VxMap.API.Models;
using VxMap.API.Models.Geometry;
using VxMap.API.Services;
using VxMap.API.Util;

namespace Framework.Services
{
    //do not seal this class, it must remain unsealed to be inherited over appdomains
    internal class MapProxyService : MarshalByRefNoCleanup, IMap, IBoxFor<IThirdPartyLayer>
    {
        private readonly LayerManifest _manifest;
        private readonly IThirdPartyLayerHost _mapView;
        private readonly ILogger _logger;
        /// <summary>
        /// Null until GetMutatorForLayer runs, and set at most once per proxy.
        /// </summary>
        private IThirdPartyLayer<Geometry> _layer;

        public MapProxyService(LayerManifest manifest, IThirdPartyLayerHost mapView, ILogger logger, IVxRepository repository)
        {
            _manifest = manifest;
            _mapView = mapView;
            _logger = logger;
            VxRepository = new ThirdPartyDataAccess(repository);
        }

        public IVxRepository VxRepository { get; }

        IThirdPartyLayer IBoxFor<IThirdPartyLayer>.Item => _layer;

        public ILayerMutator GetMutatorForLayer<T>(LayerMetadata<T> metaData) where T : Geometry
        {
            // A second call throws, so each proxy yields at most one map layer.
            if (_layer != null)
            {
                throw new InvalidOperationException("The mutator for this layer has already been retrieved.");
            }
            _logger.Log($"Creating map layer for {_manifest.Name}.");
            // Stored before the mutator is returned so MapLayerModel can show, hide or remove this
            // layer.
            _layer = _mapView.CreateThirdPartyLayer(metaData);
            return new LayerMutatorService(_layer);
        }
    }
}
