// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerNewDeviceAssignment
    {
        string DeviceId { get; }

        System.Collections.Generic.List<string> DataSourceIDs { get; }
    }
}
