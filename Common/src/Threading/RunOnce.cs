using System;
using System.Threading;

namespace Common.Threading
{
    /// <summary>
    /// Runs an action the first time Run is called; later calls do nothing.
    /// </summary>
    public class RunOnce
    {
        private readonly Action _action;
        private int _ran;

        public RunOnce(Action action)
        {
            _action = action;
        }

        public void Run()
        {
            if (Interlocked.Exchange(ref _ran, 1) == 0)
            {
                _action();
            }
        }
    }
}
