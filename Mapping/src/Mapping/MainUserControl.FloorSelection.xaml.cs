/*
 * Keeps the map's floor selection in step with the active drawing, loads the user's mapping
 * preferences, and copies tag names onto cameras. The sync callbacks and
 * UpdateGamingFloorSelectionTask look up a drawing by id in DrawingsCache and pass it to
 * SetActiveDrawing. They then find that drawing's position in MapViewModel.Instance.AvailableMaps
 * and set the cboGamingFloor index to match. State is shared through CurrentActiveDrawing,
 * tempActiveDrawing, DrawingsCache, DataObjectCache and the MapViewModel.Instance singleton.
 */
using GalaSoft.MvvmLight.Messaging;
using Mapping.Serenity;
using Dranetia.Phoenix.PluginHostInterfaces;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Xml.Serialization;
using Xceed.Wpf.Toolkit;

namespace Mapping
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, INotifyPropertyChanged
    {
        // Members

        private static readonly object ItemsLock = new object();

        /// <summary>
        /// Neither failure method awaits anything, so each runs synchronously and returns an
        /// already completed task once the message has been shown.
        /// </summary>
        private async Task LoadDrawingFailed()
        {
            ShowCustomMessage("This file cannot be loaded due to an issue with at least one of your selected layers. Please select different layers and try again.", "OK", false, "Error while loading map", 480, ""); 
        }

        private async Task LoadDrawingFailedLowMemory()
        {
            ShowCustomMessage("This file cannot be loaded due to memmory constraints", "OK", false, "Error while loading map", 480, ""); 
        }

        private async Task SyncCallback_First()
        {
            // tempActiveDrawing must be set before this runs. If its id is not in DrawingsCache,
            // FirstOrDefault passes null to SetActiveDrawing.
            await SetActiveDrawing(DrawingsCache.drawings.Where(item => item.id == tempActiveDrawing.id).FirstOrDefault());

            // The index is shifted up by one and back down so that a missing match, which gives
            // the default 0, becomes -1. For example, a match at index 2 gives 3 - 1 = 2, and no
            // match gives 0 - 1 = -1.
            var foundCachePosition = MapViewModel.Instance.AvailableMaps.Select((value, index) => new { value, index }).Where(pair => pair.value.id == tempActiveDrawing.id).Select(pair => pair.index + 1).FirstOrDefault()-1;

            if (foundCachePosition > -1)
            {
                cboGamingFloor.SelectedIndex = foundCachePosition;
               
                // Extension includes the dot and the comparison is case-sensitive, so a name
                // ending in ".DWG" takes the non-dwg branch.
                FileInfo fileInfo = new FileInfo(this.importLayersFileName.Text);

                if (fileInfo.Extension != ".dwg")
                {
                    // The handler is invoked directly with a null sender and null args, so it must
                    // not depend on either.
                    cboGamingFloor_SelectionChanged(null, null);
                }
            }
            else
            {
                // When the drawing is no longer among the available maps, the images are cleared
                // and editing ends without saving.
                ClearImages();
                CloseEditWithoutSaving();
            }
        }

        private async Task SyncCallback()
        {
           
            await SetActiveDrawing(DrawingsCache.drawings.Where(item => item.id == CurrentActiveDrawing.id).FirstOrDefault());

            var foundCachePosition = MapViewModel.Instance.AvailableMaps.Select((value, index) => new { value, index }).Where(pair => pair.value.id == CurrentActiveDrawing.id).Select(pair => pair.index + 1).FirstOrDefault() - 1;
            
            // Unlike SyncCallback_First, there is no guard here, so a drawing that is not found
            // sets the index to -1 and clears the ComboBox selection.
            cboGamingFloor.SelectedIndex = foundCachePosition;

            FileInfo fileInfo = new FileInfo(this.importLayersFileName.Text);

            if (fileInfo.Extension != ".dwg")
            {
                cboGamingFloor_SelectionChanged(null, null);
            }           
        }

        private async Task<SerMappingUserPreferences> loadUserPrefsFromDataObject()
        {
            //Search for all user preferences data objects
            var userPreferences = await GetOrAddMappingDataObjectsAsync();

            // Only the first returned data object is used. DataObjectCache is overwritten even
            // when the result is null.
            DataObjectAPI dataObj = (userPreferences != null) ? userPreferences.data_objects.FirstOrDefault() : null;
            DataObjectCache = dataObj;

            SerMappingUserPreferences loadedPreferences = null;
            if (dataObj != null)
            {
                string jsonData = dataObj.data;

                //Create userPreferences SerDataObjectData object to deserialize the data string inside the data object into
                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer() { MaxJsonLength = MAX_JSON_CHARS };
                // MaxJsonLength is raised to MAX_JSON_CHARS. Malformed or oversized JSON makes
                // Deserialize throw, and that exception reaches the caller.
                loadedPreferences = jsonSerializer.Deserialize<SerMappingUserPreferences>(jsonData);
            }
            else
            {
                //Create defaultPreferences object
                loadedPreferences = new SerMappingUserPreferences();
            }

            // When no data object exists, the caller receives a default-constructed preferences
            // object rather than null.
            return loadedPreferences;
        }

        private async void cboGamingFloor_Selected(object sender, RoutedEventArgs e)
        {

            string id = String.Empty;

            // The id comes from the selected item when there is one, and otherwise falls back to
            // CurrentActiveDrawing. Either source can leave it empty or null.
            if (cboGamingFloor.SelectedItem != null)
            {
                id = ((DrawingAPI)cboGamingFloor?.SelectedItem)?.id.ToString();
                cboGamingFloor.Text = ((DrawingAPI)cboGamingFloor?.SelectedItem)?.name.ToString();

            }
            else
            {
                id = CurrentActiveDrawing?.id;
                cboGamingFloor.Text = CurrentActiveDrawing?.name;
            }

            // The map image, map source and camera list are cleared before any drawing is loaded.
            // If no id is found, they stay cleared.
            MapViewModel.Instance.MapSourceImage = null;
            MapViewModel.Instance.MapSource = "";

            MapViewModel.Instance.AvailableCameras.Clear();

            if (!String.IsNullOrWhiteSpace(id))
            {
                await this.SetActiveDrawing(DrawingsCache.drawings.Where(item => item.id == id).FirstOrDefault());
            }
        }

        private async Task UpdateGamingFloorSelectionTask(string gamingFloorPreviousText = "")
        {
           
            // CurrentActiveDrawing must not be null here, or this line throws.
            string id = CurrentActiveDrawing.id;

            Serenity.DrawingAPI testDrawing = DrawingsCache.drawings.Where(item => item.id == id).FirstOrDefault();

            // If the drawing is not cached, the index is left unchanged, but SetActiveDrawing is
            // still called further down with null.
            if (testDrawing != null)
            {
                UpdateIndicatorText("Setting Active Map...");

                await SetActiveDrawing(testDrawing);

                int foundCachePosition = MapViewModel.Instance.AvailableMaps.Select((value, index) => new { value, index }).Where(pair => pair.value.id == testDrawing.id).Select(pair => pair.index + 1).FirstOrDefault()-1;
                
                cboGamingFloor.SelectedIndex = foundCachePosition;
               
            }

            UpdateIndicatorText("Updating layout...");
            // UpdateLayout forces a synchronous measure and arrange of the zoom control before the
            // drawing is set a second time.
            zoomAndPanControl.UpdateLayout();

            UpdateIndicatorText("Setting Active Map...");
            await SetActiveDrawing(testDrawing);
        }

        // Camera functions
        private async Task ReadTagsFromHead(P_Camera_Tag head)
        {
            // Any exception stops processing of the remaining tags without notice. Tags applied
            // before the failure stay applied.
            try
            {
                if (head != null && head.tags != null && head.tags.Count() > 0)
                {
                    foreach (P_Tag tag in head.tags)
                    {
                        // The dispatcher call is not awaited, so names may reach AllTags after the
                        // loop has finished. No duplicate check is made. Each queued action adds
                        // the tag from its own loop iteration.
                        Application.Current.Dispatcher.InvokeAsync(new Action(() =>
                        {
                            MapViewModel.Instance.AllTags.Add(tag.name);
                        }));

                        if (tag._embedded != null && tag._embedded.resourcerefs != null && tag._embedded.resourcerefs.value != null)
                        {
                            foreach (ResourceRef r in tag._embedded.resourcerefs.value)
                            {
                                // Only resource refs of type "DataSource" link a tag to a camera,
                                // matched by Id against AllCameras.
                                if (r.type == "DataSource")
                                {
                                    CameraData cameraFound = MapViewModel.Instance.AllCameras.FirstOrDefault(x => x.Id.Equals(r.id));

                                    if (cameraFound != null)
                                    {
                                        cameraFound.AddTag(tag.name);

                                        // A camera with the same Id in AvailableCameras is also
                                        // given the tag, so that the shown camera list reflects
                                        // it.
                                        if (MapViewModel.Instance.AvailableCameras.Any(x => x.Id == cameraFound.Id))
                                        {
                                            MapViewModel.Instance.AvailableCameras.First(x => x.Id == cameraFound.Id).AddTag(tag.name);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e) { }
        }
    }

}
