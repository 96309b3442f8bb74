/*
 * Shows and hides a camera preview window next to a camera icon on the map, and reloads the map
 * when the selected system changes. Mouse-down shows the preview at once. Mouse-enter shows it
 * after CAMERA_INFO_HOVER_TIME_MS, and mouse-leave hides it after 250 ms unless the pointer is
 * over the popup. The handlers share mouseHoverCounter under _updateCameraPreviewSem, so a delayed
 * handler acts only if no newer mouse event came in while it waited. Image_PreviewDisplay records
 * the image, its camera data and its screen position, and CameraListPopup places the window from
 * those fields.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Mapping.Util;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Mapping
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Runs only while cameraListInfo is false and the popup exists. It positions and shows the
        /// popup, then passes the popup and this method to PlaceOnceLaidOut.
        /// </summary>
        private void CameraListPopup(Size popUpNewSize)
        {
            if (!cameraListInfo && cameraListPopup != null)
            {
                cameraListPopup.Owner = Window.GetWindow(this);
                Point point = Window.GetWindow(this).PointToScreen(new Point(0, 0));
                // While _flikkeringCount is positive (Image_PreviewDisplay sets it to 2), the
                // popup is parked off-screen to the left at -Width; otherwise it sits left of the
                // icon by its new width plus 5 px.
                if (_flikkeringCount > 0)
                {
                    cameraListPopup.Left = -(cameraListPopup.Width);
                }
                else
                {
                    cameraListPopup.Left = cameraListMouseClicked.X - popUpNewSize.Width - 5;
                }

                double item = selectedCameraData.Width;
                double spaceHeight = 20; // space between popup and preview box

                // If the popup's bottom (click Y + height) would pass the working area height +
                // 20, it is raised by that overflow. Example: area 1000, Y 900, height 300, item
                // width 50 gives overflow 180, so Top = 850 - 180 - 20 = 650.
                if (workingRectangle.Height + 20 < (cameraListMouseClicked.Y + popUpNewSize.Height))
                {
                    // move popup up by height deficiency
                    cameraListPopup.Top = (cameraListMouseClicked.Y - item) - (cameraListMouseClicked.Y + popUpNewSize.Height - (workingRectangle.Height + 20)) - spaceHeight;
                }
                else
                {
                    // No overflow: the top sits item width plus 20 px above the icon, e.g. 900 -
                    // 50 - 20 = 830.
                    cameraListPopup.Top = (cameraListMouseClicked.Y - selectedCameraData.Width) - spaceHeight;
                }

                // Offset from the popup top down to the icon, used as the top margin so the arrow
                // points at the icon (250 in the overflow example).
                double middleTriangle = cameraListMouseClicked.Y - cameraListPopup.Top;

                cameraListPopup.custonRightBottomArrow.Margin = new Thickness(0, middleTriangle, 0, 0);
                cameraListPopup.custonRightTopArrow.Margin = new Thickness(0, middleTriangle, 0, 0);
                cameraListPopup.CustomRightChild.Margin = new Thickness(0, middleTriangle, 0, 0);

                cameraListPopup.custonRightTopArrow.Visibility = Visibility.Visible;
                cameraListPopup.custonRightBottomArrow.Visibility = Visibility.Visible;
                cameraListPopup.CustomRightChild.Visibility = Visibility.Visible;

                // Arrow side and margin are set on the shared MapViewModel singleton, so they
                // affect whatever binds to it.
                MapViewModel.Instance.ArrowPosition = Dock.Top;
                MapViewModel.Instance.Margin = new Thickness(-1, -20, 0, 0);

                cameraListPopup.Show();

                PlaceOnceLaidOut(cameraListPopup, CameraListPopup);
            }
        }
        /// <summary>
        /// Clears cameraListInfo so CameraListPopup will run, and hides both popups. It then stores
        /// the hovered Image, its CameraData and its top-left screen point before showing the
        /// preview. A sender that is not an Image throws and is only logged.
        /// </summary>
        private void Image_PreviewDisplay(object sender)
        {
            try
            {
                cameraListInfo = false;

                if (popup.Visibility == Visibility.Visible)
                {
                    popup.Hide();
                }

                if (cameraListPopup.Visibility == Visibility.Visible)
                {
                    cameraListPopup.Hide();
                }

                // Clears the selection on mapped cameras so only the previewed camera is shown as
                // active.
                foreach (CameraData camData in MapViewModel.Instance.AvailableCameras.Where(x => x.IsSelected && x.IsMapped)) camData.IsSelected = false;

                Image image = (Image)sender;
                cameraToolTip = image;

                selectedCameraData = (CameraData)image.DataContext;

                cameraListMouseClicked = image.PointToScreen(new Point(0, 0));

                _flikkeringCount = 2;

                CameraListPopup(new Size(0, 0));

                toolTiPopUp.PlacementTarget = (image.Parent as Grid);
                toolTiPopUp.Opened += toolTiPopUp_Opened;

                cameraListPopup.SampleRectangle.DataContext = selectedCameraData;
                toolTiPopUp.DataContext = selectedCameraData;

                toolTiPopUp.IsOpen = true;
                toolTiPopUp.StaysOpen = true;


            }
            catch (Exception e)
            {
                Logger.Log("Image_PreviewDisplay error:", e);
            }
        }
        /// <summary>
        /// Shows the preview without delay. The counter bump cancels any pending delayed enter or
        /// leave action.
        /// </summary>
        private void Image_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _updateCameraPreviewSem.Wait();
            mouseHoverCounter++;
            Image_PreviewDisplay(sender);
            _updateCameraPreviewSem.Release();

        }
        private async void Image_PreviewMouseEnter(object sender, MouseEventArgs e)
        {
            _updateCameraPreviewSem.Wait();
            // Snapshot of the counter. Any later mouse event makes it stale, and the display after
            // the delay is then skipped.
            int mouseHoverCounterInstance = ++mouseHoverCounter;

            if (cameraListPopup.Visibility == Visibility.Visible)
            {
                cameraListPopup.Hide();
            }
            // The semaphore is released before the delay so other handlers can run in the
            // meantime.
            _updateCameraPreviewSem.Release();

            await Task.Delay(CAMERA_INFO_HOVER_TIME_MS);
            
            _updateCameraPreviewSem.Wait();
            if (mouseHoverCounter == mouseHoverCounterInstance)
            {
                Image_PreviewDisplay(sender);
            }
            _updateCameraPreviewSem.Release();
        }

        /// <summary>
        /// Hides after 250 ms only if the pointer has not moved onto the popup and no newer mouse
        /// event has occurred. This lets the user move from the icon into the popup.
        /// </summary>
        private async void Image_PreviewMouseLeave(object sender, MouseEventArgs e)
        {
            _updateCameraPreviewSem.Wait();
            int mouseHoverCounterInstance = ++mouseHoverCounter;
            _updateCameraPreviewSem.Release();

            await Task.Delay(250);

            _updateCameraPreviewSem.Wait();
            if (!mouseOverCameraListPopup && mouseHoverCounter == mouseHoverCounterInstance && cameraListPopup.Visibility == Visibility.Visible)
            {
                cameraListPopup.Hide();
            }
            _updateCameraPreviewSem.Release();
        }
        
        /// <summary>
        /// The popup is placed once in screen coordinates, so it is hidden on drops and scrolling
        /// rather than left away from its icon.
        /// </summary>
        private void pnlEditContainer_Drop(object sender, DragEventArgs e)
        {

            if (cameraListPopup.Visibility == Visibility.Visible)
            {
                cameraListPopup.Hide();
            }
        }
        private void Mapping_Drop(object sender, DragEventArgs e)
        {

            if (cameraListPopup.Visibility == Visibility.Visible)
            {
                cameraListPopup.Hide();
            }
        }
        private void EditScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (cameraListPopup.Visibility == Visibility.Visible)
            {
                cameraListPopup.Hide();
            }
        }
        /// <summary>
        /// Read by the delayed leave handler to keep the popup open while it is under the pointer.
        /// </summary>
        private void CameraListPopup_popUp_Window_MouseEnter(object sender, EventArgs e)
        {
            mouseOverCameraListPopup = true;
        }

        private void CameraListPopup_popUp_Window_MouseLeave(object sender, EventArgs e)
        {
            mouseOverCameraListPopup = false;

            if (cameraListPopup.Visibility == Visibility.Visible)
            {
                cameraListPopup.Hide();
            }
        }
        /// <summary>
        /// Guarded by isFromChangeSystem, so selection changes raised during the reload, including
        /// during the awaited save, are ignored.
        /// </summary>
        private async void cboSystems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //the methods below trigger a SelectionChange on the Systems..this is unwanted behavior
            //we use a flag to help dictate the proper logic
            if (isFromChangeSystem)
                return;

            isFromChangeSystem = true;
            try
            {
                string initPluginState = string.Empty;
                // On the first run, the system comes from the plugin state's systemId, or else
                // from the file at SystemIdPath. Later runs save user preferences first, and
                // initPluginState stays empty.
                if (InitializingFirstTime)
                {
                    initPluginState = Plugin1.GetPluginState();
                    PluginState _pluginState = null;
                    if (!string.IsNullOrEmpty(initPluginState))
                    {
                        _pluginState = new PluginState(initPluginState);
                    }
                    if (!string.IsNullOrWhiteSpace(_pluginState?.systemId))
                    {
                        // FirstOrDefault leaves SelectedSystem null when no system has that Id.
                        MapViewModel.Instance.SelectedSystem = MapViewModel.Instance.AllSystems.FirstOrDefault(sys => sys?.Id == _pluginState.systemId);
                        Logger.Log($"Loading system from pluginState: {_pluginState.systemId}");
                    }
                    else
                    {
                        string _systemId = ReadDataFromFile(SystemIdPath);
                        if (!string.IsNullOrEmpty(_systemId))
                        {
                            MapViewModel.Instance.SelectedSystem = MapViewModel.Instance.AllSystems.FirstOrDefault(sys => sys?.Id == _systemId);
                            Logger.Log($"Loading system from local file: {_systemId}");
                        }
                    }
                    InitializingFirstTime = false;
                }
                else
                {
                    await SaveUserPreferences();
                }
                // Stores the chosen Id, or an empty string when no system is selected, so the file
                // lookup can restore it next time.
                WriteDataToFile(MapViewModel.Instance.SelectedSystem?.Id ?? string.Empty, SystemIdPath);
                isFirstLoad = true;
                Reset();

                Logger.Log($"Init({initPluginState})");
                Init(initPluginState);
            }
            catch (Exception ex)
            {
                Logger.Log($"Exception occured in Systems_SelectionChanged", ex);
            }
            // Cleared after the catch, so a failed reload does not leave later selection changes
            // blocked.
            isFromChangeSystem = false;

        }
    }
}
