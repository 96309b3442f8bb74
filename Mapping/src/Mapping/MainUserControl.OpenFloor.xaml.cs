/*
 * Handles two flows of the main control: switching to another floor and choosing a map file to add
 * or update. openFloor closes edit mode, reloads the drawing list on the UI dispatcher and decides
 * through isDownloadDrawing and contentType whether the active drawing can come from files cached
 * under the system temp path. It then reloads the drawing when the stored floor text matches, and
 * restarts edit mode. btnOpen_Click keeps showing an open-file dialog until the user cancels,
 * picks a wrong type, or a readable file is copied to a timestamped temp file. That file's path is
 * left in updatedDWG, with needCacheReload set, for the later edit steps.
 */
namespace Mapping
{
    // --- Package / Using Statements / Imports ---
    using Mapping.Serenity;
    using Mapping.Util;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    // --- Class Definition - Inherits from UserControl ---
    public partial class MainUserControl : UserControl, INotifyPropertyChanged
    {
        #region fields

        /// <summary>
        /// Holds the LoadDrawingResult from the most recent reload in openFloor.
        /// </summary>
        private LoadDrawingResult result;

        /// <summary>
        /// openFloor reloads the drawing only when this text equals the active drawing's name.
        /// </summary>
        private string gamingFloorPreviousText = "Choose a Floor";

        #endregion fields - Local Declarations ( Local Variable Declarations )
        /// <summary>
        /// Leaves isDownloadDrawing true when the map must be fetched again, and contentType naming
        /// the cached format.
        /// </summary>
        private async Task openFloor()
        {
            // Stays true for the whole switch and is cleared only after StartEditMode finishes.
            this.changingFloor = true;

            this.UpdateIndicatorText("Closing Edit Menu");
            // Awaited so edit mode is fully closed before id and testDrawing are reset.
            await this.CloseEditMode();

            this.id = String.Empty;
            this.testDrawing = null;
            // Runs LoadDrawingsFromAPI through the dispatcher and waits for it, so
            // CurrentActiveDrawing is read only after the list load.
            var task = await Application.Current.Dispatcher.InvokeAsync(LoadDrawingsFromAPI);

            this.UpdateIndicatorText("Loading Map");
            // Starts false; a server version below 4.0 always forces a download, newer versions
            // only when the cache is missing or stale.
            this.isDownloadDrawing = false;
            if (APIVersion.sysVersion < 4.0)
            {
                this.isDownloadDrawing = true;
            }
            else if (this.CurrentActiveDrawing != null)
            {
                string tStorePath;
                string dateModfied;
                string dateModOfTempFile;
                // For heob drawings the cached .png is compared first, and the .dwg is compared
                // only if isDownloadDrawing is still false after that check.
                if (this.CurrentActiveDrawing._links.heob != null)
                {
                    tStorePath = System.IO.Path.GetTempPath() + this.CurrentActiveDrawing.id + ".png";
                    // The drawing's last-modified value is turned into a string so it can be
                    // compared with the cached file's date string.
                    dateModfied = Convert.ToString(this.CurrentActiveDrawing._last_modified);
                    var id = await this.GetLastModifiedDateOfTempFile(tStorePath);
                    dateModOfTempFile = id;

                    this.CheckForDrawingUpdate(dateModOfTempFile, dateModfied);

                    if (!this.isDownloadDrawing)
                    {
                        tStorePath = System.IO.Path.GetTempPath() + this.CurrentActiveDrawing.id + ".dwg";
                        dateModfied = Convert.ToString(this.CurrentActiveDrawing._last_modified);
                        var id1 = await this.GetLastModifiedDateOfTempFile(tStorePath);
                        dateModOfTempFile = id1;

                        this.CheckForDrawingUpdate(dateModOfTempFile, dateModfied);
                        dateModfied = null;
                    }
                    // The content type is dwg even though a .png was part of the cache check.
                    this.contentType = "dwg";
                    dateModfied = null;
                }

                else if (this.CurrentActiveDrawing._links.image != null)
                {
                    // Cached images are probed in the order png, jpeg, jpg, and the first existing
                    // file decides; if both .png and .jpg exist, only the .png date is checked and
                    // contentType becomes "png".
                    tStorePath = System.IO.Path.GetTempPath() + this.CurrentActiveDrawing.id + ".png";
                    string tStorePath2 = System.IO.Path.GetTempPath() + this.CurrentActiveDrawing.id + ".jpeg";
                    string tStorePath3 = System.IO.Path.GetTempPath() + this.CurrentActiveDrawing.id + ".jpg";

                    if (File.Exists(tStorePath))
                    {
                        dateModfied = Convert.ToString(this.CurrentActiveDrawing._last_modified);
                        var id2 = await this.GetLastModifiedDateOfTempFile(tStorePath);
                        dateModOfTempFile = id2;

                        this.CheckForDrawingUpdate(dateModOfTempFile, dateModfied);
                        this.contentType = "png";
                        dateModfied = null;
                    }
                    else if (File.Exists(tStorePath2))
                    {
                        dateModfied = Convert.ToString(this.CurrentActiveDrawing._last_modified);
                        var id3 = await this.GetLastModifiedDateOfTempFile(tStorePath2);
                        dateModOfTempFile = id3;

                        this.CheckForDrawingUpdate(dateModOfTempFile, dateModfied);
                        this.contentType = "jpeg";
                        dateModfied = null;
                    }
                    else if (File.Exists(tStorePath3))
                    {
                        dateModfied = Convert.ToString(this.CurrentActiveDrawing._last_modified);
                        var id4 = await this.GetLastModifiedDateOfTempFile(tStorePath3);
                        dateModOfTempFile = id4;

                        this.CheckForDrawingUpdate(dateModOfTempFile, dateModfied);
                        this.contentType = "jpg";
                        dateModfied = null;
                    }
                    else
                    {
                        // No cached image of any of the three types means the image must be
                        // downloaded and the format is unknown.
                        this.isDownloadDrawing = true;
                        this.contentType = string.Empty;
                    }

                    tStorePath = null;
                    tStorePath2 = null;
                    tStorePath3 = null;
                }
                else if (this.CurrentActiveDrawing._links.image == null && this.CurrentActiveDrawing._links.heob == null)
                {
                    // With neither link, the drawing is always downloaded and contentType keeps
                    // whatever value it had before.
                    this.isDownloadDrawing = true;
                }
            }

            // With no active drawing the reload is skipped and edit mode is restarted as usual.
            if (this.CurrentActiveDrawing != null && this.gamingFloorPreviousText == this.CurrentActiveDrawing.name)
            {
                var x = this;
                var _ = x.result;
                // Replaces result with a fresh load; the local x and _ do nothing else.
                x.result = await this.LoadDrawing(null);
            }

            // Edit mode is restarted as if not opened by the edit button, whether or not a reload
            // happened.
            this.btnEditClicked = false;
            await this.StartEditMode();
            this.changingFloor = false;
        }

