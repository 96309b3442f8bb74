/*
 * Wraps a feature collection as a map layer whose features are kept in sync with the application's
 * own feature models. The constructor builds a table from the layer metadata's fields plus an id
 * field, sets its renderer and optional labels, and wraps it in a layer. Add, update and remove
 * calls pass features through a shared feature mapper into the same table. Tooltips are built from
 * mapped-back features, and their bindings are refreshed when those features are updated. Lookup
 * by id goes through the mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using EsriImpl.Mappers;
using EsriImpl.Models;
using EsriImpl.Services;
using EsriImpl.Services.Binding;
using Framework.Models.Interfaces;
using Interfaces;
using VxMap.API.Models;
using VxMap.API.Models.Geometry;
using VxMap.API.Models.Labels;
using VxMap.API.Models.Renderers;
using VxMap.API.Util;
using Feature = VxMap.API.Models.Feature;
using Field = Esri.ArcGISRuntime.Data.Field;
using Geometry = VxMap.API.Models.Geometry.Geometry;
using LabelDefinition = VxMap.API.Models.Labels.LabelDefinition;
using Polygon = VxMap.API.Models.Geometry.Polygon;
using GeometryType = Esri.ArcGISRuntime.Geometry.GeometryType;

namespace EsriImpl.Layers
{
    public class EsriOperationalLayer<T> : IEsriLayer, IVxLayer, IThirdPartyLayer<T> where T : Geometry
    {
        /// <summary>
        /// This is the single table that backs the layer; every feature add, update and delete goes
        /// through it.
        /// </summary>
        private readonly FeatureCollectionTable _table;
        /// <summary>
        /// This mapper is built over the same table and is used for every conversion, for removal
        /// and for lookup by id.
        /// </summary>
        private readonly EsriFeatureMapper<T> _featureMapper;
        private readonly string _toolTipDefinition;
        private readonly CalloutBindingUpdater _calloutBindingUpdater;

        /// <summary>
        /// The table must exist before the mapper is created, because the mapper takes it as an
        /// argument.
        /// </summary>
        public EsriOperationalLayer(LayerMetadata<T> layerMetadata)
        {
            var esriFieldMapper = new EsriFieldMapper();
            var fields = esriFieldMapper.Map(layerMetadata.Fields);
            _table = ConstructFeatureTable(fields, layerMetadata.Renderer);

            var collection = new FeatureCollection(new[] { _table });

            Layer = ConstructLayer(collection, layerMetadata.LabelDefinition);
            _featureMapper = new EsriFeatureMapper<T>(_table);
            _toolTipDefinition = layerMetadata.ToolTipDefinition;

            _calloutBindingUpdater = new CalloutBindingUpdater();
            
            // This runs after Layer is assigned, because the setter enables labels on each of the
            // layer's sublayers.
            IsLabelVisibilityEnabled = true;
        }

        private static FeatureCollectionTable ConstructFeatureTable(IEnumerable<Field> fields, Renderer renderer)
        {
            // The id field is appended so that every table carries it. IsTplFeature uses the
            // presence of this field to recognise these features.
            fields = fields.Concat(new[] { EsriFeatureMapper._idField });
            var geometryType = GetGeometryType();
            // Geometries are stored in WGS84 coordinates.
            var table = new FeatureCollectionTable(fields, geometryType, SpatialReferences.Wgs84);
            var esriRendererMapper = new EsriRendererMapper();
            var esriRenderer = esriRendererMapper.Map(renderer);
            table.Renderer = esriRenderer;

            return table;
        }

        private static FeatureCollectionLayer ConstructLayer(FeatureCollection featureCollection,
            LabelDefinition labelDefinition)
        {
            var layer = new FeatureCollectionLayer(featureCollection);

            // A label definition is added only when at least one label field is given.
            if (labelDefinition.LabelField.Any())
                ConstructLabelDefinition(labelDefinition, layer);

            return layer;
        }

        private static void ConstructLabelDefinition(LabelDefinition labelDefinition, FeatureCollectionLayer layer)
        {
            // Single throws if more than one label field is given.
            var labelField = labelDefinition.LabelField.Single().Name;
            var fontColor = labelDefinition.FontColor;
            var fontSize = labelDefinition.FontSize;

            // The label text is the value of the chosen field. It is drawn bold, below the
            // feature's centre, with its color written as an R, G, B, A array.
            var labelDef =
                Esri.ArcGISRuntime.Mapping.LabelDefinition.FromJson(
                    $@"
                {{
                  ""labelExpressionInfo"": {{
                    ""expression"": ""return $feature[\""{labelField}\""];""
                  }},
                  ""labelPlacement"": ""esriServerPointLabelPlacementBelowCenter"",
                  ""symbol"": {{
                    ""color"": [{fontColor.R},{fontColor.G},{fontColor.B},{fontColor.A}],
                    ""font"": {{ 
                        ""size"": {fontSize},
                        ""weight"": ""bold""
                    }},
                    ""type"": ""esriTS""
                  }}
                }}"
                );

            // The same label definition is added to each sublayer.
            foreach (var layerInCollection in layer.Layers)
                layerInCollection.LabelDefinitions.Add(labelDef);
        }

        private static GeometryType GetGeometryType()
        {
            var geometryType = GeometryType.Point;
            // Only Polygon maps to a polygon table. Any other geometry type falls back to Point.
            if (typeof (T) == typeof (Polygon)) geometryType = GeometryType.Polygon;
            return geometryType;
        }

        public bool HasToolTipDefinition => !string.IsNullOrWhiteSpace(_toolTipDefinition);

        public UIElement GetToolTip(Esri.ArcGISRuntime.Data.Feature feature)
        {
            // The callout is registered with the updater so that a later UpdateFeatures call can
            // refresh its bound content.
            var callout = CalloutContentFactory.Get(_featureMapper.MapBack(feature), _toolTipDefinition);
            _calloutBindingUpdater.TrackUpdatesFor(callout);
            return callout.UI;
        }

        public FeatureCollectionLayer Layer { get; }
        /// <summary>
        /// The interface exposes the same layer instance under its base Layer type.
        /// </summary>
        Layer IEsriLayer.Layer => Layer;

        public bool IsVisible
        {
            get { return Layer.IsVisible; }
            set { Layer.IsVisible = value; }
        }

        public bool IsLabelVisibilityEnabled
        {
            // This is true only when every sublayer has labels enabled. With no sublayers, All
            // returns true.
            get { return Layer.Layers.All(p => p.LabelsEnabled); }
            set
            {
                foreach (var layerInCollection in Layer.Layers)
                    layerInCollection.LabelsEnabled = value;
            }
        }

        public Task AddFeatures(IReadOnlyCollection<Feature> features)
        {
            // Select is lazy, so each feature is mapped only when the table enumerates the
            // sequence.
            var esriFeatures = features.Select(_featureMapper.Map);
            return _table.AddFeaturesAsync(esriFeatures);
        }

        public Task UpdateFeatures(IReadOnlyCollection<Feature> features)
        {
            var esriFeatures = features.Select(_featureMapper.MapOnlyExisting);
            // The binding updater is notified before the table update is awaited, so open callouts
            // may refresh before the table reflects the change.
            _calloutBindingUpdater.OnFeaturesUpdated(features);
            return _table.UpdateFeaturesAsync(esriFeatures);
        }

        public async Task RemoveFeatures(IReadOnlyCollection<Feature> features)
        {
            var esriFeatures = features.Select(_featureMapper.MapOnlyExisting);

            await _table.DeleteFeaturesAsync(esriFeatures);
            // Mappings are removed only after the delete finishes, because the lazy sequence looks
            // up each existing feature through the mapper.
            foreach (var feature in features) _featureMapper.Remove(feature);
        }

        public Maybe<Esri.ArcGISRuntime.Data.Feature> GetFeatureById(Guid id)
        {
            return _featureMapper.GetEsriFeatureById(id);
        }
    }
}
