/*
 * Pairs the loaded plugin layer with the box that holds the map layer the plugin creates.
 * Visibility and labels act on that map layer; until the plugin has created one they read as false
 * and ignore writes. Close removes the map layer from the map before closing the plugin layer.
 */
using Framework.Models.Interfaces;
using Common.Container;
using VxMap.API;
using VxMap.API.Layers;

namespace Framework.Models
{
    internal class MapLayerModel : IGeoLayer
    {
        private readonly IGeoLayer _wrappedLayer;
        private readonly IThirdPartyLayerHost _map;
        /// <summary>
        /// This is the MapProxyService given to the plugin, whose Item stays null until the plugin
        /// requests a mutator.
        /// </summary>
        private readonly IBoxFor<IThirdPartyLayer> _layerBox;

        public MapLayerModel(IGeoLayer layer, IThirdPartyLayerHost map, IBoxFor<IThirdPartyLayer> layerBox)
        {
            _wrappedLayer = layer;
            _map = map;
            _layerBox = layerBox;
        }

        public bool IsVisible
        {
            get { return _layerBox.Item?.IsVisible ?? false; }
            set
            {
                var layer = _layerBox.Item;
                if (layer != null) layer.IsVisible = value;
            }
        }
        public bool IsLabelVisibilityEnabled
        {
            get { return _layerBox.Item?.IsLabelVisibilityEnabled ?? false; }
            set
            {
                var layer = _layerBox.Item;
                if (layer != null) layer.IsLabelVisibilityEnabled = value;
            }
        }

        public void Close()
        {
            if (_layerBox.Item != null) _map.RemoveLayer(_layerBox.Item);
            // Closed after the map layer is removed; for a LoadedLayer this also unloads the
            // plugin's AppDomain.
            _wrappedLayer.Close();
        }
    }
}
