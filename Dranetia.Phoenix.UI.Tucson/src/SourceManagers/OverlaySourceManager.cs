/*
 * Watches one overlay source and raises change notifications on graphic update requests, on
 * resizes of its visual, and on a timer set by its refresh rate. ListenForChanges publishes an
 * initial snapshot, hooks the events and starts the schedule, while IgnoreChanges unhooks them and
 * stops the periodic timer. _scheduledAction holds the current periodic schedule, and a
 * refresh-rate change replaces it. With no refresh rate, a single publish one second later takes
 * the place of the timer.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Tucson.SourceManagers
{
    public class OverlaySourceManager : SourceManager<IRasterizable>
    {
        /// <summary>
        /// Completed with true once ListenForChanges ends, even if setup threw; TrySetResult keeps
        /// a second registration from throwing on the already completed source.
        /// </summary>
        private readonly TaskCompletionSource<bool> _listenCompletionSource = new TaskCompletionSource<bool>();
        private readonly IScheduler _scheduler;

        /// <summary>
        /// Starts as an empty disposable so ScheduleRefreshes and IgnoreChanges can dispose it
        /// before anything has been scheduled.
        /// </summary>
        private IDisposable _scheduledAction = Disposable.Empty;


        public OverlaySourceManager(ISchedulerFactory schedulerFactory)
        {
            _scheduler = schedulerFactory.GetUIScheduler();
        }

        protected override void ListenForChanges(IRasterizable source)
        {
            if (source == null) throw new ArgumentNullException(nameof(Source));
            try
            {
                OnChangeDetected(); //Initially publish a snapshot.

                // Removing before adding keeps a repeated registration from attaching the handler
                // twice, which would double every notification.
                source.UpdateRequested -= SourceUpdateRequested;
                source.UpdateRequested += SourceUpdateRequested;

                source.RefreshRateChanged -= SourceRefreshRateChanged;
                source.RefreshRateChanged += SourceRefreshRateChanged;            

                source.Visual.SizeChanged -= Overlay_SizeChanged;
                source.Visual.SizeChanged += Overlay_SizeChanged;

                ScheduleRefreshes();
            }
            finally
            {
                _listenCompletionSource.TrySetResult(true);
            }
        }

        private void Overlay_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each resize starts its own 250 ms delayed publish, so a burst of resizes gives a
            // burst of delayed notifications rather than one.
            ScheduleUpdate(SIZE_CHANGED_DELAY).RunAsync();
        }

        private void SourceRefreshRateChanged(object sender, EventArgs e)
        {
            ScheduleRefreshes();
        }

        private void SourceUpdateRequested(object sender, UpdateRequestedEventArgs e)
        {
            // Flag test: only requests that include the Graphic bit publish, so a request carrying
            // just the Video bit is ignored here.
            if ((e.UpdateType & UpdateRequestedEventArgs.UpdateTypes.Graphic) == UpdateRequestedEventArgs.UpdateTypes.Graphic)
            {
                OnChangeDetected();
            }
        }

        private void ScheduleRefreshes()
        {
            // Disposing the old schedule first means a refresh-rate change never leaves two
            // periodic timers running.
            _scheduledAction.Dispose();            
            // Captured in a local so the dispatched lambda works on this instance even if Source
            // is reassigned meanwhile.
            var sourceToSchedule = Source;
            // RefreshRate is read and the schedule created on the visual's dispatcher thread, and
            // Invoke blocks until that is done.
            sourceToSchedule.Visual.Dispatcher.Invoke(() =>
            {
                if (sourceToSchedule.RefreshRate != RefreshRate.None)
                {
                    // Publishes once per interval on the UI scheduler; for example, Low gives one
                    // notification per second.
                    _scheduledAction = _scheduler.SchedulePeriodic(sourceToSchedule.RefreshRate.ToTimeSpan(), OnChangeDetected);
                }
                else
                {
                    ScheduleUpdate(LAST_UPDATE_DUE).RunAsync();
                }
            });
        }

        protected override void IgnoreChanges()
        {
            Source.UpdateRequested -= SourceUpdateRequested;

            Source.RefreshRateChanged -= SourceRefreshRateChanged;

            Source.Visual.SizeChanged -= Overlay_SizeChanged;

            // Only the periodic timer stops here; delayed one-shot publishes already started still
            // fire, but OnChangeDetected drops them once UnRegister has cleared Source.
            _scheduledAction.Dispose();
        }

        /// <summary>
        /// Drag state is read from the overlay's own layer, and is null while no source is
        /// registered.
        /// </summary>
        protected override ILayer Layer => Source?.Layer;

        private static readonly TimeSpan LAST_UPDATE_DUE = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan SIZE_CHANGED_DELAY = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// Waits dueTime and then publishes once, whether or not a periodic schedule exists.
        /// </summary>
        private async Task ScheduleUpdate(TimeSpan dueTime)
        {
            await Task.Delay(dueTime);
            OnChangeDetected();
        }
    }
}
