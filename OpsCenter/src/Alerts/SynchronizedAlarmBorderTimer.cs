/*
 * A shared flashing clock: registered borders are kept as a set, where the dictionary's byte
 * values are ignored. A Render-priority DispatcherTimer runs on the dispatcher thread. On each
 * tick it writes the same phase to every border and then flips the phase. The timer is enabled
 * only while at least one border is registered.
 */
using System.Collections.Concurrent;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Alerts
{
    public class SynchronizedAlarmBorderTimer
    {
        private readonly ConcurrentDictionary<SynchronizedAlarmBorder, byte> _borders = new ConcurrentDictionary<SynchronizedAlarmBorder, byte>();
        private readonly DispatcherTimer _timer = new DispatcherTimer(DispatcherPriority.Render);
        /// <summary>
        /// This value is not reset when the timer stops, so after a restart the phase carries on
        /// from its last value.
        /// </summary>
        private bool _borderOn = true;

        public SynchronizedAlarmBorderTimer()
        {
            _timer.Interval = SynchronizedAlarmBorder.FLASH_INTERVAL;
            _timer.IsEnabled = false;
            _timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(object sender, System.EventArgs e)
        {
            // An empty set means the last border left between ticks, so the timer is disabled here
            // instead.
            if (_borders.Count > 0)
            {
                AnimateBorders();
            }
            else
            {
                HandleTimer();
            }
        }

        /// <summary>
        /// TryAdd ignores a border that is already registered, so it is still toggled only once per
        /// tick.
        /// </summary>
        internal void Add(SynchronizedAlarmBorder element)
        {
            _borders.TryAdd(element, 0);
            HandleTimer();
        }

        /// <summary>
        /// Clearing IsBorderOn leaves a border that stopped alarming in its off state rather than
        /// frozen on; the check avoids a redundant property write.
        /// </summary>
        internal void Remove(SynchronizedAlarmBorder element)
        {
            _borders.TryRemove(element, out _);
            if (element.IsBorderOn)
            {
                element.IsBorderOn = false;
            }
            HandleTimer();
        }

        /// <summary>
        /// For example, with _borderOn true, the first tick sets every border on and the second
        /// sets every border off.
        /// </summary>
        private void AnimateBorders()
        {
            foreach (var border in _borders)
            {
                border.Key.IsBorderOn = _borderOn;
            }
            _borderOn = !_borderOn;
        }

        /// <summary>
        /// Calls to this method are removed from builds without the DEBUG symbol.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void LogIfNotLoaded(SynchronizedAlarmBorder border)
        {
            if (!border.IsLoaded)
            {
                Log.Warn("Unloaded SynchronizedAlarmBorder found.");
            }
        }

        private void HandleTimer()
        {
            var anyBorders = _borders.Count > 0;
            if (_timer.IsEnabled != anyBorders)
            {
                _timer.IsEnabled = anyBorders;
            }
        }
    }
}
