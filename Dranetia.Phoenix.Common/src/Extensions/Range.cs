namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>A span between two values; From may lie after To (a span searched backwards).</summary>
    public class Range<T>
    {
        public Range(T from, T to)
        {
            From = from;
            To = to;
        }

        public T From { get; }

        public T To { get; }

        public override string ToString() => $"{From} - {To}";
    }
}
