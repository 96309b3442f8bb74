/*
 * Abstract base that drives a PTZ camera's zoom and mirrors the camera's zoom level as a
 * percentage for the UI. When the camera reports a zoom position with a non-zero maximum limit,
 * single zoom steps are sent as absolute positions. Otherwise zoom runs at a continuous velocity
 * until Stop sends velocity zero. ScheduleZoomUpdate polls the camera on the UI scheduler and
 * publishes CurrentZoomPercentage. Setting that property starts an absolute zoom and ignores
 * polled readings until the camera comes within two points of the target. Subclasses supply the
 * continuous velocity, the poll interval and zooming on a point.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Extensions;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public abstract class ZoomComponent : PtzComponentBase, IZoomComponent
    {
        /// <summary>
        /// Divides the zoom range into steps, so about 18 button presses cover the whole range.
        /// </summary>
        private const int ZOOM_INCREMENT_FACTOR = 18;
        private readonly IScheduler _scheduler;
        private int _currentZoomPercentage;
        private int _zoomTarget;
        private bool _zoomingToPercent;
        private bool _cameraGivesZoomFeedback;
        private bool _cameraCanZoom;
        /// <summary>
        /// Starts as Disposable.Empty so StopCurrentZoomUpdate can dispose it before any update has
        /// been scheduled.
        /// </summary>
        private IDisposable _scheduledAction = Disposable.Empty;

        protected ZoomComponent(IPtzAdapterProvider ptzAdapterProvider, Guid cellId, ISchedulerFactory schedulerFactory)
            : base(ptzAdapterProvider, cellId)
        {
            // Polling runs on the UI scheduler, so the property change raised by
            // UpdateCurrentZoomPercentage happens there.
            _scheduler = schedulerFactory.GetUIScheduler();
            ZoomUpdatesEnabled = true;
        }

        /// <summary>
        /// Gets the value of the velocity used during camera continuous zoom
        /// </summary>
        protected abstract int ContinuousZoomVelocity { get; }

        /// <summary>
        /// The time period between zoom update checks.
        /// </summary>
        protected abstract TimeSpan ZoomUpdateInterval { get; }

        /// <summary>
        /// Gets or sets whether the UI should update its zoom level based on the camera.
        /// </summary>
        public bool ZoomUpdatesEnabled { get; set; }

        public int CurrentZoomPercentage
        {
            get { return _currentZoomPercentage; }
            set
            {
                // The backing field is not written here; it changes only when a poll reports the
                // camera's position. The zoom task is handed to RunAsync because a setter cannot
                // await it.
                if (_currentZoomPercentage != value)
                {
                    _zoomTarget = value;
                    _zoomingToPercent = true;
                    ZoomToPercent(value).RunAsync();
                }
            }
        }

        public bool CameraGivesZoomFeedback
        {
            get { return _cameraGivesZoomFeedback; }
            set { Set(ref _cameraGivesZoomFeedback, value); }
        }

        public bool CameraCanZoom
        {
            get { return _cameraCanZoom; }
            set { Set(ref _cameraCanZoom, value); }
        }

        public Task ZoomToPercent(int zoomPercent)
        {
            return PerformPtzActionAndRespondToException(async () =>
            {
                var adapter = await PtzAdapterProvider.GetPtzAdapterFromCache();
                if (adapter != null)
                {
                    // Without a maximum limit no absolute command can be computed, so nothing is
                    // sent.
                    if (adapter.Limits.Z.Max<int?>() != null)
                    {
                        int max = adapter.Limits.Z.Max<int?>().Value;
                        int min = 100;
                        if (adapter.Limits.Z.Min<int?>() != null)
                        {
                            min = adapter.Limits.Z.Min<int?>().Value;
                        }
                        // Example: min 100 because Min is null, max 1000, 50 percent gives 0.5 *
                        // 900 + 100 = 550; the fraction is truncated toward zero by the int cast.
                        int zoomAbsoluteTo = (int)(((double)zoomPercent / 100 * (max - min)) + min);

                        await adapter.ZoomAbsolute(zoomAbsoluteTo);
                    }
                }
            });
        }

        public abstract Task ZoomInOnPoint(Point pointPercents, TimeSpan duration);

        public abstract Task ZoomOutOnPoint(Point pointPercents, TimeSpan duration);

        public virtual Task ZoomIn()
        {
            return PerformPtzActionAndRespondToException(async () =>
            {
                var adapter = await PtzAdapterProvider.GetPtzAdapter();
                if (adapter != null)
                {
                    // One press moves one step toward the limit when the position is known.
                    // Without feedback it starts a continuous zoom that runs until Stop.
                    if (CameraGivesZoomFeedback)
                    {
                        int nextZoomValue = GetNextZoomInValue(adapter);
                        await adapter.ZoomAbsolute(nextZoomValue);
                    }
                    else
                    {
                        await ZoomInContinuous();
                    }
                }
            });
        }

        public virtual async Task ZoomIn(TimeSpan duration)
        {
            await ZoomInContinuous();
            // Task.Delay is skipped for zero or negative durations, so the stop is sent at once.
            if (duration.TotalMilliseconds > 0)
            {
                await Task.Delay(duration);
            }

            await Stop();
        }

        public virtual Task ZoomInContinuous()
        {
            return PerformPtzActionAndRespondToException(() =>
            {
                return ZoomCore(ContinuousZoomVelocity);
            });
        }

        public virtual Task ZoomOut()
        {
            return PerformPtzActionAndRespondToException(async () =>
            {
                var adapter = await PtzAdapterProvider.GetPtzAdapter();
                if (adapter != null)
                {
                    if (CameraGivesZoomFeedback)
                    {
                        int nextZoomValue = GetNextZoomOutValue(adapter);
                        await adapter.ZoomAbsolute(nextZoomValue);
                    }
                    else
                    {
                        await ZoomOutContinuous();
                    }
                }
            });
        }

        public virtual async Task ZoomOut(TimeSpan duration)
        {
            await ZoomOutContinuous();
            if (duration.TotalMilliseconds > 0)
            {
                await Task.Delay(duration);
            }

            await Stop();
        }

        public virtual Task ZoomOutContinuous()
        {
            return PerformPtzActionAndRespondToException(() =>
            {
                // Zoom out is the same continuous command with the velocity negated.
                return ZoomCore(-ContinuousZoomVelocity);
            });
        }

        public Task Stop()
        {
            return PerformPtzActionAndRespondToException(() =>
            {
                // Velocity zero halts any continuous zoom in progress.
                return ZoomCore(0);
            });
        }

        public virtual void Initialize(IPtzAdapter ptzAdapter)
        {
            if (ptzAdapter != null)
            {
                // A reported Z position means zoom is possible. A zero maximum limit means no
                // usable range, so steps fall back to continuous zoom.
                if (ptzAdapter.Z != null)
                {
                    CameraGivesZoomFeedback = false;
                    if (ptzAdapter.Limits.Z.Max() != 0)
                    {
                        CameraGivesZoomFeedback = true;
                    }

                    CameraCanZoom = true;
                    return;
                }
            }

            // Reached when there is no adapter or no Z position; both flags are turned off.
            CameraGivesZoomFeedback = false;
            CameraCanZoom = false;
        }

        public void StopCurrentZoomUpdate()
        {
            _scheduledAction.Dispose();
        }

        protected virtual Task UpdateCurrentZoomPercentage()
        {
            // A completed task is returned so callers can await it without contacting the camera.
            if (!ZoomUpdatesEnabled)
            {
                return Task.FromResult(false);
            }

            return PerformPtzActionAndRespondToException(async () =>
            {
                Log.Debug("Updating PTZ zoom percentage.");
                var adapter = await PtzAdapterProvider.GetPtzAdapter();
                if (adapter != null)
                {
                    // The adapter's fraction is scaled and truncated, for example 0.456 becomes
                    // 45.
                    int zoomPercent = (int)(adapter.GetZoomPercentage() * 100);
                    // During a set-percentage zoom, readings are ignored until one lands within
                    // two points of the target. Then the flag is cleared and normal updates
                    // resume.
                    if (!_zoomingToPercent || ZoomWithinRange(zoomPercent))
                    {
                        _zoomingToPercent = false;
                        // The field is written directly and the change raised by hand, so the
                        // setter does not send a new zoom command.
                        _currentZoomPercentage = zoomPercent;
                        NotifyPropertyChanged("CurrentZoomPercentage");
                    }
                }
            });
        }

        private async Task ZoomCore(int? zoomVelocity)
        {
            var adapter = await PtzAdapterProvider.GetPtzAdapterFromCache();
            if (adapter != null)
            {
                // Pan and tilt are passed as null; only the zoom velocity is given.
                await adapter.PTZ(null, null, zoomVelocity);
            }
        }

        private int GetNextZoomInValue(IPtzAdapter ptzAdapter)
        {
            int zoomIncrement = GetZoomIncrement(ptzAdapter);
            // A missing position counts as zero before the step is added.
            int zoom = ptzAdapter.Z ?? 0;

            int zoomAbsoluteTo = zoom + zoomIncrement;

            // Example: max 9999, min 0, step 9999 / 18 = 555; from 9800 the target 10355 is
            // clamped to 9999.
            if (zoomAbsoluteTo > ptzAdapter.Limits.Z.Max())
            {
                zoomAbsoluteTo = ptzAdapter.Limits.Z.Max();
            }

            return zoomAbsoluteTo;
        }

        private int GetNextZoomOutValue(IPtzAdapter ptzAdapter)
        {
            int zoomIncrement = GetZoomIncrement(ptzAdapter);
            int zoom = ptzAdapter.Z ?? 0;

            int zoomAbsoluteTo = zoom + -zoomIncrement;

            if (zoomAbsoluteTo < ptzAdapter.Limits.Z.Min())
            {
                zoomAbsoluteTo = ptzAdapter.Limits.Z.Min();
            }

            return zoomAbsoluteTo;
        }

        private int GetZoomIncrement(IPtzAdapter ptzAdapter)
        {
            int max = ptzAdapter.Limits.Z.Max();
            int min = ptzAdapter.Limits.Z.Min();

            // Integer division, so a range smaller than 18 gives a step of zero.
            return (max - min) / ZOOM_INCREMENT_FACTOR;
        }

        private bool ZoomWithinRange(int zoomValue)
        {
            // The accepted band is the target plus or minus two, clamped to 0 through 100.
            // Example: target 99 gives 97 to 100.
            int maxValue = _zoomTarget + 2 <= 100 ? _zoomTarget + 2 : 100;
            int minValue = _zoomTarget - 2 >= 0 ? _zoomTarget - 2 : 0;

            return zoomValue <= maxValue && zoomValue >= minValue;
        }

        public void ScheduleZoomUpdate()
        {
            Log.Debug("Start Zoom Update");
            // Any earlier polling is cancelled first, so only one periodic update runs.
            StopCurrentZoomUpdate();
            _scheduledAction = _scheduler.SchedulePeriodic(ZoomUpdateInterval, () => UpdateCurrentZoomPercentage().RunAsync());
        }
    }
}
