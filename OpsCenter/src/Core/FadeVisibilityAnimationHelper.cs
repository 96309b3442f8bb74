/*
 * Fades elements in and out by animating their Opacity, and switches Visibility to match. Setting
 * the attached FadeVisible property to true fades the element in over FadeInMs, and setting it to
 * false fades it out over FadeOutMs. Both durations are also attached properties and default to
 * 500 ms. FadeIn and FadeOut are thin wrappers over FadeFromTo. FadeIn makes the element visible
 * first and then fades it from 0 to 1. FadeOut fades it from 1 to 0 and collapses it once the fade
 * ends.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Dranetia.Phoenix.UI.Core
{
    public static class FadeVisibilityAnimationHelper
    {
        /// <summary>
        /// Defaults to false, and the change callback runs only when the effective value changes,
        /// so assigning false to an element that was never set starts no animation.
        /// </summary>
        public static readonly DependencyProperty FadeVisibleProperty =
            DependencyProperty.RegisterAttached("FadeVisible", typeof (bool), typeof (FadeVisibilityAnimationHelper),
                new PropertyMetadata(false, OnFadeVisiblePropertyChanged));

        public static void SetFadeVisible(DependencyObject element, bool value)
        {
            element.SetValue(FadeVisibleProperty, value);
        }

        public static bool GetFadeVisible(DependencyObject element)
        {
            return (bool)element.GetValue(FadeVisibleProperty);
        }

        private static void OnFadeVisiblePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var uiElement = source as UIElement;
            if ((bool) e.NewValue)
            {
                // The duration is read when the value flips, so FadeInMs or FadeOutMs must already
                // be set on the element for a custom time to apply.
                uiElement.FadeIn(GetFadeInMs(uiElement));
            }
            else
            {
                uiElement.FadeOut(GetFadeOutMs(uiElement));
            }
        }



        /// <summary>
        /// Defaults to 500 ms; FadeOutMs below has the same default.
        /// </summary>
        public static readonly DependencyProperty FadeInMsProperty =
            DependencyProperty.RegisterAttached("FadeInMs", typeof (int), typeof (FadeVisibilityAnimationHelper),
                new PropertyMetadata(500));

        public static void SetFadeInMs(DependencyObject element, int value)
        {
            element.SetValue(FadeInMsProperty, value);
        }

        public static int GetFadeInMs(DependencyObject element)
        {
            return (int) element.GetValue(FadeInMsProperty);
        }



        public static readonly DependencyProperty FadeOutMsProperty =
            DependencyProperty.RegisterAttached("FadeOutMs", typeof (int), typeof (FadeVisibilityAnimationHelper),
                new PropertyMetadata(500));

        public static void SetFadeOutMs(DependencyObject element, int value)
        {
            element.SetValue(FadeOutMsProperty, value);
        }

        public static int GetFadeOutMs(DependencyObject element)
        {
            return (int) element.GetValue(FadeOutMsProperty);
        }






        /// <summary>
        /// Returns the same element so calls can be chained. The opacity fade and the optional
        /// collapse share one duration, so the element collapses exactly as the fade reaches its
        /// target.
        /// </summary>
        public static UIElement FadeFromTo(this UIElement uiElement, double fromOpacity, double toOpacity,
                                           int durationInMilliseconds, bool loopAnimation, bool showOnStart,
                                           bool collapseOnFinish)
        {
            var duration = TimeSpan.FromMilliseconds(durationInMilliseconds);

            // Animate the opacity.
            var opacityAnimation = new DoubleAnimation(fromOpacity, toOpacity, new Duration(duration));
            if (loopAnimation)
            {
                opacityAnimation.RepeatBehavior = RepeatBehavior.Forever;
            }
            // Starting a new opacity animation replaces any fade still running on the element, so
            // rapid toggles switch direction instead of stacking.
            uiElement.BeginAnimation(UIElement.OpacityProperty, opacityAnimation);

            if (showOnStart)
            {
                // Reset in case previous animation was "collapseOnFinish"
                uiElement.ApplyAnimationClock(UIElement.VisibilityProperty, null);
                // An animated Visibility value held after a finished collapse overrides the local
                // value. Without clearing that clock first, setting Visible here would have no
                // visible effect.
                uiElement.Visibility = Visibility.Visible;
            }

            if (collapseOnFinish)
            {
                // Uses a single discrete key frame at the very end, so the element stays visible
                // while it fades and becomes Collapsed only when the duration has elapsed. With
                // the default fill behaviour it then stays Collapsed until the clock is cleared
                // again.
                var visibilityAnimation = new ObjectAnimationUsingKeyFrames { Duration = new Duration(duration) };
                visibilityAnimation.KeyFrames.Add(new DiscreteObjectKeyFrame(Visibility.Collapsed, KeyTime.FromTimeSpan(duration)));
                uiElement.BeginAnimation(UIElement.VisibilityProperty, visibilityAnimation);
            }

            return uiElement;
        }

        public static UIElement FadeIn(this UIElement uiElement, int durationInMilliseconds)
        {
            // Fades 0 to 1 without looping, and showOnStart clears any collapse left by an earlier
            // FadeOut.
            return uiElement.FadeFromTo(0, 1, durationInMilliseconds, false, true, false);
        }

        public static UIElement FadeOut(this UIElement uiElement, int durationInMilliseconds)
        {
            // Fades 1 to 0 without looping and collapses the element at the end.
            return uiElement.FadeFromTo(1, 0, durationInMilliseconds, false, false, true);
        }
    }
}
