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

        public bool Contains(DateTime time) => (!Start.HasValue || time >= Start.Value) && (!End.HasValue || time <= End.Value);

        public bool Equals(DateTimeRangeNullable other) => other != null && Start == other.Start && End == other.End;

        public override bool Equals(object obj) => Equals(obj as DateTimeRangeNullable);

        public override int GetHashCode() => Start.GetHashCode() * 397 ^ End.GetHashCode();
    }
}
