using GalaSoft.MvvmLight.Command;
using Mapping.Serenity;
using Mapping.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;
using LaunchDataSource = Dranetia.Phoenix.PluginHostInterfaces.LaunchDataSource;
using Dranetia.Phoenix.Common.DragAndDrop;

namespace Mapping
{
	/// <summary>
	/// Interaction logic for MainUserControl.xaml
	/// </summary>
	public partial class MainUserControl : UserControl, INotifyPropertyChanged
	{
		//Jira Id-7383 --Customize popUp for proper UI with popup

		/// <summary>
		/// For popUp Position to opposite Site with proper Arrow Directions
		/// </summary>
		/// <param name="popUpNewSize"> Popup New size as per computation</param>
		private void openCustomPopup(Size popUpNewSize)
		{

			if (popup != null)
			{
				// Jira ID: CCC-482. Fix below crash - null object exception when detached from parent - prevent watched by appearing on wrong map.
				if (cameraToolTip.Parent == null)
				{
					return;
				}
				popup.Owner = Window.GetWindow(this);

				Window window = Window.GetWindow(this);
				Point screenMainBoundaryPoints = window.PointToScreen(new Point()); // determine Main box rectangle boundaries
				Grid grid1 = cameraToolTip.Parent as Grid;
				Point screenBoundaryPoints = grid1.PointToScreen(new Point()); //Determine camera popup point rectangle boundaries
				double customArrowOffsetXrighttop = 0;
				double customArrowOffsetXrightbottom = 0;
				double customImageWidth = selectedCameraData.Width;// selectedCameraData is the image which is being  hovered over 
				double customArrowIntegrationPosition = 0;
				if (MapViewModel.Instance.IsCurrentMapInEditMode)
				{
					// In edit mode the marker image is a third of the data width.
					customImageWidth = selectedCameraData.Width / 3;
				}

				if (zoomAndPanControl.ContentScale < 1)
				{
					// When zoomed out, the arrow is pulled in slightly. At a scale of 0.5 this
					// gives 5.
					customArrowIntegrationPosition = (1 - zoomAndPanControl.ContentScale) * 10;
				}

				// When the popup would run past the working area bottom (plus a 20 px allowance),
				// it is raised by the overflow. For example, a height of 1000 with the grid at 900
				// and a popup of 200 gives an overflow of 80.
				if (this.workingRectangle.Height + 20 < screenBoundaryPoints.Y + popUpNewSize.Height)
				{
					popup.Top = (cameraToolTip.Parent as Grid).PointToScreen(new Point()).Y - customImageWidth - (screenBoundaryPoints.Y + popUpNewSize.Height - (this.workingRectangle.Height + 20)) - customArrowIntegrationPosition;
				}
				else
				{
					popup.Top = (cameraToolTip.Parent as Grid).PointToScreen(new Point()).Y - selectedCameraData.Width;
				}

				// The thresholds are percentages, so the scale is multiplied by 100 before
				// comparing. The three bands match the icon sizes used at each zoom level.
				if (zoomAndPanControl.ContentScale * 100 < Properties.Settings.Default.StartingZoomLevelFor16x16CameraIcon) //Condition to determine camera image size as per zoom value
				{
					if (MapViewModel.Instance.IsCurrentMapInEditMode)
					{

						customArrowOffsetXrightbottom = selectedCameraData.Width / 6;
						customArrowOffsetXrighttop = selectedCameraData.Width / 2;
					}
					else
					{
						customArrowOffsetXrighttop = 2 * (selectedCameraData.Width / 3);
					}
				}
				else if (zoomAndPanControl.ContentScale * 100 >= Properties.Settings.Default.StartingZoomLevelFor16x16CameraIcon && zoomAndPanControl.ContentScale * 100 < Properties.Settings.Default.StartingZoomLevelFor32x32CameraIcon)//Condition to determine camera image size as per zoom value
				{
					if (MapViewModel.Instance.IsCurrentMapInEditMode)
					{

						customArrowOffsetXrightbottom = selectedCameraData.Width / 3;
						customArrowOffsetXrighttop = (4 * selectedCameraData.Width) / 5;
					}
					else
					{
						customArrowOffsetXrighttop = 10 * (selectedCameraData.Width / 9);
					}
				}
				else
				{
					if (MapViewModel.Instance.IsCurrentMapInEditMode)
					{
						customArrowOffsetXrightbottom = selectedCameraData.Width / 2;
						customArrowOffsetXrighttop = selectedCameraData.Width;
					}
					else
					{
						customArrowOffsetXrighttop = 2 * selectedCameraData.Width;
					}
				}

				//Jira Id-7383 ArrowOffset is the position of arrow on oppSite side need to determine 
				double customArrowOffset = (screenBoundaryPoints.Y - popup.Top) + customArrowOffsetXrightbottom - customArrowIntegrationPosition;
				// When there is too little room to the right of the click point, the popup opens
				// on the left and shows the right-side arrow.
				if (DesiredSize.Width - (pointMouseClicked.X) < popUpNewSize.Width)
				{
					popup.Left = (cameraToolTip.Parent as Grid).PointToScreen(new Point()).X - (popUpNewSize.Width + (customImageWidth / 5));
					//  Jira Id-7383  Arrow should stay inside the main Map surface
					if (customArrowOffset >= popUpNewSize.Height - customImageWidth)
					{
						customArrowOffset = popUpNewSize.Height - (customImageWidth + (customImageWidth / 5));
					}
					popup.custonRightBottomArrow.Margin = new Thickness(0, customArrowOffset, 0, 0);
					popup.custonRightTopArrow.Margin = new Thickness(0, customArrowOffset, 0, 0);

					popup.CustomRightChild.Margin = new Thickness(0, customArrowOffset, 0, 0);

					popup.custonRightTopArrow.Visibility = Visibility.Visible;
					popup.custonRightBottomArrow.Visibility = Visibility.Visible;
					popup.CustomRightChild.Visibility = Visibility.Visible;

				}
				else
				{
					// While the flicker count is positive, the popup is parked one popup-width off
					// the left edge instead of at the marker.
					if (_flikkeringCount > 0)
					{
						popup.Left = -popup.Width;


					}
					else
					{
						popup.Left = (cameraToolTip.Parent as Grid).PointToScreen(new Point()).X + customArrowOffsetXrighttop - customArrowIntegrationPosition;
					}
					// Right-side placement uses the view model arrow on the left edge and hides
					// the right-side arrow elements.
					MapViewModel.Instance.ArrowDock = Dock.Left;
					MapViewModel.Instance.ArrowPosition = Dock.Top;
					//  Jira Id-7383  Arrow should stay inside the main Map surface
					if (customArrowOffset >= popUpNewSize.Height - customImageWidth)
					{
						customArrowOffset = popUpNewSize.Height - (customImageWidth + (customImageWidth / 5));
					}
					MapViewModel.Instance.Margin = new Thickness(-1, customArrowOffset, 0, 0);
					popup.CustomRightChild.Visibility = Visibility.Hidden;
					popup.custonRightBottomArrow.Visibility = Visibility.Hidden;
					popup.custonRightTopArrow.Visibility = Visibility.Hidden;
				}



				// The show is skipped during a double click, which launches the camera instead.
				if (!_cameraMouseDoubleClick)
					popup.Show();

				PlaceOnceLaidOut(popup, openCustomPopup);
			}
		}

