using System.Reactive.Concurrency;
using System.Windows.Threading;

namespace Common.Schedulers
{
    /// <summary>
    /// ISchedulers over a WPF dispatcher.
    /// </summary>
    public class Schedulers : ISchedulers
    {
        public Schedulers(Dispatcher dispatcher)
        {
            UIScheduler = new DispatcherScheduler(dispatcher);
        }

        public IScheduler UIScheduler { get; }
    }
}
