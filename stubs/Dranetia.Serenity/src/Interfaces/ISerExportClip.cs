// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Interfaces.Custom;

    public interface ISerExportClip
    {
        string DataEncodingID { get; }

        string DataSourceId { get; }

        StorageSource? DataStorageSource { get; }

        System.DateTime EndTime { get; }

        System.DateTime StartTime { get; }

        string DataSourceName { get; }

        int? DataSourceNumber { get; }
    }
}
