using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Dranetia.Phoenix.PluginHostInterfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using Mapping.Serenity;
using Mapping.Util;
using Xunit;

namespace Mapping.Tests
{
    public class SerenityClientTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static async Task<string> LogIn(string host)
        {
            SerenityStore.ForHost(host).AddUser("mapper", "pw");
            var client = await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync(host, "mapper", "pw", 443, true, "Mapping");
            return ((Dranetia.Serenity.Transport.SerenityClient)client).AuthToken;
        }

        private class Host : IOCCHostSerenity
        {
            public string Token;
            public string BaseUri;
            public string GetAuthToken() => Token;
            public string GetBaseURI() => BaseUri;
            public List<SystemInfo> GetConnectedSystems() => new List<SystemInfo>();
        }

        [Fact]
        public async Task Reads_the_system_with_the_session_cookie_and_reports_each_403()
        {
            using (var server = new SerenityHttpServer("127.0.0.1", FreePort()))
            {
                var baseUri = server.BaseUri.AbsoluteUri.TrimEnd('/');
                var client = new Mapping.Serenity.SerenityClient(baseUri, await LogIn("127.0.0.1"));
                var system = await client.GetSerenityResource<SystemAPI>(baseUri + "/system", APIVersion.contentSerenityResponseType);
                Assert.Equal("200", system.httpStatusCode);
                Assert.Equal("/drawings", system._links.drawings);

                // An expired token: each 403 lowers the countdown the plug-in uses to refresh its token.
                var expired = new Mapping.Serenity.SerenityClient(baseUri, "expired-token");
                var countdowns = new List<int>();
                expired.http_403_Forbidden += countdowns.Add;
                Assert.Equal("403", (await expired.GetSerenityResource<SystemAPI>(baseUri + "/system")).httpStatusCode);
                Assert.Equal("403", (await expired.GetSerenityResource<DrawingCollectionAPI>(baseUri + "/drawings")).httpStatusCode);
                Assert.Equal(new[] { 1, 0 }, countdowns);
            }
        }

        [Fact]
        public async Task Sorting_order_patches_the_drawings_index()
        {
            using (var server = new SerenityHttpServer("127.0.0.1", FreePort()))
            {
                var store = SerenityStore.ForHost("127.0.0.1");
                var a = store.AddDrawing("Ground floor", "serenity", Dranetia.Serenity.Enums.DrawingImageType.DWG).ID;
                var b = store.AddDrawing("First floor", "serenity", Dranetia.Serenity.Enums.DrawingImageType.Png).ID;
                var baseUri = server.BaseUri.AbsoluteUri.TrimEnd('/');
                var token = await LogIn("127.0.0.1");
                SortingOrder.Instance.PluginOCCHostSerenity = new Host { Token = token, BaseUri = baseUri };

                var updated = await SortingOrder.Instance.UpdateDrawingsOrders(new List<string> { b, a });

                Assert.Equal(new[] { b, a }, updated.index);
                var reread = await new Mapping.Serenity.SerenityClient(baseUri, token).GetSerenityResource<DrawingCollectionAPI>(baseUri + "/drawings");
                Assert.Equal(new[] { b, a }, reread.drawings.Where(d => d.id == a || d.id == b).Select(d => d.id));
            }
        }
    }
}
