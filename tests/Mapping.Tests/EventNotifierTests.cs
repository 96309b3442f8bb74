using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using Mapping.Serenity;
using Xunit;

namespace Mapping.Tests
{
    public class EventNotifierTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The web socket address of a new notification request, as MainUserControl.GetSerEventNotifierAsync builds it.</summary>
        private static async Task<string> RequestNotifier(string baseUri, string token)
        {
            var client = new Mapping.Serenity.SerenityClient(baseUri, token);
            var system = await client.GetSerenityResource<SystemAPI>(baseUri + "/system", APIVersion.contentSerenityResponseType);
            var response = await client.PostSerenityResource(baseUri + system._links.event_wss, new { user_notification = true, situation_types = new string[0], _type = "NotificationRequest" });
            // The server answers with a web socket address on its own host, which the plug-in uses as it is.
            Assert.StartsWith("ws://127.0.0.1:", response.Headers["Location"]);
            return Uri.UnescapeDataString(new UriBuilder(response.Headers["Location"]).Uri.ToString());
        }

        [Fact]
        public async Task An_alarm_of_the_system_reaches_the_map_control_on_the_ui_dispatcher()
        {
            var port = FreePort();
            using (var server = new SerenityHttpServer("127.0.0.1", port))
            {
                var store = SerenityStore.ForHost("127.0.0.1");
                store.AddUser("alarms", "pw");
                store.AddSituation("system/alarm_active", "Alarm active", true, true);
                var camera = store.AddDataSource("Lobby", 3);
                var sdk = await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.1", "alarms", "pw", port, true, "Mapping");
                var token = ((Dranetia.Serenity.Transport.SerenityClient)sdk).AuthToken;
                var system = await sdk.GetSystemAsync();
                var baseUri = server.BaseUri.AbsoluteUri.TrimEnd('/');
                var control = new MainUserControl { AuthToken = token };
                var notifier = new EventNotifier(await RequestNotifier(baseUri, token), control);
                var ended = 0;
                notifier.NotificationsEnded += (s, e) => ended++;

                notifier.SubscribeForNotifications();
                // Events raised before the socket is open are not sent, so the alarm is raised until one arrives.
                (string Text, Thread Thread) message = default;
                for (var i = 0; i < 100 && message.Text == null; i++)
                {
                    await system.AddClientEvent(new SerNewEvent { SituationType = "system/alarm_active", SourceDeviceID = camera.ID });
                    control.Received.TryTake(out message, 100);
                }

                Assert.NotNull(message.Text);
                // The control gets the message on the UI thread, as the plug-in's ProcessSerenityEvent reads it.
                Assert.Same(System.Windows.Application.Current.Dispatcher.Thread, message.Thread);
                var alarm = Assert.Single(new JavaScriptSerializer().Deserialize<ListEvents>(message.Text).events);
                Assert.Equal("ack_needed", alarm.ack_state);
                Assert.Equal(camera.ID, alarm.source_device_id);
                Assert.Equal("system/alarm_active", alarm.situation_type);

                notifier.UnsubscribeForNotifications();
                Assert.Equal(1, ended);

                // A token that names no live session is refused: the notifier reports an error.
                var refused = new EventNotifier(await RequestNotifier(baseUri, token), new MainUserControl { AuthToken = "expired-token" });
                var error = new ManualResetEventSlim();
                refused.NotificationError += (s, e) => error.Set();
                refused.SubscribeForNotifications();
                Assert.True(error.Wait(10000));
            }
        }
    }
}
