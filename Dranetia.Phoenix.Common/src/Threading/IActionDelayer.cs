using System;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// Runs the last action it was given once a delay has passed (see <see cref="ActionDelayer"/>).
    /// </summary>
    public interface IActionDelayer : IDisposable
    {
        void Execute(Action action);

        void Stop();
    }
}
