/*
 * Debounces requests to refresh an export clip's server data. Messages from the messenger are
 * queued per clip, keeping only the latest, and the clip's SerData is replaced at once with a
 * loading placeholder. A background dispatcher timer ticks after 500 ms and starts a load for each
 * queued message that is at least 500 ms old, oldest first, restarting itself while messages
 * remain. A count of loads in flight sends a completion message when it returns to zero.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using System;
using System.Linq;
using System.Windows.Threading;
using System.Collections.Generic;
namespace Dranetia.Phoenix.UI.Exports
{
    public class UpdateExportClipSerDataHelper
    {
        #region fields

        private const double MESSAGE_PROCESS_DELAY_MILLISECONDS = 500;    //only process update export clip messages at most this often
        private const double PROCESS_MESSAGE_QUEUE_TIMER_INTERVAL_MILLISECONDS = 500;   //interval between checks in queue for new messages
        private ExportManager _exportManager;
        /// <summary>
        /// Number of loads started but not yet finished; reaching zero triggers the completion
        /// message.
        /// </summary>
        private int _numMessagesBeingProcessed;
        /// <summary>
        /// Keyed by clip, so repeated messages for one clip collapse into the latest one.
        /// </summary>
        private readonly Dictionary<ExportClipModel, UpdateExportClipSerDataMessage> _queuedMessages = new Dictionary<ExportClipModel, UpdateExportClipSerDataMessage>();
        private readonly DispatcherTimer _processQueueTimer = new DispatcherTimer(DispatcherPriority.Background);
        private readonly object _queueLock = new object();
        #endregion fields

        #region .ctors
        public UpdateExportClipSerDataHelper(ExportManager exportManager)
        {
            _exportManager = exportManager;
            Messenger.Default.Register<UpdateExportClipSerDataMessage>(
                this,
                UpdateExportClipSerDataMessageReceived);

            _processQueueTimer.Interval = TimeSpan.FromMilliseconds(PROCESS_MESSAGE_QUEUE_TIMER_INTERVAL_MILLISECONDS);
            // The timer stops on each tick and is restarted by ProcessQueue only while messages
            // remain queued.
            _processQueueTimer.Tick += (s, e) =>
            {
                _processQueueTimer.Stop();
                ProcessQueue();
            };
            _processQueueTimer.Stop();
            _numMessagesBeingProcessed = 0;

        }
        #endregion .ctors

        #region internal methods
        /// <summary>
        /// Drops queued messages without loading them. Loads already started run on and still
        /// update the counter.
        /// </summary>
        internal void Clear()
        {
            _processQueueTimer.Stop();
            _queuedMessages.Clear();
        }

        #endregion internal methods

        #region private methods

        /// <summary>
        /// Ignored while the manager has no ExportSerenityManager. A new message for a clip already
        /// queued replaces the old one, so the new message's Timestamp decides when that clip
        /// becomes due. The placeholder SerData is assigned immediately, even though loading starts
        /// later.
        /// </summary>
        private void UpdateExportClipSerDataMessageReceived(UpdateExportClipSerDataMessage msg)
        {
            if (_exportManager.ExportSerenityManager != null)
            {
                lock (_queueLock)
                {
                    if (_queuedMessages.ContainsKey(msg.ExportClip))
                    {
                        _queuedMessages[msg.ExportClip] = msg;
                    }
                    else
                    {
                        _queuedMessages.Add(msg.ExportClip, msg);
                    }
                    msg.ExportClip.SerData = new ExportClipSerDataModel(msg.ExportClip) { IsLoading = true };

                    if (!_processQueueTimer.IsEnabled)
                    {
                        _processQueueTimer.Start();
                    }
                }
            }
        }

        private void ProcessQueue()
        {
            lock (_queueLock)
            {
                // ToList copies the entries, so removing processed ones inside the loop does not
                // disturb the enumeration. Example: a message stamped 12:00:00.000 and seen at a
                // tick near 12:00:00.300 waits; at the next tick, about 500 ms later, it is
                // started.
                foreach (var exportClipWithMessageToProcess in _queuedMessages.OrderBy(kvp => kvp.Value.Timestamp).ToList())
                {
                    var msg = exportClipWithMessageToProcess.Value;
                    if (DateTime.UtcNow >= msg.Timestamp.AddMilliseconds(MESSAGE_PROCESS_DELAY_MILLISECONDS))
                    {
                        try
                        {
                            // The counter is incremented before the load is started, so a load that
                            // finishes synchronously decrements after it; a negative count is
                            // clamped in ProcessMessage.
                            _numMessagesBeingProcessed++;
                            ProcessMessage(msg).RunAsync();
                        }
                        finally
                        {
                            // Removed in finally, so a message whose start throws is dropped
                            // rather than retried.
                            _queuedMessages.Remove(exportClipWithMessageToProcess.Key);
                        }
                    }
                }
                if (_queuedMessages.Count > 0)
                {
                    _processQueueTimer.Start();
                }
            }
        }

        /// <summary>
        /// Loads into the SerData object present when the load starts, passing 120 to
        /// PopulateExportClipSerData, and copies the data source onto the clip when one was found.
        /// The counter is decremented in the finally block, and also in the branch where there is
        /// no manager.
        /// </summary>
        private async System.Threading.Tasks.Task ProcessMessage(UpdateExportClipSerDataMessage msg)
        {
            if (_exportManager.ExportSerenityManager != null)
            {
                var serData = msg.ExportClip.SerData;
                serData.IsLoading = true;
                try
                {
                    await _exportManager.ExportSerenityManager.PopulateExportClipSerData(serData, 120);
                    if (serData.DataSource != null)
                    {
                        msg.ExportClip.DataSource = serData.DataSource.SerDataSource;
                    }
                }
                finally
                {
                    serData.IsLoading = false;
                    OnMessageProcessed();
                }
            }
            else
            {
                OnMessageProcessed();
            }
        }

        /// <summary>
        /// Sends ExportClipsSerDataUpdatedMessage only when the last load in flight finishes. A
        /// count below zero is reset to zero and logged.
        /// </summary>
        private void OnMessageProcessed()
        {
            _numMessagesBeingProcessed--;
            if (_numMessagesBeingProcessed == 0)
            {
                Messenger.Default.Send(new Dranetia.Phoenix.UI.Messages.ExportClipsSerDataUpdatedMessage());
            }
            else if (_numMessagesBeingProcessed < 0)
            {
                _numMessagesBeingProcessed = 0;
                Log.Debug("Internal inconsistency encountered while updating Export clip SerData");
            }
        }
        #endregion private methods
    }
}
