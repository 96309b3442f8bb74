// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the report schemas, templates and reports of the system.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        public Task<IList<ISerReportTemplate>> GetAvailableReportTemplatesAsync() =>
            Task.FromResult<IList<ISerReportTemplate>>(_store.ReportSchemas().Cast<ISerReportTemplate>().ToList());

        public Task<ISerReportTemplates> GetReportTemplatesAsync(object arg0 = default) => Task.FromResult<ISerReportTemplates>(new StoreReportTemplates(_store));

        public Task<ISerReports> GetReportsAsync() => Task.FromResult<ISerReports>(new StoreReports(_store));
    }
}
