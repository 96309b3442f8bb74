using System.Net;
using Dranetia.Serenity.Exceptions;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Tells the cells that a PTZ command to a data source failed; the selected cell in PTZ mode on that source shows
    /// it and marks it handled.
    /// </summary>
    public class PtzErrorMessage
    {
        public PtzErrorMessage(string dataSourceId, HttpStatusCode statusCode, SerenityCode code, string message)
        {
            DataSourceId = dataSourceId;
            StatusCode = statusCode;
            Code = code;
            Message = message;
        }

        public string DataSourceId { get; }

        public HttpStatusCode StatusCode { get; }

        public SerenityCode Code { get; }

        public string Message { get; }

        public bool Handled { get; set; }
    }
}
