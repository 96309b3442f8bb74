using elnoVex.utils;
using NodaTime;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Created when a listener for play stream causes and error.
    /// </summary>
    public class UnknownStreamError
    {
        /// <summary>
        /// Gets the error call back from Child Window.
        /// </summary>
        public VxdError Error { get; }
        /// <summary>
        /// Gets the Video instance that caused the data play event.
        /// </summary>
        public uint Handle { get; }
        /// <summary>
        /// Gets the time the error occurred..
        /// </summary>
        public Instant TimeOccurred { get; }
        /// <summary>
        /// Gets the message associated with the Error
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Value holder; fields are fixed at creation.
        /// </summary>
        public UnknownStreamError(VxdError error, uint videoHandle, Instant timeOccurred, string message)
        {
            Error = error;
            Handle = videoHandle;
            TimeOccurred = timeOccurred;
            Message = message;
        }
    }
}
