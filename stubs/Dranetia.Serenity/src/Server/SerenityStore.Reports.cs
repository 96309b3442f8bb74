// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the report schemas, templates and reports of one system.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using Dranetia.Serenity.Primitives;
    using Dranetia.Serenity.Resources;

    public partial class SerenityStore
    {
        private readonly List<StoreReportTemplate> _reportSchemas = new List<StoreReportTemplate>();
        private readonly List<StoreReportTemplate> _reportTemplates = new List<StoreReportTemplate>();
        private readonly List<StoreReport> _reports = new List<StoreReport>();

        internal List<StoreReportTemplate> ReportTemplateList => _reportTemplates;

        internal List<StoreReport> ReportList => _reports;

        internal List<StoreReportTemplate> ReportSchemas() => Snapshot(_reportSchemas);

        internal List<StoreReportTemplate> ReportTemplates() => Snapshot(_reportTemplates);

        internal List<StoreReport> Reports() => Snapshot(_reports);

        /// <summary>Offers a kind of report with the fields it can show (enabled), for users to save templates from.</summary>
        public void AddReportSchema(SerReportType type, string name, params SerReportFieldType[] fields)
        {
            var schema = new SerNewReportTemplate
            {
                Name = name, Fields = fields.Select(f => new SerReportField { Name = f.ToString(), ReportFieldType = f, Enabled = true }).ToList(), Filters = new List<SerReportFilter>(),
            };
            lock (_lock)
            {
                _reportSchemas.Add(new StoreReportTemplate(this, type, schema));
            }
        }
    }
}
