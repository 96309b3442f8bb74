/*
 * Startup and map-selection logic for the mapping control, run in stages. Initialize connects to
 * the selected system, fetches the version, system, user, preferences and drawing list, and starts
 * camera loading in the background. It then picks a drawing from saved plugin state, preferences
 * or a load dialog, makes it active, decides from temp-file dates whether the image must be
 * downloaded, and loads it. ContinueInitialize runs afterwards: it fetches tags in the background,
 * waits for the camera task, then registers notifications and event notifiers and creates a
 * refresh timer. The WaitOn helpers let a background task be cancelled, awaited and replaced with
 * a fresh cancellation source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight.Messaging;
using Mapping.Serenity;
using System.Drawing.Imaging;
using System.ComponentModel.DataAnnotations;
using System.Windows.Threading;
using ZoomAndPan;

namespace Mapping
{
    public partial class MainUserControl : UserControl
    {

        private async Task<String> ShowLoadMapDialog()
        {
            // The top bar stays disabled while the panel is open and is enabled again only after
            // the preferences are saved.
            DisableTopBarControls();

            // The lambda runs on the UI thread, and Invoke hands back its Task, which is awaited
            // here, so this method resumes only after the load-map panel has been hidden again.
            await this.Dispatcher.Invoke(async () =>
            {
                busyIndicator.IsBusy = false;
                UpdateIndicatorText(null);

                // The three radio options are filled from the edit copy of the preferences, so
                // choices made in the panel go to that copy, not to UserPreferencesCache.
                askWhichMapToLoadDialog.IsChecked = EditUserPreferencesCache.PromptForMapToLoadOnLaunch;
                loadLastUsedMapDialog.IsChecked = EditUserPreferencesCache.LoadLastUsedMapOnLaunch;
                loadSpecificMapDialog.IsChecked = EditUserPreferencesCache.LoadSpecificMapOnLaunch;

                // Preselects the last used map when one is recorded, otherwise the first available
                // map; if the recorded id is no longer in AvailableMaps the selection becomes
                // null.
                if (!String.IsNullOrEmpty(EditUserPreferencesCache?.LastUsedMapId ?? String.Empty))
                    cboLoadMap.SelectedItem = MapViewModel.Instance.AvailableMaps.Where(m => m.id == EditUserPreferencesCache.LastUsedMapId).FirstOrDefault();
                else
                    cboLoadMap.SelectedItem = MapViewModel.Instance.AvailableMaps.FirstOrDefault();

                loadMapPanel.Visibility = System.Windows.Visibility.Visible;
                cboLoadMap.Focus();

                // Polls every 200 ms until the panel's own handlers collapse it; awaiting the
                // delay keeps the UI thread free in between.
                while (loadMapPanel.Visibility == System.Windows.Visibility.Visible)
                    await Task.Delay(200);

                return;
            });

            await SaveUserPreferences();
            EnableTopBarControls();
            // The returned id is read from UserPreferencesCache after the save, not from the edit
            // copy, and callers treat an empty result as no map chosen.
            return UserPreferencesCache.LastUsedMapId;
        }


        /// <summary>
        /// Initialize.
        /// </summary>
        /// <returns>Returns the result of the initialization.</returns>
        private async Task<InitializeReturn> Initialize(String pluginStartupState)
        {
            // Every early return below reports a specific failure; a run that reaches the end
            // returns this OK value.
            InitializeReturn initResult = InitializeReturn.OK;

            UpdateIndicatorText("Contacting Host...");
            AuthToken = MapViewModel.Instance.SelectedSystem?.AuthToken;
            BaseUri = MapViewModel.Instance.SelectedSystem?.BaseURI;

            // Without a token or base URI the previous connection state is torn down, so no stale
            // client or cache from an earlier system stays in use.
            if (string.IsNullOrWhiteSpace(AuthToken) || string.IsNullOrWhiteSpace(BaseUri))
            {
                if (serClient != null) serClient = null;
                if (SystemCache != null) SystemCache = null;
                if (UserCache != null) UserCache = null;
                if (DrawingsCache != null)
                {
                    DrawingsCache.drawings.Clear();
                    DrawingsCache = null;
                }
                return InitializeReturn.ConnectivityError;
            }

            // Only one trailing slash is removed, for example "host/api/" becomes "host/api", so
            // that paths appended later do not produce a double slash.
            if (BaseUri.EndsWith("/"))
                BaseUri = BaseUri.Remove(BaseUri.Length - 1);

            UpdateIndicatorText("Connecting to server...");
            serClient = new SerenityClient(BaseUri, AuthToken);
            // The handler is attached to each new client; a client replaced by a later run keeps
            // its own subscription.
            serClient.http_403_Forbidden += SerClient_http_403_Forbidden;

            SystemVersion = await GetSystemVersionAsync();

            APIVersion.contentType = string.Format("{0}{1}", "*/*;version=", SystemVersion.current_version);
            APIVersion.contentSerenityResponseType = string.Format("{0}{1}", "application/vnd.dranetia.resource+json; version=", SystemVersion.current_version);
            if (SystemVersion.current_version != null)
            {
                try
                {
                    APIVersion.sysVersion = Convert.ToDouble(SystemVersion.current_version);
                }
                catch (Exception ex)
                {
                    Util.Logger.Log("Version conversion error:" + ex.Message);
                }
            }


            SystemCache = await GetSystemAsync();
            // The status code is compared as the string "200", so any other code, including other
            // 2xx codes, counts as a connectivity error.
            if (SystemCache == null || !SystemCache.httpStatusCode.Equals("200"))
            {
                SystemCache = null;
                return InitializeReturn.ConnectivityError;
            }
            // A system resource without a drawings link means the user cannot reach maps at all,
            // reported as NoAccess rather than an error.
            if (SystemCache._links.drawings == null)
                return InitializeReturn.NoAccess;

            UpdateIndicatorText("Getting User...");
            UserCache = await GetUserAsync();
            // A failed user fetch does not stop initialization; UserCache becomes null, and
            // SetActiveDrawing then compares lock owners against an empty user name.
            if (!UserCache.httpStatusCode.Equals("200"))
            {
                ShowCustomMessage("Server Error : " + UserCache.httpStatusCode, "OK", false, "Error", 480);
                UserCache = null;
            }

            UserPreferencesCache = await loadUserPrefsFromDataObject();
            // A clone is kept so that dialogs can edit preferences without changing the loaded set
            // until SaveUserPreferences runs.
            EditUserPreferencesCache = (SerMappingUserPreferences)UserPreferencesCache.Clone();

            // Cameras load in parallel with the drawing fetch below; ContinueInitialize waits for
            // this task before processing tags.
            loadCamerasTask = Task.Run(async () => { await LoadCameras(loadCamerasTaskCancellation.Token); });

            UpdateIndicatorText("Getting Map...");
            DrawingsCache = await GetDrawingsAsync();
            if (DrawingsCache == null || !DrawingsCache.httpStatusCode.Equals("200"))
            {
                DrawingsCache = null;
                return InitializeReturn.NoMapFile;
            }

            // An empty drawing list is NoAccess when the server offers no add_drawing link, and
            // NoMaps when the user could add one.
            if (DrawingsCache.drawings == null || DrawingsCache.drawings.Count == 0)
            {
                if (string.IsNullOrEmpty(DrawingsCache._links.add_drawing))
                    return InitializeReturn.NoAccess;
                return InitializeReturn.NoMaps;
            }

            foreach (DrawingAPI drawing in DrawingsCache.drawings)
                MapViewModel.Instance.AvailableMaps.Add(drawing);

            bool isLoadedFromOldState = false;
            PluginState pluginState = null;
            // A non-empty startup state from the host takes priority; otherwise the preferences
            // choose last used map first, then a specific map, and only then the dialog.
            if (!String.IsNullOrEmpty(pluginStartupState))
            {
                UpdateIndicatorText("Restoring State...");
                pluginState = new PluginState(pluginStartupState);
            }
            else
            {
                var newMap = string.Empty;
                if (UserPreferencesCache.LoadLastUsedMapOnLaunch && !String.IsNullOrEmpty(UserPreferencesCache.LastUsedMapId))
                    newMap = UserPreferencesCache.LastUsedMapId;
                else if (UserPreferencesCache.LoadSpecificMapOnLaunch && !String.IsNullOrEmpty(UserPreferencesCache.SpecificMapId))
                    newMap = UserPreferencesCache.SpecificMapId;
                else
                    newMap = await ShowLoadMapDialog();

                if (!String.IsNullOrEmpty(newMap))
                {
                    // A state built from preferences or the dialog starts at the origin with zoom
                    // level 0 and the selected system's id, or an empty id when no system is
                    // selected.
                    pluginState = new PluginState();
                    pluginState.drawingid = newMap;
                    pluginState.top = 0;
                    pluginState.left = 0;
                    pluginState.zoomlevel = 0;
                    pluginState.systemId = MapViewModel.Instance.SelectedSystem?.Id ?? String.Empty;
                }
            }

            if (pluginState != null && !String.IsNullOrEmpty(pluginState.drawingid))
            {
                Util.Logger.Log("Saved State found.");
                // The saved drawing id must match a drawing in the freshly fetched list; when it
                // does, the saved state is passed to LoadDrawing, otherwise the first drawing is
                // shown without it.
                DrawingAPI drawing = DrawingsCache.drawings.FirstOrDefault(x => x.id.Equals(pluginState.drawingid));
                if (drawing != null)
                {
                    Util.Logger.Log("Found drawing in cache, which can be restored for last state");
                    await SetActiveDrawing(drawing);
                    isLoadedFromOldState = true;
                }
                else
                {
                    Util.Logger.Log("Failed to find Saved State Drawing.");
                    await SetActiveDrawing(DrawingsCache.drawings.FirstOrDefault());
                }
            }
            else
            {
                Util.Logger.Log("No Saved State Found.");
                await SetActiveDrawing(DrawingsCache.drawings.FirstOrDefault());
            }

            Util.Logger.Log("Check active drawing link.");
            // A drawing with no image link cannot be displayed, so initialization stops with NoDWG
            // before any download decision is made.
            if (String.IsNullOrWhiteSpace(CurrentActiveDrawing._links.image))
            {
                Util.Logger.Log("No Drawing found.");
                return InitializeReturn.NoDWG;
            }

            // Selects the active drawing in the floor combo; the image branch below reads the
            // drawing back through SelectedItem.
            cboGamingFloor.SelectedIndex = cboGamingFloor.Items.IndexOf(CurrentActiveDrawing);
            isDownloadDrawing = false;

            if (APIVersion.sysVersion < 4)
            {
                //this is temporary fix, as in previous API(v3) width and height is not mentioned
                //There may chance the Map in temp folder is updated(it may be in SVG), 
                //But based on API we are trying to get the Map in PNG format, which is cached.
                //This kind of condition comes in PNG(cached) and SVG(current) format.

                isDownloadDrawing = true;
            }
            else if (CurrentActiveDrawing != null)
            {
                // Drawings with a heob link are cached as both a PNG and a DWG in the temp folder,
                // named by drawing id; both are compared against the server's last-modified value.
                if (CurrentActiveDrawing._links.heob != null)
                {
                    string temp_FilePath = System.IO.Path.GetTempPath() + CurrentActiveDrawing.id + ".png";

                    string serverFileLMDate = Convert.ToString(CurrentActiveDrawing._last_modified);
                    string localDrawingFileLMDate = await GetLastModifiedDateOfTempFile(temp_FilePath);
                    CheckForDrawingUpdate(localDrawingFileLMDate, serverFileLMDate);

                    // The DWG check runs only when the PNG is current, because
                    // CheckForDrawingUpdate overwrites isDownloadDrawing and would otherwise turn
                    // a required download back to false.
                    if (isDownloadDrawing == false)
                    {
                        string temp_DWG_FilePath = System.IO.Path.GetTempPath() + CurrentActiveDrawing.id + ".dwg";

                        string serverDwgFileLMDate = Convert.ToString(CurrentActiveDrawing._last_modified);
                        string localDWGFileLMDate = await GetLastModifiedDateOfTempFile(temp_DWG_FilePath);
                        CheckForDrawingUpdate(localDWGFileLMDate, serverDwgFileLMDate);
                    }
                    contentType = "dwg";
                }
                else if (((DrawingAPI)cboGamingFloor.SelectedItem)._links.image != null)
                {
                    string temp_FilePath = System.IO.Path.GetTempPath() + ((DrawingAPI)cboGamingFloor.SelectedItem).id.ToString() + ".png";
                    string temp_Jpeg_FilePath = System.IO.Path.GetTempPath() + ((DrawingAPI)cboGamingFloor.SelectedItem).id.ToString() + ".jpeg";
                    string temp_Jpg_FilePath = System.IO.Path.GetTempPath() + ((DrawingAPI)cboGamingFloor.SelectedItem).id.ToString() + ".jpg";
                    // Cached files are tried in the order png, jpeg, jpg; the first one found
                    // decides contentType and whether it is stale, and when none exists a download
                    // is forced with an empty contentType.
                    if (File.Exists(temp_FilePath))
                    {
                        string serverPngFileLMDate = Convert.ToString(((DrawingAPI)cboGamingFloor.SelectedItem)._last_modified);
                        string localPngFileLMDate = await GetLastModifiedDateOfTempFile(temp_FilePath);
                        CheckForDrawingUpdate(localPngFileLMDate, serverPngFileLMDate);
                        contentType = "png";
                    }
                    else if (File.Exists(temp_Jpeg_FilePath))
                    {
                        string serverJpegFileLMDate = Convert.ToString(((DrawingAPI)cboGamingFloor.SelectedItem)._last_modified);
                        string localJpegFileLMDate = await GetLastModifiedDateOfTempFile(temp_Jpeg_FilePath);
                        CheckForDrawingUpdate(localJpegFileLMDate, serverJpegFileLMDate);
                        contentType = "jpeg";
                    }
                    else if (File.Exists(temp_Jpg_FilePath))
                    {
                        string serverJpgFileLMDate = Convert.ToString(((DrawingAPI)cboGamingFloor.SelectedItem)._last_modified);
                        string localJpgFileLMDate = await GetLastModifiedDateOfTempFile(temp_Jpg_FilePath);
                        CheckForDrawingUpdate(localJpgFileLMDate, serverJpgFileLMDate);
                        contentType = "jpg";
                    }
                    else
                    {
                        isDownloadDrawing = true;
                        contentType = string.Empty;
                    }
                }
                else if (((DrawingAPI)cboGamingFloor.SelectedItem)._links.image == null
                    && ((DrawingAPI)cboGamingFloor.SelectedItem)._links.heob == null)
                {
                    isDownloadDrawing = true;
                    contentType = "dwg";
                }
            }

            UpdateIndicatorText("Loading Map...");
            // The method returns OK once loading has been attempted, whatever LoadDrawing reports.
            LoadDrawingResult loadResult = await LoadDrawing((isLoadedFromOldState ? pluginState : null));

            return initResult;
        }

        //To get the temp files LastModifiedDate
        private async Task<String> GetLastModifiedDateOfTempFile(string fPath)
        {
            // An empty string means the file does not exist, which CheckForDrawingUpdate treats as
            // a forced download.
            String createdDate = String.Empty;

            if (File.Exists(fPath))
            {
                // Opening the stream means a file that cannot be opened for reading throws here
                // instead of returning a date.
                using (FileStream fs = new FileStream(fPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    // The time is turned into text with the current culture and without fractions
                    // of a second; CheckForDrawingUpdate parses it back with the same culture.
                    createdDate = File.GetLastWriteTime(fPath).ToString().Trim();
                }
            }
            return createdDate;
        }

        //To compare the temp files LastModifiedDate with server file ModifiedDate
        private void CheckForDrawingUpdate(String localDrawing, String serverDrawing)
        {
            // A missing local file always needs a download, so no date comparison is made.
            if (localDrawing == string.Empty)
            {
                Util.Logger.Log("IMAGE CACHE: Current file's [" + CurrentActiveDrawing.name + "] DateTime in temporary folder is null. It may be of the file is missing in local folder. So Map is downloding from the server...");
                isDownloadDrawing = true;
                return;
            }
            System.DateTime localDrawingLMDate;
            System.DateTime serverDrawingLMDate;
            // A value that fails to parse is left at DateTime.MinValue: an unreadable local date
            // then forces a download, and an unreadable server date never does.
            DateTime.TryParse(localDrawing, out localDrawingLMDate);
            DateTime.TryParse(serverDrawing, out serverDrawingLMDate);
            isDownloadDrawing = IsDownloadRequired(localDrawingLMDate, serverDrawingLMDate);
        }

        //To compare the temp file's LastModified & server date time and pass the response in boolean
        private bool IsDownloadRequired(System.DateTime tempFile, System.DateTime serverFile)
        {
            bool isdownload = false;
            // Only a local time strictly earlier than the server time triggers a download; for
            // example local 10:00 and server 10:05 downloads, while equal times keep the cached
            // file.
            if (System.DateTime.Compare(tempFile, serverFile) < 0)
            {
                Util.Logger.Log("IMAGE CACHE: Current file's [" + CurrentActiveDrawing.name + "] DateTime in temporary folder is: " + Convert.ToString(tempFile) + " and in server folder is:" + Convert.ToString(serverFile) + "So Map is downloding from the server..");
                isdownload = true;
            }
            else
            {
                Util.Logger.Log("IMAGE CACHED: Current file's [" + CurrentActiveDrawing.name + "] DateTime in temporary folder is: " + Convert.ToString(tempFile) + " and in server folder is:" + Convert.ToString(serverFile) + "So no need to download the Map from server..");
            }
            return isdownload;
        }
        /// <summary>
        /// Pages through the camera data sources and hands each page to UpdateCameraCollection;
        /// areCamerasLoaded is set only when the loop ends without cancellation.
        /// </summary>
        private async Task LoadCameras(CancellationToken cancellationToken)
        {
            await Task.Run(async () =>
            {
                String cameraFilter = "";

                UpdateIndicatorText("Loading Cameras...");

                int cameraStartPagingIndex = 0;
                int dataLimit = CAMERA_PAGING_COUNT;
                do
                {
                    // The first request uses a start index and limit; later requests pass the
                    // server's next link as the filter instead.
                    DataSourceCollectionAPI cameras = await GetCamerasAsync(cameraStartPagingIndex, dataLimit, cameraFilter);

                    // A non-200 page shows an error, and nulling it stops the loop at the next
                    // check, leaving earlier pages already applied.
                    if (!cameras.httpStatusCode.Equals("200"))
                    {
                        ShowCustomMessage("Server Error : " + cameras.httpStatusCode, "OK", false, "Error", customMsgWidth);
                        cameras = null;
                    }

                    // Cancellation is checked after each fetch so that a cancelled load does not
                    // apply another page.
                    if (cameras == null || cancellationToken.IsCancellationRequested)
                        break;

                    Util.Logger.Log(String.Format("{0} DataSources found.", cameras.data_sources.Count.ToString()));
                    await UpdateCameraCollection(cameras);

                    cameraStartPagingIndex += dataLimit;
                    // The next link gets the device embed parameter appended so that each
                    // following page also carries its device data.
                    if (!String.IsNullOrWhiteSpace(cameras.collection_header._links.next))
                        cameraFilter = cameras.collection_header._links.next + "&embed={\"/dranetia/rel/device\":{}}";
                    else
                        cameraFilter = String.Empty;

                    // Loading stops only when the index has passed total_items and no next link
                    // remains; for example, with 250 cameras and a page size of 100 it stops after
                    // the third page, at index 300.
                    if (cameraStartPagingIndex >= cameras.collection_header.total_items && String.IsNullOrWhiteSpace(cameraFilter))
                        break;

                } while (!cancellationToken.IsCancellationRequested);


                // A cancelled load leaves the flag false, so callers can tell a partial camera
                // list from a complete one.
                areCamerasLoaded = !cancellationToken.IsCancellationRequested;
                return;
            });
        }

        private async Task ContinueInitialize()
        {
            if (SystemCache != null && SystemCache._links != null && SystemCache._links.data_sources != null)
            {
                // The tag work is started without being awaited, so notification registration
                // below goes ahead while tags are still loading.
                Task.Run(async () =>
                {

                    UpdateIndicatorText("Getting Tags...");
                    P_Camera_Tag tags = await GetTagsAsync();

                    if (!tags.httpStatusCode.Equals("200"))
                    {
                        ShowCustomMessage("Server Error : " + tags.httpStatusCode, "OK", false, "Error", customMsgWidth);
                        tags = null;
                        return;
                    }
                    // The first response sets the page size; integer division gives the number of
                    // further pages, for example 100 of 250 tags gives 2 more fetches, at offsets
                    // 100 and 200.
                    if (tags.tags.Count < tags.collection_header.total_items)
                    {
                        P_Camera_Tag temp_tags = null;

                        int loopCount = 0;
                        int maxCount = tags.tags.Count;
                        int startIndex = maxCount;

                        loopCount = tags.collection_header.total_items / maxCount;
                        while (loopCount > 0)
                        {
                            // The offset is the number of tags collected so far, so each fetch
                            // continues where the merged list ends.
                            temp_tags = await GetTagsAsync(tags.tags.Count, maxCount);

                            // A failed page stops paging but still lets the tags gathered so far
                            // be processed below.
                            if (!temp_tags.httpStatusCode.Equals("200"))
                            {
                                ShowCustomMessage("Server Error : " + temp_tags.httpStatusCode, "OK", false, "Error", customMsgWidth);
                                temp_tags = null;
                                break;
                            }

                            foreach (P_Tag tag in temp_tags.tags)
                            {
                                tags.tags.Add(tag);
                            }
                            temp_tags = null;
                            loopCount--;
                            startIndex += maxCount;
                        }
                    }

                    // Tags are applied only after camera loading has finished or failed; this wait
                    // also replaces the camera cancellation source.
                    await WaitOnLoadCamerasTask();

                    UpdateIndicatorText("Updating Tags...");
                    await ReadTagsFromHead(tags);
                });
            }

            Util.Logger.Log("Registering notifications with Plugin Host.");
            PluginOCCHost1.RegisterForOnScreenNotifications(true);
            PluginHostJoystick.RegisterForJoystickNotifications(true);
            // Limits are given as four min/max pairs, each from -100 to 100.
            PluginHostJoystick.SetJoystickLimits(-100, 100, -100, 100, -100, 100, -100, 100);

            try
            {
                Util.Logger.Log("Setting up Event Notifier.");
                // Two notifiers are created from the same system resource, the first with the
                // extra flag set; if the first setup throws, the second is never created and the
                // error is only logged.
                EventNotifier _eventNotifier = new EventNotifier(await GetSerEventNotifierAsync(SystemCache, true), this);
                _eventNotifier.SubscribeForNotifications();

                //To get the notification for Add/Remove of Cameras
                EventNotifier _mappingNotifier = new EventNotifier(await GetSerEventNotifierAsync(SystemCache), this);
                _mappingNotifier.SubscribeForNotifications();
            }
            catch (Exception)
            { Util.Logger.Log("Error occured in setting up event notification"); }

            // The 30 000 ms refresh timer is created disabled, so it raises no Elapsed events
            // until it is enabled.
            refreshTimer = new System.Timers.Timer(30000);
            refreshTimer.Enabled = false;
            refreshTimer.Elapsed += mapRefreshTimer_Elapsed;
        }

        #region --- Task Management ---

        /// <summary>
        /// Each helper in this region follows the same pattern: optionally cancel, await the
        /// running task, log and swallow its exception, clear the task field, then install a new
        /// cancellation source, because a cancelled source stays cancelled and would stop the next
        /// task at once.
        /// </summary>
        private async Task WaitOnLoadMarkersTask(bool cancel = false)
        {
            if (cancel)
                loadMarkersTaskCancellation.Cancel();

            if (loadMarkersTask != null)
            {
                try
                {
                    await loadMarkersTask;
                }
                catch (Exception e)
                {
                    Util.Logger.Log("WaitOnLoadMarkersTask() Error:", e);
                }
                finally
                {
                    loadMarkersTask = null;
                }
            }
            // The new source is created even when no task was running, so the token read after
            // this call is never already cancelled.
            loadMarkersTaskCancellation = new CancellationTokenSource();
        }

        /// <summary>
        /// Same pattern as WaitOnLoadMarkersTask, for the drawing-markers task and its cancellation
        /// source.
        /// </summary>
        private async Task WaitOnLoadDrawingMarkersTask(bool cancel = false)
        {
            if (cancel)
                loadDrawingMarkersTaskCancellation.Cancel();

            if (loadDrawingMarkersTask != null)
            {
                try
                {
                    await loadDrawingMarkersTask;
                }
                catch (Exception e)
                {
                    Util.Logger.Log("WaitOnLoadDrawingMarkersTask() Error:", e);
                }
                finally
                {
                    loadDrawingMarkersTask = null;
                }
            }
            loadDrawingMarkersTaskCancellation = new CancellationTokenSource();
        }

        /// <summary>
        /// Same pattern as WaitOnLoadMarkersTask, for the task that maps cameras onto the drawing.
        /// </summary>
        private async Task WaitOnMapCamerasTask(bool cancel = false)
        {
            if (cancel)
                mapCamerasTaskCancellation.Cancel();

            if (mapCamerasTask != null)
            {
                try
                {
                    await mapCamerasTask;
                }
                catch (Exception e)
                {
                    Util.Logger.Log("WaitOnMapCamerasTask() Error:", e);
                }
                finally
                {
                    mapCamerasTask = null;
                }
            }
            mapCamerasTaskCancellation = new CancellationTokenSource();
        }

        /// <summary>
        /// Same pattern as WaitOnLoadMarkersTask, for the camera-loading task that Initialize
        /// starts.
        /// </summary>
        private async Task WaitOnLoadCamerasTask(bool cancel = false)
        {
            if (cancel)
                loadCamerasTaskCancellation.Cancel();

            if (loadCamerasTask != null)
            {
                try
                {
                    await loadCamerasTask;
                }
                catch (Exception e)
                {
                    Util.Logger.Log("WaitOnLoadCamerasTask() Error:", e);
                }
                finally
                {
                    loadCamerasTask = null;
                }
            }
            loadCamerasTaskCancellation = new CancellationTokenSource();
        }

        /// <summary>
        /// Same pattern as WaitOnLoadMarkersTask, for the task that centers the view on a camera.
        /// </summary>
        private async Task WaitOnCenterOnCameraTask(bool cancel = false)
        {
            if (cancel)
                centerOnCameraTaskCancellation.Cancel();

            if (centerOnCameraTask != null)
            {
                try
                {
                    await centerOnCameraTask;
                }
                catch (Exception e)
                {
                    Util.Logger.Log("WaitOnCenterOnCameraTask() Error:", e);
                }
                finally
                {
                    centerOnCameraTask = null;
                }
            }
            centerOnCameraTaskCancellation = new CancellationTokenSource();
        }
        #endregion

        /// <summary>
        /// Makes a drawing current, records it as last used, restarts marker loading for it and
        /// sets whether it may be edited from its lock owner.
        /// </summary>
        private async Task SetActiveDrawing(DrawingAPI drawing)
        {
            CurrentActiveDrawing = drawing;
            if (CurrentActiveDrawing != null && CurrentActiveDrawing._links != null)
            {
                if (EditUserPreferencesCache != null)
                {
                    EditUserPreferencesCache.LastUsedMapId = CurrentActiveDrawing.id;
                    // Preferences are written immediately only when the user chose to reopen the
                    // last used map, since otherwise the recorded id has no effect at launch.
                    if (EditUserPreferencesCache.LoadLastUsedMapOnLaunch && !String.IsNullOrEmpty(EditUserPreferencesCache.LastUsedMapId))
                        await SaveUserPreferences();
                }

                RemoveDrawingMarkersForCurrentActiveDrawing();
                // Both running tasks are cancelled and awaited before the new marker load starts,
                // so markers for the previous drawing cannot be added after the switch.
                await WaitOnMapCamerasTask(true);
                await WaitOnLoadMarkersTask(true);

                // The token is read after WaitOnLoadMarkersTask has replaced the source, so the
                // new task gets an uncancelled token.
                loadMarkersTask = Task.Run(async () => { await LoadMarkers(loadMarkersTaskCancellation.Token); });

                // No lock link means no lock support for the drawing, and it is treated as free to
                // edit.
                if (String.IsNullOrEmpty(CurrentActiveDrawing._links.@lock))
                {
                    Util.Logger.Log("Lock is null");
                    MapViewModel.Instance.IsCurrentDrawingFreeToEdit = true;
                }
                else
                {
                    String lockOwner = await GetResourceLockOwnerAsync(CurrentActiveDrawing._links.@lock);
                    if (lockOwner == String.Empty)
                    {
                        Util.Logger.Log("Lock exists, but owner field is empty");
                        MapViewModel.Instance.IsCurrentDrawingFreeToEdit = true;
                    }
                    else
                    {
                        string currentUser = UserCache == null ? String.Empty : String.Format("{0}@{1}", UserCache.name, UserCache.domain);
                        // An owner without a domain gets "@LOCAL", for example "operator" becomes
                        // "operator@LOCAL", before the case-insensitive comparison with the
                        // current user's name@domain.
                        if (!lockOwner.Contains("@"))  // Prevent bad user@domain strings
                            lockOwner = String.Format("{0}@LOCAL", lockOwner);
                        // With no user loaded the current user is empty, so any named lock owner
                        // makes the drawing read-only.
                        if (String.Compare(lockOwner, currentUser, StringComparison.OrdinalIgnoreCase) == 0)
                            MapViewModel.Instance.IsCurrentDrawingFreeToEdit = true;
                        else
                            MapViewModel.Instance.IsCurrentDrawingFreeToEdit = false;
                    }
                }
            }
            else
            {
                Util.Logger.Log("Current drawing or its link is null");
                MapViewModel.Instance.IsCurrentDrawingFreeToEdit = false;
            }
        }

        // To remove the specified file
        private bool RemoveFile(string deletableFilePath)
        {
            // Returns true when the file is already absent, the result of DeleteFile when it
            // exists, and false after logging any exception.
            try
            {
                if (File.Exists(deletableFilePath))
                {
                    return DeleteFile(deletableFilePath);
                }

                return true;
            }
            catch (Exception ex)
            {

                Util.Logger.Log("Remove File:", ex);
                return false;
            }
        }
    }
}
