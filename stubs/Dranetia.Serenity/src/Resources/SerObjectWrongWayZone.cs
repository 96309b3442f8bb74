// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public class SerObjectWrongWayZone : ISerObjectWrongWayZone
    {
        public List<SerPoint> Items { get; set; } = new List<SerPoint>();
        public int? MinTriggerAngle { get; set; }
        public SerVector Vector { get; set; }

        public IList<SerPoint> Zone => Items;
    }
}
