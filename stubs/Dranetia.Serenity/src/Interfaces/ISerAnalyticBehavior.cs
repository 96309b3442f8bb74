// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerAnalyticBehavior
    {
        string BehaviorType { get; }

        bool Enabled { get; }

        string Id { get; }

        string Name { get; }

        ISerObjectInZone ObjectInZone { get; }

        ISerObjectLineCounter ObjectLineCounter { get; }

        object ObjectType { get; }

        ISerObjectWrongWayZone ObjectWrongWayZone { get; }

        object Severity { get; }
    }
}
