// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerResourceRels
    {
        public System.Collections.Generic.List<SerResourceRel> Items { get; set; } = new System.Collections.Generic.List<SerResourceRel>();
    }
}
