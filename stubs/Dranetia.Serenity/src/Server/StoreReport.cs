// Stand-in for the video server behind the client SDK (Dranetia.Serenity): report templates (the report schemas a system
// offers, and the templates users save from them) and the reports generated from a template.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Primitives;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    /// <summary>A report template: a schema the system offers (<see cref="SerenityStore.AddReportSchema"/>) or one a user saved.</summary>
    public class StoreReportTemplate : ModifiableResource, ISerReportTemplate
    {
        internal StoreReportTemplate(SerenityStore store, SerReportType reportType, ISerReportTemplateBase from)
        {
            Store = store;
            ReportType = reportType;
            Duration = from.Duration;
            EndTime = from.EndTime;
            Fields = from.Fields ?? new List<SerReportField>();
            Filters = from.Filters ?? new List<SerReportFilter>();
            Format = from.Format;
            Interval = from.Interval;
            Language = from.Language;
            Name = from.Name;
            Recur = from.Recur;
            RecurTime = from.RecurTime;
            StorageLocation = from.StorageLocation;
        }

        public string Id { get; } = Guid.NewGuid().ToString();

        public SerReportType? ReportType { get; }

        public int Duration { get; set; }

        public DateTime? EndTime { get; set; }

        public List<SerReportField> Fields { get; set; }

        public List<SerReportFilter> Filters { get; set; }

        public SerReportFormat Format { get; set; }

        public SerTimeInterval? Interval { get; set; }

        public object Language { get; set; }

        public string Name { get; set; }

        public List<SerDayOfWeek> Recur { get; set; }

        public SerTimeOfDay RecurTime { get; set; }

        public SerNetworkStorageInfo StorageLocation { get; set; }

        internal override bool SaveToStore() => Store.Save(this, Store.ReportTemplateList, "report_template", Id, null);

        internal override bool DeleteFromStore() => Store.Delete(this, Store.ReportTemplateList, "report_template", Id);
    }

    /// <summary>The system's saved templates, the schemas it offers, and the link that saves a new template.</summary>
    public class StoreReportTemplates : ISerReportTemplates
    {
        private readonly SerenityStore _store;

        internal StoreReportTemplates(SerenityStore store)
        {
            _store = store;
        }

        public IList<ISerReportTemplate> AvailableReportTemplates => _store.ReportSchemas().Cast<ISerReportTemplate>().ToList();

        public ISerReportTemplates ReportTemplates => this;

        public async Task<SerenityResponse> AddReportTemplateAsync(SerNewReportTemplate newReportTemplate)
        {
            var template = new StoreReportTemplate(_store, newReportTemplate.ReportType, newReportTemplate);
            return new SerenityResponse(await template.SaveAsync(), null, null) { AssociatedResource = template };
        }

        public IEnumerator<ISerReportTemplate> GetEnumerator() => _store.ReportTemplates().Cast<ISerReportTemplate>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A report generated from a template: a CSV table whose columns are the template's enabled fields and whose rows
    /// are the system's resources of the report's kind (cameras: data sources; devices; users; roles) that its filters
    /// name (all when they name none). A column is headed by its field type, and shows the resource's property of that
    /// name, or of that name without the kind's prefix (UserName: a user's Name); else it is empty.
    /// </summary>
    public class StoreReport : ModifiableResource, ISerReport
    {
        private readonly string _data;

        internal StoreReport(SerenityStore store, string name, StoreReportTemplate template)
        {
            Store = store;
            Name = name;
            Format = template.Format;
            var fields = template.Fields.Where(f => f.Enabled).Select(f => f.ReportFieldType.ToString()).ToList();
            var ids = template.Filters.SelectMany(f => f.FilterIds ?? new List<string>()).ToList();
            var rows = Resources(store, template.ReportType).Where(r => ids.Count == 0 || ids.Contains(Value(r, "Id") ?? Value(r, "ID")))
                .Select(r => string.Join(",", fields.Select(f => Csv(Value(r, f)))));
            _data = string.Join("\r\n", new[] { string.Join(",", fields.Select(Csv)) }.Concat(rows)) + "\r\n";
        }

        public string Id { get; } = Guid.NewGuid().ToString();

        public string Name { get; }

        public SerReportFormat Format { get; }

        public SerReportStatus Status => SerReportStatus.READY;

        public SerReportStatusReason StatusReason => default(SerReportStatusReason);

        public DateTime Time { get; } = DateTime.UtcNow;

        public Task<ISerReport> Refresh() => Task.FromResult<ISerReport>(this);

        public async Task<bool> WriteDataAsync(Stream outputStream)
        {
            var bytes = Encoding.UTF8.GetBytes(_data);
            await outputStream.WriteAsync(bytes, 0, bytes.Length);
            return true;
        }

        internal override bool SaveToStore() => Store.Save(this, Store.ReportList, "report", Id, null);

        internal override bool DeleteFromStore() => Store.Delete(this, Store.ReportList, "report", Id);

        private static IEnumerable<object> Resources(SerenityStore store, SerReportType? type)
        {
            switch (type)
            {
                case SerReportType.Cameras: return store.DataSources();
                case SerReportType.Devices: return store.Devices();
                case SerReportType.User: return store.Users();
                case SerReportType.Role: return store.RoleSnapshot();
                default: return Enumerable.Empty<object>();
            }
        }

        private static string Value(object resource, string field)
        {
            var flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase;
            var type = resource.GetType();
            var property = type.GetProperty(field, flags)
                           ?? new[] { "Camera", "Device", "User", "Role" }.Where(field.StartsWith).Select(p => type.GetProperty(field.Substring(p.Length), flags)).FirstOrDefault(p => p != null);
            return property?.GetValue(resource)?.ToString();
        }

        private static string Csv(string value) =>
            value != null && value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
    }

    /// <summary>The system's reports; a report is generated from one of its saved templates.</summary>
    public class StoreReports : ISerReports
    {
        private readonly SerenityStore _store;

        internal StoreReports(SerenityStore store)
        {
            _store = store;
        }

        public ISerReports Reports => this;

        public async Task<SerenityResponse> AddReportAsync(SerNewReport arg0)
        {
            var template = _store.ReportTemplates().FirstOrDefault(t => t.Id == arg0.TemplateId);
            if (template == null)
            {
                return new SerenityResponse(false, "No such report template.", new SerenityException(HttpStatusCode.NotFound, SerenityCode.InvalidValue));
            }

            var report = new StoreReport(_store, arg0.Name, template);
            return new SerenityResponse(await report.SaveAsync(), null, null) { AssociatedResource = report };
        }

        public IEnumerator<ISerReport> GetEnumerator() => _store.Reports().Cast<ISerReport>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
