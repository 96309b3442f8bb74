/*
 * Pans and zooms a cell digitally by moving a crop rectangle over the video frame held in the
 * shared DigitalPtzContext. Subclasses call Schedule to run a movement once at once and then every
 * MoveTick on the injected scheduler. Each step computes a new center from the current crop bounds
 * and pushes it through UpdateCropBounds. Every successful crop update raises CommandExecuted and
 * dismisses the cell's failed-command notification, while Stop cancels the periodic movement.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Digital
{
    public abstract class DigitalComponentBase : Common.NotifyPropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// Period of a scheduled movement: 50 ms, so a held movement repeats 20 times per second.
        /// </summary>
        public static readonly TimeSpan MoveTick = TimeSpan.FromMilliseconds(50.0);

        private readonly IScheduler _scheduler;
        private readonly DigitalZoomNotificationManager _digitalZoomNotificationManager;
        /// <summary>
        /// Handle of the periodic movement started by Schedule; Stop disposes it to cancel further
        /// ticks.
        /// </summary>
        private IDisposable _scheduledAction;

        #endregion Fields

        #region .ctor

        protected DigitalComponentBase(DigitalPtzContext context, IScheduler scheduler, Guid parentCellId,
            DigitalZoomNotificationManager digitalZoomNotificationManager)
        {
            Context = context;
            _scheduler = scheduler;
            ParentCellId = parentCellId;
            ErrorConditions = new List<PtzErrorCondition>();
            _digitalZoomNotificationManager = digitalZoomNotificationManager;
        }

        #endregion .ctor

        public event EventHandler CommandExecuted;

        #region Properties

        public IList<PtzErrorCondition> ErrorConditions { get; protected set; }


        // internal for a cleaner interface for our client
        internal DigitalPtzContext Context { get; set; }

        protected Guid ParentCellId { get; set; }

        protected DigitalZoomNotificationManager DigitalZoomNotificationManager => _digitalZoomNotificationManager;

        #endregion Properties

        #region IPtzComponent Members

        /// <summary>
        /// Cancels the current periodic movement, if any, and completes at once; crop changes
        /// already applied stay in place.
        /// </summary>
        public Task Stop()
        {
            if (_scheduledAction != null) {
                _scheduledAction.Dispose();
            }

            Log.Debug(string.Format("Digital PTZ Stop for {0}.", Context.ID), CallerDetails.Here);
            return Task.FromResult(false);
        }

        #endregion IPtzComponent Members

        #region DPTZ Helpers

        /// <summary>
        /// Example: a 0 x 480 or a -1 x 720 size fails, while 640 x 480 passes.
        /// </summary>
        internal bool IsValidResolution(Size resolution)
        {
            return (resolution.Height > 0 && resolution.Width > 0); // Not Zero, Not Negative.
        }

        /// <summary>
        /// Reapplies the crop bounds around the current center, and returns false without touching
        /// the viewport while the video resolution is zero or negative in either dimension.
        /// </summary>
        internal bool UpdateCropBounds()
        {
            if (!IsValidResolution(Context.VideoResolution)) {
                Log.Warn(
                    string.Format("Could not update crop bounds. Invalid resolution {0} for {1}.",
                        Context.VideoResolution, Context.ID),
                    CallerDetails.Here);
                return false;
            }

            var currentCenter = GetCenter();
            // A zero X or Y counts as no usable center and both coordinates are reset, e.g. (0,
            // 0.3) becomes (0.5, 0.5); Point is a struct, so only this local copy changes.
            if ((currentCenter.X == 0) || (currentCenter.Y == 0)) {
                // We must not have a valid marker data -- reset it to the location we expect.
                currentCenter.X = 0.5;
                currentCenter.Y = 0.5;
            }

            return UpdateCropBounds(currentCenter);
        }

        /// <summary>
        /// Catches only InvalidOperationException from the viewport and turns it into false; any
        /// other exception reaches the caller.
        /// </summary>
        internal bool UpdateCropBounds(Point center)
        {
            try {
                Context.ViewPort.UpdateCropBounds(center);
                OnCommandExecuted();
                // A success clears any earlier DigitalPtzCommandFailed notification shown for the
                // parent cell.
                _digitalZoomNotificationManager.DismissNotification(PhoenixStrings.DigitalPtzCommandFailed, ParentCellId);
                return true;
            }
            catch (InvalidOperationException opEx) {
                Log.WarnException(string.Format("Could not update DPTZ crop bounds for {0}.", Context.ID), opEx,
                    CallerDetails.Here);
                return false;
            }
        }

        /// <summary>
        /// Works like the center overload, but the caller supplies the whole rectangle, so position
        /// and size can change in one step.
        /// </summary>
        internal bool UpdateCropBounds(Rect cropBounds)
        {
            try {
                Context.ViewPort.UpdateCropBounds(cropBounds);
                OnCommandExecuted();
                _digitalZoomNotificationManager.DismissNotification(PhoenixStrings.DigitalPtzCommandFailed, ParentCellId);
                return true;
            }
            catch (InvalidOperationException opEx) {
                Log.WarnException(string.Format("Could not update DPTZ crop bounds for {0}.", Context.ID), opEx,
                    CallerDetails.Here);
                return false;
            }
        }

        protected Task Schedule(Action action)
        {
            // Stopping first keeps a single periodic movement alive; otherwise the earlier
            // subscription would keep ticking alongside the new one.
            Stop(); // Stop whatever action is currently being executed.
            // Running once right away gives feedback without waiting for the first 50 ms tick.
            action();

            _scheduledAction = Scheduler.SchedulePeriodic(_scheduler, MoveTick, action);

            return Task.CompletedTask;
        }

        /// <summary>
        /// The center is read afresh on each tick, so the transform accumulates: a function adding
        /// 0.01 to X moves the crop 0.01 per tick, 0.2 per second.
        /// </summary>
        protected Task Schedule(Func<Point, Point> transformCenter)
        {
            return Schedule(() => {
                var newCenter = transformCenter(GetCenter()); // Create a new lambda to capture this instance of center.
                UpdateCropBounds(newCenter);
            });
        }

        protected Point GetCenter()
        {
            return Context.ViewPort.CropBounds.GetCenter();
        }

        #endregion DPTZ Helpers

        #region Events

        /// <summary>
        /// Raised after each successful crop update, including every tick of a scheduled movement.
        /// </summary>
        protected virtual void OnCommandExecuted()
        {
            CommandExecuted?.Invoke(this, EventArgs.Empty);
        }

        #endregion Events
    }
}
