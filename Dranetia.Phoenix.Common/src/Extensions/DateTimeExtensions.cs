using System;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>How far <see cref="DateTimeExtensions.Truncate"/> cuts a time.</summary>
    public enum TruncateType
    {
        Millisecond,
        Second,
        SECOND = Second,
        Minute,
        Hour,
        Day
    }

    public static class DateTimeExtensions
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Throws when the time is not UTC: times sent to the server must be.</summary>
        public static void ThrowIfNotUtc(this DateTime value)
        {
            if (value.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException($"The time {value:o} is {value.Kind}, not UTC.", nameof(value));
            }
        }

        public static DateTime Truncate(this DateTime value, TruncateType type)
        {
            long unit;
            switch (type)
            {
                case TruncateType.Millisecond: unit = TimeSpan.TicksPerMillisecond; break;
                case TruncateType.Second: unit = TimeSpan.TicksPerSecond; break;
                case TruncateType.Minute: unit = TimeSpan.TicksPerMinute; break;
                case TruncateType.Hour: unit = TimeSpan.TicksPerHour; break;
                default: unit = TimeSpan.TicksPerDay; break;
            }
            return new DateTime(value.Ticks - value.Ticks % unit, value.Kind);
        }

        public static DateTime Min(this DateTime value, DateTime other) => value <= other ? value : other;

        public static DateTime Max(this DateTime value, DateTime other) => value >= other ? value : other;

        public static TimeSpan Min(this TimeSpan value, TimeSpan other) => value <= other ? value : other;

        public static TimeSpan Max(this TimeSpan value, TimeSpan other) => value >= other ? value : other;

        /// <summary>True for the Unix epoch (or earlier), which the server sends for "no time".</summary>
        public static bool IsMinimumUnixDateTime(this DateTime value) => value.ToUniversalTime() <= UnixEpoch;
    

        /// <summary>The time in UTC as text, e.g. "2020-01-01T12:00:00.000Z".</summary>
        public static string ToUtcString(this DateTime value) =>
            value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>True when the time lies in [start, end], both ends included.</summary>
        public static bool IsBetween(this DateTime value, DateTime start, DateTime end) => value >= start && value <= end;
    }
}
