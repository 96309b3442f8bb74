/*
 * Manages the markers placed on a drawing shown as a raster image, keeping them in sync between
 * the editing UI and the stored drawing. Load fetches the image to a local path and turns each
 * stored marker that has a resource reference into a DevicePlacement in Markers. Drag-and-drop
 * adds placements flagged Added, while edits and removals are marked through each placement's
 * Status flags. SaveEdits then writes the changes back in a fixed order: first the drawing, then
 * new, updated and deleted markers. ExistingMarkers holds the stored marker objects, matched to
 * placements by marker id.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Views;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Models
{
    public class RasterMapModel : MapModel
    {
        /// <summary>
        /// Shared with WPF through EnableCollectionSynchronization, so bindings and code that
        /// change Markers take the same lock.
        /// </summary>
        private readonly object _markersLock = new object();
        public RasterMapModel( DrareDorDrawingModel drawingModel ) : base( drawingModel )
        {
            Markers = new ObservableCollection <DevicePlacement>();
            DropCommand = new GalaSoft.MvvmLight.Command.RelayCommand<Types.MapDropInfo<Point>>(ExecuteMapDrop);
            // Lets Markers be changed from threads other than the UI thread, such as continuations
            // after the awaits in AddExistingMarkers, without the binding system throwing.
            BindingOperations.EnableCollectionSynchronization(Markers, _markersLock);
        }

        public ObservableCollection <DevicePlacement> Markers { get; }
        public GalaSoft.MvvmLight.Command.RelayCommand<Types.MapDropInfo<Point>> DropCommand { get; }

        private Uri _path;
        public Uri Path { get => _path; set => Set( nameof( Path ), ref _path, value ); }

        /// <summary>
        /// A rename alone counts as a pending edit, even when no marker has changed.
        /// </summary>
        public override bool HasPendingEdits()
        {
            if (DrawingName != DrawingModel.Name) return true;
            return Markers.Any(m => m.IsDirty);
        }

        public override async Task Load( CancellationToken cancelToken )
        {
            var path = await DrawingModel.LoadImage( cancelToken );
            // Checked before Path is assigned, so a cancelled load leaves the previous image in
            // place.
            cancelToken.ThrowIfCancellationRequested();

            // The loaded path must be absolute; otherwise the Uri constructor throws.
            Path = new Uri( path, UriKind.Absolute );

            await AddExistingMarkers( cancelToken );
        }

        public override async Task SaveEdits()
        {
            await SaveDrawing();
            await SaveNewMarkers();
            await SaveUpdatedMarkers();
            await SaveDeletedMarkers();
        }


        /// <summary>
        /// Replaces ExistingMarkers with a fresh fetch. Only markers with a ResourceRef become
        /// placements; any others stay in ExistingMarkers but are never shown.
        /// </summary>
        private async Task AddExistingMarkers( CancellationToken cancelToken )
        {
            ExistingMarkers = await DrawingModel.GetMarkers();

            cancelToken.ThrowIfCancellationRequested();

            //resource-backed markers
            foreach (var marker in ExistingMarkers.Where( m => m.ResourceRef != null ))
            {
                // Each marker has its own try block, so a failed lookup is logged and skipped
                // while the rest still load. Cancellation ends the whole load quietly and keeps
                // the markers already added.
                try
                {
                    var point = new Point( marker.X, marker.Y );
                    string resourceType = marker?.ResourceRef.Type;
                    // A stored direction of null becomes 0.
                    var devicePlacement = new DevicePlacement( point, resourceType, marker.Id, marker.Direction ?? 0 );

                    // A ResourceRef type outside these four still produces a placement, just
                    // without ResourceInfo or a subtype.
                    if (resourceType == "DataSource")
                    {
                        var resource = await marker.GetLinkedDataSource();
                        devicePlacement.VxSubType = GetSubType(resource);
                        devicePlacement.ResourceInfo = new ResourceInfo(resource, marker.Id);
                    }
                    else if (resourceType == "Drawing")
                    {
                        var resource = await marker.GetLinkedDrawing();
                        devicePlacement.ResourceInfo = new ResourceInfo(resource, marker.Id);
                    }
                    else if (resourceType == "AccessPoint")
                    {
                        var resource = await marker.GetLinkedAccessPoint();
                        devicePlacement.VxSubType = GetSubType(resource.AccessType);
                        devicePlacement.ResourceInfo = new ResourceInfo(resource, marker.Id);
                    }
                    else if (resourceType == "AlarmInput")
                    {
                        var resource = await marker.GetLinkedAlarmInput();
                        devicePlacement.VxSubType = GetSubType(resource.AlarmType);
                        devicePlacement.ResourceInfo = new ResourceInfo(resource, marker.Id);
                    }

                    Markers.Add(devicePlacement);

                    // Checked after the Add, so the marker just processed stays in the collection.
                    cancelToken.ThrowIfCancellationRequested();
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    Log.DebugException("Error loading marker", ex);
                }
            }
        }

        /// <summary>
        /// Writes back the position and rotation of moved placements. Placements still flagged
        /// Added are skipped, because SaveNewMarkers handles those. Any error is swallowed for that
        /// marker, which keeps its Updated flag for the next save.
        /// </summary>
        private async Task SaveUpdatedMarkers()
        {
            var updatedMarkers = Markers.Where(m => m.Status.HasFlag(DevicePlacementStatus.Updated)).ToList();

            foreach( var feature in updatedMarkers )
            {
                try
                {
                    if (feature.Status.HasFlag(DevicePlacementStatus.Added))
                        continue;

                    var marker = ExistingMarkers.FirstOrDefault(m => m.Id == feature.ResourceInfo.MarkerId);

                    // A placement with no matching stored marker is left flagged and not saved.
                    if (marker == null) continue;

                    marker.X = (float)feature.NativeCoordinate.X;
                    marker.Y = (float)feature.NativeCoordinate.Y;
                    // Rotation is rounded to a whole number using Math.Round's default to-even
                    // rule, so 44.6 becomes 45 and 44.5 becomes 44.
                    marker.Direction = (int)Math.Round(feature.Rotation);

                    // The flag is cleared only when SaveAsync reports success; otherwise the
                    // placement stays Updated.
                    if( await marker.SaveAsync() )
                        feature.Status = DevicePlacementStatus.Unmodified;
                }
                catch { }
            }
        }

        /// <summary>
        /// Creates a stored marker for each placement flagged Added, using its native coordinates,
        /// rotation, resource name and camera number. If the save returns null, the Added flag
        /// stays so the next save retries. If an exception is thrown, the placement is dropped from
        /// Markers altogether.
        /// </summary>
        private async Task SaveNewMarkers()
        {
            var addedMarkers = Markers.Where(m => m.Status.HasFlag(DevicePlacementStatus.Added)).ToList();

            foreach (var marker in addedMarkers)
            {
                try
                {
                    var resourceInfo = marker.ResourceInfo;
                    var markerType = marker.VxDeviceType;
                    var resourceRef = GetResourceRef(resourceInfo.ResourceId, markerType );
                    var newMarker = new SerNewMarker( (float)marker.NativeCoordinate.X, (float)marker.NativeCoordinate.Y, marker.Rotation, resourceInfo.Name, resourceInfo.CameraNumber )
                    {
                        ResourceRef = resourceRef
                    };

                    var savedMarker = await DrawingModel.AddMarker( newMarker );
                    if( savedMarker != null ) 
                    {
                        // Records the saved marker so that later updates and deletes can find it
                        // by id.
                        ExistingMarkers.Add(savedMarker);
                        // Replaces the temporary GUID with the stored id, because updates and
                        // deletes match ExistingMarkers against ResourceInfo.MarkerId.
                        UpdateMarkerFromSavedMarker(marker, savedMarker);
                        marker.Status = DevicePlacementStatus.Unmodified;
                    }
                }
                catch 
                {
                    Markers.Remove(marker);
                }
            }
        }

        private async Task SaveDeletedMarkers()
        {
            // Every Removed placement leaves Markers, but only a placement that is not also Added
            // has a stored marker to delete. DeleteAsync is not guarded, so an exception stops the
            // remaining deletes and propagates out of SaveEdits.
            var deletedMarkers = Markers.Where(m => m.Status.HasFlag(DevicePlacementStatus.Removed)).ToList();

            // Edit the collections from within the for loop
            // Linq will complain if the collection is accessed directly.
            foreach (var marker in deletedMarkers)
            {
                Markers.Remove(marker);

                if( !marker.Status.HasFlag(DevicePlacementStatus.Added) )
                {
                    var markerId = marker.ResourceInfo.MarkerId;
                    var serMarker = ExistingMarkers.FirstOrDefault(m => m.Id == markerId);

                    if( serMarker != null )
                    {
                        await serMarker.DeleteAsync();
                        ExistingMarkers.Remove( serMarker );
                    }
                }
            }
        }

        /// <summary>
        /// The data formats are checked in a fixed order and the first match wins. Data of any
        /// other type adds nothing.
        /// </summary>
        private void ExecuteMapDrop(Types.MapDropInfo< Point > dropInfo)
        {
            var data = dropInfo.DataObject;
            DevicePlacement newPlacement = null;

            if (data.GetDataPresent(typeof(ManageDevices.DrareDorDataSourceModel)))
                newPlacement = OnDataSourceDropped(dropInfo, data);

            else if (data.GetDataPresent(typeof(DrareDorDrawingModel)))
                newPlacement = OnDrawingDropped(dropInfo, data);

            else if (data.GetDataPresent(typeof(DrareDorAccessPointModel)))
                newPlacement = OnAccessPointDropped(dropInfo, data);

            else if (data.GetDataPresent(typeof(DrareDorAlarmInputModel)))
                newPlacement = OnAlarmInputDropped(dropInfo, data);

            if (newPlacement == null)
                return;

            Markers.Add(newPlacement);
        }

        private DevicePlacement OnAccessPointDropped(Types.MapDropInfo< Point > dropInfo, IDataObject dataObject)
        {
            var resource = (DrareDorAccessPointModel)dataObject.GetData(typeof(DrareDorAccessPointModel));
            // A temporary id that UpdateMarkerFromSavedMarker replaces once SaveNewMarkers stores
            // the marker.
            var markerId = Guid.NewGuid().ToString();
            var resourceInfo = new ResourceInfo(resource, markerId);

            return CreateDevice(resourceInfo, dropInfo.MapPoint, "AccessPoint", GetSubType(resource.Type));
        }

        private DevicePlacement OnAlarmInputDropped(Types.MapDropInfo< Point > dropInfo, IDataObject dataObject)
        {
            var resource = (DrareDorAlarmInputModel)dataObject.GetData(typeof(DrareDorAlarmInputModel));
            var markerId = Guid.NewGuid().ToString();
            var resourceInfo = new ResourceInfo(resource, markerId);

            return CreateDevice(resourceInfo, dropInfo.MapPoint, "AlarmInput", GetSubType(resource.AlarmType));
        }

        private DevicePlacement OnDrawingDropped(Types.MapDropInfo< Point > dropInfo, IDataObject dataObject)
        {
            var resource = (DrareDorDrawingModel)dataObject.GetData(typeof(DrareDorDrawingModel));
            var markerId = Guid.NewGuid().ToString();
            var resourceInfo = new ResourceInfo(resource, markerId);

            // Drawings have no subtype, so an empty string is passed.
            return CreateDevice(resourceInfo, dropInfo.MapPoint, "Drawing", "");
        }

        private DevicePlacement OnDataSourceDropped(Types.MapDropInfo< Point > dropInfo, IDataObject dataObject)
        {
            var resource = (Tabs.ManageDevices.DrareDorDataSourceModel)dataObject.GetData(typeof(Tabs.ManageDevices.DrareDorDataSourceModel));
            var markerId = Guid.NewGuid().ToString();
            var resourceInfo = new ResourceInfo(resource, markerId);

            return CreateDevice(resourceInfo, dropInfo.MapPoint, "DataSource", GetSubType(resource));
        }

        /// <summary>
        /// Builds an unsaved placement at the drop point with rotation 0 and the Added flag, which
        /// is what SaveNewMarkers looks for. It generates its own GUID for the placement, separate
        /// from the caller's ResourceInfo.MarkerId. It raises the Add notification before the
        /// caller puts the placement into Markers.
        /// </summary>
        private DevicePlacement CreateDevice(ResourceInfo resourceInfo, Point mapPoint, string deviceType, string subType)
        {
            var markerId = Guid.NewGuid().ToString();
            var addedFeature = new DevicePlacement( mapPoint, deviceType, markerId, 0 )
            {
                Status = DevicePlacementStatus.Added,
                ResourceInfo = resourceInfo,
                VxSubType = subType
            };

            OnMarkerCollectionChanged(new[] { resourceInfo }, MarkerCollectionChangedAction.Add);

            return addedFeature;
        }

        private void UpdateMarkerFromSavedMarker( DevicePlacement marker, ISerMarker savedMarker )
        {
            marker.Id = savedMarker.Id;
            marker.ResourceInfo.MarkerId = savedMarker.Id;
        }

        internal override IList< IMapMarker > GetExistingMarkers()
        {
            // Returns a new list rather than the live collection. The exact comparison with
            // Removed means a status that combines Removed with another flag still passes, and a
            // null Markers yields an empty list.
            return Markers?.Where( dp => dp.Status != DevicePlacementStatus.Removed ).Cast< IMapMarker >().ToList() ?? new List < IMapMarker >();
        }
    }
}
