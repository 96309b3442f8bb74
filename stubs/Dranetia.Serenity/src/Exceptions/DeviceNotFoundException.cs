// Stand-in for the video server's client SDK (Dranetia.Serenity): an error the client may catch.
namespace Dranetia.Serenity.Exceptions
{
    public class DeviceNotFoundException : System.Exception
    {
        public DeviceNotFoundException() { }

        public DeviceNotFoundException(string message) : base(message) { }

        public string DeviceId { get; set; }
    }
}
