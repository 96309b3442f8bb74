// Plain stand-in for the ArcGIS Runtime's Esri.ArcGISRuntime.Data: features with attributes and geometry, fields, and
// feature tables kept in memory, queried by where clause and by spatial relationship.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;

namespace Esri.ArcGISRuntime.Data
{
    public enum FieldType
    {
        Int16,
        Int32,
        OID,
        GlobalID,
        Float32,
        Float64,
        Date,
        Text,
        Guid,
        Blob,
        Geometry,
        Raster,
        Xml,
        Unknown
    }

    /// <summary>The values a field may take; the product gives none.</summary>
    public abstract class Domain
    {
        public string Name { get; protected set; }
    }

    public class Field
    {
        public Field(FieldType fieldType, string name, string alias, int length, Domain domain = null, bool isEditable = true,
            bool isNullable = true)
        {
            FieldType = fieldType;
            Name = name;
            Alias = alias;
            Length = length;
            Domain = domain;
            IsEditable = isEditable;
            IsNullable = isNullable;
        }

        public Domain Domain { get; }

        public bool IsEditable { get; }

        public bool IsNullable { get; }

        public FieldType FieldType { get; }

        public string Name { get; }

        public string Alias { get; }

        public int Length { get; }
    }

    public interface GeoElement
    {
        IDictionary<string, object> Attributes { get; }

        Geometry.Geometry Geometry { get; set; }
    }

    public class Feature : GeoElement
    {
        private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        protected internal Feature(FeatureTable table)
        {
            FeatureTable = table;
        }

        public FeatureTable FeatureTable { get; }

        public IDictionary<string, object> Attributes => _attributes;

        public Geometry.Geometry Geometry { get; set; }

        public object GetAttributeValue(string fieldName) => _attributes.TryGetValue(fieldName, out var value) ? value : null;

        public void SetAttributeValue(string fieldName, object value) => _attributes[fieldName] = value;

        public object GetAttributeValue(Field field) => GetAttributeValue(field.Name);

        public void SetAttributeValue(Field field, object value) => SetAttributeValue(field.Name, value);
    }

    [Flags]
    public enum SpatialRelationship
    {
        Unknown = 0,
        Intersects = 1,
        Contains = 2,
        Within = 4,
        Crosses = 8,
        Touches = 16,
        Overlaps = 32,
        Equals = 64,
        Disjoint = 128
    }

    public class QueryParameters
    {
        /// <summary>A SQL-like filter on attributes, e.g. <c>UPPER(NAME) LIKE UPPER('%a%') OR ID IN ('1','2')</c>.</summary>
        public string WhereClause { get; set; }

        public Geometry.Geometry Geometry { get; set; }

        public SpatialRelationship SpatialRelationship { get; set; } = SpatialRelationship.Intersects;

        public int MaxFeatures { get; set; }
    }

    public interface IFeatureSet : IEnumerable<Feature>
    {
        IReadOnlyList<Field> Fields { get; }
    }

    public class FeatureQueryResult : IFeatureSet
    {
        private readonly List<Feature> _features;

        internal FeatureQueryResult(IEnumerable<Feature> features, IReadOnlyList<Field> fields)
        {
            _features = features.ToList();
            Fields = fields;
        }

        public IReadOnlyList<Field> Fields { get; }

        public IEnumerator<Feature> GetEnumerator() => _features.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A table of features held in memory; queries run over them.</summary>
    public abstract class FeatureTable : Loadable
    {
        private readonly List<Feature> _features = new List<Feature>();
        private readonly List<Field> _fields;

        protected FeatureTable(IEnumerable<Field> fields, GeometryType geometryType, SpatialReference spatialReference)
        {
            _fields = (fields ?? Enumerable.Empty<Field>()).ToList();
            GeometryType = geometryType;
            SpatialReference = spatialReference;
        }

        public string TableName { get; set; }

        public IReadOnlyList<Field> Fields => _fields;

        public GeometryType GeometryType { get; }

        public SpatialReference SpatialReference { get; }

        /// <summary>The layer that shows this table, once a FeatureLayer has been made over it.</summary>
        public FeatureLayer FeatureLayer { get; internal set; }

        public long NumberOfFeatures => _features.Count;

        /// <summary>The features in the order they were added.</summary>
        protected IReadOnlyList<Feature> Features => _features;

        public Field GetField(string fieldName) =>
            _fields.FirstOrDefault(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase));

        public Feature CreateFeature() => new Feature(this);

        public Feature CreateFeature(IEnumerable<KeyValuePair<string, object>> attributes, Geometry.Geometry geometry)
        {
            var feature = new Feature(this) { Geometry = geometry };
            foreach (var pair in attributes)
                feature.SetAttributeValue(pair.Key, pair.Value);
            return feature;
        }

        public Task AddFeatureAsync(Feature feature)
        {
            _features.Add(feature);
            return Task.CompletedTask;
        }

        public Task AddFeaturesAsync(IEnumerable<Feature> features)
        {
            _features.AddRange(features);
            return Task.CompletedTask;
        }

