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
        /// Animates the property to the value over the given seconds and calls back when done. At the end the value is
        /// kept as the property's own value and the animation released, so later sets of the property take effect.
        /// </summary>
        public static void StartAnimation(UIElement element, DependencyProperty property, double toValue, double durationSeconds, EventHandler completed = null)
        {
            var animation = new DoubleAnimation(toValue, TimeSpan.FromSeconds(durationSeconds));
            animation.Completed += (sender, e) =>
            {
                element.SetValue(property, toValue);
                element.BeginAnimation(property, null);
            };
            if (completed != null)
            {
                animation.Completed += completed;
            }
            element.BeginAnimation(property, animation, HandoffBehavior.Compose);
        }
    }
}
