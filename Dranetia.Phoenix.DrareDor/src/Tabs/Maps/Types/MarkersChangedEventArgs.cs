using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    /// <summary>
    /// Provides data for the MarkerCollectionChanged event.
    /// </summary>
    public class MarkersChangedEventArgs : EventArgs
    {
        public MarkersChangedEventArgs(MarkerCollectionChangedAction action, IEnumerable<ResourceInfo> changedItems)
        {
            Action = action;
            // The items are copied into a new list, so later changes to the source sequence do not
            // show in the event data. A null sequence throws here.
            Markers = changedItems.ToList();
        }

        /// <summary>
        /// Get the action that was taken on the marker collection.
        /// </summary>
        public MarkerCollectionChangedAction Action { get; }

        /// <summary>
        /// Get the enumerable of markers that were changed in the collection.
        /// </summary>
        public IList<ResourceInfo> Markers { get; }
    }
}