        /// <summary>A feature of this table is changed in place; updating it keeps the change.</summary>
        public Task UpdateFeatureAsync(Feature feature) =>
            _features.Contains(feature) ? Task.CompletedTask : Task.FromException(new ArgumentException("The feature is not in this table."));

        public Task UpdateFeaturesAsync(IEnumerable<Feature> features) => Task.WhenAll(features.Select(UpdateFeatureAsync));

        public Task DeleteFeatureAsync(Feature feature)
        {
            _features.Remove(feature);
            return Task.CompletedTask;
        }

        public Task DeleteFeaturesAsync(IEnumerable<Feature> features)
        {
            foreach (var feature in features.ToList())
                _features.Remove(feature);
            return Task.CompletedTask;
        }

        public Task<FeatureQueryResult> QueryFeaturesAsync(QueryParameters parameters) =>
            Task.FromResult(new FeatureQueryResult(Query(parameters), _fields));

        public Task<long> QueryFeatureCountAsync(QueryParameters parameters) => Task.FromResult((long)Query(parameters).Count());

        /// <summary>The features that the where clause, the layer's definition expression and the spatial filter all let through.</summary>
        internal IEnumerable<Feature> Query(QueryParameters parameters)
        {
            var where = WhereClause.Parse(parameters?.WhereClause);
            var definition = WhereClause.Parse(FeatureLayer?.DefinitionExpression);
            var result = _features.Where(f => where(f) && definition(f));
            if (parameters?.Geometry != null)
                result = result.Where(f => f.Geometry != null && Relates(f.Geometry, parameters.Geometry, parameters.SpatialRelationship));
            if (parameters != null && parameters.MaxFeatures > 0)
                result = result.Take(parameters.MaxFeatures);
            return result.ToList();
        }

        private static bool Relates(Geometry.Geometry feature, Geometry.Geometry filter, SpatialRelationship relation)
        {
            var intersects = GeometryEngine.Intersects(feature, filter);
            return (relation.HasFlag(SpatialRelationship.Intersects) && intersects)
                || (relation.HasFlag(SpatialRelationship.Contains) && GeometryEngine.Contains(filter, feature))
                || (relation.HasFlag(SpatialRelationship.Within) && GeometryEngine.Contains(filter, feature))
                || (relation.HasFlag(SpatialRelationship.Crosses) && intersects && !GeometryEngine.Contains(filter, feature))
                || (relation.HasFlag(SpatialRelationship.Disjoint) && !intersects);
        }
    }

    public class FeatureCollectionTable : FeatureTable, IEnumerable<Feature>
    {
        public FeatureCollectionTable(IEnumerable<Field> fields, GeometryType geometryType, SpatialReference spatialReference)
            : base(fields, geometryType, spatialReference)
        {
        }

        public FeatureCollectionTable(IEnumerable<Field> fields, GeometryType geometryType, SpatialReference spatialReference, bool hasZ,
            bool hasM = false) : base(fields, geometryType, spatialReference)
        {
            HasZ = hasZ;
            HasM = hasM;
        }

        /// <summary>The table's title, as a layer list shows it.</summary>
        public string Title { get; set; }

        /// <summary>A table holding a copy of each feature of the set: its attributes and geometry.</summary>
        public FeatureCollectionTable(IFeatureSet featureSet) : this(featureSet.Cast<GeoElement>(), featureSet.Fields)
        {
        }

        /// <summary>A table holding one feature for each element, with the element's attributes and geometry.</summary>
        public FeatureCollectionTable(IEnumerable<GeoElement> geoElements, IEnumerable<Field> fields)
            : this(fields, GeometryType.Unknown, null)
        {
            foreach (var element in geoElements)
                AddFeatureAsync(CreateFeature(element.Attributes, element.Geometry));
        }

        public bool HasZ { get; }

        public bool HasM { get; }

        public IEnumerator<Feature> GetEnumerator() => Features.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public Symbology.Renderer Renderer { get; set; }
    }

    public class FeatureCollection : Loadable
    {
        public FeatureCollection()
        {
        }

        public FeatureCollection(IEnumerable<FeatureCollectionTable> tables)
        {
            foreach (var table in tables)
                Tables.Add(table);
        }

        public IList<FeatureCollectionTable> Tables { get; } = new List<FeatureCollectionTable>();
    }

    public class GeodatabaseFeatureTable : FeatureTable
    {
        internal GeodatabaseFeatureTable(string tableName, GeometryType geometryType, SpatialReference spatialReference)
            : base(null, geometryType, spatialReference)
        {
            TableName = tableName;
        }
    }

    /// <summary>A mobile geodatabase file. This stand-in reads no geodatabase format, so an opened one holds no tables.</summary>
    public class Geodatabase : IDisposable
    {
        private Geodatabase(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public IReadOnlyList<GeodatabaseFeatureTable> GeodatabaseFeatureTables { get; } = new List<GeodatabaseFeatureTable>();

        public static Task<Geodatabase> OpenAsync(string path) =>
            System.IO.File.Exists(path)
                ? Task.FromResult(new Geodatabase(path))
                : Task.FromException<Geodatabase>(new System.IO.FileNotFoundException("No geodatabase at this path.", path));

        public void Close()
        {
        }

        public void Dispose() => Close();
    }
}
