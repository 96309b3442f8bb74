// Plain stand-in for the map engine behind the maps library (its Mapsui-based controller, not served): see MapController.
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Maps.Icons;
using Dranetia.Phoenix.Maps.Models;

namespace Dranetia.Phoenix.Maps
{
    /// <summary>
    /// Makes <see cref="MapController"/>s. The map engine that drew the drawings and markers is not part of this
    /// library; the controller keeps the markers and the view's transform.
    /// </summary>
    public class MapControllerFactory : IMapControllerFactory
    {
        public IMapController Create() => new MapController();
    }

    /// <summary>
    /// Plain stand-in for the map engine's controller: it keeps the markers the map shows, by id, and converts view
    /// points to map points with the view's offset and scale (identity until the view sets them). Nothing is drawn.
    /// </summary>
    public class MapController : IMapController
    {
        private readonly ConcurrentDictionary<string, MapMarkerModel> _markers = new ConcurrentDictionary<string, MapMarkerModel>();

        /// <summary>The map point shown at the view's top left corner.</summary>
        public Point Origin { get; set; }

        /// <summary>Map units per view pixel.</summary>
        public double Scale { get; set; } = 1;

        /// <summary>The size of the map, in map units; points outside it are off the map. Empty means unbounded.</summary>
        public Size Extent { get; set; } = Size.Empty;

        public Point? ToMapCoordinates(Point viewPoint)
        {
            var point = new Point(Origin.X + viewPoint.X * Scale, Origin.Y + viewPoint.Y * Scale);
            if (!Extent.IsEmpty && (point.X < 0 || point.Y < 0 || point.X > Extent.Width || point.Y > Extent.Height))
            {
                return null;
            }
            return point;
        }

        /// <summary>Markers start pointing up (no rotation), whatever they stand for.</summary>
        public float GetDefaultRotation(IconTargetType targetType) => 0f;

        public Task AddMarker(MapMarkerModel marker)
        {
            _markers[marker.Id] = marker;
            return Task.CompletedTask;
        }

        public void UpdateMarker(MapMarkerModel marker)
        {
            _markers[marker.Id] = marker;
        }

        public Task RemoveMarker(string markerId)
        {
            _markers.TryRemove(markerId, out _);
            return Task.CompletedTask;
        }

        public Task UpdateMarkerId(string oldId, string newId)
        {
            if (_markers.TryRemove(oldId, out var marker))
            {
                _markers[newId] = marker;
            }
            return Task.CompletedTask;
        }

        /// <summary>The markers the map shows.</summary>
        public bool Shows(string markerId) => _markers.ContainsKey(markerId);
    }
}
