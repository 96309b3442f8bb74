using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Mapping
{
    /// <summary>
    /// Starts a double animation of an element's property.
    /// </summary>
    public static class AnimationHelper
    {
        /// <summary>
        /// Animates the property to the value over the given seconds and calls back when done.
        /// </summary>
        public static void StartAnimation(UIElement element, DependencyProperty property, double toValue, double durationSeconds, EventHandler completed = null)
        {
            var animation = new DoubleAnimation(toValue, TimeSpan.FromSeconds(durationSeconds));
            if (completed != null)
            {
                animation.Completed += completed;
            }
            element.BeginAnimation(property, animation, HandoffBehavior.Compose);
        }
    }
}
