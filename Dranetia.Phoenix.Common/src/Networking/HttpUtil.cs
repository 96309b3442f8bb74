using System.Net;

namespace Dranetia.Phoenix.Common.Networking
{
    /// <summary>Helpers for the HTTP answers that the server's resources hand back.</summary>
    public static class HttpUtil
    {
        /// <summary>True for the 2xx status codes.</summary>
        public static bool IsSuccessStatusCode(HttpStatusCode statusCode) => (int)statusCode >= 200 && (int)statusCode <= 299;
    }
}
