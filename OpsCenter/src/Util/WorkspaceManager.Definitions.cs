/*
 * Keeps the manager's thread-safe lists of tab and workspace definition models in step with data
 * objects fetched through the security manager's system, and opens workspaces from the UI.
 * Workspace loading cancels any load still running, waits on a semaphore so only one load runs at
 * a time, parses each data object on the thread pool and caches the results in OriginalWorkspaces,
 * then rebuilds _workspacesThreadSafe under its lock. Deletions look up a local model, delete the
 * backing object and push a client event for global items. CreateWindow and CreateCell depend on
 * _serClientDataObject, which GetClientDataObject fills.
 */
namespace Dranetia.Phoenix.UI.Util
{
    using GalaSoft.MvvmLight.Messaging;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Serenity;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Resources.Custom;
    using Dranetia.Phoenix.Common.Dialogs;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Phoenix.Common.Threading;
    using Dranetia.Phoenix.Shared.Util;
    using Dranetia.Phoenix.UI.FullScreen;
    using Dranetia.Phoenix.UI.Tab;
    using Dranetia.Phoenix.UI.Login;
    using Dranetia.Phoenix.UI.Util.Keyboard;
    using Dranetia.Phoenix.UI.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Dranetia.Phoenix.UI.Util.Messages;
    using Dranetia.Phoenix.Common.Commands;
    using Dranetia.Serenity.Resources;
    using System.Windows;
    using System.Windows.Media.Animation;

    public partial class WorkspaceManager : IWorkspaceManager
    {

        /// <summary>
        /// Passing false skips the broadcast; the default sends a WorkspaceManagerReLoadedMessage
        /// through the shared messenger.
        /// </summary>
        private void SendWorkspaceManagerReLoadedMessage(bool sendMessage = true)
        {
            if (sendMessage)
            {
                _messenger.Send(new WorkspaceManagerReLoadedMessage());
            }
        }

        /// <summary>
        /// The lookup uses IsEquivalentTo rather than reference equality, so the argument can be a
        /// different instance from the stored model. The local definition is removed before the
        /// remote delete is awaited, so it stays removed even when DeleteTab returns false.
        /// </summary>
        public async Task DeleteTabDefinitionAndTab(TabDefinitionModel deletedTabDefinitionModel)
        {
            var tabDefinitionModel = _tabsThreadSafe.FirstOrDefault(t => deletedTabDefinitionModel.IsEquivalentTo(t));
            if (tabDefinitionModel != null)
            {
                RemoveTabDefinition(tabDefinitionModel);

                // The && short-circuits after the await, so DeleteTab always runs; the tab_removed
                // event is pushed only when the delete succeeded and the tab was saved as global.
                if (await DeleteTab(deletedTabDefinitionModel.Tab) && deletedTabDefinitionModel.SaveAsGlobalTab)
                {
                    PushClientTabEvents(deletedTabDefinitionModel.Tab.Name, "client/tab_removed");
                }
            }
        }

        private bool RemoveTabDefinition(TabDefinitionModel tabDefinition)
        {
            return _tabsThreadSafe.Remove(tabDefinition);
        }

        /// <summary>
        /// A match needs both the definition Id and the underlying SerWorkspace Id to agree. Unlike
        /// tab deletion, the local model is removed only after the remote delete succeeds; on
        /// failure WorkspaceDeleteFailed gets the name and the list is left unchanged.
        /// </summary>
        public async Task DeleteWorkspaceDefinitionAndWorkspace(WorkspaceDefinitionModel deletedWorkspaceDefinitionModel)
        {
            var workspaceDefinitionModelToDelete = _workspacesThreadSafe.FirstOrDefault(w => deletedWorkspaceDefinitionModel.Id == w.Id &&
                deletedWorkspaceDefinitionModel.SerWorkspace.Id == w.SerWorkspace.Id);

            if (workspaceDefinitionModelToDelete != null)
            {

                if (!(await DeleteWorkspace(workspaceDefinitionModelToDelete.SerWorkspace)))
                {
                    WorkspaceDeleteFailed(deletedWorkspaceDefinitionModel.Name);
                }
                else
                {
                    RemoveWorkspace(workspaceDefinitionModelToDelete);

                    if (deletedWorkspaceDefinitionModel.SaveAsGlobalWorkspace)
                    {
                        PushClientWorkspaceEvents(deletedWorkspaceDefinitionModel.Name, "client/workspace_removed");
                    }
                }

            }
        }

