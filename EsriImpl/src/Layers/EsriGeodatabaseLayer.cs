/*
 * Wraps an existing feature layer as a layer model whose labels follow shared settings. The
 * constructor subscribes to settings change notifications and builds the labels once. Later
 * changes to label color or placement rebuild them, and Dispose unsubscribes so the settings
 * object no longer holds this instance. Load and Unload complete at once, and visibility and name
 * come straight from the wrapped layer.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping;
using EsriImpl.Models;
using EsriImpl.Util;
using Interfaces.Models;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using VxMap.API.Util;

namespace EsriImpl.Layers
{
    public class EsriGeodatabaseLayer : ILayerModel, IDisposable
    {
        private readonly FeatureLayer _layer;
        private readonly IEsriSettings _settings;
        private const string TEXT_ATTRIBUTE_NAME = "Text";

        public EsriGeodatabaseLayer(FeatureLayer layer, IEsriSettings settings)
        {
            _layer = layer;
            _settings = settings;
            _settings.PropertyChanged += Settings_PropertyChanged;
            RefreshLabelDefinitions();
        }

        public bool IsVisible
        {
            get => _layer.IsVisible;
            set => _layer.IsVisible = value;
        }

        public bool IsLabelVisibilityEnabled
        {
            get; set;
        }

        public bool HasToolTipDefinition => false;

        public string Name => _layer.Name;
        public bool IsLoaded { get; private set; }

        public UIElement GetToolTip(Feature identifiedFeature)
        {
            return null;
        }

        public virtual bool IsBaseLayer => true;

        public Task Load()
        {
            return Task.CompletedTask;
        }

        public Task Unload()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Turns labels off and clears all definitions when placement is blank or whitespace.
        /// Otherwise it replaces any earlier definitions with exactly one, built over the "Text"
        /// attribute.
        /// </summary>
        private void RefreshLabelDefinitions()
        {
            if (string.IsNullOrWhiteSpace(_settings.LabelPlacement))
            {
                _layer.LabelDefinitions.Clear();
                _layer.LabelsEnabled = false;
                return;
            }

            var labelDef = new FeatureLabel(_settings, TEXT_ATTRIBUTE_NAME);
            _layer.LabelsEnabled = true;
            // Clearing before adding keeps repeated refreshes from stacking duplicate definitions.
            _layer.LabelDefinitions.Clear();
            _layer.LabelDefinitions.Add(labelDef.Definition);
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other setting leave the labels as they are.
            if (e.PropertyName.Equals(nameof(IEsriSettings.LabelColor)) ||
                e.PropertyName.Equals(nameof(IEsriSettings.LabelPlacement)))
            {
                RefreshLabelDefinitions();
            }
        }

        public Maybe<Feature> GetFeatureById(Guid id)
        {
            return Maybe<Feature>.None;
        }

        public void Dispose()
        {
            _settings.PropertyChanged -= Settings_PropertyChanged;
        }
    }
}
