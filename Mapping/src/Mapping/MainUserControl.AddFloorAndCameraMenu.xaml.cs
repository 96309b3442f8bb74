/*
 * Manages the floor maps (drawings) and the cameras placed on them. The floor-map part loads the
 * first drawing, starts adding a floor, and finishes an add or rename after the name and layers
 * are checked. The camera part launches streams or browser configuration pages for cameras,
 * removes cameras from the map, and turns mouse presses on camera icons into tooltips,
 * multi-selection, dragging or rotation. The handlers share the partial class's state:
 * DrawingsCache, CurrentActiveDrawing, the addDrawing flag, updatedDWG with selectedLayers, the
 * new/moved/deleted marker dictionaries, and mouseHandlingMode. btnFinishDWG_Click validates
 * first, then closes edit mode, runs FinishDWG, and restarts edit mode.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZoomAndPan;
using Mapping.Util;
using System.Collections.Generic;
using System.Linq;
using DWGWrapper;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Xceed.Wpf.Toolkit;
using System.ComponentModel;
using Mapping.Serenity;
using System.Text.RegularExpressions;
using System.Windows.Media.Effects;
using Dranetia.Phoenix.PluginHostInterfaces;
using System.Net;
using System.Threading.Tasks;
using System.Media;

namespace Mapping
{
    public partial class MainUserControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Refreshes DrawingsCache from the service and selects the first floor in the combo box
        /// when any drawing exists. When the cache, its list or its count is empty, the active
        /// drawing is cleared, the layer UI is reset on the dispatcher, and the images are cleared.
        /// If clearing the images throws, the user sees a "no map file" message instead of an
        /// exception.
        /// </summary>
        private async System.Threading.Tasks.Task LoadDrawingFirstOrDefault()
        {
            DrawingsCache = await GetDrawingsAsync();

            // The null, empty and count checks are repeated below in negated form, so exactly one
            // of the select-first and clear-images paths runs.
            if (DrawingsCache == null || DrawingsCache.drawings == null || DrawingsCache.drawings.Count <= 0)
            {
                CurrentActiveDrawing = null;
                await System.Windows.Application.Current.Dispatcher.InvokeAsync(new System.Action(() =>
                {
                    MapViewModel.Instance.VisLayers.Clear();
                    cvsLayerSelectList.Visibility = Visibility.Hidden;
                    btnDeleteFloor.Visibility = Visibility.Collapsed;
                }));
            }
            if (DrawingsCache != null && DrawingsCache.drawings != null && DrawingsCache.drawings.Count > 0)
            {
                cboGamingFloor.SelectedItem = cboGamingFloor.Items[0];
            }
            else
            {
                try
                {
                    ClearImages();
                }
                catch
                {
                    ShowCustomMessage("There is currently no map file to display.", "OK", false, "Error", customMsgWidth);
                }
            }
        }

        private async void btnAddFloor_Click(object sender, RoutedEventArgs e)
        {
            // Disables the edit panel while a floor is being added. The active drawing is kept in
            // tempActiveDrawing because btnUpdateMap_Click may change CurrentActiveDrawing.
            MapViewModel.Instance.EnableDisableEditPanel = false;

            tempActiveDrawing = CurrentActiveDrawing;

            btnUpdateMap_Click(sender, e);

            // addNewMap is read after btnUpdateMap_Click returns and then reset, so it only
            // affects this one click. When it is not set, the cache is reloaded.
            if (!addNewMap)
            {
                DrawingsCache = await GetDrawingsAsync();
            }
            addNewMap = false;
        }

        private void dtgCameras_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void dtgUnmarkedCameras_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Reports whether dwgName clashes with a drawing already in DrawingsCache. Keeping the
        /// active drawing's own name after an update (floorUpdated, not adding) is not a clash.
        /// When adding with no active drawing, false is returned without consulting the cache.
        /// Example: the cache holds "Floor1", the active drawing is "Floor1", floorUpdated is true
        /// and addDrawing is false; "Floor1" returns false, but "Floor2" would return true if it
        /// were in the cache.
        /// </summary>
        private bool IsCurrentNameExist(string dwgName)
        {
            if (CurrentActiveDrawing != null)
            {
                if (floorUpdated && CurrentActiveDrawing.name == dwgName && addDrawing == false)
                {
                    return false;
                }
            }
            else if (addDrawing == true)
            {
                return false;
            }
            if (DrawingsCache == null)
            {
                return false;
            }
            if (DrawingsCache.drawings.Find(x => x.name == dwgName) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates the finish request, then runs close-edit-mode, FinishDWG and start-edit-mode
        /// in that order behind the busy indicator. The checks run in a fixed order: invalid
        /// characters, then missing layers (only for .dwg files), then missing name, then duplicate
        /// name. The first failing check shows its message and stops before any edit-mode change.
        /// Any exception is logged and the busy indicator is switched off.
        /// </summary>
        private async void btnFinishDWG_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MapViewModel.Instance.EnableDisableEditPanel = true;
                Logger.Log("Finish DWG Click", null);
                int selectedLayersCount = 0;
                string newDrawingName = string.Empty;
                Visibility layersVisible = Visibility.Visible;
                // The layer count, name text and layer-list visibility are copied through the
                // dispatcher, so the checks below work from local snapshots.
                await System.Windows.Application.Current.Dispatcher.InvokeAsync(new System.Action(() =>
                {
                    selectedLayersCount = selectedLayers.Count;
                    newDrawingName = txtOpenDWG.Text;
                    layersVisible = lstLayerSelectList.Visibility;
                }));

                // Builds a character class from the escaped unAllowedPathChars, so a match on any
                // single one of those characters rejects the name.
                Regex containsABadCharacter = new Regex("[" + Regex.Escape(unAllowedPathChars) + "]");
                if (containsABadCharacter.IsMatch(newDrawingName))
                {
                    Logger.Log("Invalid Characters", null);
                    ShowCustomMessage($"Map name has invalid characters. Invalid characters include {unAllowedPathChars}",
                        "OK", false, "Map Name", customMsgWidth);
                    return;
                }

                // no layer selected
                if (selectedLayersCount == 0 && updatedDWG.ToLower().Contains(".dwg"))
                {
                    Logger.Log("No Layers Selected", null);
                    ShowCustomMessage("No layers selected. Please select at least one layer", "OK", false, "Layers", customMsgWidth);
                    return;
                }

                // new drawing don't have name
                if (newDrawingName.Length == 0 && layersVisible == Visibility.Visible)
                {
                    Logger.Log("No Drawing Name", null);
                    ShowCustomMessage("Please provide a map name.", "OK", false, "Map Name", customMsgWidth);
                    return;
                }

                // map name already exists
                if (IsCurrentNameExist(newDrawingName))
                {
                    Logger.Log("Map Name already exists", null);
                    ShowCustomMessage($"Map name '{newDrawingName}' already exists. Please provide a new map name", "OK",
                        false, "Map Name", customMsgWidth);
                    return;
                }

                busyIndicator.IsBusy = true;
                UpdateIndicatorText("Closing Edit Menu...");

                await CloseEditMode();

                cvsLayerSelectList.Visibility = Visibility.Collapsed;
                UpdateIndicatorText("Processing Map...");

                FinishDWGResult result = await FinishDWG();

                // Cleared on success, before edit mode restarts, so the next finish is treated as a
                // rename or update, not as another add.
                if (result == FinishDWGResult.OK)
                {
                    addDrawing = false;
                }

                // Edit mode is restarted whatever FinishDWG returned. The NoLayers and NoName
                // messages are shown only after the restart.
                UpdateIndicatorText("Starting Edit Mode...");
                btnEditClicked = false;
                await StartEditMode();
                if (result == FinishDWGResult.NoLayers)
                {
                    ShowCustomMessage("No layers selected. Please select at least one layer", "OK", false, "Layers", customMsgWidth);
                    return;
                }
                if (result == FinishDWGResult.NoName)
                {
                    ShowCustomMessage("Please provide a map name.", "OK", false, "Map Name", customMsgWidth);
                    return;
                }
                Logger.Log("Finished adding drawing", null);
            }
            catch (Exception ex)
            {
                Logger.Log("Error while opening drawing", ex);

                SetBusyIndicaterRunningStatus(false);
            }
        }
                
        /// <summary>
        /// Commits the map. It either adds a new drawing (addDrawing) or renames
        /// CurrentActiveDrawing. For DWG files it saves the selected layers as frozen layers, then
        /// uploads the image and reselects the drawing in the combo box. PNG/JPG/JPEG files skip
        /// every layer step and pass the precondition without a name or layers. When the
        /// precondition fails, NoLayers or NoName is returned and nothing is saved.
        /// </summary>
        private async Task<FinishDWGResult> FinishDWG()
        {
            try
            {
                Logger.Log("Finish DWG", null);
                int selectedLayersCount = 0;
                string newDrawingName = string.Empty;
                Visibility layersVisible = Visibility.Visible;
                await System.Windows.Application.Current.Dispatcher.InvokeAsync(new System.Action(() =>
                {
                    selectedLayersCount = selectedLayers.Count;
                    newDrawingName = txtOpenDWG.Text;
                    layersVisible = lstLayerSelectList.Visibility;
                }));

                bool isNormalImage = false;
                // File type is decided by case-insensitive substring matching. For example,
                // "plan.PNG" is treated as an image.
                string updatedDWGLower = updatedDWG.ToLowerInvariant();
                if (updatedDWGLower.Contains(".png") || updatedDWGLower.Contains(".jpg") || updatedDWGLower.Contains(".jpeg"))
                {
                    isNormalImage = true;
                }

                // A DWG proceeds only when at least one layer is selected, the name is non-empty
                // and the layer list is visible. Any image file proceeds regardless of these.
                if ((selectedLayersCount > 0 && newDrawingName.Length > 0 && layersVisible == Visibility.Visible) || isNormalImage)
                {
                    MapViewModel.Instance.IsCurrentFileDWG = !isNormalImage;
                    List<string> freezelayers = new List<string>();
                    if (!isNormalImage)
                    {
                        await System.Windows.Application.Current.Dispatcher.InvokeAsync(new System.Action(() =>
                        {
                            cvsLayerSelectList.Visibility = Visibility.Hidden;
                        }));

                        // freezelayers and visibleLayers both take the selectedLayers list itself;
                        // no copy is made.
                        freezelayers = selectedLayers;

                        visibleLayers = selectedLayers;
                    }

                    // Add path. The drawing is created first, the cache is reloaded so the new
                    // drawing can be found by name, and it is appended to AvailableMaps. The full
                    // id order is then sent and the new drawing becomes active. If two drawings
                    // share the name, FirstOrDefault picks the first.
                    if (addDrawing)
                    {
                        Logger.Log("btnFinishDWG_Click before AddDrawing", null);
                        await AddDrawingAsync(newDrawingName);

                        Logger.Log("btnFinishDWG_Click before GetDrawings", null);
                        DrawingsCache = await GetDrawingsAsync();

                        List<string> allMapIds = new List<string>();
                        Logger.Log("btnFinishDWG_Click before SetActiveDrawing - looking for " + newDrawingName, null);

                        if (DrawingsCache != null)
                        {
                            if(DrawingsCache.drawings.Count > 0)
                            {
                                MapViewModel.Instance.AvailableMaps.Add(DrawingsCache.drawings.Where((item) => item.name == newDrawingName).FirstOrDefault());                                
                                foreach (Serenity.DrawingAPI item in MapViewModel.Instance.AvailableMaps)
                                {
                                    // The ids are collected in AvailableMaps order, with the new
                                    // map last, and that list is what UpdateDrawingsOrder
                                    // receives.
                                    allMapIds.Add(item.id);
                                }
                                await UpdateDrawingsOrder(allMapIds);
                                
                                await SetActiveDrawing(DrawingsCache.drawings.Where((item)=> item.name == newDrawingName).FirstOrDefault());
                            }
                            else
                            {
                                Logger.Log("DrawingCache drawings is null", null);
                            }
                        }
                        else
                        {
                            Logger.Log("DrawingCache object is null", null);
                        }
                    }
                    else
                    {
                        
                        await System.Windows.Application.Current.Dispatcher.InvokeAsync(new System.Action(() => 
                        {
                        }));

                        // Rename path. The active drawing keeps its id and only its name changes.
                        // Setting updateDrawing makes the DWG file load again below.
                        await UpdateDrawingNameAsync(CurrentActiveDrawing, newDrawingName);
                        updateDrawing = true;
                    }
                    if (!isNormalImage)
                    {
                        if (updateDrawing)
                        {
                            // Loading runs on a worker thread so the dispatcher stays free; the
                            // lock is held for the whole load.
                            await Task.Run(() =>
                            {
                                lock (this)
                                {
                                    dwgImportManager.LoadFile(updatedDWG);
                                }
                            });
                        }

                        Logger.Log("Saving Frozen Layers", null);
                        await Task.Run(() =>
                        {
                            dwgImportManager.SaveFrozenLayers(freezelayers, updatedDWG);
                        });
                        Logger.Log("Adding Drawing Image", null);
                    }

                    // The image is attached to whichever drawing is active at this point: the
                    // newly added one on the add path, the renamed one otherwise.
                    await AddDrawingImageAsync(CurrentActiveDrawing, updatedDWG);

                    DrawingsCache = await GetDrawingsAsync();

                    /* Set proper index after adding new image to the collection  */
                    if (CurrentActiveDrawing != null && DrawingsCache != null)
                    {
                        Serenity.DrawingAPI drw = DrawingsCache.drawings.Where(x => x.id == CurrentActiveDrawing.id).SingleOrDefault();
                        if (drw != null)
                        {
                            await System.Windows.Application.Current.Dispatcher.InvokeAsync(new System.Action(() =>
                            {
                                // Finds the position of the active drawing in AvailableMaps as
                                // index + 1, so that "not found" (default 0) is distinct from
                                // position 0. Example: at index 2 the value is 3 and SelectedIndex
                                // becomes 2. When absent the value is 0 and SelectedIndex becomes
                                // -1, which clears the selection.
                                int selectedIndex = MapViewModel.Instance.AvailableMaps
                                                     .Select((value, index) => new { value, index })
                                                     .Where(pair => pair.value.id == drw.id)
                                                     .Select(pair => pair.index + 1)
                                                     .FirstOrDefault();
                                cboGamingFloor.SelectedIndex = selectedIndex - 1;
                            }));
                        }
                    }
                }
                else
                {
                    // Failure classification. If the list is visible with a name, or the call is
                    // not an add, the missing piece is the layers. Otherwise it is the name.
                    // Example: adding a DWG with the list visible, an empty name and layers picked
                    // returns NoName.
                    if ((layersVisible == Visibility.Visible && newDrawingName.Length > 0) || !addDrawing)
                    {
                        Logger.Log("No Layers.", null);
                        return FinishDWGResult.NoLayers;
                    }
                    else
                    {
                        Logger.Log("No Name", null);
                        return FinishDWGResult.NoName;
                    }
                }
                Logger.Log("Finish DWG Okay", null);
                return FinishDWGResult.OK;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Starts streams for every camera selected in the all-cameras grid, passed by Id. Nothing
        /// happens when the selection is empty.
        /// </summary>
        private void Context_Launch(object sender, RoutedEventArgs e)
        {
            if (dtgAllCameras.SelectedItems.Count > 0)
            {
                var selectedCameraDataSource = new List<string>(dtgAllCameras.SelectedItems.Cast<CameraData>().Select(item => item.Id).ToList());
                PluginOCCHost1.InitiateStreams(selectedCameraDataSource);
            }
        }

        /// <summary>
        /// Opens configuration pages for the grid selection, passing camera names, which
        /// LaunchCameraConfigurationPage resolves back to cameras.
        /// </summary>
        private async void Context_Launch_Config(object sender, RoutedEventArgs e)
        {
            if (dtgAllCameras.SelectedItems.Count > 0)
            {
                var selectedCameraNames = new List<string>(dtgAllCameras.SelectedItems.Cast<CameraData>().Select(item => item.CameraName).ToList());
                await LaunchCameraConfigurationPage(selectedCameraNames);
            }
        }

        /// <summary>
        /// Asks for confirmation before removing the selected cameras. Only mapped cameras are
        /// listed or removed; unmapped ones in the selection are ignored. If none of the selection
        /// is mapped, an informational message is shown instead.
        /// </summary>
        private void Context_Delete(object sender, RoutedEventArgs e)
        {
            var text = new System.Text.StringBuilder();
            text.AppendLine("Are you sure you want to remove these cameras?");
            var hasCameraToDelete = false;
            foreach (CameraData item in dtgAllCameras.SelectedItems)
            {
                if (item.IsMapped)
                {
                    text.AppendLine($"{item.CameraName}");
                    hasCameraToDelete = true;
                }
            }
            if (hasCameraToDelete)
            {
                ShowCustomMessage(text.ToString(), "Yes", false, "Remove Cameras?", customMsgWidth, "No", new Action<bool>(
                    (bool t) => 
                    {
                        if (t)
                        {
                            // The grid selection is read again when the answer arrives, and the
                            // mapped cameras are gathered into a separate list before any of them
                            // is removed.
                            var cameraToDeleteFromMapCollection = new List<CameraData>();
                            foreach (CameraData item in dtgAllCameras.SelectedItems)
                            {
                                if (item.IsMapped)
                                {
                                    cameraToDeleteFromMapCollection.Add(item);
                                }
                            }
                            foreach (var item in cameraToDeleteFromMapCollection)
                            {
                                DeleteCameraFromMap(item);
                            }
                        }
                    }));
            }
            else
            {
                ShowCustomMessage("Selected camera(s) is not on the map", "OK", false, "Remove Cameras?", customMsgWidth);
            }
        }

        /// <summary>
        /// Unmaps one camera and updates the pending-change dictionaries. A camera still in
        /// dictNewCameraMarkers is simply dropped from that dictionary. Any other camera is
        /// recorded in dictDeletedCameraMarkers. Any pending move is discarded as well. Exceptions
        /// are swallowed. When no mapped camera with that Id exists, camera is null and the
        /// dictionaries stay untouched. Adding the same Id to dictDeletedCameraMarkers twice throws
        /// and is swallowed the same way.
        /// </summary>
        void DeleteCameraFromMap(CameraData toDeleteCamera)
        {
            try
            {
                var camera = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == toDeleteCamera.Id && x.IsMapped);
                camera.IsMapped = false;
                if (dictNewCameraMarkers.ContainsKey(toDeleteCamera.Id))
                {
                    dictNewCameraMarkers.Remove(toDeleteCamera.Id);
                }
                else
                {
                    dictDeletedCameraMarkers.Add(toDeleteCamera.Id, toDeleteCamera);
                }

                if (dictMovedCameraMarkers.ContainsKey(toDeleteCamera.Id))
                {
                    dictMovedCameraMarkers.Remove(toDeleteCamera.Id);
                }
            }
            catch(Exception)
            {

            }
        }

        private void MapImageStreamLaunch(object sender, RoutedEventArgs e)
        {
            // A multi-selection in selectedCameras would take precedence over the camera whose menu
            // was clicked; nothing fills that list, so the clicked camera is launched.
            if (selectedCameras.Any())
            {
                PluginOCCHost1.InitiateStreams(selectedCameras);
                return;
            }

            // The menu item's Tag holds the camera name, which is matched against
            // AvailableCameras. An unknown name launches nothing.
            var img = (MenuItem)sender;
            var cameraData = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.CameraName == img.Tag as string);
            if (cameraData != null)
            {
                PluginOCCHost1.InitiateStreams(new List<string> { cameraData.Id });
            }
        }

        private async void MapImageSiteLaunch(object sender, RoutedEventArgs e)
        {
            if (selectedCameras.Any())
            {
                // selectedCameras holds ids, as the stream launch above reads them; the page is looked up by name.
                await LaunchCameraConfigurationPage(MapViewModel.Instance.AvailableCameras.Where(x => selectedCameras.Contains(x.Id)).Select(x => x.CameraName).ToList());
                return;
            }

            var img = (MenuItem)sender;
            var cameraData = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.CameraName == img.Tag as string);
            if (cameraData != null)
            {
                await LaunchCameraConfigurationPage(new List<string> { cameraData.CameraName });
            }
        }

        /// <summary>
        /// Opens each named camera's IP address as an http URL in the default handler, one camera
        /// at a time. Names with no matching camera are skipped. A failure is logged for that
        /// camera and the loop continues with the next one. Only the first successful launch is
        /// followed by the 750 ms pause.
        /// </summary>
        private async Task LaunchCameraConfigurationPage(List<string> cameraNames)
        {
            var firstBrowserLaunch = true;
            foreach (var cameraName in cameraNames)
            {
                try
                {
                    var cameraData = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.CameraName == cameraName);
                    if (cameraData != null)
                    {
                        System.Diagnostics.Process.Start($"http://{cameraData.IPAddress}");
                        // When the browser session already exists, navigating to the URL sets the focus on the already opened site/page.
                        // But when the browser session doesn't exist, this launch either launches or brings to focus an already open iexplore session.
                        // This delay is for switching focus to the new browser session created with the first site launch so the second site launch will happen 
                        // for that new window rather than an already existing iexplore window. If the browser session is already open, this delay won't
                        // have any effect.
                        if (firstBrowserLaunch)
                        {
                            firstBrowserLaunch = false;
                            await Task.Delay(750);
                        }
                    }
                }
                catch (Exception exp)
                {
                    Logger.Log($"Error launching camera configuration.", exp);
                }
            }
        }

        //Handler to show the camera context menu on right click
        private void Camera_RightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Popups are hidden before any check. Outside edit mode the event is left unhandled,
            // so the zoom control still receives it.
            HidePopups();
            if (!MapViewModel.Instance.IsCurrentMapInEditMode)
            {
                return;
            }
            if (!MapViewModel.Instance.HasPlaceCameraPrivilage)
            {
                ShowCustomMessage("You don't have permission to add/remove/move/rotate cameras", "OK", true, "No Permission", customMsgWidth);
                e.Handled = true; //To Suppress ZoomAndPan-Control Behavior
                return;
            }

            // The clicked icon and its CameraData are stored in fields. The menu handlers below
            // read the selectedCameraData field when they run.
            var camera = (Image)sender;
            cameraToolTip = camera;
            selectedCameraData = (CameraData)camera.DataContext;

            //Camera should be selected if it is placed on the map,
            // so this condition matter only for delete action from map while it's not visible to the user
            // until Serenity return the information about the deleted ones.
            if (!selectedCameraData.IsSelected) { return; }

            // A fresh two-item menu (Remove Camera, Show Details) is built and opened on every
            // right-click.
            ContextMenu cntCameraMenu = new ContextMenu();
            MenuItem cntMenuItem1 = new MenuItem();
            MenuItem cntMenuItem2 = new MenuItem();

            cntMenuItem1.Header = "Remove Camera";
            cntMenuItem2.Header = "Show Details";

            cntCameraMenu.Items.Add(cntMenuItem1);
            cntCameraMenu.Items.Add(cntMenuItem2);
            cntCameraMenu.IsOpen = true;

            cntMenuItem1.Click += (a, b) => {
                Logger.Log($"Context menu removing camera from map : {selectedCameraData.CameraName}", null);
                DeleteCameraFromMap(selectedCameraData);
                cntCameraMenu.Items.Clear();
                cntCameraMenu = null;
            };

            cntMenuItem2.Click += (a, b) => {
                Logger.Log($"Context menu Show details of camera : {selectedCameraData.CameraName}", null);
                // Show Details resets the popup state the same way a single left-click outside
                // edit mode does, then opens the tooltip on the icon's parent grid.
                _flikkeringCount = 2;
                _cameraMouseDoubleClick = false;
                cameraListInfo = true;
                openCustomPopup(new Size(0, 0)); //Empty Custom ToolTip (Because Every Time Size should be "-" type) So set to 0,0
                toolTiPopUp.PlacementTarget = camera.Parent as Grid;
                toolTiPopUp.Opened += toolTiPopUp_Opened;
                popup.SampleRectangle.DataContext = selectedCameraData;
                toolTiPopUp.DataContext = selectedCameraData;
                toolTiPopUp.IsOpen = true;
                toolTiPopUp.StaysOpen = true;
            };

            e.Handled = true; //To Suppress ZoomAndPan-Control Behavior
        }

        /// <summary>
        /// Routes a mouse press on a camera icon. Outside edit mode, presses show the tooltip,
        /// toggle multi-selection with Ctrl, and on a double-click either centre the camera (Ctrl)
        /// or launch streams. In edit mode, presses select the camera and begin a drag or rotation,
        /// which needs the place-camera privilege. The icon, its data and the tooltip target are
        /// recorded first, because every branch below relies on them.
        /// </summary>
        private void Camera_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var camera = (Image)sender;
            cameraToolTip = camera;
            selectedCameraData = (CameraData)camera.DataContext;
            HidePopups();
            var parentGrid = camera.Parent as Grid;
            toolTiPopUp.PlacementTarget = parentGrid; //Camera ToolTip Placemnt Target

            pointMouseClicked = e.GetPosition(this);
            if (!MapViewModel.Instance.IsCurrentMapInEditMode)
            {
                if (e.ChangedButton == MouseButton.Left) //Left Mouse Only
                {
                    toolTiPopUp.Opened += toolTiPopUp_Opened;

                    popup.SampleRectangle.DataContext = selectedCameraData;
                    toolTiPopUp.DataContext = selectedCameraData;
                    toolTiPopUp.IsOpen = true;
                    toolTiPopUp.StaysOpen = true;
                }

                // Ctrl+left toggles multi-selection on each press. A Ctrl double-click therefore
                // toggles twice, once per press, and leaves the flag as it was.
                if ((e.ChangedButton == MouseButton.Left) && ((Keyboard.Modifiers & ModifierKeys.Control) != 0))
                {
                    selectedCameraData.IsMultiSelected = !selectedCameraData.IsMultiSelected;
                    ControlKeyPress = true;
                }

                if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
                {

                    _cameraMouseDoubleClick = true;

                    // A double-click closes the tooltip opened by its first press and unsubscribes
                    // the Opened handler that press added.
                    this.Dispatcher.Invoke(async () =>
                    {
                        if (toolTiPopUp.IsOpen)
                        {
                            toolTiPopUp.IsOpen = false;

                            if (popup.Visibility == Visibility.Visible) //Reseting Camera ToolTip if visible
                            {
                                popup.Hide();
                            }
                            toolTiPopUp.Opened -= toolTiPopUp_Opened;
                        }
                    });

                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                    {
                        // Ctrl double-click centres the camera's CenterX/CenterY in the viewport
                        // at the current scale and sets SetActive true then false, without
                        // launching a stream.
                        zoomAndPanControl.ZoomPointToViewportCenter(zoomAndPanControl.ContentScale, new Point(selectedCameraData.CenterX, selectedCameraData.CenterY));
                        selectedCameraData.SetActive = true;
                        selectedCameraData.SetActive = false;

                        e.Handled = true; //To Suppress ZoomAndPan-Control Behavior
                        return;
                    }

                    selectedCameraData.IsOnScreen = true;
                    List<string> listCamerasId = new List<string>();

                    // If this camera is multi-selected, streams start for every camera that is
                    // both multi-selected and mapped. Otherwise only this camera's stream starts.
                    if (selectedCameraData.IsMultiSelected)
                    {
                        var selectedCameraCollection = MapViewModel.Instance.AvailableCameras.Where(x => x.IsMultiSelected && x.IsMapped);
                        foreach (var cameraData in selectedCameraCollection)
                        {
                            listCamerasId.Add(cameraData.Id);
                        }
                    }
                    else
                    {
                        listCamerasId.Add(selectedCameraData.Id);
                    }
                    PluginOCCHost1.InitiateStreams(listCamerasId);
                    
                }
                else if (e.LeftButton == MouseButtonState.Pressed)
                {
                    _flikkeringCount = 2;
                    cameraListInfo = true;
                    _cameraMouseDoubleClick = false;
                    openCustomPopup(new Size(0, 0)); //Empty Custom ToolTip (Because Every Time Size should be "-" type) So set to 0,0
                }

                // Every non-edit-mode press ends in DragCameraNonEditMode with CameraMouseDrag
                // cleared, and the event is marked handled.
                mouseHandlingMode = MouseHandlingMode.DragCameraNonEditMode;
                CameraMouseDrag = false;
                e.Handled = true; //To Suppress ZoomAndPan-Control Behavior
                return;
            }

            if (!MapViewModel.Instance.HasPlaceCameraPrivilage)
            {
                ShowCustomMessage("You don't have permission to add/remove/move/rotate cameras", "OK", true, "No Permission", customMsgWidth);
                e.Handled = true;
                return;
            }

            // In edit mode the camera is selected before the double-click, Shift and mode checks,
            // so even presses that start no drag leave it selected.
            selectedCameraData.IsSelected = true;

            if (e.ClickCount == 2)
            {
                e.Handled = true;
                return;
            }

            // Shift returns without marking the event handled, so the zoom-and-pan control
            // processes it.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                return;
            }

            if (mouseHandlingMode != MouseHandlingMode.None)
            {
                // Don't really know why this would happen, could be some weird input message turning up late ?
                return;
            }

            var iconMousePosition = Mouse.GetPosition(camera);
            // The rotate handle is a circle of radius ROTATE_HANDLE_RADIUS centred at (Width/2,
            // 7.5) in icon coordinates. For a 30-wide icon that centre is (15, 7.5). A press
            // inside the circle starts rotation; anywhere else starts dragging.
            if (IsInCircle(selectedCameraData.Width / 2, 7.5, iconMousePosition.X, iconMousePosition.Y, ROTATE_HANDLE_RADIUS))
            {
                mouseHandlingMode = MouseHandlingMode.RotatingCamera;
            }
            else
            {
                mouseHandlingMode = MouseHandlingMode.DraggingCameras;
            }

            // The start point is taken relative to content rather than the icon, and the mouse is
            // captured. Moves and the release then reach this icon even when the pointer leaves
            // it.
            origCameraMouseDownPoint = e.GetPosition(content);

            camera.CaptureMouse();

            e.Handled = true;
        }
    }
}