        private bool RemoveWorkspace(WorkspaceDefinitionModel workspace)
        {
            return _workspacesThreadSafe.Remove(workspace);
        }

        private async Task LoadWorkspaceAndWorkspaceDefinitionModels()
        {
            // Cancelling before waiting lets a load that holds the semaphore see
            // IsCancellationRequested at its next check, return and release it, so this call does
            // not wait for a whole stale load.
            _workspacesLoadingTokenSource.Cancel();
            await _loadWorkspacesSemaphore.WaitAsync();
            try
            {
                // The new token source is created only once the semaphore is held, so the running
                // load always owns the current token and a later call cancels exactly this one.
                _workspacesLoadingTokenSource = new CancellationTokenSource();
                var cancellationToken = _workspacesLoadingTokenSource.Token;
                var serSystem = _securityManager.SerSystem;

                ISerDataObjects serWorkspaces = null;
                // Reset before the fetch, so after a failed fetch OriginalWorkspaces is empty
                // while _workspacesThreadSafe still holds the previous models.
                OriginalWorkspaces = new List<ISerWorkspace>();

                try
                {
                    serWorkspaces = await serSystem.GetSerDataObjectsAsync("com.dranetia.oc.workspace");
                }
                catch (Exception e)
                {
                    // A failed fetch is logged and the method returns; the finally block still
                    // releases the semaphore.
                    Log.DebugException(e);
                    return;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    Log.Info("Loading workspaces canceled.");
                    return;
                }

                // A null result or null Items is treated as an empty sequence, giving an empty
                // workspace list after the rebuild.
                foreach (var serDataObject in serWorkspaces?.Items ?? Enumerable.Empty<ISerDataObject>())
                {
                    try
                    {
                        // Parsing runs on the thread pool; an object that fails to parse is logged
                        // and skipped while the loop goes on with the rest.
                        var serWorkspace = await Task.Run(() => SerWorkspace.ParseDataObject(serDataObject));
                        // We need to cache the orginal workspaces coming in order to clear the "last loaded" flag once
                        // we close one.  In order to clear the "dirty" flag, we have to change the SerWorkspace object
                        // and the only way is to get the original SerWorkspace object out of the list
                        OriginalWorkspaces.Add(serWorkspace);
                    }
                    catch (Exception e)
                    {
                        Log.DebugException(e);
                    }

                    // Checked after every item, so a cancelled load returns before the rebuild and
                    // the shared list keeps its old contents rather than a partial set.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        Log.Info("Loading workspaces canceled.");
                        return;
                    }
                }

                try
                {
                    // Clearing and refilling under the collection's own lock means code taking the
                    // same lock sees either the old list or the complete new one, never a
                    // half-built one.
                    lock (_workspacesThreadSafe.Lock)
                    {
                        _workspacesThreadSafe.Clear();
                        foreach (var serWorkspace in OriginalWorkspaces)
                        {
                            var workspaceDefinitionModel = new WorkspaceDefinitionModel(serWorkspace, CurrentUser, serSystem);
                            _workspacesThreadSafe.Add(workspaceDefinitionModel);
                        }
                    }

                    // With no active workspace, the user's default is looked up; if it was saved
                    // from another workspace (SavedFromId not empty), the cached original with
                    // that Id is flagged dirty and last loaded. With an active workspace, only the
                    // matching definition model is flagged last loaded.
                    if (ActiveWorkspace == null)
                    {
                        var defaultWorkspace = FindDefaultWorkspaceForCurrentUser();

                        if (defaultWorkspace != null && defaultWorkspace.SerWorkspace.SavedFromId != Guid.Empty)
                        {
                            var workspace = OriginalWorkspaces.Where(ws => ws.Id.Equals(defaultWorkspace.SerWorkspace.SavedFromId))
                                .FirstOrDefault();
                            if (workspace != null)
                            {
                                // this makes it so that the OpenWorkspaces method knows that this is the active
                                // workspace, but that we want to save it and do a new LoadWorkspace.  Doing this 
                                // so that we get new tabs with new Ids.
                                // This will NOT set the LastLoaded flag on the OUTSIDE (for display purposes),
                                // because LastLoaded was not set on the workspace that we passed in originally
                                workspace.IsDirty = true;
                                workspace.LastLoaded = true;
                            }
                        }
                    }
                    else
                    {
                        var workspace = _workspacesThreadSafe
                            .Where(ws => ws.Id == ActiveWorkspace.Id).FirstOrDefault();
                        if (workspace != null)
                        {
                            workspace.LastLoaded = true;
                        }
                    }
                }
                catch (Exception x)
                {
                    // Errors while rebuilding or flagging are logged and not rethrown, so callers
                    // cannot tell a partial rebuild from a full one.
                    Log.DebugException(x);
                }
            }
            finally
            {
                _loadWorkspacesSemaphore.Release();
            }
        }

