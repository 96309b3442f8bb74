using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// Attached settings of the product's look: whether an element shows the high-visibility (dialog) or the regular
    /// theme, and the image and image height of a column header.
    /// </summary>
    public static class UXGHelper
    {
        public static readonly DependencyProperty IsHighVisibilityProperty =
            DependencyProperty.RegisterAttached("IsHighVisibility", typeof(bool?), typeof(UXGHelper),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.RegisterAttached("NormalImage", typeof(ImageSource), typeof(UXGHelper), new PropertyMetadata(null));

        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.RegisterAttached("ImageHeight", typeof(double), typeof(UXGHelper), new PropertyMetadata(16d));

        private static readonly DependencyProperty AppliedThemeProperty =
            DependencyProperty.RegisterAttached("AppliedTheme", typeof(ResourceDictionary), typeof(UXGHelper), new PropertyMetadata(null));

        public static bool? GetIsHighVisibility(DependencyObject element) => (bool?)element.GetValue(IsHighVisibilityProperty);

        public static void SetIsHighVisibility(DependencyObject element, bool? value) => element.SetValue(IsHighVisibilityProperty, value);

        public static ImageSource GetNormalImage(DependencyObject element) => (ImageSource)element.GetValue(NormalImageProperty);

        public static void SetNormalImage(DependencyObject element, ImageSource value) => element.SetValue(NormalImageProperty, value);

        public static double GetImageHeight(DependencyObject element) => (double)element.GetValue(ImageHeightProperty);

        public static void SetImageHeight(DependencyObject element, double value) => element.SetValue(ImageHeightProperty, value);

        /// <summary>
        /// Merges the regular or the high-visibility theme dictionary into the element's resources, in place of the
        /// theme applied to it before.
        /// </summary>
        public static void ApplyTheme(DependencyObject element, bool isHighVisibility, string regularTheme, string highVisibilityTheme, UriKind uriKind)
        {
            var resources = (element as FrameworkElement)?.Resources ?? (element as FrameworkContentElement)?.Resources;
            if (resources == null)
            {
                return;
            }
            var previous = (ResourceDictionary)element.GetValue(AppliedThemeProperty);
            if (previous != null && resources.MergedDictionaries.Contains(previous))
            {
                resources.MergedDictionaries.Remove(previous);
            }
            var theme = new ResourceDictionary { Source = new Uri(isHighVisibility ? highVisibilityTheme : regularTheme, uriKind) };
            resources.MergedDictionaries.Add(theme);
            element.SetValue(AppliedThemeProperty, theme);
        }
    }
}
