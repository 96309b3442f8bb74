/*
 * Requires every map marker to expose the ResourceInfo it represents.
 */
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Models
{
    public interface IMapMarker
    {
        ResourceInfo ResourceInfo { get; }
    }
}
