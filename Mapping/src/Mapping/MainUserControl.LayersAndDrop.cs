/*
 * Handles the editing side of a map: saving pending marker changes, replacing or adding a floor
 * plan file, rebuilding a drawing's background from chosen layers, dropping cameras onto the map,
 * keeping layer checkboxes and their counters in step, cancelling an edit and confirming a map
 * delete. Three dictionaries of pending markers (new, moved, deleted) are filled by Grid_Drop and
 * drained by Save, which keeps failed entries for a later retry. GetDWGByteArray loads a drawing
 * into dwgImportManager and refreshes the layer lists, and ClearAndUpdateVisLayers rebuilds
 * VisLayers. UpdateLayersContinue, started on its own thread, freezes the chosen layers into a
 * PNG, saves the drawing and reloads it. BuildBackgroundLayer sets the div field that
 * btnUpdateMap_Click later reuses to size the content.
 */
using DWGWrapper;
using Mapping.Serenity;
using Mapping.Util;
using Mapping.DragDropSortList;
using Dranetia.Phoenix.PluginHostInterfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;

namespace Mapping
{
    public partial class MainUserControl
    {
        /// <summary>
        /// Save information locally
        /// </summary>
        /// 
        public async Task Save()
        {
            // Save user prefs
            await SaveUserPreferences();

            // Holds the result of each server call in turn and is reused by all three passes.
            bool isSuccess;

            // Each flag starts true and turns false at the first failed call of its pass, so a
            // pass shows at most one error message however many entries fail.
            bool markerAdded = true;
            bool markerMoved = true;
            bool markerDeleted = true;

            // Successful entries are collected here and removed after the loop, because removing
            // from a dictionary while it is being enumerated throws. The list is shared by all
            // three passes.
            List<KeyValuePair<string, CameraData>> itemsToRemove = new List<KeyValuePair<string, CameraData>>();

            foreach (KeyValuePair<string, CameraData> kvp in dictNewCameraMarkers)
            {
                // The marker is deselected before the call, so it ends deselected whether or not
                // the call succeeds.
                kvp.Value.IsSelected = false;
                isSuccess = await SetNewMarkerAsync(kvp.Value);
                if (!isSuccess)
                {
                    markerAdded = false;
                }
                else
                {
                    itemsToRemove.Add(kvp);
                }
            }

            // Only successes leave the dictionary on failure. With three new markers where the
            // second fails, itemsToRemove holds the first and third, they are removed, and the
            // second stays to be sent again on the next Save.
            if (!markerAdded)
            {
                ShowCustomMessage("Error occured during saving new markers", "OK", false, "Error!", customMsgWidth);
                Logger.Log("Error occured during saving new markers");
                foreach (KeyValuePair<string, CameraData> item in itemsToRemove)
                {
                    dictNewCameraMarkers.Remove(item.Key);
                }
            }
            else
            {
                dictNewCameraMarkers.Clear();
            }

            // Cleared so the next pass does not remove keys that were collected from the previous
            // dictionary.
            itemsToRemove.Clear();

            foreach (KeyValuePair<string, CameraData> kvp in dictMovedCameraMarkers)
            {
                kvp.Value.IsSelected = false;
                isSuccess = await UpdateMarkerAsync(kvp.Value);
                if (!isSuccess)
                {
                    markerMoved = false;
                }
                else
                {
                    //Update markers collection
                    MarkerAPI mark = null;
                    // Linear search for the loaded marker whose resource_ref id matches the camera
                    // Id. Markers with no resource_ref are skipped, and the first match wins.
                    foreach (MarkerAPI marker in markers)
                    {
                        if (marker.resource_ref != null && marker.resource_ref.id == kvp.Value.Id)
                        {
                            mark = marker;
                            break;
                        }
                    }

                    // When no loaded marker matches, the server call has still succeeded but the
                    // local markers list keeps its old position.
                    if (mark != null)
                    {
                        mark.x = kvp.Value.CenterX;
                        mark.y = kvp.Value.CenterY;
                    }

                    itemsToRemove.Add(kvp);
                }
            }
            if (!markerMoved)
            {
                ShowCustomMessage("Error occured during saving moved markers", "OK", false, "Error!", customMsgWidth);
                Logger.Log("Error occured during saving moved markers");
                foreach (KeyValuePair<string, CameraData> item in itemsToRemove)
                {
                    dictMovedCameraMarkers.Remove(item.Key);
                }
            }
            else
            {
                dictMovedCameraMarkers.Clear();
            }

            itemsToRemove.Clear();

            // Unlike the other two passes, this pass does not deselect the entries before sending
            // them.
            foreach (KeyValuePair<string, CameraData> kvp in dictDeletedCameraMarkers)
            {
                isSuccess = await DeleteMarkerAsync(kvp.Value);
                if (!isSuccess)
                {
                    markerDeleted = false;
                }
                else
                {
                    itemsToRemove.Add(kvp);
                }
            }
            if (!markerDeleted)
            {
                ShowCustomMessage("Error occured during saving deleted markers", "OK", false, "Error!", customMsgWidth);
                Logger.Log("Error occured during saving deleted markers");
                foreach (KeyValuePair<string, CameraData> item in itemsToRemove)
                {
                    dictDeletedCameraMarkers.Remove(item.Key);
                }
            }
            else
            {
                dictDeletedCameraMarkers.Clear();
            }
        }

