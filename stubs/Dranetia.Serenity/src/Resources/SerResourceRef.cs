// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerResourceRef
    {
        public SerResourceRef()
        {
        }

        public SerResourceRef(string id, string type)
        {
            Id = id;
            Type = type;
        }

        public string Id { get; set; }

        public string Type { get; set; }
    }
}
