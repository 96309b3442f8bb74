using System;

namespace Dranetia.Phoenix.Common.Events
{
    /// <summary>
    /// Event data that carries one value.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Parameter = value;
        }

        public T Parameter { get; }
    }
}
