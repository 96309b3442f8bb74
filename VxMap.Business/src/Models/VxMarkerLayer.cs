/*
 * Adapts an Esri feature collection layer to the app's layer model. Visibility reads and writes go
 * straight to the wrapped layer, and tooltips come from the injected factory. Labels on every
 * sublayer are rebuilt when the label colour or placement setting changes. The constructor
 * subscribes to settings changes and Dispose unsubscribes, so Dispose must be called before the
 * settings object stops holding this layer. Load and Unload do nothing, and the id lookup always
 * returns None.
 */
namespace VxMap.Business.Models
{
    public class VxMarkerLayer : Interfaces.Models.ILayerModel, System.IDisposable, EsriImpl.Models.IEsriLayer, Interfaces.IVxLayer
    {
        // Dependencies
        private readonly Common.Logging.ILogger _logger;
        private readonly Services.IFeatureTooltipFactory _tooltipFactory;
        private readonly EsriImpl.Models.IEsriSettings _settings;

        private readonly Esri.ArcGISRuntime.Mapping.FeatureCollectionLayer _layer;

        public VxMarkerLayer(Esri.ArcGISRuntime.Mapping.FeatureCollectionLayer layer, Common.Logging.ILogger logger, Services.IFeatureTooltipFactory tooltipFactory, EsriImpl.Models.IEsriSettings settings)
        {
            _settings = settings;
            _layer = layer;
            _logger = logger;
            _tooltipFactory = tooltipFactory;

            // Name is copied once, so a later rename of the wrapped layer is not reflected.
            Name = _layer.Name;
            IsBaseLayer = false;
            IsLabelVisibilityEnabled = false;
	        HasToolTipDefinition = true;

            _settings.PropertyChanged += Settings_PropertyChanged;

            // Applies the current settings now, because the handler only reacts to later changes.
            RefreshLabelDefinitions();
        }

        // Interface Properties
        // --------------------------------
        public string Name { get; }
        /// <summary>
        /// Only set from outside; Load and Unload never change it.
        /// </summary>
        public bool IsLoaded { get; set; }

        public bool IsVisible
        {
            get { return _layer.IsVisible; }
            set { _layer.IsVisible = value; }
        }

        public bool IsBaseLayer { get; }
        public bool IsLabelVisibilityEnabled { get; set; }
        public bool HasToolTipDefinition { get; }

        public Esri.ArcGISRuntime.Mapping.Layer Layer => _layer;

        /// <summary>
        /// Passes the feature straight to the factory with no check.
        /// </summary>
        public System.Windows.UIElement GetToolTip(Esri.ArcGISRuntime.Data.Feature identifiedFeature)
        {
	        return _tooltipFactory.Get(identifiedFeature);
        }

        public System.Threading.Tasks.Task Load()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public System.Threading.Tasks.Task Unload()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        // --------------------------------
        // Labels
        // --------------------------------
        private void RefreshLabelDefinitions()
        {
            // A null, empty or blank placement turns labels off on each sublayer. Otherwise one
            // definition built from the settings and VXCAMERANUMBER replaces any existing ones.
            if (string.IsNullOrWhiteSpace(_settings.LabelPlacement))
            {
                // The foreach casts each sublayer to FeatureLayer, so a sublayer of another type
                // throws InvalidCastException.
                foreach (Esri.ArcGISRuntime.Mapping.FeatureLayer layer in _layer.Layers)
                {
                    layer.LabelDefinitions.Clear();
                    layer.LabelsEnabled = false;
                }
            }
            else
            {
                // One FeatureLabel is built per refresh, and its Definition is added to every
                // sublayer.
                var featureLabel = new EsriImpl.Models.FeatureLabel(_settings, "VXCAMERANUMBER");
                foreach (Esri.ArcGISRuntime.Mapping.FeatureLayer layer in _layer.Layers)
                {
                    layer.LabelsEnabled = true;
                    // Clearing before adding keeps exactly one definition per sublayer across
                    // repeated refreshes.
                    layer.LabelDefinitions.Clear();
                    layer.LabelDefinitions.Add(featureLabel.Definition);
                }
            }
        }
        private void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these two names trigger a rebuild, and string.Equals compares them ordinally
            // and case-sensitively.
            if (e.PropertyName.Equals("LabelColor") || e.PropertyName.Equals("LabelPlacement"))
            {
                RefreshLabelDefinitions();
            }
        }

        // --------------------------------
        // Lookups
        // --------------------------------
        public API.Util.Maybe<Esri.ArcGISRuntime.Data.Feature> GetFeatureById(System.Guid id)
        {
	        // No lookup is done: every id yields None.
	        return API.Util.Maybe<Esri.ArcGISRuntime.Data.Feature>.None;
        }

        public void Dispose()
        {
            // Stops settings changes from reaching this layer; the wrapped Esri layer itself is
            // left untouched.
            _settings.PropertyChanged -= Settings_PropertyChanged;
        }
    }
}
