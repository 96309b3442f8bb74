/*
 * Loads marker pages from the Serenity server, matches them to cameras to decide which cameras sit
 * on the map, and handles the control's UI events. LoadMarkers resets the shared markers list and
 * the moved, new and deleted marker dictionaries, then pages through the server. MapCameras reads
 * that markers list under ItemsLock to rebuild AvailableCameras, so its result depends on what was
 * loaded before it runs. Per-drawing markers are paged by LoadDrawingMarkers and removed from
 * allDrawingMarkers under their own lock. The remaining handlers drive drag feedback for camera
 * drops, layer selection, panel sizing and user preferences stored in EditUserPreferencesCache.
 */
using DWGWrapper;
using GalaSoft.MvvmLight.Command;
using GongSolutions.Wpf.DragDrop;
using Mapping.Serenity;
using Mapping.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml;

namespace Mapping
{
    #region Intellisense

    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        #region BUSY INDICATOR

        /// <summary>
        /// Maps the cameras.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token source.</param>
        /// <returns></returns>
        private async Task MapCameras(CancellationToken cancellationToken)
        {
            // Remember the user's camera-icon setting and hide icons while AvailableCameras is
            // rebuilt. The finally block restores this saved value on the UI thread whether
            // mapping completes, is cancelled or throws.
            var showCameraIconsState = MapViewModel.Instance.IsToShowCamIcon;
            MapViewModel.Instance.IsToShowCamIcon = false;

            try
            {
                CameraData mappedCam;

                #region mapping camera icons
                // AvailableCameras is synchronized with ItemsLock (EnableCollectionSynchronization), so this
                // worker-thread rebuild writes it under that lock.
                lock (ItemsLock)
                {
                    // Rebuild from scratch: every camera from AllCameras goes back in with
                    // IsMapped reset, so a camera whose marker no longer exists ends up unmapped.
                    MapViewModel.Instance.AvailableCameras.Clear();

                    foreach (CameraData cam in MapViewModel.Instance.AllCameras)
                    {
                        // A cancel here leaves the list partly filled; the check after the marker
                        // loop clears it before returning.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        cam.IsMapped = false;
                        MapViewModel.Instance.AvailableCameras.Add(cam);
                    }

                    Logger.Log($"{MapViewModel.Instance.AvailableCameras.Count} Cameras to process.");

                    // Matches are collected first and flagged IsMapped only after the loop, so a
                    // cancelled run never leaves cameras marked as mapped.
                    List<CameraData> MappedCameras = new List<CameraData>();

                    // Only markers that reference a resource id can match a camera, and each
                    // matches the first available camera with that Id. If two markers share an id,
                    // the later one's position and angle overwrite the earlier and the camera is
                    // listed twice, which does not change the IsMapped pass.
                    foreach (var marker in markers.Where(obj => obj.resource_ref != null && obj.resource_ref.id != null))
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        mappedCam = MapViewModel.Instance.AvailableCameras.FirstOrDefault(c => c.Id == marker.resource_ref.id);

                        if (mappedCam != null)
                        {
                            mappedCam.CenterX = marker.x;
                            mappedCam.CenterY = marker.y;
                            mappedCam.Angle = marker.direction;
                            mappedCam.MarkerInfo = marker;
                            // Placed icons get a fixed 20 by 20 size and start inactive; CenterX,
                            // CenterY and Angle come straight from the marker.
                            mappedCam.Width = 20;
                            mappedCam.Height = 20;
                            mappedCam.SetActive = false;
                            MappedCameras.Add(mappedCam);
                        }
                    }

                    // Cancelled: empty AvailableCameras rather than leave a half-mapped list. The
                    // return still runs the finally block, so the busy indicator closes and the
                    // icon setting is restored.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        MapViewModel.Instance.AvailableCameras.Clear();
                        return;
                    }

                    MappedCameras.ForEach(cd => cd.IsMapped = true);
                    // Example: 50 cameras with 30 matching markers logs Mapped Count 30 and
                    // Unmapped Count 20.
                    Logger.Log($"Mapped Count {MapViewModel.Instance.AvailableCameras.Count(x => x.IsMapped)}");
                    Logger.Log($"Unmapped Count {MapViewModel.Instance.AvailableCameras.Count(x => !x.IsMapped)}");
                }
                #endregion mapping camera icons

