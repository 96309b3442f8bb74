/*
 * Drives the map's toolbar and floor switching. A floor picked in the combo box goes through
 * ChangeFloor, which leaves edit mode, syncs the combo, reloads the drawings cache and markers,
 * and decides from temp-file dates whether the drawing must be downloaded before LoadDrawing runs;
 * NoDWG and Unsupported results become user messages. Width changes lay the toolbar out in fixed
 * pixel bands, and the zoom buttons and slider drive zoomAndPanControl's ContentScale. Edit,
 * preferences, save, cancel and exit handlers share the pending camera-marker dictionaries and the
 * UserPreferencesCache/EditUserPreferencesCache pair. Flags such as isFromChangeFloor,
 * changingFloor and sliderChangeThroughCode stop code-made changes from re-entering their own
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Windows.Shapes;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Mapping.Util;
using Mapping.Serenity;
using Xceed.Wpf.Toolkit;
using ZoomAndPan;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml.Linq;
using System.Runtime.Serialization.Json;
using System.ComponentModel;
using static Mapping.Serenity.DrawingAPI;
using System.IO.Compression;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Mapping {
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, INotifyPropertyChanged  {
        #region Functions

        /// <summary>
        /// Runs at most one ChangeFloor while updateDrawing is set and updateCount is below 1;
        /// otherwise it only toggles the busy indicator. When isFromLoadDrawing is set, the
        /// indicator and its text are left busy here.
        /// </summary>
        private async Task UpdateMap()
        {
            // Starts at OK so that, when ChangeFloor is skipped, the switch below shows no
            // message.
            LoadDrawingResult LoadDrawingResult = LoadDrawingResult.OK;
            this.busyIndicator.IsBusy = true;
            if (!isFromLoadDrawing) UpdateIndicatorText("Changing Map...");


            // The first call raises updateCount from 0 to 1 and changes the floor; later calls
            // skip the change until updateCount is set back below 1.
            if (updateDrawing && updateCount < 1)
            {
                updateCount++;
               LoadDrawingResult = await ChangeFloor();
            }
            if (!isFromLoadDrawing)
            {
                UpdateIndicatorText(null);
                this.busyIndicator.IsBusy = false;
            }
            try
            {
                // Only NoDWG and Unsupported are reported; OK and any other result pass through
                // without a message.
                switch (LoadDrawingResult)
                {
					case LoadDrawingResult.NoDWG:
                        Logger.Log("No DWG.");
                        ShowCustomMessage("There is no DWG file associated with this drawing. Please upload a DWG file.", "OK", false, "DWG File", customMsgWidth);
                        // Opens the update-map flow right after the message, with a dummy sender
                        // and null event args, so the user can upload a DWG for this drawing.
                        btnUpdateMap_Click(new object(), null);//To upload a drawing dwg file
                        break;
                    case LoadDrawingResult.Unsupported:

                        Logger.Log("Image type not supported.");
                        ShowCustomMessage("That image file type is not supported.", "OK", false, "Error", customMsgWidth);
                        break;
                }
                
            }
            catch (Exception ex)
            {
                // Failures while reporting the result are logged and not rethrown, because an
                // async method's exception would otherwise surface only to whoever awaits it.
                Logger.Log("Error Changing Floor.", ex);
            }
        }
        
        /// <summary>
        /// Binds the control to the shared MapViewModel and subscribes to the hosting window's
        /// events; GetWindow's result is used directly, so the control must sit inside a Window
        /// when it loads.
        /// </summary>
        private void MainUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = MapViewModel.Instance;
			
            content.PrepareCamera = PrepareCamera;
            Window.GetWindow(this).Deactivated += MainUserControl_Deactivated;
            Window.GetWindow(this).SizeChanged += MainUserControl_SizeChanged;

            // ShowDialog is modal, so the rest of loading waits until the deprecation warning is
            // closed.
            if (Properties.Settings.Default.ShowDeprecatedWarning==true)
            {
                var deprecatedWarningWindow = new DeprecatedWarningDialog();
                deprecatedWarningWindow.ShowDialog(); 
            }
        }

        /// <summary>
        /// A window resize hides the popup, and only when it is currently visible.
        /// </summary>
        private void MainUserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if(popup!=null && popup.Visibility == Visibility.Visible)
            {
                popup.Visibility=System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// When the window loses activation, every popup is hidden through HidePopups.
        /// </summary>
        private void MainUserControl_Deactivated(object sender, EventArgs e)
        {
            HidePopups();
        }

        private void PrepareCamera(CameraItem cameraItem, CameraData cameraData) 
        {
        }

        /// <summary>
        /// Holds the control's ActualWidth from the last resize and is passed as the width of every
        /// custom message here; it stays 0 until the first resize.
        /// </summary>
        private double customMsgWidth { get; set; }
        /// <summary>
        /// Lays out the toolbar for the current width. The zoom slider is sized first, then every
        /// control is made visible again, then the first matching width band below hides what does
        /// not fit. For example, at width 1100 the slider is 1100/5.5 = 200 wide, both combos are
        /// 187 wide, and no band applies.
        /// </summary>
        private void Handle_UserControl_SizeChanged()
        {

            // Handles resizing of navigation controls based on the size of the window
            var MapWidthSize = this.ActualWidth;
            // For example, width 2000 gives 363.6, which is capped at 320; width 300 gives 54.5,
            // below the 60 minimum, so the slider collapses.
            var ZoomSliderSize = MapWidthSize / 5.5;
            if (ZoomSliderSize > 320)
            {
                // 320 is max width of zoom slider set in the window XAML file.
                zoomSlider.Width = 320;
                zoomSlider.Visibility = Visibility.Visible;
            }
            // 60 is minimum width of zoom slider set in the window XAML file.
            // Zoom slider will have precedence with resizing because it is most flexible.
            // This will start to hide other controls when the zoom slider can't resize small enough without being blank.
            else if (ZoomSliderSize < 60)
            {
                // The width is left at its last value, so it only needs correcting when the slider
                // becomes visible again.
                zoomSlider.Visibility = Visibility.Collapsed;
            }
            else
            {
                zoomSlider.Width = ZoomSliderSize;
                zoomSlider.Visibility = Visibility.Visible;
            }

            // Expander heights are recalculated on every resize, along with the toolbar.
            AdjustExpanderHeight();

            customMsgWidth = MapWidthSize;
            // Each combo takes 17% of the width, e.g. 170 at width 1000.
            cboSystems.Width= 0.17 * MapWidthSize;
            cboGamingFloor.Width = 0.17 * MapWidthSize;
            // Multi-system mode alone decides whether the System label and combo are shown before
            // the width bands apply.
            bool SerenityMultiSys = MapViewModel.Instance.IsMultiSystemMode;

            if (SerenityMultiSys)
            {
                SystemLabel.Visibility = System.Windows.Visibility.Visible;
                cboSystems.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                SystemLabel.Visibility = System.Windows.Visibility.Collapsed;
                cboSystems.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Resetting these to visible before the bands means a control hidden at a narrow width
            // reappears after widening; cboSystems is not reset here and keeps the mode-based
            // value set above.
            MapLabel.Visibility = System.Windows.Visibility.Visible;
            ZoomLabel.Visibility = System.Windows.Visibility.Visible;
            btnZoomOut.Visibility = System.Windows.Visibility.Visible;
            btnZoomIn.Visibility = System.Windows.Visibility.Visible;
            cboGamingFloor.Visibility = System.Windows.Visibility.Visible;

            chkShowCameras.Visibility = System.Windows.Visibility.Visible;
            btnEdit.Visibility = Visibility.Visible;
            MapLabel.Content = "Map:";
            SystemLabel.Content = "System:";
            chkShowCamerasText.Text = "Show Cameras";
            // The bands are tested from narrowest upward and only the first match runs; below 124
            // the whole toolbar collapses and the checkbox text is cleared.
            if (MapWidthSize < 124)
            {
                MapLabel.Visibility = System.Windows.Visibility.Collapsed;
                SystemLabel.Visibility = System.Windows.Visibility.Collapsed;
                ZoomLabel.Visibility = System.Windows.Visibility.Collapsed;

                btnZoomOut.Visibility = System.Windows.Visibility.Collapsed;
                zoomSlider.Visibility = System.Windows.Visibility.Collapsed;
                btnZoomIn.Visibility = System.Windows.Visibility.Collapsed;
                cboGamingFloor.Visibility = System.Windows.Visibility.Collapsed;
                cboSystems.Visibility = System.Windows.Visibility.Collapsed;
                chkShowCameras.Visibility = System.Windows.Visibility.Collapsed;
                btnEdit.Visibility = System.Windows.Visibility.Collapsed;
                chkShowCamerasText.Text = "";
            }
            else if (MapWidthSize < 168)
            {
                MapLabel.Visibility = System.Windows.Visibility.Collapsed;
                SystemLabel.Visibility = System.Windows.Visibility.Collapsed;
                ZoomLabel.Visibility = System.Windows.Visibility.Collapsed;

                btnZoomOut.Visibility = System.Windows.Visibility.Collapsed;
                zoomSlider.Visibility = System.Windows.Visibility.Collapsed;
                btnZoomIn.Visibility = System.Windows.Visibility.Collapsed;
                btnEdit.Visibility = System.Windows.Visibility.Collapsed;
                chkShowCamerasText.Text = "";

            }
            else if (MapWidthSize < 186)
            {
                MapLabel.Visibility = System.Windows.Visibility.Collapsed;
                SystemLabel.Visibility = System.Windows.Visibility.Collapsed;
                ZoomLabel.Visibility = System.Windows.Visibility.Collapsed;
                btnEdit.Visibility = System.Windows.Visibility.Collapsed;
                chkShowCamerasText.Text = "";

            }
            else if (MapWidthSize < 260)
            {
                if (SerenityMultiSys)
                {
                    MapLabel.Visibility = System.Windows.Visibility.Collapsed;
                    SystemLabel.Visibility = System.Windows.Visibility.Collapsed;
                }

                ZoomLabel.Visibility = System.Windows.Visibility.Collapsed;
                btnEdit.Visibility = System.Windows.Visibility.Collapsed;
                chkShowCamerasText.Text = "";
            }
            else if (MapWidthSize < 364)
            {
                if (SerenityMultiSys)
                {
                    MapLabel.Visibility = System.Windows.Visibility.Collapsed;
                    SystemLabel.Visibility = System.Windows.Visibility.Collapsed;
                }
                btnEdit.Visibility = System.Windows.Visibility.Collapsed;
                chkShowCamerasText.Text = "";
            }
            else if (MapWidthSize < 600)
            {
                if (SerenityMultiSys)
                {
                    MapLabel.Visibility = System.Windows.Visibility.Collapsed;
                    SystemLabel.Visibility = System.Windows.Visibility.Collapsed;
                }
                chkShowCamerasText.Text = "";
            }
            else if (MapWidthSize < 812)
            {
                if (SerenityMultiSys)
                {
                    MapLabel.Visibility = System.Windows.Visibility.Collapsed;
                    SystemLabel.Visibility = System.Windows.Visibility.Collapsed;
                }
                chkShowCamerasText.Text = "Show Cameras";
            }
        }

        /// <summary>
        /// Delegates to the shared layout routine so it can also be run without event args.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Handle_UserControl_SizeChanged();
        }

        #endregion Functions

        #region Events

        /// <summary>
        /// Reacts only to a user or outside selection: it skips while a floor is being changed or
        /// deleted, on first load, and while ChangeFloor itself is setting SelectedItem
        /// (isFromChangeFloor), which would otherwise re-enter this handler.
        /// </summary>
        private async void cboGamingFloor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!changingFloor && !deletingFloor && !isFirstLoad && !isFromChangeFloor)
            {
                Logger.Log("New Floor Selected.");
                // The floor picked (by the mouse, the keyboard or code) is made the active drawing here, before
                // ChangeFloor; the rest of its activation (markers, lock, last-used map) runs beside it.
                if (cboGamingFloor.SelectedItem != null && ((DrawingAPI)cboGamingFloor.SelectedItem).id != CurrentActiveDrawing?.id)
                    cboGamingFloor_Selected(sender, e);
                // Defaults to OK so that, when no ChangeFloor runs, no message follows.
                LoadDrawingResult LoadDrawingResult = LoadDrawingResult.OK;
                this.busyIndicator.IsBusy = true;
                UpdateIndicatorText("Changing Map...");
                // Unlike UpdateMap, ChangeFloor runs on every selection when updateDrawing is
                // false; when it is true, only while updateCount is below 1.
                if (updateDrawing && updateCount < 1)
                {
                    updateCount++;
                    LoadDrawingResult =  await ChangeFloor();
                }
                else if (!updateDrawing)
                {
                    LoadDrawingResult = await ChangeFloor();
                }
                // The indicator is always cleared here, whatever the result.
                UpdateIndicatorText(null);
                this.busyIndicator.IsBusy = false;

                try
                {
                    switch (LoadDrawingResult)
                    {
                        case LoadDrawingResult.NoDWG:
                            Logger.Log("No DWG.");
                            ShowCustomMessage("There is no DWG file associated with this drawing. Please upload a DWG file.", "OK", false, "DWG File",customMsgWidth);
                            btnUpdateMap_Click(new object(), null);//To upload a drawing dwg file
                            break;
                        case LoadDrawingResult.Unsupported:

                            Logger.Log("Image type not supported.");
                            ShowCustomMessage("That image file type is not supported.", "OK", false, "Error", customMsgWidth);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Errors while showing the result are logged so they do not escape the async
                    // void handler.
                    Logger.Log("Error Changing Floor.", ex);
                }
            }
            else
            {
                Logger.Log("Skip Change Floor.");
            }
			// Runs in both branches, so the edit-mode map name follows the active drawing even
			// when the change was skipped.
			if (CurrentActiveDrawing != null) MapViewModel.Instance.MapInEditMode = CurrentActiveDrawing.name;
        }

        /// <summary>
        /// Switches to CurrentActiveDrawing. It leaves edit mode, syncs the combo box, reads the
        /// drawings again and takes the drawing's markers from them, decides whether the temp file
        /// must be downloaded again, then loads it.
        /// </summary>
        private async Task<LoadDrawingResult> ChangeFloor()
        {
            // Both early exits report OK, so callers show no message.
            if (isFloorChangeFromCode)//floor change from code for closing edit, hence don't change
                return LoadDrawingResult.OK;

            if (CurrentActiveDrawing == null) //if not floors are defined in the serenity
                return LoadDrawingResult.OK;

            Logger.Log("Changing Floor");
            string id = string.Empty;

            // Edit mode is closed before the floor switches, so pending edits are not applied to
            // the new drawing.
            await CloseEditMode();

            // The flag is set only while SelectedItem changes, so the SelectionChanged handler
            // raised by this assignment takes its skip branch.
            isFromChangeFloor = true;
            await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                cboGamingFloor.SelectedItem = CurrentActiveDrawing;
            });
            
            isFromChangeFloor = false;
            // Read again, the drawings carry the markers as last saved (here or by another user), not
            // as they were when the cache was first read; a failed read keeps the cache.
            DrawingsCache = await GetDrawingsAsync() ?? DrawingsCache;
            // The selected drawing is matched in the fresh cache by Equals first, then by name,
            // then by id; the first match becomes CurrentActiveDrawing.
            if(DrawingsCache!=null)
                await System.Windows.Application.Current.Dispatcher.InvokeAsync(async () =>
                    {
                        //check drop down for selected, if not found, use summary drawing.
                        if (cboGamingFloor.SelectedItem != null &&
                            DrawingsCache._embedded.drawings.Contains((DrawingAPI)cboGamingFloor.SelectedItem))
                        {
                            // The cache's own copy: the combo's may have been read before the drawing's image was added.
                            CurrentActiveDrawing = DrawingsCache._embedded.drawings.First(d => d.Equals(cboGamingFloor.SelectedItem));
                        }
                        else
                        {
                            // Used when the cache has no drawing equal to the selection, e.g.
                            // after the drawings list was read again.
                            var changingFloorName = ((DrawingAPI)cboGamingFloor.SelectedItem).name;
                            CurrentActiveDrawing = DrawingsCache._embedded.drawings.Where(d => d.name == changingFloorName).FirstOrDefault();
                        }
                       
                        
                        // Retrieving the match  by name. When CurrentActiveDrawing == null, it means the drawing is not existing in the drawings list. Then iterate the drawings list to get the drawing with the drawing id
                        if (CurrentActiveDrawing == null)
                        {
                            // Last fallback: match by id; if nothing matches, CurrentActiveDrawing
                            // and drawingId become null.
                            CurrentActiveDrawing = DrawingsCache._embedded.drawings.Where(d => d.id == ((DrawingAPI)cboGamingFloor.SelectedItem).id).FirstOrDefault();
                        }
                        string drawingId = CurrentActiveDrawing?.id;
                        // Edit mode is told to stop before the markers are replaced with those of
                        // the new drawing.
                        Messenger.Default.Send(new EditModeMessage(EditMode.Stop));
                        MapViewModel.Instance.CurrentDrawingId = drawingId;
                        // The field and the view model get the same converted marker list for
                        // drawingId.
                        MapViewModel.Instance.Markers = markers = DrawingsCache.ConvertMarkerResultTo_Legacy_MarkerAPI(drawingId);
                    });
            else
                Logger.Log("DrawingCache is null");
            
            // Cleared so each change starts by reusing the temp file; only the branches below set
            // it to true.
            isDownloadDrawing = false;
            //Check to get the latest dwg/png file.
            #region Check to get the latest dwg/png file.
            if (APIVersion.sysVersion < 4.0)
            {
                isDownloadDrawing = true;
            }
            else if (updateDrawing) // Always new file to be saved as given path,Don't check since given path will be temp folder path to get new file 
            {
                isDownloadDrawing = true;
            }
            else if (cboGamingFloor.SelectedItem != null )
            {
                // With a heob link, the .png in the temp folder (temp path + id + ".png") is
                // compared with the server's _last_modified; the .dwg is compared only when the
                // .png needs no download.
                if (((DrawingAPI)cboGamingFloor.SelectedItem)._links.heob != null)
                {
                    string drawingFilePath = System.IO.Path.GetTempPath() + ((DrawingAPI)cboGamingFloor.SelectedItem).id.ToString() + ".png";
                    string serverFileLMDate = Convert.ToString(((DrawingAPI)cboGamingFloor.SelectedItem)._last_modified);
                    string localFileLMDate = await GetLastModifiedDateOfTempFile(drawingFilePath);
                    CheckForDrawingUpdate(localFileLMDate, serverFileLMDate);
                    // isDownloadDrawing, as left by the .png comparison, decides whether the .dwg
                    // is checked too.
                    if (!isDownloadDrawing)
                    {
                        string dwgFilePath = System.IO.Path.GetTempPath() + ((DrawingAPI)cboGamingFloor.SelectedItem).id.ToString() + ".dwg";
                        string serverDwgFileLMDate = Convert.ToString(((DrawingAPI)cboGamingFloor.SelectedItem)._last_modified);
                        string localDwgFileLMDate = await GetLastModifiedDateOfTempFile(dwgFilePath);
                        CheckForDrawingUpdate(localDwgFileLMDate, serverDwgFileLMDate);
                    }
                    contentType = "dwg";
                }
                else if (((DrawingAPI)cboGamingFloor.SelectedItem)._links.image != null)
                {
                    string serverPngFilePath = System.IO.Path.GetTempPath() + ((DrawingAPI)cboGamingFloor.SelectedItem).id.ToString() + ".png";
                    string serverjpeg_FilePath = System.IO.Path.GetTempPath() + ((DrawingAPI)cboGamingFloor.SelectedItem).id.ToString() + ".jpeg";
                    string serverjpg_FilePath = System.IO.Path.GetTempPath() + ((DrawingAPI)cboGamingFloor.SelectedItem).id.ToString() + ".jpg";
                    if (File.Exists(serverPngFilePath))
                    {
                        string serverPngFileLMDate = Convert.ToString(((DrawingAPI)cboGamingFloor.SelectedItem)._last_modified);
                        string localPNGFileLMDate = await GetLastModifiedDateOfTempFile(serverPngFilePath);
                        CheckForDrawingUpdate(localPNGFileLMDate, serverPngFileLMDate);
                        contentType = "png";
                    }
                    else if (File.Exists(serverjpeg_FilePath))
                    {
                        string serverJpegFileLMDate = Convert.ToString(((DrawingAPI)cboGamingFloor.SelectedItem)._last_modified);
                        string localJpegFileLMDate = await GetLastModifiedDateOfTempFile(serverjpeg_FilePath);
                        CheckForDrawingUpdate(localJpegFileLMDate, serverJpegFileLMDate);
                        contentType = "jpeg";
                    }
                    else if (File.Exists(serverjpg_FilePath))
                    {
                        string serverJpgFileLMDate = Convert.ToString(((DrawingAPI)cboGamingFloor.SelectedItem)._last_modified);
                        string localJpgFileLMDate = await GetLastModifiedDateOfTempFile(serverjpg_FilePath);
                        CheckForDrawingUpdate(localJpgFileLMDate, serverJpgFileLMDate);
                        contentType = "jpg";
                    }
                    else
                    {
                        isDownloadDrawing = true;
                        contentType = "dwg";
                    }
                }
                else if (((DrawingAPI)cboGamingFloor.SelectedItem)._links.image == null && ((DrawingAPI)cboGamingFloor.SelectedItem)._links.heob == null)
                {
                    isDownloadDrawing = true;
                }
            }
            #endregion
            // updatedDWG is cleared before loading, and the result of LoadDrawing is returned to
            // the selection handler or UpdateMap.
            updatedDWG = "";
            return await LoadDrawing();
        }

        /// <summary>
        /// Each click adds 0.1 to the scale, e.g. 1.0 becomes 1.1.
        /// </summary>
        private void btnZoomIn_Click(object sender, RoutedEventArgs e)
        {
            HidePopups();
            zoomAndPanControl.ZoomTo(zoomAndPanControl.ContentScale + 0.1);
        }

        /// <summary>
        /// Each click subtracts 0.1 from the scale, e.g. 1.0 becomes 0.9.
        /// </summary>
        private void btnZoomOut_Click(object sender, RoutedEventArgs e)
        {
            HidePopups();
            zoomAndPanControl.ZoomTo(zoomAndPanControl.ContentScale - 0.1);
        }

        /// <summary>
        /// A move of the slider changes the scale by the difference divided by 100, e.g. moving
        /// from 50 to 60 adds 0.1. Moves made by code (sliderChangeThroughCode) are ignored, so
        /// syncing the slider to the zoom does not zoom again; popups are hidden either way.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            HidePopups();
            if (!sliderChangeThroughCode)
            {
                var oldvalue = e.OldValue;
                var changeValue = e.NewValue - oldvalue;
                if (changeValue > 0)
                    zoomAndPanControl.ZoomTo(zoomAndPanControl.ContentScale + (Math.Abs(changeValue) / 100));
                else
                    zoomAndPanControl.ZoomTo(zoomAndPanControl.ContentScale - (Math.Abs(changeValue) / 100));
            }
        }

        /// <summary>
        /// Toggles edit mode: enters it when the map is not being edited; otherwise asks to save if
        /// any camera was added, moved or deleted or the preferences differ from their edit copy,
        /// and closes without saving when nothing changed.
        /// </summary>
        private async void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            MapViewModel.Instance.EnableDisableEditPanel = true;
            if (CurrentActiveDrawing != null)
            {
                MapViewModel.Instance.MapInEditMode = CurrentActiveDrawing.name;
                // An open tooltip popup and its child popups are closed, and its Opened handler is
                // removed before editing begins.
                if (toolTiPopUp.IsOpen)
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
            }
            if (!MapViewModel.Instance.IsCurrentMapInEditMode)
            {
                btnEditClicked = true;
                await StartEditMode();
            }
            else if (dictDeletedCameraMarkers.Any() ||dictMovedCameraMarkers.Any()||dictNewCameraMarkers.Any()|| !(UserPreferencesCache.Equals(EditUserPreferencesCache)) )
            {
                // Yes saves through TrySaveEditChanges, which reports its own failure; No discards
                // all edits.
                ShowCustomMessage("Changes have been made. Would you like to save your changes?", "Yes", false, "Save Changes?", customMsgWidth, "No", new Action<bool>(async isResponseYesForSaveChanges =>
                    {
                        if (isResponseYesForSaveChanges)
                        {
                            await TrySaveEditChanges();
                        }
                        else
                        {
                            CloseEditWithoutSaving();
                        }
                    }));
            }
            else
                CloseEditWithoutSaving();
        }

        /// <summary>
        /// Space only shows or hides the edit panel to match the current edit mode; it does not
        /// enter or leave edit mode.
        /// </summary>
        private void btnEdit_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Space:
                    if (MapViewModel.Instance.IsCurrentMapInEditMode)
                    {
                        MapViewModel.Instance.EnableDisableEditPanel = true;
                        pnlEditContainer.Visibility = System.Windows.Visibility.Visible;
                        DeactiveCameraIcons();
                    }
                    else
                    {
                        pnlEditContainer.Visibility = System.Windows.Visibility.Hidden;
                        ActiveCameraIcons();
                    }
                    break;
            }
        }
        /// <summary>
        /// Discards edits: the preferences edit copy is cloned again from the saved preferences,
        /// newly placed cameras are unmapped, and moved or deleted cameras are restored from the
        /// stored markers before edit mode closes.
        /// </summary>
        async void CloseEditWithoutSaving()
        {
            EditUserPreferencesCache = (SerMappingUserPreferences)UserPreferencesCache.Clone();
            if (dictNewCameraMarkers.Count > 0)
            {
                foreach (CameraData cd in dictNewCameraMarkers.Values)
                {
                   // Each camera placed during this edit is marked unmapped again in the available
                   // list.
                   MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == cd.Id && x.IsMapped == true).IsMapped = false;
                }
            }

            if (dictMovedCameraMarkers.Count > 0)
            {
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    foreach (CameraData cd in dictMovedCameraMarkers.Values)
                    {
                        // The camera is removed and added back around its reset, so the available
                        // list holds the updated object again.
                        MapViewModel.Instance.AvailableCameras.Remove(cd);
                        MarkerAPI markerAPI = null;
                        try
                        {
                            // SingleOrDefault throws when two markers point to the same camera;
                            // that is logged and leaves markerAPI null, so the camera is unmapped.
                            markerAPI = markers.SingleOrDefault(x => x.resource_ref != null && x.resource_ref.id == cd.Id);
                        }
                        catch (Exception e)
                        {
                            Logger.Log("Reset camera movements exception:", e);
                        }
                        if (markerAPI != null)
                        {
                            cd.CenterX = markerAPI.x;
                            cd.CenterY = markerAPI.y;
                            cd.Angle = markerAPI.direction;
                            cd.MarkerInfo = markerAPI;
                            // Restored markers get the fixed 20 by 20 size and are inactive.
                            cd.Width = 20;
                            cd.Height = 20;
                            cd.SetActive = false;
                            cd.IsMapped = true;
                        }
                        else
                        {
                            cd.IsMapped = false;
                        }
                        MapViewModel.Instance.AvailableCameras.Add(cd);
                    }
                });
            }
            // Deleted cameras are restored the same way as moved ones, from the markers last read.
            if (dictDeletedCameraMarkers.Count > 0)
            {
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    foreach (CameraData cd in dictDeletedCameraMarkers.Values)
                    {                       
                        MapViewModel.Instance.AvailableCameras.Remove(cd);
                        MarkerAPI markerAPI = null;
                        try
                        {
                            markerAPI = markers.SingleOrDefault(x => x.resource_ref != null && x.resource_ref.id == cd.Id);
                        }
                        catch (Exception e)
                        {
                            Logger.Log("Reset camera movements exception:", e);
                        }
                        if (markerAPI != null)
                        {
                            cd.CenterX = markerAPI.x;
                            cd.CenterY = markerAPI.y;
                            cd.Angle = markerAPI.direction;
                            cd.MarkerInfo = markerAPI;
                            cd.Width = 20;
                            cd.Height = 20;
                            cd.SetActive = false;
                            cd.IsMapped = true;
                        }
                        else
                        {
                            cd.IsMapped = false;
                        }
                        MapViewModel.Instance.AvailableCameras.Add(cd);
                    }
                });
            }
            // The dictionaries are cleared after edit mode closes, so the next edit starts with no
            // pending changes.
            await CloseEditMode();
            MapViewModel.Instance.MapInEditMode = "";
            dictMovedCameraMarkers.Clear();
            dictNewCameraMarkers.Clear();
            dictDeletedCameraMarkers.Clear();
            pnlEditContainer.Visibility = System.Windows.Visibility.Collapsed;
			ActiveCameraIcons();
			await ClearAndUpdateVisLayers();
			// The filter checkbox is cleared on the UI thread after the visibility layers are
			// rebuilt.
			this.Dispatcher.Invoke(async () =>
			{
                mapFilterNeeded.IsChecked = false;
            });
        }

        /// <summary>
        /// Toggles the preferences panel: opening it sets up the edit copy of the preferences, then
        /// pads the scroller by the top bar height and the panel width so the map is not covered; a
        /// second click discards.
        /// </summary>
        private async void btnPreferences_Click(object sender, RoutedEventArgs e)
        {
            if (!MapViewModel.Instance.EnableDisablePreferencesPanel)
            {
                MapViewModel.Instance.EnableDisablePreferencesPanel = true;
                await SetupEditUserPreferences();
                await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    pnlPreferencesContainer.Visibility = Visibility.Visible;
                    scroller.Padding = new Thickness(0, topBar.Height, pnlPreferencesContainer.Width, 0); 
                });
            }
            else
            {
                ClosePreferencesWithoutSaving();
            }
        }

        private void ClosePreferencesWithoutSaving()
        {
            // The edit copy is cloned again from the saved preferences; when UserPreferencesCache
            // is null, the edit copy becomes null too.
            EditUserPreferencesCache = (SerMappingUserPreferences)UserPreferencesCache?.Clone();
            pnlPreferencesContainer.Visibility = System.Windows.Visibility.Collapsed;
            MapViewModel.Instance.EnableDisablePreferencesPanel = false;
            // The padding is left as it is while the edit panel is visible.
            if (pnlEditContainer.Visibility != System.Windows.Visibility.Visible)
            {
                scroller.Padding = new Thickness(0, 0, 0, 0);
            }
        }

        private void btnPreferencesCancel_Click(object sender, RoutedEventArgs e)
        {
            ClosePreferencesWithoutSaving();
        }

        /// <summary>
        /// The panel closes even when the save failed, because TrySaveUserPreferences catches the
        /// error and only shows a message.
        /// </summary>
        private async void btnPreferencesSave_Click(object sender, RoutedEventArgs e)
        {
            await TrySaveUserPreferences();
            pnlPreferencesContainer.Visibility = System.Windows.Visibility.Collapsed;
            MapViewModel.Instance.EnableDisablePreferencesPanel = false;
            if (pnlEditContainer.Visibility != System.Windows.Visibility.Visible)
            {
                scroller.Padding = new Thickness(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Saves the preferences; a failure stops the busy indicator and tells the user.
        /// </summary>
        private async Task TrySaveUserPreferences()
        {
            try
            {
                await SaveUserPreferences();
            }
            catch (Exception)
            {
                SetBusyIndicaterRunningStatus(false);
                ShowCustomMessage("Unable to save the changes", "OK", false, "Save Failed", customMsgWidth);
            }
        }

        /// <summary>
        /// Saves the edits; a failure stops the busy indicator, tells the user and gives false.
        /// </summary>
        private async Task<bool> TrySaveEditChanges()
        {
            try
            {
                await SaveEditChanges();
                return true;
            }
            catch (Exception)
            {
                SetBusyIndicaterRunningStatus(false);
                ShowCustomMessage("Unable to save the changes", "OK", false, "Save Failed", customMsgWidth);
                return false;
            }
        }


        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            HidePopups();
            ShowCustomMessage("Are you sure you wish to exit?", "Yes", false, "Exit?", customMsgWidth, "No", new Action<bool>(async isResponseYesForExit =>
            {
                if (isResponseYesForExit)
                {
                    // On exit, preferences are saved without asking. When there are unsaved edits,
                    // cleanup and close run after the user answers the edit-save prompt.
                    await TrySaveUserPreferences();
                    // Preferences are not compared here because they were just saved; only camera
                    // changes lead to the second prompt.
                    if (dictDeletedCameraMarkers.Any() || dictMovedCameraMarkers.Any() || dictNewCameraMarkers.Any())
                    {
                        ShowCustomMessage("Changes have been made. Would you like to save your changes?", "Yes", false, "Save Changes?", customMsgWidth, "No", new Action<bool>(async isResponseYesForSaveChanges =>
                        {
                            // When the user chooses to save and the save fails, the plugin stays
                            // open.
                            if (isResponseYesForSaveChanges && !await TrySaveEditChanges())
                            {
                                return;
                            }
                            await CloseEditMode();
                            CleanUp();
                            // If PluginHost is null, cleanup still runs but no close is requested.
                            PluginHost?.RequestClose();
                        }));
                        // Returns so that the close below does not run before the user answers the
                        // save prompt.
                        return;
                    }
                    await CloseEditMode();
                    CleanUp();
                    PluginHost?.RequestClose();
                }
            }));
        }

        /// <summary>
        /// Any failure is reported by TrySaveEditChanges, and edit mode stays open.
        /// </summary>
        private async void btnSave_Click(object sender, RoutedEventArgs e)
        {
            await TrySaveEditChanges();
        }

        /// <summary>
        /// Cancel discards every pending camera and preference edit.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseEditWithoutSaving();
        }

        /// <summary>
        /// Acts as an accordion: opening one expander collapses the others, matched by Name, except
        /// AdvancedFilterExpander.
        /// </summary>
        private void EditPanelSection_Expanded(object sender, RoutedEventArgs e)
        {
            var expander = (Expander)sender;
            foreach (var exp1 in pnlEditContainer.FindChildren<Expander>())
            {
                if (exp1.Name != expander.Name && exp1.Name != "AdvancedFilterExpander")
                {
                    //Also ignoring the FilterExpander from being unexpanded
                    exp1.IsExpanded = false;
                }
            }

            // Heights are recalculated after the other expanders collapse.
            AdjustExpanderHeight();
        }
        /// <summary>
        /// The filter runs again each time the selected tags change.
        /// </summary>
        private async void AdvancedFilterTags_SelectedTagsChangedEvent(object sender, EventArgs e)
        {
            await DoFilter();
        }

        #endregion Events

    }
}
