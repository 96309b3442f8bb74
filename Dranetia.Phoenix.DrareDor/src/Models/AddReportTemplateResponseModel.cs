/*
 * Holds the result of adding a report template: its validation status, its ID, and the template
 * object, which can be set only within this assembly.
 */
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class AddReportTemplateResponseModel
    {
        public ReportTemplateValidationStatus Status { get; set; }

        public string TemplateId { get; set; }

        public ISerReportTemplate SerReportTemplate { get; internal set; }
    }
}