                // UpdateIndicatorText touches UI elements, so it is marshalled to the dispatcher
                // from the worker thread.
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    UpdateIndicatorText(@"Mapping Cameras Complete");
                });
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so callers awaiting this task see it
                // complete normally.
                Logger.Log("MapCameras failed:", ex);
            }
            finally
            {
                Logger.Log("Mapping cameras...Complete");

                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    // close the busy view.
                    busyIndicator.IsBusy = false;
                    UpdateIndicatorText(null);
                    MapViewModel.Instance.IsToShowCamIcon = showCameraIconsState;
                });
            }
        }

        private async Task LoadMarkers(CancellationToken cancellationToken)
        {
            await Task.Run(async () =>
            {
                Logger.Log("Load Markers");

                // A new list replaces the old one, and the moved, new and deleted marker
                // dictionaries are emptied so no edits from a previous load carry over.
                markers = new List<MarkerAPI>();

                dictMovedCameraMarkers.Clear();
                dictNewCameraMarkers.Clear();
                dictDeletedCameraMarkers.Clear();

                // Pages are fetched MARKER_PAGING_COUNT at a time from offset 0; each call returns
                // the server's total and that page. The loop goes on while the next offset is not
                // beyond the total, so with a page size of 100 and a total of 200 it requests
                // offsets 0, 100 and 200. If the total comes back null the comparison is false and
                // only cancellation ends the loop.
                int markerStartPagingIndex = 0;
                double? totalMarkers = 0;
                do
                {
                    var tupleValue = await GetMarkersSerenityAsync(markerStartPagingIndex, MARKER_PAGING_COUNT, "");
                    totalMarkers = tupleValue.Item1;
                    List<MarkerAPI> lstMarkers = tupleValue.Item2;
                    markerStartPagingIndex += MARKER_PAGING_COUNT;
                    Logger.Log($"{lstMarkers.Count} markers added");
                }
                while (!(markerStartPagingIndex > totalMarkers) && !cancellationToken.IsCancellationRequested);

                // On cancellation everything fetched is discarded and areMarkersLoaded is set
                // false, so a partial set is never reported as loaded.
                if (cancellationToken.IsCancellationRequested)
                {
                    markers = new List<MarkerAPI>();

                    dictMovedCameraMarkers.Clear();
                    dictNewCameraMarkers.Clear();
                    dictDeletedCameraMarkers.Clear();

                    areMarkersLoaded = false;
                }
                else
                {
                    areMarkersLoaded = true;
                }
            });
        }

        /// <summary>
        /// Loads the drawing markers.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        private async Task LoadDrawingMarkers(CancellationToken cancellationToken, DrawingAPI drawing)
        {
            await Task.Run(async () =>
            {
                // Drawings without a markers link skip paging entirely; allDrawingMarkers is then
                // touched only if cancellation was requested.
                if (drawing != null && drawing._links != null && !string.IsNullOrWhiteSpace(drawing._links.markers))
                {
                    int markerStartPagingIndex = 0;
                    double? totalMarkers = 0;
                    do
                    {
                        // Same paging rule as LoadMarkers: continue while the next offset is
                        // within the reported total and no cancel is requested.
                        var tupleValue = await GetDrawingMarkersSerenityAsync(markerStartPagingIndex, MARKER_PAGING_COUNT, drawing);
                        totalMarkers = tupleValue.Item1;
                        List<MarkerAPI> lstMarkers = tupleValue.Item2;
                        markerStartPagingIndex += MARKER_PAGING_COUNT;
                    }
                    while (!(markerStartPagingIndex > totalMarkers) && !cancellationToken.IsCancellationRequested);
                }

                // Clearing AllDrawingMarkers for this current drawing
                if (cancellationToken.IsCancellationRequested)
                {
                    // allDrawingMarkers is keyed by drawing id and guarded by
                    // _allDrawingMarkersLockObject; the ContainsKey check makes removing a missing
                    // entry a no-op.
                    lock (_allDrawingMarkersLockObject)
                    {
                        if (allDrawingMarkers.ContainsKey(drawing.id))
                        {
                            allDrawingMarkers.Remove(drawing.id);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Drops the cached markers of the active drawing under the same lock LoadDrawingMarkers
        /// uses; does nothing when no drawing is active.
        /// </summary>
        private void RemoveDrawingMarkersForCurrentActiveDrawing()
        {
            if (CurrentActiveDrawing == null)
            {
                return;
            }

            lock (_allDrawingMarkersLockObject)
            {
                if (allDrawingMarkers.ContainsKey(CurrentActiveDrawing.id))
                {
                    allDrawingMarkers.Remove(CurrentActiveDrawing.id);
                }
            }
        }

        /// <summary>
        /// async void, so callers cannot await it. It reads the active drawing's marker collection
        /// and treats the presence of an add_marker link as permission to place cameras.
        /// </summary>
        private async void CheckIfThisUserHasPlaceCameraPrivilage()
        {
            if (CurrentActiveDrawing == null || CurrentActiveDrawing._links == null || string.IsNullOrWhiteSpace(CurrentActiveDrawing._links.markers))
            {
                return;
            }

            string markersUrl = $"{BaseUri}{CurrentActiveDrawing._links.markers}";
            MarkerCollectionAPI markerCollection = await serClient.GetSerenityResource<MarkerCollectionAPI>(markersUrl, APIVersion.contentSerenityResponseType);

            // If the collection or its links are missing, addMarkerLink keeps the value it already
            // held, and the privilege flag follows that value.
            if (markerCollection != null && markerCollection._links != null)
            {
                addMarkerLink = markerCollection._links.add_marker;
            }

            if (string.IsNullOrEmpty(addMarkerLink))
            {
                MapViewModel.Instance.HasPlaceCameraPrivilage = false;
            }
            else
            {
                MapViewModel.Instance.HasPlaceCameraPrivilage = true;
            }
        }

        #endregion BUSY INDICATOR

        #region Events

        /// <summary>
        /// The whole reaction is marshalled onto the UI dispatcher. The timer is disabled first so
        /// it does not fire again while the drawing reloads; exceptions from the dispatch are
        /// swallowed.
        /// </summary>
        private async void mapRefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                await Application.Current.Dispatcher.InvokeAsync(async () =>
                {
                    refreshTimer.Enabled = false;
                    ShowCustomMessage("Map has recently been updated.", "OK", false, "Map Updated!", customMsgWidth, "", null);
                    Logger.Log("updateTimer_Elapsed");
                    using (new WaitCursor())
                    {
                        // LoadDrawing is awaited inside the using block so the wait cursor spans
                        // the whole reload.
                        await LoadDrawing(null);
                    }
                });
            }
            catch (Exception)
            { }
        }

        private void AdvancedFilter_Collapsed(object sender, RoutedEventArgs e)
        {
            AdjustExpanderHeight();
        }

        /// <summary>
        /// Example: ActualHeight 800 gives 465 for the layer and floor lists, and the camera grid
        /// gets 430 with the advanced filter collapsed or 160 expanded. With ActualHeight 600 and
        /// the filter expanded, 265 - 305 is negative, so the camera grid keeps its previous
        /// MaxHeight.
        /// </summary>
        private void AdjustExpanderHeight()
        {
            //First part of adjustment, so that map does not blank out.
            double heightForAdjustmentValue = pnlEditContainer.ActualHeight - 335;
            // With a panel height of 335 pixels or less nothing is changed.
            if (heightForAdjustmentValue > 0)
            {
                lstVisibleLayers.MaxHeight = heightForAdjustmentValue;
                dtgFloorSelectList.MaxHeight = heightForAdjustmentValue;

                //The numbers here are based off of the height of the Expanders within the control.
                double heightForExpanderControls = 35;
                if (AdvancedFilterExpander.IsExpanded)
                {
                    heightForExpanderControls = 305;
                }

                //Recalculate for the possibility of the advanced filter being expanded
                if (heightForAdjustmentValue - heightForExpanderControls > 0)
                {
                    dtgAllCameras.MaxHeight = heightForAdjustmentValue - heightForExpanderControls;
                }
            }
        }

        private void busyIndicator_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // Cancelling the event stops an empty tooltip from appearing; any other BusyContent
            // string shows normally.
            if (string.Empty == (string)busyIndicator.BusyContent) //Hiding empty BusyContent tooltip.
                e.Handled = true;
        }

        /// <summary>
        /// Runs repeatedly during a drag. With a Move effect it builds a count badge only while
        /// CameraMouseDrag is false, and both branches set it true, so later feedback events skip
        /// rebuilding; it also hides the drop window. With None or Scroll it shows the drop window.
        /// Default cursors are off and the event is marked handled in every case.
        /// </summary>
        private void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = false;

            if (e.Effects == DragDropEffects.Move)
            {
                if (mouseHandlingMode == MouseHandlingMode.DragCameraNonEditMode)
                {
                    string dragBadgeXaml = @"<UserControl 
                                        xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                                        xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
                                        <Grid x:Name=""root"" Width=""60"" Height=""60"" >
                                        <Image x:Name=""CameraIcon"" Width=""60"" Height=""60"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" />
                                        <Canvas>
                                            <Ellipse Fill=""#FFEA2323"" Width=""30"" Height=""30"" Canvas.Left=""40"" Canvas.Top=""-10""/>
                                            <Label x:Name=""CameraName"" Width=""30"" Height=""30"" Content=""CAMCOUNT"" Foreground=""White"" FontFamily=""Arial"" FontSize=""15"" FontWeight=""Bold"" Canvas.Left=""40"" Canvas.Top=""-10"" HorizontalContentAlignment=""Center"" VerticalContentAlignment=""Center"" />
                                        </Canvas>
                                    </Grid>
                                </UserControl>";

                    // The badge counts cameras that are selected or multi-selected; with none, a
                    // single dragged camera is assumed so the badge shows 1.
                    int cameraCount = MapViewModel.Instance.AvailableCameras.Count(x => x.IsMultiSelected || x.IsSelected);

                    if (cameraCount == 0)
                        cameraCount = 1;

                    // The CAMCOUNT placeholder in the markup is replaced before parsing, e.g.
                    // three selected cameras put 3 in the red circle.
                    FrameworkElement dragBadge = XamlReader.Load(new XmlTextReader(
                                                        new StringReader(dragBadgeXaml.Replace("CAMCOUNT", cameraCount.ToString())))) as FrameworkElement;

                    if (!CameraMouseDrag)
                    {
                        if (dragBadge != null)
                        {
                            Image imageControl = LogicalTreeHelper.FindLogicalNode(dragBadge, "CameraIcon") as Image;

                            if (!ControlKeyPress)
                            {
                                // Without Ctrl the icon follows the type of the single dragged
                                // camera; Immersive_360 and EvolutionCamera share the same image,
                                // and a type not listed leaves the image empty.
                                switch (draggedCameraData.CamType)
                                {
                                    case CameraType.Fixed:

                                        imageControl.Source = (ImageSource)FindResource("device-fixed-map-32x32-a");
                                        break;

                                    case CameraType.PTZ:

                                        imageControl.Source = (ImageSource)FindResource("device-ptz-map-32x32-a");
                                        break;

                                    case CameraType.Immersive_180:

                                        imageControl.Source = (ImageSource)FindResource("device-pano180-map-32x32-a");
                                        break;

                                    case CameraType.Immersive_270:

                                        imageControl.Source = (ImageSource)FindResource("device-pano270-map-32x32-a");
                                        break;

                                    case CameraType.Immersive_360:

                                        imageControl.Source = (ImageSource)FindResource("device-pano360-map-32x32-a");
                                        break;

                                    case CameraType.EvolutionCamera:

                                        imageControl.Source = (ImageSource)FindResource("device-pano360-map-32x32-a");
                                        break;
                                }
                                CameraMouseDrag = true;
                            }
                            else
                            {
                                //check for types and depending on the count value display the icons.

                                int FixedCamCount = 0, PTZCamCount = 0, Pano180Count = 0, Pano270Count = 0, Pano360Count = 0, EvolutionCamCount = 0, maxCount = 0;

                                // With Ctrl only mapped, multi-selected cameras are counted per
                                // type, and the badge takes the icon of the most common type.
                                FixedCamCount = MapViewModel.Instance.AvailableCameras.Count(x => x.IsMultiSelected && x.IsMapped && x.CamType == CameraType.Fixed);
                                PTZCamCount = MapViewModel.Instance.AvailableCameras.Count(x => x.IsMultiSelected && x.IsMapped && x.CamType == CameraType.PTZ);
                                Pano180Count = MapViewModel.Instance.AvailableCameras.Count(x => x.IsMultiSelected && x.IsMapped && x.CamType == CameraType.Immersive_180);
                                Pano270Count = MapViewModel.Instance.AvailableCameras.Count(x => x.IsMultiSelected && x.IsMapped && x.CamType == CameraType.Immersive_270);
                                Pano360Count = MapViewModel.Instance.AvailableCameras.Count(x => x.IsMultiSelected && x.IsMapped && x.CamType == CameraType.Immersive_360);
                                EvolutionCamCount = MapViewModel.Instance.AvailableCameras.Count(x => x.IsMultiSelected && x.IsMapped && x.CamType == CameraType.EvolutionCamera);

                                // Strict less-than means ties keep the earlier type in the order
                                // Fixed, PTZ, 180, 270, 360, Evolution: two Fixed and two PTZ show
                                // the Fixed icon. With no qualifying cameras the Fixed icon
                                // remains.
                                maxCount = FixedCamCount;
                                Image dummyImage = imageControl;
                                dummyImage.Source = (ImageSource)FindResource("device-fixed-map-32x32-a");

                                if (maxCount < PTZCamCount)
                                {
                                    maxCount = PTZCamCount;
                                    dummyImage.Source = (ImageSource)FindResource("device-ptz-map-32x32-a");
                                }

                                if (maxCount < Pano180Count)
                                {
                                    maxCount = Pano180Count;
                                    dummyImage.Source = (ImageSource)FindResource("device-pano180-map-32x32-a");
                                }

                                if (maxCount < Pano270Count)
                                {
                                    maxCount = Pano270Count;
                                    dummyImage.Source = (ImageSource)FindResource("device-pano270-map-32x32-a");
                                }

                                if (maxCount < Pano360Count)
                                {
                                    maxCount = Pano360Count;
                                    dummyImage.Source = (ImageSource)FindResource("device-pano360-map-32x32-a");
                                }

                                if (maxCount < EvolutionCamCount)
                                {
                                    maxCount = EvolutionCamCount;
                                    dummyImage.Source = (ImageSource)FindResource("device-pano360-map-32x32-a");
                                }

                                imageControl.Source = dummyImage.Source;

                                // ControlKeyPress is cleared so the next drag starts in
                                // single-camera mode unless it is set again.
                                ControlKeyPress = false;
                                CameraMouseDrag = true;
                            }
                        }

                        // Measure with unbounded space, then Arrange at the desired size, gives
                        // the badge its natural size outside a normal layout pass.
                        dragBadge.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        dragBadge.Arrange(new Rect(0, 0, dragBadge.DesiredSize.Width, dragBadge.DesiredSize.Height));

                        Cursor = cursor;
                    }
                }

                if (_newDropWindow != null && _newDropWindow.IsActive)
                    _newDropWindow.Hide();
            }
            else
            {
                // None or Scroll means the pointer is not over a drop target. The drop window is
                // positioned and shown only if it is not already active, so it is not re-shown on
                // every feedback event.
                if (((int)e.Effects == (int)DragDropEffects.None || e.Effects == DragDropEffects.Scroll))
                {
                    if (_newDropWindow != null)
                    {
                        if (!_newDropWindow.IsActive)
                        {
                            _newDropWindow.UpdateWindowLocation();
                            _newDropWindow.Show();
                        }
                    }
                }
            }

            e.Handled = true;
        }

        private void loadMapOk_Click(object sender, RoutedEventArgs e)
        {
            loadMapPanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Records the answer to the recenter prompt and hides the panel; the Yes, No and Dismiss
        /// All handlers differ only in the value stored.
        /// </summary>
        private void recenterMapYesClick(object sender, RoutedEventArgs e)
        {
            _recenterMapPanelResponse = RecenterMapPanelResponseType.Yes;
            recenterMapPanel.Visibility = Visibility.Hidden;
        }

        private void recenterMapNoClick(object sender, RoutedEventArgs e)
        {
            _recenterMapPanelResponse = RecenterMapPanelResponseType.No;
            recenterMapPanel.Visibility = Visibility.Hidden;
        }

        private void recenterMapDismissAllClick(object sender, RoutedEventArgs e)
        {
            _recenterMapPanelResponse = RecenterMapPanelResponseType.DismissAll;
            recenterMapPanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Stops the auto-close animation on the alert panel, then hides it.
        /// </summary>
        private void alertMessageOkClick(object sender, RoutedEventArgs e)
        {
            ((Storyboard)FindResource("AutoCloseAnimation")).Stop(alertMessagePanel);
            alertMessagePanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Refreshes the client's auth token only while countDown_403 is positive; at 0 or below
        /// nothing is done.
        /// </summary>
        private void SerClient_http_403_Forbidden(int countDown_403)
        {
            if (countDown_403 > 0)
            {
                string auth_token = PluginOCCHostSerenity.GetAuthToken();
                serClient.UpdateTocken(auth_token);
            }
        }

        /// <summary>
        /// Keeps the drag alive while the left or middle button is held, moving the drop window
        /// with it; once both are released the drag drops. With no drop window and a button held,
        /// the event is left unhandled and default processing decides.
        /// </summary>
        private void DragSourceContinue(object sender, QueryContinueDragEventArgs e)
        {
            if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) != DragDropKeyStates.None ||
                (e.KeyStates & DragDropKeyStates.MiddleMouseButton) != DragDropKeyStates.None)
            {
                if (_newDropWindow != null)
                {
                    _newDropWindow.UpdateWindowLocation();
                    e.Action = DragAction.Continue;
                    e.Handled = true;
                }
            }
            else
            {
                e.Action = DragAction.Drop;
                e.Handled = true;
            }
        }

        private void pnlEditContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Right padding equal to the edit panel width and top padding equal to the top bar
            // keep scrolled map content clear of both.
            scroller.Padding = new Thickness(0, topBar.Height, pnlEditContainer.Width, 0);
        }

        private void pnlPreferencesContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            scroller.Padding = new Thickness(0, topBar.Height, pnlPreferencesContainer.Width, 0);
        }

        private void cvsLayerSelectList_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Queued on the dispatcher so the scroll runs after the visibility change is
            // processed, resetting the layer list to its first item each time it appears.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (lstLayerSelectList.Items.Count > 0)
                {
                    lstLayerSelectList.ScrollIntoView(lstLayerSelectList.Items[0]);
                }
            });
        }

        private void chkSelectAllLayersVisible_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked.Value treats the box as two-state; the else-if is taken whenever the box
            // is unchecked.
            if (chkSelectAllLayersVisible.IsChecked.Value)
            {
                SelectAllLayers();
            }
            else if (!chkSelectAllLayersVisible.IsChecked.Value)
            {
                DeselectAllLayers();
            }
        }

        private void chkSelectAllLayers_Click(object sender, RoutedEventArgs e)
        {
            if (chkSelectAllLayers.IsChecked.Value)
            {
                SelectAllLayers();
            }
            else if (!chkSelectAllLayers.IsChecked.Value)
            {
                DeselectAllLayers();
            }
        }

        /// <summary>
        /// Turns every layer in allLayers off in the view model and removes it from the selected
        /// and visible sets; both counters become 0. Nothing changes when allLayers is null.
        /// </summary>
        private void DeselectAllLayers()
        {
            if (allLayers != null)
            {
                foreach (string layer in allLayers)
                {
                    MapViewModel.Instance.VisLayers.FirstOrDefault(x => x.LayerName == layer).LayerOn = false;

                    if (selectedLayers.Contains(layer))
                        selectedLayers.Remove(layer);

                    if (visibleLayers.Contains(layer))
                        visibleLayers.Remove(layer);
                }

                ChoosedLayersCount = enabledLayersCount = 0;
            }
        }

        private void SelectAllLayers()
        {
            if (allLayers != null)
            {
                foreach (string layer in allLayers)
                {
                    MapViewModel.Instance.VisLayers.FirstOrDefault(x => x.LayerName == layer).LayerOn = true;

                    // Contains checks keep selectedLayers and visibleLayers free of duplicates
                    // when some layers were already on.
                    if (!selectedLayers.Contains(layer))
                        selectedLayers.Add(layer);

                    if (!visibleLayers.Contains(layer))
                        visibleLayers.Add(layer);
                }

                // Both counters take the size of VisLayers, e.g. 12 entries in VisLayers set both
                // to 12.
                ChoosedLayersCount = enabledLayersCount = MapViewModel.Instance.VisLayers.Count;
            }
        }

        /// <summary>
        /// Maps a point in the list box to the data item under it: from the hit element it walks up
        /// visual parents until ItemFromContainer recognises an item container. Reaching the list
        /// box itself, as when clicking empty space or a scrollbar, or hitting nothing yields null.
        /// </summary>
        private static object GetDataFromListBox(ListBox source, Point point)
        {
            if (source.InputHitTest(point) is UIElement element)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);

                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }

                    if (element == source)
                    {
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }

            return null;
        }

        #endregion Events

        #region Quick Filters

        private async void mapFilterNeeded_Checked(object sender, RoutedEventArgs e)
        {
            // Polls every 300 ms while a previous check-triggered filter is running, then holds
            // the flag for the duration of DoFilter so checks apply one at a time. The finally
            // releases it even if filtering throws. Unchecks use a separate flag, so a check and
            // an uncheck can overlap.
            while (isApplyFilterToMapChecked)
            {
                await Task.Delay(300);
            }

            try
            {
                isApplyFilterToMapChecked = true;
                await DoFilter();
            }
            finally
            {
                isApplyFilterToMapChecked = false;
            }
        }

        #endregion Quick Filters

        #region Previous

        private void cboLoadSpecificMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the chosen drawing's id, or an empty string when nothing is selected.
            EditUserPreferencesCache.SpecificMapId = (cboLoadSpecificMap.SelectedItem as DrawingAPI)?.id ?? string.Empty;
        }

        private void cboLoadMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing a map here also makes it the specific map, so both preferences hold the
            // same id.
            EditUserPreferencesCache.LastUsedMapId = (cboLoadMap.SelectedItem as DrawingAPI)?.id ?? string.Empty;
            EditUserPreferencesCache.SpecificMapId = EditUserPreferencesCache.LastUsedMapId;
        }

        private void recenterMapOnAlarm_Checked(object sender, RoutedEventArgs e)
        {
            // Each preference handler writes straight into the cache; the Checked and Unchecked
            // pairs keep the flag in step with its box.
            EditUserPreferencesCache.RecenterCameraOnMapOnAlarm = true;
        }

        private void recenterMapOnAlarm_Unchecked(object sender, RoutedEventArgs e)
        {
            EditUserPreferencesCache.RecenterCameraOnMapOnAlarm = false;
        }

        private void allowSwitchingMaps_Checked(object sender, RoutedEventArgs e)
        {
            EditUserPreferencesCache.AllowSwitchingMapsOnRecenter = true;
        }

        private void allowSwitchingMaps_Unchecked(object sender, RoutedEventArgs e)
        {
            EditUserPreferencesCache.AllowSwitchingMapsOnRecenter = false;
        }

        private void promptBeforeSwitchingMaps_Checked(object sender, RoutedEventArgs e)
        {
            EditUserPreferencesCache.PromptBeforeSwitchingMapsOnRecenter = true;
        }

        private void promptBeforeSwitchingMaps_Unchecked(object sender, RoutedEventArgs e)
        {
            EditUserPreferencesCache.PromptBeforeSwitchingMapsOnRecenter = false;
        }

        private void askWhichMapToLoad_Checked(object sender, RoutedEventArgs e)
        {
            // The three launch options each set their flag only on Checked.
            EditUserPreferencesCache.PromptForMapToLoadOnLaunch = true;
        }

        private void loadLastUsedMap_Checked(object sender, RoutedEventArgs e)
        {
            EditUserPreferencesCache.LoadLastUsedMapOnLaunch = true;
        }

        private void loadSpecificMap_Checked(object sender, RoutedEventArgs e)
        {
            EditUserPreferencesCache.LoadSpecificMapOnLaunch = true;
        }

        private async void mapFilterNeeded_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same serialising pattern as mapFilterNeeded_Checked, with its own flag.
            while (isApplyFilterToMapUnChecked)
            {
                await Task.Delay(300);
            }

            try
            {
                isApplyFilterToMapUnChecked = true;
                await DoFilter();
            }
            finally
            {
                isApplyFilterToMapUnChecked = false;
            }
        }

        /// <summary>
        /// Preview handler, so the row under the pointer is selected before the list's own
        /// handling. A click outside any row is ignored; a double click also opens the drawing
        /// through FloorRow_DoubleClick, with null event args.
        /// </summary>
        private void dtgFloorSelectList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListBox)
            {
                ListBox l = sender as ListBox;
                DrawingAPI drawing = (DrawingAPI)GetDataFromListBox(l, e.GetPosition(l));

                // Don't update until we get a valid row selected.
                if (drawing == null)
                    return;

                l.SelectedItem = drawing;

                if (e.ClickCount > 1)
                {
                    FloorRow_DoubleClick(drawing, null);
                }
            }
        }

        #endregion Previous
    }

    #endregion Intellisense
}
