/*
 * Groups the tab's capability objects, each wrapping the same TabViewModel. Most members simply
 * forward to that view model. The alerts capability has its own logic: it waits for the tab to
 * finish loading, then seeks to the alert time and plays. With one playback cell it uses that
 * cell's manager; with several it joins them into a sync playback group and drives the group's
 * manager. The sync playback capability backs up sync state only when a sync manager exists and
 * sync mode is on, and logs any failure instead of throwing it.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Tab.Capabilities;
using Dranetia.Phoenix.UI.Tab.CellLayoutTab;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.CellLayoutTab.Capabilities
{
    /// <summary>
    /// Contains all available capabilities for the TabViewModel
    /// </summary>
    public class CellLayoutTabCapabilities : TabCapabilities {
        /// <summary>
        /// Seven capabilities are built here, all sharing the same tabViewModel instance, so state
        /// changed through one is seen through the others.
        /// </summary>
        public CellLayoutTabCapabilities(TabViewModel tabViewModel) :
            base(new CellLayoutTabCapabilitySyncPlayback(tabViewModel),
                 new CellLayoutTabCapabilityPtz(tabViewModel),
                 new CellLayoutTabCapabilityPlayback(tabViewModel),
                 new CellLayoutTabCapabilityNavigation(tabViewModel),
                 new CellLayoutTabCapabilityCells(tabViewModel),
                 new CellLayoutTabCapabilityPlugins(tabViewModel),
                 new CellLayoutTabCapabilityAlerts(tabViewModel) ) { }
    }

    /// <summary>
    /// The capability to support common functionality across the different capabilities
    /// for TabViewModel
    /// </summary>
    public abstract class CellLayoutTabCapability : ITabCapability
    {
        /// <summary>
        /// Stores the view model that every derived capability forwards to; there is no null check,
        /// so a null only fails later, when a capability member is first used.
        /// </summary>
        protected CellLayoutTabCapability(TabViewModel tabViewModel)
        {
            TabViewModel = tabViewModel;
        }
		
		protected TabViewModel TabViewModel { get; }

        /// <summary>
        /// Constant true, so every capability in this group reports itself as supported.
        /// </summary>
        public bool IsSupported => true;
    }

    /// <summary>
    /// The capability to handle alert usage in TabViewModel
    /// </summary>
    public class CellLayoutTabCapabilityAlerts : CellLayoutTabCapability, ITabCapabilityAlerts
    {
		
		public CellLayoutTabCapabilityAlerts(TabViewModel tabViewModel) : base(tabViewModel) { }

        /// <summary>
        /// Waits for the tab to finish loading, then positions playback at the alert's timestamp
        /// and starts it, using either a single cell's manager or the shared sync manager.
        /// </summary>
        public async Task LoadAlert(IAlert alert, SyncPlaybackBarViewModel syncPlaybackBarViewModel)
        {
            // Polls every 100 ms with no upper bound, so the returned task stays pending for as
            // long as IsFinishedLoading is false.
            while (!TabViewModel.IsFinishedLoading)
            {
                await Task.Delay(100);
            }

            // Only cells that implement ICanDoPlayback count. ToList takes a snapshot, so Count
            // and the later loop see the same cells.
            var playbackCells = TabViewModel.CellViewModels.OfType<ICanDoPlayback>().ToList();
            // Zero or one playback cell: with zero, FirstOrDefault gives null and the
            // null-conditional leaves playbackManager null, so nothing is played.
            if (playbackCells.Count <= 1)
            {
                var playbackCell = playbackCells.FirstOrDefault();
                var playbackManager = playbackCell?.GetCurrentPlaybackManager();

                if (playbackManager != null)
                {
                    // Seek is awaited before Play so playback starts at the alert's timestamp
                    // rather than the old position.
                    await playbackManager.Seek(alert.Timestamp, true);
                    await playbackManager.Play();
                }
            }
            else // Multiple playback-able cells
            {
                // With two or more cells, nothing happens unless both the bar view model and its
                // SyncPlaybackManager are present.
                if (syncPlaybackBarViewModel != null)
                {
                    var syncPlaybackManager = syncPlaybackBarViewModel.SyncPlaybackManager;
                    if (syncPlaybackManager != null)
                    {
                        // The bar is pointed at this tab before any cell joins, so every join
                        // happens while this tab is current.
                        syncPlaybackBarViewModel.CurrentTabViewModel = TabViewModel;
                        foreach (var cell in playbackCells)
                        {
                            if (cell != null)
                            {
                                // Joins are awaited one at a time, in collection order.
                                await syncPlaybackBarViewModel.JoinSyncPlaybackGroup(cell);
                            }
                        }

                        // Seek and Play run once on the group manager, only after every join has
                        // completed.
                        await syncPlaybackManager.Seek(alert.Timestamp, true);
                        await syncPlaybackManager.Play();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The capability to support the management of Cells in the TabViewModel
    /// </summary>
    public class CellLayoutTabCapabilityCells : CellLayoutTabCapability, ITabCapabilityCells
    {
        /// <summary>
        /// Live pass-throughs: each read returns the tab's current collection and layout, not a
        /// copy taken at construction.
        /// </summary>
        public ReadOnlyObservableCollection<CellViewModelBase> CellViewModels => TabViewModel.CellViewModels;

        public ISerCellGridDefinition CurrentLayout => TabViewModel.CurrentLayout;

        public CellLayoutTabCapabilityCells(TabViewModel tabViewModel) : base(tabViewModel) { }

        /// <summary>
        /// Both drop handlers pass their arguments unchanged to the tab, which does all the work.
        /// </summary>
        public void HandleBookmarkListDrop(BookmarkModel bookmark, CellViewModelBase cell)
        {
            TabViewModel.HandleBookmarkListDrop(bookmark, cell);
        }

        public void HandleSourceListDrop(IList<IDataSourceStartInfo> dataSources, CellViewModelBase cell)
        {
            TabViewModel.HandleSourceListDrop(dataSources, cell);
        }
    }

    /// <summary>
    /// The capability to support navigation between cells with TabViewModel
    /// </summary>
    public class CellLayoutTabCapabilityNavigation : CellLayoutTabCapability, ITabCapabilityNavigation
    {
        public CellLayoutTabCapabilityNavigation(TabViewModel tabViewModel) : base(tabViewModel) { }

        /// <summary>
        /// Every navigation member forwards directly to the tab view model and adds no checks of
        /// its own.
        /// </summary>
        public CellViewModelBase FindSelected()
        {
            return TabViewModel.FindSelected();
        }

        public void NavigateDown()
        {
            TabViewModel.NavigateDown();
        }

        public void NavigateLeft()
        {
            TabViewModel.NavigateLeft();
        }

        public void NavigateRight()
        {
            TabViewModel.NavigateRight();
        }

        public void NavigateStop()
        {
            TabViewModel.NavigateStop();
        }

        public void NavigateUp()
        {
            TabViewModel.NavigateUp();
        }
    }

    /// <summary>
    /// The capability to support playback functionality in the TabViewModel
    /// </summary>
    public class CellLayoutTabCapabilityPlayback : CellLayoutTabCapability, ITabCapabilityPlayback
    {
        public CellLayoutTabCapabilityPlayback(TabViewModel tabViewModel) : base(tabViewModel) { }

        public void LoadNextDataSource()
        {
            TabViewModel.LoadNextDataSource();
        }

        public void LoadPreviousDataSource()
        {
            TabViewModel.LoadPreviousDataSource();
        }

        /// <summary>
        /// Returns the tab's own result unchanged.
        /// </summary>
        public bool OnPerformingUserPlaybackAction(CellViewModelBase cellViewModelBase, UserPlaybackAction action)
        {
            return TabViewModel.OnPerformingUserPlaybackAction(cellViewModelBase, action);
        }
    }

    /// <summary>
    /// The capabilty to support plugin usage in the TabViewModel
    /// </summary>
    public class CellLayoutTabCapabilityPlugins : CellLayoutTabCapability, ITabCapabilityPlugins
    {
        public CellLayoutTabCapabilityPlugins(TabViewModel tabViewModel) : base(tabViewModel) { }

        /// <summary>
        /// Both members forward to the tab.
        /// </summary>
        public bool ContainsPlugin()
        {
            return TabViewModel.ContainsPlugin();
        }

        /// <summary>
        /// Returns the tab's task without awaiting it, so callers observe its completion and
        /// exceptions directly. cancelClose defaults to true.
        /// </summary>
        public Task ShutdownPlugins(Action successAction, bool cancelClose = true)
        {
            return TabViewModel.ShutdownPlugins(successAction, cancelClose);
        }
    }

    /// <summary>
    /// The capability to support PTZ button commands in the TabViewModel
    /// </summary>
    public class CellLayoutTabCapabilityPtz : CellLayoutTabCapability, ITabCapabilityPtz
    {
        public CellLayoutTabCapabilityPtz(TabViewModel tabViewModel) : base(tabViewModel) { }

        /// <summary>
        /// Both PTZ commands forward to the tab, which decides what activation means.
        /// </summary>
        public void ExecuteActivateDigitalPtzCommand()
        {
            TabViewModel.ExecuteActivateDigitalPtzCommand();
        }

        public void ExecuteActivatePtzCommand()
        {
            TabViewModel.ExecuteActivatePtzCommand();
        }
    }

    /// <summary>
    /// The capability to support SyncPlayback functions
    /// </summary>
    public class CellLayoutTabCapabilitySyncPlayback : CellLayoutTabCapability, ITabCapabilitySyncPlayback
    {
        /// <summary>
        /// Exposes the same live collection and layout as the cells capability.
        /// </summary>
        public ReadOnlyObservableCollection<CellViewModelBase> CellViewModels => TabViewModel.CellViewModels;

        public ISerCellGridDefinition CurrentLayout => TabViewModel.CurrentLayout;

        public CellLayoutTabCapabilitySyncPlayback(TabViewModel tabViewModel) : base(tabViewModel) { }

        public void BackupSyncPlaybackState()
        {
            // The && short-circuits, so CurrentSyncPlaybackManager is read only when
            // HasCurrentSyncPlaybackManager returns true.
            if (TabViewModel.HasCurrentSyncPlaybackManager() && TabViewModel.CurrentSyncPlaybackManager.IsSyncModeEnabled)
            {
                try
                {
                    // The manager's backup runs first. If it throws, the tab's backup is skipped
                    // and the exception is logged as a warning rather than passed to the caller.
                    TabViewModel.CurrentSyncPlaybackManager.BackupSyncPlaybackState(true);
                    TabViewModel.BackupSyncPlaybackState();
                }
                catch (Exception ex)
                {
                    Log.WarnException(ex);
                }
            }
        }
        
        public void ExecuteToggleSyncAllPlaybackGroupCommand()
        {
            TabViewModel.ExecuteToggleSyncAllPlaybackGroupCommand();
        }

        /// <summary>
        /// These forward exactly like the cells capability's handlers.
        /// </summary>
        public void HandleBookmarkListDrop(BookmarkModel bookmark, CellViewModelBase cell)
        {
            TabViewModel.HandleBookmarkListDrop(bookmark, cell);
        }

        public void HandleSourceListDrop(IList<IDataSourceStartInfo> dataSources, CellViewModelBase cell)
        {
            TabViewModel.HandleSourceListDrop(dataSources, cell);
        }
    }
}
