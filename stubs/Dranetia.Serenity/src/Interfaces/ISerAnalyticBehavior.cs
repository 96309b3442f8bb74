// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Enums;

    public interface ISerAnalyticBehavior
    {
        AnalyticBehaviorType BehaviorType { get; }
        bool Enabled { get; set; }
        string Id { get; }
        string Name { get; set; }
        ISerObjectInZone ObjectInZone { get; set; }
        ISerObjectLineCounter ObjectLineCounter { get; set; }
        AnalyticObjectType ObjectType { get; }
        ISerObjectWrongWayZone ObjectWrongWayZone { get; set; }
        int? Severity { get; set; }
        System.Threading.Tasks.Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();
        System.Threading.Tasks.Task<bool> DeleteAsync();
    }
}
