/*
 * Exposes an item of type T once it exists, with a creation flag, a Created event and a sync
 * object.
 */
using System;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    public interface ICreationMonitor<T>
    {
        object SyncRoot { get; }
        event EventHandler<CreatedEventArgs<T>> Created;

        bool IsCreated { get; }
        T CreatedItem { get; }
    }
}
