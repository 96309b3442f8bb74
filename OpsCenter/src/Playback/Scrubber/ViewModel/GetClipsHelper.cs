/*
 * Loads the clips for the scrubber's visible range from the data source view model and moves the
 * playback position between them. RequestClipsForCurrentRange runs one request at a time: it
 * either drops a new request while one is in flight or, when asked, cancels the old one, then
 * starts SendClipsRequest, whose continuation SendClipsRequestCompleted publishes the clips to
 * ViewModel.Clips through the dispatcher. While the live area is inside both the current range and
 * the viewport and the view model is visible and active, a dispatcher timer repeats the request at
 * an interval chosen from the current scope. A request made while the scrubber is hidden sets a
 * flag so that IsVisibleChanged refreshes later. Navigation searches the cached clips first and
 * then falls back to the data source's own next and previous lookups.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using System;
using System.Windows.Threading;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Threading;
using System.Linq;
using Dranetia.Phoenix.UI.Cell.Models;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Threading;
using Dranetia.Phoenix.UI.Playback.Managers;
using System.Diagnostics;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel
{
    /// <summary>
    /// Helper for getting clips.
    /// </summary>
    public class GetClipsHelper : ScrubberViewModelUIHelper
    {
        /// <summary>
        /// Previous-clip searches look before the position minus this buffer. Example: at 10:00:02
        /// inside a clip that starts at 10:00:00, the adjusted time is 09:59:59, so that clip is
        /// skipped and an earlier one is chosen.
        /// </summary>
        private static TimeSpan CLIP_START_BUFFER = TimeSpan.FromSeconds(3);
        private const int CLIP_REQUEST_TIMER_MS = 10000;

        /// <summary>
        /// Starts at MinValue so the first UpdateRequestClipsTimerIsEnabled check finds it older
        /// than the interval and requests at once.
        /// </summary>
        private DateTime _lastClipsRequest = DateTime.MinValue;

        private readonly IClipManager _clipManager;
        /// <summary>
        /// Created disabled with a 10 s interval; UpdateRequestClipsTimerIsEnabled later replaces
        /// the interval with one based on the scope.
        /// </summary>
        private readonly DispatcherTimer _requestClipsTimer = new DispatcherTimer(DispatcherPriority.ContextIdle);
        
        private Task _requestClipsTask;
        /// <summary>
        /// A non-null source marks a request as in flight; it is cleared when a request completes
        /// without cancellation or when it is cancelled.
        /// </summary>
        private CancellationTokenSource _requestClipsCancelTokenSource;
        private bool _requestClipsOnVisibleChanged;
        private readonly ActionDelayer _requestClipsForCurrentRangeDelayer = new ActionDelayer(TimeSpan.FromMilliseconds(500), false, true);
        
        public GetClipsHelper(Scrubber.ViewModel.PlaybackScrubberV2ViewModel viewModel, IClipManager clipManager) : base(viewModel)
        {
            _clipManager = clipManager;
            _requestClipsTimer.Interval = TimeSpan.FromMilliseconds(CLIP_REQUEST_TIMER_MS);
            _requestClipsTimer.Tick += RequestClipsTimer_Elapsed;
            _requestClipsTimer.IsEnabled = false;
        }

        public override void Cleanup()
        {
            _requestClipsTimer.Stop();
            _requestClipsTimer.Tick -= RequestClipsTimer_Elapsed;
        }

        private void RequestClipsForCurrentRange(bool cancelPrevious = false)
        {
            if (!ViewModel.IsVisible)
            {
                Log.Debug("RequestClipsForCurrentRange ignored because the scrubber is not visible.");
                // Cleared only when a completed request returns clips, so IsVisibleChanged keeps
                // retrying until one succeeds.
                _requestClipsOnVisibleChanged = true;
                return;
            }

            try
            {
                // The timer is stopped while a request runs; a completed request that was not
                // cancelled turns it on again through UpdateRequestClipsTimerIsEnabled.
                _requestClipsTimer.Stop();
                if (_requestClipsCancelTokenSource != null)
                {
                    if (cancelPrevious)
                    {
                        Log.Info("Cancelling previous request.");
                        try
                        {
                            // The token is not passed to the fetch, so the old request still runs
                            // to the end; its result is marked Cancelled and discarded when it
                            // completes.
                            _requestClipsCancelTokenSource.Cancel();
                        }
                        catch (Exception ex)
                        {
                            Log.DebugException(ex);
                        }
                        finally
                        {
                            // Clearing the fields lets the new request start below, and a later
                            // cancelled completion leaves them alone.
                            _requestClipsTask = null;
                            _requestClipsCancelTokenSource = null;
                        }
                    }
                    else
                    {
                        Log.Info("Clips request ignored: A clips request is already running.");
                        return;
                    }
                }
                
                if (ViewModel.DataSourceViewModel == null)
                {                    
                    // With no data source the published clips are cleared.
                    Clips = null;
                    return;
                }

                DateTime clipsRequestEndRange;
                if (ViewModel.IsLiveAreaWithinViewPort)
                {
                    clipsRequestEndRange = ViewModel.LiveTime;
                }
                else
                {
                    clipsRequestEndRange = ViewModel.EndRange;
                }
                
                // Set again when the request completes; the timer check in
                // SendClipsRequestCompleted runs before that second update and so measures from
                // this start time.
                _lastClipsRequest = DateTime.UtcNow;
                
                _requestClipsCancelTokenSource = new CancellationTokenSource();
                _requestClipsTask = SendClipsRequest(ViewModel.StartRange, clipsRequestEndRange, _requestClipsCancelTokenSource).ContinueWith(task => SendClipsRequestCompleted(task));
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// A failed fetch is logged and gives Clips null. Cancelled records whether cancellation
        /// had been requested when the fetch finished, and the source is returned so the
        /// continuation can dispose it.
        /// </summary>
        private async Task<SendClipsRequestResult> SendClipsRequest(DateTime startRange, DateTime clipsRequestEndRange, CancellationTokenSource cancelTokenSource)
        {
            IReadOnlyCollection<IClipModel> clips = null;
            try
            {
                clips = await ViewModel.DataSourceViewModel.GetClipsAsync(startRange, clipsRequestEndRange, false);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            return new SendClipsRequestResult()
            {
                Clips = clips,
                Cancelled = cancelTokenSource.IsCancellationRequested,
                CancellationTokenSource = cancelTokenSource 
            };

        }

        /// <summary>
        /// Applies the clips returned by a clips request unless the request was cancelled.
        /// </summary>
        private void SendClipsRequestCompleted(Task<SendClipsRequestResult> task)
        {
            // Runs on a thread-pool continuation. A failed fetch yields a result with no clips,
            // and the finally block reads it again.
            if (task.Result == null)
            {
                return;
            }

            try
            {
                // A cancelled result leaves the in-flight fields untouched, because they may
                // already belong to a newer request.
                if (task.Result.Cancelled == false)
                {
                    if (task.Result.Clips != null)
                    {
                        Clips = task.Result.Clips;
                        Log.Debug(string.Format("{0} clip(s) returned.", Clips.Count));
                        _requestClipsOnVisibleChanged = false;
                    }
                    else
                    {
                        Log.Debug("No clips returned.");
                    }
                    UpdateRequestClipsTimerIsEnabled();
                    _lastClipsRequest = DateTime.UtcNow;
                    _requestClipsTask = null;
                    _requestClipsCancelTokenSource = null;
                }
                else
                {
                    Log.Debug("Clips request cancelled.");
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            finally
            {
                // Runs for cancelled and non-cancelled results alike, so each request's token
                // source is disposed once its continuation runs.
                if (task.Result.CancellationTokenSource!=null)
                {
                    task.Result.CancellationTokenSource.Dispose();
                }
            }
        }

        /// <summary>
        /// Example with a 10 s interval: a last request 12 s ago triggers a delayed request now;
        /// one 4 s ago starts the timer with the full scope interval, not the 6 s remainder. Any
        /// failed condition stops the timer.
        /// </summary>
        public void UpdateRequestClipsTimerIsEnabled()
        {
            if (ViewModel.IsLiveAreaWithinCurrentRange && ViewModel.IsLiveAreaWithinViewPort && ViewModel.IsVisible && ViewModel.IsViewModelActive)
            {
                if (DateTime.UtcNow - _lastClipsRequest > _requestClipsTimer.Interval)
                {
                    _requestClipsForCurrentRangeDelayer.Execute(() =>
                    {
                        RequestClipsForCurrentRange();
                    });
                }
                else
                {
                    _requestClipsTimer.Interval = GetRequestClipsTimerInterval();
                    _requestClipsTimer.Start();
                }
            }
            else
            {
                _requestClipsTimer.Stop();
            }
        }

        #region Clips

        /// <summary>
        /// Requests without cancelPrevious, so a tick while a request is still running is dropped.
        /// </summary>
        private void RequestClipsTimer_Elapsed(object sender, EventArgs e)
        {
            _requestClipsForCurrentRangeDelayer.Execute(() =>
            {
                RequestClipsForCurrentRange();
            });
        }

        private TimeSpan GetRequestClipsTimerInterval()
        {
            // Picks the first scope, in list order, whose Value is at least ScopeInMinutes.
            // Example: Values 5, 30 and 120 with ScopeInMinutes 20 select the 30 scope; with no
            // match the interval falls back to 60 s.
            var scopeModel = ViewModel.Scopes.FirstOrDefault(s => ViewModel.ScopeInMinutes <= s.Value);
            if (scopeModel != null)
            {
                return TimeSpan.FromSeconds(scopeModel.RequestClipsIntervalInSeconds);
            }
            
            return TimeSpan.FromSeconds(60);
        }

        public IClipModel GetCurrentClip()
        {
            if (Clips != null)
            {
                // Both ends are inclusive, and when video clips overlap the first one in
                // collection order wins.
                return Clips.FirstOrDefault(c => c != null
                    && c is VideoClipModel
                    && c.StartTime.CompareTo(ViewModel.Position)  <= 0
                    && c.EndTime.CompareTo(ViewModel.Position) >= 0
                );
            }

            return null;
        }

        public IClipModel GetNextClipInRange()
        {
            if (Clips != null)
            {
                // Only video clips that start strictly after the position count, and the earliest
                // of them is returned.
                IList<IClipModel> nextClips = Clips.OfType<VideoClipModel>().Where(c => c.StartTime.CompareTo(ViewModel.Position) > 0).OrderBy(c => c.StartTime).ToList<IClipModel>();
                if (nextClips.Count > 0)
                {
                    return nextClips[0];
                }
            }

            return null;
        }

        public IClipModel GetPreviousClipInRange()
        {
            if (Clips != null)
            {
                DateTime adjustedPosition = ViewModel.Position.Add(-CLIP_START_BUFFER);

                // Returns the latest-starting video clip that starts before the buffered position.
                IList<IClipModel> prevClips = Clips.OfType<VideoClipModel>().Where(c => c.StartTime.CompareTo(adjustedPosition) < 0).OrderByDescending(c => c.StartTime).ToList<IClipModel>();
                if (prevClips.Count > 0)
                {
                    return prevClips[0];
                }
            }

            return null;
        }

        public async Task<IClipModel> GetNextClipAsync()
        {
            var nextClip = GetNextClipInRange();

            if (nextClip != null)
            {
                return nextClip;
            }
            // Asks the data source only when the loaded clips contain no later video clip; without
            // a data source the result is null.
            if (ViewModel.DataSourceViewModel != null)
            {
                return await ViewModel.DataSourceViewModel.GetNextClipAsync(ViewModel.Position);
            }

            return null;
        }

        public async Task<IClipModel> GetPreviousVideoClipAsync()
        {
            var previousVideoClip = GetPreviousClipInRange();

            if (previousVideoClip != null)
            {
                return previousVideoClip;
            }
            if (ViewModel.DataSourceViewModel != null)
            {
                DateTime adjustedPosition = ViewModel.Position.Add(-CLIP_START_BUFFER);
                // The fallback uses the same 3 s buffered position as GetPreviousClipInRange.
                return await ViewModel.DataSourceViewModel.GetPreviousClipAsync(adjustedPosition);
            }

            return null;
        }

        public void DataSourceModelChanged()
        {
            // A non-empty clip list already on the new data source is shown at once; otherwise the
            // previous clips stay until the refresh below completes.
            if (ViewModel.DataSourceViewModel != null && ViewModel.DataSourceViewModel.Clips != null && ViewModel.DataSourceViewModel.Clips.Count > 0)
            {
                Clips = new ReadOnlyCollection<IClipModel>(ViewModel.DataSourceViewModel.Clips);
            }

            RefreshClips();
        }

        public void RangeChanged()
        {
            RefreshClips();
        }

        /// <summary>
        /// The getter reads ViewModel.AllClips, while the setter writes ViewModel.Clips through the
        /// dispatcher, so a value set here need not be visible at once through the getter.
        /// </summary>
        private IReadOnlyCollection<IClipModel> Clips
        {
            get { return ViewModel.AllClips; }
            set
            {
                ViewModel.Dispatcher.Dispatch(() =>
                {
                    ViewModel.Clips = value;
                });
            }
        }

        #endregion // Clips

        internal void IsVisibleChanged()
        {
            // Refreshes only if a request was skipped while the scrubber was hidden.
            if (ViewModel.IsVisible && _requestClipsOnVisibleChanged)
            {
                RefreshClips();
            }
        }

        public void RefreshClips()
        {
            if (ViewModel.IsValidRange() && ViewModel.DataSourceViewModel != null)
            {
                // Passes cancelPrevious, so a range or data source change cancels any request
                // still running for the old range.
                _requestClipsForCurrentRangeDelayer.Execute(() =>
                {
                    RequestClipsForCurrentRange(true);
                });
            }
        }

        internal bool ClipExistsAtPosition(DateTime position, string dataSourceId)
        {
            if (Clips == null)
            {
                return false;
            }

            try
            {
                // Without an id, any clip covering the position counts, both ends inclusive; with
                // an id, the clip's SerDataSource.ID must also match exactly.
                if (string.IsNullOrEmpty(dataSourceId))
                {
                    return Clips.Any(clip => clip != null && clip.StartTime <= position && clip.EndTime >= position);
                }

                return Clips.Any(clip => clip != null
                    && clip.StartTime <= position && clip.EndTime >= position && clip.SerDataSource != null
                    && string.Equals(dataSourceId, clip.SerDataSource.ID));
            }
            catch (IndexOutOfRangeException)
            {
                // An IndexOutOfRangeException while scanning the clips is treated as no clip at
                // the position.
                return false;
            }
        }

        private DateTime Position
        {
            get { return ViewModel.Position; }
        }

        /// <summary>
        /// Compares only down to whole seconds. Example: a start of 10:00:05.2 and a position of
        /// 10:00:05.9 count as a match.
        /// </summary>
        public bool IsPositionedAtStartOfClip(IClipModel clip)
        {
            if (clip.StartTime.Date == Position.Date)
            {
                if (clip.StartTime.Hour == Position.Hour)
                {
                    if (clip.StartTime.Minute == Position.Minute)
                    {
                        if (clip.StartTime.Second == Position.Second)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        public bool IsPositionedAtEndOfClip(IClipModel clip)
        {
            if (clip.EndTime.Date == Position.Date)
            {
                if (clip.EndTime.Hour == Position.Hour)
                {
                    if (clip.EndTime.Minute == Position.Minute)
                    {
                        if (clip.EndTime.Second == Position.Second)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Inside a clip but not at its end, jumps to that end; at the end or outside any clip,
        /// jumps to the next clip's start, or does nothing if no next clip is loaded.
        /// </summary>
        public void JumpToClipEndOrNextClip()
        {
            IClipModel clip = GetCurrentClip();
            if (clip == null || IsPositionedAtEndOfClip(clip))
            {
                clip = GetNextClipInRange();
                if (clip == null)
                {
                    return;
                }

                ViewModel.SetPosition(clip.StartTime, false);
                ViewModel.SeekToPosition = clip.StartTime;
            }
            else
            {
                ViewModel.SetPosition(clip.EndTime, false);
                ViewModel.SeekToPosition = clip.EndTime;
            }
        }

        /// <summary>
        /// Inside a clip but not at its start, jumps to that start; at the start or outside any
        /// clip, jumps to the end, not the start, of the previous clip.
        /// </summary>
        public void JumpToClipStartOrPreviousClip()
        {
            IClipModel clip = GetCurrentClip();
            if (clip == null || IsPositionedAtStartOfClip(clip))
            {
                clip = GetPreviousClipInRange();
                if (clip == null)
                {
                    return;
                }
                ViewModel.SetPosition(clip.EndTime, false);
                ViewModel.SeekToPosition = clip.EndTime;
            }
            else
            {
                ViewModel.SetPosition(clip.StartTime, false);
                ViewModel.SeekToPosition = clip.StartTime;
            }
        }

        /// <summary>
        /// Unlike the range-only jumps, these can reach clips outside the loaded range through the
        /// data source fallback, and both land on the clip's start.
        /// </summary>
        public async Task JumpToNextClipAsync()
        {
            IClipModel clip = await GetNextClipAsync();

            if (clip != null)
            {
                ViewModel.SetPosition(clip.StartTime, false);
                ViewModel.SeekToPosition = clip.StartTime;
            }
        }

        public async Task JumpToPreviousClipAsync()
        {
            IClipModel clip = await GetPreviousVideoClipAsync();

            if (clip != null)
            {
                ViewModel.SetPosition(clip.StartTime, false);
                ViewModel.SeekToPosition = clip.StartTime;
            }
        }
    }
}