        /// <summary>
        /// Returns an empty list when the fetch fails or finds nothing; data objects with null Data
        /// are skipped. Because the catch wraps the whole loop, one parse error stops it and the
        /// tabs parsed so far are returned.
        /// </summary>
        private async Task<IList<ISerTab>> GetTabDataObjects()
        {
            var serTabs = new List<ISerTab>();
            try
            {

                var serTabDataObjects = await _securityManager.SerSystem.GetSerDataObjectsAsync(SerTab.CLIENT_TYPE);

                if (serTabDataObjects != null && serTabDataObjects.Items.Count > 0)
                {
                    foreach (var serDataObject in serTabDataObjects.Items)
                    {
                        if (serDataObject.Data != null)
                        {
                            var serTab = await Task.Run(() => SerTab.ParseDataObject(serDataObject));
                            serTabs.Add(serTab);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            return serTabs;
        }

        /// <summary>
        /// Fetches all tab data objects again on every call and parses them in order until a
        /// SavedID equals savedId, returning the raw data object rather than the parsed tab.
        /// Returns null when nothing matches or any step throws.
        /// </summary>
        private async Task<SerDataObject> FindSerDataObjectForTabBySavedId(Guid savedId)
        {
            try
            {

                var serTabDataObjects = await _securityManager.SerSystem.GetSerDataObjectsAsync(SerTab.CLIENT_TYPE);

                if (serTabDataObjects != null && serTabDataObjects.Items.Count > 0)
                {
                    foreach (var serDataObject in serTabDataObjects.Items)
                    {
                        var serTab = await Task.Run(() => SerTab.ParseDataObject(serDataObject));

                        if (serTab.SavedID.Equals(savedId))
                        {
                            return serDataObject;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            return null;
        }

        private async Task<ISerClientDataObject> GetClientDataObject()
        {
            try
            {

                // The query is keyed by the client id as a string; only the first returned item is
                // used.
                var result = await _serUser.GetSerDataObjectsAsync(Constants.PhoenixClientId.ToString(), true);
                if (result?.Items?.Any() ?? false)
                {
                    var dataObject = result.Items[0];
                    _serClientDataObject = dataObject.GetClientDataObject();
                }
                else
                {
                    // With no stored object, a fresh client data object is built for the same
                    // client id, so CreateWindow and CreateCell work afterwards.
                    _serClientDataObject = new SerClientDataObject(null, Constants.PhoenixClientId);
                }
            }
            catch (Exception e)
            {
                // On an exception the field keeps whatever it held before, possibly null, and that
                // value is returned.
                Log.DebugException(e);
            }

            return _serClientDataObject;
        }

        private void PopulateObservableModels()
        {
            // Both collections are cleared and refilled inside one dispatched action, and only
            // layouts whose IsAccessable is true are added. Predefined layouts become
            // PredefinedTabDefinitionModel and custom layouts TabDefinitionModel, each with a new
            // tab from CreateTab.
            _dispatcher.Dispatch(() =>
            {
                _predefinedLayoutDefinitions.Clear();
                foreach (ISerCellGridDefinition tabDefinition in _layoutManager.PredefinedLayouts.Where(l => l.IsAccessable))
                {
                    _predefinedLayoutDefinitions.Add(new PredefinedTabDefinitionModel(CreateTab(tabDefinition), tabDefinition, 
                        CurrentUser, _securityManager, this, _keyboardShortcutManager, _loginManager));
                }

                _customLayoutDefinitions.Clear();
                foreach (ISerCellGridDefinition tabDefinition in _layoutManager.CustomLayouts.Where(l => l.IsAccessable))
                {
                    _customLayoutDefinitions.Add(new TabDefinitionModel(CreateTab(tabDefinition),tabDefinition, 
                        CurrentUser, _securityManager, this, _keyboardShortcutManager, _loginManager));
                }
            });
        }

        private WindowContext CreateWindowContextByISerWindow(ISerWindow serWindow)
        {
            var windowViewModelContext = new ViewModelContext();
            // The view model reads the source window from the context under the "serWindow" key;
            // the geometry and the enum state, cast to int, are copied onto the context.
            windowViewModelContext.AddOrSetParam("serWindow", serWindow);
            return new WindowContext(windowViewModelContext)
            {
                Left = serWindow.Left,
                Top = serWindow.Top,
                Height = serWindow.Height,
                Width = serWindow.Width,
                WindowState = (int)serWindow.WindowState
            };
        }

        private async Task CloseOpenedWindows()
        {
            // Tab windows are closed and awaited before full-screen windows are closed.
            await _globalWindowManager.CloseOpenedWindows<TabWindow>(true);
            await _globalWindowManager.CloseOpenedWindows<FullScreenWindow>(true);
        }

        #region ISerWorkspaceManager implementation
        public ISerWorkspace CreateWorkspace()
        {
            // Owner is null when no user is set.
            return new SerWorkspace() { Owner = _serUser?.UPN };
        }

        public ISerWindow CreateWindow()
        {
            // Null until GetClientDataObject has run at least once and set the field.
            if (_serClientDataObject == null)
            {
                return null;
            }
            return _serClientDataObject.NewWindow();
        }

        public ISerCell CreateCell()
        {
            if (_serClientDataObject == null)
            {
                return null;
            }
            return _serClientDataObject.NewCell();
        }

        public void TurnOffWindowAnimation()
        {
        }

        public void OpenWorkspace(ISerWorkspace workspace)
        {
            // Unless the "recallWorkspaceWarning" key has been disabled, the user picks in a
            // dialog: keep windows (stores true and loads with true), cancel, or close windows
            // (stores false and loads with the default). The load runs only inside the chosen
            // button's command.
            if (!IsWarningMessageDisabled("recallWorkspaceWarning"))
            {
                var confirmationDialogViewModel =
                    new ConfirmationDialogViewModel(PhoenixStrings.RecallWorkspaceWarningTitle,
                        PhoenixStrings.RecallWorkspaceWarning, null,
                        "recallWorkspaceWarning", new[]
                                                  {
                            new DialogButtonModel(PhoenixStrings.KeepOpenWindowsButtonTitle,
                                                      new StrongActionRelayCommand(async param =>
                                                                              {
                                                                                  UserPreferences.KeepOpenWindows =
                                                                                      true;
                                                                                  await LoadWorkspace(workspace, true);
                                                                              })),
                            new DialogButtonCancel(PhoenixStrings.CancelButton),
                                new DialogButtonModel(PhoenixStrings.CloseOpenWindowsButtonTitle,
                                                      new StrongActionRelayCommand(async param =>
                                                                              {
                                                                                  UserPreferences.KeepOpenWindows =
                                                                                      false;
                                                                                  await LoadWorkspace(workspace);
                                                                              }))
                                                  });
                _globalWindowManager.ShowConfirmationDialog(confirmationDialogViewModel);
                // DoNotShowThisWarning is read right after ShowConfirmationDialog returns; when
                // set, the key is disabled so later calls take the branch without a dialog.
                if (confirmationDialogViewModel.DoNotShowThisWarning)
                {
                    DisableWarningMessage(confirmationDialogViewModel.WarningKey).RunAsync();
                }
            }
            else
            {
                // Without the dialog the stored preference decides, and null preferences fall
                // through to the close-windows load.
                if (UserPreferences != null && UserPreferences.KeepOpenWindows)
                {
                    // Started with RunAsync and not awaited, since OpenWorkspace itself is
                    // synchronous.
                    LoadWorkspace(workspace, true).RunAsync();
                }
                else
                {
                    LoadWorkspace(workspace).RunAsync();
                }
            }
        }

        #endregion
    }
}
