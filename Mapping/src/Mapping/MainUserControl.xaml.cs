/*
 * Code-behind for a WPF map control that keeps view and cache state in fields and wraps the REST
 * calls the map needs: system and version info, the drawing list and one drawing, the user, the
 * per-user preferences data object, and paged markers. Each call joins BaseUri with a relative
 * link taken from an earlier result. GetDrawingsAsync and GetUserAsync read links from
 * SystemCache, the data-object calls need UserCache, DataObjectsCache or DataObjectCache, and the
 * drawing and marker calls need CurrentActiveDrawing, so those fields must be filled first.
 * Results also set the manage-maps and place-camera privilege flags on the shared MapViewModel
 * instance, and failed calls show a server error dialog or log and return null or false.
 */
namespace Mapping
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows.Threading;
    using System.Web.Script.Serialization;
    using System.Runtime.InteropServices;

    using System.Windows;
    using System.Windows.Media;

    using System.Collections.Generic;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Net.Http;

    using Dranetia.Phoenix.Common.DragAndDrop;
    using Serenity;
    using DragDropSortList;
    using Util;
    using Dranetia.Phoenix.Common.Components.TagSelector;
    using System.ComponentModel;

    public partial class MainUserControl : UserControl, INotifyPropertyChanged
    {
        public const double ROTATE_HANDLE_RADIUS = 15;



        // UI Constants
        public const int THUMBNAIL_REFRESH_INTERVAL = 2000;
        /// <summary>
        /// Raises JavaScriptSerializer.MaxJsonLength above the serializer's default, so that large
        /// preference objects can still be serialized for the data-object calls below.
        /// </summary>
        public const int MAX_JSON_CHARS = 30000000;
        public const int CAMERA_PAGING_COUNT = 555;
        public const int MARKER_PAGING_COUNT = 555;
        public const int CAMERA_INFO_HOVER_TIME_MS = 500;
        public const int RECENTER_JOB_PROCESSING_INTERVAL_IN_MS = 50;
        /// <summary>
        /// Drawing whose links drive GetDrawingAsync and marker paging; while it is null or lacks
        /// those links, both methods return empty results without a request.
        /// </summary>
        public DrawingAPI CurrentActiveDrawing;
        private Cursor cursor;
        ICollectionView mapCollection;
        private Task loadCamerasTask;
        private Task loadMarkersTask;
        private Task loadDrawingMarkersTask;
        private Task mapCamerasTask;
        private Task centerOnCameraTask;
        private System.Timers.Timer refreshTimer;
        private SerenityClient serClient;
        private SystemAPI SystemCache;
        private SystemVersionInfo SystemVersion;
        private UserAPI UserCache;
        private DataObjectsAPI DataObjectsCache;
        private DataObjectAPI DataObjectCache;
        private SerMappingUserPreferences UserPreferencesCache;
        private SerMappingUserPreferences EditUserPreferencesCache;
        private DrawingCollectionAPI DrawingsCache;
        /// <summary>
        /// Markers gathered across every page fetched for the current drawing;
        /// GetMarkersSerenityAsync merges each page into it, so it must be a non-null list before
        /// that call, because Except throws on a null argument.
        /// </summary>
        private List<MarkerAPI> markers;
        private byte[] DWGBytes;
        /// <summary>
        /// Last add-marker link the server returned; it sets HasPlaceCameraPrivilage and keeps its
        /// earlier value when a marker response carries no links.
        /// </summary>
        private string addMarkerLink = null;
        private string activeCamera = null;
        private bool isFloorChangeFromCode;
        private bool updateDrawing;
        private bool addDrawing;
        private bool changingFloor;
        private bool deletingFloor;
        private bool areCamerasLoaded;
        private bool areMarkersLoaded;
        private bool isDrawingLoaded;
        private bool isDrawingLoading;
        private bool sliderChangeThroughCode;
        /// <summary>
        /// Volatile so a read on any thread sees the latest write without relying on a lock.
        /// </summary>
        private volatile bool showSnapShot;
        private volatile int showSnapShotCount;
        private bool needCacheReload;
        private bool isImageLoadFromHeob;
        private bool multiSelectInitiateStream = false;
        private bool CameraMouseDrag = false;
        private bool ControlKeyPress = false;
        private bool btnEditClicked = false;
        private CameraData draggedCameraData = null;
        private bool isDownloadDrawing = false;
        DragDropWindow _newDropWindow;


        /* Zoom to fit resulted in map rectangle of 1536x864 based on 
         * current shape of Map Visualization screen. If this screen 
         * shape changes it will need to be recalculated.
         * */

        private const double RECTANGLE_WIDTH = 1536;
        private const double RECTANGLE_HEIGHT = 864;

        private bool floorUpdated;
        private int updateCount;
        private bool addNewMap = false;

        private const int SIXTH_POSITION_SUBSTRING = 6;
        private const int ZEROTH_POSITION_SUBSTRING = 0;

        private DrawingAPI tempActiveDrawing = null;

        private int enabledLayersCount = 0;
        private int ChoosedLayersCount = 0;
        private int mouseHoverCounter = 0;
        private bool mouseOverCameraListPopup = false;
        private System.Threading.Timer _timer;
        private bool isFromChangeFloor;
        private bool isFromChangeSystem;

        private DataSourceUserInfo dataSourceUserInfo = null;
        private DataStorageInfo dataStrorageInfo = null;

        private CameraData selectedCameraData = null;
        private Member memberInfo;
        private bool isFromLoadDrawing;
        private Point pointMouseClicked;
        private System.Drawing.Rectangle workingRectangle=new System.Drawing.Rectangle();
        private bool isBusyProcessingAdvancedFilterBox = false;
        private bool isBusyProcessingAdvancedFilterTags = false;
        private bool isBusyProcessingFilterBox = false;
        private bool isCameraDropped =false;
        private bool isApplyFilterToMapChecked = false;
        private bool isApplyFilterToMapUnChecked = false;
        private Image cameraToolTip;
        popUpChild popup;
        popUpChild cameraListPopup;
        private Point cameraListMouseClicked;
        private bool _cameraMouseDoubleClick = false;
        private bool cameraListInfo;

        /// <summary>
        /// Readonly reference, so the same timer instance stays in use for the life of the control.
        /// </summary>
        private readonly System.Timers.Timer _recenterRequestTimer;
        private bool _isProcessingRecenterRequest;
        private bool _dismissWaitingRecenterRequest;
        private RecenterMapPanelResponseType _recenterMapPanelResponse = RecenterMapPanelResponseType.NA;
        #region Zoom Variables
        private MouseHandlingMode mouseHandlingMode = MouseHandlingMode.None;
        private Point origZoomAndPanControlMouseDownPoint;
        private Point origContentMouseDownPoint;
        private Point origCameraMouseDownPoint;
        private MouseButton mouseButtonDown;
        private Rect prevZoomRect;
        private double prevZoomScale;
        private bool prevZoomRectSet;
        private const string MEMBER1_LINK = "/dranetia/rel/member";
        private const string MEMBER2_LINK = "system/member";

        #endregion

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why the delete failed when this
        /// returns false; CharSet.Auto selects the Unicode entry point on current Windows.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "DeleteFile", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool DeleteFile(string path);

        #region Serenity Client Calls

        /// <summary>
        /// Absolute path under BaseUri; the later calls instead append relative links read from
        /// this response, which makes it the first call in the chain.
        /// </summary>
        private async Task<SystemAPI> GetSystemAsync()
        {
            Logger.Log("Get System.");

            string requestLink = string.Format("{0}/system", this.BaseUri);
            return await serClient.GetSerenityResource<SystemAPI>(requestLink, APIVersion.contentSerenityResponseType);
        }

        private async Task<SystemVersionInfo> GetSystemVersionAsync()
        {
            Logger.Log("Get System Version.");
            var requestLink = string.Format("{0}/system/versions", this.BaseUri);
            return await serClient.GetSerenityResource<SystemVersionInfo>(requestLink, APIVersion.contentSerenityResponseType);
        }

        /// <summary>
        /// Needs SystemCache for the drawings link. A null response or any status other than "200"
        /// shows an error and continues with null, so the drawing list is left unchanged and the
        /// manage-maps privilege is cleared.
        /// </summary>
        private async Task<DrawingCollectionAPI> GetDrawingsAsync()
        {
            var link = string.Format("{0}{1}", this.BaseUri, this.SystemCache._links.drawings);
            Logger.Log($"GET: {link}");
            var head = await serClient.GetSerenityResource<DrawingCollectionAPI>(link, APIVersion.contentSerenityResponseType);
            // Like the marker call, a missing response is treated the same as a failed status.
            if (head == null || !head.httpStatusCode.Equals("200"))
            {
                ShowCustomMessage("Server Error :" + head?.httpStatusCode, "OK", false, "Error!");
                head = null;
            }

            await UpdateDrawingsCollectionOnUiThread(head);

            // The add_drawing link is present only when the user may manage maps, so a failed
            // request also turns the privilege off.
            if (head != null && head._links != null && !string.IsNullOrEmpty(head._links.add_drawing))
            {
                MapViewModel.Instance.HasManageMapsPrivilage = true;
            }
            else
            {
                MapViewModel.Instance.HasManageMapsPrivilage = false;
            }
            return head;
        }

        /// <summary>
        /// Only a non-empty drawing list replaces the floor list's DataContext; a null head, a null
        /// list or an empty list leaves the current binding in place.
        /// </summary>
        private async Task UpdateDrawingsCollectionOnUiThread(DrawingCollectionAPI head)
        {
            if (head != null)
            {
                if (head.drawings != null)
                {
                    if (head.drawings.Count > 0)
                    {
                        // InvokeAsync with an async lambda yields a DispatcherOperation wrapping a
                        // Task: the first await gets that inner Task, and the second waits until
                        // UpdateMap has finished, so the caller resumes only after the list is
                        // rebound.
                        await await Application.Current.Dispatcher.InvokeAsync(async () =>
                        {
                            if (updateDrawing)
                            {
                                await UpdateMap();
                            }

                            dtgFloorSelectList.DataContext = head.drawings;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns null without a request when there is no active drawing or its self link is null
        /// or empty.
        /// </summary>
        private async Task<DrawingAPI> GetDrawingAsync()
        {
            if (CurrentActiveDrawing == null || CurrentActiveDrawing._links.self == null || CurrentActiveDrawing._links.self == string.Empty)
            {
                return null;
            }

            Logger.Log("Get Drawing.");
            var link = string.Format("{0}{1}", this.BaseUri, CurrentActiveDrawing._links.self);
            return await serClient.GetSerenityResource<DrawingAPI>(link, APIVersion.contentSerenityResponseType);

        }

        /// <summary>
        /// Needs SystemCache for the user link; the returned user supplies the data_objects link
        /// that the preference calls use.
        /// </summary>
        private async Task<UserAPI> GetUserAsync()
        {
            Logger.Log("Get User.");
            var link = string.Format("{0}{1}", this.BaseUri, this.SystemCache._links.user);
            return await serClient.GetSerenityResource<UserAPI>(link, APIVersion.contentSerenityResponseType);
        }

        #endregion

        #region Data Object REST calls
        /// <summary>
        /// With no argument it deletes the cached preferences object; if nothing is cached it
        /// returns false. A null or non-success response also gives false, with no dialog shown.
        /// </summary>
        private async Task<bool> DeleteMappingDataObjectAsync(DataObjectAPI dataObject = null)
        {
            if (dataObject == null)
            {
                dataObject = DataObjectCache;
            }

            if (dataObject == null)
            {
                return false;
            }

            var link = string.Format("{0}{1}", this.BaseUri, dataObject._links.delete);

            // The response is disposed as soon as its status has been read.
            using (var response = await serClient.DeleteSerenityResource(link))
            {
                if (response != null && HttpWebResponseHelpers.IsSuccessStatusCode(response))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when the user is not loaded yet; any exception from the request is logged
        /// and also turned into null, so callers cannot tell a failure from an unloaded user.
        /// </summary>
        private async Task<DataObjectsAPI> GetMappingDataObjectsAsync()
        {
            if (this.UserCache == null)
            {
                return null;
            }

            DataObjectsAPI dataObjectsApi = null;
            try
            {
                // The client_type query narrows the user's data objects to those holding mapping
                // preferences.
                var link = string.Format("{0}{1}?client_type={2}", this.BaseUri,
                                            this.UserCache._links.data_objects, "com.dranetia.mapping.user.preferences");

                dataObjectsApi = await serClient.GetSerenityResource<DataObjectsAPI>(link, APIVersion.contentSerenityResponseType);
            }
            catch (Exception e)
            {
                dataObjectsApi = null;
                Logger.Log("Unable to retrieve all DataObjects with the specified client_type.", e);
            }

            return dataObjectsApi;
        }

        /// <summary>
        /// Get-or-create: when no preferences object exists, a default SerMappingUserPreferences is
        /// serialized and posted, and the list is fetched again. If the post fails, the first
        /// result, which may be null or empty, is returned unchanged.
        /// </summary>
        private async Task<DataObjectsAPI> CreateMappingDataObjectsAsync()
        {
            var dataObjects = await GetMappingDataObjectsAsync();

            if (dataObjects == null || dataObjects.data_objects.Count <= 0)
            {
                try
                {
                    SerNewDataObjectRequest newDataObject = new SerNewDataObjectRequest();
                    SerMappingUserPreferences preferences = new SerMappingUserPreferences();

                    // The serializer is built here with the raised length limit;
                    // UpdateMappingUserPreferencesAsync repeats the same setup.
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    js.MaxJsonLength = MAX_JSON_CHARS;
                    newDataObject.data = js.Serialize(preferences);

                    bool successful = await AddMappingDataObjectAsync(newDataObject);

                    // A second GET is needed because the add call returns only success or failure,
                    // not the new object.
                    if (successful)
                    {
                        dataObjects = await GetMappingDataObjectsAsync();
                    }
                }
                catch (Exception e)
                {
                    dataObjects = null;
                    Logger.Log("Unable to create Mapping DataObject.", e);
                }
            }

            return dataObjects;
        }

        /// <summary>
        /// A plain alias of CreateMappingDataObjectsAsync; the name makes the get-or-create
        /// behaviour explicit at call sites.
        /// </summary>
        private async Task<DataObjectsAPI> GetOrAddMappingDataObjectsAsync()
        {
            return await CreateMappingDataObjectsAsync();
        }

        /// <summary>
        /// Serializes the whole preferences object into the patch body, so the stored data is
        /// replaced as a unit. It returns false without a request when no data object is cached.
        /// </summary>
        private async Task<bool> UpdateMappingUserPreferencesAsync(SerMappingUserPreferences serMappingUserPreferences)
        {
            var serPatchDataObjectRequest = new SerPatchDataObjectRequest();

            if (serPatchDataObjectRequest != null && this.DataObjectCache != null)
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                js.MaxJsonLength = MAX_JSON_CHARS;
                serPatchDataObjectRequest.data = js.Serialize(serMappingUserPreferences);

                return await UpdateMappingDataObjectAsync(serPatchDataObjectRequest);
            }

            return false;
        }

        /// <summary>
        /// Patches through the edit link of DataObjectCache; a null request or an empty cache
        /// returns false before any request.
        /// </summary>
        private async Task<bool> UpdateMappingDataObjectAsync(SerPatchDataObjectRequest dataObject)
        {
            bool result = false;

            if (dataObject == null || this.DataObjectCache == null)
            {
                return false;
            }

            var link = string.Format("{0}{1}", this.BaseUri, this.DataObjectCache._links.edit);

            using (var response = await serClient.PatchSerenityResource<SerPatchDataObjectRequest>(link, dataObject))
            {
                // A null response returns false without a dialog; only a non-success status code
                // is shown to the user.
                if (response != null)
                {
                    if (!HttpWebResponseHelpers.IsSuccessStatusCode(response))
                    {
                        ShowCustomMessage("Server Error : " + response.StatusCode, "OK", false, "Error");
                    }
                    else
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Posting needs the add_private_data link from DataObjectsCache, and the cache is fetched
        /// first if it is empty. A missing cache, key or link value returns false before any
        /// request.
        /// </summary>
        private async Task<bool> AddMappingDataObjectAsync(SerNewDataObjectRequest newDataObject)
        {
            string link = null;

            if (newDataObject == null)
            {
                return false;
            }

            if (this.DataObjectsCache == null)
            {
                this.DataObjectsCache = await GetMappingDataObjectsAsync();
            }

            if (this.DataObjectsCache == null || !this.DataObjectsCache._links.TryGetValue("add_private_data", out link))
            {
                return false;
            }

            if (link == null)
            {
                return false;
            }

            bool result = false;

            var fulllink = string.Format("{0}{1}", this.BaseUri, link);

            var response = await serClient.PostSerenityResource<SerNewDataObjectRequest>(fulllink, newDataObject);
            // Both 200 and 201 count as success; any other status, or no response, shows an error
            // dialog and returns false.
            if (response != null && (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created))
            {
                result = true;
            }
            else
            {
                ShowCustomMessage("Server Error : " + response?.StatusCode ?? "No response", "OK", false, "Error");
            }

            return result;
        }

        #endregion

        #region Marker API calls
        /// <summary>
        /// Returns the server's total item count with only this page's markers, while the markers
        /// field keeps growing across pages. The total is 0 and the page is empty when there is no
        /// active drawing or the response fails.
        /// </summary>
        private async Task<Tuple<double, List<MarkerAPI>>> GetMarkersSerenityAsync(int startIndex, int count, string link = "")
        {
            // set which data to get.
            int totalMarkerCount = 0;
            List<MarkerAPI> markersData = new List<MarkerAPI>();
            if (CurrentActiveDrawing == null || CurrentActiveDrawing._links == null || string.IsNullOrWhiteSpace(CurrentActiveDrawing._links.markers))
            {
                return new Tuple<double, List<MarkerAPI>>(totalMarkerCount, markersData);
            }


            Logger.Log("Get Serenity Markers.");
            var requestLink = string.Empty;
            // An explicit link, such as a paging link taken from an earlier response, overrides
            // the start and count arguments.
            if ( !string.IsNullOrEmpty(link))
            {
                requestLink = link;
            }
            else
            {
                // For start 0 and count 100 the request is BaseUri followed by the markers link
                // and "?&start=0&count=100".
                requestLink= string.Format("{0}{1}?&start={2}&count={3}", this.BaseUri, CurrentActiveDrawing._links.markers, startIndex, count);
            }
            var head = await serClient.GetSerenityResource<MarkerCollectionAPI>(requestLink, APIVersion.contentSerenityResponseType);

            if (head == null || !head.httpStatusCode.Equals("200"))
            {
                ShowCustomMessage("Server Error :" + head?.httpStatusCode, "OK", false, "Error!");
                head = null;
            }

            // addMarkerLink is updated only when the response carries links, so a failed page
            // keeps the earlier value and the privilege check below uses it.
            if (head != null)
            {
                if (head._links != null)
                {
                    addMarkerLink = head._links.add_marker;
                }
            }
            else
            {
                Logger.Log("GetMarkersSerenityAsync:head is null.");
            }

            if(string.IsNullOrEmpty(addMarkerLink))
              MapViewModel.Instance.HasPlaceCameraPrivilage = false;

            else
                MapViewModel.Instance.HasPlaceCameraPrivilage = true;

            if (head != null)
            {
                if (head.markers != null)
                {
                    if (head.markers.Count > 0)
                    {
                        // Merges the page into markers: the page's entries not already present are
                        // added after the existing ones, and Distinct with DistinctItemComparer
                        // drops any that the comparer treats as equal, keeping the first copy. If
                        // markers holds A and B and the page returns B and C, markers becomes A,
                        // B, C and the method returns the page B, C.
                        List<MarkerAPI> del = new List<MarkerAPI>();
                        List<MarkerAPI> newlist = new List<MarkerAPI>();
                        del = (head.markers).Except(markers).ToList();
                        newlist = markers.Select(a => a).Union(del.Select(b => b)).ToList();
                        newlist = newlist.Distinct(new DistinctItemComparer()).ToList();
                        markers = newlist;
                        markersData = head.markers;

                        Logger.Log(string.Format("{0} total markers", markers.Count));
                    }
                }

                // With no collection header the total stays 0, even if the page itself holds
                // markers.
                if (head.collection_header != null)
                {
                    totalMarkerCount = head.collection_header.total_items;
                }
            }
            return new Tuple<double, List<MarkerAPI>>(totalMarkerCount, markersData);

        }

        #endregion

    }
}