        #region MainUserControl

        /// <summary>
        /// Serves btnAddFloor, which adds a new map, and other buttons, which update the current
        /// one.
        /// </summary>
        private async void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // Resets update tracking; needCacheReload turns true only once a file is stored in the
            // temp folder.
            this.updateCount = 0;
            this.floorUpdated = true;
            this.needCacheReload = false;
            var done = false;
            var isDWG = false;

            // The check is for the exact Button type, so a sender of a derived type falls to the
            // else branch with isDWG false.
            if (sender.GetType() == typeof(System.Windows.Controls.Button))
            {

                if (((System.Windows.Controls.Button)sender).Name == "btnAddFloor")
                {
                    isDWG = false;
                }
                else
                {
                    // Updating an existing map locks the edit panel and, for a DWG map, later
                    // rejects non-DWG files.
                    MapViewModel.Instance.EnableDisableEditPanel = false;
                    isDWG = MapViewModel.Instance.IsCurrentFileDWG;
                }
            }
            else
            {
                isDWG = false;
            }

            if (sender == this.btnAddFloor)
            {
                // Adding starts with an empty, editable name, while updating shows the current
                // drawing's name.
                this.addDrawing = true;
                this.txtOpenDWG.Text = string.Empty;
                this.txtOpenDWG.IsReadOnly = false;
                this.updateDrawing = false;
            }
            else
            {
                this.addDrawing = false;

                if (this.CurrentActiveDrawing != null)
                {
                    this.txtOpenDWG.Text = this.CurrentActiveDrawing.name;
                }
            }

