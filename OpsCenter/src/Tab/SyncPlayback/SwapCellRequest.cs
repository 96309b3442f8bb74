using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// A request to swap two cells during synchronized playback: the new cell takes the old cell's place, and once its
    /// content is loaded it takes up the old cell's synchronized playback.
    /// </summary>
    public class SwapCellRequest
    {
        private bool _done;

        public SwapCellRequest(CellViewModelBase newCell, CellViewModelBase oldCell, TabViewModel tabViewModel)
        {
            NewCell = newCell;
            OldCell = oldCell;
            TabViewModel = tabViewModel;
        }

        public CellViewModelBase NewCell { get; }

        public CellViewModelBase OldCell { get; }

        public TabViewModel TabViewModel { get; }

        /// <summary>Loads the new cell's content, then runs the request.</summary>
        public async Task ReloadAsync()
        {
            await NewCell.LoadCellContentAsync();
            await RunAsync();
        }

        /// <summary>Restores the synchronized playback in the new cell; a request runs once.</summary>
        public Task RunAsync()
        {
            if (_done)
            {
                return Task.CompletedTask;
            }

            _done = true;
            return NewCell.RestoreSyncPlaybackState();
        }
    }
}
