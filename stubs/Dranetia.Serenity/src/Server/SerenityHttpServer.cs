// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the plain HTTP part of the server that
// clients call without the SDK (GET /system/versions, GET /drawings/{id}/image, a picture stream's JPEG pull),
// listening on the address the caller gives (127.0.0.1 in tests).
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Transport;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Answers for the in-memory system at the address each request names. A request must carry a session's
    /// auth_token cookie or the X-Serenity-User / X-Serenity-Password headers (Base64) of a user the system holds.
    /// </summary>
    public sealed partial class SerenityHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Uri _replacedBase;

        public SerenityHttpServer(string address, int port)
        {
            BaseUri = new Uri($"http://{address}:{port}/");
            _listener.Prefixes.Add(BaseUri.AbsoluteUri);
            _listener.Start();
            _replacedBase = SerenityStore.ForHost(address).HttpBase;
            SerenityStore.ForHost(address).HttpBase = BaseUri;
            Task.Run(Serve);
        }

        public Uri BaseUri { get; }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                // Close, not Dispose: Mono's HttpListenerResponse.Dispose drops the connection after a keep-alive answer,
                // and a client that sends its next request on it meanwhile gets no answer.
                var response = context.Response;
                try
                {
                    var store = SerenityStore.ForHost(context.Request.Url.Host);
                    if (IsExpiredSession(context.Request))
                    {
                        response.StatusCode = (int)HttpStatusCode.Forbidden;
                    }
                    else if (!IsAuthorized(context.Request, store))
                    {
                        response.StatusCode = (int)HttpStatusCode.Unauthorized;
                    }
                    else if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath.TrimEnd('/') == "/system/versions")
                    {
                        var versions = new JObject { ["current_version"] = store.Version?.ToString(2), ["supported_versions"] = new JArray(store.SupportedVersions.Select(v => v.ToString(2))) };
                        var body = Encoding.UTF8.GetBytes(versions.ToString(Newtonsoft.Json.Formatting.None));
                        response.ContentType = "application/json";
                        response.OutputStream.Write(body, 0, body.Length);
                    }
                    else if (context.Request.HttpMethod == "GET" && FindDrawingImage(store, context.Request.Url.AbsolutePath) is byte[] image)
                    {
                        response.ContentType = ImageContentTypeOf(store, context.Request.Url.AbsolutePath);
                        response.OutputStream.Write(image, 0, image.Length);
                    }
                    else if (context.Request.HttpMethod == "GET" && StoreDataInterface.PullFrame(store, context.Request.Url.AbsolutePath) is byte[] frame)
                    {
                        response.ContentType = "image/jpeg";
                        response.OutputStream.Write(frame, 0, frame.Length);
                    }
                    else if (!ServeResource(context, store) && !ServeNotificationRequest(context, store))
                    {
                        response.StatusCode = (int)HttpStatusCode.NotFound;
                    }
                }
                finally
                {
                    response.Close();
                }
            }
        }

        /// <summary>The image of the drawing that a path /drawings/{id}/image names, or null.</summary>
        private static byte[] FindDrawingImage(SerenityStore store, string path)
        {
            var parts = path.Trim('/').Split('/');
            return parts.Length == 3 && parts[0] == "drawings" && parts[2] == "image"
                ? store.Drawings().FirstOrDefault(d => d.ID == parts[1])?.Image
                : null;
        }

        private static bool IsAuthorized(HttpListenerRequest request, SerenityStore store)
        {
            var token = request.Cookies["auth_token"]?.Value;
            if (token != null)
            {
                return SerClientFactory.TryGetSession(token, store, out _);
            }

            var user = Decode(request.Headers["X-Serenity-User"]);
            var password = Decode(request.Headers["X-Serenity-Password"]);
            return user != null && password != null && store.CheckCredentials(user, password) != null;
        }

        private static string Decode(string value)
        {
            try
            {
                return value == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(value));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
            _eventListener?.Stop();

            // The system's HTTP side is again the one this server stood in for (the run's, on the seed's port).
            var store = SerenityStore.ForHost(BaseUri.Host);
            if (store.HttpBase == BaseUri)
            {
                store.HttpBase = _replacedBase;
            }
        }
    }
}
