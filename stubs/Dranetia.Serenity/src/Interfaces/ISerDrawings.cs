// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;

    public interface ISerDrawings : IEnumerable<ISerDrawing>
    {
        IList<ISerDrawing> DrawingItems { get; }
    }
}
