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

        private static async Task<string> LogIn(string host, string user = "mapper")
        {
            SerenityStore.ForHost(host).AddUser(user, "pw");
            var client = await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync(host, user, "pw", 443, true, "Mapping");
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
        public async Task A_failed_binary_read_gives_its_status_in_the_tuple()
        {
            using (var server = new SerenityHttpServer("127.0.0.1", FreePort()))
            {
                var baseUri = server.BaseUri.AbsoluteUri.TrimEnd('/');
                var image = baseUri + "/drawings/" + SerenityStore.ForHost("127.0.0.1").AddDrawing("Annex", "serenity", Dranetia.Serenity.Enums.DrawingImageType.Png, new byte[] { 1, 2 }).ID + "/image";

                // The map image as GetDrawingImage reads it, with an expired token, and the two-item form of a snapshot
                // (GetSnapshotAsync) of a drawing that is gone.
                var expired = new Mapping.Serenity.SerenityClient(baseUri, "expired-token");
                Assert.Equal(Tuple.Create<byte[], string, string>(null, null, "403"), await expired.GetSerenityResource<Tuple<byte[], string, string>>(image, "*/*"));
                var client = new Mapping.Serenity.SerenityClient(baseUri, await LogIn("127.0.0.1"));
                Assert.Equal(Tuple.Create<byte[], string>(null, "404"), await client.GetSerenityResource<Tuple<byte[], string>>(baseUri + "/drawings/gone/image"));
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

        [Fact]
        public async Task The_drawings_collection_embeds_its_drawings_and_gives_a_floor_switch_that_drawings_markers()
        {
            using (var server = new SerenityHttpServer("127.0.0.1", FreePort()))
            {
                var store = SerenityStore.ForHost("127.0.0.1");
                var lobby = store.AddDrawing("Lobby", "serenity", Dranetia.Serenity.Enums.DrawingImageType.Png);
                var roof = store.AddDrawing("Roof", "serenity", Dranetia.Serenity.Enums.DrawingImageType.Png);
                await lobby.AddMarker(new Dranetia.Serenity.Resources.SerNewMarker(1, 2, 90, "Door", null));
                await roof.AddMarker(new Dranetia.Serenity.Resources.SerNewMarker(3, 4, 0, "Hatch", null));
                var baseUri = server.BaseUri.AbsoluteUri.TrimEnd('/');

                // ChangeFloor reads the drawings cache this way after picking the floor's drawing from _embedded.
                var cache = await new Mapping.Serenity.SerenityClient(baseUri, await LogIn("127.0.0.1")).GetSerenityResource<DrawingCollectionAPI>(baseUri + "/drawings");
                Assert.Contains(cache._embedded.drawings, d => d.id == roof.ID && d.name == "Roof");
                var markers = cache.ConvertMarkerResultTo_Legacy_MarkerAPI(lobby.ID);
                Assert.Equal(new object[] { "Door", 1.0, 2.0, 90.0 }, new object[] { markers.Single().name, markers[0].x, markers[0].y, markers[0].direction });
            }
        }

        [Fact]
        public async Task Map_editing_adds_a_drawing_with_its_image_and_a_marker_under_the_users_lock()
        {
            using (var server = new SerenityHttpServer("127.0.0.1", FreePort()))
            {
                var baseUri = server.BaseUri.AbsoluteUri.TrimEnd('/');
                var client = new Mapping.Serenity.SerenityClient(baseUri, await LogIn("127.0.0.1"));
                var drawings = await client.GetSerenityResource<DrawingCollectionAPI>(baseUri + "/drawings");
                Assert.Equal(HttpStatusCode.Created, (await client.PostSerenityResource(baseUri + drawings._links.add_drawing, new NewDrawingApi("Cellar"))).StatusCode);
                var drawing = (await client.GetSerenityResource<DrawingCollectionAPI>(baseUri + "/drawings")).drawings.Single(d => d.name == "Cellar");
                // No image yet, and no lock link while nobody holds the lock (deleting it asks no owner).
                Assert.Null(drawing._links.image);
                Assert.Null(drawing._links.@lock);

                var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png");
                System.IO.File.WriteAllBytes(file, new byte[] { 137, 80, 78, 71, 13, 10 });
                await client.PutSerenityResource(baseUri + drawing._links.setimage, "image/png", file);
                System.IO.File.Delete(file);
                // Mono's HttpWebRequest sends a POST without a body with no Content-Length, which its HttpListener refuses (411):
                // the lock is taken here with an empty JSON body, which the server ignores.
                (await client.PostSerenityResource(baseUri + drawing._links.setlock, new object())).Dispose();
                drawing = await client.GetSerenityResource<DrawingAPI>(baseUri + drawing._links.self);
                // Read again, it is the same drawing the list holds (the map list removes it by that).
                Assert.Contains(drawing, (await client.GetSerenityResource<DrawingCollectionAPI>(baseUri + "/drawings")).drawings);
                var image = await client.GetSerenityResource<Tuple<byte[], string, string>>(baseUri + drawing._links.image, "*/*");
                Assert.Equal(Tuple.Create(new byte[] { 137, 80, 78, 71, 13, 10 }, "image/png"), Tuple.Create(image.Item1, image.Item2));
                // Its own file is the image LoadDrawing keeps under its id (Cancel shows that file and puts it back).
                var cached = System.IO.Path.GetTempPath() + drawing.id + ".png";
                System.IO.File.WriteAllBytes(cached, image.Item1);
                Assert.Equal(cached, drawing.sourceFilePath);
                System.IO.File.Delete(cached);
                Assert.Equal("mapper@local", (await client.GetSerenityResource<ResourceLockAPI>(baseUri + drawing._links.@lock)).owner);

                var markers = await client.GetSerenityResource<MarkerCollectionAPI>(baseUri + drawing._links.markers);
                var marker = new NewMarkerApi { name = "Door", x = 12.5, y = 40, direction = 90, resource_ref = new ResourceRef { id = "cam-1", type = "DataSource" } };
                Assert.Equal(HttpStatusCode.Created, (await client.PostSerenityResource(baseUri + markers._links.add_marker, marker)).StatusCode);
                var added = (await client.GetSerenityResource<MarkerCollectionAPI>(baseUri + drawing._links.markers + "?&start=0&count=555")).markers.Single();
                (await client.PatchSerenityResource(baseUri + added._links.edit, new UpdateMarker { x = 20, y = 40, direction = 180 })).Dispose();

                var reread = (await client.GetSerenityResource<MarkerCollectionAPI>(baseUri + drawing._links.markers)).markers.Single();
                Assert.Equal(new object[] { "Door", 20.0, 40.0, 180.0, "cam-1" }, new object[] { reread.name, reread.x, reread.y, reread.direction, reread.resource_ref.id });

                // Another user is kept out of the locked drawing.
                var other = new Mapping.Serenity.SerenityClient(baseUri, await LogIn("127.0.0.1", "other"));
                Assert.Null(await other.DeleteSerenityResource(baseUri + drawing._links.delete));
                Assert.Equal("200", (await client.GetSerenityResource<DrawingAPI>(baseUri + drawing._links.self)).httpStatusCode);
            }
        }
    }
}
