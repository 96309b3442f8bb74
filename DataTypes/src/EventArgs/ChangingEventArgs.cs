/*
 * Abstract event data holding a value before and after a change, both fixed by the constructor.
 */
using System;

namespace DataTypes.EventArgs
{
    public abstract class ChangingEventArgs<T> : System.EventArgs
    {
        protected ChangingEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get;  }
        public T NewValue { get;  }
    }
}
