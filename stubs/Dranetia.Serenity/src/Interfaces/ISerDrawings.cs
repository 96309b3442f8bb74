// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;

    public interface ISerDrawings : IEnumerable<ISerDrawing>
    {
        IList<ISerDrawing> DrawingItems { get; }

        /// <summary>Adds a drawing (with no image yet) to the system and to this collection.</summary>
        System.Threading.Tasks.Task<ISerDrawing> AddDrawing(Dranetia.Serenity.Resources.SerNewDrawing newDrawing);
    }
}
