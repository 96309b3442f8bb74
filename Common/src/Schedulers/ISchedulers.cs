using System.Reactive.Concurrency;

namespace Common.Schedulers
{
    /// <summary>
    /// The Rx schedulers that view models observe on.
    /// </summary>
    public interface ISchedulers
    {
        IScheduler UIScheduler { get; }
    }
}
