/*
 * Wraps a ResourceInfo as an IMapMarker, and the wrapped value cannot change after construction.
 */
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Models
{
    public class MapMarker : IMapMarker
    {
        public MapMarker(ResourceInfo resourceInfo)
        {
            ResourceInfo = resourceInfo;
        }

        public ResourceInfo ResourceInfo { get; }
    }
}
