namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /*
     * UNKNOWN -> Some Failure not specified below.
     * UNAUTHORIZED -> Validation failed.
     */
    public enum FailureReason
    {
        /// <summary>
        /// Cause of a FAILED export.
        /// </summary>
        UNKNOWN,
        UNAUTHORIZED
    }
}
