namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Result of saving a template; only VALID means it was saved.
    /// </summary>
    public enum ReportTemplateValidationStatus
    {
        // User credentials or other requirements are valid
        VALID,

        // User credentials or other requirements are invalid
        INVALID,

        // User doesn't have the rights or permission to pull all the information
        PERMISSION_DENIED,

        // The user canceld the changes
        CANCEL
    }
}
