using System;

namespace Dranetia.Phoenix.Common.Events
{
    /// <summary>Making the arguments of an event that carries one value.</summary>
    public static class EventArgsExtensions
    {
        public static EventArgs<T> CreateArgs<T>(this EventHandler<EventArgs<T>> handler, T value) => new EventArgs<T>(value);
    }
}
