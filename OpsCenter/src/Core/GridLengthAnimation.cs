/*
 * Animation timeline that drives GridLength properties such as row heights or column widths. From
 * and To are dependency properties, so they can be bound or set in XAML. For each frame,
 * GetCurrentValue interpolates between the numeric values of From and To by the clock's progress.
 * The result is always a Star length, whatever units From and To carry.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media.Animation;

namespace Dranetia.Phoenix.UI.Core
{
    public class GridLengthAnimation : AnimationTimeline
    {
        public static readonly DependencyProperty FromProperty = DependencyProperty.Register(
            "From", typeof (GridLength), typeof (GridLengthAnimation));

        public static readonly DependencyProperty ToProperty = DependencyProperty.Register(
            "To", typeof (GridLength), typeof (GridLengthAnimation));

        /// <summary>
        /// Tells the animation system that this timeline only applies to properties of type
        /// GridLength.
        /// </summary>
        public override Type TargetPropertyType
        {
            get { return typeof (GridLength); }
        }

        public GridLength From
        {
            get { return (GridLength) GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        public GridLength To
        {
            get { return (GridLength) GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        [SuppressMessage("ReSharper", "CoVariantArrayConversion")]
        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning and freezing call this to create a fresh instance of the same
            // type.
            return new GridLengthAnimation();
        }

        public override object GetCurrentValue(object defaultOriginValue,
            object defaultDestinationValue, AnimationClock animationClock)
        {
            var from = ((GridLength) GetValue(FromProperty)).Value;
            // A From value of exactly 1.0 is not used as a start point. The destination value that
            // the animation system passes in replaces it.
            if (from == 1.0)
            {
                // Valid indicator of a collapsed gridlength
                from = ((GridLength)defaultDestinationValue).Value;
            }
            var to = ((GridLength) GetValue(ToProperty)).Value;

            // Both branches give from + progress × (to − from). For example, from 4 to 1 at
            // progress 0.25 gives 0.75 × 3 + 1 = 3.25, and from 1 to 4 gives 0.25 × 3 + 1 = 1.75.
            return from > to 
                ? new GridLength((1.0 - animationClock.CurrentProgress.Value) * (from - to) + to, GridUnitType.Star) 
                : new GridLength(animationClock.CurrentProgress.Value * (to - from) + from, GridUnitType.Star);
        }
    }
}
