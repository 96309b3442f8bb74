/*
 * Converts model features into rows of a feature collection table and back. The first time a model
 * feature is mapped, it gets one table feature tagged with a fresh GUID in a hidden id field. Two
 * dictionaries keep the model-to-row and GUID-to-model lookups in step, so MapBack can resolve a
 * row from its id. Later maps reuse the stored row and rewrite its attributes and geometry, and
 * Remove drops both entries.
 */
using Esri.ArcGISRuntime.Data;
using EsriImpl.Util;
using Interfaces.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using VxMap.API.Models;
using VxMap.API.Models.Geometry;
using VxMap.API.Util;
using Feature = Esri.ArcGISRuntime.Data.Feature;
using Field = Esri.ArcGISRuntime.Data.Field;
using FieldType = Esri.ArcGISRuntime.Data.FieldType;

namespace EsriImpl.Mappers
{
    internal class EsriFeatureMapper
    {
        /// <summary>
        /// Field shared by every generic mapper, holding the GUID that links a table row back to
        /// its model feature.
        /// </summary>
        internal static readonly Field _idField;

        static EsriFeatureMapper()
        {
            _idField = new Field(FieldType.Guid, "$_#id",
                "$_#id", 0, null, true, true);
        }
    }

    public class EsriFeatureMapper<T> where T : Geometry
    {
        private readonly FeatureCollectionTable _tableForMapping;
        private readonly Dictionary<VxMap.API.Models.Feature, Feature> _modelMap;
        private readonly Dictionary<Guid, VxMap.API.Models.Feature> _modelMapBack;
        private readonly EsriGeometryMapper _geometryMapper;

        public EsriFeatureMapper(FeatureCollectionTable tableForMapping)
        {
            _tableForMapping = tableForMapping;
            _modelMap = new Dictionary<VxMap.API.Models.Feature, Feature>();
            _modelMapBack = new Dictionary<Guid, VxMap.API.Models.Feature>();
            _geometryMapper = new EsriGeometryMapper();
        }

        public Feature Map(VxMap.API.Models.Feature featureDto)
        {
            return Map(featureDto, false);
        }

        public Feature MapOnlyExisting(VxMap.API.Models.Feature featureDto)
        {
            return Map(featureDto, true);
        }

        public void Remove(VxMap.API.Models.Feature featureDto)
        {
            _modelMap.Remove(featureDto);
            var reversed = _modelMapBack.Where(p => p.Value.Equals(featureDto)).ToList();
            // Single throws unless exactly one GUID maps to this feature, so removing an unmapped
            // feature fails here after the first dictionary removal has already run.
            _modelMapBack.Remove(reversed.Single().Key);
        }

        private Feature Map(VxMap.API.Models.Feature featureDto, bool throwIfNotExists)
        {
            if (!_modelMap.TryGetValue(featureDto, out Feature featureForEsri))
            {
                // When only existing features are allowed, an unmapped one raises instead of
                // creating a row.
                if (throwIfNotExists)
                    throw new Exception("Feature does not exist on map.");

                featureForEsri = _tableForMapping.CreateFeature();
                var rowGuid = Guid.NewGuid();
                featureForEsri.SetAttributeValue(EsriFeatureMapper._idField, rowGuid);
                // Both lookups are filled together so MapBack and Remove stay consistent with each
                // other.
                _modelMapBack.Add(rowGuid, featureDto);
                _modelMap.Add(featureDto, featureForEsri);
            }

            Update(featureDto, featureForEsri);
            return featureForEsri;
        }

        private void Update(VxMap.API.Models.Feature featureDto, Feature featureForEsri)
        {
            foreach (var attr in featureDto.Attributes)
            {
                // Each model attribute is written to the table field found under the attribute's
                // name.
                var esriField = _tableForMapping.GetField(attr.Key.Name);
                featureForEsri.SetAttributeValue(esriField, attr.Value);
            }

            // Geometry is checked after the attributes are written, so a mismatched or null
            // geometry throws with the row already created and its attributes set.
            if (!(featureDto.Geometry is T))
            {
                throw new InvalidOperationException($"Expected {typeof(T)} but got {featureDto.Geometry?.GetType()} instead.");
            }

            featureForEsri.Geometry = _geometryMapper.Map(featureDto.Geometry);
        }

        internal VxMap.API.Models.Feature MapBack(Feature feature)
        {
            var id = (Guid)feature.GetAttributeValue(EsriFeatureMapper._idField);
            return _modelMapBack[id];
        }

        internal Maybe<Feature> GetEsriFeatureById(Guid id)
        {
            // A found feature goes back through Map, so its row is refreshed from the model before
            // it is returned.
            return _modelMapBack.TryGetValue(id, out var feature) ? Maybe.Create(Map(feature)) : Maybe<Feature>.None;
        }
    }
}
