/*
 * Connects one element's overlay and video sources to their update managers through throttled Rx
 * pipelines. RegisterAsync waits for the rasterize loop to start, passes the element to the video
 * handler and then subscribes both pipelines together. Subscribing is what registers each source
 * with its manager, so ChangeDetected is hooked before the first notification arrives. Video
 * changes are sampled every 10 ms and applied on the video event-loop scheduler, while overlay
 * changes are sampled at the configured interval and queued as rasterize tasks. UnRegister
 * disposes every subscription, unregisters both sources and disposes the video scheduler, which
 * RegisterAsync creates again on the next registration.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Tucson.Core.DecoderTasks;
using Dranetia.Phoenix.UI.Tucson.Properties;
using Dranetia.Phoenix.UI.Tucson.Rasterizer;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Transport;
using Dranetia.Phoenix.UI.Tucson.UpdateManagers;

namespace Dranetia.Phoenix.UI.Tucson.SourceManagers
{
    public class SourceRouter : IRegistrar
    {
        /// <summary>
        /// A task that finds fewer than 20 queued rasterize tasks dispatches at Background
        /// priority; at 20 or more it uses the lower ApplicationIdle priority.
        /// </summary>
        private const int MAX_QUEUE_LENGTH_FOR_BACKGROUND_PRIORITY = 20;

        private readonly SourceManager<IVideoable> _videoSourceManager;
        private readonly SourceManager<IRasterizable> _overlaySourceManager;

        private readonly IVideoHandler _videoHandler;

        private readonly IUpdateManager<IVideoable> _videoUpdateManager;
        private readonly IUpdateManager<IRasterizable> _overlayUpdateManager;
        
        private readonly TimeSpan _videoMaximumUpdateFrequency;
        private readonly TimeSpan _graphicsMaximumUpdateFrequency;
        private readonly IDispatcher _dispatcher;        
        private readonly IScheduler _graphicsScheduler;
        /// <summary>
        /// Not readonly because UnRegister disposes and nulls it and RegisterAsync then creates a
        /// fresh one.
        /// </summary>
        private IScheduler _videoScheduler;
        private readonly ISchedulerFactory _schedulerFactory;

        /// <summary>
        /// One entry per subscribed pipeline; UnRegister disposes and clears all of them together.
        /// </summary>
        private readonly List<IDisposable> _subscriptions = new List<IDisposable>();

        /// <summary>
        /// Set when the first video update starts and never reset, so only the first video
        /// registration of this router sends an immediate update.
        /// </summary>
        private bool _firstVideoUpdateSent = false;
        

        public SourceRouter(
            SourceManager<IVideoable> videoSourceManager,
            SourceManager<IRasterizable> overlaySourceManager,
            IVideoHandler videoHandler,
            IUpdateManager<IVideoable> videoUpdateManager,
            IUpdateManager<IRasterizable> overlayUpdateManager,
            IDispatcher dispatcher,
            ISchedulerFactory schedulerFactory,
            ITaskLoop<RasterizeTask> taskLoop)
        {

            _graphicsScheduler = schedulerFactory.GetPersistentScheduler(SchedulerName.TaskScheduler);
            _videoScheduler = schedulerFactory.GetEventLoopScheduler("VideoUpdateThread");
            _schedulerFactory = schedulerFactory;
            RasterizeLoop = taskLoop;

            _overlaySourceManager = overlaySourceManager;
            _videoSourceManager = videoSourceManager;

            _videoHandler = videoHandler;
            _videoUpdateManager = videoUpdateManager;
            _overlayUpdateManager = overlayUpdateManager;

            // Video is sampled at most once per 10 ms, and the overlay at the
            // OverlayUpdateIntervalMs setting.
            _videoMaximumUpdateFrequency = TimeSpan.FromMilliseconds(10);
            _graphicsMaximumUpdateFrequency = TimeSpan.FromMilliseconds(Settings.Default.OverlayUpdateIntervalMs);
            _dispatcher = dispatcher;
        }

        private ITaskLoop<RasterizeTask> RasterizeLoop { get; }

        public async Task RegisterAsync(IElement source, int id)
        {
            // Replaces the scheduler that a previous UnRegister disposed.
            if (_videoScheduler == null)
            {
                _videoScheduler = _schedulerFactory.GetEventLoopScheduler("VideoUpdateThread");
            }
            // The overlay pipeline queues work into RasterizeLoop, so registration waits for the
            // loop's start task first.
            await RasterizeLoop.StartTask;
            // An element that is not an IImageable is passed on as null.
            await _videoHandler.SetImageable(source as IImageable);

            // Completes once both pipelines are subscribed and any first video update has
            // finished.
            await Task.WhenAll(
                RegisterAndThrottleGraphicsAsync(source.Overlay, _overlaySourceManager, _overlayUpdateManager, _graphicsMaximumUpdateFrequency),
                RegisterAndThrottleAsync(source.Video, _videoSourceManager, _videoUpdateManager, _videoMaximumUpdateFrequency, true));
        }

        private Task RegisterAndThrottleAsync<T>(T source, SourceManager<T> sourceManager, IUpdateManager<T> updateManager, TimeSpan sampleInterval, bool isVideo)
        {
            var isSubscribed = false;
            var subscribeTaskCompletionSource = new TaskCompletionSource<bool>();
            Task firstUpdateTask = Task.CompletedTask;
            // Only the first video registration sends an update right away, before any change has
            // been detected.
            if (!_firstVideoUpdateSent & isVideo)
            {
                firstUpdateTask = updateManager.Update(source);
                _firstVideoUpdateSent = true;
            }

            // FromEventPattern calls the add handler during Subscribe; Sample then passes on only
            // the latest change in each interval, dropping the ones before it.
            var disposable = Observable
                .FromEventPattern<EventArgs<T>>(
                    handler =>
                    {
                        sourceManager.ChangeDetected += handler;

                        // The first call completes the subscribe task and registers the source
                        // after ChangeDetected is attached, so the initial snapshot from
                        // ListenForChanges is not lost.
                        if (!isSubscribed)
                        {
                            isSubscribed = true;
                            subscribeTaskCompletionSource.TrySetResult(true);
                            // Video registration is posted through the dispatcher, while the
                            // overlay pipeline registers inline.
                            _dispatcher.Dispatch(() => sourceManager.Register(source));
                        }
                    },
                    handler =>
                    {
                        sourceManager.ChangeDetected -= handler;
                    })
                .Sample(sampleInterval)
                .ObserveOn(_videoScheduler)
                .Subscribe(
                    _ =>
                    {
                        try
                        {
                            // Each sampled update first waits for the initial update, so it cannot
                            // overtake it; both Waits block the video scheduler thread, which runs
                            // updates one at a time.
                            firstUpdateTask.Wait();
                            updateManager.Update(source).Wait();
                        }
                        catch (Exception ex)
                        {
                            // A failed update is logged and swallowed, so later samples are still
                            // handled.
                            Log.WarnException(ex);
                        }
                    },
                    (Exception ex) =>
                    {
                        Log.Error("Video update subscription completed with error", ex);
                    },
                    () =>
                    {
                        Log.Debug("Video update subscription completed gracefully.");
                    }
                );

            _subscriptions.Add(disposable);
            return Task.WhenAll(firstUpdateTask, subscribeTaskCompletionSource.Task);
        }

        /// <summary>
        /// Overlay counterpart of RegisterAndThrottleAsync: it sends no initial update, registers
        /// inline in the add handler, and turns each sampled change into a rasterize task instead
        /// of updating directly.
        /// </summary>
        private Task RegisterAndThrottleGraphicsAsync(IRasterizable source, SourceManager<IRasterizable> sourceManager, IUpdateManager<IRasterizable> updateManager, TimeSpan sampleInterval)
        {
            var isSubscribed = false;
            var subscribeTaskCompletionSource = new TaskCompletionSource<bool>();

            var disposable = Observable
                .FromEventPattern<EventArgs<IRasterizable>>(
                    handler =>
                    {
                        sourceManager.ChangeDetected += handler;

                        if (!isSubscribed)
                        {
                            isSubscribed = true;
                            subscribeTaskCompletionSource.TrySetResult(true);
                            sourceManager.Register(source);
                        }
                    },
                    handler =>
                    {
                        sourceManager.ChangeDetected -= handler;
                    })
                .Sample(sampleInterval)
                .ObserveOn(_graphicsScheduler)
                .Subscribe(
                    eventPattern =>
                    {
                        try
                        {
                            // Uses the source carried by the event, not the captured parameter.
                            var changeSource = eventPattern.EventArgs.Parameter;
                            AddRasterizeTask(updateManager, changeSource);
                        }
                        catch (Exception ex)
                        {
                            Log.WarnException(ex);
                        }
                    }
                );

            _subscriptions.Add(disposable);
            // Already completed when Subscribe returns, because the add handler runs during
            // Subscribe.
            return subscribeTaskCompletionSource.Task;
        }

        private void AddRasterizeTask(IUpdateManager<IRasterizable> updateManager, IRasterizable changeSource)
        {
            // Each task is tagged with the overlay's Id and a fresh CancellationTokenSource.
            var task = new RasterizeTask(() =>
            {
                // Priority is chosen when the task runs, from the queue length at that moment; for
                // example, 5 queued gives Background and 25 gives ApplicationIdle.
                var priority = RasterizeLoop.QueueLength < MAX_QUEUE_LENGTH_FOR_BACKGROUND_PRIORITY
                    ? DispatcherPriority.Background
                    : DispatcherPriority.ApplicationIdle;
                try
                {
                    _dispatcher.Dispatch(() =>
                            updateManager.Update(changeSource), priority);
                }
                catch (TaskCanceledException)
                {
                    // A TaskCanceledException from the dispatch is logged at info level and not
                    // rethrown.
                    Log.Info("RasterizeTask was canceled. Expected when shutting down.");
                } 
            }, changeSource.Id, new CancellationTokenSource());
            RasterizeLoop.AddTask(task);
        }

        public void UnRegister(IElement source)
        {
            // Subscriptions are not tracked per source, so this disposes the pipelines of every
            // registered element.
            foreach (var disposable in _subscriptions)
            {
                disposable.Dispose();
            }
            _subscriptions.Clear();

            _overlaySourceManager.UnRegister(source.Overlay);
            _videoSourceManager.UnRegister(source.Video);
            // Kept in a local so the disposal targets this instance after the field is nulled;
            // scheduling it on the scheduler itself puts it behind the video updates already
            // queued there.
            var videoScheduler = _videoScheduler;
            videoScheduler.Schedule(() => ((IDisposable)videoScheduler).Dispose());
            _videoScheduler = null;
        }
    }
}
