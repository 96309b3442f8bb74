using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// The dispatcher of the running WPF application (or of the current thread when there is none).
    /// </summary>
    public class ApplicationDispatcher : DispatcherWrapper
    {
        public ApplicationDispatcher()
            : base(null)
        {
        }

        public override Dispatcher UnderlyingDispatcher => System.Windows.Application.Current?.Dispatcher;
    }
}
