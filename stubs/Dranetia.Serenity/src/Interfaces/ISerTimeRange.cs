// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Primitives;

    public interface ISerTimeRange
    {
        SerDayOfWeek Day { get; set; }

        SerTimeOfDay From { get; set; }

        SerTimeOfDay To { get; set; }
    }
}
