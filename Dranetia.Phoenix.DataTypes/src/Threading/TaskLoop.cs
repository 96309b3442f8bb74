using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.Common.Threading
{
    // Stands beside NamedTask, in the bottom layer, so that every part that queues named tasks can reach it.

    /// <summary>
    /// A queue of named tasks that one background thread runs in order, one at a time.
    /// </summary>
    public interface ITaskLoop<T> : IDisposable where T : NamedTask
    {
        event EventHandler<TaskExecutedEventArgs<T>> TaskExecuted;

        /// <summary>Completes once the loop's thread is running.</summary>
        Task StartTask { get; }

        int QueueLength { get; }

        void Start();

        /// <summary>Queues the task; the result completes when the loop has run it (or the task it was swapped for).</summary>
        Task AddTask(T task);
    }

    public class TaskExecutedEventArgs<T> : EventArgs
    {
        public TaskExecutedEventArgs(T executedTask, TimeSpan duration)
        {
            ExecutedTask = executedTask;
            Duration = duration;
        }

        public T ExecutedTask { get; }

        public TimeSpan Duration { get; }
    }

    /// <summary>
    /// Runs queued tasks on its own thread. A task that can swap replaces an equal task that is still
    /// waiting (which is told through OnSwapped), so only the newest of them runs.
    /// </summary>
    public class TaskLoop<T> : ITaskLoop<T> where T : NamedTask
    {
        private class Entry
        {
            public T Task;
            public readonly TaskCompletionSource<bool> Done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        }

        private readonly LinkedList<Entry> _queue = new LinkedList<Entry>();
        private readonly TaskCompletionSource<bool> _started = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private Thread _thread;
        private bool _disposed;

        public event EventHandler<TaskExecutedEventArgs<T>> TaskExecuted;

        public Task StartTask => _started.Task;

        public int QueueLength
        {
            get { lock (_queue) { return _queue.Count; } }
        }

        public void Start()
        {
            lock (_queue)
            {
                if (_thread != null || _disposed) return;
                _thread = new Thread(Run) { IsBackground = true, Name = "TaskLoop<" + typeof(T).Name + ">" };
                _thread.Start();
            }
        }

        public Task AddTask(T task)
        {
            if (task == null) throw new ArgumentNullException(nameof(task));
            T swapped = null;
            Task result;
            lock (_queue)
            {
                if (_disposed) return Task.CompletedTask;
                Entry entry = null;
                if (task.CanSwap)
                {
                    for (var node = _queue.First; node != null; node = node.Next)
                    {
                        if (node.Value.Task.CanSwap && EqualityComparer<T>.Default.Equals(node.Value.Task, task))
                        {
                            entry = node.Value;
                            break;
                        }
                    }
                }
                if (entry != null)
                {
                    swapped = entry.Task;
                    entry.Task = task;
                }
                else
                {
                    entry = new Entry { Task = task };
                    _queue.AddLast(entry);
                    Monitor.Pulse(_queue);
                }
                result = entry.Done.Task;
            }
            swapped?.OnSwapped();
            return result;
        }

        private void Run()
        {
            _started.TrySetResult(true);
            while (true)
            {
                Entry entry;
                lock (_queue)
                {
                    while (_queue.Count == 0 && !_disposed) Monitor.Wait(_queue);
                    if (_disposed) return;
                    entry = _queue.First.Value;
                    _queue.RemoveFirst();
                }
                var task = entry.Task;
                var watch = Stopwatch.StartNew();
                try
                {
                    if (task.TokenSource == null || !task.TokenSource.IsCancellationRequested)
                    {
                        task.Action();
                    }
                    entry.Done.TrySetResult(true);
                }
                catch (Exception e)
                {
                    entry.Done.TrySetException(e);
                }
                TaskExecuted?.Invoke(this, new TaskExecutedEventArgs<T>(task, watch.Elapsed));
            }
        }

        public void Dispose()
        {
            List<Entry> left;
            lock (_queue)
            {
                if (_disposed) return;
                _disposed = true;
                left = new List<Entry>(_queue);
                _queue.Clear();
                Monitor.PulseAll(_queue);
            }
            foreach (var entry in left) entry.Done.TrySetCanceled();
        }
    }
}