		private async void toolTiPopUp_Opened(object sender, EventArgs e)
		{
			// clean any remaining text from the previous tool tip.
			MapViewModel.Instance.UserViewing.Clear();
			MapViewModel.Instance.DataStrorage.Clear();
			MapViewModel.Instance.Statuses.Clear();

			Popup popup = sender as Popup;

			CameraData toolTipCamera = (CameraData)popup.DataContext; // get selected camera

			ToolTipService.SetPlacement(popup, PlacementMode.Bottom);

			this.dataSourceUserInfo = await GetUserInfoAsync(toolTipCamera);
			if (dataSourceUserInfo.user_info != null && dataSourceUserInfo.user_info.Count > 0)
			{
				foreach (UserInfo user in dataSourceUserInfo.user_info)
				{
					string name = user.name;
					if (name != null)
					{
						// A name is kept only when its one and only '@' starts the "@local"
						// suffix, and the suffix is then removed. For example, "op@local" becomes
						// "op". "a@b@local" is skipped, and so is a bare "@local", because its
						// index is 0.
						int index = name.LastIndexOf(@"@local", StringComparison.OrdinalIgnoreCase);
						if (index > 0 && (name.IndexOf('@') == index))
						{
							name = name.Remove(index);
							// Duplicates are skipped, so a user with several sessions is listed
							// once.
							if (!MapViewModel.Instance.UserViewing.Contains(name))
							{
								MapViewModel.Instance.UserViewing.Add(name);
							}
						}
					}
				}
			}
			this.popup.WatchedBy.Visibility = Visibility.Visible;
			this.cameraListPopup.WatchedBy.Visibility = Visibility.Visible;

			//To Find if the camera is being used in a storage.


			this.dataStrorageInfo = await GetDataStorageInfoAsync(toolTipCamera);

			if (this.dataStrorageInfo.data_storages != null && dataStrorageInfo.data_storages.Count > 0)
			{
				foreach (DataStorage data in this.dataStrorageInfo.data_storages)
				{
					// Storages are de-duplicated by id.
					if (!MapViewModel.Instance.DataStrorage.Any(x => x.id == data.id))
					{

						MapViewModel.Instance.DataStrorage.Add(data);
					}
				}

			}

			// check the status of the PTZ lock feature
			if (toolTipCamera != null && toolTipCamera.LinkInfo != null)
			{
				if (toolTipCamera.CamType == CameraType.PTZ)
				{
					// With no PTZ controller there is nothing to query, so the camera is reported
					// unlocked.
					if (!string.IsNullOrEmpty(toolTipCamera.LinkInfo.ptz_controller))
					{
						toolTipCamera.IsPTZLocked = await GetPTZLockStatusAsync(toolTipCamera.LinkInfo.ptz_controller);
					}
					else
					{
						toolTipCamera.IsPTZLocked = false;
					}
				}
			}

			//Jira Id-4654 Custom tooltip work for statuses of camera from export properties 
			// If status is already being set then don't set again as it takes time from the call
			if (MapViewModel.Instance.Statuses.Count <= 0)
			{
				MapViewModel.Instance.Statuses.Add(new DataSourceInfoStatusModel("Online", (toolTipCamera.IsOnline == true) ? ToolTipCameraStatus.StatusOn : ToolTipCameraStatus.StatusOff));
				MapViewModel.Instance.Statuses.Add(new DataSourceInfoStatusModel("On Screen", (toolTipCamera.IsOnScreen == true) ? ToolTipCameraStatus.StatusOn : ToolTipCameraStatus.StatusOff));
				MapViewModel.Instance.Statuses.Add(new DataSourceInfoStatusModel("Recording", (toolTipCamera.IsRecording == true) ? ToolTipCameraStatus.StatusOn : ToolTipCameraStatus.StatusOff));
				// The PTZ Locked row exists only for PTZ cameras.
				if (toolTipCamera.CamType == CameraType.PTZ)
				{
					MapViewModel.Instance.Statuses.Add(new DataSourceInfoStatusModel("PTZ Locked", (toolTipCamera.IsPTZLocked == true) ? ToolTipCameraStatus.StatusOn : ToolTipCameraStatus.StatusOff));
				}
			}
			if (toolTipCamera.IsAggregated)
			{
				this.memberInfo = await GetAggregatedSystemNameAsync(toolTipCamera.LinkInfo.member);
				MapViewModel.Instance.SystemName = memberInfo.name;
			}
			

			if (!this.ShouldShowThumbnailsInTooltip)
			{
				toolTipCamera.CanDisplayThumbnail = ShouldShowThumbnailsInTooltip;
			}

			if (!string.IsNullOrEmpty(toolTipCamera.SnapShotURL) && this.ShouldShowThumbnailsInTooltip)
			{
				// Each opening takes a new instance number. The refresh loop below stops once a
				// newer popup has raised the counter, so two loops never update thumbnails at the
				// same time.
				int showSnapShotInstance = ++showSnapShotCount;
				bool displayPopupVisible = true;

				this.showSnapShot = true;
				// Refresh the snapshot every 2 seconds when the popup is open;
				// Keep refreshing until the popup is closed or new popup is opened
				toolTipCamera.IsThumbnailBeingLoaded = true;
				do
				{
					try
					{
						byte[] imageBytes = null;
						if (!string.IsNullOrEmpty(toolTipCamera.SnapShotURL))
						{
							Tuple<byte[], string> snapShotData = await GetSnapshotAsync(toolTipCamera.SnapShotURL, "130");
							// The server status arrives as a string. Any value other than "200"
							// shows an error, but whatever bytes came back are still used.
							if (!snapShotData.Item2.Equals("200"))
							{
								ShowCustomMessage( "Server Error : " + snapShotData.Item2, "OK", false, "Error", customMsgWidth);
							}
							imageBytes = snapShotData.Item1;
						}

						if (imageBytes != null && imageBytes.Length > 0)
						{
							BitmapImage imageData = new BitmapImage();
							using (MemoryStream ms = new MemoryStream(imageBytes))
							{
								imageData.BeginInit();
								// OnLoad decodes the whole image during EndInit, so the
								// MemoryStream can be disposed when the using block ends.
								imageData.CacheOption = BitmapCacheOption.OnLoad;
								imageData.StreamSource = ms;
								imageData.EndInit();
								// A frozen bitmap cannot change, and it can be handed to bindings
								// from any thread.
								if (imageData.CanFreeze)
								{
									imageData.Freeze();
								}
							}
							toolTipCamera.ImageData = imageData;
						}
					}
					catch (Exception ex)
					{
						// After a failure the flag is cleared, which ends the refresh loop for
						// this popup.
						Logger.Log("Failed to obtain a snapshot from this datasource", ex);
						this.showSnapShot = false;
					}
					toolTipCamera.IsThumbnailBeingLoaded = false;
					// This wait sets the refresh pace. Visibility is checked after the wait, so a
					// closed popup may still get one more fetch.
					await Task.Delay(THUMBNAIL_REFRESH_INTERVAL);

					// The loop runs again only while snapshots keep succeeding, either popup is
					// still visible, and no newer popup has started its own loop.
					displayPopupVisible = this.popup.IsVisible || cameraListPopup.IsVisible;
				} while (this.showSnapShot && displayPopupVisible && showSnapShotInstance == showSnapShotCount);
			}
		}

