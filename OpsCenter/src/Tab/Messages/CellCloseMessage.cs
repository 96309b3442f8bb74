using Dranetia.Phoenix.UI.Cell;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    /// <summary>
    /// Requests that a cell be closed. By default the sync-playback state is saved first, and
    /// callers pass false to skip that step.
    /// </summary>
    public class CellCloseMessage : MessageBase
    {
        public CellViewModelBase Cell
        {
            get;
            private set;
        }

        public bool BackupSyncplaybackState { get; set; }

        /// <summary>
        /// Message contains the cell to close and whether the syncplayback state manager state should be stored.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="backupSyncplaybackState"></param>
        public CellCloseMessage(CellViewModelBase cell, bool backupSyncplaybackState = true)
        {
            Cell = cell;
            BackupSyncplaybackState = backupSyncplaybackState;
        }
    }
}
