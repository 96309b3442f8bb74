/*
 * Carries a map marker and the kind of collection change applied to it as an MVVM Light messenger
 * message; both values are fixed when the message is built.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Messages
{
    public class MapMarkerChangedMessage : MessageBase
    {
        public MapMarkerChangedMessage(IMapMarker mapMarker, MarkerCollectionChangedAction action)
        {
            MapMarker = mapMarker;
            Action = action;
        }

        public IMapMarker MapMarker { get; }

        public MarkerCollectionChangedAction Action { get; }
    }
}
