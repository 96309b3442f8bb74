using System.Windows;

namespace Dranetia.Phoenix.Common.Behaviors
{
    /// <summary>
    /// A view that a binding watcher behavior calls when the value of the binding it watches changes.
    /// </summary>
    public interface IBindingWatcherCallback
    {
        void BindingToWatchChanged(object sender, DependencyPropertyChangedEventArgs e);
    }
}
