// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerObjectLineCounter
    {
        object EndPoint { get; }

        object EventsEnabled { get; }

        int EventWindowSecs { get; }

        object LeftCountLabel { get; }

        object LineCounterType { get; }

        object MaxCountThreshold { get; }

        object RightCountLabel { get; }

        object StartPoint { get; }
    }
}
