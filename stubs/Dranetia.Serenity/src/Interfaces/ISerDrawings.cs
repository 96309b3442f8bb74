// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;

    public interface ISerDrawings
    {
        object DrawingItems { get; }

        ISerDrawing FirstOrDefault(Delegate arg0);
    }
}
