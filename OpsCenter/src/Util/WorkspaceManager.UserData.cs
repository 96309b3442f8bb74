/*
 * Persists the current window layout as a stored workspace, saves and reloads the per-user client
 * data object, and clears keyboard shortcuts that clash on saved tabs and workspaces. A workspace
 * save calls GetWindowsDefinitionOfCurrentWorkspace to build a fresh ISerWorkspace from the open
 * tab, full-screen and prime windows. It copies identity fields from the stored workspace, then
 * sends the result through UpdateWorkspace or SaveNewWorkspace. Afterwards it reloads all data
 * objects and notifies listeners through the messenger. The shortcut methods strip the shortcut
 * from the first matching tab or workspace per request, update it, and push a client event for
 * global ones. SaveClientDataObject and ReloadAllDataObjects share _serClientDataObjectOriginal,
 * which logoff sets to null together with the tab and workspace lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DataTypes.Exceptions;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.FullScreen;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.MonitorWallTab;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util.Messages;
using Dranetia.Phoenix.UI.View;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using WindowState = System.Windows.WindowState;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.UI.Util
{
    public partial class WorkspaceManager : IWorkspaceManager
    {
        #region Tabs And Workspaces

        // This gets run when the user clicks on the "save workspace changes" button
        public async Task SaveWorkspaceChangesAsync(WorkspaceDefinitionModel workspaceDefinition)
        {
            // Keep this around in case we fail and we need to restore IsDirty property
            bool stateBeforeSave = workspaceDefinition.IsDirty;

            // If this gets deleted while we're watching it, saving will put the tab back when it shouldn't
            WorkspaceDefinitionModel workspaceFromDefinitionFileOnDisk =
                _workspacesThreadSafe.FirstOrDefault(t => t.IsExplicitlySaved && t.Id == workspaceDefinition.Id);

            // Null when _workspacesThreadSafe holds no explicitly saved workspace with the
            // caller's Id, and the whole save is then skipped; an unsaved workspace, or one
            // removed while open, therefore produces no save, reload or message.
            ISerWorkspace workspaceFromDefinitionFileOnDisk_ser = workspaceFromDefinitionFileOnDisk?.SerWorkspace;

            if (workspaceFromDefinitionFileOnDisk_ser != null)
            {
                // get the current layout info from the main main window
                ISerWorkspace updatedWorkspace = GetWindowsDefinitionOfCurrentWorkspace();

                // copy only a few properties from the original workspace, not the windows as that would undo any changes just made
                // only because these were saved as GetWindowsDefinitionOfCurrentWorkspace does not pick up these datamodel elements

                updatedWorkspace.Id = workspaceFromDefinitionFileOnDisk_ser.Id;
                // The snapshot only carries window layout, so name, preset index, shortcut, data
                // object and LastLoaded are taken from the stored copy, while Owner comes from the
                // definition the caller passed in.
                updatedWorkspace.Name = workspaceFromDefinitionFileOnDisk_ser.Name;
                updatedWorkspace.WorkspacePresetIndex = workspaceFromDefinitionFileOnDisk_ser.WorkspacePresetIndex;
                updatedWorkspace.IsExplicitlySaved = true;
                updatedWorkspace.ModifiedDate = DateTime.Now;
                updatedWorkspace.KeyboardShortcut = workspaceFromDefinitionFileOnDisk_ser.KeyboardShortcut;
                // The carried-over SerDataObject is what later picks the save path: a non-null
                // value means the workspace already exists and is updated rather than added.
                updatedWorkspace.SerDataObject = workspaceFromDefinitionFileOnDisk_ser.SerDataObject;
                updatedWorkspace.LastLoaded = workspaceFromDefinitionFileOnDisk_ser.LastLoaded;
                updatedWorkspace.IsDirty = true;  // new workspace should be dirty until saved to the workstation
                updatedWorkspace.Owner = workspaceDefinition.Owner;

                updatedWorkspace.StoreWorkspaceTabSettings(null);

                // save off the updated layout data to the original workspace
                workspaceFromDefinitionFileOnDisk.SerWorkspace = updatedWorkspace;

                // Marks every workspace sharing the saved Id as last loaded and dirty and clears
                // both flags on all others, so after this loop no other workspace reports itself
                // as last loaded.
                _workspacesThreadSafe.ForEach(w =>
                {
                    if (w.Id == workspaceFromDefinitionFileOnDisk_ser.Id)
                    {
                        w.LastLoaded = true;
                        w.IsDirty = true;
                    }
                    else
                    {
                        w.LastLoaded = false;
                        w.IsDirty = false;
                    }
                });

                // From here the snapshot is the active workspace, so the save call, the dirty flag
                // resets and the failure dialog all act on the new object rather than on the
                // stored definition.
                ActiveWorkspace = updatedWorkspace;

                bool success = false;

                // Example: a stored workspace whose SerDataObject is set goes to UpdateWorkspace
                // and reports "client/workspace_modified"; one whose SerDataObject is null goes to
                // SaveNewWorkspace and reports "client/workspace_added".
                bool isUpdateWorkspace = ActiveWorkspace.SerDataObject != null;

                try
                {
                    success = isUpdateWorkspace
                        ? await UpdateWorkspace(ActiveWorkspace)
                        : await SaveNewWorkspace(ActiveWorkspace);

                    if (!success)
                    {
                        // A false result puts back the IsDirty value the caller's definition had
                        // before the save, then shows an error dialog naming the workspace.
                        ActiveWorkspace.IsDirty = stateBeforeSave;
                        this.WorkspaceSaveFailed(ActiveWorkspace.Name);
                    }
                    else
                    {
                        // use the message name that best describes what happened
                        string messageName = isUpdateWorkspace ? "client/workspace_modified" : "client/workspace_added";
                        // Only workspaces flagged as global push a client event, and the event
                        // carries the stored workspace's name, not the snapshot's.
                        if (success && workspaceFromDefinitionFileOnDisk.SaveAsGlobalWorkspace)
                        {
                            PushClientWorkspaceEvents(workspaceFromDefinitionFileOnDisk.Name, messageName);
                        }

                        // The dirty flag set on the snapshot above is cleared only on this success
                        // path.
                        ActiveWorkspace.IsDirty = false;
                    }
                }
                catch (EntityTooLargeException)
                {
                    // An oversized entity gets its own dialog; other exceptions are only logged,
                    // with no dialog shown, and in both cases the snapshot keeps IsDirty set to
                    // true.
                    this.EntitySavedTooLarge();
                }
                catch (Exception ex)
                {
                    Log.WarnException(ex);
                }

                // The reload and the change message run after success, failure or an exception
                // alike, so the lists are refreshed from stored data whatever the save outcome
                // was.
                await ReloadAllDataObjects();
                _messenger.Send(new WorkspaceDefinitionChangedMessage(null));
            }
        }

        /// <summary>
        /// Each error helper below formats a resource string with the given name and shows it
        /// through _globalWindowManager. All of them pass the same null and 300 arguments to
        /// ErrorDialogViewModel.
        /// </summary>
        private void WorkspaceSaveFailed(string workspaceName)
        {
            string message = string.Format(PhoenixStrings.WorkspaceSaveFailedText, workspaceName);
            var customDialogVm = new ErrorDialogViewModel(PhoenixStrings.WorkspaceSaveFailedTitle, message, null, 300);

            _globalWindowManager.ShowErrorDialog(customDialogVm);
        }

        /// <summary>
        /// Same dialog pattern as the workspace save failure, using the delete title and text
        /// resources.
        /// </summary>
        private void WorkspaceDeleteFailed(string workspaceName)
        {
            string message = string.Format(PhoenixStrings.WorkspaceDeleteFailedText, workspaceName);
            var customDialogVm = new ErrorDialogViewModel(PhoenixStrings.WorkspaceDeleteFailedTitle, message, null, 300);

            _globalWindowManager.ShowErrorDialog(customDialogVm);
        }

        /// <summary>
        /// Same dialog pattern, formatted with the tab name instead of a workspace name.
        /// </summary>
        private void TabSaveFailed(string tabName)
        {
            string message = string.Format(PhoenixStrings.TabSaveFailedText, tabName);
            var customDialogVm = new ErrorDialogViewModel(PhoenixStrings.TabSaveFailedTitle, message, null, 300);

            this._globalWindowManager.ShowErrorDialog(customDialogVm);
        }

        /// <summary>
        /// Takes no name, because the title and text resources are shown unformatted.
        /// </summary>
        private void EntitySavedTooLarge()
        {
            var customDialogVm = new ErrorDialogViewModel(
                PhoenixStrings.EntityTooLargeSaveFailedTitle,
                PhoenixStrings.EntityTooLargeSaveFailedText,
                null, 300);

            this._globalWindowManager.ShowErrorDialog(customDialogVm);
        }

        /// <summary>
        /// Same dialog pattern as the tab save failure, using the delete resources.
        /// </summary>
        private void TabDeleteFailed(string tabName)
        {
            string message = string.Format(PhoenixStrings.TabDeleteFailedText, tabName);
            var customDialogVm = new ErrorDialogViewModel(
                PhoenixStrings.TabDeleteFailedTitle, message, null, 300);

            this._globalWindowManager.ShowErrorDialog(customDialogVm);
        }

        /// <summary>
        /// For each request, clears the shortcut on the first tab that holds it in the same scope
        /// and updates that tab. The tab passed as tabBeingSaved is excluded, so the tab claiming
        /// the shortcut keeps it. Only one tab per request is cleared even if several hold the
        /// shortcut.
        /// </summary>
        public async Task OverwriteTabShortcuts(
            List<OverwritePresetShortcutRequest> overwritePresetShortcutRequests,
            bool reloadTabsAfterSave = true,
            ITabDefinitionModel tabBeingSaved = null)
        {
            // An empty list returns before any reload, so no TabSavedMessage is sent; a null list
            // throws from Any().
            if (overwritePresetShortcutRequests.Any() == false)
            {
                return;
            }

            foreach (OverwritePresetShortcutRequest overwritePresetShortcutRequest in overwritePresetShortcutRequests)
            {
                ITabDefinitionModel tab;
                // Personal scope matches only non-global tabs whose owner is non-empty and equal
                // to the request owner; string.Equals on the owner is case-sensitive, so "Op1" and
                // "op1" are different owners.
                if (overwritePresetShortcutRequest.Type == PresetShortcutType.PersonalShortcut)
                {
                    // filter off of the string of each since the casing might be different and we don't want to disallow 2 different shortcuts based only on casing
                    tab = this._tabsThreadSafe.FirstOrDefault(t => (t.KeyboardShortcut == overwritePresetShortcutRequest.Shortcut)
                        && !t.SaveAsGlobalTab && !string.IsNullOrEmpty(t.Owner)
                        && t.Owner.Equals(overwritePresetShortcutRequest.Owner) && t != tabBeingSaved);
                }
                else if (overwritePresetShortcutRequest.Type == PresetShortcutType.GlobalShortcut)
                {
                    // Global scope ignores the owner, so a global shortcut clash is cleared
                    // whoever owns the other tab.
                    tab = this._tabsThreadSafe.FirstOrDefault(t => (t.KeyboardShortcut == overwritePresetShortcutRequest.Shortcut)
                                                                   && t.SaveAsGlobalTab && (t != tabBeingSaved));
                }
                else
                {
                    // Any other request type matches no tab, so the request is a no-op.
                    tab = null;
                }

                if (tab != null)
                {
                    // The shortcut is cleared in memory before the update; if UpdateTab returns
                    // false or throws, the tab stays without a shortcut locally and the error is
                    // only logged at debug level.
                    tab.KeyboardShortcut = null;
                    bool updateSuccess = false;
                    try
                    {
                        updateSuccess = await this.UpdateTab(tab);
                    }
                    catch (Exception exception)
                    {
                        Log.DebugException("Error updating tab.", exception);
                    }

                    // A client event is pushed only for global tabs whose update succeeded.
                    if (updateSuccess && tab.SaveAsGlobalTab)
                    {
                        PushClientTabEvents(tab.Name, "client/tab_modified");
                    }
                }
            }

            // Callers handling several saves can pass false to skip the full tab reload and the
            // TabSavedMessage that follows it.
            if (reloadTabsAfterSave)
            {
                await this.LoadTabsAndTabDefinitions(true);
                this._messenger.Send(new TabSavedMessage(null));
            }
        }

        /// <summary>
        /// Workspace counterpart of OverwriteTabShortcuts, with the same first-match rule per
        /// request. It has no excluded workspace, and it finishes with ReloadAllDataObjects
        /// whenever the list is non-empty.
        /// </summary>
        public async Task OverwriteWorkspaceShortcuts(
            List<OverwritePresetShortcutRequest> overwritePresetShortcutRequests)
        {
            if (overwritePresetShortcutRequests.Any() == false)
            {
                return;
            }

            foreach (OverwritePresetShortcutRequest overwritePresetShortcutRequest in overwritePresetShortcutRequests)
            {
                WorkspaceDefinitionModel workspace;
                // Personal matching needs a non-empty owner equal, case-sensitively, to the
                // request owner, and skips global workspaces.
                if (overwritePresetShortcutRequest.Type == PresetShortcutType.PersonalShortcut)
                {
                    // filter off of the string of each since the casing might be different and we don't want to disallow 2 different shortcuts based only on casing
                    workspace =
                        this._workspacesThreadSafe.FirstOrDefault(
                            t => (t.KeyboardShortcut == overwritePresetShortcutRequest.Shortcut) &&
                                 !t.SaveAsGlobalWorkspace && !string.IsNullOrEmpty(t.Owner) &&
                                 t.Owner.Equals(overwritePresetShortcutRequest.Owner));
                }
                else if (overwritePresetShortcutRequest.Type == PresetShortcutType.GlobalShortcut)
                {
                    // Global matching considers only global workspaces, regardless of owner.
                    workspace =
                        this._workspacesThreadSafe.FirstOrDefault(
                            t => (t.KeyboardShortcut == overwritePresetShortcutRequest.Shortcut) &&
                                 t.SaveAsGlobalWorkspace);
                }
                else
                {
                    workspace = null;
                }

                if (workspace != null)
                {
                    // Cleared before the update, so a failed or throwing update leaves the
                    // workspace without a shortcut in memory until the reload below.
                    workspace.KeyboardShortcut = null;
                    bool updateSuccess = false;
                    try
                    {
                        updateSuccess = await this.UpdateWorkspace(workspace.SerWorkspace);
                    }
                    catch (Exception exception)
                    {
                        Log.DebugException("Error updating workspace", exception);
                    }

                    // Only global workspaces that updated successfully push a client event.
                    if (updateSuccess && workspace.SaveAsGlobalWorkspace)
                    {
                        PushClientWorkspaceEvents(workspace.Name, "client/workspace_modified");
                    }
                }
            }

            // Request the latest data from the server to ensure we are using the latest versions...
            await ReloadAllDataObjects();
        }
        #endregion
        #region UserData
        /// <summary>
        /// Default overload that also sends the saving message before the data is written.
        /// </summary>
        public async Task SaveClientDataObject()
        {
            await SaveClientDataObject(true);
        }

        public async Task SaveClientDataObject(bool sendSavingMessage)
        {
            // Nothing is saved while no client data object is loaded, such as after logoff has set
            // it to null.
            if (_serClientDataObjectOriginal == null)
            {
                return;
            }

            // Listeners receive the saving message before plugin state is gathered and before
            // anything is written.
            if (sendSavingMessage)
            {
                _messenger.Send(new WorkspaceManagerSavingDataObjectMessage());
            }

            // Plugin state is awaited before the filters and tree state are copied into the data
            // object.
            await GetStateForPlugins();

            // Null or hint-text filters are stored as empty, so the placeholder is never persisted
            // as a search. Example: TabListFilter text equal to TabNameFilterHint is saved as "".
            if (TabListFilter.FilterText == null || TabListFilter.FilterText.Equals(PhoenixStrings.TabNameFilterHint))
            {
                TabListFilter.FilterText = string.Empty;
            }

            if (WorkspaceListFilter.FilterText == null || WorkspaceListFilter.FilterText.Equals(PhoenixStrings.WorkspaceNameFilterHint))
            {
                WorkspaceListFilter.FilterText = string.Empty;
            }

            // The add-new-tab filter is compared against the same tab-name hint as the tab list
            // filter.
            if (AddNewTabListFilter.FilterText == null || AddNewTabListFilter.FilterText.Equals(PhoenixStrings.TabNameFilterHint))
            {
                AddNewTabListFilter.FilterText = string.Empty;
            }

            // The three filter objects are assigned to the data object before it is saved below.
            _serClientDataObjectOriginal.TabListFilter = TabListFilter;
            _serClientDataObjectOriginal.WorkspaceListFilter = WorkspaceListFilter;
            _serClientDataObjectOriginal.AddNewTabListFilter = AddNewTabListFilter;

            // With a null or empty tree, the previously stored SourceTreeState is left as it was
            // rather than cleared.
            if (DataSourceTreeViewCollection?.Count > 0)
            {
                // A new dictionary is built on each save, so nodes no longer in the tree drop out
                // of the stored state.
                IDictionary<string, FolderTagState> treeNodeState = new Dictionary<string, FolderTagState>();
                BuildTreeNodeState(treeNodeState);

                _serClientDataObjectOriginal.SourceTreeState = treeNodeState;
            }

            // The write happens only after the filters and, when the tree has nodes, the tree
            // state have been assigned.
            await _serClientDataObjectOriginal.SaveAsync();
        }

        /// <summary>
        /// A null dictionary records nothing; otherwise each root node of
        /// DataSourceTreeViewCollection is walked.
        /// </summary>
        private void BuildTreeNodeState(IDictionary<string, FolderTagState> dictionary)
        {
            if (dictionary != null)
            {
                foreach (TreeNodeModel searchTreeNode in DataSourceTreeViewCollection)
                {
                    BuildTreeNodeState(dictionary, searchTreeNode);
                }
            }
        }
        /// <summary>
        /// Records expanded or collapsed state only for expandable nodes, and recurses only below
        /// them, so a non-expandable node hides its whole subtree. Dictionary.Add throws if two
        /// nodes produce the same state key.
        /// </summary>
        private void BuildTreeNodeState(IDictionary<string, FolderTagState> dictionary, TreeNodeModel searchTreeNode)
        {
            if (searchTreeNode.IsExpandable)
            {
                dictionary.Add(SourceTreeViewBuilder.GetTreeNodeStateKey(searchTreeNode), searchTreeNode.IsExpanded ? FolderTagState.Expanded : FolderTagState.Collapsed);

                foreach (TreeNodeModel childSearchTreeNode in searchTreeNode.Children)
                {
                    BuildTreeNodeState(dictionary, childSearchTreeNode);
                }
            }
        }

        /// <summary>
        /// Repopulates user data from the store while keeping the expander flags and the two list
        /// filters that were in memory before the reload. It then announces the reload through
        /// SendWorkspaceManagerReLoadedMessage.
        /// </summary>
        private async Task ReloadAllDataObjects()
        {
            if (_serClientDataObjectOriginal == null)
            {
                return;
            }

            // Expander flags are captured before PopulateUserData. Example: if IsTagsExpanded was
            // true and reads false after the reload, it is set back to true.
            bool isWatchedExpanded = _serClientDataObjectOriginal.UserPreferences.IsWatchedExpanded;
            bool isTagsExpanded = _serClientDataObjectOriginal.UserPreferences.IsTagsExpanded;
            bool isDetailsExpanded = _serClientDataObjectOriginal.UserPreferences.IsDetailsExpanded;
            bool isLinkedDataSourcesExpanded = _serClientDataObjectOriginal.UserPreferences.IsLinkedDataSourcesExpanded;

            // client data object files have an annoying behavior of losing data associated with filters on save if the values need to be initialized
            var tempTabs = TabListFilter;
            // Only the tab and workspace list filters are held across the reload;
            // AddNewTabListFilter takes whatever PopulateUserData leaves.
            var tempWorkspaces = WorkspaceListFilter;

            await PopulateUserData();

            // In the case of the source list expander properties, sometimes these values get clobbered in the PopulateUserData 
            if (_serClientDataObjectOriginal != null)
            {
                // Each flag is written back only when it differs from the captured value.
                if (_serClientDataObjectOriginal.UserPreferences.IsWatchedExpanded != isWatchedExpanded)
                {
                    _serClientDataObjectOriginal.UserPreferences.IsWatchedExpanded = isWatchedExpanded;
                }

                if (_serClientDataObjectOriginal.UserPreferences.IsTagsExpanded != isTagsExpanded)
                {
                    _serClientDataObjectOriginal.UserPreferences.IsTagsExpanded = isTagsExpanded;
                }

                if (_serClientDataObjectOriginal.UserPreferences.IsDetailsExpanded != isDetailsExpanded)
                {
                    _serClientDataObjectOriginal.UserPreferences.IsDetailsExpanded = isDetailsExpanded;
                }

                if (_serClientDataObjectOriginal.UserPreferences.IsLinkedDataSourcesExpanded != isLinkedDataSourcesExpanded)
                {
                    _serClientDataObjectOriginal.UserPreferences.IsLinkedDataSourcesExpanded = isLinkedDataSourcesExpanded;
                }
            }

            // The filter objects captured before the reload are reassigned after it.
            TabListFilter = tempTabs;
            WorkspaceListFilter = tempWorkspaces;

            // Sent after the flags and filters are restored, so receivers see the restored values.
            SendWorkspaceManagerReLoadedMessage(true);
        }

        /// <summary>
        /// Cancelling both token sources stops the tab and workspace loading loops at their next
        /// iteration check, before the shared lists are cleared under them.
        /// </summary>
        private void UserLogoffMessageReceived(UserLogoffMessage msg)
        {
            // Stop loading tabs in the next foreach loop iteration
            this._tabsLoadingTokenSource.Cancel();
            this._workspacesLoadingTokenSource.Cancel();

            // With both data objects null, SaveClientDataObject and ReloadAllDataObjects return
            // immediately until user data is loaded again.
            _serClientDataObject = null;
            _serClientDataObjectOriginal = null;
            this._tabsThreadSafe.Clear();
            this._workspacesThreadSafe.Clear();
            this._predefinedLayoutDefinitions.Clear();
            this._customLayoutDefinitions.Clear();
            this.ActiveWorkspace = null;

            this.OriginalWorkspaces?.Clear();
        }

        /// <summary>
        /// An empty or null display string returns without a request. Otherwise one request is
        /// built, scoped global or personal by isGlobal, and handed to both the workspace and the
        /// tab overwrite methods.
        /// </summary>
        private void RemoveKeyboardShortcut(string keyboardShortcutDisplayString, bool isGlobal, string owner)
        {
            if (string.IsNullOrEmpty(keyboardShortcutDisplayString))
            {
                return;
            }

            var overwritePresetShortcutRequest = new OverwritePresetShortcutRequest()
            {
                Shortcut = keyboardShortcutDisplayString,
                Type = isGlobal ? PresetShortcutType.GlobalShortcut : PresetShortcutType.PersonalShortcut,
                Owner = owner
            };

            var shortcutRequests = new List<OverwritePresetShortcutRequest>();
            shortcutRequests.Add(overwritePresetShortcutRequest);

            OverwriteWorkspaceShortcuts(shortcutRequests);
            OverwriteTabShortcuts(shortcutRequests);
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Builds a workspace snapshot from the open windows in the order given by
        /// GetSortedWindows. That order becomes each window's ZIndex, and tab, full-screen and
        /// prime windows are each handled differently.
        /// </summary>
        private ISerWorkspace GetWindowsDefinitionOfCurrentWorkspace()
        {
            ISerWorkspace workspace = CreateWorkspace();
            // The prime window entry starts empty and is filled in only when a PrimeWindow or a
            // docked tab window is found.
            workspace.PrimeWindow = this._serClientDataObject?.NewWindow();
            workspace.Windows = new List<ISerWindow>();

            IEnumerable<Window> sortedWindows = _globalWindowManager.GetSortedWindows();
            // The sorted windows are materialized once so IndexOf can give each window its
            // position without enumerating the sequence again.
            IList<Window> windows = sortedWindows as IList<Window> ?? sortedWindows.ToList();
            foreach (Window window in windows)
            {
                // Exact type comparison, so subclasses of TabWindow are not handled by this
                // branch.
                if (window.GetType() == typeof(TabWindow))
                {
                    var tabWindow = (TabWindow)window;
                    var visualContainer = tabWindow.DockableWindowContent.Content as ISeViewBase;
                    // Windows without a view, view model or active window are logged and left out
                    // of the snapshot.
                    if (visualContainer == null)
                    {
                        Log.Debug("null tabContainer");
                        continue;
                    }

                    var tabContainerViewModel = visualContainer.DataContext as TabContainerViewModelBase;
                    if (tabContainerViewModel == null)
                    {
                        Log.Debug("null tabContainerViewModel");
                        continue;
                    }

                    ISerWindow activeWindow = tabContainerViewModel.ActiveWindow;

                    if (activeWindow == null)
                    {
                        Log.Debug("null activeWindow");
                        continue;
                    }

                    // The saved window reuses the Id of the container's active window.
                    ISerWindow serWindow = _serClientDataObject.NewWindow();
                    serWindow.Id = activeWindow.Id;

                    serWindow.WindowState = EnumExtensions.ToDranetiaWindowState(tabWindow.WindowState);
                    // Maximized or minimized windows store their RestoreBounds position, while
                    // Height and Width are read from the window itself in every state.
                    if (tabWindow.WindowState == WindowState.Normal)
                    {
                        serWindow.Top = tabWindow.Top;
                        serWindow.Left = tabWindow.Left;
                    }
                    else
                    {
                        serWindow.Top = tabWindow.RestoreBounds.Top;
                        serWindow.Left = tabWindow.RestoreBounds.Left;
                    }

                    // Example: a window third in sorted order gets ZIndex 2.
                    serWindow.ZIndex = windows.IndexOf(window);
                    serWindow.Height = tabWindow.Height;
                    serWindow.Width = tabWindow.Width;
                    serWindow.SelectedTabIndex = activeWindow.SelectedTabIndex;
                    serWindow.IsFullScreenTabMode = tabWindow.IsFullScreenTabMode;

                    foreach (TabViewModelBase tabViewModel in tabContainerViewModel.TabViewModels)
                    {
                        var tabVm = tabViewModel as TabViewModel;

                        if (tabVm != null)
                        {
                            // In sync mode a single playback state is read once and written to the
                            // tab and to every video cell in the sync group, so they share one
                            // position.
                            if (tabVm.CurrentSyncPlaybackManager != null && tabVm.CurrentSyncPlaybackManager.IsSyncModeEnabled)
                            {
                                var playbackState = tabVm.CurrentSyncPlaybackManager.GetPlaybackState();
                                tabVm.TabDefinition.Tab.SyncPlaybackState = playbackState;

                                var videoViewModels = tabVm.CellViewModels.OfType<VideoCellViewModelBase>().Where(t => t.TucsonController != null && t.TucsonController.IsPartOfSyncPlaybackGroup);
                                foreach (var viewModel in videoViewModels)
                                {
                                    viewModel.CellInfo.SyncPlaybackState = playbackState;
                                }
                            }

                            // Every video cell with a playback manager records its own playback
                            // state, and BackupPtzState runs on each video cell whether or not it
                            // has one.
                            foreach (VideoCellViewModelBase cell in tabVm.CellViewModels.OfType<VideoCellViewModelBase>())
                            {
                                if (cell.PlaybackManager != null)
                                {
                                    var playbackState = cell.PlaybackManager.GetPlaybackState();
                                    cell.CellInfo.SinglePlaybackState = playbackState;
                                }

                                cell.BackupPtzState();
                            }
                        }

                        // tabVm is null for view models that are not TabViewModel, such as monitor
                        // wall tabs, so PrepareForSerialization receives null for those.
                        tabViewModel.TabDefinition.PrepareForSerialization(tabVm);
                        var serTab = tabViewModel.TabDefinition.Tab;

                        var monitorWallTabViewModel = tabViewModel as MonitorWallTabViewModel;

                        // Tabs that are not monitor wall tabs, or have no selected wall, store a
                        // null wall Id.
                        serTab.SelectedMonitorWallId = monitorWallTabViewModel?.SelectedMonitorWall?.MultiSystemUniqueId;

                        serWindow.Tabs.Add(serTab);
                    }

                    // When the prime panel is docked in this tab window, the prime entry takes
                    // this window's ZIndex and dock position; a non-zero ZIndex is only logged.
                    if (PrimeDockManager.IsPrimeHere(window as ICanDockPrime))
                    {
                        if (serWindow.ZIndex != 0)
                        {
                            Log.DebugFormat("Z-Index Issue : Z-Index should be 0 for docked tab window. Z-Index is {0}", serWindow.ZIndex);
                        }
                        workspace.PrimeWindow.ZIndex = serWindow.ZIndex;
                        PrimeDockPosition position = ((TabWindowViewModel)tabWindow.DataContext).PrimeDockPosition;

                        workspace.PrimeWindow.DockPosition = position;
                        serWindow.DockPosition = position;
                    }

                    workspace.Windows.Add(serWindow);

                    // A visible window with a selected cell becomes the active window; a later
                    // window in sort order that also qualifies overwrites the Id, so the last one
                    // wins.
                    if (tabWindow.WindowState != WindowState.Minimized && tabContainerViewModel != null && tabContainerViewModel.TabViewModels != null)
                    {
                        foreach (TabViewModelBase tvm in tabContainerViewModel.TabViewModels)
                        {
                            if (tvm.HasSelectedCell)
                            {
                                workspace.ActiveWindowId = serWindow.Id;
                                break;
                            }
                        }
                    }
                }
                else if (window.GetType() == typeof(FullScreenWindow))
                {
                    // Full-screen windows get a new Guid on every snapshot and store only their
                    // restore position, ZIndex, type and the one tab shown.
                    var fullScreenWindow = (FullScreenWindow)window;
                    var tabView = fullScreenWindow.FullScreenWindowContent.Content as TabView;
                    if (tabView == null)
                    {
                        Log.Debug("null tabView");
                        continue;
                    }

                    var tabViewModel = tabView.DataContext as TabViewModel;
                    if (tabViewModel == null)
                    {
                        Log.Debug("null tabViewModel");
                        continue;
                    }

                    ISerWindow serWindow = _serClientDataObject.NewWindow();
                    serWindow.Id = Guid.NewGuid();
                    serWindow.Top = fullScreenWindow.RestoreBounds.Top;
                    serWindow.Left = fullScreenWindow.RestoreBounds.Left;
                    serWindow.ZIndex = windows.IndexOf(window);
                    serWindow.WindowType = WindowType.FullScreen;

                    serWindow.Tabs.Add(tabViewModel.TabDefinition.Tab);

                    workspace.Windows.Add(serWindow);
                    if (tabViewModel != null && tabViewModel.CellViewModels != null)
                    {
                        // Any selected cell makes this full-screen window the active one,
                        // replacing an earlier choice.
                        if (tabViewModel.CellViewModels.Count(t => t.IsSelected) != 0)
                        {
                            workspace.ActiveWindowId = serWindow.Id;
                        }
                    }
                }
                else if (window.GetType() == typeof(PrimeWindow))
                {
                    // Prime window size and position are read directly, without RestoreBounds, so
                    // a maximized prime stores its maximized bounds.
                    var primeWindow = window;
                    workspace.PrimeWindow.WindowState = EnumExtensions.ToDranetiaWindowState(primeWindow.WindowState);
                    workspace.PrimeWindow.Height = primeWindow.Height;
                    workspace.PrimeWindow.Width = primeWindow.Width;
                    workspace.PrimeWindow.Top = primeWindow.Top;
                    workspace.PrimeWindow.Left = primeWindow.Left;
                    workspace.PrimeWindow.ZIndex = windows.IndexOf(window);
                    workspace.PrimeWindow.SelectedTabIndex = 0;  //There is only one tab container for prime, hence tabindex will always be 0
                }
            }
            // Identity, name and flags are not set here; SaveWorkspaceChangesAsync copies them
            // from the stored workspace.
            return workspace;
        }
        #endregion
    }
}
