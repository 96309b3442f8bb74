// Plain stand-in for the ArcGIS Runtime's Esri.ArcGISRuntime.Mapping: a map with a basemap and operational layers,
// feature layers over feature tables (definition expression, selection, labels), viewpoints and identify results.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Mapping
{
    public interface ILayerContent
    {
        string Name { get; }

        bool IsVisible { get; set; }
    }

    public abstract class Layer : Loadable, ILayerContent
    {
        public string Name { get; set; }

        public string Id { get; set; } = Guid.NewGuid().ToString();

        public bool IsVisible { get; set; } = true;

        public double Opacity { get; set; } = 1;

        public double MinScale { get; set; }

        public double MaxScale { get; set; }
    }

    public class LayerCollection : ObservableCollection<Layer>
    {
    }

    public enum SelectionMode
    {
        Add,
        New,
        Subtract
    }

    public class FeatureLayer : Layer
    {
        private readonly List<Feature> _selected = new List<Feature>();

        public FeatureLayer(FeatureTable featureTable)
        {
            FeatureTable = featureTable ?? throw new ArgumentNullException(nameof(featureTable));
            featureTable.FeatureLayer = this;
            Name = featureTable.TableName;
        }

        public FeatureTable FeatureTable { get; }

        /// <summary>A where clause; features it does not let through are not shown or returned by queries of the table.</summary>
        public string DefinitionExpression { get; set; }

        public Symbology.Renderer Renderer { get; set; }

        public bool LabelsEnabled { get; set; }

        public IList<LabelDefinition> LabelDefinitions { get; } = new List<LabelDefinition>();

        public IReadOnlyList<Feature> SelectedFeatures => _selected;

        public System.Drawing.Color SelectionColor { get; set; } = System.Drawing.Color.Cyan;

        public Task<FeatureQueryResult> GetSelectedFeaturesAsync() =>
            Task.FromResult(new FeatureQueryResult(_selected, FeatureTable.Fields));

        public void SelectFeature(Feature feature)
        {
            if (!_selected.Contains(feature))
                _selected.Add(feature);
        }

        public void SelectFeatures(IEnumerable<Feature> features)
        {
            foreach (var feature in features)
                SelectFeature(feature);
        }

        public void UnselectFeature(Feature feature) => _selected.Remove(feature);

        public void ClearSelection() => _selected.Clear();
    }

    public class FeatureCollectionLayer : Layer
    {
        public FeatureCollectionLayer(FeatureCollection featureCollection)
        {
            FeatureCollection = featureCollection;
            Layers = featureCollection.Tables.Select(t => t.FeatureLayer ?? new FeatureLayer(t) { Renderer = t.Renderer }).ToList();
        }

        public FeatureCollection FeatureCollection { get; }

        /// <summary>One feature layer for each table of the collection, in the same order.</summary>
        public IReadOnlyList<FeatureLayer> Layers { get; }

        public IReadOnlyList<ILayerContent> SublayerContents => Layers;
    }

    public class Basemap : Loadable
    {
        public string Name { get; set; }

        public LayerCollection BaseLayers { get; } = new LayerCollection();

        /// <summary>The OpenStreetMap basemap; this stand-in draws no tiles.</summary>
        public static Basemap CreateOpenStreetMap() => new Basemap { Name = "OpenStreetMap" };
    }

    public class Map : Loadable
    {
        public Map()
        {
        }

        public Map(SpatialReference spatialReference)
        {
            SpatialReference = spatialReference;
        }

        public Map(Basemap basemap)
        {
            Basemap = basemap;
            SpatialReference = SpatialReferences.WebMercator;
        }

        public SpatialReference SpatialReference { get; protected set; }

        public Basemap Basemap { get; set; }

        public LayerCollection OperationalLayers { get; } = new LayerCollection();

        /// <summary>The basemap's layers, then the operational layers.</summary>
        public IReadOnlyList<Layer> AllLayers =>
            (Basemap?.BaseLayers ?? Enumerable.Empty<Layer>()).Concat(OperationalLayers).ToList();

        public Viewpoint InitialViewpoint { get; set; }

        public double MinScale { get; set; }

        public double MaxScale { get; set; }
    }

    public enum ViewpointType
    {
        CenterAndScale,
        BoundingGeometry
    }

    public class Viewpoint
    {
        public Viewpoint(MapPoint center, double scale)
        {
            TargetGeometry = center;
            TargetScale = scale;
            ViewpointType = ViewpointType.CenterAndScale;
        }

        public Viewpoint(Geometry.Geometry targetExtent)
        {
            TargetGeometry = targetExtent;
            ViewpointType = ViewpointType.BoundingGeometry;
        }

        public Geometry.Geometry TargetGeometry { get; }

        public double TargetScale { get; }

        public ViewpointType ViewpointType { get; }
    }

    public class IdentifyLayerResult
    {
        public IdentifyLayerResult(Layer layerContent, IReadOnlyList<GeoElement> geoElements, IReadOnlyList<IdentifyLayerResult> sublayerResults)
        {
            LayerContent = layerContent;
            GeoElements = geoElements;
            SublayerResults = sublayerResults;
        }

        public Layer LayerContent { get; }

        public IReadOnlyList<GeoElement> GeoElements { get; }

        public IReadOnlyList<IdentifyLayerResult> SublayerResults { get; }
    }

    /// <summary>How a layer labels its features; this stand-in keeps the definition's JSON and draws no labels.</summary>
    public class LabelDefinition
    {
        private LabelDefinition(string json)
        {
            Json = json;
        }

        public string Json { get; }

        public static LabelDefinition FromJson(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                throw new ArgumentException("A label definition needs its JSON.", nameof(json));
            return new LabelDefinition(json);
        }

        public string ToJson() => Json;
    }
}
