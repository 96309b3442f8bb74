// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Primitives;

    public interface ISerReportTemplate : ISerReportTemplateBase
    {
        Task<bool> DeleteAsync();

        string Id { get; }

        SerReportType? ReportType { get; }

        Task<bool> SaveAsync();
    }
}
