using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// What to load into a video cell: the source (none stops the cell's video), the cell, and the time to play from
    /// (none is live).
    /// </summary>
    public class LoadVideoParameter
    {
        public LoadVideoParameter(ISerDataSource dataSource, CellViewModelBase cell, bool autoPtzMode = false, DateTime? timestamp = null, bool selectCell = true)
        {
            DataSource = dataSource;
            Cell = cell;
            AutoPtzMode = autoPtzMode;
            Timestamp = timestamp;
            SelectCell = selectCell;
        }

        public ISerDataSource DataSource { get; set; }

        public CellViewModelBase Cell { get; set; }

        public DateTime? Timestamp { get; set; }

        public bool AutoMaximizeMode { get; set; }

        public bool AutoPtzMode { get; set; }

        public bool SelectCell { get; set; }

        public StorageSource DataStorageSource { get; set; } = StorageSource.SmartStore;

        /// <summary>The state to restore in the cell: playing from <see cref="Timestamp"/>, or none (live).</summary>
        public ISerPlaybackState ToPlaybackState()
        {
            if (!Timestamp.HasValue)
            {
                return null;
            }

            var time = Timestamp.Value;
            return new SerPlaybackState(VcrMode.Play, 1.0, time, time, time, 0)
            {
                PlayParameter = new PlayParameter(1.0, time.ToUniversalTime(), DateTime.UtcNow)
            };
        }
    }
}
