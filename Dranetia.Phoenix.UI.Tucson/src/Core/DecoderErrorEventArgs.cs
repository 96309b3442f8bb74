using System;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Carries a decoder error to event handlers; both values are fixed at construction and may be
    /// null.
    /// </summary>
    public class DecoderErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DecoderErrorEventArgs(string errorMessage, string decoderId)
        {
            this.ErrorMessage = errorMessage;
            this.DecoderId = decoderId;
        }

        /// <summary>
        /// Gets error reason
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Gets decoder ID
        /// </summary>
        public string DecoderId { get; private set; }
    }
}
