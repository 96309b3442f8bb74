namespace Dranetia.Phoenix.Common.Extensions
{
    public static class ObjectStringExtensions
    {
        /// <summary>The object's text (ToString), or null for null.</summary>
        public static string AsString(this object value) => value?.ToString();
    }
}
