// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerReportTemplates : IEnumerable<ISerReportTemplate>
    {
        Task<Dranetia.Serenity.Utils.SerenityResponse> AddReportTemplateAsync(SerNewReportTemplate newReportTemplate);

        IList<ISerReportTemplate> AvailableReportTemplates { get; }

        ISerReportTemplates ReportTemplates { get; }
    }
}
