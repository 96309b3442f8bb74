/*
 * Applies batches of Serenity events to the map's camera, tag and drawing state, and recenters the
 * map on cameras. ProcessSerenityEvent runs on the UI dispatcher. It sets and clears alarm, online
 * and PTZ-lock flags, updates tag lists, and restarts refreshTimer for drawing edits. It also
 * passes the event's camera to CenterOnCameraRequest when the recenter preference is on. A request
 * whose camera is in AvailableCameras and marked IsMapped is centered at once; any other request
 * goes into _recenterRequestQueue, which _recenterRequestTimer drains one entry per tick on the
 * thread pool. Each dequeued request waits for the previous centering task, then may search other
 * drawings' markers, prompt, switch drawings and center.
 */
using GalaSoft.MvvmLight.Messaging;
using Mapping.Serenity;
using Mapping.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Interactivity;
using System.Net.Http;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Diagnostics;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using DragDropEffects = System.Windows.DragDropEffects;
using DataObject = System.Windows.DataObject;
using ZoomAndPan;

namespace Mapping
{
	/// <summary>
	/// Interaction logic for MainUserControl.xaml
	/// </summary>
	public partial class MainUserControl : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Entry point for one JSON payload of events; async void, so the caller cannot await it or
		/// see its exceptions. Events are applied in list order, and later events in the same batch
		/// see the flags and ackNeededCameras entries set by earlier ones.
		/// </summary>
		public async void ProcessSerenityEvent(string eventText)
        {
			// Every change below touches bound view-model objects, so the whole batch is handled
			// inside a dispatcher callback on the UI thread.
			await System.Windows.Application.Current.Dispatcher.InvokeAsync(async () =>
            {
				JavaScriptSerializer jss = new JavaScriptSerializer();
				// A null result skips the whole batch; a payload that is not valid for ListEvents
				// makes the serializer throw instead.
				ListEvents events = jss.Deserialize<ListEvents>(eventText);
				// Set once any event in this batch needs acknowledgement and never reset inside
				// the loop; the PTZ branch below reads it.
				bool ackNeeded = false;
				CameraData camera = null;
				if (events != null)
				{
					// Each event is matched in two independent passes: first by its ack_state for
					// the alarm flag, then by its situation_type for everything else.
					foreach (var e in events.events)
					{
						// ack_state is compared after ToLower, so "ACK_NEEDED" and "ack_needed"
						// are treated alike.
						if ( e.ack_state.ToLower().Equals("ack_needed"))
						{
							camera = null;
							ackNeeded = true;
							if (e.properties != null)
							{
								if (e.properties.ContainsKey("data_source_id"))
								{
									// With a data_source_id property, matching is by substring: a
									// camera matches when the property text contains its Id or its
									// DeviceInfo.id. For example, "ds-42/main" matches a camera
									// with Id "42". Without that property, the source_device_id
									// must equal one of them exactly.
									camera = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => Convert.ToString(e.properties["data_source_id"]).Contains(x.Id) || (x.DeviceInfo != null && Convert.ToString(e.properties["data_source_id"]).Contains(x.DeviceInfo.id)));
									if (camera != null)
									{
										camera.IsInAlarmMode = true;
										// The raw id from the event, not the camera's Id, is
										// stored, so the acknowledgement branch below must look up
										// the same text.
										ackNeededCameras.Add(Convert.ToString(e.properties["data_source_id"]));
									}
								}
								else
								{
									camera = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == e.source_device_id || (x.DeviceInfo != null && x.DeviceInfo.id == e.source_device_id));
									if (camera != null)
									{
										camera.IsInAlarmMode = true;
										ackNeededCameras.Add(e.source_device_id);
									}
								}
							}
							else
							{
								camera = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == e.source_device_id || (x.DeviceInfo != null && x.DeviceInfo.id == e.source_device_id));
								if (camera != null)
								{
									camera.IsInAlarmMode = true;
									ackNeededCameras.Add(e.source_device_id);
								}
							}
						}
						else if (e.ack_state.ToLower().Equals("acked") || e.ack_state.ToLower().Equals("silenced") || e.ack_state.ToLower().Equals("auto_acked"))
						{
							// Acked, silenced and auto-acked events clear the alarm only for ids
							// this control recorded as needing acknowledgement; ids it never saw
							// are ignored.
							if (e.properties != null)
							{
								if (e.properties.ContainsKey("data_source_id"))
								{
									if (ackNeededCameras.Contains(e.properties["data_source_id"]))
									{
										camera = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => Convert.ToString(e.properties["data_source_id"]).Contains(x.Id) || (x.DeviceInfo != null && Convert.ToString(e.properties["data_source_id"]).Contains(x.DeviceInfo.id)));
										if (camera != null)
										{
											// One entry is removed per acknowledgement; the flag
											// is cleared only if the id is no longer found in
											// ackNeededCameras after that removal.
											ackNeededCameras.Remove(Convert.ToString(e.properties["data_source_id"]));
										}

										if (!ackNeededCameras.Contains(Convert.ToString(e.properties["data_source_id"])))
										{
											camera.IsInAlarmMode = false;
										}
									}
								}
								else
								{
									if (ackNeededCameras.Contains(e.source_device_id))
									{
										camera = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == e.source_device_id || (x.DeviceInfo != null && x.DeviceInfo.id == e.source_device_id));
										if (camera != null)
										{
											ackNeededCameras.Remove(e.source_device_id);
										}

										if (!ackNeededCameras.Contains(e.source_device_id))
										{
											camera.IsInAlarmMode = false;
										}
									}
								}
							}
							else
							{
								if (ackNeededCameras.Contains(e.source_device_id))
								{
									camera = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == e.source_device_id || (x.DeviceInfo != null && x.DeviceInfo.id == e.source_device_id));
									if (camera != null)
									{
										ackNeededCameras.Remove(e.source_device_id);
									}

									if (!ackNeededCameras.Contains(e.source_device_id))
                                    {
										camera.IsInAlarmMode = false;
									}
								}
							}
						}

						// Runs for every event whose source resolves to a camera, whatever its
						// ack_state or situation_type, using the same matching rules as the alarm
						// branch.
						camera = GetCameraDataFromEvent(e);
						if (camera != null)
						{
							// A null preferences cache counts as disabled.
							if (UserPreferencesCache?.RecenterCameraOnMapOnAlarmIsEnabled ?? false)
							{
								CenterOnCameraRequest(camera.Id, camera.Number?.ToString());
							}
						}

						// Situation types are compared in lower case; types not listed here change
						// nothing beyond the alarm and recenter steps above.
						switch (e.situation_type.ToLower())
						{
							case "admin/drawing_removed":
								{
									ShowCustomMessage("This map has recently been removed.", "OK", false, "Locked", customMsgWidth);
								}
								break;
							case "admin/drawing_modified":
							case "admin/drawing_image_modified":
							case "admin/drawing_image_removed":
							case "admin/drawing_marker_added":
							case "admin/drawing_marker_modified":
							case "admin/drawing_marker_removed":
								{
									// Drawing edits matter only when resource_id names the drawing
									// currently shown; any other drawing is skipped.
									if (e.properties == null || !e.properties.ContainsKey("resource_id") || CurrentActiveDrawing == null || Convert.ToString(e.properties["resource_id"]) != CurrentActiveDrawing.id.ToString())
									{
										continue;
									}

									bool fromCurrentUser = false;
									if (UserCache != null)
									{
										// The user is matched as "domain\name",
										// case-insensitively, so edits made by the signed-in user
										// do not trigger a refresh of their own map.
										string cuser = $"{UserCache.domain}\\{UserCache.name}";
										if (e.source_user_name.ToLower() == cuser.ToLower())
										{
											fromCurrentUser = true;
										}
									}

									if (fromCurrentUser)
									{
										continue;
									}


									// Stopping and starting resets the timer's interval, so a
									// burst of edits produces one refresh after the last one
									// instead of one per event.
									if (refreshTimer.Enabled)
									{
										refreshTimer.Stop();
										refreshTimer.Start();
									}
									else
									{
										refreshTimer.Start();
									}
								}
								break;
							case "system/device_offline":
								{
									var camOffline = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == e.source_device_id || (x.DeviceInfo != null && x.DeviceInfo.id == e.source_device_id));
									if (camOffline != null)
									{
										camOffline.IsOnline = false;
									}
								}
								break;
							case "system/device_online":
								{
									var camOnline = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == e.source_device_id || (x.DeviceInfo != null && x.DeviceInfo.id == e.source_device_id));
									if (camOnline != null)
									{
										camOnline.IsOnline = true;
									}
								}
								break;
							case "system/ptz_lock":
							case "system/ptz_unlock":
								{
									var camPTZ = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == e.source_device_id || (x.DeviceInfo != null && x.DeviceInfo.id == e.source_device_id));
									if (camPTZ != null)
									{
										// A PTZ lock change is ignored once any earlier event in
										// this batch needed acknowledgement.
										if (!ackNeeded)
										{
											camPTZ.IsPTZLocked = (e.situation_type.ToLower().Equals("system/ptz_lock")) ? true : false;
										}
									}
								}
								break;
							case "system/tag_linked":
								{
									// Besides Id and DeviceInfo.id, a camera also matches when the
									// event's resource_id text contains its DeviceInfo.id.
									var camLinked = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == e.source_device_id || (x.DeviceInfo != null && (x.DeviceInfo.id == e.source_device_id || (e.properties != null && e.properties.ContainsKey("resource_id") && Convert.ToString(e.properties["resource_id"]).Contains(x.DeviceInfo.id)))));
									if (camLinked != null)
									{
										if (e.properties != null)
										{
											try
											{
												if (e.properties.ContainsKey("tag_name"))
												{
													if (camLinked.Tags != null)
													{
														// Only a trimmed, non-empty name not already present
														// is added to an existing list.
														if (!camLinked.Tags.Contains(Convert.ToString(e.properties["tag_name"]).Trim()))
														{
															if (Convert.ToString(e.properties["tag_name"]).Trim() != string.Empty)
															{
																camLinked.Tags.Add(Convert.ToString(e.properties["tag_name"]).Trim());
															}
														}
													}
													else
													{
														// A camera with no tag list gets a new one holding
														// the name as received, without trimming or the
														// empty check.
														camLinked.Tags = new ObservableCollection<string>();
														camLinked.Tags.Insert(0, Convert.ToString(e.properties["tag_name"]));
													}
												}
											}
											catch (Exception ex)
											{
												Logger.Log("Tag Add Error :", ex);
											}
										}
									}
								}
								break;
							case "system/tag_unlinked":
								{
									var camUnLinked = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == e.source_device_id || (x.DeviceInfo != null && (x.DeviceInfo.id == e.source_device_id || (e.properties != null && e.properties.ContainsKey("resource_id") && Convert.ToString(e.properties["resource_id"]).Contains(x.DeviceInfo.id)))));
									if (camUnLinked != null)
									{
										if (e.properties != null)
										{
											try
											{
												if (e.properties.ContainsKey("tag_name"))
												{
													if (camUnLinked.Tags != null)
													{
														// Removal uses the name exactly as sent; no trimming
														// is applied here.
														if (camUnLinked.Tags.Contains(Convert.ToString(e.properties["tag_name"])))
														{
															camUnLinked.Tags.Remove(Convert.ToString(e.properties["tag_name"]));
														}
													}
												}
											}
											catch (Exception ex)
											{
												Logger.Log("Tag Unlink Error :", ex);
											}
										}
									}
								}
								break;
							case "system/tag_removed":
								{
									if (e.properties != null)
									{
										if (e.properties.ContainsKey("tag_name"))
										{
											if (MapViewModel.Instance.AllTags.Contains(Convert.ToString(e.properties["tag_name"])))
											{
												// The AllTags removal is queued on the dispatcher
												// rather than done inline, so it runs after this
												// batch callback returns.
												Application.Current.Dispatcher.InvokeAsync(() =>
												{
													MapViewModel.Instance.AllTags.Remove(Convert.ToString(e.properties["tag_name"]));
												});
											}

											if (MapViewModel.Instance.AvailableCameras != null)
											{
												if (MapViewModel.Instance.AvailableCameras.Count > 0)
												{
													foreach (var camUnRemoved in MapViewModel.Instance.AvailableCameras)
													{
														if (camUnRemoved.Tags != null)
														{
															if (camUnRemoved.Tags.Contains(Convert.ToString(e.properties["tag_name"])))
															{
																camUnRemoved.Tags.Remove(Convert.ToString(e.properties["tag_name"]));
															}
														}
													}
												}
											}
										}
									}
								}
								break;
							case "system/tag_modified":
								{
									if (e.properties != null)
									{
										if (e.properties.ContainsKey("tag_id"))
										{
											if (MapViewModel.Instance.AvailableCameras != null)
											{
												if (MapViewModel.Instance.AvailableCameras.Count > 0)
												{
													// The new name comes from the server by tag_id; the
													// old name is the tag_name property of the event.
													// Both lookups below assume that property exists.
													P_TagDetails tagInfo = await GetTagDetailsAsync(Convert.ToString(e.properties["tag_id"]));
													if (tagInfo != null)
													{
														var newTagName = tagInfo.name;
														// On AllTags the old name is swapped for the trimmed
														// new one in a queued dispatcher call; an empty new
														// name only removes the old one.
														if (MapViewModel.Instance.AllTags.Contains(Convert.ToString(e.properties["tag_name"])))
														{
															Application.Current.Dispatcher.InvokeAsync(() =>
															{
																MapViewModel.Instance.AllTags.Remove(Convert.ToString(e.properties["tag_name"]));
																if (newTagName.Trim() != string.Empty)
																{
																	MapViewModel.Instance.AllTags.Add(newTagName.Trim());
																}
															});
														}

														// Each camera holding the old name gets it replaced
														// by the trimmed new name, or just loses it when the
														// new name is empty.
														foreach (var camUpdated in MapViewModel.Instance.AvailableCameras)
														{
															if (camUpdated.Tags != null)
															{
																if (camUpdated.Tags.Contains(Convert.ToString(e.properties["tag_name"])))
																{
																	camUpdated.Tags.Remove(Convert.ToString(e.properties["tag_name"]));
																	if (newTagName.Trim() != string.Empty)
																	{
																		camUpdated.Tags.Add(newTagName.Trim());
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
								break;
							case "system/tag_added":
								{
									// Stays empty, and the case does nothing, unless the event
									// carries a tag_name that is non-blank after trimming.
									string newlyAddedTag = String.Empty;
									if (e.properties != null)
									{
										if (e.properties.ContainsKey("tag_name"))
										{
											newlyAddedTag = Convert.ToString(e.properties["tag_name"]);
											newlyAddedTag = newlyAddedTag.Trim();
										}
									}

									if (newlyAddedTag != string.Empty)
                                    {
										DataSourceCollectionAPI response = await GetFilteredCameraAsync("&all_tags=" + newlyAddedTag);
										// Public tags are searched first; private tags only when
										// no camera has the public tag. A failed search has no
										// list and is reported by the status check below.
										if (response.data_sources != null && response.data_sources.Count < 1)
										{
											response = await GetFilteredCameraAsync("&all_private_tags=" + newlyAddedTag);
										}

										// A status other than "200" shows the error and ends this
										// case; the break leaves only the switch, so the loop goes
										// on with the next event.
										if (!response.httpStatusCode.Equals("200"))
										{
											ShowCustomMessage("Server Error : " + response.httpStatusCode, "OK", false, "Error", customMsgWidth);
											break;
										}
										if (response == null || response.collection_header == null || response.collection_header._links == null)
										{
											break;
										}

										// Adds the tag to AllTags and then reorders the collection
										// through moveAllTagItems; it is queued on the dispatcher
										// below.
										void AddNewTag()
										{
											if (!MapViewModel.Instance.AllTags.Contains(newlyAddedTag))
											{
												MapViewModel.Instance.AllTags.Add(newlyAddedTag.Trim());
												MapViewModel.Instance.AllTags = moveAllTagItems(MapViewModel.Instance.AllTags, newlyAddedTag.Trim());
											}
										}

										// Checked here and again inside AddNewTag, because the
										// queued call runs later and the list may have changed by
										// then.
										if (!MapViewModel.Instance.AllTags.Contains(newlyAddedTag))
										{
											System.Windows.Application.Current.Dispatcher.InvokeAsync(AddNewTag);
										}

										// Only cameras already in AvailableCameras whose Id equals
										// a returned data source id get the tag; other results are
										// skipped.
										for (int i = 0; i < response.data_sources.Count; i++)
										{
											DataSourceAPI ds = response.data_sources[i];
											CameraData cam = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == ds.id);
											if (cam != null)
											{
												if (cam.Tags != null)
												{
													if (!cam.Tags.Contains(newlyAddedTag))
													{
														cam.Tags.Add(newlyAddedTag);
													}
												}
												else
												{
													cam.Tags = new ObservableCollection<string>();
													cam.Tags.Insert(0, Convert.ToString(e.properties["tag_name"]));
												}
											}
										}
									}
								}
								break;
						}
					}
                    
				}
			});
		}

		/// <summary>
		/// Uses the same matching as the alarm handling: substring match on data_source_id when
		/// present, otherwise exact match on source_device_id. Returns null when no camera matches.
		/// </summary>
		private static CameraData GetCameraDataFromEvent(Event e)
        {
			var camera = e.properties != null && e.properties.ContainsKey("data_source_id") ? MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => Convert.ToString(e.properties["data_source_id"]).Contains(x.Id)  || (x.DeviceInfo != null && Convert.ToString(e.properties["data_source_id"]).Contains(x.DeviceInfo.id)))
				: MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == e.source_device_id || (x.DeviceInfo != null && x.DeviceInfo.id == e.source_device_id));

			return camera;
		}

		/// <summary>
		/// Polls isDrawingLoading once per second for at most 60 tries and returns early on
		/// cancellation. It never throws on timeout, so callers must check state or the token
		/// themselves afterwards.
		/// </summary>
		private async Task WaitOnLoadDrawing(CancellationToken cancellationToken)
        {
			// Drawings can take a while to load, wait up to a minute
			for (int i = 0; i < 60 && isDrawingLoading; ++i)
			{
				if (cancellationToken.IsCancellationRequested)
				{
					break;
				}

				await Task.Delay(1000);
			}
		}

		/// <summary>
		/// Searches the drawings in AvailableMaps for a marker that references CameraId and returns
		/// the drawing and the matching camera from AllCameras, or two nulls. Drawings without a
		/// markers link are skipped, and the current drawing is skipped unless
		/// excludeCurrentDrawing is false.
		/// </summary>
		private async Task<Tuple<DrawingAPI, CameraData>> FindDrawingWithMappedCamera(string CameraId, 
			string CameraNumber, CancellationToken cancellationToken, bool excludeCurrentDrawing = true)
        {
			CameraData foundCamera = null;
			DrawingAPI foundDrawing = null;

			foreach (var drawing in MapViewModel.Instance.AvailableMaps)
			{
                try
                {
					if (cancellationToken.IsCancellationRequested)
					{
						break;
					}

					if (drawing != null && drawing._links != null && !string.IsNullOrWhiteSpace(drawing._links.markers))
					{
						if (excludeCurrentDrawing && CurrentActiveDrawing != null && drawing.id == CurrentActiveDrawing.id)
						{
							continue;
						}

						// Markers of a drawing not yet cached are loaded now. Any running marker
						// load is awaited first, so only one load task runs at a time, and then
						// this drawing's load is awaited before the cache is read.
						if (!allDrawingMarkers.ContainsKey(drawing.id))
						{
							await WaitOnLoadDrawingMarkersTask(true);
							loadDrawingMarkersTask = Task.Run(async () => await LoadDrawingMarkers(loadDrawingMarkersTaskCancellation.Token, drawing));
							await WaitOnLoadDrawingMarkersTask(false);
						}

						// allDrawingMarkers is shared with the loading task and with
						// RecenterMapSystemReset, so it is read only under
						// _allDrawingMarkersLockObject.
						lock (_allDrawingMarkersLockObject)
						{
							if (allDrawingMarkers.ContainsKey(drawing.id))
							{
								foreach (var marker in allDrawingMarkers[drawing.id].Where(obj => obj.resource_ref != null && obj.resource_ref.id != null))
								{
									if (cancellationToken.IsCancellationRequested)
									{
										break;
									}

									if (marker.resource_ref.id == CameraId)
									{
										// The camera comes from AllCameras rather than
										// AvailableCameras because it sits on another drawing; a
										// marker whose camera is not in AllCameras does not count
										// as a match.
										foundCamera = MapViewModel.Instance.AllCameras.FirstOrDefault(x => x.Id == CameraId);
										if (foundCamera != null)
										{
											foundDrawing = drawing;
											break;
										}
									}
								}

								// Leaves the drawing loop as soon as a match is found, so the
								// first drawing in AvailableMaps order wins.
								if (foundDrawing != null)
								{
									break;
								}
							}
						}
					}
                }
                catch (Exception)
                {
					// Something bad happened, move on with a clear result
					foundDrawing = null;
					foundCamera = null;
				}
            }

			// A cancelled search reports nothing even when a match was found before the token was
			// set.
			if (cancellationToken.IsCancellationRequested)
			{
				foundDrawing = null;
				foundCamera = null;
			}

			return new Tuple<DrawingAPI, CameraData>(foundDrawing, foundCamera);
		}

		/// <summary>
		/// Runs on the thread pool for one queued request. It centers on the camera if it is mapped
		/// on the current drawing. Otherwise, when the preference allows, it finds another drawing
		/// holding it, optionally asks the user, switches drawings and then centers. Errors are
		/// logged, not thrown.
		/// </summary>
		private async Task CenterOnCameraTask(string CameraId, string CameraNumber, CancellationToken cancellationToken)
		{
			try
			{
				// A camera on the current drawing takes priority; no other drawing is searched and
				// no prompt is shown.
				var camera = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == CameraId && x.IsMapped);
				DrawingAPI drawing = null;

				// Other drawings are searched only when the preference is explicitly true; null
				// counts as false.
				if (camera == null && UserPreferencesCache?.AllowSwitchingMapsOnRecenterIsEnabled == true)
				{
					Tuple<DrawingAPI, CameraData> findResult = await FindDrawingWithMappedCamera(CameraId, CameraNumber, cancellationToken);
					drawing = findResult.Item1;
					camera = findResult.Item2;
				}

				if (camera != null)
				{
					if (drawing != null)
					{
						// The switch touches cboGamingFloor and the prompt, so it runs on the UI
						// thread. Invoke returns the async lambda's Task, which is awaited so this
						// method ends only after the switch finishes.
						await Dispatcher.Invoke(async () =>
						{
							await WaitOnLoadDrawing(cancellationToken);

							await WaitOnMapCamerasTask(true);
							await WaitOnLoadMarkersTask(true);

							if (!cancellationToken.IsCancellationRequested)  // avoid prompt if load timed out & task cancelled
							{
								bool switchMaps = true;
								if (UserPreferencesCache?.PromptBeforeSwitchingMapsOnRecenterIsEnabled == true)
								{
									// DismissAll also empties the queue and sets the dismiss flag,
									// so requests already queued are dropped; No skips only this
									// request.
									RecenterMapPanelResponseType response = await ShowRecenterMapPrompt(
										$"Camera '{camera.CameraName}' is on a different map.  Would you like to change to map '{drawing.name}'?");
									switch (response)
									{
										case RecenterMapPanelResponseType.DismissAll:
											switchMaps = false;
											RemoveAllQueuedRecenterRequests();
											break;
										case RecenterMapPanelResponseType.No:
											switchMaps = false;
											break;
									}
								}

								if (switchMaps)
								{
									// isDrawingLoading is raised before the selection changes, so
									// the wait below polls until it is cleared, or for up to a
									// minute.
									isDrawingLoading = true;
									isDrawingLoaded = false;

									// IndexOf returns -1 when the drawing is not among the combo
									// box items, and the block below is then skipped, so nothing
									// is centered.
									cboGamingFloor.SelectedIndex = cboGamingFloor.Items.IndexOf(drawing);
									if (cboGamingFloor.SelectedIndex >= 0)
									{
										await WaitOnLoadDrawing(cancellationToken);

										if (!cancellationToken.IsCancellationRequested)  // avoid cam task if load timed out & task cancelled
										{
											await WaitOnMapCamerasTask(false);
										}

										if (!cancellationToken.IsCancellationRequested)  // avoid cam task if load timed out & task cancelled
										{
											await CenterOnCamera(camera);
										}
									}
								}
							}
						});
					}
					else
					{
						if (!cancellationToken.IsCancellationRequested)  // avoid cam task if load timed out & task cancelled
                        {
							await CenterOnCamera(camera);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Log("CenterOnCamera error", ex);
			}
		}

		/// <summary>
		/// Centers at once when the camera is in AvailableCameras and marked IsMapped. Every other
		/// request, including one whose centering threw, is queued for the timer-driven processing.
		/// </summary>
		private async Task HandleCenterOnCameraRequest(string CameraId, string CameraNumber)
		{
			bool foundOnCurrentMap = false;

			try
			{
				var camera = MapViewModel.Instance.AvailableCameras.FirstOrDefault(x => x.Id == CameraId && x.IsMapped);
				if (camera != null)
				{
					await CenterOnCamera(camera);
					foundOnCurrentMap = true;
				}
			}
			catch (Exception ex)
			{
				Logger.Log("CenterOnCamera error", ex);
			}

			// enqueue it so we can process later in the task
			if (!foundOnCurrentMap)
			{
				// The queue is shared with the timer's thread-pool work and with
				// RemoveAllQueuedRecenterRequests, so every access locks on it.
				lock (_recenterRequestQueue)
				{
					_recenterRequestQueue.Enqueue(new Tuple<string, string>(CameraId, CameraNumber));
				}
				EnsureRecenterRequestProcessing();
			}
		}

		/// <summary>
		/// Starts the timer only if it is stopped and no request is being processed. During
		/// processing, ProcessRecenterRequests restarts the timer itself after each item.
		/// </summary>
		private void EnsureRecenterRequestProcessing()
        {
			if (_recenterRequestTimer.Enabled)
			{
				return;
			}
			else if (!_isProcessingRecenterRequest)
			{
				_recenterRequestTimer.Start();
			}
		}

		/// <summary>
		/// The processing flag is set and the timer stopped before the work is started, so a new
		/// request arriving now does not start a second run.
		/// </summary>
		private void RecenterRequestTimerElapsed(object sender, System.EventArgs e)
		{
			_isProcessingRecenterRequest = true;
			_recenterRequestTimer.Stop();

			Task.Run(async () => await ProcessRecenterRequests());
		}

		/// <summary>
		/// Handles at most one queued request per timer tick. After a request is handled, the timer
		/// is started again to fetch the next one. When the queue is empty, the timer stays stopped
		/// until EnsureRecenterRequestProcessing starts it.
		/// </summary>
		private async Task ProcessRecenterRequests()
		{
			Tuple<string, string> camInfo = null;

			try
			{
				lock (_recenterRequestQueue)
				{
					if (_recenterRequestQueue.Count > 0)
					{
						camInfo = _recenterRequestQueue.Dequeue();
					}
				}

				if (camInfo != null)
				{
					await ProcessRecenterRequest(camInfo.Item1, camInfo.Item2);

					_recenterRequestTimer.Start();
				}
			}
			catch (Exception)
			{
				// whatever, moving on
			}

			// Cleared after the timer restart, so the next tick sets it again before the next
			// request is handled.
			_isProcessingRecenterRequest = false;
		}

        /// <summary>
        /// Empties the queue and raises _dismissWaitingRecenterRequest, so a request that is
        /// waiting in ProcessRecenterRequest for the running centering task skips its own run.
        /// </summary>
        public void RemoveAllQueuedRecenterRequests()
        {
			if (_recenterRequestQueue == null)
			{
				return;
			}

            lock (_recenterRequestQueue)
            {
				if (_recenterRequestQueue.Count > 0)
                {
					// Clear any other requests queued
					_recenterRequestQueue.Clear();
				}

				// and let a waiting one know to exit
				_dismissWaitingRecenterRequest = true;
			}
		}

		/// <summary>
		/// Returns the recentering machinery to its idle state: timer stopped, queue empty, flags
		/// reset, prompt panel hidden and marker cache cleared, so drawings are reloaded on the
		/// next search.
		/// </summary>
		private async void RecenterMapSystemReset()
		{
			if (_recenterRequestTimer != null && _recenterRequestTimer.Enabled)
			{
				_recenterRequestTimer.Stop();
			}

			RemoveAllQueuedRecenterRequests();

			// Must follow RemoveAllQueuedRecenterRequests, which sets the dismiss flag to true;
			// resetting it afterwards leaves the next request free to run.
			_recenterMapPanelResponse = RecenterMapPanelResponseType.No;
			_isProcessingRecenterRequest = false;
			_dismissWaitingRecenterRequest = false;

			await this.Dispatcher.InvokeAsync(() => recenterMapPanel.Visibility = Visibility.Collapsed);

			// Taken under the same lock as the marker search so a search in progress never sees a
			// half-cleared cache.
			lock (_allDrawingMarkersLockObject)
			{
				allDrawingMarkers.Clear();
			}
		}

		/// <summary>
		/// Public async void wrapper, so callers such as the event handler fire and forget.
		/// </summary>
		public async void CenterOnCameraRequest(string CameraId, string CameraNumber)
        {
			await HandleCenterOnCameraRequest(CameraId, CameraNumber);
        }

		/// <summary>
		/// Does nothing unless the recenter-on-alarm preference is explicitly true. The dismiss
		/// flag is reset first, then the previous centering task is awaited; if a DismissAll
		/// arrives during that wait, this request is dropped.
		/// </summary>
		public async Task ProcessRecenterRequest(string CameraId, string CameraNumber)
		{
			if (UserPreferencesCache?.RecenterCameraOnMapOnAlarmIsEnabled == true)
			{
				lock (_recenterRequestQueue)
				{
					_dismissWaitingRecenterRequest = false;
				}

				await WaitOnCenterOnCameraTask(false);

				// If a dismiss request was made for the other pending queued request, 
				// skip over it and use the subsequent one
				if (!_dismissWaitingRecenterRequest)
				{
					// The new task is stored in centerOnCameraTask but not awaited here; the next
					// queued request waits on it through WaitOnCenterOnCameraTask.
					centerOnCameraTask = Task.Run(async () => await CenterOnCameraTask(CameraId, CameraNumber, centerOnCameraTaskCancellation.Token));
				}
			}
		}

		/// <summary>
		/// Pans the map so the camera is in the viewport center at the current zoom, then pulses
		/// SetActive. Any exception is swallowed, so a failed pan gives no error to callers.
		/// </summary>
		public async Task CenterOnCamera(CameraData c)
        {
			await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                try
                {
					// The point is shifted by 10 on each axis; for example, a camera at (200, 150)
					// is centered at (210, 160).
					zoomAndPanControl.ZoomPointToViewportCenter(zoomAndPanControl.ContentScale,
						new System.Windows.Point(c.CenterX + 10, c.CenterY + 10));

					// Fire selection event so any focus controllers will be engaged
					if (c.SetActive)
					{
						c.SetActive = false;
					}
					// Setting false first, when needed, then true then false makes the change to
					// true always happen and leaves the flag false afterwards.
					c.SetActive = true;
					c.SetActive = false;
				}
                catch { }
            });
        }
    }
}
