using System;
using System.Net.Http;

namespace Dranetia.Phoenix.Common.Networking
{
    /// <summary>Makes the HTTP clients that the server client sends its requests with.</summary>
    public interface IHttpClientFactory
    {
        HttpClient CreateClient(Uri baseAddress);
    }

    public class HttpClientFactory : IHttpClientFactory
    {
        public HttpClient CreateClient(Uri baseAddress) => new HttpClient(new HttpClientHandler()) { BaseAddress = baseAddress };
    }
}
