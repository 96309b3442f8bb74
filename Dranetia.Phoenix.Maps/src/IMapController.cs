using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Maps.Icons;
using Dranetia.Phoenix.Maps.Models;

namespace Dranetia.Phoenix.Maps
{
    /// <summary>
    /// What a map view model asks of the map that shows its drawing: where a point of the view lies on the map, and
    /// which markers the map draws.
    /// </summary>
    public interface IMapController
    {
        /// <summary>The map coordinates of a point of the view, or null when the point is off the map.</summary>
        Point? ToMapCoordinates(Point viewPoint);

        /// <summary>The rotation a new marker of the kind starts with.</summary>
        float GetDefaultRotation(IconTargetType targetType);

        Task AddMarker(MapMarkerModel marker);

        void UpdateMarker(MapMarkerModel marker);

        Task RemoveMarker(string markerId);

        Task UpdateMarkerId(string oldId, string newId);
    }

    /// <summary>Makes the controller of a map view.</summary>
    public interface IMapControllerFactory
    {
        IMapController Create();
    }
}
