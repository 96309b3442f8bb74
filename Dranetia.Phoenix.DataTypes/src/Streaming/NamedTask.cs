using System;
using System.Diagnostics;
using System.Threading;

namespace Dranetia.Phoenix.DataTypes.Streaming
{
    /// <summary>A named piece of decoder work, queued and run in order by a task loop.</summary>
    public class NamedTask
    {
        private readonly Stopwatch _age = Stopwatch.StartNew();

        public NamedTask(Action action, string taskName, CancellationTokenSource tokenSource, string relatedId)
        {
            Action = action;
            Name = taskName;
            TokenSource = tokenSource;
            RelatedId = relatedId;
        }

        public Action Action { get; }

        public string Name { get; }

        public CancellationTokenSource TokenSource { get; }

        /// <summary>The id (of a video, audio, ...) the task is for, for the log.</summary>
        public string RelatedId { get; }

        /// <summary>How long ago the task was made.</summary>
        public TimeSpan Age => _age.Elapsed;

        /// <summary>Whether a later equal task may take this one's place while it waits.</summary>
        public virtual bool CanSwap => false;

        public virtual void OnSwapped()
        {
            TokenSource?.Cancel();
        }

        public override string ToString()
        {
            return $"{Name} for {RelatedId ?? "N/A"}";
        }
    }
}
