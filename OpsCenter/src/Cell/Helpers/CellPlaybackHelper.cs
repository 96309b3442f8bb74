using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    /// <summary>
    /// Works out whether a cell is in single or synchronized recorded-video playback and which
    /// manager and data sources apply.
    /// </summary>
    public class CellPlaybackHelper : ICellPlaybackHelper
    {
        private readonly ISecurityManager _securityManager;

        public CellPlaybackHelper(VideoCellViewModelBase videoCellViewModel, ISecurityManager securityManager)
        {
            _securityManager = securityManager;
            VideoCellViewModel = videoCellViewModel;
        }

        public VideoCellViewModelBase VideoCellViewModel { get; }

        public bool HasPlaybackPermission()
        {
            // Playback is allowed only for a data source that is recorded, and only to a user whose
            // system grants playback; a cell without a data source never qualifies.
            return VideoCellViewModel.DataSource != null && VideoCellViewModel.DataSource.Recorded &&
                (_securityManager.SerSystem?.HasPlaybackPermission ?? false);
        }

        /// <summary>
        /// Checks if the cell is part of the SyncPlaybackGroup
        /// </summary>
        /// <returns>True if the cell is part of the SyncPlaybackGroup</returns>
        public bool HasSyncPlaybackTriggered()
        {
            var isSyncPlaybackCriteriaMet = false;

            // All three checks must pass: the manager exists, sync mode is on, and this cell
            // belongs to the group.
            if (VideoCellViewModel.SyncPlaybackManager != null &&
                VideoCellViewModel.SyncPlaybackManager.IsSyncModeEnabled &&
                VideoCellViewModel.SyncPlaybackManager.IsMemberOfSyncPlaybackGroup(VideoCellViewModel))
            {
                isSyncPlaybackCriteriaMet = true;
            }

            return isSyncPlaybackCriteriaMet;
        }

        /// <summary>
        /// Checks whether the Cell is Part of SyncPlayback Group 
        /// as well as if the Cell has a playback mode.
        /// </summary>
        public bool IsSyncPlaybackActive()
        {
            var playbackActive = false;
            // The sync manager is non-null here because HasSyncPlaybackTriggered checked it.
            if (HasSyncPlaybackTriggered() &&
                VideoCellViewModel.SyncPlaybackManager.CurrentVcrMode != VcrMode.Stop)
            {
                playbackActive = true;
            }

            return playbackActive;
        }

        public bool IsSinglePlaybackActive()
        {
            var playbackActive = false;
            // Sync membership takes precedence, so a synced cell never reports single playback
            // even if its own manager is running.
            if (!HasSyncPlaybackTriggered() && VideoCellViewModel.PlaybackManager != null &&
                VideoCellViewModel.PlaybackManager.CurrentVcrMode != VcrMode.Stop)
            {
                playbackActive = true;
            }

            return playbackActive;
        }


        public bool IsPlaybackMode()
        {
            // The two checks exclude each other, so at most one is true.
            return IsSinglePlaybackActive() || IsSyncPlaybackActive();
        }

        public IPlaybackManager GetCurrentPlaybackManager()
        {
            // Same precedence as the activity checks: a synced cell uses the shared sync manager,
            // otherwise its own manager, which may be null.
            if (HasSyncPlaybackTriggered())
            {
                return VideoCellViewModel.SyncPlaybackManager;
            }
            return VideoCellViewModel.PlaybackManager; 
        }

        public List<ISerDataSource> GetCurrentPlaybackGroup()
        {
            List<ISerDataSource> cellPlaybackGroup = new List<ISerDataSource>();
            if (HasSyncPlaybackTriggered())
            {
                // Only members that are video cells contribute their data sources; other group
                // members are skipped.
                cellPlaybackGroup = VideoCellViewModel.SyncPlaybackManager.SyncPlaybackGroup
                    .OfType<VideoCellViewModelBase>().Select(v=>v.DataSource).ToList();
            }
            else
            {
                // Outside sync the list holds just this cell's data source, which may be null.
                cellPlaybackGroup.Add(VideoCellViewModel.DataSource);
            }

            return cellPlaybackGroup;
        }
    }
}
