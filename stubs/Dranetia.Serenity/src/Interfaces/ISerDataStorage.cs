// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public interface ISerDataStorage
    {
        Task AddClipAsync(string dataSourceID, string iD, System.DateTime start, System.DateTime end);

        Task<SerenityResponse> AssignDataSourceAsync(object siteDeviceId, List<string> dataSourceIDs);

        Task<SerenityResponse> AssignDataSourcesAsync(SerNewDeviceAssignments serAssignments);

        Task<bool> AssignDevicesAsync(List<string> deviceIds);

        bool CanEdit { get; }

        DataStorageType DataStorageType { get; }

        ISerDevice EmbeddedDevice { get; }

        IList<ISerDriver> EmbeddedDrivers { get; }

        bool Failover { get; }

        Task<IList<ISerDataSource>> GetDataSourcesAsync(string iD);

        Task<ISerDevice> GetDeviceAsync();

        string ID { get; }

        bool IsReadonly { get; }

        string Name { get; set; }

        Task<bool> SaveAsync();
    }
}
