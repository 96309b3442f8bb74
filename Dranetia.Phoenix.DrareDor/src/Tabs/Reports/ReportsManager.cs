/*
 * Keeps the client's in-memory copy of report templates, report schemas and report files in step
 * with the service reached through IClientServiceRouter. Load clears all three and refills them
 * from the router, schemas and templates first, then files; Refresh refills only schemas and
 * templates. Templates and files live in keyed observable lists, and every insertion goes through
 * the Add overloads, which replace an entry with the same key in place. Template saves and
 * removals call the router first and change the local templates only when it reports success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Diagnostics;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    public class ReportsManager : SeObservableObject, IReportsManager
    {
        private readonly IClientServiceRouter _clientServiceRouter;
        /// <summary>
        /// Templates are keyed by TemplateId, and a null id maps to the empty string, so all
        /// templates not yet saved share one key and an upsert of one replaces another.
        /// </summary>
        public ObservableKeyedList<string, ReportTemplateModel> ReportTemplates { get; } =
            new ObservableKeyedList<string, ReportTemplateModel>(report => report.TemplateId?.ToString() ?? string.Empty);

        public ObservableKeyedList<string, FileInfoModel> ReportFileInfoList { get; } =
            new ObservableKeyedList<string, FileInfoModel>(file => file.FileId);
        private readonly ObservableCollection<ReportTemplateModel> _reportTemplates = new ObservableCollection<ReportTemplateModel>();
        private IList<ReportSchemaModel> _reportSchemas = new List<ReportSchemaModel>();

        public IList<ReportSchemaModel> ReportSchemas
        {
            get { return _reportSchemas; }
            private set { Set(ref _reportSchemas, value); }
        }

        /// <summary>
        /// Keeps the last fetched result so SaveReportTemplate can pass its SerReportTemplates to
        /// the router; until the first load it is an empty model whose SerReportTemplates is null.
        /// </summary>
        private ReportSchemasAndTemplatesModel _reportSchemasAndTemplates = new ReportSchemasAndTemplatesModel();
        
        /// <summary>
        /// Assigned only after every file of the fetched model has been upserted into
        /// ReportFileInfoList.
        /// </summary>
        public ReportsModel Reports { get; private set; }

        public ReportsManager(IClientServiceRouter clientServiceRouter)
        {
            _clientServiceRouter = clientServiceRouter;
        }

        public async Task Load()
        {
            Log.Info("Loading reports");

            // Clearing before loading matters because the loaders only upsert, so entries deleted
            // on the server would otherwise linger.
            ReportTemplates.Clear();
            ReportSchemas.Clear();
            ReportFileInfoList.Clear();

            // Awaited in sequence, so file details are fetched only after schemas and templates
            // have loaded.
            await LoadSchemasAndTemplates();
            await LoadReportFileInfoDetails();

            Log.Info($"Completed loading reports {ReportTemplates.Count} templates, {ReportSchemas.Count} schemas, {ReportFileInfoList.Count} reports");
        }

        public async Task Refresh()
        {
            // Only templates are cleared; schemas are replaced by LoadSchemasAndTemplates, and
            // report files are left untouched.
            ReportTemplates.Clear();
            await LoadSchemasAndTemplates();
        }

        public async Task<ReportTemplateValidationStatus> SaveReportTemplate(ReportTemplateModel reportTemplate, string networkUserPassword = null, bool validateCredentials = true)
        {
            var result = new AddReportTemplateResponseModel();

            try
            {
                // An empty TemplateId means the template has never been stored by the service, so
                // it is added; otherwise it is updated.
                if (reportTemplate.TemplateId.IsNullOrEmpty())
                {
                    reportTemplate.ScheduleInfo.ValidateCredentials = validateCredentials;
                    result = await _clientServiceRouter.AddReportTemplate(reportTemplate, networkUserPassword, _reportSchemasAndTemplates.SerReportTemplates);
                    if (result.Status == ReportTemplateValidationStatus.VALID)
                    {
                        FindTemplate(reportTemplate.TemplateId);
                        // The template still has its empty id here, so the server call is skipped
                        // and only the local entry under the empty key is dropped; this must run
                        // before the new id is assigned, or the removal would look up the wrong
                        // key.
                        await RemoveReportTemplate(reportTemplate);

                        reportTemplate.TemplateId = result.TemplateId;
                        reportTemplate.SerReportTemplate = result.SerReportTemplate;
                    }
                }
                else
                {
                    reportTemplate.ScheduleInfo.ValidateCredentials = validateCredentials;
                    result.Status = await _clientServiceRouter.UpdateReportTemplate(reportTemplate, networkUserPassword);
                }

                // On success the template is upserted: a new one goes in under its server-assigned
                // id, and an updated one replaces the entry with its id at the same position.
                if(result.Status == ReportTemplateValidationStatus.VALID) Add(reportTemplate);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to save the report template details.", ex);

                // Any failure, including one from the router, is reported to the caller as INVALID
                // rather than rethrown.
                result.Status = ReportTemplateValidationStatus.INVALID;
            }

            return result.Status;
        }

        /// <summary>
        /// Upserts a file by FileId; for example, replacing b in [a, b, c] removes it at index 1
        /// and inserts the new one at index 1, so the order stays [a, b', c].
        /// </summary>
        public ListOperations Add(FileInfoModel fileInfo)
        {
            Verify.NotNull(fileInfo, nameof(fileInfo));
            var key = ReportFileInfoList.KeySelector(fileInfo);
            if (ReportFileInfoList.TryGetValue(key, out FileInfoModel existing))
            {
                var index = ReportFileInfoList.IndexOf(existing);
                ReportFileInfoList.Remove(existing);
                ReportFileInfoList.Insert(index, fileInfo);
                return ListOperations.UPDATE;
            }
            else
            {
                ReportFileInfoList.Add(fileInfo);
                return ListOperations.ADD;
            }
        }

        /// <summary>
        /// Same position-preserving upsert as the file overload, keyed by TemplateId or the empty
        /// string.
        /// </summary>
        public ListOperations Add(ReportTemplateModel template)
        {
            Verify.NotNull(template, nameof(template));
            var key = ReportTemplates.KeySelector(template);
            if (ReportTemplates.TryGetValue(key, out ReportTemplateModel existing))
            {
                var index = ReportTemplates.IndexOf(existing);
                ReportTemplates.Remove(existing);
                ReportTemplates.Insert(index, template);
                return ListOperations.UPDATE;
            }

            ReportTemplates.Add(template);
            return ListOperations.ADD;
        }

        public async Task<ListOperations> RemoveTemplateBySite(string systemId)
        {
            try
            {
                // Templates with a null SiteId never match. The matches are copied with ToList
                // because RemoveReportTemplate removes from ReportTemplates while the loop runs.
                var reportTemplates = ReportTemplates.Where(template => template.SiteId?.Equals(systemId) == true).ToList();
                foreach (var reportTemplate in reportTemplates)
                {
                    await RemoveReportTemplate(reportTemplate);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, leaving later matches in place, and REMOVE is still
                // returned.
                Log.Error("Failed to remove default templates", ex);
            }
            return ListOperations.REMOVE;
        }

        /// <summary>
        /// Local-only removal; a file whose key is absent is ignored.
        /// </summary>
        public void Remove(FileInfoModel file)
        {
            var key = ReportFileInfoList.KeySelector(file);
            if (ReportFileInfoList.TryGetValue(key, out FileInfoModel existing))
            {
                ReportFileInfoList.Remove(existing);
            }
        }

        public async Task<bool> RemoveReportTemplate(ReportTemplateModel templateModel)
        {
            if (templateModel == null)
                return false;

            var result = true;
            // A template without an id was never stored by the service, so only the local entry is
            // removed and the result stays true.
            if (!string.IsNullOrEmpty(templateModel?.TemplateId))
            {
                result = await _clientServiceRouter.RemoveReportTemplate(templateModel);
            }

            // When the router reports failure, the local entry is kept and false is returned.
            if (result)
            {
                var key = ReportTemplates.KeySelector(templateModel);
                if (ReportTemplates.TryGetValue(key, out ReportTemplateModel existing))
                {
                    ReportTemplates.Remove(existing);
                }
            }

            return result;
        }
    
        /// <summary>
        /// Returns the report types of schemas whose Local flag matches, always with NONE first.
        /// For example, [A, NONE, B] finds NONE at index 1, removes it and inserts it at 0, giving
        /// [NONE, A, B]; with no schemas the result is [NONE].
        /// </summary>
        public IList<ReportType> GetAvailableReportTypes(bool local)
        {
            var reportTypes = ReportSchemas?.Where(schema => schema.Local == local)?
                .Select(schema => schema.ReportType)?.ToList()
                ?? new List<ReportType>();

            var idx = reportTypes.FindIndex(type => type == ReportType.NONE);
            if(idx > 0)
                reportTypes.Remove(reportTypes[idx]);
            
            if (!reportTypes.Any(type => type == ReportType.NONE))
                reportTypes.Insert(0, ReportType.NONE);

            return reportTypes;
        }

        private async Task LoadSchemasAndTemplates()
        {
            var reportSchemaAndTemplatesModel = await _clientServiceRouter.GetReportSchemasAndTemplates();

            // Schemas are replaced wholesale, sorted by Title, on every load or refresh.
            ReportSchemas = reportSchemaAndTemplatesModel.ReportSchemas.OrderBy(rs => rs.Title).ToList();
            // Templates are added only when both schemas and templates came back non-empty.
            if (reportSchemaAndTemplatesModel.ReportSchemas?.Any() == true)
            {
                if (reportSchemaAndTemplatesModel.ReportTemplates?.Any() == true)
                {
                    AddReportTemplates(reportSchemaAndTemplatesModel.ReportTemplates);
                }
            }
            
            _reportSchemasAndTemplates = reportSchemaAndTemplatesModel;
        }

        /// <summary>
        /// Sets IsSelected on each field and, through SetSelectionOnChildren, pushes that same
        /// value down the whole subtree.
        /// </summary>
        private void SetSelectionOnFieldsRecursively(IList<ReportFieldModel> reportFields, bool isSelected = true)
        {
            if (!(reportFields?.Any() ?? false))
                return;

            foreach (var reportField in reportFields)
            {
                reportField.IsSelected = isSelected;
                SetSelectionOnChildren(reportField);
            }
        }

        private void SetSelectionOnChildren(ReportFieldModel reportField)
        {
            if (reportField?.ChildFields?.Any() != true)
                return;

            // The child level receives the parent's IsSelected, which the two methods carry down
            // level by level.
            SetSelectionOnFieldsRecursively(reportField.ChildFields, reportField.IsSelected);
        }

        /// <summary>
        /// Marks fields matching fieldsToBeSelected by Name and recurses into the matched pairs of
        /// child lists; it only ever sets true and never clears a selection.
        /// </summary>
        private void SetSelectionForFields(IList<ReportFieldModel> fields, IList<ReportFieldModel> fieldsToBeSelected)
        {
            foreach (var fieldToBeSelected in fieldsToBeSelected)
            {
                var field = fields.FirstOrDefault(fieldInfo => fieldInfo.Name.Equals(fieldToBeSelected.Name));
                if (field != null)
                {
                    field.IsSelected = true;
                    SetSelectionForFields(field.ChildFields, fieldToBeSelected.ChildFields);
                }
            }
        }

        private void SetParentForFields(IList<ReportFieldModel> fields)
        {
            foreach (var field in fields)
            {
                SetParentForChilds(field);
            }
        }

        /// <summary>
        /// Depth-first pass that points every descendant's Parent at its containing field;
        /// top-level fields keep whatever Parent they already had.
        /// </summary>
        private void SetParentForChilds(ReportFieldModel field)
        {
            if(field.ChildFields == null)
                return;

            foreach (var child in field.ChildFields)
            {
                child.Parent = field;
                
                SetParentForChilds(child);
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the key is absent.
        /// </summary>
        public ReportTemplateModel FindTemplate(string key)
        {
            if (ReportTemplates.ContainsKey(key))
            {
                return ReportTemplates[key];
            }
            return null;
        }

        private void AddReportTemplates(IList<ReportTemplateModel> reportTemplates, bool mergeOriginalSchema = true)
        {
            // All upserts run inside the list's MajorChange scope, which the using block ends even
            // if an Add throws.
            using (ReportTemplates.MajorChange.Begin())
            {
                foreach (var reportTemplateDto in reportTemplates)
                {
                    // Parent links are wired before the template enters the list, so it is
                    // complete by the time it can be observed.
                    SetParentForFields(reportTemplateDto.ReportSchema.Fields);
                    Add(reportTemplateDto);
                }
            }
        }

        private async Task LoadReportFileInfoDetails()
        {
            var reportsModel = await _clientServiceRouter.GetAllReportFiles();
            foreach (var file in reportsModel.Reports)
            {
                Add(file);
            }

            Reports = reportsModel;
        }
    }
}
