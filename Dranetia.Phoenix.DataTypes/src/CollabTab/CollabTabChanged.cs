using System.Windows;

namespace Dranetia.Phoenix.DataTypes.CollabTab
{
    /// <summary>
    /// The attached routed event an element raises when the collaborative tab it shows has changed
    /// (XAML: <c>collab:CollabTabChanged.CollabTabChanged="..."</c>).
    /// </summary>
    public static class CollabTabChanged
    {
        public static readonly RoutedEvent CollabTabChangedEvent = EventManager.RegisterRoutedEvent(
            "CollabTabChanged", RoutingStrategy.Bubble, typeof(CollabTabChangedEventHandler), typeof(CollabTabChanged));

        public static void AddCollabTabChangedHandler(DependencyObject element, CollabTabChangedEventHandler handler)
        {
            (element as UIElement)?.AddHandler(CollabTabChangedEvent, handler);
        }

        public static void RemoveCollabTabChangedHandler(DependencyObject element, CollabTabChangedEventHandler handler)
        {
            (element as UIElement)?.RemoveHandler(CollabTabChangedEvent, handler);
        }
    }

    public delegate void CollabTabChangedEventHandler(object sender, CollabTabChangedArgs args);

    public class CollabTabChangedArgs : RoutedEventArgs
    {
        public CollabTabChangedArgs(RoutedEvent routedEvent, object source, string collabTabId)
            : base(routedEvent, source)
        {
            CollabTabId = collabTabId;
        }

        /// <summary>The new value of the collaborative tab property that raised the event.</summary>
        public string CollabTabId { get; }

        protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
        {
            ((CollabTabChangedEventHandler)genericHandler)(genericTarget, this);
        }
    }
}
