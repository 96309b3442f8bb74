using Dranetia.Phoenix.Maps.Icons;
using Dranetia.Phoenix.Maps.Models;

namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// A server resource that can be placed on a map as a marker (camera, drawing, access point, alarm input). It is
    /// named in Common.Interfaces, where its users import it, but lives here beside the map enums it is made of.
    /// </summary>
    public interface IMapResource
    {
        string Id { get; }

        string Name { get; }

        MapResourceType ResourceType { get; }

        IconTargetType MapIconTargetType { get; }
    }
}
