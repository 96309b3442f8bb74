/*
 * Adds editing to the map view model. In edit mode, markers can be dragged, rotated or deleted
 * from a right-click callout, and resources dropped on the map become new markers. Edits stay
 * local as status flags (New, Modified, Deleted) on each marker, plus dirty flags on the map and
 * its settings. Save then pushes them through the map's drawing actions in a fixed order. The
 * callout view model sits in one property whose setter cleans up the previous one, so saving,
 * closing popups or opening another callout all release it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Maps;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Linq;

using System.Windows.Input;
using System.Linq.Expressions;
using Dranetia.Phoenix.Maps.Icons;
using Dranetia.Serenity.Resources.Custom;
using Unity;
using GalaSoft.MvvmLight.Ioc;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Maps.ViewModels;
using Dranetia.Phoenix.Maps.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class EditableMapViewModel : VxMapViewModel, IDragHelper
    {
        public EditableMapViewModel(ISerRepository serRepository,
            IMessenger messenger,
            IMapControllerFactory mapControllerFactory = null) : base(serRepository, messenger, mapControllerFactory)
        {
            MarkerRightClickedCommand = new RelayCommand<MapMarkerModel>(ExecuteMarkerRightClickedCommand);
        }

        public event EventHandler<MarkerDeletedEventArgs> MarkerDeleted;

        public ICommand MarkerRightClickedCommand { get; }

        private bool _isEditMode;
        private EditMarkerCalloutViewModel _editFeatureViewModel;

        public EditMarkerCalloutViewModel EditMarkerViewModel
        {
            get => _editFeatureViewModel;
            // Cleaning up the old callout unhooks it from its marker's PropertyChanged before it
            // is replaced or set to null.
            private set
            {
                _editFeatureViewModel?.Cleanup();
                Set(ref _editFeatureViewModel, value);
            }
        }

        public bool ShowReplaceMapFileButton => SelectedMap?.ImageType == DrawingImageType.PDF ||
            SelectedMap?.ImageType == DrawingImageType.SVG ||
            SelectedMap?.ImageType == DrawingImageType.Raster;

        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                if (Set(ref _isEditMode, value))
                {
                    // Raised on every edit-mode change so bindings re-read the button's
                    // visibility.
                    NotifyPropertyChanged(nameof(ShowReplaceMapFileButton));
                }
            }
        }



        /// <summary>
        /// A missing map or missing settings count as clean; one dirty marker is enough to make the
        /// whole map dirty.
        /// </summary>
        public bool IsDirty => (SelectedMap?.IsDirty ?? false) ||
            Markers.Any(m => m.IsDirty) ||
            (MapSettings?.IsDirty ?? false);

        /// <summary>
        /// An exception is logged and turned into false, so one failing save step does not stop the
        /// steps after it.
        /// </summary>
        private async Task<bool> ExecuteTask(Task task)
        {
            try
            {
                await task;
                return true;
            }
            catch (Exception e)
            {
                Log.Error("Error", e);
            }
            return false;
        }

        public async Task Save()
        {
            // Closing the callout first releases its marker subscription before markers change
            // status.
            EditMarkerViewModel = null;

            if (SelectedMap == null)
                return;

            // success turns false only when a step throws; a step that gets false back from the
            // drawing actions logs it and still completes normally.
            bool success = true;
            success &= await ExecuteTask(SaveMapName());
            success &= await ExecuteTask(SaveMapSettings());
            success &= await ExecuteTask(SaveMapImage());
            // Deletions run before additions: a marker flagged both New and Deleted is removed
            // from Markers here, so SaveAddedMarkers, which selects on New alone, never sends it.
            success &= await ExecuteTask(SaveDeletedMarkers());
            success &= await ExecuteTask(SaveAddedMarkers());
            success &= await ExecuteTask(SaveModifiedMarkers());
            if (!success)
            {
                Log.Error("Failed to save map " + SelectedMap?.Name);
            }
        }

        /// <summary>
        /// Relies on Save's null check for SelectedMap.
        /// </summary>
        private async Task SaveMapSettings()
        {
            if (MapSettings.IsDirty)
            {
                await SelectedMap.DrawingActions.UpdateDefaultSettings(MapSettings);
                MapSettings.IsDirty = false;
            }
        }

        protected override void OnBeforeLoadSelectedMap(CancellationToken cancellationToken)
        {
            base.OnBeforeLoadSelectedMap(cancellationToken);

            // The fresh settings are filled from the selected map and then marked clean, so
            // loading does not count as an edit.
            MapSettings = new SerClientDataObject().NewMapSettings();
            SelectedMap?.DrawingActions.PopulateDefaultSettings(MapSettings);
            MapSettings.IsDirty = false;
        }

        /// <summary>
        /// Returns true without moving anything when not in edit mode or when either point has no
        /// map coordinate, and false after moving. Every selected marker moves by the same vector:
        /// a drag from map (10,10) to (15,8) shifts each one by (5,-2).
        /// </summary>
        bool IDragHelper.HandleDrag(List<MapMarkerModel> selectedMarkers, Point fromPoint,
            Point currentMousePosition, MouseEventArgs e)
        {
            if (!IsEditMode)
                return true;

            var start = MapController?.ToMapCoordinates(fromPoint);
            var end = MapController?.ToMapCoordinates(currentMousePosition);

            if (!start.HasValue || !end.HasValue)
                return true;

            var v = start.Value.VectorTo(end.Value);
            foreach (var marker in selectedMarkers)
            {
                marker.Move(v);
                MapController?.UpdateMarker(marker);
            }
            return false;
        }

        protected override void ClosePopups()
        {
            base.ClosePopups();
            EditMarkerViewModel = null;
        }

        private void ExecuteMarkerRightClickedCommand(MapMarkerModel marker)
        {
            if (IsLoadingMap || !IsEditMode)
                return;

            // The callback raises MarkerDeleted with the marker as sender once the callout's
            // delete command has removed it.
            EditMarkerViewModel = new EditMarkerCalloutViewModel(marker, MapController,
                () =>
                {
                    MarkerDeleted?.Invoke(marker, new MarkerDeletedEventArgs() { Marker = marker });
                });
        }


        protected override Task ExecuteDropCommand(DragEventArgs args)
        {
            var dataObject = args.Data;
            IMapResource data = null;

            var pointInMapCoordinates = MapController.ToMapCoordinates(args.GetPosition(args.Source as UIElement));
            // A drop point that has no map coordinate is ignored.
            if (pointInMapCoordinates == null)
                return Task.CompletedTask;

            // Types are checked in this order and the first one present wins.
            if (dataObject.GetDataPresent(typeof(DrareDorDataSourceModel)))
            {
                data = GetDropData<DrareDorDataSourceModel>(args);
            }
            else if (dataObject.GetDataPresent(typeof(MapDrawingModel)))
            {
                data = GetDropData<MapDrawingModel>(args);
            }
            else if (dataObject.GetDataPresent(typeof(DrareDorAccessPointModel)))
            {
                data = GetDropData<DrareDorAccessPointModel>(args);
            }
            else if (dataObject.GetDataPresent(typeof(DrareDorAlarmInputModel)))
            {
                data = GetDropData<DrareDorAlarmInputModel>(args);
            }
            if (data == null)
                return Task.CompletedTask;
            OnMapResourceDropped(data, pointInMapCoordinates, data.MapIconTargetType);

            // Handled is set only when a resource was found and a marker created.
            args.Handled = true;
            return Task.CompletedTask;
        }

        private T GetDropData<T>(DragEventArgs args) where T : IMapResource
        {
            return (T)args.Data.GetData(typeof(T));
        }

        private void OnMapResourceDropped(IMapResource resource,  Point? pointInMapCoordinates, IconTargetType targetType)
        {

            if (!pointInMapCoordinates.HasValue)
                return;

            var relatedResource = new RelatedResourceModel(resource.Id, resource.ResourceType)
            {
                Name = resource.Name,
                Number = (resource as DrareDorDataSourceModel)?.Number
            };
            // The GUID is a local id; SaveAddedMarkers passes it with the saved id to the
            // controller's UpdateMarkerId.
            var markerModel = new MapMarkerModel(pointInMapCoordinates.Value, Guid.NewGuid().ToString(), relatedResource)
            {
                Status = MapMarkerStatus.New,
                Angle = MapController.GetDefaultRotation(targetType),
                TargetType = targetType
            };

            // Adding to Markers with New status is what makes SaveAddedMarkers pick it up; adding
            // to the controller shows it at once.
            Markers.Add(markerModel);
            MapController.AddMarker(markerModel);
        }

        private async Task SaveMapName()
        {
            var map = SelectedMap;
            if (map == null)
            {
                Log.Info($"No map selected, nothing to save");
                return;
            }

            if (map.HasNameChanged)
            {
                // OnDrawingNameSaved runs only when the update reports success; otherwise the
                // failure is only logged.
                if (await map.DrawingActions.UpdateDrawingName(map.Name))
                    map.OnDrawingNameSaved();
                else
                    Log.Error("Failed to update map name " + map.Name);
            }
        }

        private async Task SaveMapImage()
        {
            var map = SelectedMap;
            if (map == null)
            {
                Log.Info($"No map selected, nothing to save");
                return;
            }

            if (map.HasImageFileChanged)
            {
                if (await map.DrawingActions.SetImage(map.NewImageFilePath, map.ImageType))
                    map.OnImageFileSaved();
                else
                    Log.Error("Failed to update map image " + map.NewImageFilePath);
            }
        }

        private async Task SaveAddedMarkers()
        {
            var map = SelectedMap;
            if (map == null)
            {
                Log.Info($"No map selected, nothing to save");
                return;
            }

            var newMarkers = Markers.Where(m => m.Status.HasFlag(MapMarkerStatus.New)).ToList();
            foreach (var newMarker in newMarkers)
            {
                // AddMarker may change newMarker.Id, so the old id is kept to let the controller
                // re-key its marker.
                var oldId = newMarker.Id;
                if (await map.DrawingActions.AddMarker(newMarker))
                {
                    // Assigning Unchanged drops every other flag, including Modified, so
                    // SaveModifiedMarkers, which runs next, does not send the marker again.
                    newMarker.Status = MapMarkerStatus.Unchanged;
                    await MapController.UpdateMarkerId(oldId, newMarker.Id);
                }
                else
                    Log.Error("Failed to add marker");
            }
        }

        private async Task SaveModifiedMarkers()
        {
            var map = SelectedMap;
            if (map == null)
            {
                Log.Info($"No map selected, nothing to save");
                return;
            }

            // Deleted markers are excluded even if they were also modified. A failed update keeps
            // the marker's status, so a later Save selects it again.
            var updatedMarkers = Markers.Where(m => m.Status.HasFlag(MapMarkerStatus.Modified) &&
                !m.Status.HasFlag(MapMarkerStatus.Deleted)).ToList();
            foreach (var updatedMarker in updatedMarkers)
            {
                if (await map.DrawingActions.UpdateMarker(updatedMarker))
                    updatedMarker.Status = MapMarkerStatus.Unchanged;
                else
                    Log.Error("Failed to update marker " + updatedMarker.Id);
            }
        }

        private async Task SaveDeletedMarkers()
        {
            var map = SelectedMap;
            if (map == null)
            {
                Log.Info($"No map selected, nothing to save");
                return;
            }

            // The snapshot is needed because Markers.Remove inside the loop would otherwise change
            // the collection being enumerated.
            var deletedMarkers = Markers.Where(m => m.Status.HasFlag(MapMarkerStatus.Deleted)).ToList();
            foreach (var deleted in deletedMarkers)
            {
                // A marker that was never saved only needs local removal; no server delete is
                // made.
                if (deleted.Status.HasFlag(MapMarkerStatus.New))
                {
                    Markers.Remove(deleted);
                    continue;
                }

                if (await map.DrawingActions.DeleteMarker(deleted))
                {
                    Markers.Remove(deleted);
                }
                else
                    Log.Error("Failed to delete marker " + deleted.Id);
            }
        }
    }
}