		private void Camera_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// Jira Id-5442 Map main surface is clickable when it is in live mode.
			if (!MapViewModel.Instance.IsCurrentMapInEditMode)
			{
				// In live mode the event is handled here so the click does not reach the map
				// surface; the right button's is left unhandled, so the icon's context menu opens.
				e.Handled = e.ChangedButton != MouseButton.Right;
				mouseHandlingMode = MouseHandlingMode.None;
				CameraMouseDrag = true;
				return;
			}
			if (mouseHandlingMode != MouseHandlingMode.DraggingCameras && mouseHandlingMode != MouseHandlingMode.RotatingCamera)
			{
				return;
			}
			// Done dragging complete, recompute & update distances to others.
			mouseHandlingMode = MouseHandlingMode.None;
			Image cameraMarker = (Image)sender;
			CameraData cameraData = (CameraData)cameraMarker.DataContext;
			// Only the latest state of each moved marker is kept, keyed by camera id.
			if (dictMovedCameraMarkers.ContainsKey(cameraData.Id))
			{
				dictMovedCameraMarkers[cameraData.Id] = cameraData;
			}
			else
			{
				dictMovedCameraMarkers.Add(cameraData.Id, cameraData);
			}
			cameraMarker.ReleaseMouseCapture();
			e.Handled = true;
			this.Cursor = Cursors.Arrow;

		}

