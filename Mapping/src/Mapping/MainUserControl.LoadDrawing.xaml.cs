/*
 * Loads the active drawing into the map view and classifies cameras from a data-source response.
 * LoadDrawing downloads bytes from either the heob endpoint or the drawing image endpoint and
 * writes them to a temp file chosen by content type. For DWG files it exports a PNG through
 * dwgImportManager, and it sizes the content through SetContentDimensions and GetDivisor. It then
 * refreshes the floor list, shows the image through UpdateImageToUI, fits or restores the zoom,
 * and starts a new camera-mapping task. File writes and dwgImportManager calls share lock(this),
 * and the fields contentType, updateDrawing, isFloorChangeFromCode, div and the loading flags
 * carry state between loads. UpdateCameraCollection adds unseen data sources as CameraData
 * entries, taking thumbnail links from GetSnapShotUri.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using System.Net.Http;
using System.Net;
using System.Web.Script.Serialization;
using System.Timers;
using ZoomAndPan;
using Mapping.Serenity;
using Mapping.Util;
using Xceed.Wpf.Toolkit;
using System.Windows.Threading;
using System.Diagnostics;
using System.Net.Http.Headers;
using System.Windows.Ink;
using System.Windows.Media.Effects;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Windows.Documents;
using System.Windows.Media.TextFormatting;
using System.Data;

using Dranetia.Phoenix.Common;

namespace Mapping
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns NoDWG when the download fails, Unsupported when the content type matches none of
        /// octet-stream, jpg, jpeg, png or dwg, and Error when a DWG file cannot be opened or any
        /// exception is caught. It returns OK otherwise. From pluginState it reads only zoomlevel,
        /// left and top.
        /// </summary>
        private async Task<LoadDrawingResult> LoadDrawing(PluginState pluginState = null)
        {
            Logger.Log("Load Drawing - Begin", null);
            // isDrawingLoaded becomes true only at the very end. Every early return inside the try
            // therefore leaves it false, while the finally block always clears isDrawingLoading.
            this.isDrawingLoading = true;
            this.isDrawingLoaded = false;

            try
            {
                // Close the popup
                this.Dispatcher.Invoke(async () =>
                {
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
                });

                ActiveCameraIcons();

                // Not awaited, so the busy indicator appears asynchronously while the download
                // below proceeds.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Logger.Log("Load Drawing - Begin..", null);

                    busyIndicator.IsBusy = true;
                    UpdateIndicatorText("Map Loading...");
                }));

                Tuple<byte[], string, string> results = null;
                byte[] imgDataBytes = null;
                // When isDownloadDrawing is false, imgDataBytes stays null and contentType keeps
                // the value from the previous load. Every branch below then skips its write and
                // reuses whatever temp file already exists for this drawing id.
                if (isDownloadDrawing)
                {
                    // With a heob link, updateDrawing selects the full image download. Otherwise
                    // the heob data is fetched, and the flag makes the octet-stream branch compute
                    // content dimensions.
                    if (CurrentActiveDrawing != null && CurrentActiveDrawing._links.heob != null && CurrentActiveDrawing._links.heob != string.Empty)
                    {
                        if (updateDrawing)
                        {
                            results = await GetDrawingImage();
                        }
                        else
                        {
                            results = await GetHeobData();
                            isImageLoadFromHeob = true;
                        }
                    }
                    else
                    {
                        Logger.Log("Get heob data returned a null value", null);
                        results = await GetDrawingImage();
                    }

                    // Item1 holds the bytes, Item2 the content type and Item3 the status code as
                    // text. A non-200 status shows this message and then also ends the load with
                    // NoDWG in the check below.
                    if (!results.Item3.Equals("200"))
                    {
                        ShowCustomMessage("Server Error : " + results.Item3, "OK", false, "Error", 480, "", null);
                    }

                    // Missing bytes or a blank content type also end the load here, before
                    // anything is written to disk.
                    if (results == null || results.Item1 == null || String.IsNullOrWhiteSpace(results.Item2) || !results.Item3.Equals("200"))
                    {
                        Logger.Log("Get Drawing Image returned a null value", null);
                        return LoadDrawingResult.NoDWG;
                    }
                    imgDataBytes = results.Item1;
                    // Kept in a field because it selects the branch below, and it is reused by a
                    // later load that does not download.
                    this.contentType = results.Item2;
                }

                string actualImagePathToLoad = string.Empty;

                // Base path without an extension, which each branch then extends. For example,
                // tempPath + "42" becomes "...42.png" or "...42.dwg". With no active drawing the
                // base is tempPath alone.
                string drawingFileTempSavePath = this.tempPath + (CurrentActiveDrawing != null ? CurrentActiveDrawing.id : string.Empty);
                // Keeps the extension-less base, which the background refresh below extends with
                // ".dwg".
                string drawingFilePathActual = drawingFileTempSavePath; //To store actual FileName

                // Branches are tested in order: octet-stream, then jpg/jpeg, then png, then dwg,
                // so a type matching several takes the first. Octet-stream bytes are saved and
                // loaded as a .png file, although FileInEditMode reports a .dwg name.
                if (this.contentType.Contains("octet-stream"))
                {
                    MapViewModel.Instance.FileInEditMode = CurrentActiveDrawing.name + ".dwg";
                    drawingFileTempSavePath = drawingFileTempSavePath + ".png";
                    if (imgDataBytes != null)
                    {
                        // The same lock guards the DWG tasks and the background refresh. The new
                        // bytes are written only when RemoveFile returns true; otherwise the file
                        // already on disk is loaded.
                        lock (this)
                        {
                            if (this.RemoveFile(drawingFileTempSavePath))
                            {
                                File.WriteAllBytes(drawingFileTempSavePath, imgDataBytes);
                            }
                        }
                    }

                    // Only heob images get their dimensions computed here. Octet-stream data from
                    // the other path keeps the previous ContentWidth and ContentHeight.
                    if (isImageLoadFromHeob)
                    {
                        await this.SetContentDimensions(drawingFileTempSavePath);
                        isImageLoadFromHeob = false; //Content dimensions are set only when the image is from heob
                    }
                    MapViewModel.Instance.IsCurrentFileDWG = false;
                    actualImagePathToLoad = drawingFileTempSavePath;
                }
                // Jpeg File
                else if (this.contentType.Contains("jpg") || this.contentType.Contains("jpeg"))
                {
                    MapViewModel.Instance.FileInEditMode = CurrentActiveDrawing.name + ".jpg";
                    // A .png with the same id, such as one exported from an earlier DWG, is
                    // removed first. The .jpg is written only when both removals return true.
                    string pngFilePath = drawingFileTempSavePath + ".png";
                    drawingFileTempSavePath = drawingFileTempSavePath + ".jpg";
                    if (imgDataBytes != null)
                    {
                        lock (this)
                        {
                            if (this.RemoveFile(pngFilePath))
                            {
                                if (this.RemoveFile(drawingFileTempSavePath))
                                {
                                    File.WriteAllBytes(drawingFileTempSavePath, imgDataBytes);
                                }
                            }
                        }
                    }
                    // JPEG and PNG images always recompute dimensions, even when no bytes were
                    // downloaded and the cached file is used.
                    await this.SetContentDimensions(drawingFileTempSavePath);
                    MapViewModel.Instance.IsCurrentFileDWG = false;
                    actualImagePathToLoad = drawingFileTempSavePath;
                }
                // png File
                else if (this.contentType.Contains("png"))
                {
                    MapViewModel.Instance.FileInEditMode = CurrentActiveDrawing.name + ".png";
                    drawingFileTempSavePath = drawingFileTempSavePath + ".png";
                    if (imgDataBytes != null)
                    {
                        lock (this)
                        {
                            if (this.RemoveFile(drawingFileTempSavePath))
                            {
                                File.WriteAllBytes(drawingFileTempSavePath, imgDataBytes);
                            }
                        }
                    }
                    await this.SetContentDimensions(drawingFileTempSavePath);
                    MapViewModel.Instance.IsCurrentFileDWG = false;
                    actualImagePathToLoad = drawingFileTempSavePath;
                }
                else
                {
                    if (this.contentType.Contains("dwg"))
                    {
                        MapViewModel.Instance.FileInEditMode = CurrentActiveDrawing.name + ".dwg";
                        drawingFileTempSavePath = drawingFileTempSavePath + ".dwg";
                        // Target of the DWG-to-PNG export. It is the same name the png and
                        // octet-stream branches would use for this id.
                        string pngFilePath = this.tempPath + CurrentActiveDrawing.id + ".png";
                        Logger.Log(string.Format("Drawing File Name: {0}", drawingFileTempSavePath), null);
                        // Save dwg file
                        await Task.Run(() =>
                        {
                            // If not exists, save dwg file
                            if (!File.Exists(drawingFileTempSavePath) && imgDataBytes != null)
                            {
                                // This first write happens only when no DWG for this id exists
                                // yet, so a cached file is kept. When updateDrawing is set, the
                                // block below overwrites it after unloading the manager.
                                lock (this)
                                {
                                    File.WriteAllBytes(drawingFileTempSavePath, imgDataBytes);
                                }
                            }
                        });

                        // If the drawing is updated, then save DWG
                        if (updateDrawing)
                        {
                            await Task.Run(() =>
                            {
                                if (imgDataBytes != null)
                                {
                                    lock (this)
                                    {
                                        // Unloading before the write makes dwgImportManager
                                        // release its current file before the bytes are replaced.
                                        dwgImportManager.UnloadFile();
                                        File.WriteAllBytes(drawingFileTempSavePath, imgDataBytes);
                                        dwgImportManager.FilePath = drawingFileTempSavePath;
                                    }
                                }
                            });
                        }

                        // Load DWG file
                        bool bLoad = false;

                        try
                        {
                            // bLoad only records that the file exists on disk. The DWG is actually
                            // parsed in the export step below.
                            await Task.Run(() =>
                            {
                                lock (this)
                                {
                                    dwgImportManager.UnloadFile();
                                    dwgImportManager.FilePath = drawingFileTempSavePath;
                                    bLoad = File.Exists(drawingFileTempSavePath);
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            Logger.Log("Load Error:-", ex);
                            bLoad = false;
                        }

                        if (bLoad)
                        {
                            MapViewModel.Instance.IsCurrentFileDWG = true;

                            // dwg to png & calc dimensions
                            if (imgDataBytes != null)
                            {
                                // Export runs only when fresh bytes were downloaded; otherwise an
                                // earlier exported PNG is reused. An export failure shows a
                                // message without awaiting it, and loading continues with whatever
                                // PNG exists.
                                await Task.Run(() =>
                                {
                                    Logger.Log("Exporting...", null);

                                    try
                                    {
                                        dwgImportManager.UnloadFile();
                                        dwgImportManager.LoadFile(drawingFileTempSavePath);
                                        dwgImportManager.ExportPNG(pngFilePath);
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Log("Load Drawing failed.", ex);
                                        Application.Current.Dispatcher.InvokeAsync(() =>
                                        {
                                            ShowCustomMessage("This file cannot be loaded due to an unknown issue. Please try a different DWG file", "OK", false, "Error loading DWG file", 480, "", null);
                                        });
                                    }
                                });
                            }

                            // actualImagePathToLoad is set only when the PNG exists. If it does
                            // not, the path stays empty and UpdateImageToUI leaves the current
                            // image unchanged.
                            await Task.Run(async () =>
                            {
                                Logger.Log("Loading new drawing...", null);

                                if (File.Exists(pngFilePath))
                                {
                                    try
                                    {
                                        await SetContentDimensions(pngFilePath);
                                        actualImagePathToLoad = pngFilePath;
                                    }
                                    catch (System.IndexOutOfRangeException ex)
                                    {
                                        Logger.Log("Index out of range exception", ex);
                                        // Removing both files means a later load writes them
                                        // afresh instead of reusing them through the File.Exists
                                        // check above.
                                        Application.Current.Dispatcher.InvokeAsync(async () =>
                                        {
                                            this.RemoveFile(drawingFileTempSavePath);
                                            this.RemoveFile(pngFilePath);
                                            ShowCustomMessage("This file has been corrupted or is unreadable. Please try a different file", "OK", false, "Error", 480, "", null);
                                        });
                                    }
                                    catch (System.OutOfMemoryException ex)
                                    {
                                        Logger.Log("Out of memmory exception", ex);
                                        Application.Current.Dispatcher.InvokeAsync(async () =>
                                        {
                                            this.RemoveFile(drawingFileTempSavePath);
                                            this.RemoveFile(pngFilePath);
                                            ShowCustomMessage("The floor plan dimensions are too large. Try using a floor plan with dimensions of 10,000 x 10,000 or less.", "OK", false, "Error", customMsgWidth, "", null);
                                        });
                                    }
                                }
                            });
                        }
                        else
                        {
                            // Returning here still runs the finally block, which resets the
                            // loading flags.
                            Logger.Log("Failed to open DWG", null);
                            return LoadDrawingResult.Error;
                        }

                        // Add heob data
                        if (floorUpdated)
                        {
                            // Adds heob data from the exported PNG path only after a floor update,
                            // then clears that flag.
                            await AddHeobData(CurrentActiveDrawing, actualImagePathToLoad);

                            floorUpdated = false;
                        }

                        // Get drawings
                        isFloorChangeFromCode = true;
                        // isFromLoadDrawing is true only while the drawing list is fetched.
                        // isFloorChangeFromCode stays true until the combo selection below has
                        // been changed, and the finally block clears it again.
                        isFromLoadDrawing = true;
                        this.DrawingsCache = await GetDrawingsAsync();
                        isFromLoadDrawing = false;
                        // Get active drawing
                        Serenity.DrawingAPI drw = this.CurrentActiveDrawing != null ? this.DrawingsCache.drawings.Where(x => x.id == this.CurrentActiveDrawing.id).SingleOrDefault() : null;

                        // Get drawing & selected
                        if (drw != null)
                        {
                            // drw comes from SingleOrDefault, which throws if two cached drawings
                            // share the id. That exception would reach the general handler and
                            // return Error.
                            await Application.Current.Dispatcher.InvokeAsync(() =>
                            {
                                // Pairs each map with its index and adds 1, so FirstOrDefault's
                                // default of 0 means not found, and subtracting 1 gives -1 to
                                // clear the selection. For example, a match at index 2 gives 3,
                                // then 2; no match gives 0, then -1.
                                int selectedIndex = (MapViewModel.Instance.AvailableMaps.Select((Serenity.DrawingAPI value, int index) => new { value, index })
                                 .Where(pair => pair.value.id == drw.id)
                                 .Select(pair => pair.index + 1)
                                 .FirstOrDefault()) - 1;

                                cboGamingFloor.SelectedIndex = selectedIndex;
                                // Copies the server's name onto the list entry that has the same
                                // id.
                                MapViewModel.Instance.AvailableMaps.Where(m => m.id == drw.id).FirstOrDefault().name = drw.name;
                                MapViewModel.Instance.MapInEditMode = drw.name;

                                // The manage-maps privilege follows only whether the active
                                // drawing exposes an edit link.
                                if (CurrentActiveDrawing._links.edit != null)
                                {
                                    MapViewModel.Instance.HasManageMapsPrivilage = true;
                                }
                                else
                                {
                                    MapViewModel.Instance.HasManageMapsPrivilage = false;
                                }
                            });
                        }

                        // updateDrawing is cleared here for DWG files, so the rename block after
                        // UpdateImageToUI only runs for image content.
                        isFloorChangeFromCode = false;
                        updateDrawing = false;
                    }
                    else
                    {
                        // Neither a valid dwg/jpg/png
                        return LoadDrawingResult.Unsupported;
                    }
                }

                // Not awaited, so the image is shown and cameras are mapped while this runs. When
                // the drawing has a heob link, IsCurrentFileDWG is set true, even after an image
                // branch.
                Task.Run(() =>
                {
                    try
                    {
                        this.Dispatcher.InvokeAsync(async () =>
                        {
                            string localrequestedDrawingId = string.Empty;
                            if (CurrentActiveDrawing._links.heob != null && CurrentActiveDrawing._links.heob != string.Empty)
                            {
                                if (isDownloadDrawing)
                                {
                                    // Records the requested id before awaiting the download, so
                                    // the check below can tell whether the user switched drawings
                                    // in the meantime.
                                    localrequestedDrawingId = CurrentActiveDrawing.id;
                                    Logger.Log("Active drawing = " + CurrentActiveDrawing.id + " Requested drawing = " + localrequestedDrawingId, null);

                                    var resultstemp = await GetDrawingImage();

                                    // The write happens only if the same drawing is still active
                                    // after the download, which keeps a late response from
                                    // replacing another drawing's file.
                                    if (localrequestedDrawingId == CurrentActiveDrawing.id)
                                    {
                                        Logger.Log("Active drawing = " + CurrentActiveDrawing.id + " Requested drawing = " + localrequestedDrawingId + " is SAME", null);

                                        byte[] imgDataBytesTemp = resultstemp.Item1;

                                        string newContentType = resultstemp.Item2;
                                        // Written as base + ".dwg" whatever newContentType says,
                                        // and dwgImportManager is pointed at it inside the shared
                                        // lock.
                                        string localDrawingFilePathActual = drawingFilePathActual + ".dwg";
                                        lock (this)
                                        {
                                            Logger.Log("Unload File", null);
                                            dwgImportManager.UnloadFile();
                                            File.WriteAllBytes(localDrawingFilePathActual, imgDataBytesTemp);
                                            dwgImportManager.FilePath = localDrawingFilePathActual;
                                        }

                                        //Remove and update VISIO Layers again
                                        ClearAndUpdateVisLayers();
                                    }
                                    else
                                    {
                                        Logger.Log("Active drawing = " + CurrentActiveDrawing.id + " Requested drawing = " + localrequestedDrawingId + " is DIFFERENT", null);
                                    }
                                }

                                MapViewModel.Instance.IsCurrentFileDWG = true;
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        Logger.Log("load Error Exception:" + ex.StackTrace, null);
                    }
                    catch
                    {
                        Logger.Log("load Error Exception: Unknown", null);
                    }
                });

                // Display or update content
                existingDWG = actualImagePathToLoad;
                // existingDWG records the displayed path, which is a PNG for DWG drawings.
                // UpdateImageToUI decodes it off the UI thread.
                await this.UpdateImageToUI(actualImagePathToLoad);
                if (updateDrawing)
                {
                    // Not awaited, and updateDrawing is cleared right after scheduling. The lambda
                    // renames the selected map from txtOpenDWG only for non-DWG content and only
                    // when that text is non-blank.
                    this.Dispatcher.InvokeAsync(() =>
                    {
                        if (!MapViewModel.Instance.IsCurrentFileDWG)
                        {
                            string newFileName = string.Empty;
                            newFileName = txtOpenDWG.Text.Trim();
                            if (newFileName != string.Empty)
                            {
                                Serenity.DrawingAPI dApi = (Serenity.DrawingAPI)cboGamingFloor.SelectedItem;
                                MapViewModel.Instance.AvailableMaps.Where(m => m.id == dApi.id).FirstOrDefault().name = newFileName;
                                MapViewModel.Instance.MapInEditMode = newFileName;
                            }
                        }
                    });
                    updateDrawing = false;
                }

                // Layers are rebuilt after the image is set and before the view is fitted.
                await ClearAndUpdateVisLayers();
                // Focus zoom
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    // Focus
                    content.Focus();

                    //Make VisLayer List visible
                    cvsLayerSelectList.Visibility = Visibility.Visible;

                    //Make Edit Button Enabled
                    btnEdit.IsEnabled = true;

                    //Set new frame of zoomandPan
                    this.SavePrevZoomRect();

                    //Fit to Screen
                    zoomAndPanControl.AnimatedScaleToFit();
                });

                // A saved plugin state that holds a zoom is applied after the fit, so its zoom level and
                // offset win over the fitted view; a state that only picks the drawing keeps the fit.
                if (pluginState != null && pluginState.zoomlevel > 0)
                {
                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        zoomAndPanControl.ZoomTo(pluginState.zoomlevel);
                        // The offset is snapped without animation, after ZoomTo has set the saved
                        // level.
                        zoomAndPanControl.SnapContentOffsetTo(new Point() { X = pluginState.left, Y = pluginState.top });
                    });
                }

                //Loading busy indicator for cameras
                await this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Logger.Log("Mapping cameras...", null);

                    // This callback and the next are awaited in order. The second one hides the
                    // indicator right away, so it is already cleared before the new mapping task
                    // starts.
                    busyIndicator.IsBusy = true;
                    UpdateIndicatorText("Mapping Cameras...");
                }));
                await this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Logger.Log("Drawing Loaded", null);

                    busyIndicator.IsBusy = false;
                    UpdateIndicatorText(null);
                }));
                // Awaits the earlier camera-mapping, camera-loading and marker-loading tasks
                // before a new mapping task is stored.
                await WaitOnMapCamerasTask(true);
                await WaitOnLoadCamerasTask(false);
                await WaitOnLoadMarkersTask(false);

                // Stored in a field and not awaited. It uses the shared cancellation source, so a
                // later load can wait on it through WaitOnMapCamerasTask.
                this.mapCamerasTask = Task.Run(async () => await this.MapCameras(this.mapCamerasTaskCancellation.Token));

                //Disable Refresh Timer
                if (refreshTimer != null)
                {
                    // The refresh timer is disabled only on the success path. The catch blocks
                    // below return before reaching this line.
                    refreshTimer.Enabled = false;
                }
            }
            catch (OutOfMemoryException oem)
            {
                // Each handler logs, shows a message and returns Error. Only the message text and
                // dialog width differ.
                Logger.Log("Out of memory exception", oem);
                ShowCustomMessage("This file cannot be loaded due to an unknown issue.. Please try a different file.", "OK", false, "Unknown Error", 480, "", null);
                return LoadDrawingResult.Error;
            }
            catch (NullReferenceException nre)
            {
                Logger.Log("Failed to load drawing. Null reference", nre);
                ShowCustomMessage("This file cannot be loaded due to an unknown issue. Please try a different file.", "OK", false, "Unknown Error", this.customMsgWidth, "", null);
                return LoadDrawingResult.Error;
            }
            catch (Exception ex)
            {
                Logger.Log("Error loading drawing", ex);
                ShowCustomMessage("This file cannot be loaded due to an unknown issue. Please try a different file.", "OK", false, "Unknown Error", this.customMsgWidth, "", null);
                return LoadDrawingResult.Error;
            }
            finally
            {
                // Runs on every exit, including the early returns inside the try, so a later load
                // never starts with these flags left set.
                this.isFloorChangeFromCode = false;
                this.updateDrawing = false;
                this.isDrawingLoading = false;
            }

            this.isDrawingLoaded = true;

            return LoadDrawingResult.OK;
        }

        /// <summary>
        /// Does nothing for an empty or missing path, leaving MapSourceImage unchanged.
        /// </summary>
        private async Task UpdateImageToUI(string path)
        {
            await Task.Run(new Action(() =>
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    BitmapImage imgSrc = new BitmapImage();
                    using (var stream = File.OpenRead(path))
                    {
                        imgSrc.BeginInit();
                        imgSrc.StreamSource = stream;
                        // OnLoad decodes the whole file during EndInit, so the stream can be
                        // closed by the using block. Freeze lets the bitmap built on a pool thread
                        // be used by the UI.
                        imgSrc.CacheOption = BitmapCacheOption.OnLoad;
                        imgSrc.EndInit();
                        imgSrc.Freeze();
                    }
                    MapViewModel.Instance.MapSourceImage = imgSrc;
                }
            }));
        }
        /// <summary>
        /// Returns the factor that brings the longer side down to 2000. For 6000x3000 the result is
        /// 3, giving 2000x1000. For 5000x1500 the result is 2.5, giving 2000x600. Sizes outside the
        /// three cases return 1: 3000x1500 stays as it is, because neither side exceeds 4000 while
        /// the other is at most 2000.
        /// </summary>
        private double GetDivisor(double contWidth, double contHeight)
        {
            double div = 1;
            if (contWidth > 2000 && contHeight > 2000)
            {
                if (contWidth > contHeight)
                {
                    div = contWidth / 2000;
                }
                else if (contWidth < contHeight)
                {
                    div = contHeight / 2000;
                }
                else
                {
                    // Square content larger than 2000 on both sides divides by its width, so
                    // 4000x4000 uses 2.
                    div = contWidth / 2000;
                }
            }
            else if (contWidth > 4000 && contHeight <= 2000)
            {
                div = contWidth / 2000;
            }
            else if (contHeight > 4000 && contWidth <= 2000)
            {
                div = contHeight / 2000;
            }
            else
            {
                div = 1;
            }
            return div;
        }
        /// <summary>
        /// Errors are logged and swallowed, so a file that cannot be read leaves the previous
        /// ContentWidth, ContentHeight and div in place.
        /// </summary>
        private async Task SetContentDimensions(string drawingFileTempSavePath)
        {
            await Task.Run(new Action(() =>
            {
                try
                {
                    int actualWidth = 0;
                    int actualHeight = 0;
                    using (FileStream fs = new FileStream(drawingFileTempSavePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // DelayCreation with no caching reads the pixel size without decoding the
                        // whole image.
                        var backdrop = BitmapFrame.Create(fs, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
                        actualWidth = backdrop.PixelWidth;
                        actualHeight = backdrop.PixelHeight;
                    }
                    // Only the aspect ratio is passed on. For example, 1600x1200 pixels gives
                    // 1.333, and dwgImportManager returns the size used for display.
                    Size newImageDimension = this.dwgImportManager.AdjustDrawingDimensions(actualWidth / (double)actualHeight);
                    double imageWidth = newImageDimension.Width;
                    double imageHeight = newImageDimension.Height;
                    // Stored in the div field, so other code sees the same scale that was applied
                    // to the content size.
                    this.div = this.GetDivisor(imageWidth, imageHeight);
                    MapViewModel.Instance.ContentWidth = imageWidth / this.div;
                    MapViewModel.Instance.ContentHeight = imageHeight / this.div;
                }
                catch (Exception ex)
                {
                    Logger.Log("SetContentDimensions Failed: ", ex);
                }
            }));
        }
        /// <summary>
        /// Runs on the UI thread. Only data sources whose id is not already in AllCameras are
        /// added, so repeated or duplicate ids are skipped and existing entries are not refreshed.
        /// </summary>
        private async Task UpdateCameraCollection(DataSourceCollectionAPI response)
        {
            await this.Dispatcher.InvokeAsync(new Action(() =>
            {
                if (response != null && response.data_sources != null)
                {
                    foreach (var ds in response.data_sources)
                    {
                        if (!MapViewModel.Instance.AllCameras.Any(x => x.Id == ds.id))
                        {
                            var cd = new CameraData() { CameraName = ds.name, Id = ds.id };
                            // Type is chosen in order: a model whose first three characters,
                            // lower-cased, contain "evo", then "imm", then a ptz_controller link,
                            // then Fixed.
                            if (ds._embedded != null && ds._embedded.device != null && !String.IsNullOrWhiteSpace(ds._embedded.device.model) && ds._embedded.device.model.ToLower().Substring(0, 3).Contains("evo"))
                            {
                                cd.CamType = CameraType.EvolutionCamera;
                            }
                            else if (ds._embedded != null && ds._embedded.device != null && !String.IsNullOrWhiteSpace(ds._embedded.device.model) && ds._embedded.device.model.ToLower().Substring(0, 3).Contains("imm"))
                            {
                                //Immersive model name goes as "XIMMSD360-....". [0..2] for brand name 'dropped'. [3..5] for type name [6..7] for non constant i.e. 18/27/36 for 180/270/360
                                switch(ds._embedded.device.model.Substring(6, 2))
                                {
                                    // Only 18, 27 and 36 set a type. Any other pair leaves CamType
                                    // at its CameraData default.
                                    case "18":
                                        cd.CamType = CameraType.Immersive_180;
                                        break;
                                    case "27":
                                        cd.CamType = CameraType.Immersive_270;
                                        break;
                                    case "36":
                                        cd.CamType = CameraType.Immersive_360;
                                        break;
                                }
                            }
                            else if (ds._links != null && ds._links.ptz_controller != null)
                            {
                                cd.CamType = CameraType.PTZ;
                            }
                            else
                            {
                                cd.CamType = CameraType.Fixed;
                            }
                            // The state is compared case-insensitively, so "Online" and "ONLINE"
                            // both count as online.
                            cd.IsOnline = (ds.state.ToLower() == "online");
                            cd.Type = ds.type;
                            cd.IPAddress = ds.ip;
                            cd.LinkInfo = ds._links;
                            cd.Number = ds.number;
                            cd.DeviceInfo = ds._embedded == null ? null : ds._embedded.device;
                            cd.IsRecording = ds.recording;
                            cd.SnapShotURL = this.GetSnapShotUri(ds);
                            // GetSnapShotUri can return an empty string or a null link, and both
                            // mean no thumbnail.
                            cd.CanDisplayThumbnail = !string.IsNullOrEmpty(cd.SnapShotURL);
                            if (ds._links.member != null)
                            {
                                // Aggregated only when the member link contains MEMBER1_LINK or
                                // MEMBER2_LINK; a missing member link counts as not aggregated.
                                if (ds._links.member.Contains(MEMBER1_LINK) || ds._links.member.Contains(MEMBER2_LINK))
                                {
                                    cd.IsAggregated = true;
                                }
                                else
                                {
                                    cd.IsAggregated = false;
                                }
                            }
                            else
                            {
                                cd.IsAggregated = false;
                            }
                            cd.DataInterfaces = ds.data_interfaces;
                            // The duplicate check above looks only at AllCameras, but each new
                            // entry is added to both collections.
                            MapViewModel.Instance.AllCameras.Add(cd);
                            MapViewModel.Instance.AvailableCameras.Add(cd);
                            // Overrides the earlier assignment, so 0 becomes null and any other
                            // number is kept. For example, 5 stays 5.
                            if (ds.number != 0) // Set Camera Number
                            {
                                cd.Number = ds.number;
                            }
                            else
                            {
                                cd.Number = (int?)null;
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Returns an empty string when ds or its links are null; otherwise it returns the snapshot
        /// link as given, which may itself be null.
        /// </summary>
        private string GetSnapShotUri(DataSourceAPI ds)
        {
            string snapShotUri = string.Empty;
            try
            {
                if (ds != null && ds._links != null)
                {
                    snapShotUri = ds._links.snapshot;
                }
            }
            catch (Exception e)
            { 
            }

            return snapShotUri;
        }
    }
}
