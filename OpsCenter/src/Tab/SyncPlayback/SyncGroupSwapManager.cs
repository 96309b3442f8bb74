using System.Collections.Concurrent;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// Keeps the swap requests of cells replaced during synchronized playback until their new cell is ready, then runs
    /// them.
    /// </summary>
    public class SyncGroupSwapManager : ICellSwapManager
    {
        private readonly ConcurrentDictionary<CellViewModelBase, SwapCellRequest> _requests = new ConcurrentDictionary<CellViewModelBase, SwapCellRequest>();

        public void RegisterSwapRequest(SwapCellRequest request)
        {
            if (request?.NewCell != null)
            {
                _requests[request.NewCell] = request;
            }
        }

        public void RunSwapRequest(CellViewModelBase cell)
        {
            if (cell != null && _requests.TryRemove(cell, out var request))
            {
                request.RunAsync();
            }
        }
    }
}
