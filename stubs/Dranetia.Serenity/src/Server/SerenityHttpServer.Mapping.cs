// Stand-in for the video server's REST resources that 027's map editor writes through its own client: the caller's
// user and data objects (GET /user, GET|POST /user/data_objects?client_type=, PATCH|DELETE /data_objects/{id}), the
// drawings (POST /drawings, GET|PATCH|DELETE /drawings/{id}, PUT /drawings/{id}/image, GET|PUT /drawings/{id}/heob,
// the edit lock GET|POST|DELETE /drawings/{id}/lock, linked only while held), their markers (POST /drawings/{id}/markers,
// PATCH|DELETE /drawings/{id}/markers/{id}) and what a camera's hover shows (GET /data_sources/{id} and its
// member, data_storages, multiview (who watches), ptz_controller and snapshot), and a tag (GET /tags/{id}). All of
// it over the in-memory store; each change to a drawing or its markers is sent to subscribers as an "admin/drawing_..." event.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Transport;
    using Newtonsoft.Json.Linq;

    public sealed partial class SerenityHttpServer
    {
        internal static JObject DrawingJson(StoreDrawing d) => new JObject
        {
            ["id"] = d.ID,
            ["name"] = d.Name,
            ["_last_modified"] = d.LastModified?.ToString("o"),
            ["_links"] = new JObject
            {
                ["self"] = $"/drawings/{d.ID}",
                ["edit"] = $"/drawings/{d.ID}",
                ["delete"] = $"/drawings/{d.ID}",
                ["image"] = d.Image.Length > 0 ? $"/drawings/{d.ID}/image" : null,
                ["set_image"] = $"/drawings/{d.ID}/image",
                ["heob"] = d.Heob != null ? $"/drawings/{d.ID}/heob" : null,
                ["set_heob"] = $"/drawings/{d.ID}/heob",
                ["lock"] = d.LockOwner != null ? $"/drawings/{d.ID}/lock" : null,
                ["set_lock"] = $"/drawings/{d.ID}/lock",
                ["markers"] = $"/drawings/{d.ID}/markers",
            },
        };

        internal static JObject MarkerJson(StoreDrawing d, ISerMarker m) => new JObject
        {
            ["id"] = m.Id,
            ["name"] = m.Name,
            ["x"] = m.X,
            ["y"] = m.Y,
            ["direction"] = m.Direction ?? 0,
            ["resource_ref"] = m.ResourceRef == null ? null : new JObject { ["id"] = m.ResourceRef.Id, ["type"] = m.ResourceRef.Type },
            ["_links"] = new JObject
            {
                ["self"] = $"/drawings/{d.ID}/markers/{m.Id}",
                ["edit"] = $"/drawings/{d.ID}/markers/{m.Id}",
                ["delete"] = $"/drawings/{d.ID}/markers/{m.Id}",
            },
        };

        /// <summary>A data source with the links of what it has: a member when aggregated, a PTZ controller, a snapshot.</summary>
        internal static JObject DataSourceJson(ISerDataSource d)
        {
            var self = $"/data_sources/{d.ID}";
            return new JObject
            {
                ["id"] = d.ID,
                ["name"] = d.Name,
                ["number"] = d.Number ?? 0,
                ["type"] = "video",
                ["state"] = d.State?.ToLowerInvariant(),
                ["recording"] = d.Recording,
                ["ip"] = (d.EmbeddedDevice as StoreDevice)?.Ip,
                ["_links"] = new JObject
                {
                    ["self"] = self,
                    ["data_storages"] = self + "/data_storages",
                    ["multiview"] = self + "/multiview",
                    ["member"] = d.Member == null ? null : $"/system/members/{d.Member.ID}",
                    ["ptz_controller"] = d.EmbeddedPtzController == null ? null : self + "/ptz_controller",
                    ["snapshot"] = d.CanSnapShot() ? self + "/snapshot" : null,
                },
            };
        }

        /// <summary>Answers the resources the map editor writes and the hover reads; false when the path names none.</summary>
        private static bool ServeMapEditing(HttpListenerContext context, SerenityStore store, string path)
        {
            var method = context.Request.HttpMethod;
            var parts = path.Trim('/').Split('/');
            var user = CallerOf(context.Request, store);
            var response = context.Response;
            if (parts[0] == "user")
            {
                return ServeUser(context, store, user, parts);
            }

            if (parts.Length == 2 && parts[0] == "data_objects")
            {
                var dataObject = store.DataObjects().FirstOrDefault(o => o.Id == parts[1] && (o.Owner == null || o.Owner == user?.Name));
                if (dataObject == null || (method != "PATCH" && method != "DELETE"))
                {
                    return false;
                }

                if (method == "PATCH")
                {
                    dataObject.Data = (string)ReadJson(context)["data"];
                    dataObject.SaveAsync();
                }
                else
                {
                    dataObject.DeleteAsync();
                }

                response.StatusCode = (int)HttpStatusCode.NoContent;
                return true;
            }

            if (parts.Length == 3 && parts[0] == "system" && parts[1] == "members" && method == "GET")
            {
                var member = store.DataSources().Select(d => d.Member).FirstOrDefault(m => m?.ID == parts[2]);
                if (member != null)
                {
                    Write(response, new JObject { ["id"] = member.ID, ["name"] = member.Name });
                }

                return member != null;
            }

            if (parts.Length == 2 && parts[0] == "tags" && parts[1] != "system" && method == "GET")
            {
                // The system's tags are listed at /tags/system; each tag stands at /tags/{id}.
                var tag = store.Tags().FirstOrDefault(t => t.ID == parts[1]);
                if (tag != null)
                {
                    Write(response, new JObject { ["id"] = tag.ID, ["name"] = tag.Name });
                }

                return tag != null;
            }

            if (parts[0] == "data_sources" && parts.Length >= 2 && method == "GET")
            {
                return ServeDataSource(context, store.FindDataSource(parts[1]), parts);
            }

            if (parts[0] != "drawings")
            {
                return false;
            }

            if (parts.Length == 1)
            {
                if (method != "POST")
                {
                    return false;
                }

                var added = (StoreDrawing)store.AddDrawing((string)ReadJson(context)["name"], "serenity", DrawingImageType.Drawing);
                Created(response, $"/drawings/{added.ID}");
                PublishChange(store, user, "added", added);
                return true;
            }

            var drawing = store.Drawings().FirstOrDefault(d => d.ID == parts[1]);
            if (drawing == null || (parts.Length == 3 && parts[2] == "image" && method == "GET"))
            {
                return false;
            }

            var owner = user == null ? null : $"{user.Name}@{user.Domain ?? "local"}";
            if (method != "GET" && !(parts.Length == 3 && parts[2] == "lock") && drawing.LockOwner != null
                && !string.Equals(drawing.LockOwner, owner, StringComparison.OrdinalIgnoreCase))
            {
                // Another user edits this drawing: its lock keeps every change out but theirs.
                response.StatusCode = (int)HttpStatusCode.Conflict;
                return true;
            }

            string change = null;
            switch (parts.Length == 2 ? method : $"{parts[2]} {method}")
            {
                case "GET":
                    Write(response, DrawingJson(drawing));
                    return true;
                case "PATCH":
                    var name = (string)ReadJson(context)["name"];
                    store.Change(() => drawing.Name = name ?? drawing.Name);
                    change = "modified";
                    break;
                case "DELETE":
                    store.RemoveDrawing(drawing);
                    change = "removed";
                    break;
                case "image PUT":
                    drawing.SetImage(ReadUpload(context, out var contentType), ImageTypeOf(contentType));
                    change = "image_modified";
                    break;
                case "heob PUT":
                    var heob = ReadUpload(context, out _);
                    store.Change(() => drawing.Heob = heob);
                    break;
                case "heob GET":
                    if (drawing.Heob == null)
                    {
                        return false;
                    }

                    response.ContentType = "application/octet-stream";
                    response.OutputStream.Write(drawing.Heob, 0, drawing.Heob.Length);
                    return true;
                case "lock GET":
                    Write(response, new JObject
                    {
                        ["id"] = drawing.ID,
                        ["owner"] = drawing.LockOwner ?? string.Empty,
                        ["locked"] = drawing.LockOwner != null,
                        ["_links"] = new JObject
                        {
                            ["self"] = $"/drawings/{drawing.ID}/lock",
                            ["delete"] = drawing.LockOwner != null && string.Equals(drawing.LockOwner, owner, StringComparison.OrdinalIgnoreCase) ? $"/drawings/{drawing.ID}/lock" : null,
                        },
                    });
                    return true;
                case "lock POST":
                case "lock DELETE":
                    if (!store.Change(() =>
                        {
                            var free = drawing.LockOwner == null || string.Equals(drawing.LockOwner, owner, StringComparison.OrdinalIgnoreCase);
                            drawing.LockOwner = free ? (method == "POST" ? owner : null) : drawing.LockOwner;
                            return free;
                        }))
                    {
                        response.StatusCode = (int)HttpStatusCode.Conflict;
                        return true;
                    }

                    break;
                case "markers POST":
                    var body = ReadJson(context);
                    var reference = body["resource_ref"] as JObject;
                    var marker = drawing.AddMarker(new SerNewMarker(
                        (float)body["x"], (float)body["y"], (float)body["direction"], (string)body["name"], null)
                    {
                        ResourceRef = reference == null ? null : new SerResourceRef { Id = (string)reference["id"], Type = (string)reference["type"] },
                    }).Result;
                    Created(response, $"/drawings/{drawing.ID}/markers/{marker.Id}");
                    PublishChange(store, user, "marker_added", drawing);
                    return true;
                default:
                    return parts.Length == 4 && parts[2] == "markers" && ServeMarker(context, store, user, drawing, parts[3]);
            }

            response.StatusCode = (int)HttpStatusCode.NoContent;
            if (change != null)
            {
                PublishChange(store, user, change, drawing);
            }

            return true;
        }

        /// <summary>Tells subscribers that a drawing changed, by whom ("domain\name") and which (resource_id).</summary>
        private static void PublishChange(SerenityStore store, StoreUser user, string change, StoreDrawing drawing) =>
            store.Publish("admin/drawing_" + change, drawing.ID, null, user == null ? null : $"{user.Domain ?? "local"}\\{user.Name}",
                new Dictionary<string, object> { ["resource_id"] = drawing.ID });

        private static bool ServeMarker(HttpListenerContext context, SerenityStore store, StoreUser user, StoreDrawing drawing, string id)
        {
            var marker = drawing.GetMarkers().Result.FirstOrDefault(m => m.Id == id);
            switch (marker == null ? null : context.Request.HttpMethod)
            {
                case "GET":
                    Write(context.Response, MarkerJson(drawing, marker));
                    return true;
                case "PATCH":
                    var body = ReadJson(context);
                    store.Change(() =>
                    {
                        marker.X = (double?)body["x"] ?? marker.X;
                        marker.Y = (double?)body["y"] ?? marker.Y;
                        return marker.Direction = (int?)(double?)body["direction"] ?? marker.Direction;
                    });
                    break;
                case "DELETE":
                    marker.DeleteAsync();
                    break;
                default:
                    return false;
            }

            context.Response.StatusCode = (int)HttpStatusCode.NoContent;
            PublishChange(store, user, context.Request.HttpMethod == "PATCH" ? "marker_modified" : "marker_removed", drawing);
            return true;
        }

        private static bool ServeUser(HttpListenerContext context, SerenityStore store, StoreUser user, string[] parts)
        {
            var method = context.Request.HttpMethod;
            if (user == null || parts.Length > 2 || (parts.Length == 2 && parts[1] != "data_objects"))
            {
                return false;
            }

            if (parts.Length == 1 && method == "GET")
            {
                Write(context.Response, new JObject
                {
                    ["id"] = user.Id,
                    ["name"] = user.Name,
                    ["domain"] = user.Domain ?? "local",
                    ["_links"] = new JObject { ["self"] = "/user", ["data_objects"] = "/user/data_objects" },
                });
                return true;
            }

            // The client type a listing asks for is the one its add link creates.
            var clientType = context.Request.QueryString["client_type"];
            var addLink = "/user/data_objects" + (clientType == null ? string.Empty : "?client_type=" + Uri.EscapeDataString(clientType));
            if (parts.Length == 2 && method == "GET")
            {
                var items = store.DataObjects().Where(o => (clientType == null || o.ClientType == clientType) && (o.Owner == null || o.Owner == user.Name));
                Write(context.Response, new JObject
                {
                    ["data_objects"] = new JArray(items.Select(o => new JObject
                    {
                        ["id"] = o.Id,
                        ["client_type"] = o.ClientType,
                        ["data"] = o.Data,
                        ["_links"] = new JObject { ["self"] = $"/data_objects/{o.Id}", ["edit"] = $"/data_objects/{o.Id}", ["delete"] = $"/data_objects/{o.Id}" },
                    })),
                    ["_links"] = new JObject { ["self"] = addLink, ["add_private_data"] = addLink },
                });
                return true;
            }

            if (parts.Length == 2 && method == "POST")
            {
                var dataObject = new SerDataObject
                {
                    Id = Guid.NewGuid().ToString(),
                    ClientType = clientType,
                    Data = (string)ReadJson(context)["data"],
                    Owner = user.Name,
                    Store = store,
                };
                dataObject.SaveAsync();
                Created(context.Response, $"/data_objects/{dataObject.Id}");
                return true;
            }

            return false;
        }

        private static bool ServeDataSource(HttpListenerContext context, ISerDataSource dataSource, string[] parts)
        {
            JObject json;
            switch (dataSource == null || parts.Length > 3 ? null : parts.Length == 2 ? string.Empty : parts[2])
            {
                case "":
                    json = DataSourceJson(dataSource);
                    break;
                case "data_storages":
                    json = new JObject
                    {
                        ["data_storages"] = new JArray((dataSource.EmbeddedDataStorages ?? new ISerDataStorage[0])
                            .Select(s => new JObject { ["id"] = s.ID, ["name"] = s.Name })),
                    };
                    break;
                case "multiview":
                    json = new JObject
                    {
                        ["user_info"] = new JArray(((dataSource as StoreDataSource)?.Viewers ?? new string[0]).Select(n => new JObject { ["name"] = n })),
                    };
                    break;
                case "ptz_controller" when dataSource.EmbeddedPtzController != null:
                    json = new JObject { ["id"] = dataSource.ID, ["locked"] = dataSource.EmbeddedPtzController.GetPtzLock().Result?.Lock ?? false };
                    break;
                case "snapshot" when dataSource.CanSnapShot():
                    var image = ((StoreDataSource)dataSource).SnapshotImage;
                    context.Response.ContentType = "image/jpeg";
                    context.Response.OutputStream.Write(image, 0, image.Length);
                    return true;
                default:
                    return false;
            }

            Write(context.Response, json);
            return true;
        }

        /// <summary>The session's user (auth_token cookie) or the user the X-Serenity headers name; null for neither.</summary>
        private static StoreUser CallerOf(HttpListenerRequest request, SerenityStore store)
        {
            var token = request.Cookies["auth_token"]?.Value;
            if (token != null)
            {
                return SerClientFactory.TryGetSession(token, store, out var client) ? client.CachedSystem?.GetUserAsync().Result as StoreUser : null;
            }

            var name = Decode(request.Headers["X-Serenity-User"]);
            var password = Decode(request.Headers["X-Serenity-Password"]);
            return name == null || password == null ? null : store.CheckCredentials(name, password);
        }

        private static DrawingImageType ImageTypeOf(string contentType)
        {
            switch (contentType)
            {
                case "image/png":
                    return DrawingImageType.Png;
                case "image/jpeg":
                    return DrawingImageType.Jpeg;
                default:
                    return DrawingImageType.DWG;
            }
        }

        /// <summary>The content type of the image at /drawings/{id}/image, by the type it was uploaded as.</summary>
        private static string ImageContentTypeOf(SerenityStore store, string path)
        {
            switch (store.Drawings().FirstOrDefault(d => d.ID == path.Trim('/').Split('/')[1])?.ImageType)
            {
                case DrawingImageType.Png:
                case DrawingImageType.PNG:
                    return "image/png";
                case DrawingImageType.Jpeg:
                case DrawingImageType.JPEG:
                case DrawingImageType.Jpg:
                case DrawingImageType.JPG:
                    return "image/jpeg";
                case DrawingImageType.DWG:
                case DrawingImageType.Dwg:
                    return "image/x-dwg";
                default:
                    return "application/octet-stream";
            }
        }

        private static void Created(HttpListenerResponse response, string location)
        {
            response.StatusCode = (int)HttpStatusCode.Created;
            response.Headers["Location"] = location;
        }

        private static JObject ReadJson(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// The file a PUT carries: the body itself, or the one part of a multipart/form-data body (as a WebClient
        /// uploads a file), with the content type given for it.
        /// </summary>
        private static byte[] ReadUpload(HttpListenerContext context, out string contentType)
        {
            byte[] body;
            using (var bytes = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(bytes);
                body = bytes.ToArray();
            }

            contentType = context.Request.ContentType;
            var boundary = contentType?.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) == true
                ? contentType.Substring(contentType.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"')
                : null;
            if (boundary == null)
            {
                return body;
            }

            var text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
            var start = text.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4;
            var type = text.Substring(0, start).Split(new[] { "\r\n" }, StringSplitOptions.None)
                .FirstOrDefault(h => h.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase));
            contentType = type?.Substring(13).Trim();
            var end = text.IndexOf("\r\n--" + boundary, start, StringComparison.Ordinal);
            return body.Skip(start).Take(end - start).ToArray();
        }
    }
}
