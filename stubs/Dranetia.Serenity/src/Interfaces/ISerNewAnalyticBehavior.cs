// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Enums;

    public interface ISerNewAnalyticBehavior
    {
        AnalyticBehaviorType BehaviorType { get; }

        string Name { get; }
    }
}
