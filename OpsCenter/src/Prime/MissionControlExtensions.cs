/*
 * Loads the Mission Control theme that matches an element's high-visibility setting, choosing the
 * regular or the high-visibility XAML file. Elements whose setting is unset are left untouched.
 */
using System;
using Dranetia.Phoenix.Common.Components;
using System.Windows;

namespace Dranetia.Phoenix.UI.Prime
{
    public static class MissionControlExtensions
    {
        public static void ApplyMissionControlTheme(DependencyObject d)
        {
            var isHighVisibility = UXGHelper.GetIsHighVisibility(d);
            if (!isHighVisibility.HasValue)
            {
                return;
            }

            UXGHelper.ApplyTheme(d, isHighVisibility.Value, "Themes/UXGApplyMissionControlRegularTheme.xaml", "Themes/UXGApplyMissionControlHighVisibilityTheme.xaml", UriKind.RelativeOrAbsolute);
        }
    }
}
