// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public class SerObjectInZone : ISerObjectInZone
    {
        public List<SerPoint> Items { get; set; } = new List<SerPoint>();

        public IList<SerPoint> Vertices => Items;
    }
}
