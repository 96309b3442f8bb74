namespace Dranetia.Phoenix.UI.Playback
{
    using System;
    using System.ComponentModel;
    using System.Reactive.Concurrency;
    using System.Reactive.Disposables;
    using Common.Constants;
    using Common.Extensions;
    using Common.Logging;
    using Common.Threading;
    using Core;
    using Managers;
    using UI.Cell;

    /// <summary>
    /// Monitors for video being played in gaps and returning to motion (i.e. it will send an event about when to exit gaps).
    /// </summary>
    public class GapMonitor : IDisposable
    {
        /// <summary>
        /// Interval for checking clips.
        /// </summary>
        public static readonly TimeSpan ClipCheckInterval = TimeSpan.FromMilliseconds(500d);

        /// <summary>
        /// Scheduler used for periodically checking clips.
        /// </summary>
        private readonly IScheduler _scheduler;

        /// <summary>
        /// Our usage of a threaded scheduler needs its schedule to be disposed, the subscription is kept here.
        /// </summary>
        private IDisposable _schedulerSubscription = Disposable.Empty;

        /// <summary>
        /// the playback manager
        /// </summary>
        private IPlaybackManager _playbackMgr;
        private ICanDoPlayback _canDoPlayback;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="playbackManager"></param>
        /// <param name="canDoPlayback"></param>
        /// <param name="schedulerFactory"></param>
        public GapMonitor(IPlaybackManager playbackManager, ICanDoPlayback canDoPlayback, ISchedulerFactory schedulerFactory)
        {
            _canDoPlayback = canDoPlayback;
            _playbackMgr = playbackManager;

            // The scheduler name includes the data source ID when one is reachable, so each cell's
            // thread can be told apart. A null anywhere in the chain leaves just the class name.
            string name = $"{nameof(GapMonitor)}{canDoPlayback?.DataSourceViewModel?.SerDataSource?.ID}";
            _scheduler = schedulerFactory.GetNewThreadScheduler(name);
            // Handler added here stays attached until Dispose removes it. A null canDoPlayback
            // throws here, even though the line above tolerates null.
            _canDoPlayback.PropertyChanged += CheckIfStreamErrorPropertyChanged;
        }

        /// <summary>
        /// Transitions to gap mode when the stream reports that there is no recording.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckIfStreamErrorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // If this monitor's playback control still has control, check if we are in a gap.
            if (IsPlaybackManagerValid() && e.PropertyName.Equals("StreamErrorMessage") &&
                _canDoPlayback.StreamErrorMessage.StreamError == DataTypes.Streaming.StreamError.NoRecording)
            {
                // Only a NoRecording stream error starts gap mode, and only while this manager is
                // valid and in control. Other property changes and error kinds are ignored.
                EnterGap();
            }
        }

        /// <summary>
        /// Transition to gap mode.
        /// </summary>
        private void EnterGap()
        {
            Log.DebugFormat2(
                "Datasource {1} entered a gap at {0}.",
                _playbackMgr.Position,
                _canDoPlayback.DataSourceViewModel.SerDataSource.ID);

            // Any earlier polling is disposed first, so repeated NoRecording errors leave at most
            // one periodic check running.
            _schedulerSubscription.Dispose();
            _canDoPlayback.TucsonController?.EnterGap().RunAsync();
            // Checks every 500 ms on this monitor's own thread until a clip is found at the
            // playback position.
            _schedulerSubscription = Scheduler.SchedulePeriodic(_scheduler, ClipCheckInterval, CheckForClipsAtCurrentTime);
        }

        /// <summary>
        /// Check if we have left the gap. Safe to call even if we have not entered one.
        /// </summary>
        private void CheckForClipsAtCurrentTime()
        {
            // The null check on the view model and manager uses &&, so it returns only when both
            // are null. One null alone reaches the try block.
            if ((_canDoPlayback == null) ||
                _canDoPlayback.DataSourceViewModel == null && _playbackMgr == null)
            {
                return;
            }

            // Exceptions thrown while polling are logged and swallowed, so the periodic check
            // keeps running.
            try
            {
                if (ClipExists(_playbackMgr.Position))
                {
                    ExitGap();
                }
            }
            catch (Exception ex)
            {
                Log.Debug(ex.Message);
            }
        }

        /// <summary>
        /// Transition to video mode.
        /// </summary>
        private void ExitGap()
        {
            Log.DebugFormat2("Datasource {1} returned from a gap at {0}.",
                _playbackMgr.Position,
                _canDoPlayback.DataSourceViewModel.SerDataSource.ID);

            // Stopping the poll makes exiting the gap a one-shot action. Only a new NoRecording
            // error starts polling again.
            _schedulerSubscription.Dispose();
            _canDoPlayback.TucsonController?.ExitGap().RunAsync();
        }

        /// <summary>
        /// Is the playback manager valid to work with?
        /// </summary>
        /// <returns></returns>
        private bool IsPlaybackManagerValid()
        {
            // A manager that is null, in Invalid mode or not in control must not drive gap
            // changes.
            return _playbackMgr != null &&
                   _playbackMgr.CurrentVcrMode != VcrMode.Invalid &&
                   _playbackMgr.IsInControl;
        }

        /// <summary>
        /// Does the provided time exist in any clip in the cell?
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        private bool ClipExists(DateTime position)
        {
            return _canDoPlayback.DataSourceViewModel.ClipExistsAtTime(position);
        }

        /// <summary>
        /// Disposes all the handlers.
        /// </summary>
        public void Dispose()
        {
            // Dispose commands that should be disposed.
            _schedulerSubscription.Dispose();

            if (_canDoPlayback != null)
            {
                // Detach before nulling, so that a late property change cannot reach a disposed
                // monitor.
                _canDoPlayback.PropertyChanged -= CheckIfStreamErrorPropertyChanged;
                _canDoPlayback = null;
            }

            _playbackMgr = null;
        }
    }
}
