/*
 * Shared base for GIS map models. It keeps one in-memory marker table, drawn with a renderer from
 * the factory, that stands for the drawing's markers and answers filtering, counting, lookups and
 * icon updates. Load must run first. It takes the map from the injected load request and wraps the
 * table in a named feature collection layer with its marker layer model. It then fills the table
 * from the drawing's markers and loads every layer and then the map. The VXRESOURCEID and
 * MARKERICON attributes written while filling the table are what the lookup, update and tap
 * methods later match and read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Common.IO;
using Common.Extensions;
using Common.Logging;
using DataTypes.Filtering;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Dranetia.Serenity.Interfaces;
using Interfaces.Models;
using VxMap.Business.Services;
using VxMap.VxAPI.Extensions;
using VxMap.VxAPI.Services;
using EsriImpl.Extensions;
using EsriImpl.Models;
using EsriImpl.Renderers;

namespace VxMap.Business.Models
{
    public abstract class GisMapModel : MapModel
    {
        private readonly IFileIO _fileIo;
        private readonly IFeatureTooltipFactory _tooltipFactory;
        private readonly ILoadMapRequest<VxEsriMap> _loadMapRequest;
        private const string MARKER_LAYER_NAME = "Marker Layer";
        /// <summary>
        /// Created in Load around MarkerTable; its sublayers are what Filter narrows and counts.
        /// </summary>
        private FeatureCollectionLayer _markerLayer;
        private RendererFactory _rendererFactory;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tooltipFactory">Creates a tooltip for a marker</param>
        /// <param name="loadMapRequest">Object that handles the nasty stuff in loading a VxEsriMap</param>
        /// <param name="settings">VxMap settings</param>
        protected GisMapModel(ILogger logger, IFileIO fileIo, ISerDrawing drawing, VxRepository repository, IFeatureTooltipFactory tooltipFactory, ILoadMapRequest<VxEsriMap> loadMapRequest, IEsriSettings settings, SpatialReference spatialReference, RendererFactory rendererFactory) : base(logger)
        {
            _fileIo = fileIo;
            _loadMapRequest = loadMapRequest;
            _tooltipFactory = tooltipFactory;
            _rendererFactory = rendererFactory;

            SpatialReference = spatialReference;
            Settings = settings;
            VxRepository = repository;
            Drawing = drawing;

            Name = drawing.Name;

            // The table uses the model's spatial reference, which matches the MapPoint geometry
            // that AddExistingMarkers gives each marker.
            MarkerTable = new MarkerFeatureCollectionTable(spatialReference)
            {
                Renderer = rendererFactory.CreateMarkerRenderer()
            };

            Markers = new List<ISerMarker>();

            ID = drawing.ID;
            Name = drawing.Name;
            // A drawing with no last-modified value gets default(DateTime), the minimum date,
            // instead of null.
            LastModified = drawing.LastModified ?? default(DateTime);
        }

        #region IMap implementation

        /// <inheritdoc />
        public List<ISerMarker> Markers { get; }

        #endregion

        #region GisMap implementation

        /// <inheritdoc />>
        public VxEsriMap Map { get; protected set; }

        #endregion

        #region Properties

        /// <summary>
        /// Holds every marker feature. ContainsVxResource, UpdateVxResource and GetIconName
        /// enumerate it and compare VXRESOURCEID.
        /// </summary>
        protected MarkerFeatureCollectionTable MarkerTable { get; set; }

        protected ISerDrawing Drawing { get; }

        protected VxRepository VxRepository { get; }

        public SpatialReference SpatialReference { get; }

        protected IEsriSettings Settings { get; }

        #endregion Properties

        /// <inheritdoc />
        public override async Task<int> Filter(FeatureFilterExpression filter)
        {
            if (_markerLayer == null) { return 0; }

            var count = 0L;
            // Each distinct sublayer gets the filter text as its definition expression, which
            // limits what the layer draws. The count of table features matching the same text as a
            // where clause is then added to the total. For example, sublayers matching 3 and 4
            // features give 7, and the long total is cast to int.
            foreach (var layer in _markerLayer.Layers.Distinct())
            {
                layer.DefinitionExpression = filter.Text;
                count += await layer.FeatureTable.QueryFeatureCountAsync(new QueryParameters { WhereClause = filter.Text });
            }
            return (int)count;
        }

        /// <inheritdoc />
        ///Load in the marker layer
        public override async Task<bool> Load()
        {
            // When no map loads, a blank map is set so Map is never null after Load, but no marker
            // layer is made, so Filter and GetTotalFeatures return 0.
            var map = await _loadMapRequest.Load();
            if (map == null)
            {
                Logger.Log("Could not load map. Loading a blank map instead.");
                Map = new VxEsriMap(_rendererFactory);
                return false;
            }

            // The marker layer is built and added to the map before any marker exists, so the
            // features AddExistingMarkers adds go into a table that is already part of the map.
            var fc = new FeatureCollection(new List<FeatureCollectionTable> { MarkerTable });
            _markerLayer = new FeatureCollectionLayer(fc) { Name = MARKER_LAYER_NAME };
            var localMarkerModel = new VxMarkerLayer(_markerLayer, Logger, _tooltipFactory, Settings);
            map.AddFeatureCollectionLayer(_markerLayer, localMarkerModel);

            // Add the existing markers, then load the GIS layers and the map. A failure is logged
            // and reported by the result; the map is still set.
            var loaded = true;
            try
            {
                await AddExistingMarkers();
                // All layers load concurrently and the map loads after them. An exception from
                // adding markers or from these loads skips the rest of the try block.
                await Task.WhenAll(((Map)map).AllLayers.Select(l => l.LoadAsync()));
                await ((Map)map).LoadAsync();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                loaded = false;
            }


            // The marker layer model is marked loaded, made visible and registered in LayerModels
            // whether or not the try failed, so Dispose still disposes it.
            localMarkerModel.IsLoaded = true;
            localMarkerModel.IsVisible = true;
            LayerModels.Add(localMarkerModel);
            Map = map;
            return loaded;
        }

        /// <inheritdoc />
        public override async Task<List<MapObjectInfo>> GetTappedObjectInfo(object obj)
        {
            var results = new List<MapObjectInfo>();
            // Anything that is not a Feature gets an empty list.
            var feature = obj as Feature;

            if (feature == null)
            {
                return results;
            }

            // The resource id is read before the type checks. It is the value compared with the
            // selected cameras' ids below.
            var id = feature.Attributes.GetValue<string>("VXRESOURCEID");

            // Drawing features yield one Drawing entry. Camera features that are neither access
            // points nor alarm inputs yield data source entries. Every other feature leaves the
            // list empty.
            if (feature.IsDrawing())
            {
                results.Add(new MapObjectInfo(MapFeatureType.Drawing, id));
            }
            else if (!feature.IsAccessPoint() && !feature.IsAlarmInput() && feature.IsCamera())
            {
                const string cameraIdAttribute = "VXRESOURCEID";
                // Gathers the resource ids of cameras currently selected in any feature collection
                // sublayer, duplicates included.
                var layers = ((Map)Map)
                    .AllLayers
                    .OfType<FeatureCollectionLayer>()
                    .SelectMany(fcl => fcl.Layers);

                var selectedFeatureIds = new List<string>();
                foreach (var layer in layers)
                {
                    var selectedFeatures = (await layer.GetSelectedFeaturesAsync())
                        .Where(f => f.IsCamera());

                    selectedFeatureIds.AddRange(selectedFeatures.Select(f => f.Attributes.GetValue<string>(cameraIdAttribute)));
                }


                // Make sure that we are not selecting multiple cameras in the same location
                if (selectedFeatureIds.Any(f => f.Equals(id)))
                {
                    // When the tapped camera is among the selected ones, every distinct selected
                    // id is returned. For example, selected ids A, B, A with A tapped give A and
                    // B.
                    results.AddRange(selectedFeatureIds.Distinct().Select(c => new MapObjectInfo(MapFeatureType.DataSource, c)));
                }
                else
                {
                    // A tapped camera that is not selected is returned alone, even if other
                    // cameras are selected.
                    results.Add(new MapObjectInfo(MapFeatureType.DataSource, id));
                }
            }

            return results;
        }

        public UIElement GetToolTip(Feature identifiedFeature)
        {
            return _tooltipFactory.Get(identifiedFeature);
        }

        /// <inheritdoc />
        public override async Task<int> GetTotalFeatures()
        {
            if (_markerLayer == null)
            { return 0; }

            var count = 0L;
            foreach (var layer in _markerLayer.Layers)
            {
                // An empty query has no where clause, so each sublayer's table adds its full
                // feature count. Unlike Filter, the sublayers are not de-duplicated here.
                count += await layer.FeatureTable.QueryFeatureCountAsync(new QueryParameters());
            }

            return (int)count;
        }

        /// <inheritdoc />
        public override bool ContainsVxResource(string vxResourceId)
        {
            var containsFeature = false;
            try
            {
                // Any exception while enumerating or comparing is logged, and the method then
                // reports false.
                containsFeature = MarkerTable.Any(m => DoesFeatureMatchVxResource(m, vxResourceId));

            }
            catch (Exception exception)
            {
                Logger.Log(exception);
            }

            return containsFeature;
        }

        /// <inheritdoc />
        public override async Task UpdateVxResource(string vxResourceId, string iconName)
        {
            // Every feature with the resource id gets the new MARKERICON and is written back to
            // the table. VXCAMERATYPE keeps the icon stored at load.
            foreach (var feature in MarkerTable.Where(m => DoesFeatureMatchVxResource(m, vxResourceId)))
            {
                feature.SetAttributeValue("MARKERICON", iconName);

                await MarkerTable.UpdateFeatureAsync(feature);
            }
        }

        /// <inheritdoc />
        public override string GetIconName(string vxResourceId)
        {
            var iconName = string.Empty;
            try
            {

                // First throws when no feature matches, and a null icon value makes ToString
                // throw. Both land in the catch, so the result is then the empty string.
                var marker = MarkerTable.First(m => DoesFeatureMatchVxResource(m, vxResourceId));
                if (marker != null)
                {
                    iconName = marker.GetAttributeValue("MARKERICON").ToString();
                }
            }
            catch
            {
                Logger.Log($"Could not find IconName for resource {vxResourceId}");
            }

            return iconName;
        }

        private bool DoesFeatureMatchVxResource(Feature feature, string vxResourceId)
        {
            // A missing or non-string attribute becomes null through the as cast, and null equals
            // only a null id.
            return (feature.GetAttributeValue("VXRESOURCEID") as string == vxResourceId);
        }

        private async Task AddExistingMarkers()
        {
            // The token source is never cancelled here, so the predicate handed to GetMarkers
            // returns true on every call.
            var cancellationToken = new CancellationTokenSource();
            var markers = await Drawing.GetMarkers(pd => !cancellationToken.IsCancellationRequested);
            foreach (var marker in markers)
            {
                // Each marker gets a new feature holding its direction in "angle" and a point in
                // the model's spatial reference. The feature reaches the table only if its type
                // case succeeds.
                var feature = MarkerTable.CreateFeature();
                feature.SetAttributeValue("angle", marker.Direction);
                feature.Geometry = new MapPoint(marker.X, marker.Y, SpatialReference);

                switch (marker.ResourceRef?.Type)
                {
                    case "DataSource":
                        try
                        {
                            var source = await marker.GetLinkedDataSource();
                            var iconname = await source.GetDataSourceMarkerIcon();
                            // Data source markers also carry the camera number, and they store the
                            // looked-up icon in both VXCAMERATYPE and MARKERICON.
                            feature.SetAttributeValue("VXCAMERANUMBER", source.Number.ToString());
                            feature.SetAttributeValue("VXRESOURCEID", source.ID);
                            feature.SetAttributeValue("VXRESOURCENAME", source.Name);
                            feature.SetAttributeValue("VXCAMERATYPE", iconname);
                            feature.SetAttributeValue("MARKERICON", iconname);
                            await MarkerTable.AddFeatureAsync(feature);
                            break;
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex);
                            break;
                        }
                    case "Drawing":
                        // Like the other cases, a failed drawing lookup is logged and only this
                        // marker is skipped.
                        try
                        {
                            var drawing = await marker.GetLinkedDrawing();
                            feature.SetAttributeValue("VXRESOURCEID", drawing.ID);
                            feature.SetAttributeValue("VXRESOURCENAME", drawing.Name);
                            feature.SetAttributeValue("VXCAMERATYPE", "DRAWING");
                            feature.SetAttributeValue("MARKERICON", "DRAWING");
                            await MarkerTable.AddFeatureAsync(feature);
                            break;
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex);
                            break;
                        }
                    case "AccessPoint":
                        try
                        {
                            var ap = await marker.GetLinkedAccessPoint();
                            // Unlike DevicePlacement, no door-unknown fallback is applied, so the
                            // stored icon is whatever the access point returns.
                            var iconName = ap.GetAccessPointMarkerIcon();
                            feature.SetAttributeValue("VXRESOURCEID", ap.ID);
                            feature.SetAttributeValue("VXRESOURCENAME", ap.Name);
                            feature.SetAttributeValue("VXCAMERATYPE", iconName);
                            feature.SetAttributeValue("MARKERICON", iconName);
                            await MarkerTable.AddFeatureAsync(feature);
                            break;
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex);
                            break;
                        }
                    case "AlarmInput":
                        try
                        {
                            var ioPort = await marker.GetLinkedAlarmInput();
                            // The icon is chosen here with no device state argument, while
                            // DevicePlacement passes whether the device is offline.
                            var iconName = ioPort.GetAlarmInputMarkerIcon();
                            feature.SetAttributeValue("VXRESOURCEID", ioPort.Id);
                            feature.SetAttributeValue("VXRESOURCENAME", ioPort.Name);
                            feature.SetAttributeValue("VXCAMERATYPE", iconName);
                            feature.SetAttributeValue("MARKERICON", iconName);
                            await MarkerTable.AddFeatureAsync(feature);
                            break;
                        } catch (Exception ex) {
                            Logger.Log(ex);
                            break;
                        }

                    default:
                        // A missing resource reference also lands here and is logged with an empty
                        // type.
                        Logger.Log($"Marker {marker.Name}/{marker.Id} not added because of an unknown resource type. Resource type = {marker.ResourceRef?.Type}");
                        break;
                }
            }
        }

        #region IDisposable Support
        public override void Dispose()
        {
            // The layer models, including the marker layer model from Load, are disposed before
            // the load request is cancelled and the base dispose runs.
            foreach (var layer in LayerModels)
            {
                layer.Dispose();
            }

            _loadMapRequest.Cancel();
            base.Dispose();
        }
        #endregion
    }
}
