// Stand-in for the video server's client SDK (Dranetia.Serenity): the error a server call ends with.
namespace Dranetia.Serenity.Exceptions
{
    using System;
    using System.Net;

    public class SerenityException : Exception
    {
        public SerenityException()
        {
        }

        public SerenityException(string message)
            : base(message)
        {
        }

        public SerenityException(HttpStatusCode httpCode, SerenityCode code, string message = null)
            : base(message ?? code.ToString())
        {
            HttpCode = httpCode;
            Code = code;
            SerenityError = new SerenityError { Code = code, Message = Message };
        }

        public HttpStatusCode HttpCode { get; set; }

        public SerenityCode Code { get; set; }

        public SerenityError SerenityError { get; set; }
    }
}
