// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerObjectLineCounter
    {
        public int EventWindowSecs { get; set; }
    }
}
