namespace elnoVex.Errors
{
    using Functional.Option;

    using utils;

    /// <summary>What every decoder error carries from the unit's ErrorInfo: its debug text and the request and reply it concerns.</summary>
    public abstract class ErrorBase
    {
        protected ErrorBase(ErrorInfo info)
        {
            this.DebugInfo = info.DebugInfo;
            this.Request = info.RequestMessage;
            this.Response = info.ResponseMessage;
            this.RequestTimestampInMillisecs = info.HasRequestTimestamp ? info.RequestTimestamp : default(Option<long>);
        }

        public string DebugInfo { get; }

        public string Request { get; }

        public string Response { get; }

        public Option<long> RequestTimestampInMillisecs { get; }

        public override string ToString() => $"{this.GetType().Name}: {this.DebugInfo}";
    }

    /// <summary>
    /// A failed RTSP exchange. Codes from 200 up are the server's RTSP status code (<see cref="StatusCode"/>); lower ones
    /// are the decoder's own <see cref="RTSP_ERROR_CODE"/>.
    /// </summary>
    public class RtspError : ErrorBase
    {
        public RtspError(ErrorInfo info) : base(info)
        {
            this.ErrorCode = (RTSP_ERROR_CODE)info.ErrorCode;
        }

        public RtspError(ErrorInfo info, uint statusCode) : base(info)
        {
            this.ErrorCode = RTSP_ERROR_CODE.RTSP_UNKNOWN_ERROR_CODE;
            this.StatusCode = (int)statusCode;
        }

        public RTSP_ERROR_CODE ErrorCode { get; }

        public Option<int> StatusCode { get; }
    }

    /// <summary>A failed HTTP exchange, coded as <see cref="RtspError"/> is.</summary>
    public class HttpError : ErrorBase
    {
        public HttpError(ErrorInfo info) : base(info)
        {
            this.ErrorCode = (HTTP_ERROR_CODE)info.ErrorCode;
        }

        public HttpError(ErrorInfo info, uint statusCode) : base(info)
        {
            this.ErrorCode = HTTP_ERROR_CODE.HTTP_UNKNOWN_ERROR_CODE;
            this.StatusCode = (int)statusCode;
        }

        public HTTP_ERROR_CODE ErrorCode { get; }

        public Option<int> StatusCode { get; }
    }

    public class StreamError : ErrorBase
    {
        public StreamError(ErrorInfo info) : base(info)
        {
            this.ErrorCode = (STREAM_ERROR_CODE)info.ErrorCode;
        }

        public STREAM_ERROR_CODE ErrorCode { get; }
    }

    /// <summary>A file the decoder could not read or write, as in an export.</summary>
    public class FileIOError : ErrorBase
    {
        public FileIOError(ErrorInfo info) : base(info)
        {
            this.ErrorCode = (FILEIO_ERROR_CODE)info.ErrorCode;
        }

        public FILEIO_ERROR_CODE ErrorCode { get; }
    }
}