            // The loop repeats only after an unreadable file when the message callback does not
            // set done, that is, when the user answers Yes.
            while (!done)
            {
                var dlg = new Microsoft.Win32.OpenFileDialog();

                if (isDWG)
                {
                    dlg.Filter = "Map Files (*.dwg)|*.dwg";
                }
                else
                {
                    dlg.Filter = "Map Files (*.dwg,*.jpg,*.png)|*.dwg;*.png;*.jpg";
                }

                // The dialog's return value is ignored; a cancel is detected below by an empty
                // FileName.
                dlg.ShowDialog();
                this.UpdateIndicatorText("Loading...");
                this.SetBusyIndicaterRunningStatus(true);

                if (dlg.FileName != "")
                {
                    // Extension is compared case-insensitively, so "plan.DWG" passes but
                    // "plan.png" is rejected for a DWG map.
                    if (isDWG && !string.Equals(new System.IO.FileInfo(dlg.FileName).Extension, ".dwg", StringComparison.OrdinalIgnoreCase))
                    {
                        this.SetBusyIndicaterRunningStatus(false);
                        this.ShowCustomMessage(
                            "You can only update DWG-based maps with DWG files. If you want to use PNG or JPEG files, you must create a new map.",
                            "OK",
                            false,
                            "Vector Map",
                            this.customMsgWidth,
                            "",
                            null
                        );
                        MapViewModel.Instance.EnableDisableEditPanel = true;
                        done = true;
                        break;
                    }

                    var x = this;
                    var _ = x.DWGBytes;
                    // The chosen file is read into DWGBytes whatever its type; a null result marks
                    // it as unusable.
                    var b = await this.GetDWGByteArray(dlg.FileName);
                    x.DWGBytes = b;
                    x = null;

                    // Upper-casing the extension makes ".dwg" and ".DWG" both select all layers.
                    if (System.IO.Path.GetExtension(dlg.FileName).ToUpper() == ".DWG")
                    {
                        this.chkSelectAllLayers.IsChecked = true;
                        this.chkSelectAllLayers_Click(null, null);
                    }

                    if (this.DWGBytes == null)
                    {
                        this.SetBusyIndicaterRunningStatus(false);

                        this.ShowCustomMessage(
                            "The file you have attempted to load contains errors and cannot be used by the mapping plugin. \nWould you like to choose another file?",
                            "Yes", false, "Error", this.customMsgWidth, "No", (t) =>
                            {
                                if (!t)
                                {
                                    MapViewModel.Instance.EnableDisableEditPanel = true;
                                    done = true;
                                }
                            }
                        );
                    }
                    else
                    {
                        //Use a timestamp as the temp file name.
                        var dtstmp = DateTime.Now;
                        // "hh" is the 12-hour clock, so a pick at 14:05:09 gives a name ending
                        // "-02-05-09".
                        string FName = dtstmp.ToString("yyyy-MM-dd-hh-mm-ss");
                        string _tempDWGInPath = "";
                        // The extension is lower-cased so the ".dwg", ".png" and ".jpg" checks
                        // below match regardless of the original case.
                        var extension = System.IO.Path.GetExtension(dlg.FileName.ToLower());
                        _tempDWGInPath = this.tempPath + FName + extension;

                        try
                        {
                            // updatedDWG changes only when the write succeeds; after a failure it
                            // keeps its earlier value.
                            File.WriteAllBytes(_tempDWGInPath, this.DWGBytes);
                            this.updatedDWG = _tempDWGInPath;
                        }
                        catch (Exception exc)
                        {
                            // This should never ever happen.
                            Logger.Log("Write All bytes:", exc);
                        }
                        this.SetBusyIndicaterRunningStatus(false);

                        // DWG files show the layer selection panel and file info; image files hide
                        // them but still show the layer canvas.
                        if (this.updatedDWG.Contains(".dwg"))
                        {
                            this.pnlLayerSelectList.Visibility = Visibility.Visible;
                            this.dwgFileInfo.Visibility = Visibility.Visible;

                            this.cvsLayerSelectList.Visibility = Visibility.Visible;
                            this.btnEdit.IsEnabled = false;
                            this.txtOpenDWG.Focus();
                            this.txtOpenDWG.CaretIndex = this.txtOpenDWG.Text.Length;
                        }
                        else if (this.updatedDWG.Contains(".png") || this.updatedDWG.Contains(".jpg"))
                        {
                            this.pnlLayerSelectList.Visibility = Visibility.Collapsed;
                            this.dwgFileInfo.Visibility = Visibility.Collapsed;

                            this.cvsLayerSelectList.Visibility = Visibility.Visible;
                            this.btnEdit.IsEnabled = false;
                            this.txtOpenDWG.Focus();
                            this.txtOpenDWG.CaretIndex = this.txtOpenDWG.Text.Length;
                        }
                        // Ends the loop and marks the cache for reload, since a new file is now
                        // stored.
                        done = true;
                        this.needCacheReload = true;
                    }

                    // Runs after an unreadable file too, so the name label shows the last file
                    // picked.
                    this.importLayersFileName.Text = dlg.SafeFileName;
                    this.addNewMap = false;
                    this.SetBusyIndicaterRunningStatus(false);
                }
                else
                {
                    // Cancel path: unlocks the edit panel, skips the cache reload and sets
                    // addNewMap.
                    this.SetBusyIndicaterRunningStatus(false);
                    MapViewModel.Instance.EnableDisableEditPanel = true;
                    done = true;
                    this.needCacheReload = false;
                    this.addNewMap = true;
                    break;
                }
            }
        }
        #endregion
    }
}
