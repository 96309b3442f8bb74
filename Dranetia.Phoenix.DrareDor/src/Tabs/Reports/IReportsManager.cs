using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Holds report schemas, templates and generated files, and loads, saves and removes them
    /// through the server.
    /// </summary>
    public interface IReportsManager : INotifyPropertyChanged
    {
        /// <summary>
        /// List of report schema.
        /// </summary>
        IList<ReportSchemaModel> ReportSchemas { get; }

        /// <summary>
        /// List of report generated with information about them.
        /// </summary>
        ObservableKeyedList<string, FileInfoModel> ReportFileInfoList { get; }

        /// <summary>
        /// List of templates.
        /// </summary>
        ObservableKeyedList<string, ReportTemplateModel> ReportTemplates { get; }

        /// <summary>
        /// ReportsModel model gets system specific data from server.
        /// </summary>
        ReportsModel Reports { get; }

        /// <summary>
        /// Load the report list from store.
        /// </summary>
        Task Load();

        /// <summary>
        /// Refresh the report list based on the API model response.
        /// </summary>
        Task Refresh();

        /// <summary>
        /// Save the report template.
        /// </summary>
        /// <param name="reportTemplate">Report template to save.</param>
        /// <param name="networkUserPassword">User password to server</param>
        /// <param name="validateCredentials">Should user credentials be validated</param>
        /// <returns>Result after the api being successful or not.</returns>
        Task<ReportTemplateValidationStatus> SaveReportTemplate(ReportTemplateModel reportTemplate, string networkUserPassword = null, bool validateCredentials = true);

        /// <summary>
        /// Adds the templateModel to the list of templates.
        /// </summary>
        /// <param name="templateModel">Report to add.</param>
        /// <returns>Returns an add or an update operation, depending on if the template was already there.</returns>
        ListOperations Add(ReportTemplateModel templateModel);

        /// <summary>
        /// Adds the file info based on the model response from the server.
        /// </summary>
        /// <param name="fileInfo">File info to add to the list.</param>
        /// <returns>Returns an add or an update operation, depending on if the template was already there.</returns>
        ListOperations Add(FileInfoModel fileInfo);

        /// <summary>
        /// Remove all templates that their server URL starts with a given systemID
        /// </summary>
        /// <param name="systemId">System ID of the server</param>
        Task<ListOperations> RemoveTemplateBySite(string systemId);

        /// <summary>
        /// Remove a report template in the list.
        /// </summary>
        /// <param name="templateModel">Report template to remove.</param>
        /// <returns>Returns true if the template was removed. False otherwise.</returns>
        Task<bool> RemoveReportTemplate(ReportTemplateModel templateModel);

        /// <summary>
        /// Remove given file from the list.
        /// </summary>
        /// <param name="file">The file to remove.</param>
        void Remove(FileInfoModel file);

        /// <summary>
        /// Finds the report based on its key.
        /// </summary>
        /// <param name="key">Key of the report to find.</param>
        /// <returns>Returns the report found based on its key. null if no report with matching key.</returns>
        ReportTemplateModel FindTemplate(string key);

        /// <summary>
        /// Get the list of available types from these reports.
        /// </summary>
        /// <param name="local">Should it return the local list or the full list.</param>
        /// <returns>List of available report types.</returns>
        IList<ReportType> GetAvailableReportTypes(bool local);
    }
}
