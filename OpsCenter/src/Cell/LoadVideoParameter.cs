using System;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using NodaTime;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// What a tab needs to load a data source into one of its cells: the source (none stops the cell's video), the
    /// cell, the time to start at (none for live), and how the cell is shown.
    /// </summary>
    public class LoadVideoParameter
    {
        private const int SCOPE_RADIUS_IN_MINUTES = 30;

        public LoadVideoParameter(ISerDataSource dataSource, CellViewModelBase cell, bool isUserAction = false,
            DateTime? timestamp = null, bool selectCell = true)
        {
            DataSource = dataSource;
            Cell = cell;
            IsUserAction = isUserAction;
            Timestamp = timestamp;
            SelectCell = selectCell;
        }

        public ISerDataSource DataSource { get; }

        public CellViewModelBase Cell { get; }

        /// <summary>Whether the user asked for this load (a drop, a swap, next/previous camera).</summary>
        public bool IsUserAction { get; }

        /// <summary>The time (UTC) to play from; null for live video.</summary>
        public DateTime? Timestamp { get; }

        public bool SelectCell { get; }

        public bool AutoMaximizeMode { get; set; }

        public bool AutoPtzMode { get; set; }

        public StorageSource DataStorageSource { get; set; } = StorageSource.LiveOrNearline;

        /// <summary>The playback state to start the cell in: paused at the timestamp, or null for live.</summary>
        public ISerPlaybackState ToPlaybackState()
        {
            if (!Timestamp.HasValue)
            {
                return null;
            }

            DateTime time = Timestamp.Value.ToUniversalTime();
            return new SerPlaybackState
            {
                VcrMode = VcrMode.Paused,
                Speed = 0,
                Timestamp = time,
                StartRange = time.AddMinutes(-SCOPE_RADIUS_IN_MINUTES),
                EndRange = time.AddMinutes(SCOPE_RADIUS_IN_MINUTES),
                PlaybackScopeInMinutes = 2 * SCOPE_RADIUS_IN_MINUTES,
                PlayParameter = new PlayParameter(0, Instant.FromDateTimeUtc(time)),
            };
        }
    }
}
