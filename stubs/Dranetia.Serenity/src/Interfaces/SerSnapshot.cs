// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Interfaces
{
    public class SerSnapshot
    {
        public object UnknownDeviceType { get; set; }
    }
}
