namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Result of a discovery request
    /// </summary>
    public class InvokeDiscoveryResponse
    {
        /// <summary>
        /// Create a new instance of <see cref="InvokeDiscoveryResponse"/>
        /// </summary>
        /// <param name="summaryNote">Summary of the discovery</param>
        public InvokeDiscoveryResponse(string summaryNote)
        {
            // The summary may be an empty string, as with the ip range request, and is shown as
            // given.
            SummaryNote = summaryNote;
        }

        /// <summary>
        /// Gets the summary of the discovery
        /// </summary>
        public string SummaryNote { get; }
    }
}
