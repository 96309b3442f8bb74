// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Resources;

    public interface ISerObjectInZone
    {
        IList<SerPoint> Vertices { get; }
    }
}
