using System;
using System.Reactive.Subjects;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// <see cref="IWindowDimensionChangeProvider"/> that hands each pushed handle to its subscribers.
    /// </summary>
    public class WindowDimensionProvider : IWindowDimensionChangeProvider
    {
        private readonly Subject<long> _changes = new Subject<long>();

        public IObservable<long> DimensionsChanged => _changes;

        public void Push(long windowHandle)
        {
            _changes.OnNext(windowHandle);
        }
    }
}
