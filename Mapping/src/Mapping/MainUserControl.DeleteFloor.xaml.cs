/*
 * Handles the answer to a floor-delete prompt and declares two result enums and a notification
 * request type. After a confirmed delete, the handler awaits the server deletion and removes the
 * drawing from MapViewModel.Instance.AvailableMaps. It then resends the remaining map order. If
 * the deleted drawing was active, it reloads a drawing and restarts edit mode. Otherwise it
 * refreshes DrawingsCache and reselects the active drawing in cboGamingFloor. The deletingFloor
 * flag and the busy indicator bracket this work.
 */
using Mapping.Serenity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace Mapping
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Explicit values keep each member's integer fixed even if members are reordered.
        /// </summary>
        public enum FinishDWGResult
        {
            OK = 0,
            NoLayers = 1,
            NoName = 2,
            InvalidFileName = 3,
        }

        public enum RecenterMapPanelResponseType
        {
            Yes = 0,
            No = 1,
            DismissAll = 2,
            NA = 3,
        }

        #region Delete Floors

        /// <summary>
        /// Being async void, an exception thrown after an await is not returned to the caller but
        /// raised on the captured synchronization context. A false isDeleteConfirmed only stops the
        /// busy indicator.
        /// </summary>
        private async void OnDeleteDrawingConfirmed(bool isDeleteConfirmed, DrawingAPI deleteDrawing)
        {
            // Set only by the create-a-map callback; when true the indicator is left running for
            // the add-floor flow that callback starts.
            bool isBusyIndicatorWaitRequired = false;
            if (isDeleteConfirmed)
            {
                UpdateIndicatorText("Map Deleting...");
                SetBusyIndicaterRunningStatus(true);
                deletingFloor = true;

                // The server delete is awaited before any local list changes; if it throws, the
                // rest of the handler does not run.
                await DeleteDrawingAsync(deleteDrawing);
                if (CurrentActiveDrawing.id == deleteDrawing.id)
                {
                    MapViewModel.Instance.AvailableMaps.Remove(deleteDrawing);
                    deletingFloor = false;
                    // With no maps left, images and cameras are cleared and edit mode is closed
                    // before the user is offered to create a map.
                    if (MapViewModel.Instance.AvailableMaps.Count < 1)
                    {
                        ClearImages();
                        MapViewModel.Instance.AvailableCameras.Clear();
                        await CloseEditMode();
                        ShowCustomMessage("There are no maps for this system. Would you like to create one?", "Yes", false, "Maps", customMsgWidth, "No", isYesClicked =>
                        {
                            if (isYesClicked)
                            {
                                // This flag is read once, at the end of the method, so it keeps
                                // the indicator running only if ShowCustomMessage invokes the
                                // callback before returning.
                                isBusyIndicatorWaitRequired = true;
                                btnUpdateMap_Click(btnAddFloor, null);
                            }
                        });
                    }
                    else
                    {
                        MapViewModel.Instance.AvailableCameras.Clear();
                        // The order is resent only when more than one map remains, with ids in
                        // current list order; for example, deleting B from [A, B, C] sends [A, C].
                        if (MapViewModel.Instance.AvailableMaps.Count > 1)
                        {
                            List<String> floorIdList = new List<string>();
                            foreach (DrawingAPI cam in MapViewModel.Instance.AvailableMaps)
                            {
                                floorIdList.Add(cam.id);
                            }
                            await UpdateDrawingsOrder(floorIdList);
                        }

                        // Loads the first remaining drawing as active, then closes and reopens
                        // edit mode with btnEditClicked reset in between.
                        await LoadDrawingFirstOrDefault();
                        await CloseEditMode();
                        btnEditClicked = false;
                        await StartEditMode();
                    }
                }
                else
                {
                    MapViewModel.Instance.AvailableMaps.Remove(deleteDrawing);
                    if (MapViewModel.Instance.AvailableMaps.Count > 1)
                    {/* Update Drawing order after deleting a floor */
                        List<String> floorIdList = new List<string>();
                        foreach (DrawingAPI cam in MapViewModel.Instance.AvailableMaps)
                        {
                            floorIdList.Add(cam.id);
                        }
                        await UpdateDrawingsOrder(floorIdList);
                    }

                    /* And Drawing Cache is also Updated */
                    var value = DrawingsCache;
                    // The cache is refetched from the server after the delete, not edited locally.
                    DrawingCollectionAPI value2 = await GetDrawingsAsync();
                    DrawingsCache = value2;

                    if (CurrentActiveDrawing != null)
                    {
                        //Set Back Gaming Drawing With Current Active Drawing
                        var current = MapViewModel.Instance.AvailableMaps.Select((item, index) => new { item, index })
                        .Where(x => x.item.id == CurrentActiveDrawing.id)
                        .Select(x => x.index + 1)
                        .FirstOrDefault() - 1;
                        // The index is shifted by one so that FirstOrDefault's 0 means not found:
                        // the current drawing at index 0 gives 0, and a drawing no longer listed
                        // gives -1, which clears the selection.
                        cboGamingFloor.SelectedIndex = current;
                    }

                    deletingFloor = false;
                }

                if (!isBusyIndicatorWaitRequired)
                {
                    SetBusyIndicaterRunningStatus(false);
                }
            }
            else
            {
                SetBusyIndicaterRunningStatus(false);
            }
        }

        #endregion
    }

    /// <summary>
    /// For sending notification requests
    /// </summary>
    internal class SerNotificationRequest
    {
        /// <summary>
        /// A new request starts with an empty situation type list, user notification on, and _type
        /// set to "NotificationRequest".
        /// </summary>
        public SerNotificationRequest()
        {
            situation_types = new List<string>();
            user_notification = true;
            _type = "NotificationRequest";
        }

        public bool user_notification { get; set; }
        public List<string> situation_types { get; set; }
        public string _type { get; set; }
    }
}
