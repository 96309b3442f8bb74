// Stand-in for the video server's client SDK (Dranetia.Serenity): a list the server sends page by page.
namespace Dranetia.Serenity.Transport
{
    using System;
    using Dranetia.Serenity.Utils;

    public class ObservableResult<T>
    {
        public ObservableResult(IObservable<PageData<T>> observable)
        {
            Observable = observable;
        }

        /// <summary>The pages as they arrive; completes after the last page.</summary>
        public IObservable<PageData<T>> Observable { get; }
    
        /// <summary>Awaiting the result waits for the last page and gives every item of every page.</summary>
        public System.Runtime.CompilerServices.TaskAwaiter<System.Collections.Generic.IList<T>> GetAwaiter() =>
            System.Reactive.Threading.Tasks.TaskObservableExtensions.ToTask(System.Reactive.Linq.Observable.Aggregate(Observable,
                (System.Collections.Generic.IList<T>)new System.Collections.Generic.List<T>(),
                (all, page) => { foreach (var item in page.Data) all.Add(item); return all; })).GetAwaiter();
    }
}
