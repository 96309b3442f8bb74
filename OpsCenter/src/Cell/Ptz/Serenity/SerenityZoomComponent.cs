/*
 * Runs zoom in and zoom out as continuous zoom commands, which a stop scheduled on the UI
 * scheduler ends after the requested duration. lastZoomAction remembers the direction in effect,
 * so a repeated call in the same direction only postpones the stop, while a change of direction
 * stops the camera first.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Serenity
{
    public class SerenityZoomComponent : ZoomComponent
    {
        private static readonly TimeSpan UPDATE_ZOOM_TICK = TimeSpan.FromSeconds(5);
        private const int DEFAULT_CONTINUOUS_ZOOM_SCALE = 1;

        private readonly IScheduler _scheduler;
        /// <summary>
        /// Starts at 1 and is replaced by the largest VZ limit when that limit is non-zero; for
        /// example, a largest value of 8 gives velocity 8.
        /// </summary>
        private int _continuousZoomScale = DEFAULT_CONTINUOUS_ZOOM_SCALE;
        
        private Func<Task> lastZoomAction;       
        private IDisposable lastScheduledAction;

        public SerenityZoomComponent(IPtzAdapterProvider ptzAdapterProvider, Guid cellId, ISchedulerFactory schedulerFactory)
            : base(ptzAdapterProvider, cellId, schedulerFactory)
        {
            _scheduler = schedulerFactory.GetUIScheduler();
        }


        protected override int ContinuousZoomVelocity
        {
            get { return _continuousZoomScale; }
        }

        protected override TimeSpan ZoomUpdateInterval
        {
            get { return UPDATE_ZOOM_TICK; }
        }

        public override void Initialize(IPtzAdapter ptzAdapter)
        {
            base.Initialize(ptzAdapter);

            if (ptzAdapter?.Limits?.VZ != null)
            {
                int maxZoomVelocityLimit = ptzAdapter.Limits.VZ.Max();
                if (maxZoomVelocityLimit != 0)
                {
                    _continuousZoomScale = maxZoomVelocityLimit;
                }
            }
        }

        public override Task ZoomInOnPoint(Point pointPercents, TimeSpan duration)
        {
            return PerformPtzActionAndRespondToException(() => ZoomIn(duration));
        }

        public override Task ZoomOutOnPoint(Point pointPercents, TimeSpan duration)
        {
            return PerformPtzActionAndRespondToException(() => ZoomOut(duration));
        }
        
        public override async Task ZoomIn(TimeSpan duration)
        {
            await Zoom(duration, ZoomInContinuous);
        }


        public override async Task ZoomOut(TimeSpan duration)
        {
            await Zoom(duration, ZoomOutContinuous);
        }


        private async Task Zoom(TimeSpan duration, Func<Task> zoomAction)
        {
            // Delegates from the same method on the same object compare equal, so these tests work
            // on fresh method-group delegates. On the first call lastZoomAction is null, so Stop
            // is sent before the first zoom.
            if (lastZoomAction != zoomAction && lastZoomAction != Stop)
            {
                await Stop();
            }
            
            // Cancels any pending stop, so a repeated call restarts the countdown instead of
            // stopping the zoom early.
            lastScheduledAction?.Dispose();


            if (lastZoomAction != zoomAction)
            {
                lastZoomAction = zoomAction;
                await zoomAction();
            }

            if (duration.TotalMilliseconds > 0)
            {
                // A positive duration, say 2 s, leaves the zoom running and schedules its stop 2 s
                // later, while a zero or negative duration stops it at once.
                lastScheduledAction = _scheduler.Schedule(duration, () => StopScheduledZoom());
            }
            else
            {
                await Stop();
                lastZoomAction = Stop;
            }
        }

        /// <summary>
        /// This method is async void because the scheduler takes an Action, and lastZoomAction is
        /// set to Stop only after the stop command has completed.
        /// </summary>
        private async void StopScheduledZoom()
        {
            await Stop();
            lastZoomAction = Stop;
        }
    }
}
