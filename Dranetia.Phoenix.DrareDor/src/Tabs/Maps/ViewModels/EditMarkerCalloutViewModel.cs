/*
 * Wraps one map marker for an edit callout. Changing the marker's angle pushes the marker to the
 * map controller at once. The delete command removes the marker from the map, flags it Deleted for
 * a later save, runs the caller's callback and closes the callout. Cleanup detaches the view model
 * from the marker's events.
 */
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Maps;
using Dranetia.Phoenix.Maps.Models;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class EditMarkerCalloutViewModel : CommonViewModelBase
    {
        private readonly IMapController _mapController;
        private readonly Action _deleteAction;

        public EditMarkerCalloutViewModel(
            MapMarkerModel model,
            IMapController mapController,
            Action deleteAction)
        {
            Marker = model;
            _mapController = mapController;
            _deleteAction=deleteAction;
            DeleteCommand = new AsyncDelegateCommand<ICloseable>( ExecuteDeleteCommand);
            // While subscribed, every rotation is redrawn immediately; Cleanup removes this
            // handler so a discarded callout stops updating the map.
            Marker.PropertyChanged += Marker_PropertyChanged;
        }

        private void Marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Marker.Angle))
                _mapController.UpdateMarker(Marker);
        }

        public AsyncDelegateCommand<ICloseable> DeleteCommand { get; }

        public MapMarkerModel Marker { get; }

        private async Task ExecuteDeleteCommand(ICloseable closeable)
        {
            await _mapController.RemoveMarker(Marker.Id);
            // The OR keeps existing flags, so a marker that is still New stays New and the save
            // step can drop it locally.
            Marker.Status |= MapMarkerStatus.Deleted;
            _deleteAction.Invoke();
            
            closeable.Close();
        }
        public override void Cleanup()
        {
            base.Cleanup();
            Marker.PropertyChanged -= Marker_PropertyChanged;
        }
    }
}