		private void Camera_MouseMove(object sender, MouseEventArgs e)
		{
			Image img = (Image)sender;
			draggedCameraData = (CameraData)img.DataContext;
			if (!MapViewModel.Instance.IsCurrentMapInEditMode)
			{
				if (e.LeftButton == MouseButtonState.Pressed || e.MiddleButton == MouseButtonState.Pressed)
				{


					// Jira Id-8229
					Dispatcher.Invoke(async () =>
					{
						if (this.toolTiPopUp.IsOpen)
						{
							this.toolTiPopUp.IsOpen = false;
							// Force the popup permanently to close
							if (this.popup.Visibility == Visibility.Visible)
							{
								this.popup.Hide();
							}
							// Unsubscribing stops a reopened popup from starting another fetch and
							// refresh cycle while dragging.
							this.toolTiPopUp.Opened -= toolTiPopUp_Opened;
						}
					});

					IList<LaunchDataSource> launchDataSources = new List<LaunchDataSource>();
					if (draggedCameraData.IsMultiSelected)
					{
						foreach (CameraData cd in MapViewModel.Instance.AvailableCameras.Where(x => x.IsMultiSelected && x.IsMapped == true))
						{
							// Jira ID-2354: Call to StoreDeploymentData when cameras are dragged or double clicked on the map
							launchDataSources.Add(new LaunchDataSource { DataSourceId = cd.Id });
						}
					}
					else
					{
						// Jira ID-2354: Call to StoreDeploymentData when cameras are dragged or double clicked on the map
						launchDataSources.Add(new LaunchDataSource { DataSourceId = draggedCameraData.Id });
					}
					DataObject dragData = new DataObject(typeof(IList<LaunchDataSource>), launchDataSources);
					_newDropWindow = new DragDropWindow(e.OriginalSource as FrameworkElement, RECTANGLE_WIDTH, RECTANGLE_HEIGHT);
					// None means nobody accepted the drop, which is treated as dropping off the
					// map. Streams then start for the dragged camera, or for every mapped camera
					// in the multi-selection.
					if (DragDrop.DoDragDrop(img, dragData, DragDropEffects.Move) == DragDropEffects.None)
					{



						// Jira Id-8336
						List<string> selectedCameraIDs = new List<string>();
						if (draggedCameraData.IsMultiSelected)
						{
							foreach (CameraData cd in MapViewModel.Instance.AvailableCameras.Where(x => x.IsMultiSelected && x.IsMapped == true))
							{
								// Jira ID-2354: Call to StoreDeploymentData when cameras are dragged or double clicked on the map
								selectedCameraIDs.Add(cd.Id);

							}
						}
						else
						{
							// Jira ID-2354: Call to StoreDeploymentData when cameras are dragged or double clicked on the map
							selectedCameraIDs.Add(draggedCameraData.Id);
						}
						PluginOCCHost1.InitiateStreams(selectedCameraIDs);
						selectedCameraIDs.Clear();
					}
					if (_newDropWindow != null)
					{
						_newDropWindow.Close();
						_newDropWindow = null;
					}
					return;
				}
			}

			// If map is not in edit mode, ignore any clicks on the cameras
			if (!MapViewModel.Instance.IsCurrentMapInEditMode)
			{
				if (e.LeftButton != MouseButtonState.Pressed && e.MiddleButton != MouseButtonState.Pressed)
				{
					this.Cursor = null;
					return;
				}
			}

			// Check if mouse is near camera marker rotation handle , if so switch cursor and set mode to rotate
			// If camera is not selected or if we are dragging camera, handle move and return
			Point mousePos = Mouse.GetPosition(img);
			double camMarkerRadius = img.Height / 2;
			double x = draggedCameraData.Width / 2;
			// The rotate handle sits at the top center of the marker, 7.5 px down.
			double y = 7.5;

			if (mouseHandlingMode != MouseHandlingMode.DraggingCameras && mouseHandlingMode != MouseHandlingMode.RotatingCamera) // if we not in drag or rotate mode
			{
				if (draggedCameraData.IsSelected) // if camera is selected
				{
					if (IsInCircle(x, y, mousePos.X, mousePos.Y, ROTATE_HANDLE_RADIUS)) // if mouse is within rotate handle
					{
						Cursor = ((TextBlock)Resources["CursorRotate"]).Cursor;
					}
					else
					{
						Cursor = ((TextBlock)Resources["CursorMove"]).Cursor;
					}
				}
				return;
			}

			// Dragging or Rotation mode - so handle move
			Point pos = e.GetPosition(content);
			// The offset is measured from the previous move event, and the baseline is then reset.
			// Each event therefore adds only its own delta to the center.
			Vector offset = pos - origCameraMouseDownPoint;
			origCameraMouseDownPoint = pos;

			if (mouseHandlingMode == MouseHandlingMode.DraggingCameras)
			{
				draggedCameraData.CenterX += offset.X;
				draggedCameraData.CenterY += offset.Y;
				Cursor = ((TextBlock)Resources["CursorMove"]).Cursor;
			}
			else
			{
				// adjust center point to camera marker height/width
				Point center = new Point(draggedCameraData.CenterX + (draggedCameraData.Width / 2), draggedCameraData.CenterY + (draggedCameraData.Height / 2));
				double deltaX = pos.X - center.X;
				double deltaY = pos.Y - center.Y;
				// Atan2 gives 0° pointing right. Adding 90 makes 0° point up. For example, a mouse
				// straight above the center gives Atan2 = -90°, so the angle is 0.
				double angle = Math.Atan2(deltaY, deltaX) * 180.0 / Math.PI + 90;
				draggedCameraData.Angle = angle;
				Cursor = ((TextBlock)Resources["CursorRotate"]).Cursor;
			}
			e.Handled = true;
		}

