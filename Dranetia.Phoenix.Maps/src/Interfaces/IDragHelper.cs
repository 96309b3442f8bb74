using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.Maps.Models;

namespace Dranetia.Phoenix.Maps.Interfaces
{
    /// <summary>
    /// Moves the selected markers while the mouse drags them over the map; true leaves the drag to the map's default
    /// handling (panning), false means the markers were moved.
    /// </summary>
    public interface IDragHelper
    {
        bool HandleDrag(List<MapMarkerModel> selectedMarkers, Point fromPoint, Point currentMousePosition, MouseEventArgs e);
    }
}
