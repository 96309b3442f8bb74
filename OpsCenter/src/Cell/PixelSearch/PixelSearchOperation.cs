using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    /// <summary>
    /// One pixel search over a data source's recordings: the server searches the selected zones of a grid laid over
    /// the picture for the time range, and the clips it finds come in page by page until the search ends, is
    /// cancelled or deleted.
    /// </summary>
    public class PixelSearchOperation
    {
        private readonly ISerDataSource _dataSource;
        private readonly int _rows;
        private readonly int _columns;
        private readonly DateTime _startTime;
        private readonly DateTime _endTime;
        private readonly List<Int32Rect> _zones;
        private readonly Action<IEnumerable<ISerClip>> _onClipPage;
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private readonly List<PixelSearchClip> _clips = new List<PixelSearchClip>();
        private ISerPixelSearch _search;

        public PixelSearchOperation(ISerDataSource dataSource, int rows, int columns, DateTime startTime, DateTime endTime,
            IEnumerable<Int32Rect> zones, Action<IEnumerable<ISerClip>> onClipPage)
        {
            _dataSource = dataSource;
            _rows = rows;
            _columns = columns;
            _startTime = startTime;
            _endTime = endTime;
            _zones = zones.ToList();
            _onClipPage = onClipPage;
        }

        public OperationStatus Status { get; private set; } = OperationStatus.NotStarted;

        /// <summary>The clips found so far.</summary>
        public IReadOnlyList<PixelSearchClip> Clips
        {
            get
            {
                lock (_clips)
                {
                    return _clips.ToList();
                }
            }
        }

        /// <summary>Starts the search on the server and takes its pages until it has no more or is cancelled.</summary>
        public async Task Search()
        {
            Status = OperationStatus.Running;
            try
            {
                _search = await _dataSource.CreateNewPixelSearch(_rows, _columns, _startTime.ToUniversalTime(), _endTime.ToUniversalTime(), _zones);
                while (_search != null && !_cancellation.IsCancellationRequested)
                {
                    var page = await _search.GetNextPageAsync();
                    if (page == null || page.Count == 0 || _cancellation.IsCancellationRequested)
                    {
                        break;
                    }
                    lock (_clips)
                    {
                        _clips.AddRange(page.Select(c => new PixelSearchClip(c)));
                    }
                    _onClipPage?.Invoke(page);
                }
                Status = _cancellation.IsCancellationRequested ? OperationStatus.Cancelled : OperationStatus.Completed;
            }
            catch
            {
                Status = OperationStatus.Failed;
                throw;
            }
        }

        /// <summary>Stops taking pages; the clips found so far stay.</summary>
        public void Cancel()
        {
            _cancellation.Cancel();
        }

        /// <summary>Removes the search from the server.</summary>
        public Task Delete()
        {
            return _search?.DeleteAsync() ?? Task.CompletedTask;
        }
    }
}
