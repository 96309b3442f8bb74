namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /*
     * Ready -> Report/History is available for download.
     * Generating -> Progress on gathering and creating the report.
     * Failed -> Report could not be generated. Either no data or too much data to process.
     */
    public enum FileStatus
    {
        /// <summary>
        /// State of a generated report file.
        /// </summary>
        READY,
        GENERATING,
        FAILED
    }
}
