/*
 * Tracks which data sources are shown by at least one playback stream and announces changes.
 * StreamingStateChanged adds or removes a stream under a lock. SetDataSourceStreaming then turns
 * the counts before and after into three things: an IsStreaming update for registered elements, an
 * added or removed event, and a DataSourceIsStreamingMessage. Delayed CleanupStreams sends stale
 * streams back through StreamingStateChanged, while Clear and logoff drop all entries without any
 * event.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.PluginHost.Host;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class OnScreenDataSourceManager : SeManagerBase, IOnScreenDataSourceManager, IOnscreenDataSourceContainer
    {
        private readonly DataSourceModelUpdateHelper _autoUpdates;
        private readonly IActionDelayer _streamCleanupDelayer;
        /// <summary>
        /// Each on-screen data source maps to the set of streams showing it; the stop path deletes
        /// an entry once its set empties, and the start path recreates it.
        /// </summary>
        private readonly ConcurrentDictionary<OnScreenDataSource, ConcurrentHashSet<ICanDoPlayback>> _dataSourceStreams = new ConcurrentDictionary<OnScreenDataSource, ConcurrentHashSet<ICanDoPlayback>>();
        /// <summary>
        /// Emits a data source when its stream count rises from zero; _dataSourceRemoved emits when
        /// a count falls to zero.
        /// </summary>
        private readonly Subject<OnScreenDataSource> _dataSourceAdded = new Subject<OnScreenDataSource>();
        private readonly Subject<OnScreenDataSource> _dataSourceRemoved = new Subject<OnScreenDataSource>();
        /// <summary>
        /// Serializes StreamingStateChanged so each before-and-after count pair belongs to one
        /// update; the read-only queries don't take it.
        /// </summary>
        private readonly object _streamsLock = new object();

        public IObservable<OnScreenDataSource> DataSourcesAddedToScreen
        {
            get { return _dataSourceAdded; }
        }

        public IObservable<OnScreenDataSource> DataSourcesRemovedFromScreen
        {
            get { return _dataSourceRemoved; }
        }

        public OnScreenDataSourceManager(ISecurityManager securityManager, IMessenger messenger, IDispatcher dispatcher, ISchedulerFactory schedulerFactory)
            : base(securityManager, messenger)
        {
            _autoUpdates = new DataSourceModelUpdateHelper(dispatcher);
            _streamCleanupDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromSeconds(10), true, true);
        }

        public void RegisterForUpdates(IDataSourceFrameworkElement source)
        {
            _autoUpdates.RegisterForUpdates(source);
        }

        public void UnregisterForUpdates(IDataSourceFrameworkElement source, string dataSourceID = null)
        {
            _autoUpdates.UnregisterForUpdates(source, dataSourceID);
        }

        public void StreamingStateChanged(OnScreenDataSource onScreenDataSource, ICanDoPlayback stream, bool isStreaming)
        {
            // Streams without a data source ID are ignored entirely: no count, no event, no
            // message.
            if (onScreenDataSource.DataSourceID.IsNullOrEmpty())
            {
                return;
            }

            var key = onScreenDataSource;

            lock (_streamsLock)
            if (isStreaming)
            {
                // Adding a stream already in the set leaves the count unchanged, so no added event
                // fires, though IsStreaming and the message still go out.
                var streamContainer = _dataSourceStreams.GetOrAdd(key,
                    k => new ConcurrentHashSet<ICanDoPlayback>());

                int prevStreamCount = streamContainer.Count;
                streamContainer.TryAdd(stream);
                SetDataSourceStreaming(onScreenDataSource, streamContainer.Count, prevStreamCount);
            }
            else
            {
                ConcurrentHashSet<ICanDoPlayback> streamContainer;
                if (_dataSourceStreams.TryGetValue(key, out streamContainer))
                {
                    int prevStreamCount = streamContainer.Count;
                    streamContainer.TryRemove(stream);
                    // Drop the entry once the last stream leaves, so lookups report only data
                    // sources still on screen.
                    if (streamContainer.Count <= 0)
                    {
                        ConcurrentHashSet<ICanDoPlayback> removedContainer;
                        _dataSourceStreams.TryRemove(key, out removedContainer);
                    }

                    SetDataSourceStreaming(onScreenDataSource, streamContainer.Count, prevStreamCount);
                }
                else
                {
                    // Stopping a stream for an unknown data source still pushes IsStreaming false
                    // and the message, but with counts 0 and 0 no removed event fires.
                    SetDataSourceStreaming(onScreenDataSource, 0, 0);
                }
            }
        }

        private void SetDataSourceStreaming(OnScreenDataSource onScreenDataSource, int streamCount, int previousStreamCount)
        {
            var dataSourceID = onScreenDataSource.DataSourceID;
            bool isStreaming = streamCount > 0;

            _autoUpdates.DoUpdates(dataSourceID, delegate (IDataSourceFrameworkElement s)
            {
                s.DataSourceModel.IsStreaming = isStreaming;
            });

            // Example: a count going from 0 to 1 fires the added event, 1 to 2 and 2 to 1 fire
            // nothing, and 1 to 0 fires removed; the IsStreaming update and the message go out on
            // every call.
            if (streamCount < previousStreamCount)
            {
                if (streamCount <= 0)
                    _dataSourceRemoved.OnNext(onScreenDataSource);
            }
            else if (streamCount > previousStreamCount)
            {
                if (previousStreamCount <= 0)
                    _dataSourceAdded.OnNext(onScreenDataSource);
            }

            // Sent with the data source ID as the MvvmLight token, so only recipients registered
            // with that same token receive it.
            messengerInstance.Send(new DataSourceIsStreamingMessage(onScreenDataSource, isStreaming), dataSourceID);
        }

        public bool IsDataSourceOnScreen(string dataSourceID)
        {
            return GetStreamCount(dataSourceID) > 0;
        }

        public int GetStreamCount(string dataSourceID)
        {
            // The lookup finds an entry only when a stored key equals one built from the ID alone;
            // a missing entry counts as 0.
            OnScreenDataSource key = new OnScreenDataSource(dataSourceID);
            ConcurrentHashSet<ICanDoPlayback> streamContainer;
            if (_dataSourceStreams.TryGetValue(key, out streamContainer))
            {
                return streamContainer.Count;
            }
            return 0;
        }

        public IEnumerable<OnScreenDataSource> GetOnScreenDataSources()
        {
            foreach (var kvp in _dataSourceStreams)
            {
                // Skip data sources with an empty set; this enumeration runs without the lock.
                if (kvp.Value.Count <= 0)
                {
                    continue;
                }
                yield return kvp.Key;
            }
        }

        public void Clear()
        {
            // Drops all tracking without raising removed events or messages, then stops any
            // pending cleanup.
            _dataSourceStreams.Clear();
            _streamCleanupDelayer.Stop();
        }

        protected override void OnUserLoggedOff(UserLogoffMessage msg)
        {
            base.OnUserLoggedOff(msg);
            Clear();
        }

        public void QueryAllStreams()
        {
            var msg = new QueryStreamsMessage();
            messengerInstance.Send(msg);
        }

        public void ScheduleStreamCleanup()
        {
            // CleanupStreams runs through the ten-second delayer set up in the constructor rather
            // than at once.
            _streamCleanupDelayer.Execute(() => CleanupStreams());
        }

        /// <summary>
        /// Removes each stream that now reports a DataSourceID different from its key, or that no
        /// longer reports streaming; going through StreamingStateChanged updates counts, events and
        /// messages as for a normal stop.
        /// </summary>
        private void CleanupStreams()
        {
            foreach (var datasourceStreams in _dataSourceStreams)
            {
                var dataSourceKey = datasourceStreams.Key;
                foreach (var stream in datasourceStreams.Value)
                {
                    if (dataSourceKey.DataSourceID.IsDifferent(stream.DataSourceID))
                    {
                        StreamingStateChanged(dataSourceKey, stream, false);
                        Log.Info($"Stream removed because the datasource has changed: Expected DataSourceID={dataSourceKey.DataSourceID}; Stream's DataSourceID={stream.DataSourceID}");
                    }
                    else if (!stream.GetStreamingState())
                    {
                        StreamingStateChanged(dataSourceKey, stream, false);
                        Log.Info($"Stream removed because it is no longer streaming: DataSourceID={dataSourceKey.DataSourceID}");
                    }
                }
            }
        }
    }

    public class QueryStreamsMessage : MessageBase
    {

    }

    /// <summary>
    /// Sent after each streaming state update, carrying the data source and whether any stream
    /// still shows it.
    /// </summary>
    public class DataSourceIsStreamingMessage : MessageBase
    {
        public OnScreenDataSource OnScreenDataSource { get; }
        public bool IsStreaming { get; }

        public DataSourceIsStreamingMessage(OnScreenDataSource onScreenDataSource, bool isStreaming)
        {
            OnScreenDataSource = onScreenDataSource;
            IsStreaming = isStreaming;
        }
    }
}
