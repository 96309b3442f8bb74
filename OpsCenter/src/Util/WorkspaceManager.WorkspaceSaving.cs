/*
 * Builds tab windows from launch content and persists workspaces for the current user. Launch
 * content is data sources, cell start infos, bookmarks or a plugin, and items are packed four to a
 * tab. SaveCurrentWorkspaceAsync snapshots the open windows on the dispatcher and merges them into
 * ActiveWorkspace as the unnamed default workspace. That workspace takes the default entry's place
 * in OriginalWorkspaces and is then updated or created as a server data object. SaveAsNewWorkspace
 * and SaveWorkspacesAsync handle explicitly named workspaces: they point the default workspace's
 * SavedFromId at the new one, save every dirty model, reload data objects and push client events
 * for global workspaces. ActiveWorkspace, OriginalWorkspaces and _workspacesThreadSafe are the
 * state these paths share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.DataTypes.Exceptions;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.PluginHost;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Resources.Custom;
using WindowState = System.Windows.WindowState;
using Dranetia.Serenity.Resources.Requests;
using Dranetia.Serenity.Utils;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Util
{
    public partial class WorkspaceManager : IWorkspaceManager
    {
        /// <summary>
        /// Packs the items into tabs of up to four cells, taking items from the end of the list, so
        /// they come out reversed. Example: 5 items give numberTabs 2; the first tab gets items 4,
        /// 3, 2 and 1 in cells 0 to 3, and the second tab gets item 0 in cell 0. One layout is
        /// chosen for all tabs. A given playbackStateOfTabCells is copied onto every cell;
        /// otherwise non-live sources get a paused one-hour window.
        /// </summary>
        public TabWindow OpenNewTabWindow(IList<IDataSourceStartInfo> launchContents, Rect? placement, bool showMaximized, LaunchContentSourceTriggerType sourceTrigger, TabCellsPlaybackState playbackStateOfTabCells = null)
        {
            var tabs = new List<ISerTab>();
            var itemCount = launchContents.Count;
            // Dividing by 4.0 keeps the fraction so a partly filled last tab is counted; 0 items
            // give 0 tabs and an empty list is passed on.
            int numberTabs = (int)Math.Ceiling(itemCount / 4.0);
            // OneUpLayout is chosen only for a single item, so only Cells[0] is indexed in that
            // case.
            var layout = GetPreferredLayout(itemCount, sourceTrigger);
            TabWindow tabWindow = null;
            for (int ctr = 0; ctr < numberTabs; ++ctr)
            {
                var emptyTab = CreateTab(layout);

                // itemCount counts down across all tabs, so this loop stops after four cells or
                // when the items run out.
                for (int ctr2 = 0; ctr2 < 4 && itemCount > 0; ++ctr2)
                {
                    var cell = emptyTab.Cells[ctr2];
                    // The pre-decrement both consumes an item and yields its index, walking
                    // launchContents from last to first.
                    var dsInfo = launchContents[--itemCount];

                    cell.ContentType = CellContentType.Device;
                    cell.DataSourceID = dsInfo.ID;
                    if (playbackStateOfTabCells != null)
                    {
                        cell.RejoinSync = playbackStateOfTabCells.IsInSync;
                        cell.SyncPlaybackState = playbackStateOfTabCells.SyncPlaybackState;
                        cell.SinglePlaybackState = playbackStateOfTabCells.PlaybackState;
                    }
                    else
                    {
                        // Live sources are left without a SinglePlaybackState.
                        if (!dsInfo.PlayParameter.IsLive())
                        {
                            // ± 30 minutes around anchor
                            const int gap = 30;
                            var anchorDb = dsInfo.PlayParameter.Anchor.ToDateTimeUtc();
                            // Built with VcrMode.PAUSE, 0.0, the anchor, anchor minus 30 minutes,
                            // anchor plus 30 minutes and 60.0 (gap * 2D); an anchor of 12:00 UTC
                            // gives 11:30 and 12:30.
                            var pbState = new SerPlaybackState(
                                VcrMode.PAUSE,
                                0.0,
                                anchorDb,
                                anchorDb.AddMinutes(-gap),
                                anchorDb.AddMinutes(gap),
                                gap * 2D);

                            cell.SinglePlaybackState = pbState;
                        }
                    }
                }
                tabs.Add(emptyTab);

            }

            // Hands the finished tabs to the overload that takes a tab list, which creates the
            // window.
            tabWindow = OpenNewTabWindow(tabs, placement, showMaximized, sourceTrigger);

            // Uses the list's count because itemCount has reached zero by now.
            if (launchContents.Count == 1)
            {
                // If the selected tab view model is not a TabViewModel, the auto-PTZ flag is
                // simply not set.
                var tabViewModel = tabWindow.ViewModel.TabCVM.SelectedTabViewModel as TabViewModel;
                if (tabViewModel != null)
                {
                    tabViewModel.IsNewWindowCheckAutoPtz = true;
                }
            }

            return tabWindow;
        }

        /// <summary>
        /// Returns OneUpLayout only for a single item that was dragged and dropped, or
        /// double-clicked while the user's double-click option is OpenInLayoutOption. Every other
        /// case gets FourUpLayout; two dropped items, for example, get four-up.
        /// </summary>
        private ISerCellGridDefinition GetPreferredLayout(int itemCount, LaunchContentSourceTriggerType sourceTrigger)
        {
            bool useDoubleClickOption = false;

            if (sourceTrigger == LaunchContentSourceTriggerType.DRAG_AND_DROP && itemCount == 1)
            {
                useDoubleClickOption = true;
            }
            else if (sourceTrigger == LaunchContentSourceTriggerType.MOUSE_DOUBLE_CLICK && itemCount == 1 &&
                     UserPreferences.SourceDoubleClickOption == SourceDoubleClickOptions.OpenInLayoutOption)
            {
                useDoubleClickOption = true;
            }

            if (!useDoubleClickOption)
            {
                return _layoutManager.FourUpLayout;
            }
            else
            {
                return _layoutManager.OneUpLayout;
            }
        }

        /// <summary>
        /// Same four-per-tab packing, also in reverse order, but always four-up. Each start info
        /// fills its own cell through SetCellInfo. Items scheduled for playback get a new
        /// SerPlaybackState filled by SetPlaybackState and assigned to the cell.
        /// </summary>
        public TabWindow OpenNewTabWindow(IList<IHaveCellStartInfo> dataSources, Rect? placement, bool showMaximized, LaunchContentSourceTriggerType sourceTrigger)
        {
            var tabs = new List<ISerTab>();
            var itemCount = dataSources.Count;
            int numberTabs = (int)Math.Ceiling(itemCount / 4.0);

            var layout = _layoutManager.FourUpLayout;

            for (int ctr = 0; ctr < numberTabs; ++ctr)
            {
                var emptyTab = CreateTab(layout);

                for (int ctr2 = 0; ctr2 < 4 && itemCount > 0; ++ctr2)
                {
                    var cell = emptyTab.Cells[ctr2];
                    var dsInfo = dataSources[--itemCount];
                    dsInfo.SetCellInfo(cell);

                    if (dsInfo.isScheduledForPlayback)
                    {
                        var pbState = new SerPlaybackState();
                        dsInfo.SetPlaybackState(pbState);
                        cell.SinglePlaybackState = pbState;
                    }
                }
                tabs.Add(emptyTab);

            }

            return OpenNewTabWindow(tabs, placement, showMaximized, sourceTrigger);
        }

        /// <summary>
        /// Wraps the bookmark's embedded data source in a one-element list. The
        /// TabCellsPlaybackState built from the bookmark gives the cell the bookmark's sync and
        /// playback state in place of the ±30 minute window.
        /// </summary>
        public TabWindow OpenNewTabWindow(BookmarkModel bookmark, Rect? placement, bool showMaximized, LaunchContentSourceTriggerType sourceTrigger)
        {
            var dataSources = new List<ISerDataSource>() { bookmark.SerBookmark.EmbeddedDataSource };

            return OpenNewTabWindow(dataSources, placement, showMaximized, sourceTrigger, new TabCellsPlaybackState(bookmark)) as TabWindow;
        }

        /// <summary>
        /// Opens a one-up tab showing the plugin in cell 0, as MapPlugin for map plugins and
        /// GenericPlugin otherwise. If cell 0 is null, the tab is still opened without plugin
        /// content.
        /// </summary>
        public void OpenNewTabWindow(IPluginStartInfo plugin, Rect? placement, bool showMaximized, LaunchContentSourceTriggerType sourceTrigger)
        {
            var tab = CreateTab(_layoutManager.OneUpLayout);

            var cell = tab.Cells[0];

            if (cell != null)
            {
                cell.ContentType = plugin.Type == PluginType.Map ?
                    CellContentType.MapPlugin :
                    CellContentType.GenericPlugin;

                cell.PluginID = plugin.ID;
                cell.PluginKey = plugin.Key;
            }

            OpenNewTabWindow(tab, placement, showMaximized, sourceTrigger);
        }

        /// <summary>
        /// Builds the window context from the saved ISerWindow. In shared display mode it uses
        /// SharedDisplayTabContainerViewModel and records the window's active tab view model in
        /// _activeTabViewModel. The saved state is then mapped onto the window, and the window is
        /// returned without being shown.
        /// </summary>
        private TabWindow CreateTabWindow(ISerWindow serWindow)
        {
            var context = CreateWindowContextByISerWindow(serWindow);
            TabWindow tabWindow = null;

            if (_globalWindowManager.IsSharedDisplayMode)
            {
                tabWindow = _globalWindowManager.NewTabWindow<SharedDisplayTabContainerViewModel>(context, false);

                if (tabWindow != null)
                {
                    if (tabWindow.DataContext is TabWindowViewModel)
                    {
                        _activeTabViewModel = ((TabWindowViewModel)tabWindow.DataContext).ActiveTabViewModel;
                    }
                }
            }
            else
            {
                tabWindow = _globalWindowManager.NewTabWindow<TabContainerViewModel>(context, false);
            }

            // The context's stored state is cast to the WPF WindowState enum before it is
            // compared.
            var serWindowState = (WindowState)context.WindowState;
            switch (serWindowState)
            {
                // Maximized and minimized are not set directly: WindowState stays Normal and the
                // ShowMaximized or ShowMinimized flag carries the saved state.
                case WindowState.Maximized:
                    tabWindow.WindowState = WindowState.Normal;
                    tabWindow.ShowMaximized = true;
                    tabWindow.ShowMinimized = false;

                    var tabWindowViewModel = tabWindow.DataContext as TabWindowViewModel;
                    // Full-screen tab mode is restored only together with a maximized window.
                    if (tabWindowViewModel != null && serWindow.IsFullScreenTabMode)
                    {
                        tabWindowViewModel.IsFullScreenTabMode = true;
                    }

                    break;
                case WindowState.Minimized:
                    tabWindow.WindowState = WindowState.Normal;
                    tabWindow.ShowMaximized = false;
                    tabWindow.ShowMinimized = true;
                    break;

                default:
                    tabWindow.WindowState = serWindowState;
                    tabWindow.ShowMaximized = false;
                    tabWindow.ShowMinimized = false;
                    break;
            }

            // Carries the saved dock position onto the window.
            tabWindow.PrimeDockPosition = serWindow.DockPosition;

            return tabWindow;
        }

        /// <summary>
        /// Show is called after CreateTabWindow has set the state flags and dock position, so they
        /// are in place before the window appears.
        /// </summary>
        private TabWindow CreateAndDisplayTabWindow(ISerWindow serWindow)
        {
            var tabWindow = CreateTabWindow(serWindow);
            tabWindow.Show();

            return tabWindow;
        }

        /// <summary>
        /// Checks its exits in order. The skip flag works once and is cleared, so the next logout
        /// or exit saves again. A shared-display workstation saves only its shared display window.
        /// </summary>
        public async Task SaveCurrentWorkspaceAsync()
        {
            if (DoNotSaveWorkspaceOnLogoutOrExit)
            {
                // software is closing without saving workspace
                DoNotSaveWorkspaceOnLogoutOrExit = false;
                return;
            }

            if (_loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.SharedDisplay)
            {
                SaveSharedDisplayWindow();
                return;
            }

            // && binds tighter than ||, so this returns when there is no user, or when the user is
            // a local admin and multiple sites are off.
            if (_serUser == null || _serUser.IsLocalAdmin && !_loginManager.ConfigurationModel.UseMultipleSites)
            {
                return;
            }

            try
            {
                // The snapshot is taken on _dispatcher's thread; the workspace is then saved
                // before the client data object.
                var currentWorkspace = await _dispatcher.InvokeAsync(GetWindowsDefinitionOfCurrentWorkspace);
                await SaveCurrentWorkspaceAsDefaultAsync(currentWorkspace);
                await SaveClientDataObject();

                if (_globalWindowManager.IsSharedDisplayMode)
                {
                    DisableSharedDisplayTimer();
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged at debug level and not rethrown.
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Turns ActiveWorkspace into the user's unnamed default workspace and persists it. isDirty
        /// is captured first because later steps reset IsDirty to false, and it must be put back if
        /// the save fails.
        /// </summary>
        private async Task SaveCurrentWorkspaceAsDefaultAsync(ISerWorkspace currentWorkspace)
        {
            var isDirty = currentWorkspace.IsDirty;

            if (ActiveWorkspace == null)
            {
                //first time
                ActiveWorkspace = CreateWorkspace();
                ActiveWorkspace.Id = Guid.NewGuid();
                ActiveWorkspace.Name = DranetiaCurrentWorkspaceName;
                ActiveWorkspace.WorkspacePresetIndex = (byte)0;
                ActiveWorkspace.IsExplicitlySaved = false;
                ActiveWorkspace.LastLoaded = false;
                ActiveWorkspace.IsDirty = false;
                ActiveWorkspace.ModifiedDate = DateTime.Now;
                ActiveWorkspace.KeyboardShortcut = string.Empty;
                ActiveWorkspace.PrimeWindow = _serClientDataObject?.NewWindow();
                ActiveWorkspace.Windows = new List<ISerWindow>();
            }

            // Clears the previous window list before the snapshot's windows, prime window and
            // active window id replace it.
            ActiveWorkspace.Windows.Clear();
            ActiveWorkspace.Windows = currentWorkspace.Windows;
            ActiveWorkspace.PrimeWindow = currentWorkspace.PrimeWindow;
            ActiveWorkspace.ModifiedDate = DateTime.Now;
            ActiveWorkspace.ActiveWindowId = currentWorkspace.ActiveWindowId;

            // With no loaded workspaces, the list starts with ActiveWorkspace as its only entry.
            if (OriginalWorkspaces == null)
            {
                OriginalWorkspaces = new List<ISerWorkspace>();
                OriginalWorkspaces.Add(ActiveWorkspace);
            }
            else
            {
                // Otherwise the user's default entry is found. It is replaced at the same index so
                // the order of OriginalWorkspaces is kept, or the new entry is appended when the
                // old one is not in the list.
                var wModelToUpdate = FindDefaultWorkspaceForCurrentUser();
                var workspaceToUpdate = wModelToUpdate?.SerWorkspace;

                if (workspaceToUpdate == null)
                {
                    OriginalWorkspaces.Add(ActiveWorkspace);
                    // Without an existing default, SerDataObject is cleared so the save below
                    // creates a new data object rather than updating one.
                    ActiveWorkspace.SerDataObject = null;
                }
                else
                {
                    var idx = OriginalWorkspaces.IndexOf(workspaceToUpdate);
                    if (idx >= 0)
                    {
                        OriginalWorkspaces.Remove(workspaceToUpdate);
                        OriginalWorkspaces.Insert(idx, ActiveWorkspace);
                    }
                    else
                    {
                        OriginalWorkspaces.Add(ActiveWorkspace);
                    }

                    // Taking over the old default's data object makes the save below an update of
                    // that object.
                    ActiveWorkspace.SerDataObject = workspaceToUpdate.SerDataObject;

                    // SavedFromId records the first workspace flagged LastLoaded, linking the
                    // default back to the workspace it came from.
                    var lastLoadedWorkspace = OriginalWorkspaces.Where(ws => ws.LastLoaded).FirstOrDefault();
                    if (lastLoadedWorkspace != null)
                    {
                        ActiveWorkspace.SavedFromId = lastLoadedWorkspace.Id;
                    }
                }

                // Each save gives the default a fresh Id and resets the same fields as the
                // first-time branch.
                ActiveWorkspace.Id = Guid.NewGuid();
                ActiveWorkspace.Name = DranetiaCurrentWorkspaceName;
                ActiveWorkspace.WorkspacePresetIndex = (byte)0;
                ActiveWorkspace.IsExplicitlySaved = false;
                ActiveWorkspace.LastLoaded = false;
                ActiveWorkspace.IsDirty = false;
                ActiveWorkspace.ModifiedDate = DateTime.Now;
                ActiveWorkspace.KeyboardShortcut = string.Empty;
            }

            // Tab settings are stored under the user's name here; SaveNewWorkspace strips the name
            // again on its own clone.
            ActiveWorkspace.StoreWorkspaceTabSettings(CurrentUser.Name);

            // Plugin state is gathered before anything is persisted.
            await GetStateForPlugins();

            var isSaved = false;
            try
            {
                if (ActiveWorkspace.SerDataObject != null)
                {
                    isSaved = await UpdateWorkspace(ActiveWorkspace);
                }
                else
                {
                    isSaved = await SaveNewWorkspace(ActiveWorkspace);
                }

                // On failure the original dirty flag is restored and the user is told, using the
                // workspace name.
                if (!isSaved)
                {
                    ActiveWorkspace.IsDirty = isDirty;
                    WorkspaceSaveFailed(ActiveWorkspace.Name);
                }
            }
            catch (EntityTooLargeException)
            {
                EntitySavedTooLarge();
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
        }

        /// <summary>
        /// Serializes a clone of the workspace to JSON and adds it as a new data object of client
        /// type com.dranetia.oc.workspace. Returns false when the data objects can't be fetched or
        /// the add fails. EntityTooLargeException is rethrown to the caller.
        /// </summary>
        private async Task<bool> SaveNewWorkspace(ISerWorkspace workspace)
        {
            // don't store a persistent reference to the sent object
            // sometimes serenity can't handle it and it produces cloning errors.

            workspace = (ISerWorkspace)workspace.Clone();

            bool result = false;

            ISerDataObjects serDataObjects = await _securityManager.SerSystem.GetSerDataObjectsAsync();

            // userName of Owner should be stripped off before saving.
            workspace.StoreWorkspaceTabSettings(null);

            var data = JsonConvert.SerializeObject(workspace);

            var request = new SerNewDataObjectRequest("com.dranetia.oc.workspace", data);
            if (request != null && serDataObjects != null)
            {
                // Only an explicitly saved workspace with no owner is stored as global; the
                // automatic default workspace, which is never explicitly saved, is stored as
                // private.
                if (workspace.Owner == null && workspace.IsExplicitlySaved)
                {
                    request.Global = true;
                }
                else
                {
                    request.Global = false;
                }

                request.ClientType = "com.dranetia.oc.workspace";

                try
                {
                    result = await serDataObjects.AddDataObjectAsync(request);
                }
                catch (EntityTooLargeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Handles a save-as message and runs as async void. The keyboard shortcut is removed
        /// first, using the message's global flag and owner, so the new workspace can take it. The
        /// new workspace is marked explicitly saved, dirty and last loaded, becomes ActiveWorkspace
        /// and is added to both OriginalWorkspaces and the model list before anything reaches the
        /// server.
        /// </summary>
        private async void SaveAsNewWorkspace(NewWorkspaceSavingMessage newWorkspaceMessage)
        {
            RemoveKeyboardShortcut(newWorkspaceMessage.KeyboardShortcutDisplayString, newWorkspaceMessage.IsGlobal, newWorkspaceMessage.Owner);
            var currentWorkspace = GetWindowsDefinitionOfCurrentWorkspace();
            var newWorkspace = CreateWorkspace();

            newWorkspace.Id = Guid.NewGuid();
            newWorkspace.IsExplicitlySaved = true;
            newWorkspace.IsDirty = true;
            newWorkspace.LastLoaded = true;
            newWorkspace.Owner = newWorkspaceMessage.Owner;
            newWorkspace.ModifiedDate = DateTime.Now;
            newWorkspace.Name = newWorkspaceMessage.Name;
            newWorkspace.KeyboardShortcut = newWorkspaceMessage.KeyboardShortcutDisplayString;
            newWorkspace.WorkspacePresetIndex = (byte)0;
            newWorkspace.ActiveWindowId = currentWorkspace.ActiveWindowId;

            if (currentWorkspace != null)
            {
                newWorkspace.Windows = currentWorkspace.Windows;
                newWorkspace.PrimeWindow = currentWorkspace.PrimeWindow;
            }

            if (OriginalWorkspaces == null)
            {
                OriginalWorkspaces = new List<ISerWorkspace>();
            }

            ActiveWorkspace = newWorkspace;
            OriginalWorkspaces.Add(newWorkspace);
            AddWorkspace(new WorkspaceDefinitionModel(newWorkspace, CurrentUser, _securityManager.SerSystem));

            // The default workspace is updated first to point its SavedFromId at the new
            // workspace. A failure there is only logged and does not stop the new workspace from
            // being saved.
            var defaultWorkspaceDefinitionModel = FindDefaultWorkspaceForCurrentUser();

            if (defaultWorkspaceDefinitionModel != null)
            {
                defaultWorkspaceDefinitionModel.SavedFromId = newWorkspace.Id;
                defaultWorkspaceDefinitionModel.IsDirty = true;

                var resultForSavingDefaultWorkspace = false;
                try
                {
                    resultForSavingDefaultWorkspace = await UpdateWorkspace(defaultWorkspaceDefinitionModel.SerWorkspace);
                }
                catch (Exception e)
                {
                    Log.DebugException("Error updating workspace.", e);
                }

                if (!resultForSavingDefaultWorkspace)
                {
                    Log.Debug("Could not save default workspace");
                }
                else if (defaultWorkspaceDefinitionModel.SaveAsGlobalWorkspace)
                {
                    PushClientWorkspaceEvents(defaultWorkspaceDefinitionModel.Name, "client/workspace_modified");
                }
            }

            try
            {
                // On failure the method returns before NewWorkspaceSavedMessage is sent and before
                // the reload, so listeners see nothing.
                if (!await SaveNewWorkspace(newWorkspace))
                {
                    WorkspaceSaveFailed(newWorkspace.Name);
                    return;
                }

                _messenger.Send<NewWorkspaceSavedMessage>(new NewWorkspaceSavedMessage(newWorkspace));
                await ReloadAllDataObjects();

                if (newWorkspaceMessage.IsGlobal)
                {
                    // An added event is pushed only for workspaces saved as global.
                    PushClientWorkspaceEvents(newWorkspace.Name, "client/workspace_added");
                }
            }
            catch (EntityTooLargeException)
            {
                EntitySavedTooLarge();
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
        }

        /// <summary>
        /// New models go into _workspacesThreadSafe, the list that SaveWorkspacesAsync later
        /// searches by Id to clear dirty flags.
        /// </summary>
        private void AddWorkspace(WorkspaceDefinitionModel workspace)
        {
            _workspacesThreadSafe.Add(workspace);
        }

        /// <summary>
        /// Saves a list of workspace models in stages: reconcile ActiveWorkspace, copy
        /// foreign-owned workspaces into new models, set up models that have no Id, then update or
        /// create every dirty model. Data objects are reloaded once at the end. The list is cast to
        /// List&lt;WorkspaceDefinitionModel&gt; and has models appended to it.
        /// </summary>
        public async Task SaveWorkspacesAsync(IList<WorkspaceDefinitionModel> workspaceDefinitionModelsToSave)
        {
            // this is hack, quick shot for changed current workspace
            if (ActiveWorkspace != null && ActiveWorkspace.IsExplicitlySaved)
            {
                var model = workspaceDefinitionModelsToSave.FirstOrDefault(t => t.Id == ActiveWorkspace.Id);

                // current workspace removed?
                if (model == null)
                {
                    // If the active workspace is no longer in the list, it is reset to an unnamed,
                    // unsaved state with Guid.Empty as its Id.
                    ActiveWorkspace.Id = Guid.Empty;
                    ActiveWorkspace.Name = string.Empty;
                    ActiveWorkspace.IsExplicitlySaved = false;
                    ActiveWorkspace.IsDirty = false;
                    ActiveWorkspace.ModifiedDate = DateTime.Now;
                    ActiveWorkspace.KeyboardShortcut = string.Empty;
                }
                else
                {
                    ActiveWorkspace = model.SerWorkspace;
                }
            }

            // ToList takes a snapshot, so the clones appended inside the loop neither break the
            // enumeration nor get cloned again.
            foreach (var workspace in workspaceDefinitionModelsToSave.ToList())
            {
                // A workspace whose data object owner differs from the model's owner gets a clone
                // with a new Id, no data object and no shortcut. That clone is saved as a new data
                // object, while the original is still saved if it is dirty.
                if (workspace.SerWorkspace.SerDataObject != null && workspace.SerWorkspace.SerDataObject.Owner != workspace.Owner)
                {
                    ISerWorkspace newWorkspace = (ISerWorkspace)workspace.SerWorkspace.Clone();
                    newWorkspace.SerDataObject = null;
                    newWorkspace.Id = Guid.NewGuid();
                    newWorkspace.IsDirty = true;
                    var modelToAdd = new WorkspaceDefinitionModel(newWorkspace, CurrentUser, _securityManager.SerSystem);
                    modelToAdd.KeyboardShortcut = string.Empty;
                    workspaceDefinitionModelsToSave.Add(modelToAdd);
                    AddWorkspace(modelToAdd);
                }
            }

            // Models with Guid.Empty as Id have never been saved. FindAll returns a separate list,
            // so defaults appended to workspaceDefinitionModelsToSave below don't change the next
            // loop.
            var newWorkspaceDefinitionModels = ((List<WorkspaceDefinitionModel>)workspaceDefinitionModelsToSave).FindAll(t => t.Id == Guid.Empty);

            if (newWorkspaceDefinitionModels != null && newWorkspaceDefinitionModels.Count() > 0)
            {
                // LastLoaded is cleared on every model so that only the newly created ones, set
                // below, carry it.
                foreach (WorkspaceDefinitionModel model in workspaceDefinitionModelsToSave)
                {
                    model.LastLoaded = false;
                }
            }

            // Each new model gets a fresh Id, the explicit and last-loaded flags, the current
            // window snapshot, and becomes ActiveWorkspace; with several new models, the last one
            // is left active.
            foreach (WorkspaceDefinitionModel newWorkspaceDefinitionModel in newWorkspaceDefinitionModels)
            {
                await GetStateForPlugins();
                newWorkspaceDefinitionModel.SerWorkspace.Id = Guid.NewGuid();
                newWorkspaceDefinitionModel.IsExplicitlySaved = true;
                newWorkspaceDefinitionModel.SerWorkspace.ModifiedDate = DateTime.Now;
                newWorkspaceDefinitionModel.LastLoaded = true;
                newWorkspaceDefinitionModel.IsDirty = true;

                var defaultWorkspaceDefinitionModel = FindDefaultWorkspaceForCurrentUser();

                if (defaultWorkspaceDefinitionModel != null)
                {
                    defaultWorkspaceDefinitionModel.SavedFromId = newWorkspaceDefinitionModel.Id;
                    defaultWorkspaceDefinitionModel.IsDirty = true;

                    // The default is appended so the saving loop below persists its new
                    // SavedFromId; it is appended once for each new model.
                    workspaceDefinitionModelsToSave.Add(defaultWorkspaceDefinitionModel);
                }

                var currentWorkspace = GetWindowsDefinitionOfCurrentWorkspace();
                if (currentWorkspace != null)
                {
                    newWorkspaceDefinitionModel.SerWorkspace.PrimeWindow = currentWorkspace.PrimeWindow;
                    newWorkspaceDefinitionModel.SerWorkspace.Windows = currentWorkspace.Windows;
                    newWorkspaceDefinitionModel.SerWorkspace.ActiveWindowId = currentWorkspace.ActiveWindowId;
                }

                AddWorkspace(newWorkspaceDefinitionModel);
                ActiveWorkspace = newWorkspaceDefinitionModel.SerWorkspace;
            }

            var resultForSavingWorkspace = false;
            foreach (WorkspaceDefinitionModel workspaceDefinitionModel in workspaceDefinitionModelsToSave)
            {
                // Only dirty models are written: those with a data object are updated, the rest
                // are created.
                if (workspaceDefinitionModel.IsDirty)
                {
                    try
                    {
                        var hasSerDataObject = workspaceDefinitionModel.SerWorkspace.SerDataObject != null;
                        if (hasSerDataObject)
                        {
                            resultForSavingWorkspace = await UpdateWorkspace(workspaceDefinitionModel.SerWorkspace);
                        }
                        else
                        {
                            resultForSavingWorkspace = await SaveNewWorkspace(workspaceDefinitionModel.SerWorkspace);
                        }

                        // A failed save notifies the user and skips the event and the dirty reset,
                        // so the model stays dirty.
                        if (!resultForSavingWorkspace)
                        {
                            WorkspaceSaveFailed(workspaceDefinitionModel.Name);
                            continue;
                        }

                        // hasSerDataObject was captured before the save, so a workspace that had
                        // no data object is reported as added and an existing one as modified.
                        // Only explicitly saved workspaces with no owner, which are global, raise
                        // events.
                        if (resultForSavingWorkspace && workspaceDefinitionModel.SerWorkspace.IsExplicitlySaved && workspaceDefinitionModel.SerWorkspace.Owner == null)
                        {
                            var pushNotificationType =
                                hasSerDataObject ? "client/workspace_modified" : "client/workspace_added";
                            PushClientWorkspaceEvents(workspaceDefinitionModel.Name, pushNotificationType);
                        }

                        // The dirty flag is cleared on the matching entry of
                        // _workspacesThreadSafe, found by Id, which may be a different object from
                        // the model just saved.
                        var model = _workspacesThreadSafe.FirstOrDefault(wsd => wsd.Id == workspaceDefinitionModel.Id);
                        if (model != null)
                        {
                            //guard against possible failure scenarios
                            model.IsDirty = false;
                        }
                    }
                    catch (EntityTooLargeException)
                    {
                        EntitySavedTooLarge();
                    }
                    catch (Exception ex)
                    {
                        Log.WarnException(ex);
                    }
                }
            }

            // Data objects are reloaded once after all saves, including after failures.
            await ReloadAllDataObjects();
        }

        /// <summary>
        /// Fire-and-forget async void: callers continue without waiting. It resolves the current
        /// user's UPN and records a workspace event with the name, situation type, workstation id,
        /// owner and local time. Any failure is logged at debug level and never reaches the caller.
        /// </summary>
        private async void PushClientWorkspaceEvents(string workspaceName, string situationType)
        {
            try
            {
                var owner = (await _securityManager.SerSystem.GetUserAsync()).UPN;
                var workspaceEvent =  new SerClientWorkspaceEvent(workspaceName, situationType, _loginManager.GetWorkstationId(), owner, DateTime.Now);

                await _securityManager.Repository.Events.AddClientEvent2(workspaceEvent);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Same fire-and-forget pattern as PushClientWorkspaceEvents, but it records a tab event
        /// under the given tab name and situation type.
        /// </summary>
        private async void PushClientTabEvents(string tabName, string situationType)
        {
            try
            {
                var owner = (await _securityManager.SerSystem.GetUserAsync()).UPN;
                var tabEvent = new SerClientTabEvent(tabName, situationType, _loginManager.GetWorkstationId(), owner, DateTime.Now);

                await _securityManager.Repository.Events.AddClientEvent2(tabEvent);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }
    }
}
