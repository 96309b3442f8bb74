/*
 * Wraps a plugin layer created inside its own AppDomain and ties the domain's lifetime to that
 * layer.
 */
using System;
using VxMap.API.Layers;

namespace Framework.Models
{
    internal class LoadedLayer : IGeoLayer
    {
        private readonly AppDomain _appDomain;
        private readonly IGeoLayer _wrappedLayer;

        public LoadedLayer(IGeoLayer layer, AppDomain appDomain)
        {
            _wrappedLayer = layer;
            _appDomain = appDomain;
        }
        public void Close()
        {
            _wrappedLayer.Close();
            // The domain is unloaded only after the layer's Close, so Close still runs against
            // live code in that domain.
            AppDomain.Unload(_appDomain);
        }
    }
}
