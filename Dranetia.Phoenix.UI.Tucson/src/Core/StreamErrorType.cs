namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Stream error types
    /// </summary>
    public enum StreamErrorType
    {
        /// <summary>
        ///No error
        /// </summary>
        None,

        /// <summary>
        ///Stream error
        /// </summary>
        StreamError,

        /// <summary>
        ///Protocol error
        /// </summary>
        ProtocolError,

        /// <summary>
        ///URL not found
        /// </summary>
        UrlNotFound,

        /// <summary>
        ///Video error
        /// </summary>
        VideoError,

        /// <summary>
        ///End of file
        /// </summary>
        Eof,

        /// <summary>
        ///Tail of stream: end of file or videocassette
        /// </summary>
        TailOfStream,

        /// <summary>
        ///Beginning of stream: start of file or videocassette
        /// </summary>
        BeginOfStream,

        /// <summary>
        /// End of stream: video ends but server continues streaming
        /// </summary>
        EndOfStream,

        /// <summary>
        /// Cannot connect to server due to network connection
        /// </summary>
        NetworkDown,

        /// <summary>
        /// Server doesn't have the resources to send the stream
        /// </summary>
        LowServerResources,

        /// <summary>
        /// No thumbnail available
        /// </summary>
        NoThumbnailAvailable
    }
}
