// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerNewDrawing
    {
        public string Name { get; set; }

        public string Provider { get; set; }
    }
}
