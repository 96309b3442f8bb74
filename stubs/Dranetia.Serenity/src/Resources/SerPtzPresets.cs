// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerPtzPresets
    {
        public object Items { get; set; }
    }
}
