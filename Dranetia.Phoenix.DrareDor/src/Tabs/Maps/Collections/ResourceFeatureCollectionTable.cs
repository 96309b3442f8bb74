/*
 * Extends the ArcGIS Runtime in-memory FeatureCollectionTable with two observable lists, one for
 * deleted features and one for updated features, that watchers can bind to. Every constructor
 * passes straight to the matching base overload, and nothing in the class itself adds to either
 * list. ClearChangeTracking empties both lists so tracking can start again from nothing.
 */
using System.Collections.Generic;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Collections
{
    public class ResourceFeatureCollectionTable : FeatureCollectionTable
    {
        /// <summary>
        /// Get-only, so the list instance never changes and a handler attached once keeps receiving
        /// CollectionChanged events.
        /// </summary>
        public ObservableCollection<Feature> DeletedFeatures { get; } = new ObservableCollection<Feature>();

        public ObservableCollection<Feature> UpdatedFeatures { get; } = new ObservableCollection<Feature>();

        public ResourceFeatureCollectionTable(IFeatureSet featureSet) : base(featureSet)
        {
        }

        public ResourceFeatureCollectionTable(IEnumerable<Field> fields, GeometryType geometryType, SpatialReference spatialRef) : base(fields, geometryType, spatialRef)
        {
        }

        public ResourceFeatureCollectionTable(IEnumerable<Field> fields, GeometryType geometryType, SpatialReference spatialRef, bool hasZ, bool hasM = false) : base(fields, geometryType, spatialRef, hasZ, hasM)
        {
        }

        public ResourceFeatureCollectionTable(IEnumerable<GeoElement> geoElements, IEnumerable<Field> fields) : base(geoElements, fields)
        {
        }

        /// <summary>
        /// Clear tracking for deleted and updated, we don't want to log those changes until we commit them.
        /// </summary>
        public void ClearChangeTracking()
        {
            // Clear raises a Reset notification on each collection, so observers see both lists
            // emptied in turn.
            DeletedFeatures.Clear();
            UpdatedFeatures.Clear();
        }
    }
}
