// Stand-in for the video server's client SDK (Dranetia.Serenity): one cell of a monitor (1-based index) and the
// data source it shows.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerMonitorCell
    {
        int Index { get; }

        string DataSourceId { get; set; }

        Task<bool> SaveAsync();
    }
}
