using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Commands;

namespace Common.Command
{
    /// <summary>
    /// An asynchronous command that cannot run again while a run is still going; a second call meanwhile does
    /// nothing.
    /// </summary>
    public class AsyncOneAtATimeCommand : AsyncDelegateCommand
    {
        public AsyncOneAtATimeCommand(Func<Task> execute)
            : this(new Gate(), execute, null)
        {
        }

        /// <summary>Runs only while <paramref name="canExecute"/> allows it and no run is going.</summary>
        public AsyncOneAtATimeCommand(Func<Task> execute, Func<bool> canExecute)
            : this(new Gate(), execute, canExecute)
        {
        }

        private AsyncOneAtATimeCommand(Gate gate, Func<Task> execute, Func<bool> canExecute)
            : base(() => gate.Run(execute), () => !gate.IsRunning && (canExecute == null || canExecute()))
        {
        }

        private class Gate
        {
            public bool IsRunning { get; private set; }

            public async Task Run(Func<Task> execute)
            {
                if (IsRunning)
                {
                    return;
                }

                IsRunning = true;
                try
                {
                    await execute();
                }
                finally
                {
                    IsRunning = false;
                }
            }
        }
    }
}
