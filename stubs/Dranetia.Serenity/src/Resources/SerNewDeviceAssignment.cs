// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerNewDeviceAssignment : Dranetia.Serenity.Interfaces.ISerNewDeviceAssignment
    {
        public SerNewDeviceAssignment()
        {
        }

        public SerNewDeviceAssignment(string deviceId)
        {
            DeviceId = deviceId;
        }

        public string DeviceId { get; set; }

        public System.Collections.Generic.List<string> DataSourceIDs { get; set; }
    }
}
