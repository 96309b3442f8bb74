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
    }
}
