/*
 * Contract for a playback manager that drives a shared group of playback cells in sync. Cells join
 * one at a time or as a list and leave with options for their saved info and the group's state,
 * and group changes are announced through SyncPlaybackGroupChanged, which can also be fired on
 * demand. The group's playback state can be backed up, restored and read, a sync play parameter
 * can be fetched, and a notification model carries messages for the sync playback bar.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tab.SyncPlayback.Notification;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Serenity.Interfaces.Custom;
using PlayParameter = Dranetia.Phoenix.DataTypes.Streaming.PlayParameter;
using Dranetia.Phoenix.Common;


namespace Dranetia.Phoenix.UI.Playback.Managers
{
    /// <summary>
    /// Handlers get the group as a read-only list.
    /// </summary>
    public delegate void SyncPlaybackGroupChangedHandler(IReadOnlyList<ICanDoPlayback> syncPlaybackGroup);
    /// <summary>
    /// IPlaybackManager already extends IDisposable, so repeating it here adds no member.
    /// </summary>
    public interface ISyncPlaybackManager : IPlaybackManager, IDisposable
    {
        IReadOnlyList<ICanDoPlayback> SyncPlaybackGroup { get; }
        bool IsSyncModeEnabled { get;}
        bool IsMultiTabSyncModeEnabled { get; set; }
        bool HasMultiTabSyncPermission { get; set; }
        bool IsAutoSyncModeEnabled { get; set; }
        bool IsSyncPlaybackBarEnabled { get; }
        bool IsSyncPlaybackBarHidden { get; set; }
        bool IsInFullScreen { get; set; }
        SyncPlaybackNotificationModel SyncPlaybackNotification { get; set; }

        void DisplayNotification(string notificationMessage, string notificationTooltip);
        void HideNotification();
        Task JoinSyncPlaybackGroup(ICanDoPlayback videoCellViewModel);
        Task JoinSyncPlaybackGroup(IList<ICanDoPlayback> videoCellViewModels);
        /// <summary>
        /// Both flags default to true, so a call that passes only the cell uses true for
        /// clearCellInfoBackup and backupSyncPlaybackState.
        /// </summary>
        void LeaveSyncPlaybackGroup(ICanDoPlayback videoCellViewModel, bool clearCellInfoBackup = true, bool backupSyncPlaybackState = true);
        bool IsMemberOfSyncPlaybackGroup(ICanDoPlayback videoCellViewModel);
        void StopSyncPlayback();

        #region IPlaybackManager
        ISerPlaybackState SyncPlaybackState { get; set; }
        /// <summary>
        /// overridePreviousSyncPlaybackState defaults to false, so a plain call passes false.
        /// </summary>
        void BackupSyncPlaybackState(bool overridePreviousSyncPlaybackState = false);
        /// <summary>
        /// The bool result reports the outcome of the asynchronous restore.
        /// </summary>
        Task<bool> RestoreSyncPlaybackStateAsync();
        #endregion IPlaybackManager
        event SyncPlaybackGroupChangedHandler SyncPlaybackGroupChanged;
        /// <remarks>
        /// This event is essentially needed to avoid a circular reference.  SyncPlaybackState is needed to 
        /// over the playback controller I'm putting in charge of the playback state restore for playback
        /// commands.
        /// </remarks>
        event EventHandler<EventArgs<ISerPlaybackState>> SyncPlaybackCommandExecuted;
        void FireSyncPlaybackGroupChangedEvent();
        /// <summary>
        /// Settable, so callers can turn the restore permission on or off.
        /// </summary>
        bool AllowRestorePlaybackState { get; set; }
        PlayParameter GetSyncPlayParameter();
    }
}
