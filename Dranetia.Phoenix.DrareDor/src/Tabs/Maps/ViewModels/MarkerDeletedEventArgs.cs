using System;
using Dranetia.Phoenix.Maps.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    /// <summary>
    /// Event args for marker deletion.
    /// </summary>
    public class MarkerDeletedEventArgs : EventArgs
    {
        /// <summary>
        /// The marker that was removed; settable, so it may be null if never assigned.
        /// </summary>
        public MapMarkerModel Marker { get; set; }
    }
}
