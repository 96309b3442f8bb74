// Stand-in for the video server's client SDK (Dranetia.Serenity): a new report template, sent to AddReportTemplateAsync.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Primitives;

    public class SerNewReportTemplate : ISerReportTemplateBase
    {
        public SerReportType ReportType { get; set; }

        public int Duration { get; set; }

        public System.DateTime? EndTime { get; set; }

        public List<SerReportField> Fields { get; set; }

        public List<SerReportFilter> Filters { get; set; }

        public SerReportFormat Format { get; set; }

        public SerTimeInterval? Interval { get; set; }

        public object Language { get; set; }

        public string Name { get; set; }

        public List<SerDayOfWeek> Recur { get; set; }

        public SerTimeOfDay RecurTime { get; set; }

        public SerNetworkStorageInfo StorageLocation { get; set; }
    }
}
