/*
 * Keeps a bounded, newest-first list on top of LinkedList. Pushes and pops work at the front.
 */
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.InputDevices
{
    public class LimitedSizeStack<T> : LinkedList<T>
    {
        private readonly int _maxSize;

        public LimitedSizeStack(int maxSize)
        {
            _maxSize = maxSize;
        }

        public void Push(T item)
        {
            AddFirst(item);
            // With maxSize 100, the 101st push drops the oldest item from the back.
            if (Count > _maxSize)
            {
                RemoveLast();
            }
        }

        public T Pop()
        {
            var tmp = First.Value;
            RemoveFirst();
            return tmp;
        }
    }
}
