using System.Windows;

namespace Dranetia.Phoenix.Common.Behaviors
{
    /// <summary>
    /// Marks an element that handles its own key presses, so that window-wide keyboard shortcuts leave them to it
    /// while it has the focus.
    /// </summary>
    public static class KeyEventHelper
    {
        public static readonly DependencyProperty HandlesOwnKeyEventsProperty =
            DependencyProperty.RegisterAttached("HandlesOwnKeyEvents", typeof(bool), typeof(KeyEventHelper),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public static bool GetHandlesOwnKeyEvents(DependencyObject element)
        {
            return element != null && (bool)element.GetValue(HandlesOwnKeyEventsProperty);
        }

        public static void SetHandlesOwnKeyEvents(DependencyObject element, bool value)
        {
            element.SetValue(HandlesOwnKeyEventsProperty, value);
        }
    }
}
