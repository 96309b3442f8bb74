// Stand-in for the video server's REST resources that 027's own client (Mapping.Serenity.SerenityClient) reads:
// GET /system, GET /drawings (the store's drawings in the order last patched, with their links, and embedded again
// with every drawing's markers as the markers call writes them), PATCH /drawings
// (a new "index" order), GET /drawings/{id}/markers, GET /data_sources (all_tags / all_private_tags filter by a
// tag's name) and GET /tags/system (with the resources each tag holds), paged by start and count with a next link.
// A session cookie that names no live session is answered 403, as the server answers an expired token.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using Dranetia.Serenity.Transport;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public sealed partial class SerenityHttpServer
    {
        private static bool IsExpiredSession(HttpListenerRequest request)
        {
            var token = request.Cookies["auth_token"]?.Value;
            return token != null && !SerClientFactory.TryGetSession(token, SerenityStore.ForHost(request.Url.Host), out _);
        }

        /// <summary>Answers the REST resources this server holds; false when the path names none.</summary>
        private static bool ServeResource(HttpListenerContext context, SerenityStore store)
        {
            var path = context.Request.Url.AbsolutePath.TrimEnd('/');
            var method = context.Request.HttpMethod;
            if (method == "GET" && path == "/system")
            {
                Write(context.Response, new JObject
                {
                    ["id"] = store.Id,
                    ["name"] = store.Name,
                    ["_links"] = new JObject { ["self"] = "/system", ["drawings"] = "/drawings", ["data_sources"] = "/data_sources", ["tags"] = "/tags/system", ["event_wss"] = "/notifications", ["user"] = "/user" },
                });
                return true;
            }

            if (ServeMapEditing(context, store, path) || (method == "GET" && ServeCollection(context, store, path)))
            {
                return true;
            }

            if (path != "/drawings")
            {
                return false;
            }

            var order = store.DrawingOrder;
            if (method == "PATCH")
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                var index = JObject.Parse(body)["index"]?.ToObject<List<string>>();
                if (index == null)
                {
                    context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                    return true;
                }
                store.Change(() =>
                {
                    lock (order)
                    {
                        order.Clear();
                        order.AddRange(index);
                        return true;
                    }
                });
                context.Response.StatusCode = (int)HttpStatusCode.NoContent;
                return true;
            }

            if (method != "GET")
            {
                return false;
            }

            List<StoreDrawing> drawings;
            lock (order)
            {
                drawings = store.Drawings().OrderBy(d => order.Contains(d.ID) ? order.IndexOf(d.ID) : int.MaxValue).ToList();
            }
            Write(context.Response, new JObject
            {
                ["drawings"] = new JArray(drawings.Select(DrawingJson)),
                ["index"] = new JArray(drawings.Select(d => d.ID)),
                ["_links"] = new JObject { ["self"] = "/drawings", ["add_drawing"] = "/drawings" },
                ["_embedded"] = new JObject
                {
                    ["drawings"] = new JArray(drawings.Select(DrawingJson)),
                    ["markers"] = new JArray(drawings.SelectMany(d => d.GetMarkers().Result.Select(m => MarkerJson(d, m)))),
                },
            });
            return true;
        }

        /// <summary>The markers of a drawing, the data sources and the tags, paged by the start and count query values.</summary>
        private static bool ServeCollection(HttpListenerContext context, SerenityStore store, string path)
        {
            string name;
            List<JObject> items;
            JObject links = null;
            var parts = path.Trim('/').Split('/');
            if (parts.Length == 3 && parts[0] == "drawings" && parts[2] == "markers")
            {
                var drawing = store.Drawings().FirstOrDefault(d => d.ID == parts[1]);
                if (drawing == null)
                {
                    return false;
                }
                name = "markers";
                items = drawing.GetMarkers().Result.Select(m => MarkerJson(drawing, m)).ToList();
                links = new JObject { ["self"] = path, ["add_marker"] = path };
            }
            else if (path == "/data_sources")
            {
                name = "data_sources";
                // all_tags names a public tag, all_private_tags one of the caller's: only the sources it is linked to.
                var publicTag = context.Request.QueryString["all_tags"];
                var tagName = publicTag ?? context.Request.QueryString["all_private_tags"];
                var caller = publicTag == null ? CallerOf(context.Request, store)?.Name : null;
                var tagged = tagName == null ? null : new HashSet<string>(store.Tags()
                    .Where(t => t.Name == tagName && (publicTag != null ? t.Owner == null : t.Owner != null && t.VisibleTo(caller)))
                    .SelectMany(t => t.ResourceIds));
                items = store.DataSources().Where(d => tagged == null || tagged.Contains(d.ID)).Select(DataSourceJson).ToList();
            }
            else if (path == "/tags/system")
            {
                name = "tags";
                items = store.Tags().Select(t => new JObject
                {
                    ["id"] = t.ID,
                    ["name"] = t.Name,
                    ["_embedded"] = new JObject
                    {
                        ["/dranetia/rel/resourcerefs"] = new JObject
                        {
                            ["value"] = new JArray(t.ResourceIds.Select(id => new JObject { ["id"] = id, ["type"] = "DataSource" })),
                        },
                    },
                }).ToList();
            }
            else
            {
                return false;
            }

            int.TryParse(context.Request.QueryString["start"], out var start);
            var count = int.TryParse(context.Request.QueryString["count"], out var c) ? c : items.Count;
            // A page that leaves items after it links the next page, which the client follows as it is given.
            var next = count > 0 && start + count < items.Count ? $"{path}?start={start + count}&count={count}" : null;
            Write(context.Response, new JObject
            {
                ["collection_header"] = new JObject { ["total_items"] = items.Count, ["_links"] = new JObject { ["next"] = next } },
                [name] = new JArray(items.Skip(start).Take(count)),
                ["_links"] = links,
            });
            return true;
        }

        private static void Write(HttpListenerResponse response, JObject json)
        {
            var body = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
            response.ContentType = "application/json";
            response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
