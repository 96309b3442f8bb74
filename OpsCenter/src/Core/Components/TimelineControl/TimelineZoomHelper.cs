/*
 * Zooms the timeline by shrinking or growing the duration of the scroll viewer's Range while
 * keeping CurrentTime at the knob's position. Wheel deltas are summed and applied by a short
 * delayed action, so a burst of wheel events becomes one zoom. An explicit zoom-in or zoom-out
 * request applies a fixed step at once. The new range and its length in minutes are written to the
 * viewer's playback manager.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using System;
using System.Windows;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    public class TimelineZoomHelper
    {
        private readonly TimelineScrollViewer _timelineScrollViewer;
        private static double ZOOM_COEFFICIENT = 0.07;
        private static double ZOOM_STEP = 50;
        private double _aggregatedZoomDelta;
        /// <summary>
        /// Delays the queued wheel zoom by 25 ms.
        /// </summary>
        private ActionDelayer _zoomDelayer = new ActionDelayer(TimeSpan.FromMilliseconds(25), true, true);

        public TimelineZoomHelper(TimelineScrollViewer timelineScrollViewer)
        {
            _timelineScrollViewer = timelineScrollViewer;
        }

        internal void Initialize()
        {
        }
        
        internal void OnMouseWheel(MouseWheelEventArgs e)
        {
            _aggregatedZoomDelta += e.Delta;
            _zoomDelayer.Execute(() => DoZoom());
            // Marking the event handled stops it routing further, so no other element scrolls on
            // it.
            e.Handled = true;
        }

        public void DoZoom(bool? zoomInOverride = null)
        {
            // An override replaces the summed wheel delta, which the reset below then discards.
            double zoomDelta = _aggregatedZoomDelta;
            if (zoomInOverride != null)
            {
                zoomDelta = zoomInOverride.Value ? ZOOM_STEP : -ZOOM_STEP;
            }
            if (zoomDelta == 0) return;
            _aggregatedZoomDelta = 0;
            // Positive deltas shrink the duration, which zooms in. A delta of 120 gives (100 -
            // 8.4) / 100 = 0.916, so a one-hour range becomes about 55 minutes; ZOOM_STEP gives
            // 0.965 to zoom in or 1.035 to zoom out.
            double multiplier = (100 - (zoomDelta * ZOOM_COEFFICIENT)) / 100;

            var range = _timelineScrollViewer.Range;
            TimeSpan newDuration = TimeSpan.FromTicks((long)(range.Duration.Ticks * multiplier));
            try
            {
                var timelineControl = _timelineScrollViewer.FindVisualParent<TimelineControl>();
                if (timelineControl != null)
                {
                    // The duration is clamped between the enclosing TimelineControl's MinDuration
                    // and MaxDuration when one is found; if the lookup throws, the failure is
                    // logged and the unclamped duration is used.
                    newDuration = newDuration.Max(timelineControl.MinDuration);
                    newDuration = newDuration.Min(timelineControl.MaxDuration);
                }
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
            }

            double rulerWidth = _timelineScrollViewer.Ruler.ActualWidth;
            // The new duration is split around CurrentTime in proportion to the knob's position on
            // the ruler: on a 1000 px ruler with the knob at 500 and no scroll, a one-hour
            // duration puts 30 minutes on each side.
            double ticksPerPixel = newDuration.Ticks / rulerWidth;

            double knobOffset = _timelineScrollViewer.KnobCenter + _timelineScrollViewer.HorizontalOffset;

            double leftPart = knobOffset;
            double rightPart = rulerWidth - knobOffset;

            var newStart = _timelineScrollViewer.CurrentTime.AddTicks((long)(leftPart * -ticksPerPixel));
            var newEnd = _timelineScrollViewer.CurrentTime.AddTicks((long)(rightPart * ticksPerPixel));

            var newRange = new DateTimeRange(newStart, newEnd);
            // The range goes to the playback manager, not to the viewer's Range property;
            // PlaybackManager must be set before a zoom runs.
            _timelineScrollViewer.PlaybackManager.Range = newRange;
            _timelineScrollViewer.PlaybackManager.PlaybackScopeInMinutes = newDuration.TotalMinutes;
        }
    }
}
