// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerDeviceAssignment
    {
        System.Collections.Generic.List<string> DataSourceIds { get; }

        ISerDataStorage EmbeddedDataStorage { get; }

        string Id { get; }

        string VolumeGroupId { get; }

        System.Threading.Tasks.Task<bool> SaveAsync();
    }
}
