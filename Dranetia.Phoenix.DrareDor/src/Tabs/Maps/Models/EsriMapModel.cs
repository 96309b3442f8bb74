/*
 * Backs a map tab with an ArcGIS map that has one in-memory point table of markers, each linked to
 * a data source, drawing, access point or alarm input. Load picks a base map, adds the marker
 * layer, and fills the table from the drawing's stored markers, keeping those server objects in
 * ExistingMarkers. Drops onto the map, edits and deletions change the table and set per-feature
 * flags (new, dirty), and each such change is reported through OnMarkerCollectionChanged.
 * SaveEdits then pushes the drawing, then new, updated and deleted markers to the server, reading
 * those flags and ExistingMarkers to decide what to send.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Newtonsoft.Json;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Collections;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Renderers;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Models
{
    public class EsriMapModel : MapModel
    {
        /// <summary>
        /// Both spatial references are built once and shared by every instance; GetSpatialReference
        /// picks between them.
        /// </summary>
        private static readonly SpatialReference BUILDING_SPATIAL_REFERENCE = new SpatialReference(3395);
        private static readonly SpatialReference WORLD_SPATIAL_REFERENCE = new SpatialReference(4326);

        /// <summary>
        /// Stored from the constructor and not read anywhere in this class.
        /// </summary>
        private readonly ISerenityClientService _client;

        /// <summary>
        /// Kept only while a geodatabase load is in flight or done, so that Dispose can cancel it;
        /// stays null for maps that use the street basemap.
        /// </summary>
        private LoadGeodatabaseRequest _loadGeodbRequest;

        private const string MARKER_TABLE_NAME = "Marker Table";
        private const string MARKER_LAYER_NAME = "Marker Layer";

        private Map _map;

        public EsriMapModel(DrareDorDrawingModel drawingModel, ISerenityClientService client) : base(drawingModel)
        {
            _client = client;

            // The table is created once here, and its spatial reference comes from IsWorldMap at
            // this moment, so MarkerTable keeps that reference for the model's lifetime.
            MarkerTable = CreateFeatureTable();
            // Deletions and updates in the table are forwarded as marker events by the two
            // handlers below; additions are reported by the drop and load code instead.
            MarkerTable.DeletedFeatures.CollectionChanged += DeletedFeatures_CollectionChanged;
            MarkerTable.UpdatedFeatures.CollectionChanged += UpdatedFeatures_CollectionChanged;

            DropCommand = new AsyncDelegateCommand<MapDropInfo<MapPoint>>(ExecuteMapDrop);
        }

        /// <summary>
        /// The world map doesn't allow additions to marker table, and the map doesn't have a drawing, therefore they hide color schemes button
        /// </summary>
        public bool ShowColorModesButton { get { return !IsWorldMap; } }

        /// <summary>
        /// Command that will be executed when an item is dropped on this map.
        /// </summary>
        public AsyncDelegateCommand<MapDropInfo<MapPoint>> DropCommand { get; }

        /// <summary>
        /// Holds one feature per marker; the IsNew, IsDirty and IsSelected attributes and the JSON
        /// ResourceInfo attribute on each feature drive saving and event reporting.
        /// </summary>
        public ResourceFeatureCollectionTable MarkerTable { get; }

        /// <summary>
        /// You can not change the Building drawing on the World map
        /// </summary>
        public override bool CanChangeDrawing
        {
            get { return !IsWorldMap; }
        }

        public Map Map
        {
            get { return _map; }
            set
            {
                // Set returns true only when the value actually changed, so bindings are told to
                // re-read the computed properties only on a real change of map.
                if (Set(ref _map, value))
                {
                    RaisePropertyChanged(nameof(IsWorldMap));
                    RaisePropertyChanged(nameof(CanChangeDrawing));
                    RaisePropertyChanged(nameof(ShowColorModesButton));
                    RaisePropertyChanged(nameof(MarkerTable));
                }
            }
        }

        public bool IsWorldMap
        {
            // Derived from the drawing's provider string: any provider containing "esri" in any
            // letter case counts as the world map, and a null DrawingModel gives false.
            get { return DrawingModel != null && DrawingModel.Provider.Contains("esri", StringComparison.InvariantCultureIgnoreCase); }
        }

        /// <summary>
        /// Builds the map, attaches the marker layer, fills it from the server, and only then
        /// assigns Map, so bindings see the map once its markers are in the table.
        /// </summary>
        public override async Task Load(CancellationToken cancelToken)
        {
            var map = await GetMap();

            // Checked after the possibly slow map creation so a cancelled load stops before
            // touching the layers.
            cancelToken.ThrowIfCancellationRequested();

            // Add markers layer
            var markerLayer = new FeatureCollectionLayer(new FeatureCollection(new List<FeatureCollectionTable> {MarkerTable}))
                                                    {
                                                        Name = MARKER_LAYER_NAME
                                                    };
            // The layer wraps the same MarkerTable instance, so features added to the table later
            // appear on this layer.
            map.OperationalLayers.Add(markerLayer);

            //after the existing markers are added, load the layers and then the map
            await AddExistingMarkers(cancelToken)
                    .ContinueWith(t =>
                    {
                        // Rethrows any fault or cancellation from the previous step so it surfaces
                        // through the awaited chain instead of being lost in the continuation.
                        t.GetAwaiter().GetResult();
                        cancelToken.ThrowIfCancellationRequested();
                        Task.WhenAll(map.AllLayers.Select(l => l.LoadAsync()));
                    })
                    .ContinueWith(t =>
                    {
                        t.GetAwaiter().GetResult();
                        cancelToken.ThrowIfCancellationRequested();
                        map.LoadAsync();
                    });

            cancelToken.ThrowIfCancellationRequested();
            // Assigning Map raises the change notifications in the setter, including the ones for
            // IsWorldMap and CanChangeDrawing.
            Map = map;
        }

        public override void Dispose()
        {
            // The cancel is started but not awaited, so Dispose returns without waiting for the
            // request to stop.
            _loadGeodbRequest?.Cancel().RunAsync();

            base.Dispose();
        }

        /// <summary>
        /// True when any of three cases holds: a different drawing was chosen for this map, any
        /// feature is queued for deletion, or any feature still has IsDirty set to 1.
        /// </summary>
        public override bool HasPendingEdits()
        {
            //if this map's name does not match the drawing's name, they selected a new drawing for this map
            return DrawingName != DrawingModel.Name ||
                   MarkerTable.DeletedFeatures.Any() ||
                   MarkerTable.Any(f => (int) f.GetAttributeValue(MarkerFields.IsDirtyField) == 1);
        }

        /// <summary>
        /// Order matters: SaveNewMarkers clears IsDirty on every new feature it saves, so
        /// SaveUpdatedMarkers, which selects IsDirty == 1, does not send those features a second
        /// time; it also adds the saved markers to ExistingMarkers before the update and delete
        /// steps look them up.
        /// </summary>
        public override async Task SaveEdits()
        {
            await SaveDrawing();
            await SaveNewMarkers();
            await SaveUpdatedMarkers();
            await SaveDeletedMarkers();
        }

        private ResourceFeatureCollectionTable CreateFeatureTable()
        {
            // The table uses the shared marker field set, point geometry and the map's spatial
            // reference; MarkerRenderer draws its features.
            return new ResourceFeatureCollectionTable(MarkerFields.FieldCollection, GeometryType.Point, GetSpatialReference())
            {
                Title = MARKER_TABLE_NAME,
                Renderer = new MarkerRenderer()
            };
        }

        /// <summary>
        /// Tries the dropped data formats in a fixed order (data source, drawing, access point,
        /// alarm input) and uses only the first one present; any other drop adds nothing and
        /// returns a completed task.
        /// </summary>
        private Task ExecuteMapDrop(MapDropInfo<MapPoint> dropInfo)
        {
            var dataObject = dropInfo.DataObject;
            Feature feature = null;
            
            if (dataObject.GetDataPresent(typeof(DrareDorDataSourceModel)))
            {
                feature = OnDataSourceDropped(dropInfo, dataObject); 
            }
            else if (dataObject.GetDataPresent(typeof(DrareDorDrawingModel)))
            {
                feature = OnDrawingDropped(dropInfo, dataObject);
            }
            else if (dataObject.GetDataPresent(typeof(DrareDorAccessPointModel)))
            {
                feature = OnAccessPointDropped(dropInfo, dataObject);
            }
            else if (dataObject.GetDataPresent(typeof(DrareDorAlarmInputModel))) 
            {
                feature = OnAlarmInputDropped(dropInfo, dataObject);
            }

            if (feature == null)
            {
                return Task.CompletedTask;
            }

            // A dropped marker starts unselected, dirty and new, so HasPendingEdits reports it and
            // SaveNewMarkers picks it up.
            feature.SetAttributeValue(MarkerFields.IsSelectedField, 0);
            feature.SetAttributeValue(MarkerFields.IsDirtyField, 1);
            feature.SetAttributeValue(MarkerFields.IsNewField, 1);

            return MarkerTable.AddFeatureAsync(feature);
        }

        /// <summary>
        /// Builds the feature for a dropped access point under a fresh GUID marker id, with a fixed
        /// angle of 90 and the access point's serialized ResourceInfo.
        /// </summary>
        private Feature OnAccessPointDropped(MapDropInfo<MapPoint> dropInfo, IDataObject dataObject)
        {
            var accessPoint = (DrareDorAccessPointModel)dataObject.GetData(typeof(DrareDorAccessPointModel));
            var feature = MarkerTable.CreateFeature();

            //convert the dropped access point to a marker and add it to the marker table
            var id = Guid.NewGuid().ToString();
            var info = new ResourceInfo(accessPoint, id);
            feature.SetAttributeValue(MarkerFields.TypeField, MarkerTypes.ACCESSPOINT);
            feature.SetAttributeValue(MarkerFields.SubTypeField, GetSubType(accessPoint.Type));
            feature.SetAttributeValue(MarkerFields.AngleField, 90f);
            feature.SetAttributeValue(MarkerFields.MarkerId, id);
            feature.SetAttributeValue(MarkerFields.ResourceInfoField, JsonConvert.SerializeObject(info));
            feature.Geometry = dropInfo.MapPoint;

            // The Add event is raised here, before ExecuteMapDrop adds the feature to the table.
            OnMarkerCollectionChanged(new[] { ToResourceInfo(feature) }, MarkerCollectionChangedAction.Add);

            return feature;
        }

        /// <summary>
        /// Same steps as the access point case, with the alarm type giving the sub type.
        /// </summary>
        private Feature OnAlarmInputDropped(MapDropInfo<MapPoint> dropInfo, IDataObject dataObject)
        {
            var alarmInput = (DrareDorAlarmInputModel)dataObject.GetData(typeof(DrareDorAlarmInputModel));
            var feature = MarkerTable.CreateFeature();

            //convert the dropped alarm input to a marker and add it to the marker table
            var id = Guid.NewGuid().ToString();
            var info = new ResourceInfo(alarmInput, id);
            feature.SetAttributeValue(MarkerFields.TypeField, MarkerTypes.ALARMINPUT);
            feature.SetAttributeValue(MarkerFields.SubTypeField, GetSubType(alarmInput.AlarmType));
            feature.SetAttributeValue(MarkerFields.AngleField, 90f);
            feature.SetAttributeValue(MarkerFields.MarkerId, id);
            feature.SetAttributeValue(MarkerFields.ResourceInfoField, JsonConvert.SerializeObject(info));
            feature.Geometry = dropInfo.MapPoint;

            OnMarkerCollectionChanged(new[] { ToResourceInfo(feature) }, MarkerCollectionChangedAction.Add);

            return feature;
        }

        /// <summary>
        /// Same steps as the other drop handlers, except that the starting angle depends on the
        /// data source: 0 for a PTZ camera, 90 for any other.
        /// </summary>
        private Feature OnDataSourceDropped(MapDropInfo<MapPoint> dropInfo, IDataObject dataObject)
        {
            var dataSource = (DrareDorDataSourceModel)dataObject.GetData(typeof(DrareDorDataSourceModel));
            var feature = MarkerTable.CreateFeature();

            //convert the dropped data source to a marker and add it to the marker table
            var id = Guid.NewGuid().ToString();
            var newRotation = dataSource.IsPTZ ? 0f : 90f;
            var info = new ResourceInfo(dataSource, id);
            feature.SetAttributeValue(MarkerFields.TypeField, MarkerTypes.DATASOURCE);
            feature.SetAttributeValue(MarkerFields.SubTypeField, GetSubType(dataSource));
            feature.SetAttributeValue(MarkerFields.AngleField, newRotation);
            feature.SetAttributeValue(MarkerFields.MarkerId, id);
            feature.SetAttributeValue(MarkerFields.ResourceInfoField, JsonConvert.SerializeObject(info));
            feature.Geometry = dropInfo.MapPoint;

            OnMarkerCollectionChanged(new[] {ToResourceInfo(feature)}, MarkerCollectionChangedAction.Add);

            return feature;
        }

        /// <summary>
        /// A drawing marker has no sub type, so it always gets MarkerSubTypes.NONE.
        /// </summary>
        private Feature OnDrawingDropped(MapDropInfo<MapPoint> dropInfo, IDataObject dataObject)
        {
            var drawing = (DrareDorDrawingModel)dataObject.GetData(typeof(DrareDorDrawingModel));
            var feature = MarkerTable.CreateFeature();

            //convert the dropped drawing to a marker and add it to the marker table
            var id = Guid.NewGuid().ToString();
            var info = new ResourceInfo(drawing, id);
            feature.SetAttributeValue(MarkerFields.TypeField, MarkerTypes.DRAWING);
            feature.SetAttributeValue(MarkerFields.SubTypeField, MarkerSubTypes.NONE);
            feature.SetAttributeValue(MarkerFields.AngleField, 90f);
            feature.SetAttributeValue(MarkerFields.MarkerId, id);
            feature.SetAttributeValue(MarkerFields.ResourceInfoField, JsonConvert.SerializeObject(info));
            feature.Geometry = dropInfo.MapPoint;

            OnMarkerCollectionChanged(new[] { ToResourceInfo(feature) }, MarkerCollectionChangedAction.Add);

            return feature;
        }

        /// <summary>
        /// Loads the drawing's stored markers into the table with all flags cleared, so they count
        /// as saved until edited; ExistingMarkers keeps the server objects that the save routines
        /// look up later.
        /// </summary>
        private async Task AddExistingMarkers(CancellationToken cancelToken)
        {
            ExistingMarkers = await DrawingModel.GetMarkers();

            cancelToken.ThrowIfCancellationRequested();

            var addedFeatures = new List<Feature>();
            foreach (var marker in ExistingMarkers)
            {
                var feature = MarkerTable.CreateFeature();

                //set attributes generic to all markers
                feature.SetAttributeValue(MarkerFields.AngleField, marker.Direction);
                feature.SetAttributeValue(MarkerFields.IsSelectedField, 0);
                feature.SetAttributeValue(MarkerFields.IsDirtyField, 0);
                feature.SetAttributeValue(MarkerFields.IsNewField, 0);
                feature.SetAttributeValue(MarkerFields.MarkerId, marker.Id);
                // Marker coordinates are taken as already being in this map's spatial reference.
                feature.Geometry = new MapPoint(marker.X, marker.Y, GetSpatialReference());

                //some maps may still have markers on them that are NOT linked to any resource. These however had their own tree node type prior to linking
                var resourceType = marker.ResourceRef?.Type;
                // A marker with no ResourceRef gives a null type and falls through to the last
                // branch.
                if (resourceType == ResourceTypes.DataSource)
                {
                    //Data Source Marker, we need the dataSource associated with the marker to set the sub type etc
                    var dataSource = (ISerDataSource) await marker.GetLinkedDataSource();

                    feature.SetAttributeValue(MarkerFields.TypeField, MarkerTypes.DATASOURCE);
                    feature.SetAttributeValue(MarkerFields.SubTypeField, GetSubType(dataSource));
                    feature.SetAttributeValue(MarkerFields.ResourceInfoField, JsonConvert.SerializeObject(new ResourceInfo(dataSource, marker.Id)));
                }
                else if (resourceType == ResourceTypes.Drawing)
                {
                    //Drawing Marker, we need the drawing associated with the marker
                    var drawing = (ISerDrawing) await marker.GetLinkedDrawing();

                    feature.SetAttributeValue(MarkerFields.TypeField, MarkerTypes.DRAWING);
                    feature.SetAttributeValue(MarkerFields.SubTypeField, MarkerSubTypes.NONE);
                    feature.SetAttributeValue(MarkerFields.ResourceInfoField, JsonConvert.SerializeObject(new ResourceInfo(drawing, marker.Id)));
                }
                else if (resourceType == ResourceTypes.AccessPoint)
                {
                    //Access Point Marker, we need the access point linked with the marker
                    var accessPoint = (ISerAccessPoint)await marker.GetLinkedAccessPoint();

                    feature.SetAttributeValue(MarkerFields.TypeField, MarkerTypes.ACCESSPOINT);
                    feature.SetAttributeValue(MarkerFields.SubTypeField, GetSubType(accessPoint.AccessType));
                    feature.SetAttributeValue(MarkerFields.ResourceInfoField, JsonConvert.SerializeObject(new ResourceInfo(accessPoint, marker.Id)));
                }
                else if (resourceType == ResourceTypes.AlarmInput)
                {
                    //Alarm Input Marker, we need the Alarm Input linked with this marker
                    var alarmInput = (ISerAlarmInput)await marker.GetLinkedAlarmInput();

                    feature.SetAttributeValue(MarkerFields.TypeField, MarkerTypes.ALARMINPUT);
                    feature.SetAttributeValue(MarkerFields.SubTypeField, GetSubType(alarmInput.AlarmType));
                    feature.SetAttributeValue(MarkerFields.ResourceInfoField, JsonConvert.SerializeObject(new ResourceInfo(alarmInput, marker.Id)));
                }
                else
                {
                    // we don't have the marker's resource, we still need to create the marker feature in the marker table. So store the marker id
                    feature.SetAttributeValue(MarkerFields.ResourceInfoField, JsonConvert.SerializeObject(new ResourceInfo(marker.Id, "DataSource")));
                }

                // Checked before and after each add, so a cancelled load stops partway with only
                // some markers in the table.
                cancelToken.ThrowIfCancellationRequested();

                // add markers to marker table
                await MarkerTable.AddFeatureAsync(feature);

                addedFeatures.Add(feature);

                cancelToken.ThrowIfCancellationRequested();
            }

            // A single Add event reports every loaded marker at once, after the loop has finished.
            OnMarkerCollectionChanged(addedFeatures.Select(f => ToResourceInfo(f)), MarkerCollectionChangedAction.Add);
        }

        /// <summary>
        /// Deletes on the server each feature queued in DeletedFeatures, matching it to a stored
        /// marker by its marker id.
        /// </summary>
        private async Task SaveDeletedMarkers()
        {
            //update the deleted markers on the server
            var deletedFeatures = MarkerTable.DeletedFeatures.ToList();
                
            // The loop walks a snapshot so it can remove entries from the live DeletedFeatures
            // collection as it goes.
            foreach (var feature in deletedFeatures)
            {
                // The feature leaves the queue before the server call, so a marker whose delete
                // fails or whose id is unknown is logged and not tried again on the next save.
                MarkerTable.DeletedFeatures.Remove(feature);

                //find the existing marker to delete
                var markerId = (string)feature.GetAttributeValue(MarkerFields.MarkerId);
                var existingMarker = ExistingMarkers.FirstOrDefault(m => m.Id == markerId);
                if (existingMarker == null)
                {
                    Log.Warn($"Cannot delete marker. No existing marker found with ID={markerId}");
                    continue;
                }

                if (!await existingMarker.DeleteAsync())
                    Log.Warn($"Marker delete failed. Marker ID={markerId}");
            }
        }

        /// <summary>
        /// Sends every feature with IsNew == 1 to the server as a new marker built from its point,
        /// angle and ResourceInfo.
        /// </summary>
        private async Task SaveNewMarkers()
        {
            //add new markers to model/server
            var newFeatures = MarkerTable.Where(f => (int)f.GetAttributeValue(MarkerFields.IsNewField) == 1).ToList();

            foreach (var feature in newFeatures)
            {
                var point = (MapPoint)feature.Geometry;
                var resInfo = JsonConvert.DeserializeObject<ResourceInfo>((string)feature.GetAttributeValue(MarkerFields.ResourceInfoField));
                var markerType = (string) feature.GetAttributeValue(MarkerFields.TypeField);
                var serRef = GetResourceRef(resInfo.ResourceId, markerType);

                // Coordinates and angle are narrowed to float for the server marker; the angle
                // attribute is read as a boxed float and cast straight to float.
                var newMarker = new SerNewMarker((float)point.X, (float)point.Y, (float)feature.GetAttributeValue(MarkerFields.AngleField), resInfo.Name, resInfo.CameraNumber)
                {
                    ResourceRef = serRef
                };

                var addedMarker = await DrawingModel.AddMarker(newMarker);

                // On success the server's marker id replaces the local GUID, and the marker joins
                // ExistingMarkers so later update and delete steps can find it; on failure the
                // feature keeps its flags and stays pending.
                if (addedMarker != null)
                {
                    ExistingMarkers.Add(addedMarker);

                    feature.SetAttributeValue(MarkerFields.MarkerId, addedMarker.Id);
                    await UpdateSavedFeatureInTable(feature);
                }
                else
                {
                    Log.Warn($"Could not save marker {newMarker}.");
                }
            }
        }

        /// <summary>
        /// Pushes position and direction for every feature with IsDirty == 1 to its stored marker,
        /// then clears the flags of those that saved.
        /// </summary>
        private async Task SaveUpdatedMarkers()
        {
            //commit updated markers
            //update the geometry on the server and then remove the updated features
            var updatedFeatures = MarkerTable.Where(f => (int) f.GetAttributeValue(MarkerFields.IsDirtyField) == 1).ToList();
            foreach (var feature in updatedFeatures)
            {
                var point = (MapPoint) feature.Geometry;
                var info = JsonConvert.DeserializeObject<ResourceInfo>((string) feature.GetAttributeValue(MarkerFields.ResourceInfoField));

                //find the existing marker to update by the id of its associated resource
                var marker = ExistingMarkers.FirstOrDefault(m => m.ResourceRef?.Id == info.ResourceId);
                if (marker == null)
                {
                    Log.Warn("No corresponding marker found to update.");
                    continue;
                }

                marker.X = (float)point.X;
                marker.Y = (float)point.Y;
                // Direction is stored as a whole number; Math.Round rounds halves to even, so 44.6
                // becomes 45 and 44.5 becomes 44.
                marker.Direction = (int)Math.Round((float)feature.GetAttributeValue(MarkerFields.AngleField));

                if (await marker.SaveAsync())
                {
                    // Only a successful save removes the feature from UpdatedFeatures and clears
                    // its flags; a failed save leaves it dirty for the next attempt.
                    MarkerTable.UpdatedFeatures.Remove(feature);

                    await UpdateSavedFeatureInTable(feature);
                }
            }
        }

        /// <summary>
        /// Clearing both flags marks the feature as saved, which takes it out of HasPendingEdits,
        /// SaveNewMarkers and SaveUpdatedMarkers.
        /// </summary>
        private Task UpdateSavedFeatureInTable(Feature feature)
        {
            feature.SetAttributeValue(MarkerFields.IsDirtyField, 0);
            feature.SetAttributeValue(MarkerFields.IsNewField, 0);
            return MarkerTable.UpdateFeatureAsync(feature);
        }

        private void UpdatedFeatures_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only collection changes that carry new items raise an event; removals done by the
            // save routines carry none, so they report nothing.
            if (e.NewItems == null || e.NewItems.Count == 0)
                return;

            OnMarkerCollectionChanged(e.NewItems.OfType<Feature>().Select(f => ToResourceInfo(f)), MarkerCollectionChangedAction.Update);
        }

        /// <summary>
        /// A drawing-image model loads its map from a geodatabase through a request kept for
        /// cancellation; any other image type gets an OpenStreetMap basemap.
        /// </summary>
        private async Task<Map> GetMap()
        {
            if (DrawingModel.ImageType == DrawingImageType.Drawing)
            {
                _loadGeodbRequest = new LoadGeodatabaseRequest(DrawingModel);
                return await _loadGeodbRequest.Load();
            }

            return new Map(Basemap.CreateOpenStreetMap());
        }

        /// <summary>
        /// Features newly queued for deletion are reported as Delete marker events, using the
        /// ResourceInfo stored on each feature.
        /// </summary>
        private void DeletedFeatures_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null || e.NewItems.Count == 0)
                return;

            OnMarkerCollectionChanged(e.NewItems.OfType<Feature>().Select(f => ToResourceInfo(f)), MarkerCollectionChangedAction.Delete);
        }

        /// <summary>
        /// Returns the world reference for the world map and the building reference for every other
        /// map.
        /// </summary>
        private SpatialReference GetSpatialReference()
        {
            return IsWorldMap ? WORLD_SPATIAL_REFERENCE : BUILDING_SPATIAL_REFERENCE;
        }

        /// <summary>
        /// Rebuilds the ResourceInfo from the JSON attribute written when the feature was created.
        /// </summary>
        private ResourceInfo ToResourceInfo(Feature feature)
        {
            return JsonConvert.DeserializeObject<ResourceInfo>((string)feature.GetAttributeValue(MarkerFields.ResourceInfoField));
        }

        internal override IList<IMapMarker> GetExistingMarkers()
        {
            // Builds one MapMarker per feature currently in the table; a null MarkerTable gives an
            // empty list.
            return MarkerTable?.Select(f => new MapMarker(ToResourceInfo(f))).Cast<IMapMarker>().ToList() ?? new List<IMapMarker>();
        }
    }
}
