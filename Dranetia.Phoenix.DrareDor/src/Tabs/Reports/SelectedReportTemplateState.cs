namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Defines different states of report template.
    ///
    /// NEW_TEMPLATE - user is creating a completely new template.
    /// COPIED_TEMPLATE - user is creating a new template by copying a selected template.
    /// SAVED_TEMPLATE - user selecting a template to view details.
    /// </summary>
    public enum SelectedReportTemplateState
    {
        /// <summary>
        /// User creates a new template.
        /// </summary>
        NEW_TEMPLATE,

        /// <summary>
        /// User creates a new report by copying properties from another report.
        /// </summary>
        COPIED_TEMPLATE,

        /// <summary>
        /// User is selecting to view report details.
        /// </summary>
        SAVED_TEMPLATE
    }
}
