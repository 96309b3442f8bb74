using System.Net.Http;

namespace Dranetia.Phoenix.Common.Networking
{
    /// <summary>
    /// Makes the HTTP clients that talk to the video server.
    /// </summary>
    public interface IHttpClientFactory
    {
        HttpClient Create();
    }
}
