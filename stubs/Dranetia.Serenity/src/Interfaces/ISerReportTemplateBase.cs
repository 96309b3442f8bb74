// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Primitives;
    using Dranetia.Serenity.Resources;

    public interface ISerReportTemplateBase
    {
        int Duration { get; set; }

        System.DateTime? EndTime { get; set; }

        List<SerReportField> Fields { get; set; }

        List<SerReportFilter> Filters { get; set; }

        SerReportFormat Format { get; set; }

        SerTimeInterval? Interval { get; set; }

        object Language { get; set; }

        string Name { get; set; }

        List<SerDayOfWeek> Recur { get; set; }

        SerTimeOfDay RecurTime { get; set; }

        SerNetworkStorageInfo StorageLocation { get; set; }
    }
}
