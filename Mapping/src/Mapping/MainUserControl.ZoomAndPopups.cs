/*
 * Handles the map view's mouse-driven zoom, pan and rectangle multi-select, along with its message
 * prompts, popup hiding, camera drag cursors and teardown. A gesture runs across three handlers.
 * MouseDown picks a mouseHandlingMode from the button and modifier keys, records the press point
 * and captures the mouse. MouseMove pans, or, once the pointer passes a 10-unit threshold,
 * switches to a drag mode that draws dragZoomBorder. MouseUp zooms into or selects from that
 * rectangle, then releases capture and resets the mode to None. SavePrevZoomRect and
 * JumpBackToPrevZoom share one saved view, and CleanUp stops the timer and awaits every task
 * before disposing their cancellation sources.
 */
using Mapping.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml;
using ZoomAndPan;

namespace Mapping
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Teardown runs in a fixed order: timer, queued recenter requests, background tasks,
        /// cancellation sources, drawing markers, popups, resource lock, then the import manager.
        /// </summary>
        public async void CleanUp()
        {
            // Timers
            _recenterRequestTimer.Stop();
            // The timer is stopped and its handler detached before Dispose, so
            // RecenterRequestTimerElapsed is no longer attached while the rest of the teardown
            // runs.
            _recenterRequestTimer.Elapsed -= RecenterRequestTimerElapsed;

            _recenterRequestTimer.Dispose();

            RemoveAllQueuedRecenterRequests();

            // Tasks
            await WaitOnCenterOnCameraTask(true);
            // The five waits run one after another, each passed true, and all of them finish
            // before any cancellation token source below is disposed.
            await WaitOnMapCamerasTask(true);
            await WaitOnLoadMarkersTask(true);
            await WaitOnLoadDrawingMarkersTask(true);
            await WaitOnLoadCamerasTask(true);

            // Cancellation Token Sources
            centerOnCameraTaskCancellation.Dispose();
            // These disposals come only after the matching waits above, so no awaited task is
            // still holding a source when it is disposed.
            mapCamerasTaskCancellation.Dispose();
            loadMarkersTaskCancellation.Dispose();
            loadDrawingMarkersTaskCancellation.Dispose();
            loadCamerasTaskCancellation.Dispose();

            // Clear DrawingMarkers
            lock (_allDrawingMarkersLockObject)
            {
                // The clear takes the same lock object as other users of allDrawingMarkers, so it
                // cannot interleave with a locked reader or writer.
                allDrawingMarkers.Clear();
            }


            // Both popups are null-checked, so CleanUp also works when a popup was never created.
            if (popup != null && popup.Visibility == Visibility.Visible)
                popup.Hide();

            if (cameraListPopup != null && cameraListPopup.Visibility == Visibility.Visible)
                cameraListPopup.Hide();

            // ClearResourceLockAsync runs on the thread pool and is awaited, so
            // dwgImportManager.Close runs only after the lock has been cleared.
            await Task.Run(async () => { await ClearResourceLockAsync(); });

            // Dispatcher.Invoke runs Close on the application dispatcher's thread, whichever
            // thread this continuation resumed on; if it is already that thread, the call runs
            // inline.
            Application.Current.Dispatcher.Invoke(() =>
            {
                dwgImportManager.Close();
            });
        }

        /// <summary>
        /// Show Message after checking whether any custom message box is opened or not
        /// <param name="message"></param> Message to show class on the alert message panel
        /// <param name="buttonText"></param> Text to show on the response button
        /// <param name="autoClose"></param> Flag to indicate if the message box is to be auto-closed or not
        /// </summary>
        private void ShowCustomMessage(string message, string buttonText, bool autoClose, string title, double width = 480, string button2Text = "", Action<bool> AfterHideCallback=null)
        {
            try
            {
                // Invoke is synchronous, so the caller blocks on this dispatcher until the modal
                // dialog closes and any callback has returned.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    var customMessageBox = new CustomMessageBox(message, buttonText, autoClose, title, width, button2Text);
                    try
                    {
                        // The box is placed a quarter of the control's width in from its left edge
                        // and 115 above its vertical middle, then divided by the scale factors.
                        // For example, a control at screen (200,100), 800x600, with scale 1.25
                        // gives Left (200+200)/1.25 = 320 and Top (100+300-115)/1.25 = 228.
                        Point p = this.PointToScreen(new Point(0, 0));
                        customMessageBox.Left = p.X + this.ActualWidth / 4;
                        customMessageBox.Top = p.Y + this.ActualHeight / 2 - 115;
                        customMessageBox.Left = customMessageBox.Left / _scaleX;
                        customMessageBox.Top = customMessageBox.Top / _scaleY;
                    }
                    catch (Exception ex)
                    {
                        // PointToScreen throws when the control has no presentation source; the
                        // box then keeps the position it was created with and is still shown.
                        Logger.Log("Failure connecting Custom Message Box to a presentation source", ex);
                    }
                    customMessageBox.ShowDialog();
                    if (AfterHideCallback != null)
                    {
                        // The callback receives true only when buttonClicked is Button1; every
                        // other value gives false.
                        bool buttonClickedStatus = customMessageBox.buttonClicked == CustomMessageBox.ButtonClicked.Button1;
                        AfterHideCallback.Invoke(buttonClickedStatus);
                    }
                }));
            }
            catch(Exception ex)
            {
                // Failures from the dialog or the callback end here and are logged, so the caller
                // never sees them.
                Logger.Log("Failure showing Custom Message Box", ex);
            }
        }

        /// <summary>
        /// Shows recenterMapPanel with the message and waits until something hides the panel, then
        /// returns whatever _recenterMapPanelResponse holds at that moment.
        /// </summary>
        public async Task<RecenterMapPanelResponseType> ShowRecenterMapPrompt(string message)
        {
            RecenterMapPanelResponseType response = RecenterMapPanelResponseType.No;
            // The shared field is reset first, so hiding the panel without storing a response
            // returns No instead of a stale answer from an earlier prompt.
            _recenterMapPanelResponse = RecenterMapPanelResponseType.No;

            // Invoke<Task> runs the lambda on the UI thread up to its first await and hands back
            // its Task; awaiting that Task waits for the whole polling loop.
            await this.Dispatcher.Invoke<Task>(async () =>
            {
                try
                {
                    recenterMapTextBox.Text = message;
                    recenterMapPanel.Visibility = Visibility.Visible;

                    // The loop polls every 200 ms with no timeout. Task.Delay yields the UI thread
                    // between checks, so input that hides the panel can still be processed.
                    while (recenterMapPanel.Visibility == Visibility.Visible)
                    {
                        await Task.Delay(200);
                    }

                    // If anything above throws, this line is skipped and the method returns No.
                    response = _recenterMapPanelResponse;
                }
                catch (Exception ex)
                {

                }
            });

            return response;
        }

        /// <summary>
        /// Sets the alert text and starts the AutoCloseAnimation storyboard on alertMessagePanel
        /// before making the panel visible. If the resource lookup or the cast throws, the panel
        /// stays hidden and the error is dropped.
        /// </summary>
        public void ShowMessage(string message, SolidColorBrush backgroundColor)
        {
            try
            {
                alertMessageTextBox.Text = message;
                ((Storyboard)this.FindResource("AutoCloseAnimation")).Begin(alertMessagePanel,true);
                alertMessagePanel.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {

            }
        }

        /***************************************
         * zoomAndPanControl_MouseDown method   *
         * Description - This method contains   *
         *   operation performed when we       *
         *   perform mouse click once.         *
         *****************************************/
        private void zoomAndPanControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The popups are closed directly because HidePopups only hides them while toolTiPopUp
            // is open. A visible popup with a closed tooltip would otherwise survive the click.
            if (popup != null && popup.Visibility == Visibility.Visible)
            {
                popup.Hide();
            }
            if (cameraListPopup != null && cameraListPopup.Visibility == Visibility.Visible)
                cameraListPopup.Hide();
            HidePopups();

            // Clears the multi-select flag of mapped cameras only, so each press starts a fresh
            // selection. Unmapped cameras keep their flag.
            foreach (var camera in MapViewModel.Instance.AvailableCameras.Where(x => x.IsMultiSelected && x.IsMapped))
                camera.IsMultiSelected = false;

            // save starting point, used later when determining how much to scroll.
            content.Focus();
            // Focusing content lets keyboard-bound commands such as zoom in and zoom out reach it
            // after a click on the map.
            Keyboard.Focus(content);

            // The press point is kept in two spaces. Control coordinates measure the drag
            // threshold in on-screen distance, and content coordinates anchor panning and the drag
            // rectangle.
            mouseButtonDown = e.ChangedButton;
            origZoomAndPanControlMouseDownPoint = e.GetPosition(zoomAndPanControl);
            origContentMouseDownPoint = e.GetPosition(content);

            // The first match wins: Ctrl+Left gives MultiSelect, Shift+Left or Shift+Right gives
            // Zooming, Left gives Panning, and Middle or Right gives MultiSelect. Ctrl+Shift+Left
            // therefore multi-selects. Other buttons leave the mode unchanged, which after a
            // completed MouseUp is None.
            if ((e.ChangedButton == MouseButton.Left)
                && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                mouseHandlingMode = MouseHandlingMode.MultiSelect;
            }
            else if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0
                && (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right))
            {
                mouseHandlingMode = MouseHandlingMode.Zooming;
            }
            else if (mouseButtonDown == MouseButton.Left)
            {
                mouseHandlingMode = MouseHandlingMode.Panning;
            }
            else if(mouseButtonDown == MouseButton.Middle)
            {
                mouseHandlingMode = MouseHandlingMode.MultiSelect;
            }
            else if (mouseButtonDown == MouseButton.Right)
            {
                mouseHandlingMode = MouseHandlingMode.MultiSelect;
            }
            // A right press outside edit mode arms stream start-up, so a right-drag selection in
            // ApplyDragRectForMultiSelect opens streams for the cameras it selects.
            if (!MapViewModel.Instance.IsCurrentMapInEditMode && mouseButtonDown == MouseButton.Right)
            {
                multiSelectInitiateStream = true;
            }
            else
            {
                multiSelectInitiateStream = false;
            }

            // The mouse is captured only when a mode was chosen, and the event is marked handled
            // so it is not routed further.
            if (mouseHandlingMode != MouseHandlingMode.None)
            {
                // Capture the mouse so that we eventually receive the mouse up event.
                zoomAndPanControl.CaptureMouse();
                e.Handled = true;
            }
        }

        /***************************************
         * zoomAndPanControl_MouseUp method   *
         * Description - This method contains   *
         *   operation performed mouse click    *
         *   release event.                     *
         *****************************************/
        private void zoomAndPanControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only a press that set a mode is finished here; other releases pass through
            // untouched.
            if (mouseHandlingMode != MouseHandlingMode.None)
            {
                // Zooming still holds only when the pointer never passed the drag threshold,
                // because MouseMove would otherwise have switched to DragZooming. A release here
                // is therefore a click-zoom about the press point.
                if (mouseHandlingMode == MouseHandlingMode.Zooming)
                {
                    if (mouseButtonDown == MouseButton.Left)
                    {
                        // shift + left-click - do a zoom in on the mouse down point.
                        ZoomIn(origContentMouseDownPoint);
                    }
                    else if (mouseButtonDown == MouseButton.Right)
                    {
                        // shift + right-click - do a zoom out on the mouse down point.
                        ZoomOut(origContentMouseDownPoint);
                    }
                }
                else if (mouseHandlingMode == MouseHandlingMode.DragZooming)
                {
                    // When drag-zooming has finished we zoom in on the rectangle that was highlighted by the user.
                    ApplyDragZoomRect();
                }
                else if (mouseHandlingMode == MouseHandlingMode.DragMultiSelect)
                {
                    // When multi selecting has finished we check the attached elements with the rectangle that was highlighted by the user.
                    ApplyDragRectForMultiSelect();
                }

                // Capture release, the reset to None and the arrow cursor happen for every mode. A
                // release still in Panning or undragged MultiSelect does nothing else.
                zoomAndPanControl.ReleaseMouseCapture();
                mouseHandlingMode = MouseHandlingMode.None;
                e.Handled = true;
                this.Cursor = Cursors.Arrow;
            }
        }

        /***************************************
         * zoomAndPanControl_MouseMove method   *
         * Description - This method contains   *
         *   operation performed when we       *
         *   perform mouse click once and move  *
         *   the mouse.                        *
         *****************************************/
        private void zoomAndPanControl_MouseMove(object sender, MouseEventArgs e)
        {
            // The drag is measured against the original content point, and the content moves by
            // that same amount. The grabbed point therefore stays under the pointer without
            // updating the origin. For example, grabbing content x=500 and moving over content
            // x=520 lowers ContentOffsetX by 20, which puts x=500 back under the pointer.
            if (mouseHandlingMode == MouseHandlingMode.Panning)
            {
                //
                // The user is left-dragging the mouse.
                // Pan the viewport by the appropriate amount.
                //
                Point curContentMousePoint = e.GetPosition(content);
                Vector dragOffset = curContentMousePoint - origContentMouseDownPoint;

                zoomAndPanControl.ContentOffsetX -= dragOffset.X;
                zoomAndPanControl.ContentOffsetY -= dragOffset.Y;

                // The grab cursor is set only when an offset is positive; at offset (0,0) the
                // cursor stays as it was.
                if (zoomAndPanControl.ContentOffsetX > 0 || zoomAndPanControl.ContentOffsetY > 0)
                {
                    // The CursorGrab resource must be a TextBlock, or this cast throws.
                    Cursor cursor = ((TextBlock)Resources["CursorGrab"]).Cursor;
                    this.Cursor = cursor;
                }

                e.Handled = true;
            }
            else if (mouseHandlingMode == MouseHandlingMode.Zooming)
            {
                // The threshold is measured in control coordinates, so 10 means the same on-screen
                // distance at any scale. For example, a press at (100,100) moved to (105,112)
                // gives |dy| = 12 > 10 and starts a drag zoom.
                Point curZoomAndPanControlMousePoint = e.GetPosition(zoomAndPanControl);
                Vector dragOffset = curZoomAndPanControlMousePoint - origZoomAndPanControlMouseDownPoint;
                double dragThreshold = 10;

                // Only Shift+Left can become a drag zoom. Shift+Right stays in Zooming and zooms
                // out on release however far it moves.
                if (mouseButtonDown == MouseButton.Left)
                {
                    if (Math.Abs(dragOffset.X) > dragThreshold || Math.Abs(dragOffset.Y) > dragThreshold)
                    {
                        mouseHandlingMode = MouseHandlingMode.DragZooming;
                        Point curContentMousePoint = e.GetPosition(content);
                        InitDragZoomRect(origContentMouseDownPoint, curContentMousePoint);
                    }
                }

                e.Handled = true;
            }
            else if (mouseHandlingMode == MouseHandlingMode.MultiSelect)
            {
                // Any of the three buttons past the threshold turns MultiSelect into
                // DragMultiSelect. The same dragZoomBorder rectangle is reused for the selection.
                Point curZoomAndPanControlMousePoint = e.GetPosition(zoomAndPanControl);
                Vector dragOffset = curZoomAndPanControlMousePoint - origZoomAndPanControlMouseDownPoint;
                double dragThreshold = 10;

                if (mouseButtonDown == MouseButton.Left || mouseButtonDown == MouseButton.Middle || mouseButtonDown == MouseButton.Right)
                {
                    if (Math.Abs(dragOffset.X) > dragThreshold || Math.Abs(dragOffset.Y) > dragThreshold)
                    {
                        mouseHandlingMode = MouseHandlingMode.DragMultiSelect;
                        Point curContentMousePoint = e.GetPosition(content);
                        InitDragZoomRect(origContentMouseDownPoint, curContentMousePoint);
                    }
                }
                e.Handled = true;
            }
            else if (mouseHandlingMode == MouseHandlingMode.DragZooming)
            {
                // Later moves resize the rectangle, keeping its anchor at the original content
                // press point.
                Point curContentMousePoint = e.GetPosition(content);
                SetDragZoomRect(origContentMouseDownPoint, curContentMousePoint);

                e.Handled = true;
            }
            else if (mouseHandlingMode == MouseHandlingMode.DragMultiSelect)
            {
                Point curContentMousePoint = e.GetPosition(content);
                SetDragZoomRect(origContentMouseDownPoint, curContentMousePoint);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Event raised on MouseWheel event for the Map area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zoomAndPanControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the wheel event handled stops it from being routed further.
            e.Handled = true;

            // An open tooltip is closed along with both popups, and its Opened handler is
            // detached. Removing a handler that is not attached has no effect.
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

                toolTiPopUp.Opened -= new System.EventHandler(toolTiPopUp_Opened);
            }

            // A positive delta zooms in and a negative one zooms out about the content point under
            // the pointer; a zero delta does nothing.
            if (e.Delta > 0)
            {
                Point curContentMousePoint = e.GetPosition(content);
                ZoomIn(curContentMousePoint);
            }
            else if (e.Delta < 0)
            {
                Point curContentMousePoint = e.GetPosition(content);
                ZoomOut(curContentMousePoint);
            }
        }

        /// <summary>
        /// Zoom in event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomIn_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Keyboard or command zooms centre on the control's current zoom focus rather than on
            // the mouse position.
            ZoomIn(new Point(zoomAndPanControl.ContentZoomFocusX, zoomAndPanControl.ContentZoomFocusY));
        }

        /// <summary>
        /// Zoom out event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomOut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ZoomOut(new Point(zoomAndPanControl.ContentZoomFocusX, zoomAndPanControl.ContentZoomFocusY));
        }

        /// <summary>
        /// Jump to previous zoom
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JumpBackToPrevZoom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            JumpBackToPrevZoom();
        }

        /// <summary>
        /// Event handler conditional executions for jump to previous zoom commands
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JumpBackToPrevZoom_CanExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            // Jump-back is enabled only after SavePrevZoomRect has run, and it is disabled again
            // once JumpBackToPrevZoom clears the flag.
            e.CanExecute = prevZoomRectSet;
        }

        /// <summary>
        /// Even Handler for fill command of Zoom and Pan logic.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Fill_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The current view is saved before the animation starts, so jump-back returns to the
            // view seen before the fill.
            SavePrevZoomRect();
            zoomAndPanControl.AnimatedScaleToFit();
        }

        /// <summary>
        /// Event Handler for One Hundred Percent zoom scale command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OneHundredPercent_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SavePrevZoomRect();
            zoomAndPanControl.AnimatedZoomTo(1.0);
        }

        /// <summary>
        /// Common method for jump to previous zoom
        /// </summary>
        private void JumpBackToPrevZoom()
        {
            // Restores the saved scale and viewport rectangle, then clears the flag. Only one
            // level of history exists, so a second jump needs a new save first.
            zoomAndPanControl.AnimatedZoomTo(prevZoomScale, prevZoomRect);
            ClearPrevZoomRect();
        }

        /// <summary>
        /// Common method for zoom out
        /// </summary>
        /// <param name="contentZoomCenter"></param>
        private void ZoomOut(Point contentZoomCenter)
        {
            // Each step multiplies the scale by 0.9 here and by 1.1 in ZoomIn, so the two are not
            // exact inverses. For example, 1.0 zoomed in gives 1.1, and zooming that out gives
            // 0.99.
            zoomAndPanControl.ZoomAboutPoint(zoomAndPanControl.ContentScale - (zoomAndPanControl.ContentScale * 0.1), contentZoomCenter);
        }

        /// <summary>
        /// Common method for zoom in.
        /// </summary>
        /// <param name="contentZoomCenter"></param>
        private void ZoomIn(Point contentZoomCenter)
        {
            zoomAndPanControl.ZoomAboutPoint(zoomAndPanControl.ContentScale + (zoomAndPanControl.ContentScale * 0.1), contentZoomCenter);
        }

        /// <summary>
        /// Display the rectangle on zoom and pan logic
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        private void InitDragZoomRect(Point pt1, Point pt2)
        {
            // The geometry is set before the canvas is shown, so the rectangle first appears at
            // its new size. FadeOutDragZoomRect animates the opacity toward 0, so each new drag
            // sets it to 0.5.
            SetDragZoomRect(pt1, pt2);
            dragZoomCanvas.Visibility = Visibility.Visible;
            dragZoomBorder.Opacity = 0.5;
        }

        /// <summary>
        /// Common method for zooming logic
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        private void SetDragZoomRect(Point pt1, Point pt2)
        {
            // Normalises two corners into a top-left point with non-negative size. For example,
            // pt1 (300,200) and pt2 (100,250) give x 100, width 200, y 200, height 50.
            double x, y, width, height;

            //
            // Compute DragZoomRect.
            //
            if (pt2.X < pt1.X)
            {
                x = pt2.X;
                width = pt1.X - pt2.X;
            }
            else
            {
                x = pt1.X;
                width = pt2.X - pt1.X;
            }

            if (pt2.Y < pt1.Y)
            {
                y = pt2.Y;
                height = pt1.Y - pt2.Y;
            }
            else
            {
                y = pt1.Y;
                height = pt2.Y - pt1.Y;
            }

            // The rectangle is stored only as Canvas attached properties and a size on
            // dragZoomBorder; both apply methods read it back from there.
            Canvas.SetLeft(dragZoomBorder, x);
            Canvas.SetTop(dragZoomBorder, y);
            dragZoomBorder.Width = width;
            dragZoomBorder.Height = height;
        }

        /// <summary>
        /// Event handler for apply zoom
        /// </summary>
        private void ApplyDragZoomRect()
        {
            //
            // Record the previous zoom so that we can go back to it when the user clicks jump back to prev zoom.
            //
            SavePrevZoomRect();

            //
            // Retrieve the rectangle selected by the user.
            // We need to dram-zoom into the area of the image that the user selected
            //
            double x = Canvas.GetLeft(dragZoomBorder);
            // The rectangle read back is the one last set by MouseMove, not one recomputed from
            // the release point.
            double y = Canvas.GetTop(dragZoomBorder);
            double width = dragZoomBorder.Width;
            double height = dragZoomBorder.Height;

            //
            // Animated zoom to the selected area!
            //
            zoomAndPanControl.AnimatedZoomTo(new Rect(x, y, width, height));

            //
            // Fade out the drag zoom rectangle.
            //
            FadeOutDragZoomRect();
        }

        /// <summary>
        /// Marks every mapped camera whose offset point lies inside the dragged rectangle as
        /// multi-selected and, when armed by a right press, starts streams for them.
        /// </summary>
        private void ApplyDragRectForMultiSelect()
        {
            double x = Canvas.GetLeft(dragZoomBorder);
            double y = Canvas.GetTop(dragZoomBorder);
            double width = dragZoomBorder.Width;
            double height = dragZoomBorder.Height;
            // The rectangle values are read before the fade starts, so the fade does not affect
            // the selection.
            FadeOutDragZoomRect();

            // Rect.Contains(Rect) needs the camera's 1x1 rect to lie wholly inside, and the extra
            // 1 lets a point on the far edge count. For example, with x 100 and width 50 the
            // selection spans 100–151, so a camera rect at 150 (150–151) is inside; without the
            // extra 1 it would not be.
            Rect multiSelectRect = new Rect(x, y, width + 1, height + 1);

            List<string> camIdsToStartStream = new List<string>();
            foreach (CameraData camera in MapViewModel.Instance.AvailableCameras.Where(cam => cam.IsMapped))
            {
                // Each camera is tested as a 1x1 rect at its centre shifted by 10 in both axes.
                Rect cameraRect = new Rect(camera.CenterX + 10, camera.CenterY + 10, 1, 1);
                if (multiSelectRect.Contains(cameraRect))
                {
                    camera.IsMultiSelected = true;

                    if (multiSelectInitiateStream)
                    {
                        camIdsToStartStream.Add(camera.Id);
                    }
                }
            }

            // Streams are requested in one call, and only when the flag is armed and at least one
            // camera matched.
            if (multiSelectInitiateStream && camIdsToStartStream.Count > 0)
            {
                PluginOCCHost1.InitiateStreams(camIdsToStartStream);
            }
            // The flag is cleared so a later selection does not start streams unless a new right
            // press arms it.
            multiSelectInitiateStream = false;
        }

        private void FadeOutDragZoomRect()
        {
            // The canvas is collapsed only in the completion callback, so it stays visible until
            // the opacity animation finishes.
            AnimationHelper.StartAnimation(dragZoomBorder, OpacityProperty, 0.0, 0.1,
                                            delegate (object sender, EventArgs e)
                                            {
                                                dragZoomCanvas.Visibility = Visibility.Collapsed;
                                            });
        }

        /// <summary>
        /// Save previous zoom
        /// </summary>
        private void SavePrevZoomRect()
        {
            // Stores the visible area as content offset plus viewport size, together with the
            // scale. Each call overwrites the last one.
            prevZoomRect = new Rect(zoomAndPanControl.ContentOffsetX, zoomAndPanControl.ContentOffsetY,
                                    zoomAndPanControl.ContentViewportWidth, zoomAndPanControl.ContentViewportHeight);
            prevZoomScale = zoomAndPanControl.ContentScale;
            prevZoomRectSet = true;
        }

        /// <summary>
        /// Mouse button clearing previous zoom
        /// </summary>
        private void ClearPrevZoomRect()
        {
            prevZoomRectSet = false;
        }

        /// <summary>
        /// Event Handler for Mouse button double click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zoomAndPanControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Event Handler for Zooming and Panning logic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zoomAndPanControl_ContentScaleChanged(object sender, EventArgs e)
        {
            // Any scale change, whether from the mouse, the commands or an animation, hides both
            // popups.
            if (popup != null && popup.Visibility == Visibility.Visible)
            {
                popup.Hide();
            }

            if (cameraListPopup != null && cameraListPopup.Visibility == Visibility.Visible)
            {
                cameraListPopup.Hide();
            }

            // The slider shows percent, so a scale of 1.5 becomes 150. The flag is true only
            // during this assignment, so handlers that run synchronously from the Value change see
            // true, and later user moves see false.
            double newValue = zoomAndPanControl.ContentScale;
            // we want to set the scale in the zoomSlider but no actual zoom since the
            // scale change came from the user zooming with the Zoom and Pan control.
            sliderChangeThroughCode = true;
            zoomSlider.Value = newValue * 100;
            sliderChangeThroughCode = false;
        }

        private void OnPropertyChanged(string name)
        {
            // The event is raised only when it has subscribers.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Prop event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Regex to check for only alpha numeric and some special characters "_.-@,()[]"
        /// </summary>
        private static Regex regex = new Regex(@"^[a-zA-Z0-9][a-zA-Z0-9_ \.:\-\@\,\(\)\[\]]*$");

        /// <summary>
        /// Needs a letter or digit first, then any number of the listed characters. For example,
        /// "Cam-01 (A)" matches, while " Cam" and "a/b" fail, and an empty string fails because the
        /// first character is required.
        /// </summary>
        public static bool onlyAlphanumeric(string text)
        {
            return regex.IsMatch(text);
        }

        /// <summary>
        /// Text changed for Open DWG field in Import Rasters and Drawings window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtOpenDWG_TextChanged(object sender, TextChangedEventArgs e)
        {
            // On a failing text the fix is deferred with BeginInvoke so it runs after this
            // TextChanged finishes. Changing Text raises TextChanged again, which re-checks the
            // new value.
            if (!onlyAlphanumeric(txtOpenDWG.Text))
            {
                e.Handled = true;
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Removes the one character before the caret, usually the one just typed, then
                    // moves the caret to the end. For example, "plan#" with the caret at 5 becomes
                    // "plan". Later passes remove from the end one character at a time until the
                    // text matches or is empty.
                    if (txtOpenDWG.Text.Length > 0)
                    {
                        var index = txtOpenDWG.CaretIndex;
                        if (index > 0)
                            txtOpenDWG.Text = txtOpenDWG.Text.Remove(index - 1, 1);
                    }
                    // Empty text also fails the regex, but it only moves the caret to 0, and that
                    // does not change Text, so the passes end there.
                    txtOpenDWG.CaretIndex = txtOpenDWG.Text.Length;
                }));
            }
        }

        /// <summary>
        /// Event Handler to update the map when user selects/de-selects the checkbox - "Filtered by search"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyFilter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles the checkbox by hand on mouse down. IsChecked must not be null, since .Value
            // throws on a null Nullable.
            if (mapFilterNeeded.IsChecked.Value == true)
            {
                mapFilterNeeded.IsChecked = false;
            }
            else
            {
                mapFilterNeeded.IsChecked = true;
            }
        }

        /// <summary>
        /// Event Handler to update the map when user selects/de-selects the checkbox - "Select all layers"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAllLayers_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The checkbox state and the layer selection change together, so after a click the box
            // shows what was just applied.
            if (chkSelectAllLayers.IsChecked.Value == true)
            {
                chkSelectAllLayers.IsChecked = false;
                DeselectAllLayers();
            }
            else
            {
                chkSelectAllLayers.IsChecked = true;
                SelectAllLayers();
            }
        }

        /// <summary>
        /// Does the same for chkSelectAllLayersVisible and calls the same two layer methods.
        /// </summary>
        private void SelectAllVisLayers_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (chkSelectAllLayersVisible.IsChecked.Value == true)
            {
                chkSelectAllLayersVisible.IsChecked = false;
                DeselectAllLayers();
            }
            else
            {
                chkSelectAllLayersVisible.IsChecked = true;
                SelectAllLayers();
            }
        }

        //To fix active camera icons
        private void ActiveCameraIcons()
        {
            // The async delegate contains no await, so its body runs to completion inside Invoke.
            // Checking chkShowCameras raises chkShowCameras_Checked when the box was unchecked,
            // and that sets IsToShowCamIcon to true.
            Dispatcher.Invoke(async delegate
            {
               chkShowCameras.IsChecked = true;

               MapViewModel.Instance.EnableShowHideCameras = true;
            });
        }

        /// <summary>
        /// Keeps the camera icons shown but disables the show/hide switch, and leaves the checkbox
        /// as it is.
        /// </summary>
        private void DeactiveCameraIcons()
        {
            Dispatcher.Invoke(async delegate
            {
                MapViewModel.Instance.IsToShowCamIcon = true;
                MapViewModel.Instance.EnableShowHideCameras = false;
            });
        }

        /// <summary>
        /// A drag cursor is built only while the left button is down over dtgAllCameras and the
        /// element under the pointer is a TextBlock, Grid or Image. Any other move clears the
        /// cursor field and restores the arrow.
        /// </summary>
        private void dtgAllCameras_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            object source = sender;
            if (Mouse.LeftButton == MouseButtonState.Pressed && source != null && source is DataGrid
                && (source as DataGrid).Name == dtgAllCameras.Name)
            {
               if (e.OriginalSource is TextBlock || e.OriginalSource is Grid || e.OriginalSource is System.Windows.Controls.Image)
               {
                   CreateCameraDraggingCursor(sender);
                   // If no CameraData row is selected, CreateCameraDraggingCursor returns early
                   // and the field keeps its earlier value, which may be null.
                   this.Cursor = cursor;
               }
               else
               {
                   cursor = null;
                   this.Cursor = Cursors.Arrow;
               }
            }
            else
            {
                cursor = null;
                this.Cursor = Cursors.Arrow;
             }
        }

        //gets called only when the mouse is moved and not when the mouse is just clicked
        private void CreateCameraDraggingCursor(object sender)
        {
            CameraData cameraData = null;
            object source = sender;
            if (source != null && source is DataGrid && (source as DataGrid).Name == dtgAllCameras.Name)
            {
                cameraData = dtgAllCameras.SelectedItem as CameraData;
            }
            if (cameraData == null)
                return;
            // The cursor is looked up by CamType converted to a string. initializeCursor registers
            // cursors under the keys of cameraCursorIcons.
            cursor = helper.InternalCreateCursor(Convert.ToString(cameraData.CamType));
        }

        /// <summary>
        /// For each entry of cameraCursorIcons, renders a 40x40 image built from inline XAML and
        /// registers it with helper as a cursor under the entry's key.
        /// </summary>
        private void initializeCursor()
        {
            foreach (KeyValuePair<string, string> cursorIcon in cameraCursorIcons)
            {
                FrameworkElement controlCursor = XamlReader.Load(new XmlTextReader(new StringReader(
                    @"<UserControl  
                                    xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                                    xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
                                    <Image x:Name=""CameraIcon"" Width=""40"" Height=""40"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" />
                                    </UserControl>"))) as FrameworkElement;
                if (controlCursor != null)
                {
                    var imgButton = LogicalTreeHelper.FindLogicalNode(controlCursor, "CameraIcon") as System.Windows.Controls.Image;
                    // The entry's value names a resource found with FindResource, which throws
                    // when no such resource exists.
                    imgButton.Source = (System.Windows.Media.ImageSource)this.FindResource(cursorIcon.Value);
                }
                // Measure and Arrange give the element a real RenderSize before it is turned into
                // a cursor. The 40x40 image yields a hotspot at (20,20), the centre.
                controlCursor.Measure(new System.Windows.Size(Double.PositiveInfinity, Double.PositiveInfinity));
                controlCursor.Arrange(new System.Windows.Rect(0, 0, controlCursor.DesiredSize.Width, controlCursor.DesiredSize.Height));
                helper.CreateCursor(controlCursor, (int)controlCursor.RenderSize.Width / 2, (int)controlCursor.RenderSize.Height / 2, cursorIcon.Key, false, null);
            }
        }

        /// <summary>
        /// MainUserControl MouseLeave Event Handler to hide popups when mouse goes out of 
        /// hover window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainUserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control disposes any custom drag cursor, clears the field and restores
            // the arrow.
            if (cursor != null)
            {
                cursor.Dispose();
                GC.SuppressFinalize(cursor);
                GC.Collect();
            }
            cursor = null;

            this.Cursor = Cursors.Arrow;
        }

        private void OnListViewDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Every drag entering the list reports a Move effect, whatever the data.
            e.Effects = DragDropEffects.Move;
        }

        private void chkShowCameras_Checked(object sender, RoutedEventArgs e)
        {
            // Closes the tooltip and the camera popup, but not cameraListPopup, before turning the
            // icons on.
            if (toolTiPopUp.IsOpen == true)
            {
                toolTiPopUp.IsOpen = false;
                if (popup.Visibility == Visibility.Visible)
                {
                    popup.Hide();
                }

                toolTiPopUp.Opened -= new System.EventHandler(toolTiPopUp_Opened);
            }

            MapViewModel.Instance.IsToShowCamIcon = true;
        }

        private void chkShowCameras_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unlike the Checked handler, this hides popup whether or not the tooltip is open.
            if (popup.Visibility == Visibility.Visible)
            {
                popup.Hide();
            }

            MapViewModel.Instance.IsToShowCamIcon = false;

        }

        private void dtgFloorSelectList_Drop(object sender, System.Windows.DragEventArgs e)
        {
            // Clears the floor list's selection after every drop.
            dtgFloorSelectList.SelectedItem = null;
        }

        /// <summary>
        /// Determines whether or not the busy cursor is displaying.
        /// </summary>
        /// <param name="status"></param>
        private async void SetBusyIndicaterRunningStatus(bool status)
        {
            // BeginInvoke queues the change on the dispatcher. Because this method is async void,
            // callers cannot await it, and the busy state may change after their next line runs.
            await this.Dispatcher.BeginInvoke(new Action(() => { busyIndicator.IsBusy = status; }), null);
        }

        #region Popup Window Events

        private void Popup_popup_btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes only popup; cameraListPopup is left as it is.
            if (popup.Visibility == Visibility.Visible)
            {
                popup.Hide();
            }
        }

        private void Popup_popUp_TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a stream for the one selected camera, hides popup and closes the tooltip;
            // nothing happens when no camera is selected.
            if (selectedCameraData != null)
            {
                List<string> cameraIds = new List<string>();
                cameraIds.Add(selectedCameraData.Id);
                if (popup.Visibility == Visibility.Visible)
                    popup.Hide();

                PluginOCCHost1.InitiateStreams(cameraIds);
                toolTiPopUp.IsOpen = false;
            }
        }

        private void Popup_popUp_Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Behaves the same as the text block handler, so a click on the border or the text has
            // the same effect.
            if (selectedCameraData != null)
            {
                List<string> cameraIds = new List<string>();
                cameraIds.Add(selectedCameraData.Id);
                if (popup.Visibility == Visibility.Visible)
                    popup.Hide();

                PluginOCCHost1.InitiateStreams(cameraIds);
                toolTiPopUp.IsOpen = false;
            }
        }

        private void Popup_popUp_TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var textBox = sender as TextBox;
            // Opens the text box's context menu directly and places it on the box; a text box with
            // no menu is ignored.
            if (textBox != null && textBox.ContextMenu != null)
            {
                textBox.ContextMenu.PlacementTarget = textBox;
                textBox.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// sender must be a TextBox. The double-click makes it focusable and selects all of its
        /// text.
        /// </summary>
        private void Popup_popUp_TextBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (sender as TextBox).Focusable = true;
            (sender as TextBox).SelectAll();
        }

        #endregion

        private void HidePopups()
        {
            try
            {
                // showSnapShot is cleared on every call, but the popups are hidden only when the
                // tooltip is open.
                showSnapShot = false;
                if (toolTiPopUp != null && toolTiPopUp.IsOpen == true)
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

                    // Detaching toolTiPopUp_Opened when closing mirrors the wheel and checkbox
                    // handlers.
                    toolTiPopUp.Opened -= new System.EventHandler(toolTiPopUp_Opened);
                }
            }
            catch(Exception ex)
            {
                // Any failure while hiding is logged and not rethrown.
                Logger.Log("Hide Popups: ", ex);
            }
        }

        private void pnlEditContainer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press on the edit panel closes the tooltip and its popups, as a press on the map
            // does.
            HidePopups();
        }

        private void Popup_popUp_SeExpander_Expanded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// _flikkeringCount is shared with CameraListPopup_popUp_newSize_Changed, so size changes
        /// of either popup draw it down.
        /// </summary>
        private void Popup_popUp_newSize_Changed(object sender, SizeChangedEventArgs e)
        {
            // A hidden popup still lays out (its lists are shared with the camera list's popup): it isn't shown again.
            if (!popup.IsVisible)
            {
                return;
            }
            // The counter stops at zero and never goes negative. The popup is repositioned for its
            // new size on every change while it is shown.
            if (_flikkeringCount > 0)
            {
                _flikkeringCount--;
            }
            // openCustomPopup receives the popup's new size from the event.
            openCustomPopup(e.NewSize);
        }

        #region Cameralist Popup Window Events

        private void CameraListPopup_popUp_TextBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (sender as TextBox).Focusable = true;
            (sender as TextBox).SelectAll();
        }

        /// <summary>
        /// Mirrors the popup's text box handler for the camera list popup's text boxes.
        /// </summary>
        private void CameraListPopup_popUp_TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null && textBox.ContextMenu != null)
            {
                textBox.ContextMenu.PlacementTarget = textBox;
                textBox.ContextMenu.IsOpen = true;
            }
        }

        private void CameraListPopup_popUp_TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a stream for the selected camera, hides cameraListPopup and also closes
            // toolTiPopUp.
            if (selectedCameraData != null)
            {
                List<string> cameraIds = new List<string>();
                cameraIds.Add(selectedCameraData.Id);
                if (cameraListPopup.Visibility == Visibility.Visible)
                    cameraListPopup.Hide();

                PluginOCCHost1.InitiateStreams(cameraIds);
                toolTiPopUp.IsOpen = false;
            }
        }

        private void CameraListPopup_popUp_Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Behaves the same as the text block handler for clicks on the camera list popup's
            // border.
            if (selectedCameraData != null)
            {
                List<string> cameraIds = new List<string>();
                cameraIds.Add(selectedCameraData.Id);
                if (cameraListPopup.Visibility == Visibility.Visible)
                    cameraListPopup.Hide();

                PluginOCCHost1.InitiateStreams(cameraIds);
                toolTiPopUp.IsOpen = false;
            }
        }

        private void CameraListPopup_popup_btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes only cameraListPopup; popup is left as it is.
            if (cameraListPopup.Visibility == Visibility.Visible)
            {
                cameraListPopup.Hide();
            }
        }

        /// <summary>
        /// There is no visibility check here, so every size change of the camera list popup lowers
        /// the shared count toward zero and calls CameraListPopup with the new size.
        /// </summary>
        private void CameraListPopup_popUp_newSize_Changed(object sender, SizeChangedEventArgs e)
        {
            if (_flikkeringCount > 0)
            {
                _flikkeringCount--;
            }
            CameraListPopup(e.NewSize);
        }
        #endregion
    }
}
