/*
 * Edits a marker placed on a raster map by working directly on its DevicePlacement. The callout
 * starts at the placement's rotation and writes every angle change back to it. On delete it marks
 * the placement Removed, announces the deletion through the messenger and closes the callout
 * window.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Messages;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Views;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using EsriIcons = Esri.ArcGISRuntime.Symbology;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class RasterEditFeatureCalloutViewModel : EditFeatureCalloutViewModelBase
    {
        private readonly DevicePlacement _devicePlacement;
        private readonly IMessenger _messenger;

        public RasterEditFeatureCalloutViewModel(DevicePlacement devicePlacement, IMessenger messenger)
            : base(devicePlacement.Rotation)
        {
            _devicePlacement = devicePlacement;
            _messenger = messenger;
        }

        protected override Task ExecuteDeleteCommand(ICloseable closeable)
        {
            // Status is set before the message is sent, so handlers of MapMarkerChangedMessage
            // already see the placement as Removed.
            _devicePlacement.Status = DevicePlacementStatus.Removed;

            _messenger.Send(new MapMarkerChangedMessage(_devicePlacement, MarkerCollectionChangedAction.Delete));
            closeable.Close();
            return Task.CompletedTask;
        }

        protected override void OnAngleChanged()
        {
            _devicePlacement.Rotation = Angle;
        }
    }
}
