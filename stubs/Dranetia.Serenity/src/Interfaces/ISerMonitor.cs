// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;

    public interface ISerMonitor
    {
        ISerMonitorCell[] Cells { get; }

        Task<bool> DeleteAsync();

        Task<ISerDevice> GetDeviceAsync();

        string Id { get; }

        System.DateTime? LastModified { get; }

        CellLayout Layout { get; set; }

        Task<bool> LoadDataSourceAsync(int cellIndex, string dataSourceId, int? speed, System.DateTime? startTime);

        string Name { get; set; }

        int? Number { get; set; }

        Task<bool> SaveAsync();

        /// <summary>The id of the device (workstation) the monitor belongs to.</summary>
        string DeviceId { get; }
    }
}
