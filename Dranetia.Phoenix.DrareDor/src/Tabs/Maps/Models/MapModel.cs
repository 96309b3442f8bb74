/*
 * Defines the shared base for map models. Subclasses load and save a drawing's markers, while this
 * class holds the drawing, its editable name and the existing marker list, and raises
 * MarkerCollectionChanged through OnMarkerCollectionChanged. Helper methods turn data sources,
 * access points and alarm inputs into subtype strings, and turn a marker type string into a
 * resource reference. SaveDrawing writes the name back to the drawing only when it has been
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Models
{
    public abstract class MapModel : SeObservableObject, IDisposable
    {
        private string _drawingName;

        /// <summary>
        /// Defaults to true, and subclasses can override it to forbid switching drawings.
        /// </summary>
        public virtual bool CanChangeDrawing { get; } = true;

        public MapModel(DrareDorDrawingModel drawingModel)
        {
            DrawingModel = drawingModel;
            // A null drawing model leaves DrawingName null. The assignment goes through the
            // virtual property, so a subclass override receives it.
            DrawingName = DrawingModel?.Name;
            ExistingMarkers = new List<ISerMarker>();
        }

        protected DrareDorDrawingModel DrawingModel { get; }
        protected IList<ISerMarker> ExistingMarkers { get; set; }

        public abstract Task Load(CancellationToken cancelToken);

        public abstract Task SaveEdits();

        public abstract bool HasPendingEdits();

        internal abstract IList<IMapMarker> GetExistingMarkers();

        public virtual string DrawingName
        {
            get => _drawingName;
            set => Set(nameof(DrawingName), ref _drawingName, value);
        }

        /// <summary>
        /// Raises MarkerCollectionChanged with this model as the sender, and nothing happens if
        /// there are no subscribers.
        /// </summary>
        protected void OnMarkerCollectionChanged(IEnumerable<ResourceInfo> items, MarkerCollectionChangedAction action)
        {
            MarkerCollectionChanged?.Invoke(this, new MarkersChangedEventArgs(action, items));
        }

        public event EventHandler<MarkersChangedEventArgs> MarkerCollectionChanged;

        protected string GetSubType(DrareDorDataSourceModel model)
        {
            return GetDatasourceSubType(model.IsImmersive, model.IsPTZ);
        }

        protected string GetSubType(ISerDataSource dataSource)
        {
            // A data source without DeviceInfo counts as not immersive.
            return GetDatasourceSubType((dataSource.DeviceInfo?.IsImmersive) ?? false, dataSource.IsPTZ);
        }

        protected string GetSubType(AccessPointType accessPoint)
        {
            switch (accessPoint)
            {
                case AccessPointType.Door:
                    return "Door";
                case AccessPointType.DoorWithReader:
                    return "DoorWithReader";
                case AccessPointType.Gate:
                    return "Gate";
            }

            // Any other access point type falls back to this string.
            return "UnknownAccessPoint";
        }

        protected string GetSubType(AlarmInputType alarmInput)
        {
            switch (alarmInput)
            {
                case AlarmInputType.External:
                    return "ALARM";
                case AlarmInputType.Fire:
                    return "Fire";
            }

            return "UnknownAlarmInput";
        }

        protected string GetDatasourceSubType(bool isImmersive, bool isPtz)
        {
            // Immersive takes precedence over PTZ, so a source that is both immersive and PTZ
            // yields "Immersive". A source that is neither yields "Fixed".
            string subType = "Fixed";
            if (isImmersive)
            {
                subType = "Immersive";
            }
            else if (isPtz)
            {
                subType = "Ptz";
            }

            return subType;
        }

        protected virtual Task SaveDrawing()
        {
            // Saves only when the edited name differs from the drawing's name. Otherwise it
            // returns an already completed task and does not save.
            if (DrawingName != DrawingModel.Name)
            {
                DrawingModel.Name = DrawingName;
                return DrawingModel.Save();
            }

            return Task.FromResult(true);
        }

        protected SerResourceRef GetResourceRef(string resourceId, string markerType)
        {
            string refType;

            // Accepts exactly DataSource, Drawing, AccessPoint and AlarmInput, which are the
            // marker type strings that ResourceInfo assigns. Any other value, including null,
            // throws.
            switch (markerType)
            {
                case "DataSource":
                    refType = "DataSource";
                    break;
                case "Drawing":
                    refType = "Drawing";
                    break;
                case "AccessPoint":
                    refType = "AccessPoint";
                    break;
                case "AlarmInput":
                    refType = "AlarmInput";
                    break;
                default:
                    throw new InvalidOperationException("Only DataSource, Drawing, and AccessPoint are supported.");
            }

            return new SerResourceRef(resourceId, refType);
        }

        public virtual void Dispose()
        {
            
        }
    }
}
