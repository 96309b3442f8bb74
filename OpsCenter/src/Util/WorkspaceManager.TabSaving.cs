using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using NHotkey;
using NHotkey.Wpf;
using Newtonsoft.Json;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.DataTypes.Exceptions;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.FullScreen;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.MonitorWallTab;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Resources.Requests;
using Dranetia.Serenity.Utils;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The WorkspaceManager provides a central location to access
    /// information about the currently active tabs.
    /// </summary>
    public partial class WorkspaceManager : IWorkspaceManager
    {
        /// <summary>
        /// Save a list of Tabs that are created manually and are not created via a TabDefinition.
        /// </summary>
        /// <param name="tabDefinitionModels"></param>
        public async Task SaveTabsAsync(IList<ITabDefinitionModel> tabDefinitionModels)
        {
            var result = false;
            foreach (TabDefinitionModel tab in tabDefinitionModels)
            {
                try
                {
                    // A tab counts as new when the requested owner differs in presence from the
                    // owner on its stored data object, so moving a tab between global and personal
                    // saves a fresh copy instead of updating the old one.
                    var isNewTab = tab.Owner.HasValue() != tab.Tab.SerDataObject.Owner.HasValue();

                    if (isNewTab)
                    {
                        // The clone gets a fresh SavedID and no keyboard shortcut so it does not
                        // collide with the tab it was copied from.
                        var serTab = (ISerTab) tab.Tab.Clone();
                        serTab.SavedID = Guid.NewGuid();
                        serTab.KeyboardShortcut = null;
                        result = await SaveAsNewTab(serTab, tab.Owner);
                    }
                    else
                    {
                        result = await UpdateTab(tab);
                    }

                    if (!result)
                    {
                        TabSaveFailed(tab.Name);
                        // A failed save skips the added/modified event; the loop goes on with the
                        // remaining tabs.
                        continue;
                    }

                    var eventType = isNewTab ? "client/tab_added" : "client/tab_modified";
                    PushClientTabEvents(tab.Name, eventType);
                }
                catch (EntityTooLargeException)
                {
                    // An oversized tab is reported and the loop continues; other exceptions are
                    // only logged, so one bad tab never stops the batch.
                    EntitySavedTooLarge();
                }
                catch (Exception ex)
                {
                    Log.WarnException(ex);
                }
            }

            // The reload and TabSavedMessage run once after the loop, even when every save failed,
            // so listeners always refresh from server state.
            await LoadTabsAndTabDefinitions(true);
            _messenger.Send(new TabSavedMessage(null));
        }

        /// <summary>
        /// Update a collaborative tab on closing. Should only be called within a WriteController.
        /// </summary>
        /// <param name="tabViewModel"></param>
        /// <returns></returns>
        public async Task UpdateCollabTabAsync(TabViewModelBase tabViewModel)
        {
            // The modified date and serialized cell state must be set before UpdateTab, which
            // serializes the tab as it stands.
            tabViewModel.TabDefinition.Tab.ModifiedDate = DateTime.Now;
            tabViewModel.TabDefinition.PrepareForSerialization(tabViewModel);

            try
            {
                var result = await UpdateTab(tabViewModel.TabDefinition);
                if (!result)
                {
                    TabSaveFailed(tabViewModel.TabDefinition.Name);
                    return;
                }

                // SavedDefinition is taken from the freshly loaded list so change tracking
                // compares against the server copy; it is null if the tab is not in that list.
                tabViewModel.SavedDefinition = _tabsThreadSafe.FirstOrDefault(def => def.TabID == tabViewModel.TabDefinition.TabID);
                tabViewModel.OnSaved();

                if (tabViewModel.TabDefinition.SaveAsGlobalTab)
                {
                    // Only global tabs raise the modified event here.
                    PushClientTabEvents(tabViewModel.TabDefinition.Name, "client/tab_modified");
                }
            }
            catch (EntityTooLargeException)
            {
                EntitySavedTooLarge();
            }
            catch (Exception ex)
            {
                // Other failures are only logged at debug level and the caller gets no signal.
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Runs as async void, so callers cannot await it and exceptions from the save are not
        /// returned to them.
        /// </summary>
        public async void SaveFilters(List<ISerSavedFilter> serFilters, ISerSavedFilter serCurFilter)
        {
            // Without the client data object there is nowhere to store filters, so the call is
            // dropped with a warning.
            if (_serClientDataObjectOriginal == null)
            {
                Log.Warn("Could not save filter. Client dataobject is null.");
                return;
            }

            _serClientDataObjectOriginal.SavedFilters = serFilters;
            _serClientDataObjectOriginal.CurrentFilter = serCurFilter;
            await SaveClientDataObject(false);
        }

        private void CloseWindow(CloseSerWindowMessage msg)
        {
            var serWindow = msg.TabWindow;
            // Clears the active tab only when it lives in the closing window; the null checks
            // cover a message without a window or tab list.
            if (_activeTabViewModel != null && serWindow?.Tabs != null && serWindow.Tabs.Contains(_activeTabViewModel.TabDefinition.Tab))
            {
                _activeTabViewModel = null;
            }

            if (ActiveWorkspace != null)
            {
                // Touching ModifiedDate marks the workspace as changed so the new layout is saved
                // later.
                ActiveWorkspace.ModifiedDate = DateTime.Now;
            }
        }

        private void CloseTab(CloseTabMessage msg)
        {
            if (msg.Tab == _activeTabViewModel)
            {
                _activeTabViewModel = null;
            }

            if (ActiveWorkspace != null)
            {
                ActiveWorkspace.ModifiedDate = DateTime.Now;
            }
        }

        private void NewTab(NewTabMessage msg)
        {
            if (ActiveWorkspace != null)
            {
                ActiveWorkspace.ModifiedDate = DateTime.Now;
            }
        }

        private void NewTabWindow(NewTabWindowMessage msg)
        {
            // The new-window flag is the inverse of the "show normal" key state.
            var isShiftDown = !(IsShowNormalKeyDown());
            // The first non-null source in this order wins; a message with several sources set
            // opens only one window, and a message with none does nothing.
            if (msg.Tab != null)
            {
                OpenNewTabWindow(msg.Tab, msg.Placement, isShiftDown, msg.SourceTrigger);
            }
            else if (msg.ExistingTab != null)
            {
                OpenNewTabWindow(msg.ExistingTab.TabDefinition.Tab, msg.Placement, isShiftDown, msg.SourceTrigger);
            }
            else if (msg.ExistingCell != null)
            {
                // This overload returns a task that is started with RunAsync and not awaited, so
                // this handler returns before it finishes.
                OpenNewTabWindow(msg.ExistingCell, msg.Placement, isShiftDown, msg.SourceTrigger).RunAsync();
            }
            else if (msg.DataSources != null)
            {
                OpenNewTabWindow(msg.DataSources, msg.Placement, isShiftDown, msg.SourceTrigger);
            }
            else if (msg.LaunchContents != null)
            {
                OpenNewTabWindow(msg.LaunchContents, msg.Placement, isShiftDown, msg.SourceTrigger);
            }
            else if (msg.Plugin != null)
            {
                OpenNewTabWindow(msg.Plugin, msg.Placement, isShiftDown, msg.SourceTrigger);
            }
            else if (msg.Bookmark != null)
            {
                OpenNewTabWindow(msg.Bookmark, msg.Placement, isShiftDown, msg.SourceTrigger);
            }
        }

        /// <summary>
        /// Saves a SERTab on the Cell Grid. This is a Tab that is not loaded 
        /// from a TabDefinition.
        /// </summary>
        /// <param name="tabViewModelBase"></param>
        /// <param name="saveAsName">Name of tab (if saving this tab for the first time)</param>
        /// <param name="saveAsDescription">Description of tab (if saving this tab for the first time)</param>
        /// <param name="keyboardShortcutDisplayString"></param>
        /// <param name="isGlobal"></param>
        /// <param name="isCollaborative"></param>
        /// <returns></returns>
        public async Task SaveTabAsync(TabViewModelBase tabViewModelBase, string saveAsName, string saveAsDescription,
            string keyboardShortcutDisplayString, bool isGlobal, bool isCollaborative)
        {
            // Only a TabViewModel can be saved here; any other TabViewModelBase returns without
            // saving or sending a message.
            var result = false;

            var tabViewModel = tabViewModelBase as TabViewModel;
            if (tabViewModel == null)
            {
                return;
            }

            var tabDefinition = tabViewModel.TabDefinition;

            //set the modified date to now so that this tab will be the 
            //first tab loaded in Tucson
            tabDefinition.Tab.ModifiedDate = DateTime.Now;

            // Need to put the cellviewmodel into the serialized portion of the cells
            tabDefinition.PrepareForSerialization(tabViewModel);

            // Plugin state is gathered before the cell cleanup and serialization below so it is
            // included in the saved JSON.
            await GetStateForPluginsInTab(tabViewModel);

            // Need to remove the cells in the tabDefinition.Tab.Cells that are no longer in tabViewModel.CellViewModels
            // This could have happened if the cell that was added at the end and hidden, was removed.
            var toRemove = tabDefinition.Tab.Cells.Select(t => t.Id).Except(tabViewModel.CellViewModels.Select(t => t.CellInfo.Id)).ToList();

            // Cells are pruned only when the counts differ and not every stored cell is missing;
            // if all stored ids were absent, the list is left as is rather than emptied.
            if (tabDefinition.Tab.Cells.Count() != tabViewModel.CellViewModels.Count() &&
                tabDefinition.Tab.Cells.Count() != toRemove.Count())
            {
                foreach (var hiddenCellId in toRemove)
                {
                    // Only null out if it hasn't been removed already because we don't want to violate 
                    // the ISerTab.RemoveISerCell contract of setting ISerCell.ParentTab to null.
                    ISerCell cell = tabDefinition.Tab.Cells.FirstOrDefault(t => t.Id == hiddenCellId);
                    // Remove gets null when the id is already gone, which keeps the remove
                    // contract described above.
                    tabDefinition.Tab.Cells.Remove(cell);
                }
            }

            // Grab the sync playback state out of the tab layout manager
            // We store this at the tab and video cell level when saving
            if (tabViewModel.CurrentSyncPlaybackManager != null &&
                tabViewModel.CurrentSyncPlaybackManager.IsSyncModeEnabled)
            {
                // One playback state object is written to the tab and to every cell in the sync
                // group, so they all restore to the same point.
                var state = tabViewModel.CurrentSyncPlaybackManager.GetPlaybackState();
                tabDefinition.Tab.SyncPlaybackState = state;

                // Serialize the sync playback state for each cell that is part of the group
                foreach (var syncItem in tabViewModel.CellViewModels.OfType<VideoCellViewModelBase>().Where(t => t.TucsonController != null && t.TucsonController.IsPartOfSyncPlaybackGroup))
                {
                    syncItem.CellInfo.SyncPlaybackState = state;
                }
            }

            // Grab the single playback state for each cell (if applicable)
            foreach (var cellViewModel in tabViewModel.CellViewModels.OfType<VideoCellViewModelBase>())
            {
                // A cell without a playback manager keeps its previous SinglePlaybackState.
                if (cellViewModel.PlaybackManager != null)
                {
                    var state = cellViewModel.PlaybackManager.GetPlaybackState();
                    cellViewModel.CellInfo.SinglePlaybackState = state;
                }
                
                // back up the last ptz state in case we are in training mode
                cellViewModel.BackupPtzState();
            }
            
            // If we are saving as a new tab, get the name, otherwise, use the current name
            bool isSaveAs = saveAsName.HasValue();
            // Only EntityTooLargeException is caught here; other exceptions propagate to the
            // caller.
            try
            {
                if (isSaveAs)
                {
                    // A non-empty saveAsName means save-as: a new tab with a new id is created and
                    // the view model is repointed to it.
                    result = await SavingNewTab(tabViewModel, saveAsName, saveAsDescription, keyboardShortcutDisplayString, isGlobal);
                }
                else
                {
                    result = await SavingExistingTab(tabViewModel);
                }

                if (result)
                {
                    var eventType = isSaveAs ? "client/tab_added" : "client/tab_modified";
                    // Events go out only for global tabs, using "client/tab_added" for save-as and
                    // "client/tab_modified" otherwise.
                    if (tabDefinition.SaveAsGlobalTab)
                    {
                        PushClientTabEvents(tabDefinition.Name, eventType);
                    }

                    // Collaborative tabs skip the reload here.
                    if (!isCollaborative)
                    {
                        await LoadTabsAndTabDefinitions(true);
                    }

                    // Refresh the Tab list in Tucson
                    DispatcherHelper.CheckBeginInvokeOnUI(
                     () =>
                     {
                         // The message is posted to the UI thread because this code may resume on
                         // another thread after the awaits.
                         _messenger.Send(new TabSavedMessage(tabViewModel));
                     });
                }
                else
                {
                    TabSaveFailed(tabDefinition.Name);
                }
            }
            catch (EntityTooLargeException)
            {
                EntitySavedTooLarge();
            }
        }

        /// <summary>
        /// Async void handler for the messenger; exceptions from SaveTabAsync other than
        /// EntityTooLargeException are not seen by the sender.
        /// </summary>
        private async void ReceiveTabSavingMessage(TabSavingMessage msg)
        {
            await SaveTabAsync(msg.Tab, msg.SaveAsName, msg.SaveAsDescription, msg.KeyboardShortcutDisplayString, msg.IsGlobal, msg.IsCollaborative);
        }

        private async Task<bool> SavingNewTab(TabViewModelBase tabViewModel, string saveAsName, string saveAsDescription, string keyboardShortcutDisplayString, bool isGlobal)
        {
            // The clone gets a new TabID so the server stores a separate tab, and its shortcut
            // starts cleared.
            var tabDefinitionNew = (TabDefinitionModel)tabViewModel.TabDefinition.Clone();
            tabDefinitionNew.TabID = Guid.NewGuid(); // Generate a new Guid
            tabDefinitionNew.Name = saveAsName; // Copy over the new tab name
            tabDefinitionNew.KeyboardShortcut = null;

            // Null means unchanged, so the cloned description is kept; an empty string does
            // replace it.
            if (saveAsDescription != null) // Only update the description if it was changed
            {
                tabDefinitionNew.Description = saveAsDescription;
            }

            if (keyboardShortcutDisplayString != null) // Only update the keyboard shortcut if it was changed
            {
                // The shortcut is first removed from whichever tab holds it in the same scope, so
                // it stays unique.
                RemoveKeyboardShortcut(keyboardShortcutDisplayString, isGlobal, tabViewModel.TabDefinition.Owner);
                tabDefinitionNew.KeyboardShortcut = keyboardShortcutDisplayString;
            }

            // The live view model takes over the new identity and metadata so later saves update
            // the new tab, not the source.
            tabViewModel.SavedDefinition = tabDefinitionNew;
            tabViewModel.TabDefinition.Name = tabDefinitionNew.Name;
            tabViewModel.TabDefinition.Description = tabDefinitionNew.Description;
            tabViewModel.TabDefinition.TabID = tabDefinitionNew.TabID;
            tabViewModel.TabDefinition.KeyboardShortcut = tabDefinitionNew.KeyboardShortcut;
            tabViewModel.TabDefinition.TabType = tabDefinitionNew.TabType;
            tabViewModel.TabDefinition.TabMode = tabDefinitionNew.TabMode;
            // The clone's Tab is what gets posted, using the original owner to decide global or
            // personal.
            return await SaveAsNewTab(tabDefinitionNew.Tab, tabViewModel.TabDefinition.Owner);
        }

        private async Task<bool> SavingExistingTab(TabViewModelBase tabViewModel, ITabDefinitionModel tabDefinition = null)
        {
            if (tabViewModel != null)
            {
                tabDefinition = tabViewModel.TabDefinition;
            }

            // The tab must already exist in OriginalTabs; a missing id throws
            // KeyNotFoundException, which the caller above does not catch.
            var originalTab = OriginalTabs.FirstOrDefault(tab => tab.SavedID == tabDefinition.TabID);

            if (originalTab == null)
            {
                throw new KeyNotFoundException(tabDefinition.TabID.ToString());
            }

            // Update Tab from Data Object            
            if (originalTab.SerDataObject != null)
            {
                // Reusing the original data object lets UpdateTab overwrite the same server record
                // instead of searching for it.
                tabDefinition.Tab.SerDataObject = originalTab.SerDataObject;
            }

            //Add the new SerTab in its place in OriginalTabs
            //Remove the old SerTab
            var index = OriginalTabs.IndexOf(originalTab);
            // Insert before removing so the replacement keeps the original position in the list.
            OriginalTabs.Insert(index, tabDefinition.Tab);
            OriginalTabs.Remove(originalTab);

            // Update the local Saved Definition, for change tracking
            if (tabViewModel != null)
            {
                // SavedDefinition is set before the server call and set again after a successful
                // one, so a failed save still leaves it equal to the local state.
                tabViewModel.SavedDefinition = tabDefinition.Clone() as TabDefinitionModel;
            }

            // Save to server, 
            var result = await UpdateTab(tabDefinition);

            // Update the local Saved Definition, for change tracking
            if (result && tabViewModel != null)
            {
                tabViewModel.SavedDefinition = tabDefinition.Clone() as TabDefinitionModel;
            }

            return result;
        }

        private async Task<bool> SaveAsNewTab(ISerTab tab, string owner)
        {
            bool result = false;

            ISerSystem serSystem = _securityManager.SerSystem;

            // Store Settings into the Tab object
            tab.StoreTabSettings();

            try
            {
                ISerDataObjects dataObjectsResource = await serSystem.GetSerDataObjectsAsync();

                // Serialize as JSON
                string jsonData = JsonConvert.SerializeObject(tab);

                //Construct the request to create the new tab
                var request = new SerNewDataObjectRequest(SerTab.CLIENT_TYPE, jsonData);
                // A null owner marks the tab as global; any non-null owner, even empty, makes it
                // personal.
                if (owner == null)
                {
                    request.Global = true;
                }
                else
                {
                    request.Global = false;
                }

                // Attempt to create a new SER Tab as an SerDataObject with the Data holding the serialized JSON
                if (request != null)
                {
                    result = await dataObjectsResource.AddDataObjectAsync(request);
                }
            }
            catch (EntityTooLargeException)
            {
                // Oversized-entity errors are rethrown so callers can show a specific message;
                // other failures become false.
                throw;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                result = false;
            }
            return result;
        }

        private async Task<bool> UpdateTab(ITabDefinitionModel tabDefinitionModel)
        {
            var tab = tabDefinitionModel.Tab;

            // Store Settings into the Tab object
            tab.StoreTabSettings();

            var serDataObject = tab.SerDataObject;
            if (serDataObject == null)
            {
                // Falls back to a lookup by SavedID when the tab has not yet been bound to its
                // data object.
                serDataObject = await FindSerDataObjectForTabBySavedId(tab.SavedID);
            }
            if (serDataObject == null)
            {
                Log.Debug($"Could not find a SerDataObject for tab {tab.SavedID}");
                return false;
            }

            // Serialize tab component as JSON
            serDataObject.Data = JsonConvert.SerializeObject(tab);

            return await serDataObject.SaveAsync();
        }

        private async Task<bool> DeleteTab(ISerTab tab)
        {
            var serDataObject = tab.SerDataObject;
            if (serDataObject == null)
            {
                serDataObject = await FindSerDataObjectForTabBySavedId(tab.SavedID);
            }
            if (serDataObject == null)
            {
                Log.Debug($"Could not find a SerDataObject for tab {tab.SavedID}");
                return false;
            }

            var result = await serDataObject.DeleteAsync();
            if (result)
            {
                // Unbind anything we have so that we don't retain reference
                tab.RemoveTabSettings();
            }
            return result;
        }

        private async Task<bool> DeleteWorkspace(ISerWorkspace workspace)
        {
            bool result = false;
            try
            {
                string jsonData = JsonConvert.SerializeObject(workspace);
                if (workspace.SerDataObject != null)
                {
                    // The serialized workspace is written into the data object before deleting it.
                    workspace.SerDataObject.Data = jsonData;
                    result = await workspace.SerDataObject.DeleteAsync();
                    if (result)
                    {
                        // Unbind anything we have so that we don't retain reference
                        workspace.RemoveWorkspaceTabSettings();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            return result;
        }

        private async Task<bool> UpdateWorkspace(ISerWorkspace workspace)
        {
            bool result = false;
            try
            {
                //Serializing the soon to be updated workspace
                string jsonData = JsonConvert.SerializeObject(workspace);
                if (workspace.SerDataObject != null)
                {
                    workspace.SerDataObject.Data = jsonData;
                    // Attempt to set the updated Workspace as the Workspace's data
                    result = await workspace.SerDataObject.SaveAsync();
                }
                else
                {
                    // A workspace with no data object is not saved and false is returned.
                    Log.DebugFormat1("Could not find SerDataObject for workspace {0}", workspace.Id);
                }
            }
            catch (EntityTooLargeException)
            {
                // Rethrown like in SaveAsNewTab so callers can tell a size failure from other
                // errors.
                throw;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            return result;
        }

        #region Tab Container and Tab

        /// <summary>
        /// Get Active ViewModel
        /// </summary>
        /// <returns></returns>
        public TabViewModelBase GetActiveTabViewModel()
        {
            return _activeTabViewModel;
        }
        
        public ISerTab ActiveSerTab { get; private set; }

        private void ReceiveCellSelectedMessage(CellSelectedMessage cellSelectedMessage)
        {
            SetActiveWindowAndTabViewModel(cellSelectedMessage.ActiveTabViewModel);
        }

        /// <summary>
        /// LiveView / MonitorWall
        /// Sets the monitor wall tab as the ActiveTabViewModel if it is the recently active tab.
        /// By doing this we are able to track the active tab and window when selecting LiveView or MonitorWallTabs. 
        /// </summary>
        /// <param name="monitorWallTabViewModel"></param>
        public void MonitorWallTabViewModelActivated(MonitorWallTabViewModel monitorWallTabViewModel)
        {
            // Only a tab that passes the recently-active check becomes the active tab and window.
            bool isActiveTab = IsTabRecentlyActive(monitorWallTabViewModel);
            if (isActiveTab)
            {
                SetActiveWindowAndTabViewModel(monitorWallTabViewModel);
            }
        }

        /// <summary>
        /// Only MonitorWalls and Live View will lv there form in RecentlyCreatedSerWindows
        /// </summary>
        /// <param name="tabViewModelBase"></param>
        /// <returns></returns>
        public bool IsTabRecentlyActive(TabViewModelBase tabViewModelBase)
        {
            // Defaults to true: a tab not found in any recently created window counts as active.
            bool isActiveTab = true;
            // Iterates over a copy because a matching window's tab list is cleared inside the
            // loop.
            foreach (ISerWindow serWindow in RecentlyCreatedSerWindows.ToList())
            {
                if (serWindow.Tabs.ToList().FirstOrDefault(t => t.Id == tabViewModelBase.TabDefinition.Tab.Id) !=
                    null)
                {
                    if (ActiveSerTab != null && tabViewModelBase.TabDefinition.Tab.Id != ActiveSerTab.Id)
                    {
                        isActiveTab = false;
                    }
                    // The matched window's tabs are cleared so the check applies once per created
                    // window; later calls for the same tab return true.
                    serWindow.Tabs.Clear();
                    break;
                }
            }
            return isActiveTab;
        }
        private void SetActiveWindowAndTabViewModel(TabViewModelBase tabViewModel)
        {
            // Nothing changes without an active workspace; the active tab is set even when no
            // window is found, but ActiveWindowId only changes when one is.
            if (ActiveWorkspace != null && tabViewModel != null)
            {
                //Find the window associated with the tab.
                ISerWindow serWindow = GetWindow(tabViewModel.TabDefinition.Tab);

                // Set active tab.
                _activeTabViewModel = tabViewModel;

                //Now store all this in the workspace to be saved later
                if (serWindow != null)
                {
                    ActiveWorkspace.ActiveWindowId = serWindow.Id;
                }
            }
        }

        #endregion Tab Container and Tab

        /// <summary>
        /// Returns the selected TabViewModel of the most recent window that has one.
        /// </summary>
        /// <returns></returns>
        public TabViewModelBase GetMostRecentTabViewModel()
        {
            TabViewModelBase tabViewModel = null;
            // Windows are walked in the order GetSortedWindows returns, and the first that has a
            // selected tab wins.
            foreach (Window window in _globalWindowManager.GetSortedWindows())
            {
                tabViewModel = GetCurrentSelectedTabViewModel(window);
                if (tabViewModel != null)
                {
                    return tabViewModel;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches through the currently open tab container and returns
        /// the current selected TabViewModel.
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public TabViewModelBase GetCurrentSelectedTabViewModel(Window window)
        {
            TabViewModelBase selectedTabViewModel = null;

            if (window == null)
            {
                return null;
            }

            // Only tab windows, full-screen windows and export retrim windows are searched; any
            // other window gives null.
            if (window is TabWindow)
            {
                var tabWindow = window as TabWindow;

                var content = tabWindow.DockableWindowContent;
                if (content != null)
                {
                    var tabContainerView = content.Content as TabContainerViewBase;
                    if (tabContainerView != null)
                    {
                        TabContainerViewModelBase tabContainerViewModel = tabContainerView.DataContext as TabContainerViewModelBase;
                        if (tabContainerViewModel != null)
                        {
                            selectedTabViewModel = tabContainerViewModel.SelectedTabViewModel;
                        }
                    }
                }
            }
            else if (window is FullScreenWindow)
            {
                var fullScreenWindow = window as FullScreenWindow;

                var content = fullScreenWindow.FullScreenWindowContent;
                if (content != null)
                {
                    var tabView = content.Content as TabView;
                    if (tabView != null)
                    {
                        selectedTabViewModel = tabView.DataContext as TabViewModel;
                    }
                }
            }
            // If retrim window is open, use the retrim tab of the export window
            else if (window is ExportRetrimWindow)
            {
                var exportRetrimWindow = window as ExportRetrimWindow;
                var exportViewModel = exportRetrimWindow.DataContext as ExportViewModel;

                if (exportViewModel != null)
                {
                    selectedTabViewModel = exportViewModel.RetrimTabViewModel;
                }                
            }
            return selectedTabViewModel;
        }

        /// <summary>
        /// Returns the next Available Cell given the active tab and SourceDoubleClickOption
        /// </summary>
        /// <param name="forceDoubleClickOption"></param>
        /// <returns></returns>
        public CellViewModelBase GetNextAvailableCell(SourceDoubleClickOptions? forceDoubleClickOption = null)
        {
            var tabViewModel = GetActiveTabViewModel() as TabViewModel;

            // Retrim tabs never receive streams, so no cell is offered.
            if (tabViewModel == null || tabViewModel is RetrimTabViewModel)
            {
                return null;
            }

            // Without preferences the selected cell is used.
            if (UserPreferences == null)
            {
                return tabViewModel.FindSelected();
            }

            // The default here is overwritten by either the forced option or the user preference.
            var sourceDoubleClickOption = SourceDoubleClickOptions.AssignNextEmptyOrSelectedCell;
            if (!forceDoubleClickOption.HasValue)
            {
                sourceDoubleClickOption = UserPreferences.SourceDoubleClickOption;
            }
            else
            {
                sourceDoubleClickOption = forceDoubleClickOption.Value;
            }

            switch (sourceDoubleClickOption)
            {
                case SourceDoubleClickOptions.AssignStreamInSelectedCell:
                    return tabViewModel.FindSelected();

                case SourceDoubleClickOptions.AssignNextEmptyOrSelectedCell:
                    var cellViewModel = tabViewModel.GetFirstEmptyCellViewModel();
                    // When no cell is empty, an overlapping cell is used only if the user chose
                    // that; otherwise null is returned.
                    if (cellViewModel == null && UserPreferences.ActiveTabIsFullOption == ActiveTabIsFullOptions.AssignToNextOverlappingCell)
                    {
                        cellViewModel = tabViewModel.GetNextCellViewModel();
                    }
                    return cellViewModel;

                case SourceDoubleClickOptions.OpenStreamInExternalWindow:
                case SourceDoubleClickOptions.TakeNoAction:
                // These options and any unknown value assign no cell.
                default:
                    return null;
            }
        }

        #region Warning Message Disable Options

        public async Task DisableWarningMessage(string warningKey)
        {
            if (UserPreferences != null)
            {
                if (UserPreferences.DisabledWarningMessageKeys == null)
                {
                    UserPreferences.DisabledWarningMessageKeys = new List<string>();
                }

                // The key is added even if already present, so the list can hold duplicates;
                // Contains still works.
                UserPreferences.DisabledWarningMessageKeys.Add(warningKey);

                // Nothing is stored when preferences are not loaded.
                await SaveClientDataObject();
            }
        }

        public async Task EnableAllWarningMessages()
        {
            //Force any subscribed class to reset warning.
            _messenger.Send(new ResetAllWarningsHintsMessage());

            //Reset any setting that was reseted.
            if (UserPreferences != null && UserPreferences.DisabledWarningMessageKeys != null)
            {
                UserPreferences.DisabledWarningMessageKeys.Clear();
                await SaveClientDataObject();
            }

            //Delete even WorkstationData value.
            ResetWindowsPerformanceWarning();
        }

        /// <summary>
        /// The performance warning is kept in workstation data rather than user preferences, so it
        /// is reset separately.
        /// </summary>
        public void ResetWindowsPerformanceWarning()
        {
            _workstationDataRepository.WorkstationData.SuppressPerformanceWarning = false;
            _workstationDataRepository.Save();
        }

        public bool IsWarningMessageDisabled(string warningKey)
        {
            // Null preferences or a null list mean no warning is disabled.
            return UserPreferences != null && UserPreferences.DisabledWarningMessageKeys != null && UserPreferences.DisabledWarningMessageKeys.Contains(warningKey);
        }
        #endregion
    }
}
