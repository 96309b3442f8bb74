// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Utils
{
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Exceptions;

    public class SerenityResponse : ISerNewDeviceResult
    {
        public SerenityResponse()
        {
        }

        public SerenityResponse(bool isSuccess, string message, SerenityException serException)
        {
            IsSuccess = isSuccess;
            Message = message;
            SerException = serException;
            if (serException != null)
            {
                Code = serException.Code;
                HttpCode = serException.HttpCode;
            }
        }

        public SerenityException SerException { get; set; }

        public SerenityCode Code { get; set; }

        public string ErrorField { get; set; }

        public System.Net.HttpStatusCode HttpCode { get; set; }

        public bool IsSuccess { get; set; }

        public string Message { get; set; }

        /// <summary>The resource the call created or changed, when it returns one.</summary>
        public object AssociatedResource { get; set; }

        /// <summary>Callers that only ask whether it worked read the response as its success.</summary>
        public static implicit operator bool(SerenityResponse response) => response != null && response.IsSuccess;
    }
}
