/*
 * Reacts to data interface refresh messages for the data source shown in a video cell. On a
 * matching message it records the sorted end points, refreshes the data source's interfaces and
 * sorts the end points again. A change reloads the cell content through the dispatcher; no change
 * resets TucsonController instead. The handler is registered with the messenger in the
 * constructor, so Dispose must be called to unregister it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.UI.Alerts.Messages;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    public class CellRefreshHelper : IDisposable
    {
        private readonly VideoCellViewModelBase _videoCell;
        private readonly IMessenger _messenger;
        private readonly ILogger _logger;
        private readonly IDispatcher _dispatcher;

        public CellRefreshHelper(VideoCellViewModelBase videoCell, IMessenger messenger, ILogger logger, IDispatcher dispatcher)
        {
            _videoCell = videoCell;
            _messenger = messenger;
            _logger = logger;
            _dispatcher = dispatcher;

            _messenger.Register<DataInterfaceRefreshMessage>(this, DataInterfaceRefreshMessageReceived);
        }

        /// <summary>
        /// Ignores messages while the cell is not loaded or when the message does not list this
        /// cell's data source ID. Exceptions inside the try are logged, since an async void method
        /// cannot pass them to a caller.
        /// </summary>
        private async void DataInterfaceRefreshMessageReceived(DataInterfaceRefreshMessage message)
        {
            if (!_videoCell.IsLoaded)
            {
                return;
            }

            var dataSource = _videoCell.DataSource;
            if (!message.DataSourceIDs.Contains(dataSource?.ID))
            {
                return;
            }

            try
            {
                // The snapshot is taken before refreshing so it can be compared with the state
                // afterwards.
                var previousEndPoints = ExtractAndSortEndPoints(dataSource);

                await dataSource.RefreshDataInterfaces();

                var newEndPoints = ExtractAndSortEndPoints(dataSource);

                // The refresh awaited above may outlast the cell, so the loaded state is checked
                // again.
                if (!_videoCell.IsLoaded)
                {
                    // cell was removed after data source refresh
                    return;
                }

                if (AreEndPointsDifferent(previousEndPoints, newEndPoints))
                {
                    _logger.Info($"DataInterface end points changed. Reloading cell for {_videoCell.TucsonController.Id}.");
                    _logger.Info($"Previous end points were {string.Join(",", previousEndPoints)}");
                    _logger.Info($"New end points are {string.Join(",", newEndPoints)}");

                    // The reload runs at Normal dispatcher priority with retry allowed, and is
                    // awaited before the handler ends.
                    await _dispatcher.InvokeAsync(() => _videoCell.ReloadCellContentAsync(allowRetry: true), DispatcherPriority.Normal);
                }
                else
                {
                    _logger.Info($"DataInterface end points have not changed. Resetting video for {_videoCell.TucsonController.Id}.");
                    await _videoCell.TucsonController.Reset();
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
            }
        }

        private static bool AreEndPointsDifferent(
            IReadOnlyList<string> previousEndPoints,
            IReadOnlyList<string> newEndPoints)
        {
            //if the lists have different lengths we know the arrays are different
            if (previousEndPoints.Count != newEndPoints.Count)
            {
                // For example, two end points before and three after count as a change.
                return true;
            }

            //if the lengths are the same we need to check if there is any difference between the elements
            //join each list into a single string, and then compare the strings to save a lot of processing

            var previousString = string.Join(string.Empty, previousEndPoints);
            var newString = string.Join(string.Empty, newEndPoints);

            // Equal-length lists count as equal when their concatenations match ignoring case; for
            // example, "A","b" and "a","B" give no change.
            return !previousString.Equals(newString, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Both snapshots are sorted the same way, so end points that only change order still line
        /// up.
        /// </summary>
        private static List<string> ExtractAndSortEndPoints(ISerDataSource dataSource)
        {
            return dataSource.DataInterfaces.Select(p => p.EndPoint).OrderBy(s => s).ToList();
        }
        
        public void Dispose()
        {
            _messenger.Unregister(this);
        }
    }
}
