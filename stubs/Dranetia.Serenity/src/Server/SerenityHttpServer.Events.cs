// Stand-in for the video server's event notifications, which 027's EventNotifier receives: POST /notifications (the
// system's event_wss link) with a NotificationRequest registers what to send (the situation types it lists, or with
// user_notification the situations that notify) and answers 201 with the Location of a web socket on the server's
// address; that web socket, opened with a live session's auth_token cookie, is sent each matching event of the
// in-memory system as {"events":[...]} until either side closes it. Mono's HttpListener accepts no web sockets, so
// they have a listener of their own; the served WebSocketProtocol does the framing.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Net.WebSockets;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Transport;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public sealed partial class SerenityHttpServer
    {
        private const string NotificationsPath = "/notifications";

        private readonly ConcurrentDictionary<string, Func<StoreEvent, bool>> _notificationRequests = new ConcurrentDictionary<string, Func<StoreEvent, bool>>();

        private TcpListener _eventListener;

        /// <summary>Registers a notification request; false when the request is not one.</summary>
        private bool ServeNotificationRequest(HttpListenerContext context, SerenityStore store)
        {
            if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath.TrimEnd('/') != NotificationsPath)
            {
                return false;
            }

            JObject body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = JObject.Parse(reader.ReadToEnd());
            }
            var types = body["situation_types"]?.ToObject<List<string>>() ?? new List<string>();
            var userNotification = body["user_notification"]?.Value<bool>() ?? false;
            var id = Guid.NewGuid().ToString("N");
            _notificationRequests[id] = e => types.Contains(e.Situation_Type)
                || (userNotification && store.Situations().Any(s => s.SituationType == e.Situation_Type && s.Notify));
            context.Response.StatusCode = (int)HttpStatusCode.Created;
            context.Response.Headers["Location"] = $"ws://{BaseUri.Host}:{StartEventListener()}{NotificationsPath}/{id}";
            return true;
        }

        /// <summary>The port of the web socket listener, started on the server's address at the first request.</summary>
        private int StartEventListener()
        {
            lock (_notificationRequests)
            {
                if (_eventListener == null)
                {
                    _eventListener = new TcpListener(Dns.GetHostAddresses(BaseUri.DnsSafeHost).First(), 0);
                    _eventListener.Start();
                    Task.Run(async () =>
                    {
                        while (true)
                        {
                            TcpClient client;
                            try
                            {
                                client = await _eventListener.AcceptTcpClientAsync();
                            }
                            catch (Exception)
                            {
                                return;
                            }
                            _ = ServeEventSocket(client);
                        }
                    });
                }

                return ((IPEndPoint)_eventListener.LocalEndpoint).Port;
            }
        }

        /// <summary>Sends a registered request's events over the web socket the client opens at its Location.</summary>
        private async Task ServeEventSocket(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var path = (await reader.ReadLineAsync())?.Split(' ').ElementAtOrDefault(1) ?? string.Empty;
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (var line = await reader.ReadLineAsync(); !string.IsNullOrEmpty(line); line = await reader.ReadLineAsync())
                {
                    var colon = line.IndexOf(':');
                    if (colon > 0)
                    {
                        headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
                }

                var store = SerenityStore.ForHost(BaseUri.Host);
                var token = headers.TryGetValue("Cookie", out var cookies)
                    ? cookies.Split(';').Select(c => c.Trim().Split(new[] { '=' }, 2)).FirstOrDefault(c => c[0] == "auth_token" && c.Length == 2)?[1]
                    : null;
                Func<StoreEvent, bool> filter = null;
                var status = !SerClientFactory.TryGetSession(token, store, out _)
                    ? "403 Forbidden"
                    : !path.StartsWith(NotificationsPath + "/") || !_notificationRequests.TryGetValue(path.Substring(NotificationsPath.Length + 1), out filter) ? "404 Not Found"
                    : !headers.TryGetValue("Sec-WebSocket-Key", out var key) ? "400 Bad Request"
                    : null;
                if (status != null)
                {
                    await Write(stream, $"HTTP/1.1 {status}\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    return;
                }

                string accept;
                using (var sha1 = SHA1.Create())
                {
                    accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(headers["Sec-WebSocket-Key"] + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                }
                await Write(stream, $"HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: {accept}\r\n\r\n");

                using (var socket = WebSocketProtocol.CreateFromStream(stream, true, null, TimeSpan.FromSeconds(30)))
                {
                    await Push(socket, store, filter);
                }
            }
        }

        private static async Task Push(WebSocket socket, SerenityStore store, Func<StoreEvent, bool> filter)
        {
            var frames = new BlockingCollection<string>();
            var notifier = new StoreEventNotifier(store, e => filter((StoreEvent)e));
            notifier.OnEventReceived += (sender, e) => frames.Add(new JObject { ["_type"] = "ListEvents", ["events"] = new JArray(ToJson((StoreEvent)e)) }.ToString(Formatting.None));
            notifier.SubscribeForNotifications();
            var sending = Task.Run(async () =>
            {
                foreach (var frame in frames.GetConsumingEnumerable())
                {
                    await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(frame)), WebSocketMessageType.Text, true, CancellationToken.None);
                }
            });
            try
            {
                var buffer = new byte[1024];
                while ((await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None)).MessageType != WebSocketMessageType.Close)
                {
                }
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
            }
            catch (Exception)
            {
                // The client went away without a close.
            }
            finally
            {
                store.Unsubscribe(notifier);
                frames.CompleteAdding();
            }

            try
            {
                await sending;
            }
            catch (Exception)
            {
                // Frames left when the socket closed are dropped.
            }
        }

        private static Task Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            return stream.WriteAsync(bytes, 0, bytes.Length);
        }

        private static JObject ToJson(StoreEvent e) => new JObject
        {
            ["_type"] = "Event",
            ["id"] = e.ID,
            ["time"] = e.Time,
            ["situation_type"] = e.Situation_Type,
            ["ack_state"] = e.Ack_State,
            ["ack_time"] = e.Ack_Time,
            ["source_device_id"] = e.Source_Device_ID,
            ["source_user_name"] = e.Source_User_Name,
            ["severity"] = e.Severity,
            ["properties"] = JObject.FromObject(e.Properties),
        };
    }
}
