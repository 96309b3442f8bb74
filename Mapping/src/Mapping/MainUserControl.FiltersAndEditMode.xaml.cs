/*
 * Keyboard panning and zooming of the map, camera filtering, DWG export, edit mode with resource
 * locks, and user preference editing for the main mapping control. Three filter-change handlers
 * each wait on their own busy flag and then call DoFilter. DoFilter reads the search box and four
 * tri-state combo boxes on the dispatcher, then either clears the filters or installs one combined
 * predicate on the all-cameras grid and, when mapFilterNeeded is checked, on the map items. Edit
 * mode is entered through StartEditMode, which checks the drawing's lock links and owner before
 * SetupEditModeUI takes the lock. CloseEditMode releases the lock and restores the UI, and
 * SaveEditChanges saves, closes edit mode and uploads any updated DWG.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Mapping.Serenity;
using DWGWrapper;
using ZoomAndPan;
using System.IO;
using GongSolutions.Wpf.DragDrop;
using System.ComponentModel;
using Dranetia.Phoenix.PluginHostInterfaces;
using Dranetia.Phoenix.Common;
using Application = System.Windows.Application;
using Microsoft.Win32;
using Control = System.Windows.Controls.Control;
using NSToolTip = System.Windows.Controls.ToolTip;
using Mapping.Util;

namespace Mapping
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Escape releases the joystick and closes the tooltip popup along with any of its visible
        /// child popups, then returns. Every other key is handled only while the map items control
        /// has keyboard focus.
        /// </summary>
        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // This branch returns whether or not the popup was open, so Escape never reaches the
            // switch below.
            if (e.Key == Key.Escape)
            {
                PluginHostJoystick.EscJoystick();

                if (toolTiPopUp.IsOpen == true)
                {
                    toolTiPopUp.IsOpen = false;
                    if (popup.Visibility == Visibility.Visible)
                    {
                        popup.Hide();
                    }
                    if (cameraListPopup.Visibility == Visibility.Visible)
                    {
                        cameraListPopup.Hide();
                    }
                    toolTiPopUp.Opened -= toolTiPopUp_Opened;
                }
                return;
            }
            // When focus is elsewhere, arrows, paging and Space get no special handling here.
            if (System.Windows.Input.Keyboard.FocusedElement == content)
            {
                switch (e.Key)
                {
                    // Home and End break without setting Handled, so their default handling still
                    // runs.
                    case Key.Home:
                    case Key.End:
                        break;
                    case Key.Up:
                        // Each arrow press moves the content offset by 5 units. Setting Handled
                        // keeps later handlers of this routed event from acting on the same key
                        // press.
                        zoomAndPanControl.ContentOffsetY -= 5;
                        e.Handled = true;
                        break;
                    case Key.Down:
                        zoomAndPanControl.ContentOffsetY += 5;
                        e.Handled = true;
                        break;
                    case Key.Left:
                        zoomAndPanControl.ContentOffsetX -= 5;
                        e.Handled = true;
                        break;
                    case Key.Right:
                        zoomAndPanControl.ContentOffsetX += 5;
                        e.Handled = true;
                        break;
                    case Key.PageDown:
                        // PageDown and PageUp change the scale in steps of 0.1, e.g. 1.0 becomes
                        // 0.9 or 1.1 before ZoomTo applies it.
                        zoomAndPanControl.ZoomTo(zoomAndPanControl.ContentScale - 0.1);
                        e.Handled = true;
                        break;
                    case Key.PageUp:
                        zoomAndPanControl.ZoomTo(zoomAndPanControl.ContentScale + 0.1);
                        e.Handled = true;
                        break;
                    case Key.Space:
                        // Space does not toggle edit mode. It only brings the edit panel and
                        // camera icons in line with the current IsCurrentMapInEditMode flag, and
                        // it leaves the key unhandled.
                        if (MapViewModel.Instance.IsCurrentMapInEditMode)
                        {
                            pnlEditContainer.Visibility = Visibility.Visible;
                            DeactiveCameraIcons();
                        }
                        else
                        {
                            pnlEditContainer.Visibility = Visibility.Hidden;
                            ActiveCameraIcons();
                        }
                        break;
                    // Both Shift keys are marked handled so they go no further once the map has
                    // focus.
                    case Key.LeftShift:
                        e.Handled = true;
                        break;
                    case Key.RightShift:
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }            
        }

        /// <summary>
        /// Polls every 300 ms until an earlier run started by this handler clears the flag, then
        /// runs DoFilter. The finally resets the flag even if DoFilter throws, so later changes are
        /// not blocked forever. Each of the three filter handlers has its own flag, so they hold
        /// back only their own repeated runs.
        /// </summary>
        private async void AdvancedFilterBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            while (isBusyProcessingAdvancedFilterBox)
            {
                await Task.Delay(300);
            }

            try
            {
                isBusyProcessingAdvancedFilterBox = true;
              
                await DoFilter();          
            }
            finally
            {
                isBusyProcessingAdvancedFilterBox = false;
            }
        }
        /// <summary>
        /// Same waiting pattern as AdvancedFilterBox_SelectionChanged, using the flag reserved for
        /// the tag text box.
        /// </summary>
        private async void AdvancedFilterTags_TextChanged(object sender, TextChangedEventArgs e)
        {
            while (isBusyProcessingAdvancedFilterTags)
            {
                await Task.Delay(300);
            }

            try
            {
                isBusyProcessingAdvancedFilterTags = true;

                await DoFilter();
            }
            finally
            {
                isBusyProcessingAdvancedFilterTags = false;
            }
        }
        /// <summary>
        /// Same waiting pattern again, using the flag reserved for the camera search box.
        /// </summary>
        private async void FilterBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            while (isBusyProcessingFilterBox)
            {
                await Task.Delay(300);
            }

            try
            {
                isBusyProcessingFilterBox = true;

                await DoFilter();
            }
            finally
            {
                isBusyProcessingFilterBox = false;
            }
        }

        /// <summary>
        /// Builds the filter criteria from the controls and applies them to the all-cameras view
        /// and, when requested, to the map view. Any exception is logged and not rethrown, so the
        /// calling handlers always reach their finally blocks.
        /// </summary>
        private async Task DoFilter()
        {
            try
            {
                var filter = string.Empty;
                // Trim is used only for the emptiness test. A search of " ab " becomes " AB " with
                // its spaces kept, while an all-space search leaves the filter empty.
                await this.Dispatcher.InvokeAsync(() =>
                {
                    if (tbCameraSearch.Text.Trim() != string.Empty)
                    {
                        filter = tbCameraSearch.Text.ToUpper();
                    }

                });

                // Copies the selected tags into a list, so the predicate works on the set as it
                // was when this run started.
                var tags = MapViewModel.Instance.SelectedTags.ToList();

                // With no all-cameras grid, nothing is filtered, not even the map view.
                if (dtgAllCameras != null)
                {
                    var cvAllCams = CollectionViewSource.GetDefaultView(dtgAllCameras.ItemsSource);

                    // The mapCollection field is re-read on every run, and DoMapfilter later uses
                    // this field.
                    mapCollection = CollectionViewSource.GetDefaultView(content.ItemsSource); ;

                    // Each switch below overwrites its starting value. Index 1 gives false, index
                    // 2 gives true, and any other index, including 0 or -1, gives null, which
                    // means no constraint.
                    bool? online = false;
                    bool? recording = false;
                    bool? onscreen = false;
                    bool? onThisMap = false;

                    await this.Dispatcher.InvokeAsync(() =>
                    {
                        switch (AdvancedFilterOnline.SelectedIndex)
                        {
                            case 1:
                                online = false;
                                break;
                            case 2:
                                online = true;
                                break;
                            default:
                                online = null;
                                break;
                        }
                    });


                    await this.Dispatcher.InvokeAsync(() =>
                    {
                        switch (AdvancedFilterOnScreen.SelectedIndex)
                        {
                            case 1:
                                onscreen = false;
                                break;
                            case 2:
                                onscreen = true;
                                break;
                            default:
                                onscreen = null;
                                break;
                        }
                    });               

                    await this.Dispatcher.InvokeAsync(() =>
                    {
                        switch (AdvancedFilterRecording.SelectedIndex)
                        {
                            case 1:
                                recording = false;
                                break;
                            case 2:
                                recording = true;
                                break;
                            default:
                                recording = null;
                                break;
                        }
                    });              

                    await this.Dispatcher.InvokeAsync(() =>
                    {
                        switch (AdvancedFilterOnMap.SelectedIndex)
                        {
                            case 1:
                                onThisMap = false;
                                break;
                            case 2:
                                onThisMap = true;
                                break;
                            default:
                                onThisMap = null;
                                break;
                        }
                    });     
                   


                    // if no filter is to be applied and no tags are selected -
                    // then make sure to clear both datagrids filters
                    if (
                        filter == "" &&
                        !onscreen.HasValue &&
                        !online.HasValue &&
                        !recording.HasValue &&
                        !onThisMap.HasValue &&
                        tags.Count == 0
                        )
                    {
                        // A view's filter is cleared only when one is currently set.
                        if (mapCollection != null && mapCollection.Filter != null)
                        {
                            await DoClearMapCollectionfiltersAsync(mapCollection);

                        }
                       
                        if (cvAllCams != null && cvAllCams.Filter != null)
                        {
                            await DoClearAllCamsfiltersAsync(cvAllCams);
                 
                        }

                        // Returning here skips the map step and leaves isCameraDropped as it was.
                        return;
                    }

                    await this.Dispatcher.InvokeAsync(() =>
                    {
                        // The predicate captures this run's values, so later edits to the controls
                        // take effect only on the next DoFilter call. All conditions must hold:
                        // with online true and tags {"A"}, a camera shows only if it is online and
                        // its Tags include "A".
                        cvAllCams.Filter = delegate(object o)
                        {
                            var e = o as CameraData;

                            return HasFilter(e, filter) && IsOnline(e, online)
                                                        && IsOnScreen(e, onscreen)
                                                        && IsRecording(e, recording)
                                                        && IsOnThisMap(e, onThisMap)
                                                        && HasTag(e, tags);

                        };
                    });


                    // The mapFilterNeeded checkbox decides whether the map items get the same
                    // predicate or lose their filter.
                    bool isMapFilterNeeded = false;
                    await this.Dispatcher.InvokeAsync(() =>
                    {
                        isMapFilterNeeded = mapFilterNeeded.IsChecked.Value;
                    });

                    //dragdrop the cameras in all camera set on map , trigger filter / applyfilter
                    if (!(isCameraDropped == true && onThisMap == false))
                    {
                        await DoMapfilter(filter, isMapFilterNeeded, online, onscreen, recording, onThisMap, tags);
                    }

                    // The drop flag affects only the one run that follows a drop.
                    if (isCameraDropped)
                    {
                        isCameraDropped = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Util.Logger.Log("FilterBox_TextChagned error ", ex);
            }
        }

        /// <summary>
        /// Installs the same combined predicate on mapCollection when needed, or removes an
        /// existing filter otherwise. It relies on the mapCollection field that DoFilter assigns
        /// just before calling it.
        /// </summary>
        private async Task DoMapfilter(string filter, bool isMapFilterNeeded, bool? online, bool? onscreen, bool? recording, bool? onThisMap, List<string> tags)
        {
            if (isMapFilterNeeded)
            {
                await this.Dispatcher.InvokeAsync(() =>
                {
                    mapCollection.Filter = delegate (object o)
                    {
                        var e = o as CameraData;
                        return HasFilter(e, filter) && IsOnline(e, online)
                                                        && IsOnScreen(e, onscreen)
                                                        && IsRecording(e, recording)
                                                        && IsOnThisMap(e, onThisMap)
                                                        && HasTag(e, tags);
                    };

                });
            }
            else
            {
                if (mapCollection.Filter != null)
                {
                    await DoClearMapCollectionfiltersAsync(mapCollection);
                }
            }
        }

        /// <summary>
        /// Assigns null on the control's dispatcher, which removes filtering so that every item in
        /// the view is shown again.
        /// </summary>
        private async Task DoClearAllCamsfiltersAsync(ICollectionView cvAllCams)
        {
            await this.Dispatcher.InvokeAsync(() =>
            {
                cvAllCams.Filter = null;
            });
        }
        /// <summary>
        /// Same as DoClearAllCamsfiltersAsync, but for the map items view passed in.
        /// </summary>
        private async Task DoClearMapCollectionfiltersAsync(ICollectionView mapCollection)
        {
            await this.Dispatcher.InvokeAsync(() =>
            {
                mapCollection.Filter = null;
            });
        }

        /// <summary>
        /// An empty filter matches every camera. Otherwise a camera matches if its number text, its
        /// upper-cased name or its IP address contains the filter, which DoFilter has already
        /// upper-cased. For example, "12" matches number 112 or the name "Lobby12".
        /// </summary>
        public bool HasFilter(CameraData camera, string filter)
        {
            if (string.IsNullOrEmpty(filter)) return true;

            return camera.Number.ToString().Contains(filter) ||
                   camera.CameraName.ToUpper().Contains(filter) ||
                   camera.IPAddress.Contains(filter);
        }

        /// <summary>
        /// A null argument means no constraint. Otherwise the camera's IsOnline must equal the
        /// requested value.
        /// </summary>
        public bool IsOnline(CameraData camera, bool? online)
        {
            if (online.HasValue) return camera.IsOnline == online;
            return true;
        }
        /// <summary>
        /// Same tri-state rule as IsOnline, applied to IsOnScreen.
        /// </summary>
        public bool IsOnScreen(CameraData camera, bool? onscreen)
        {
            if (onscreen.HasValue) return camera.IsOnScreen == onscreen;
            return true;
        }
        /// <summary>
        /// Same tri-state rule as IsOnline, applied to IsRecording.
        /// </summary>
        public bool IsRecording(CameraData camera, bool? recording)
        {
            if (recording.HasValue) return camera.IsRecording == recording;
            return true;
        }
        /// <summary>
        /// Same tri-state rule, compared against the camera's IsMapped flag.
        /// </summary>
        public bool IsOnThisMap(CameraData camera, bool? isOnThisMap)
        {
            return !isOnThisMap.HasValue || camera.IsMapped == isOnThisMap.Value;
        }

        /// <summary>
        /// Every selected tag must be on the camera. With selection {"A","B"}, a camera tagged
        /// {"A","B","C"} leaves nothing after Except and passes, while one tagged {"A"} leaves "B"
        /// and fails. Except is set-based and uses default string equality, so duplicate selections
        /// don't matter and case does.
        /// </summary>
        public bool HasTag(CameraData camera, List<string> tags)
        {
            if (tags.Count == 0) return true;
            // A camera with no tag list fails whenever at least one tag is selected.
            if (camera.Tags == null) return false;

            return !tags.Except(camera.Tags).Any();
        }

        /// <summary>
        /// Disables the export button, adds every mapped camera to a camera layer, saves the DWG
        /// under a timestamped name, reads its bytes and offers a save dialog. Errors are logged,
        /// and the finally block re-enables the button in every case.
        /// </summary>
        private async void btnExportMap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MapViewModel.Instance.ExportButtonIsEnabled = false;

                var cameraData = new List<string>();
                string cameraType = string.Empty;

                // Add camera Icons to Camera layer
                dwgImportManager.GenerateCameraLayer();

                foreach (var camera in MapViewModel.Instance.AvailableCameras.Where(x => x.IsMapped))
                {
                    // Fixed maps to "fixed"; the three immersive types and EvolutionCamera map to
                    // "immersive"; every other type maps to "ptz".
                    if (camera.CamType == CameraType.Fixed)
                        cameraType = "fixed";
                    else if (camera.CamType == CameraType.Immersive_180 || camera.CamType == CameraType.Immersive_270 || camera.CamType == CameraType.Immersive_360 || camera.CamType == CameraType.EvolutionCamera)
                        cameraType = "immersive";
                    else
                        cameraType = "ptz";
                    // Map centre coordinates are scaled and shifted into layer coordinates:
                    // x·1.81−13 and y·1.845−14.5, so a centre of (100, 100) becomes (168, 170).
                    dwgImportManager.AddCameraToLayer(camera.CameraName, camera.CenterX * 1.81 - 13, camera.CenterY * 1.845 - 14.5, cameraType);
                }

                string fileTimestamp = DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss");
                // The name returned by SaveDWG is kept in existingDWG and also serves as the
                // dialog's suggested file name.
                existingDWG = dwgImportManager.SaveDWG(fileTimestamp + "-active");
                DWGBytes = await GetDWGByteArray(existingDWG);

                var saveFileDialog = new SaveFileDialog
                {
                    FileName = existingDWG,
                    DefaultExt = ".dwg",
                    Filter = "DWG Files (*.dwg)|*.dwg"
                };


                // Bytes are written only when the user confirms the dialog. Cancelling writes
                // nothing.
                if (saveFileDialog.ShowDialog() == true)
                    File.WriteAllBytes(saveFileDialog.FileName, DWGBytes);
            }
            catch (Exception ex)
            {
                Util.Logger.Log("Error occured while exporting map", ex);
            }
            finally
            {
                MapViewModel.Instance.ExportButtonIsEnabled = true;
            }
        }


        /// <summary>
        /// Releases the drawing lock and then, only if the map is in edit mode, restores the normal
        /// UI on the dispatcher. Lock errors are swallowed so that leaving edit mode still goes
        /// ahead.
        /// </summary>
        public async Task CloseEditMode()
        {
            Util.Logger.Log("Closing Edit mode");

            try
            {
                Util.Logger.Log("Clearing lock if any- started");
                await ClearResourceLockAsync();
                Util.Logger.Log("Clearing lock if any- completed");
            }
            catch
            {

            }

            if (MapViewModel.Instance.IsCurrentMapInEditMode)
            {
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    pnlEditContainer.Visibility = Visibility.Hidden;

                    ActiveCameraIcons();
                    // The same opaque colour is applied to the drawing combo box and the edit
                    // button.
                    var panelColor = Color.FromRgb(44, 44, 46);
                    panelColor.A = 255;
                    cboGamingFloor.Background = new SolidColorBrush(panelColor);
                    cboGamingFloor.IsEnabled = true;

                    // Mapped cameras are deselected before the edit-mode flag is turned off.
                    foreach (var item in MapViewModel.Instance.AvailableCameras.Where(x => x.IsSelected && x.IsMapped))
                        item.IsSelected = false;

                    MapViewModel.Instance.IsCurrentMapInEditMode = false;
                    cboGamingFloor.Visibility = Visibility.Visible;
                    btnEdit.Background = new SolidColorBrush(panelColor);
                    btnEdit.BorderBrush = new SolidColorBrush(panelColor);

                    SetActiveCamera(null);

                    // The padding is kept while the preferences panel is visible.
                    if (pnlPreferencesContainer.Visibility != Visibility.Visible)
                        scroller.Padding = new Thickness(0, 0, 0, 0);
                });
            }
        }
        /// <summary>
        /// With a current drawing, edit mode starts only if it has a setlock link and either no
        /// lock owner plus an edit link, or an owner matching the current user. Without a drawing,
        /// the first time it loads and selects the first cached drawing without entering edit mode
        /// here. After an edit-button click, it only reports that no drawing is available.
        /// </summary>
        private async Task StartEditMode()
        {
            if (CurrentActiveDrawing != null)
            {
                if (string.IsNullOrEmpty(CurrentActiveDrawing._links.setlock))
                {
                    ShowCustomMessage("Cannot start edit mode of this drawing, since you dont have permission to edit this resource.", "OK", false, "Locked", customMsgWidth, "", null);
                    SetBusyIndicaterRunningStatus(false);
                }
                else
                {
                    var owner = await GetResourceLockOwnerAsync(CurrentActiveDrawing._links.@lock);
                    // An empty owner with no edit link falls through to the comparison below as
                    // "@LOCAL".
                    if (owner == string.Empty && CurrentActiveDrawing._links.edit != null)
                    {
                        MapViewModel.Instance.IsCurrentDrawingFreeToEdit = true;
                        await SetupEditModeUI();
                    }
                    else
                    {
                        var ownedId = $"{UserCache.name}@{UserCache.domain}";

                        // Owners without a domain are given "@LOCAL", so an owner "user1" matches
                        // a user named "USER1" in domain "local", because the comparison ignores
                        // case.
                        if (!owner.Contains("@"))
                            owner = $"{owner}@LOCAL";

                        if (string.Compare(owner, ownedId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            MapViewModel.Instance.IsCurrentDrawingFreeToEdit = true;
                            await SetupEditModeUI();
                        }
                        else
                        {
                            MapViewModel.Instance.IsCurrentDrawingFreeToEdit = false;
                            ShowCustomMessage("Cannot edit this resource. It is locked by another user / you may not have permission to edit this resource.", "OK", false, "Locked", customMsgWidth, "", null);
                            SetBusyIndicaterRunningStatus(false);
                        }
                    }
                }
            }
            else
            {
                // btnEditClicked separates the first attempt, which auto-loads a drawing, from a
                // repeat attempt, which just reports the problem and resets the flag.
                if (!btnEditClicked)
                {
                    if (DrawingsCache != null && DrawingsCache.drawings.Count > 0)
                    {
                        await SetActiveDrawing(DrawingsCache.drawings[0]);
                        cboGamingFloor.SelectedIndex = cboGamingFloor.Items.IndexOf(DrawingsCache.drawings[0]);
                    }
                    else
                    {
                        ShowCustomMessage("No drawing available to edit.", "OK", false, "No Drawing", customMsgWidth, "", null);
                        Util.Logger.Log("DrawingCache object is null or zero drawings");
                        SetBusyIndicaterRunningStatus(false);
                    }
                }
                else
                {
                    btnEditClicked = false;
                    ShowCustomMessage("No drawing available to edit.", "OK", false, "No Drawing", customMsgWidth, "", null);
                    Util.Logger.Log("CurrentActiveDrawing is null");
                    SetBusyIndicaterRunningStatus(false);
                }
            }
        }
        /// <summary>
        /// Takes the lock first, then loads the DWG on a worker thread if it is a DWG file with a
        /// path that is not yet loaded, and finally shows the edit panel and sets the edit-mode
        /// flag. Any exception, including a failed lock request, shows a message without entering
        /// edit mode.
        /// </summary>
        private async Task SetupEditModeUI()
        {
            // CurrentActiveDrawing will always be assigned here,because to start edit, 
            // we need to load an existing drawing

            try
            {
                await SetResourceLockAsync(CurrentActiveDrawing._links.setlock);

                if (MapViewModel.Instance.IsCurrentFileDWG)
                {
                    bool updateVisLayers = false;
                    if (!dwgImportManager.FileLoaded)
                    {
                        if (dwgImportManager.FilePath != null)
                        {
                            await Task.Run(() =>
                            {
                                // BeginInvoke queues the busy-indicator update without waiting, so
                                // the file load starts at once.
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Util.Logger.Log("Load DWG Drawing..");
                                    busyIndicator.IsBusy = true;
                                    UpdateIndicatorText("Loading Layers...");
                                }));

                                try
                                {
                                    lock (this) // more efficient to lock here since this is a lenghty LoadFile()
                                    {
                                        dwgImportManager.LoadFile(dwgImportManager.FilePath);
                                        // This flag is set only when LoadFile returns without
                                        // throwing, so a failed load skips
                                        // ClearAndUpdateVisLayers.
                                        updateVisLayers = true;
                                        
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Util.Logger.Log("SetupEditModeUI LoadFile failed:", ex);
                                }

                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Util.Logger.Log("Load DWG Drawing..Complete");
                                    busyIndicator.IsBusy = false;
                                    UpdateIndicatorText("");
                                }));
                            });

                            if (updateVisLayers)
                                await ClearAndUpdateVisLayers();
                        }
                    }
              
                }

          
                // The UI changes are queued and not awaited, so the edit-mode flag below is set
                // without waiting for them to run.
                Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    pnlEditContainer.Visibility = Visibility.Visible;
                    DeactiveCameraIcons();

                    cboGamingFloor.IsEnabled = false;
                    // Top padding equals the top bar's height and right padding the edit panel's
                    // width, keeping map content clear of both.
                    scroller.Padding = new Thickness(0, topBar.Height, pnlEditContainer.Width, 0);
                });
               
                MapViewModel.Instance.IsCurrentMapInEditMode = true;

            }
            catch
            {
                ShowCustomMessage("No drawing available to edit.", "OK", false, "Error", customMsgWidth, "", null);
            }
        }
        /// <summary>
        /// Ignores senders that are not DrawingAPI. Otherwise it clears the current map image and
        /// cameras, makes the sender the active drawing and loads it on a worker thread. NoDWG and
        /// Unsupported results produce messages; OK and Error produce none here.
        /// </summary>
        private async void FloorRow_DoubleClick(object sender, EventArgs e)
        {
            if (!(sender is DrawingAPI))
                return;

            var gamingFloorPreviousIndex = cboGamingFloor.SelectedIndex;
            // This assumes the combo box order matches AvailableMaps. A SelectedIndex of -1 gives
            // an empty name.
            var gamingFloorPreviousText = gamingFloorPreviousIndex >= 0 ? MapViewModel.Instance.AvailableMaps[gamingFloorPreviousIndex].name : string.Empty;

            var result = LoadDrawingResult.OK;

            busyIndicator.IsBusy = true;
            MapViewModel.Instance.MapSourceImage = null;
            MapViewModel.Instance.MapSource = "";

            foreach (var item in MapViewModel.Instance.AvailableCameras.Where(x => x.IsSelected && x.IsMapped))
                item.IsSelected = false;

            MapViewModel.Instance.AvailableCameras.Clear();

            CurrentActiveDrawing = sender as DrawingAPI;
            cboGamingFloor.Text = CurrentActiveDrawing.name;

            // Task.Run unwraps the async lambda, so this await waits for LoadDrawing to finish and
            // for result to be set.
            await Task.Run(async () =>
            {
                try
                {
                    result = await LoadDrawing();
                }
                catch (Exception ex)
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        SetBusyIndicaterRunningStatus(false);
                    }));
                    Util.Logger.Log("DrawingSource:", ex);
                    // A load exception turns off the busy indicator and is reported as Error,
                    // which shows no message.
                    result = LoadDrawingResult.Error;
                }
            });

            if (result == LoadDrawingResult.NoDWG)
            {
                ShowCustomMessage("There is no DWG file associated with this drawing. Please upload a DWG file.", "OK", false, "DWG File", customMsgWidth, "", null);

                // A drawing without a DWG leads straight into the update-map flow after the
                // message.
                btnUpdateMap_Click(new object(), null);
            }
            else if (result == LoadDrawingResult.Unsupported)
            {
                ShowCustomMessage("That image file type is not supported.", "OK", false, "Error", customMsgWidth, "", null);
            }
        }

        /// <summary>
        /// Saves any pending preference edits, loads the cache if it is missing, and makes a fresh
        /// editable clone, then copies its values into the preference controls. If any of this
        /// fails, it logs and returns without touching the controls.
        /// </summary>
        public async Task SetupEditUserPreferences()
        {
            try
            {
                await SaveUserPreferences();

                if (UserPreferencesCache == null)
                {
                    UserPreferencesCache = await loadUserPrefsFromDataObject();
                }

                EditUserPreferencesCache = UserPreferencesCache.Clone() as SerMappingUserPreferences;
            }
            catch (Exception ex)
            {
                Util.Logger.Log("Could not setup Edit User Preferecnes", ex);
                return;
            }

            await this.Dispatcher.InvokeAsync(() =>
            {
                //recenter camera preferences
                recenterMapOnAlarm.IsChecked = EditUserPreferencesCache.RecenterCameraOnMapOnAlarm;
                allowSwitchingMaps.IsChecked = EditUserPreferencesCache.AllowSwitchingMapsOnRecenter;
                promptBeforeSwitchingMaps.IsChecked = EditUserPreferencesCache.PromptBeforeSwitchingMapsOnRecenter;

                //launch preferences
                askWhichMapToLoad.IsChecked = EditUserPreferencesCache.PromptForMapToLoadOnLaunch;
                loadLastUsedMap.IsChecked = EditUserPreferencesCache.LoadLastUsedMapOnLaunch;
                loadSpecificMap.IsChecked = EditUserPreferencesCache.LoadSpecificMapOnLaunch;

                //Smart reset since it is not sorted or order is same as received in the api
                if (!string.IsNullOrEmpty(EditUserPreferencesCache?.SpecificMapId ?? String.Empty))
                {
                    // If no map has the stored id, FirstOrDefault yields null and the selection is
                    // cleared.
                    cboLoadSpecificMap.SelectedItem = MapViewModel.Instance.AvailableMaps.Where(m => m.id == EditUserPreferencesCache.SpecificMapId).FirstOrDefault();
                }
                else
                {
                    cboLoadSpecificMap.SelectedItem = MapViewModel.Instance.AvailableMaps.FirstOrDefault();
                }
            });
        }
        /// <summary>
        /// Does nothing unless both caches exist. When the edited copy differs by Equals, a clone
        /// of it becomes the cache and is sent through UpdateMappingUserPreferencesAsync.
        /// </summary>
        public async Task SaveUserPreferences()
        {
            if (UserPreferencesCache == null || EditUserPreferencesCache == null)
            {
                Util.Logger.Log("UserPreferencesCache is null");
                return;
            }

            if (!UserPreferencesCache.Equals(EditUserPreferencesCache))
            {
                UserPreferencesCache = EditUserPreferencesCache.Clone() as SerMappingUserPreferences;
                await UpdateMappingUserPreferencesAsync(UserPreferencesCache);
            }
        }
        /// <summary>
        /// Runs in order: busy indicator, Save, CloseEditMode (lock release and UI reset), clearing
        /// the active camera's rotation, uploading any updated DWG, refocusing the map, and a
        /// confirmation message.
        /// </summary>
        private async Task SaveEditChanges()
        {

            SetBusyIndicaterRunningStatus(true);
            UpdateIndicatorText("Saving...");

            await Save();
            await CloseEditMode();

                if (activeCamera != null)
            {
                // Looks the active camera up by name among mapped cameras and uses only the first
                // match.
                CameraData camera = MapViewModel.Instance.AvailableCameras.Where(x => x.CameraName == activeCamera && x.IsMapped).FirstOrDefault();
                if (camera != null)
                    camera.IsRotatable = false;
            }
            SetActiveCamera(null);

            // updatedDWG is emptied after upload and becomes existingDWG, so a later save without
            // new DWG changes uploads nothing.
            if (!string.IsNullOrEmpty(updatedDWG) && CurrentActiveDrawing != null)
            {
                await AddDrawingImageAsync(CurrentActiveDrawing, updatedDWG);
                existingDWG = updatedDWG;
                updatedDWG = "";
            }

            // Refocusing the map items control re-enables the arrow, paging and Space handling in
            // MainWindow_KeyDown, which acts only when this control has focus.
            content.Focus();
            System.Windows.Input.Keyboard.Focus(content);

            // Unchecking mapFilterNeeded makes the next DoFilter run clear the map view's filter
            // instead of applying one.
            this.Dispatcher.Invoke(async () =>
            {
                //To avoid filtering all the time...
                mapFilterNeeded.IsChecked = false;
            });

            SetBusyIndicaterRunningStatus(false);
            ShowCustomMessage("Drawing Updated.", "OK", false, "Drawing", customMsgWidth, "", null);
            pnlEditContainer.Visibility = Visibility.Collapsed;
            ActiveCameraIcons();
            UpdateIndicatorText(null);           
        }
    }
}
