using System.Net.Http;

namespace Dranetia.Phoenix.Common.Networking
{
    public class HttpClientFactory : IHttpClientFactory
    {
        public HttpClient Create() => new HttpClient();
    }
}
