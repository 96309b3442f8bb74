using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// The program's UI dispatcher: the one it is given, else that of the running WPF application.
    /// </summary>
    public class ApplicationDispatcher : DispatcherBase
    {
        private readonly Dispatcher _given;

        public ApplicationDispatcher()
            : base(null)
        {
        }

        public ApplicationDispatcher(Dispatcher dispatcher)
            : base(dispatcher)
        {
            _given = dispatcher;
        }

        public override Dispatcher UnderlyingDispatcher => _given ?? System.Windows.Application.Current?.Dispatcher;
    }
}
