using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using NodaTime;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Shared;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Events;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Services;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom.Messages;
using LayoutType = Dranetia.Serenity.Interfaces.Custom.LayoutType;
using System.Diagnostics;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Tab View Model
    /// </summary>
    public partial class TabViewModel : TabViewModelBase, IDropTarget, ICellParentTabViewModel, ICustomTabControlViewModel
    {
        /// <summary>
        /// This method is used to check if a maximized window should check the connection type of the cell being opened 
        /// and whether it should start in PTZ mode.  This boolean gets set to true inside the WindowViewModel..ctor 
        /// when OpsCenter.MainWindow is being created so only maximized windows should set it true.
        /// </summary>
        private async Task CheckAutoPtz()
        {
            // One-shot flag. It is cleared before any await, so a ReloadTabAsync that runs later
            // skips the PTZ check even if the data source lookup below fails.
            if (IsNewWindowCheckAutoPtz)
            {
                // Reset to false in case ReloadTabAsync is called.
                IsNewWindowCheckAutoPtz = false;

                var maximizedCell = FindSelected();
                if (maximizedCell != null)
                {
                    var dataSource = await _securityManager.Repository.GetDataSourceAsync(maximizedCell.CellInfo.DataSourceID);
                    if (maximizedCell.ShouldDataSourceStartInPtzMode(dataSource))
                    {
                        // only Video Cells show start in PTZ so cast to type VideoCellViewModelBase.
                        if (maximizedCell is VideoCellViewModelBase vm)
                        {
                            // Activation is queued at Background priority, so it runs after
                            // pending layout and input work on the dispatcher.
                            await Dispatcher.InvokeAsync(vm.ExecuteActivatePtzCommand, DispatcherPriority.Background);
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        /// <remarks>As the legacy Investigations still unload first, the scope of unloading content also remains the
        /// same, just wrapped in order to utilize awaits. Legacy side effects of unloading cells for Investigations:
        /// <list type="bullet"><item>Sets the active view to 0 if this tab is being unloaded and was the active view. This 
        /// is so the newly focused tab does not have its index reset if the view with the old tab is unloaded
        /// afterwards.</item></list></remarks>
        public override async Task UnloadTabAsync()
        {
            Log.DebugFormat1("\"{0}\"", DisplayName);
            try
            {
                _isUnloading = true;
                if (TabModeViewModel != null)
                {
                    await TabModeViewModel.UnloadTabModeAsync();
                }

                CurrentSyncPlaybackManager.BackupSyncPlaybackState();

                // Select with an async lambda starts each cell's unload at once, and ToList forces
                // every one to start before the collection is cleared below. The unload and
                // Cleanup sit in finally, so a cell is still unloaded if leaving the sync group
                // throws.
                var unloadTasks = CellViewModels.Select(async (vm) =>
                    {
                        try
                        {
                            if (vm is ICanDoPlayback cdp)
                            {
                                CurrentSyncPlaybackManager?.LeaveSyncPlaybackGroup(cdp, false, false);
                            }
                        }
                        finally
                        {
                            await vm.UnloadCellContentAsync();
                            vm.Cleanup();
                        }
                    })
                    .ToList();

                // Safe to clear here because each lambda already holds its own view model
                // reference.
                ClearCellViewModels();

                // Must dispatch to prevent a tab from being handled twice on a new window created from a tay drop.
                await await Dispatcher.InvokeAsync(() => Task.WhenAll(unloadTasks));
            }
            finally
            {
                // Cleared even if a tab mode or cell unload throws, so the tab is never left
                // flagged as unloading.
                _isUnloading = false;
            }
        }

        /// <inheritdoc />
        protected override async Task ReloadTabAsyncInternal()
        {
            // Snapshot, because CellViewModels changes inside the loop through
            // RemoveCellViewModelAt and AddCellViewModel.
            var oldViewModels = new List<CellViewModelBase>(CellViewModels);
            var visibleViewModels = new List<CellViewModelBase>();

            // Backed up before any cell is unloaded, so the restore at the end of the reload has a
            // state to return to.
            CurrentSyncPlaybackManager?.BackupSyncPlaybackState();

            var serTab = TabDefinition.Tab;
            var selectedIndex = serTab.ActiveCellIndex;

            // Deselect the cells to prevent the maximized cell being changed when we reload the tab.
            oldViewModels.ForEach(vm => vm.IsSelected = false);

            // Remove any collab cells that may be left over from a multi-cell investigation.
            if (TabModeViewModel is SequenceTabModeViewModel)
            {
                // Example: 4 view models and 6 stored cells removes the cells at indices 4 and 5,
                // leaving one cell per existing view model.
                var index = oldViewModels.Count;
                while (serTab.Cells.Count > index)
                {
                    serTab.Cells.RemoveAt(index);
                }
            }

            foreach (var cellDefinition in CurrentLayout.Cells)
            {
                var cellIndex = (int)cellDefinition.Index;
                // Existing view models are matched to layout slots by index, not by cell identity.
                var vm = oldViewModels.FirstOrDefault(v => v.CellDefinition.Index == cellIndex);

                ISerCell cell;
                // Cell source order: the existing view model's cell, then the stored cell at that
                // index, then a newly created cell appended to the tab.
                if (vm != null)
                {
                    cell = vm.CellInfo;
                }
                else if (serTab.Cells.Count > cellIndex)
                {
                    cell = serTab.Cells.ElementAtOrDefault(cellIndex);
                }
                else
                {
                    cell = WorkspaceManager.CreateCell();
                    serTab.Cells.Add(cell);
                }

                // Cell may not contain a index that corresponds to the layout change. This is true for collab cells
                // added to a multi cell investigation viewmodel that get force loaded, as the sequencer is not
                // tracking those cells.
                if (oldViewModels.Count > cellIndex && (vm?.CellInfo?.Id == cell.Id))
                {
                    // A view model whose index and cell id both match is kept. Only its content is
                    // unloaded, without Cleanup, and it is loaded again with the other visible
                    // cells.
                    vm.CellDefinition = cellDefinition;
                    vm.CellLocationChanged(CurrentLayout);

                    // Work around a bug where ReattachControl will just not reattach because we're too quick.
                    // This really should be fixed in the underlying code, but UpdateOverlay is precious and I
                    // haven't figured out why quite yet.
                    await await Dispatcher.InvokeAsync(async () =>
                    {
                        await vm.UnloadCellContentAsync(false);
                        visibleViewModels.Add(vm);
                    }, DispatcherPriority.Normal);
                    continue;
                }

                // This section cleans up the cell view models in existing tabs and need to be run on the UI thread to prevent 
                // trying to cleanup view models that are currently being used on other tabs.
                if (vm != null)
                {
                    // Stale view models are unloaded and cleaned up on the UI thread before they
                    // are removed from the collection.
                    await await Dispatcher.InvokeAsync(async () =>
                    {
                        await vm.UnloadCellContentAsync(false);
                        vm.Cleanup();
                    }, DispatcherPriority.Normal);

                    // IndexOf returns -1 if the view model is no longer in the collection, so the
                    // removal is skipped.
                    var removedCell = CellViewModels.IndexOf(vm);
                    if (removedCell >= 0)
                    {
                        RemoveCellViewModelAt(removedCell, true);
                    }
                }

                // Despite its name, this helper runs synchronously and always returns a view
                // model.
                vm = CreateCellViewModelHelperAsync(cellDefinition, cell);

                visibleViewModels.Add(vm);
                AddCellViewModel(vm);
            }

            // Navigation is on by default. It is turned off only when this tab belongs to a
            // recently created window and is not the active tab.
            var forceNavigation = true;
            foreach (var windows in WorkspaceManager.RecentlyCreatedSerWindows)
            {
                // First index wins in the event of a multi drag from this window.
                if (windows.Tabs.FirstOrDefault(t => t.Id == TabDefinition.Tab.Id) != null)
                {
                    if (WorkspaceManager.ActiveSerTab != null &&
                        TabDefinition.Tab.Id != WorkspaceManager.ActiveSerTab.Id)
                    {
                        forceNavigation = false;
                    }

                    // If we find this tab in the recently created window, the window is stale. Clear it out so we don't get
                    // any errant content reloaded due to how ReloadTabAsync is structured.
                    windows.Tabs.Clear();
                    break;
                }
            }

            // This must be done after the recently created windows are checked, otherwise we would always wipe them out
            // as the active tab/cell always come last in a list.
            if (forceNavigation)
            {
                // The comparison is done as uint. Example: ActiveCellIndex 5 in a 4-cell layout
                // selects cell 0.
                var cellIndex = selectedIndex < (uint)CurrentLayout.Cells.Count ? (int)selectedIndex : 0;
                Log.Debug($"Send CellSelectedMessage Tab:{DisplayName}  Cell:{cellIndex}");
                _navigationManager.SelectCell((uint)cellIndex, this, false);
            }

            //  They all tasks are very likely to get cancelled. We are assuming that any problems should be
            //  caught down deeper in the stack so we will just swallow them here and log them there. While
            //  goofy, it produces the desired effect.
            var loadTasks = visibleViewModels.Select(vm => vm.LoadCellContentAsync());

            // Any view model whose index is above this is removed. With an empty layout this is
            // -1, so every indexed cell goes.
            var maxIndex = CurrentLayout.Cells.Count - 1;

            IList<CellViewModelBase> removed;
            // Fixing OPSC 7.14 exception:
            // Collection was modified; enumeration operation may not execute.
            lock (_cellViewModelLock)
            {
                // ToList materializes the matches before removal, so the collection is not
                // enumerated while it is being modified.
                removed = CellViewModels.Where(
                                            vm =>
                                            {
                                                var val = vm.CellDefinition?.Index;
                                                if (val > maxIndex)
                                                {
                                                    return true;
                                                }
                                                return false;
                                            }).ToList();
                foreach (var vm in removed)
                {
                    var index = CellViewModelsInternal.IndexOf(vm);
                    RemoveCellViewModelAt(index, true);
                }

                // Keeps the collection ordered by cell index after removals and additions.
                CellViewModelsInternal.Sort(cell => cell.CellDefinition.Index);
            }

            // Unloading can happen regardless of the load state, so it can come first.
            IList<Task> unloadTasks =
                removed
                    .Select(async (vm) =>
                    {
                        await vm.UnloadCellContentAsync();
                        vm.Cleanup();
                    })
                    .ToList();

            //  We MUST load content *after* all cells are in the CellViewModels collection. Otherwise
            //  UpdateCellPlaybackStateIfNeeded won't see other cells in the group properly and will
            //  emit event.
            await await Dispatcher.InvokeAsync(async () =>
            {
                // loadTasks is a deferred query. The LoadCellContentAsync calls only start when
                // ToList enumerates it here, which is after every cell is in CellViewModels.
                await Task.WhenAll(loadTasks.ToList());
                // Removed cells are awaited only after all loads finish. Both must complete before
                // sync bar visibility and stream protocols are recalculated.
                await Task.WhenAll(unloadTasks);
                AdjustSyncPlaybackBarVisibility();
                CheckStreamProtocolsInSyncGroup();
            }, DispatcherPriority.Input);

            // Restores only when a backup exists and sync mode is on. The restore is not awaited.
            if (CurrentSyncPlaybackManager != null && CurrentSyncPlaybackManager.SyncPlaybackState != null && CurrentSyncPlaybackManager.IsSyncModeEnabled)
            {
                CurrentSyncPlaybackManager.RestoreSyncPlaybackStateAsync().RunAsync();
            }
        }

        /// <inheritdoc />
        /// <remarks>This has been broken out into its own function for custom tabs on collab windows. Unfortunately,
        /// we can't use TabFeature to prevent people from saving on the close button of a window due to how
        /// getting that permission is done (it pulls back in the tab on ser/ops center connect). This getter is here
        /// for the shared features bar, and custom tab UIs.</remarks>
        private async Task GetSaveTabPermission()
        {
            try
            {
                // With no data object, HasSaveTabPermission keeps its previous value.
                if (TabDefinition.Tab.SerDataObject != null)
                {
                    // Saving requires CanEdit, plus either a signed-in user who is not a local
                    // admin or a multiple-site configuration.
                    HasSaveTabPermission = 
                        (_securityManager.SerUser is { IsLocalAdmin: false } || _loginManager.ConfigurationModel.UseMultipleSites) &&
                        TabDefinition.Tab.SerDataObject.CanEdit;
                }

                // NOTE: 20SECWPHX-2344 - We don't appear to use this check any longer. We set it `true/false` here
                // but block users from creating a collab tab/window with their own permissions (See: WindowViewModel.cs -> CheckCanCreateCollabWindow).
                // If we want to start respecting this, we'd need to adjust it in that location.
                HasSaveCollabTabPermission = await _securityManager.Repository.HasCollabTabPermission();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                // Any failure denies tab saving. HasSaveCollabTabPermission keeps whatever value
                // it had.
                HasSaveTabPermission = false;
            }
        }

        /// <inheritdoc />
        public override void Cleanup()
        {
            Log.Debug(DisplayName);
            // Subscriptions and handlers are released first, so no change notifications reach
            // cells while they are being cleaned up.
            _monitorRegistration.Dispose();
            _videoLoadUnloadSubscription.Dispose();
            _collabTabChangeProcessor.Dispose();

            PropertyChanged -= OnPropertyChanged;
            CellViewModelsInternal.CollectionChanged -= CellViewModelsInternal_CollectionChanged;

            RemovePropertyChanged(CellViewModelsInternal);
            Messenger.Unregister(this);

            if (TabModeViewModel != null)
            {
                TabModeViewModel.Cleanup();
                TabModeViewModel = null;
            }

            // ToArray copies the collection, because cell cleanup may change it while it is being
            // iterated.
            foreach (var vm in CellViewModels.ToArray())
            {
                vm.Cleanup();
            }

            // The handler is detached before Dispose, and the manager is unregistered by this
            // tab's id.
            CurrentSyncPlaybackManager.SyncPlaybackGroupChanged -= CurrentSyncPlaybackManager_SyncPlaybackGroupChanged;
            CurrentSyncPlaybackManager.Dispose();

            PlaybackManagerFactory.UnRegister(TabViewModelId.ToString());
            if (_saveStatusChangedTimer != null)
            {
                _saveStatusChangedTimer.Stop();
                _saveStatusChangedTimer = null;
            }

            if (_collabTabDigitalPtzUpdateTimer != null)
            {
                _collabTabDigitalPtzUpdateTimer.Stop();
                _collabTabDigitalPtzUpdateTimer = null;
            }

            // Base cleanup runs last, after all tab-owned resources are released.
            base.Cleanup();
        }

        /// <summary>
        /// MonitorChanged and LayoutChanged are temporarily disabled until those features are active
        /// in the product.
        /// </summary>
        public async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Definition changes are handled in the TabDefinition setter, so this branch does
            // nothing.
            if (e.PropertyName.Equals(nameof(TabDefinition)))
            {
            }
            else if (e.PropertyName.Equals(nameof(CurrentLayout)))
            {
                // Any layout change causes a full tab reload.
                await ReloadTabAsync();
            }
            else if (e.PropertyName.Equals(nameof(SaveStatus)) && SaveStatus == InvestigationSaveStatus.Saved)
            {
                // The timer starts only when the status becomes Saved. Set raises no notification
                // when the value is unchanged.
                _saveStatusChangedTimer?.Start();
            }
        }

        /// <inheritdoc />
        /// <remarks>There is a sequence of events (albeit rare):
        /// <list type="number">
        /// <item>Save a multi-cell tab</item>
        /// <item>Maximize the cell immediately before it sends an update post save</item>
        /// <item>Switch to a single cell</item>
        /// </list>
        /// Due to how sequencer handles servicing cells, the send update to remove reset that cell's
        /// maximized state is still on the queue, and willl reset the tab to what it looked like
        /// during the initial save (single cell layout). We work around this by blocking any changes
        /// to the layout until the save is confirmed completed, otherwise reload the latest copy.
        /// This works because the direct set of the layout as a result of a local change does not
        /// result in a message sent, and will always reflect the latest version (it's a reference).
        /// This ensures that before a message is sent to reset the maximized state on a CWP server that should
        /// have no knowledge of the tab, the save is completed. We're taking a slight perf hit by
        /// effectively waiting for the save result to come back and subsequent servicing of cells,
        /// but it should be rare that the layout is changed on a multicell immediately before the
        /// send comes around. We optimize this by just checking if a save is active, and if the
        /// save results in a directly applied layout (its just a single cell tab), the
        /// sequencer does not send additional changes. This means saving a multicell with one with
        /// only one: <see cref="TabLayoutChangedMessage"/>.</remarks>
        public override void OnSaved()
        {
            // Only collaborative tabs adopt the current definition as the saved one when they are
            // still dirty after a save.
            if (TabDefinition.IsCollaborative && CheckIsDirty())
            {
                // If we are dirty at this point, it is because the layout was changed after the save as
                // laid out in the remarks above; reload after setting the saved definition, that way the
                // tab moves back into a saved state with the latest definition applied.
                SavedDefinition = TabDefinition;
            }

            // Status is set before IsDirty is cleared, and DisplayName is refreshed last so it
            // reflects both.
            SaveStatus = InvestigationSaveStatus.Saved;
            NotifyPropertyChanged(nameof(SavedDefinition));

            IsDirty = false;
            NotifyPropertyChanged(nameof(DisplayName));
        }

        /// <summary>
        /// This is currently only implemented by subclasses
        /// Initializes the synchronized playback state of tab
        /// </summary>
        /// <param name="playbackState">playback state</param>
        protected virtual void InitSyncPlaybackState(ISerPlaybackState playbackState = null)
        {
        }

        /// <summary>
        /// Null cell info or an unrecognized content type yields an EmptyCellViewModel, so the
        /// result is never null.
        /// </summary>
        private CellViewModelBase CreateCellViewModelHelperAsync(ISerCellDefinition cellDefinition, ISerCell cellInfo)
        {
            CellViewModelBase cellViewModel = null;

            var args = new Dictionary<string, object>
            {
                {CellViewModelBase.CellDefinitionKey, cellDefinition},
                {CellViewModelBase.CellInfoKey, cellInfo}
            };

            var context = new ViewModelContext(args);

            if (cellInfo != null)
            {
                switch (cellInfo.ContentType)
                {
                    case CellContentType.Video:
                        cellViewModel = ViewModelLocator.LocateViewModel<VideoCellViewModel>(context);
                        break;
                    case CellContentType.Plugin:
                        cellViewModel = ViewModelLocator.LocateViewModel<PluginCellViewModel>(context);
                        break;
                    case CellContentType.OverlayPlugin:
                        cellViewModel = ViewModelLocator.LocateViewModel<OverlayPluginCellViewModel>(context);
                        break;
                    case CellContentType.NoContentType:
                        cellViewModel = ViewModelLocator.LocateViewModel<EmptyCellViewModel>(context);
                        break;
                    default:
                        break;
                }
            }

            if (cellViewModel == null)
            {
                cellViewModel = ViewModelLocator.LocateViewModel<EmptyCellViewModel>(context);
            }

            // New cells are positioned against the current layout before they are added.
            cellViewModel.CellLocationChanged(CurrentLayout);

            return cellViewModel;
        }

        private void UpdateCollabTabDigitalPtzState()
        {
            try
            {
                if (isCollabTabUpdateAllowed)
                {
                    bool hasChanges = false;
                    var vmList = CellViewModels.OfType<VideoCellViewModelBase>();
                    foreach (var cell in vmList.Where(c => c.CellInfo != null))
                    {
                        if (cell.HasDigitalPtzStateChanged())
                        {
                            // The current state is backed up, so the next tick reports only later
                            // changes. A single notification is sent however many cells changed.
                            cell.BackupPtzState();
                            hasChanges = true;
                        }
                    }

                    if (hasChanges)
                    {
                        ProcessSendCollabTabNotification();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            // Restarted after every tick, even after an exception, which keeps the polling going
            // until Cleanup stops the timer.
            _collabTabDigitalPtzUpdateTimer.Start();
        }

        public ISavedViewManager SavedViewManager
        {
            get => _savedViewManager;
            private set
            {
                _savedViewManager = value;
                NotifyPropertyChanged(nameof(SavedViewManager));
            }
        }

        /// <summary>
        /// Sorted CellViewModelBase collection.
        /// </summary>
        public virtual ReadOnlyObservableCollection<CellViewModelBase> CellViewModels => _cellViewModels;

        /// <summary>
        /// Selected CellViewModelBase.
        /// </summary>
        public CellViewModelBase SelectedViewModel
        {
            get => _selectedViewModel;

            set
            {
                // Same reference means no change, so no log and no notification.
                if (value == _selectedViewModel)
                {
                    return;
                }

                _selectedViewModel = value;

                Log.Debug($"SelectedViewModelChanged: {SelectedViewModel}");

                NotifyPropertyChanged(nameof(SelectedViewModel));
            }
        }

        /// <summary>
        /// The Save Tab save status
        /// </summary>
        public InvestigationSaveStatus SaveStatus
        {
            get => _saveStatus;
            set
            {
                // Set returns true only when the value actually changed, and only then is the
                // status string refreshed.
                if (Set(ref _saveStatus, value))
                {
                    // Is considered dirty until it is saved. During saving it is not dirty
                    NotifyPropertyChanged(nameof(SaveStatusString));
                    // Save is refused while saving; MvvmLight 5's RelayCommand is told.
                    TabSaveCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// The Save Tab's save status string
        /// </summary>
        public string SaveStatusString
        {
            get
            {
                switch(SaveStatus)
                {
                    case InvestigationSaveStatus.None:
                        // None and IsDirty both show no text; only Saved and Saving have labels.
                        return string.Empty;
                    case InvestigationSaveStatus.Saved:
                        return PhoenixStrings.InvestigationStatusSaved;
                    case InvestigationSaveStatus.Saving:
                        return PhoenixStrings.InvestigationStatusSaving;
                    case InvestigationSaveStatus.IsDirty:
                        return string.Empty;
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// All pre-defined layouts
        /// </summary>
        public virtual ObservableCollection<ISerCellGridDefinition> Layouts => LayoutManager.AllLayouts;

        ///<summary>
        /// Returns true if the current layout is the same as the layoutType being passed in
        ///because it is shared between view models that share a name, this should
        ///provide better checking on whether the layout is correct
        /// </summary>
        public override bool DoesCurrentLayoutMatch(LayoutType layoutType)
        {
            // Layouts are compared by name. If both the current layout and the looked-up layout
            // are null, this returns true.
            return CurrentLayout?.Name == LayoutManager.GetLayoutByEnum(layoutType)?.Name;
        }

        ///<summary>
        /// Asks the view model if it contains a plugin which can close
        ///or not.
        ///returns bool, if it is not true then we do not have any plugins to hold off
        ///from shutting down
        /// </summary>
        public bool ContainsPlugin()
        {
            // Only cells that implement ICanShutdown and report a plugin count.
            return CellViewModels.OfType<ICanShutdown>().Any(x => x.HasPlugin );
        }

        /// <summary>
        /// Asks all the plugin view models if they want to close
        /// calls back a function when it is okay to close
        /// or gets cancelled
        /// </summary>
        /// <param name="successAction">action pass through to the shutdown mgr if it is able to execute it.</param>
        /// <param name="cancelClose">If false this means that another tab is holding all the plugins in other cells. So do not set to FALSE</param>
        public async Task ShutdownPlugins(Action successAction, bool cancelClose = true)
        {
            await _shutdownManager.RequestClose(
                this, 
                async x =>
                {
                    // true means the plugins agreed to close. Otherwise the tab is reloaded so its
                    // cells return to a loaded state.
                    if (x)
                    {
                        successAction();
                    }
                    else
                    {
                        await ReloadTabAsync();
                    }
                },
                cancelClose);
        }

        /// <inheritdoc />
        public override ITabDefinitionModel TabDefinition
        {
            get => _tabDefinition;
            set
            {
                // Reference comparison, so setting the same instance again does nothing.
                if (_tabDefinition != value)
                {
                    var oldDefinition = _tabDefinition;
                    _tabDefinition = value;
                    NotifyPropertyChanged(nameof(TabDefinition));
                    NotifyPropertyChanged(nameof(CurrentLayout));
                    // The dirty flag is recomputed against the new definition before the tab mode
                    // and observers are switched.
                    CheckIsDirty();
                    OnTabDefinitionChanged(oldDefinition, _tabDefinition);
                }
            }
        }

        /// <summary>
        /// Gets/sets the video quality for the tab.
        /// If the the tab isn't in playback mode does nothing.
        /// </summary>
        public VideoQuality VideoQuality
        {
            get => TabDefinition.VideoQuality;
            set
            {
                TabDefinition.VideoQuality = value;
                NotifyPropertyChanged(nameof(VideoQuality));
                OnVideoQualityChanged();
            }
        }

        /// <summary>
        /// Gets/sets the video aspect ratio for the tab.
        /// </summary>
        public VideoAspectRatioMode VideoAspectRatio
        {
            // Fallback order is the tab value, then the user preference, then the enum default.
            get => TabDefinition.VideoAspectRatio ?? WorkspaceManager?.UserPreferences?.VideoAspectRatioOption ?? default(VideoAspectRatioMode);
            set
            {
                if (TabDefinition.VideoAspectRatio != value)
                {
                    TabDefinition.VideoAspectRatio = value;
                    NotifyPropertyChanged(nameof(VideoAspectRatio));
                    OnVideoQualityChanged();
                }
            }
        }

        /// <summary>
        /// Gets/sets the Clean Look value for the tab.
        /// </summary>
        public bool CollapseSpaceBetweenCells
        {
            // In shared display mode the site configuration always wins. The setter still writes
            // the tab value, but the getter ignores it in that mode.
            get => IsSharedDisplayMode ? _loginManager.ConfigurationModel.SharedModeCollapseSpaceBetweenCells: TabDefinition.CollapseSpaceBetweenCells ?? WorkspaceManager?.UserPreferences?.CollapseSpaceBetweenCells ?? false;
            set
            {
                if (TabDefinition.CollapseSpaceBetweenCells != value)
                {
                    TabDefinition.CollapseSpaceBetweenCells = value;
                    NotifyPropertyChanged(nameof(CollapseSpaceBetweenCells));
                }
            }
        }

        private void ReceiveUserPreferenceChangedMessage(UserPreferenceChangedMessage msg)
        {
            if (msg.UserPreferenceName.Equals(nameof(ISerPhxUserPreferences.VideoAspectRatioOption)))
            {
                // Null clears the tab override, so the getter falls back to the new user
                // preference.
                TabDefinition.VideoAspectRatio = null;
                NotifyPropertyChanged(nameof(VideoAspectRatio));
            }
            else if (msg.UserPreferenceName.Equals(nameof(ISerPhxUserPreferences.CollapseSpaceBetweenCells)))
            {
                TabDefinition.CollapseSpaceBetweenCells = null;
                NotifyPropertyChanged(nameof(CollapseSpaceBetweenCells));
            }
        }

        /// <summary>
        /// TabMode gets a chance to drop or modify the action.
        /// </summary>
        /// <param name="cell">Cell in the tab.</param>
        /// <param name="action">User action to be performed.</param>
        public bool OnPerformingUserPlaybackAction(CellViewModelBase cell, UserPlaybackAction action)
        {
            // With no tab mode every action is allowed.
            return TabModeViewModel?.OnPerformingUserPlaybackAction(cell, action) ?? true;
        }

        private void OnTabDefinitionChanged(ITabDefinitionModel oldTabDefinition, ITabDefinitionModel newTabDefinition)
        {
            //Observe the new tabdefinition
            if (_tabDefinitionPropertyObserver != null)
            {
                // The observer on the old definition is released so it stops driving tab mode
                // changes.
                _tabDefinitionPropertyObserver.UnregisterHandler(x => x.TabMode);
                _tabDefinitionPropertyObserver = null;
            }

            if (newTabDefinition != null)
            {
                _tabDefinitionPropertyObserver = new PropertyObserver<ITabDefinitionModel>(newTabDefinition);
                _tabDefinitionPropertyObserver.RegisterHandler(x => x.TabMode, x => OnTabModeChanged(x.TabMode));

                if (newTabDefinition.TabMode != null)
                {
                    // Applied immediately, since the observer reacts only to later changes.
                    OnTabModeChanged(newTabDefinition.TabMode);
                }
            }

            //Find if monitor has changed
            _collabTabChangeProcessor?.OnTabDefinitionChanged(oldTabDefinition, _tabDefinition);

            ProcessSendMonitorNotification();
        }

        private void OnTabModeChanged(TabModeModel tabMode)
        {
            if (tabMode != null)
            {
                // A new tab mode view model is created only when the mode instance differs.
                if ( TabModeViewModel?.TabMode != tabMode)
                {
                    TabModeViewModel = _viewModelFactory.CreateTabModeViewModel(tabMode, this);
                }
            }
            else
            {
                TabModeViewModel = null;
            }

        }

        public override void SavedDefinitionChanged()
        {
            CheckIsDirty();
            NotifyPropertyChanged(nameof(DisplayName));
        }

        /// <summary>
        /// Flags a maximized cell for refresh and reloads the tab after a video setting change.
        /// </summary>
        protected virtual void OnVideoQualityChanged()
        {
            // Flags the maximized cell so it refreshes on the reload below.
            if (CellMaximizedInfo?.MaximizedCellViewModel != null)
            {
                CellMaximizedInfo.MaximizedCellViewModel.IsMaximizedCellRefreshActivated = true;
            }

            // The reload is not awaited, so the setter returns before cells reload.
            ReloadTabAsync().RunAsync();
        }
    }
}
