/*
 * Holds the report schemas and report templates returned in one fetch, together with an
 * ISerReportTemplates value that later template additions pass back to the service router.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    public class ReportSchemasAndTemplatesModel: NotifyPropertyChangedBase
    {
        public IList<ReportSchemaModel> ReportSchemas { get; internal set; }
        public IList<ReportTemplateModel> ReportTemplates { get; internal set; }
        public ISerReportTemplates SerReportTemplates { get; internal set; }
    }
}
