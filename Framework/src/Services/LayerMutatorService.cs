/*
 * Gives a plugin a remotable handle for changing features on its map layer; each call forwards to
 * the layer built by MapProxyService.
 */
using System.Collections.Generic;
using Framework.Models.Interfaces;
using VxMap.API.Layers;
using VxMap.API.Util;
using VxMap.API.Models;
using VxMap.API.Models.Geometry;

namespace Framework.Services
{
    /// <summary>
    /// Derives from MarshalByRefNoCleanup so a plugin in another AppDomain calls it through a
    /// proxy.
    /// </summary>
    internal class LayerMutatorService : MarshalByRefNoCleanup, ILayerMutator
    {
        private readonly IThirdPartyLayer<Geometry> _mapLayer;

        public LayerMutatorService(IThirdPartyLayer<Geometry> mapLayer)
        {
            _mapLayer = mapLayer;
        }

        public void AddFeatures(IReadOnlyCollection<Feature> features)
        {
            // The task returned by the layer is not awaited, so this method returns once the call
            // has started.
            _mapLayer.AddFeatures(features);
        }

        public void UpdateFeatures(IReadOnlyCollection<Feature> features)
        {
            _mapLayer.UpdateFeatures(features);
        }

        public void RemoveFeatures(IReadOnlyCollection<Feature> features)
        {
            _mapLayer.RemoveFeatures(features);
        }
    }
}
