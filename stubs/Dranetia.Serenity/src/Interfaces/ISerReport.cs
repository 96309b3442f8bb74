// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerReport
    {
        Task<bool> DeleteAsync();

        Primitives.SerReportFormat Format { get; }

        string Id { get; }

        string Name { get; }

        Task<ISerReport> Refresh();

        Primitives.SerReportStatus Status { get; }

        Primitives.SerReportStatusReason StatusReason { get; }

        System.DateTime Time { get; }

        Task<bool> WriteDataAsync(System.IO.Stream outputStream);
    }
}
