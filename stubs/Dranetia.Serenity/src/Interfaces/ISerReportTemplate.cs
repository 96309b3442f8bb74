// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerReportTemplate
    {
        Task<bool> DeleteAsync();

        double Duration { get; }

        object EndTime { get; }

        object Fields { get; }

        object Filters { get; }

        object Format { get; }

        string Id { get; }

        object Interval { get; }

        string Name { get; }

        object Recur { get; }

        object RecurTime { get; }

        object ReportType { get; }

        Task<bool> SaveAsync();

        object StorageLocation { get; }
    }
}
