// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerAnalyticBehavior
    {
        Dranetia.Serenity.Enums.AnalyticBehaviorType BehaviorType { get; }

        bool Enabled { get; }

        string Id { get; }

        string Name { get; }

        ISerObjectInZone ObjectInZone { get; }

        ISerObjectLineCounter ObjectLineCounter { get; }

        object ObjectType { get; }

        ISerObjectWrongWayZone ObjectWrongWayZone { get; }

        System.Threading.Tasks.Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();

        System.Threading.Tasks.Task<bool> DeleteAsync();

        int? Severity { get; }
    }
}
