/*
 * Wraps a stored report template for editing, pairing a ReportSchemaModel with schedule settings,
 * a template id and a site id. The constructor copies the template id and wraps the schema. It
 * marks the template as scheduled exactly when the message carries a schedule, and takes the site
 * from the first report filter. Equals compares the schedule only when auto-generation is on,
 * while GetHashCode uses only the two ids that Equals also requires to match. ToString gives a
 * short summary of ids, title and type.
 */
using System.Linq;

using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;

using Draredor;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class ReportTemplateModel : SeObservableObject
    {
        private ReportSchemaModel _reportSchema;

        private ScheduleInfoModel _scheduleInfo = new ScheduleInfoModel();

        private bool _isAutoGenerationScheduled;

        private string _siteId;
        /// <summary>
        /// Starts empty rather than null, because Equals calls TemplateId.Equals directly.
        /// </summary>
        private string _templateId = string.Empty;

        public ReportTemplateModel()
        {
        }

        /// <summary>
        /// The template is dereferenced at once, so it must not be null. Resetting the id and
        /// schedule repeats the field initialisers before the copy.
        /// </summary>
        public ReportTemplateModel(ReportTemplate reportTemplate)
        {
            _templateId = string.Empty;
            _scheduleInfo = new ScheduleInfoModel();
            TemplateId = reportTemplate.Id;
            ReportSchema = new ReportSchemaModel(reportTemplate.ReportSchema);
            IsAutoGenerationScheduled = reportTemplate.Schedule != null;
            ScheduleInfo.UpdateScheduleInfoFrom(reportTemplate.Schedule);
            // An unscheduled template recurs weekly once scheduled again, as a new one does (the service keeps weekdays only).
            if (reportTemplate.Schedule == null) ScheduleInfo.RecurInfoModel.RecurType = RecurrenceType.WEEKLY;
            // The site comes from the first filter only; with no schema or no filters it is null.
            SiteId = ReportSchema?.ReportFilters?.FirstOrDefault()?.SiteId;
        }

        public string SiteId
        {
            get { return _siteId; }
            set { Set(ref _siteId, value); }
        }

        public string TemplateId
        {
            get
            {
                return _templateId;
            }
            set
            {
                Set(ref _templateId, value);
            }
        }

        public ReportSchemaModel ReportSchema
        {
            get
            {
                return _reportSchema;
            }
            set
            {
                Set(ref _reportSchema, value);
            }
        }

        public ScheduleInfoModel ScheduleInfo
        {
            get
            {
                return _scheduleInfo;
            }
            set
            {
                Set(ref _scheduleInfo, value);
            }
        }

        public bool IsAutoGenerationScheduled
        {
            get
            {
                return _isAutoGenerationScheduled;
            }
            set
            {
                Set(ref _isAutoGenerationScheduled, value);
            }
        }

        /// <summary>
        /// Neither constructor sets this, and it takes no part in Equals, GetHashCode or ToString.
        /// </summary>
        public ISerReportTemplate SerReportTemplate { get; set; }

        /// <summary>
        /// A null ReportSchema on this side gives false even when the other side's is null too. Two
        /// unscheduled templates are equal even if their stored schedule info differs.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj == this)
                return true;

            if (obj is ReportTemplateModel other)
            {
                if ((this.SiteId?.Equals(other.SiteId) ?? other.SiteId == null) &&
                    this.TemplateId.Equals(other.TemplateId) &&
                    (this.ReportSchema?.Equals(other.ReportSchema) ?? false) &&
                    this.IsAutoGenerationScheduled.Equals(other.IsAutoGenerationScheduled) &&
                    (!this.IsAutoGenerationScheduled ||
                     ScheduleInfo.Compare(other.ScheduleInfo))
                    ) return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Starts from a fixed seed, so models that Equals matches hash alike.
            var hash = 17;
            hash = (hash * 7) + SiteId?.GetHashCode() ?? hash;
            hash = (hash * 7) + (TemplateId ?? string.Empty).GetHashCode();
            return hash;
        }

        /// <summary>
        /// A null schema leaves the title and type parts empty.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(TemplateId)}={TemplateId}; " +
                $"{nameof(SiteId)}={SiteId}; " +
                $"{nameof(ReportSchema)}={ReportSchema?.Title}; " +
                $"{nameof(ReportSchemaModel.ReportType)}={ReportSchema?.ReportType}";
        }
    }
}
