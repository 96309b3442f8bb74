// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;

    public class SerNewAnalyticBehavior : ISerNewAnalyticBehavior
    {
        public SerObjectInZone ObjectInZone { get; set; }
        public ISerObjectLineCounter ObjectLineCounter { get; set; }
        public SerObjectWrongWayZone ObjectWrongWayZone { get; set; }
        public int? Severity { get; set; }
        public AnalyticBehaviorType BehaviorType { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
        public bool Enabled { get; set; }
        public AnalyticObjectType ObjectType { get; set; }
    }
}