        /// <summary>
        /// This handler replaces the active map's floor plan with a file the user picks. Sent by
        /// btnAddFloor, it picks the file of a new map instead, which Finish adds (FinishDWG). If the
        /// dialog is cancelled, filePath stays empty: no update cycle or add starts, and the handler
        /// only reloads the bytes of the map already shown.
        /// </summary>
        private async void btnUpdateMap_Click(object sender, RoutedEventArgs e = null)
        {
            // filePath stays empty unless the dialog returns a file, and that emptiness chooses
            // the reload branch below.
            byte[] fileBytes = null;
            string filePath = string.Empty;
            BitmapImage image = null;

            // The dialog runs through the dispatcher so it is shown on the UI thread. Any error
            // inside is swallowed and leaves filePath empty.
            try
            {
                // Get fileBytes for file just copied
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    try
                    {
                        Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                        dlg.Filter = "All Image Files (*.dwg,*.jpg,*.png,*.bmp)|*.dwg;*.jpg;*.png;*.jpeg;*.bmp|Files|";
                        dlg.CheckPathExists = true;
                        dlg.CheckFileExists = true;
                        dlg.Multiselect = false;
                        // ShowDialog returns a nullable bool, and only a confirmed pick makes it
                        // true.
                        if ((bool)dlg.ShowDialog())
                        {
                            filePath = dlg.FileName;
                        }
                    }
                    catch (Exception)
                    {
                    }
                });

            }
            catch (Exception ex2)
            {
                Logger.Log("Unable to load file", ex2);
            }

            try
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    // Each pick starts an update cycle: one map reload (updateCount), and the
                    // current name is no clash at Finish (floorUpdated). Adding starts with an
                    // empty name; an update offers the current one.
                    updateCount = 0;
                    floorUpdated = true;
                    if (sender == btnAddFloor)
                    {
                        addDrawing = true;
                        txtOpenDWG.Text = string.Empty;
                        txtOpenDWG.IsReadOnly = false;
                        updateDrawing = false;
                        // The panel holding the name and Finish is hidden outside edit mode, as
                        // when there is no map yet to edit, so adding shows it.
                        pnlEditContainer.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        addDrawing = false;

                        // With no current drawing, the name box keeps whatever text it already
                        // had.
                        if (CurrentActiveDrawing != null)
                        {
                            txtOpenDWG.Text = CurrentActiveDrawing.name;
                        }
                    }

                    // The busy indicator is turned off again on every way out: the normal end, the
                    // cancelled-dialog return and the catch.
                    busyIndicator.IsBusy = true;

                    // ClearImages is not awaited. Its work is queued on the dispatcher and this
                    // method carries on.
                    ClearImages();

                    await UpdateIndicatorText("Loading Cameras...");
                    // id is needed on first time upload
                    await LoadCameras(CancellationToken.None);
                    await UpdateIndicatorText("Cameras Loaded");

                    await UpdateIndicatorText("Loading Markers...");
                    // Markers are fetched for the current drawing even when a new map is being
                    // added. These are the markers whose positions Save updates.
                    markers = await GetMarkersAsync(CurrentActiveDrawing);
                    await UpdateIndicatorText("Markers Loaded");

                    List<string> visLayers = new List<string>();
                    // For a picked jpg or png, GetDWGByteArray later replaces this value with the
                    // path of its temporary copy.
                    updatedDWG = filePath;

                    // Only a file whose extension is .dwg, in any case, takes the drawing branches; a
                    // folder named with "dwg" does not.
                    bool isDwg = string.Equals(Path.GetExtension(filePath), ".dwg", StringComparison.OrdinalIgnoreCase);
                    if (isDwg)
                    {

                        //Changing layer names from previous DWG
                        selectedLayers.Clear();
                        visibleLayers.Clear();

                        await ClearAndUpdateVisLayers();

                        // Sets visibleLayers to the layers dwgImportManager reports as on.
                        // GetDWGByteArray below loads the picked file and sets the list again.
                        visibleLayers = dwgImportManager.GetLayers(true);
                    }



                    image = new BitmapImage();

                    // Loads the picked file and stores its raw bytes. Any failure inside yields
                    // null.
                    DWGBytes = await GetDWGByteArray(filePath);

                    await UpdateIndicatorText("Updating Map...");


