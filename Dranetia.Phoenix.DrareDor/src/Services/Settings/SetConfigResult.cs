using Functional.Option;
using Draredor;
using System.IO;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    /// <summary>
    /// Result of a SetConfig call. The handlers shown here set only IsSuccess.
    /// </summary>
    public class SetConfigResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is successful.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is success; otherwise, <c>false</c>.
        /// </value>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>
        /// The response.
        /// </value>
        public Option<SetConfigResponse> Response { get; set; }

        /// <summary>
        /// Gets or sets the response data.
        /// </summary>
        /// <value>
        /// The response data.
        /// </value>
        public Option<Stream> ResponseData { get; set; }

        /// <summary>
        /// Gets or sets the response filename.
        /// </summary>
        /// <value>
        /// The response filename.
        /// </value>
        public Option<string> ResponseDataFilename { get; set; }

        /// <summary>
        /// Gets the in save as filter.
        /// </summary>
        /// <value>
        /// The in save as filter.
        /// </value>
        public Option<string> ResponseDataSaveAsFilter { get; set; }
    }
}
