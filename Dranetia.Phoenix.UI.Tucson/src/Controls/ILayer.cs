/*
 * Describes a layer by its ID, its WPF window and its underlay window handle, and a task that
 * yields that handle, plus drag state with a change event.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Components;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    public interface ILayer
    {
        int Id { get; }

        Window Window { get; }

        IntPtr UnderlayWindowHandle { get; }

        Task<IntPtr> UnderlayProcessStarted { get; }

        bool IsDragging { get; }

        event EventHandler<IsDraggingChangedEventArgs> IsDraggingChanged;
    }
}
