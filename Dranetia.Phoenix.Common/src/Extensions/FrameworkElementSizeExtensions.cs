using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>The room an element takes in layout: its actual size with its margins, or inside its padding.</summary>
    public static class FrameworkElementSizeExtensions
    {
        public static double ActualWidthWithMargins(this FrameworkElement element) =>
            element == null ? 0 : element.ActualWidth + element.Margin.Left + element.Margin.Right;

        public static double ActualWidthMinusPadding(this Border border) =>
            border == null ? 0 : border.ActualWidth - border.Padding.Left - border.Padding.Right;
    }
}
