using System;
using System.Threading;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// The synchronization context of the UI thread, taken by <see cref="Init"/> when the program starts, so that
    /// any thread can hand work to the UI thread.
    /// </summary>
    public static class UIContext
    {
        private static SynchronizationContext _context;

        /// <summary>Takes the given context, or the current thread's (null); call on the UI thread at start.</summary>
        public static void Init(SynchronizationContext context = null)
        {
            _context = context ?? SynchronizationContext.Current ?? new SynchronizationContext();
        }

        public static bool IsOnUIThread => _context != null && SynchronizationContext.Current == _context;

        /// <summary>Runs the action on the UI thread and waits for it (at once when already there or not set up).</summary>
        public static void Send(Action action)
        {
            if (_context == null || IsOnUIThread)
            {
                action();
            }
            else
            {
                _context.Send(_ => action(), null);
            }
        }

        /// <summary>Queues the action on the UI thread.</summary>
        public static void Post(Action action)
        {
            if (_context == null)
            {
                action();
            }
            else
            {
                _context.Post(_ => action(), null);
            }
        }
    }
}
