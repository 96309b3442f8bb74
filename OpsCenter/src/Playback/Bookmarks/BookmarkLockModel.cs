using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    /// <summary>
    /// The lock (protection) of a bookmark: whether it is locked and the span it locks, as edited, beside what the
    /// server last stored (WasLocked and the stored span), so that IsDirty tells whether a save is needed.
    /// </summary>
    public class BookmarkLockModel : SeObservableObject
    {
        private readonly DateTimeRangeNullable _storedTimeRange;
        private bool _isLocked;
        private DateTimeRangeNullable _timeRange;

        public BookmarkLockModel(DateTime bookmarkTime, ISerBookmarkLock serLock = null)
        {
            IsLockable = serLock != null;
            WasLocked = serLock?.Enabled ?? false;
            _isLocked = WasLocked;
            _storedTimeRange = serLock == null
                ? new DateTimeRangeNullable(bookmarkTime, bookmarkTime)
                : new DateTimeRangeNullable(ParseTime(serLock.StartTime) ?? bookmarkTime, ParseTime(serLock.EndTime) ?? bookmarkTime);
            _timeRange = _storedTimeRange;
        }

        /// <summary>A bookmark the server stores is lockable when the server sent its lock.</summary>
        public bool IsLockable { get; }

        /// <summary>The lock state the server last stored.</summary>
        public bool WasLocked { get; }

        public bool IsLocked
        {
            get => _isLocked;
            set
            {
                if (Set(ref _isLocked, value))
                {
                    RaisePropertyChanged(nameof(IsDirty));
                }
            }
        }

        public DateTimeRangeNullable TimeRange
        {
            get => _timeRange;
            set
            {
                if (Set(ref _timeRange, value))
                {
                    RaisePropertyChanged(nameof(Start));
                    RaisePropertyChanged(nameof(End));
                    RaisePropertyChanged(nameof(IsDirty));
                }
            }
        }

        /// <summary>The start of the locked span as the edit view's range picker sets it (local there, UTC in TimeRange).</summary>
        public DateTime Start
        {
            get => TimeRange?.Start?.ToLocalTime() ?? default(DateTime);
            set => TimeRange = new DateTimeRangeNullable(value.ToUniversalTime(), TimeRange?.End);
        }

        /// <summary>The end of the locked span as the edit view's range picker sets it (local there, UTC in TimeRange).</summary>
        public DateTime End
        {
            get => TimeRange?.End?.ToLocalTime() ?? default(DateTime);
            set => TimeRange = new DateTimeRangeNullable(TimeRange?.Start, value.ToUniversalTime());
        }

        public bool IsDirty => IsLocked != WasLocked || (IsLocked && !Equals(TimeRange, _storedTimeRange));

        private static DateTime? ParseTime(string time) =>
            DateTime.TryParse(time, null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out var parsed)
                ? parsed : (DateTime?)null;

        public override bool Equals(object obj) =>
            obj is BookmarkLockModel other && other.IsLocked == IsLocked && Equals(other.TimeRange, TimeRange);

        public override int GetHashCode() => IsLocked.GetHashCode() ^ (TimeRange?.GetHashCode() ?? 0);

        public override string ToString() => $"[BookmarkLock locked={IsLocked} {TimeRange?.Start:o} - {TimeRange?.End:o}]";
    }
}