                    // Content size is the drawing extent divided by div. With a width of 4000 and
                    // a div of 4, the content is 1000 wide. The div used here is the value from
                    // the last BuildBackgroundLayer and is not recalculated for the new file. A
                    // picked image stays shown and is sized from its pixels, as a loaded one is.
                    if (isDwg)
                    {
                        MapViewModel.Instance.ContentWidth = dwgImportManager.DrawingWidthX / div;
                        MapViewModel.Instance.ContentHeight = dwgImportManager.DrawingHeightY / div;
                        MapViewModel.Instance.MapSourceImage = null;
                        MapViewModel.Instance.MapSource = string.Empty;
                    }
                    else
                    {
                        await SetContentDimensions(filePath);
                    }
                    btnUpdateLayers.IsChecked = true;
                }
                else
                {
                    // A cancelled pick reloads what is already shown, so DWGBytes matches the
                    // current map. An empty MapSource makes GetDWGByteArray fail and store null.
                    image = MapViewModel.Instance.MapSourceImage;
                    filePath = MapViewModel.Instance.MapSource;
                    DWGBytes = await GetDWGByteArray(filePath);

                    busyIndicator.IsBusy = false;
                    await UpdateIndicatorText("");

                    return;
                }

                await UpdateIndicatorText("Updating Camera Markers...");
                // A new map gets its file once Finish has added it.
                if (!addDrawing)
                {
                    // On an update, the picked file is passed to AddDrawingImageAsync together
                    // with the current drawing.
                    await AddDrawingImageAsync(CurrentActiveDrawing, filePath);
                }

                // Re-selects, by its name, the camera that was last made active.
                MapViewModel.Instance.GetCurrentlySelectedCamera(activeCamera);

                await UpdateIndicatorText("");
                busyIndicator.IsBusy = false;


            }
            catch (Exception ex)
            {
                // On failure, only the busy indicator is reset. The indicator text is left as it
                // was.
                Logger.Log("btnUpdateMap_Click", ex);
                busyIndicator.IsBusy = false;
            }
        }

        /// <summary>
        /// Fire-and-forget: callers cannot await it, and any exception while clearing is swallowed
        /// on the dispatcher.
        /// </summary>
        private async void ClearImages()
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                try
                {
                    // Clear out images
                    MapViewModel.Instance.MapSourceImage = null;
                    MapViewModel.Instance.MapSource = string.Empty;
                }
                catch (Exception) { }
            });
        }

        /// <summary>
        /// Takes one of two paths by extension and returns the bytes of the original file in both.
        /// Any exception, such as a missing file, an empty path or a failed read, returns null, so
        /// callers must accept a null result.
        /// </summary>
        public async Task<byte[]> GetDWGByteArray(string filePath)
        {
            try
            {
                FileInfo mapfile = new FileInfo(filePath);
                // Only jpg and png, in any case, take the image path. Other extensions, such as bmp
                // and jpeg, go to the drawing loader.
                if (mapfile.Extension.ToLower().Contains("jpg") || mapfile.Extension.ToLower().Contains("png"))
                {
                    // The copy is named tempPath + "FloorPlan" + timestamp + original extension.
                    // The hh part gives a 12-hour clock value.
                    DateTime now = DateTime.Now;
                    string nowString = now.ToString("yyyy-MM-dd-hh-mm-ss");
                    string imageFilename = tempPath + "FloorPlan" + nowString + mapfile.Extension;

                    // The copy overwrites any file of the same name.
                    File.Copy(filePath, imageFilename, true);

                    // MapSource keeps the original path, while updatedDWG below gets the temporary
                    // copy.
                    MapViewModel.Instance.MapSource = filePath;

                    // For jpg/png map
                    await UpdateImageToUI(filePath);

                    updatedDWG = imageFilename;
                    // Images have no layers, so the layer list is emptied.
                    MapViewModel.Instance.VisLayers.Clear();
                }
                else
                {

                    bool bLoaded = false;

                    // The drawing loads on a worker thread so the UI stays responsive. bLoaded
                    // carries the result back.
                    await Task.Run(() =>
                    {
                        bLoaded = dwgImportManager.LoadFile(filePath);
                    });
                    // updatedDWG is set whether or not the load succeeded. The layer lists are
                    // refreshed only on success.
                    updatedDWG = filePath;

                    if (bLoaded)
                    {
                        List<string> alllayers = new List<string>();

                        updatedDWG = filePath;

                        //Changing layer names from previous DWG
                        selectedLayers.Clear();
                        visibleLayers.Clear();

                        await ClearAndUpdateVisLayers();

                        visibleLayers = dwgImportManager.GetLayers(true);
                    }
                }

                // For a jpg or png, this reads the original file, not the temporary copy.
                return File.ReadAllBytes(filePath);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        // Gets visLayers from dwg and updates UI thread
        private async Task ClearAndUpdateVisLayers()
        {
            // onLayers and offLayers stay empty when dwgImportManager is null or throws, and the
            // UI part below then shows no layers.
            Logger.Log("ClearAndUpdateVisLayers");
            List<string> onLayers = new List<string>();
            List<string> offLayers = new List<string>();

            ObservableCollection<VisibleLayersCheckBox> obcvlc = new ObservableCollection<VisibleLayersCheckBox>();

            //Getting visual layers in seperate thread to reduce the loading time
            await Task.Run(() =>
            {
                try
                {
                    if (dwgImportManager != null)
                    {
                        onLayers = dwgImportManager.GetLayers(true);
                        // offLayers first holds every layer; the same list is also kept in the
                        // allLayers field. The on layers are taken out later on the UI thread.
                        // enabledLayersCount seeds the counter that chkVisibleLayers_Click keeps
                        // up to date.
                        offLayers = (allLayers = dwgImportManager.GetLayers(false));
                        enabledLayersCount = onLayers.Count;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log("Error updating Visual Layers", ex);
                }
            });

            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                //getting the layers : Binding for Visible Layers
                MapViewModel.Instance.VisLayers.Clear();
                // On layers come first and checked, then the rest unchecked. With all layers A, B,
                // C, D and on layers B, D, the list is B(on), D(on), A(off), C(off), and
                // select-all stays unchecked. Except also drops duplicate names.
                if (onLayers.Count > 0)
                {
                    offLayers = offLayers.Except(onLayers).ToList();
                    foreach (string layer in onLayers)
                    {
                        obcvlc.Add(new VisibleLayersCheckBox { LayerName = layer, LayerOn = true });
                    }
                }
                foreach (string layer in offLayers)
                {
                    obcvlc.Add(new VisibleLayersCheckBox { LayerName = layer, LayerOn = false });
                }
                // The new collection replaces the old instance rather than being merged into it.
                // The Clear above acts on the old instance.
                MapViewModel.Instance.VisLayers = obcvlc;
                // Select-all is checked only when no layer is off, and that includes the case
                // where no layers were read at all.
                if (offLayers.Count == 0)
                {
                    chkSelectAllLayersVisible.IsChecked = true;
                }
                else if (offLayers.Count > 0)
                {
                    chkSelectAllLayersVisible.IsChecked = false;
                }
            });
        }

        private void dtgUnmarkedCameras_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                //Prevents the scroll from starting drag and drop
                if (VisualTreeHelper.GetParent(e.OriginalSource as DependencyObject) as Track is Track) return;

                DataGrid dataGrid = sender as DataGrid;

                // Adding DragSource
                DataObject data = new DataObject(dataGrid.CurrentItem != null ?
                                                ((CameraData)(dataGrid.CurrentItem)).CameraName : String.Empty);

                data.SetData("DragSource", dataGrid);


                if (dataGrid != null && e.LeftButton == MouseButtonState.Pressed)
                {
                    // DoDragDrop blocks until the drop ends, so Grid_Drop runs before this call
                    // returns.
                    DragDrop.DoDragDrop(dataGrid, data, DragDropEffects.Move);
                }
            }
            catch { }
        }

        /// <summary>
        /// The drop goes through checks in order: no current drawing, then not in edit mode, then
        /// no place privilege. Each of these stops the drop. A drop from a ListBox or a valid
        /// plugin launch item then places an unmapped camera and queues it for Save.
        /// </summary>
        private void Grid_Drop(object sender, DragEventArgs e)
        {
            try
            {

                // Hide plugin popup
                if (cameraListPopup.Visibility == Visibility.Visible)
                {
                    // The plugin camera list popup is closed first, whatever the drop turns out to
                    // be.
                    cameraListPopup.Hide();
                }

                if (CurrentActiveDrawing == null)
                {
                    ShowCustomMessage("Cannot add camera to this map. It is locked by another user.", "OK", false, "Locked", customMsgWidth);
                    return;
                }

                if (!MapViewModel.Instance.IsCurrentMapInEditMode)
                {
                    e.Handled = true;
                    return;
                }


                // Check permission
                if (!MapViewModel.Instance.HasPlaceCameraPrivilage)
                {
                    ShowCustomMessage("You don't have permission to add/remove/move/rotate cameras", "OK", true, "No Permission", customMsgWidth);
                    e.Handled = true;
                    return;
                }



                // Plugin launch content is accepted even when the sender is not a ListBox.
                if (sender is ListBox || LaunchContentHelpers.IsValidLaunchContent(e))
                {
                    CameraData cam = null;
                    ListBox dragSource = null;

                    if (LaunchContentHelpers.IsValidLaunchContent(e))
                    {
                        // Plugin is dragging he has a camera
                        LaunchDataSource data = LaunchContentHelpers.GetValidLaunchContent(e).FirstOrDefault() as LaunchDataSource;
                        if (data != null)
                        {
                            // A plugin drop is matched to an available camera by its data source
                            // id. With no match, cam stays null and the drop is refused below.
                            cam = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == data.DataSourceId);
                        }
                    }
                    else
                    {
                        // Get the ListBox in the cameras panel that is the drag source.
                        // The drag source was previously set in the DataObject on the drag started event handler in CamerasPanel.
                        object dataObject = e.Data.GetData("DragSource");

                        // A grid drag is accepted only when it came from the all-cameras grid, and
                        // its selected item is the camera.
                        if (dataObject != null && dataObject is DataGrid &&
                            ((DataGrid)dataObject).Name == this.dtgAllCameras.Name) 
                        {
                            cam = dtgAllCameras.SelectedItem as CameraData;
                        }

                    }

                    dragSource = sender as ListBox;
                    // Get the source item from the data object
                    Logger.Log("Got drag source");

                    if (cam != null && !cam.IsMapped)
                    {
                        double curDiv = div;


                        // Looks the camera up again in AvailableCameras so the shared instance is
                        // changed. If it is not found, cam becomes null and the outer catch logs
                        // the error.
                        cam = MapViewModel.Instance.AvailableCameras.FirstOrDefault(c => c.Id == cam.Id);


                        double x = e.GetPosition(dragSource).X;
                        double y = e.GetPosition(dragSource).Y;

                        // A size of zero defaults to 20 by 20 so the marker can be seen and
                        // centred.
                        if (cam.Height == 0)
                        {
                            cam.Height = 20;
                        }
                        if (cam.Width == 0)
                        {
                            cam.Width = 20;
                        }

                        // CenterX and CenterY hold the top-left corner, set so the marker's middle
                        // lands under the pointer. A drop at (300,200) with a size of 20 by 20
                        // gives (290,190).
                        cam.CenterX = (x) - (cam.Width / 2);
                        cam.CenterY = (y) - (cam.Height / 2);
                        cam.IsSelected = true;
                        cam.IsMapped = true;

                        try
                        {
                            // Dropping a camera that is pending deletion cancels that deletion and
                            // records it as moved, since its server marker still exists. Otherwise
                            // it is new, and a second Add of the same Id throws and shows the
                            // already-placed message.
                            if (dictDeletedCameraMarkers.ContainsKey(cam.Id))
                            {
                                dictDeletedCameraMarkers.Remove(cam.Id);
                                if (dictMovedCameraMarkers.ContainsKey(cam.Id))
                                {
                                    dictMovedCameraMarkers[cam.Id] = cam;
                                }
                                else
                                {
                                    dictMovedCameraMarkers.Add(cam.Id, cam);
                                }
                            }
                            else
                            {
                                dictNewCameraMarkers.Add(cam.Id, cam);
                            }
                        }
                        catch
                        {
                            ShowCustomMessage("That camera has already been placed", "OK", false, "Error", customMsgWidth);
                        }
                    }
                    else
                    {
                        try
                        {
                            if (cam != null)
                            {
                                if (cam.IsMapped)
                                {
                                    ShowCustomMessage("That camera has already been placed", "OK", false, "Error", 480);
                                }
                            }
                            else
                            {
                                Logger.Log("Non camera item droped!");
                                ShowCustomMessage("Only cameras are allowed to drop", "OK", false, "Error", 480);
                                e.Handled = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Log("Plugin drop exception", ex);
                            ShowCustomMessage("Only cameras are allowed to drop", "OK", false, "Error", 480);
                            e.Handled = true;
                        }

                    }
                    // Set for every drop that reaches this block, including refused ones. The
                    // search box's text-changed handler is then called directly, using the box's
                    // current text.
                    isCameraDropped = true;
                    FilterBox_TextChanged(tbCameraSearch, null);

                }
            }
            catch (Exception ex)
            {
                Logger.Log("Drop exception", ex);
            }
            finally
            {
                // Runs on every path, including the early returns, so the drag cursor is always
                // reset.
                cursor = null;
                Cursor = Cursors.Arrow;
            }

            Logger.Log("Exiting grid drop");
        }

        /// <summary>
        /// Compares squared distances, so no square root is taken, and a point on the edge counts
        /// as inside. Centre (10,10), mouse (13,14), radius 5 gives 9 + 16 = 25 &lt;= 25, so the
        /// result is true.
        /// </summary>
        private bool IsInCircle(double centerX, double centerY, double mouseX, double mouseY, double radius)
        {

            double absDistX = Math.Abs(centerX - mouseX);
            double absDistY = Math.Abs(centerY - mouseY);

            return (absDistX * absDistX + absDistY * absDistY <= radius * radius);
        }

        private void chkLayerSelectList_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkOrgin = (CheckBox)sender;

            // Adds to or removes from selectedLayers and visibleLayers together, and only when the
            // membership changes, so neither list gets duplicates.
            if (chkOrgin.IsChecked == true)
            {
                if (!selectedLayers.Contains(chkOrgin.Content))
                {
                    selectedLayers.Add(chkOrgin.Content.ToString());
                    visibleLayers.Add(chkOrgin.Content.ToString());
                }
            }
            else
            {
                if (selectedLayers.Contains(chkOrgin.Content))
                {
                    selectedLayers.Remove(chkOrgin.Content.ToString());
                    visibleLayers.Remove(chkOrgin.Content.ToString());
                }
            }

            // The counter changes on every click, even when the lists did not change. With 4
            // layers and 3 chosen, checking the fourth makes it 4, which equals VisLayers.Count
            // and checks select-all.
            if (chkOrgin.IsChecked == true)
            {
                ChoosedLayersCount = ChoosedLayersCount + 1;
                if (ChoosedLayersCount == MapViewModel.Instance.VisLayers.Count)
                {
                    chkSelectAllLayers.IsChecked = true;
                }
            }
            else if (chkOrgin.IsChecked == false)
            {
                ChoosedLayersCount = ChoosedLayersCount - 1;
                if (chkSelectAllLayers.IsChecked == true)
                {
                    chkSelectAllLayers.IsChecked = false;
                }
            }
        }


        private async void chkVisibleLayers_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkOrgin = (CheckBox)sender;
            MapViewModel.Instance.VisLayers.Count(x => x.LayerOn == true);

            Logger.Log(string.Format("Visible Layers Click: {0}", chkOrgin.Content.ToString()));

            // The two tests only act when the checkbox state and list membership disagree, so
            // visibleLayers never holds a layer twice.
            if (visibleLayers.Contains(chkOrgin.Content) && chkOrgin.IsChecked == false)
            {
                visibleLayers.Remove(chkOrgin.Content.ToString());
            }
            if (!visibleLayers.Contains(chkOrgin.Content) && chkOrgin.IsChecked == true)
            {
                visibleLayers.Add(chkOrgin.Content.ToString());
            }

            // enabledLayersCount starts at the on-layer count set in ClearAndUpdateVisLayers. With
            // 5 layers and 4 on, checking the fifth makes it 5 and checks select-all. Any uncheck
            // clears select-all.
            if (chkOrgin.IsChecked == true)
            {
                enabledLayersCount++;

                if (enabledLayersCount == MapViewModel.Instance.VisLayers.Count)
                {
                    chkSelectAllLayersVisible.IsChecked = true;
                }
            }
            else if (chkOrgin.IsChecked == false)
            {
                enabledLayersCount--;
                if (chkSelectAllLayersVisible.IsChecked == true)
                {
                    chkSelectAllLayersVisible.IsChecked = false;
                }
            }
        }

        



        private async void btnUpdateLayers_Click(object sender, RoutedEventArgs e)
        {
            content.Focus();
            // The rebuild uses the LayerOn flags in VisLayers, not the visibleLayers list.
            List<string> activeLayers = new List<string>();
            foreach (var item in MapViewModel.Instance.VisLayers)
            {
                if (item.LayerOn == true)
                {
                    activeLayers.Add(item.LayerName);
                }
            }

            if (activeLayers.Count == 0)
            {
                Logger.Log("No Layers Selected");

                ShowCustomMessage("No layers selected. Please select at least one layer", "OK", false, "Layers", customMsgWidth);
            }
            else
            {
                // The edit panel stays disabled until UpdateLayersContinue finishes and turns it
                // back on.
                MapViewModel.Instance.EnableDisableEditPanel = false;
                await UpdateLayers();
            }
        }

        private async Task UpdateLayers()
        {
            Logger.Log("Layers Updating - Begin..");

            // Camera icons stay hidden until UpdateLayersContinue has finished the rebuild.
            MapViewModel.Instance.IsToShowCamIcon = false;

            // The busy indicator is queued on the dispatcher and not awaited.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                busyIndicator.IsBusy = true;
                UpdateIndicatorText("Layers Updating...");
            }));

            cvsLayerSelectList.Visibility = Visibility.Collapsed;

            // The rebuild runs on a new thread and this method returns without waiting for it.
            // Because UpdateLayersContinue is async void, its code after the first incomplete
            // await goes on in the thread pool. UI controls are only touched through the
            // Dispatcher.
            Thread t = new Thread(new ThreadStart(UpdateLayersContinue));
            t.Start();
        }

        private async void UpdateLayersContinue()
        {
            // A local list that is separate from the selectedLayers field, built from the LayerOn
            // flags.
            List<string> selectedLayers = new List<string>();
            foreach (var item in MapViewModel.Instance.VisLayers)
            {
                if (item.LayerOn == true)
                {
                    selectedLayers.Add(item.LayerName);
                }
            }


            MapViewModel.Instance.MapSourceImage = null;
            MapViewModel.Instance.MapSource = string.Empty;

            // FreezeBackground writes the PNG using the drawing id as the file name, and
            // BuildBackgroundLayer recalculates div and the content size.
            var t = await BuildBackgroundLayer(selectedLayers, CurrentActiveDrawing.id);
            string imageLocation = t;
            // An empty path is only logged. UpdateBackground then does nothing, because
            // File.Exists is false for it.
            if (string.IsNullOrWhiteSpace(imageLocation))
            {
                Logger.Log("Error building background. Resetting checkbox.");
            }
            // UpdateBackground is async void and is not awaited.
            UpdateBackground(imageLocation);

            // existingDWG is only replaced when the unload succeeds. Otherwise the previous path
            // is saved, reloaded and passed on below.
            if (dwgImportManager.UnloadFile())
            {
                existingDWG = dwgImportManager.SaveDWG(CurrentActiveDrawing.id);
            }

            this.DWGBytes = await GetDWGByteArray(existingDWG);

            await AddDrawingImageAsync(CurrentActiveDrawing, existingDWG);

            Logger.Log("Finished processing Visible Layers");

            Logger.Log("Layers Updated. ");

            //Enabling Camera Icon
            MapViewModel.Instance.IsToShowCamIcon = true;


            // The busy indicator, edit panel and message are changed on the UI thread, and the
            // awaited work finishes before the timestamps are set.
            await this.Dispatcher.InvokeAsync(() =>
            {
                busyIndicator.IsBusy = false;
                UpdateIndicatorText("");

                MapViewModel.Instance.EnableDisableEditPanel = true;

                ShowCustomMessage("Layers Updated.", "OK", false, "Visible Layers", customMsgWidth);
            });
            #region DWG format - When updating layers, LastModifiedTime is set
            string currentDWG = existingDWG;
            // The PNG path is the drawing path with its last three characters swapped, so
            // "plan.dwg" becomes "plan." and then "plan.png". This assumes a three-letter
            // extension.
            string currentPNG = currentDWG.Substring(0, currentDWG.Length - 3);
            #endregion

            currentPNG += "png";
            await this.Dispatcher.InvokeAsync(() =>
            {
                btnUpdateLayers.Focus();
            });
            // Both files get the current time as their last write time. A failure is only logged.
            try
            {
                //Setting the current date and time
                File.SetLastWriteTime(existingDWG, DateTime.Now);
                File.SetLastWriteTime(currentPNG, DateTime.Now);
                Logger.Log("After Layer update, date time modified");
            }
            catch (Exception exp)
            {
                Logger.Log("Set Last Modified Time:", exp);
            }
        }

        private Task<string> BuildBackgroundLayer(List<string> activeLayers, string filename)
        {
            // FreezeBackground runs on the calling thread before the task starts. Only the divisor
            // and size work runs in Task.Run.
            string pngFilename = dwgImportManager.FreezeBackground(activeLayers, filename);

            return Task.Run(() =>
            {
                try
                {
                    // div is a shared field, also read by btnUpdateMap_Click. The content size is
                    // the drawing extent divided by it.
                    div = GetDivisor(dwgImportManager.DrawingWidthX, dwgImportManager.DrawingHeightY);

                    MapViewModel.Instance.ContentWidth = dwgImportManager.DrawingWidthX / div;
                    MapViewModel.Instance.ContentHeight = dwgImportManager.DrawingHeightY / div;

                    return pngFilename;
                }
                catch (Exception e)
                {
                    Logger.Log("Error updating background image", e);
                }

                // Reached only when the divisor or size work throws. The PNG that was written is
                // then not reported.
                return String.Empty;
            });
        }

        private async void UpdateBackground(string backgroundLocation)
        {
            Logger.Log(string.Format("Path to Background: {0}", backgroundLocation));

            // A missing or empty path skips everything, and only the path is logged.
            if (File.Exists(backgroundLocation))
            {
                Logger.Log(string.Format("Background Exists. Loading..."));

                await UpdateImageToUI(backgroundLocation);
                MapViewModel.Instance.MapSource = backgroundLocation;

                // Called with the current drawing and the background path once the image is shown.
                await AddHeobData(CurrentActiveDrawing, backgroundLocation);

                Logger.Log(string.Format("Background Updated."));
            }
        }
        
        private async void FilterClose_Click(object sender, RoutedEventArgs e)
        {
            await ClearFilterTextAsync();
        }

        private async Task ClearFilterTextAsync()
        {
            // Clearing through the dispatcher runs on the UI thread. Changing the text raises the
            // box's TextChanged event as a typed change would.
            await this.Dispatcher.InvokeAsync(() =>
            {
                tbCameraSearch.Text = string.Empty;
            });
        }

        private void dtgCameras_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Select the camera on the map

            try
            {
                if (sender != null)
                {
                    // Get the listview
                    DataGrid dataGrid = sender as DataGrid;

                    // Acts only on a single selection whose row container exists. A row that has
                    // not been generated, for example because it was scrolled away, gives null and
                    // nothing happens.
                    if (dataGrid != null && dataGrid.SelectedItems != null && dataGrid.SelectedItems.Count == 1)
                    {
                        // Get View

                        DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromItem(dataGrid.SelectedItem) as DataGridRow;

                        if (row != null && row.Item != null && row.Item is CameraData)
                        {
                            var cam = row.Item as CameraData;
                            if (cam.IsMapped)
                            {
                                activeCamera = cam.CameraName;
                                cam.IsSelected = true;
                                // Keeps the current zoom scale and moves the camera's stored point
                                // to the middle of the viewport.
                                zoomAndPanControl.ZoomPointToViewportCenter(zoomAndPanControl.ContentScale, new Point(cam.CenterX, cam.CenterY));
                                // SetActive always ends false after passing through true.
                                // Resetting it first makes sure the set to true is a change from
                                // false.
                                if (cam.SetActive == true)
                                {
                                    cam.SetActive = false;
                                }
                                cam.SetActive = true;
                                cam.SetActive = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log("dtgCameras double click", ex);
            }
        }


        private void SetActiveCamera(CameraData camera, bool isCenter = false)
        {
            // Only works in edit mode. Unlike the double-click, it snaps the content offset
            // straight to the camera's point.
            if (MapViewModel.Instance.IsCurrentMapInEditMode && camera != null)
            {
                // Set as new active
                activeCamera = camera.CameraName;
                camera.IsSelected = true;
                zoomAndPanControl.SnapContentOffsetTo(new Point(camera.CenterX, camera.CenterY));
            }
        }

        private void WaitForItemContainer()
        {
        }



        private async void btnCancelDWG_Click(object sender, RoutedEventArgs e)
        {
            // Hides the layer list. UpdateLayers collapses it instead.
            cvsLayerSelectList.Visibility = Visibility.Hidden;

            // Turns the edit panel back on after btnUpdateLayers_Click turned it off.
            MapViewModel.Instance.EnableDisableEditPanel = true;

            // Cancelling with no drawings (none cached, or the last one deleted) ends an add, closes the
            // panel and clears the images, and leaves the edit button as it is.
            if (DrawingsCache != null && DrawingsCache.drawings.Count > 0 && MapViewModel.Instance.AvailableMaps.Count > 0)
            {
                await CloseEditMode();
                // When a new drawing was being added, cancel goes back to the drawing that was
                // shown before, tempActiveDrawing, and ends the add. Otherwise it goes back to the
                // current drawing. Either is reloaded from its own local file (sourceFilePath: an
                // image is shown again, a DWG is loaded with its layers, dropping unsaved layer
                // changes), and that file is put back on the server, undoing the upload of a file
                // an update picked.
                if (addDrawing)
                {
                    addDrawing = false;
                    if (tempActiveDrawing != null)
                    {

                        // The awaited dispatcher operation ends when the async lambda reaches its
                        // first incomplete await. The reload can therefore still be running when
                        // btnEdit is enabled below.
                        await Application.Current.Dispatcher.InvokeAsync(async () =>
                        {
                            ShowStoryBoard(tempActiveDrawing);

                            markers = await GetMarkersAsync(tempActiveDrawing);

                            DWGBytes = await GetDWGByteArray(tempActiveDrawing.sourceFilePath);
                            await AddDrawingImageAsync(tempActiveDrawing, tempActiveDrawing.sourceFilePath);
                        });
                    }
                    else
                    {
                        ClearImages();
                        btnEdit.IsEnabled = true;
                        Logger.Log("ActiveDrawing is null");
                        return;
                    }
                }
                else
                {
                    if (CurrentActiveDrawing != null)
                    {

                        await Application.Current.Dispatcher.InvokeAsync(async () =>
                        {
                            ShowStoryBoard(CurrentActiveDrawing);

                            markers = await GetMarkersAsync(CurrentActiveDrawing);

                            DWGBytes = await GetDWGByteArray(CurrentActiveDrawing.sourceFilePath);
                            await AddDrawingImageAsync(CurrentActiveDrawing, CurrentActiveDrawing.sourceFilePath);
                        });
                    }
                    else
                    {
                        btnEdit.IsEnabled = true;
                        Logger.Log("ActiveDrawing is null");
                        return;
                    }
                }

                btnEdit.IsEnabled = true;
            }
            else
            {
                // With no map to go back to (the first map being added), the add ends and the panel it showed closes.
                addDrawing = false;
                pnlEditContainer.Visibility = Visibility.Collapsed;
                // Sets the scroller's padding back to zero.
                scroller.Padding = new Thickness(0, 0, 0, 0);
                ClearImages();
                Logger.Log("DrawingCache is null");
            }
        }

        private async void btnDeleteFloor_Click(object sender, RoutedEventArgs e)
        {
            bool isBusyIndicatorWaitRequired = false;
            if (dtgFloorSelectList.SelectedItem == null)
            {
                ShowCustomMessage("No map selected to delete.", "OK", false, "Delete Map?", customMsgWidth);
                return;
            }
            try
            {
                DrawingAPI deleteDrawing = (DrawingAPI)dtgFloorSelectList.SelectedItem;
                // Check permission
                if (string.IsNullOrEmpty(deleteDrawing._links.delete))
                {
                    ShowCustomMessage(string.Format("You do not have permission to delete {0}", deleteDrawing.name),
                        "OK", false, "Delete Map", customMsgWidth);
                    return;
                }

                // Test if resource is locked by another user
                if (!string.IsNullOrEmpty(deleteDrawing._links.@lock))
                {
                    // A null owner makes Contains throw, and the catch below only logs it.
                    string lockOwner = await GetResourceLockOwnerAsync(deleteDrawing._links.@lock);

                    string currentUser = string.Format("{0}@{1}", UserCache.name, UserCache.domain);

                    // Owner names with no domain get "@LOCAL" added before a case-insensitive
                    // compare. Owner "user1" becomes "user1@LOCAL", which matches a current user
                    // named user1 in domain LOCAL.
                    if (!lockOwner.Contains("@"))
                    {
                        lockOwner = string.Format("{0}@LOCAL", lockOwner);
                    }

                    if (string.Compare(lockOwner, currentUser, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        ShowCustomMessage("Cannot delete this resource. It is locked by another user.", "OK", false, "Locked", customMsgWidth);
                        return;
                    }
                }
                string message = string.Empty;
                // Long names are shortened for the prompt. A 50-character name shows its first 40
                // characters followed by "...".
                if (deleteDrawing.name.Length > 40)
                {
                    message = deleteDrawing.name.Substring(0, 40) + "...";
                }
                else
                {
                    message = deleteDrawing.name;
                }
                // The handler returns as soon as the prompt is shown. OnDeleteDrawingConfirmed
                // gets the answer and the drawing and carries out the delete.
                ShowCustomMessage(string.Format("Are you sure you want to delete {0}?", message),
                   "Yes", false, "Delete Map?", customMsgWidth, "No", (success) => OnDeleteDrawingConfirmed(success, deleteDrawing));

            }
            catch (Exception ex)
            {
                Logger.Log("DeleteFloor", ex);
            }
        }
    }
}
