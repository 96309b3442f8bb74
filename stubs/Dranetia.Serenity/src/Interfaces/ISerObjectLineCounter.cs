// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Resources;

    public interface ISerObjectLineCounter
    {
        SerPoint EndPoint { get; }
        bool EventsEnabled { get; }
        int? EventWindowSecs { get; }
        string LeftCountLabel { get; }
        LineCounterType? LineCounterType { get; }
        int? MaxCountThreshold { get; }
        string RightCountLabel { get; }
        SerPoint StartPoint { get; }
    }
}
