/*
 * Wraps the REST calls this control makes to the Serenity server: each method prefixes BaseUri to
 * a link taken from a cached resource (a drawing, SystemCache, DrawingsCache or a marker) and
 * calls serClient to GET, POST, PUT, PATCH or DELETE it. Read calls treat a response as usable
 * only when its httpStatusCode is "200". Write calls show a server error message on a non-success
 * status and dispose the response in a finally block. Marker edits share the markers list:
 * FindMarkerAsync matches a camera's marker there and reloads every page once on a miss, and
 * SetNewMarkerAsync posts, reloads, then patches. ClearResourceLockAsync refreshes
 * CurrentActiveDrawing, reads the lock's delete link, then deletes that link.
 */
using Mapping.Serenity;
using Mapping.Util;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Mapping
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, INotifyPropertyChanged
    {
        #region Serenity API Calls

        /// <summary>
        /// Fetches one page of a drawing's markers and returns (total_items, that page's markers),
        /// with the total widened to double. It returns (0, empty list) when there is no drawing,
        /// no markers link, a null response or a status other than "200".
        /// </summary>
        private async Task<Tuple<double, List<MarkerAPI>>> GetDrawingMarkersSerenityAsync(int startIndex, int count, DrawingAPI drawing)
        {
            var totalMarkerCount = 0;
            var markersData = new List<MarkerAPI>();

            // No request is made in this case, so callers paging on the returned total stop after
            // one call.
            if (drawing == null || string.IsNullOrEmpty(drawing._links.markers))
            {
                return new Tuple<double, List<MarkerAPI>>(totalMarkerCount, markersData);
            }

            // With startIndex 0 and count 50 the query ends in "?&start=0&count=50"; the empty
            // first parameter comes from the "?&" literal.
            var uri = $"{BaseUri}{drawing._links.markers}?&start={startIndex}&count={count}";

            var getMarkerRes = await serClient.GetSerenityResource<MarkerCollectionAPI>(uri, APIVersion.contentSerenityResponseType);
            // A null response and a non-200 status are handled the same way: the total stays 0 and
            // the list stays empty.
            var markersGroup = (getMarkerRes is not null && getMarkerRes.httpStatusCode.Equals("200")) ? getMarkerRes : null;
            if (markersGroup is not null)
            {
                if (markersGroup.markers is not null)
                {
                    // The check-then-assign on allDrawingMarkers runs under
                    // _allDrawingMarkersLockObject, so it is not interleaved with other code that
                    // takes the same lock.
                    lock(_allDrawingMarkersLockObject)
                    {
                        // The drawing's entry is reset to an empty list before merging, so
                        // whatever was stored for this drawing, for example from an earlier page,
                        // is replaced by this page's markers.
                        if (allDrawingMarkers.ContainsKey(drawing.id))
                            allDrawingMarkers[drawing.id] = [];
                        else
                            allDrawingMarkers.Add(drawing.id, []);

                        // An empty page leaves the entry as the empty list set above and
                        // markersData empty, though the total below is still read.
                        if (markersGroup.markers.Count > 0)
                        {
                            var differenceMarkers = new List<MarkerAPI>();
                            var intersectedMarkers = new List<MarkerAPI>();

                            // The entry was just emptied, so Except returns the page's markers
                            // with duplicates removed by default equality, and the Union adds
                            // nothing to them.
                            differenceMarkers = markersGroup.markers.Except(allDrawingMarkers[drawing.id]).ToList();
                            intersectedMarkers = allDrawingMarkers[drawing.id].Select(a => a).Union(differenceMarkers.Select(b => b)).ToList();

                            // To remove duplicate data we need to iterate again
                            intersectedMarkers = intersectedMarkers.Distinct(new Util.DistinctItemComparer()).ToList();

                            allDrawingMarkers[drawing.id] = intersectedMarkers;
                            // The caller receives the page exactly as the server sent it,
                            // duplicates included, while the cache keeps the deduplicated list.
                            markersData = markersGroup.markers;
                        }
                    }
                }

                // The total is taken even when the markers list itself is null.
                if (markersGroup.collection_header is not null)
                {
                    totalMarkerCount = markersGroup.collection_header.total_items;
                }
            }

            return new Tuple<double, List<MarkerAPI>>(totalMarkerCount, markersData);
        }

        /// <summary>
        /// Returns the delete link of the lock resource at lockLink. It returns an empty string
        /// when no drawing is active, lockLink is null, or the response is null, has no _links or
        /// is not "200". ClearResourceLockAsync depends on that empty-string signal.
        /// </summary>
        private async Task<string> GetResourceLockDeleteLinkAsync(string lockLink)
        {
            if (CurrentActiveDrawing == null)
            {
                return string.Empty;
            }

            Logger.Log("Get Resource Lock.");
            var uri = string.Empty;
            if (lockLink is not null)
            {
                uri = $"{BaseUri}{lockLink}";
            }
            else
            {
                return string.Empty;
            }


            // The request sends the contentSerenityResponseType accept value, while
            // GetResourceLockOwnerAsync reads the same kind of resource with the client's default.
            var deleteLink = await serClient.GetSerenityResource<ResourceLockAPI>(uri, APIVersion.contentSerenityResponseType);
            deleteLink = (deleteLink is not null && deleteLink._links is not null && deleteLink.httpStatusCode.Equals("200")) ? deleteLink : null;
            if (deleteLink is null)
            {
                return string.Empty;
            }
            else
            {
                return deleteLink._links.delete;
            }
        }

        /// <summary>
        /// Returns the system tag collection with resource refs embedded; leaving both paging
        /// arguments null requests it without start or count.
        /// </summary>
        private async Task<P_Camera_Tag> GetTagsAsync(int? startIndex = null, int? count = null)
        {
            var uri = string.Empty;
            if (!startIndex.HasValue && !count.HasValue)
            {
                // Doubled braces in the interpolated string produce literal braces, so the query
                // carries embed={"/dranetia/rel/resourcerefs":{}}. With neither paging value set,
                // start and count are left off the query.
                uri = $"{BaseUri}{SystemCache._links.tags}?embed={{\"/dranetia/rel/resourcerefs\":{{}}}}";
            }
            else
            {
                // Reached when either value is set; a null one interpolates as an empty string, so
                // startIndex 5 with count null gives "&start=5&count=".
                uri = $"{BaseUri}{SystemCache._links.tags}?embed={{\"/dranetia/rel/resourcerefs\":{{}}}}&start={startIndex}&count={count}";
            }

            return await serClient.GetSerenityResource<P_Camera_Tag>(uri);
        }

        private async Task<P_TagDetails> GetTagDetailsAsync(string tagId)
        {
            // The detail link is the tags link cut at its last "/system" plus the tag id, so
            // "/x/system/tags" with id "7" becomes "/x/7". A tags link without "/system" makes
            // LastIndexOf return -1, and Substring then throws ArgumentOutOfRangeException.
            var uri = $"{BaseUri}{SystemCache._links.tags.Substring(0, SystemCache._links.tags.LastIndexOf("/system"))}/{tagId}";
            return await serClient.GetSerenityResource<P_TagDetails>(uri);
        }

        /// <summary>
        /// Deletes the drawing through its delete link. Nothing is returned: a failure status only
        /// shows a message and a null response passes silently.
        /// </summary>
        private async Task DeleteDrawingAsync(DrawingAPI drawing)
        {
            Logger.Log("Delete Drawing.");
            var uri = $"{BaseUri}{drawing._links.delete}";
            HttpWebResponse httpResponse = await serClient.DeleteSerenityResource(uri);
            try
            {
                if (httpResponse is not null)
                {
                    if (!httpResponse.IsSuccessStatusCode())
                    {
                        ShowCustomMessage($"Server Error : {httpResponse.StatusCode}", "OK", false, "Error", 480);
                    }
                }
            }
            finally
            {
                // HttpWebResponse implements IDisposable, so any non-null response is disposed
                // here, even when showing the message throws.
                if (httpResponse is IDisposable)
                    ((IDisposable)httpResponse).Dispose();
            }
        }

        /// <summary>
        /// Returns true only when the camera's marker is found and the DELETE succeeds. It returns
        /// false for a marker that is not found, a null response or a failure status.
        /// </summary>
        private async Task<bool> DeleteMarkerAsync(CameraData camera)
        {
            Logger.Log("Delete Marker.");
            // This can reload every marker page before the marker is judged missing.
            var marker = await FindMarkerAsync(camera);

            if (marker is null)
            {
                return false;
            }

            var uri = $"{BaseUri}{marker._links.delete}";
            HttpWebResponse httpResponse = await serClient.DeleteSerenityResource(uri);
            try
            {
                if (httpResponse is not null)
                {
                    if (!httpResponse.IsSuccessStatusCode())
                    {
                        ShowCustomMessage($"Server Error : {httpResponse.StatusCode}", "OK", false, "Error", 480);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                if (httpResponse is IDisposable)
                    ((IDisposable)httpResponse).Dispose();
            }

            // The deleted marker leaves the cache, so a later new marker of the same camera is not
            // matched to it.
            markers.Remove(marker);
            return true;
        }

        /// <summary>
        /// The camera's marker, matched by its resource_ref id; when the cached list has none,
        /// all pages are reloaded once and the list is searched again. Null when still not found.
        /// </summary>
        private async Task<MarkerAPI> FindMarkerAsync(CameraData camera)
        {
            // Markers with no resource_ref are skipped, and the first match wins when several
            // markers refer to the same camera.
            var marker = markers.Where(item => item.resource_ref is not null && item.resource_ref.id == camera.Id).FirstOrDefault();
            if (marker is null)
            {
                // Only one reload is tried; a second miss returns null.
                await GetMarkersByPaging();
                marker = markers.Where(item => item.resource_ref is not null && item.resource_ref.id == camera.Id).FirstOrDefault();
            }

            return marker;
        }

        /// <summary>
        /// Requests marker pages of MARKER_PAGING_COUNT until the start index passes the total
        /// returned in Item1. With a page size of 50 and a total of 120, starts 0, 50 and 100 are
        /// requested, and 150 ends the loop. With a total of 100, start 100 is still requested
        /// because the test is &lt;=. A total of 0 gives a single request.
        /// </summary>
        private async Task GetMarkersByPaging()
        {
            var markerStartPagingIndex = 0;
            var maxPagingCount = 0.0;
            do
            {
                // The total is re-read from every page, so a total that changes between calls
                // changes where the loop stops.
                var getMarkerResponse = await GetMarkersSerenityAsync(markerStartPagingIndex, MARKER_PAGING_COUNT, "");
                maxPagingCount = getMarkerResponse.Item1;
                markerStartPagingIndex += MARKER_PAGING_COUNT;
            } while (markerStartPagingIndex <= maxPagingCount);
        }

        /// <summary>
        /// POSTs to the lock link with no body to take the drawing's lock. A failure is only shown
        /// as a message and nothing is returned.
        /// </summary>
        private async Task SetResourceLockAsync(string lockLink)
        {
            Logger.Log("Set Resource Lock.");
            var uri = $"{BaseUri}{lockLink}";
            HttpWebResponse httpResponse = await serClient.PostSerenityResource(uri);
            try
            {
                if (httpResponse is not null)
                {
                    if (!httpResponse.IsSuccessStatusCode())
                    {
                        ShowCustomMessage($"Server Error : {httpResponse.StatusCode}", "OK", false, "Error", 480);
                    }
                }
            }
            finally
            {
                if (httpResponse is IDisposable)
                    ((IDisposable)httpResponse).Dispose();
            }
        }

        /// <summary>
        /// Refreshes CurrentActiveDrawing before releasing its lock. A non-200 drawing is cleared
        /// to null and the method returns, while a drawing with an empty lock link is kept and the
        /// method also returns. A null drawing matches neither branch, so nothing happens.
        /// </summary>
        public async Task ClearResourceLockAsync()
        {
            var runtimeResourceLockDeleteUri = string.Empty;
            CurrentActiveDrawing = await GetDrawingAsync();
            if ((CurrentActiveDrawing is not null && !CurrentActiveDrawing.httpStatusCode.Equals("200"))
                || (CurrentActiveDrawing is not null && string.IsNullOrEmpty(CurrentActiveDrawing._links.@lock)))
            {
                // The combined condition has two causes; this re-check separates them so that only
                // the non-200 case drops the drawing.
                if (!CurrentActiveDrawing.httpStatusCode.Equals("200"))
                {
                    CurrentActiveDrawing = null;
                }
                return;
            }
            else if (CurrentActiveDrawing is not null)
            {
                // Releasing takes two requests: one reads the lock resource to get its delete
                // link, and a second deletes that link.
                runtimeResourceLockDeleteUri = await GetResourceLockDeleteLinkAsync(CurrentActiveDrawing._links.@lock);
                // An empty link means the lock could not be read, so no DELETE is sent.
                if (string.IsNullOrWhiteSpace(runtimeResourceLockDeleteUri))
                {
                    return;
                }
                Logger.Log("Clear Resource Lock.");
                var uri = $"{BaseUri}{runtimeResourceLockDeleteUri}";
                HttpWebResponse httpResponse = await serClient.DeleteSerenityResource(uri);
                try
                {
                    if (httpResponse is not null)
                    {
                        if (!httpResponse.IsSuccessStatusCode())
                        {
                            ShowCustomMessage($"Server Error : {httpResponse.StatusCode}", "OK", false, "Error", 480);
                        }
                    }
                }
                finally
                {
                    if (httpResponse is IDisposable)
                        ((IDisposable)httpResponse).Dispose();
                }
            }
        }

        /// <summary>
        /// The serClient task is returned without awaiting, so its result or fault passes straight
        /// to the caller.
        /// </summary>
        private Task<DataSourceAPI> GetCameraAsync(string link)
        {
            var uri = $"{BaseUri}{link}";
            Logger.Log("Get Camera");
            return serClient.GetSerenityResource<DataSourceAPI>(uri);
        }

        /// <summary>
        /// Creates a marker for the camera. An empty addMarkerLink returns true with no request
        /// made. After a successful POST, all pages are reloaded and the new marker's direction and
        /// position are patched. The patch result is not checked, so true is returned even when it
        /// fails.
        /// </summary>
        private async Task<bool> SetNewMarkerAsync(CameraData camera)
        {
            if (string.IsNullOrWhiteSpace(addMarkerLink))
            {
                return true;
            }

            Logger.Log("Set new marker.");
            var uri = $"{BaseUri}{addMarkerLink}";

            // resource_ref carries the camera id as a string with type "DataSource", which is the
            // field FindMarkerAsync later matches on.
            var newMarker = new NewMarkerApi()
            {
                direction = camera.Angle,
                name = camera.CameraName,
                x = camera.CenterX,
                y = camera.CenterY,
                resource_ref = new ResourceRef() { id = camera.Id.ToString(), type = "DataSource" }
            };

            HttpWebResponse httpResponse = await serClient.PostSerenityResource(uri, newMarker);
            try
            {
                if (httpResponse is not null)
                {
                    if (!httpResponse.IsSuccessStatusCode())
                    {
                        ShowCustomMessage($"Server Error : {httpResponse.StatusCode}", "OK", false, "Error", 480);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                if (httpResponse is IDisposable)
                    ((IDisposable)httpResponse).Dispose();
            }

            // The reload puts the new marker, with its edit link, into markers before
            // UpdateMarkerAsync looks it up.
            await GetMarkersByPaging();
            await UpdateMarkerAsync(camera);
            return true;
        }

        /// <summary>
        /// Sends a PATCH with only direction, x and y to the marker's edit link, so the name is
        /// left unchanged. Returns false for a marker that is not found, a null response or a
        /// failure status.
        /// </summary>
        private async Task<bool> UpdateMarkerAsync(CameraData camera)
        {
            // Matched by the camera's resource_ref id, as DeleteMarkerAsync does.
            var marker = await FindMarkerAsync(camera);

            if (marker is null)
            {
                Logger.Log($"Updating Marker Error: Marker not found for camera {camera.CameraName}");
                return false;
            }

            Logger.Log("Updating Marker");
            var uri = $"{BaseUri}{marker._links.edit}";

            var uLUPMarker = new UpdateMarker()
            {
                direction = camera.Angle,
                x = camera.CenterX,
                y = camera.CenterY
            };

            HttpWebResponse httpResponse = await serClient.PatchSerenityResource(uri, uLUPMarker);
            try
            {
                if (httpResponse is not null)
                {
                    if (!httpResponse.IsSuccessStatusCode())
                    {
                        ShowCustomMessage($"Server Error : {httpResponse.StatusCode}", "OK", false, "Error", 480);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                if (httpResponse is IDisposable)
                    ((IDisposable)httpResponse).Dispose();
            }

            return true;
        }

        /// <summary>
        /// filter is appended as is after type=video, so a filter of "&amp;x=1" gives
        /// "...&amp;type=video&amp;x=1", while a filter without a leading "&amp;" runs into the
        /// type value.
        /// </summary>
        private async Task<DataSourceCollectionAPI> GetFilteredCameraAsync(string filter)
        {
            var uri = $"{BaseUri}{SystemCache._links.data_sources}?embed={{\"/dranetia/rel/device\":{{}}}}&type=video{filter}";

            Logger.Log($"Getting Tagged Camera.\nURI: {uri}");

            return await serClient.GetSerenityResource<DataSourceCollectionAPI>(uri);
        }

        /// <summary>
        /// A non-empty uri is used as a link relative to BaseUri, and startIndex and count are then
        /// ignored. Otherwise the video data sources are requested with device embedding and the
        /// given paging.
        /// </summary>
        private async Task<DataSourceCollectionAPI> GetCamerasAsync(int startIndex, int count, string uri = "")
        {
            if (!string.IsNullOrWhiteSpace(uri))
            {
                uri = $"{BaseUri}{uri}";
            }
            else
            {
                uri = $"{BaseUri}{SystemCache._links.data_sources}?embed={{\"/dranetia/rel/device\":{{}}}}&type=video&start={startIndex}&count={count}";
            }

            Logger.Log($"Getting Cameras.\nURI: {uri}");
            return await serClient.GetSerenityResource<DataSourceCollectionAPI>(uri);
        }

        /// <summary>
        /// Returns null, with no request, when there is no drawing or its image link is null or
        /// empty. Before requesting, it sets HasManageMapsPrivilage from whether the drawing has an
        /// edit link.
        /// </summary>
        private async Task<Tuple<byte[], string, string>> GetDrawingImage()
        {
            if (CurrentActiveDrawing == null)
            {
                return null;
            }
            if (CurrentActiveDrawing._links.image == null || CurrentActiveDrawing._links.image == string.Empty)
            {
                return null;
            }
            if (CurrentActiveDrawing._links.edit != null)
            {
                MapViewModel.Instance.HasManageMapsPrivilage = true;
            }
            else
            {
                MapViewModel.Instance.HasManageMapsPrivilage = false;
            }
            Logger.Log("Getting Drawing Image");
            var uri = $"{BaseUri}{CurrentActiveDrawing._links.image}";
            return await serClient.GetSerenityResource<Tuple<byte[], string, string>>(uri, "*/*");
        }

        /// <summary>
        /// width is appended as given to the width query parameter, and the accept value carries
        /// APIVersion.sysVersion.
        /// </summary>
        private Task<Tuple<byte[], string>> GetSnapshotAsync(string uri, string width)
        {
            uri = $"{BaseUri}{uri}?width={width}";
            return serClient.GetSerenityResource<Tuple<byte[], string>>(uri, $"image/*;version={APIVersion.sysVersion}");
        }

        private async Task UpdateDrawingNameAsync(DrawingAPI drawing, string drawingName)
        {
            if (drawing is not null)
            {
                var uri = $"{BaseUri}{drawing._links.self}";
                // JavaScriptSerializer quotes and escapes the name, so a"b is sent as
                // {"name":"a\"b"}, and a null name is sent as an empty string.
                var jsonData = "{\"name\":" + new JavaScriptSerializer().Serialize(drawingName ?? string.Empty) + "}";

                HttpWebResponse httpResponse = await serClient.PatchSerenityResourceFromJson(uri, jsonData);
                try
                {
                    if (httpResponse is not null)
                    {
                        if (!httpResponse.IsSuccessStatusCode())
                        {
                            ShowCustomMessage($"Server Error : {httpResponse.StatusCode}", "OK", false, "Error", 480);
                        }
                    }
                }
                finally
                {
                    if (httpResponse is IDisposable)
                        ((IDisposable)httpResponse).Dispose();
                }
            }
            else
            {
                Logger.Log("CurrentActiveDrawing is null");
            }
        }

        /// <summary>
        /// POSTs a NewDrawingApi built from the name to DrawingsCache's add_drawing link. A null
        /// DrawingsCache is only logged, and failures are only shown as a message.
        /// </summary>
        private async Task AddDrawingAsync(string drawingName)
        {
            if (DrawingsCache is not null)
            {
                var uri = $"{BaseUri}{DrawingsCache._links.add_drawing}";

                var newDrawing = new NewDrawingApi(drawingName);
                Logger.Log("Add Drawing.");

                HttpWebResponse httpResponse = await serClient.PostSerenityResource(uri, newDrawing);
                try
                {
                    if (httpResponse is not null)
                    {
                        if (!httpResponse.IsSuccessStatusCode())
                        {
                            ShowCustomMessage($"Server Error : {httpResponse.StatusCode}", "OK", false, "Error", 480);
                        }
                    }
                }
                finally
                {
                    if (httpResponse is IDisposable)
                        ((IDisposable)httpResponse).Dispose();
                }
            }
            else
            {
                Logger.Log("DrawingCache is null");
            }
        }

        /// <summary>
        /// Sends the file to the drawing's setimage link with a content type chosen from the
        /// extension. A missing file returns before the drawing is checked, and a null drawing is
        /// only logged.
        /// </summary>
        private async Task AddDrawingImageAsync(DrawingAPI drawing, string fileName)
        {
            Logger.Log("Adding Drawing Image");
            if (!File.Exists(fileName))
            {
                Logger.Log("Filename does not exist");
                return;
            }

            if (drawing is not null)
            {
                var uri = $"{BaseUri}{drawing._links.setimage}";
                var contentType = string.Empty;

                // The type is picked from the file extension, ignoring case. Any other extension
                // is sent as image/x-dwg.
                var extension = Path.GetExtension(fileName);
                // For example "Plan.PNG" gives image/png, "plan.JPEG" gives image/jpeg and
                // "plan.bmp" gives image/x-dwg.
                if (string.Equals(extension, ".png", StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Log("image/png");
                    contentType = "image/png";
                }
                else if (string.Equals(extension, ".jpg", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(extension, ".jpeg", StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Log("image/jpeg");
                    contentType = "image/jpeg";
                }
                else
                {
                    Logger.Log("image/x-dwg");
                    contentType = "image/x-dwg";
                }

                Logger.Log($"PUT URI: {uri}");
                await serClient.PutSerenityResource(uri, contentType, fileName);
            }
            else
            {
                Logger.Log("CurrentDrawing object is null");
            }
        }

        /// <summary>
        /// Sends the file to the drawing's setheob link as application/octet-stream. Unlike
        /// AddDrawingImageAsync, it makes no file-existence or null-drawing check.
        /// </summary>
        private async Task AddHeobData(DrawingAPI drawing, string fileName)
        {
            Logger.Log("Adding Heob data");
            string uri = null;
            string contentType = "";
            contentType = "application/octet-stream";
            uri = $"{BaseUri}{drawing._links.setheob}";
            Logger.Log($"PUT URI: {uri}");
            await serClient.PutSerenityResource(uri, contentType, fileName);
        }

        /// <summary>
        /// Follows the same steps as GetDrawingImage but uses the heob link, including setting
        /// HasManageMapsPrivilage from the edit link before the request.
        /// </summary>
        private async Task<Tuple<byte[], string, string>> GetHeobData()
        {
            if (CurrentActiveDrawing == null)
            {
                return null;
            }
            if (CurrentActiveDrawing._links.heob == null || CurrentActiveDrawing._links.heob == string.Empty)
            {
                return null;
            }
            if (CurrentActiveDrawing._links.edit != null)
            {
                MapViewModel.Instance.HasManageMapsPrivilage = true;
            }
            else
            {
                MapViewModel.Instance.HasManageMapsPrivilage = false;
            }
            Logger.Log("Getting Heob data");
            var uri = $"{BaseUri}{CurrentActiveDrawing._links.heob}";
            return await serClient.GetSerenityResource<Tuple<byte[], string, string>>(uri, "*/*");
        }

        /// <summary>
        /// Returns the owner of the lock at linkForLockInfo, or an empty string when no drawing is
        /// active, the link is null, or the response is null or not "200". It does not require
        /// _links on the response.
        /// </summary>
        private async Task<string> GetResourceLockOwnerAsync(string linkForLockInfo)
        {
            if (CurrentActiveDrawing == null)
            {
                return string.Empty;
            }

            var uri = string.Empty;
            if (linkForLockInfo is not null)
            {
                uri = $"{BaseUri}{linkForLockInfo}";
            }
            else
            {
                return string.Empty;
            }

            var deleteLink = await serClient.GetSerenityResource<ResourceLockAPI>(uri);
            deleteLink = (deleteLink is not null && deleteLink.httpStatusCode.Equals("200")) ? deleteLink : null;
            if (deleteLink is null)
            {
                return string.Empty;
            }
            else
            {
                return deleteLink.owner;
            }
        }

        /// <summary>
        /// Returns a three-way result: null when a response arrives with a status other than "200",
        /// its locked value on "200", and false when the response itself is null.
        /// </summary>
        private async Task<bool?> GetPTZLockStatusAsync(string ptzLockURI)
        {
            var uri = $"{BaseUri}{ptzLockURI}";
            var ptzLock = await serClient.GetSerenityResource<PTZControllerAPI>(uri);
            if (ptzLock is not null && !ptzLock.httpStatusCode.Equals("200"))
            {
                ptzLock = null;
                return null;
            }
            // Only a null response reaches the false branch, since a non-200 response has already
            // returned null.
            return (ptzLock is not null && ptzLock.httpStatusCode.Equals("200"))
                ? ptzLock.locked
                : false;
        }

        #endregion
    }
}
