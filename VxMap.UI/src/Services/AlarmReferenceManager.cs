/*
 * Counts outstanding alarms per data source id so callers can tell when the first alarm arrives
 * and when the last one clears. Add raises the count and returns true only when it creates the
 * entry at 1. Remove lowers it and returns true only when that decrement reaches zero and the
 * entry is dropped.
 */
using System.Collections.Concurrent;

namespace VxMap.UI.Services
{
    internal class AlarmReferenceManager
    {
        private ConcurrentDictionary<string, int> _alarmCache;

        public AlarmReferenceManager()
        {
            _alarmCache = new ConcurrentDictionary<string, int>();
        }

        public bool Add(string dataSourceId)
        {
            bool first = false;

            _alarmCache.AddOrUpdate(dataSourceId,
                _ =>
                {
                    first = true;
                    return 1;
                },
                (_, i) => i + 1);

            return first;
        }

        public bool Remove(string dataSourceId)
        {
            bool remove = false;

            if (_alarmCache.TryGetValue(dataSourceId, out var i))
            {
                var newVal = i - 1;
                // TryUpdate succeeds only if the count is still the value just read; if another
                // thread changed it in between, nothing is decremented and false is returned.
                if (_alarmCache.TryUpdate(dataSourceId, newVal, i) && newVal == 0)
                {
                    remove = true;
                    _alarmCache.TryRemove(dataSourceId, out _);
                }
            }

            return remove;
        }

        public void Clear()
        {
            _alarmCache.Clear();
        }
    }
}