		private void Camera_MouseLeave(object sender, MouseEventArgs e)
		{
			Image cameraMarker = (Image)sender;
			if (!MapViewModel.Instance.IsCurrentMapInEditMode)
			{
				e.Handled = true;
				return;
			}
			CameraData cameraData = (CameraData)cameraMarker.DataContext;
			this.Cursor = Cursors.Arrow;
			if (cameraData.IsSelected)
			{
				ToolTipService.SetIsEnabled(cameraMarker, true);
				ToolTipService.SetPlacement(cameraMarker, System.Windows.Controls.Primitives.PlacementMode.Bottom);
			}

		}

		private void Camera_MouseEnter(object sender, MouseEventArgs e)
		{
			Image cameraMarker = (Image)sender;

			if (MapViewModel.Instance.IsCurrentMapInEditMode)
			{
				CameraData cameraData = (CameraData)cameraMarker.DataContext;
				if (cameraData.IsSelected)
				{
					ToolTipService.SetIsEnabled(cameraMarker, false);
					ToolTipService.SetPlacement(cameraMarker, System.Windows.Controls.Primitives.PlacementMode.Bottom);
				}
			}
		}

		//Jira Id-5881 Joystick Control for PTZ of Map 
		public void ProcessJoystickMove(int x, int y, int z, int u)
		{
			// InvokeAsync runs the move on the UI thread, which owns zoomAndPanControl. The caller
			// returns without waiting.
			Application.Current.Dispatcher.InvokeAsync(() =>
			{
				try
				{
					Logger.Log(string.Format("ProcessJoystickMove:-x={0},y={1},z={2},u={3}", new object[] { x, y, z, u }));

					if (x != 0 || y != 0)
					{
						Logger.Log(string.Format("ProcessJoystickMove:-Current X-Offset:{0}", zoomAndPanControl.ContentOffsetX));

						Logger.Log(string.Format("ProcessJoystickMove:-Current Y-Offset:{0}", zoomAndPanControl.ContentOffsetY));
						// Jira Id-5982 Execute Joystick Values into movement.  
						zoomAndPanControl.ContentOffsetX += x;
						// The y sign is inverted, so a positive y moves the content offset up.
						zoomAndPanControl.ContentOffsetY -= y;

					}
					if (z != 0)
					{
						// Each nonzero z changes zoom by a fixed 0.1 step regardless of its size.
						if (z > 0)
						{
							// Zoom-in by .1
							zoomAndPanControl.ZoomTo(zoomAndPanControl.ContentScale + 0.1);   // Joystick-zoom-in
						}
						else
						{
							// Zoom-out by .1
							zoomAndPanControl.ZoomTo(zoomAndPanControl.ContentScale - 0.1);   // Joystick-zoom-out
						}
					}
					// not supporting rotation at the momemnt.
				}

				catch (Exception ex)
				{
					// Errors are shown to the user rather than rethrown, because nothing awaits
					// this work.
					ShowCustomMessage(ex.Message, "OK", false, "Error", customMsgWidth);
				}
			});
		}
		/// <summary>
		/// Event Handler for on screen status change.
		/// </summary>
		/// <param name="cameraId">CameraId of the camera on which on screen status has changed.</param>
		/// <param name="onScreen">Status of the camera</param>
		public void ProcessOnCameraOnScreen(string cameraId, bool onScreen)
		{
			Application.Current.Dispatcher.InvokeAsync(() =>
			{
				// SingleOrDefault throws if two cameras share an id. An unknown id is ignored.
				CameraData cameraData = MapViewModel.Instance.AvailableCameras.SingleOrDefault(x => x.Id == cameraId);
				if (cameraData != null)
				{
					cameraData.IsOnScreen = onScreen;
				}
			});
		}
	}
}
