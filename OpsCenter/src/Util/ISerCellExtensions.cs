/*
 * Extension methods on ISerCell that turn a cell's saved playback state into a starting play
 * request, and that wipe a cell's per-video state. GetInitialPlayParameter reads
 * SinglePlaybackState only. The two reset methods clear overlapping sets of properties: one
 * empties the cell, the other readies it for a new data source.
 */
using System;

using NodaTime;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

using Dranetia.Phoenix.UI.Tucson.Properties;

namespace Dranetia.Phoenix.UI.Util
{
    public static class ISerCellExtensions
    {
        public static PlayParameter GetInitialPlayParameter(this ISerCell cell)
        {
            // A null cell, a null single playback state and live mode all give the same live
            // request, sized by the LiveBuffer setting.
            if (cell == null)
            {
                return PlayParameter.CreateLivePlayParameter(Settings.Default.LiveBuffer);
            }

            ISerPlaybackState currentLocalState = cell.SinglePlaybackState;

            if (currentLocalState == null || currentLocalState.VcrMode == VcrMode.Live)
            {
                return PlayParameter.CreateLivePlayParameter(Settings.Default.LiveBuffer);
            }

            // NodaTime's FromDateTimeUtc accepts only Utc-kind values, so Local or Unspecified
            // timestamps are converted first; ToUniversalTime treats Unspecified as local time.
            Instant instant = currentLocalState.Timestamp.Kind == DateTimeKind.Utc
                ? Instant.FromDateTimeUtc(currentLocalState.Timestamp)
                : Instant.FromDateTimeUtc(currentLocalState.Timestamp.ToUniversalTime());

            // Playback restarts at the stored speed and timestamp, and the clock's current instant
            // is taken at the moment of the call.
            PlayParameter initialPlayParameter = new PlayParameter(
                currentLocalState.Speed,
                instant,
                SystemClock.Instance.GetCurrentInstant(),
                DecoderOperation.Unspecified);

            return initialPlayParameter;
        }

        /// <summary>
        /// Unlike ResetVideoInfo, this also clears content type, data source and plugin fields, and
        /// leaves DataStorageSource and IsMuted untouched.
        /// </summary>
        public static void ResetToEmptyCellInfo(this ISerCell cell)
        {
            cell.VideoRotation = 0;
            cell.CollaborativePlaybackState = null;
            cell.ContentType = CellContentType.Empty;
            cell.DataSourceID = null;
            cell.IsInSyncGroup = false;
            cell.PluginID = null;
            cell.PluginKey = null;
            cell.PluginState = null;
            cell.PreviousPtzState = null;
            cell.PreviousPtzStatus = 0;
            cell.RejoinSync = false;
            cell.SinglePlaybackState = null;
            cell.SyncPlaybackState = null;
            cell.IsInLinkedPtzMode = false;
        }

        /// <summary>
        /// Keeps content type and plugin fields, points the cell at newDataSourceId, widens storage
        /// to all sources and mutes it.
        /// </summary>
        public static void ResetVideoInfo(this ISerCell cell, string newDataSourceId)
        {
            cell.VideoRotation = 0;
            cell.CollaborativePlaybackState = null;
            cell.DataSourceID = newDataSourceId;
            cell.IsInSyncGroup = false;
            cell.RejoinSync = false;
            cell.PreviousPtzState = null;
            cell.PreviousPtzStatus = 0;
            cell.SinglePlaybackState = null;
            cell.SyncPlaybackState = null;
            cell.DataStorageSource = StorageSource.All;
            cell.IsMuted = true;
            cell.IsInLinkedPtzMode = false;
        }
    }
}
