/*
 * Extends the ArcGIS Map to host application layers, mapping each ArcGIS sublayer to the
 * IEsriLayer wrapper that owns it so that features found on the map can be traced back to their
 * wrapper. Layers come in through AddFeatureCollectionLayer or CreateThirdPartyLayer, which add
 * them to OperationalLayers and to the mapping. RemoveLayer takes them out of both. Queries,
 * lookup by id and selection work over the feature layers inside the feature collection layers,
 * mostly only the visible ones. The static constructor licenses and initializes the ArcGIS runtime
 * once, before any instance exists.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using EsriImpl.Layers;
using EsriImpl.Renderers;
using Framework.Models.Interfaces;
using Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using VxMap.API.Models;
using VxMap.API.Util;
using DrawingColor = System.Drawing.Color;
using VxGeometry = VxMap.API.Models.Geometry.Geometry;
using Feature = Esri.ArcGISRuntime.Data.Feature;

namespace EsriImpl.Models
{
    public class VxEsriMap : Map, IThirdPartyLayerHost
    {
        /// <summary>
        /// Read once from the WPF application resources and applied as the selection color to
        /// sublayers added through AddFeatureCollectionLayer.
        /// </summary>
        static readonly Color SELECTION_COLOR;

        /// <summary>
        /// Keys are ArcGIS sublayers and values are the wrappers that own them; several keys can
        /// point to the same wrapper.
        /// </summary>
        readonly Dictionary<Layer, IEsriLayer> _layerMap;
        readonly object _gate = new object();

        internal CameraSymbolModel CameraSymbol { get; }

        /// <summary>
        /// Runs once before the type is first used. If the color resource is missing or is not a
        /// WPF color, the cast throws and every later use of VxEsriMap fails with a
        /// TypeInitializationException.
        /// </summary>
        static VxEsriMap()
        {
            SELECTION_COLOR = LoadColor("ColorActiveA");

            Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.SetLicense("<ARCGIS_RUNTIME_LICENSE_KEY>");
           Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.Initialize();
        }

        static DrawingColor LoadColor(string resourceKey)
        {
            // Needs a running WPF Application whose resources hold a System.Windows.Media.Color
            // under the key; the alpha, red, green and blue channels are copied one to one.
            var color = (System.Windows.Media.Color)System.Windows.Application.Current.Resources[resourceKey];
            return DrawingColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        public VxEsriMap(RendererFactory rendererFactory) : this(new Basemap(), rendererFactory)
        {
        }

        public VxEsriMap(Basemap basemap, RendererFactory rendererFactory)
        {
            Basemap = basemap;

            _layerMap = new Dictionary<Layer, IEsriLayer>();

            CameraSymbol = rendererFactory.CameraSymbolModel;
        }

        public IReadOnlyCollection<IVxLayer> Layers => _layerMap.Values;

        /// <summary>
        /// Takes the snapshot under the lock. The sequences below are lazy and take a fresh
        /// snapshot each time they are enumerated.
        /// </summary>
        IReadOnlyList<FeatureCollectionLayer> FeatureCollectionLayers
        {
            get
            {
                lock (_gate)
                    return OperationalLayers.OfType<FeatureCollectionLayer>().ToList();
            }
        }

        IEnumerable<FeatureCollectionLayer> VisibleFeatureCollectionLayers =>
            FeatureCollectionLayers.Where(p => p.IsVisible);

        IEnumerable<FeatureLayer> FeatureLayers =>
            FeatureCollectionLayers.SelectMany(p => p.SublayerContents.OfType<FeatureLayer>());

        IEnumerable<FeatureLayer> VisibleFeatureLayers =>
            VisibleFeatureCollectionLayers.SelectMany(p => p.SublayerContents.OfType<FeatureLayer>());

        IEnumerable<FeatureCollectionTable> VisibleFeatureCollectionTables =>
            VisibleFeatureLayers.Select(p => p.FeatureTable).OfType<FeatureCollectionTable>();

        public void AddFeatureCollectionLayer(FeatureCollectionLayer esriLayer, IEsriLayer layerToAdd)
        {
            lock (_gate)
                OperationalLayers.Add(esriLayer);

            // Only sublayers not yet mapped get the selection color and an entry, so a sublayer
            // keeps its first wrapper and adding it again does not throw.
            foreach (var item in esriLayer.Layers)
            {
                if (!_layerMap.ContainsKey(item))
                {
                    item.SelectionColor = SELECTION_COLOR;
                    _layerMap.Add(item, layerToAdd);
                }
            }
        }


        public void RemoveLayer(IVxLayer layer)
        {
            var esriLayer = ValidateLayerForRemoval(layer);

            RemoveLayer(esriLayer);
        }

        public void RemoveLayer(IThirdPartyLayer layer)
        {
            var esriLayer = ValidateLayerForRemoval(layer);

            RemoveLayer(esriLayer);
        }

        public IThirdPartyLayer<T> CreateThirdPartyLayer<T>(LayerMetadata<T> layerMetadata) where T : VxGeometry
        {
            lock (_gate)
            {
                EsriOperationalLayer<T> thirdPartyLayer;
                // Camera metadata gets the camera-specific layer; any other metadata gets the
                // generic operational layer.
                if (layerMetadata is CameraLayerMetadata metadata)
                    thirdPartyLayer = new EsriCameraLayer(metadata) as EsriOperationalLayer<T>;
                else
                    thirdPartyLayer = new EsriOperationalLayer<T>(layerMetadata);

                OperationalLayers.Add(thirdPartyLayer.Layer);
                // Only the first sublayer is mapped, and Dictionary.Add throws if that sublayer is
                // already a key.
                _layerMap.Add(thirdPartyLayer.Layer.Layers.First(), thirdPartyLayer);

                return thirdPartyLayer;
            }
        }

        IEsriLayer ValidateLayerForRemoval<T>(T layer)
        {
            if (!(layer is IEsriLayer esriLayer))
            {
                // Rejects layers of any other implementation before the map is touched.
                throw new InvalidOperationException($"{nameof(VxEsriMap)} only handles {nameof(IEsriLayer)}.");
            }

            return esriLayer;
        }

        void RemoveLayer(IEsriLayer layer)
        {
            OperationalLayers.Remove(layer.Layer);

            var numbers = _layerMap.Where(p => p.Value.Equals(layer));
            // The keys are copied into a list first, because removing entries from a dictionary
            // while enumerating it throws.
            foreach (var item in numbers.Select(p => p.Key).ToList())
            {
                _layerMap.Remove(item);
            }
        }

        /// <summary>
        /// Virtual so that a subclass can supply another proxy; the default wraps the camera with
        /// the symbol set held by this map.
        /// </summary>
        internal virtual IGraphicFeatureProxy GetGraphicProxy(CameraFeature feature)
        {
            return new GraphicCameraFeature(feature, CameraSymbol);
        }

        public IEsriLayer FindLayer(FeatureLayer layerToLookFor)
        {
            // Leaves null when the feature layer was never mapped.
            _layerMap.TryGetValue(layerToLookFor, out var layer);

            return layer;
        }

        /// <summary>
        /// Returns the features in visible collection tables that cross, contain or lie within the
        /// given geometry; a null geometry gives an empty list.
        /// </summary>
        internal async Task<IReadOnlyCollection<Feature>> GetFeaturesIn(Geometry geometry)
        {
            var features = new List<Feature>();

            if (geometry is null)
                return features;

            var query = new QueryParameters
            {
                Geometry = GeometryEngine.Buffer(geometry, 0),
                SpatialRelationship = SpatialRelationship.Crosses | SpatialRelationship.Contains | SpatialRelationship.Within
            };

            // Tables are queried one after another, and the results are appended in table order.
            foreach (var layer in VisibleFeatureCollectionTables)
            {
                var result = await layer.QueryFeaturesAsync(query);
                features.AddRange(result.ToList());
            }
            return features;
        }

        /// <summary>
        /// Walks the mapping in dictionary order and returns the first hit from the wrapper of a
        /// visible sublayer. A wrapper mapped to several visible sublayers may be asked more than
        /// once, and None is returned when no visible layer has the id.
        /// </summary>
        internal Maybe<Feature> GetFeatureById(Guid id)
        {
            foreach (var pair in _layerMap)
            {
                if (pair.Key.IsVisible)
                {
                    var features = pair.Value.GetFeatureById(id);
                    if (features.Any())
                    {
                        return features;
                    }
                }
            }

            return Maybe<Feature>.None;
        }

        internal void SetOpacity(double opacity)
        {
            // ToList forces the lazy Select, whose projection does the assignment; without it no
            // opacity would be set.
            AllLayers.Select(p => p.Opacity = opacity).ToList();
        }

        internal async Task<IEnumerable<Feature>> GetSelectedFeatures()
        {
            // this is per FeatureLayer; not one call to the base FeatureTable to get all the selected features
            return (await Task.WhenAll(VisibleFeatureLayers.Select(p => p.GetSelectedFeaturesAsync()))).SelectMany(p => p);
        }

        /// <summary>
        /// Adds to the layer's existing selection without clearing it first, unlike
        /// CameraFeature.Select.
        /// </summary>
        internal void SelectFeature(Feature feature)
        {
            feature.FeatureTable.FeatureLayer.SelectFeature(feature);
        }

        internal void SelectFeatures(IEnumerable<Feature> features)
        {
            foreach (var item in features)
            {
                SelectFeature(item);
            }
        }

        internal void ClearSelection()
        {
            // Clears every feature layer, including hidden ones, while the queries above see only
            // visible layers.
            foreach (var item in FeatureLayers)
            {
                item.ClearSelection();
            }
        }
    }
}
