using System;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// Passes on that a native window (by its handle) was resized or moved, to whoever draws into it.
    /// </summary>
    public interface IWindowDimensionChangeProvider
    {
        /// <summary>
        /// The handles of the windows whose dimensions changed, as they change.
        /// </summary>
        IObservable<long> DimensionsChanged { get; }

        void Push(long windowHandle);
    }
}
