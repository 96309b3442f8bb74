using System;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>A span of time from <see cref="Start"/> to <see cref="End"/>, both included.</summary>
    public class DateTimeRange : IEquatable<DateTimeRange>
    {
        public static readonly DateTimeRange MinValue = new DateTimeRange(DateTime.MinValue, DateTime.MinValue);

        public DateTimeRange(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; }

        public DateTime End { get; }

        public DateTime From => Start;

        public DateTime To => End;

        public TimeSpan Duration => End - Start;

        public bool IsValid => End >= Start;

        public bool Contains(DateTime time) => time >= Start && time <= End;

        public bool Contains(DateTimeRange other) => other != null && Contains(other.Start) && Contains(other.End);

        /// <summary>The same range with both ends of unspecified kind marked as the given kind.</summary>
        public DateTimeRange SpecifyKindIfUnspecified(DateTimeKind kind) => new DateTimeRange(
            Start.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(Start, kind) : Start,
            End.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(End, kind) : End);

        public bool Intersects(DateTimeRange other) => other != null && Start <= other.End && other.Start <= End;

        public bool Equals(DateTimeRange other) => other != null && Start == other.Start && End == other.End;

        public override bool Equals(object obj) => Equals(obj as DateTimeRange);

        public override int GetHashCode() => Start.GetHashCode() * 397 ^ End.GetHashCode();

        public override string ToString() => $"{Start:o} - {End:o}";
    }

    /// <summary>A filter span of time whose start or end may be open (null).</summary>
    public class DateTimeRangeNullable : IEquatable<DateTimeRangeNullable>
    {
        public DateTimeRangeNullable(DateTime? start, DateTime? end)
        {
            Start = start;
            End = end;
        }

        public DateTime? Start { get; }

        public DateTime? End { get; }

        public bool HasValue => Start.HasValue || End.HasValue;

        /// <summary>True unless both ends are set and the end lies before the start.</summary>
        public bool IsValid => !Start.HasValue || !End.HasValue || Start.Value <= End.Value;

        public bool Contains(DateTime time) => (!Start.HasValue || time >= Start.Value) && (!End.HasValue || time <= End.Value);

        public bool IsWithinRange(DateTime time) => Contains(time);

        public bool Equals(DateTimeRangeNullable other) => other != null && Start == other.Start && End == other.End;

        public override bool Equals(object obj) => Equals(obj as DateTimeRangeNullable);

        public override int GetHashCode() => Start.GetHashCode() * 397 ^ End.GetHashCode();

        /// <summary>The length of the range; null unless both ends are set.</summary>
        public TimeSpan? Range => Start.HasValue && End.HasValue ? End.Value - Start.Value : (TimeSpan?)null;

        /// <summary>Whether the range shares a moment with the other one (an open end reaches without limit).</summary>
        public bool Intersects(DateTimeRange other) => other != null && (!Start.HasValue || Start.Value <= other.End) && (!End.HasValue || other.Start <= End.Value);
    }
}
