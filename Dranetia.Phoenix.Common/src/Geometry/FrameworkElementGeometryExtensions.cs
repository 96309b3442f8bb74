using System.Windows;

namespace Dranetia.Phoenix.Common.Geometry
{
    public static class FrameworkElementGeometryExtensions
    {
        /// <summary>The element's rendered size.</summary>
        public static Size GetSize(this FrameworkElement element) => new Size(element.ActualWidth, element.ActualHeight);
    }
}
