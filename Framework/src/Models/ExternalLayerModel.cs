/*
 * Models a discovered plugin layer that loads on demand. Load asks ExternalLayerService to load
 * the manifest and keeps the resulting MapLayerModel until Unload closes it. Visibility and label
 * state pass through to that model, and both read as false while nothing is loaded.
 */
using Framework.Logging;
using Framework.Models.Interfaces;
using Framework.Services;
using System.Threading.Tasks;
using VxMap.API;

namespace Framework.Models
{
    internal class ExternalLayerModel : IThirdPartyLayerModel
    {
        private readonly LayerManifest _layerManifest;
        private readonly ExternalLayerService _mapService;
        /// <summary>
        /// Null until Load completes and null again after Unload; IsLoaded reports this.
        /// </summary>
        private MapLayerModel _layer;

        public ExternalLayerModel(LayerManifest layerManifest, ExternalLayerService mapService)
        {
            _layerManifest = layerManifest;
            _mapService = mapService;
        }

        public string Name
        {
            get { return _layerManifest.Name; }
        }

        public bool IsLoaded
        {
            get { return _layer != null; }
        }

        public bool IsVisible
        {
            get { return _layer?.IsVisible ?? false; }
            // Setting requires a loaded layer, because _layer is dereferenced here without a null
            // check.
            set { _layer.IsVisible = value; }
        }

        public bool IsLabelVisibilityEnabled
        {
            get { return _layer?.IsLabelVisibilityEnabled ?? false; }
            set { _layer.IsLabelVisibilityEnabled = value; }
        }

        public bool IsBaseLayer
        {
            get { return false; }
        }

        public async Task Load()
        {
            _layer = await _mapService.LoadLayer(_layerManifest);
        }

        public Task Unload()
        {
            try
            {
                _layer.Close();
            }
            finally
            {
                // Cleared in finally so the model reads as unloaded even when Close throws.
                _layer = null;
            }
            return Task.CompletedTask;
        }
    }
}
