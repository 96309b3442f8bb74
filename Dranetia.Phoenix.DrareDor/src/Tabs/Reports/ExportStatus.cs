namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /*
     * NA -> Export not initiated.
     * EXPORTING-> Export in progress.
     * EXPORTED -> Export Successful.
     * FAILED -> Exported failed for any reason[should use the error enum to determine reason].
     */
    public enum ExportStatus
    {
        /// <summary>
        /// NA until an export starts; FAILED comes with a FailureReason.
        /// </summary>
        NA,
        EXPORTING,
        EXPORTED,
        FAILED
    }
}
