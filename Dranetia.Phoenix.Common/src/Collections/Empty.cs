namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>Shared empty instances.</summary>
    public static class Empty
    {
        public static T[] Array<T>() => System.Array.Empty<T>();
    }
}
